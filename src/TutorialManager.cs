using UnityEngine;

/// <summary>
/// The tutorial: whether the saved game still needs it and whether it is being played.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Instance;

    bool isTutorial;

    void Awake()
    {
        Instance = this;
        isTutorial = IsTutorialByPlayerPrefs;
    }

    /// <summary>
    /// The tutorial roads end when the player runs onto the road after the last of them: the saved
    /// flag says the tutorial is done, and in level mode the level starts then.
    /// </summary>
    void Update()
    {
        if (isTutorial && Master.GameState == GameState.Running)
        {
            Ground preGround = GroundManager.Instance.curGround.preGround;
            GameObject[] roads = AssetManager.Instance.TutorialRoads;
            if (preGround != null && preGround.gameObject == roads[roads.Length - 1])
            {
                isTutorial = false;
                PlayerPrefs.SetInt("Tutorial", 0);
                if (GameControl.Instance.isLevelMode)
                {
                    GameControl.Instance.StartLevel();
                    LevelModelManager.Instance.StartLevelAfterTutorial();
                }
            }
        }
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
        get { return isTutorial; }
    }
}
