/*
 * Holds per-account daily and session values received from the server in one shared instance
 * reached through Ins. Login replies go through init_net_from_login, which sets feature switches
 * and the forum, event and chat server addresses. init_net_data copies timers and battle
 * modifiers, several of them into other systems' singletons, and sync_dailylog_data refreshes the
 * super call count. The refresh time string is converted to seconds when the instance is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class dailyLog : gameModulebase
{
    public string    elic_reflash_time = "23:30:50";                          ///神器转换刷新时间
    public int      addCoin;
    public int      staRecover;
    public int      revive;
    /// <summary>
    /// Seconds since midnight for elic_reflash_time; the default "23:30:50" gives 23*3600 + 30*60 +
    /// 50 = 84650.
    /// </summary>
    public int      elic_Reflsh_time;                                         ///每天的 神器转换时间 转换为的秒数
    public int      epicRefresh;
    public string syncStr = "";

    public bool     is_open_coupon = false;
    public bool is_open_jfq = true;
    public bool     is_open_link = false;
    public string   forumUrl;

    public int battlefieldSuperAtk = 0;

    public int XiaolabaTime = 0;
    public int ChatTime=0;

    /// <summary>
    /// Field initializers run before this body, so elic_reflash_time already holds its default
    /// string here and elic_Reflsh_time starts at its seconds value.
    /// </summary>
    public dailyLog()                                                                       ///调用构造的时候将文本中的刷新时间换算成秒数
    {        
        FormatTime(elic_reflash_time);
    }
    int _SuperCallNum = 0;
    int world_time=0;    
    public int today_speak_times = 0;
    public int day_max_speak_times = 10;
    public int is_join_union = 0;

    public int beforeCDTIme = 1;
    private static dailyLog _ins = null;
    public override void init(){

    }
    public override void re_login_game()
    {
        // Cleared on re-login so the previous session's sync string does not carry over.
        syncStr = "";
    }

    public static dailyLog Ins
    {
        get 
        {                        
            // Created on first access and then reused, so every caller shares this one instance.
            if (_ins ==null)
            {
                _ins = new dailyLog();
            }             
            return _ins; 
        }
    }
    public int WorldTime
    {
        get 
        {            
            return world_time;
        }
        set { world_time = value; }
    }

    public int SuperCallNum
    {
        get 
        { 
            // Clamps the stored count to the configured limit and keeps the clamped value, so a
            // server count of 7 with a limit of 5 reads back as 5 from then on.
            if (_SuperCallNum >= BabyCallConfig.Ins.babySuperLimitNum)
            {
                _SuperCallNum = BabyCallConfig.Ins.babySuperLimitNum;
            }
            return _SuperCallNum; 
        }
    }

    public void Update() 
    { 
        
    }

    public void sync_dailylog_data(object netData)
    {
        IDictionary unPackData = netData as IDictionary;
        _SuperCallNum =Convert.ToInt32(unPackData["SuperCallNum"]);        
    }

    public void init_net_data(object obj)
    {
        IDictionary unPackData = obj as IDictionary;
        XiaolabaTime =Convert.ToInt32(unPackData["XiaolabaTime"]);
        ChatTime = Convert.ToInt32(unPackData["ChatTime"]);

        // These values are written into the arena, battle, shop and client singletons rather than
        // into this class, so calling this also reconfigures those systems.
        arenaSys.Ins.lifeModify =Convert.ToSingle(unPackData["arenalifeModify"]);
        SoBattleSys.Ins.battle_modify =Convert.ToSingle(unPackData["SoBattlelifeModify"]);
       
        beforeCDTIme =Convert.ToInt32(unPackData["beforeCDTIme"]);
        ShopSys.Ins.is_chouka_xianshi =Convert.ToBoolean(unPackData["summonEvent"]);

        dotaClient.Ins.battleBG = Convert.ToString(unPackData["battleBG"]);
    }

    /// <summary>
    /// 处理登陆返回中的信息
    /// </summary>
    /// <param name="obj"></param>
    public void init_net_from_login(object obj) 
    {
        IDictionary unPackData = obj as IDictionary;

        // A payload that is not a dictionary leaves every login setting at its previous value.
        if (unPackData == null)
        {
            return;
        }
        is_open_coupon =Convert.ToBoolean(unPackData["coupon"]);       
        is_open_link = Convert.ToBoolean(unPackData["forum"]);
        forumUrl =Convert.ToString(unPackData["forumUrl"]);
        is_open_jfq =Convert.ToBoolean(unPackData["jifenqiang"]);

        configVerifyMgr.Ins.huodong_url =Convert.ToString(unPackData["eventUrl"]);

        // The chat server address and port are static fields on configVerifyMgr, separate from its
        // instance event URL.
        configVerifyMgr.pomelo =Convert.ToString(unPackData["chatSvrIP"]);
        configVerifyMgr.pomeloPort =Convert.ToInt32(unPackData["chatSvrPort"]);
    }

    /// <summary>
    /// 换算刷新时间
    /// </summary>
    /// <param name="sTime"></param>
    public void FormatTime(string sTime)
    {
        string[] tArray = sTime.Split(':');

        // Only a three-part "h:m:s" string is converted; any other shape leaves elic_Reflsh_time
        // unchanged.
        if (tArray.Length == 3)
        {
            elic_Reflsh_time = Convert.ToInt32(tArray[0]) * 3600 + Convert.ToInt32(tArray[1]) * 60 + Convert.ToInt32(tArray[2]);
        }
    }
}
