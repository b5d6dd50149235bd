/*
 * Runs the designer's context-menu tools one after another on the sleeping road that
 * SceneBuilder.BuildEditor returns, and prints each tool's effect with an [editor] prefix. The
 * calls in Run must stay in this order, because each tool works on what the earlier ones left.
 * InitRoad has to come before anything reads Obstacles or Ground, and the road has to be added to
 * Resources before GroundManager reads its assets. The helpers format objects for the printout.
 * Layout turns a plan into a sorted string, so the plan before a save and after its restore can be
 * compared with a plain equality check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The designer at work in the editor: runs the context-menu tools on the raw road of
/// SceneBuilder.BuildEditor and prints what each did.
/// </summary>
public static class EditorMenu
{
    public static void Run()
    {
        GroundManager groundManager;
        GameObject road = SceneBuilder.BuildEditor(out groundManager);
        // The folder is looked up once here, while the road is still inactive, and every plan used
        // later is found by name under it.
        Transform folder = road.transform.FindChild("Obstacles");

        // This runs before the road wakes, and Obstacles and Ground are read off the road right
        // after it, so they must exist by then.
        road.GetComponent<RoadGenerator>().InitRoad();
        Ground ground = road.GetComponent<Ground>();
        Print("RoadGenerator.InitRoad: added Obstacles and Ground; plans " + Names(road.GetComponent<Obstacles>().obstacle)
            + "; " + ground.trackNodes.Length + " routes, route 1 active: " + Ends(ground.trackNode));
        // The road is woken only after InitRoad, since BuildEditor created it inactive.
        road.SetActive(true);
        Console.WriteLine("[host] the road is set up and wakes");

        ground.ReverseTrackNode();
        Print("Ground.ReverseTrackNode: route 1 now " + Ends(ground.trackNode) + ", first point faces " + ground.trackNode[0].forward);
        ground.RotTrackNode();
        Print("Ground.RotTrackNode: first point faces " + ground.trackNode[0].forward);
        ground.CreateSplineNode();
        Print("Ground.CreateSplineNode: SplinePoints holds " + road.transform.FindChild("SplinePoints").childCount
            + " points, " + Ends(ground.trackNode) + ", the middle one at " + ground.trackNode[4].position + " facing " + ground.trackNode[4].forward);

        GameObject plan = folder.FindChild("1-main").gameObject;
        SpawnCreater creater = plan.transform.FindChild("Coins").GetComponent<SpawnCreater>();
        // The gizmo method is reached by message, the way a scene view repaint would call it,
        // before CreateSpawn places the coins.
        creater.SendMessage("OnDrawGizmos");
        Console.WriteLine("[host] the scene view repaints (OnDrawGizmos)");
        creater.CreateSpawn();
        Print("SpawnCreater.CreateSpawn: " + creater.golds.Length + " coins at " + Positions(creater.golds));

        ObstacleGroup group = plan.GetComponent<ObstacleGroup>();
        // The layout is captured before SerializeObstacles, so the restored plan can be compared
        // against it.
        string before = Layout(plan);
        Print("layout of 1-main: " + before);
        group.SerializeObstacles();
        string ids = "";
        foreach (ObstacleComponentFieldInfo info in group.obstacleInfoList)
            ids += " " + info.obstacleID + " at z " + info.localPosition.z;
        // This reads the first coin group by index, so the save must produce at least one, or the
        // lookup throws.
        Print("ObstacleGroup.SerializeObstacles: obstacles" + ids + "; " + group.propSpawnInfos.Length + " prop, "
            + group.pickupSpawnGroupInfos.Length + " coin group (" + group.pickupSpawnGroupInfos[0].pickUpsPos.Length + " coins, "
            + group.pickupSpawnGroupInfos[0].splinePointsPos.Length + " spline points), " + group.monsterInfoList.Length
            + " monster; children left " + plan.transform.childCount);
        group.DeserializeObstacles();
        string after = Layout(plan);
        // Both strings are sorted, so equality means the same items at the same places, whatever
        // the child order.
        Print("ObstacleGroup.DeserializeObstacles: " + after + "; same layout: " + (after == before));

        road.GetComponent<Obstacles>().RenameObstacle();
        Print("Obstacles.RenameObstacle: plans " + Names(road.GetComponent<Obstacles>().obstacle));

        ObjectSpawn decor = road.transform.FindChild("Decor").GetComponent<ObjectSpawn>();
        decor.GetObjectTransform();
        Print("ObjectSpawn.GetObjectTransform: kept " + decor.objPosition.Length + " transforms, children left " + decor.transform.childCount);
        decor.CreateObjectInEdit();
        // After CreateObjectInEdit the Decor folder must hold at least two children for these two
        // lookups.
        Print("ObjectSpawn.CreateObjectInEdit: " + decor.transform.childCount + " x " + decor.transform.GetChild(0).name
            + " at " + decor.transform.GetChild(0).localPosition + " and " + decor.transform.GetChild(1).localPosition);

        SpawnManager.Instance.UpdateObstacleID();
        Print("SpawnManager.UpdateObstacleID: coin spawnID " + SpawnManager.Instance.pickups[0].GetComponent<PickupSpawn>().spawnID);

        road.GetComponent<Obstacles>().HideObstacles();
        // This is true if either of the folder's first two plans is still active after the hide.
        Print("Obstacles.HideObstacles: 2-wide saved " + folder.FindChild("2-wide").GetComponent<ObstacleGroup>().obstacleInfoList.Length
            + " obstacle; active plans: " + (folder.GetChild(0).gameObject.activeSelf || folder.GetChild(1).gameObject.activeSelf));

        // The road is registered under this path before GroundManager reads its scene assets
        // below.
        Resources.Add("Scene1/Road_1_30", road);
        Console.WriteLine("[host] the road is saved as the prefab Scene1/Road_1_30");
        groundManager.GetSceneAssetInfo();
        Print("GroundManager.GetSceneAssetInfo: obstacles to pool per id " + string.Join(", ", groundManager.GetSpawnObstacleNumber()));

        string path = Path.Combine(AppContext.BaseDirectory, "Config", "MonsterDropItemConfigList.json");
        // The file's text is kept here so it can be written back at the end, since the calls below
        // rewrite the file.
        string shipped = File.ReadAllText(path);
        MonsterDropManager drops = new GameObject("MonsterDropManager").AddComponent<MonsterDropManager>();
        // The count is taken before the rewrite, so the printout can set the loaded copy against
        // the new file.
        int loaded = drops.MonsterDropItemConfigList.Count;
        drops.CreateMonsterDropConfigFile();
        MonsterDropItemConfig drop = drops.GetDropItemConfig(1, 1);
        Print("MonsterDropManager.CreateMonsterDropConfigFile: the loaded copy held " + loaded + " entries; the file now holds "
            + File.ReadAllLines(path).Length + " lines, re-read: monster " + drop.MonsterId + " drops item " + drop.ItemId + " x" + drop.Nums);
        // Writing the kept text back leaves the config as it was before Run.
        File.WriteAllText(path, shipped);
        Console.WriteLine("[host] the shipped config is put back");
    }

    static void Print(string line)
    {
        Console.WriteLine("[editor] " + line);
    }

    static string Names(GameObject[] objects)
    {
        List<string> names = new List<string>();
        foreach (GameObject go in objects)
            names.Add(go.name);
        return string.Join(", ", names);
    }

    static string Ends(Transform[] points)
    {
        // The array must not be empty; with a single point, both ends print the same position.
        return points[0].position + " -> " + points[points.Length - 1].position;
    }

    static string Positions(GameObject[] objects)
    {
        List<string> list = new List<string>();
        foreach (GameObject go in objects)
            list.Add(go.transform.position.ToString());
        return string.Join(" ", list);
    }

    /// <summary>
    /// What a plan holds, by kind, id and place in the plan, sorted.
    /// </summary>
    public static string Layout(GameObject plan)
    {
        List<string> items = new List<string>();
        foreach (ObstacleComponent o in plan.GetComponentsInChildren<ObstacleComponent>())
            items.Add("obstacle " + o.obstacleID + " " + o.transform.localPosition);
        foreach (SpawnBase s in plan.GetComponentsInChildren<SpawnBase>())
            items.Add(s.GetType().Name + " " + s.spawnID + " " + plan.transform.InverseTransformPoint(s.transform.position));
        foreach (MonsterControl m in plan.GetComponentsInChildren<MonsterControl>())
            items.Add("monster " + m.monsterID + " " + m.transform.localPosition);
        // Sorting makes the result independent of hierarchy order and of the order the three kinds
        // are gathered.
        items.Sort();
        return string.Join(", ", items);
    }
}
