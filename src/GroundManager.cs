/*
 * Builds and maintains a chain of road segments (Ground objects) around the player. Each new
 * segment is chosen by the current mode (tutorial, normal map sequence, boss, pet boss or rainbow)
 * and snapped onto the last segment's end point. Segments are linked through preGround/nextGround:
 * curGround is the one the player stands on and endGround the last one attached. Update appends a
 * segment whenever the player nears the newest one, while the Enter* and ChangeCurGround* methods
 * discard queued segments, reset endGround and append anew. GetMapAssetInfo is a separate offline
 * step that counts obstacles so pools can be sized.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 地面物体管理类，负责获取新的地面物体，管理是否在叠加地面物体
/// </summary>
public class GroundManager : MonoBehaviour
{
    /// <summary>
    /// Set on first access of Instance by searching the scene; stays null until then.
    /// </summary>
    private static GroundManager instance;

    [HideInInspector]
    public GameObject FirstGround;

    public GameObject newMap;
    /// <summary>
    /// The newest appended segment. Update measures the player's distance to it, and setting it to
    /// null pauses appending.
    /// </summary>
    private Ground newMapGround; 
    public int SceneID;
    public Ground curGround;
    [HideInInspector]
    public MapRandom mapRandom;      //非关卡模式下的场景配置；关卡模式时该配置会被更换
    [HideInInspector]
    public GroundType groundType;
    /// <summary>
    /// When true, segments are attached behind the current ones (new EndPoint onto old StartPoint)
    /// instead of ahead.
    /// </summary>
    public bool isReverse = false;
    public bool isTurnAround = false;

    private LevelConfigManager levelConfigManager;
    private int levelID;

    private Transform playerTrans;
    private int groundLayer;
    /// <summary>
    /// Keys are 1-based obstacle ids; values are the highest count found on any single road.
    /// </summary>
    private Dictionary<int, int> MaxObstacleNum;   //记录12套场景中出现的最多的障碍物数量，便于对象池产生足量的障碍物
    /// <summary>
    /// Indexed by obstacle id minus one. It is filled by GetMapAssetInfo or, in level mode, copied
    /// from the level's RoadAssetInfo.
    /// </summary>
    public int[] spawnObstacleNum;
    /// <summary>
    /// Zero-based index into each segment's speeds array; Initialize and SetDifficultyLevel derive
    /// it from a 1-based level.
    /// </summary>
    public int speedID = 0;
    /// <summary>
    /// Last segment in the chain; every new segment is attached to its end, or to its start when
    /// reversed.
    /// </summary>
    private Ground endGround;
    private float sqrDisFromEnd;
    /// <summary>
    /// Entry most recently taken from mapRandom; boss and rainbow roads and CheckCameraState read
    /// its scene and speeds.
    /// </summary>
    private MapConfig mapConfig;
    private CharacterControl characterCtrl;
    private int overBossRoadID = 0; //大Boss出现后紧接着宠物Boss时屏蔽该路面上的障碍-- 667

    /// <summary>
    /// One instance is reused for every lookup, so GetMoveDirection returns the same object and,
    /// when no segment matches, the previous result.
    /// </summary>
    private TrackInfo trackInfo = new TrackInfo(); //轨道信息
    
    /// <summary>
    /// Squared distance (about 283 units) to the newest segment's end, below which a further
    /// segment is added.
    /// </summary>
    public static float AddNextMapDistance = 80000;

    [HideInInspector]
    public SplineController splineCtrl;
    [HideInInspector]
    public bool IsSpline = false;

    #region 私有方法

    private void Awake()
    {
        playerTrans = PlayerControl.Instance.transform;
        mapRandom = GetComponent<MapRandom>();
        // The first Ground found under the scene object named "Grounds" becomes the chain's
        // starting segment.
        FirstGround = GameObject.Find("Grounds").GetComponentInChildren<Ground>().gameObject;
        // Bit mask for the "Ground" layer, used by the downward raycast in InGround.
        groundLayer = (1 << LayerMask.NameToLayer("Ground"));
    }

    public static GroundManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<GroundManager>();
            return instance;
        }
    }

    public int[] GetSpawnObstacleNumber()
    {
        return spawnObstacleNum;
    }

    [ContextMenu("获取资源数据（无尽模式打包前点这里）")]
    public void GetSceneAssetInfo()
    {
        // In level mode each level's counts are rebuilt on its own RoadAssetInfo. Otherwise the
        // counts for this object's MapRandom are written straight into the spawnObstacleNum field
        // through the ref argument.
        if (GameControl.Instance.isLevelMode)
        {
            LevelConfigManager.Instance.InitRoadAssetInfo();
        }
        else
        {
            mapRandom = GetComponent<MapRandom>();
            GetMapAssetInfo(mapRandom, ref spawnObstacleNum);
        }
    }

	/// <summary>
	/// 计算地图上所有障碍物，距离判断逻辑：如果有任意两条轨道上同时出现那么算作两个障碍物，如果三条轨道上都有一个，那么就是3个障碍物
	/// </summary>
    public void GetMapAssetInfo(MapRandom mapRandom, ref int[] spawnObstacleNum)
    {
        MapContentArr[] mapContentArrList = mapRandom.mapContentArrList;
        MaxObstacleNum = new Dictionary<int, int>();
        for (int i = 0; i < mapContentArrList.Length; i++)
        {
            int sceneId = mapContentArrList[i].SceneID;
            MapContent[] mapContentList = mapContentArrList[i].mapContents;
            for (int j = 0; j < mapContentList.Length; j++)
            {
                // Per-road tally, reset for each map entry so the maximum below compares whole
                // roads rather than sums across roads.
                Dictionary<int, int> curMaxObstacleNum = new Dictionary<int, int>();
                MapContent mapContent = mapContentList[j];
                if (mapContent.type == MapType.Normal)
                {
                    // Only Normal entries are loaded, from Resources at
                    // "Scene{sceneId}/Road_{sceneId}_{mapID}". Entries whose prefab, Obstacles or
                    // ObstacleGroup is missing contribute nothing.
                    GameObject road = Resources.Load("Scene" + sceneId + "/Road_" + sceneId + "_" + mapContent.mapID) as GameObject;
                    if (road == null)
                    {
                        continue;
                    }
                    Obstacles roadObstacles = road.GetComponent<Obstacles>();
                    if (roadObstacles == null)
                    {
                        continue;
                    }
                    // obstacleID is a 1-based index into the road's obstacle layouts; 0 or an
                    // out-of-range value skips the count.
                    if (mapContent.obstacleID > 0 && mapContent.obstacleID <= roadObstacles.obstacle.Length && roadObstacles.obstacle[mapContent.obstacleID - 1] != null)
                    {
                        ObstacleGroup curObstacleGroup = roadObstacles.obstacle[mapContent.obstacleID - 1].GetComponent<ObstacleGroup>();
                        if (curObstacleGroup == null)
                        {
                            continue;
                        }
                        foreach (ObstacleComponentFieldInfo info in curObstacleGroup.obstacleInfoList)
                        {
                            int id = info.obstacleID;
                            if (curMaxObstacleNum.ContainsKey(id))
                            {
                                curMaxObstacleNum[id]++;
                            }
                            else
                            {
                                curMaxObstacleNum.Add(id, 1);
                            }
                        }
                    }
                }

                Debug.Log("Road_" + sceneId + "_" + mapContent.mapID + " 障碍方案：" + mapContent.obstacleID  );

		        foreach (int id in curMaxObstacleNum.Keys)
                {
                    Debug.Log("Obstacle ID : " + id + " Num : " + curMaxObstacleNum[id]);
                    // Keeps the largest per-road count for each id. Example: if one road uses
                    // obstacle 3 twice and another uses it five times, the result for id 3 is 5,
                    // not 7.
                    if (MaxObstacleNum.ContainsKey(id))
                    {
                        if (MaxObstacleNum[id] < curMaxObstacleNum[id])
                            MaxObstacleNum[id] = curMaxObstacleNum[id];
                    }
                    else
                    {
                        MaxObstacleNum.Add(id, curMaxObstacleNum[id]);
                    }
                }
            }
        }
        Debug.Log("-------------------障碍最大数量-----------------------------");
        // The new array replaces whatever the caller's ref variable held and has one slot per
        // SpawnManager prefab. Ids without a prefab (out of range or null) are only reported as
        // warnings and stay at 0.
        spawnObstacleNum = new int[SpawnManager.Instance.prefabs.Length];
        foreach (int id in MaxObstacleNum.Keys)
        {
            string name = "未知";
            if (id > 0 && id <= SpawnManager.Instance.prefabs.Length && SpawnManager.Instance.prefabs[id - 1] != null)
            {
                spawnObstacleNum[id - 1] = MaxObstacleNum[id];
                name = SpawnManager.Instance.prefabs[id - 1].name;
                Debug.Log("Obstacle ID : " + id + " 名称：" + name + " Num : " + MaxObstacleNum[id]);
            }
            else
            {
                Debug.LogWarning("Obstacle ID : " + id + " 名称：" + name + " Num : " + MaxObstacleNum[id]);
            }
        }
    }

    /// <summary>
    /// 根据关卡参数重新初始化地图数据
    /// </summary>
    public void InitLevelModel(int levelID = -1)
    {
        // A negative argument (the default) keeps the previously stored level. Levels are 1-based,
        // so level n reads roadAssetInfos[n - 1].
        if (levelID >= 0)
            this.levelID = levelID;
        levelConfigManager = LevelConfigManager.Instance;
        mapRandom = levelConfigManager.InitLevelConfig(this.levelID);

        Debug.Log(mapRandom.SceneMapId);
        Debug.Log(mapRandom.SceneID);
        LevelModelManager.Instance.sceneMapCount = mapRandom.GetSceneMapCount(1);

        // If the level has no RoadAssetInfo, spawnObstacleNum keeps its earlier contents.
        if (levelConfigManager.roadAssetInfos[this.levelID - 1] != null)
        {
            spawnObstacleNum = levelConfigManager.roadAssetInfos[this.levelID - 1].spawnObstacleNum;
        }
        Transform owner = transform;
        // 将自己原来的地图删除
        for (int i = owner.childCount - 1; i >= 0; i--)
        {
            // Destroys each child of this object, from the last index down.
            Destroy(owner.GetChild(i).gameObject);
        }
    }

    public void Initialize()
    {
        if (TutorialManager.Instance.IsTutorial)
        {
            groundType = GroundType.Tutorial;
        }
        else
        {
            groundType = GroundType.Normal;
        }
        // The saved level is 1-based; subtracting one gives the speed index, clamped at 0.
        // Example: level 3 gives speedID 2, and level 0 gives -1, which becomes 0.
        speedID = GameDataManager.getVali(G_DataType.LEVEL, false)-1;
        if (speedID < 0)
        {
            speedID = 0;
        }
        // The chain restarts from FirstGround as both current and last segment, then one segment
        // is appended; Update adds the rest.
        curGround = FirstGround.GetComponent<Ground>();
        endGround = curGround;
        AddNextRoad();
    }

    private void Update()
    {
        // Null while a scene jump rebuilds the chain, which stops appending during that time.
        if (newMapGround != null)
        {
          if( isReverse)
          {
              // When running in reverse, the check measures to the newest segment's start, since
              // that is its far end. The threshold 5000 is about 71 units, far shorter than the
              // forward one.
              sqrDisFromEnd = Vector3.SqrMagnitude(playerTrans.position - newMapGround.StartPoint.position);
              if (sqrDisFromEnd < 5000)
              {
                  AddNextRoad();
              }
          }
          else
          {
              // Forward running adds at most one segment per frame once the player is within
              // AddNextMapDistance (squared) of the newest end point. The new segment then becomes
              // newMapGround, so the next check is against its end.
              sqrDisFromEnd = Vector3.SqrMagnitude(playerTrans.position - newMapGround.EndPoint.position);
              if (sqrDisFromEnd < AddNextMapDistance)
                  AddNextRoad();
          }
        }
    }

    /// <summary>
    /// 顺序添加下一个路面
    /// </summary>
    private void AddNextRoad()
    {
        
        switch (groundType)
        {
            case GroundType.Tutorial:
                // Tutorial roads keep their own moveSpeed in every speed slot and use obstacle
                // layout 1. Once the tutorial is exhausted, later segments come from the normal
                // sequence.
                newMap = AssetManager.Instance.GetTutorialRoad();
                InitMapData(newMap, 1, newMap.GetComponent<Ground>().moveSpeed);
                if (AssetManager.Instance.IsTutorialEnd())
                {
                    groundType = GroundType.Normal;
                }
                break;
            case GroundType.Normal:
                mapConfig = mapRandom.GetNextMapContent();
                // While no further pet boss is pending, entries with mapID 667 are redrawn for as
                // long as overBossRoadID is positive.
                if (PetBossObstacleManager.Instance != null && PetBossObstacleManager.Instance.GetNextBossID() < 0)
                {
					while (mapConfig.mapID == 667 && overBossRoadID>0)
					{
						mapConfig = mapRandom.GetNextMapContent();
					}
                }
                // Special entries place no road here. AddSpecialRoad changes the mode or sequence
                // position and calls AddNextRoad again, which does the placement, so this call
                // must return.
                if (mapConfig.type == MapType.Special)
                {
                    AddSpecialRoad();
                    return;
                }
                newMap = AssetManager.Instance.GetRoad(mapConfig.sceneID, mapConfig.mapID);
                InitMapData(newMap, mapConfig.obstacleID, mapConfig.speeds, mapConfig.speed);
                break;
            case GroundType.Boss:
                // Uses the speed at speedID from the entry that switched to boss mode, copied into
                // every speed slot. groundType stays Boss, so each later append also adds a boss
                // road until another mode is set.
                newMap = AssetManager.Instance.GetBossRoad();
                InitMapData(newMap, 1, mapConfig.speeds[speedID]);
                // The scene's boss (bossPrefabs[sceneID - 1]) stands on the boss road at its
                // prefab's place, joined as ObstacleGroup joins a monster.
                GameObject boss = SpawnManager.Instance.GetBossObject(mapConfig.sceneID);
                if (boss != null)
                {
                    Transform place = SpawnManager.Instance.bossPrefabs[mapConfig.sceneID - 1].transform;
                    boss.transform.parent = newMap.transform;
                    boss.transform.localPosition = place.localPosition;
                    boss.transform.localRotation = place.localRotation;
                    boss.SetActive(true);
                    boss.GetComponent<BossMonsterControl>().Init(null, null, 0);
                    MonsterManager.Instance.AddMonsterInGround(boss.transform);
                }
                break;
            case GroundType.PetBoss:
                // Pet boss roads use obstacle layout 17 with the speeds of the last normal entry.
                newMap = AssetManager.Instance.GetBossRoad();
                InitMapData(newMap, 17, mapConfig.speeds, mapConfig.speed);
                break;
            case GroundType.Rainbow:
                // The rainbow road is chosen for the scene of the last normal entry but keeps that
                // entry's speeds.
                MapConfig goldConfig = RainbowManger.instance.GetGoldLevelMapConfig(mapConfig.sceneID);
                newMap = AssetManager.Instance.GetRoad(goldConfig.sceneID, goldConfig.mapID);
                InitMapData(newMap, goldConfig.obstacleID, mapConfig.speeds,mapConfig.speed);
                goldConfig = null;
                break;
        }
        newMapGround = newMap.GetComponent<Ground>();
        newMapGround.ResetRoad();
        if (isReverse)
        {
            // Reverse: rotates the new road so its EndPoint faces the same way as the chain's
            // StartPoint, then shifts it so that EndPoint sits on it, which makes the chain grow
            // backwards.
            newMap.transform.rotation = Quaternion.Inverse(newMapGround.EndPoint.localRotation) * endGround.StartPoint.rotation;
            newMap.transform.position = endGround.StartPoint.position - newMap.transform.rotation * newMapGround.EndPoint.localPosition;
        }
        else
        {
            // Forward: the rotation gives the new StartPoint the same world rotation as the old
            // EndPoint, and the position puts StartPoint exactly on EndPoint.
            newMap.transform.rotation = Quaternion.Inverse(newMapGround.StartPoint.localRotation) * endGround.EndPoint.rotation;
            newMap.transform.position = endGround.EndPoint.position - newMap.transform.rotation * newMapGround.StartPoint.localPosition;
        }
        // Links follow running order. Even when reversed, the new road becomes
        // endGround.nextGround although it lies behind it in space.
        newMapGround.preGround = endGround;
        endGround.nextGround = newMapGround;

        endGround = newMapGround;
        CheckCameraState();
    }

    /// <summary>
    /// 判断是否添加特殊路面
    /// </summary>
    private void AddSpecialRoad()
    {
        // mapID 1 switches to boss roads, 2 jumps within the current scene and 3 jumps to another
        // scene at its first map; any other value appends nothing.
        if (mapConfig.mapID == 1)
        {
            groundType = GroundType.Boss;
            AddNextRoad();
        }
        else if (mapConfig.mapID == 2)
        {
            // For special entries the speeds array carries a 1-based target instead of a speed.
            // Example: speeds[speedID] = 4 sets SceneMapId to 3.
            mapRandom.SceneMapId = (int)mapConfig.speeds[speedID] - 1;
            AddNextRoad();
        }
        else if (mapConfig.mapID == 3)
        {
            mapRandom.SceneMapId = 0;
            // The target scene id is taken from speeds[speedID], and the map index restarts at 0.
            mapRandom.SceneID = (int)mapConfig.speeds[speedID];
            AddNextRoad();
        }
    }

    /// <summary>
    /// 判断摄像头特效状态
    /// </summary>
    private void CheckCameraState()
    {
        if (mapConfig != null)
        {
            // The camera is updated only when the scene changes between consecutive entries. The
            // second argument is 5 outside the Running state and 0 while running.
            if (SceneID != mapConfig.sceneID)
            {
                SceneID = mapConfig.sceneID;
                if (Master.GameState != GameState.Running)
                    CameraFollow.Instance.SetCameraState(SceneID, 5);
                else
                    CameraFollow.Instance.SetCameraState(SceneID, 0);
            }
        }
    }

    #endregion

    #region 外部方法

	public void ResetNextMapByChangeTrack()
	{
		// Re-snaps every segment after curGround onto its predecessor's EndPoint, using the same
		// forward formula as AddNextRoad and walking nextGround links to the end of the chain.
		Ground prev = curGround;
		for (Ground next = curGround.nextGround; prev != null && next != null; prev = next,next = next.nextGround)
		{
			GameObject map = next.gameObject;
			map.transform.rotation = Quaternion.Inverse(next.StartPoint.localRotation) * prev.EndPoint.rotation;
			map.transform.position = prev.EndPoint.position - map.transform.rotation * next.StartPoint.localPosition;
		}
	}

    /// <summary>
    /// 初始化地图数据
    /// </summary>
    private void InitMapData(GameObject map, int obstacleID, float speed)
    {
        // Copies one speed into all MapRandom.SPEED_NUM slots, so speedID reads the same value at
        // any difficulty.
        float[] speeds = new float[MapRandom.SPEED_NUM];
        for (int i = 0; i < speeds.Length; i++)
            speeds[i] = speed;

        InitMapData(map, obstacleID, speeds);
    }

    /// <summary>
    /// 初始化地图数据
    /// </summary>
    private void InitMapData(GameObject map, int obstacleID, float[] speeds, float speedDefault = 0)
    {
        Ground ground = map.GetComponent<Ground>();
        int i;
        // Copies into a new array so the ground does not hold the config's array. A null or empty
        // array falls back to speedDefault in every slot.
        if (speeds != null && speeds.Length > 0)
        {
            ground.speeds = new float[speeds.Length];
            for (i = 0; i < ground.speeds.Length; i++)
            {
                ground.speeds[i] = speeds[i];
            }
        }
        else
        {
            ground.speeds = new float[MapRandom.SPEED_NUM];
            for (i = 0; i < ground.speeds.Length; i++)
            {
                ground.speeds[i] = speedDefault;
            }
        }
        Obstacles obstacles = map.GetComponent<Obstacles>();
        if (obstacles != null)
        {
            // Roads without an Obstacles component skip the layout choice.
            obstacles.SetObstacleID(obstacleID);
        }
    }	

    /// <summary>
    /// 反方向跑时，开始动态添加路面
    /// </summary>
    public void ReverseMoveDirection(bool _isReverse)
    {
        // Restarting from curGround makes the next append attach to curGround itself. In reverse
        // that is before its StartPoint, and its old nextGround is flagged old and replaced by the
        // new link.
        isReverse = _isReverse;
        endGround = curGround;
        newMapGround = endGround;
        if (isReverse)
        {
            if (curGround.nextGround != null)
                curGround.nextGround.SetOldFlag(true);
            curGround.OnReverse();
        }
    }

    /// <summary>
    /// 有跳转场景时，将已添加的地面推到玩家路线以外
    /// </summary>
    private void RemoveNextGround()
    {
        // Flags every queued segment after the current one as old and parks it at y = 10000, off
        // the player's path. The links are left in place, so callers reset endGround before
        // appending.
        for (Ground ground = curGround.nextGround; ground != null; ground = ground.nextGround)
        {
            ground.SetOldFlag(true);
            ground.transform.position = new Vector3(0, 10000, 0);
        }
    }

    /// <summary>
    /// 出现Boss时，将已添加的地面推到玩家路线以外
    /// </summary>
    private void PetBossRemoveNextRoad()
    {
        for (Ground ground = curGround.nextGround; ground != null; ground = ground.nextGround)
        {
            ground.SetOldFlag(true);
            ground.transform.position = new Vector3(0, 10000, 0);
        }
        // Unlike RemoveNextGround, this also makes the current segment the chain's end.
        endGround = curGround;
    }

    /// <summary>
    /// 将角色放到路面开始点上
    /// </summary>
    private void MoveToRoadStart()
    {
        // Keeps the player's height and moves only x and z to the newest segment's start.
        PlayerControl.Instance.ResetPosition(new Vector3(newMapGround.StartPoint.position.x,
                                                        PlayerControl.Instance.trans.position.y,
                                                        newMapGround.StartPoint.position.z));
    }

    public void MoveToCurGroundStart()
    {
        PlayerControl.Instance.ResetPosition(new Vector3(curGround.StartPoint.position.x,
                                                        PlayerControl.Instance.trans.position.y,
                                                        curGround.StartPoint.position.z));
    }

    /// <summary>
    /// 判断角色所在位置在哪个地形上，同时确定前进方向
    /// </summary>
    public TrackInfo GetMoveDirection(Vector3 position ,CharacterControl characterCtrl)
    {
        this.characterCtrl = characterCtrl;
        // Tries, in order, the current segment, the next two and the previous one. The first that
        // accepts the position fills trackInfo and may become current.
        if (curGround != null&&curGround.MoveDirection(position, ref trackInfo, characterCtrl))
            return trackInfo;
        else
        {
            if (curGround.nextGround != null)
            {
                
                if (GetMoveDirectionByGround(position, curGround.nextGround, characterCtrl))
                    return trackInfo;
                if (curGround.nextGround.nextGround != null)
                    if (GetMoveDirectionByGround(position, curGround.nextGround.nextGround, characterCtrl))
                        return trackInfo;
            }
            if (GetMoveDirectionByGround(position, curGround.preGround, characterCtrl))
                return trackInfo;
             // When no segment matches, trackInfo still holds the last successful result.
             return trackInfo;
        }  
    }

    public TrackInfo GetLastTrackInfo()
    {
        return trackInfo;
    }

    public bool GetMoveDirectionByGround(Vector3 position, Ground ground, CharacterControl characterCtrl)
    {
        if (ground != null)
        {
            // InGround only checks for any Ground-layer collider under the position; the segment's
            // own MoveDirection decides whether it owns the position.
            if (InGround(ground, position) && ground.MoveDirection(position, ref trackInfo, characterCtrl))
            {
                EnterNewGround(ground, characterCtrl.changeCurGround);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 进入新的地面时的处理
    /// </summary>
    private void EnterNewGround(Ground ground, bool changeCurGround)
    {
        // The segment becomes current only when the character asks for it. The old one is then
        // flagged old, player speed follows the new segment, and animation speed is the ratio to
        // startSpeed; for example, 30 / 20 gives 1.5.
        if (changeCurGround)
        {
            if (curGround != null)
                curGround.SetOldFlag(true);
            curGround = ground;
            PlayerControl.Instance.currentSpeed = ground.Speed;
            PlayerControl.Instance.playerAnimCtrl.SetRunSpeed(ground.Speed/PlayerControl.Instance.startSpeed);
            GameEventDispatcher.dispatcherEvent(this, new CharacterStateChangeEvent(CharacterStateType.Running, PlayerControl.Instance));
        }
        
    }

    /// <summary>
    /// 根据场景跳转配置，新添加新的开始地形
    /// </summary>
    public void ChangeCurGroundByConfig(int sceneId, int mapId, bool changeCurGround = true)
    {
        // A null config leaves everything unchanged.
        MapConfig jumpConfig = mapRandom.GotoNewSceneAndMap(sceneId, mapId);
        if (jumpConfig != null)
        {
            // Cleared first so Update stops appending while the chain is rebuilt.
            newMapGround = null;
            RemoveNextGround();
            if (changeCurGround)
            {
                newMap = AssetManager.Instance.GetRoad(jumpConfig.sceneID, jumpConfig.mapID);
                InitMapData(newMap, jumpConfig.obstacleID, jumpConfig.speeds, jumpConfig.speed);
                newMapGround = newMap.GetComponent<Ground>();
                newMapGround.ResetRoad();
                // The jump road replaces the current one in place: its StartPoint is put on the
                // current StartPoint, it inherits preGround, and the old road is parked at y =
                // 10000.
                newMap.transform.rotation = Quaternion.Inverse(newMapGround.StartPoint.localRotation) * curGround.StartPoint.rotation;
                newMap.transform.position = curGround.StartPoint.position - newMap.transform.rotation * newMapGround.StartPoint.localPosition;
                newMapGround.preGround = curGround.preGround;
                curGround.SetOldFlag(true);
                curGround.transform.position = new Vector3(0, 10000, 0);
                curGround = newMapGround;
            }
            else
            {
                newMapGround = null;
            }
            // Either way the chain is rebuilt from curGround and one segment is appended after it.
            // AddNextRoad sets newMapGround again, which resumes appending.
            endGround = curGround;
            AddNextRoad();
        }
    }

    /// <summary>
    /// 角色是否在地面范围内
    /// </summary>
    private bool InGround(Ground ground, Vector3 pos)
    {
        // The ray starts 10 units above the position and is cast 100 units down, so a Ground
        // collider up to 90 units below counts.
        pos += Vector3.up * 10;
        if (Physics.Raycast(pos, -Vector3.up, 100, groundLayer))
        {
            return true;
        }
        return false;
    }

    public void EnterRainbowRoad(bool isEnter)
    {
        if (isEnter)
        {
            groundType = GroundType.Rainbow;
        }
        else
        {
            groundType = GroundType.Normal;
            // Leaving restores SceneID from AssetManager's current scene before the replacement
            // road is built.
            SceneID = AssetManager.Instance.SceneId;
        }
        // Queued roads are discarded and one road of the new mode is attached after the current
        // one; the player is then moved onto its start.
        RemoveNextGround();
        endGround = curGround;
        AddNextRoad();
        MoveToRoadStart();
    }

    public void EnterPetBossModel(bool isEnter)
    {
        if (isEnter)
        {
            groundType = GroundType.PetBoss;
        }
        else
        {
            groundType = GroundType.Normal;
            SceneID = AssetManager.Instance.SceneId;
        }
        Debug.Log("EnterPetBossModel");
        // Same rebuild as EnterRainbowRoad, but the player is not moved.
        PetBossRemoveNextRoad();
        AddNextRoad();
    }

    #endregion
    public void SetDifficultyLevel(int level = 1)
    {
        // level is 1-based, so level 1 selects speed index 0. The player's speed is refreshed from
        // the current segment at once.
        speedID = level - 1;
        PlayerControl.Instance.currentSpeed = curGround.Speed;
    }
}
