/// <summary>
/// One entry of a scene's road layout list: a road (Normal, FORK, AirSlope) with its obstacle plan
/// and speeds per difficulty, or a Special entry (mapID 1 boss road, 2 jump to the layout
/// speeds[speedID], 3 switch to the scene speeds[speedID]).
/// </summary>
[System.Serializable]
public class MapContent
{
    public MapType type = MapType.Normal;
    public int mapID = 1;
    public int obstacleID = 1;
    public float[] speeds;
    public float speed;
}
