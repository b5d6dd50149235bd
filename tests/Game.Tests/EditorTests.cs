/*
 * Checks the level designer's road tools on a scene laid out by SceneBuilder.BuildEditor, and the
 * spline classes those tools draw on. Most facts start from SetUpRoad, which initialises the road
 * before activating it. The coin facts go through Coins, which sends OnDrawGizmos first so the
 * coin spawner's curve exists before CreateSpawn or GetSplinePoints run. The groundManager field
 * is filled by BuildEditor's out argument and is read later for the scene's obstacle counts. The
 * log collection inherited from TestScene is searched for expected error lines, or for their
 * absence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The designer's tools on the example's raw road, and the curves behind them.
/// </summary>
public class EditorTests : TestScene
{
    /// <summary>
    /// Filled by BuildEditor's out argument in each test that builds the editor scene; only the
    /// pool-count test reads it, to gather the scene's asset info.
    /// </summary>
    GroundManager groundManager;

    GameObject SetUpRoad()
    {
        GameObject road = SceneBuilder.BuildEditor(out groundManager);
        road.GetComponent<RoadGenerator>().InitRoad();
        road.SetActive(true);
        return road;
    }

    /// <summary>
    /// Resolves the coin spawner through the path Obstacles/1-main/Coins. Find gives null when any
    /// part of that path is missing, and calling GetComponent on that null throws a
    /// NullReferenceException.
    /// </summary>
    static SpawnCreater Coins(GameObject road)
    {
        SpawnCreater creater = road.transform.FindChild("Obstacles/1-main/Coins").GetComponent<SpawnCreater>();
        creater.SendMessage("OnDrawGizmos"); // the editor's repaint sets the curve up
        return creater;
    }

    /// <summary>
    /// Uses Vector3 ==, which holds when the squared difference is below 9.99999944E-11, so values
    /// about 1e-5 apart still match. Assert.Equal on vectors goes through Equals instead, which
    /// compares the components exactly, so the Assert.Equal checks on vectors here need exact
    /// values.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(expected == actual, expected + " vs " + actual);
    }

    [Fact]
    public void RoadSetUpNumbersPlansTakesRoutesAndTurnsAndSamplesThem()
    {
        // Adds a plan named 10-late under Obstacles before InitRoad. The expected names show it
        // third as 3-late, so its leading number is expected to be rewritten rather than kept.
        GameObject road = SceneBuilder.BuildEditor(out groundManager);
        SceneBuilder.Child(road.transform.FindChild("Obstacles").gameObject, "10-late");
        road.GetComponent<RoadGenerator>().InitRoad();
        Obstacles obstacles = road.GetComponent<Obstacles>();
        Ground ground = road.GetComponent<Ground>();
        Assert.Equal(new[] { "1-main", "2-wide", "3-late" }, Array.ConvertAll(obstacles.obstacle, o => o.name));
        Assert.Equal(2, ground.trackNodes.Length);
        // The current route is expected to be the very array held by the first entry of
        // trackNodes, not a copy of it.
        Assert.Same(ground.trackNodes[0].nodes, ground.trackNode);

        // ReverseTrackNode is expected to bring the node from index 5 to the front and to turn the
        // old first node to face back; RotTrackNode then turns that node forward again.
        Transform first = ground.trackNode[0], last = ground.trackNode[5];
        ground.ReverseTrackNode();
        Assert.Same(last, ground.trackNode[0]);
        Near(Vector3.back, first.forward);
        ground.RotTrackNode();
        Near(Vector3.forward, first.forward);

        // CreateSplineNode is expected to add a node named point8 at index 7, placed at (0, 0,
        // 100) and facing along (5, 0, 30) normalised.
        ground.CreateSplineNode();
        Assert.Equal("point8", ground.trackNode[7].name);
        Near(new Vector3(0, 0, 100), ground.trackNode[7].position);
        Near(new Vector3(5, 0, 30).normalized, ground.trackNode[7].forward);

        // Strips the number from the third plan's name; RenameObstacle is expected to put the 3-
        // prefix back from the plan's position.
        obstacles.obstacle[2].name = "late";
        obstacles.RenameObstacle();
        Assert.Equal("3-late", obstacles.obstacle[2].name);

        // A bare Ground on a new inactive object, outside any road, is expected to log the exact
        // error line quoted below when InitRoadLine runs.
        GameObject bare = new GameObject("Bare");
        bare.SetActive(false);
        bare.AddComponent<Ground>().InitRoadLine();
        Assert.Contains("Error: 请将路线点发于 ”Lines“ 下！！", log);
    }

    [Fact]
    public void ASavedPlanComesBackAsItWasLaidOut()
    {
        GameObject road = SetUpRoad();
        Coins(road).CreateSpawn();
        GameObject plan = road.transform.FindChild("Obstacles/1-main").gameObject;
        ObstacleGroup group = plan.GetComponent<ObstacleGroup>();
        // Snapshots the plan before the save, so that the restored plan can be compared with it
        // afterwards.
        string layout = EditorMenu.Layout(plan);

        // Puts a copy of the first prefab with obstacle id 0 into the plan. While it is there,
        // SerializeObstacles is expected to change nothing: every child stays and obstacleInfoList
        // stays null.
        GameObject zero = (GameObject)UnityEngine.Object.Instantiate(SpawnManager.Instance.prefabs[0]);
        zero.GetComponent<ObstacleComponent>().obstacleID = 0;
        zero.transform.parent = plan.transform;
        int children = plan.transform.childCount;
        group.SerializeObstacles();
        Assert.Equal(children, plan.transform.childCount);
        Assert.Null(group.obstacleInfoList);
        // With that object gone and the log cleared, the final check for error lines only covers
        // the save and the loads that follow.
        UnityEngine.Object.DestroyImmediate(zero);
        log.Clear();

        // A successful save is expected to remove the plan's children and to record two obstacles
        // at local z 30 and 60, plus five coins in the first coin group.
        group.SerializeObstacles();
        Assert.Equal(0, plan.transform.childCount);
        Assert.Equal(new[] { 30f, 60f }, Array.ConvertAll(group.obstacleInfoList, i => i.localPosition.z));
        Assert.Equal(5, group.pickupSpawnGroupInfos[0].pickupNum);

        // Loading is expected to rebuild the same layout, including the coin point and the second
        // point of the moving obstacle's path. A second load on the rebuilt plan must not add
        // children.
        group.DeserializeObstacles();
        Assert.Equal(layout, EditorMenu.Layout(plan));
        Assert.Equal(new Vector3(3, 0, 8), plan.transform.FindChild("Coins/point_1").localPosition);
        Assert.Equal(new Vector3(4, 2, 4), plan.GetComponentInChildren<ObstacleMoveComponent>().splineObstacleAttribute.points[1]);
        children = plan.transform.childCount;
        group.DeserializeObstacles();
        Assert.Equal(children, plan.transform.childCount);
        Assert.DoesNotContain(log, l => l.StartsWith("Error:"));
    }

    [Fact]
    public void CoinsLieAlongTheSplineWhosePointsComeBack()
    {
        SpawnCreater creater = Coins(SetUpRoad());
        Transform[] points = creater.GetSplinePoints();
        Assert.True(creater.CreateSpawn());
        // Coins are expected on alternate spline points: golds 0, 2 and 4 sit on points 0, 1 and
        // 2, and gold 1 lies between the first two at (1.6875, 1, 73.5).
        Near(points[0].position, creater.golds[0].transform.position);
        Near(new Vector3(1.6875f, 1, 73.5f), creater.golds[1].transform.position);
        Near(points[1].position, creater.golds[2].transform.position);
        Near(points[2].position, creater.golds[4].transform.position);

        // Hiding removes point_1 and showing rebuilds it from the stored positions. The point
        // moved to (5, 0, 8) comes back after ClearSpawns has removed every child, so its new
        // position is expected to be stored by then.
        creater.HideSplineController();
        Assert.Null(creater.transform.FindChild("point_1"));
        creater.ShowSpineController();
        Assert.Equal(new Vector3(3, 0, 8), creater.transform.FindChild("point_1").localPosition);
        creater.transform.FindChild("point_1").localPosition = new Vector3(5, 0, 8);
        creater.ClearSpawns();
        Assert.Equal(0, creater.transform.childCount);
        creater.ShowSpineController();
        Assert.Equal(new Vector3(5, 0, 8), creater.transform.FindChild("point_1").localPosition);
    }

    [Fact]
    public void CoinCountsIdsAndShortSplines()
    {
        SpawnCreater creater = Coins(SetUpRoad());
        // With one coin, that coin sits on the spawner itself. Zero coins are refused, and so are
        // spawn ids 0 and 2 with three coins, while id 1 is accepted further down.
        creater.goldNum = 1;
        Assert.True(creater.CreateSpawn());
        Near(creater.transform.position, creater.golds[0].transform.position);
        creater.goldNum = 0;
        Assert.False(creater.CreateSpawn());
        creater.goldNum = 3;
        foreach (int id in new[] { 0, 2 })
        {
            creater.GetComponent<PickupSpawnGroup>().spawnID = id;
            Assert.False(creater.CreateSpawn());
        }

        // Clear is expected to drop both the stored spline positions and all children. The curve
        // is then rebuilt from two positions set by hand, and OnDrawGizmos is sent again before
        // CreateSpawn. The third of the three coins is then expected on the spawner's own
        // position.
        creater.Clear();
        Assert.Null(creater.splinePointsPos);
        Assert.Equal(0, creater.transform.childCount);
        creater.GetComponent<PickupSpawnGroup>().spawnID = 1;
        creater.splinePointsPos = new[] { Vector3.zero, new Vector3(0, 0, 10) };
        creater.ShowSpineController();
        creater.SendMessage("OnDrawGizmos");
        Assert.True(creater.CreateSpawn());
        Near(creater.transform.position, creater.golds[2].transform.position);

        // With children Gold1 and Gold3 only, GetGolds is expected to give Gold1 in slot 0 and
        // null in slot 1, so the slots are not packed together.
        creater.ClearSpawns();
        SceneBuilder.Child(creater.gameObject, "Gold1");
        SceneBuilder.Child(creater.gameObject, "Gold3");
        Transform[] golds = creater.GetGolds();
        Assert.Equal("Gold1", golds[0].name);
        Assert.Null(golds[1]);
    }

    [Fact]
    public void SplinesHoldTheirEndsFaceByModeAndClose()
    {
        // Three points on the ground plane, each turned 30 degrees more about y than the one
        // before, so each end and orientation can be predicted.
        Vector3[] pos = { Vector3.zero, new Vector3(10, 0, 10), new Vector3(20, 0, 0) };
        Transform[] points = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            points[i] = new GameObject("P" + i).transform;
            points[i].position = pos[i];
            points[i].rotation = Quaternion.Euler(0, 30 * i, 0);
        }
        SpawnSplineController spline = new SpawnSplineController();
        spline.SetupSplineController(points);
        spline.Setup(true, new SpawnSplineInterpolator());
        // In the default mode the ends are the first and last points, and a time past the end
        // stays on the last point. Halfway, the rotation is the middle point's own 30 degrees.
        Near(pos[0], spline.getPoint(0));
        Near(pos[2], spline.getPoint(1));
        Near(pos[2], spline.getPointAtTime(99));
        Assert.True(Quaternion.Euler(0, 30, 0) == spline.getQuaternion(0.5f));

        // In TANGENT mode the start faces the direction to the second point, which is pos[1]
        // itself because the curve starts at the origin; the end keeps the last point's own
        // rotation.
        spline.OrientationMode = SpawnOrientationMode.TANGENT;
        spline.Setup(true, new SpawnSplineInterpolator());
        Assert.True(Quaternion.LookRotation(pos[1]) == spline.getQuaternion(0));
        Assert.True(points[2].rotation == spline.getQuaternion(1));
        // Closing adds a segment back to the start. With three segments the last point moves from
        // time 1 to time 2/3 and faces straight back toward pos[0], and time 1 is the start again.
        spline.AutoClose = true;
        spline.Setup(true, new SpawnSplineInterpolator());
        Assert.True(Quaternion.LookRotation(pos[0] - pos[2]) == spline.getQuaternion(2 / 3f));
        Near(pos[2], spline.getPoint(2 / 3f));
        Near(pos[0], spline.getPoint(1));

        // On three points 10 apart in a straight line along z, Catmull-Rom is expected to measure
        // a length of 20 and to reach z 5 at distance 5, within small tolerances.
        ISRSpline catmullRom = SRSplineFactory.Instance.GetInstance(SRSplineType.CatmullRom);
        points[1].position = new Vector3(0, 0, 10);
        points[2].position = new Vector3(0, 0, 20);
        catmullRom.UpdatePoints(points);
        Assert.InRange(catmullRom.TotalLength(), 19.99f, 20.01f);
        catmullRom.GetPointAtDistance(5, out Vector3 at, out _);
        Assert.InRange(at.z, 4.95f, 5.05f);
    }

    [Fact]
    public void CurveObstacleRunsItsPathAtSpeedOncePlayerIsNear()
    {
        SceneBuilder.BuildEditor(out groundManager);
        // The state is set to Running by hand before the obstacle with id 2 is initialised. The
        // obstacle is expected near (4, 1002, 4) after 36 steps and at (8, 1000, 0) after 40 more.
        Master.GameState = GameState.Running;
        ObstacleComponent obstacle = SpawnManager.Instance.GetSpawnObjectInEdit(2).GetComponent<ObstacleComponent>();
        obstacle.Init();
        Step(36);
        Assert.InRange((obstacle.obstacleTrans.position - new Vector3(4, 1002, 4)).magnitude, 0, 0.01f);
        Step(40);
        Near(new Vector3(8, 1000, 0), obstacle.obstacleTrans.position);

        // A serialize and deserialize round trip swaps the path for two points along z. With
        // needActive and ActiveDistance 10 the obstacle stays at its start for 30 steps. Once the
        // player is placed 5 units behind the start, inside that distance, it is expected to run
        // about 5 units in 31 steps.
        ObstacleComponentFieldInfo info = obstacle.Serialized();
        info.splinePoints = new[] { Vector3.zero, new Vector3(0, 0, 10) };
        obstacle.Deserialize(info);
        SplineObstacleAttribute path = obstacle.GetComponent<ObstacleMoveComponent>().splineObstacleAttribute;
        path.needActive = true;
        path.ActiveDistance = 10;
        obstacle.Init();
        Step(30);
        Near(new Vector3(0, 1000, 0), obstacle.obstacleTrans.position);
        PlayerControl.Instance.transform.position = new Vector3(0, 1000, -5);
        Step(31);
        Assert.InRange(obstacle.obstacleTrans.position.z, 4.9f, 5.1f);
    }

    [Fact]
    public void ObjectSpawnPoolCountsAndDropConfigTools()
    {
        GameObject road = SetUpRoad();
        ObjectSpawn decor = road.transform.FindChild("Decor").GetComponent<ObjectSpawn>();
        // GetObjectTransform is expected to leave no children. Each CreateObjectInEdit adds one;
        // the second is expected at local (8, 0, 90) and carries obstacle id 1.
        decor.GetObjectTransform();
        Assert.Equal(0, decor.transform.childCount);
        decor.CreateObjectInEdit();
        decor.CreateObjectInEdit();
        Assert.Equal(2, decor.transform.childCount);
        Near(new Vector3(8, 0, 90), decor.transform.GetChild(1).localPosition);
        Assert.Equal(1, decor.GetComponentInChildren<ObstacleComponent>().obstacleID);

        PickupSpawn coin = SpawnManager.Instance.pickups[0].GetComponent<PickupSpawn>();
        // UpdateObstacleID is expected to renumber the pickups, turning the coin's 7 back into 1.
        coin.spawnID = 7;
        SpawnManager.Instance.UpdateObstacleID();
        Assert.Equal(1, coin.spawnID);

        // The road is hidden and registered as the resource Scene1/Road_1_30 before
        // GetSceneAssetInfo, which is then expected to report one obstacle in each of two slots.
        road.GetComponent<Obstacles>().HideObstacles();
        Resources.Add("Scene1/Road_1_30", road);
        groundManager.GetSceneAssetInfo();
        Assert.Equal(new[] { 1, 1 }, groundManager.GetSpawnObstacleNumber());

        // The drop config file beside the test binaries is read first. The finally block puts it
        // back, or deletes it if there was none, so the write below does not carry over into other
        // runs.
        string path = Path.Combine(AppContext.BaseDirectory, "Config", "MonsterDropItemConfigList.json");
        string shipped = File.Exists(path) ? File.ReadAllText(path) : null;
        try
        {
            // With a table of one entry written by hand, monster 4 drops item 9.
            // CreateMonsterDropConfigFile is expected to replace that table: afterwards monster 1
            // drops item 1 and monster 4 has no entry at all.
            FileUtil.writeConfigToFile("MonsterDropItemConfigList", new List<MonsterDropItemConfig> { new MonsterDropItemConfig { MonsterId = 4, ItemId = 9 } }, false);
            MonsterDropManager drops = new GameObject("Drops").AddComponent<MonsterDropManager>();
            Assert.Equal(9, drops.GetDropItemConfig(4, 1).ItemId);
            drops.CreateMonsterDropConfigFile();
            Assert.Equal(1, drops.GetDropItemConfig(1, 1).ItemId);
            Assert.Throws<KeyNotFoundException>(() => drops.GetDropItemConfig(4, 1));
        }
        finally
        {
            if (shipped != null)
                File.WriteAllText(path, shipped);
            else
                File.Delete(path);
        }
    }
}
