/*
 * Turns JSON config text into game tables: each init parses the inherited config string with
 * MiniJSON, walks fixed keys, and pushes the records it builds into shared stores such as
 * arenaRewoardDescribDB, babyConfig and goodsDB, or into its own fields. The two reward classes
 * flatten nested area and reward lists, copying the outer area onto each reward. starCfg keeps its
 * star rules locally for get_rule and records the highest star seen. Running init again appends a
 * second copy of the records to those stores.
 */
using System;
using System.Collections.Generic;

using LitJson;
using MiniJSON;

/// <summary>
/// 剧情排行奖励
/// 胜利奖励
/// </summary>
public class soRankjlCfg : baseConfig
{
    public soRankjlCfg()
    {

    }

    public override void init()
    {
        base.init();

        // A missing or wrongly shaped key makes the as cast give null, so the following Count
        // throws.
        System.Collections.IDictionary dResult = MiniJSON.Json.Deserialize(config) as System.Collections.IDictionary;

        List<object> rwdList = dResult["rwdList"] as List<object>;
        int nCount = rwdList.Count;

        for (int i = 0; i < nCount; i++)
        {
            System.Collections.IDictionary dTemp = rwdList[i] as System.Collections.IDictionary;

            // Numbers come back boxed from MiniJSON and Convert.ToInt32 turns them into int; a
            // missing field is null and converts to 0.
            int area = Convert.ToInt32(dTemp["area"]);

            List<object> listRwd = dTemp["rwd"] as List<object>;
            int nRwdCount = listRwd.Count;
            for (int j = 0; j < nRwdCount; j++)
            {
                System.Collections.IDictionary dRwd = listRwd[j] as System.Collections.IDictionary;

                arenaRewoardDescrib rwd = new arenaRewoardDescrib();
                rwd.icon = Convert.ToString(dRwd["icon"]);
                rwd.reward_id = Convert.ToInt32(dRwd["rwdId"]);
                rwd.name = Convert.ToString(dRwd["name"]);
                rwd.initTable();
                rwd.area = area;

               

                // One record is added per reward in each area, for example two areas with three
                // rewards each add six records.
                arenaRewoardDescribDB.Ins.addSoBattleRewardCfg(rwd);
            }

        }
    }

    
}
/// <summary>
/// 连胜奖励
/// </summary>
public class soLSjlCfg : baseConfig
{
    public soLSjlCfg()
    {
    }

    public override void init()
    {
        base.init();

        System.Collections.IDictionary dResult =  MiniJSON.Json.Deserialize(config) as System.Collections.IDictionary;

        List<object> rwdList = dResult["rwdList"] as List<object>;
        int nCount = rwdList.Count;

        for (int i = 0; i < nCount; i++)
        {
            System.Collections.IDictionary dTemp = rwdList[i] as System.Collections.IDictionary;

            int area = Convert.ToInt32(dTemp["area"]);

            List<object> listRwd = dTemp["rwd"] as List<object>;
            int nRwdCount = listRwd.Count;
            for (int j = 0; j < nRwdCount; j++)
            {
                System.Collections.IDictionary dRwd = listRwd[j] as System.Collections.IDictionary;

                arenaRewoardDescrib rwd = new arenaRewoardDescrib();
                rwd.icon = Convert.ToString(dRwd["icon"]);
                rwd.reward_id = Convert.ToInt32(dRwd["rwdId"]);
                rwd.name = Convert.ToString(dRwd["name"]);
                // comboTimes is the one field this parse reads beyond soRankjlCfg's, and the
                // records go to addSoBattleLSRewardCfg instead.
                rwd.times = Convert.ToInt32(dRwd["comboTimes"]);
                rwd.initTable();
                rwd.area = area;

                arenaRewoardDescribDB.Ins.addSoBattleLSRewardCfg(rwd);
            }

        }

    }

}

/// <summary>
/// 星级配置表
/// </summary>
public class starCfg : baseConfig
{
    /// <summary>
    /// Stays 5 only until init runs, which replaces it with the highest star found in the soul
    /// list.
    /// </summary>
    public int max = 5;
    public List<starRule> list_cfg = new List<starRule>();

    public starCfg()
    {
    }

    public override void init()
    {
        base.init();

        System.Collections.IDictionary dResult = MiniJSON.Json.Deserialize(config) as System.Collections.IDictionary;

        List<object> list = dResult["soul"] as List<object>;
        int nCount = list.Count;

        // Starts at 0, so an empty soul list leaves max at 0; stars 1, 3, 2 give max 3.
        int maxstar = 0;
        for (int i = 0; i < nCount; i++)
        {
            System.Collections.IDictionary dTemp = list[i] as System.Collections.IDictionary;

            starRule starcfg = new starRule();

            starcfg.star = Convert.ToInt32(dTemp["star"]);
            starcfg.activate = Convert.ToInt32(dTemp["activate"]);
            starcfg.upgrade = Convert.ToInt32(dTemp["upgrade"]);
            list_cfg.Add(starcfg);

            if (maxstar <= starcfg.star)
            {
                maxstar = starcfg.star;
            }
        }

        max = maxstar;


        // Growth rows go into babyConfig's shared list_star rather than onto this object.
        List<object> lists = dResult["growth"] as List<object>;
        int count = lists.Count;

        for (int i = 0; i < count; i++)
        {
            System.Collections.IDictionary dTemp = lists[i] as System.Collections.IDictionary;

            starPropCfg starcfg = new starPropCfg();

            starcfg.star = Convert.ToInt32(dTemp["star"]);
            // The per value is kept as a float in modfiy.
            starcfg.modfiy = Convert.ToSingle(dTemp["per"]);

            babyConfig.Ins.list_star.Add(starcfg);
        }

     



    }



    /// <summary>
    /// Linear search returning the first rule whose star matches, so with duplicate stars the
    /// earlier row wins; returns null when no row matches.
    /// </summary>
    public starRule get_rule(int star)
    {
        int nCount = list_cfg.Count;
        for (int i = 0; i < nCount; i++)
        {
            starRule rule_item = list_cfg[i];
            if (rule_item.star == star)
            {
                return rule_item;
            }
        }

        return null;
    }

}

/// <summary>
/// 扫荡
/// </summary>
public class saodanCfg : baseConfig
{
    //普通的扫荡最大次数
    public int normal_free_times = 10;
    //vip扫荡最大次数
    public int vip_free_times = 30;

    public baseDeltaCfg buyPrice = new baseDeltaCfg();

    public saodanCfg() { }

    /// <summary>
    /// Reads normal, yk and price under hangingOver and overwrites the default counts of 10 and 30;
    /// a missing freeTimes converts to 0.
    /// </summary>
    public override void init()
    {
        System.Collections.IDictionary dResult = MiniJSON.Json.Deserialize(config) as System.Collections.IDictionary;

        System.Collections.IDictionary dhangingOver = dResult["hangingOver"] as System.Collections.IDictionary;

        System.Collections.IDictionary normal = dhangingOver["normal"] as System.Collections.IDictionary;
        System.Collections.IDictionary yk = dhangingOver["yk"] as System.Collections.IDictionary;
        System.Collections.IDictionary price = dhangingOver["price"] as System.Collections.IDictionary;

        normal_free_times = Convert.ToInt32(normal["freeTimes"]);
        vip_free_times = Convert.ToInt32(yk["freeTimes"]);
        // Base, delta and increaseLimit are copied as is into buyPrice.
        buyPrice.baseValue = Convert.ToInt32(price["base"]);
        buyPrice.delta = Convert.ToInt32(price["delta"]);
        buyPrice.increaseLimit = Convert.ToInt32(price["increaseLimit"]);

    }

}
/// <summary>
/// 商店
/// </summary>
public class storeCfg : baseConfig
{
    public storeCfg()
    {

    }

    public override void init()
    {
        base.init();

        System.Collections.IDictionary dResult = MiniJSON.Json.Deserialize(config) as System.Collections.IDictionary;

        List<object> list = dResult["categoryList"] as List<object>;
        int nCount = list.Count;

        for (int i = 0; i < nCount; i++)
        {
            System.Collections.IDictionary dTemp = list[i] as System.Collections.IDictionary;

            localGoodsMallInfo_ loc_total_good = new localGoodsMallInfo_();

            loc_total_good.id = Convert.ToInt32(dTemp["id"]);
            loc_total_good.Name = Convert.ToString(dTemp["Name"]);
            loc_total_good.flashneed_id = Convert.ToInt32(dTemp["flashneed_id"]);
            loc_total_good.minLv = Convert.ToInt32(dTemp["minLv"]);

            // One update call is made per categoryList entry, in file order.
            goodsDB.Ins.UpdatalocalGoodsMall(loc_total_good);
        }

    }

}




/// <summary>
/// One row of the soul list, looked up by its star value through starCfg.get_rule.
/// </summary>
public class starRule
{
    public int star;
    public int activate;
    public int upgrade;
}
