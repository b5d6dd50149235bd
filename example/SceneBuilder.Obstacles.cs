using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The obstacles area: an obstacle prefab for each move type, a prop of each kind, coin groups on
/// the roads' plans, the gold road of the rainbow and the player's clean-obstacle item.
/// </summary>
public static partial class SceneBuilder
{
    /// <summary>
    /// The prop row across the lanes (-1, 0, 1) at z 50 of each straight road, by prop id (the
    /// PropSpawnType order + 1: PetItem, weaponItem, PushBox, Flyer, petBossFrag).
    /// </summary>
    static readonly Dictionary<string, int[]> propRows = new Dictionary<string, int[]>
    {
        { "Road_1_10", new[] { 1, 3, 2 } },
        { "Road_1_11", new[] { 5, 1, 3 } },
        { "Road_2_20", new[] { 2, 5, 4 } },
        { "Road_2_21", new[] { 3, 2, 5 } },
    };

    static partial void AddObstacles(Stage stage, SceneParts parts)
    {
        switch (stage)
        {
            case Stage.Player:
                HostTally.shown = HostTally.hidden = HostTally.coins = 0;
                parts.player.AddComponent<HostTally>().onPlayer = true;
                parts.player.GetComponent<SkillControl>().cleanObstacleItem = MakeCleanItemPrefab();
                break;
            case Stage.Managers:
                GameObject award = Engine.MakePrefab(new GameObject("Award"));
                AudioClip crash = new AudioClip { name = "Crash" };
                parts.spawn.prefabs = new GameObject[]
                {
                    MakeObstaclePrefab("Rock", 1, ObstacleMoveType.不移动, award, crash),
                    MakeObstaclePrefab("Slider", 2, ObstacleMoveType.两点移动, award, crash),
                    MakeObstaclePrefab("Balloon", 3, ObstacleMoveType.原地漂浮, award, crash),
                    MakeObstaclePrefab("Roller", 4, ObstacleMoveType.向目标移动, award, crash),
                    MakeObstaclePrefab("Spinner", 5, ObstacleMoveType.圆形移动, award, crash),
                };
                GameObject particle = Engine.MakePrefab(new GameObject("PropParticle"));
                parts.spawn.props = new GameObject[5];
                for (int i = 0; i < 5; i++)
                    parts.spawn.props[i] = MakePropPrefab((PropSpawnType)i, particle);
                MapConfig gold = new MapConfig { sceneID = 1, mapID = 30, obstacleID = 1 };
                parts.managers.AddComponent<RainbowManger>().goldLevelMapConfigs = new[] { gold, gold };
                Resources.Add("Scene1/Road_1_30", MakeRoadPrefab("Road_1_30", StraightLine(6)));
                break;
            case Stage.Scene:
                parts.ui.GetComponent<LTUIInterface>().IsShowPushChest = true;
                break;
        }
    }

    /// <summary>
    /// The designer's plan: obstacles of each move type and the prop row placed under a group in
    /// the editor's scene, saved by its SerializeObstacles into the road's plan; coin groups along
    /// the lanes. The gold road holds coins only.
    /// </summary>
    static partial void PlanObstacles(string roadName, ObstacleGroup group)
    {
        if (roadName == "Road_1_30")
        {
            group.pickupSpawnGroupInfos = new[] { Coins(-4, 10, 20), Coins(0, 10, 20), Coins(4, 10, 20) };
            return;
        }
        if (!propRows.ContainsKey(roadName))
            return;
        GameObject editing = new GameObject("Editing");
        editing.SetActive(false);
        ObstacleGroup plan = editing.AddComponent<ObstacleGroup>();
        Place(plan, 1, new Vector3(-4, 0, 30));
        ObstacleMoveComponent slider = Place(plan, 2, new Vector3(0, 0, 45)).AddComponent<ObstacleMoveComponent>();
        slider.type = ObstacleMoveType.两点移动;
        slider.moveObstacleAttribute = new MoveObstacleAttribute { pointA = new Vector3(-4, 0, 0), pointB = new Vector3(4, 0, 0), Speed = 4, needActive = true, ActiveDistance = 40 };
        Place(plan, 3, new Vector3(0, 0, 60));
        Place(plan, 4, new Vector3(-4, 0, 75));
        Place(plan, 5, new Vector3(4, 0, 90));
        for (int lane = 0; lane < 3; lane++)
        {
            GameObject prop = Child(editing, "Prop" + lane);
            prop.transform.localPosition = new Vector3(lane * 4 - 4, 1, 50);
            prop.AddComponent<SphereCollider>().radius = 1;
            PropSpawn spawn = prop.AddComponent<PropSpawn>();
            spawn.spawnID = propRows[roadName][lane];
            spawn.duration = 4;
        }
        plan.SerializeObstacles();
        group.obstacleInfoList = plan.obstacleInfoList;
        group.propSpawnInfos = plan.propSpawnInfos;
        Object.DestroyImmediate(editing);
        group.pickupSpawnGroupInfos = new[] { Coins(0, 10, 5), Coins(-4, 60, 5), Coins(4, 80, 5) };
    }

    static GameObject Place(ObstacleGroup group, int obstacleID, Vector3 position)
    {
        GameObject placed = Child(group.gameObject, "Obstacle" + obstacleID);
        placed.transform.localPosition = position;
        placed.AddComponent<ObstacleComponent>().obstacleID = obstacleID;
        return placed;
    }

    /// <summary>
    /// count coins, 3 apart along the lane at x from z, 1 above the road.
    /// </summary>
    static PickupSpawnGroupInfo Coins(float x, float z, int count)
    {
        PickupSpawnGroupInfo info = new PickupSpawnGroupInfo();
        info.groupName = "Coins" + x + "_" + z;
        info.position = new Vector3(x, 1, z);
        info.pickUpsPos = new Vector3[count];
        for (int i = 0; i < count; i++)
            info.pickUpsPos[i] = new Vector3(0, 0, i * 3);
        info.splinePointsPos = new Vector3[0];
        info.pickupNum = count;
        return info;
    }

    /// <summary>
    /// An obstacle with its collider on the moving part "Body"; each move attribute is there, as
    /// the Inspector gives them. The chaser (向目标移动) counts as a monster when cleared.
    /// </summary>
    static GameObject MakeObstaclePrefab(string name, int id, ObstacleMoveType type, GameObject award, AudioClip sound)
    {
        GameObject root = Engine.MakePrefab(new GameObject(name));
        root.AddComponent<HostTally>();
        GameObject body = Child(root, "Body");
        body.tag = "Obstacle";
        body.layer = LayerMask.NameToLayer("Obstacle");
        BoxCollider box = body.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(2, 2, 2);
        ObstacleComponent obstacle = root.AddComponent<ObstacleComponent>();
        obstacle.obstacleID = id;
        obstacle.obstacleTrans = body.transform;
        obstacle.award = award;
        obstacle.triggerAudio = sound;
        if (type == ObstacleMoveType.向目标移动)
            obstacle.staticsticsType = StatisticsType.怪物;
        if (type != ObstacleMoveType.不移动)
        {
            ObstacleMoveComponent mover = root.AddComponent<ObstacleMoveComponent>();
            mover.type = type;
            mover.obstacle = obstacle;
            mover.movableTrans = body.transform;
            mover.moveObstacleAttribute = new MoveObstacleAttribute();
            mover.waveObstacleAttribute = new WaveObstacleAttribute();
            mover.splineObstacleAttribute = new SplineObstacleAttribute();
            mover.move2TargetAttribute = new MoveToTargetAttribute { speed = 3 };
            mover.circleAttribute = new CircleAttribute();
        }
        return root;
    }

    /// <summary>
    /// A prop: a trigger sphere with PropSpawn of the type, id = type + 1.
    /// </summary>
    static GameObject MakePropPrefab(PropSpawnType type, GameObject particle)
    {
        GameObject prop = Engine.MakePrefab(new GameObject(type.ToString()));
        prop.tag = "Prop";
        prop.layer = LayerMask.NameToLayer("Prop");
        prop.AddComponent<SphereCollider>().isTrigger = true;
        PropSpawn spawn = prop.AddComponent<PropSpawn>();
        spawn.spawnID = (int)type + 1;
        spawn.propType = type;
        spawn.particle = particle;
        return prop;
    }

    /// <summary>
    /// The clean-obstacle item: a trigger sphere over the road, fast and short-lived.
    /// </summary>
    static GameObject MakeCleanItemPrefab()
    {
        GameObject item = Engine.MakePrefab(new GameObject("CleanObstacleItem"));
        SphereCollider sphere = item.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = 8;
        CleanObstacleItem clean = item.AddComponent<CleanObstacleItem>();
        clean.speed = 80;
        clean.lifeTime = 2;
        return item;
    }
}

/// <summary>
/// The host's tally for its printout, not part of the game: obstacles the game shows and puts
/// away while it runs, and (on the player) coins the player touched that the game took back.
/// </summary>
public class HostTally : MonoBehaviour
{
    public static int shown, hidden, coins;
    public bool onPlayer;

    void OnEnable()
    {
        if (!onPlayer && Master.IsGameRun)
            shown++;
    }

    void OnDisable()
    {
        if (!onPlayer && Master.IsGameRun)
            hidden++;
    }

    void OnTriggerEnter(Collider col)
    {
        if (onPlayer && col.GetComponent<PickupSpawn>() != null && !col.gameObject.activeSelf)
            coins++;
    }
}
