/*
 * Holds the player's main character: its currencies, stamina and progress flags, on top of the
 * shared role behaviour it inherits. The init_net_msg_* methods read server dictionaries and copy
 * their values into this object and into singleton managers for equipment, babies, items, maps and
 * configs. Spending and granting go through numeric resource ids in do_reduce_resouce_count_by_id
 * and do_add_resource_by_id. The skill, equipment and baby upgrade methods call these to charge
 * their costs, then change levels locally. Most changes finish with updateInfoToUI and
 * calcFightValue so the UI and combat power stay current. update drives stamina regeneration
 * through calcRegainSta.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleJson;

///<summary>
///<Description>
///      游戏的主要角色
///</Description>
///</summary>

public class heroBase : normalRoleBase
{
     /// <summary>
     /// Resource id 1 in the id-based query, add and reduce methods, and the currency checked by
     /// the bulk skill upgrades.
     /// </summary>
     public int coin;
     /// <summary>
     /// Resource id 5. calcRegainSta adds to it until it reaches maxStaCount.
     /// </summary>
     public int sta;
     public int sta_max;
     /// <summary>
     /// Resource id 4 in the id-based methods.
     /// </summary>
     public int diamond;
     /// <summary>
     /// Resource id 2 in the id-based methods.
     /// </summary>
     public int repute;
     /// <summary>
     /// Resource id 3 in the id-based methods.
     /// </summary>
     public int merit;
     /// <summary>
     /// Resource id 6, the shared soul pool. reduce_soul_count draws on it when a baby's own soul
     /// count is too small.
     /// </summary>
     public int fightSoul;
     /// <summary>
     /// Only ask_item_count_by_id maps this (id 8). The add and reduce methods have no branch for
     /// it.
     /// </summary>
     public int unionCoin;
     /// <summary>
     /// Readable as id 9 through ask_item_count_by_id only.
     /// </summary>
     public int yzCoin;
     /// <summary>
     /// Readable as id 10 through ask_item_count_by_id only.
     /// </summary>
     public int unionScore;

     public int VipLevel;

     /// <summary>
     /// Backing store for the JND property, which reads and writes it directly.
     /// </summary>
     int jndCount;

     /// <summary>
     /// Listeners whose CB_UpdateUI is called by send_ui_msg_me_update, for example after a
     /// level-up or a quality-up.
     /// </summary>
     public List<lgCheckUpdate> list_event_me = new List<lgCheckUpdate>();
     /// <summary>
     /// Listeners whose CB_UpdateUI is called by send_ui_msg_baby_update after a baby quality-up.
     /// </summary>
     public List<lgCheckUpdate> list_event_baby = new List<lgCheckUpdate>();


    ///////////////////////////////////////////////////////////////////////////////

    public playerResources _Resource;

    /// <summary>
    /// Sum of this role's getFight and the fighting babies' power. Written only by calcFightValue.
    /// </summary>
    public int fightValue;

    public int world_id; // 所在世界ID

    /// <summary>
    /// The constructor clears these three load flags.
    /// </summary>
    public bool isNetRoleInit;
    public bool isNetEquipInit;
    public bool isNetSkillInit;
    public bool isMapInit;

    public job_ID thisJob;
    public string guide_step;

    public UnityEngine.Event m_FunInfoUpdate;

    /// <summary>
    /// Offset clock value (Time.time plus lastStaUpdateTime) at which stamina was last regenerated.
    /// calcRegainSta compares the current offset clock against it.
    /// </summary>
    public float lastUpdateTime;
    /// <summary>
    /// Copied from the server's sta_update_time in init_net_msg_info and added to Time.time in
    /// calcRegainSta.
    /// </summary>
    public int lastStaUpdateTime;
    public int staUpdateTime = 300; // 恢复体力是指定时间
    public int oneStaAdd = 1;//恢复1体力
    /// <summary>
    /// calcRegainSta does nothing once sta reaches this value. It is separate from sta_max, which
    /// the regeneration check does not read.
    /// </summary>
    public int maxStaCount = 120;

    public int status;

    public string createTime = string.Empty;

    /// <summary>
    /// updateInfoToUI messages this object with CB_SkillJndFun on every UI refresh, but only when
    /// both this and the method name are set.
    /// </summary>
    public GameObject CB_SkillJnd;
    public string CB_SkillJndFun = string.Empty;
    /// <summary>
    /// Builds and initialises the resource store and clears the network-init flags. It also asks
    /// teamMgr to back up captain info, so the team singleton must exist before any hero is
    /// constructed.
    /// </summary>
    public heroBase()
    {
        _Resource = new playerResources();
        _Resource.initResource();
        isNetRoleInit = false;
        isNetEquipInit = false;
        isNetSkillInit = false;

        sta_max = 120;
        is_call = true;

        teamMgr.Ins.bak_captain_info();
    }


    /// <summary>
    /// Each call runs one stamina regeneration check. Nothing else happens here.
    /// </summary>
    public void update()
    {
        calcRegainSta();
    }

    public void initSetSta()
    {
    }

    public int JND
    {
        get { return jndCount; }
        set { jndCount = value; }
    }

    /// <summary>
    /// Adds oneStaAdd stamina at most once per call, when staUpdateTime seconds have passed on the
    /// offset clock. Example: lastStaUpdateTime 0, lastUpdateTime 0, Time.time 300.5 gives temp
    /// 300.5. Since 300.5 - 0 &gt;= 300, lastUpdateTime becomes 300.5 and sta grows by 1. The next
    /// point comes when Time.time reaches 600.5.
    /// </summary>
    public void  calcRegainSta()
    {
    
        if ( sta >= maxStaCount )
            return;

        // Shifting Time.time by the server's update time makes the interval measured from a
        // server-provided base, not only from when the game started.
        float temp = Time.time + lastStaUpdateTime;

        if ( temp - lastUpdateTime >= staUpdateTime )
        {
            lastUpdateTime = temp;
        }
        else
            return;



        // Resource id 5 is stamina: one point added, and the UI refreshed.
        do_add_resource_by_id( 5, oneStaAdd );
    }

    /// <summary>
    /// Returns whole seconds between the given time and 1970-01-01 midnight converted to local
    /// time. The result is truncated to int.
    /// </summary>
    private int ConvertDateTimeInt(System.DateTime time)
    {
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
       return  (int)(time - startTime).TotalSeconds;
    }

    /// <summary>
    /// Runs on level-up. It checks the hero's skills, recomputes stats with the current equipment,
    /// then notifies me-listeners and the detail UI. Last, it recalculates how many babies the new
    /// level allows.
    /// </summary>
    protected override void _doLvlUp(int l)
    {
        judge_zhujue_skills();
        Debug.Log( "主角升级了,宝宝ID： " + uuid );

        refreshData(godEquipSys.Ins.list_equips);
        send_ui_msg_me_update();
        updateDetailToUI();


        calc_can_leader_baby_count();
    }

    /// <summary>
    /// Notifies the listeners stored on dotaClient.Ins.theMe, not on this instance. The two are the
    /// same only when this is the client's current hero.
    /// </summary>
    public void send_ui_msg_baby_update()
    {
        foreach (lgCheckUpdate item in dotaClient.Ins.theMe.list_event_baby)
        {
            item.CB_UpdateUI();
        }
    }

    /// <summary>
    /// Same as send_ui_msg_baby_update, but for the list_event_me listeners of
    /// dotaClient.Ins.theMe.
    /// </summary>
    public void send_ui_msg_me_update()
    {
        foreach (lgCheckUpdate item in dotaClient.Ins.theMe.list_event_me)
        {
            item.CB_UpdateUI();
        }
    }

    /// <summary>
    /// Fills the hero from the server's basic info message. Every key except status is read with
    /// the indexer, so a missing key fails at that line. The locals here shadow same-named fields,
    /// which are then assigned through this.
    /// </summary>
    public bool init_net_msg_info(IDictionary netMsg)
    {
        string accName = netMsg["name"].ToString();
        string num = netMsg["num"].ToString(); ;

        int role = Convert.ToInt32(netMsg["role"]);
        int level = Convert.ToInt32(netMsg["level"]);
        int qlevel = Convert.ToInt32(netMsg["quality"]);
        int expp = Convert.ToInt32(netMsg["exp"]);

        int coin = Convert.ToInt32(netMsg["coin"]);
        int merit = Convert.ToInt32(netMsg["merit"]);
        int repute = Convert.ToInt32(netMsg["repute"]);

        int sta = Convert.ToInt32(netMsg["sta"]);
        int diamond = Convert.ToInt32(netMsg["diamond"]);
        int world = Convert.ToInt32(netMsg["world_id"]);
        int last_sta_update_time = Convert.ToInt32(netMsg["sta_update_time"]);
        // Stored as the decimal string of the integer the server sent.
        createTime = Convert.ToInt32(netMsg["create_time"]).ToString();

        int world_time = Convert.ToInt32(netMsg["world_time"]);

        int qualityLvl = Convert.ToInt32(netMsg["qlevel"]);


        int vipLvl = Convert.ToInt32(netMsg["vip_level"]);

        // status is the only optional key. If it is absent, the previous value is kept.
        if (netMsg.Contains("status"))
            status = Convert.ToInt32(netMsg["status"]);

        this.job = (job_ID)role;
        this.lvl = level;
        // The server's quality key picks the row in the role table. The separate qlevel key
        // becomes qualityLvl. Stats are then computed for the current level.
        int final_id = helpFunction.net_id_to_role_id(role, qlevel);

        this.prop = roleDataDB.Ins.getRoleByID(final_id);
        helpFunction.calcRoleAttribute(this.prop, 1, this.lvl);

        this.nickName = accName;
        this.exp = expp;
        this.coin = coin;
        this.sta = sta;
        this.diamond = diamond;
        this.merit = merit;
        this.repute = repute;
        this.world_id = world;
        this.qualityLvl = qualityLvl;
        VipLevel = vipLvl;
        // VIP level is mirrored into Vip_Msg so that singleton matches this field.
        Vip_Msg.ins.VipLevel = vipLvl;
        thisJob = (job_ID)role;
        lastStaUpdateTime = last_sta_update_time;

        guide_step = netMsg["guide"].ToString();

        int max_base_count = Convert.ToInt32(netMsg["hero_max_base"]);
        int max_add_count = Convert.ToInt32(netMsg["hero_max_add"]);

        babyPackMgr.Ins.cur_baby_count = 10000; // 服务器发送暂时有问题
        babyPackMgr.Ins.thisBuyTimes = 10000;


        // Equipment is initialised before refreshData, so the recomputed stats include the
        // equipment list.
        godEquipSys.Ins.init_heraldrySys();
        refreshData(godEquipSys.Ins.list_equips);
        return true;
    }

    /// <summary>
    /// Loads skills, goddess state and items from the server's data message. The soul entry is
    /// applied to goddess state before the items are created.
    /// </summary>
    public bool init_net_msg_data(IDictionary netMsg)
    {
        // 技能的初始胡
        IDictionary skillList = (IDictionary)netMsg["skill"];
        this._init_skillList(skillList);

        // 道具的初始化
        List<System.Object> items = (List<System.Object>)netMsg["item"];
        IDictionary soul = (IDictionary)netMsg["soul"];
        BabyCallConfig.Ins.init_goddess_state_from_net(soul);
        this._init_itemList(items);

        updateDetailToUI();

        return true;
    }


    public void do_quality_up_equip(int equipID, int lvl)
    {
        equipData tempEquip = equipDB.Ins.getEquip(equipID);

        if (tempEquip != null)
        {
            setEquip(equipID, lvl);

            if (tempEquip.pos == equipDefine.equip_pos.ep_clothes ||
                tempEquip.pos == equipDefine.equip_pos.ep_weapons)
            {
                showRoleMgr.Ins.load3DModel(this, true);
            }

            calcFightValue();
        }

    }
    /// <summary>
    /// Builds two level-progress records from the last entry: map type 1 from area_id and map_pos,
    /// and map type 2 from area_id2 and map_pos2. It hands both to mapLogic together with the star
    /// list, then loads the epic times.
    /// </summary>
    public bool init_net_msg_map(IDictionary netMsg)
    {
        IDictionary last = (IDictionary)netMsg["last"];

        js_game_level_progress who;
        who = new js_game_level_progress();
        who.area_id = Convert.ToInt32(last["area_id"]);
        who.map_pos = Convert.ToInt32(last["map_pos"]);
        who.map_type = 1;

        js_game_level_progress who2;
        who2 = new js_game_level_progress();
        who2.area_id = Convert.ToInt32(last["area_id2"]);
        who2.map_pos = Convert.ToInt32(last["map_pos2"]);
        who2.map_type = 2;

        List<System.Object> star = (List<System.Object>)netMsg["star"];

        mapLogic.Ins.initMapProgress(who, who2, star);

        List<System.Object> epic = (List<System.Object>)netMsg["epic"];
        mapLogic.Ins.initEpicTimes(epic);


        return true;
    }

    public bool init_net_msg_hero(IList<object> netMsg)
    {
        return false;        
    }


    /// <summary>
    /// Adds every baby in the message to the rest pack, in message order. BABY_PACK_UPDATE is
    /// broadcast once, after all of them are added.
    /// </summary>
    public bool init_net_msg_hero_SB(IList<object> netMsg)
    {
        for (int index = 0, len = netMsg.Count; index < len; index++)
        {
            IDictionary baby = (IDictionary)netMsg[index];
            this._init_rest_baby(baby);
        }

        gameEventCenter.Broadcast(gameEventCenter.BABY_PACK_UPDATE);

        return true;
    }


    public bool init_baby_fight_Status(object state)
    {
        return false;
    }

    public void do_over_loadInfo(IDictionary msg)
    {
        string capitain = Convert.ToString(msg["captain"]);


    }




    /// <summary>
    /// Reads SendPackTime into netSyncMgr's sync interval, activates the tavern goddesses and
    /// passes the whole config to dailyLog. It then recalculates the baby count for the current
    /// level. cfg must be a dictionary.
    /// </summary>
    public bool init_net_msg_config(object cfg)
    {
        IDictionary d = cfg as IDictionary;
        int time = Convert.ToInt32(d["SendPackTime"]);
        object tavern = d["tavern"];
        init_tavern_can_sale(tavern);

        dailyLog.Ins.init_net_data(cfg);

        netSyncMgr.Ins.SyncUpdateTime = time;

        calc_can_leader_baby_count();
        return true;
    }

    /// <summary>
    /// For each entry, activates the goddess whose soul_id matches. Unknown ids are logged and
    /// skipped, so one bad id does not stop the rest.
    /// </summary>
    public void init_tavern_can_sale(object msg)
    {

        List<object> list = msg as List<object>;


        for (int index = 0, len = list.Count; index < len; index++)
        {
            IDictionary d = list[index] as IDictionary;
            int soul_id = Convert.ToInt32(d["soul_id"]);

            goddessData tempGoddess = BabyCallConfig.Ins.getGoddessBySoulID(soul_id);
            if (tempGoddess != null)
            {
                tempGoddess.activeGoddess();
            }
            else
            {
                Debug.LogError("客户端五次英雄配置:  " + soul_id);
            }
        }
    }

    /// <summary>
    /// Asks the baby-open config how many babies the current level can lead and pushes the count to
    /// babyPackMgr. If the config is missing, only an error is logged and the old count stays.
    /// </summary>
    public void calc_can_leader_baby_count()
    {
        zhujueBabyOpenCfg cfg = configDB.Ins.getConfig(enum_config.cfg_xhb_open_lvl) as zhujueBabyOpenCfg;

        if (cfg != null)
        {
            int count = cfg.get_lvl_baby_count(lvl);
            babyPackMgr.Ins.set_cur_can_leader_count(count);
        }
        else
            Debug.LogError("角色袖带宝宝数量配置错误");


    }

    /// <summary>
    /// Returns the level at which baby slot pos opens, or 10000 when the config is missing.
    /// </summary>
    public int get_babyOpen_Me_lvl( int pos )
    {
        zhujueBabyOpenCfg cfg = configDB.Ins.getConfig(enum_config.cfg_xhb_open_lvl) as zhujueBabyOpenCfg;

        if (cfg != null)
        {
            int lvl = cfg.get_babyOpen_lvl( pos );
            return lvl;
        }

        return (int)1e4;
    }

    /// <summary>
    /// Equipment must be loaded from the message before its properties are applied to the babies,
    /// which is why the order is fixed.
    /// </summary>
    public bool init_net_msg_hallow(IDictionary msg)
    {
        godEquipSys.Ins.init_from_net(msg);
        babyPackMgr.Ins.apply_godequip_prop();

        return true;
    }


    #region 美女没用

    /// <summary>
    /// Builds a baby from the message and gives it its skills. It returns false, with no change,
    /// when the id is zero or negative.
    /// </summary>
    bool _init_fight_baby(IDictionary baby)
    {
        int real_id = Convert.ToInt32(baby["id"]);

        if (real_id <= 0)
        {
            return false;
        }

        System.Object skills_obj = baby["skill"];

        IList<object> skills = skills_obj as IList<object>;
        normalRoleBase b = helpFunction.create_baby_form_net_msg(baby);

        helpFunction.init_role_skills(b, skills);


        List<normalRoleBase> list_fight = babyPackMgr.Ins.list_fightBabys;

        int index = 0;

        // Puts the baby into the first empty fighting slot. If no slot is null, it is not placed
        // in the fight list. Either way it is then added to the rest pack.
        foreach (normalRoleBase item in list_fight)
        {
            if (item == null)
            {
                list_fight[index] = b;
                break;
            }

            index++;
        }


        babyPackMgr.Ins.addRestBaby(b);

        return true;
    }



    /// <summary>
    ///  只有其他的英雄才用这样的标准
    /// </summary>
    bool _init_rest_baby(IDictionary baby)
    {
        // Unlike _init_fight_baby, this never fills a fighting slot and never sets skills from the
        // message.
        normalRoleBase b = helpFunction.create_baby_form_net_msg(baby);
        babyPackMgr.Ins.addRestBaby(b);
        return true;
    }


    #endregion

    /// <summary>
    /// Copies server counts into dic_rune under string keys. The ore block covers ids 5000 to 5004
    /// plus 5085, and the scroll block covers 5005 to 5009. The item pack is then synced with the
    /// new counts.
    /// </summary>
    bool _init_resourceList(IDictionary resourceList)
    {
        // 初始化原材料 
        int end = 5005;
        int start = 5000;

        IDictionary ore = (IDictionary)resourceList["ore"];
        for (int index = start; index < end; index++)
        {
            string index_string = index.ToString();
            int count = Convert.ToInt32(ore[index_string]);
            _Resource.dic_rune[index] = count;
        }

        int ore_5085 = Convert.ToInt32(ore["5085"]);
        _Resource.dic_rune[5085] = ore_5085;

        // 卷轴 
        IDictionary scroll = (IDictionary)resourceList["scroll"];
        int scroll_end = 5010;
        // The scroll loop starts at end (5005), so the two ranges meet with no gap and no overlap.
        for (int index = end; index < scroll_end; index++)
        {
            string index_string = index.ToString();
            int count = Convert.ToInt32(scroll[index_string]);
            _Resource.dic_rune[index] = count;
        }

        itemPackMgr.Ins.sysn_res_to_pack();
        return true;
    }

    bool _init_resource_ore(IDictionary ore)
    {
        return true;
    }

    /// <summary>
    /// Creates one pack item per entry. Both itemID and uuid are set to the server id, so items
    /// with the same id share one uuid.
    /// </summary>
    bool _init_itemList(List<System.Object> itemList)
    {
        for (int index = 0, len = itemList.Count; index < len; index++)
        {
            IDictionary item = (IDictionary)itemList[index];
            int id = Convert.ToInt32(item["id"]);
            int count = Convert.ToInt32(item["quantity"]);

            item_net_init_msg itemObj;
            itemObj = new item_net_init_msg();
            itemObj.itemID = id;
            itemObj.uuid = id;
            itemObj.count = count;

            itemPackMgr.Ins.createItemFormNet(itemObj);

        }

        return true;
    }

    /// <summary>
    /// Replaces the count for each soul id already in dic_fight_soul with the server's value. Ids
    /// in the message but not already in the dictionary are ignored.
    /// </summary>
    bool _init_soul_data(IDictionary soul)
    {

        Dictionary<int, int> dic_play_soul = new Dictionary<int, int>();

        foreach (var item in _Resource.dic_fight_soul)
        {
            int index = item.Key;

            string index_string = index.ToString();
            int count = Convert.ToInt32(soul[index_string]);
            dic_play_soul.Add(index, count);
        }

        // The new values are staged in dic_play_soul and written after the first loop ends. This
        // way dic_fight_soul, a Dictionary<int,int>, is not modified while it is being enumerated.
        foreach (var item in dic_play_soul)
        {
            int index = item.Key;
            _Resource.dic_fight_soul[index] = item.Value;
        }

        return true;
    }

    /////////////////////////////////////////////////////////////////////////////////////

    public int ask_item_count_by_id(int item_id)
    {

        // Maps fixed ids to fields: 1 coin, 2 repute, 3 merit, 4 diamond, 5 sta, 8 unionCoin, 9
        // yzCoin, 10 unionScore.
        if (item_id == 1)
        {
            return coin;
        }
        else if (item_id == 5)
        {
            return sta;
        }
        else if (item_id == 2)
        {
            return repute;
        }
        else if (item_id == 3)
        {
            return merit;
        }
        else if (item_id == 4)
        {
            return diamond;
        }
        else if (item_id == 8)
        {
            return unionCoin;
        }
        else if (item_id == 9)
        {
            return yzCoin;
        }
        else if (item_id == 10)
        {
            return unionScore;
        }



        // Any other id is looked up in dic_rune and yields 0 when absent.
        return _find_rune_left_count(item_id);
    }

    /// <summary>
    /// Presence-checked lookup, so unknown ids give 0 instead of failing.
    /// </summary>
    int _find_rune_left_count(int id)
    {
        if ( _Resource.dic_rune.ContainsKey(id) == true)
        {
            int itemCount = _Resource.dic_rune[id];
            return itemCount;
        }

        return 0;




    }

    /// <summary>
    /// Reads dic_rune directly, with no presence check.
    /// </summary>
    int _find_scrolle_left_count(int id)
    {

        int itemCount = _Resource.dic_rune[id];
        return itemCount;

    }

    int _find_ore_left_count(int id)
    {

        int itemCount = _Resource.dic_rune[id];
        return itemCount;

    }

    /// <summary>
    /// Returns 0 on success and -1 when the balance is too small. On -1, nothing is deducted and no
    /// UI refresh happens. Ids 1 to 6 map to fields. Ids from 5000 up use dic_rune and resync the
    /// item pack.
    /// </summary>
    public int do_reduce_resouce_count_by_id(int resource_id, int count)
    {

        // 金币
        if (resource_id == 1)
        {
            if (coin >= count)
            {
                coin -= count;
                updateInfoToUI();
                return 0;
            }
            else
            {
                return -1;
            }
        }

            // 友情点
        else if (resource_id == 2)
        {
            if (repute >= count)
            {
                repute -= count;
                 updateInfoToUI();
                return 0;
            }
            else
            {
                return -1;
            }
        }
            // 勋章
        else if (resource_id == 3)
        {
            if (merit >= count)
            {
                merit -= count;
                 updateInfoToUI();
                return 0;
            }
            else
            {
                return -1;
            }
        }

            // 钻石
        else if (resource_id == 4)
        {
            if (diamond >= count)
            {
                diamond -= count;
                 updateInfoToUI();
                return 0;
            }
            else
            {
                return -1;
            }
        }
            // 体力 
        else if (resource_id == 5)
        {
            if (sta >= count)
            {
                sta -= count;
                 updateInfoToUI();
                return 0;
            }
            else
            {
                return -1;
            }
        }
        else if (resource_id == 6)
        {
            if (fightSoul >= count)
            {
                fightSoul -= count;
                 updateInfoToUI();
                return 0;
            }
            else
            {
                return -1;
            }
        }
            // 加载材料
        else if (resource_id >= 5000)
        {
            // The rune branch reads the entry with the indexer, so the id must already exist in
            // dic_rune.
            int left_count = _Resource.dic_rune[resource_id];
            if (left_count >= count)
            {
                left_count -= count;
                 _Resource.dic_rune[resource_id] = left_count;
                 itemPackMgr.Ins.sysn_res_to_pack();
                 updateInfoToUI();
            }
            else
            {
                Debug.LogError("使用资源数量不够错误");
                return -1;
            }

        }

        // Reached after a successful rune deduction and also for ids 7 to 4999. Those ids change
        // nothing yet still return 0.
        return 0;
    }

    /// <summary>
    /// Adds count to the field or rune entry for resource_id and refreshes the UI in every case.
    /// Rune ids from 5000 up that are not in dic_rune are skipped silently. Other unknown ids,
    /// including 8 to 10, only log an error.
    /// </summary>
    public void do_add_resource_by_id(int resource_id, int count)
    {

        // 没多大意义，直接用加法就可以了

        if (resource_id == 1)
        {
            coin += count;
        }
        else if (resource_id == 2)
        {
            repute += count;
        }
        else if (resource_id == 3)
        {
            merit += count;
        }
        else if (resource_id == 4)
        {
            diamond += count;
        }
        else if (resource_id == 5)
        {
            sta += count;
        }
        else if (resource_id == 6)
        {
            fightSoul += count;
        }

        else if (resource_id >= 5000)
        {
            // Only existing rune entries grow, so this method never creates new rune ids.
            if (_Resource.dic_rune.ContainsKey(resource_id))
            {
                _Resource.dic_rune[resource_id] = _Resource.dic_rune[resource_id] + count;
                itemPackMgr.Ins.sysn_res_to_pack();
            }
        }
        else
        {
            Debug.LogError("增加资源错误 ID:  " + resource_id);
        }

        updateInfoToUI();

    }

    /// <summary>
    ///  技能升级
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>


    public int ask_role_skill_lvl_up(int pos)
    {
        // 检测标准：
        // 1 金币的数量够不够

        skillData skill = list_skill[pos];
        // Returns -1 for an empty slot and -2 when the skill level has reached the hero's level.
        // Otherwise it deducts each listed cost and raises the skill by exactly one level. It
        // returns 0 whatever the deductions return.
        if ( skill != null )
        {

            if (skill.lvl >= this.lvl)
            {
                return -2;   // 太厉害了，不要摧残宝宝
            }


            List<item_up_need> list_need = skill.get_lvl_up_need();

            foreach (item_up_need item in list_need)
            {
                do_reduce_resouce_count_by_id(item.itemID, item.itemCount);
            }

            int final_lvl = skill.lvl + 1;
            skill.initSkillLvlAndQuality( skill.quality, final_lvl );

            // The new level is also reported to EatExpProxy.
            EatExpProxy.Ins.proxy_set_skill_lvl(final_lvl);

            updateInfoToUI();
            calcFightValue();

            return 0;
        }

        return -1;
    }

    /// <summary>
    /// Error codes: -1 empty slot, -2 skill at hero level, -3 target not above the current level,
    /// -4 no cost entries, -5 too little coin. Only the first cost entry is charged.
    /// </summary>
    public int ask_role_skill_all_lvl_up(int pos, int upToLvl)
    {
        // 检测标准：
        // 1 金币的数量够不够

        List<item_up_need> list_need = null;
        skillData skill = list_skill[pos];

        if (skill != null)
        {

            if (skill.lvl >= this.lvl)
            {
                return -2;   // 太厉害了，不要摧残宝宝
            }

            // upToLvl is used only in this check. The level actually applied comes from
            // get_role_skill_max_upgrade_need.
            if (upToLvl <= skill.lvl)
            {
                return -3;
            }

            int final_lvl = babyPackMgr.Ins.get_role_skill_max_upgrade_need(dotaClient.Ins.theMe, skill, out list_need);

            int coin_count = 0;
            if (list_need.Count > 0)
            {
                coin_count = list_need[0].itemCount;
            }
            else
            {
                return -4;
            }

            // The first cost entry's count is compared with coin, whatever that entry's itemID is.
            if (coin_count > coin)
            {
                return -5;
            }

            do_reduce_resouce_count_by_id(list_need[0].itemID, list_need[0].itemCount);

            skill.initSkillLvlAndQuality(skill.quality, final_lvl);

            EatExpProxy.Ins.proxy_set_skill_lvl(final_lvl);

            updateInfoToUI();
            calcFightValue();

            return 0;
        }

        return -1;
    }

    // 技能进阶
    public void ask_role_skill_quality_up(int pos)
    {
        // Checks only that the slot is filled, shows the loading indicator and sends the request
        // with a 1-based slot number. The quality change itself is not made locally here.
        skillData moveSkill = list_skill[pos];

        if (moveSkill != null)
        {
            Loading.Ins.StartLoading();
            gameModule.ask_role_skill_quality_up((pos + 1));

            updateInfoToUI();
            calcFightValue();
        }
    }


    // 宝宝技能升级
    public int ask_baby_skill_lvl_up(normalRoleBase baby, int skill_pos)
    {
        // The cap here is the baby's own level. A baby at level 10 with a level-10 skill gets -2.
        skillData skill = baby.list_skill[skill_pos];
        int skill_id = 0;
        if (skill != null)
        {
            if (skill.lvl >= baby.lvl)
            {
                return -2;   // 太厉害了，不要摧残宝宝
            }

            skill_id = skill.ID;

            List<item_up_need> list_need = skill.get_lvl_up_need();

            foreach (item_up_need item in list_need)
            {
                do_reduce_resouce_count_by_id(item.itemID, item.itemCount);
            }

            int final_lvl = skill.lvl + 1;
            skill.initSkillLvlAndQuality(skill.quality, final_lvl);


            EatExpProxy.Ins.proxy_set_skill_lvl(final_lvl);



            updateInfoToUI();
            calcFightValue(); // 统计战斗力

            return 0;
        }

        return -1;
    }

    // 宝宝技能升级，一次升到哪级
    public int ask_baby_skill_lvl_up(normalRoleBase baby, int skill_pos, int upToLvl)
    {
        // 检测标准：
        // 1 金币的数量够不够

        List<item_up_need> list_need = null;
        // Same flow and codes as ask_role_skill_all_lvl_up, applied to the baby's skill and cost.
        // The -2 cap compares against this hero's level, not the baby's.
        skillData skill = baby.list_skill[skill_pos];

        if (skill != null)
        {

            if (skill.lvl >= this.lvl)
            {
                return -2;   // 太厉害了，不要摧残宝宝
            }

            if (upToLvl <= skill.lvl)
            {
                return -3;
            }

            int final_lvl = babyPackMgr.Ins.get_role_skill_max_upgrade_need(baby, skill, out list_need);

            int coin_count = 0;
            if (list_need.Count > 0)
            {
                coin_count = list_need[0].itemCount;
            }
            else
            {
                return -4;
            }

            if (coin_count > coin)
            {
                return -5;
            }

            do_reduce_resouce_count_by_id(list_need[0].itemID, list_need[0].itemCount);

            skill.initSkillLvlAndQuality(skill.quality, final_lvl);

            EatExpProxy.Ins.proxy_set_skill_lvl(final_lvl);

            updateInfoToUI();
            calcFightValue();

            return 0;
        }

        return -1;
    }

    //宝宝技能进阶
    public void ask_baby_skill_quality_up(normalRoleBase baby, int skill_pos)
    {
        // The server request uses the baby's real id as a string and the skill's ID. The local UI
        // refresh follows right away, without waiting for the reply.
        skillData skill = baby.list_skill[skill_pos];
        int skill_id = 0;
        if (skill != null)
        {
           Loading.Ins.StartLoading();
           skill_id = skill.ID;

           gameModule.ask_baby_skill_quality_up( baby.get_real_id().ToString(), skill_id);

           updateInfoToUI();
           calcFightValue(); // 统计战斗力
        }
    }

    // 吸纳技能界面  
    public void ask_pack_skill_lvl_up(int uuid)
    {

    }

    public void ask_pack_skill_quality_up(int uuid)
    {

    }
    //////////////////////////

    public void ask_equip_lvl_up(int pos, int type)
    {
        // type 1 charges the level-up cost and raises the equipment by one level. Any other type
        // charges the quality-up cost and swaps in the item's quality_up_to_id at the same level.
        // Both paths then notify the server, refresh the UI and broadcast ME_EQUIP_UPDATE. Nothing
        // happens for an empty position.
        equipBase item = getEquip((equipDefine.equip_pos)pos);

        if (item != null)
        {

            if (type == 1)
            {
                List<item_up_need> list_need = item.get_lvl_up_need();

                foreach (item_up_need itemNeeded in list_need)
                {
                    do_reduce_resouce_count_by_id(itemNeeded.itemID, itemNeeded.itemCount);
                }

                int final_lvl = item.lvl + 1;

                item.init_lvl( final_lvl );
            }
            else
            {
                List<item_up_need> list_need = item.get_quality_up_need();

                foreach (item_up_need itemNeeded in list_need)
                {
                    do_reduce_resouce_count_by_id(itemNeeded.itemID, itemNeeded.itemCount);
                }

                // do_quality_up_equip replaces the equipment and reloads the 3D model for clothes
                // or weapons. It also recalculates fight value, which runs again below.
                do_quality_up_equip(item.data.quality_up_to_id, item.lvl);
            }


            gameModule.ask_equip_lvl_up(pos, type);

            updateDetailToUI();
            calcFightValue();

            gameEventCenter.Broadcast( gameEventCenter.ME_EQUIP_UPDATE );

        }
    }

    public List<itemPackObj<itemBase>> findItemPack()
    {
        return itemPackMgr.Ins.list_items;
    }

    /// <summary>
    /// Fails with false when the baby is not found, when the pack holds fewer than count items, or
    /// when the item is missing. In the last case useRet stays -1. On success, the item is used on
    /// the baby first and only then reduced in the pack.
    /// </summary>
    public bool useItemForBaby(int real_id, int item_uuid, int count)
    {
        itemPackObj<itemBase> pack_item = itemPackMgr.Ins.findItem(item_uuid);

        int index = 0;

        normalRoleBase role = babyPackMgr.Ins.get_baby_by_realid_SB( real_id, ref index );

        if (role == null)
        {
            Debug.LogError("使用道具未找到目标宝宝ID: " + real_id);
            return false;
        }


        int useRet = -1;

        if (pack_item != null)
        {
            if (pack_item.count < count)
            {
                Debug.LogError("使用道具数量超过道具背包");
                return false;
            }
            useRet = itemUseHandle.Ins.useItem(real_id, pack_item.item_data, count);
        }


        // This loop body returns straight away, so it works as a single if on a failed use.
        while (useRet != 0)
        {
            Debug.LogError("使用道具出错，道具ID： " + item_uuid);
            return false;
        }

        // 在调用该函数之前要调用 itemuseHandle
        itemPackMgr.Ins.reduceItem(item_uuid, count);

        // The food is registered once, whatever count was used.
        EatExpProxy.Ins.addFood(pack_item.item_data, 1 );

        updateInfoToUI();

        return true;

    }

    // 主角使用该道具
    public bool useItemForMe( int item_uuid, int count )
    {
        // Uses the item with target id 0. Unlike useItemForBaby, it neither checks the count nor
        // reduces the pack.
        itemPackObj<itemBase> pack_item = itemPackMgr.Ins.findItem( item_uuid );

        int useRet = -1;
        if (pack_item != null)
        {
            useRet = itemUseHandle.Ins.useItem(0, pack_item.item_data, count);
        }

        while (useRet != 0)
        {
            Debug.LogError("使用道具出错，道具ID： " + item_uuid);
            return false;
        }

        return true;
    }

    // 卖掉道具
    public void sellItem(int uuid, int count)
    {



    }

    /// <summary>
    /// Adds own power and the fighting babies' total, truncated to int. Example: own 1000, babies
    /// 250.7 + 300.6 = 551.3, giving a fightValue of 1551. The account UI is refreshed when
    /// accInfoMgr exists.
    /// </summary>
    public void calcFightValue()
    {
        float babyf = getBabyFight();

        fightValue = getFight();

        fightValue += (int)babyf;

        if (accInfoMgr.Ins != null)
            accInfoMgr.Ins.infoToUI();

    }

    public float getBabyFight()
    {
        float fight = 0;
        // Sums getFight over every entry that getFightBabys returns.
        List<normalRoleBase> list_fight = babyPackMgr.Ins.getFightBabys();

        for (int it = 0; it < list_fight.Count; it++)
        {
            fight += list_fight[it].getFight();
        }

        return fight;
    }

    #region 运营活动专用接口               

    public int employBaby(int id)
    {
        return 0;
    }

    #endregion

    /// <summary>
    /// Charges the cost first. For an unknown uuid, get_baby_quality_up_need returns null and
    /// reduce_resource_by_list does nothing, so a failed lookup charges nothing. The baby is then
    /// replaced by its next-quality version locally and the server is told afterwards.
    /// </summary>
    public bool ask_baby_quality_up(string baby_uuid)
    {
        // 消耗原材料
        List<item_up_need> list_need = get_baby_quality_up_need(baby_uuid);
        reduce_resource_by_list(list_need);

        normalRoleBase oldBaby = babyPackMgr.Ins.findBabyInPackOrFight(baby_uuid);

        if (oldBaby == null)
        {
            Debug.Log("生阶宝宝出错");
            return false;
        }


        // 更换宝宝组件
        int nextlevel = 0;
        normalRoleBase nextBaby = helpFunction.get_next_quality( oldBaby, ref nextlevel );
        babyPackMgr.Ins.replaceBabyByQualityUp(baby_uuid, nextBaby);


        // 通知服务器 生阶
        gameModule.ask_baby_quality_up(baby_uuid);

        send_ui_msg_baby_update();
        updateInfoToUI();
        calcFightValue();


        return true;
    }

    /// <summary>
    /// A null list is ignored. Each entry is charged through do_reduce_resouce_count_by_id, and
    /// failures are not collected.
    /// </summary>
    public void reduce_resource_by_list(List<item_up_need> list)
    {
        if (list == null)
            return;

        for (int index = 0, len = list.Count; index < len; index++)
        {
            item_up_need temp = list[index];

            int reduce_id = temp.itemID;
            int reduce_count = temp.itemCount;
            do_reduce_resouce_count_by_id(reduce_id, reduce_count);
        }
    }

    /// <summary>
    /// Looks up the cost by the baby's hero type and current quality. It returns null, with an
    /// error logged, when the uuid matches no baby in the pack or fight list.
    /// </summary>
    public List<item_up_need> get_baby_quality_up_need( string uuid )
    {
        normalRoleBase baby = babyPackMgr.Ins.findBabyInPackOrFight(uuid);

        if (baby == null)
        {
            Debug.LogError("get_baby_quality_up_need 未找到该宝宝");
            return null;
            
        }

        List<item_up_need> list = babyConfig.Ins.get_baby_quality_up_need(baby.prop.hero_type, (equipDefine.equip_quality_type)baby.prop.quality);

        return list;
    }

    /// <summary>
    /// Builds one entry per stat that differs between the baby and its next-quality version.
    /// Unchanged stats are left out, and null is returned if the baby or a next quality is missing.
    /// </summary>
    public List<equip_up_add_detail> get_baby_quality_up_detail( string uuid )
    {
        List<equip_up_add_detail> list = new List<equip_up_add_detail>();


        normalRoleBase baby = babyPackMgr.Ins.findBabyInPackOrFight(uuid);

        // 这是个错误装备
        if (baby == null)
        {
            Debug.LogError("查询下一届宝宝错误");
            return null;
        }




        int dummyLvl = 0;
        normalRoleBase nextBaby = helpFunction.get_next_quality( baby, ref dummyLvl );

        if (nextBaby == null)
        {
            Debug.LogError("该宝宝没下一阶宝宝");
            return null;
        }
        // Stats are recomputed with no equipment list before comparing, so the next-tier values
        // come from the baby itself.
        nextBaby.refreshData( null );

        // add_value holds the next tier's value, not the difference. For example, stamina 100
        // becoming 120 gives cur_value 100 and add_value 120.
        if (baby.prop.fStamina != nextBaby.prop.fStamina)
        {
            equip_up_add_detail ad = new equip_up_add_detail();
            ad.cur_value = baby.prop.fStamina;
            ad.add_value = nextBaby.prop.fStamina;
            ad.prop_type = xdRolePropSpc.enuXdRoleProp.eps_Stamina;


            list.Add(ad);
        }
        if (baby.prop.fAgile != nextBaby.prop.fAgile)
        {
            equip_up_add_detail ad = new equip_up_add_detail();
            ad.cur_value = baby.prop.fAgile;
            ad.add_value = nextBaby.prop.fAgile;
            ad.prop_type = xdRolePropSpc.enuXdRoleProp.epe_agile;

            list.Add(ad);
        }
        if (baby.prop.fStrength != nextBaby.prop.fStrength)
        {
            equip_up_add_detail ad = new equip_up_add_detail();
            ad.cur_value = baby.prop.fStrength;
            ad.add_value = nextBaby.prop.fStrength;
            ad.prop_type = xdRolePropSpc.enuXdRoleProp.epe_strength;

            list.Add(ad);
        }
        if (baby.prop.fWit != nextBaby.prop.fWit)
        {
            equip_up_add_detail ad = new equip_up_add_detail();
            ad.cur_value = baby.prop.fWit;
            ad.add_value = nextBaby.prop.fWit;
            ad.prop_type = xdRolePropSpc.enuXdRoleProp.epe_wit;

            list.Add(ad);
        }
        if (baby.prop.normalAttack != nextBaby.prop.normalAttack)
        {
            equip_up_add_detail ad = new equip_up_add_detail();
            ad.cur_value = baby.prop.normalAttack;
            ad.add_value = nextBaby.prop.normalAttack;
            ad.prop_type = xdRolePropSpc.enuXdRoleProp.rpAttack;


            list.Add(ad);
        }
        if (baby.prop.phyDefense != nextBaby.prop.phyDefense)
        {
            equip_up_add_detail ad = new equip_up_add_detail();
            ad.cur_value = baby.prop.phyDefense;
            ad.add_value = nextBaby.prop.phyDefense;
            ad.prop_type = xdRolePropSpc.enuXdRoleProp.rpDefense;

            list.Add(ad);
        }
        if (baby.prop.magicDefense != nextBaby.prop.magicDefense)
        {
            equip_up_add_detail ad = new equip_up_add_detail();
            ad.cur_value = baby.prop.magicDefense;
            ad.add_value = nextBaby.prop.magicDefense;
            ad.prop_type = xdRolePropSpc.enuXdRoleProp.rpMagicDefense;


            list.Add(ad);
        }
        if (baby.prop.life != nextBaby.prop.life)
        {
            equip_up_add_detail ad = new equip_up_add_detail();
            ad.cur_value = baby.prop.life;
            ad.add_value = nextBaby.prop.life;
            ad.prop_type = xdRolePropSpc.enuXdRoleProp.rpHealth;

            list.Add(ad);
        }

        return list;
    }

    /// <summary>
    /// Stats are refreshed before _doLvlUp, so the level-up handlers see the new values. The index
    /// panel's level-up callback runs only in mainScene.
    /// </summary>
    public void lvlUp()
    {
        refreshData(godEquipSys.Ins.list_equips);
        _doLvlUp(lvl);

        if (dotaClient.Ins.mainState.GetCurState().stateName == "mainScene")
        {
            UIIndexPanelLogic.Ins.CB_PlayerLvlUp();
        }
    }

    /// <summary>
    /// Refreshes the account UI when it exists and, in mainScene, the shop counts if the shop
    /// function is open. It then messages CB_SkillJnd with CB_SkillJndFun. DontRequireReceiver
    /// keeps a missing method from raising an error.
    /// </summary>
    public void updateInfoToUI()
    {
        if (accInfoMgr.Ins != null)
            accInfoMgr.Ins.infoToUI();

        if (dotaClient.Ins.mainState.GetCurState().stateName == "mainScene")
        {
            if (UIIndexPanelLogic.Ins != null)
            {
                if (UIIndexPanelLogic.Ins.CheckNowOpenFunIs(ButtonFuncList_.SomeShopS))
                    UIIndexPanelLogic.Ins.UpdataShopHasNum();
            }
        }

        //飘战魂
        if (CB_SkillJnd != null && CB_SkillJndFun != string.Empty)
        {
            CB_SkillJnd.SendMessage(CB_SkillJndFun, SendMessageOptions.DontRequireReceiver);
        }

    }

    /// <summary>
    /// Records the hero first, marked isMe, and then every non-null fighting baby. Each record
    /// captures the current exp and starting level.
    /// </summary>
    public js_map_gain getMissionFailData()
    {
        js_map_gain pass = new js_map_gain();
        pass.battleHeroList = new List<js_map_over_role_detail>();


        js_map_over_role_detail main = new js_map_over_role_detail();
        main.isMe = true;
        main.roleData = this;
        main.exp = exp;
        main.lvFrom = lvl;


        pass.battleHeroList.Add(main);


        // Fighting slots can be null, which is why each entry is checked before it is recorded.
        List<normalRoleBase> babys = babyPackMgr.Ins.list_fightBabys;

        for (int index = 0; index < babys.Count; index++)
        {
            if (babys[index] != null)
            {
                js_map_over_role_detail item = new js_map_over_role_detail();
                item.roleData = babys[index];
                item.exp = babys[index].exp;
                item.lvFrom = babys[index].lvl;

                pass.battleHeroList.Add(item);
            }
        }

        return pass;
    }


    public void  handle_mission_vic( ref js_map_gain gain )
    {

        // 用战斗奖励的数据刷新界面信息
        List<itemPackObj<itemBase>> items = gain.itemList;
        List<itemPackObj<itemResourcesData>> res = gain.itemResourceList;
        List<js_map_over_role_detail> roles = gain.battleHeroList;

        // Entries marked isMe are skipped. For the rest, exp is copied and a level change is
        // applied through netCallBabyLvlUp only when the level differs from lvTo.
        for (int index = 0; index < roles.Count; index++)
        {
            js_map_over_role_detail role = roles[index];

            // 玩家暂时由接口处理，不由地图统一帮处理
            if (role.isMe == true)
            {
                continue;
            }


            role.roleData.exp = role.exp;

            // 1  处理等级
            if (role.roleData.lvl != role.lvTo)
            {
                role.roleData.netCallBabyLvlUp(role.lvTo);
            }

        }


    }






    public int getCommSoul()
    {
        return fightSoul;
    }

    /// <summary>
    /// An id of -1 yields 0 without looking up any baby's souls.
    /// </summary>
    public int getSpecSoul(int id)
    {
        if (id == -1)
        {
            return 0;
        }

        return get_soul_by_real_id(id);
    }

    /// <summary>
    /// Moves the hero to the next quality stage from the quality-up config. It swaps prop for the
    /// role-table row of the next quality and updates qualityLvl. If either config step is missing,
    /// it logs an error and makes no change.
    /// </summary>
    public void do_me_quality_up()
    {
        int role_id = prop.real_id;
        int q = prop.quality;
        int qL = qualityLvl;  // 阶段

        qualityUpRule cfg = qualityUpRuleCfg.Ins.getRoleCfg( this );
        if (cfg == null)
        {
            Debug.LogError("角色配置等级配置错误： " + prop.quality + "_" + qualityLvl);
            return;
        }

        qualityUpRule nextCfg = cfg.get_next_cfg();

        if (nextCfg == null)
        {
            Debug.LogError("角色配置等级配置错误： " + prop.quality + "_" + qualityLvl);
            return;
        }

        int nextQ = nextCfg.cur_quality;
        int nextQL = nextCfg.qua_lvl;  // 下一阶段

        // The next row is found by combining the current real_id with the next quality, using the
        // same helper that init_net_msg_info uses.
        int index = helpFunction.net_id_to_role_id(role_id, nextQ);

        roleBaseData roleInfo = roleDataDB.Ins.getRoleByID(index);

        prop = roleInfo;
        qualityLvl = nextQL;

        refreshData(godEquipSys.Ins.list_equips);
        updateInfoToUI();
        roleInfoMgr.Ins.updateAllInfo();
        send_ui_msg_me_update();

    }


    #region 战斗专用接口区

    // 获取宝宝战魂的总数量
    public int get_soul_by_real_id(int real_id)
    {
        return _Resource.getSoulCount(real_id);
    }

    // 修改宝宝战魂总数量
    public int modify_soul_count(int real_id, int count)
    {
        // count is a signed change. reduce_soul_count passes a negative value to subtract. The
        // result is 0 whatever the store does.
        _Resource.modify_fight_soul(real_id, count);
        return 0;
    }

    // 同步战魂数量
    public void sysc_soul_count(int role_id, int count)
    {
        _Resource.sysc_soul_count(role_id, count);
    }

    // 回放战魂数量,重置战魂数量为 0;
    public void clear_soul_count()
    {
        // Delegates the reset of the per-baby soul counts to the resource store.
        _Resource.clear_fight_soul_count();       
    }

    /// <summary>
    /// Uses the baby's own souls first, then the shared fightSoul pool. Example: the baby has 3,
    /// count is 5 and fightSoul is 10. Since 3 + 10 &gt;= 5, the baby's 3 are removed and 2 come
    /// from the shared pool via id 6. If the total is below count, nothing changes.
    /// </summary>
    public void reduce_soul_count(int real_id, int count)
    {
        int curSoul = get_soul_by_real_id(real_id);

        if (count <= curSoul)
        {
             modify_soul_count(real_id, -count);
        }
        else
        {
            int spe_com_count = curSoul + fightSoul;

            if (spe_com_count < count)
            {
                Debug.LogError("战魂不够 操作错误");
                return;
            }


            int need_comm_count = count - curSoul;
             modify_soul_count(real_id, -curSoul);

             do_reduce_resouce_count_by_id( 6, need_comm_count );
        }
    }

    

    // 查询是否有战魂
    public bool is_have_soul()
    {
        // True if the shared pool or any per-baby count is above zero.
        if (fightSoul > 0) return true;

        Dictionary<int, int> list = _Resource.dic_fight_soul;

        foreach (var item in list)
        {
            if (item.Value > 0) return true;
        }

        return false;
    }


    #endregion

    #region 新手指导


    /// <summary>
    /// Stores the step locally before sending it, so guide_step changes even if the save request
    /// fails.
    /// </summary>
    public void ask_save_guide(string step)
    {
        guide_step = step;
        gameModule.ask_save_guide(guide_step);
    }

    public void do_save_guide(int returnCode, IDictionary d, packItem pack)
    {
        Debug.Log("服务器保存新手引导步骤： " + pack.P);
    }

    /// <summary>
    /// Static callback for the save reply. It forwards to the client's current hero, not to a
    /// specific instance.
    /// </summary>
    public static void handle_save_guide(int returnCode, IDictionary d, packItem pack)
    {
        dotaClient.Ins.theMe.do_save_guide(returnCode, d, pack);
    }

    #endregion


}
