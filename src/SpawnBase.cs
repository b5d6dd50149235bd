using UnityEngine;

/// <summary>
/// Something an obstacle plan spawns from a SpawnManager pool.
/// </summary>
public class SpawnBase : MonoBehaviour
{
    public int spawnID = 1;
    public float duration = 0f;
    public float showRate = 1f;
}
