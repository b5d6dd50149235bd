/// <summary>
/// Figures of the current run.
/// </summary>
public static class DynamicData
{
    public static float RunScore;
    public static float UsePropTime;
    public static float RunDistance;
    public static float RunTime;
}
