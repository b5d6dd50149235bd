/*
 * Keeps a pool of inactive game objects, grouped by name and parented under this component's
 * transform, and hands them out by prefab array and 1-based ID, instantiating a new copy when a
 * list is empty. Initialize creates the dictionary and starts LoadAsset, which prewarms the pool
 * with coins and obstacle copies and then runs the stored callback. The runtime getters read
 * objectDicPool, so Initialize must run before them. Objects are keyed by GameObject name, so each
 * copy is renamed to its prefab's name to find its way back to the right list. The InEdit getters
 * instantiate without touching the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SpawnManager : MonoBehaviour 
{
	#region fields
	/// <summary>
	/// Set in Awake. If Instance is read before Awake has run, it falls back to FindObjectOfType.
	/// </summary>
	private static SpawnManager instance;

	public GameObject[] prefabs;
	public GameObject[] pickups;
    public GameObject[] props;
    public GameObject[] bossPrefabs;
    public GameObject[] monsterPrefabs;

	public delegate void LoadSceneAssetCallback();

	/// <summary>
	/// Keyed by object name, which equals the prefab name. Each list holds instances that
	/// AddObjectToPool has deactivated and parented under self.
	/// </summary>
	public Dictionary<string, List<GameObject>> objectDicPool;

	/// <summary>
	/// AddObjectToPool treats a null value here as the host being destroyed.
	/// </summary>
	private Transform self;

	private LoadSceneAssetCallback callback;

	#endregion


	#region methods

	void Awake()
	{
		instance = this;
		self = transform;
	}

	public static SpawnManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(SpawnManager)) as SpawnManager;
			}
			return instance;
		}
	}

	public void Initialize(LoadSceneAssetCallback _callback)
	{
        //初始化
		objectDicPool = new Dictionary<string, List<GameObject>>();

		callback = _callback;

        // StartCoroutine runs the body at once up to its single yield. The callback therefore
        // fires at least one frame after Initialize returns.
        StartCoroutine("LoadAsset", 1);
    }

    //加载游戏资源
    IEnumerator LoadAsset(int sceneId)
	{
        Debug.Log("SpawnManager LoadAsset");

        // Coins are pooled under pickups[0]'s name, so GetSpawnObjectByPrefab(pickups[0]) finds
        // them.
        var coinAssetName = pickups[0].name;

        // Overwrites the serialized CoinNum field itself, so it stays 100 from then on.
        if (QualityManager.isLow) CoinNum = 100;
        for (int i = 0; i < CoinNum; i++)
        {
            var coin = (GameObject)Instantiate(pickups[0], new Vector3(0, 1000, 0), Quaternion.identity);
            coin.name = coinAssetName;
            AddObjectToPool(coin);
        }

        // Entry i is the copy count for obstacle ID i+1, as the id - 1 indexing below shows.
        var loadCount = GroundManager.Instance.GetSpawnObstacleNumber();

        if (TutorialManager.Instance.IsTutorialByPlayerPrefs)
        {
            //pc 编辑模式下 获得 TutorialRoads 数组
            var tutorialObstacleNum = new Dictionary<int, int>();
            // Counts how often each obstacle ID appears in the first obstacle group of every
            // tutorial road. Null roads, or roads without the needed components, are skipped.
            var tutorialRoads = AssetManager.Instance.TutorialRoads;

            for (int i = 0; i < tutorialRoads.Length; i++)
            {
                if (tutorialRoads[i] == null) continue;
                var obstacles = tutorialRoads[i].GetComponent<Obstacles>();
                if (obstacles == null) continue;


                var obstacleGroup = obstacles.obstacle[0].GetComponent<ObstacleGroup>();
                if (obstacleGroup == null) continue;

                foreach (var o in obstacleGroup.obstacleInfoList)
                {
                    var id = o.obstacleID;
                    if (tutorialObstacleNum.ContainsKey(id))
                    {
                        tutorialObstacleNum[id]++;
                    }
                    else tutorialObstacleNum.Add(id, 1);
                }
            }

            foreach (var id in tutorialObstacleNum.Keys)
            {
                // Raises a count to what the tutorial needs and never lowers it. For example,
                // loadCount[2] = 3 with ID 3 seen 5 times gives 5.
                if (loadCount[id - 1] < tutorialObstacleNum[id])
                {
                    loadCount[id - 1] = tutorialObstacleNum[id];
                    Debug.Log("新手引导部分 Obstacle ID : " + id + " Num : " + tutorialObstacleNum[id]);
                }
            }
        }

        for (int i = 0; i < loadCount.Length; i++)
        {
            // Counts without a matching, non-null prefab slot are skipped.
            if (i < 0 || i >= prefabs.Length) continue;
            if (prefabs[i] == null) continue;
            // Prewarms twice the count, so a count of 5 yields 10 pooled copies.
            int num = loadCount[i] * 2;
            for (int j = 0; j < num; j++)
            {
                var obj = (GameObject)Instantiate(prefabs[i], new Vector3(0, 1000, 0), Quaternion.identity);
                obj.name = prefabs[i].name;
                AddObjectToPool(obj);
            }
        }
        yield return 1;

        Debug.Log("SpawnManager LoadAsset Finish");

        if (callback != null)
            callback();
	}

	/// <summary>
	/// spawnID is 1-based. A value of 0 or less throws inside the try and returns null, and so
	/// does a type not listed here.
	/// </summary>
	public GameObject GetSpawnObject(SpawnType type, int spawnID)
    {
        try
        {
            // Any type not matched here, boss types included, falls through to return null. Bosses
            // go through GetBossObject instead.
            switch (type)
            {
                case SpawnType.收集物:
                    if (spawnID <= pickups.Length && pickups[spawnID - 1] != null)
                    {
                        return GetSpawnObjectByPrefab(pickups[spawnID - 1]);
                    }
                    break;
                case SpawnType.障碍物:
                    if (spawnID <= prefabs.Length && prefabs[spawnID - 1] != null)
                    {
                        return GetSpawnObjectByPrefab(prefabs[spawnID - 1]);
                    }
                    break;
                case SpawnType.道具:
                    // Only props and monsterPrefabs are null-checked. A null pickups or prefabs
                    // array throws, is caught below, and is logged before null is returned.
                    if (props != null && spawnID <= props.Length && props[spawnID - 1] != null)
                    {
                        return GetSpawnObjectByPrefab(props[spawnID - 1]);
                    }
                    break;
                case SpawnType.怪物:
                    if (monsterPrefabs != null && spawnID <= monsterPrefabs.Length && monsterPrefabs[spawnID - 1] != null)
                    {
                        return GetSpawnObjectByPrefab(monsterPrefabs[spawnID - 1]);
                    }
                    break;
            }
            return null;
        }catch(System.Exception e)
        {
            Debug.Log(e.Message);
        }
        return null;
    }

    /// <summary>
    /// Scratch fields shared by all the getters and AddObjectToPool rather than per-call locals.
    /// Their values only matter within one call.
    /// </summary>
    GameObject obj;
    List<GameObject> tmpList;
    public GameObject GetSpawnObjectByPrefab(GameObject prefab)
    {
        try
        {
            if (objectDicPool.TryGetValue(prefab.name, out tmpList))
            {
                if (tmpList.Count > 0)
                {
                    // Takes from the front of the list. A pooled copy comes back inactive, while a
                    // freshly instantiated one keeps the prefab's active state.
                    obj = tmpList[0];
                    tmpList.RemoveAt(0);
                    // Detaches the copy from the manager's transform so it is no longer a child
                    // here.
                    obj.transform.parent = null;
                    return obj;
                }
            }
            //如果池中没有则创建一个
            obj = (GameObject)Instantiate(prefab, new Vector3(0, 1000, 0), Quaternion.identity);
            // Instantiate appends "(Clone)" to the name. Renaming lets AddObjectToPool file the
            // copy under the prefab's list.
            obj.name = prefab.name;
            return obj;
        }catch(System.Exception e)
        {
            Debug.Log(e.Message);
            return null;
        }
    }

	public GameObject GetBossObject(int bossID)
	{
        try
        {
            // bossID is 1-based. An out-of-range ID throws, is logged, and returns null.
            if (objectDicPool.TryGetValue(bossPrefabs[bossID - 1].name, out tmpList))
            {
                if (tmpList.Count > 0)
                {
                    obj = tmpList[0];
                    tmpList.RemoveAt(0);
                    obj.transform.parent = null;
                    return obj;
                }
            }
            //如果池中没有则创建一个
            obj = (GameObject)Instantiate(bossPrefabs[bossID - 1], new Vector3(0, 1000, 0), Quaternion.identity);
            obj.name = bossPrefabs[bossID - 1].name;
            return obj;
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            return null;
        }
    }

	public GameObject GetObjectFromPool(int ID)
	{
        try
        {
            if (prefabs[ID - 1] == null)
            {
                Debug.Log("ID: " + ID + " 的障碍物不存在！");
                return null;
            }
            if (objectDicPool.TryGetValue(prefabs[ID-1].name, out tmpList))
            {
                if (tmpList.Count > 0)
                {
                    // Unlike the other getters, this one leaves the parent set, so the returned
                    // copy stays a child of the manager's transform.
                    obj = tmpList[0];
                    tmpList.RemoveAt(0);
                    return obj;
                }
            }
            //如果池中没有则创建一个
            obj = (GameObject)Instantiate(prefabs[ID-1], new Vector3(0, 1000, 0), Quaternion.identity);
            obj.name = prefabs[ID-1].name;
            return obj;
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            return null;
        }
    }

    /// <summary>
    /// 将物件加到缓存池里
    /// </summary>
    /// <param name="obj"></param>
    public void AddObjectToPool(GameObject obj)
	{
        //如果父对象被销毁，则销毁该障碍物
		if (self == null)
		{
			// Once the manager is gone there is no pool to keep, so returned objects are destroyed
			// instead.
			Destroy(obj);
			return;
		}
        if (obj == null) return;
        // Deactivates the object before reparenting, so pooled copies never stay active.
        if (obj.activeSelf)obj.SetActive(false);
		obj.transform.parent = self;
		//将障碍物放入缓存池里
		if (objectDicPool.TryGetValue(obj.name, out tmpList))
		{
			// Guards against the same instance being returned twice. Contains is a linear scan of
			// the list.
			if (tmpList.Contains(obj))
			{
				Debug.Log(obj + " already exist");
				return;
			}
				
			tmpList.Add(obj);
		}
		else
		{
			tmpList = new List<GameObject>();
			tmpList.Add(obj);
			objectDicPool.Add(obj.name, tmpList);
		}
    }

	public GameObject GetSpawnObjectInEdit(SpawnType type)
	{
		GameObject obj = null;
		// Uses the enum value directly as a 1-based index into prefabs, whatever category it
		// names. The result is not pooled and keeps its "(Clone)" name.
		if (prefabs[(int)type - 1] != null)
		{
			obj = (GameObject)Instantiate(prefabs[(int)type - 1], new Vector3(0, 1000, 0), Quaternion.identity);
		}
		return obj;
	}

    public GameObject GetSpawnObjectInEdit(int ID)
    {
        GameObject obj = null;
        // Checks both bounds, so 0 or an oversized ID logs and returns null instead of throwing.
        if (ID >= 1 && ID <= prefabs.Length)
        {
            if (prefabs[ID-1] != null)
            {
                obj = (GameObject)Instantiate(prefabs[ID-1], new Vector3(0, 1000, 0), Quaternion.identity);
            }
        }else
        {
            Debug.Log("GetSpawnObjectInEdit ID无效 ：" + ID);
        }
        return obj;
    }

    public GameObject GetSpawnObjectInEdit(SpawnType type, int spawnID)
	{
		GameObject obj = null;
		switch (type)
		{
			case SpawnType.障碍物:
				// There is no try block here, so a spawnID of 0 or less, or a null array, throws
				// to the caller.
				if (spawnID <= prefabs.Length && prefabs[spawnID - 1] != null)
				{
					obj = (GameObject)Instantiate(prefabs[spawnID - 1], new Vector3(0, 1000, 0), Quaternion.identity);
				}
				break;
			case SpawnType.收集物:
				if (spawnID <= pickups.Length && pickups[spawnID - 1] != null)
				{
					obj = (GameObject)Instantiate(pickups[spawnID - 1], new Vector3(0, 1000, 0), Quaternion.identity);
				}
				break;
			case SpawnType.道具:
				if (spawnID <= props.Length && props[spawnID - 1] != null)
				{
					obj = (GameObject)Instantiate(props[spawnID - 1], new Vector3(0, 1000, 0), Quaternion.identity);
				}
				break;
			case SpawnType.怪物:
				if (spawnID <= monsterPrefabs.Length && monsterPrefabs[spawnID - 1] != null)
				{
					obj = (GameObject)Instantiate(monsterPrefabs[spawnID - 1], new Vector3(0, 1000, 0), Quaternion.identity);
				}
				break;
		}
		return obj;
	}

	public void Clean()
	{
        // Spreads the destruction over frames instead of doing it all in one call.
        StartCoroutine("DestoryObjectInPool");
    }

	private IEnumerator DestoryObjectInPool()
	{
		// Destroys one name's list per frame. Destroy takes effect at the end of that frame.
		foreach (string key in objectDicPool.Keys)
		{
			var list = objectDicPool[key];
			for (int i = 0; i < list.Count; i++)
			{
                Destroy(list[i]);
			}
            list = null;
            yield return 1;
        }

        Debug.Log("Clean DONE");
        yield return null;
	}

    #endregion

    public int CoinNum = 200;

    [ContextMenu("更新ID")]
    public void UpdateObstacleID()
    {
        // Gives each pickup's PickupSpawn the 1-based ID that GetSpawnObject uses for 收集物. Run it
        // from the component's context menu.
        for (int i = 0; i < pickups.Length; i++)
        {
            var pickup = pickups[i].GetComponent<PickupSpawn>();
            if (pickup!=null)pickup.spawnID = i + 1;
        }
    }

}
