using UnityEngine;

/// <summary>
/// The tutorial: whether the saved game still needs it and whether it is being played.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The saved tutorial flag: 1 while the player has not finished the tutorial.
    /// </summary>
    public bool IsTutorialByPlayerPrefs
    {
        get { return PlayerPrefs.GetInt("Tutorial", 0) == 1; }
    }

    /// <summary>
    /// Whether the tutorial roads are being played.
    /// </summary>
    public bool IsTutorial
    {
        get { return IsTutorialByPlayerPrefs; }
    }
}
