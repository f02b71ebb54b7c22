/*
 * Builds outgoing requests to the game server in static helpers and hands them to one of two
 * senders. Most helpers take an id from packMgr.Ins.applyPackID, set a packItem's M and A to fixed
 * strings, pack their arguments into P as a comma-joined string, attach a reply handler owned by
 * another system, and pass the item to packMgr.Ins.limitSendPack or packMgr.Ins.addPack. A few
 * helpers instead post a WWWForm through WebRequestManager to a URL built from the static address
 * fields, with applyGameWWWForm supplying the token and player id. Several battle start and end
 * requests also set E to a numeric prefix, a "*" and a judgeSys dump. Some of them store the map
 * on mapLogic before sending so that state is in place when the reply handler runs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using JsonObj = System.Collections.Generic.Dictionary<string, object>;

public class gameModule
{
    /// <summary>
    /// Static field initializers run in textual order, so GAME_IP is assigned before the URL fields
    /// below concatenate it. Moving it below them would build those URLs without the prefix. The
    /// URLs are fixed once at type initialization, so assigning GAME_IP later does not change them.
    /// </summary>
    public static string GAME_IP = "http://game.example/";
	public static string gameUrl = GAME_IP + "game/index.php/Request/unpack/";
    public static string gameUrl_player = GAME_IP + "game/index.php/Player/";
    public static string gameUrl_user = GAME_IP + "game/index.php/User/";
    /// <summary>
    /// Url is the base that ask_me_equip_info, ask_me_skill_info and ask_map_progress append their
    /// own paths to, for example Url + "Map/progress/".
    /// </summary>
    public static string Url = GAME_IP + "game/index.php/";
    public static string gameUrl_map = GAME_IP + "game/index.php/Map";

    /// <summary>
    /// Returns a new form carrying the token and player_id read from dotaClient.Ins.AccInfo at call
    /// time. AccInfo must already be populated because its fields are read directly. Each call
    /// builds a separate form, so a helper can add fields to its copy without affecting other
    /// requests.
    /// </summary>
    public static WWWForm applyGameWWWForm()
    {
        WWWForm form = new WWWForm();
        form.AddField("token", dotaClient.Ins.AccInfo.token);
        form.AddField("player_id", dotaClient.Ins.AccInfo.player_id);
        return form;
    }

    /// <summary>
    /// Sends Player/create with P set to name, avatar id and OS joined by commas. For example, name
    /// "hero" with avatarID 3 gives "hero,3," followed by the text from dotaClient.getOS(). The
    /// reply goes to handle_create_avatar.
    /// </summary>
    public static void ask_CreateAvatar(string name, int avatarID)
    {
		int id = packMgr.Ins.applyPackID();
		packItem p = new packItem();
		p.id = id;
		p.M = "Player";
		p.A = "create";
		p.P = name + "," + avatarID.ToString() + "," + dotaClient.getOS();
		p.setCallBack(handleNatMsg_game.handle_create_avatar);
		packMgr.Ins.limitSendPack(p);
    }

    public static void ask_me_info()
    {
        // Loading starts before the request is queued. Nothing in this method stops it, so ending
        // it happens elsewhere.
        Loading.Ins.StartLoading();

        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;
        p.M = "Player";
        p.A = "init";
		p.P = dotaClient.getOS();
        p.setCallBack(handleNatMsg_game.handle_user_info);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_me_enter_gameServer()
    {
        // In test mode the target URL is logged at error level, which makes it stand out. The
        // Debug.Log further down prints the full login URL in every mode.
        if (dotaClient.Ins.isTestMod)
        {
            Debug.LogError("登陆请求 ： " + gameUrl_user);
        }
        // Login builds its own form instead of using applyGameWWWForm. It sends user_id from
        // strAccount in place of player_id, and adds the platform signature, client version,
        // channel data and OS.
        WWWForm form = new WWWForm();
        form.AddField("token", dotaClient.Ins.AccInfo.token);
        form.AddField("user_id", dotaClient.Ins.AccInfo.strAccount);   
        // sig is the numeric value of the platformSys.Ins.cur_users enum as text. For example, an
        // enum member whose value is 2 is sent as "2".
        form.AddField("sig", ((int)platformSys.Ins.cur_users).ToString());
        form.AddField("version", configVerifyMgr.Ins.clienVersion);
        // The current server is fetched here but only checked after the form is filled, so the
        // form is built even when the login is then refused.
        serverInfo curServer = serverListMgr.Ins.getCurServer();
        form.AddField("channel",yj_sdk.user.getChannelId());
        form.AddField("third_userid", yj_sdk.user.getChannelUserId().ToString());
        form.AddField("plat",dotaClient.getOS());
        // A status of "4" or "0" stops the login. If NoticeMsg.Ins exists, it shows a notice with
        // UIStringMag.inst.server_err_1 and passes helpFunction.app_quit as the callback. The
        // method then returns without sending anything. Any other status string goes on to the
        // request.
        if (curServer.status == "4" || curServer.status == "0") {
            if (NoticeMsg.Ins != null) {
                NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.server_err_1, helpFunction.app_quit);
            }
            return;
        }
        // The login is posted to gameUrl_user plus "login/", and its reply is routed to
        // handle_me_enter_gameserver.
        string url = gameUrl_user + "login/";
        Debug.Log("handle_me_enter_gameserver:" + url);
        WebRequestManager.GetInstance().SendRequest(url, form, handleNatMsg_game.handle_me_enter_gameserver);
    }

    public static void ask_baby_can_employ()
    {
    }

    public static void ask_baby_packet()
    {
    }

    public static void ask_equip_lvl_up(int equip_pos, int type)
    {
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;
        // type 1 selects lvlUp, and any other value, not only 2, selects qltUp. Both use M
        // "Equip", and P is only the equip position, so (4, 1) sends lvlUp with P "4".
        if (type == 1) {
            p.A = "lvlUp";
            p.M = "Equip";
        }else {
            p.A = "qltUp";
            p.M = "Equip";
        }

        p.P = equip_pos.ToString();
        p.setCallBack(packCallBack.equip_lvlup);
        // This request is queued with addPack, while most requests here use limitSendPack. When
        // adding a similar request, match the sender used by its neighbours.
        packMgr.Ins.addPack(p);
    }

    // 技能升级
    public static void ask_skill_lvl_up(int skill_pos, int type)
    {
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;
		p.A = "lvlup";
		p.M = "Skill";
        // P pairs the skill position with type, so (2, 1) gives "2,1". Unlike ask_equip_lvl_up,
        // type is sent to the server and does not pick the action.
        p.P = skill_pos.ToString() + "," + type.ToString();
        p.setCallBack(packCallBack.skill_lvlup);
        packMgr.Ins.addPack(p);
    }

    public static void ask_role_skill_lvl_up(skillData skill)
    {
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;
		p.A = "skillUp";
		p.M = "troop";
		// P carries the current level and the next level, which is computed here. Skill ID 12 at
		// lvl 4 gives "0,12,4,5". ask_baby_skill_lvl_up sends the same troop/skillUp action with
		// the baby's uuid where this method sends "0".
		p.P = "0," + skill.ID.ToString() + "," + skill.lvl.ToString() + "," + (skill.lvl + 1).ToString();
        p.setCallBack(skillMgr.handle_role_skill_lvl_up);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_role_skill_quality_up(int skill_pos)
    {
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;
		p.A = "qltUp";
		p.M = "Skill";
		// P is the skill position alone, so position 3 gives "3". The reply goes to
		// packCallBack.skill_qltup.
		p.P = skill_pos.ToString();
        p.setCallBack(packCallBack.skill_qltup);
        packMgr.Ins.limitSendPack(p);
    }

    /*********************  包裹里的宠物技能  ***********************/
    public static void ask_pack_skill_lvl_up(int skill_uuid)
    {
    }

    public static void ask_pack_skill_quality_up(int skill_uuid)
    {
    }

    public static void ask_player_exp_add(int lvl, int exp) {
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;
		p.A = "addExp";
		p.M = "Player";
		// P is level then experience, so (10, 250) gives "10,250". The reply goes to
		// test_player_exp_add, and the request is queued with addPack.
		p.P = lvl.ToString() + "," + exp.ToString();
        p.setCallBack(packCallBack.test_player_exp_add);
        packMgr.Ins.addPack(p);
    }

    public static void ask_me_equip_info(string playerName, int nameNum)
    {
        // The form carries only the token and player_id from applyGameWWWForm and is posted to Url
        // plus "Equip/info/". It bypasses packMgr, so no pack id is taken.
        WWWForm form = applyGameWWWForm();
        string url = Url + "Equip/info/";
        WebRequestManager.GetInstance().SendRequest(url, form, handleNatMsg_game.handle_me_equip_info);
    }

    public static void ask_me_skill_info(string playerName, int nameNum)
    {
        // Same pattern as ask_me_equip_info, with the "Skill/info/" path and handle_me_skill_info
        // as the reply handler.
        WWWForm form = applyGameWWWForm();
        string url = Url + "Skill/info/";
        WebRequestManager.GetInstance().SendRequest(url, form, handleNatMsg_game.handle_me_skill_info);
    }

    public static void ask_player_equip_skill_info(string playerName, int nameNum)
    {
        WWWForm form = applyGameWWWForm();
    }


    public static void ask_map_progress()
    {
        // Map progress also goes through the form path instead of packMgr. Its reply goes to
        // handle_map_progress.
        WWWForm form = applyGameWWWForm();
        string url = Url + "Map/progress/";
        WebRequestManager.GetInstance().SendRequest(url, form, handleNatMsg_game.handle_map_progress);
    }

    // 开始副本
    public static void ask_mission_start(int area_id, mapDefine.mapType t, int map_pos)
    {
        // The map type enum is sent as its integer value. P orders area, position, then type, so
        // area 3, position 5 and a type with value 1 give "3,5,1". This overload sets no E and
        // stores nothing on mapLogic.
        int type = (int)t;
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;
		p.M = "Map";
		p.A = "start";
		p.P = area_id.ToString() + "," + map_pos.ToString() + "," + type.ToString();
        p.setCallBack(packCallBack.handle_mission_start);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_mission_start(mapBaseInfo map, string world_id, int is_friend)
    {
        // A null map is logged and the method returns before any state changes, so
        // mapLogic.Ins.map_start keeps its previous value.
        if (map == null)
        {
            Debug.LogError("开始副本地图为null");
            return;
        }
        int type = (int)map.mapType;
        // map_start is set before the request is queued, so it already holds this map when
        // handle_mission_start is called for the reply.
        mapLogic.Ins.map_start = map;
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;
        p.M = "Map";
        p.A = "start";
        // P extends the three fields of the other overload with world_id and is_friend, giving for
        // example "3,5,1,42,0". world_id is appended as given, so an empty string leaves an empty
        // field.
        p.P = map.areaID.ToString() + "," + map.areaPos.ToString() + "," + type.ToString() + "," + world_id + "," + is_friend.ToString();
        // E is "1*" followed by judgeSys.Ins.dump_theMe_fight(). The dump is evaluated now, so it
        // reflects state at the moment of the call.
        p.E = "1*" + judgeSys.Ins.dump_theMe_fight();
        p.setCallBack(packCallBack.handle_mission_start);
        packMgr.Ins.limitSendPack(p);
    }


    // 战斗结束网络提交
    public static void ask_mission_over(mapBaseInfo map, int victory, int inTime, int live, int is_all_live)
    {
        // map must not be null. Unlike the start overload this method has no check, and its fields
        // are read at once.
        int area_id = map.areaID;

        mapDefine.mapType t = map.mapType;
        int area_pos = map.areaPos;

        // Position, map ID and map are stored on mapLogic before sending, so they hold this
        // battle's values when handle_mission_over_SB handles the reply. ask_auto_map and
        // ask_auto_map_vip also set fight_map before sending to the same handler.
        mapLogic.Ins.last_ask_map_pos = area_pos;
        mapLogic.Ins.last_start_map_id = map.ID;
        mapLogic.Ins.fight_map = map;

        int type = (int)t;
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;
        p.M = "Map";
        p.A = "over";
        p.P = area_id.ToString() + "," + area_pos.ToString() + "," + type.ToString();
        // P is built in two steps: first area, position and type, then victory, inTime, live and
        // is_all_live. For example, "3,5,1" becomes "3,5,1,1,1,3,0" for values 1, 1, 3 and 0.
        p.P = p.P + "," + victory.ToString() + "," + inTime.ToString() + "," + live.ToString() + "," + is_all_live.ToString();
        p.E = "2*" + judgeSys.Ins.dump_theMe_fight();
        // sendTimes is reset to 0 here. ask_arena_over, ask_battle_over and ask_shilian_over_SB do
        // the same.
        p.sendTimes = 0;
        // bak_baby_lvl is called before the request is queued, so it runs against state from
        // before the reply is handled.
        packCallBack.Ins.bak_baby_lvl();
        p.setCallBack(packCallBack.handle_mission_over_SB);
        packMgr.Ins.limitSendPack(p);
    }

    // 刷新精英隐藏图次数(精英关卡，刷新前提是等于0次)
    public static void ask_reflash_epic_map(mapBaseInfo map)
    {
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;
        p.M = "map";
        p.A = "refreshEpic";

        mapDefine.mapType t = map.mapType;
        int type = (int)t;
        // P adds map.ID as a fourth field, for example "3,5,1,1005". map.areaPos is joined without
        // ToString, which gives the same text through string concatenation. ask_JYMap_times sends
        // the same refreshEpic action with only three fields and a ShopSys handler.
        p.P = map.areaID.ToString() + "," + map.areaPos + "," + type.ToString() + "," + map.ID.ToString();
        p.setCallBack(mapLogic.handle_reflash_epic_map);
        packMgr.Ins.limitSendPack(p);
    }




    /***********************  使用物品  ***************************/
    public static void ask_use_item(string target_uuid, int item_uuid, int count)
    {
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;
        p.M = "player";
        p.A = "useItem";
        // P orders item, count, then target, so item 7, count 2 and target "t1" give "7,2,t1".
        // target_uuid must not be null because ToString is called on it. ask_me_use_item builds
        // the identical request and differs only in using limitSendPack.
        p.P = item_uuid.ToString() + "," + count.ToString() + "," + target_uuid.ToString();
        p.setCallBack(itemPackMgr.handle_me_useItem);
        packMgr.Ins.addPack(p);
    }

    public static void ask_me_use_item(string target_uuid, int item_uuid, int count)
    {
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;
        p.M = "player";
        p.A = "useItem";
        p.P = item_uuid.ToString() + "," + count.ToString() + "," + target_uuid.ToString();
        p.setCallBack(itemPackMgr.handle_me_useItem);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_me_use_item_zhd(string target_uuid, int item_uuid, int count)
    {
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;
        p.M = "player";
        // Same P layout as ask_me_use_item, but the action is useActivityItem and the reply goes
        // to handle_me_useItem_zhd.
        p.A = "useActivityItem";
        p.P = item_uuid.ToString() + "," + count.ToString() + "," + target_uuid.ToString();
        p.setCallBack(itemPackMgr.handle_me_useItem_zhd);
        packMgr.Ins.limitSendPack(p);
    }

    /***************baby*******************************************************/
    //雇佣 新获得的招募宠物
    public static void ask_employ_baby(int baby_uuid)
    {
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;

        p.M = "hero";
        p.A = "changeStatus";
        // P is the uuid followed by ",1", so 88 gives "88,1". ask_baby_rest sends the same
        // hero/changeStatus action with ",1", and ask_baby_fight sends ",2", each with its own
        // handler.
        p.P = baby_uuid.ToString() + ",1";

        p.setCallBack(packCallBack.handle_employ_baby);
        packMgr.Ins.addPack(p);
    }

    public static void ask_baby_fight(int pos, string baby_uuid)
    {
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;

        p.M = "hero";
        p.A = "changeStatus";
        // P is baby_uuid followed by the fixed ",2", for example "ab12,2".
        p.P = baby_uuid + ",2";

        p.setCallBack(packCallBack.handle_fight_baby);
        packMgr.Ins.addPack(p);
    }


    public static void ask_baby_rest(int pos, string baby_uuid)
    {
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;

        p.M = "hero";
        p.A = "changeStatus";
        // The ",1" suffix matches ask_employ_baby, so the server receives the same P for both.
        // Only the handler and the int-versus-string uuid parameter differ.
        p.P = baby_uuid + ",1";

        p.setCallBack(packCallBack.handle_rest_baby);
        packMgr.Ins.addPack(p);
    }

    //培养精灵品阶
    public static void ask_baby_quality_up(string baby_uuid)
    {
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;

        p.M = "hero";
        p.A = "qltUp";
        // P is the uuid alone. The overload that also takes a list of material uuids sends
        // hero/qualityUp instead of hero/qltUp.
        p.P = baby_uuid;
        p.setCallBack(packCallBack.handle_baby_quality_up);
        packMgr.Ins.addPack(p);
    }

    //培养精灵技能
    public static void ask_baby_skill_lvl_up(string baby_uuid, skillData skill)
    {
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;

        p.M = "troop";
        p.A = "skillUp";
        // P is uuid, skill ID, current level and next level, for example "ab12,12,4,5". The next
        // level is lvl + 1 computed here, so skill.lvl must hold the current level at call time.
        p.P = baby_uuid + "," + skill.ID.ToString() + "," + skill.lvl.ToString() + "," + (skill.lvl + 1).ToString();

        p.setCallBack(skillMgr.handle_baby_skill_lvl_up);
        packMgr.Ins.limitSendPack(p);
    }


    public static void ask_baby_skill_quality_up(string baby_uuid, int skill_id)
    {
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;

        p.M = "skill";
        p.A = "assistantQltUp";
        // P is the baby uuid then the skill id, for example "ab12,12". The action is
        // skill/assistantQltUp, and the reply goes to handle_baby_skill_quality_up.
        p.P = baby_uuid + "," + skill_id.ToString();

        p.setCallBack(packCallBack.handle_baby_skill_quality_up);
        packMgr.Ins.limitSendPack(p);
    }



    // 整点托管
    public static void ask_auto_map(mapBaseInfo map) {
        // fight_map is set before sending, as ask_mission_over does, and the reply goes to the
        // same handle_mission_over_SB. P has the usual area, position and type fields.
        mapLogic.Ins.fight_map = map;
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;
        p.M = "map";
        p.A = "hangingOver";
        int area_id = map.areaID;
        int area_pos = map.areaPos;
        int type = (int)map.mapType;
        p.P = area_id.ToString() + "," + area_pos.ToString() + "," + type.ToString();
        p.setCallBack(packCallBack.handle_mission_over_SB);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_auto_map_vip(mapBaseInfo map) {
        mapLogic.Ins.fight_map = map;
        int id = packMgr.Ins.applyPackID();
        packItem p = new packItem();
        p.id = id;
        p.M = "map";
        // Apart from the action string, this builds the same request as ask_auto_map, including
        // fight_map, P and the handler.
        p.A = "geiwojiagongzi";
        int area_id = map.areaID;
        int area_pos = map.areaPos;
        int type = (int)map.mapType;
        p.P = area_id.ToString() + "," + area_pos.ToString() + "," + type.ToString();
        p.setCallBack(packCallBack.handle_mission_over_SB);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_complete_daily_reward(int id, int uuid, packItemCallback ck) {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "reward";
        p.A = "receiveDaily";
        // The caller supplies the reply handler ck, so result handling lives with the caller. P is
        // the reward id and uuid, for example "5,17".
        p.P = id.ToString() + "," + uuid.ToString();
        p.setCallBack(ck);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_cost_coin_complete_daily_reward(int id, int uuid, packItemCallback ck)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "reward";
        // Same P layout and caller-supplied handler as ask_complete_daily_reward, with the
        // finishImmediately action.
        p.A = "finishImmediately";
        p.P = id.ToString() + "," + uuid.ToString();
        p.setCallBack(ck);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_daily_reward_times(packItemCallback ck)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "reward";
        // No P is set, and the caller's ck receives the reply.
        p.A = "refreshDailyReward";
        p.setCallBack(ck);
        packMgr.Ins.limitSendPack(p);
    }

    //发送玩家建议
    public static void ask_send_player_suggest(string suggest)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "reward";
        p.A = "suggest";
        p.P = suggest;
        // The inline handler only logs the result code r. It ignores the response dictionary and
        // the pack, so nothing else changes when the reply arrives.
        p.setCallBack(delegate(int r, System.Collections.IDictionary d, packItem pack) { Debug.Log("ask_send_player_suggest r: " + r); });
        packMgr.Ins.limitSendPack(p);
    }

    //领取主线任务奖励
    public static void ask_complete_mainline_reward(int id, int uuid, packItemCallback ck) {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "reward";
        p.A = "receiveMainline";
        // Same P layout as ask_complete_daily_reward, with the receiveMainline action and a
        // caller-supplied handler.
        p.P = id.ToString() + "," + uuid.ToString();
        p.setCallBack(ck);
        packMgr.Ins.limitSendPack(p);
    }

    // 领取登录奖励
    public static void ask_lingqu_login_reward(speRewardBase rwd) {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "reward";
        p.A = "receiveSign";
        // Only refData.reward_id is sent. The pay reward requests below also send the reward's
        // uuid.
        p.P = rwd.refData.reward_id.ToString();
        p.setCallBack(rewardMgr.handle_lingqu_login_reward);
        packMgr.Ins.limitSendPack(p);
    }

    // 领取充值奖励
    public static void ask_lingqu_pay_reward(speRewardBase rwd) {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "reward";
        p.A = "receiveMainline";
        // P is refData.id and the reward uuid. This method and ask_lingqu_first_pay_reward send
        // the same receiveMainline request as ask_complete_mainline_reward and differ only in the
        // handler.
        p.P = rwd.refData.id.ToString() + "," + rwd.uuid.ToString();
        p.setCallBack(rewardMgr.handle_lingqu_pay_reward);
        packMgr.Ins.limitSendPack(p);
    }

    // 领取首充奖励
    public static void ask_lingqu_first_pay_reward(speRewardBase rwd) {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "reward";
        p.A = "receiveMainline";
        p.P = rwd.refData.id.ToString() + "," + rwd.uuid.ToString();
        p.setCallBack(rewardMgr.handle_lingqu_first_pay_reward);
        packMgr.Ins.limitSendPack(p);
    }

    /***************************************friend**********************************/

    // friend list
    public static void ask_friend_list()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "friend";
        p.A = "init";
        p.setCallBack(friendMgr.handle_friendList);
        packMgr.Ins.limitSendPack(p);
    }

    // invite friend
    public static void ask_inviteFriend(int world_id)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "friend";
        p.A = "invite";
        p.P = world_id.ToString();
        p.setCallBack(friendMgr.handle_inviteFriend);
        packMgr.Ins.limitSendPack(p);
    }

    // receive invite friend
    public static void ask_receiveInvitation(int world_id, int code)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "friend";
        p.A = "processInvitation";
        // P is the world id then the caller's code, so (42, 1) gives "42,1".
        p.P = world_id.ToString() + "," + code.ToString();
        p.setCallBack(friendMgr.handle_receiveInvitation);
        packMgr.Ins.limitSendPack(p);
    }

    // deleteFirend
    public static void ask_deleteFirend(int world_id)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "friend";
        p.A = "delete";
        p.P = world_id.ToString();
        p.setCallBack(friendMgr.handle_deleteFirend);
        packMgr.Ins.limitSendPack(p);
    }

    // send STA
    public static void ask_sendSta(int world_id)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "friend";
        p.A = "presentSta";
        p.P = world_id.ToString();
        p.setCallBack(friendMgr.handle_sendSta);
        packMgr.Ins.limitSendPack(p);
    }

    // receive STA
    public static void ask_receiveSta(int world_id)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "friend";
        p.A = "receiveSta";
        p.P = world_id.ToString();
        p.setCallBack(friendMgr.handle_receiveSta);
        packMgr.Ins.limitSendPack(p);
    }

    // 增加好友数量
    public static void ask_extendFriendCount()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "friend";
        p.A = "extendMaxCount";
        p.setCallBack(friendMgr.handle_extendFriendCount);
        packMgr.Ins.limitSendPack(p);
    }

    // 切磋战斗结束
    public static void ask_qiecuo_over(int world_id, int is_vic)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "friend";
        p.A = "fight";
        // P is the world id and is_vic, for example "42,1". This battle result is queued with
        // addPack and, unlike the other battle-end requests here, carries no E dump.
        p.P = world_id.ToString() + "," + is_vic.ToString();
        p.setCallBack(friendMgr.handle_qiecuo_over);
        packMgr.Ins.addPack(p);
    }

    // 出战宠物信息
    public static void ask_support()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "friend";
        p.A = "mercenaryInfo";
        p.setCallBack(supportSys.handle_support);
        packMgr.Ins.limitSendPack(p);
    }

    /***************************************bag**********************************/
    // 包裹初始化
    public static void ask_package_init()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "package";
        p.A = "init";
        p.setCallBack(itemPackMgr.handle_package_init);
        packMgr.Ins.limitSendPack(p);
    }

    // 包裹扩充
    public static void ask_package_ext(int cellCount)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "package";
        p.A = "extend";
        p.P = cellCount.ToString();
        p.setCallBack(itemPackMgr.handle_pack_ext);
        packMgr.Ins.limitSendPack(p);
    }

    // 包裹出售道具
    public static void ask_sellItem(int id, int count)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "package";
        p.A = "sellItem";
        // P is item id and count, for example "7,3". ask_sell_resource uses the same layout under
        // the sellResource action.
        p.P = id.ToString() + "," + count.ToString();
        p.setCallBack(itemPackMgr.handle_sellItem);
        packMgr.Ins.limitSendPack(p);
    }

    // 包裹出售神器
    public static void ask_sell_hallow(string uid)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "hallow";
        p.A = "sell";
        // The artifact uid is sent as P unchanged, under M "hallow" rather than "package".
        p.P = uid;
        p.setCallBack(itemPackMgr.handle_sell_hallow);
        packMgr.Ins.limitSendPack(p);
    }

    // 包裹出售资源
    public static void ask_sell_resource(int id, int count)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "package";
        p.A = "sellResource";
        p.P = id.ToString() + "," + count.ToString();
        p.setCallBack(itemPackMgr.handle_sell_resource);
        packMgr.Ins.limitSendPack(p);
    }

    /******************   JJC  **********************/
    // 竞技场 info init
    public static void ask_arena_init()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "arena";
        p.A = "init";
        p.setCallBack(arenaSys.handle_arena_init);
        packMgr.Ins.limitSendPack(p);
    }

    // 竞技场 对手列表
    public static void ask_pk_man_list()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "arena";
        p.A = "getOpponents";
        p.setCallBack(arenaSys.handle_pk_man_list);
        packMgr.Ins.limitSendPack(p);
    }

    // 刷新竞技场对手列表
    public static void ask_reflash_pk_man_list()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "arena";
        p.A = "refreshOpponents";
        // The refresh reuses handle_pk_man_list, so a refreshed opponent list is handled the same
        // way as the first fetch.
        p.setCallBack(arenaSys.handle_pk_man_list);
        packMgr.Ins.limitSendPack(p);
    }

    // 开始竞技战斗
    public static void ask_pk_with_player(int playerID)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "arena";
        p.A = "start";
        p.P = playerID.ToString();
        // E is "3*" plus judgeSys.Ins.dump_jjc_log(). The revenge request uses "9*" with
        // dump_theMe_fight, and ask_arena_over uses "4*" with dump_jjc_log again.
        p.E = "3*" + judgeSys.Ins.dump_jjc_log();
        p.setCallBack(arenaSys.handle_pk_with_player);
        packMgr.Ins.limitSendPack(p);
    }

    // 开始竞技战斗（复仇）
    public static void ask_pk_with_player_revenge(int playerID)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "arena";
        p.A = "revenge";
        p.P = playerID.ToString();
        p.E = "9*" + judgeSys.Ins.dump_theMe_fight();
        p.setCallBack(arenaSys.handle_pk_with_player_revenge);
        packMgr.Ins.limitSendPack(p);
    }

    // 刷新竞技战斗次数
    public static void ask_reflashArena()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "arena";
        p.A = "resetBattleCount";
        p.setCallBack(arenaSys.handle_reflashArena);
        packMgr.Ins.limitSendPack(p);
    }

    // 刷新竞技CD
    public static void ask_reflashJJC()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "arena";
        p.A = "resetCD";
        p.setCallBack(arenaSys.handle_reflashJJC);
        packMgr.Ins.limitSendPack(p);
    }


    // 竞技战斗结束
    public static void ask_arena_over(int playerID, int win, int time)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "arena";
        p.A = "over";
        // P is the opponent id and the win flag, for example "42,1".
        p.P = playerID.ToString() + "," + win.ToString();
        p.E = "4*" + judgeSys.Ins.dump_jjc_log();
        p.sendTimes = 0;
        p.setCallBack(arenaSys.handle_Arena_over);
        packMgr.Ins.limitSendPack(p);
    }

    /***************************** 商店 ********************************/
    // 购买体力
    public static void ask_buy_sta()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "player";
        p.A = "recoverStaWithDiamond";
        p.setCallBack(ShopSys.handle_buy_sta);
        packMgr.Ins.limitSendPack(p);
    }

    // 购买金币
    public static void ask_buy_coin()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "player";
        p.A = "addCoinWithDiamond";
        p.setCallBack(ShopSys.handle_buy_coin);
        packMgr.Ins.limitSendPack(p);
    }

    // 精英副本
    public static void ask_JYMap_times(mapBaseInfo map)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "map";
        p.A = "refreshEpic";
        int type = (int)map.mapType;
        p.P = map.areaID.ToString() + "," + map.areaPos.ToString() + "," + type.ToString();
        // The handler is an instance method of ShopSys.Ins, and forming a delegate on a null
        // instance throws, so that instance must exist. ask_reflash_epic_map sends the same
        // refreshEpic action with map.ID as a fourth field.
        p.setCallBack(ShopSys.Ins.do_JYMap_times);
        packMgr.Ins.limitSendPack(p);
    }

    // 改名
    public static void ask_changeName(string newName)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "shop";
        p.A = "changeName";
        // The new name is sent as P exactly as typed.
        p.P = newName;
        p.setCallBack(ShopSys.handle_changeName);
        packMgr.Ins.limitSendPack(p);
    }

    // 购买道具
    public static void ask_buy_local_goods(int id, int count)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "shop";
        p.A = "buyGoods";
        // P is goods id and count, for example "7,2". ask_buy_ore sends the same layout with
        // buyOre.
        p.P = id.ToString() + "," + count.ToString();
        p.setCallBack(ShopSys.handle_buy_local_goods);
        packMgr.Ins.limitSendPack(p);
    }

    // 购买技能点
    public static void ask_buy_jnd()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "shop";
        p.A = "buySP";
        p.setCallBack(ShopSys.handle_buy_jnd);
        packMgr.Ins.limitSendPack(p);
    }

    // 购买晶石 直接消耗钻石
    public static void ask_buy_ore(int id, int count)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "shop";
        p.A = "buyOre";
        p.P = id.ToString() + "," + count.ToString();
        p.setCallBack(ShopSys.handle_buy_ore);
        packMgr.Ins.limitSendPack(p);
    }


    // 排行榜
    public static void ask_rank_list()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "Rank";
        p.A = "rank";
        p.setCallBack(RankList.onRankList);
        packMgr.Ins.limitSendPack(p);
    }

    //膜拜
    public static void ask_worship(int key, int worldId)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "Rank";
        p.A = "worship";
        // String concatenation converts both ints, so (1, 42) gives "1,42".
        p.P = key + "," + worldId;
        p.setCallBack(RankList.OnWorship);
        packMgr.Ins.limitSendPack(p);
    }


    // 兑换码
    public static void ask_duihuan_ma(string ma) {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "shop";
        p.A = "coupon";
        // The code is sent as P exactly as entered.
        p.P = ma;
        p.setCallBack(ShopSys.handle_duihuan_ma);
        packMgr.Ins.limitSendPack(p);
    }

    // 商店刷新
    public static void ask_reflash_shop(int shop_id) {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "shop";
        p.A = "refreshStore";
        p.P = shop_id.ToString();
        p.setCallBack(ShopSys.handle_reflash_shop);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_reflash_shop_by_time()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "shop";
        // shop/init is also sent by ask_babycall_init. The two differ only in the handler, so each
        // reply is routed to its caller's system.
        p.A = "init";
        p.setCallBack(ShopSys.handle_reflash_shop_by_time);
        packMgr.Ins.limitSendPack(p);
    }

    // 购买商品
    public static void ask_buy_goods_new(int shop_id, int goods_id) {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "shop";
        p.A = "buyStoreGoods";
        // P is shop id then goods id, for example "2,15".
        p.P = shop_id.ToString() + "," + goods_id.ToString();
        p.setCallBack(ShopSys.handle_buy_goods_new);
        packMgr.Ins.limitSendPack(p);
    }
    /**********************************新手指引 ***********************/
    //保存新手指引
    public static void ask_save_guide(string step)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "player";
        p.A = "setGuide";
        // step is already a string, so ToString returns it unchanged. A null step would throw
        // before the request is queued with addPack.
        p.P = step.ToString();
        p.setCallBack(heroBase.handle_save_guide);
        packMgr.Ins.addPack(p);
    }

    /************************************************** SO ******************************/

    public static void ask_So_init()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "quest";
        p.A = "init";
        p.setCallBack(SoSys.handle_so_init);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_So_area_change(int id)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "quest";
        p.A = "switchArea";
        // The area id is sent as the only field of quest/switchArea.
        p.P = id.ToString();
        p.setCallBack(SoSys.handle_So_area_change);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_So_next(int id)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "quest";
        p.A = "forward";
        // quest/forward takes the id as its only field, and the reply goes to handle_so_next.
        p.P = id.ToString();
        p.setCallBack(SoSys.handle_so_next);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_So_battleStart(int eventtype, int power, int isRefight)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "quest";
        p.A = "battleStart";
        // P is event type, power and isRefight, for example "2,1500,0". ask_So_battleOver sends
        // only the first two fields.
        p.P = eventtype.ToString() + "," + power.ToString() + "," + isRefight.ToString();
        p.setCallBack(SoSys.handle_battleStart);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_So_battleOver(int eventtype, int power)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "quest";
        p.A = "battleOver";
        // P is event type and power, for example "2,1500", and the reply goes to
        // handle_battleOver.
        p.P = eventtype.ToString() + "," + power.ToString();
        p.setCallBack(SoSys.handle_battleOver);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_So_escape(int eventtype, int power)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "quest";
        p.A = "battleOver";
        // Sends the same quest/battleOver action as ask_So_battleOver, but with no P and through
        // addPack. The reply goes to handle_So_escape.
        p.setCallBack(SoSys.handle_So_escape);
        packMgr.Ins.addPack(p);
    }

    /*************************************召唤系统****************************************/
    public static void ask_babycall_init()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "shop";
        p.A = "init";
        p.setCallBack(babyCallSys.handle_babacall_init);
        packMgr.Ins.limitSendPack(p);
    }

    //召唤
    public static void ask_babycall(int type, int is_free)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "shop";
        p.A = "summonTroops";
        // P puts a fixed "1" between type and is_free, so type 2 with is_free 1 gives "2,1,1".
        p.P = type.ToString() + ",1," + is_free.ToString();
        p.setCallBack(babyCallSys.handle_babycall);
        packMgr.Ins.limitSendPack(p);
    }

    //兑换神兽
    public static void ask_exchange_goddess(int godd_id)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "shop";
        p.A = "buyTroop";
        // This overload fixes the second field at "1" and uses buyTroop. The two-argument overload
        // sends buyTroops with is_full_com. Both replies go to handle_exchange_goddess.
        p.P = godd_id.ToString() + ",1";
        p.setCallBack(babyCallSys.handle_exchange_goddess);
        packMgr.Ins.limitSendPack(p);
    }

    //兑换神兽
    public static void ask_exchange_goddess(int godd_id, int is_full_com)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "shop";
        p.A = "buyTroops";
        p.P = godd_id.ToString() + "," + is_full_com.ToString();
        p.setCallBack(babyCallSys.handle_exchange_goddess);
        packMgr.Ins.limitSendPack(p);
    }

    //十连抽
    public static void ask_ten_baby_call()
    {
        callNeedCfg cfg = BabyCallConfig.Ins.get_call_cfg(eCall.sb);

        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "shop";
        p.A = "summonTroops";
        // P is the integer value of eCall.sb followed by fixed "1" and "0" fields. ask_babycall
        // sends the same summonTroops action with caller-chosen values.
        p.P = ((int)eCall.sb).ToString() + ",1,0";
        p.setCallBack(babyCallSys.handle_ten_baby_call);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_baby_call_SB(int type, int is_free)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "shop";
        p.A = "summon";
        p.P = type.ToString() + "," + is_free.ToString();
        // The action is summon, not summonTroops, and P has only type and is_free, for example
        // "2,0". The handler is an instance method of babyCallSys.Ins, so that instance must be
        // non-null.
        p.setCallBack(babyCallSys.Ins.do_baby_call_SB);
        packMgr.Ins.limitSendPack(p);
    }


    /*************************************复活****************************************/

    public static void ask_re_life()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "shop";
        p.A = "revive";
        // P is always the fixed "2", and the reply goes to ShopSys.handle_buy_relife.
        p.P = "2";
        p.setCallBack(ShopSys.handle_buy_relife);
        packMgr.Ins.limitSendPack(p);
    }


    /********************************宠物技能****************************************/

    // 保存神兽-召唤宠SM
    // 参数格式：ID,qlt,等级|ID,qlt,等级
    public static void ask_save_baby_SM(normalRoleBase role)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "troop";
        p.A = "setSuming";
        // The role builds the whole P string itself, so its layout is owned by
        // normalRoleBase.c_get_SM_info.
        p.P = role.c_get_SM_info();
        p.setCallBack(babyPackMgr.handle_save_baby_SM);
        packMgr.Ins.limitSendPack(p);
    }

    //神化宠物
    public static void ask_baby_immo(string uuid)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "hero";
        p.A = "dismember";
        p.P = uuid;
        p.setCallBack(babyPackMgr.handle_baby_immo);
        packMgr.Ins.limitSendPack(p);
    }

    //强化宠物
    public static void ask_baby_quality_up(string uuid , List<string> uuids)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "hero";
        p.A = "qualityUp";
        string q = "_";
        string uuidstr = string.Empty;
        // The material uuids are joined with "_" and appended after a comma. uuid "u1" with
        // ["a","b","c"] gives "u1,a_b_c".
        for (int i = 0; i < uuids.Count; i++)
        {
            uuidstr += uuids[i].ToString();
            // The separator follows every entry except the last, so three entries get two
            // underscores.
            if (i >= 0 && i < uuids.Count - 1)
            {
                uuidstr += q;
            }
        }
        // An empty list leaves uuidstr empty, so P is just the uuid, with no trailing comma.
        if (uuidstr.Length > 0)
        {
            p.P = uuid + "," + uuidstr;
        }
        else
        {
            p.P = uuid;
        }
        p.setCallBack(babyPackMgr.handle_baby_quality_up);
        packMgr.Ins.limitSendPack(p);
    }

    //对玩家宠物点击强化而做的 锁死forpvp test
    public static void ask_baby_quality_up_SB(normalRoleBase role)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "troop";
        p.A = "qualityUp";
        // prop.real_id is converted with Convert.ToInt32 before the theMe check. It must therefore
        // be convertible even for the player's own role, and for that role 0 is sent in its place.
        int real_id = System.Convert.ToInt32(role.prop.real_id);
        if (role == dotaClient.Ins.theMe)
        {
            real_id = 0;
        }
        p.P = real_id.ToString();
        p.setCallBack(babyPackMgr.handle_baby_quality_up_SB);
        packMgr.Ins.limitSendPack(p);
    }

    //强化宠物  直接消耗装备
    public static void ask_baby_upMaterialsEquip(string UpMaterials)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "troop";
        p.A = "insertItem";
        p.P = UpMaterials;
        p.setCallBack(babyPackMgr.handel_baby_upMaterialsEquip);
        packMgr.Ins.limitSendPack(p);
    }

    //宠物背包位置增加
    public static void ask_baby_pack_count()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "hero";
        p.A = "extendMaxCount";
        p.setCallBack(babyPackMgr.handle_baby_pack_count);
        packMgr.Ins.limitSendPack(p);
    }

    //宠物背包的小兵升星
    public static void ask_role_up_star(normalRoleBase role)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "troop";
        p.A = "starUp";
        p.P = role.get_real_id().ToString();
        p.setCallBack(babyPackMgr.handle_role_up_star);
        packMgr.Ins.limitSendPack(p);
    }


    //小兵添加
    public static void ask_baby_duihuan(normalRoleBase role)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "troop";
        p.A = "activate";
        // activate sends the same single real-id field as starUp, taken from role.get_real_id(),
        // with its own handler.
        p.P = role.get_real_id().ToString();
        p.setCallBack(babyPackMgr.handle_baby_duihuan);
        packMgr.Ins.limitSendPack(p);
    }



    //宠物上阵
    public static void ask_baby_fight(normalRoleBase role, int team_id)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "troop";
        p.A = "setTeam";
        // P comes entirely from teamMgr.Ins.get_team_net_info(), so whatever team layout teamMgr
        // holds at call time is what gets sent. Update teamMgr before calling.
        string team_net_info = teamMgr.Ins.get_team_net_info();
        p.P = team_net_info;
        p.setCallBack(babyPackMgr.handle_baby_fight);
        packMgr.Ins.limitSendPack(p);
    }


    //宠物下阵
    public static void ask_baby_rest(normalRoleBase role, int team_id)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "troop";
        p.A = "setTeam";
        // Same troop/setTeam request built from the current teamMgr layout as ask_baby_fight. Only
        // the handler differs.
        string team_net_info = teamMgr.Ins.get_team_net_info();
        p.P = team_net_info;
        p.setCallBack(babyPackMgr.handle_baby_rest);
        packMgr.Ins.limitSendPack(p);
    }

    /******************神器***************************/
    //装备上神器
    public static void ask_equip_on(int pos, godEquipBase e)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "hallow";
        p.A = "equip";
        // P is the slot then the artifact uuid, for example "2,g77". ask_equip_off sends the same
        // layout with unequip.
        p.P = pos.ToString() + "," + e.uuid;
        p.setCallBack(godEquipSys.handle_equip_on);
        packMgr.Ins.limitSendPack(p);
    }

    //装备下神器
    public static void ask_equip_off(int pos, godEquipBase e)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "hallow";
        p.A = "unequip";
        p.P = pos.ToString() + "," + e.uuid;
        p.setCallBack(godEquipSys.handle_equip_off);
        packMgr.Ins.limitSendPack(p);
    }

    //神器升级
    public static void ask_upgrade_godEquip(godEquipBase e)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "hallow";
        p.A = "lvlUp";
        p.P = e.uuid;
        p.setCallBack(godEquipSys.handle_upgrade_godEquip);
        packMgr.Ins.limitSendPack(p);
    }

    //神器交换位置
    public static void ask_exchange_godEquip(int pos1, int pos2)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "hallow";
        p.A = "exchange";
        // P is the two positions in the order given, so (1, 3) gives "1,3".
        p.P = pos1.ToString() + "," + pos2.ToString();
        p.setCallBack(godEquipSys.handle_exchange_godEquip);
        packMgr.Ins.limitSendPack(p);
    }

    /********************战歌乱斗************************/
    public static void ask_battle_init()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "battlefield";
        p.A = "init";
        p.setCallBack(SoBattleSys.handle_battle_init);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_battlt_rank(int pos1, int pos2)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "battlefield";
        p.A = "exchange";
        // This sends battlefield/exchange with two positions, the same P layout as
        // ask_exchange_godEquip, and the reply goes to handle_battle_rank.
        p.P = pos1.ToString() + "," + pos2.ToString();
        p.setCallBack(SoBattleSys.handle_battle_rank);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_battle_So()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "battlefield";
        // ask_battle_So and ask_battle_So_2 send the identical battlefield/match request. The
        // caller chooses one by the handler it needs.
        p.A = "match";
        p.setCallBack(SoBattleSys.handle_battle_So);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_skip_liansheng()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "battlefield";
        p.A = "quickStart";
        p.setCallBack(SoBattleSys.handle_skip_liansheng);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_battle_So_2()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "battlefield";
        p.A = "match";
        p.setCallBack(SoBattleSys.handle_battle_So_2);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_battle_start(int target_id, int is_full)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "battlefield";
        p.A = "battleStart";
        p.P = target_id.ToString() + "," + is_full.ToString();
        // E is "5*" plus dump_sobattle_start. The over request pairs it with "6*" plus
        // dump_sobattle_end.
        p.E = "5*" + judgeSys.Ins.dump_sobattle_start();
        p.setCallBack(SoBattleSys.handle_battle_start);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_battle_over(int target_id, int is_vic)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "battlefield";
        p.A = "battleOver";
        // P is the target and the victory flag, for example "42,1". sendTimes is reset as on the
        // other battle-over requests.
        p.P = target_id.ToString() + "," + is_vic.ToString();
        p.E = "6*" + judgeSys.Ins.dump_sobattle_end();
        p.sendTimes = 0;
        p.setCallBack(SoBattleSys.handle_battle_over);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_battle_reflash() {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "battlefield";
        // Same battlefield/init request as ask_battle_init, with the reply handled by
        // handle_reflash_battle instead.
        p.A = "init";
        p.setCallBack(SoBattleSys.handle_reflash_battle);
        packMgr.Ins.limitSendPack(p);
    }

    /**************************试炼系统*******************/
    public static void ask_shilian_init()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "trial";
        p.A = "init";
        p.setCallBack(shilianSys.handle_init_shilianSys);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_shilian_start(int type)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "trial";
        p.A = "start";
        p.P = type.ToString();
        p.setCallBack(shilianSys.handle_shilian_start);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_shilian_waveOver(int type, int batch)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "trial";
        p.A = "waveOver";
        // P is type and wave number, for example "2,3". ask_shilian_over adds isVic as a third
        // field.
        p.P = type.ToString() + "," + batch.ToString();
        p.setCallBack(shilianSys.handle_batch_award);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_shilian_over(int type, int batch, int isVic)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "trial";
        p.A = "over";
        p.P = type.ToString() + "," + batch.ToString() + "," + isVic.ToString();
        p.setCallBack(shilianSys.handle_shilian_over);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_shilian_start_SB(int modType, int type)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "trial";
        p.A = "startSB";
        p.P = modType.ToString() + "," + type.ToString();
        // dump_zy_log takes the same modType that leads P. modType 1 and type 2 give P "1,2" and E
        // "7*" plus the dump for 1.
        p.E = "7*" + judgeSys.Ins.dump_zy_log(modType);
        p.setCallBack(shilianSys.handle_shilian_start_SB);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_shilian_over_SB(int modType, int type, int batch, int isVic)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "trial";
        p.A = "overSB";
        // P is modType, type, batch and isVic, for example "1,2,5,1". E uses "8*" with the same
        // dump_zy_log(modType) call as the start request.
        p.P = modType.ToString() + "," + type.ToString() + "," + batch.ToString() + "," + isVic.ToString();
        p.E = "8*" + judgeSys.Ins.dump_zy_log(modType);
        p.sendTimes = 0;
        p.setCallBack(shilianSys.handle_shilian_over_SB);
        packMgr.Ins.limitSendPack(p);
    }
    /**************************邮件系统*******************/
    //邮件初始化
    public static void ask_mail_init(int sys, int reward, int player)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "mail";
        p.A = "mailBox";
        // P lists the three flags in the order sys, reward, player, for example "1,0,1".
        p.P = sys.ToString() + "," + reward.ToString() + "," + player.ToString();
        p.setCallBack(mailMgr.handle_mail_init);
        packMgr.Ins.limitSendPack(p);
    }

    //邮件 领取附件
    public static void ask_mail_receiveReward(int reward)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "mail";
        p.A = "receiveReward";
        p.P = reward.ToString();
        p.setCallBack(mailMgr.handle_mail_receiveReward);
        packMgr.Ins.limitSendPack(p);
    }

    //玩家间发送邮件
    public static void ask_mail_send_player_msg(int world_id, string msg)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "mail";
        p.A = "sendMail";
        // P is the recipient world id then the message, for example "42,hello". The message is
        // appended as typed.
        p.P = world_id.ToString() + "," + msg;
        p.setCallBack(mailMgr.handle_mail_send_player_msg);
        packMgr.Ins.limitSendPack(p);
    }

    /*****************************工会系统************************/
    //进入工会
    public static void ask_union_init()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "init";
        p.setCallBack(unionSys.handle_union_init);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_find_union_by_id(int id)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "find";
        p.P = id.ToString();
        p.setCallBack(unionSys.handle_find_union_by_id);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_find_union_can_join()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "randUnions";
        p.setCallBack(unionSys.handle_find_union_can_join);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_create_union(unionBase union)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "create";
        // P is name, icon id, condition type, condition param and declaration, for example
        // "Guild,3,1,20,Welcome". Name and declaration go in as typed.
        p.P = union.name
        + "," + union.icon_id.ToString()
        + "," + union.condition.condition.ToString()
        + "," + union.condition.param
        + "," + union.declaration;
        p.setCallBack(unionSys.handle_create_union);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_modify_union(int icon_id, unionCondition con)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "modify";
        // A modify request sends only icon id, condition type and condition param. Name and
        // declaration are not part of it.
        p.P = icon_id.ToString() + "," + con.condition.ToString() + "," + con.param.ToString();
        p.setCallBack(unionSys.handle_modify_union);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_modify_union_gonggao(string msg)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "updateNotice";
        p.P = msg;
        p.setCallBack(unionSys.handle_modify_union_gonggao);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_kick_union_member(int world_id)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.P = world_id.ToString();
        p.A = "kickout";
        p.setCallBack(unionSys.handle_kick_union_member);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_appoint_union_member(int world_id, int pow)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "appoint";
        // P is the member's world id then pow, for example "42,2".
        p.P = world_id.ToString() + "," + pow.ToString();
        p.setCallBack(unionSys.handle_appoint_union_member);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_join_union(int gh_id)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "join";
        p.P = gh_id.ToString();
        p.setCallBack(unionSys.handle_join_union);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_worship_union_member(int world_id)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "worship";
        p.P = world_id.ToString();
        p.setCallBack(unionSys.handle_worship_union_member);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_quite_union()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "quit";
        p.setCallBack(unionSys.handle_quite_union);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_add_union_fb_times()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "addBattleCount";
        p.setCallBack(unionSys.handle_add_union_fb_times);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_member_new_info()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "members";
        p.setCallBack(unionSys.handle_member_new_info);
        packMgr.Ins.limitSendPack(p);
    }

    // 公会战斗开始
    public static void ask_union_battle_start(int battle_id)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "battleStart";
        // E is "11*" plus dump_theMe_fight. The matching over request uses "12*" with the same
        // dump call.
        p.E = "11*" + judgeSys.Ins.dump_theMe_fight();
        p.setCallBack(unionSys.handle_union_battle_start);
        packMgr.Ins.limitSendPack(p);
    }

    //公会战斗结束
    public static void ask_union_battle_over(int battle_id, List<PlayerHp_> myteamHplist, int damage_life)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "battleOver";
        // P starts with the battle id and a comma, then one realid_hp entry per member, then the
        // death count. Battle 7 with r1 at 120 and r2 at 0 and damage_life 1 gives
        // "7,r1_120;r2_0,1". An empty list gives "7,,1".
        p.P = battle_id.ToString() + ",";

        //战斗后生命值
        int i = 0;
        int hp = 0;
        string team = string.Empty;
        for (i = 0; i < myteamHplist.Count; i++)
        {
            // The (int) cast drops any fraction of Hp, so 120.7 is sent as 120. Entries are
            // separated by ";", with none after the last.
            hp = (int)myteamHplist[i].Hp;
            team = myteamHplist[i].Realid + "_" + hp.ToString();
            p.P = p.P + team;
            if (i < myteamHplist.Count - 1)
            {
                p.P = p.P + ";";
            }
        }

        //死亡人数
        p.P = p.P + "," + damage_life.ToString();

        p.E = "12*" + judgeSys.Ins.dump_theMe_fight();
        p.setCallBack(unionSys.handle_union_battle_over);

        packMgr.Ins.limitSendPack(p);
    }

    //请求领取建造膜拜奖励
    public static void ask_get_worship_rwd()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "claimWorshipReward";
        p.setCallBack(unionSys.handle_get_worship_rwd);
        packMgr.Ins.limitSendPack(p);
    }

    //公会BOSS
    public static void ask_union_Boss()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "getBossData";
        p.setCallBack(unionSys.handle_union_Boss_info);
        packMgr.Ins.limitSendPack(p);
    }

    //装备拍卖
    public static void ask_equip_Auc_Data(string info)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "getAucData";
        // info passes through as P unchanged, so the caller builds its format.
        p.P = info;
        p.setCallBack(unionSys.handle_union_equip_Auc_Data);
        packMgr.Ins.limitSendPack(p);
    }

    //装备拍卖,要求出价
    public static void ask_equip_Auc(string info)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "aucEquip";
        p.P = info;
        p.setCallBack(unionSys.handle_equip_Auc);
        packMgr.Ins.limitSendPack(p);
    }


    //BOSS战中掉落的装备，此为c_id.   10002012_1|1000201_2
    public static void ask_boss_equip_data(string info)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "getEquipList";
        p.P = info;
        p.setCallBack(unionSys.handle_union_boss_equip_data);
        packMgr.Ins.limitSendPack(p);
    }

    //分配记录
    public static void ask_unionDistrRec(string info)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "getRecList";
        p.P = info;
        p.setCallBack(unionSys.handle_DistrRec);
        packMgr.Ins.limitSendPack(p);
    }

    //公会战，开始
    public static void ask_Star_UnionFight(string info)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        // The action here is BattleStart with a capital B, and P is the caller's info string.
        // ask_union_battle_start sends battleStart with only an E dump.
        p.A = "BattleStart";
        p.P = info;
        p.setCallBack(unionSys.handle_Start_UnionFight);
        packMgr.Ins.limitSendPack(p);
    }

    //装备排行榜数据
    public static void ask_Equip_Rank()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "union";
        p.A = "equipRank";
        p.setCallBack(unionSys.handle_Equip_Rank);
        packMgr.Ins.limitSendPack(p);
    }


    /**********************依子战场**********************/
    public static void ask_baby_yz_init()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "Expedition";
        p.A = "init";
        // The Expedition init reply goes to babyPackMgr.handle_baby_yz_blood. The other Expedition
        // replies here go to YZDataMag.
        p.setCallBack(babyPackMgr.handle_baby_yz_blood);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_yz_refresh()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "Expedition";
        p.A = "refresh";
        // The callback is an instance member of YZDataMag.Ins, so that instance must exist before
        // any of these Expedition requests are built.
        p.setCallBack(YZDataMag.Ins.CB_s_shuaxin);
        packMgr.Ins.limitSendPack(p);
    }

    //挑战
    public static void ask_yz_Bt_start(int startid, int worldid)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "Expedition";
        p.A = "start";
        p.P = startid.ToString() + "," + worldid.ToString();
        // E is "15*" plus dump_yz_start. ask_yz_Bt_over uses "16*" with the same dump_yz_start
        // call.
        p.E = "15*" + judgeSys.Ins.dump_yz_start();
        p.setCallBack(YZDataMag.Ins.CB_tiaozhan);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_yz_Bt_over(int playerID, List<PlayerHp_> myteamHplist, List<PlayerHp_> PkHplist, int isWin, int world_uuid)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "Expedition";
        p.A = "over";
        // P holds playerID, isWin, the own hp list, the opponent hp list and world_uuid. (9, [a at
        // 50], [b at 0, c at 30], 1, 4) gives "9,1,a_50,b_0;c_30,4".
        p.P = playerID.ToString() + "," + isWin.ToString() + ",";

        //战斗后生命值
        int i = 0;
        int hp = 0;
        string team = string.Empty;
        for (i = 0; i < myteamHplist.Count; i++)
        {
            // Hp is cast to int, so any fraction is dropped. Each list gets ";" between entries
            // but not after the last.
            hp = (int)myteamHplist[i].Hp;
            team = myteamHplist[i].Realid + "_" + hp.ToString();
            p.P = p.P + team;
            if (i < myteamHplist.Count - 1)
            {
                p.P = p.P + ";";
            }
        }

        // This comma separates the two hp lists. With both lists empty, P becomes "9,1,,,4", so
        // the field count stays fixed.
        p.P = p.P + ",";

        for (i = 0; i < PkHplist.Count; i++)
        {
            hp = (int)PkHplist[i].Hp;
            team = PkHplist[i].Realid + "_" + hp.ToString();
            p.P = p.P + team;
            if (i < PkHplist.Count - 1)
            {
                p.P = p.P + ";";
            }
        }

        p.P = p.P + "," + world_uuid.ToString();
        p.E = "16*" + judgeSys.Ins.dump_yz_start();
        p.setCallBack(YZDataMag.Ins.CB_S_YzPkOver);
        packMgr.Ins.limitSendPack(p);
    }

    public static void ask_yz_Bt_GetReward(int startid)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "Expedition";
        p.A = "getReward";
        // The reward is claimed by start id alone, and the reply goes to
        // YZDataMag.Ins.CB_GetReward.
        p.P = startid.ToString();
        p.setCallBack(YZDataMag.Ins.CB_GetReward);
        packMgr.Ins.limitSendPack(p);
    }

    /*******************************普通装备打造系统*********************************/
    //装备升级 info可以传数组【装备Id,升级次数】
    public static void ask_normal_equip_Up_Lvl(string info)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "Equip";
        p.A = "levelUp";
        // info passes through unchanged, so the NormalEquipSys callers own its layout.
        p.P = info;
        p.setCallBack(NormalEquipSys.DoEquipUpLvl);
        packMgr.Ins.limitSendPack(p);
    }

    //装备升星
    public static void ask_normale_equip_Up_Star(string info)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "Equip";
        p.A = "starUp";
        p.P = info;
        p.setCallBack(NormalEquipSys.DoEquipUpStar);
        packMgr.Ins.limitSendPack(p);
    }

    //装备穿上装备
    public static void ask_normale_equip_Up(string info)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "Equip";
        // Putting on and taking off both send the Equip/equip action with caller-built info. Only
        // the handler differs, DoEquipUp here and DoEquipDown in ask_normale_equip_Down, so
        // anything that tells them apart on the wire is in info.
        p.A = "equip";
        p.P = info;
        p.setCallBack(NormalEquipSys.DoEquipUp);
        packMgr.Ins.limitSendPack(p);
    }

    //装备卸下装备
    public static void ask_normale_equip_Down(string info)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "Equip";
        p.A = "equip";
        p.P = info;
        p.setCallBack(NormalEquipSys.DoEquipDown);
        packMgr.Ins.limitSendPack(p);
    }

    //出售装备
    public static void ask_normale_equip_Sell(string uuid)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "Equip";
        p.A = "sell";
        // The equipment uuid is sent as P unchanged, and the reply goes to DoSellEquip.
        p.P = uuid;
        p.setCallBack(NormalEquipSys.DoSellEquip);
        packMgr.Ins.limitSendPack(p);
    }

    //快速升级到满级
    public static void ask_normale_equip_lvl_To_Top(string info)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "Equip";
        // oneKeyLevelUp takes caller-built info in the same way as levelUp, and its reply goes to
        // DoLvlTotop.
        p.A = "oneKeyLevelUp";
        p.P = info;
        p.setCallBack(NormalEquipSys.DoLvlTotop);
        packMgr.Ins.limitSendPack(p);
    }

}
