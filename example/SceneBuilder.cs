using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part of the game scene, as the Unity editor and player would give it: the prefabs
/// that Resources and SpawnManager hand out, the scene's objects, and the saved game in
/// PlayerPrefs. Blank placeholders stand in for art (clips, materials). Each area of the game adds
/// its own prefabs and scene objects through its partial hooks (at the end of this file).
/// </summary>
public static partial class SceneBuilder
{
    /// <summary>
    /// When an area's hook is called: Player and Managers while that object is still inactive
    /// (its Awake runs after), Scene once the rest is built, before GameControl.
    /// </summary>
    public enum Stage { Player, Managers, Scene }

    /// <summary>
    /// The scene's main objects, handed to the hooks.
    /// </summary>
    public class SceneParts
    {
        public GameObject player;
        public GameObject managers;
        public GameObject ui;
        public SpawnManager spawn;
    }

    public const float RoadLength = 100f;
    public const float FrameTime = 1f / 30f;

    /// <summary>
    /// The road layout lists of the endless scene: scene 1 runs roads 10, 11, 12 (12 bends right)
    /// and switches to scene 2 (map 3); scene 2 runs 20, 21, 20 and switches back to scene 1.
    /// </summary>
    public static MapContentArr[] EndlessLayouts()
    {
        return new MapContentArr[]
        {
            Layout(1, Road(10, 1), Road(11, 1), Road(12, 1), Special(3, 2)),
            Layout(2, Road(20, 1), Road(21, 1), Road(20, 1), Special(3, 1)),
        };
    }

    public static MapContentArr Layout(int sceneID, params MapContent[] contents)
    {
        MapContentArr arr = new MapContentArr();
        arr.SceneID = sceneID;
        arr.mapContents = contents;
        return arr;
    }

    public static MapContent Road(int mapID, int obstacleID, MapType type = MapType.Normal)
    {
        MapContent content = new MapContent();
        content.type = type;
        content.mapID = mapID;
        content.obstacleID = obstacleID;
        content.speeds = new float[] { 20f, 24f, 28f };
        content.speed = 20f;
        return content;
    }

    /// <summary>
    /// A special entry; value is what speeds[speedID] holds for it (the layout or scene to go to).
    /// </summary>
    public static MapContent Special(int mapID, int value)
    {
        MapContent content = Road(mapID, 0, MapType.Special);
        content.speeds = new float[] { value, value, value };
        return content;
    }

    /// <summary>
    /// Builds the endless scene (or, with LevelMode saved, the level scene's common part). The
    /// saved game must be in PlayerPrefs first; Engine.Reset() before it starts clean.
    /// </summary>
    public static void BuildEndless()
    {
        ResetGameState();
        Application.isEditor = false;
        MakeRoadPrefabs();

        SceneParts parts = new SceneParts();
        parts.player = BuildPlayer(new Vector3(0, 0, 5), parts);
        GameObject grounds = new GameObject("Grounds");
        GameObject first = (GameObject)Object.Instantiate(Resources.Load("Scene1/Road_1_10"));
        first.name = "FirstGround";
        first.transform.parent = grounds.transform;

        GameObject managers = new GameObject("GroundManager");
        parts.managers = managers;
        managers.SetActive(false);
        MapRandom mapRandom = managers.AddComponent<MapRandom>();
        mapRandom.mapContentArrList = EndlessLayouts();
        managers.AddComponent<GroundManager>();
        managers.AddComponent<AssetManager>();
        SpawnManager spawnManager = managers.AddComponent<SpawnManager>();
        parts.spawn = spawnManager;
        spawnManager.pickups = new GameObject[] { MakeCoinPrefab() };
        spawnManager.prefabs = new GameObject[0];
        spawnManager.props = new GameObject[0];
        spawnManager.monsterPrefabs = new GameObject[0];
        spawnManager.bossPrefabs = new GameObject[0];
        managers.AddComponent<SkillManager>();
        managers.AddComponent<ActivityManager>();
        managers.AddComponent<TutorialManager>();
        managers.AddComponent<MonsterManager>();
        managers.AddComponent<AudioSource>();
        managers.AddComponent<MusicManager>();
        AddAreas(Stage.Managers, parts);
        managers.SetActive(true);

        GameObject cameraObj = new GameObject("Main Camera");
        cameraObj.tag = "MainCamera";
        cameraObj.AddComponent<Camera>();
        cameraObj.AddComponent<CameraFollow>();

        GameObject ui = new GameObject("UI");
        parts.ui = ui;
        ui.AddComponent<LTUIInterface>();
        ui.AddComponent<UIManager>();
        ui.AddComponent<UIActivityGamePanel>();

        AddAreas(Stage.Scene, parts);

        // The designer's step before packaging: count the obstacles each layout needs.
        GameObject control = new GameObject("GameControl");
        control.AddComponent<GameControl>();
        GroundManager.Instance.GetSceneAssetInfo();
    }

    /// <summary>
    /// Static game state starts as in a new process.
    /// </summary>
    static void ResetGameState()
    {
        Master.GameState = GameState.Pause;
        Master.PreGameState = GameState.Pause;
        Master.canPause = true;
        DynamicData.RunScore = 0;
        DynamicData.UsePropTime = 0;
        DynamicData.RunDistance = 0;
        DynamicData.RunTime = 0;
    }

    static GameObject BuildPlayer(Vector3 position, SceneParts parts)
    {
        GameObject player = new GameObject("Player");
        player.SetActive(false);
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        player.transform.position = position;
        GameObject model = Child(player, "Model");
        Animator animator = model.AddComponent<Animator>();
        animator.SetDefaultState("Run", "Run", 1f);
        BoxCollider box = player.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(1, 2, 1);
        player.AddComponent<AnimatorControl>();
        player.AddComponent<PlayerAttackCtrl>();
        player.AddComponent<SkillControl>();
        player.AddComponent<PlayerControl>();
        GameObject container = Child(player, "PlayerContainer");
        container.AddComponent<PlayerContainer>();
        parts.player = player;
        AddAreas(Stage.Player, parts);
        player.SetActive(true);
        return player;
    }

    /// <summary>
    /// Road prefabs of both scenes, the boss road and the tutorial roads, in Resources.
    /// </summary>
    static void MakeRoadPrefabs()
    {
        foreach (int mapID in new int[] { 10, 11, 20, 21 })
        {
            int sceneID = mapID / 10;
            Resources.Add("Scene" + sceneID + "/Road_" + sceneID + "_" + mapID, MakeRoadPrefab("Road_" + sceneID + "_" + mapID, StraightLine(6)));
        }
        Resources.Add("Scene1/Road_1_12", MakeRoadPrefab("Road_1_12", TurnLine()));
        Resources.Add("Scene1/Road_1_667", MakeRoadPrefab("Road_1_667", StraightLine(6)));
        for (int i = 1; i <= 3; i++)
            Resources.Add("Tutorial/Tutorial_" + i, MakeRoadPrefab("Tutorial_" + i, StraightLine(6)));
    }

    /// <summary>
    /// Points along local +z, RoadLength long.
    /// </summary>
    public static Vector3[] StraightLine(int count)
    {
        Vector3[] points = new Vector3[count];
        for (int i = 0; i < count; i++)
            points[i] = new Vector3(0, 0, i * RoadLength / (count - 1));
        return points;
    }

    /// <summary>
    /// 20 along +z, a right turn of radius 40 in 15 degree steps, then 20 along +x.
    /// </summary>
    public static Vector3[] TurnLine()
    {
        List<Vector3> points = new List<Vector3>();
        points.Add(Vector3.zero);
        for (int i = 0; i <= 6; i++)
        {
            float angle = i * 15f * Mathf.PI / 180f;
            points.Add(new Vector3(40 - 40 * Mathf.Cos(angle), 0, 20 + 40 * Mathf.Sin(angle)));
        }
        points.Add(new Vector3(60, 0, 60));
        return points.ToArray();
    }

    /// <summary>
    /// A road as the designer lays it out: Lines/Line1/PointN (each point facing along the segment
    /// that ends at it, the first along the first segment),
    /// a box collider on the Ground layer under each segment, and an "Obstacles" folder with the
    /// plan "1-plan"; then the editor's InitRoadLine and InitObstacleGroups.
    /// </summary>
    public static GameObject MakeRoadPrefab(string name, Vector3[] points)
    {
        GameObject road = Engine.MakePrefab(new GameObject(name));
        GameObject line = Child(Child(road, "Lines"), "Line1");
        for (int i = 0; i < points.Length; i++)
        {
            GameObject point = Child(line, "Point" + (i + 1));
            point.transform.localPosition = points[i];
            point.transform.localRotation = Quaternion.LookRotation(i > 0 ? points[i] - points[i - 1] : points[1] - points[0]);
            if (i < points.Length - 1)
            {
                Vector3 dir = points[i + 1] - points[i];
                GameObject floor = Child(road, "Floor" + (i + 1));
                floor.layer = LayerMask.NameToLayer("Ground");
                floor.transform.localPosition = (points[i] + points[i + 1]) * 0.5f;
                floor.transform.localRotation = Quaternion.LookRotation(dir);
                BoxCollider box = floor.AddComponent<BoxCollider>();
                box.center = new Vector3(0, -0.5f, 0);
                box.size = new Vector3(2 * Ground.RoadWidth + 2, 1, dir.magnitude + 2 * Ground.RoadWidth);
            }
        }
        GameObject plan = Child(Child(road, "Obstacles"), "1-plan");
        ObstacleGroup group = plan.AddComponent<ObstacleGroup>();
        group.obstacleInfoList = new ObstacleComponentFieldInfo[0];
        group.propSpawnInfos = new PropSpawnInfo[0];
        group.pickupSpawnGroupInfos = new PickupSpawnGroupInfo[0];
        group.monsterInfoList = new MonsterFieldInfo[0];
        PlanObstacles(name, group);
        PlanMonsters(name, group);
        Ground ground = road.AddComponent<Ground>();
        ground.moveSpeed = 20f;
        ground.InitRoadLine();
        road.AddComponent<Obstacles>().InitObstacleGroups();
        return road;
    }

    /// <summary>
    /// A coin: a trigger sphere with PickupSpawn (spawnID 1).
    /// </summary>
    static GameObject MakeCoinPrefab()
    {
        GameObject coin = Engine.MakePrefab(new GameObject("Coin"));
        coin.tag = "Pickup";
        coin.layer = LayerMask.NameToLayer("Pickup");
        SphereCollider sphere = coin.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = 1f;
        coin.AddComponent<PickupSpawn>().spawnID = 1;
        return coin;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        return child;
    }

    /// <summary>
    /// Steps frames of FrameTime, calling onFrame after each.
    /// </summary>
    public static void Run(int frames, System.Action<int> onFrame = null)
    {
        for (int i = 1; i <= frames; i++)
        {
            Engine.Step(FrameTime);
            if (onFrame != null)
                onFrame(i);
        }
    }

    static void AddAreas(Stage stage, SceneParts parts)
    {
        AddObstacles(stage, parts);
        AddMonsters(stage, parts);
        AddTurret(stage, parts);
        AddSkills(stage, parts);
        AddLevels(stage, parts);
    }

    // Each area's hooks, written in its own SceneBuilder.<Area>.cs.
    static partial void PlanObstacles(string roadName, ObstacleGroup group);
    static partial void PlanMonsters(string roadName, ObstacleGroup group);
    static partial void AddObstacles(Stage stage, SceneParts parts);
    static partial void AddMonsters(Stage stage, SceneParts parts);
    static partial void AddTurret(Stage stage, SceneParts parts);
    static partial void AddSkills(Stage stage, SceneParts parts);
    static partial void AddLevels(Stage stage, SceneParts parts);
}
