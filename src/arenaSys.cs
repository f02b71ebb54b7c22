/*
 * Holds the client's arena state in a singleton that is created on first use, and carries it
 * between outgoing requests and server replies. The ask_ methods pass requests to gameModule, and
 * several of them show the loading screen first. The static handle_ methods take the replies, stop
 * the loading screen in most cases and hand off to matching do_ methods. Those parse dictionary
 * payloads into ranks, fight counts, battle reports, opponents and rank lists, then broadcast
 * events, update the PVP UI or message a registered GameObject. pkPlayer builds an opponent's team
 * from network data, and BabyCallConfig with goddessData keeps call costs and hero soul data keyed
 * by real id.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class arenaSys
{
    /// <summary>
    /// Created on the first read of Ins and kept for the rest of the session; re_login_game resets
    /// its contents but never replaces the instance.
    /// </summary>
    private static arenaSys _ins = null;
    public static  arenaSys Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new arenaSys();
            }
            return arenaSys._ins;
        }
    }
    /// <summary>
    /// Number of paid refreshes bought so far; reflashNeedDiamand prices the next one from it, and
    /// ask_time_reflash sets it back to zero.
    /// </summary>
    public int curReflashTimes;
    public int     lastPkTime;
    public int NextOpenTime;
    public int     p_reflashNeedDiamand = 10;
    /// <summary>
    /// Ceiling that curFightTimes is reset to by ask_time_reflash and by a successful arena
    /// refresh.
    /// </summary>
    public int     fightTimesMax = 5;
    public int     curFightTimes = 1;

    public int  curRank = 2;
    public int  topRank = 1000;
    public int  continueWinTimes = 122;
    /// <summary>
    /// Callback target for fight start and fight end: handle_pk_with_player sends it an int code (0
    /// on success), and do_arena_over sends it a PKReward_. Nothing is sent unless QS_Fun is also
    /// non-empty.
    /// </summary>
    public          GameObject QS_PK_OBJ;
    public  string QS_Fun = string.Empty;
    public int    pkTimeSpace = 600;
    public int mapID = 10002;
    public int YzmapID = 10005;
    public int FightFriendmapID = 10002;
    public int thisTime;
    public string             toNextRelashTime;
    #region 元素
    public List<pkPlayer> list_pkPlayer =             new List<pkPlayer>();
    public List<arenaDescribe> list_fight_describe =  new List<arenaDescribe>();
    public List<playerRank> list_playerRank =         new List<playerRank>();
    public bool is_init_net;
    /// <summary>
    /// Opponent passed to Fun_Job's Fun_Str method after a successful revenge request; all three
    /// fields must be set for the message to go out.
    /// </summary>
    public pkPlayer PKPlayer;
    public GameObject Fun_Job;
    public string Fun_Str = string.Empty;
    /// <summary>
    /// Life multiplier for arena fights. It is applied to each loaded opponent and to the local JJC
    /// team in onEnter, and onLeave divides it back out.
    /// </summary>
    public	float   lifeModify = 5f;
    public int maxPlayerRankCount = 20;
    public int fightDesCount = 10;
    /// <summary>
    /// Clears every cached list and sets both ranks to 10000. It also clears is_init_net, which
    /// do_arena_init sets again only after a successful init reply.
    /// </summary>
    public void re_login_game()
    {
        is_init_net = false;
        list_pkPlayer.Clear();
        list_fight_describe.Clear();
        list_playerRank.Clear();
        topRank = 10000; curRank = 10000;
    }
    /// <summary>
    /// 进入竞技场修改品质
    /// </summary>
    public void onEnter()
    {
        teamr team = teamMgr.Ins.get_team_by_JJC();
        if (team == null)
        {
            return;
        }
        List<normalRoleBase> list_team = team.roles;
        foreach (normalRoleBase role in list_team)
        {
            if (null == role)
            {
                continue;
            }

                role.prop.life *= this.lifeModify;
        }
    }
    /// <summary>
    /// Undoes onEnter by dividing each role's life by the same lifeModify. If lifeModify changes
    /// between the two calls, life does not return to its old value.
    /// </summary>
    public void onLeave()
    {
        teamr team = teamMgr.Ins.get_team_by_JJC();
        if (team == null)
        {
            return;
        }
        List<normalRoleBase> list_team = team.roles;
        foreach (normalRoleBase role in list_team)
        {
            if (null == role)
            {
                continue;
            }

                role.prop.life /= this.lifeModify;
        }
    }
    public void update()
    {
        Debug.Log("pk time is :" + Time.time);
    }

    /// <summary>
    /// Fills the opponent list with five references to one entry built from the local hero and the
    /// shared fighting-baby list, then broadcasts PK_LIST_UPDATE as if a server list had arrived.
    /// </summary>
    public void testPKPlayer()
    {
        list_pkPlayer.Clear();
        heroBase me = dotaClient.Ins.theMe;
        pkPlayer p = new pkPlayer();
        p.player = me;
        p.list_baby = babyPackMgr.Ins.list_fightBabys;
        list_pkPlayer.Add(p);
        list_pkPlayer.Add(p);
        list_pkPlayer.Add(p);
        list_pkPlayer.Add(p);
        list_pkPlayer.Add(p);

        gameEventCenter.Broadcast(gameEventCenter.PK_LIST_UPDATE);
    }
    /// <summary>
    /// Linear scan that returns the first opponent whose world_uuid equals id, or null when none
    /// matches or the list is empty.
    /// </summary>
    public pkPlayer getPKPlayer(int id)
    {
        for (int i = list_pkPlayer.Count, j = 0; j < i; j++)
        {
            pkPlayer p = list_pkPlayer[j];
            if (p.world_uuid == id)
            {
                return p;
            }
        }
        return null;
    }
    /// <summary>
    /// Local reset of the refresh counter and the fight count, with no server request.
    /// </summary>
    public void ask_time_reflash()
    {
        curReflashTimes = 0;
        curFightTimes = fightTimesMax;
    }

    /// <summary>
    /// Price of the next refresh, taken from the JJC buy config: base + delta × (curReflashTimes +
    /// 1), held at base + delta × maxTimes once curReflashTimes reaches maxTimes. With base 10,
    /// delta 5 and maxTimes 3, counts 0, 1 and 2 cost 15, 20 and 25, and every count from 3 up
    /// costs 25.
    /// </summary>
    public int reflashNeedDiamand
    {
        get
        {
            buyCfg bc = configDB.Ins.getConfig((int)cfgType.CFG_BUY) as buyCfg;
            int cost =  bc.jjcCfg.price.baseValue + bc.jjcCfg.price.delta * (this.curReflashTimes + 1);
            if (this.curReflashTimes >= bc.jjcCfg.maxTimes)
            {
                cost = bc.jjcCfg.price.baseValue + bc.jjcCfg.price.delta * bc.jjcCfg.maxTimes;
            }
            return cost;
        }
        // Assignments land in p_reflashNeedDiamand, which the getter does not read; the price
        // always comes from the config.
        set
        {
            p_reflashNeedDiamand = value;
        }
    }
    /// <summary>
    /// Read from the buy config on every access, so it follows config reloads without any cached
    /// copy.
    /// </summary>
    public int reflashTimesMax
    {
        get
        {
            buyCfg bc = configDB.Ins.getConfig((int)cfgType.CFG_BUY) as buyCfg;
            int max = bc.jjcCfg.maxTimes;
            return max;
        }
    }
    #endregion
    #region 请求协议
    /// <summary>
    /// 初始化竞技场
    /// </summary>
    public void ask_arena_init()
    {
        gameModule.ask_arena_init();
    }
    /// <summary>
    /// 列出可pk的玩家名单
    /// </summary>
    /// 
    public void ask_pk_man_list()
    {
        gameModule.ask_pk_man_list();
    }
    /// <summary>
    /// 重掷新pk的名单
    /// </summary>
    public void ask_reflash_pk_man_list()
    {
        gameModule.ask_reflash_pk_man_list();
    }
    /// <summary>
    /// 和一个玩家pk
    /// </summary>
    /// 
    public void ask_pk_with_player(int playerID)
    {
        // The loading screen shown here is closed by handle_pk_with_player when the reply arrives.
        Loading.Ins.StartLoading();
        gameModule.ask_pk_with_player(playerID);
    }
    public void ask_pk_with_player_revenge(int playerID)
    {
        Loading.Ins.StartLoading();
        gameModule.ask_pk_with_player_revenge(playerID);
    }

    /// <summary>
    /// Unlike the other fight requests, this one and the battle-over request that follows do not
    /// show the loading screen.
    /// </summary>
    public void ask_Yzpk_with_player(int playerID, int worldid)
    {
        gameModule.ask_yz_Bt_start(playerID, worldid);
    }

    public void ask_YzpkEnd_with_player(int playerID, List<PlayerHp_> myteamHplist, List<PlayerHp_> PkHplist, int isWin, int world_uuid)
    {
        gameModule.ask_yz_Bt_over(playerID, myteamHplist, PkHplist, isWin, world_uuid);
    }

    public void ask_Yz_GetReward(int yzID)
    {
        Loading.Ins.StartLoading();
        gameModule.ask_yz_Bt_GetReward(yzID);
    }
    /// <summary>
    /// 刷新竞技场
    /// </summary>
    public void ask_reflashArena()
    {
        Loading.Ins.StartLoading();
        gameModule.ask_reflashArena();
    }
    public void ask_reflashJJC()
    {
        Loading.Ins.StartLoading();
        gameModule.ask_reflashJJC();
        
    }
    /// <summary>
    /// 请求竞技场结算
    /// </summary>
    /// <param name="playerID">玩家ID</param>
    /// <param name="win">输赢</param>
    /// <param name="time">时间</param>
    public void ask_arena_over(int playerID, int win, int time)
    {
        gameModule.ask_arena_over(playerID, win, time);
    }
    #endregion
    #region 处理协议
    /// <summary>
    /// Releases each opponent and nulls its slot before clearing the list, so that the opponents'
    /// babies are released too (see pkPlayer.Release).
    /// </summary>
    private void deletePKPlayer()
    {
        for (int i = list_pkPlayer.Count, j = 0; j < i; j++)
        {
            pkPlayer p = list_pkPlayer[j];
            p.Release();
            list_pkPlayer[j] = null;
        }
        list_pkPlayer.Clear();
    }
    /// <summary>
    /// A non-zero succ logs the code and returns with no state changed; only code 1 also shows a
    /// notice to the player. On success it rebuilds the battle reports from "rpt", sets rank, fight
    /// count, next refresh time and win streak, broadcasts ARENA_INIT and then closes the loading
    /// screen.
    /// </summary>
    public  void do_arena_init(int succ, IDictionary d)
    {
        if (succ != 0)
        {
            Debug.LogError(UIStringMag.inst.JJC_Init_Error + succ);
            if (succ == 1)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("AC1", (int)FreeNoticeType.Nmt_Nomal);
            }
            return;
        }
       
        // Set before the payload is parsed, so it reads true even if parsing later throws.
        is_init_net = true;
        list_fight_describe.Clear();
        this.curRank = System.Convert.ToInt32(d["mr"]);
        this.curFightTimes = System.Convert.ToInt32(d["c"]);
        List<object> report = d["rpt"] as List<object>;
        List<object> ranklist = d["rks"] as List<object>;
        for (int i = 0; i < report.Count; i++)
        {
            IDictionary ro = (IDictionary)report[i];
            arenaDescribe ad = new arenaDescribe();
            ad.pkType = System.Convert.ToInt32(ro["t"]);
            ad.playerName = System.Convert.ToString(ro["n"]);
            ad.World_Id = System.Convert.ToInt32(ro["world_id"]);
            int ret = System.Convert.ToInt32(ro["res"]);
            ad.win = (ret == 1) ? true : false;
            ad.curRank = System.Convert.ToInt32(ro["r"]);
            ad.rankType = System.Convert.ToInt32(ro["rs"]);
            // Quality is optional in a report entry; when it is missing, the describe object keeps
            // its default.
            object o = ro["q"];
            if (o != null)
            ad.quality = System.Convert.ToInt32(ro["q"]);
            list_fight_describe.Add(ad);
        }
        this.toNextRelashTime = System.Convert.ToString(d["rt"]);
        this.continueWinTimes = System.Convert.ToInt32(d["wt"]);
        gameEventCenter.Broadcast(gameEventCenter.ARENA_INIT);

        dotaClient.Ins.SetJJCreflashtTime();

        Loading.Ins.StopLoading();
    }
    public  void do_pk_man_list(int succ, IDictionary d)
    {
        if (succ != 0)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AC5", (int)FreeNoticeType.Nmt_Nomal);
            return;
        }

      
        
        // The previous opponents are dropped here without Release, unlike deletePKPlayer.
        list_pkPlayer.Clear();
        System.GC.Collect();
      
       
        List<object> ranklist = d["op"] as List<object>;
        for (int i = 0; i < ranklist.Count; i++)
        {
            IDictionary ro = (IDictionary)ranklist[i];
            // Each entry becomes a full opponent with its rank from "rk". The babies are scaled by
            // modfiy_team_life, which does not touch the player, so the player's own life is
            // multiplied on the next line. Dropping either line would leave that part of the team
            // unscaled.
            pkPlayer p = helpFunction.create_world_player_form_msg(ro);
            int rank = System.Convert.ToInt32(ro["rk"]);
            p.fightRank = rank;
            p.modfiy_team_life(this.lifeModify);
            p.player.prop.life *= this.lifeModify;
            list_pkPlayer.Add(p);


        }
        gameEventCenter.Broadcast(gameEventCenter.PK_LIST_UPDATE);
    }
    /// <summary>
    /// On success the registered callback receives 0. Codes 1 to 3 each show their own notice, and
    /// any other failure code shows nothing here.
    /// </summary>
    public  void do_pk_with_player(int succ)
    {
        if (succ == 0)
        {
            if (QS_PK_OBJ != null && QS_Fun != string.Empty)
            {
                QS_PK_OBJ.SendMessage(QS_Fun, succ);

                
            }
        }
        else
        {
            switch (succ)
            {
                case 1:
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AC6", (int)FreeNoticeType.Nmt_Nomal);
                    break;
                case 2:
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AC7", (int)FreeNoticeType.Nmt_Nomal);
                    break;
                case 3:
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AC8", (int)FreeNoticeType.Nmt_Nomal);
                    break;
            }
        }
    }

    /// <summary>
    /// Forwards the stored opponent to the revenge callback on success; failures are ignored and
    /// the reply payload is not read.
    /// </summary>
    public  void do_pk_with_player_revenge(int succ, IDictionary netMsg, packItem pack)
    {
        if (succ == 0)
        {
            if (Fun_Job != null && Fun_Str != string.Empty && PKPlayer != null)
                Fun_Job.SendMessage(Fun_Str, PKPlayer);
        }
        else
        {
        }
    }

    
    /// <summary>
    /// A successful refresh only restores curFightTimes to fightTimesMax; curReflashTimes is left
    /// unchanged. Failure codes 1 to 4 each show a notice after the error is logged.
    /// </summary>
    public  void do_reflashArena(int succ)
    {
        if (succ == 0)
        {
            this.curFightTimes = this.fightTimesMax;
        }
        else
        {
            Debug.LogError(UIStringMag.inst.Refalsh_JJC_Error + succ);
            switch (succ)
            {
                case 1:
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AC1", (int)FreeNoticeType.Nmt_Nomal);
                    break;
                case 2:
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AC2", (int)FreeNoticeType.Nmt_Nomal);
                    break;
                case 3:
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AC3", (int)FreeNoticeType.Nmt_Nomal);
                    break;
                case 4:
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AC4", (int)FreeNoticeType.Nmt_Nomal);
                    break;
            }
        }
    }

    /// <summary>
    /// The refresh timer and the button swap run only when the PVP UI exists. Failure code 1 is too
    /// low a level and 2 is too little gold; other codes show nothing.
    /// </summary>
    public  void do_reflashJJC(int succ, IDictionary dic)
    {
        if (succ == 0)
        {
            if (UIPVPMag.Ins != null)
            {
                dotaClient.Ins.SetJJCreflashtTime();
                UIPVPMag.Ins.LeftTimesGameObject.SetActive(false);
                UIPVPMag.Ins.EnterButton.SetActive(true);
            }
        }
        else
        {
            
            if (succ == 1)
            {
                NoticeMsg.Ins.CallNoticeMsg("DT151", (int)FreeNoticeType.Nmt_Nomal);//等级不够不能刷新
            }

            if (succ == 2)
            {
                //金币不足，无法刷新
                NoticeMsg.Ins.CallNoticeMsg("DT21", (int)FreeNoticeType.Nmt_Nomal);
            }

        }
    }
        
    

    /// <summary>
    /// On success it replaces the rank list only when "rl" holds entries, so an empty list keeps
    /// the old ranking. Ranks come from position, so entry 0 becomes rank 1. On failure reward is
    /// null and only the error path runs.
    /// </summary>
    public  void do_arena_over(int succ, PKReward_ reward)
    {
        if (succ == 0)
        {
            List<object> rankList = (List<object>)reward.d["rl"];
            int count = rankList.Count;
            if (count > 0)
            {
                list_playerRank.Clear();
                for (int i = 0; i < count; i++)
                {
                    IDictionary ro = (IDictionary)rankList[i];
                    playerRank pr = new playerRank();
                    pr.playerName = System.Convert.ToString(ro["n"]);
                    pr.lvl = System.Convert.ToInt32(ro["l"]);
                    pr.world_id = System.Convert.ToInt32(ro["id"]);
                    pr.rank = i + 1;
                    pr.quality = System.Convert.ToInt32(ro["q"]);
                    list_playerRank.Add(pr);
                }
            }
            // lastRank has to be copied before curRank is overwritten on the next line; swapping
            // the two would make both ranks equal.
            reward.lastRank = this.curRank;
            this.curRank = reward.thisRank;
            heroBase heroBase = dotaClient.Ins.theMe;
            PKReward_ rew = reward;
            if (QS_PK_OBJ != null && QS_Fun != string.Empty)
            {
                // The callback gets the reward with both ranks filled in; after that the PVP items
                // and the refresh timer are updated.
                QS_PK_OBJ.SendMessage(QS_Fun, rew);
            }
            if (UIPVPMag.Ins != null)
            {
                UIPVPMag.Ins.UpdateItems();
            }
            dotaClient.Ins.SetJJCreflashtTime();
        }
        else
        {
            Debug.LogError(UIStringMag.inst.JJC_Over_Error + succ);
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AC9", (int)FreeNoticeType.Nmt_Nomal);
        }
    }
    
    /// <summary>
    /// 处理封包消息
    /// </summary>
    /// <param name="netMsg"></param>
    public static void handle_arena_init(int returnCode, IDictionary d, packItem pack)
    {
        if (returnCode == 0)
        {
            arenaSys.Ins.do_arena_init(returnCode, d);
            //角斗台UI处理

            if (UIPVPMag.Ins != null)
            {
                UIPVPMag.Ins.UpdateItems();
            }
        }
        else
        {
            Ins.do_arena_init(returnCode, d);
        }
    }
    /// <summary>
    /// The loading screen is closed before the reply is checked, so it goes away on failure as
    /// well; do_pk_man_list handles both outcomes.
    /// </summary>
    public static void handle_pk_man_list(int returnCode, IDictionary d, packItem pack)
    {
        Loading.Ins.StopLoading();
        
        if (returnCode == 0)
        {
            Ins.do_pk_man_list(returnCode, d);
        }
        else
        {
            Ins.do_pk_man_list(returnCode, d);
        }
    }
    public static void handle_pk_with_player(int returnCode, IDictionary d, packItem pack)
    {
        Loading.Ins.StopLoading();
        Ins.do_pk_with_player(returnCode);
        // The callback gets failure codes from this handler and success from do_pk_with_player, so
        // it sees exactly one message for every reply in which it is registered.
        if (returnCode != 0 && Ins.QS_PK_OBJ != null && Ins.QS_Fun != string.Empty)
        {
            Ins.QS_PK_OBJ.SendMessage(Ins.QS_Fun, returnCode);

          
        }
    }
    public static void handle_pk_with_player_revenge(int returnCode, IDictionary d, packItem pack)
    {
        Loading.Ins.StopLoading();
        Ins.do_pk_with_player_revenge(returnCode, d, pack);
    }
    
    /// <summary>
    /// A success resets the fight count and then refreshes the count shown in the PVP UI; failures
    /// only go through do_reflashArena's notices.
    /// </summary>
    public static void handle_reflashArena(int returnCode, IDictionary d, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (returnCode == 0)
        {
            Ins.do_reflashArena(0);
            //角斗台UI更改
            UIPVPMag.Ins.UpdataFightTimes();
        }
        else
        {
            Ins.do_reflashArena(returnCode);
        }
    }

    /// <summary>
    /// Only success replies are passed on, so failure codes from this request show no notice.
    /// </summary>
    public static void handle_reflashJJC(int returnCode, IDictionary d, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (returnCode == 0)
        {
            Ins.do_reflashJJC(returnCode, d);
        }
        else
        {
            
        }
    }

    /// <summary>
    /// pack.P holds the request parameters as "opponentId,result". For "42,1" playerID is 42 and
    /// succ is 0 (a win); for "42,0" succ is 1. do_arena_over always receives 0 because that
    /// argument is the reply's status, not the fight result.
    /// </summary>
    public static void handle_Arena_over(int returnCode, IDictionary d, packItem pack)
    {
        if (returnCode == 0)
        {
            PKReward_ pkr = new PKReward_();
            int nextRank = Convert.ToInt32(d["r"]);
            // "rwd" carries the reward: "r" is repute and "c" is coin, and they are copied into a
            // new rewardContent.
            IDictionary rew = (IDictionary)d["rwd"];
            int rep = Convert.ToInt32(rew["r"]);
            int coin = Convert.ToInt32(rew["c"]);
            string str = pack.P;
            char[] c = { ',' };
            string[] strs = str.Split(c);
            int result = int.Parse(strs[1]);
            pkr.succ = (result == 1) ? 0 : 1;
            pkr.thisRank = nextRank;
            pkr.reward = new rewardContent();
            pkr.reward.coin = coin;
            pkr.reward.repute = rep;
            pkr.playerID = int.Parse(strs[0]);
            pkr.d = d;
            Ins.do_arena_over(0, pkr);
        }
        else
        {
            // Failed replies pass a null reward, which do_arena_over does not read on its failure
            // path.
            Ins.do_arena_over(returnCode, null);
        }
    }
    #endregion


    #region 协议回包处理

    /// <summary>
    /// 70118 请求更新全服第一和本服战报
    /// </summary>
    public void handle_Updata_rank(object info)
    {
        // Overwrites the cooldown, the global and current rank, the win streak, the remaining
        // fight count and the battle reports from one payload, then refreshes the PVP UI if it
        // exists and resets the refresh timer.
        IDictionary value = info as IDictionary;
        NextOpenTime = Convert.ToInt32(value["cd"]);


        //设置排名
        this.topRank = Convert.ToInt32(value["topRank"]); ;
        this.curRank = Convert.ToInt32(value["currentRank"]);

        //设置战报
        List<object> items = value["battleReport"] as List<object>;
        int lenth = items.Count;
        //设置连胜次数
        this.continueWinTimes = Convert.ToInt32(value["wt"]);
        //设置剩余挑战次数
            this.curFightTimes = Convert.ToInt32(value["battleCount"]);

        // Cleared only after the new report count has been read, so a payload without
        // "battleReport" throws before the old reports are lost.
        this.list_fight_describe.Clear();
        for (int i = 0; i < lenth; i++)
        {
            IDictionary ro = (IDictionary)items[i];
            arenaDescribe ad = new arenaDescribe();
            ad.pkType = Convert.ToInt32((ro["t"]));
            ad.playerName = Convert.ToString((ro["n"]));
            int ret = Convert.ToInt32(ro["res"]);
            ad.win = (ret == 1) ? true : false;
            ad.curRank = Convert.ToInt32(ro["r"]);
            ad.rankType = Convert.ToInt32(ro["rs"]);
            ad.World_Id = Convert.ToInt32(ro["world_id"]);
            object o = ro["q"];
            if (o != null)
                ad.quality = Convert.ToInt32(ro["q"]);

            this.list_fight_describe.Add(ad);
        }
        if (UIPVPMag.Ins != null)
        {
            UIPVPMag.Ins.UpdateRank_FitghtInfo();
            UIPVPMag.Ins.UpdataFightTimes();
        }

        dotaClient.Ins.SetJJCreflashtTime();
    }

    #endregion

}
/// <summary>
/// Result of one arena fight, built by handle_Arena_over. succ is 0 for a win and 1 for a loss,
/// lastRank is filled in by do_arena_over, and d keeps the raw reply so that the rank list in it
/// can be parsed.
/// </summary>
public class PKReward_
{
    public int succ;
    public rewardContent reward;
    public int lastRank;
    public int thisRank;
    public int playerID;
    public IDictionary d;
}

/// <summary>
/// Arena opponent: the inherited player plus the babies in list_baby, with list_xhb (inherited) as
/// an extra group that only get_team_xhb includes.
/// </summary>
public class pkPlayer : worldPlayer
{
    public List<normalRoleBase> list_baby = new List<normalRoleBase>();

    public int fightRank;

    /// <summary>
    /// Releases the base player data and then each non-null baby.
    /// </summary>
    public override void Release()
    {
        base.Release();
        for (int i = list_baby.Count, j = 0; j < i; j++)
        {
            if (list_baby[j] != null)
            {
                list_baby[j].Release();
            }
        }
    }

    /// <summary>
    /// list_baby can be the shared babyPackMgr.list_fightBabys (testPKPlayer assigns it), so it is
    /// cleared only when it is a separate list, which keeps the local player's babies intact.
    /// </summary>
    ~pkPlayer()
    {
        GC.SuppressFinalize(true);
        if (list_baby != babyPackMgr.Ins.list_fightBabys)
            list_baby.Clear();
        list_baby = null;
    }

    /// <summary>
    /// Applies the heraldry's equipment list to the team from get_team, or passes null when there
    /// is no heraldry.
    /// </summary>
    public override void _reflash_pk_prop()
    {
        if (heraldry != null)
        {
            List<normalRoleBase> role_list = this.get_team();
            godEquipSys.Ins.apply_godEquip_prop_to_team(heraldry.list_equip, role_list);
        }
        else
        {
            List<normalRoleBase> role_list = this.get_team();
            godEquipSys.Ins.apply_godEquip_prop_to_team(null, role_list);
        }
    }
	
	/// <summary>
	/// Returns the first baby whose uuid equals id, or null if none does.
	/// </summary>
	public normalRoleBase findBaby(string id)
	{
		   foreach(var t in list_baby){
				if(t.uuid == id) return t;
		}
		return null;
	}
    /// <summary>
    /// Returns a new list with the player at index 0 followed by the babies in order, so callers
    /// can change it without touching list_baby.
    /// </summary>
    public List<normalRoleBase> get_team()
    {
        List<normalRoleBase> list = new List<normalRoleBase>();
        list.Add(this.player);
        for (int i = list_baby.Count, j = 0; j < i; j++)
        {
            list.Add(list_baby[j]);
        }
        return list;
    }
    public List<normalRoleBase> get_team_xhb()
    {
        List<normalRoleBase> list = get_team();
        list.AddRange(this.list_xhb);
        return list;
    }
    
    /// <summary>
    /// Creates one baby per message entry. An entry whose role cannot be created is logged and
    /// skipped. Equipment properties are applied to the whole team before the SM strings are
    /// computed, and that order matters, because the strings read star and quality values that the
    /// property step may affect.
    /// </summary>
    public void init_baby(IList<object> msg)
    {
        for (int i = 0; i < msg.Count; i++)
        {
            IDictionary d = (IDictionary)msg[i];
            int id = Convert.ToInt32(d["id"]);
            int lv = Convert.ToInt32(d["level"]);
            int qlevel = Convert.ToInt32(d["qlevel"]);
            int star = Convert.ToInt32(d["star"]);
            string sm = Convert.ToString(d["sm"]);
            object _skills = d["skill"] as object;
            IList<object> skills = _skills as IList<object>;

            normalRoleBase role = helpFunction.createRole_world_baby(id, qlevel, lv, star);
            if (role == null)
            {
                Debug.LogError(UIStringMag.inst.errorJJC_Baby + id);
                continue;
            }
            role.is_world_palyer = true;
            role.star = star;
            helpFunction.init_role_skills(role, skills);
            list_baby.Add(role);
        }
        this._reflash_pk_prop();

        this.init_pkPlayer_SM();
        
    }
    /// <summary>
    /// Anything that is not a List&lt;object&gt; is ignored. Each entry's realId and quality are
    /// turned into a role id through roleDataDB, and the role is created with quality 0.
    /// </summary>
    public void _init_pkPlay_xhb(object xhb)
    {
        List<object> list = xhb as List<object>;
        if (list == null)
        {
            return;
        }
        for (int i = list.Count, j = 0; j < i; j++)
        {
            IDictionary temp = list[j] as IDictionary;
            int realId = Convert.ToInt32(temp["realId"]);
            int quality = Convert.ToInt32(temp["quality"]);
            int lv = Convert.ToInt32(temp["level"]);
            int star = Convert.ToInt32(temp["star"]);
            int id = roleDataDB.Ins.net_id_to_role_id(realId, quality);
            normalRoleBase role = helpFunction.createRole_world_baby(id, 0, lv, star);
            if (role == null)
            {
                Debug.LogError(UIStringMag.inst.errorJJC_Baby + id);
                continue;
            }
            list_xhb.Add(role);
        }
    }
    /// <summary>
    /// Gives every role in the full team (player, babies and xhb) maps from each member's real id
    /// to that member's star and quality, then computes each role's SM string from the whole team.
    /// When two members share a real id, the first one in team order supplies the values.
    /// </summary>
    public void init_pkPlayer_SM()
    {
        List<normalRoleBase> list = get_team_xhb();

        // The maps are cleared first, because ContainsKey below would otherwise keep stale values
        // from an earlier team.
        for (int i = 0;i < list.Count; i++)
        {
            list[i].PkRealID_Quality.Clear();
            list[i].PkRealID_Star.Clear();
        }

        for (int i = 0; i < list.Count; i++)
        {
            for (int j = 0; j < list.Count; j++)
            {
                if (!list[i].PkRealID_Star.ContainsKey(list[j].get_real_id()))
                {
                    list[i].PkRealID_Star.Add(list[j].get_real_id(),list[j].star);
                }

                if (!list[i].PkRealID_Quality.ContainsKey(list[j].get_real_id()))
                {
                    list[i].PkRealID_Quality.Add(list[j].get_real_id(), list[j].prop.quality);
                }
            }
        }
        for (int i = list.Count, j = 0; j < i; j++)
        {
            normalRoleBase role = list[j];
            if (role == null)
            {
                continue;
            }
            string temp = role.clac_SM_list_for_world_player(list);
            role.world_player_sm = temp;
        }
    }
    /// <summary>
    /// Only the babies are scaled; callers scale player.prop.life on their own, as do_pk_man_list
    /// does.
    /// </summary>
    public void modfiy_team_life(float mf)
    {
        for (int i = list_baby.Count, j = 0; j < i; j++)
        {
            normalRoleBase role = list_baby[j];
            if (role != null)
            {
                role.prop.life *= mf;
            }
        }
    }

    /// <summary>
    /// Sum of the babies' fight values only; the player's value comes from ThemeFight.
    /// </summary>
    public int SumFightValue()
    {
        int sum = 0;
        for (int i = 0; i < list_baby.Count; i++)
        {
            sum += list_baby[i].getFight();
        }
        return sum;
    }

    public int ThemeFight()
    {
        return player.getFight();
    }

    /// <summary>
    /// Each entry is matched to the first baby with the same real id, and entries with no match are
    /// skipped. An empty "materials" list clears that baby's materials. Otherwise it adds or
    /// overwrites each id with its quantity and keeps ids missing from the message: a baby with
    /// {5:2}, given [{id 7, qtt 1}], ends with {5:2, 7:1}.
    /// </summary>
    public void InitMaterials(object MaterialsInfo)
    {
        List<object> values = MaterialsInfo as List<object>;
        for (int i_ = 0, len_ = values.Count; i_ < len_; i_++)
        {
            IDictionary item = (IDictionary)values[i_];
            int realId = Convert.ToInt32(item["realId"]);
            normalRoleBase tempRole = null;
            for (int i = 0; i < list_baby.Count; i++)
            {
                if (list_baby[i].get_real_id() == realId)
                {
                    tempRole = list_baby[i];
                    break;
                }
            }
            if (tempRole != null)
            {
                List<object> value = item["materials"] as List<object>;
                int count = value.Count;
                if (count == 0)
                {
                    tempRole.MaterialsEquip.Clear();
                }
                for (int index = 0; index < count; ++index)
                {
                    IDictionary equip = (IDictionary)value[index];
                    int id = Convert.ToInt32(equip["id"]);
                    int qtt = Convert.ToInt32(equip["qtt"]);
                    if (tempRole.MaterialsEquip.ContainsKey(id))
                    {
                        tempRole.MaterialsEquip[id] = qtt;
                    }
                    else
                    {
                        tempRole.MaterialsEquip.Add(id, qtt);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Each entry's "row" list of equipment goes into the slots of the matched baby, and entries
    /// without "row" change nothing.
    /// </summary>
    public void InitNormalEquip(object NormalEquip)
    {
        List<object> value = NormalEquip as List<object>;
        for (int i = 0, len = value.Count; i < len; i++)
        {
            IDictionary item = value[i] as IDictionary;
            int realId = Convert.ToInt32(item["realid"]);
            normalRoleBase tempRole = null;
            for (int j = 0; j < list_baby.Count; j++)
            {
                // A baby whose real id is 1 to 3 takes an equipment entry whose realid matches
                // no other baby. A baby with a matching realid always wins.
                if (list_baby[j].get_real_id() == realId)
                {
                    tempRole = list_baby[j];
                    break;
                }
                else if (tempRole == null && list_baby[j].prop.real_id<=3 && list_baby[j].prop.real_id>0)
                {
                    tempRole = list_baby[j];
                }
            }
            if (tempRole != null)
            {
                object tempOb = item["row"];
                if (tempOb != null)
                {
                    List<object> temp = tempOb as List<object>;
                    for (int k = 0; k < temp.Count; k++)
                    {
                        IDictionary temp1 = temp[k] as IDictionary;
                        NormalEquipBase normalEquip = NormalEquipSys.Ins.CreateNormalEquip_Net(temp1);
                        int pos = Convert.ToInt32(temp1["pos"]);
                        // pos is 1-based, so pos 1 fills NormalEquipList[0]; a pos of 0 or one
                        // past the list's length throws.
                        tempRole.NormalEquipList[pos - 1] = normalEquip;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Clears isCaptain on every baby, then marks at most one. Babies with a real id from 0 to 3
    /// are chosen only when _captainId is 0; the rest are chosen by an exact real id match. So
    /// _captainId 0 picks the first baby whose real id is 0 to 3, while _captainId 2 matches no
    /// baby.
    /// </summary>
    public void SetCaptain(int _captainId)
    {
        for (int i = 0, len = this.list_baby.Count; i < len; i++)
        {
            if (this.list_baby[i] != null)
                this.list_baby[i].isCaptain = false;
        }

        for (int i = 0; i < this.list_baby.Count; i++)
        {
            if (this.list_baby[i].get_real_id() <= 3 && this.list_baby[i].get_real_id() >= 0)
            {
                if (_captainId == 0)
                {
                    this.list_baby[i].isCaptain = true;
                    break;
                }
            }
            else
            {
                if (this.list_baby[i].get_real_id() == _captainId)
                {
                    this.list_baby[i].isCaptain = true;
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds the player's and each non-null baby's data from the heraldry's equipment, or from
    /// an empty list when there is no heraldry.
    /// </summary>
    public void ReflashProp()
    {
        if (this.heraldry == null&&player!=null)
        {

            player.refreshData(new List<godEquipBase>());
        }
        else if (this.heraldry != null && player != null)
        {
            player.refreshData(this.heraldry.list_equip);
           
        }

        for (int i = 0; i < this.list_baby.Count; i++)
        {
            if (this.heraldry == null && this.list_baby[i] != null)
            {
                list_baby[i].refreshData(new List<godEquipBase>());
            }
            else if (this.heraldry != null && this.list_baby[i] != null)
            {
                list_baby[i].refreshData(this.heraldry.list_equip);
            }
        }
    }
}
/// <summary>
/// Singleton holding call costs and soul data for goddess heroes, keyed by hero real id.
/// </summary>
public class BabyCallConfig
{
    private static BabyCallConfig _ins = null;

    public static BabyCallConfig Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new BabyCallConfig();
            }
            return _ins;
        }
    }
    /// <summary>
    /// Kinds of call; the shown code does not map these values to config entries.
    /// </summary>
    public enum CallType
    {
        ct_none = 0,
        ct_NormalOne = 1,
        ct_HeroOne = 2,
        ct_HeroTen = 3,
        ct_Sacred = 4,
        ct_NormalTen = 5,
    }
    public int babySuperCallDelta;
    public int babySuperCallBaseNum;
    public int babySuperLimitNum;
    /// <summary>
    /// Costs of config need-types 1, 2 and 3; initCfg overwrites these starting values from the
    /// call config.
    /// </summary>
    public int babyCallNormalNeed = 1000;
    public int babyCallExNeed = 202220;
    public int babyCallGoddessNeed = 9922299;
    public Dictionary<int, goddessData> dic_goddess = new Dictionary<int, goddessData>();

    public void init_goddess_state_from_net(object msg)
    {
        // Keyed by the hero's real id: its soul item, shop order and the common souls its call may use.
        IDictionary goddesses = msg as IDictionary;
        foreach (DictionaryEntry e in goddesses)
        {
            IDictionary d = e.Value as IDictionary;
            goddessData g = new goddessData();
            g.id = Convert.ToInt32(e.Key);
            g.soul_id = Convert.ToInt32(d["soul_id"]);
            g.shopId = Convert.ToInt32(d["shopId"]);
            g.can_use_comSoul = Convert.ToInt32(d["can_use_comSoul"]);
            addGoddessData(g);
        }
    }

    /// <summary>
    /// Copies needcount for config types 1, 2 and 3 into the normal, extended and goddess call
    /// costs.
    /// </summary>
    public void initCfg()
    {
        callCfg cfg = configDB.Ins.getConfig((int)cfgType.CFG_CALL) as callCfg;
        callNeedCfg c = cfg.getNeedCfg(1);
        this.babyCallNormalNeed = c.needcount;
        c = cfg.getNeedCfg(2);
        this.babyCallExNeed = c.needcount;
        c = cfg.getNeedCfg(3);
        this.babyCallGoddessNeed = c.needcount;
        callCfg cfgs = configDB.Ins.getConfig((int)cfgType.CFG_CALL) as callCfg;
        List<callNeedCfg> list = cfgs.list_cfg;
    }
    public void init_goddess_open_state_from_net(object msg)
    {
    }

    public callNeedCfg get_call_cfg(int type)
    {
        callCfg cfg = configDB.Ins.getConfig((int)cfgType.CFG_CALL) as callCfg;
        callNeedCfg cfg1 = cfg.getNeedCfg(type);
        return cfg1;
    }
    /// <summary>
    /// A hero id that is already stored leaves the stored entry unchanged and returns -1 without
    /// initialising the new object. Otherwise it links the soul item, stores the entry and returns
    /// the new count: storing into an empty dictionary returns 1.
    /// </summary>
    public int addGoddessData(goddessData g)
    {
        goddessData temp = null;
        dic_goddess.TryGetValue(g.id, out temp);
        if (temp != null)
        {
            return -1;
        }
        g.initGoddess();
        dic_goddess.Add(g.id, g);
        return dic_goddess.Count;
    }
    public goddessData getGoddess(int id)
    {
        goddessData temp = null;
        dic_goddess.TryGetValue(id, out temp);
        return temp;
    }
    /// <summary>
    /// Returns -1 and logs when the hero id is unknown, so callers must check for it before using
    /// the result as an item id.
    /// </summary>
    public int getSoulIDByRoleID(int role_id)
    {
        goddessData g = getGoddess(role_id);
        
        if (g==null)
        {
            Debug.LogError("查询战魂错误：　" + role_id);
            return -1;
        }
        return g.soul_id;
    }

    /// <summary>
    /// Linear scan that returns the first entry in dictionary order whose soul_id matches, or null.
    /// </summary>
    public goddessData getGoddessBySoulID(int id)
    {
        foreach (KeyValuePair<int, goddessData> kv in dic_goddess)
        {
            goddessData g = kv.Value;
            if (g.soul_id == id)
            {
                return g;
            }
            
        }
        return null;
    }
}
/// <summary>
/// Soul data for one hero: id is the hero's real id, soul_id is its soul item and refSoulData is
/// that item's resource data once initGoddess finds it.
/// </summary>
public class goddessData
{
    public int shopId;
    public int id;
    public int soul;
    public normalRoleBase baby;
    public int soul_id;
    public int can_use_comSoul;
    public itemResourcesData refSoulData;
    public bool is_open;
    /// <summary>
    /// Looks up the soul item's resource data. When it is missing, the lookup is logged and
    /// refSoulData keeps its earlier value (null for a new object).
    /// </summary>
    public void initGoddess()
    {
        itemResourcesData temp = itemDataDB.Ins.getItemResource(soul_id);
        if (temp == null)
        {
            Debug.LogError("数据库未有女神的战魂配置： " + soul_id);
            return;
        }
        refSoulData = temp;
    }
    /// <summary>
    /// Opens the goddess only when a baby has been assigned; nothing here sets is_open back to
    /// false.
    /// </summary>
    public void activeGoddess()
    {
        if (baby != null)
        {
            is_open = true;
        }
    }
}
