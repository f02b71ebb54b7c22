/*
 * Event name constants plus two static facades over one shared MessengerInternal.eventTable. The
 * plain class handles no-argument Callback listeners and the generic class handles Callback<T>
 * listeners. Because both share the same dictionary, one event name must be used with one
 * signature; a Broadcast whose stored delegate does not match throws. Adds and removes pass
 * through MessengerInternal's hooks before and after the table changes.
 */
using System;
using System.Collections.Generic;

public static class loginModuleEvent
{
    public static string CLIENT_INIT= "dota_client_init";
    public static string CLIENT_SETUP = "dota_client_setup";
    public static string SIGNUP_OK = "user_signup_ok";


    /// <summary>
    /// Both classes copy the same dictionary reference into their static fields, so every change
    /// here is seen through MessengerInternal too.
    /// </summary>
    static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;
    public static void AddListener( string eventType, Callback handler )
    {
        MessengerInternal.OnListenerAdding( eventType, handler );
        // Dictionary's getter throws for a missing key, so the entry must exist once
        // OnListenerAdding has run. A stored delegate of another type makes the cast throw.
        eventTable[eventType] = (Callback)eventTable[eventType] + handler;
    }
    public static void RemoveListener( string eventType, Callback handler )
    {
        MessengerInternal.OnListenerRemoving( eventType, handler );   
        // Delegate.Remove returns null once the last handler is gone, and OnListenerRemoved then
        // sees that null entry.
        eventTable[eventType] = Delegate.Remove (eventTable[eventType], handler);
        MessengerInternal.OnListenerRemoved( eventType );
    }

    public static void Broadcast( string eventType )
    {
        Delegate d;
        // An event name with no entry is ignored silently. An entry that is not a Callback,
        // including a null one, makes it throw.
        if (eventTable.TryGetValue(eventType, out d))
        {
            Callback callback = d as Callback;
            if (callback != null)
            {
                callback();
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}




public static class loginModuleEvent< T >
{
    static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;
    public static void AddListener( string eventType, Callback<T> handler )
    {
        MessengerInternal.OnListenerAdding( eventType, handler );
        eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
    }
    public static void RemoveListener( string eventType, Callback<T> handler )
    {
        MessengerInternal.OnListenerRemoving( eventType, handler );
        
        eventTable[eventType] = Delegate.Remove (eventTable[eventType], handler);
        MessengerInternal.OnListenerRemoved( eventType );
    }

    /// <summary>
    /// Same lookup as the plain Broadcast, but the entry must be a Callback&lt;T&gt; for this exact
    /// T.
    /// </summary>
    public static void Broadcast( string eventType, T arg1 )
    
    {
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            Callback<T> callback = d as Callback<T>;
            if (callback != null)
            {
                callback( arg1 );
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}
