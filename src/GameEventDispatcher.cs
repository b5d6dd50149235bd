using System;
using System.Collections.Generic;

/// <summary>
/// Hands each dispatched event to the listeners registered under its name.
/// </summary>
public static class GameEventDispatcher
{
    private static Dictionary<string, List<Action<object, GameEvent>>> listeners = new Dictionary<string, List<Action<object, GameEvent>>>();

    public static void addEventListener(string name, Action<object, GameEvent> listener)
    {
        List<Action<object, GameEvent>> list;
        if (!listeners.TryGetValue(name, out list))
        {
            list = new List<Action<object, GameEvent>>();
            listeners.Add(name, list);
        }
        if (!list.Contains(listener))
            list.Add(listener);
    }

    public static void removeEventListener(string name, Action<object, GameEvent> listener)
    {
        List<Action<object, GameEvent>> list;
        if (listeners.TryGetValue(name, out list))
            list.Remove(listener);
    }

    public static void dispatcherEvent(object sender, GameEvent evt)
    {
        List<Action<object, GameEvent>> list;
        if (listeners.TryGetValue(evt.eventName, out list))
        {
            // A copy, so a listener may add or remove listeners while being called.
            foreach (Action<object, GameEvent> listener in list.ToArray())
                listener(sender, evt);
        }
    }
}
