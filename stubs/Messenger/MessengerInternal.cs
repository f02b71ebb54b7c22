// Stand-in for the Messenger event-bus snippet (MessengerInternal and the Callback delegates) that
// loginModuleEvent.cs and gameEventCenter.cs are built on: one shared table of event name to delegate.
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);

public static class MessengerInternal
{
    public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    // Makes sure the name has an entry, and that a listener of another delegate type is not added to it.
    public static void OnListenerAdding(string eventType, Delegate listenerBeingAdded)
    {
        if (!eventTable.ContainsKey(eventType))
        {
            eventTable.Add(eventType, null);
        }
        Delegate d = eventTable[eventType];
        if (d != null && d.GetType() != listenerBeingAdded.GetType())
        {
            throw new Exception(string.Format("Attempting to add listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being added has type {2}", eventType, d.GetType().Name, listenerBeingAdded.GetType().Name));
        }
    }

    public static void OnListenerRemoving(string eventType, Delegate listenerBeingRemoved)
    {
        if (!eventTable.ContainsKey(eventType))
        {
            throw new Exception(string.Format("Attempting to remove listener for type {0} but Messenger doesn't know about this event type.", eventType));
        }
        Delegate d = eventTable[eventType];
        if (d != null && d.GetType() != listenerBeingRemoved.GetType())
        {
            throw new Exception(string.Format("Attempting to remove listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being removed has type {2}", eventType, d.GetType().Name, listenerBeingRemoved.GetType().Name));
        }
    }

    // Drops the name once its last listener is gone.
    public static void OnListenerRemoved(string eventType)
    {
        if (eventTable.ContainsKey(eventType) && eventTable[eventType] == null)
        {
            eventTable.Remove(eventType);
        }
    }

    public static Exception CreateBroadcastSignatureException(string eventType)
    {
        return new Exception(string.Format("Broadcasting message {0} but listeners have a different signature than the broadcaster.", eventType));
    }
}
