/*
 * Provides a string-keyed event bus: handlers are combined into multicast delegates stored in
 * MessengerInternal.eventTable under the event-name constants below, and Broadcast invokes the
 * combined delegate. The non-generic class serves parameterless Callback handlers, while
 * gameEventCenter<T> serves Callback<T> handlers over the same dictionary, so each event name
 * should be used with one handler signature only. Add and remove calls go through
 * MessengerInternal hooks before the dictionary entry is changed.
 */
using System;
using System.Collections.Generic;

public static class gameEventCenter
{
    public static String ME_LVLUP = "me_lvl_up";
    public static String ME_EQUIP_UPDATE = "me_equip_update";
    public static String ME_SKILL_UPDATE = "me_skill_update";
    public static String ME_FIGHT_UPDATE = "me_fight_update";
    public static String ME_ACC_UPDATE = "ME_ACC_UPDATE";
    public static String BABY_LVL_UPDATE = "baby_lvl_update";
    public static String BABY_EQUIP_UPDATE = "baby_equip_update";
    public static String BABY_SKILL_UPDATE = "baby_skill_update";
    public static String BABY_INFO_UPDATE = "baby_info_update";
    public static String PACK_RES_UPDATE = "PACK_RES_UPDATE";
    public static String PACK_UPDATE = "pack_update";
    //成就更新
    public static String REWARD_UPDATE = "REWARD_UPDATE";
    public static String PK_LIST_UPDATE = "PK_LIST_UPDATE";

    public static String ARENA_INIT = "ARENA_INIT";
    public static String FIGHT_BABY_UPDATE = "FIGHT_BABY_UPDATE";

    public static String SO_INIT_EVENT = "SO_INIT_EVENT";
    public static String SO_NEXT = "SO_NEXT";
    public static String SO_COMBO = "SO_COMBO";
    public static String SO_COMBO_GET = "SO_COMBO_GET";
    public static String SO_EVENT_CLEAR = "SO_EVENT_CLEAR";

    public static string CALL_SUCC_EVENT = "CALL_SUCC_EVENT";
    public static string CALL_FAIL_EVENT = "CALL_FAIL_EVENT";
    public static string EXCHANGE_SUCC_EVENT = "EXCHANGE_SUCC_EVENT";
    public static string TEN_BABY_CALL_EVENT = "EXCHANGE_SUCC_EVENT";
    public static string BABY_PACK_UPDATE = "BABY_PACK_UPDATE";
    public static string BABY_PACK_BUY_SUCC = "BABY_PACK_BUY_SUCC";

    static public string QUA_UP_ME_SUCC = "QUA_UP_ME_SUCC";
    static public string QUA_UP_GODDESS_SUCC = "QUA_UP_GODDESS_SUCC";

    static public string SHEN_QI_UPGRADE_SUCC = "SHEN_QI_UPGRADE_SUCC";
    static public string SHEN_QI_UPGRADE_FAIL = "SHEN_QI_UPGRADE_FAIL";

    static public string EPIC_REFLASH_SUCC = "EPIC_REFLASH_SUCC";

    static public string BATTLE_INIT = "BATTLE_INIT";
    static public string BATTLE_SO_NEXT = "BATTLE_SO_NEXT";
    static public string BATTLE_SO_NEXT_2 = "BATTLE_SO_NEXT_2";
    static public string BATTLE_START = "BATTLE_START";
    static public string BATTLE_OVER = "BATTLE_OVER";
    static public string BATTLE_RANK_REFLAH = "BATTLE_RANK_REFLAH";
    static public string BATTLE_REFLASH = "BATTLE_REFLASH";        //战场刷新

    static public string BATTLE_NEW_DATA = "BATTLE_NEW_DATA";       // pve新数据

    static public string SHILIAN_BATCH_AWARD = "SHILIAN_BATCH_AWARD";
    static public string SHILIAN_INIT = "SHILIAN_INIT";
    static public string SHILIAN_OVER = "SHILIAN_OVER";

    static public string WORLD_PLAYER_INFO_SUCC = "WORLD_PLAYER_INFO_SUCC";
    static public string WORLD_PLAYER_INFO_FAIL = "WORLD_PLAYER_INFO_FAIL";

    static public string REWARD_LOGIN_SUCC = "REWARD_LOGIN_SUCC";
    static public string REWARD_PAY_SUCC = "REWARD_LOGIN_SUCC";

    /// <summary>
    /// Holds the dictionary object that MessengerInternal.eventTable refers to when this type
    /// initializes, so registrations here and in gameEventCenter&lt;T&gt; land in one table.
    /// </summary>
    static private Dictionary<string, System.Delegate> eventTable = MessengerInternal.eventTable;

    static public void AddListener(string eventType, Callback handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        // The indexer read throws KeyNotFoundException if no entry exists for eventType, so an
        // entry must exist once OnListenerAdding returns. Delegate addition treats a null entry as
        // empty, and adding the same handler twice makes it run twice per broadcast.
        eventTable[eventType] = (Callback)eventTable[eventType] + handler;
    }

    /// <summary>
    /// Removes the listener.(和AddListener对应，同一个地方添加的监听一定要在另外一个地方移除，不然就会报Exception)
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="handler">Handler.</param>
    static public void RemoveListener(string eventType, Callback handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        // Delegate subtraction removes the last matching registration; removing the final handler
        // leaves null, and removing a handler that was never added leaves the delegate unchanged.
        eventTable[eventType] = (Callback)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    //No parameters
    static public void Broadcast(string eventType)
    {
        System.Delegate d;
        // An event name with no entry is ignored silently, so broadcasting before anyone listens
        // is not an error.
        if (eventTable.TryGetValue(eventType, out d))
        {
            Callback callback = d as Callback;

            // The as-cast yields null both when the stored delegate has another signature, such as
            // a Callback<T> added through gameEventCenter<T>, and when the entry itself is null;
            // either case throws.
            if (callback != null)
            {
                // Handlers run synchronously in the order they were added, and an exception from
                // one stops the ones after it.
                callback();
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}

public static class gameEventCenter<T>
{
    /// <summary>
    /// Each closed type such as gameEventCenter&lt;int&gt; has its own static field, but all of
    /// them hold the same dictionary, so an event name is shared across every T.
    /// </summary>
    static private Dictionary<string, System.Delegate> eventTable = MessengerInternal.eventTable;

    public static void AddListener(String eventType, Callback<T> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
    }

    public static void RemoveListener(string eventType, Callback<T> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    //Single parameter
    public static void Broadcast(string eventType, T arg1)
    {
        System.Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            // A name registered with a different T or with the parameterless Callback fails this
            // cast and throws; for example, adding a Callback<int> and then broadcasting through
            // gameEventCenter<string>.
            Callback<T> callback = d as Callback<T>;

            if (callback != null)
            {
                callback(arg1);
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}
