using UnityEngine;

/// <summary>
/// Shows and hides the UI's panels by name.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowPanel(string panelName)
    {
        throw new System.NotImplementedException();
    }

    public void HidePanel(string panelName, bool destroy)
    {
        throw new System.NotImplementedException();
    }
}
