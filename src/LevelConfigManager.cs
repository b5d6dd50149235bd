/*
 * Holds one LevelConfig and one RoadAssetInfo per level, where level n is the child named "Level"
 * + n. InitLevelConfig applies a level's camera, skybox and start-scene settings and hands its
 * MapRandom to GroundManager. InitRoadAssetInfo, run from the context menu, rebuilds each level's
 * obstacle counts through GroundManager.GetMapAssetInfo.
 */
using UnityEngine;

/// <summary>
/// 关卡参数配置管理类
/// </summary>
public class LevelConfigManager : MonoBehaviour
{
    private static LevelConfigManager instance;

    public LevelConfig[] levelConfigs;

    public RoadAssetInfo[] roadAssetInfos;

    public static LevelConfigManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<LevelConfigManager>();
            return instance;
        }
    }

    /// <summary>
    /// 初始化关卡配置
    /// </summary>
    public MapRandom InitLevelConfig(int levelID)
    {
        // levelID is 1-based; an id above the array length logs an error and returns null.
        if (levelConfigs != null && levelConfigs.Length >= levelID)
        {
            LevelConfig config = levelConfigs[levelID - 1];
            // 相机控制
            CameraFollow.Instance.SetCameraAttribute(config.cameraAttriID);
            // 天空盒
            SkyboxCtrl.Instance.SetSkyBoxMaterial(config.skyboxMatID);
            // 开头CG
            StartCGCtrl.Instance.SetStartScene(config.startSceneID);
            return config.mapRandom;
        }
        else
        {
            Debug.LogError("关卡数据丢失！：" + levelID);
            return null;
        }
    }

    private void AddLevelConfig()
    {
        levelConfigs = new LevelConfig[transform.childCount];
        for (int i = 0; i < levelConfigs.Length; i++)
        {
            levelConfigs[i] = new LevelConfig();
            // Entries are created per child by index, so children must be named Level1 to LevelN
            // with no gaps.
            levelConfigs[i].mapRandom = transform.FindChild("Level" + (i + 1)).GetComponent<MapRandom>();
        }
    }

    [ContextMenu("获取资源数据（关卡模式打包前点这里）")]
    public void InitRoadAssetInfo()
    {
        roadAssetInfos = new RoadAssetInfo[transform.childCount];
        for (int i = 0; i < roadAssetInfos.Length; i++)
        {
            Transform levelTrans = transform.FindChild("Level" + (i + 1));
            RoadAssetInfo roadAssetInfo = levelTrans.GetComponent<RoadAssetInfo>();
            // Removes every existing RoadAssetInfo on the level object before adding one, so each
            // level ends with a single component whose array is filled through the ref argument.
            // Index i matches the levelID - 1 read by GroundManager.InitLevelModel.
            while (roadAssetInfo != null)
            {
                DestroyImmediate(roadAssetInfo);
                roadAssetInfo = levelTrans.GetComponent<RoadAssetInfo>();
            }

            roadAssetInfo = levelTrans.gameObject.AddComponent<RoadAssetInfo>();
            roadAssetInfos[i] = roadAssetInfo;
            GroundManager.Instance.GetMapAssetInfo(levelTrans.GetComponent<MapRandom>(), ref roadAssetInfo.spawnObstacleNum);
        }
    }
}
