/// <summary>
/// The drop mode monsters are in.
/// </summary>
public class MonsterTypeManager
{
    private static MonsterTypeManager _instance;
    public static MonsterTypeManager instance
    {
        get
        {
            if (_instance == null)
                _instance = new MonsterTypeManager();
            return _instance;
        }
    }

    public MonsterModelType GetMonsterModelType()
    {
        throw new System.NotImplementedException();
    }
}
