/// <summary>
/// The road layout list of one scene.
/// </summary>
[System.Serializable]
public class MapContentArr
{
    public int SceneID = 1;
    public MapContent[] mapContents;
}
