/// <summary>
/// State of the running game; Pause is the state before the start sets Running.
/// </summary>
public enum GameState
{
    Pause,
    Running,
    LevelComplete,
    Die
}
