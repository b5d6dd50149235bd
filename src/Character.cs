/// <summary>
/// Run state of a character: lane, direction and the flags that guard it.
/// </summary>
[System.Serializable]
public class Character
{
    public bool isInvicinble = false;
    public bool isRunBack = false;
    public bool isReverse = false;
    public bool isDead = false;
    /// <summary>
    /// Lane: -1 left, 0 middle, 1 right.
    /// </summary>
    public int trackId = 0;
}
