using UnityEngine;

/// <summary>
/// Helpers the player calls in beside the ship.
/// </summary>
public class NPCAutomManager : MonoBehaviour
{
    public static NPCAutomManager instance;

    void Awake()
    {
        instance = this;
    }

    public void CreateAutom(int pos, int id)
    {
        throw new System.NotImplementedException();
    }
}
