/// <summary>
/// How often a road appears in its scene's layout list.
/// </summary>
public class RoadInfo
{
    public int num;
}
