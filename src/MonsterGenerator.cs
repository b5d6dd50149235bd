/// <summary>
/// Figures a generated monster starts with.
/// </summary>
[System.Serializable]
public class MonsterGenerator
{
    public float health = 3f;
    public int attackforce = 1;
    public float speed = 10f;
}
