/*
 * Reads the activity type and game mode from saved game data; in CompanyStaff mode it initializes
 * NPCs and runs their activity logic every frame while the game is running, and in any other mode
 * the component disables itself. Catching an NPC shows the caught role when the activity panel
 * exists and then ends the level in timed steps. The player becomes invincible, the state is set
 * to LevelComplete and obstacles are cleared; after one second come slowdown, camera, pause and
 * victory animation; two seconds later the game-end callback receives the run score.
 */
using UnityEngine;
using System.Collections;

public class ActivityManager : MonoBehaviour
{
    private static ActivityManager instance;
    /// <summary>
    /// 活动类型
    /// </summary>
    public ActivityType activityType;

    public GameModel gameModel;

    public static ActivityManager Instance
    {
        get
        {
            // Lazy lookup: the first ActivityManager found in the scene is cached, and the
            // property stays null if there is none.
            if (instance == null)
                instance = GameObject.FindObjectOfType<ActivityManager>();
            return instance;
        }
    }

    public void Initialize()
    {
        activityType = (ActivityType)GameDataManager.getVali(G_DataType.ACTIVITY_TYPE);
        gameModel = (GameModel)GameDataManager.getVali(G_DataType.GAME_MODE);
        if (gameModel == GameModel.CompanyStaff)
        {
            NPCManager.Instance.Init();
        }
        else
        {
            this.enabled = false;
        }
    }


	// Update is called once per frame
	public void Update ()
	{
	    if (Master.GameState == GameState.Running)
	    {
			NPCManager.Instance.ActivityLogic();
	    }
	}

    /// <summary>
    /// 玩家接住NPC
    /// </summary>
    public void PlayerCatchNPC(int npcID)
    {
        if (UIActivityGamePanel.instance != null)
            UIActivityGamePanel.instance.ShowCatchUpRole(npcID);
        OnLevelComplete();
    }

    public void OnLevelComplete()
    {
        StartCoroutine("ShowGameFinishDelay");
    }

    IEnumerator ShowGameFinishDelay()
    {
        PlayerControl.Instance.character.isInvicinble = true;

        Master.GameState = GameState.LevelComplete;
        SkillManager.Instance.skillControl.CleanObstacle();
        if (UIManager.instance != null)
            UIManager.instance.HidePanel("GameRunPanel", false);
        yield return new WaitForSeconds(1);

        PlayerControl.Instance.characterState.speed *= 0.5f;
        CameraFollow.Instance.OnMissionComplete();
        Master.GameState = GameState.Pause;
        if (PlayerControl.Instance != null)
            GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.Mission_Success, Random.Range(1,3)));
        yield return new WaitForSeconds(2f);

        if (LTUIInterface.instance != null)
            LTUIInterface.instance.OnGameEnd(true, (int)DynamicData.RunScore);
    }
    /// <summary>
    /// 判断游戏模式
    /// </summary>
    public bool IsGameMode(GameModel model)
    {
        return gameModel == model;
    }

	
}
