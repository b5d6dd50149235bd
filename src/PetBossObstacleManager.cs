using UnityEngine;

/// <summary>
/// The order of the pet bosses met on the pet boss road.
/// </summary>
public class PetBossObstacleManager : MonoBehaviour
{
    public static PetBossObstacleManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public int GetNextBossID()
    {
        throw new System.NotImplementedException();
    }
}
