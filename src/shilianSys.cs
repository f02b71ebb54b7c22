/*
 * Runs the client side of the trial and campaign mode through a single lazily created instance.
 * Configs are registered with addCfg and addModCfg, and init_reward fills campaign rewards
 * afterwards. Each ask_ method shows the loading screen and sends a request through gameModule.
 * The matching static handle_ method forwards the reply to a do_ method on the instance, which
 * stops loading, updates tickets, key batches or rewards, and notifies the caller. Callers set
 * CB_Obj/CB_Fun, or CB_EndObj/CB_EndFun for the end-of-run result, before sending, because replies
 * are delivered only through SendMessage. zy_id links ask_shilian_start_SB to do_shilian_over_SB.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 试练系统：副本挑战系统
/// </summary>
/// 
public enum zy_type
{
    /// <summary>
    /// Values start at 1 and run without gaps, so ztype_max equals 16.
    /// </summary>
    zy_yunglan_1 = 1,    //迷踪林地
    zy_yulan_2,     //邪恶古墓
    zy_xuelan_3,    //暗影深崖
    zy_qinglan_4,   //巨鼋之影
    zy_tulan_5,     //凤族禁地
    zy_heilan_6,    //龙塔禁域

    zy_yinglan_7,   //英雄的考验
    zy_zhulan_8,    //英雄的突击
    zy_huanglan_9,  //英雄的审判

    zy_meiguimu_10, //玫瑰墓
    zy_heiweidao_11,//黑尾岛
    zy_ice_cave_12, //冰洞

    zy_lingyu_13,   //灵玉魔神
    zy_most_1v5_1_14,       //virtual
    zy_most_1v5_2_15,       //virtual

    ztype_max
}

public partial class shilianSys : gameModulebase
{
    public int boss_id;                       //boss的id
    public bool is_init;                    //是否初始化了
    public GameObject CB_Obj;               //回调对象
    public string CB_Fun;                   //回调函数
    public GameObject CB_EndObj;            //回调对象
    public string CB_EndFun;                //回调函数
    public List<shilianCfg> list_cfg = new List<shilianCfg>();  //存储每稳瑶哦得试练
    public batchAward theAward = new batchAward();
    public rewardContent overAward = new rewardContent();

    //当前试炼这些批次可以打开关键奖励宝箱
    public List<int> list_batch_award=new List<int>();
    
    public List<shilianModCfg> list_ZY = new List<shilianModCfg>();     //战役的分类存储
    /// <summary>
    /// Campaign id remembered by ask_shilian_start_SB and read by do_shilian_over_SB to build the
    /// result; it stays 2 until the first such request.
    /// </summary>
    public int zy_id = 2;
    //单例模式
    private static shilianSys _ins = null;
    /// <summary>
    /// Created on first access. The static handle_ methods go through this property, so every reply
    /// lands on the same instance.
    /// </summary>
    public static shilianSys Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new shilianSys();
            }
            return _ins;
        }
    }

    public override void re_login_game()
    {
        // Only the flag is cleared; the registered configs and lists survive a re-login.
        is_init = false;
    }

    public void _test_cfg()
    {
        if (list_cfg.Count > 0)
        {
            return;
        }
    }

    //初始化试炼奖励
    public void init_reward()
    {
        // Must run after the addModCfg calls. Campaigns whose rewardID has no reward data keep an
        // empty rwd.
        int size = list_ZY.Count;
        for (int i = 0; i < size; i++)
        {
            shilianModCfg m = list_ZY[i];
            rewordContentData v = rewardDB.Ins.getRewordContentData(m.rewardID);
            if (v != null)
            {
                m.rwd.init(v.reward);
            }
        }
    }

    //添加试炼
    public int addCfg(shilianCfg cfg)
    {
        // Duplicate trial types are rejected with -1. Otherwise the return value is the new count,
        // e.g. 1 for the first trial. Unlike addModCfg, the icon is not parsed here.
        shilianCfg c = getCfg(cfg.type);
        if (c != null)
        {
            Debug.LogError("添加试炼配置错误: " + cfg.type);
            return -1;
        }
        list_cfg.Add(cfg);
        return list_cfg.Count;
    }

    //获取试炼
    public shilianCfg getCfg(int type)
    {
        int size = list_cfg.Count;
        for (int i = 0; i < size; i++)
        {
            shilianCfg v = list_cfg[i];
            if (v.type == type)
            {
                return v;
            }
        }
        return null;
    }

    //添加战役
    public int addModCfg(shilianModCfg cfg)
    {
        // Campaigns are unique by nZYType. A new one has its icons and races parsed by init_cfg
        // before it is appended, so its string fields must already be set.
        shilianModCfg c = getModCfg(cfg.nZYType);
        if (c != null)
        {
            Debug.LogError("添加战役配置错误: " + cfg.zyType);
            return -1;
        }
        cfg.init_cfg();
        list_ZY.Add(cfg);
        return list_ZY.Count;
    }

    /// <summary>
    /// Apart from the 100 shortcut, returns true only when the loop reaches the last active fighter
    /// with every race found in list_race. For example, races [1,2,1] against list [1,2] give true,
    /// and [1,3] gives false at the second fighter.
    /// </summary>
    public bool c_is_can_fight(shilianModCfg cfg)
    {
        if(cfg.list_race.Count>0)
        {
            int race = cfg.list_race[0];
            if (race == 100)  //玩家选择任意阵容
            {
                return true;
            }
        }
        List<normalRoleBase> list = teamMgr.Ins.get_fight_babys_all_active();
        int size = list.Count;
        for (int i = 0; i < size; i++)
        {
            normalRoleBase bb = list[i];
            if (_is_in_list(bb.prop.race, cfg.list_race))
            {
                if (i >= size - 1)
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    public shilianModCfg getModCfg(int zyType)
    {
        int size = list_ZY.Count;
        for (int i = 0; i < size; i++)
        {
            shilianModCfg v = list_ZY[i];
            if (v.nZYType == zyType)
            {
                return v;
            }
        }
        return null;
    }

    //更新门票
    private void _update_ticket(IDictionary t)
    {
        // Keys are campaign type ids and values are the remaining counts; {3: 2} sets curTimes of
        // campaign 3 to 2. Types with no registered campaign are skipped.
        foreach (DictionaryEntry kv in t)
        {
            int typ = Convert.ToInt32(kv.Key);
            int count = Convert.ToInt32(kv.Value);
            shilianModCfg cfg = getModCfg(typ);
            if (cfg != null)
            {
                cfg.curTimes = count;
            }
        }
    }

    //更新服务器时间和本地
    public void handle_world_time(int world_time)
    {
        // Converts server seconds into ticks by appending seven zeros (one tick is 100 ns), so 60
        // becomes 600000000 ticks, i.e. 60 seconds added to the epoch in local time.
        string t = world_time.ToString();
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        long lTime = long.Parse(t + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        DateTime ret = dtStart.Add(toNow);
        // Format "d" yields the numeric DayOfWeek, 0 for Sunday through 6 for Saturday, which is
        // the numbering list_open must use.
        int xqj = Convert.ToInt32(ret.DayOfWeek.ToString("d"));
        calc_is_open(xqj);
    }

    //计算出活动是否开启
    private void calc_is_open(int xqj)
    {
        bool f = false;
        int size = list_ZY.Count;
        for (int i = 0; i < size; i++)
        {
            shilianModCfg v = list_ZY[i];
            // Every campaign is recomputed, so a campaign closes again when the weekday leaves its
            // list.
            v.is_open = _is_in_list(xqj, v.list_open);
        }
    }

    //查看是不是在
    private bool _is_in_list(int v, List<int> list)
    {
        int size = list.Count;
        for (int i = 0; i < size; i++)
        {
            if (v == list[i])
            {
                return true;
            }
        }
        return false;
    }

    //解析奖励批产品
    private void _analyze_batch_reward(IDictionary info)
    {
        // Only the reward is replaced; the batch field of theAward is not touched here.
        theAward.reward = helpFunction.analyza_net_reward(info);
    }

    //解析每次结束给的奖励
    private void _analyze_over_reward(IDictionary info)
    {
        // Replaces the whole object rather than filling the existing one.
        overAward=helpFunction.analyza_net_reward(info);
    }

    /**********************************模块游戏请求**********************************/
    //初始化获取门票
    public int ask_init_shilianSys()
    {
        // Each request returns 0 right away; the loading screen stays up until the matching do_
        // method stops it.
        Loading.Ins.StartLoading();
        gameModule.ask_shilian_init();
        return 0;
    }

    //开始试炼
    public int ask_shilian_start(int type)
    {
        Loading.Ins.StartLoading();
        gameModule.ask_shilian_start(type);
        return 0;
    }

    //领取批次奖励
    public int ask_batch_award(int type, int batch)
    {
        Loading.Ins.StartLoading();
        // Batch rewards travel on the wave-over request.
        gameModule.ask_shilian_waveOver(type, batch);
        return 0;
    }

    //试炼结束
    public int ask_shilian_over(int type, int batch, int isVic)
    {
        Loading.Ins.StartLoading();
        gameModule.ask_shilian_over(type, batch, isVic);
        return 0;
    }

    //数值版开始试练
    public int ask_shilian_start_SB(int modTypy, int type)
    {
        Loading.Ins.StartLoading();
        gameModule.ask_shilian_start_SB(modTypy, type);
        // Stored so that the end-of-run reply can be turned into a result for this campaign.
        zy_id = modTypy;
        return 0;
    }

    //数值版结束试练
    public int ask_shilian_over_SB(int modTypy, int type, int batch, int isVic)
    {
        Loading.Ins.StartLoading();
        gameModule.ask_shilian_over_SB(modTypy, type, batch, isVic);
        return 0;
    }

    public void param_cd_data(object data)
    {
        IDictionary jh = data as IDictionary;
        // Expects "cdlist" to hold entries with "area" (campaign type, also used as an index into
        // SLTime) and "cd" (compared against WorldTime).
        List<object> ls = jh["cdlist"] as List<object>;
        int size = ls.Count;
        for (int i = 0; i < size; i++)
        {
            IDictionary cc = ls[i] as IDictionary;
            int zytype = Convert.ToInt32(cc["area"]);
            int time = Convert.ToInt32(cc["cd"]);

            //----在剩余时间为0的情况下赋值倒计时-------------
            if (dotaClient.Ins.SLTime[zytype] <= 0)
            {
                // A countdown is set only when none is running. For example, cd 5000 with
                // WorldTime 4400 gives 600, and a positive value already in place is kept.
                dotaClient.Ins.SLTime[zytype] = time - dailyLog.Ins.WorldTime;
            }

            shilianModCfg cfg = getModCfg(zytype);
            if (cfg!=null)
            {
                // The raw cd value is stored, not the remaining time.
                cfg.CD = time;
            }
        }

        if (dotaClient.Ins != null && dotaClient.Ins.OpenSLCd == false)
        {

            // Runs once until do_shilian_start_SB clears OpenSLCd, so later syncs do not reset the
            // refresh counter or the local start stamp.
            dotaClient.Ins.SLReflashTime = 0;   //主界面刷新计次
            dotaClient.Ins.SLLastTime = (int)Time.realtimeSinceStartup;//本地赋予

            //------------------------------------------------------------

            dotaClient.Ins.OpenSLCd = true;

        }
    }

    public void do_init_shilianSys(int returnCode, IDictionary d, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (returnCode == 0)
        {
            IDictionary ttt = d["tickets"] as IDictionary;
            _update_ticket(ttt);
          }
        else
        {
            Debug.LogError("试炼初始化失败: " + returnCode);
        }

        // The callback fires on failure too, with no argument, so the receiver must not assume the
        // tickets were updated.
        if (CB_Obj != null && CB_Fun != string.Empty)
        {
            CB_Obj.SendMessage(CB_Fun, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void syna_shilian_data(object data)
    {
        param_cd_data(data);
    }

    public void do_shilian_start(int returnCode, IDictionary d, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (returnCode == 0)
        {
            boss_id = Convert.ToInt32(d["bossId"]);

            IDictionary ttt = d["tickets"] as IDictionary;
            _update_ticket(ttt);
            list_batch_award.Clear();
            // The key batch list is replaced, not merged, so batches from an earlier run do not
            // carry over.
            List<object> ls = d["keyBatches"] as List<object>;
            for (int i = 0; i < ls.Count; i++ )
            {
                int batch = Convert.ToInt32(ls[i]);
                list_batch_award.Add(batch);
            }

            // Fires only on success and passes the boss id. On failure only codes 1 and 2 show a
            // notice; other codes are just logged.
            if (CB_Obj != null && CB_Fun != string.Empty)
            {
                CB_Obj.SendMessage(CB_Fun, boss_id, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            Debug.LogError("试炼开始失败: " + returnCode);
            if (returnCode == 2)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("BF13", 0);    //您的等级还不够。
            }
            else if (returnCode == 1)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("BF26", 0);    //您今天挑战十二骑士的机会已经用完了。
                
            }
        }
    }

    //领取批次奖励,谁调用都可以用相同函数
    public void do_batch_award(int returnCode, IDictionary d, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (returnCode == 0)
        {
            IDictionary ttt = d["reward"] as IDictionary;
            _analyze_batch_reward(ttt);
        }
        else
        {
            Debug.LogError("试炼批次奖励失败: " + returnCode);
        }

        if (CB_Obj != null && CB_Fun != string.Empty)
        {
            // Sent on failure as well, carrying whatever reward theAward held from the previous
            // success.
            CB_Obj.SendMessage(CB_Fun, theAward, SendMessageOptions.DontRequireReceiver);
        }
    }

    //试炼结束
    public void do_shilian_over(int returnCode, IDictionary d, packItem pack)
    {
        // On failure this empty result still goes to the end callback, so receivers get a result
        // object either way.
        js_map_over mapRs = new js_map_over();
        if (returnCode == 0)
        {
            IDictionary ttt = d["reward"] as IDictionary;
            _analyze_over_reward(ttt);
            helpFunction.convert_reward_to_result(ref mapRs, overAward, returnCode);
        }
        else
        {
            Debug.LogError("试炼结束失败: " + returnCode);
        }
        Loading.Ins.StopLoading();

        if (CB_EndObj != null && CB_EndFun != string.Empty)
        {
            CB_EndObj.SendMessage(CB_EndFun, mapRs, SendMessageOptions.DontRequireReceiver);
        }
    }

    //试炼开始
    public void do_shilian_start_SB(int returnCode, IDictionary d, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (returnCode == 0)
        {

            //-----通关成功，遍历次数字段清零，清除变臭的次数字段-----
            dotaClient.Ins.OpenSLCd = false;
            for (int i = 0; i < dotaClient.Ins.SLTime.Length; i++)
            {
                dotaClient.Ins.SLTime[i] = 0;
            }
            //--------------------------------------------------------

            boss_id = Convert.ToInt32(d["bossId"]);

            IDictionary ttt = d["tickets"] as IDictionary;
            _update_ticket(ttt);
            list_batch_award.Clear();
            List<object> ls = d["keyBatches"] as List<object>;
            for (int i = 0; i < ls.Count; i++)
            {
                int batch = Convert.ToInt32(ls[i]);
                list_batch_award.Add(batch);
            }

            if (CB_Obj != null && CB_Fun != string.Empty)
            {
                CB_Obj.SendMessage(CB_Fun, boss_id, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            Debug.LogError("试炼开始失败: " + returnCode);
            if (returnCode == 2)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("BF13", 0);    //您的等级还不够。
            }
            else if (returnCode == 1)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("BF26", 0);    //您今天挑战十二骑士的机会已经用完了。
            }
        }
    }

    //数值版结束
    public void do_shilian_over_SB(int returnCode, IDictionary d, packItem pack)
    {
        Loading.Ins.StopLoading();
        js_map_over mapRs = new js_map_over();
        
        if (returnCode == 0)
        {
            IDictionary ttt = d["tickets"] as IDictionary;
            _update_ticket(ttt);

            IDictionary ddd = d["reward"] as IDictionary;
            _analyze_over_reward(ddd);
            // Uses zy_id from the last ask_shilian_start_SB, so a start and an end for different
            // campaigns would build the result for the wrong one.
            helpFunction.convert_reward_to_result_ZY_by_ID(ref mapRs, overAward, returnCode, zy_id);
        }
        else
        {
            Debug.LogError("试炼结束失败: " + returnCode);
        }
        Loading.Ins.StopLoading();

        if (CB_EndObj != null && CB_EndFun != string.Empty)
        {
            CB_EndObj.SendMessage(CB_EndFun, mapRs, SendMessageOptions.DontRequireReceiver);
        }
    }

    /*************************静态函数处理******************************/
    //处理初始请求
    public static void handle_init_shilianSys(int returnCode, IDictionary d, packItem pack)
    {
        // Each static handler only forwards to the singleton, so the reply entry points need no
        // instance reference.
        shilianSys.Ins.do_init_shilianSys(returnCode, d, pack);
    }

    //试炼开始
    public static void handle_shilian_start(int returnCode, IDictionary d, packItem pack)
    {
       shilianSys.Ins.do_shilian_start(returnCode, d, pack);
    }

    //批次奖励
    public static void handle_batch_award(int returnCode, IDictionary d, packItem pack)
    {
        shilianSys.Ins.do_batch_award(returnCode, d, pack);
    }

    //试练结束
    public static void handle_shilian_over(int returnCode, IDictionary d, packItem pack)
    {
        shilianSys.Ins.do_shilian_over(returnCode, d, pack);
    }

    //数值版开始试练
    public static void handle_shilian_start_SB(int returnCode, IDictionary d, packItem pack)
    {
        shilianSys.Ins.do_shilian_start_SB(returnCode, d, pack);
    }

    //数值版结束试炼
    public static void handle_shilian_over_SB(int returnCode, IDictionary d, packItem pack)
    {
        shilianSys.Ins.do_shilian_over_SB(returnCode, d, pack);
    }
}
