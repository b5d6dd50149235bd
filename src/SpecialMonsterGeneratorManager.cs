using System.Collections.Generic;

/// <summary>
/// Rules for monsters that carry item 1502: their health table and the prize answer.
/// </summary>
public class SpecialMonsterGeneratorManager
{
    private static SpecialMonsterGeneratorManager _instance;
    public static SpecialMonsterGeneratorManager instance
    {
        get
        {
            if (_instance == null)
                _instance = new SpecialMonsterGeneratorManager();
            return _instance;
        }
    }

    public Dictionary<int, HuaFeiMonsterHealthConfig> HuaFeiMonsterHealthConfigDict = new Dictionary<int, HuaFeiMonsterHealthConfig>();

    public bool GetGiveResult()
    {
        throw new System.NotImplementedException();
    }

    public void BeginGetGiveResult()
    {
        throw new System.NotImplementedException();
    }
}
