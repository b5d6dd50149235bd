/// <summary>
/// Starts at 1, so (int)type is a 1-based pool id.
/// </summary>
public enum SpawnType
{
    障碍物 = 1,
    收集物,
    道具,
    怪物
}
