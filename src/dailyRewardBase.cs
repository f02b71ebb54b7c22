/*
 * Defines daily and mainline task reward rows, the rewardDB registry that holds them, and
 * rewardContent, which turns a reward JSON string into counters, item lists, equipment and roles.
 * Rows and reward-content entries are registered by id in the rewardDB singleton. Each row's
 * initTable then splits its icon and copies its description and reward string from the content
 * entry named by reward_id, so that content must already be registered. Reading a row's
 * RewardContent parses the reward string once and keeps the result. rewardContent.init clears its
 * previous values and fills fields from each key of the parsed object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pairs a daily reward definition with per-instance state: progress, a uuid and the is_get flag.
/// </summary>
public class dailyRewardBase {
    public dailyRewardData refData;
    public int curProgress;//当前进度
    public int uuid;
    public bool is_get;

}
/// <summary>
/// Same shape as dailyRewardBase, but over a mainline reward definition.
/// </summary>
public class mainlineRewardBase
{
    public mainLineRewardData refData;
    public int curProgress;//当前进度
    public int uuid;
    public bool is_get;
}
/// <summary>
/// Adds one boolean, is_zhongdian, to the mainline fields.
/// </summary>
public class speRewardBase : mainlineRewardBase
{
    public bool is_zhongdian;
}

public class dailyRewardData
{
    public int id;
    public string title;
    public string description;
    public string icon;
    public int type;
    public int required;
    public string target;
    public string reward;
    public Time start_time;
    public Time end_time;

    //自己组合出的数据
    public string icon_atlas;
    public string icon_spriteName;
    /// <summary>
    /// Parse cache for RewardContent; null until that property is first read.
    /// </summary>
    rewardContent _reward_content;
    /// <summary>
    /// Key into rewardDB's content table, read by initTable; it must be set before initTable runs.
    /// </summary>
    public int reward_id;
    public int finish_need;
    public int quality;

    /// <summary>
    /// Expects icon as "atlas,sprite": "common,icon_01" gives atlas "common" and sprite "icon_01".
    /// Any other part count, such as "a" or "a,b,c", clears both and logs. icon must be non-null
    /// because Split is called on it directly.
    /// </summary>
    public void initTable()
    {
        string[] icon_data = icon.Split(',');
        if(icon_data.Length == 2)
        {
            icon_atlas = icon_data[0];
            icon_spriteName = icon_data[1];
        }
        else
        {
            icon_atlas = string.Empty;
            icon_spriteName = string.Empty;
            Debug.LogError("图标不对.....");
        }
        rewordContentData reward_param = rewardDB.Ins.getRewordContentData(reward_id);
        // On a miss, description and reward keep their current values and only the error is
        // logged.
        if(reward_param == null)
        {
            Debug.LogError("未找到任务奖励的描述：  " + reward_id);
            return;
        }
        // If RewardContent has already been read, changing reward here does not refresh the cached
        // parse, because the cache is rebuilt only while it is null.
        description = reward_param.describe;
        reward = reward_param.reward;;
    }
    /// <summary>
    /// Builds the parsed reward on first access from the current reward string and returns the same
    /// instance on every later call.
    /// </summary>
    public rewardContent RewardContent
    {
        get
        {
            if (_reward_content == null)
            {
                _reward_content = new rewardContent();                
                _reward_content.init(reward);
            }
            return _reward_content;
        }
    }
}

public class rewordContentData
{
    public int id;
    public string describe;
    public string reward;
}

public class mainLineRewardData
{
    public int id;
    public string title;
    public string description;
    public string icon;
    public int type;
    public int required;
    public string target;
    public string reward;
    public System.DateTime start_time;
    public System.DateTime end_time;
    public int quality;
    //-------------------------
    public string icon_atlas;
    public string icon_spriteName;
    rewardContent _reward_content;
    public int reward_id;
    /// <summary>
    /// Same steps as dailyRewardData.initTable, except that the error logs show description, which
    /// at that point still holds the row's own text.
    /// </summary>
    public void initTable()
    {
        string[] icon_data = icon.Split(',');
        if (icon_data.Length == 2)
        {
            icon_atlas = icon_data[0];
            icon_spriteName = icon_data[1];
        }
        else
        {
            icon_atlas = string.Empty;
            icon_spriteName = string.Empty;
            Debug.LogError("图标不对....." + description);
        }
        rewordContentData reward_param = rewardDB.Ins.getRewordContentData(reward_id);
        if (reward_param == null)
        {
            Debug.LogError("未找到任务奖励的描述：  " + description);
            return;
        }
        description = reward_param.describe;
        reward = reward_param.reward; ;
    }
    /// <summary>
    /// Same lazy, build-once cache as in dailyRewardData.
    /// </summary>
    public rewardContent RewardContent
    {
        get
        {
            if (_reward_content == null)
            {
                _reward_content = new rewardContent();
                _reward_content.init(reward);
            }
            return _reward_content;
        }
    }
}

//奖励的数据
public class rewardContent
{
    /// <summary>
    /// The counters take their values from the JSON keys of the same name, except diamand, which
    /// reads "diamond", and yzCoin, which reads "expe_coin". Any key that is absent leaves its
    /// counter at zero after _clear.
    /// </summary>
    public int coin;
    public int merit;
    public int repute;
    public int exp;
    public int diamand;
    public int soul;
    public int sta;
    public int unionCoin;
    public int yzCoin;
    public int unionScore;
    /// <summary>
    /// 道具的ID 
    /// </summary>
    public List<itemPackObj<itemBase>> itemList = new List<itemPackObj<itemBase>>();
    /// <summary>
    /// Collects entries from all six keys: ore, rune, scroll, spirit, essence and itemResource.
    /// </summary>
    public List<itemPackObj<itemResourcesData>> itemResourceList = new List<itemPackObj<itemResourcesData>>();
    //材料类型
    //金魂的数据
    public List<itemPackObj<itemResourcesData>> list_soul = new List<itemPackObj<itemResourcesData>>();


    /// <summary>
    /// 奖励的宝宝
    /// </summary>
    public babyInTavern baby;

    #region 特殊类型奖励宝宝
    /// <summary>
    /// 这个是没用的，用 list_thisBaby  
    /// 用在 【临时）获得宝宝（宝石，召唤物）
    /// </summary>
    [Obsolete("没用了")]
    public normalRoleBase thisBaby;
    /// <summary>
    /// Each "hero" key adds at most one role, and each "troop" entry adds one.
    /// </summary>
    public List<normalRoleBase> list_thisBaby = new List<normalRoleBase>();

    /// <summary>
    /// After parsing, thisGodEquip holds the last "hallow" entry, while the list keeps every entry
    /// in order.
    /// </summary>
    public godEquipData thisGodEquip;
    public List<godEquipData> list_thisGodEquip = new List<godEquipData>();

    /// <summary>
    /// After parsing, thisNorEquip holds the last equipment created, while the list gets one entry
    /// per unit of qtt.
    /// </summary>
    public NormalEquipDate thisNorEquip;
    public List<NormalEquipDate> list_thisNormalEquip = new List<NormalEquipDate>();

    #endregion


    private static Dictionary<string, int> fn;


    /// <summary>
    /// Runs at the start of every init, so a reused instance does not carry counters or list
    /// entries over from an earlier reward.
    /// </summary>
    void _clear()
    {
        coin = 0;
        merit = 0;
        repute = 0;
        exp = 0;
        diamand = 0;
        soul = 0;
        sta = 0;
        unionCoin = 0;
        yzCoin = 0;
        unionScore = 0;
        thisBaby = null;
        thisBaby = null;
        thisGodEquip = null;

        itemList.Clear();
        itemResourceList.Clear();
        list_soul.Clear();

        list_thisBaby.Clear();

        list_thisGodEquip.Clear();

        list_thisNormalEquip.Clear();
    }

    /// <summary>
    /// Dispatches on each top-level key. Any exception inside the loop is caught and logged once,
    /// which ends parsing: fields filled before the failure keep their values and the remaining
    /// keys are skipped. A null msg is caught the same way.
    /// </summary>
    public void init(IDictionary msg)
    {
        _clear();
        try//异常在这里抛出来
        {
            IDictionary rw = msg;
            foreach (DictionaryEntry i in rw)
            {
                string key = Convert.ToString(i.Key);
                switch (key)
                {
                    case "coin":
                        coin = Convert.ToInt32(rw[key]);
                        break;
                    case "merit":
                        merit = Convert.ToInt32(rw[key]);
                        break;
                    case "repute":
                        repute = Convert.ToInt32(rw[key]);
                        break;
                    case "soul":
                        soul = Convert.ToInt32(rw[key]);
                        break;
                    case "diamond":
                        diamand = Convert.ToInt32(rw[key]);
                        break;
                    case "exp":
                        exp = Convert.ToInt32(rw[key]);
                        break;
                    case "sta":
                        sta = Convert.ToInt32(rw[key]);
                        break;
                    case "unionCoin":
                        unionCoin = Convert.ToInt32(rw[key]);
                        break;
                    case "expe_coin":
                        yzCoin = Convert.ToInt32(rw[key]);
                        break;
                    case "unionScore":
                        unionScore = Convert.ToInt32(rw[key]);
                        break;
                    case "item":
                        {
                            // Expects a list of objects that each have "id" and "qtt". For
                            // example, [{"id":1001,"qtt":2}] yields one entry with uuID 1001 and
                            // count 2.
                            List<object> obj_list = (List<object>)rw[key];
                            for(int index = 0;index<obj_list.Count;++index)
                            {
                                IDictionary str_value = (IDictionary)obj_list[index];
                                int tag = Convert.ToInt32(str_value["id"]);//道具/碎片的标签
                                int count = Convert.ToInt32(str_value["qtt"]);
                                
                                // An entry with an id or qtt that is zero or negative is logged
                                // and skipped, and the rest of the list is still processed.
                                if (tag<=0 || count<=0)
                                {
                                    Debug.LogError("奖励配置错误.");
                                    continue;
                                }

                                itemPackObj<itemBase> new_item = new itemPackObj<itemBase>();
                                new_item.count = count;
                                new_item.uuID = tag;


                                // Wraps the looked-up definition in a new itemBase. A null itemRef
                                // means the id is unknown, so the entry is logged and dropped.
                                itemBase ib = new itemBase();
                                ib.itemRef = itemDataDB.Ins.getItem(tag);
                                new_item.item_data = ib;

                                if(new_item.item_data.itemRef ==null)
                                {
                                    Debug.LogError("奖励中未找到该道具.");
                                    continue;
                                }

                                itemList.Add(new_item);
                            }
                        }
                        break;
                    // These keys share one path: each entry is looked up through getItemResource
                    // and goes into itemResourceList.
                    case "ore":
                    case "rune":
                    case "scroll":
                    case "spirit":
                    case "essence":
                    case "itemResource":
                        {
                            List<object> obj_list = (List<object>)rw[key];
                            for (int index = 0; index < obj_list.Count; ++index)
                            {
                                IDictionary str_value = (IDictionary)obj_list[index];
                                int tag = Convert.ToInt32(str_value["id"]);//道具/碎片的标签
                                int count = Convert.ToInt32(str_value["qtt"]);

                                if (tag <= 0 || count <= 0)
                                {
                                    Debug.LogError("奖励配置错误.");
                                    continue;
                                }

                                itemPackObj<itemResourcesData> new_item = new itemPackObj<itemResourcesData>();
                                new_item.count = count;
                                new_item.uuID = tag;
                                new_item.item_data = itemDataDB.Ins.getItemResource(tag);
                                if (new_item.item_data == null)
                                {
                                    Debug.LogError("奖励中未找到该道具.");
                                    continue;
                                }

                                itemResourceList.Add(new_item);
                            }
                        }
                        break;
                    case "hallow":
                        {
                            // Reads only "id", so each entry gives exactly one god equipment,
                            // whatever quantity it might carry.
                            List<object> obj_list = (List<object>)rw["hallow"];
                            for (int index = 0; index < obj_list.Count; ++index)
                            {
                                IDictionary item = obj_list[index] as IDictionary;
                                int id = Convert.ToInt32(item["id"]);
                                thisGodEquip = equipDB.Ins.getGodEquipData(id);
                                list_thisGodEquip.Add(thisGodEquip);
                            }
                        }
                        break;
                    case "equip":
                        {
                            // The as cast yields null for a non-list value, and the Count access
                            // then throws into the catch below.
                            List<object> obj_list = rw["equip"] as List<object>;
                            for (int index = 0; index < obj_list.Count; ++index)
                            {
                                IDictionary item = obj_list[index] as IDictionary;
                                int num = Convert.ToInt32(item["qtt"]);
                                int id = Convert.ToInt32(item["id"]);
                                // Adds one entry per unit of quantity, so {"id":5,"qtt":3} adds
                                // three entries for id 5, and a qtt of zero or below adds none.
                                for (int k = 0; k < num;++k )
                                {
                                    thisNorEquip = equipDB.Ins.GetNormalEquipDate(id);
                                    list_thisNormalEquip.Add(thisNorEquip);
                                }
                                
                            }
                        }
                        break;
                    case "hero":
                        {                            
                            // "hero" is a single object, not a list. An id of 0 adds nothing, and
                            // level is passed to createRole as its third argument.
                            IDictionary hero = (IDictionary)rw["hero"];
                            int id = Convert.ToInt32(hero["id"]);
                            int level = Convert.ToInt32(hero["level"]);
                            if (id != 0)
                            {
                                roleBaseData curinitData = roleDataDB.Ins.getRoleByID(id);
                                thisBaby = helpFunction.createRole(id, 0, level);

                                // 将临时赠送的宝宝 存储起来
                                list_thisBaby.Add(thisBaby);
                            }
                        }
                        break;
                    case "troop":
                        {
                            List<object> obj_list = (List<object>)rw["troop"];
                            for (int index = 0; index < obj_list.Count; ++index)
                            {
                                IDictionary item = obj_list[index] as IDictionary;
                                int id = Convert.ToInt32(item["id"]);//宝宝的唯一标记
                                int star = Convert.ToInt32(item["star"]);//宝宝等级
                                // A star below 1 is raised to 1, so star 0 becomes 1. The role is
                                // always created at level 1.
                                if(star<1)
                                {
                                    star = 1;
                                }
                                roleBaseData curinitData = roleDataDB.Ins.getRoleByID(id);
                                thisBaby = helpFunction.createRole(id, 0, 1, star);

                                // 将临时赠送的宝宝 存储起来
                                list_thisBaby.Add(thisBaby);
                            }
                        }
                        break;

                    // An unknown key is logged and ignored, and the loop carries on with the next
                    // key.
                    default:
                        {
                            Debug.LogError("未知奖励类型" + key);
                        }
                        break;
                }
            }            
        }
        catch
        {
            Debug.LogError("奖励解析错误");
        }
    }

    /// <summary>
    /// The cast sits outside init's try, so if the JSON top level is not an object, the
    /// InvalidCastException reaches the caller instead of being logged.
    /// </summary>
    public void init(string data)
    {
        IDictionary json = (IDictionary)MiniJSON.Json.Deserialize(data);
        init(json);
    }
}
public partial class rewardDB
{
    /// <summary>
    /// Three id-keyed tables: daily rows, mainline rows, and reward-content entries that the rows'
    /// initTable reads.
    /// </summary>
    Dictionary<int, dailyRewardData> dic_daility_reward = new Dictionary<int, dailyRewardData>();

    Dictionary<int, mainLineRewardData> dic_mainline_reward = new Dictionary<int, mainLineRewardData>();

    Dictionary<int, rewordContentData> dic_rewordContentData = new Dictionary<int, rewordContentData>();

    #region singleton
    static rewardDB _ins = null;
    /// <summary>
    /// Created on first access and shared by every caller afterwards.
    /// </summary>
    public static rewardDB Ins
    {
        get 
        {
            if (_ins == null)
            {
                _ins = new rewardDB();
            }
            return rewardDB._ins; 
        }
    }
    #endregion    
    /// <summary>
    /// A duplicate id is logged and returns -1, leaving the existing row in place. Otherwise it
    /// returns the new table size, so the third distinct id returns 3.
    /// </summary>
    public int addDailyReward(dailyRewardData day)
    {
        dailyRewardData pre_object = null;
        dic_daility_reward.TryGetValue(day.id, out pre_object);
        if (pre_object != null)
        {
            Debug.LogError("addDailiyReward error id:  " + day.id);
            return -1;
        }
        dic_daility_reward.Add(day.id, day);
        return dic_daility_reward.Count;
    }
    public int addMainlineReward(mainLineRewardData mainline)
    {
        mainLineRewardData pre_object = null;
        dic_mainline_reward.TryGetValue(mainline.id, out pre_object);
        if (pre_object != null)
        {
            Debug.LogError("mainLineRewardData error id:  " + mainline.id);
            return -1;
        }
        dic_mainline_reward.Add(mainline.id, mainline);
        return dic_mainline_reward.Count;
    }

    /// <summary>
    /// Logs and returns null when the id is not registered.
    /// </summary>
    public dailyRewardData getDailityReward(int id)
    {
        dailyRewardData pre_object = null;
        dic_daility_reward.TryGetValue(id, out pre_object);
        if (pre_object == null)
        {
            Debug.LogError("未找到日常任务描述");
            return null;
        }
        return pre_object;
    }

    public mainLineRewardData getMainlineReward(int id)
    {
        mainLineRewardData pre_object = null;
        dic_mainline_reward.TryGetValue(id, out pre_object);
        if (pre_object == null)
        {
            Debug.LogError("未找到主线任务描述");
            return null;
        }
        return pre_object;
    }
    
    /// <summary>
    /// Follows the same rule as addDailyReward: -1 for a duplicate id, otherwise the new table
    /// size.
    /// </summary>
    public int addRewordContentData(rewordContentData data)
    {
        rewordContentData pre_object = null;
        dic_rewordContentData.TryGetValue(data.id, out pre_object);
        if(pre_object != null)
        {
            Debug.LogError("增加奖励内容错误id：:  " + data.id);
            return -1;
        }
        dic_rewordContentData.Add(data.id, data);
        return dic_rewordContentData.Count;
    }

    /// <summary>
    /// Unlike the two getters above, returns null without logging; initTable logs a miss itself.
    /// </summary>
    public rewordContentData getRewordContentData(int id)
    {
        rewordContentData pre_object = null;
        dic_rewordContentData.TryGetValue(id, out pre_object);
        return pre_object;
    }
}
