using UnityEngine;

/// <summary>
/// The rainbow (gold) road a Flyer prop leads onto, for the prop's duration.
/// </summary>
public class RainbowManger : MonoBehaviour
{
    public static RainbowManger instance;

    /// <summary>
    /// The gold road of each scene, by scene id (1-based).
    /// </summary>
    public MapConfig[] goldLevelMapConfigs;
    /// <summary>
    /// Seconds on the gold road: the duration of the Flyer the player got.
    /// </summary>
    [HideInInspector]
    public float duration;

    void Awake()
    {
        instance = this;
    }

    public MapConfig GetGoldLevelMapConfig(int sceneID)
    {
        return goldLevelMapConfigs[sceneID - 1];
    }

    public void EnterRainbowRoad()
    {
        GroundManager.Instance.EnterRainbowRoad(true);
        Invoke("ExitRainbowRoad", duration);
    }

    void ExitRainbowRoad()
    {
        GroundManager.Instance.EnterRainbowRoad(false);
    }
}
