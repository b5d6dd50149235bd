using UnityEngine;

/// <summary>
/// The start of the game scene: joins the managers in order and sets the game running. The mode
/// and level come from the saved game.
/// </summary>
public class GameControl : MonoBehaviour
{
    public static GameControl Instance;

    public bool isLevelMode = false;
    public int levelID = 1;

    void Awake()
    {
        Instance = this;
        isLevelMode = PlayerPrefs.GetInt("LevelMode", 0) == 1;
        levelID = PlayerPrefs.GetInt("LevelID", 1);
    }

    void Start()
    {
        if (isLevelMode)
            GroundManager.Instance.InitLevelModel(levelID);
        if (LTUIInterface.instance != null)
            LTUIInterface.instance.RegisterGameInterface(new RowingUIGameInterface());
        AssetManager.Instance.LoadAsset(OnAssetLoaded);
    }

    void OnAssetLoaded()
    {
        SpawnManager.Instance.Initialize(OnSpawnLoaded);
    }

    void OnSpawnLoaded()
    {
        GroundManager.Instance.Initialize();
        SkillManager.Instance.Initialize();
        SkillManager.Instance.canUseSkill = true;
        ActivityManager.Instance.Initialize();
        if (isLevelMode)
        {
            // With the tutorial, the level starts at the tutorial roads' end (TutorialManager).
            LevelModelManager.Instance.enabled = !TutorialManager.Instance.IsTutorial;
            if (LevelModelManager.Instance.enabled)
                StartLevel();
        }
        Master.GameState = GameState.Running;
    }

    /// <summary>
    /// The level starts: its goal, time limit and NPC are set up and judged from now, and it counts
    /// from 0, not from what the saved game kept from the last run.
    /// </summary>
    public void StartLevel()
    {
        GameDataManager.setVal(G_DataType.GetPickup, 0);
        GameDataManager.setVal(G_DataType.CompareMonster, 0);
        LevelModelManager.Instance.enabled = true;
        LevelModelManager.Instance.Initialize();
    }
}
