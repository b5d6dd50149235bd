using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows and hides the UI's panels by name.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    public HashSet<string> shownPanels = new HashSet<string>();

    void Awake()
    {
        instance = this;
    }

    public void ShowPanel(string panelName)
    {
        shownPanels.Add(panelName);
    }

    public void HidePanel(string panelName, bool destroy)
    {
        shownPanels.Remove(panelName);
    }
}
