/// <summary>
/// A coin or other pickup; spawnID is its 1-based place in SpawnManager.pickups.
/// </summary>
public class PickupSpawn : SpawnBase
{
}
