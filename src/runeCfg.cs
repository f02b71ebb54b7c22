/*
 * Keeps the rune records by id, an ordered list of id and weight pairs, and the running total of
 * positive weights, all in one lazily created instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class runeCfg : gameModulebase {
    public int quanzhongsum;
    public Dictionary<int, RuneInfo_> list_runeInfo = new Dictionary<int, RuneInfo_>();
    /// <summary>
    /// Each entry is {id, weight}, kept in the order the records were added.
    /// </summary>
    public List<int[]> list_ids = new List<int[]>();

    private static runeCfg _ins = null;
    public static runeCfg Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new runeCfg();
            }
            return _ins;
        }
    }

    public void addruneInfo(RuneInfo_ cfg)
    {
        if (!list_runeInfo.ContainsKey(cfg.id))
        {
            list_runeInfo.Add(cfg.id, cfg);
            int[] idWeight = new int[2];
            idWeight[0] = cfg.id;
            idWeight[1] = cfg.quanzhong;
            list_ids.Add(idWeight);
            // A weight of zero or less is logged, yet the record and its pair are still kept; only
            // the sum skips it, so weights 30, 0 and 70 give 100.
            if (cfg.quanzhong > 0)
            {
                quanzhongsum = quanzhongsum + cfg.quanzhong;
            }
            else
            {
                Debug.LogError("神符信息表rune 配置权重错误 id =" + cfg.id.ToString() + " 权重：" + cfg.quanzhong.ToString());
            }
        }
        else
        {
            // A repeated id is logged and dropped, so the first record with that id stays.
            Debug.LogError("神符信息表rune 配置错误 " + cfg.id);
        }
    }

    public RuneInfo_ getruneInfo(int real_id)
    {
        RuneInfo_ info = new RuneInfo_();
        // On a miss TryGetValue overwrites info with the default, so the new instance is discarded
        // and the result is null if RuneInfo_ is a class.
        list_runeInfo.TryGetValue(real_id, out info);
        return info;
    }

    /// <summary>
    /// The weight sum is reset to zero, so entries added after this call start a new total.
    /// </summary>
    public void ClearInfo()
    {
        list_runeInfo.Clear();
        list_ids.Clear();
        quanzhongsum = 0;
    }
}
