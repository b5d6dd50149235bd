using UnityEngine;

/// <summary>
/// The NPC the player chases in CatchNPC levels and in the activity.
/// </summary>
public class NPCManager : MonoBehaviour
{
    public static NPCManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Init(LevelInfo info = null)
    {
        throw new System.NotImplementedException();
    }

    public void Logic()
    {
        throw new System.NotImplementedException();
    }

    public void ActivityLogic()
    {
        throw new System.NotImplementedException();
    }
}
