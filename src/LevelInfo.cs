using UnityEngine;

/// <summary>
/// Per-level data that LevelModelManager hands to NPCManager for catch-NPC levels.
/// </summary>
public class LevelInfo : MonoBehaviour {
    public GameObject prefab;
    public float npcShowDistance = 200;
}
