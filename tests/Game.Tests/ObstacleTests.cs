/*
 * Checks the obstacle plans on the roads in the endless scene. An ObstacleGroup takes obstacles
 * from SpawnManager's pool as the player nears, hides them behind the player, and hands them back
 * when its road returns to AssetManager's road list. The tests also cover movers, props, coin
 * groups, ObjectSpawn and the clearing skill. StartOnFirstRoad gives the plan of the first added
 * road, Shown finds a visible child by name, and Pool is the transform that pooled objects are
 * parented to. CleanReceiver counts the clearing item's messages to one obstacle part.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Obstacle plans on the roads: obstacles by distance and their movement, props, coins, object
/// spawners and clearing obstacles.
/// </summary>
public class ObstacleTests : TestScene
{
    /// <summary>
    /// The endless scene with its first added road (Road_1_10 at z 100) and that road's plan.
    /// </summary>
    ObstacleGroup StartOnFirstRoad(out GameObject road)
    {
        StartEndless();
        road = GroundManager.Instance.curGround.nextGround.gameObject;
        // The plan is the ObstacleGroup on the first entry of the road's Obstacles list.
        return road.GetComponent<Obstacles>().obstacle[0].GetComponent<ObstacleGroup>();
    }

    static Transform Shown(ObstacleGroup group, string name)
    {
        // Only active children count, so inactive objects left under the group are ignored.
        foreach (Transform child in group.transform)
            if (child.name == name && child.gameObject.activeSelf)
                return child;
        return null;
    }

    static Transform Pool
    {
        get { return SpawnManager.Instance.transform; }
    }

    [Fact]
    public void ObstaclesShowFromThePoolNearTheRoadHideBehindThePlayerAndGoBackWithTheRoad()
    {
        GameObject road;
        ObstacleGroup group = StartOnFirstRoad(out road);
        // Two Rocks wait in the pool; once the plan shows one, a single Rock is left.
        Assert.Equal(2, SpawnManager.Instance.objectDicPool["Rock"].Count);
        StepUntil(() => Shown(group, "Spinner") != null, 150);
        Transform rock = Shown(group, "Rock"), spinner = Shown(group, "Spinner");
        Assert.Equal(new Vector3(-4, 0, 130), rock.position);
        Assert.Single(SpawnManager.Instance.objectDicPool["Rock"]);
        Assert.Equal(5, group.GetComponentsInChildren<ObstacleComponent>().Length);

        // isHide on the first entry becomes true once the player is past z 180, and by then the
        // rock is back under Pool and inactive.
        StepUntil(() => group.obstacleInfoList[0].isHide, 300);
        Assert.True(PlayerControl.Instance.transform.position.z > 180);
        Assert.Equal(Pool, rock.parent);
        Assert.False(rock.gameObject.activeSelf);

        Obstacles obstacles = road.GetComponent<Obstacles>();
        // Two calls in a row do not give the road back at once; it reappears in the road list some
        // frames later.
        obstacles.OnDisableObstacle();
        obstacles.OnDisableObstacle();
        Assert.DoesNotContain(road, AssetManager.Instance.dicArrys["Road_1_10"]);
        StepUntil(() => AssetManager.Instance.dicArrys["Road_1_10"].Contains(road), 400);
        // Once the road is back, the group is inactive and empty, and the spinner is under Pool
        // again.
        Assert.False(group.gameObject.activeSelf);
        Assert.Equal(0, group.transform.childCount);
        Assert.Equal(Pool, spinner.parent);
        Assert.DoesNotContain(log, l => l.StartsWith("Error"));
    }

    [Fact]
    public void APlansSingleObstacleGoesBackToThePoolWithItsRoad()
    {
        SceneBuilder.BuildEndless();
        // SetPlan limits the road to a one-obstacle plan.
        RunTests.SetPlan("Scene1/Road_1_10", 1, 1);
        StepUntil(() => Master.GameState == GameState.Running, 300);
        GameObject road = GroundManager.Instance.curGround.nextGround.gameObject;
        ObstacleGroup group = road.GetComponent<Obstacles>().obstacle[0].GetComponent<ObstacleGroup>();
        // Moving the rock to local z 95 makes it appear late on the road, yet it still goes back
        // to the pool when the road does.
        group.obstacleInfoList[0].localPosition = new Vector3(0, 0, 95);
        StepUntil(() => Shown(group, "Rock") != null, 300);
        Transform rock = Shown(group, "Rock");
        StepUntil(() => AssetManager.Instance.dicArrys["Road_1_10"].Contains(road), 400);
        Assert.Equal(0, group.transform.childCount);
        Assert.Equal(Pool, rock.parent);
        Assert.Contains(rock.gameObject, SpawnManager.Instance.objectDicPool["Rock"]);
    }

    [Fact]
    public void ShowRateDecidesEachObstacleAndTheHideCursorPassesASkippedOne()
    {
        ObstacleGroup group = StartOnFirstRoad(out _);
        // With showRate 0 the rock is never shown, but its entry is still marked hidden, so the
        // hide cursor moves past it.
        group.obstacleInfoList[0].showRate = 0;
        StepUntil(() => Shown(group, "Spinner") != null, 150);
        Assert.Null(Shown(group, "Rock"));
        Assert.True(group.obstacleInfoList[0].isHide);

        StepUntil(() => PlayerControl.Instance.transform.position.z > 200, 400);
        Assert.True(group.obstacleInfoList[1].isHide);
        // The second entry, Slider, is hidden once the player is past z 200.
        Assert.Null(Shown(group, "Slider"));
    }

    [Fact]
    public void ThePlanIsSortedByDistanceFromTheRoadStartBothWays()
    {
        ObstacleGroup group = StartOnFirstRoad(out _);
        System.Array.Reverse(group.obstacleInfoList);
        group.ShowObstacles();
        // ShowObstacles sorts the entries by distance from the road's start, so a reversed list
        // comes back in id order 1 to 5, and in reverse order when isReverse is set.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, System.Array.ConvertAll(group.obstacleInfoList, i => i.obstacleID));

        // PutbackObstacles runs between the two calls so the group can be shown again.
        group.PutbackObstacles();
        GroundManager.Instance.isReverse = true;
        group.ShowObstacles();
        Assert.Equal(new[] { 5, 4, 3, 2, 1 }, System.Array.ConvertAll(group.obstacleInfoList, i => i.obstacleID));
    }

    [Fact]
    public void EachMoveTypeFollowsItsPathAndTheTwoPointMoverWaitsForThePlayer()
    {
        ObstacleGroup group = StartOnFirstRoad(out _);
        StepUntil(() => Shown(group, "Spinner") != null, 150);
        Transform slider = Shown(group, "Slider"), balloon = Shown(group, "Balloon");
        Transform roller = Shown(group, "Roller"), spinner = Shown(group, "Spinner");
        ObstacleMoveComponent sliderMover = slider.GetComponent<ObstacleMoveComponent>();
        Transform rollerBody = roller.GetChild(0);
        Vector3 rollerStart = rollerBody.position;
        float highest = 0;
        // Over 30 frames the balloon's highest local y is recorded. Its peak must lie above 0.45
        // and at most 0.5, and it moves only along y.
        SceneBuilder.Run(30, f => highest = Mathf.Max(highest, balloon.GetChild(0).localPosition.y));

        Assert.False(sliderMover.enabled);
        Assert.Equal(new Vector3(-4, 0, 0), slider.GetChild(0).localPosition);
        Assert.True(highest > 0.45f && highest <= 0.5f);
        Assert.Equal(Vector3.zero, balloon.GetChild(0).localPosition - Vector3.up * balloon.GetChild(0).localPosition.y);
        // The integer is the number of decimal places compared. After 30 frames the roller has
        // moved 3 units toward the player.
        Assert.Equal(3f, (rollerBody.position - rollerStart).magnitude, 1);
        Assert.True(Vector3.Dot(rollerBody.position - rollerStart, PlayerControl.Instance.transform.position - rollerStart) > 0);
        // The spinner body stays 2 from (2,0,0), on a circle, and after 30 frames it sits at
        // (2,0,2).
        Assert.Equal(2f, (spinner.GetChild(0).localPosition - new Vector3(2, 0, 0)).magnitude, 3);
        Assert.True(new Vector3(2, 0, 2) == spinner.GetChild(0).localPosition);

        // The two-point mover stays disabled at (-4,0,0) until the player is less than 40.5 away.
        // After that it reaches x 0 in 30 frames and x 2 in 45 more.
        StepUntil(() => sliderMover.enabled, 300);
        Assert.True((slider.GetChild(0).position - PlayerControl.Instance.transform.position).magnitude < 40.5f);
        Step(30);
        Assert.Equal(0f, slider.GetChild(0).localPosition.x, 3);
        Step(45);
        Assert.Equal(2f, slider.GetChild(0).localPosition.x, 3);

        // Init puts the movers back to their start: the slider disabled at (-4,0,0) and the
        // spinner at zero.
        slider.GetComponent<ObstacleComponent>().Init();
        spinner.GetComponent<ObstacleComponent>().Init();
        Assert.False(sliderMover.enabled);
        Assert.Equal(new Vector3(-4, 0, 0), slider.GetChild(0).localPosition);
        Assert.Equal(Vector3.zero, spinner.GetChild(0).localPosition);
    }

    [Fact]
    public void TheEditorCopyOfAMoverGivesAnotherMoverItsOwnSettingsAndType()
    {
        ObstacleGroup group = StartOnFirstRoad(out _);
        StepUntil(() => Shown(group, "Spinner") != null, 150);
        ObstacleMoveComponent source = SpawnManager.Instance.prefabs[1].GetComponent<ObstacleMoveComponent>();
        source.moveObstacleAttribute.pointB = new Vector3(0, 0, 6);
        source.moveObstacleAttribute.Speed = 6;
        MoveComponentFieldInfo info = source.Serialized();
        ObstacleMoveComponent spinner = Shown(group, "Spinner").GetComponent<ObstacleMoveComponent>();
        spinner.Deserialize(info);
        // Deserialize copies the settings rather than sharing the attribute object.
        Assert.NotSame(info.moveObstacleAttribute, spinner.moveObstacleAttribute);

        spinner.Reset();
        Step(30);
        // After Reset and 30 frames the spinner has become a 两点移动 mover with no circle settings,
        // resting at pointB. Its changes never write back into pointA of the serialized info.
        Assert.Equal(ObstacleMoveType.两点移动, spinner.type);
        Assert.Null(spinner.circleAttribute);
        Assert.True(new Vector3(0, 0, 6) == spinner.movableTrans.localPosition);
        Assert.Equal(Vector3.zero, info.moveObstacleAttribute.pointA);
    }

    [Fact]
    public void ThePlayerGetsEachPropOnceAndItsEffectRunsFlyerLeadsOntoTheGoldRoadForItsDuration()
    {
        ObstacleGroup group = StartOnFirstRoad(out _);
        int got = 0;
        GameEventDispatcher.addEventListener(CharacterGetPropEvent.Name, (s, e) => got++);
        // Running over the road's prop adds one push chest, one use and one get-prop event. Its
        // particle is gone 31 frames later.
        StepUntil(() => DynamicData.UsePropTime == 1, 300);
        Assert.Equal(1, LTUIInterface.instance.pushChestCount);
        Assert.Equal(1, got);
        Assert.NotNull(GameObject.Find("PropParticle(Clone)"));
        Step(31);
        Assert.Null(GameObject.Find("PropParticle(Clone)"));

        PropSpawn frag = SpawnManager.Instance.GetSpawnObject(SpawnType.道具, 5).GetComponent<PropSpawn>();
        frag.GetProp(PlayerControl.Instance);
        // A second GetProp does nothing: the prop has gone back to the pool. DeSerialize with the
        // plan's info lets it count once more.
        frag.GetProp(PlayerControl.Instance);
        Assert.Equal(1, LTUIInterface.instance.chestCount);
        Assert.Equal(Pool, frag.transform.parent);
        frag.DeSerialize(group.propSpawnInfos[0]);
        frag.GetProp(PlayerControl.Instance);
        Assert.Equal(2, LTUIInterface.instance.chestCount);
        Assert.Equal(3, DynamicData.UsePropTime);

        PropSpawn flyer = SpawnManager.Instance.GetSpawnObject(SpawnType.道具, 4).GetComponent<PropSpawn>();
        // The flyer moves the player to the start of Road_1_30 and sets the Rainbow ground type.
        // With duration 2, the type is still Rainbow after 55 frames and back to Normal after 65,
        // with a new map other than the gold road.
        flyer.duration = 2;
        flyer.GetProp(PlayerControl.Instance);
        Ground gold = GroundManager.Instance.curGround.nextGround;
        Assert.Equal("Road_1_30", gold.name);
        Assert.Equal(GroundType.Rainbow, GroundManager.Instance.groundType);
        Assert.Equal(gold.StartPoint.position, PlayerControl.Instance.transform.position);
        Step(10);
        Assert.Same(gold, GroundManager.Instance.curGround);
        Step(45);
        Assert.Equal(GroundType.Rainbow, GroundManager.Instance.groundType);
        Step(10);
        Assert.Equal(GroundType.Normal, GroundManager.Instance.groundType);
        Assert.NotEqual("Road_1_30", GroundManager.Instance.newMap.name);
    }

    [Fact]
    public void PropsHideThemselvesByTheOwnedPetTheHeldWeaponAndThePushChestFlag()
    {
        StartEndless();
        GameObject pet = SpawnManager.Instance.GetSpawnObject(SpawnType.道具, 1);
        GameObject weapon = SpawnManager.Instance.GetSpawnObject(SpawnType.道具, 2);
        GameObject box = SpawnManager.Instance.GetSpawnObject(SpawnType.道具, 3);
        Assert.True(pet.activeSelf && weapon.activeSelf && box.activeSelf);

        // With pet 0 owned, a weapon held and the push chest flag off, each of the three props
        // switches itself off when activated from the pool. Turning the flag back on lets the box
        // stay active.
        PlayerPrefs.SetInt("PetIndex", 0);
        LTUIInterface.instance.IsRoleTakeWeapon = true;
        LTUIInterface.instance.IsShowPushChest = false;
        foreach (GameObject prop in new[] { pet, weapon, box })
        {
            SpawnManager.Instance.AddObjectToPool(prop);
            prop.SetActive(true);
            Assert.False(prop.activeSelf);
        }
        LTUIInterface.instance.IsShowPushChest = true;
        box.SetActive(true);
        Assert.True(box.activeSelf);
    }

    [Fact]
    public void CoinGroupsShowTheirCoinsNearThePlayerWhoCollectsTheOnesInTheLaneTheRestGoBack()
    {
        GameObject road;
        ObstacleGroup group = StartOnFirstRoad(out road);
        StepUntil(() => group.GetComponentsInChildren<PickupSpawnGroup>().Length == 3, 10);
        PickupSpawnGroup[] groups = group.GetComponentsInChildren<PickupSpawnGroup>();
        Step();
        // One frame after the three coin groups appear, the first has placed its coins and the
        // third has not. 195 coins remain in the pool.
        Assert.True(groups[0].isSpawned && !groups[2].isSpawned);
        Assert.Equal(new Vector3(0, 1, 116), groups[0].pickupArr[2].transform.position);
        Assert.Equal(195, SpawnManager.Instance.objectDicPool["Coin"].Count);

        StepUntil(() => PlayerControl.Instance.transform.position.z > 190, 400);
        // Past z 190, the first group's coins, which were in the player's lane, are back under
        // Pool, while the second group's still hang under it.
        Assert.All(groups[0].pickupArr, c => Assert.Equal(Pool, c.transform.parent));
        // The array is copied so its coins can still be checked after the groups are destroyed
        // with the road.
        GameObject[] left = (GameObject[])groups[1].pickupArr.Clone();
        Assert.All(left, c => Assert.Equal(groups[1].transform, c.transform.parent));

        StepUntil(() => AssetManager.Instance.dicArrys["Road_1_10"].Contains(road), 400);
        Assert.All(left, c => Assert.Equal(Pool, c.transform.parent));
        // The groups compare equal to null once Unity has destroyed them.
        Assert.All(groups, g => Assert.True(g == null));
    }

    [Fact]
    public void AnObjectSpawnPlacesPooledObjectsOnePerFrameAndGivesThemBack()
    {
        StartEndless();
        GameObject spawnObj = new GameObject("Spawner");
        ObjectSpawn spawn = spawnObj.AddComponent<ObjectSpawn>();
        spawn.type = SpawnType.障碍物;
        spawn.objPosition = new[] { new Vector3(1, 0, 0), new Vector3(2, 0, 0) };
        spawn.objRotation = new[] { Quaternion.identity, Quaternion.Euler(0, 90, 0) };
        spawn.objScale = new Vector3[0];
        // CreateObject places the first object at once and the second on the next frame, using the
        // second rotation and scale one because no scales are given.
        spawn.CreateObject();
        Assert.NotNull(spawn.objects[0]);
        Assert.Null(spawn.objects[1]);
        Step();
        Assert.Equal("Rock", spawn.objects[1].name);
        Assert.Equal(new Vector3(2, 0, 0), spawn.objects[1].transform.position);
        Assert.Equal(Vector3.one, spawn.objects[1].transform.localScale);
        Assert.Empty(SpawnManager.Instance.objectDicPool["Rock"]);

        // DestroySpawn gives both rocks back to the pool within two frames.
        spawn.DestroySpawn();
        Step(2);
        Assert.Equal(2, SpawnManager.Instance.objectDicPool["Rock"].Count);
    }

    [Fact]
    public void CleaningLaunchesTheItemThatSwitchesOffTheObstaclesAheadWithAwardSoundAndMonsterCount()
    {
        ObstacleGroup group = StartOnFirstRoad(out _);
        List<string> events = new List<string>();
        GameEventDispatcher.addEventListener(CharacterCleanObstacleEvent.Name, (s, e) => events.Add("clean"));
        GameEventDispatcher.addEventListener("MONSTER_DIE_EVENT", (s, e) => events.Add("monster"));
        StepUntil(() => Shown(group, "Spinner") != null, 150);
        Transform[] shown = System.Array.ConvertAll(new[] { "Rock", "Slider", "Balloon", "Roller", "Spinner" }, n => Shown(group, n));
        // The receiver sits on the rock's collider object so that the clearing item's message
        // reaches it.
        CleanReceiver receiver = shown[0].GetComponentInChildren<Collider>().gameObject.AddComponent<CleanReceiver>();

        PlayerControl.Instance.GetComponent<SkillControl>().CleanObstacle();
        Assert.NotNull(GameObject.Find("CleanObstacleItem(Clone)"));
        Step(45);
        // Within 45 frames all five shown obstacles are off, the receiver was called once, the
        // clean event fired before the monster event, Crash played five times and Award appeared.
        Assert.All(shown, o => Assert.False(o.gameObject.activeSelf));
        Assert.Equal(1, receiver.cleaned);
        Assert.Equal(new[] { "clean", "monster" }, events);
        Assert.Equal(5, MusicManager.instance.audio.playedClips.FindAll(c => c.name == "Crash").Count);
        Assert.NotNull(GameObject.Find("Award(Clone)"));
        ObstacleComponent rock = shown[0].GetComponent<ObstacleComponent>();
        Assert.False(rock.ObstacleTrans.gameObject.activeSelf);
        // Activating the rock again and calling Init brings back its ObstacleTrans, which the
        // clearing switched off.
        rock.gameObject.SetActive(true);
        rock.Init();
        Assert.True(rock.ObstacleTrans.gameObject.activeInHierarchy);
        Step(50);
        Assert.Null(GameObject.Find("CleanObstacleItem(Clone)"));
        Assert.Null(GameObject.Find("Award(Clone)"));
    }

    [Fact]
    public void OnATurnedRoadTheCleaningItemFliesAlongThePlayersHeading()
    {
        StartEndless();
        Transform player = PlayerControl.Instance.transform;
        // The player's heading has to pass 80 degrees, which puts the player on a turned road,
        // before the rock is placed 25 ahead along forward.
        StepUntil(() => player.eulerAngles.y > 80f, 600);
        GameObject rock = SpawnManager.Instance.GetObjectFromPool(1);
        rock.transform.parent = null;
        rock.transform.position = player.position + player.forward * 25;
        rock.SetActive(true);
        PlayerControl.Instance.GetComponent<SkillControl>().CleanObstacle();
        Step(15);
        Assert.False(rock.activeSelf);
    }

    [Theory]
    [InlineData(-2, false)]
    [InlineData(0, true)]
    public void WithMsgRemoveAtMinusTwoAMoverRecyclesItsMonsterAfterFortySecondsOfMoving(int msgRemove, bool stays)
    {
        // The settings are written before StartEndless so the scene starts with them.
        GameDataManager.setVal(G_DataType.GE_IsGuide, -2);
        GameDataManager.setVal(G_DataType.MSG_REMOVE, msgRemove);
        StartEndless();
        GameObject monster = SpawnManager.Instance.GetSpawnObject(SpawnType.怪物, 2);
        monster.transform.position = PlayerControl.Instance.transform.position + new Vector3(0, 0, 10);
        monster.SetActive(true);
        monster.GetComponent<MonsterControl>().Init();
        MonsterManager.Instance.AddMonsterInGround(monster.transform);
        GameObject balloon = SpawnManager.Instance.GetObjectFromPool(3);
        balloon.transform.position = monster.transform.position;
        balloon.SetActive(true);
        balloon.GetComponent<ObstacleComponent>().Init();

        // The two waits bracket 1200 frames. With MSG_REMOVE -2 the monster under the balloon
        // mover is recycled and dropped from the monster list between them; with 0 it stays. The
        // balloon stays active either way.
        Step(1185);
        Assert.True(monster.activeSelf);
        Step(75);
        Assert.Equal(stays, monster.activeSelf);
        Assert.Equal(stays, MonsterManager.Instance.monsters.Contains(monster.transform));
        Assert.True(balloon.activeSelf);
        Assert.DoesNotContain(log, l => l.StartsWith("Error"));
    }
}

/// <summary>
/// An obstacle part that answers the clearing item's OnCleanObstacle.
/// </summary>
public class CleanReceiver : MonoBehaviour
{
    /// <summary>
    /// Counts how many OnCleanObstacle messages reached this object.
    /// </summary>
    public int cleaned;

    /// <summary>
    /// Unity delivers messages by method name, so this private method can receive them.
    /// </summary>
    void OnCleanObstacle()
    {
        cleaned++;
    }
}
