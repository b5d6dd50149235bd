/// <summary>
/// A coin or other pickup; spawnID is its 1-based place in SpawnManager.pickups.
/// </summary>
public class PickupSpawn : SpawnBase
{
    /// <summary>
    /// The player collected it: back to the pool, and in level mode it counts for a GetPickup goal.
    /// </summary>
    public void GetPickup()
    {
        SpawnManager.Instance.AddObjectToPool(gameObject);
        if (GameControl.Instance.isLevelMode)
            LevelModelManager.Instance.CompareTarget(LevelType.GetPickup, spawnID);
    }
}
