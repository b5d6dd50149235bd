/// <summary>
/// Global game state shared by every part of the game.
/// </summary>
public static class Master
{
    public static GameState GameState = GameState.Pause;
    public static GameState PreGameState = GameState.Pause;
    public static bool canPause = true;

    public static bool IsGameRun
    {
        get { return GameState == GameState.Running; }
    }

    public static void SetState(GameState state)
    {
        GameState = state;
    }
}
