using System;
using System.Collections.Generic;

/// <summary>
/// Base of data models that tell listeners about changes by event name.
/// </summary>
public class DataModelBase
{
    /// <summary>
    /// While false, FireEvent does nothing; a model sets it around a batch of changes and fires
    /// once at the end.
    /// </summary>
    public bool eventable = true;

    private Dictionary<string, Action> eventMap = new Dictionary<string, Action>();

    /// <summary>
    /// A listener added twice runs twice; each RemoveEvent takes one of them away.
    /// </summary>
    public void AddEvent(string eventName, Action listener)
    {
        Action current;
        eventMap.TryGetValue(eventName, out current);
        eventMap[eventName] = current + listener;
    }

    public void RemoveEvent(string eventName, Action listener)
    {
        Action current;
        if (eventMap.TryGetValue(eventName, out current))
        {
            current -= listener;
            if (current == null)
            {
                eventMap.Remove(eventName);
            }
            else
            {
                eventMap[eventName] = current;
            }
        }
    }

    /// <summary>
    /// Runs the listeners registered when the event fires, in the order they were added; adding
    /// or removing listeners from inside one takes effect from the next FireEvent.
    /// </summary>
    public void FireEvent(string eventName)
    {
        if (!eventable)
        {
            return;
        }
        Action listeners;
        if (eventMap.TryGetValue(eventName, out listeners))
        {
            listeners();
        }
    }
}
