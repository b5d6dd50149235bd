/// <summary>
/// Base of every game event; listeners are keyed by the event's name.
/// </summary>
public class GameEvent
{
    public readonly string eventName;

    public GameEvent(string name)
    {
        eventName = name;
    }
}
