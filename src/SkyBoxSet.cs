/*
 * On every GUI pass, sets mat's texture to skyBoxs[SceneID - 1], so SceneID 1 picks the first
 * texture.
 */
using UnityEngine;

public class SkyBoxSet : MonoBehaviour {
    public Material mat;
    public Texture2D[] skyBoxs = new Texture2D[4];
    public GroundManager groundsManager;

    void OnGUI() {
        mat.mainTexture = skyBoxs[groundsManager.SceneID - 1];
    }
}
