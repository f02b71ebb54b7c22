/*
 * Holds the game's configuration tables. A lazily created configDB singleton turns a numeric table
 * id into an empty baseConfig subclass through createCfgClass, and the caller fills that object's
 * id and raw JSON config text. addConfig then runs the subclass's init and stores the table by id
 * for getConfig lookups. Each init parses the text with MiniJSON into nested IDictionary and
 * List<object> values and copies fields into typed objects. Several inits also push values into
 * other singletons (shop, skills, trials, map start positions, arena rewards, partner slots) or
 * into configDB.Ins.SuperCallDes, so those values exist only after the matching table has been
 * added.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
/// <summary>
/// 各项配置文件管理
/// </summary>
public partial class configDB
{
    /// <summary>
    /// Config table ids, as createCfgClass maps them.
    /// </summary>
    public enum type
    {
        type_saodan = 16,
    }
    /// <summary>
    /// Tables added through addConfig, keyed by each table's own id field.
    /// </summary>
    private Dictionary<int, baseConfig> dic_config = new Dictionary<int, baseConfig>();
    /// <summary>
    /// Written by SuperCallCongfig.init with the weekly descr text; stays empty until a
    /// SuperCallCongfig table (id 17 in createCfgClass) has been added.
    /// </summary>
    public string SuperCallDes = string.Empty;
    public configDB()
    {

    }
    private static configDB _ins = null;
    /// <summary>
    /// Created on the first read of Ins and reused afterwards; SuperCallCongfig.init writes
    /// SuperCallDes through this same instance.
    /// </summary>
    public static configDB Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new configDB();
            }
            return _ins;
        }
    }
    // 实例化各个系统的配置文件
    public void initCfg()
    {
        // Initializes four other system singletons in this fixed order; the method itself reads no
        // table from dic_config.
        babyPackMgr.Ins.init_baby_pack_cfg();
        friendMgr.Ins.init_friend_cfg();
        mapLogic.Ins.init_cfg();
        shilianSys.Ins.init_reward();
    }

    /// <summary>
    /// Maps a table id to a new, empty config object whose id and config fields are left for the
    /// caller to set. Ids 1, 3, 4, 6, 7, 8, 10 to 17, 19 and 20 are mapped; any other id, such as
    /// 2, 5 or 18, returns null, and passing that null to addConfig throws when it reads cfg.id.
    /// </summary>
    public baseConfig createCfgClass(int id)
    {
        baseConfig ins = null;
        if (id == 1)
        {
            ins = new callCfg();
            // Id 1 returns at once; the later tests compare against distinct constants, so at most
            // one branch assigns ins.
            return ins;
        }
        if (id == 6)
        {
            ins = new versionCfg();
        }
        if (id == 7)
        {
            ins = new buyCfg();
        }
        if (id == 4)
        {
            ins = new shilianDBCfg();
        }
        if (id == 8)
        {
            ins = new NewLeaderCfg();
        }
        if (id == 3)
        {
            ins = new bornPosCfg();
        }
        if (id == 10)
        {
            ins = new zhujueSkillOpenCfg();
        }
        if (id == 11)
        {
            ins = new zhujueBabyOpenCfg();
        }
        if (id == 12)
        {
            ins = new jjcRankjlCfg();
        }
        if (id == 13)
        {
            ins = new soRankjlCfg();
        }
        if (id == 14)
        {
            ins = new soLSjlCfg();
        }
        if (id == 15)
        {
            ins = new starCfg();
        }
        if (id == 16)
        {
            ins = new saodanCfg();
        }
        if (id == 17)
        {
            ins = new SuperCallCongfig();
        }
        if (id == 19)
        {
            ins = new unionCfg();
        }
        if (id == 20)
        {
            ins = new storeCfg();
        }


        return ins;
    }

    /// <summary>
    /// Initializes a table and stores it under cfg.id, returning how many tables are stored
    /// afterwards (the first add returns 1). init runs before insertion, so an exception while
    /// parsing leaves the table out. For an id already present the error is logged and init still
    /// runs, but Dictionary.Add then throws ArgumentException and the earlier table stays stored.
    /// </summary>
    public int addConfig(baseConfig cfg)
    {
        baseConfig _cfg = null;
        dic_config.TryGetValue(cfg.id, out _cfg);
        if (_cfg != null)
        {
            Debug.LogError("配置错误");
        }
        cfg.init();
        dic_config.Add(cfg.id, cfg);
        return dic_config.Count;
    }

    /// <summary>
    /// Returns the table stored under id, or null when none was added; the result is typed as
    /// baseConfig, so reaching subclass fields such as callCfg.list_cfg needs a cast.
    /// </summary>
    public baseConfig getConfig(int id)
    {
        baseConfig _cfg = null;
        dic_config.TryGetValue(id, out _cfg);
        return _cfg;
    }


}
/// <summary>
/// Base of the table classes: id keys the table in configDB, and config holds the raw JSON text
/// that subclasses parse in their init overrides.
/// </summary>
public class baseConfig
{
    public int id;
    public string describe;
    public string config;
    public baseConfig()
    {

    }
    /// <summary>
    /// Empty here; most overrides call it first, while buyCfg and NewLeaderCfg do not.
    /// </summary>
    public virtual void init()
    {

    }
}
public class staCfg : baseConfig
{
    public staCfg()
    {

    }
}

/// <summary>
/// Parses the call table into four callNeedCfg entries that getNeedCfg finds by calltype.
/// </summary>
public class callCfg : baseConfig
{
    public List<callNeedCfg> list_cfg = new List<callNeedCfg>();
    public int duihuan_soul = 500;
    public callCfg()
    {

    }
    public override void init()
    {
        base.init();
        // Expects a JSON object with normal, excellent and goddess sections; a missing section
        // comes back as null from the IDictionary indexer and the first read from it throws
        // NullReferenceException.
        IDictionary jsonDict = (IDictionary)MiniJSON.Json.Deserialize(config);
        IDictionary normal = (IDictionary)jsonDict["normal"];
        IDictionary excellent = (IDictionary)jsonDict["excellent"];
        IDictionary goddess = (IDictionary)jsonDict["goddess"];
        callNeedCfg n_call_cfg = new callNeedCfg();
        callNeedCfg old_call_cfg = new callNeedCfg();
        callNeedCfg suppercall = new callNeedCfg();
        callNeedCfg normalcall_half = new callNeedCfg();

        // need is a "type,count" string: "2,100" gives needtype 2 and needcount 100. Fewer than
        // two parts throws IndexOutOfRangeException and a non-numeric part throws FormatException.
        string n_type = Convert.ToString(normal["need"]);
        string[] arr_n_type = n_type.Split(',');
        // calltype 1, 2 and 3 are the keys getNeedCfg matches for the normal, excellent and
        // goddess sections.
        n_call_cfg.calltype = 1;
        n_call_cfg.needtype = int.Parse(arr_n_type[0]);
        n_call_cfg.needcount = int.Parse(arr_n_type[1]);
        n_call_cfg.title = Convert.ToString(normal["title"]);
        n_call_cfg.descr = Convert.ToString(normal["descr"]);
        n_call_cfg.icon = Convert.ToString(normal["icon"]);
        // init splits icon into atlas and sprite, so icon has to be assigned before this call.
        n_call_cfg.init();

        string m_type = Convert.ToString(excellent["need"]);
        string[] arr_m_type = m_type.Split(',');
        old_call_cfg.calltype = 2;
        old_call_cfg.needtype = int.Parse(arr_m_type[0]);
        old_call_cfg.needcount = int.Parse(arr_m_type[1]);
        old_call_cfg.title = Convert.ToString(excellent["title"]);
        old_call_cfg.descr = Convert.ToString(excellent["descr"]);
        old_call_cfg.icon = Convert.ToString(excellent["icon"]);
        old_call_cfg.init();

        string s_type = Convert.ToString(goddess["need"]);
        string[] arr_s_type = s_type.Split(',');
        suppercall.calltype = 3;
        suppercall.needtype = int.Parse(arr_s_type[0]);
        suppercall.needcount = int.Parse(arr_s_type[1]);
        suppercall.title = Convert.ToString(goddess["title"]);
        suppercall.descr = Convert.ToString(goddess["descr"]);
        suppercall.icon = Convert.ToString(goddess["icon"]);
        suppercall.init();

        //半价的普通召唤
        string n_type_half = Convert.ToString(normal["need"]);
        string[] arr_n_type_half = n_type.Split(',');
        normalcall_half.calltype = (int)GameConfig.callSoldierType.NormalHalf;
        normalcall_half.needtype = int.Parse(arr_n_type_half[0]);
        normalcall_half.needcount = int.Parse(arr_n_type_half[1]) * 9;
        normalcall_half.title = Convert.ToString(normal["title"]);
        normalcall_half.descr = Convert.ToString(normal["descr"]);
        normalcall_half.icon = Convert.ToString(normal["icon"]);
        normalcall_half.init();


        // List order sets lookup priority, since getNeedCfg returns the first entry with a
        // matching calltype. Entries are appended without clearing, so a second init adds four
        // more after the first four.
        list_cfg.Add(n_call_cfg);
        list_cfg.Add(old_call_cfg);
        list_cfg.Add(suppercall);
        list_cfg.Add(normalcall_half);
    }

    /// <summary>
    /// Linear search by calltype in list order; returns null when nothing matches, including before
    /// init has run.
    /// </summary>
    public callNeedCfg getNeedCfg(int ct)
    {
        callNeedCfg cp_cfg = null;
        for (int i = 0; i < list_cfg.Count; i++)
        {
            if (list_cfg[i].calltype == ct)
            {
                return list_cfg[i];
            }
        }
        return cp_cfg;
    }

}

/// <summary>
/// Cost and display data for one call type; needtype and needcount come from a "type,count" pair
/// and icon from an "atlas,sprite" pair.
/// </summary>
public class callNeedCfg
{
    //召唤类型
    public int calltype;
    //消耗类型 和 数量
    public int needcount;
    public int needtype;
    //标题,显示
    public string title;
    public string descr;
    //图标
    public string icon;
    public string iconAtlas;
    public string iconSprite;

    public void init()
    {
        // Splits icon on commas: "A,B" sets iconAtlas to A and iconSprite to B. Any other part
        // count, including an empty icon, logs the error and leaves both fields as they were,
        // which is null on a fresh object.
        string[] arr_icon = icon.Split(',');
        if (arr_icon.Length == 2)
        {
            iconAtlas = arr_icon[0];
            iconSprite = arr_icon[1];
        }
        else
        {
            Debug.LogError("召唤配置错误");
        }
    }
}

/// <summary>
/// 超值召唤配置
/// </summary>
public class SuperCallCongfig : baseConfig
{
    /// <summary>
    /// The single weekly call entry built by init; getCfg returns this same object every time, so
    /// every caller shares it and sees any change made to it.
    /// </summary>
    SuperCallCgfg supercfg = new SuperCallCgfg();
    public SuperCallCongfig()
    {

    }
    /// <summary>
    /// Reads the weekly section: price base, delta and increaseLimit become BaseNum, delta and
    /// MaxTime, calltype and needtype are fixed at 4, and the descr text is copied both into
    /// supercfg and into configDB.Ins.SuperCallDes.
    /// </summary>
    public override void init()
    {
        base.init();

        IDictionary jsonDict = (IDictionary)MiniJSON.Json.Deserialize(config);
        IDictionary week = (IDictionary)jsonDict["weekly"];
        IDictionary pice = (IDictionary)week["price"];
        supercfg.BaseNum = Convert.ToInt32(pice["base"]);
        supercfg.delta = Convert.ToInt32(pice["delta"]);
        supercfg.MaxTime = Convert.ToInt32(pice["increaseLimit"]);
        supercfg.calltype = 4;
        supercfg.needtype = 4;
        supercfg.title = Convert.ToString(week["title"]);
        supercfg.descr = Convert.ToString(week["descr"]);
        configDB.Ins.SuperCallDes = Convert.ToString(week["descr"]);
        supercfg.icon = Convert.ToString(week["icon"]);
        // Runs after icon is assigned so the atlas and sprite split sees it.
        supercfg.init();
        // summonCfg must be a JSON array; if it is absent or of another kind, the as-cast yields
        // null and list.Count throws NullReferenceException.
        object List_item = week["summonCfg"];
        List<object> list = List_item as List<object>;
        int listcchakji = list.Count;
        for(int i = 0; i < listcchakji;i ++)
        {
            IDictionary item = (IDictionary)list[i];
            SuperCallItem su_item = new SuperCallItem();
            su_item.week = Convert.ToInt32(item["week"]);
            su_item.minlv = Convert.ToInt32(item["minLv"]);
            // specificDrop is split as "atlas,sprite": "A,B" gives SpecialAtlas A and
            // SpecialSprite B, and a value without a comma throws IndexOutOfRangeException.
            // randomDrop is kept as raw text.
            string soldier = Convert.ToString(item["specificDrop"]);
            string[] special_item =  soldier.Split(',');
            su_item.SpecialAtlas = special_item[0];
            su_item.SpecialSprite = special_item[1];
            su_item.RandomItemsReward = Convert.ToString(item["randomDrop"]);
            // Items are appended in file order with no check on week or minlv, so repeated
            // weekdays are all kept.
            supercfg.SuperItems.Add(su_item);
        }
    }
    public SuperCallCgfg getCfg()
    {
        return supercfg;
    }
}
/// <summary>
/// Weekly call entry: the callNeedCfg fields plus price base, per-step delta and MaxTime read from
/// increaseLimit, with the per-weekday items in SuperItems.
/// </summary>
public class SuperCallCgfg : callNeedCfg
{
    public int BaseNum;
    public int delta;
    public int MaxTime;

    public List<SuperCallItem> SuperItems = new List<SuperCallItem>();
}
/// <summary>
/// One weekday entry; SuperCallCongfig.init fills week, minlv, the specific-drop atlas and sprite,
/// and RandomItemsReward.
/// </summary>
public class SuperCallItem
{
    public int week;  //周几
    public int minlv; //等级
    public int Base_Num;  //花费
    public int limitTime;    //上限次数
    public int delta;        //递增
    public string SpecialAtlas;
    public string SpecialSprite;
    public string RandomItemsReward;
}
public class mainUpgrageCfg : baseConfig
{
    public List<mainUpNeedCfg> list_cfg = new List<mainUpNeedCfg>();
    public List<mainUpNeedCfg> list_goddnessCfg = new List<mainUpNeedCfg>();
    public List<mainUpNeedCfg> list_soldierCfg = new List<mainUpNeedCfg>();
    public mainUpgrageCfg()
    {

    }
    public override void init()
    {
        base.init();
    }

    public mainUpNeedCfg getNeedCfg(int ty, int target_qua)
    {
        mainUpNeedCfg cp_cfg = null;
        return cp_cfg;
    }

    public mainUpNeedCfg getSoldierUpCfg(int qua)
    {
        mainUpNeedCfg cp_cfg = null;
        return cp_cfg;
    }

    public mainUpNeedCfg getGoddnessUpCfg(int qua)
    {
        mainUpNeedCfg cp_cfg = null;
        return cp_cfg;
    }
}

public class mainUpNeedCfg
{
    public int main_type;
    //需要的品质,某个品质的金霞需要的材料
    public int curQuality;
    /// <summary>
    /// Material entries for this quality, each giving a quality, a count and a type.
    /// </summary>
    public List<upNeedCfgList> list_need = new List<upNeedCfgList>();


}
public class upNeedCfgList
{
    public int qua;
    public int needcount;
    public int type;
}
/// <summary>
/// 版本配置
/// </summary>
public class versionCfg : baseConfig
{
    public List<int> list_open_goddess = new List<int>();
    public string version_no = "0.12";
    public versionCfg()
    {

    }
    /// <summary>
    /// Replaces the default version_no with the JSON version field; Convert.ToString turns a
    /// missing field into an empty string rather than null.
    /// </summary>
    public override void init()
    {
        base.init();
        IDictionary jsonDict = (IDictionary)MiniJSON.Json.Deserialize(config);
        version_no = Convert.ToString(jsonDict["version"]);
    }
}

/// <summary>
/// 钻石体力兑换价格配置
/// </summary>
public class diamondToSta
{
    /// <summary>
    /// 基准价格，每次兑换的钻石数量，每天兑换次数
    /// </summary>
    public int basePrice, delta, amount, max_times;
}

/// <summary>
/// 钻石金币兑换价格配置
/// </summary>
public class diamondToCoin
{
    /// <summary>
    /// 基准价格，递增数值，基准金币兑换量，递增金币兑换量，每种兑换方式的最大兑换次数
    /// </summary>
    public int basePrice, delta, amountbase, amountdelta, max_times;
}

/// <summary>
/// A base value, per-step delta and increaseLimit triple, read from the base, delta and
/// increaseLimit JSON fields where buyCfg.init assigns them.
/// </summary>
public class baseDeltaCfg
{
    public int baseValue;
    public int delta;
    public int increaseLimit;
}
public class friendMaxCfg
{
    /// <summary>
    /// init comes from friendMax.general.init and max from friendMax.buy.max.
    /// </summary>
    public int init = 0;
    public int max = 0;
    public baseDeltaCfg buyPrice = new baseDeltaCfg();
}
public class buyGridCfg
{
    public int page;
    public int price;
}
/// <summary>
/// 竞技场 cd 刷新价格
/// </summary>
public class arenaCDRefreshPrice
{
    public int baseValue;
    public int delta;
}

public class buyJndCfg
{
    public int recover_max;
    public int recover_cd;
    public int recover_num;
    public int increaseLimit;
    public baseDeltaCfg buyPrice = new baseDeltaCfg();
}
public class packageMaxCfg
{
    public int init = 0;
    public int giveaway;
    public int page_have = 20;
    public int page_count = 5;

    public List<buyGridCfg> list_cfg = new List<buyGridCfg>();
    /// <summary>
    /// Linear search for the grid entry whose page equals grid_id; returns the first match, or null
    /// when none matches or before buyCfg.init has filled list_cfg.
    /// </summary>
    public buyGridCfg getGridCfg(int grid_id)
    {
        for (int i = list_cfg.Count, j = 0; j < i; j++)
        {
            buyGridCfg item = list_cfg[j];
            if (item.page == grid_id)
            {
                return item;
            }
        }
        return null;
    }
}
public class heroMaxCfg
{
    public int init = 0;
    public int incBeginLv = 0;
    public int incEndLv = 0;
    public int delta = 0;
    /// <summary>
    /// Read from heroMax.buy.max, alongside the buy price base and delta.
    /// </summary>
    public int maxCount = 0; //倍增上限
    public int oneSendCount = 1;
    public baseDeltaCfg buyPrice = new baseDeltaCfg();
}
public class jjcBuyCfg
{
    public int maxTimes;
    public baseDeltaCfg price = new baseDeltaCfg();
}
/// <summary>
/// 购买商城物品配置
/// </summary>
public class buyCfg : baseConfig
{
    public diamondToSta diatoSta;
    public diamondToCoin diatoCoin;
    public friendMaxCfg friendCfg = new friendMaxCfg();
    public packageMaxCfg itemPackCfg = new packageMaxCfg();
    public heroMaxCfg heroPackCfg = new heroMaxCfg();
    public baseDeltaCfg revivePrice = new baseDeltaCfg();
    public baseDeltaCfg refreshDaily = new baseDeltaCfg();
    public baseDeltaCfg refreshEpic = new baseDeltaCfg();

    public baseDeltaCfg battlefieldSuperAtk = new baseDeltaCfg();

    public buyJndCfg jndCfg = new buyJndCfg();
    public jjcBuyCfg jjcCfg = new jjcBuyCfg();

    public arenaCDRefreshPrice arenaCDPrice = new arenaCDRefreshPrice();

    public int max_buy_life_time = 3;
    public buyCfg() { }

    /// <summary>
    /// Parses the shop price table section by section and also copies three sp values into ShopSys
    /// and skillMgr, so those singletons change when this table is added. Any missing section makes
    /// the first field read from it throw NullReferenceException.
    /// </summary>
    public override void init()
    {
        // diatoSta and diatoCoin are replaced on each init, while the other sub-objects are reused
        // and overwritten in place.
        diatoSta = new diamondToSta();
        diatoCoin = new diamondToCoin();

        IDictionary jsonDict = (IDictionary)MiniJSON.Json.Deserialize(config);
        IDictionary toSta = (IDictionary)jsonDict["diamondToSta"];
        IDictionary toCoin = (IDictionary)jsonDict["diamondToCoin"];
        IDictionary pricedts = (IDictionary)toSta["price"];
        IDictionary pricedtc = (IDictionary)toCoin["price"];
        IDictionary amountdtc = (IDictionary)toCoin["amount"];


        diatoSta.basePrice = Convert.ToInt32(pricedts["base"]);
        diatoSta.delta = Convert.ToInt32(pricedts["delta"]);
        // amount comes from the diamondToSta object itself, while the price fields and max_times
        // (from increaseLimit) come from its price object.
        diatoSta.amount = Convert.ToInt32(toSta["amount"]);
        diatoSta.max_times = Convert.ToInt32(pricedts["increaseLimit"]);

        diatoCoin.basePrice = Convert.ToInt32(pricedtc["base"]);
        diatoCoin.delta = Convert.ToInt32(pricedtc["delta"]);
        diatoCoin.amountbase = Convert.ToInt32(amountdtc["base"]);
        diatoCoin.max_times = Convert.ToInt32(pricedtc["increaseLimit"]);
        diatoCoin.amountdelta = Convert.ToInt32(amountdtc["delta"]);

        IDictionary friendMax_dict = (IDictionary)jsonDict["friendMax"];
        IDictionary friendMax_gerneal_dict = (IDictionary)friendMax_dict["general"];
        IDictionary friendMax_buy_dict = (IDictionary)friendMax_dict["buy"];
        IDictionary friendMax_buyPrice_dict = (IDictionary)friendMax_buy_dict["price"];
        friendCfg.max = Convert.ToInt32(friendMax_buy_dict["max"]);
        friendCfg.init = Convert.ToInt32(friendMax_gerneal_dict["init"]);
        friendCfg.buyPrice.baseValue = Convert.ToInt32(friendMax_buyPrice_dict["base"]);
        friendCfg.buyPrice.delta = Convert.ToInt32(friendMax_buyPrice_dict["delta"]);

        IDictionary itemMax_dict = (IDictionary)jsonDict["packageMax"];
        IDictionary itemMax_gerneal_dict = (IDictionary)itemMax_dict["general"];
        object list_item = itemMax_dict["buy"];
        // packageMax.buy must be an array of objects with page and price; a missing or non-array
        // value makes list null and list.Count throws.
        List<object> list = list_item as List<object>;
        itemPackCfg.init = Convert.ToInt32(itemMax_gerneal_dict["init"]);
        itemPackCfg.giveaway = Convert.ToInt32(itemMax_gerneal_dict["giveaway"]);
        // Cleared first so a repeated init leaves exactly one entry per buy element instead of
        // appending duplicates.
        itemPackCfg.list_cfg.Clear();
        int count = list.Count;
        for (int i = 0; i < count; i++)
        {
            IDictionary dict = (IDictionary)list[i];
            buyGridCfg cfg = new buyGridCfg();
            cfg.page = Convert.ToInt32(dict["page"]);
            cfg.price = Convert.ToInt32(dict["price"]);
            itemPackCfg.list_cfg.Add(cfg);
        }
        IDictionary heroMax_dict = (IDictionary)jsonDict["heroMax"];
        IDictionary heroMax_gerneal_dict = (IDictionary)heroMax_dict["general"];
        IDictionary heroMax_buy_dict = (IDictionary)heroMax_dict["buy"];
        IDictionary heroMax_buyPrice_dict = (IDictionary)heroMax_buy_dict["price"];
        heroPackCfg.init = Convert.ToInt32(heroMax_gerneal_dict["init"]);
        heroPackCfg.incBeginLv = Convert.ToInt32(heroMax_gerneal_dict["incBeginLv"]);
        heroPackCfg.incEndLv = Convert.ToInt32(heroMax_gerneal_dict["incEndLv"]);
        heroPackCfg.delta = Convert.ToInt32(heroMax_gerneal_dict["delta"]);

        heroPackCfg.buyPrice.baseValue = Convert.ToInt32(heroMax_buyPrice_dict["base"]);
        heroPackCfg.buyPrice.delta = Convert.ToInt32(heroMax_buyPrice_dict["delta"]);
        heroPackCfg.maxCount = Convert.ToInt32(heroMax_buy_dict["max"]);


        IDictionary revivePrice_dict = (IDictionary)jsonDict["revivePrice"];
        revivePrice.baseValue = Convert.ToInt32(revivePrice_dict["base"]);
        revivePrice.delta = Convert.ToInt32(revivePrice_dict["delta"]);
        revivePrice.increaseLimit = Convert.ToInt32(revivePrice_dict["increaseLimit"]);
        // maxTime overwrites the default of 3 in max_buy_life_time.
        max_buy_life_time = Convert.ToInt32(revivePrice_dict["maxTime"]);

        IDictionary refreshDaily_dict = (IDictionary)jsonDict["refreshDaily"];
        refreshDaily.baseValue = Convert.ToInt32(refreshDaily_dict["base"]);
        refreshDaily.delta = Convert.ToInt32(refreshDaily_dict["delta"]);

        IDictionary refreshEpic_dict = (IDictionary)jsonDict["refreshEpic"];
        refreshEpic.baseValue = Convert.ToInt32(refreshEpic_dict["base"]);
        refreshEpic.delta = Convert.ToInt32(refreshEpic_dict["delta"]);
        refreshEpic.increaseLimit = Convert.ToInt32(refreshEpic_dict["increaseLimit"]);

        IDictionary battlefieldSuperAtk_dict = (IDictionary)jsonDict["battlefieldSuperAtk"];
        battlefieldSuperAtk.baseValue = Convert.ToInt32(battlefieldSuperAtk_dict["base"]);
        battlefieldSuperAtk.delta = Convert.ToInt32(battlefieldSuperAtk_dict["delta"]);



        // The sp section feeds jndCfg: general gives recover_max and recover_cd, and buy gives
        // recover_num and the price triple.
        IDictionary jndMax_dict = (IDictionary)jsonDict["sp"];
        IDictionary jndMax_gerneal_dict = (IDictionary)jndMax_dict["general"];
        IDictionary jndMax_buy_dict = (IDictionary)jndMax_dict["buy"];
        jndCfg.recover_max = Convert.ToInt32(jndMax_gerneal_dict["recover_max"]);
        jndCfg.recover_cd = Convert.ToInt32(jndMax_gerneal_dict["recover_cd"]);
        jndCfg.recover_num = Convert.ToInt32(jndMax_buy_dict["recover_num"]);
        IDictionary jndMax_buyPrice_dict = (IDictionary)jndMax_buy_dict["price"];
        jndCfg.buyPrice.baseValue = Convert.ToInt32(jndMax_buyPrice_dict["base"]);
        jndCfg.buyPrice.delta = Convert.ToInt32(jndMax_buyPrice_dict["delta"]);
        jndCfg.increaseLimit = Convert.ToInt32(jndMax_buyPrice_dict["increaseLimit"]);
        // These ints are copied by value into other singletons, so later changes to jndCfg do not
        // reach ShopSys or skillMgr.
        ShopSys.Ins.onceBuyJndCount = jndCfg.recover_num;
        skillMgr.Ins.sp_reflash_time = jndCfg.recover_cd;
        skillMgr.Ins.ap_max = jndCfg.recover_max;

        IDictionary jjcMax_dict = (IDictionary)jsonDict["arenaRefresh"];
        jjcCfg.price.baseValue = Convert.ToInt32(jjcMax_dict["base"]);
        jjcCfg.price.delta = Convert.ToInt32(jjcMax_dict["delta"]);
        // arenaRefresh is a flat price object; its increaseLimit is stored as jjcCfg.maxTimes
        // rather than in price.
        jjcCfg.maxTimes = Convert.ToInt32(jjcMax_dict["increaseLimit"]);

        IDictionary arenaCDRefreshPrice_dict = (IDictionary)jsonDict["arenaRefreshTime"];
        arenaCDPrice.baseValue = Convert.ToInt32(arenaCDRefreshPrice_dict["base"]);
        arenaCDPrice.delta = Convert.ToInt32(arenaCDRefreshPrice_dict["delta"]);
    }
}
public class NewLeaderCfg : baseConfig
{
    public int map_id = 10000;
    public int me_lvl = 55;
    public int me_quality = 5;
    public List<NewLeadBaby> list_baby = new List<NewLeadBaby>();
    public NewLeaderCfg() { }
    /// <summary>
    /// Replaces the map_id, me_lvl and me_quality defaults with mapId, level and quality, then
    /// appends one NewLeadBaby per enemy entry with its id and level. list_baby is not cleared, so
    /// a second init appends the enemies again.
    /// </summary>
    public override void init()
    {
        IDictionary jsonDict = (IDictionary)MiniJSON.Json.Deserialize(config);
        map_id = Convert.ToInt32(jsonDict["mapId"]);
        me_lvl = Convert.ToInt32(jsonDict["level"]);
        me_quality = Convert.ToInt32(jsonDict["quality"]);
        object list_item = jsonDict["enemy"];
        List<object> qz_babylist = list_item as List<object>;
        int babyListLeader = qz_babylist.Count;
        for (int i = 0; i < babyListLeader; i++)
        {
            IDictionary item = (IDictionary)qz_babylist[i];
            NewLeadBaby nLb = new NewLeadBaby();
            nLb.role_id = Convert.ToInt32(item["id"]);
            nLb.lvl = Convert.ToInt32(item["level"]);
            
            list_baby.Add(nLb);
        }
    }
}
public class NewLeadBaby
{
    public int role_id; // 角色id
    public int lvl;     // 角色等级
    public List<NewLeaderBabySkill> list_skill = new List<NewLeaderBabySkill>();
}
public class NewLeaderBabySkill
{
    public int id;
    public int lvl;
    public int quality;
}
public class bornPosCfg : baseConfig
{
    public bornPosCfg()
    {
    }
    /// <summary>
    /// Keeps nothing itself: each points entry's id and po string are passed straight to
    /// mapStartPosCfg.Ins.addCfg in file order.
    /// </summary>
    public override void init()
    {
        base.init();
        IDictionary jsonDict = (IDictionary)MiniJSON.Json.Deserialize(config);
        List<object> list_need = jsonDict["points"] as List<object>;
        int total = list_need.Count;
        for (int i = 0; i < total; i++)
        {
            IDictionary o = list_need[i] as IDictionary;
            int id = Convert.ToInt32(o["id"]);
            string pos = Convert.ToString(o["po"]);
            mapStartPosCfg.Ins.addCfg(id, pos);
        }
    }
}
/// <summary>
/// 试炼配置
/// </summary>
public class shilianDBCfg : baseConfig
{
    public shilianDBCfg()
    {

    }
    /// <summary>
    /// Clears shilianSys.Ins.list_ZY before parsing, then builds one shilianModCfg per trialSB area
    /// and registers it through addModCfg.
    /// </summary>
    public override void init()
    {
        shilianSys.Ins.list_ZY.Clear();
        base.init();

        IDictionary jsonDict = (IDictionary)MiniJSON.Json.Deserialize(config);
        List<object> list_need = jsonDict["trialSB"] as List<object>;
        int total = list_need.Count;
        for (int i = 0; i < total; i++)
        {
            IDictionary item = list_need[i] as IDictionary;
            shilianModCfg new_modcfg = new shilianModCfg();
            // areaId is stored twice, once cast to the zy_type enum and once as a plain int; the
            // cast accepts a number that has no named enum member.
            new_modcfg.zyType = (zy_type)Convert.ToInt32(item["areaId"]);
            new_modcfg.nZYType = Convert.ToInt32(item["areaId"]);

            new_modcfg.zyName = Convert.ToString(item["areaName"]);
            new_modcfg.icon = Convert.ToString(item["icon"]);
            new_modcfg.allTimes = Convert.ToInt32(item["allTimes"]);
            new_modcfg.rewardID = Convert.ToInt32(item["rewardId"]);

            new_modcfg.strin_race = Convert.ToString(item["raceLimit"]);
            //描述
            List<object> list_msg = item["describes"] as List<object>;
            // describes must hold at least five objects, each with a describe field; fewer throws
            // ArgumentOutOfRangeException, and entries past the fifth are ignored.
            IDictionary itemdic_1 = list_msg[0] as IDictionary;
            IDictionary itemdic_2 = list_msg[1] as IDictionary;
            IDictionary itemdic_3 = list_msg[2] as IDictionary;
            IDictionary itemdic_4 = list_msg[3] as IDictionary;
            IDictionary itemdic_5 = list_msg[4] as IDictionary;
            new_modcfg.describe1 = Convert.ToString(itemdic_1["describe"]);
            new_modcfg.describe2 = Convert.ToString(itemdic_2["describe"]);
            new_modcfg.describe3 = Convert.ToString(itemdic_3["describe"]);
            new_modcfg.describe4 = Convert.ToString(itemdic_4["describe"]);
            new_modcfg.describe5 = Convert.ToString(itemdic_5["describe"]);

            new_modcfg.slname_icon = Convert.ToString(item["slname_icon"]);

            // list_open is comma-separated integers: "1,3,5" adds 1, 3 and 5 in that order. An
            // empty value gives one empty part, and Convert.ToInt32 of an empty string throws
            // FormatException.
            string list_open = Convert.ToString(item["list_open"]);
            string[] array = list_open.Split(',');
            for (int j = 0; j < array.Length; j++)
            {
                new_modcfg.list_open.Add(Convert.ToInt32(array[j]));
            }

            // Each mapList entry becomes a shilianCfg added to the area through add_son;
            // difficulty is stored as type and minLv as openLvl.
            List<object> sonlist = item["mapList"] as List<object>;
            for (int j = 0, jj = sonlist.Count; j < jj; j++)
            {
                IDictionary item_son = sonlist[j] as IDictionary;
                shilianCfg cfg_son = new shilianCfg();
                cfg_son.name = Convert.ToString(item_son["name"]);
                cfg_son.type = Convert.ToInt32(item_son["difficulty"]);
                cfg_son.staNeed = Convert.ToInt32(item_son["staNeed"]);
                cfg_son.mapID = Convert.ToInt32(item_son["mapID"]);
                cfg_son.describe = Convert.ToString(item_son["describe"]);
                cfg_son.openLvl = Convert.ToInt32(item_son["minLv"]);
                cfg_son.icon = Convert.ToString(item_son["icon"]);
                new_modcfg.add_son(cfg_son);
            }

            shilianSys.Ins.addModCfg(new_modcfg);
        }
    }
}

public class zhujueSkillOpenCfg : baseConfig
{
    /// <summary>
    /// Pairs of level and open count from qttLimit, kept in file order; the lookups below rely on
    /// ascending level.
    /// </summary>
    public List<_lvlOPen> list_cfg = new List<_lvlOPen>();
    public int max_count = 4;
    public zhujueSkillOpenCfg()
    {

    }
    public override void init()
    {
        base.init();
        IDictionary jsonDict = (IDictionary)MiniJSON.Json.Deserialize(config);
        List<object> list_need = jsonDict["qttLimit"] as List<object>;
        int total = list_need.Count;
        for (int i = 0; i < total; i++)
        {
            IDictionary item = list_need[i] as IDictionary;
            int lvl = Convert.ToInt32(item["level"]);
            int qtt = Convert.ToInt32(item["qtt"]);

            _lvlOPen olvl = new _lvlOPen();
            olvl.lvl = lvl;
            olvl.openCount = qtt;
            list_cfg.Add(olvl);
        }
    }
    /// <summary>
    /// Returns how many skill slots are open at cuLvl. At or above the last entry's level it
    /// returns max_count (4) whatever that entry holds; otherwise it keeps the openCount of each
    /// entry reached in order and stops at the first level above cuLvl. With entries (1,1), (10,2),
    /// (20,3), (30,4): level 15 gives 2, level 0 gives 0, level 35 gives 4. An empty list throws on
    /// list_cfg[total - 1].
    /// </summary>
    public int get_lvl_skill_count(int cuLvl)
    {
        int total = list_cfg.Count;
        if (cuLvl >= list_cfg[total - 1].lvl)
        {
            return max_count;
        }
        int i_open = 0;
        for (int i = 0; i < total; i++)
        {
            _lvlOPen onepos = list_cfg[i];
            if (cuLvl >= onepos.lvl)
            {
                i_open = onepos.openCount;
            }
            else
            {
                break;
            }
        }

        return i_open;
    }
    //根据colum查询下标
    public int get_openLvl_by_skillPos(int pos)
    {
        int total = list_cfg.Count;
        // Slot pos maps to list index pos - 1, so with four entries pos 2 returns list_cfg[1].lvl;
        // pos 1 or lower, and any pos above the entry count, returns the sentinel 100000.
        int i = pos - 1;
        if (i <= 0 || i >= total)
        {
            return 100000;
        }
        _lvlOPen onepos = list_cfg[i];
        return onepos.lvl;
    }

    //根据队伍位置计算出跨技能的下标
    public int _get_openQuality_by_skillPos(int pos)
    {
        // Fixed mapping that ignores the table: positions 1, 2, 3 and 4 give 1, 3, 4 and 5, and
        // any other position gives 6.
        if (pos == 1)
        {
            return 1;
        }
        else if (pos == 2)
        {
            return 3;
        }
        else if (pos == 3)
        {
            return 4;
        }
        else if (pos == 4)
        {
            return 5;
        }
        return 6;
    }


}
public class _lvlOPen
{
    public int lvl;
    public int openCount;
}
public class zhujueBabyOpenCfg : baseConfig
{
    public List<_lvlOPen> list_cfg = new List<_lvlOPen>();
    public int max_count = 4;
    // 小伙伴开启配置
    public List<_lvlOPen> list_xhb = new List<_lvlOPen>();
    public zhujueBabyOpenCfg()
    {

    }
    /// <summary>
    /// Parses qttLimit exactly as zhujueSkillOpenCfg does, then reads xiaohuoban entries, storing
    /// minLv in lvl and pos in openCount.
    /// </summary>
    public override void init()
    {
        base.init();
        IDictionary jsonDict = (IDictionary)MiniJSON.Json.Deserialize(config);
        List<object> list_need = jsonDict["qttLimit"] as List<object>;
        int total = list_need.Count;
        for (int i = 0; i < total; i++)
        {
            IDictionary item = list_need[i] as IDictionary;
            int lvl = Convert.ToInt32(item["level"]);
            int qtt = Convert.ToInt32(item["qtt"]);

            _lvlOPen olvl = new _lvlOPen();
            olvl.lvl = lvl;
            olvl.openCount = qtt;
            list_cfg.Add(olvl);
        }

        // 读取小伙伴配置
        List<object> list_xhb = jsonDict["xiaohuoban"] as List<object>;
        int xhb_total = list_xhb.Count;
        for (int i = 0; i < xhb_total; i++)
        {
            IDictionary item = list_xhb[i] as IDictionary;
            int pos = Convert.ToInt32(item["pos"]);
            int lvl = Convert.ToInt32(item["minLv"]);

            _lvlOPen olvl = new _lvlOPen();
            olvl.lvl = lvl;
            olvl.openCount = pos;
            // Adds to the field, not the local list of the same name; SMSys.Ins.apply_one_xhb_pos
            // then runs once per xiaohuoban entry, so the number of calls equals the entry count.
            this.list_xhb.Add(olvl);
            // 创建小伙伴位置
            SMSys.Ins.apply_one_xhb_pos();
        }
    }
    /// <summary>
    /// Same lookup as get_lvl_skill_count over this table's qttLimit entries: max_count at or
    /// beyond the last level, otherwise the openCount of the last entry whose level is not above
    /// cuLvl.
    /// </summary>
    public int get_lvl_baby_count(int cuLvl)
    {
        int total = list_cfg.Count;
        if (cuLvl >= list_cfg[total - 1].lvl)
        {
            return max_count;
        }
        int i_open = 0;
        for (int i = 0; i < total; i++)
        {
            _lvlOPen onepos = list_cfg[i];
            if (cuLvl >= onepos.lvl)
            {
                i_open = onepos.openCount;
            }
            else
            {
                break;
            }
        }

        return i_open;
    }
    /// <summary>
    /// Returns the level of the first qttLimit entry whose openCount equals pos, or 10000 when none
    /// does; entries (1,1), (10,2) give 10 for pos 2 and 10000 for pos 5.
    /// </summary>
    public int get_babyOpen_lvl(int pos)
    {
        for (int i = 0, ii = list_cfg.Count; i < ii; i++)
        {
            _lvlOPen onepos = list_cfg[i];
            if (onepos.openCount == pos)
            {
                return onepos.lvl;
            }
        }
        return 10000;
    }

}

/// <summary>
/// 竞技场结算排名奖励对应表
/// </summary>
public class jjcRankjlCfg : baseConfig
{
    public jjcRankjlCfg()
    { }

    public override void init()
    {

        // Turns each rwd entry into an arenaRewoardDescrib with icon, rwdId and name, runs
        // initTable on it before registering it with arenaRewoardDescribDB.Ins, and keeps none of
        // them in this object.
        base.init();
        IDictionary jsonDict = (IDictionary)MiniJSON.Json.Deserialize(config);
        List<object> listRwd = jsonDict["rwd"] as List<object>;
        int count = listRwd.Count;
        for (int i = 0; i < count; i++)
        {
            IDictionary obj = listRwd[i] as IDictionary;
            arenaRewoardDescrib reward = new arenaRewoardDescrib();
            reward.icon = Convert.ToString(obj["icon"]);
            reward.reward_id = Convert.ToInt32(obj["rwdId"]);
            reward.name = Convert.ToString(obj["name"]);
            reward.initTable();

            arenaRewoardDescribDB.Ins.addArenaRewardCfg(reward);
        }

    }
}
