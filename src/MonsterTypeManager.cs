using UnityEngine;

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

    /// <summary>
    /// The saved mode (PlayerPrefs "MonsterModelType": 0 Normal, 1 Elegant), Normal when none is
    /// saved.
    /// </summary>
    public MonsterModelType GetMonsterModelType()
    {
        return (MonsterModelType)PlayerPrefs.GetInt("MonsterModelType", 0);
    }
}
