/*
 * Keeps the player's union state and runs the union request and response cycle. Each ask_ method
 * shows the loading indicator and sends a gameModule request. The static handle_ callback forwards
 * to the matching do_ method, which hides the indicator and refreshes a UI panel or shows a notice
 * chosen by return code. Data arrives separately through the sync_ methods, which fill theUinion
 * and list_can_join. sync_union_data compares the pushed union id with is_join to fire join and
 * leave events that also log speakSys in or out of union chat.
 */
using UnityEngine;
using System.Collections;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Text;

public class unionSys : gameModulebase
{
    public List<mapBaseInfo> BossData = new List<mapBaseInfo>();
    public bool is_init = false;
    /// <summary>
    /// The player's own union; the sync_ methods write it, and the clientUnion helpers and UI
    /// panels read it.
    /// </summary>
    public clientUnion theUinion = new clientUnion();
    /// <summary>
    /// Replaced as a whole by sync_worldUnion_data; do_find_union_can_join hands it to the join
    /// panel.
    /// </summary>
    public List<unionBase> list_can_join = new List<unionBase>();

    private static unionSys _ins = null;
    public static unionSys Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new unionSys();

            }

            return _ins;
        }
    }

    /// <summary>
    /// Clearing is_init makes the next ask_union_init ask the server again.
    /// </summary>
    public override void re_login_game()
    {
        theUinion.clear();
        is_init = false;
    }
    public override void init()
    {

    }
    public  bool is_join_union()
    {
        return theUinion.is_join;
    }

    public int FunbeBossId = 10004;
    /// <summary>
    /// Optional receiver and method name notified by SendMessage after a successful init; both must
    /// be set for the call to happen.
    /// </summary>
    public GameObject Fun_JobInit;
    public string Fun_strInit = string.Empty;

    /// <summary>
    /// Receiver and method name that get the battle result from do_union_battle_over; both must be
    /// set.
    /// </summary>
    public GameObject CB_EndObj;
    public string CB_EndFun;
    /// <summary>
    /// The boss picked for ask_Start_UnionFight. do_Start_UnionFight reads its map, id, level and
    /// blood, so it must be set before that reply arrives.
    /// </summary>
    public UnionBoss Boss;
    /// <summary>
    /// Returns 0 when a request was sent and 1 when already initialised, in which case no loading
    /// indicator is shown.
    /// </summary>
    public int ask_union_init(int id = 0)
    {
       
        if (!is_init)
        {
            Loading.Ins.StartLoading();
            
            gameModule.ask_union_init();
            return 0;
        }
        else
        { 
            return 1;
        }
    }
    public void do_union_init(int succ, IDictionary netMsg, packItem pack)
    {
        // Loading stops first, for any code. On success is_join is copied to dailyLog as an int
        // and is_init is set, then the optional callback runs.
        Loading.Ins.StopLoading();
        if(succ == 0)
        {
            dailyLog.Ins.is_join_union = Convert.ToInt32(netMsg["is_join"]);
            is_init = true;
            if (Fun_JobInit != null && Fun_strInit != string.Empty)
                Fun_JobInit.SendMessage(Fun_strInit);
        }
    }
    /// <summary>
    /// Static entry used as the packet callback; it forwards to the singleton, as every handle_
    /// method in this class does.
    /// </summary>
    public static void handle_union_init(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_union_init(returnCode, d, pack);
    }

    //============================================
    public void ask_find_union_by_id(int id)
    {
        Loading.Ins.StartLoading();
        gameModule.ask_find_union_by_id(id);
    }
    public void do_find_union_by_id(int succ, IDictionary netMsg, packItem pack)
    {
        // The reply is ignored unless it succeeded and the search panel exists. Only the first
        // parsed union is shown, or null when none came back; the loading indicator stops either
        // way.
        if (succ == 0 && lgUnionMsg.Ins != null)
        {
            List<object> json_unions = netMsg["unions"] as List<object>;
            int size = json_unions.Count;
            List<unionBase> list = _param_union(json_unions);
            if (list.Count > 0)
                lgUnionMsg.Ins.UpdateAfterSearchUI(list[0]);
            else
                lgUnionMsg.Ins.UpdateAfterSearchUI(null);
        }
        Loading.Ins.StopLoading();
    }
    public static void handle_find_union_by_id(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_find_union_by_id(returnCode, d, pack);
    }

    //============================================
    public void ask_find_union_can_join()
    {
       Loading.Ins.StartLoading();
       gameModule.ask_find_union_can_join();
    }
    public void do_find_union_can_join(int succ, IDictionary netMsg, packItem pack)
    {
        // The reply itself isn't read; the panel gets list_can_join as last filled by
        // sync_worldUnion_data.
        Loading.Ins.StopLoading();
        if (succ == 0)
       {
           if(lgUnionMsg.Ins!=null)
           {
               lgUnionMsg.Ins.AfterInionJoinUnion(list_can_join);
           }


       }
       else
       {
       }
    }
    public static void handle_find_union_can_join(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_find_union_can_join(returnCode, d, pack);
    }

    //============================================
    public void ask_create_union(unionBase  union)
    {
        Loading.Ins.StartLoading();
        gameModule.ask_create_union(union);
    }
    public void do_create_union(int succ, IDictionary netMsg, packItem pack)
    {
        // 0 opens the success panel and 1 and 2 show notices; 3 and any other code only stop
        // loading.
        if(succ == 0 )
        {
            if(lgUnionMsg.Ins!=null)
            {
                lgUnionMsg.Ins.PopCreate_SuccessPanel();
            }
        }
        else if(succ == 1 )
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT162", 0);
        }
        else if(succ == 2)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.UnionNameIsUesd, 0);
        }
        else if(succ == 3)
        {
        }
        Loading.Ins.StopLoading();
    }
    public static void handle_create_union(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_create_union(returnCode, d, pack);
    }


    //============================================
    public void ask_modify_union(int icon_id, unionCondition con)
    {
       Loading.Ins.StartLoading();
       gameModule.ask_modify_union(icon_id,con);
    }
    public void do_modify_union(int succ, IDictionary netMsg, packItem pack)
    {
        // Only success refreshes the panel, and only if the panel exists.
        if(succ == 0 )
        {
            if(lgHaveUnionMsg.Ins!=null)
            {
                 lgHaveUnionMsg.Ins.AfterChangeSetUpdateUI();
            }
        }
        Loading.Ins.StopLoading();
    }
    public static void handle_modify_union(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_modify_union(returnCode, d, pack);
    }

    //============================================
    public void ask_modify_union_gonggao(string msg)
    {
       Loading.Ins.StartLoading();
       gameModule.ask_modify_union_gonggao(msg);
    }
    public void do_modify_union_gonggao(int succ, IDictionary netMsg, packItem pack)
    {
        if (succ == 0)
        {
           // Success refreshes the notice text shown in the union panel.
           lgHaveUnionMsg.Ins.AfterChangeWordUpdateUI();
        }
        Loading.Ins.StopLoading();
    }
    public static void handle_modify_union_gonggao(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_modify_union_gonggao(returnCode, d, pack);
    }


    //============================================
    public void ask_kick_union_member(int world_id)
    {
       Loading.Ins.StartLoading();
       gameModule.ask_kick_union_member(world_id);
    }
    public void do_kick_union_member(int succ, IDictionary netMsg, packItem pack)
    {
        // Success refreshes the member view if the panel exists; other codes only stop loading.
        if (succ == 0)
        {
            if(lgHaveUnionMsg.Ins!=null)
            {
                lgHaveUnionMsg.Ins.AfterKickSuccessUndateUI();
            }

        }
        Loading.Ins.StopLoading();
    }
    public static void handle_kick_union_member(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_kick_union_member(returnCode, d, pack);
    }


    //============================================
    // 任命副会长
    public void ask_appoint_union_member(int world_id, int pow)
    {
       Loading.Ins.StartLoading();
       gameModule.ask_appoint_union_member(world_id,pow);
    }
    public void do_appoint_union_member(int succ, IDictionary netMsg, packItem pack)
    {


        // 0 refreshes the panel and 5 shows the member-limit notice; other codes only stop
        // loading.
        if (succ == 0)
        {
           if(lgHaveUnionMsg.Ins!=null)
           {
               lgHaveUnionMsg.Ins.AfterSetSuccessUpdateUI();
           }

        }
        else if(succ == 5)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.UnionOldMemberLimit, 0);
        }
        Loading.Ins.StopLoading();
    }
    public static void handle_appoint_union_member(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_appoint_union_member(returnCode, d, pack);
    }


    //============================================
    public void ask_disband_union()
    {
       Loading.Ins.StartLoading();
    }
    public void do_disband_union(int succ, IDictionary netMsg, packItem pack)
    {
        Loading.Ins.StopLoading();
    }
    public static void handle_disband_union(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_disband_union(returnCode, d, pack);
    }


    //============================================
    public void ask_join_union(int gh_id)
    {
       Loading.Ins.StartLoading();
       gameModule.ask_join_union(gh_id);
    }
    public void do_join_union(int succ, IDictionary netMsg, packItem pack)
    {
        // Codes 0 to 7 each pick a response: 0 the success panel, 1 to 5 preset notices, and 6 and
        // 7 a notice formatted with a wait time from unionCfg. is_join isn't set here;
        // apply_union_ID sets it when sync_union_data later brings a positive id.
        if(succ == 0)
        {
            lgUnionMsg.Ins.PopSuccessJoinUnionPanel();
        }
        else if(succ == 1)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT162", 0);
        }
        else if(succ == 2)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT163", 0);
        }
        else if(succ ==3)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT164", 0);
        }
        else if(succ ==4)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT92", 0);
        }
        else if(succ ==5)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT165", 0);
        }
        else if( succ == 6)
        {
            unionCfg cfg = configDB.Ins.getConfig(ConfigType.UNION_CFG) as unionCfg;
            string str = "";
            str = string.Format(UIStringMag.inst.UnionNowLimitTime, cfg.leave_can_join_last_union_time);
            NoticeMsg.Ins.CallNoticeMsg1Prefab(str, 0);
            
        }
        else if (succ == 7)
        {
            unionCfg cfg = configDB.Ins.getConfig(ConfigType.UNION_CFG) as unionCfg;
            string str = "";
            str = string.Format(UIStringMag.inst.UnionNextLimitTime, cfg.leave_can_join_time);
            NoticeMsg.Ins.CallNoticeMsg1Prefab(str, 0);
        }
        Loading.Ins.StopLoading();
    }
    public static void handle_join_union(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_join_union(returnCode, d, pack);
    }


    //============================================
    public void ask_worship_union_member(int world_id)
    {
       Loading.Ins.StartLoading();
       gameModule.ask_worship_union_member(world_id);
    }
    public void do_worship_union_member(int succ, IDictionary netMsg, packItem pack)
    {
        // Success refreshes the member info view. Codes 6 and 3 show notices, and other failures
        // only stop loading.
        if (succ == 0)
        {
            if(lgHaveUnionMsg.Ins!=null)
            {
                lgHaveUnionMsg.Ins.AfterChoseMemberInfoUpdateUI();
            }
        }
        else 
        {
            if(succ == 6)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT158", 0);
            }
            
          if(succ==3)
          {
              NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.UnionLikeGodToMe, 0);
          }
        }
        Loading.Ins.StopLoading();
    }
    public static void handle_worship_union_member(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_worship_union_member(returnCode, d, pack);
    }
    public void ask_union_battle_start(int battle_id)
    {
       Loading.Ins.StartLoading();
       gameModule.ask_union_battle_start(battle_id);
    }
    public void do_union_battle_start(int succ, IDictionary netMsg, packItem pack)
    {
        Loading.Ins.StopLoading();
        // On success the game switches to fightState. MainGameLogic, if found, gets the dungeon
        // type 8, the boss level and the map from theUinion.fb, in that order, with
        // loadBattleScene last; missing receivers are tolerated.
        if(succ == 0)
        {
            dotaClient.Ins.ComeFrom = 1;
            dotaClient.Ins.mainState.changeState("fightState");

            GameObject mainGameObj = GameObject.Find("MainGameLogic");
            mapBaseInfo map = mapBaseDB.Ins.getMapBaseInfo(theUinion.fb.map_id);
            if (mainGameObj != null)
            {
                mainGameObj.SendMessage("SetDuType", 8, SendMessageOptions.DontRequireReceiver);
                mainGameObj.SendMessage("SetBossLav", theUinion.fb.boss_lvl, SendMessageOptions.DontRequireReceiver);
                mainGameObj.SendMessage("loadBattleScene", map, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    public static void handle_union_battle_start(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_union_battle_start(returnCode, d, pack);
    }
    public void ask_union_battle_over(int battle_id, List<PlayerHp_> My_life ,int damage_life)
    {
        Loading.Ins.StartLoading();
        gameModule.ask_union_battle_over(battle_id, My_life, damage_life);
    }
    public void do_union_battle_over(int succ, IDictionary netMsg, packItem pack)
    {
        Loading.Ins.StopLoading();
        // On success the rwd entry is parsed into rewardContent and converted into a js_map_over
        // whose r is 0. That result goes to CB_EndObj only if a receiver and method name are set;
        // other codes send nothing back.
        if(succ == 0)
        {
            object rwd_msg = netMsg["rwd"];
            rewardContent content = helpFunction.analyza_net_reward(rwd_msg);

            js_map_over over_msg;
            over_msg = new js_map_over();
            over_msg.r = succ;
            helpFunction.convert_reward_to_result_union(ref over_msg, content, succ);
            if (CB_EndObj != null && CB_EndFun != string.Empty)
            {
                CB_EndObj.SendMessage(CB_EndFun,over_msg);
            }
        }
        else
        {
        }
    }
    public static void handle_union_battle_over(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_union_battle_over(returnCode, d, pack);
    }

    //============================================
    // 膜拜领取大礼包
    public void ask_get_worship_rwd()
    {
       Loading.Ins.StartLoading();
       gameModule.ask_get_worship_rwd();
    }
    public void do_get_worship_rwd(int succ, IDictionary netMsg, packItem pack)
    {
        // Success refreshes the panel for the worship gift.
        if (succ == 0)
        {
           lgHaveUnionMsg.Ins.AfterGetLike_Big_Gold();
        }
        Loading.Ins.StopLoading();
    }
    public static void handle_get_worship_rwd(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_get_worship_rwd(returnCode, d, pack);
    }



    //============================================
    public void ask_quite_union()
    {
       Loading.Ins.StartLoading();
       gameModule.ask_quite_union();
    }
    public void do_quite_union(int succ, IDictionary netMsg, packItem pack)
    {
        // On success the leave event runs first: theUinion is cleared, is_init is reset and union
        // chat is logged out. The union panel and the avatar info window are updated after that.
        if (succ == 0)
        {
            // 你退出成功了
            _leave_union_event();
           if(lgHaveUnionMsg.Ins!=null)
           {
               lgHaveUnionMsg.Ins.AfterQuitUnion();
           }
           if (PopInformationWindow.ins.AvatarInfo != null)
           {
               PopInformationWindow.ins.AvatarInfo.QuitUnionButton.SetActive(false);
               PopInformationWindow.ins.AvatarInfo.UnionName.text = UIStringMag.inst.UnionEmpty;
               PopInformationWindow.ins.AvatarInfo.UnionID.text = UIStringMag.inst.UnionEmpty;
           }
        }
        Loading.Ins.StopLoading();
    }
    public static void handle_quite_union(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_quite_union(returnCode, d, pack);
    }



    //============================================
    public void ask_add_union_fb_times()
    {
       Loading.Ins.StartLoading();
       gameModule.ask_add_union_fb_times();
    }
    public void do_add_union_fb_times(int succ, IDictionary netMsg, packItem pack)
    {
        // 0 refreshes the panel and 3 and 4 show notices; 1, 2 and other codes only stop loading.
        if(succ == 0)
        {
            if(lgHaveUnionMsg.Ins!=null)
            {
                lgHaveUnionMsg.Ins.AfterAddTimeUpdateUI();
            }
        }
            else if(succ == 1)
        {
            
        }

            else if(succ == 2)
        {
            
        }
            else if(succ == 3)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT21", 0);
        }
            else if (succ == 4)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.UNionAddFubenTimeIsEmpty, 0);
        }
        Loading.Ins.StopLoading();
    }
    public static void handle_add_union_fb_times(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_add_union_fb_times(returnCode, d, pack);
    }



    //============================================
    // 主界面信息刷新
    public void ask_member_new_info()
    {
       Loading.Ins.StartLoading();
       gameModule.ask_member_new_info();
    }
    public void do_member_new_info(int succ, IDictionary netMsg, packItem pack)
    {
        // Members arrive with last_login in the seventh field, so update_member_last_login is used
        // instead of update_member.
        if(succ == 0)
        {
            // 刷新玩家列表与下线期限
            theUinion.update_member_last_login(netMsg["members"]);
            if(lgHaveUnionMsg.Ins!=null)
            {
                lgHaveUnionMsg.Ins.AfterManageMember();
            }
        }
        else
        {
        }
        Loading.Ins.StopLoading();
    }
    public static void handle_member_new_info(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_member_new_info(returnCode, d, pack);
    }
    /// <summary>
    /// is_join is set before the chat call. ask_login_union_speak then either sends the union login
    /// at once or defers it until the world channel is entered.
    /// </summary>
    private void _join_union_event()
    {
        theUinion.is_join = true;
        // for speak, fujia hy lt
        speakSys.Ins.ask_login_union_speak();
    }

    /// <summary>
    /// Resetting is_init forces a fresh ask_union_init after leaving.
    /// </summary>
    private void _leave_union_event()
    {
        theUinion.clear();
        is_init = false;
        // for speak, tuichu hy lt
        speakSys.Ins.ask_logout_union_speak();
    }
    /// <summary>
    /// Compares the pushed id with is_join. A positive id when not joined fires the join event, and
    /// while joined it changes only ID. 0 while joined fires the leave event, closes the panel and
    /// shows a notice; 0 when not joined, and negative ids, do nothing more. ID always ends as id,
    /// so 0 then 57 joins and 57 then 0 leaves.
    /// </summary>
    private void apply_union_ID(int id)
    {
        if (id > 0)
        {
            // join union
            if (theUinion.is_join)
            {
                // 加入的别的国会
            }
            else
            {   // add new union
                // ID is stored before the join event because ask_login_union_speak builds the
                // union channel from it.
                theUinion.union.ID = id;
                _join_union_event();
            }
        }
        else if (id == 0)
        {
            if (theUinion.is_join)
            {   // leave union
                _leave_union_event();
                if(lgHaveUnionMsg.Ins!=null)
                    lgHaveUnionMsg.Ins.ClosePanel();
                NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.UnionQuitSuccess, 0);
            }

        }
        else
        {
        }

        theUinion.union.ID = id;
    }
    public void ask_union_Boss_Info()
    {
        Loading.Ins.StartLoading();
       gameModule.ask_union_Boss();
    }
    public void do_union_Boss_info(int succ, System.Collections.IDictionary netMsg, packItem pack)
    {
        // The boss data comes from sync_union_boss_info; success only refreshes the dungeon panel.
        if (succ == 0)
        {
            lgClanDungeonMag.ins.FubenPanelUpdateUI();
        }
        else
        {
            
        }
        Loading.Ins.StopLoading();
    }
    public static void handle_union_Boss_info(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_union_Boss_info(returnCode, d, pack);
    }
    public void ask_union_equip_Auc_Data(int _BossId, int _EquipId)
    {
        Loading.Ins.StartLoading();
        // Both values go as one comma-joined string, e.g. boss 3 and equip 12 give "3,12".
        string tmpData = _BossId.ToString() + "," + _EquipId.ToString();
        gameModule.ask_equip_Auc_Data(tmpData);
    }
    public void do_union_equip_Auc_Data(int succ, System.Collections.IDictionary netMsg, packItem pack)
    {
        if (succ == 0)
        {
            lgClanDungeonMag.ins.Ask_Auc_Data_UpdateUI();
        }
        else
        { 

        }
        Loading.Ins.StopLoading();
    }
    public static void handle_union_equip_Auc_Data(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_union_equip_Auc_Data(returnCode, d, pack);
    }
    public void ask_union_boss_equip_data(int _BossId)
    {
        Loading.Ins.StartLoading();
        string tmpData = _BossId.ToString();
        gameModule.ask_boss_equip_data(tmpData);
    }
    public void do_union_boss_equip_data(int succ, System.Collections.IDictionary netMsg, packItem pack)
    {
        if (succ == 0)
        {
            lgClanDungeonMag.ins.OpenRewardUpdateUI();

        }
        else
        {

        }
        Loading.Ins.StopLoading();
    }
    public static void handle_union_boss_equip_data(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_union_boss_equip_data(returnCode, d, pack);
    }
    public void ask_equip_auc(int _BossId, int _EquipId, int _Score)
    {
        Loading.Ins.StartLoading();
        // The bid is sent as "boss,equip,score", e.g. "3,12,500".
        string tmpData = _BossId.ToString() + "," + _EquipId.ToString() + "," + _Score.ToString();
        gameModule.ask_equip_Auc(tmpData);
    }
    public void do_equip_Auc(int succ, System.Collections.IDictionary netMsg, packItem pack)
    {
        // On success both the auction list and the bid-result view refresh; codes 1, 2 and others
        // only stop loading.
        if (succ == 0)
        { 
            
            lgClanDungeonMag.ins.Ask_Auc_UpdateUI();
            lgClanDungeonMag.ins.AucSuccessUpdateUI();
        }
        else
        {
            if (succ == 1)
            {
               
            }
            else if (succ == 2)
            {
                
            }
        }
        Loading.Ins.StopLoading();
    }
    public static void handle_equip_Auc(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_equip_Auc(returnCode, d, pack);
    }
    public void ask_DistrRec(int _BossId)
    {
        Loading.Ins.StartLoading();
        string tmpData = _BossId.ToString();
        gameModule.ask_unionDistrRec(tmpData);
    }
    public void do_DistrRec(int succ, System.Collections.IDictionary netMsg, packItem pack)
    {
        if (succ == 0)
        {
            lgClanDungeonMag.ins.AucDataUpdateUI();
        }
        else
        {

        }
        Loading.Ins.StopLoading();
    }
    public static void handle_DistrRec(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_DistrRec(returnCode, d, pack);
    }
    public void ask_Start_UnionFight(int _BossId)
    {
        Loading.Ins.StartLoading();
        string tmpData = _BossId.ToString();
        gameModule.ask_Star_UnionFight(tmpData);
    }
    public void do_Start_UnionFight(int succ, System.Collections.IDictionary netMsg, packItem pack)
    {
        // Success enters fightState and sends MainGameLogic the dungeon type 8 plus the id, level,
        // current blood and map of Boss, then sets UnionBossEnd. Code 6 shows one notice and every
        // other failure shows another.
        if (succ == 0)
        {
            dotaClient.Ins.ComeFrom = 1;
            dotaClient.Ins.mainState.changeState("fightState");

            GameObject mainGameObj = GameObject.Find("MainGameLogic");
            mapBaseInfo map = mapBaseDB.Ins.getMapBaseInfo(Boss.Map_Id);
            if (mainGameObj != null)
            {
                mainGameObj.SendMessage("SetDuType", 8, SendMessageOptions.DontRequireReceiver);
                mainGameObj.SendMessage("SetBossId", Boss.Boss_Id, SendMessageOptions.DontRequireReceiver);
                mainGameObj.SendMessage("SetBossLav", Boss.Boss_Lvl, SendMessageOptions.DontRequireReceiver);
                mainGameObj.SendMessage("SetBossNowHp", Boss.Boss_Blood, SendMessageOptions.DontRequireReceiver);
                mainGameObj.SendMessage("loadBattleScene", map, SendMessageOptions.DontRequireReceiver);
            }
            dotaClient.Ins.UnionBossEnd = true;
        }
        else if (succ == 6)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT181", 0);
        }
        else
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT180", 0);
        }
        Loading.Ins.StopLoading();
    }
    public static void handle_Start_UnionFight(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_Start_UnionFight(returnCode, d, pack);
    }
    /// <summary>
    /// Unlike the other requests this one doesn't start the loading indicator, though do_Equip_Rank
    /// stops it.
    /// </summary>
    public void ask_Equip_Rank()
    {
        gameModule.ask_Equip_Rank();
    }
    public void do_Equip_Rank(int succ, System.Collections.IDictionary netMsg, packItem pack)
    {
        if (succ == 0)
        {
            // Success stores the boss, equip and rank of the player's current bid before
            // refreshing the panel.
            theUinion.Auc_BossID = Convert.ToInt32(netMsg["boss_id"]);
            theUinion.Auc_EquipID = Convert.ToInt32(netMsg["equip_id"]);
            theUinion.Auc_Rank = Convert.ToInt32(netMsg["rank"]);
            lgClanDungeonMag.ins.Ask_UpdateUI();
        }
        else
        {

        }
        Loading.Ins.StopLoading();
    }
    public static void handle_Equip_Rank(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_Equip_Rank(returnCode, d, pack);
    }
    public void sync_playerUnion_data(object netData)
    {
        IDictionary json_s = netData as IDictionary;

        // Copies the player's dungeon and worship counters, union coin and score; the coin goes to
        // theMe only when it exists.
        theUinion.fb.boss_lvl = Convert.ToInt32(json_s["battle_level"]);
        theUinion.fb.boss_refresh_times = Convert.ToInt32(json_s["battle_count"]);
        theUinion.total_mb = Convert.ToInt32(json_s["worship_coin"]);
        theUinion.mb_times = Convert.ToInt32(json_s["worship_count"]);
        if (dotaClient.Ins.theMe != null)
        {
            dotaClient.Ins.theMe.unionCoin = Convert.ToInt32(json_s["union_coin"]);
        }
        theUinion.Union_Score = Convert.ToInt32(json_s["union_score"]);
    }
    public void sync_union_data(object netData)
    {
        IDictionary json_s = netData as IDictionary;

        // apply_union_ID runs before any field is written, so join or leave is judged against the
        // previous is_join. After a leave, theUinion is cleared and then refilled from this same
        // message.
        int id = Convert.ToInt32(json_s["id"]);
        apply_union_ID(id);

        theUinion.set_union_name(Convert.ToString(json_s["name"]));
        theUinion.set_union_icon(Convert.ToInt32(json_s["icon"]));
        theUinion.set_union_lvl(Convert.ToInt32(json_s["level"]));
        theUinion.set_union_condition(Convert.ToInt32(json_s["type"]));
        theUinion.set_union_con_lvl(Convert.ToInt32(json_s["minLv"]));
        theUinion.set_union_max_count(Convert.ToInt32(json_s["maxCount"]));
        theUinion.set_union_cur_count(Convert.ToInt32(json_s["currentCount"]));
        theUinion.set_union_reflash_playername(Convert.ToString(json_s["refreshPlayerName"]));

        // The notice arrives as Base64 of UTF-8 text. Invalid Base64 throws FormatException and
        // stops the sync before members are read.
        string tmpNotice = Convert.ToString(json_s["notice"]);
        byte[] bytes_char_noti = Convert.FromBase64String(tmpNotice);
        string str_noti = System.Text.Encoding.UTF8.GetString(bytes_char_noti);

        theUinion.set_union_notice(str_noti);

        theUinion.set_union_id(id);

        theUinion.update_member(json_s["members"]);
        // The union panel is refreshed only while it is open.
        if(lgHaveUnionMsg.Ins !=null && lgHaveUnionMsg.Ins.IsOpen)
        {
            lgHaveUnionMsg.Ins.ComeInfoUnion();
        }
    }
    /// <summary>
    /// Builds one unionBase per dictionary entry, with its notice decoded from Base64 UTF-8 and its
    /// icon resolved through set_icon; an empty list gives an empty result.
    /// </summary>
    private List<unionBase> _param_union(List<object> list)
    {
        List<unionBase> output_unions = new List<unionBase>() ;
        int size = list.Count;
        for (int i = 0; i < size; i++)
        {
            IDictionary _item_union_ = list[i] as IDictionary;
            unionBase _union = new unionBase();
            _union.ID = Convert.ToInt32(_item_union_["id"]);
            _union.name = Convert.ToString(_item_union_["name"]);
            _union.icon_id = Convert.ToInt32(_item_union_["icon"]);
            _union.lvl = Convert.ToInt32(_item_union_["level"]);
            _union.condition.condition = Convert.ToInt32(_item_union_["type"]);
            _union.condition.param = Convert.ToInt32(_item_union_["minLv"]);
            _union.maxCount = Convert.ToInt32(_item_union_["maxCount"]);
            _union.curCount = Convert.ToInt32(_item_union_["currentCount"]);
            string tmpNotice = Convert.ToString(_item_union_["notice"]);
            byte[] bytes_char_noti = System.Convert.FromBase64String(tmpNotice);
            string str_noti = System.Text.Encoding.UTF8.GetString(bytes_char_noti);
            _union.declaration = str_noti;
            _union.set_icon(_union.icon_id);
            output_unions.Add(_union);
        }
        return output_unions;
    }
    public void sync_worldUnion_data(object netData)
    {
        IDictionary json_s = netData as IDictionary;
        // The old list is cleared and then replaced by a new one, so any earlier reference to it
        // ends up empty.
        list_can_join.Clear();
        List<object> list1 = json_s["canJoin"] as List<object>;
        list_can_join = _param_union(list1);
    }

    public void sync_union_boss_info(object netData)
    {
        List<object> tmpList = netData as List<object>;
        int size = tmpList.Count;
        // Replaces the boss list with one entry per pushed item; drop_times isn't set.
        theUinion.UnionBossList.Clear();
        for (int i = 0; i < size; i++)
        {
            UnionBoss boss = new UnionBoss();
            IDictionary _item_json_ = tmpList[i] as IDictionary;
            boss.Union_Id = Convert.ToInt32(_item_json_["union_id"]);
            boss.Boss_Id = Convert.ToInt32(_item_json_["boss_id"]);
            boss.Map_Id = Convert.ToInt32(_item_json_["map_id"]);
            boss.Boss_Blood = Convert.ToDouble(_item_json_["boss_blood_now"]);
            string playerName = Convert.ToString(_item_json_["last_kill_player"]);
            boss.Last_Key_Player =  playerName;
            boss.Boss_Lvl = Convert.ToInt32(_item_json_["boss_lv"]);
            boss.Dead_Time = Convert.ToInt32(_item_json_["dead_time"]);
            theUinion.UnionBossList.Add(boss);
        }
    }

    public void sync_union_equip_Auc_Data(object netData)
    {
        List<object> tmpList = netData as List<object>;
        int size = tmpList.Count;
        theUinion.UnionAucDatalist.Clear();
        for (int i = 0; i < size; i++)
        {

            AucData _Data = new AucData();
            IDictionary _item_json_ = tmpList[i] as IDictionary;
            _Data.Union_Id = Convert.ToInt32(_item_json_["union_id"]);
            _Data.Boss_Id = Convert.ToInt32(_item_json_["boss_id"]);
            _Data.Equip_Id = Convert.ToInt32(_item_json_["equip_id"]);
            _Data.Player_name = Convert.ToString(_item_json_["player_name"]);
            _Data.Score = Convert.ToInt32(_item_json_["score"]);
            _Data.Player_Id = Convert.ToInt32(_item_json_["player_id"]);
            _Data.Player_Lvl = Convert.ToInt32(_item_json_["player_lv"]);
            _Data.Player_Job = Convert.ToInt32(_item_json_["player_prof"]);
            theUinion.UnionAucDatalist.Add(_Data);
        }
        // Sorted by Score descending, e.g. bids of 300 and 500 list 500 first.
        theUinion.UnionAucDatalist.Sort(delegate (AucData left, AucData right)
        {
            return (int)(right.Score - left.Score);
        });
    }
    public void sync_union_Boss_Equip_Data(object netData)
    {
        List<object> tmpList = netData as List<object>;
        int size = tmpList.Count;
        // Replaces the loot list, with qtt stored as Count.
        theUinion.UnionBossEquipList.Clear();
        for(int i = 0; i < size; i++)
        {
            BossEquipInfo _Info = new BossEquipInfo();
            IDictionary _item_json_ = tmpList[i] as IDictionary;
            _Info.Boss_id = Convert.ToInt32(_item_json_["boss_id"]);
            _Info.Equip_Id = Convert.ToInt32(_item_json_["equip_id"]);
            _Info.Count = Convert.ToInt32(_item_json_["qtt"]);
            _Info.Max_score = Convert.ToInt32(_item_json_["max_score"]);
            theUinion.UnionBossEquipList.Add(_Info);
        }

    }
    public void sync_union_DistrRec_Data(object netData)
    {
        List<object> tmpList = netData as List<object>;
        int size = tmpList.Count;
        // Replaces the distribution records, keeping the server's order.
        theUinion.UnionDistrRecList.Clear();
        for(int i = 0; i < size; i++)
        {
            DistrRecInfo _Info = new DistrRecInfo();
            IDictionary _item_json_ = tmpList[i] as IDictionary;
            _Info.Boss_id = Convert.ToInt32(_item_json_["boss_id"]);
            _Info.Equip_id = Convert.ToInt32(_item_json_["equip_id"]);
            _Info.PlayerName = Convert.ToString(_item_json_["player_name"]);
            _Info.Score = Convert.ToInt32(_item_json_["score"]);
            _Info.DistrTime = Convert.ToInt32(_item_json_["time"]);
            theUinion.UnionDistrRecList.Add(_Info);
        }
    }
    public void sync_union_TheMe_Auc_Info(object netData)
    {
        IDictionary json_s = netData as IDictionary;
        // Stores the boss, equip and score of the player's own bid.
        theUinion.Auc_BossID = Convert.ToInt32(json_s["boss_id"]);
        theUinion.Auc_EquipID = Convert.ToInt32(json_s["equip_id"]);
        theUinion.Auc_Score = Convert.ToInt32(json_s["score"]);
    }
    public void sync_union_Baby_blood(object netData)
    {
        // Each entry gives a realid and an hp. The hp, -1 included, is written to Union_Blood of
        // the matching role, and unmatched ids are logged and skipped.
        List<object> jsonList = netData as List<object>;
        int count = jsonList.Count;
        for(int i = 0; i < count; i++)
        {
            IDictionary json_S = jsonList[i] as IDictionary;
            int realid = Convert.ToInt32(json_S["realid"]);
            int hp = Convert.ToInt32(json_S["hp"]);
            normalRoleBase roleBase = Baby_Union_blood(realid);
            if(roleBase != null)
            {
                if (hp == -1)
                {
                    roleBase.Union_Blood = -1;
                }
                else
                {
                    roleBase.Union_Blood = hp;
                }
            }
            else
            {
                Debug.LogError("服务器发送的realid查询不到该宝宝");
            }
        }
    }
    private normalRoleBase Baby_Union_blood(int realid)
    {
        // realid 0 means the player. Otherwise the first summoned baby with that real id is
        // returned, or null when none match or the baby isn't summoned.
        if(realid == 0)
        {
            return dotaClient.Ins.theMe;
        }
        for(int i = 0; i < babyPackMgr.Ins.list_baby_SB.Count; i++)
        {
            if(realid == babyPackMgr.Ins.list_baby_SB[i].get_real_id() && babyPackMgr.Ins.list_baby_SB[i].is_call)
            {
                return babyPackMgr.Ins.list_baby_SB[i];
            }
        }
        return null;
    }
   
    public void sync_union_equip_Get_PopInfo(object netData)
    {
        IDictionary json_s = netData as IDictionary;
        // Records the won equipment id and raises the flag that clientUnion.PopGetEquipInfo later
        // consumes.
        if (Ins.theUinion != null)
        {
            Ins.theUinion.GetEquipId = Convert.ToInt32(json_s["equipId"]);
            Ins.theUinion.GetEquipPopInfo = true;
        }
    }
}
