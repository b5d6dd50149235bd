/*
 * Exercises the road pool in AssetManager and the object pools in SpawnManager through their
 * public methods, then reads their dictionaries directly. Roads are built with tagged children and
 * added to the road pool. They are fetched back either by name or by scene and road number.
 * SpawnManager is given one pickup prefab and one obstacle prefab, and objects are requested by
 * spawn type and id. Each test checks where pooled objects are placed and parented, how many are
 * kept per name, and which instance comes back out.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The road pool (AssetManager) and the object pools (SpawnManager).
/// </summary>
public class PoolTests : TestScene
{
    static AssetManager NewAssetManager()
    {
        // Returns a new AssetManager on its own GameObject named Assets, so each test fills a
        // fresh road pool.
        return new GameObject("Assets").AddComponent<AssetManager>();
    }

    static GameObject NewRoad(string name)
    {
        // The road gets three children, each named after and tagged with BossObstacle, Prop or
        // Untagged. Pooling is expected to remove the first two and keep only the Untagged one.
        GameObject road = new GameObject(name);
        foreach (string tag in new[] { "BossObstacle", "Prop", "Untagged" })
            SceneBuilder.Child(road, tag).tag = tag;
        return road;
    }

    [Fact]
    public void RoadPoolParksRoadsStripsBossObstaclesAndPropsAndHandsThemOutFirstInFirstOut()
    {
        AssetManager assets = NewAssetManager();
        GameObject first = NewRoad("Road_1_10");
        GameObject second = NewRoad("Road_1_10");
        assets.AddToRoadPool(first);
        assets.AddToRoadPool(second);
        // Adding the same road a second time must not duplicate it: the count check below expects
        // two roads under "Road_1_10", not three.
        assets.AddToRoadPool(first);
        // One frame is stepped before the pooled roads' positions and children are read.
        Step();

        // Pooled roads are expected at (0, 10000, 0) and parented under the manager.
        Assert.Equal(new Vector3(0, 10000, 0), first.transform.position);
        Assert.Equal(assets.transform, first.transform.parent);
        Assert.Equal(1, first.transform.childCount);
        Assert.Equal("Untagged", first.transform.GetChild(0).name);
        Assert.Equal(2, assets.dicArrys["Road_1_10"].Count);

        // Roads come back first in, first out and unparented. GetRoad(1, 10) reaches the same list
        // as the name "Road_1_10", so it yields the second road.
        Assert.Same(first, assets.GetRoadFromPool("Road_1_10"));
        Assert.Null(first.transform.parent);
        Assert.Same(second, assets.GetRoad(1, 10));
    }

    [Fact]
    public void EmptyRoadPoolFallsBackToResourcesAndGivesNoneForMissingRoads()
    {
        GameObject prefab = SceneBuilder.MakeRoadPrefab("Road_1_5", SceneBuilder.StraightLine(3));
        // The obstacle list is emptied before the prefab is registered at Scene1/Road_1_5. That is
        // the path GetRoad(1, 5) is expected to load from when no such road is pooled.
        prefab.GetComponent<Obstacles>().obstacle = new GameObject[0];
        Resources.Add("Scene1/Road_1_5", prefab);
        AssetManager assets = NewAssetManager();

        GameObject road = assets.GetRoad(1, 5);
        Assert.NotNull(road);
        // The loaded road keeps the bare prefab name with no "(Clone)" suffix and is active.
        Assert.Equal("Road_1_5", road.name);
        Assert.True(road.activeInHierarchy);

        // Nothing is registered for road 6, so null is expected rather than an error.
        Assert.Null(assets.GetRoad(1, 6));
    }

    static SpawnManager NewSpawnManager(out GameObject coin, out GameObject rock)
    {
        coin = Engine.MakePrefab(new GameObject("Coin"));
        rock = Engine.MakePrefab(new GameObject("Rock"));
        // Ids count from 1 in these tests: id 1 picks the single Coin pickup or the single Rock
        // obstacle, while ids 0 and 2 are expected to give null.
        SpawnManager spawn = new GameObject("Spawn").AddComponent<SpawnManager>();
        spawn.pickups = new[] { coin };
        spawn.prefabs = new[] { rock };
        spawn.props = new GameObject[0];
        spawn.monsterPrefabs = new GameObject[0];
        spawn.objectDicPool = new Dictionary<string, List<GameObject>>();
        return spawn;
    }

    [Fact]
    public void SpawnPoolMakesObjectsByTypeAndIdAndReusesPooledOnes()
    {
        GameObject coin, rock;
        SpawnManager spawn = NewSpawnManager(out coin, out rock);

        GameObject made = spawn.GetSpawnObject(SpawnType.收集物, 1);
        Assert.Equal("Coin", made.name);
        // A newly made object is expected at (0, 1000, 0).
        Assert.Equal(new Vector3(0, 1000, 0), made.transform.position);
        Assert.Equal("Rock", spawn.GetSpawnObject(SpawnType.障碍物, 1).name);
        Assert.Null(spawn.GetSpawnObject(SpawnType.收集物, 2));
        // SpawnType.道具 yields null here because props is empty.
        Assert.Null(spawn.GetSpawnObject(SpawnType.道具, 1));
        Assert.Null(spawn.GetSpawnObject(SpawnType.收集物, 0));

        // Pooling deactivates the object and parents it under the manager. A second pooling of the
        // same object still leaves a single entry under its name "Coin".
        spawn.AddObjectToPool(made);
        Assert.False(made.activeSelf);
        Assert.Equal(spawn.transform, made.transform.parent);
        spawn.AddObjectToPool(made);
        Assert.Single(spawn.objectDicPool["Coin"]);

        // A pooled object is reused before a new one is made. It comes back unparented and leaves
        // its list empty.
        Assert.Same(made, spawn.GetSpawnObject(SpawnType.收集物, 1));
        Assert.Null(made.transform.parent);
        Assert.Empty(spawn.objectDicPool["Coin"]);
    }

    [Fact]
    public void ObstaclePoolByIdKeepsPooledObjectsUnderTheManager()
    {
        GameObject coin, rock;
        SpawnManager spawn = NewSpawnManager(out coin, out rock);

        // GetObjectFromPool takes only an id and, going by the asserts, draws on the obstacle
        // prefabs.
        GameObject first = spawn.GetObjectFromPool(1);
        Assert.Equal("Rock", first.name);
        spawn.AddObjectToPool(first);
        Assert.Same(first, spawn.GetObjectFromPool(1));
        // Unlike GetSpawnObject, a reused object here stays parented under the manager. Once the
        // list is empty, the next call makes a fresh instance.
        Assert.Equal(spawn.transform, first.transform.parent);
        Assert.NotSame(first, spawn.GetObjectFromPool(1));
        Assert.Null(spawn.GetObjectFromPool(2));
    }
}
