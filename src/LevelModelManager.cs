/*
 * Tracks a mission level's goal and decides when it is won or lost. Initialize reads the type,
 * target ids, target count, first-star count and time limit from ModelLevelManager, or falls back
 * to a target of 1. While the game runs, Update puts the progress value that matches the level
 * type into showNum for the UI. Catch and kill types are checked against a monster count and the
 * time limit. The end trigger's OnLevelEnd settles any other case, and wins and losses play timed
 * sequences before reporting to ModelLevelManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelModelManager : MonoBehaviour
{
    public LevelType type;
    public int levelID;

    int targetID;
    /// <summary>
    /// For catch and kill types this is the CompareMonster count; for other types Update copies
    /// showNum into it.
    /// </summary>
    float curNum;   //当前路程里有效的数量
    public float showNum; // curNum用于真正的过关判断, showNum用于显示战斗结算的内容
    public float targetNum;
    /// <summary>
    /// Taken from the first entry of the star conditions.
    /// </summary>
    public float minStartNum; // 最少有几颗星的数量
    /// <summary>
    /// Zero or less means no limit; see IsFailed.
    /// </summary>
    float timeLimit;//设定条关卡是否有时间限制
    /// <summary>
    /// Set once a win or loss is decided; it stops Update's checks and makes OnLevelEnd return
    /// early.
    /// </summary>
    public bool isComplete;
    NPCManager npcManager;
    LevelInfo levelInfo;

    //每一关总的可用于生成的地块数量, 配合过关的横幅显示使用, 作为过关时的总路程的参考数值
    public int sceneMapCount;

    //检测是否显示过关CG的标志位
    public bool showFinishCGAnim;

    private static LevelModelManager instance;
    public static LevelModelManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(LevelModelManager)) as LevelModelManager;
            return instance;
        }
    }

    /// <summary>
    /// Without ModelLevelManager, type and levelID keep their inspector values and targetIDDic
    /// stays null, so the id form of CompareTarget does nothing.
    /// </summary>
    public void Initialize()
    {
        if (ModelLevelManager.instance != null)
        {
            ModelLevelMessage modelLevelMessage = ModelLevelManager.instance.getModelLevelMessage();
            type = (LevelType)modelLevelMessage.levelType;
            int[] idArry = modelLevelMessage.GetTargetIdArry();
            // A duplicate target id would make Dictionary.Add throw.
            targetIDDic = new Dictionary<int, bool>();
            for (int i = 0; i < idArry.Length; i++)
            {
                targetIDDic.Add(idArry[i], true);
            }
            targetNum = modelLevelMessage.getFinishGameNumber();
            minStartNum = modelLevelMessage.getStarCondition()[0];
            timeLimit = modelLevelMessage.getLimitTime();
            isComplete = false;
            levelID = modelLevelMessage.levelID;

            Debug.Log("LevelModelManager Initialize:" + type + "  num:" + targetNum + "  minStartNum:" + minStartNum + "  timeLimit:" + timeLimit + "   levelID:" + levelID);
            InitLevelType();
        }
        else
        {
            targetNum = 1;
            
            InitLevelType();
        }

        showFinishCGAnim = true;
    }

    //教学结束之后在开始计时
    public void StartLevelAfterTutorial()
    {
        // Zeroes the pickup count and run counters so progress made during the tutorial does not
        // count toward the goal.
        GameDataManager.setVal(G_DataType.GetPickup, 0);
        DynamicData.UsePropTime = 0f;
        DynamicData.RunDistance = 0;
        DynamicData.RunTime = 0;
        //计数ui
        Instance.InitLevelModelUI();

        UIManager.instance.ShowPanel("ModelLevelGamePanel");
    }

    void Update()
    {
        if (Master.GameState == GameState.Running)
        {
            // Per-type logic keeps running after the level is decided, as long as the game state
            // is Running.
            UpdateLevelTypeLogic();

            if (!isComplete)
            {
                showNum = GetCurNum();
                //game ui
                if (ModelLevelManager.instance != null)
                    ModelLevelManager.instance.UpdateGameUI(showNum);

                // For these types showNum comes from run time (or the monster count for
                // KillMonster), while the win check always uses the monster count.
                if (type == LevelType.CatchNPC || type == LevelType.CatchRide
                    || type == LevelType.KillBoss || type == LevelType.KillMonster)
                {
                    curNum = GameDataManager.getVali(G_DataType.CompareMonster);
                    // The win is checked first, so reaching the target on the frame the time runs
                    // out counts as a win.
                    if (IsComplete(curNum))
                    {
                        OnLevelComplete();
                    }
                    else if (IsFailed())
                    {
                        isComplete = true;
                        // A boss failure pauses and reports time over at once, with no failure
                        // sequence.
                        if (type == LevelType.KillBoss)
                        {
                            Master.GameState = GameState.Pause;
                            if (ModelLevelManager.instance != null)
                                ModelLevelManager.instance.GameTimeOver(showNum);
                        }
                        else
                            StartCoroutine("ShowGameFailedDelay");
                    }
                }
                else
                    curNum = showNum;
            }
        }
    }

    /// <summary>
    /// 获得有效的满足要求的数量
    /// </summary>
    /// <returns></returns>
    public float GetCurNum()
    {
        // Returns the counter that matches the level type, e.g. DynamicData.RunDistance for
        // RunDistance levels; unlisted types give 0.
        switch (type)
        {
            case LevelType.GetPickup:
            case LevelType.GetObstacle:
                return (GameDataManager.getVali(G_DataType.GetPickup));
            case LevelType.GetProp:
                return DynamicData.UsePropTime;
            case LevelType.RunDistance:
                return DynamicData.RunDistance;

            case LevelType.RunTime:
            case LevelType.KillBoss:
            case LevelType.CatchNPC:
            case LevelType.CatchRide:
                return DynamicData.RunTime;

            case LevelType.KillMonster:
                return GameDataManager.getVali(G_DataType.CompareMonster);

            default: return 0;
        }
    }

    bool IsComplete(float num)
    {
        // Equal counts pass, e.g. 10 against a target of 10.
        if (num >= targetNum)
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Only KillMonster levels accept a new target; other types ignore the call.
    /// </summary>
    public void SetTargetNum(int num)
    {
        if (type == LevelType.KillMonster)
        {
            Debug.Log("SetTargetNum : " + num);
            targetNum = num;
        }
    }
    bool IsFailed()
    {
        // E.g. with timeLimit 60, the level fails once run time goes past 60; exactly 60 has not
        // failed yet.
        if (timeLimit > 0 && timeLimit < DynamicData.RunTime)
        {
            return true;
        }
        else
            return false;
    }

    void InitLevelType()
    {
        if (type == LevelType.CatchNPC)
        {
            // Expects a child named Level<levelID> under LevelConfigManager, e.g. Level3.
            GameObject curlevel = LevelConfigManager.Instance.transform.FindChild("Level" + levelID).gameObject;
            if (curlevel != null)
            {
                levelInfo = curlevel.GetComponent<LevelInfo>();
            }
            // Expects an NPCManager on this same object.
            npcManager = GetComponent<NPCManager>();
            npcManager.Init(levelInfo);
        }
    }

    public void InitLevelModelUI()
    {
        if (type == LevelType.CatchNPC)
        {

        }
    }

    void UpdateLevelTypeLogic()
    {
        // npcManager is set only by InitLevelType for CatchNPC, the only type that uses it here.
        if (type == LevelType.CatchNPC)
        {
            npcManager.Logic();
        }
    }

    public void OnPlayerDie()
    {
        // Reports the displayed progress, not curNum.
        if (ModelLevelManager.instance != null)
            ModelLevelManager.instance.GameDead(showNum);
    }

    Dictionary<int, bool> targetIDDic;
    /// <summary>
    /// Adds one pickup when levelType is this level's type and the id is a configured target;
    /// GetCurNum reads this count for GetPickup and GetObstacle levels.
    /// </summary>
    public void CompareTarget(LevelType levelType, int id)
    {
        if (targetIDDic != null && type == levelType && targetIDDic.ContainsKey(id))
        {
            GameDataManager.addVal(G_DataType.GetPickup, 1);//加上符合条件的对象
        }
    }

    public bool CompareTarget(LevelType levelType)
    {
        if (type == levelType)
        {
            return true;
        }
        else
            return false;
    }

    public void OnLevelComplete()
    {
        // Set first so Update and OnLevelEnd stop acting on this level.
        isComplete = true;
        if (type != LevelType.KillBoss)
            MusicManager.instance.PlayWinClap();
        // showFinishCGAnim is set true by Initialize, so the instant-report branch needs it
        // cleared afterwards.
        if (showFinishCGAnim)
        {
            StartCoroutine("ShowGameFinishDelay");
        }
        else
        {
            Master.GameState = GameState.Pause;
            ModelLevelManager.instance.GameFinish(showNum);
        }
    }

    /// <summary>
    /// Runs for about 5.2 s. After 1 s it halves the player's speed, moves the camera, pauses and
    /// plays the success animation; 2 s later it hides the mission panel, and 2.2 s after that it
    /// reports the finish. Obstacle clearing is skipped on low quality.
    /// </summary>
    IEnumerator ShowGameFinishDelay()
    {
        Master.GameState = GameState.LevelComplete;
        //游戏奔跑界面 Mission时间停止
        PlayerControl.Instance.character.isInvicinble = true;
        if (!QualityManager.isLow)
            SkillManager.Instance.skillControl.CleanObstacle();
        //走远点再显示完成镜头
        if (UIManager.instance != null)
            UIManager.instance.HidePanel("GameRunPanel", false);

        yield return new WaitForSeconds(1.0f);
        PlayerControl.Instance.characterState.speed *= 0.5f;
        if (type == LevelType.CatchNPC)
        {
            CameraFollow.Instance.FixLookAt();
        }
        else
            CameraFollow.Instance.OnMissionComplete();

        Master.GameState = GameState.Pause;
        if (PlayerControl.Instance != null)
            GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.Mission_Success, 1));

        yield return new WaitForSeconds(2.0f);

        if (UIManager.instance != null)
            UIManager.instance.HidePanel("ModelLevelGamePanel", false);
        yield return new WaitForSeconds(2.2f);
        if (ModelLevelManager.instance != null)
            ModelLevelManager.instance.GameFinish(showNum);
    }

    IEnumerator ShowGameFailedDelay()
    {
        PlayerControl.Instance.character.isInvicinble = true;
        Master.GameState = GameState.LevelComplete;
        SkillManager.Instance.skillControl.CleanObstacle();

        yield return new WaitForSeconds(1.0f);
        PlayerControl.Instance.characterState.speed *= 0.5f;
        CameraFollow.Instance.OnMissionComplete();

        Master.GameState = GameState.Pause;

        // Random.Range with ints excludes the upper bound, so the failure animation variant is 1
        // or 2.
        GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.Mission_Failed, Random.Range(1, 3)));

        yield return new WaitForSeconds(2.0f);
        // Checked again after the delays, so a run that reached the end trigger below minStartNum
        // without passing the time limit is reported through GameFinish.
        if (IsFailed())
            ModelLevelManager.instance.GameTimeOver(showNum);
        else
            ModelLevelManager.instance.GameFinish(showNum);
    }

    /// <summary>
    /// At the end trigger, the level passes with at least minStartNum, the first-star count,
    /// unless a win or a failure is already under way.
    /// </summary>
    public void OnLevelEnd()
    {
        if (isComplete)
            return;
        // E.g. with minStartNum 5, a curNum of 5 passes and 4 fails.
        if (curNum >= minStartNum)
        {
            OnLevelComplete();
        }
        else
        {
            StartCoroutine("ShowGameFailedDelay");
        }
    }
}
