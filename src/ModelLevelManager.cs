using UnityEngine;

/// <summary>
/// The level being played, from the level table (Config/modelLevelConfig.json), and its screens:
/// the progress shown while it runs and the result it ends with.
/// </summary>
public class ModelLevelManager : MonoBehaviour
{
    public static ModelLevelManager instance;

    public ModelLevelMessage[] levelMessages;
    /// <summary>
    /// The figure the game panel shows, then the one on the result screen.
    /// </summary>
    public float showNum;
    /// <summary>
    /// The result screen shown: Finish, TimeOver or Dead; empty while the level runs.
    /// </summary>
    public string result = "";

    void Awake()
    {
        instance = this;
        FileUtil.loadConfig("modelLevelConfig", ref levelMessages, null, false);
    }

    /// <summary>
    /// The table's entry for GameControl's level.
    /// </summary>
    public ModelLevelMessage getModelLevelMessage()
    {
        return System.Array.Find(levelMessages, m => m.levelID == GameControl.Instance.levelID);
    }

    public void UpdateGameUI(float num)
    {
        showNum = num;
    }

    public void GameTimeOver(float num)
    {
        ShowResult("TimeOver", num);
    }

    public void GameDead(float num)
    {
        ShowResult("Dead", num);
    }

    public void GameFinish(float num)
    {
        ShowResult("Finish", num);
    }

    void ShowResult(string screen, float num)
    {
        result = screen;
        showNum = num;
        Debug.Log("Level " + GameControl.Instance.levelID + " result " + screen + ": " + num);
    }
}
