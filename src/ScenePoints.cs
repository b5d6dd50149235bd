/*
 * Serializable record of a scene name, a speed and path point transforms.
 */
using UnityEngine;

/// <summary>
/// 场景路点配置
/// </summary>
[System.Serializable]
public class ScenePoints
{
    public string SceneName;
    public float Speed;
    public Transform[] Points;
}
