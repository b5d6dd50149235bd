using UnityEngine;

/// <summary>
/// 关卡配置类
/// </summary>
[System.Serializable]
public class LevelConfig
{
    // 场景配置
    public MapRandom mapRandom;
    public GameObject prefab;

    // 摄像头 配置
    public bool changeCamera = false;
    public int cameraAttriID = 0;

    // 天空盒 配置
    public int skyboxMatID = 1;

    // 开篇特效
    public int startSceneID = 1;

    // NPC配置
    public float npcShowDistance = 200;
}
