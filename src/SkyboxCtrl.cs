using UnityEngine;

/// <summary>
/// The sky of the scene.
/// </summary>
public class SkyboxCtrl : MonoBehaviour
{
    public static SkyboxCtrl Instance;

    void Awake()
    {
        Instance = this;
    }

    public void SetSkyBoxMaterial(int id)
    {
        throw new System.NotImplementedException();
    }
}
