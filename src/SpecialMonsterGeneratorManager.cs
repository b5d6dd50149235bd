using System.Collections.Generic;

/// <summary>
/// Rules for monsters that carry item 1502: their health table (Config/HuaFeiMonsterHealthConfig,
/// keyed by the count of item 1502 held) and the prize answer.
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

    /// <summary>
    /// The prize answer; no prize service answers here, so it stays false unless set.
    /// </summary>
    public bool giveResult = false;
    /// <summary>
    /// Set once the answer has been asked for.
    /// </summary>
    public bool isAsking = false;

    SpecialMonsterGeneratorManager()
    {
        FileUtil.loadConfig("HuaFeiMonsterHealthConfig", ref HuaFeiMonsterHealthConfigDict, null, false);
    }

    public bool GetGiveResult()
    {
        return giveResult;
    }

    /// <summary>
    /// Asks the prize service for the answer GetGiveResult gives.
    /// </summary>
    public void BeginGetGiveResult()
    {
        isAsking = true;
    }
}
