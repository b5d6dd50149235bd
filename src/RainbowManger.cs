using UnityEngine;

/// <summary>
/// The rainbow (gold) road a Flyer prop leads onto.
/// </summary>
public class RainbowManger : MonoBehaviour
{
    public static RainbowManger instance;

    void Awake()
    {
        instance = this;
    }

    public MapConfig GetGoldLevelMapConfig(int sceneID)
    {
        throw new System.NotImplementedException();
    }

    public void EnterRainbowRoad()
    {
        throw new System.NotImplementedException();
    }
}
