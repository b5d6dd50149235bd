/// <summary>
/// Statistics kinds; 无 is the default value 0, and 怪物 also names a SpawnType.
/// </summary>
public enum StatisticsType
{
    无,
    怪物
}
