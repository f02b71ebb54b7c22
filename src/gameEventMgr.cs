///////////////////////////////////////////////////////////////////////////
// 说明：游戏事件管理器 用来管理各种游戏事件的（随机事件、任务等)
// 
// triggerEvent 为触发器 真正的事件属于eventObject
//
///////////////////////////////////////////////////////////////////////////

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds level thresholds for feature unlocks and a registry of triggerEvent records keyed by
/// event_type_id; triggers add themselves to the registry from their own constructor.
/// </summary>
public class gameEventMgr : gameModulebase
{

    // 各种功能的等级配置
    // 技能开启
    public int open_suicong_lvl = 33;       // 随从技能开放

    // 其他开放
    public int open_baoguo_lvl = 34;        // 背包开放
    public int open_wenzhang_lvl = 35;      // 文章开放
    public int open_shangcheng_lvl = 36;        // 商城开放    
    public int open_yindi_lvl = 37;       // 隐地地图

    // 功能开放
    public int open_zhanyi_lvl = 20;        // 开启战役
    public int open_jiaoduchang_lvl = 30;     // 开启较多
    public int open_jjc_lvl = 15;      // 开启竞技场
    public int open_Yz_lvl = 25;      // 开启远征
    public int open_saodang = 10;      // 开启扫荡


    // 数组1： 但等级满足条件的时候就从此处取出来
    public List<triggerEvent> list_trigger_DB = new List<triggerEvent>();
    // 数组2： 当拥有这个事件 就加进数组
    public List<eventObject> list_events = new List<eventObject>();

    private static gameEventMgr _ins = null;
    public static gameEventMgr Ins
    {
        get
        {
            if (_ins == null)
            {
                // _ins is assigned before init runs, and that order matters: init constructs
                // triggerEvent objects whose constructors call gameEventMgr.Ins.registerTrigger,
                // and those nested Ins reads return this instance instead of creating another one
                // and recursing.
                _ins = new gameEventMgr();
                _ins.init();
            }
            return _ins;
        }

    }

    public gameEventMgr()
    {

    }

    // 注册一个小触发器
    public void registerTrigger(triggerEvent trg)
    {
        // A second trigger with an id already present is logged and dropped, so the first
        // registration wins.
        triggerEvent tri = get_event_by_type_id(trg.event_type_id);
        if (tri != null)
        {
            Debug.LogError("重复注册触发事件:  " + trg.event_type_id);
            return;
        }

        list_trigger_DB.Add(trg);

    }



    // 为登陆的时候调用的
    public override void re_login_game()
    {
    }

    // 添加一个事件　到对立
    public void add_event(eventObject e)
    {
    }

    // 有些事件 不是如exp   而是数据交互的， 所以报告下数据
    public void report_do_event(eventObject e)
    {
    }

    // 根据事件类型id 获得一个trigger
    public triggerEvent get_event_by_type_id(int id)
    {
        int all = list_trigger_DB.Count;
        // Linear scan in registration order that returns the first match, or null when nothing
        // matches.
        for (int i = 0; i < all; i++)
        {
            triggerEvent trg = list_trigger_DB[i];
            if (trg.event_type_id == id)
            {
                return trg;
            }
        }
        return null;
    }

    // 根据等级获得解锁的事件
    public List<triggerEvent> get_lock_event_by_me_lvl(int lv)
    {
        List<triggerEvent> tmp = new List<triggerEvent>();
        return tmp;
    }


    // 这根据类型得到
    public List<eventObject> findEvent(int enentType)
    {
        List<eventObject> list = new List<eventObject>();

        return null;
    }

    public override void init()
    {
        // 自由创建小型触发器
        triggerEvent tri = null;

        // Each constructor registers itself, so these objects stay reachable through
        // list_trigger_DB even though tri is overwritten. The threshold fields are read only here,
        // so changing one after Ins is first read does not alter triggers already created.
        tri = new triggerEvent((int)event_type_id.eti_me_suicong_open, 0, open_suicong_lvl, 0, 0);
        tri = new triggerEvent((int)event_type_id.eti_me_baoguo_open, 0, open_baoguo_lvl, 0, 0);
        tri = new triggerEvent((int)event_type_id.eti_me_wenzhang_open, 0, open_wenzhang_lvl, 0, 0);
        tri = new triggerEvent((int)event_type_id.eti_me_shangcheng_open, 0, open_shangcheng_lvl, 0, 0);
        tri = new triggerEvent((int)event_type_id.eti_yindi_despawn, 0, open_yindi_lvl, 0, 0);

        tri = new triggerEvent((int)event_type_id.eti_zhanyi1_open, 0, open_zhanyi_lvl, 0, 1);
        tri = new triggerEvent((int)event_type_id.eti_jiaoduchang_open, 0, open_jiaoduchang_lvl, 0, 1);
        tri = new triggerEvent((int)event_type_id.eti_me_jjc_open, 0, open_jjc_lvl, 0, 1);
        
    }



    public void skill_open_cfg_to_trriger(_lvlOPen open)
    {
        int lvl = open.lvl;
        int pos = open.openCount;
        event_type_id et = event_type_id.eti_none;
        // openCount 2, 3 or 4 picks the matching skill-slot event; any other value keeps eti_none,
        // and because registerTrigger rejects repeated ids only the first eti_none trigger is
        // kept. Example: lvl 18 with openCount 3 registers eti_me_skill_3_open with
        // condition_param 18.
        if (pos == 2)
            et = event_type_id.eti_me_skill_2_open;
        else if (pos == 3)
            et = event_type_id.eti_me_skill_3_open;
        else if (pos == 4)
            et = event_type_id.eti_me_skill_4_open;
        // The trigger is created for its self-registration; the local is not used afterwards.
        triggerEvent tri = new triggerEvent((int)et, 0, lvl, 0, 0);
    }

    public void baby_open_cfg_to_trriger(_lvlOPen open)
    {
        int lvl = open.lvl;
        int pos = open.openCount;
        event_type_id et = event_type_id.eti_none;
        // Same mapping as skill_open_cfg_to_trriger, but onto the baby-slot events.
        if (pos == 2)
            et = event_type_id.eti_me_baby_2_open;
        else if (pos == 3)
            et = event_type_id.eti_me_baby_3_open;
        else if (pos == 4)
            et = event_type_id.eti_me_baby_4_open;
        triggerEvent tri = new triggerEvent((int)et, 0, lvl, 0, 0);
    }
}

//
//  触发器
public class triggerEvent
{
    public int event_type_id;//事件id
    public int eventtype;// 0 等级解锁   1接收npc任务    2特殊事件

    public int condition_param; //条件参数
    public int event_target_param; //目标参数 需要杀死的怪的类型  捡道具的类型  需要时候的道具
    public int event_pos;//3对应隐地     其他随机事件对应1  其他事件对应序号

    /// <summary>
    /// Arguments map in order to event_type_id, eventtype, condition_param, event_target_param and
    /// event_pos.
    /// </summary>
    public triggerEvent(int id, int et, int cp, int etp, int ep)
    {
        event_type_id = id;
        eventtype = et;
        condition_param = cp;
        event_target_param = etp;
        event_pos = ep;

        // Because registration happens here, constructing any triggerEvent creates and initializes
        // gameEventMgr on first use, and an object with a duplicate id is still constructed even
        // though the manager rejects it.
        gameEventMgr.Ins.registerTrigger(this);
    }

}

//
// 整个游戏生命  一般是对应游戏的各种玩法 调用并且监听事件的
public class eventObject
{
    // 是由哪个触发器引导的
    public triggerEvent trigger;
    public eventObject()
    {

    }
}
