using UnityEngine;

/// <summary>
/// The editor's part: the game scene open in the Unity editor with a raw road on it, laid out as
/// the designer does before running the context-menu tools.
/// </summary>
public static partial class SceneBuilder
{
    /// <summary>
    /// The scene: the player (a road looks it up when it wakes), the spawn lists (SpawnManager
    /// runs in edit mode: obstacle 1 plain, obstacle 2 moving along a curve, the coin, a prop, a
    /// monster), MusicManager, GameControl, and the GroundManager object with one layout on
    /// Scene1/Road_1_30, left asleep as the editor leaves scripts without ExecuteInEditMode.
    /// Returns the raw road Road_1_30, built asleep for the same reason: Lines with two routes, a
    /// SplineController over Spline/P1..P4, a Decor folder (ObjectSpawn over two obstacle 1) and
    /// the Obstacles folder with the plans "4-wide" (one obstacle) and "2-main" (obstacles 1 and 2,
    /// a prop, the coin group "Coins" with three spline points for five coins, a monster).
    /// </summary>
    public static GameObject BuildEditor(out GroundManager groundManager)
    {
        ResetGameState();
        Application.isEditor = true;
        BuildPlayer(new Vector3(0, 0, -50), new SceneParts());
        GameObject managers = new GameObject("SpawnManager");
        SpawnManager spawn = managers.AddComponent<SpawnManager>();
        GameObject obstacle = EditorObstacle(1);
        GameObject mover = EditorObstacle(2);
        ObstacleMoveComponent move = mover.AddComponent<ObstacleMoveComponent>();
        move.type = ObstacleMoveType.曲线移动;
        move.movableTrans = mover.transform.GetChild(0);
        move.splineObstacleAttribute = new SplineObstacleAttribute();
        move.splineObstacleAttribute.points = new Vector3[] { Vector3.zero, new Vector3(4, 2, 4), new Vector3(8, 0, 0) };
        GameObject coin = MakeCoinPrefab();
        spawn.prefabs = new GameObject[] { obstacle, mover };
        spawn.pickups = new GameObject[] { coin };
        spawn.props = new GameObject[] { EditorPrefab("Prop_1", "Prop") };
        SphereCollider sphere = spawn.props[0].AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        spawn.props[0].AddComponent<PropSpawn>().propType = PropSpawnType.Flyer;
        GameObject monster = EditorPrefab("Monster_1", "Monster");
        MonsterControl monsterCtrl = monster.AddComponent<MonsterControl>();
        monsterCtrl.monsterID = 1;
        monsterCtrl.monsterTrans = Child(monster, "Model").transform;
        spawn.monsterPrefabs = new GameObject[] { monster };
        spawn.bossPrefabs = new GameObject[0];
        managers.AddComponent<AudioSource>();
        managers.AddComponent<MusicManager>();
        new GameObject("GameControl").AddComponent<GameControl>();
        GameObject ground = new GameObject("GroundManager");
        ground.SetActive(false);
        ground.AddComponent<MapRandom>().mapContentArrList = new MapContentArr[] { Layout(1, Road(30, 1)) };
        groundManager = ground.AddComponent<GroundManager>();

        GameObject road = new GameObject("Road_1_30");
        road.SetActive(false);
        road.AddComponent<RoadGenerator>();
        GameObject lines = Child(road, "Lines");
        Vector3[] line = StraightLine(6);
        for (int n = 1; n <= 2; n++)
        {
            GameObject route = Child(lines, "Line" + n);
            for (int i = 0; i < line.Length; i++)
                At(route, "Point" + (i + 1), line[i] + Vector3.right * 3 * (n - 1));
        }
        SplineController spline = road.AddComponent<SplineController>();
        spline.Duration = 8;
        GameObject splineRoot = Child(road, "Spline");
        spline.points = new Transform[]
        {
            At(splineRoot, "P1", Vector3.zero), At(splineRoot, "P2", new Vector3(5, 0, 30)),
            At(splineRoot, "P3", new Vector3(-5, 0, 70)), At(splineRoot, "P4", new Vector3(0, 0, 100))
        };
        GameObject decor = Child(road, "Decor");
        decor.AddComponent<ObjectSpawn>().type = SpawnType.障碍物;
        Place(obstacle, decor, new Vector3(-8, 0, 10));
        Place(obstacle, decor, new Vector3(8, 0, 90));

        GameObject folder = Child(road, "Obstacles");
        Place(obstacle, Plan(folder, "4-wide"), new Vector3(3, 0, 50));
        GameObject plan = Plan(folder, "2-main");
        Place(obstacle, plan, new Vector3(0, 0, 60));
        Place(mover, plan, new Vector3(-4, 0, 30));
        Place(spawn.props[0], plan, new Vector3(3, 1, 45));
        GameObject coins = At(plan, "Coins", new Vector3(0, 1, 70)).gameObject;
        SpawnCreater creater = coins.AddComponent<SpawnCreater>();
        creater.goldNum = 5;
        creater.splinePoints = new Transform[]
        {
            At(coins, "point_0", Vector3.zero), At(coins, "point_1", new Vector3(3, 0, 8)), At(coins, "point_2", new Vector3(0, 0, 16))
        };
        Place(monster, plan, new Vector3(-2, 0, 85));
        return road;
    }

    static GameObject EditorPrefab(string name, string layer)
    {
        GameObject prefab = Engine.MakePrefab(new GameObject(name));
        prefab.layer = LayerMask.NameToLayer(layer);
        return prefab;
    }

    /// <summary>
    /// An obstacle: its body (the moving part) with a box collider.
    /// </summary>
    static GameObject EditorObstacle(int id)
    {
        GameObject obstacle = EditorPrefab("Obstacle_" + id, "Obstacle");
        GameObject body = Child(obstacle, "Body");
        body.AddComponent<BoxCollider>();
        ObstacleComponent comp = obstacle.AddComponent<ObstacleComponent>();
        comp.obstacleID = id;
        comp.obstacleTrans = body.transform;
        return obstacle;
    }

    static GameObject Plan(GameObject folder, string name)
    {
        GameObject plan = Child(folder, name);
        plan.AddComponent<ObstacleGroup>();
        return plan;
    }

    static Transform At(GameObject parent, string name, Vector3 localPosition)
    {
        Transform child = Child(parent, name).transform;
        child.localPosition = localPosition;
        return child;
    }

    /// <summary>
    /// A prefab dragged into the scene under parent.
    /// </summary>
    static void Place(GameObject prefab, GameObject parent, Vector3 localPosition)
    {
        GameObject copy = (GameObject)Object.Instantiate(prefab);
        copy.name = prefab.name;
        copy.transform.parent = parent.transform;
        copy.transform.localPosition = localPosition;
        copy.transform.localRotation = Quaternion.identity;
    }
}
