using UnityEngine;

/// <summary>
/// The activity's game panel.
/// </summary>
public class UIActivityGamePanel : MonoBehaviour
{
    public static UIActivityGamePanel instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowCatchUpRole(int npcID)
    {
        throw new System.NotImplementedException();
    }
}
