/*
 * Places one road section's obstacles, props, pickup groups and monsters from serialized data, and
 * returns them to pools when the section is released. ShowObstacles sorts the obstacle list and
 * resets state. After that, Update walks the list with a show cursor and a hide cursor, while
 * pickups and monsters are checked every frame against the player's distance. PutbackObstacles
 * stops these checks, and a coroutine hands objects back over several frames before it signals up
 * the parent chain. The editor context menus turn child objects into data and back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 障碍组合方案 
/// 包括道路周围障碍物、道具、金币/怪物的序列化和加载方法
/// </summary>
public class ObstacleGroup : MonoBehaviour
{
    /// <summary>
    /// Distances are in world units. In normal running, items within ShowDistance are shown, and
    /// obstacles behind the player beyond HideDistance are hidden. In reverse running, items ahead
    /// of the player and farther than ReverseShowDistance are shown, and obstacles ahead beyond
    /// ReverseHideDistance are hidden.
    /// </summary>
    public static float ShowDistance = 120f;
    public static float HideDistance = 50f;
    public static float ReverseShowDistance = 20f;
    public static float ReverseHideDistance = 120f;
    
    /// <summary>
    /// SortGroupObjects uses this cached state to skip sorting again unless the direction has
    /// changed.
    /// </summary>
    private bool isSorted = false;//是否已经按距离排序
    private bool sortOrder = false;//排序标志
    
    /// <summary>
    /// Each data array here is serialized. Its runtime array is indexed the same way and is created
    /// in ShowObstacles.
    /// </summary>
    public ObstacleComponentFieldInfo[] obstacleInfoList;
	private GameObject[] obstacleObjs;
	private ObstacleComponent[] obstacleComps;
	
	public PropSpawnInfo[] propSpawnInfos;
	private GameObject[] props;
	
	public PickupSpawnGroupInfo[] pickupSpawnGroupInfos;
	private PickupSpawnGroup[] pickupGroups;
	
    public MonsterFieldInfo[] monsterInfoList;
	private GameObject[] monsterObjs;
	private MonsterControl[] monsterCtrls;

	[HideInInspector]
	public Transform playerTrans;
	
	[HideInInspector]
	public Transform Self;
	
	public void Awake() {
		Self = transform;
	}

    public void OnEnable()
    {
        // Cached once per enable; every distance check reads it.
        playerTrans = PlayerControl.Instance.trans;
    }

	private bool startShow = false;
	/// <summary>
	/// These are cursors into obstacleInfoList: entries before curObsShowID have been handled for
	/// showing, and entries before curObsHideID for hiding. Both depend on the list being sorted by
	/// distance from the road start.
	/// </summary>
	private int curObsShowID = 0;
	private int curObsHideID = 0;
	/// <summary>
	/// Nothing runs until ShowObstacles or CreatePickups sets startShow.
	/// </summary>
	public void Update() {
		if(Master.IsGameRun){
			if(startShow){
				UpdateShowObstacles();
				UpdateHideObstacles();
				UpdateShowPickups();
				UpdateShowMonsters();
			}
		}
	}
	
	
	/// <summary>
	/// Only the obstacle at the show cursor is tested, so each frame shows one obstacle at most,
	/// and farther ones wait for nearer ones. Example: a ShowDistance of 120 means the squared
	/// distance is compared against 14400.
	/// </summary>
	private void UpdateShowObstacles(){
		if(curObsShowID < obstacleInfoList.Length){
			Vector3 obsPos = Self.TransformPoint(obstacleInfoList[curObsShowID].localPosition);
			// In reverse running, an obstacle is shown once it lies ahead of the player (positive
			// dot with forward) and more than 20 units away.
			if(GroundManager.Instance.isReverse){
                if (Vector3.Dot(obsPos - playerTrans.position, playerTrans.forward) > 0 &&
				   Vector3.SqrMagnitude(obsPos - playerTrans.position) > ReverseShowDistance * ReverseShowDistance){
					ShowObstacleByInfo(curObsShowID);
					curObsShowID ++ ;
				}	
			}else{
				if(Vector3.SqrMagnitude(obsPos - playerTrans.position) < ShowDistance * ShowDistance){
					ShowObstacleByInfo(curObsShowID);
					curObsShowID ++ ;
				}
			}
			
		}
	}
	
	private void UpdateHideObstacles(){
		if(curObsHideID < obstacleInfoList.Length){
			// An obstacle the show cursor has passed with nothing shown (its show roll failed or
			// the pool had none) has nothing to hide, so the cursor moves past it.
			if(curObsHideID < curObsShowID && obstacleComps[curObsHideID] == null){
				curObsHideID ++;
			}else if(!obstacleInfoList[curObsHideID].isHide){
				if(obstacleComps[curObsHideID] != null){
					Vector3 obsPos = obstacleComps[curObsHideID].ObstacleTrans.position;
					// In normal running, an obstacle is hidden once it is behind the player
					// (negative dot) and more than 50 units away. Until then the hide cursor stays
					// on it and no later obstacle is checked.
					if(!GroundManager.Instance.isReverse && Vector3.Dot(obsPos - playerTrans.position, playerTrans.forward) < 0){
						if(Vector3.SqrMagnitude(obsPos - playerTrans.position) > HideDistance * HideDistance){
							HideObstacleByInfo(curObsHideID);
							curObsHideID ++ ;
						}
					}else if(GroundManager.Instance.isReverse && Vector3.Dot(obsPos - playerTrans.position, playerTrans.forward) > 0){
						if(Vector3.SqrMagnitude(obsPos - playerTrans.position) > ReverseHideDistance * ReverseHideDistance){
							HideObstacleByInfo(curObsHideID);
							curObsHideID ++ ;
						}
					}
				}
				
			}
			
		}
	}
	
	/// <summary>
	/// Every unspawned group is tested each frame using its first pickup's position. isSpawned
	/// ensures ShowPickup runs only once per group.
	/// </summary>
	private void UpdateShowPickups(){
		if(pickupGroups != null){
			for(int i=0; i<pickupGroups.Length; i++){
				PickupSpawnGroup pickupGroup = pickupGroups[i];
				if(!pickupGroup.isSpawned){
					Vector3 firstPickupPos = pickupGroup.FirstPickupPosition();
					Vector3 playerPos = playerTrans.position;
					if(Vector3.SqrMagnitude(firstPickupPos - playerPos) < ShowDistance * ShowDistance){
						pickupGroup.ShowPickup();
						pickupGroup.isSpawned = true;
					}
				}
			}
		}
	}
	private void UpdateShowMonsters(){
		if(monsterInfoList != null){
			for(int i=0; i< monsterInfoList.Length; i++){
				// ShowMonsterByInfo sets isSpawned before it asks the pool, so a monster the pool
				// cannot supply is not requested again.
				if(!monsterInfoList[i].isSpawned){
					Vector3 monsterPos = Self.TransformPoint(monsterInfoList[i].localPosition);
					if(GroundManager.Instance.isReverse){
                        if (Vector3.Dot(monsterPos - playerTrans.position, playerTrans.forward) > 0 &&
						   Vector3.SqrMagnitude(monsterPos - playerTrans.position) > ReverseShowDistance * ReverseShowDistance){
							ShowMonsterByInfo(i);
						}	
					}else{
						if(Vector3.SqrMagnitude(monsterPos - playerTrans.position) < ShowDistance * ShowDistance){
							ShowMonsterByInfo(i);
						}
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Marks the entry spawned, then rolls to decide whether to skip it. Random.Range(0,101) gives
	/// an integer from 0 to 100, so with showRate 0.7, rolls of 71 to 100 mark it hidden and
	/// nothing is fetched. That leaves obstacleComps null, and UpdateHideObstacles steps past it.
	/// </summary>
	private void ShowObstacleByInfo(int index){
		ObstacleComponentFieldInfo obsInfo = obstacleInfoList[index];
		obsInfo.isSpawned = true;
		obsInfo.isHide = false;
		if(UnityEngine.Random.Range(0,101) / 100.0f > obsInfo.showRate){
			obsInfo.isHide = true;
			return;
		}
		GameObject obstacle = SpawnManager.Instance.GetObjectFromPool(obsInfo.obstacleID);
		if(obstacle != null){
			try{
				// The object is parented to this group before Deserialize sets its transform.
				obstacle.transform.parent = transform;
				//创建障碍
				ObstacleComponent obsComp = obstacle.GetComponent<ObstacleComponent>();
				obstacleComps[index] = obsComp;
				//SetTransform
				obsComp.Deserialize(obsInfo);
				obstacle.SetActive(true);
				obsComp.Init();
				obstacleObjs[index] = obstacle;
			}catch(Exception e){
				Debug.LogError(e.StackTrace);
			}
			
		}
	
	}
	
	/// <summary>
	/// Marks the entry hidden and returns its object to the pool; obstacleComps keeps its
	/// reference.
	/// </summary>
	private void HideObstacleByInfo(int index){
		obstacleInfoList[curObsHideID].isHide = true;
		SpawnManager.Instance.AddObjectToPool(obstacleObjs[curObsHideID]);
		obstacleObjs[curObsHideID] = null;
	}
	/// <summary>
	/// The monster's field data is applied before Init, which receives null, null and 0 here.
	/// </summary>
	private void ShowMonsterByInfo(int index){
		monsterInfoList[index].isSpawned = true;
		GameObject monster = SpawnManager.Instance.GetSpawnObject(SpawnType.怪物, monsterInfoList[index].monsterID);
		if(monster != null){
			monster.transform.parent = transform;
			MonsterControl monsterCtrl = monster.GetComponent<MonsterControl>();
			monster.SetActive(true);
			monsterInfoList[index].SetMonsterFileInfo(monsterCtrl);
			monsterObjs[index] = monster;
			monsterCtrl.Init(null, null, 0);
			
			//怪物 添加至怪物管理器
			MonsterManager.Instance.AddMonsterInGround(monster.transform);
		}
	}
	private Ground parentGround;
	/// <summary>
	/// Sorting comes first because both obstacle cursors index the sorted array. Fresh runtime
	/// arrays are made for each showing. Props are placed at once with their own roll, where rolls
	/// below showRate show, so a showRate of 0.7 shows on rolls 0 to 69.
	/// </summary>
	public void ShowObstacles(){
        SortGroupObjects(GroundManager.Instance.isReverse);
		//障碍
		if(obstacleInfoList != null && obstacleInfoList.Length > 0){
			obstacleObjs = new GameObject[obstacleInfoList.Length];
			obstacleComps = new ObstacleComponent[obstacleInfoList.Length];
			startShow= true;
			curObsShowID = 0;
			curObsHideID = 0;
		}
		
		//道具
		if(propSpawnInfos != null && propSpawnInfos.Length > 0){
			startShow = true;
			props = new GameObject[propSpawnInfos.Length];
			for(int i=0; i < propSpawnInfos.Length; i++){
				if(UnityEngine.Random.Range(0,101)/100.0f < propSpawnInfos[i].showRate){
					GameObject prop = SpawnManager.Instance.GetSpawnObject(SpawnType.道具, propSpawnInfos[i].spawnID);
					if(prop != null){
						prop.transform.parent = transform;
						prop.GetComponent<PropSpawn>().DeSerialize(propSpawnInfos[i]);
						prop.SetActive(true);
						props[i] = prop;
					}		
				}
			
			}
		}
		
		//金币
		CreatePickups(false);
		
		//怪物
		if(monsterInfoList != null && monsterInfoList.Length > 0){
			startShow = true;
			monsterObjs = new GameObject[monsterInfoList.Length];
			monsterCtrls = new MonsterControl[monsterInfoList.Length];

        }
	}

	void SortGroupObjects(bool isReverse = false) {
		if (obstacleInfoList != null && obstacleInfoList.Length > 0) {
			// The Ground is looked up on the grandparent, which is the road object holding the
			// Obstacles root. Without a Ground the list stays unsorted.
			if (parentGround == null) parentGround = transform.parent.parent.GetComponent<Ground>();
			if (parentGround == null) return;
            if (!isSorted || isReverse != sortOrder) {
				Vector3 startPos = parentGround.StartPoint.position;
                // Sorts by squared distance from the road's start point: nearest first in normal
                // running, farthest first in reverse. This way the show cursor meets obstacles in
                // the order the player reaches them.
                if (isReverse) Array.Sort<ObstacleComponentFieldInfo>(obstacleInfoList, delegate(ObstacleComponentFieldInfo p1, ObstacleComponentFieldInfo p2) { return (Vector3.SqrMagnitude(Self.TransformPoint(p2.localPosition) - startPos).CompareTo(Vector3.SqrMagnitude(Self.TransformPoint(p1.localPosition) - startPos))); });
                else Array.Sort<ObstacleComponentFieldInfo>(obstacleInfoList, delegate(ObstacleComponentFieldInfo p1, ObstacleComponentFieldInfo p2) { return (Vector3.SqrMagnitude(Self.TransformPoint(p1.localPosition) - startPos).CompareTo(Vector3.SqrMagnitude(Self.TransformPoint(p2.localPosition) - startPos))); });
                isSorted = true;
                sortOrder = isReverse;
			}
		}
	}
	
	/// <summary>
	/// Stops all distance checks without returning anything to pools.
	/// </summary>
	public void StopCheckShow(){
		startShow = false;
	}
	
	/// <summary>
	/// Resets the spawned flags so the data can be shown again, then returns objects over several
	/// frames.
	/// </summary>
	public void PutbackObstacles(){
		startShow = false;
		for(int i=0; i<obstacleInfoList.Length; i++){
			obstacleInfoList[i].isSpawned = false;
		}
		for(int i=0; i<monsterInfoList.Length; i++){
			monsterInfoList[i].isSpawned = false;
		}
		StartCoroutine("PutbackObstaclesCoroutine");
		
	}
	
	/// <summary>
	/// Each yield waits one frame, which spreads the pool returns out. Obstacles and monsters go
	/// back starting from the last index.
	/// </summary>
	private IEnumerator PutbackObstaclesCoroutine(){
		// Every obstacle the plan showed goes back to the pool.
		if(obstacleObjs != null && obstacleObjs.Length > 0){
			for(int i = obstacleObjs.Length - 1; i >=0 ; i--){
				if(obstacleObjs[i] != null){
					SpawnManager.Instance.AddObjectToPool(obstacleObjs[i]);
				}
				
				yield return 1;
			}
			obstacleObjs= null;
			obstacleComps= null;
		}
		
		if(props != null){
			for(int i=0; i<props.Length; i++){
				// A prop goes back to the pool only if it is still parented to this group.
				if(props[i] != null && props[i].transform.parent == Self){
					SpawnManager.Instance.AddObjectToPool(props[i]);
				}
				
				yield return 1;
			}
			props = null;
		}
		
		
		if(pickupGroups != null){
			for(int i=0; i < pickupGroups.Length; i++){
				PickupSpawnGroup pickupGroup = pickupGroups[i];
				if(pickupGroup.isSpawned){
					for(int pID = 0; pID < pickupGroup.pickupArr.Length; pID++){
						pickupGroup.HidePickup(pID);
					}
				}
				pickupGroup.isSpawned = false;
				// Pickup group objects are destroyed rather than pooled, because CreatePickups
				// builds new ones for each showing.
				Destroy(pickupGroup.gameObject);
				
				yield return 1;
			}
			pickupGroups = null;
		}
		
		if(monsterObjs != null){
			for(int i=monsterObjs.Length - 1; i >=0 ; i--){
				// A monster that died or was left behind has gone back to the pool already and may
				// stand on another road now; only one still on this group goes back.
				if(monsterObjs[i] != null && monsterObjs[i].transform.parent == Self){
					SpawnManager.Instance.AddObjectToPool(monsterObjs[i]);
					
					//怪物 移除至怪物管理器
					MonsterManager.Instance.RemoveMonsterOutGround(monsterObjs[i].transform);
				}
				
				yield return 1;
			}
			monsterObjs= null;
		}
		// The message starts at the parent and climbs, reaching the Obstacles component on the
		// road, which then returns the road itself to its pool.
		transform.parent.SendMessageUpwards("OnPutbackObstaclesObstacleOver");
	}
	
	
	/// <summary>
	/// Editor conversion of children into data: for each kind, the objects are read, stored and
	/// destroyed. Obstacles must be direct children with a non-zero obstacleID, and a zero aborts
	/// the method before anything is destroyed. Obstacle data is then sorted by local z. Props,
	/// pickup groups and monsters are found at any depth, inactive ones included.
	/// </summary>
	[ContextMenu("SerializeObstacles")]
	public void SerializeObstacles(){
		//障碍
		List<ObstacleComponent> obstacles = new List<ObstacleComponent>();
		for(int i=0; i < transform.childCount; i++){
			if(transform.GetChild(i).GetComponent<ObstacleComponent>() != null){
				if(transform.GetChild(i).GetComponent<ObstacleComponent>().obstacleID == 0){
					Debug.LogError(transform.GetChild(i).name + " 的 ObstacleID == 0");
					return;
				}
				obstacles.Add(transform.GetChild(i).GetComponent<ObstacleComponent>());
			}
			
		}
		
		if(obstacles != null && obstacles.Count > 0){
			//SerializeObstacleInfo
			obstacleInfoList = new ObstacleComponentFieldInfo[obstacles.Count];
            for (int i = obstacles.Count - 1; i >= 0; i--)
			{		
				obstacleInfoList[i] = obstacles[i].Serialized();
				DestroyImmediate(obstacles[i].gameObject);
			}
            Array.Sort(obstacleInfoList, delegate(ObstacleComponentFieldInfo p1, ObstacleComponentFieldInfo p2) { return p1.localPosition.z.CompareTo(p2.localPosition.z); });
		}
		
		
		//道具
		PropSpawn[] propSpawns = GetComponentsInChildren<PropSpawn>(true);
		if(propSpawns != null && propSpawns.Length > 0){
			//SerializePropSpawnInfo
			propSpawnInfos = new PropSpawnInfo[propSpawns.Length];
			for(int i= propSpawns.Length - 1; i >=0 ; i--){
				propSpawnInfos[i] = propSpawns[i].Serialize();
				DestroyImmediate(propSpawns[i].gameObject);
			}
		}
		
		//金币组
		pickupGroups = GetComponentsInChildren<PickupSpawnGroup>(true);
		if(pickupGroups != null && pickupGroups.Length > 0){
			//SerializePickupInfo
			pickupSpawnGroupInfos = new PickupSpawnGroupInfo[pickupGroups.Length];
			for(int i= pickupGroups.Length - 1; i >=0 ; i--){
				pickupGroups[i].Serialize();
				pickupSpawnGroupInfos[i] = pickupGroups[i].GetInfo();
				DestroyImmediate(pickupGroups[i].gameObject);
			}
		}
		
		//怪物
		monsterCtrls = GetComponentsInChildren<MonsterControl>(true);
		if(monsterCtrls != null && monsterCtrls.Length > 0){
			//SerializeMonsterInfo
			monsterInfoList = new MonsterFieldInfo[monsterCtrls.Length];
			for(int i= monsterCtrls.Length - 1; i >=0 ; i--){
				monsterInfoList[i] = MonsterFieldInfo.CreateMonsterFieldInfo(monsterCtrls[i]);
				DestroyImmediate(monsterCtrls[i].gameObject);
			}
		}
	}
	
	/// <summary>
	/// Rebuilds editor objects from the data. Each kind is rebuilt only when no active object of
	/// that kind is already under the group, so repeated use does not duplicate them.
	/// </summary>
	[ContextMenu("DeserializeObstacles")]
	public void DeserializeObstacles(){
		//障碍
		if(obstacleInfoList != null && obstacleInfoList.Length > 0){
			if(GetComponentsInChildren<ObstacleComponent>() == null ||GetComponentsInChildren<ObstacleComponent>().Length == 0){
				for(int i=0; i<obstacleInfoList.Length; i++){
					//创建障碍
					GameObject obstacle = SpawnManager.Instance.GetSpawnObjectInEdit(obstacleInfoList[i].obstacleID);
					if(obstacle != null){
						//SetTransform
						obstacle.transform.parent = transform;
						ObstacleComponent obsComp = obstacle.GetComponent<ObstacleComponent>();
						obsComp.Deserialize(obstacleInfoList[i]);
					}
				}
			}
		}
		
		//道具
		if(propSpawnInfos != null){
			if(GetComponentsInChildren<PropSpawn>() == null ||GetComponentsInChildren<PropSpawn>().Length == 0)
			for(int i=0; i<propSpawnInfos.Length; i++){
				GameObject prop = SpawnManager.Instance.GetSpawnObjectInEdit(SpawnType.道具, propSpawnInfos[i].spawnID);
				if(prop != null){
					prop.transform.parent = transform;
					prop.GetComponent<PropSpawn>().DeSerialize(propSpawnInfos[i]);
				}
			}
		}
		
		//金币组
		if(pickupSpawnGroupInfos != null){
			if(GetComponentsInChildren<PickupSpawn>() == null ||GetComponentsInChildren<PickupSpawn>().Length == 0){
				CreatePickups(true);
			}
		}
	
		//怪物
		if(monsterInfoList != null && monsterInfoList.Length > 0){
			if(GetComponentsInChildren<MonsterControl>() == null ||GetComponentsInChildren<MonsterControl>().Length == 0){
				for(int i=0; i<monsterInfoList.Length; i++){
					//创建怪物
					GameObject monster = SpawnManager.Instance.GetSpawnObjectInEdit(SpawnType.怪物, monsterInfoList[i].monsterID);
					if(monster != null){
						monster.transform.parent = transform;
						MonsterControl monsterCtrl = monster.GetComponent<MonsterControl>();
						monsterInfoList[i].SetMonsterFileInfo(monsterCtrl);
					}
				}
			}
		}
        
	}
	
	/// <summary>
	/// Builds one new GameObject per pickup group info, placed at its local position and rotation.
	/// The positions are copied into a new array, so the group does not share the data's array. In
	/// the editor it also adds a SpawnCreater and deserializes at once; at runtime groups stay
	/// unspawned until UpdateShowPickups reaches them. Returns false when there is no data.
	/// </summary>
	private bool CreatePickups(bool isEditor = true){
		if(pickupSpawnGroupInfos == null || pickupSpawnGroupInfos.Length == 0)return false;
		startShow = true;
		pickupGroups = new PickupSpawnGroup[pickupSpawnGroupInfos.Length];
    
		for(int i=0; i<pickupSpawnGroupInfos.Length; i++){
			//getInfo;
			PickupSpawnGroupInfo pickupGroupInfo = pickupSpawnGroupInfos[i];
			
			GameObject pickupGameObj = new GameObject();
			pickupGameObj.transform.parent = transform;
			pickupGameObj.name = pickupGroupInfo.groupName;
			pickupGameObj.transform.localPosition = pickupGroupInfo.position;
			pickupGameObj.transform.localRotation = pickupGroupInfo.rotation;
			
			PickupSpawnGroup pickupGroup = pickupGameObj.AddComponent<PickupSpawnGroup>();
			pickupGroup.spawnID = pickupGroupInfo.pickupID;
			pickupGroup.spawnGroupType = pickupGroupInfo.groupType;
			pickupGroup.position = new Vector3[pickupGroupInfo.pickUpsPos.Length];
			pickupGroupInfo.pickUpsPos.CopyTo(pickupGroup.position, 0);
			pickupGroups[i] = pickupGroup;
			
			if(isEditor){
				SpawnCreater spawnCreater = pickupGameObj.AddComponent<SpawnCreater>();
				spawnCreater.splinePointsPos = new Vector3[pickupGroupInfo.splinePointsPos.Length];
				spawnCreater.goldNum = pickupGroupInfo.pickupNum;
				pickupGroupInfo.splinePointsPos.CopyTo(spawnCreater.splinePointsPos, 0);
				pickupGroup.Deserialize();
			}
			
		}
		return true;
	}
	
}
