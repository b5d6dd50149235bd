using System;
using UnityEngine;

/// <summary>
/// The level and activity area, built when the saved game is in level mode (LevelMode 1) or in the
/// staff activity (GAME_MODE 1): LevelConfigManager with a child Level1..LevelN per row of the
/// level table (its road layout, LevelInfo with the NPC, RoadAssetInfo), LevelModelManager with
/// NPCManager, ModelLevelManager, the sky, the opening scenes, the camera presets, and the end
/// road whose LevelEndTrigger ends the level.
/// </summary>
public static partial class SceneBuilder
{
    public const int LevelCount = 9;

    /// <summary>
    /// Each level's layout: roads 10, 11, 10, then the end road 40 with the trigger at z 90; the
    /// kill-boss level (7) starts with the boss roads.
    /// </summary>
    public static MapContentArr[] LevelLayouts(int level = 1)
    {
        if (level == 7)
            return new[] { Layout(1, Special(1, 10), Road(10, 1), Road(11, 1), Road(10, 1), Road(40, 1)) };
        return new[] { Layout(1, Road(10, 1), Road(11, 1), Road(10, 1), Road(40, 1)) };
    }

    static partial void AddLevels(Stage stage, SceneParts parts)
    {
        if (stage != Stage.Scene || (PlayerPrefs.GetInt("LevelMode") != 1 && PlayerPrefs.GetInt("GAME_MODE") != (int)GameModel.CompanyStaff))
            return;
        GameObject npc = Engine.MakePrefab(new GameObject("Npc"));
        GameObject endRoad = MakeRoadPrefab("Road_1_40", StraightLine(6));
        GameObject end = Child(endRoad, "LevelEnd");
        end.transform.localPosition = new Vector3(0, 1, 90);
        BoxCollider box = end.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(14, 4, 2);
        end.AddComponent<LevelEndTrigger>();
        Resources.Add("Scene1/Road_1_40", endRoad);
        // Monsters roam only the kill-monster level's roads (level 6): the other kill-count goals
        // (boss, NPC, ride) would take a monster's death for theirs.
        if (PlayerPrefs.GetInt("LevelMode") == 1 && PlayerPrefs.GetInt("LevelID") != 6)
        {
            foreach (string road in new[] { "Scene1/Road_1_10", "Scene1/Road_1_11" })
                ((GameObject)Resources.Load(road)).GetComponent<Obstacles>().obstacle[0].GetComponent<ObstacleGroup>().monsterInfoList = new MonsterFieldInfo[0];
        }

        // The designer's level objects; camera presets 0-2, skies and opening scenes 1-2 in turn.
        GameObject levels = new GameObject("LevelConfigManager");
        LevelConfigManager configs = levels.AddComponent<LevelConfigManager>();
        configs.levelConfigs = new LevelConfig[LevelCount];
        for (int i = 1; i <= LevelCount; i++)
        {
            GameObject level = Child(levels, "Level" + i);
            MapRandom map = level.AddComponent<MapRandom>();
            map.mapContentArrList = LevelLayouts(i);
            LevelInfo info = level.AddComponent<LevelInfo>();
            info.prefab = npc;
            info.npcShowDistance = 60;
            level.AddComponent<RoadAssetInfo>();
            configs.levelConfigs[i - 1] = new LevelConfig { mapRandom = map, cameraAttriID = i % 3, skyboxMatID = i % 2 + 1, startSceneID = i % 2 + 1 };
        }
        GameObject levelModel = new GameObject("LevelModelManager");
        levelModel.AddComponent<LevelModelManager>();
        NPCManager npcManager = levelModel.AddComponent<NPCManager>();
        npcManager.prefab = npc;
        npcManager.npcShowDistance = 100;
        new GameObject("ModelLevelManager").AddComponent<ModelLevelManager>();

        GameObject sky = new GameObject("Sky");
        sky.AddComponent<Renderer>();
        sky.AddComponent<SkyboxCtrl>().skyboxMats = new[] { new Material(Shader.Find("Skybox")) { name = "Sky1" }, new Material(Shader.Find("Skybox")) { name = "Sky2" } };
        StartCGCtrl cg = new GameObject("StartCG").AddComponent<StartCGCtrl>();
        cg.startScenes = new[] { Child(cg.gameObject, "StartScene1"), Child(cg.gameObject, "StartScene2") };
        CameraFollow.Instance.cameraAttributes = new[]
        {
            new CameraAttribute(10, 3, 0),
            new CameraAttribute(14, 6, 1, 0, 0, 250, 60),
            new CameraAttribute(8, 2, 1, 0, 0, 120, 45),
        };
    }

    /// <summary>
    /// Steps a level or the activity until its end, printing the goal, the state changes, the
    /// progress every second and the result.
    /// </summary>
    public static void RunLevel(int frames)
    {
        LevelModelManager level = LevelModelManager.Instance;
        ModelLevelManager screens = ModelLevelManager.instance;
        LTUIInterface ui = LTUIInterface.instance;
        bool isLevel = GameControl.Instance.isLevelMode;
        GameState state = Master.GameState;
        bool panel = false, goalShown = false;
        for (int frame = 1; frame <= frames && screens.result == "" && !ui.isGameEnd; frame++)
        {
            Engine.Step(FrameTime);
            PlayMonsters(frame);
            string t = "[host] t=" + Time.time.ToString("F1") + "s ";
            if (Master.GameState != state)
            {
                state = Master.GameState;
                Console.WriteLine(t + "state " + state + ", speed " + PlayerControl.Instance.characterState.speed);
            }
            // The goal, once the level starts (with the tutorial, at the tutorial roads' end).
            if (isLevel && !goalShown && level.enabled && state == GameState.Running)
            {
                goalShown = true;
                Console.WriteLine("[host] level " + level.levelID + " goal " + level.type + ": target " + level.targetNum
                    + ", first star " + level.minStartNum + ", layout roads " + level.sceneMapCount
                    + ", camera fov " + Camera.main.fieldOfView + ", sky " + SkyboxCtrl.Instance.renderer.sharedMaterial.name
                    + ", opening " + Array.Find(StartCGCtrl.Instance.startScenes, s => s.activeSelf).name
                    + ", obstacle counts [" + string.Join(",", GroundManager.Instance.spawnObstacleNum) + "]");
            }
            if (UIManager.instance.shownPanels.Contains("ModelLevelGamePanel") != panel)
            {
                panel = !panel;
                Console.WriteLine(t + "ModelLevelGamePanel shown " + panel);
            }
            if (frame % 30 == 0)
                Console.WriteLine(t + (isLevel ? "progress " + screens.showNum.ToString("F1") : "")
                    + " distance " + DynamicData.RunDistance.ToString("F1")
                    + (NPCManager.Instance.npc != null ? ", NPC ahead " + (NPCManager.Instance.npc.transform.position - PlayerControl.Instance.transform.position).magnitude.ToString("F1") : "")
                    + ", goal pickups " + GameDataManager.getVali(G_DataType.GetPickup) + ", props " + DynamicData.UsePropTime);
        }
        if (isLevel)
            Console.WriteLine("[host] level " + level.levelID + " result " + screens.result + " at " + screens.showNum.ToString("F1")
                + " (target " + level.targetNum + ", first star " + level.minStartNum + "), skill buttons hidden " + ui.isSkillBtnHidden);
        else
            Console.WriteLine("[host] activity end " + ui.isGameEnd + ": win " + ui.isWin + ", score " + ui.endScore
                + ", caught NPC " + UIActivityGamePanel.instance.caughtNpcID);
    }
}
