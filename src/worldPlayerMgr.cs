/*
 * Keeps union icon configuration and a cache of other players' world data. Each ask_* method first
 * looks in dic_worldplayer. On a hit it notifies the shared CB_Obj/CB_Fun target and returns the
 * player; on a miss it sends a request through packMgr and returns null. The static handle_*
 * methods receive the server reply and forward it to the singleton's do_* methods. These parse the
 * first worldInfo entry, optionally cache it, broadcast an event, and notify the same target.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


/// <summary>
/// 军团图标配置
/// </summary>
public partial class unionCfgDB
{
    /// <summary>
    /// 图标列表
    /// </summary>
    public Dictionary<int, unionIconData> dic_icon = new Dictionary<int, unionIconData>();

    private static unionCfgDB _ins = null;
    public static unionCfgDB Ins { get { if (_ins == null) { _ins = new unionCfgDB(); } return _ins; } }

    /// <summary>
    /// Each icon has init() called on it before it is stored under icon_id.
    /// </summary>
    public void addCfg(unionIconData icon)
    {
        if (dic_icon.ContainsKey(icon.icon_id))
        {
            Debug.LogError("添加图标错误: " + icon.icon_id);
        }

        icon.init();

        dic_icon.Add(icon.icon_id, icon);
    }

    /// <summary>
    /// Returns null for an unknown id instead of throwing.
    /// </summary>
    public unionIconData get_icon(int id)
    {
        unionIconData obj = null;
        dic_icon.TryGetValue(id, out obj);
        return obj;
    }
}

/// <summary>
/// 世界玩家控制系统
/// </summary>
public class worldPlayerMgr : gameModulebase
{
    /// <summary>
    /// One callback target is shared by all player queries, and both CB_Obj and CB_Fun must be set
    /// before an ask_* call. The named method receives the pkPlayer, or null on failure, through
    /// Unity SendMessage. Because of DontRequireReceiver, a missing method is ignored without
    /// error.
    /// </summary>
    public GameObject CB_Obj = null;
    public string CB_Fun = string.Empty;

    private static worldPlayerMgr _ins = null;
    public static worldPlayerMgr Ins { get { if (_ins == null) { _ins = new worldPlayerMgr(); } return _ins; } }
    public Dictionary<int, pkPlayer> dic_worldplayer = new Dictionary<int, pkPlayer>();
    public List<pkPlayer> list_worldplayer = new List<pkPlayer>();

    /// <summary>
    /// 重新登陆游戏
    /// </summary>
    public override void re_login_game()
    {
        // Clears the cache so players loaded under a previous login are not served again.
        dic_worldplayer.Clear();
        list_worldplayer.Clear();
    }

    /// <summary>
    /// 获取玩家信息
    /// </summary>
    public pkPlayer get_world_player(int w_id)
    {
        pkPlayer player = null;
        dic_worldplayer.TryGetValue(w_id, out player);
        return player;
    }

    /// <summary>
    /// 设置的世界玩家
    /// </summary>
    public void add_world_player(pkPlayer p)
    {
        // Keyed by world_uuid; storing a player with an existing uuid replaces the old entry, so
        // the latest server data wins.
        if (dic_worldplayer.ContainsKey(p.world_uuid))
        {
            dic_worldplayer[p.world_uuid] = p;
        }
        else
        {
            dic_worldplayer.Add(p.world_uuid, p);
        }
    }


    /// <summary>
    /// 查看别人的信息
    /// </summary>
    public pkPlayer ask_world_player_info(int world_id)
    {
        // On a cache hit the callback fires synchronously before the return, so a caller using
        // both the return value and CB_Fun sees the player twice.
        pkPlayer p = get_world_player(world_id);
        if (p != null)
        {
            if (CB_Obj != null && CB_Fun != string.Empty)
            {
                CB_Obj.SendMessage(CB_Fun, p, SendMessageOptions.DontRequireReceiver);
            }

            return p;
        }

        // On a cache miss this sends module "player" with action "worldInfoWithId" and the id as a
        // string, shows the loading indicator, and returns null. The result arrives later through
        // handle_world_player_info and CB_Fun.
        int CallBack_Id = packMgr.Ins.applyPackID();
        packItem p1 = new packItem();

        p1.id = CallBack_Id;
        p1.M = "player";
        p1.A = "worldInfoWithId";
        p1.P = world_id.ToString();
        p1.setCallBack(handle_world_player_info);
        packMgr.Ins.limitSendPack(p1);

        Loading.Ins.StartLoading();
        return null;
    }

    /// <summary>
    /// 竞技场 查看别人的信息
    /// </summary>
    public pkPlayer ask_world_player_info_for_jjc(int world_id)
    {
        pkPlayer p = get_world_player(world_id);
        if (p != null)
        {
            if (CB_Obj != null && CB_Fun != string.Empty)
            {
                CB_Obj.SendMessage(CB_Fun, p, SendMessageOptions.DontRequireReceiver);
            }

            return p;
        }

        // Follows the same flow as ask_world_player_info but uses action "arenaWorldInfoWithId"
        // and starts no loading indicator; the shared reply handler still calls StopLoading.
        int CallBack_Id = packMgr.Ins.applyPackID();
        packItem p1 = new packItem();

        p1.id = CallBack_Id;
        p1.M = "player";
        p1.A = "arenaWorldInfoWithId";
        p1.P = world_id.ToString();
        p1.setCallBack(handle_world_player_info);
        packMgr.Ins.limitSendPack(p1);
        return null;
    }
    public pkPlayer ask_world_player_info_for_revenge(int world_id)
    {
        pkPlayer p = get_world_player(world_id);
        if (p != null)
        {
            if (CB_Obj != null && CB_Fun != string.Empty)
            {
                CB_Obj.SendMessage(CB_Fun, p, SendMessageOptions.DontRequireReceiver);
            }

            return p;
        }

        // Uses the same server action as ask_world_player_info but routes the reply to the revenge
        // handler, which does not cache the player.
        int CallBack_Id = packMgr.Ins.applyPackID();
        packItem p1 = new packItem();

        p1.id = CallBack_Id;
        p1.M = "player";
        p1.A = "worldInfoWithId";
        p1.P = world_id.ToString();
        p1.setCallBack(handle_world_player_info_for_revenge);
        packMgr.Ins.limitSendPack(p1);

        Loading.Ins.StartLoading();
        return null;
    }


    public void do_world_player_info(int succ, IDictionary netMsg, packItem pack)
    {
        Loading.Ins.StopLoading();

        // A return code of 0 means success. Only the first entry of worldInfo is used, so an empty
        // list throws.
        if (succ == 0)
        {
            List<System.Object> list_world_player = netMsg["worldInfo"] as List<System.Object>;
            System.Object data_one = list_world_player[0];
            IDictionary data = data_one as IDictionary;

            pkPlayer player = helpFunction.create_world_player_form_msg(data_one);

            // The player is cached before the success event, so listeners of
            // WORLD_PLAYER_INFO_SUCC already find it in dic_worldplayer under its world_uuid.
            add_world_player(player);

            gameEventCenter<pkPlayer>.Broadcast(gameEventCenter.WORLD_PLAYER_INFO_SUCC, player);



            if (CB_Obj != null && CB_Fun != string.Empty)
            {
                CB_Obj.SendMessage(CB_Fun, player, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            // On failure the code is broadcast, the callback receives null so waiting UI can
            // recover, and the error is logged.
            gameEventCenter<int>.Broadcast(gameEventCenter.WORLD_PLAYER_INFO_FAIL, succ);
            if (CB_Obj != null && CB_Fun != string.Empty)
            {
                CB_Obj.SendMessage(CB_Fun, null, SendMessageOptions.DontRequireReceiver);
            }
            Debug.LogError("查询玩家错误:  " + succ);
        }
    }


    /// <summary>
    /// 复仇查看玩家信息返回
    /// </summary>
    public void do_world_player_info_revenge(int succ, IDictionary netMsg, packItem pack)
    {
        Loading.Ins.StopLoading();

        if (succ == 0)
        {
            List<System.Object> list_world_player = netMsg["worldInfo"] as List<System.Object>;
            System.Object data_one = list_world_player[0];
            IDictionary data = data_one as IDictionary;

            // Unlike do_world_player_info, this neither caches the parsed player nor broadcasts
            // success; only the callback receives it.
            pkPlayer player = helpFunction.create_world_player_form_msg(data_one);

            if (CB_Obj != null && CB_Fun != string.Empty)
            {
                CB_Obj.SendMessage(CB_Fun, player, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            gameEventCenter<int>.Broadcast(gameEventCenter.WORLD_PLAYER_INFO_FAIL, succ);
            if (CB_Obj != null && CB_Fun != string.Empty)
            {
                CB_Obj.SendMessage(CB_Fun, null, SendMessageOptions.DontRequireReceiver);
            }
            Debug.LogError("查询玩家错误:  " + succ);
        }
    }

    /// <summary>
    /// These static entry points are handed to packItem.setCallBack, and each forwards to the
    /// singleton instance.
    /// </summary>
    public static void handle_world_player_info(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_world_player_info(returnCode, d, pack);
    }

    public static void handle_world_player_info_for_revenge(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_world_player_info_revenge(returnCode, d, pack);
    }
}

/// <summary>
/// 玩家数据
/// </summary>
public class pkPlayerFind
{
    /// <summary>
    /// 找到玩家
    /// </summary>
    public pkPlayer refPlayer = null;

    /// <summary>
    /// 找了几次
    /// </summary>
    public int find_time = 0;
}
