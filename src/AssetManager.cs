/*
 * Preloads road prefabs from Resources into a pool keyed by object name and hands copies out to
 * the game. LoadAsset stores a callback and starts the LoadSceneAsset coroutine. That coroutine
 * walks each scene and map id from GroundManager's map randomizer and records which obstacle ids
 * the map contents use. It then instantiates several copies of each road into the pool, loads the
 * tutorial roads when the tutorial is active, and finally calls the callback. GetRoad and
 * GetBossRoad go through GetRoadFromPool, which takes a pooled copy or loads a new one on a miss,
 * and AddToRoadPool parks roads back in the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Callback with no arguments, invoked once at the end of LoadSceneAsset.
/// </summary>
public delegate void OnAssetLoaded();

public class AssetManager : MonoBehaviour
{
    /// <summary>
    /// Each list holds parked instances under their GameObject name, which is set to the prefab
    /// name such as Road_1_5, so the key matches the names GetRoad builds; GetRoadFromPool takes
    /// from the front.
    /// </summary>
    public Dictionary<string, List<GameObject>> dicArrys;            //路面池所有未创建的地面
    [HideInInspector]
    public GameObject[] BossRoadList;
    [HideInInspector]
    public GameObject[] TutorialRoads;
    /// <summary>
    /// Tutorial prefabs are loaded as Tutorial_1 through Tutorial_N, and IsTutorialEnd compares
    /// against this same count.
    /// </summary>
    public int tutorialRoadsNum = 3;
    public OnAssetLoaded assetLoadedCallBack;
    public int SceneId = 1;
    Transform self;
    /// <summary>
    /// Parking position far above the play area for pooled roads.
    /// </summary>
    Vector3 initLocation = new Vector3(0, 10000, 0);

    /// <summary>
    /// Map id to the obstacle ids used by the map contents, rebuilt on each LoadSceneAsset run.
    /// </summary>
    public Dictionary<int, List<int>> UsedObstaclesInfoDict;    //实际被使用到的地块障碍的记录
    /// <summary>
    /// Index of the next tutorial road to hand out; it only increases.
    /// </summary>
    int tutorialId = 0; //教程地块

    private static AssetManager instance;

    /// <summary>
    /// Load progress from 0 to 0.9: each loaded map id adds 0.9/totalRoad, and the end of loading
    /// sets it to exactly 0.9.
    /// </summary>
    float loadPercent = 0;
    public float LoadPercent
    {
        get { return loadPercent; }
    }
    /// <summary>
    /// Found in the scene on first access; stays null if no AssetManager exists.
    /// </summary>
    public static AssetManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(AssetManager)) as AssetManager;
            return instance;
        }
    }

    void Awake()
    {
        self = transform;
        // The pool has to exist before LoadAsset or AddToRoadPool runs.
        dicArrys = new Dictionary<string, List<GameObject>>();
    }

    /// <summary>
    /// The callback runs when the coroutine ends, not before this returns, and it is invoked
    /// without a null check.
    /// </summary>
    public void LoadAsset(OnAssetLoaded callBack)
    {
        assetLoadedCallBack = callBack;
        loadPercent = 0;
        StartCoroutine(LoadSceneAsset());
    }

    void ClearUnUsedObstacles(GameObject obj, int mapID)
    {
        var obstacles = obj.GetComponent<Obstacles>();
        for (int i = 0; i < obstacles.obstacle.Length; i++)
        {
            if (UsedObstaclesInfoDict.ContainsKey(mapID))
            {
                if (!UsedObstaclesInfoDict[mapID].Contains(i + 1))
                {
                }
            }
        }
    }

    IEnumerator LoadSceneAsset()
    {
        Debug.Log("StartCoroutine LoadSceneAsset");
        var roadsByScene = GroundManager.Instance.mapRandom.GetAllMapID();
        // totalRoad counts map ids over all scenes; e.g. scene 1 with 4 maps and scene 2 with 6
        // gives 10, so each loaded map adds 0.09.
        int totalRoad = 0;
        foreach (var sceneID in roadsByScene.Keys)
        {
            totalRoad += roadsByScene[sceneID].Keys.Count;
        }
        int totalLoaded = 0;

        var contentListArr = GroundManager.Instance.mapRandom.mapContentArrList; 
        UsedObstaclesInfoDict = new Dictionary<int, List<int>>();

        foreach (int sceneID in roadsByScene.Keys)
        {
            //先统计被使用过的障碍id
            for (int i = 0; i < contentListArr.Length; i++)
            {
                if (contentListArr[i].SceneID == sceneID)
                {
                    for (int j = 0; j < contentListArr[i].mapContents.Length; j++)
                    {
                        // Fork and air-slope entries are not recorded as obstacle uses.
                        if (contentListArr[i].mapContents[j].type == MapType.FORK || contentListArr[i].mapContents[j].type == MapType.AirSlope)
                        {
                            continue;
                        }
                        else
                        {
                            if (!UsedObstaclesInfoDict.ContainsKey(contentListArr[i].mapContents[j].mapID))
                            {
                                UsedObstaclesInfoDict.Add(contentListArr[i].mapContents[j].mapID, new List<int>());
                            }
                            // Each obstacle id is added once per map id.
                            if (!UsedObstaclesInfoDict[contentListArr[i].mapContents[j].mapID].Contains(contentListArr[i].mapContents[j].obstacleID))
                            {
                                UsedObstaclesInfoDict[contentListArr[i].mapContents[j].mapID].Add(contentListArr[i].mapContents[j].obstacleID);
                            }
                        }
                    }
                }
            }

            var roadDic = roadsByScene[sceneID];
            foreach (int mapID in roadDic.Keys)
            {
                // A missing prefab is logged and skipped with no wait and no progress step; the
                // final assignment still lifts progress to 0.9.
                GameObject roadObj = (GameObject)Resources.Load(RoadAssetPath(sceneID, mapID), typeof(GameObject));
                if (roadObj != null)
                {
                    // Copies per map are num+1, or num on low quality; e.g. num 2 loads 3 copies,
                    // or 2 on low quality.
                    int num = roadDic[mapID].num + 1;
                    if (QualityManager.isLow)
                        num = roadDic[mapID].num;
                    for (int i = 1; i <= num; i++)
                    {
                        var road = (GameObject)Instantiate(roadObj);
                        // Instantiate appends (Clone) to the name, so the prefab name is restored
                        // to keep pool keys matching.
                        road.name = roadObj.name;
                        ClearUnUsedObstacles(road, mapID);
                        AddToRoadPool(road);
                        totalLoaded++;
                        road = null;
                    }
                    loadPercent += 0.9f / totalRoad;
                    roadObj = null;
                    // Pauses 0.1 s after each map id so instantiation is spread over time.
                    yield return new WaitForSeconds(0.1f);
                }
                else
                {
                    Debug.LogError("Scene" + sceneID + "/Road_" + sceneID + "_" + mapID + " 不存在！");
                }
            }
        }
        //载入引导关卡
        if (TutorialManager.Instance.IsTutorialByPlayerPrefs)
        {
            // A missing tutorial prefab leaves its slot null.
            TutorialRoads = new GameObject[tutorialRoadsNum];
            for (int i = 1; i <= tutorialRoadsNum; ++i)
            {
                GameObject roadObj = (GameObject)Resources.Load(TutorialRoadAssetPath(i), typeof(GameObject));
                if (roadObj != null)
                {
                    // Tutorial roads are kept only in this array, not in the pool.
                    TutorialRoads[i - 1] = (GameObject)Instantiate(roadObj);
                    totalLoaded++;
                    Debug.Log("Instantiate road:" + roadObj.name); 
                    yield return new WaitForSeconds(1);
                }
                else
                {
                    Debug.LogError(TutorialRoadAssetPath(i) + " 不存在！");
                }
            }
        }

        loadPercent = 0.9f;
        // With the local prefab references cleared above, assets that nothing references can be
        // released.
        Resources.UnloadUnusedAssets();
        Debug.Log("LoadSceneAsset End! Total Loaded Num : " + totalLoaded);
        assetLoadedCallBack();
    }

    /// <summary>
    /// E.g. scene 2, map 5 gives Scene2/Road_2_5.
    /// </summary>
    string RoadAssetPath(int sceneID, int mapID)
    {
        return "Scene" + sceneID + "/Road_" + sceneID + "_" + mapID;
    }

    string TutorialRoadAssetPath(int roadID)
    {
        return "Tutorial/Tutorial_" + roadID;
    }

    /// <summary>
    /// Parks the road at initLocation under this object, destroys direct children tagged
    /// BossObstacle or Prop, and files it by name. Destroy takes effect at frame end, so childCount
    /// does not shrink during the loop. Adding an object already in its list only logs a warning.
    /// </summary>
    public void AddToRoadPool(GameObject roadObj)
    {
        roadObj.transform.position = initLocation;
        roadObj.transform.parent = self;

        for (int i = 0; i < roadObj.transform.childCount; i++)
        {
            var child = roadObj.transform.GetChild(i).gameObject;
            if (child.tag == "BossObstacle" || child.tag == "Prop")
                Destroy(child);
        }

        List<GameObject> list;
        if (dicArrys.TryGetValue(roadObj.name, out list))
        {
            if (list.Contains(roadObj))
            {
                Debug.LogWarning(roadObj + "already exist");
                return;
            }
            else
            {
                list.Add(roadObj);
            }
        }
        else
        {
            list = new List<GameObject>();
            list.Add(roadObj);
            dicArrys.Add(roadObj.name, list);
        }
    }

    /// <summary>
    /// 从对象池获取一个道路
    /// </summary>
    /// <param name="roadName">道路的名字</param>
    /// <returns></returns>
    public GameObject GetRoadFromPool(string roadName)
    {
        // On a hit, the first pooled copy is removed and detached from this object. On a missing
        // or empty list, a new copy is loaded and returned without entering the pool.
        GameObject roadObj;
        List<GameObject> list;
        if (dicArrys.TryGetValue(roadName, out list))
        {
            if (list.Count > 0)
            {
                roadObj = list[0];
                list.RemoveAt(0);
                roadObj.transform.parent = null;
                return roadObj;
            }
        }
        // The name is read as Road_<scene>_<map>; e.g. Road_2_7 gives scene 2 and map 7. Any other
        // form makes int.Parse or the index throw.
        int sceneID = int.Parse(roadName.Split('_')[1]);
        GameObject roadContent = (GameObject)Resources.Load("Scene" + sceneID + "/" + roadName, typeof(GameObject));
        if (roadContent != null)
        {
            roadObj = (GameObject)Instantiate(roadContent);
            roadObj.name = roadContent.name;
            ClearUnUsedObstacles(roadObj, int.Parse(roadName.Split('_')[2]));
            Resources.UnloadUnusedAssets();
            Debug.Log("Instantiate road:" + roadName);
            return roadObj;
        }
        else
        {
            Debug.Log("Scene" + sceneID + "/" + roadName + " 不存在!");
            return null;
        }
    }

    /// <summary>
    /// 获得games地图  1、2、3
    /// </summary>
    /// <param name="themeId"></param>
    /// <param name="id"></param>
    public GameObject GetRoad(int themeId, int id = 1)
    {
        return GetRoadFromPool("Road_" + themeId + "_" + id);
    }

    public GameObject GetBossRoad()
    {
        // Fetched through the pool by the fixed name Road_1_667.
        return GetRoadFromPool("Road_" + 1 + "_" + 667);
    }

    public GameObject GetTutorialRoad()
    {
        // Once every tutorial road has been handed out, the first one is returned again.
        GameObject tutorialRoad = TutorialRoads[0];
        if (tutorialId < TutorialRoads.Length)
        {
            tutorialRoad = TutorialRoads[tutorialId++];
        }
        tutorialRoad.SetActive(true);
        return tutorialRoad;
    }

    public bool IsTutorialEnd()
    {
        // True once GetTutorialRoad has been called tutorialRoadsNum times.
        return tutorialId >= tutorialRoadsNum;
    }
}
