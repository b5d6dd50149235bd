/// <summary>
/// Shape of a coin group; groups are laid along a spline.
/// </summary>
public enum SpawnGroupType
{
    Spline
}
