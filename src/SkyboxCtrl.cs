using UnityEngine;

/// <summary>
/// The sky of the scene: the sky dome's renderer takes the level's sky material.
/// </summary>
public class SkyboxCtrl : MonoBehaviour
{
    public static SkyboxCtrl Instance;

    /// <summary>
    /// Sky materials by id, counted from 1 as in LevelConfig.
    /// </summary>
    public Material[] skyboxMats;

    void Awake()
    {
        Instance = this;
    }

    public void SetSkyBoxMaterial(int id)
    {
        renderer.sharedMaterial = skyboxMats[id - 1];
    }
}
