/// <summary>
/// Wrap mode for SpawnSplineInterpolator; with ONCE, clamped span times hold the end points.
/// </summary>
public enum SpawnWrapMode
{
    ONCE
}
