/// <summary>
/// Ways a spawned object can be turned along a spline: NODE or TANGENT.
/// </summary>
public enum SpawnOrientationMode
{
    NODE,
    TANGENT
}
