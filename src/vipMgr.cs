/*
 * Keeps two daily counters that are filled from server dictionaries and reads the type_saodan
 * config to work out the free-run limit and the price of one extra run. The singleton Ins is
 * created on first access. get_max_times returns vip_free_times while
 * ShopSys.Ins.yk.jisuanActive() is true and normal_free_times otherwise, or 0 when there is no
 * config.
 */
using UnityEngine;
using System.Collections;
using SimpleJson;

public class vipMgr : gameModulebase {
   
    public int cur_free_times;
    public int buy_shaodan_times;

    private static vipMgr _ins = null;
    public static vipMgr Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new vipMgr();
            }
            return _ins;
        }
    }

    public override void re_login_game()
    {
        
    }

    public int get_max_times()
    {
        saodanCfg cfg = configDB.Ins.getConfig((int)configDB.type.type_saodan) as saodanCfg;
        if (cfg != null)
        {
            if (ShopSys.Ins.yk.jisuanActive())
            {
                return cfg.vip_free_times;
            }
            else
                return cfg.normal_free_times;
        }
        return 0;
    }

    public int get_one_times_price()
    {
        saodanCfg cfg = configDB.Ins.getConfig((int)configDB.type.type_saodan) as saodanCfg;
        if (cfg != null)
        {
            int cur_times = buy_shaodan_times;
            // The price rises linearly up to a cap. For example, with baseValue 10, delta 5,
            // increaseLimit 4 and 6 purchases, cur_times is capped at 4 and the price is 10 + 5*4
            // = 30. Without a config the price falls back to 1.
            if (cur_times >= cfg.buyPrice.increaseLimit)
                cur_times = cfg.buyPrice.increaseLimit;
            int cur_price = cfg.buyPrice.baseValue + cfg.buyPrice.delta * cur_times;
            return cur_price;
        }
        return 1;
    }

    public int get_left_times()
    {
        return cur_free_times;
    }

    public void sync_dailylog_data(object netData)
    {
        // If netData is not an IDictionary, the 'as' cast yields null and the indexer below throws
        // a NullReferenceException.
        var dictionary = netData as System.Collections.IDictionary;
        buy_shaodan_times = System.Convert.ToInt32(dictionary["addHangingDiamond"]); 
    }

    public void sync_dailylog_data_info(object netData)
    {
        var dictionary = netData as System.Collections.IDictionary;
        cur_free_times = System.Convert.ToInt32(dictionary["hanging_over_count"]);
    }

   
}
