using UnityEngine;

/// <summary>
/// The order of the pet bosses met on the pet boss road.
/// </summary>
public class PetBossObstacleManager : MonoBehaviour
{
    public static PetBossObstacleManager Instance;

    /// <summary>
    /// The pet bosses' ids in the order they are met.
    /// </summary>
    public int[] bossIDs;
    /// <summary>
    /// How many of them are beaten.
    /// </summary>
    public int bossIndex = 0;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The id of the next boss not beaten; -1 once all are.
    /// </summary>
    public int GetNextBossID()
    {
        if (bossIndex < bossIDs.Length)
            return bossIDs[bossIndex];
        return -1;
    }
}
