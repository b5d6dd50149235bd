/*
 * Runs the endless mode frame by frame and checks three things: the pools filled at start, the
 * chain of roads GroundManager builds, and the runner's movement and input. StartEndless or
 * SceneBuilder sets up a scene. Step, StepUntil or StepRoads then advance frames while
 * GroundManager appends roads. The tests read curGround, newMap and each Ground's preGround,
 * nextGround, StartPoint and EndPoint to confirm that roads are joined end to start. Several tests
 * change layouts, obstacle plans, PlayerPrefs or the static QualityManager.isLow before the run
 * reaches Running. Swipe feeds mouse input over three frames.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The start, the endless chain of roads and the player on the track.
/// </summary>
public class RunTests : TestScene
{
    /// <summary>
    /// Steps frames, noting each road GroundManager adds and how far its start lies from the end
    /// of the road before it when it is added.
    /// </summary>
    static List<GameObject> StepRoads(int frames, List<float> gaps = null)
    {
        // A road already in newMap is listed without a gap; only roads that appear while stepping
        // are measured.
        List<GameObject> roads = new List<GameObject>();
        if (GroundManager.Instance.newMap != null)
            roads.Add(GroundManager.Instance.newMap);
        SceneBuilder.Run(frames, frame =>
        {
            GameObject road = GroundManager.Instance.newMap;
            // newMap can hold the same road across many frames, so a road is listed only when it
            // differs from the last one listed. Its gap is the distance from its StartPoint to its
            // preGround's EndPoint, which is near zero when the two are joined.
            if (road != null && (roads.Count == 0 || roads[roads.Count - 1] != road))
            {
                roads.Add(road);
                Ground ground = road.GetComponent<Ground>();
                if (gaps != null)
                    gaps.Add((ground.StartPoint.position - ground.preGround.EndPoint.position).magnitude);
            }
        });
        return roads;
    }

    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // Vectors count as equal within 0.01; the message shows both values when they differ.
        Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + " got " + actual);
    }

    [Fact]
    public void StartLoadsTheRoadPoolCoinsAndSkillsThenChainsTheFirstRoadAndRuns()
    {
        StartEndless();

        // These are the normal-quality figures. The low-quality test expects a single Road_1_11
        // and 100 coins instead.
        Assert.Equal(0.9f, AssetManager.Instance.LoadPercent);
        Assert.Equal(2, AssetManager.Instance.dicArrys["Road_1_11"].Count);
        Assert.Equal(200, SpawnManager.Instance.objectDicPool["Coin"].Count);
        Assert.Equal(6, SkillManager.Instance.skillList.Count);
        Ground first = GroundManager.Instance.curGround;
        Assert.Equal("FirstGround", first.name);
        Assert.Equal("Road_1_10", first.nextGround.name);
        // The first road after FirstGround must start where FirstGround ends.
        AssertNear(first.EndPoint.position, first.nextGround.StartPoint.position);
        Assert.Equal(1, GroundManager.Instance.SceneID);
    }

    [Fact]
    public void LowQualityLoadsNoSpareRoadsAndFewerCoinsAndMissingRoadsAreSkipped()
    {
        // isLow is static, so the finally block restores it even if StepUntil throws. Otherwise
        // later tests would run at low quality.
        QualityManager.isLow = true;
        try
        {
            PlayerPrefs.SetInt("LEVEL", 1);
            SceneBuilder.BuildEndless();
            MapContentArr scene1 = GroundManager.Instance.mapRandom.mapContentArrList[0];
            // The layout is replaced with roads 10, 11 and 13. The run must still reach Running,
            // and the pool ends with no key for Road_1_13.
            scene1.mapContents = new[] { SceneBuilder.Road(10, 1), SceneBuilder.Road(11, 1), SceneBuilder.Road(13, 1) };
            StepUntil(() => Master.GameState == GameState.Running, 300);
        }
        finally
        {
            QualityManager.isLow = false;
        }
        Assert.Single(AssetManager.Instance.dicArrys["Road_1_11"]);
        Assert.Equal(100, SpawnManager.Instance.objectDicPool["Coin"].Count);
        Assert.False(AssetManager.Instance.dicArrys.ContainsKey("Road_1_13"));
    }

    /// <summary>
    /// Loads the road prefab at path and replaces its first obstacle group's plan with count
    /// entries, all using obstacleID. Because the loaded prefab itself is edited, the plan is in
    /// place before the game reads it.
    /// </summary>
    internal static void SetPlan(string path, int obstacleID, int count)
    {
        GameObject road = (GameObject)Resources.Load(path);
        ObstacleGroup group = road.GetComponent<Obstacles>().obstacle[0].GetComponent<ObstacleGroup>();
        group.obstacleInfoList = new ObstacleComponentFieldInfo[count];
        for (int i = 0; i < count; i++)
        {
            group.obstacleInfoList[i] = new ObstacleComponentFieldInfo();
            group.obstacleInfoList[i].obstacleID = obstacleID;
        }
    }

    [Theory]
    [InlineData(false, 6)]
    [InlineData(true, 8)]
    public void ObstaclesArePreloadedTwiceTheLargestLayoutNeedRaisedByTheTutorialRoads(bool tutorial, int expected)
    {
        PlayerPrefs.SetInt("Tutorial", tutorial ? 1 : 0);
        SceneBuilder.BuildEndless();
        SpawnManager.Instance.prefabs = new[] { Engine.MakePrefab(new GameObject("Rock")) };
        SetPlan("Scene1/Road_1_10", 1, 2);
        SetPlan("Scene1/Road_1_11", 1, 3);
        SetPlan("Tutorial/Tutorial_2", 1, 4);
        // With plans of 2, 3 and 4 rocks, the recorded need for the first slot is 3. That is the
        // larger of the two normal roads; the tutorial road's 4 does not count here.
        GroundManager.Instance.GetSceneAssetInfo();
        Assert.Equal(3, GroundManager.Instance.spawnObstacleNum[0]);

        StepUntil(() => Master.GameState == GameState.Running, 300);
        // The pool is filled to twice the need: 2 × 3 = 6 without the tutorial. With the tutorial
        // on it is 8 = 2 × 4, so the tutorial road's plan raises the need.
        Assert.Equal(expected, SpawnManager.Instance.objectDicPool["Rock"].Count);
    }

    [Fact]
    public void RoadsFollowTheLayoutsAcrossScenesSnappedEndToStartAndThePoolComesRound()
    {
        StartEndless();
        List<float> gaps = new List<float>();
        List<GameObject> roads = StepRoads(2000, gaps);
        // Scene 1's roads 10, 11 and 12 are followed by scene 2's 20, 21 and 20, and then by scene
        // 1 again.
        string[] expected = { "Road_1_10", "Road_1_11", "Road_1_12", "Road_2_20", "Road_2_21", "Road_2_20", "Road_1_10", "Road_1_11", "Road_1_12" };
        for (int i = 0; i < expected.Length; i++)
            Assert.Equal(expected[i], roads[i].name);
        Assert.True(gaps.Count > 8);
        // Each gap under 0.01 means every new road starts where the previous one ends.
        Assert.All(gaps, gap => Assert.True(gap < 0.01f));
        List<GameObject> firstRoads = roads.FindAll(r => r.name == "Road_1_10");
        Assert.True(firstRoads.Count >= 3);
        // Road_1_10 appears at least three times but as only two distinct objects, so pooled roads
        // are handed out again.
        Assert.Equal(2, new HashSet<GameObject>(firstRoads).Count);
        Assert.True(DynamicData.RunDistance > 900);
        // The camera's sceneID must track GroundManager's after the scene changes.
        Assert.Equal(GroundManager.Instance.SceneID, CameraFollow.Instance.sceneID);
    }

    [Fact]
    public void SpecialEntriesJumpInsideTheLayoutAndLeadOntoTheBossRoad()
    {
        PlayerPrefs.SetInt("LEVEL", 1);
        SceneBuilder.BuildEndless();
        // One layout is set up: road 10, Special(2, 4), road 11, Special(1, 0).
        GroundManager.Instance.mapRandom.mapContentArrList = new[]
        {
            SceneBuilder.Layout(1, SceneBuilder.Road(10, 1), SceneBuilder.Special(2, 4), SceneBuilder.Road(11, 1), SceneBuilder.Special(1, 0)),
        };
        List<GameObject> roads = StepRoads(200);

        Assert.Equal("Road_1_10", roads[0].name);
        // The special entry is expected to lead straight to Road_1_667. Road_1_11 never appears,
        // and groundType ends as Boss.
        Assert.Equal("Road_1_667", roads[1].name);
        Assert.DoesNotContain(roads, r => r.name == "Road_1_11");
        Assert.Equal(GroundType.Boss, GroundManager.Instance.groundType);
    }

    [Fact]
    public void TutorialRoadsComeFirstThenTheNormalLayoutAndOnceOverTheTutorialIsDoneForGood()
    {
        PlayerPrefs.SetInt("Tutorial", 1);
        StartEndless();
        List<GameObject> roads = StepRoads(200);
        // Tutorial roads are instantiated clones, so their names keep "(Clone)". The normal
        // layout's Road_1_10 follows them.
        Assert.Equal(new[] { "Tutorial_1(Clone)", "Tutorial_2(Clone)", "Tutorial_3(Clone)", "Road_1_10" }, roads.GetRange(0, 4).ConvertAll(r => r.name));
        Assert.Equal(GroundType.Normal, GroundManager.Instance.groundType);
        RowingUIGameInterface ui = (RowingUIGameInterface)LTUIInterface.instance.gameInterface;
        float value = 0;
        // While the tutorial runs, UseProp refuses the magnet. Once IsTutorial clears, props and
        // skills are accepted.
        Assert.False(ui.UseProp(PropType.Magnet, ref value));
        StepUntil(() => !TutorialManager.Instance.IsTutorial, 900);
        Assert.False(ui.isTutorial());
        Assert.True(ui.UseProp(PropType.Magnet, ref value));
        Assert.True(ui.UseSkill(1, 1, ref value));

        // After Engine.Reset(true) and a fresh start, the tutorial is expected to stay off, and
        // Road_1_10 follows the first road again.
        Engine.Reset(true);
        StartEndless();
        Assert.False(TutorialManager.Instance.IsTutorial);
        Assert.Equal("Road_1_10", GroundManager.Instance.curGround.nextGround.name);
    }

    [Fact]
    public void ReversingGrowsTheChainBackwardsAndTheRunnerTurnsRound()
    {
        StartEndless();
        Step(30);
        Ground cur = GroundManager.Instance.curGround;
        Ground ahead = cur.nextGround;
        float z = PlayerControl.Instance.trans.position.z;

        // Within two frames a new road appears whose preGround is the current road and whose
        // EndPoint meets the current StartPoint, so the chain grows backwards. The road that was
        // ahead is marked isOld.
        GroundManager.Instance.ReverseMoveDirection(true);
        Step(2);
        Ground behind = GroundManager.Instance.newMap.GetComponent<Ground>();
        Assert.Same(cur, behind.preGround);
        AssertNear(cur.StartPoint.position, behind.EndPoint.position);
        Assert.True(ahead.isOld);
        Step(30);
        Assert.True(PlayerControl.Instance.character.isReverse);
        // After 30 more frames the character is reversed and its z has dropped below the value
        // taken before reversing.
        Assert.True(PlayerControl.Instance.trans.position.z < z);
    }

    [Fact]
    public void ChangingTheGroundByConfigPutsTheSceneRoadInPlaceOfTheCurrentOne()
    {
        StartEndless(2);
        Step(10);
        Vector3 start = GroundManager.Instance.curGround.StartPoint.position;

        // The current road is replaced by Road_2_21 at the same StartPoint and takes its Speed of
        // 24. Road_2_20 follows it, and mapRandom moves to scene 2.
        GroundManager.Instance.ChangeCurGroundByConfig(2, 21);
        Ground cur = GroundManager.Instance.curGround;
        Assert.Equal("Road_2_21", cur.name);
        Assert.Equal(24f, cur.Speed);
        AssertNear(start, cur.StartPoint.position);
        Assert.Equal("Road_2_20", cur.nextGround.name);
        Assert.Equal(2, GroundManager.Instance.mapRandom.SceneID);
    }

    [Fact]
    public void ChangeTrackNodeSwitchesTheRouteOnThePlayersTriggerAndResnapsTheRoadsAhead()
    {
        StartEndless();
        Ground first = GroundManager.Instance.curGround;
        // Adds a second line, Line2, to the first road with three points at local z 0, 40 and 80,
        // then re-reads the lines with InitRoadLine.
        GameObject line2 = SceneBuilder.Child(first.transform.FindChild("Lines").gameObject, "Line2");
        for (int i = 0; i < 3; i++)
        {
            GameObject point = SceneBuilder.Child(line2, "Point" + (i + 1));
            point.transform.localPosition = new Vector3(i * 10, 0, i * 40);
        }
        first.InitRoadLine();
        GameObject trigger = SceneBuilder.Child(first.gameObject, "Switch");
        // A trigger at local z 20 carries ChangeTrackNode with roadID 2, so the runner crosses it
        // within the 60 frames.
        trigger.transform.localPosition = new Vector3(0, 1, 20);
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        trigger.AddComponent<ChangeTrackNode>().roadID = 2;

        Step(60);
        // After the switch the first road ends at Line2's last point, and the next road is moved
        // to start there.
        Assert.Equal(new Vector3(20, 0, 80), first.EndPoint.position);
        AssertNear(first.EndPoint.position, first.nextGround.StartPoint.position);
    }

    [Fact]
    public void TheRunnerTakesEachRoadsSpeedForTheDifficultyAndTheDifficultyCanChange()
    {
        StartEndless(2);
        Assert.Equal(20f, PlayerControl.Instance.characterState.speed);
        StepUntil(() => GroundManager.Instance.curGround.name == "Road_1_10", 300);
        // Starting from 20, the runner takes Road_1_10's speed of 24, and the runSpeed animator
        // value is 24 / 20 = 1.2.
        Assert.Equal(24f, PlayerControl.Instance.currentSpeed);
        Assert.Equal(1.2f, PlayerControl.Instance.playerAnimCtrl.animator.GetFloat("runSpeed"), 3);

        GroundManager.Instance.SetDifficultyLevel(3);
        // SetDifficultyLevel(3) raises characterState.speed to 28.
        Assert.Equal(28f, PlayerControl.Instance.characterState.speed);
    }

    internal static void Swipe(float dx, float dy)
    {
        // Press, move and release each get their own frame at screen centre, so the input code
        // sees each state separately.
        Input.mousePosition = new Vector3(640, 360, 0);
        Input.SetMouseButton(0, true);
        Step();
        Input.mousePosition = new Vector3(640 + dx, 360 + dy, 0);
        Step();
        Input.SetMouseButton(0, false);
        Step();
    }

    [Fact]
    public void SwipesChangeLaneWithinTheRoadAndTheCameraFollows()
    {
        StartEndless();
        PlayerControl player = PlayerControl.Instance;
        Swipe(-100, 0);
        // Two left swipes from lane 0 end at lane -1, not -2. Twenty frames later x has reached
        // -4.
        Swipe(-100, 0);
        Assert.Equal(-1, player.character.trackId);
        Step(20);
        Assert.Equal(-4f, player.trans.position.x, 2);

        Swipe(100, 0);
        Swipe(100, 0);
        Swipe(100, 0);
        // Three right swipes from lane -1 stop at lane 1.
        Assert.Equal(1, player.character.trackId);

        Transform cam = Camera.main.transform;
        // The camera is expected behind the player and above them.
        Assert.True(cam.position.z < player.trans.position.z && cam.position.y > player.trans.position.y);
    }

    [Fact]
    public void TheRunDistanceCountsOnlyTheProgressAlongTheTrackNotLaneChangesOrJumps()
    {
        StartEndless();
        Transform player = PlayerControl.Instance.trans;
        float z = player.position.z, distance = DynamicData.RunDistance;
        Swipe(-100, 0);
        Step(10);
        Swipe(0, 100);
        Swipe(100, 0);
        Step(30);
        // A lane change, a jump and a lane change back must add exactly the z progress (within
        // 0.01) to RunDistance.
        Assert.Equal(player.position.z - z, DynamicData.RunDistance - distance, 0.01);
    }

    [Fact]
    public void AJumpSwipedDuringAJumpWaitsInTheBufferUntilPauseCleansIt()
    {
        StartEndless();
        PlayerControl player = PlayerControl.Instance;
        // A separate RowingUIGameInterface is made here instead of the one from LTUIInterface.
        RowingUIGameInterface ui = new RowingUIGameInterface();
        Swipe(0, 100);
        Assert.True(player.trans.position.y > 0);
        // The first upward swipe starts a jump. The second comes mid-air and is expected to wait
        // in the buffer.
        Swipe(0, 100);
        Assert.True(player.playerInput.HasSwipe);

        Assert.True(ui.PauseGame());
        // PauseGame must empty the buffer. While paused, ten frames leave RunDistance unchanged.
        Assert.False(player.playerInput.HasSwipe);
        float distance = DynamicData.RunDistance;
        Step(10);
        Assert.Equal(distance, DynamicData.RunDistance);
        ui.ResumeGame();
        Step(60);
        // After resuming, the player lands at y 0 within 60 frames and RunDistance grows again.
        Assert.Equal(0f, player.trans.position.y, 3);
        Assert.True(DynamicData.RunDistance > distance);
    }

    [Fact]
    public void LeavingABreakPointSegmentResetsTheLaneClampedToTheRoad()
    {
        StartEndless();
        // The Jog road runs 40 units along z, steps 20 units sideways at z 40, then runs 40 more
        // along z. It is instantiated directly rather than through GroundManager.
        GameObject prefab = SceneBuilder.MakeRoadPrefab("Jog", new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 40), new Vector3(20, 0, 40), new Vector3(20, 0, 80) });
        Ground jog = ((GameObject)Object.Instantiate(prefab)).GetComponent<Ground>();
        PlayerControl player = PlayerControl.Instance;
        TrackInfo info = new TrackInfo();

        Assert.True(jog.MoveDirection(new Vector3(0, 0, 20), ref info, player));
        Assert.Equal(0, player.character.trackId);
        // At x 24.5 on the second straight, 4.5 units right of its line x = 20, the segment end
        // becomes (20, 0, 80) and the lane becomes 1.
        Assert.True(jog.MoveDirection(new Vector3(24.5f, 0, 45), ref info, player));
        Assert.Equal(new Vector3(20, 0, 80), info.end);
        Assert.Equal(1, player.character.trackId);
        // At x 15.5 the lane stays 1 because the player was already on this segment.
        Assert.True(jog.MoveDirection(new Vector3(15.5f, 0, 45), ref info, player));
        Assert.Equal(1, player.character.trackId);

        Assert.True(jog.MoveDirection(new Vector3(0, 0, 20), ref info, player));
        // Entering the segment again from the first straight at x 15.5, 4.5 units left of the
        // line, gives lane -1, so the lane is recomputed only on entering a segment.
        Assert.True(jog.MoveDirection(new Vector3(15.5f, 0, 45), ref info, player));
        Assert.Equal(-1, player.character.trackId);
    }
}
