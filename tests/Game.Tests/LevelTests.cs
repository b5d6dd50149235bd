/*
 * Drives the endless scene in level mode, with the level chosen through the LevelMode and LevelID
 * player prefs. The scene is stepped frame by frame to check each level's setup, its goal
 * counters, and the endings by win, failure, time-out and death with their timings. It also checks
 * the hand-over after the tutorial and the NPC chase. StartLevel writes the two prefs and starts
 * the scene through the base class. SecondsUntil turns a wait into game seconds for the timing
 * checks, and CameraInFront tells whether the camera has moved round in front of the player. The
 * static shortcuts read the singletons on each use, so they still work after Engine.Reset and a
 * rebuilt scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Level mode (the level's config, its goal to a win or a failure, the end trigger, the tutorial's
/// end, per-level spawn counts) and the catch-the-NPC activity, in the example's scene.
/// </summary>
public class LevelTests : TestScene
{
    static LevelModelManager Level => LevelModelManager.Instance;
    static ModelLevelManager Screens => ModelLevelManager.instance;
    static Animator Anim => PlayerControl.Instance.GetComponentInChildren<Animator>();
    static Transform Player => PlayerControl.Instance.transform;

    void StartLevel(int id)
    {
        PlayerPrefs.SetInt("LevelMode", 1);
        PlayerPrefs.SetInt("LevelID", id);
        StartEndless();
    }

    /// <summary>
    /// Steps until done, returning the seconds it took.
    /// </summary>
    float SecondsUntil(System.Func<bool> done)
    {
        // The span is in game time, read from Time.time before and after. StepUntil is capped at
        // 400 steps.
        float start = Time.time;
        StepUntil(done, 400);
        return Time.time - start;
    }

    static bool CameraInFront()
    {
        // Positive when the camera lies on the side the player is facing.
        return Vector3.Dot(Camera.main.transform.position - Player.position, Player.forward) > 0;
    }

    [Fact]
    public void LevelStartAppliesTheConfigsCameraSkyOpeningRoadsAndGoal()
    {
        PlayerPrefs.SetInt("LevelMode", 1);
        PlayerPrefs.SetInt("LevelID", 4);
        SceneBuilder.BuildEndless();
        // An extra child named OldRoad is added under the ground manager before the run starts; it
        // is expected to be gone once the level's roads are set up.
        GameObject oldRoad = SceneBuilder.Child(GroundManager.Instance.gameObject, "OldRoad");
        StepUntil(() => Master.GameState == GameState.Running, 300);

        Assert.Equal(60f, Camera.main.fieldOfView);
        Assert.Equal(250f, Camera.main.farClipPlane);
        Assert.Equal(14f, CameraFollow.Instance.attribute.distance);
        Assert.Equal("Sky1", SkyboxCtrl.Instance.renderer.sharedMaterial.name);
        Assert.True(StartCGCtrl.Instance.startScenes[0].activeSelf);
        Assert.False(StartCGCtrl.Instance.startScenes[1].activeSelf);
        Transform level4 = LevelConfigManager.Instance.transform.Find("Level4");
        // The manager is expected to hold the Level4 object's own MapRandom and obstacle-count
        // array by reference, not copies. It is also expected to load road asset 40 but not road
        // asset 12.
        Assert.Same(level4.GetComponent<MapRandom>(), GroundManager.Instance.mapRandom);
        Assert.Same(level4.GetComponent<RoadAssetInfo>().spawnObstacleNum, GroundManager.Instance.spawnObstacleNum);
        Assert.Equal(4, Level.sceneMapCount);
        Assert.True(oldRoad == null);
        Assert.True(AssetManager.Instance.dicArrys.ContainsKey("Road_1_40"));
        Assert.False(AssetManager.Instance.dicArrys.ContainsKey("Road_1_12"));
        Assert.Equal(LevelType.RunDistance, Level.type);
        Assert.Equal(300f, Level.targetNum);
        Assert.Equal(100f, Level.minStartNum);
        Assert.DoesNotContain(log, l => l.StartsWith("Error:"));
    }

    [Fact]
    public void AMissingLevelIsLogged()
    {
        PlayerPrefs.SetInt("LevelMode", 1);
        PlayerPrefs.SetInt("LevelID", 10);
        SceneBuilder.BuildEndless();
        // One step is enough for the missing level 10 to be logged together with its id.
        Step(1);
        Assert.Contains("Error: 关卡数据丢失！：10", log);
    }

    [Theory]
    [InlineData(1, LevelType.GetPickup)]
    [InlineData(3, LevelType.GetProp)]
    [InlineData(4, LevelType.RunDistance)]
    [InlineData(5, LevelType.RunTime)]
    [InlineData(6, LevelType.KillMonster)]
    public void EachGoalShowsItsOwnCount(int id, LevelType type)
    {
        StartLevel(id);
        // A target of 100 keeps the goal from being met within 300 steps. The kill counter is set
        // to 50 so that it holds a value of its own.
        Level.SetTargetNum(100);
        GameDataManager.setVal(G_DataType.CompareMonster, 50);
        Step(300);
        Dictionary<LevelType, float> counts = new Dictionary<LevelType, float>
        {
            { LevelType.GetPickup, GameDataManager.getVali(G_DataType.GetPickup) },
            { LevelType.GetProp, DynamicData.UsePropTime },
            { LevelType.RunDistance, DynamicData.RunDistance },
            { LevelType.RunTime, DynamicData.RunTime },
            { LevelType.KillMonster, GameDataManager.getVali(G_DataType.CompareMonster) },
        };
        // All five counters must differ; otherwise showNum matching the expected counter would not
        // prove which counter the screen shows.
        Assert.Equal(5, new HashSet<float>(counts.Values).Count);
        Assert.Equal(type, Level.type);
        Assert.Equal(counts[type], Screens.showNum);
        Assert.False(Level.isComplete);
    }

    [Fact]
    public void ALevelCountsFromZeroAndTheKillBossLevelIsWonByTheBossesDeath()
    {
        // The 15 pickups and 3 kills set before the start are expected to be reset to 0 when the
        // level starts. The boss on the next ground is then hurt by 100 each step until the goal
        // is met, which leaves the kill counter at 1.
        GameDataManager.setVal(G_DataType.GetPickup, 15);
        GameDataManager.setVal(G_DataType.CompareMonster, 3);
        StartLevel(7);
        Step(2);
        Assert.Equal(0, GameDataManager.getVali(G_DataType.GetPickup));
        Assert.False(Level.isComplete);

        BossMonsterControl boss = GroundManager.Instance.curGround.nextGround.GetComponentInChildren<BossMonsterControl>();
        StepUntil(() => { boss.OnHurt(100); return Level.isComplete; }, 300);
        Assert.Equal(1, GameDataManager.getVali(G_DataType.CompareMonster));
        StepUntil(() => Screens.result != "", 200);
        Assert.Equal("Finish", Screens.result);
    }

    [Fact]
    public void ObstaclesClearedInAGetObstacleLevelCountForItsGoal()
    {
        StartLevel(2);
        ObstacleGroup group = GroundManager.Instance.curGround.nextGround.GetComponent<Obstacles>().obstacle[0].GetComponent<ObstacleGroup>();
        // Once the first plan on the next ground holds five obstacles, the clean-obstacle skill
        // clears them. Within 45 steps all five are expected in the GetPickup counter, with 5
        // shown.
        StepUntil(() => group.GetComponentsInChildren<ObstacleComponent>().Length == 5, 150);
        SkillManager.Instance.skillControl.CleanObstacle();
        Step(45);
        Assert.Equal(5, GameDataManager.getVali(G_DataType.GetPickup));
        Assert.Equal(5f, Level.showNum);
    }

    [Fact]
    public void OnlyTargetIdsOfTheLevelsTypeCountAndNoneWithoutTheTable()
    {
        StartLevel(1);
        GameDataManager.setVal(G_DataType.GetPickup, 0);
        // Level 1 counts only GetPickup targets with id 1; id 2 and a GetObstacle target add
        // nothing. A requested target of 5 is expected to come out as 10.
        Level.CompareTarget(LevelType.GetPickup, 1);
        Level.CompareTarget(LevelType.GetPickup, 2);
        Level.CompareTarget(LevelType.GetObstacle, 1);
        Assert.Equal(1, GameDataManager.getVali(G_DataType.GetPickup));
        Level.SetTargetNum(5);
        Assert.Equal(10f, Level.targetNum);

        // The scene is rebuilt with level mode on, without writing LevelID again, and the results
        // screen's object is destroyed. The target is then expected to be 1, and a matching
        // CompareTarget to count nothing.
        Engine.Reset();
        PlayerPrefs.SetInt("LevelMode", 1);
        SceneBuilder.BuildEndless();
        Object.DestroyImmediate(Screens.gameObject);
        StepUntil(() => Master.GameState == GameState.Running, 300);
        Assert.Equal(1f, Level.targetNum);
        Level.CompareTarget(LevelType.GetPickup, 1);
        Step(300);
        Assert.Equal(0, GameDataManager.getVali(G_DataType.GetPickup));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AKillGoalMetRunsTheWinSequenceOnItsTimings(bool lowQuality)
    {
        // isLow is a static setting, so the finally block puts it back to false for the tests that
        // follow.
        QualityManager.isLow = lowQuality;
        try
        {
            StartLevel(6);
            UIManager.instance.ShowPanel("GameRunPanel");
            UIManager.instance.ShowPanel("ModelLevelGamePanel");
            Level.SetTargetNum(2);
            GameDataManager.setVal(G_DataType.CompareMonster, 1);
            Step(1);
            Assert.False(Level.isComplete);
            // The second kill meets the goal of 2 within a single step.
            GameDataManager.setVal(G_DataType.CompareMonster, 2);
            Step(1);

            Assert.True(Level.isComplete);
            Assert.Equal(GameState.LevelComplete, Master.GameState);
            // On the win the player is made invincible, the clean-obstacle effect appears only in
            // normal quality, and the run panel is hidden. The pause is expected about 1 second
            // later, with the speed at 10 and the victory animation on.
            Assert.True(PlayerControl.Instance.character.isInvicinble);
            Assert.Equal(!lowQuality, GameObject.Find("CleanObstacleItem(Clone)") != null);
            Assert.DoesNotContain("GameRunPanel", UIManager.instance.shownPanels);
            Assert.InRange(SecondsUntil(() => Master.GameState == GameState.Pause), 0.95f, 1.05f);
            Assert.Equal(10f, PlayerControl.Instance.characterState.speed);
            Assert.True(Anim.GetBool("VictoryTrigger"));
            // One step after the pause the camera is in front of the player. The level panel goes
            // about 2 seconds later, and the Finish result follows about 2.2 seconds after that,
            // showing the 2 kills.
            Step(1);
            Assert.True(CameraInFront());
            Assert.InRange(SecondsUntil(() => !UIManager.instance.shownPanels.Contains("ModelLevelGamePanel")), 1.95f, 2.05f);
            Assert.InRange(SecondsUntil(() => Screens.result != ""), 2.15f, 2.25f);
            Assert.Equal("Finish", Screens.result);
            Assert.Equal(2f, Screens.showNum);
        }
        finally
        {
            QualityManager.isLow = false;
        }
    }

    [Fact]
    public void PastTheTimeLimitACatchGoalFailsToTimeOver()
    {
        StartLevel(9);
        PlayerControl.Instance.character.isDead = true;
        // A run time of exactly 10 is expected not to end level 9, while 10.01 ends it.
        DynamicData.RunTime = 10f;
        Step(1);
        Assert.False(Level.isComplete);
        DynamicData.RunTime = 10.01f;
        float speed = PlayerControl.Instance.characterState.speed;
        Step(1);

        Assert.Equal(GameState.LevelComplete, Master.GameState);
        // OnLevelEnd is called by hand after the state has changed. The pause then comes about 1
        // second later, with the speed half of its value at the time-out, and the TimeOver result
        // about 2 seconds after that.
        Level.OnLevelEnd();
        Assert.InRange(SecondsUntil(() => Master.GameState == GameState.Pause), 0.95f, 1.05f);
        Assert.Equal(speed / 2, PlayerControl.Instance.characterState.speed);
        Assert.True(Anim.GetBool("FailedTrigger"));
        Assert.InRange(SecondsUntil(() => Screens.result != ""), 1.95f, 2.05f);
        Assert.Equal("TimeOver", Screens.result);
    }

    [Fact]
    public void PastTheTimeLimitAKillBossGoalGoesStraightToTimeOver()
    {
        StartLevel(7);
        PlayerControl.Instance.character.isDead = true;
        // At 12.01 seconds level 7 goes to Pause and TimeOver within the same step, unlike the
        // catch goal, and plays no failed animation and shows no clean-obstacle effect.
        DynamicData.RunTime = 12.01f;
        Step(1);

        Assert.Equal(GameState.Pause, Master.GameState);
        Assert.Equal("TimeOver", Screens.result);
        Assert.False(Anim.GetBool("FailedTrigger"));
        Assert.Null(GameObject.Find("CleanObstacleItem(Clone)"));
    }

    [Theory]
    [InlineData(4, "VictoryTrigger")]
    [InlineData(2, "FailedTrigger")]
    public void TheEndTriggerPassesOrFailsByTheFirstStarCount(int id, string trigger)
    {
        StartLevel(id);
        // The run is stepped until it stops running, at most 900 steps, which is expected to
        // happen on Road_1_40. Level 4 then wins and level 2 fails, and both show the Finish
        // result.
        StepUntil(() => Master.GameState != GameState.Running, 900);
        Assert.Equal("Road_1_40", GroundManager.Instance.curGround.name);
        Assert.True(LTUIInterface.instance.isSkillBtnHidden);
        StepUntil(() => Screens.result != "", 200);
        Assert.True(Anim.GetBool(trigger));
        Assert.Equal("Finish", Screens.result);
        Assert.DoesNotContain(log, l => l.StartsWith("Error:"));
    }

    [Fact]
    public void ThePlayersDeathShowsTheDeadResult()
    {
        StartLevel(5);
        Step(30);
        // A hurt event carrying the player's whole life ends the run at once. Level 5 shows run
        // time, expected within 0.04 seconds below DynamicData.RunTime.
        GameEventDispatcher.dispatcherEvent(null, new CharacterGetHurtEvent(PlayerControl.Instance.life));
        Assert.Equal(GameState.Die, Master.GameState);
        Assert.Equal("Dead", Screens.result);
        Assert.InRange(Screens.showNum, DynamicData.RunTime - 0.04f, DynamicData.RunTime);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheLevelIsSetUpAndCountsFromTheEndOfTheTutorialRoads(bool levelMode)
    {
        // With the tutorial flag on, level 8 starts inside the tutorial, and in level mode no NPC
        // exists during it. When the tutorial ends, the road behind the player is the third
        // tutorial road and the level panel shows only in level mode. In level mode the distance
        // count then starts near zero and the NPC stands about 60 units from the player.
        PlayerPrefs.SetInt("Tutorial", 1);
        PlayerPrefs.SetInt("LevelMode", levelMode ? 1 : 0);
        PlayerPrefs.SetInt("LevelID", 8);
        StartEndless();
        Assert.True(TutorialManager.Instance.IsTutorial);
        Step(30);
        if (levelMode)
            Assert.Null(NPCManager.Instance.npc);
        StepUntil(() => !TutorialManager.Instance.IsTutorial, 900);

        Assert.Equal("Tutorial_3(Clone)", GroundManager.Instance.curGround.preGround.name);
        Assert.Equal(levelMode, UIManager.instance.shownPanels.Contains("ModelLevelGamePanel"));
        if (levelMode)
        {
            Assert.True(DynamicData.RunDistance < 1f);
            Assert.False(Level.isComplete);
            Assert.InRange((NPCManager.Instance.npc.transform.position - Player.position).magnitude, 59f, 61f);
        }
        Assert.DoesNotContain(log, l => l.StartsWith("Error:"));
    }

    [Fact]
    public void ACatchNPCLevelIsWonWhenThePlayerReachesTheNPC()
    {
        StartLevel(8);
        GameObject npc = NPCManager.Instance.npc;
        // The NPC starts about 60 units away and moves more than 10 units along z in 30 steps. The
        // level is won on reaching it, counted as one kill, with the NPC up to 1 unit behind the
        // player along its facing and the camera not in front.
        Assert.InRange((npc.transform.position - Player.position).magnitude, 59f, 61f);
        float z = npc.transform.position.z;
        Step(30);
        Assert.True(npc.transform.position.z > z + 10f);

        StepUntil(() => Level.isComplete, 600);
        Assert.Equal(1, GameDataManager.getVali(G_DataType.CompareMonster));
        Assert.InRange(Vector3.Dot(npc.transform.position - Player.position, Player.forward), -1f, 0f);
        StepUntil(() => Screens.result != "", 200);
        Assert.Equal("Finish", Screens.result);
        Assert.False(CameraInFront());
        Assert.DoesNotContain(log, l => l.StartsWith("Error:"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void TheActivityCatchesTheNPCOnlyInTheStaffMode(int mode)
    {
        // GAME_MODE 1 with level mode off enables the activity and spawns its NPC; mode 2 with
        // level 4 in level mode has neither. In mode 1 the activity is expected to catch NPC 1 and
        // end in a win, scoring the run score truncated to an int.
        PlayerPrefs.SetInt("GAME_MODE", mode);
        PlayerPrefs.SetInt("LevelMode", mode == 1 ? 0 : 1);
        PlayerPrefs.SetInt("LevelID", 4);
        StartEndless();
        Assert.Equal(mode == 1, ActivityManager.Instance.enabled);
        Assert.Equal(mode == 1, NPCManager.Instance.npc != null);
        if (mode != 1)
            return;

        LTUIInterface ui = LTUIInterface.instance;
        StepUntil(() => ui.isGameEnd, 1200);
        Assert.Equal(1, UIActivityGamePanel.instance.caughtNpcID);
        Assert.True(ui.isWin);
        Assert.Equal((int)DynamicData.RunScore, ui.endScore);
        Assert.True(Anim.GetBool("VictoryTrigger"));
        Assert.True(CameraInFront());
        Assert.DoesNotContain(log, l => l.StartsWith("Error:"));
    }

    [Fact]
    public void EachLevelKeepsOneRoadAssetInfoWithItsLayoutsObstacleMaxima()
    {
        PlayerPrefs.SetInt("LevelMode", 1);
        PlayerPrefs.SetInt("LevelID", 2);
        SceneBuilder.BuildEndless();
        // SetPlan is given 2 for road 10 and 3 for road 11. After GetSceneAssetInfo, each level
        // has a single RoadAssetInfo, the same object the config manager lists, holding 3, the
        // larger of the two, and zeros elsewhere.
        RunTests.SetPlan("Scene1/Road_1_10", 1, 2);
        RunTests.SetPlan("Scene1/Road_1_11", 1, 3);
        GroundManager.Instance.GetSceneAssetInfo();

        for (int i = 0; i < SceneBuilder.LevelCount; i++)
        {
            RoadAssetInfo[] infos = LevelConfigManager.Instance.transform.Find("Level" + (i + 1)).GetComponents<RoadAssetInfo>();
            Assert.Single(infos);
            Assert.Same(infos[0], LevelConfigManager.Instance.roadAssetInfos[i]);
            Assert.Equal(new[] { 3, 0, 0, 0, 0, 0 }, infos[0].spawnObstacleNum);
        }
        StepUntil(() => Master.GameState == GameState.Running, 300);
        Assert.Equal(6, SpawnManager.Instance.objectDicPool["Rock"].Count);
    }
}
