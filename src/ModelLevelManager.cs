using UnityEngine;

/// <summary>
/// The level being played, from the level table, and its result screens.
/// </summary>
public class ModelLevelManager : MonoBehaviour
{
    public static ModelLevelManager instance;

    void Awake()
    {
        instance = this;
    }

    public ModelLevelMessage getModelLevelMessage()
    {
        throw new System.NotImplementedException();
    }

    public void UpdateGameUI(float num)
    {
        throw new System.NotImplementedException();
    }

    public void GameTimeOver(float num)
    {
        throw new System.NotImplementedException();
    }

    public void GameDead(float num)
    {
        throw new System.NotImplementedException();
    }

    public void GameFinish(float num)
    {
        throw new System.NotImplementedException();
    }
}
