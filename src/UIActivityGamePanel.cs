using UnityEngine;

/// <summary>
/// The activity's game panel: shows which NPC the player caught.
/// </summary>
public class UIActivityGamePanel : MonoBehaviour
{
    public static UIActivityGamePanel instance;

    public int caughtNpcID = 0;

    void Awake()
    {
        instance = this;
    }

    public void ShowCatchUpRole(int npcID)
    {
        caughtNpcID = npcID;
    }
}
