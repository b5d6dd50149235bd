/// <summary>
/// Layout entry kinds; MapRandom treats every kind except Special as a road.
/// </summary>
public enum MapType
{
    Normal,
    Special,
    FORK,
    AirSlope
}
