/// <summary>
/// A layout entry handed out by MapRandom, with the scene it belongs to.
/// </summary>
public class MapConfig : MapContent
{
    public int sceneID;
}
