/*
 * Keeps broadcast message configuration and turns server broadcast data into queued messages.
 * xiaoLaBaCfg is a lazily created registry keyed by id. sysn_net_broadcast records the reply's
 * "last" value and hands each entry of "v" to analyze_broadcast. That method parses three position
 * strings through _analyze_miaoshu and pushes the result to xiaoLaBaMgr.inst.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public partial class xiaoLaBaCfg
{
    /// <summary>
    /// 小喇叭配置字典
    /// </summary>
    public Dictionary<int, xiaoLaBaDB> dic_xiaolabaDB = new Dictionary<int, xiaoLaBaDB>();

    private static xiaoLaBaCfg _ins = null;
    public static xiaoLaBaCfg Ins { get { if (_ins == null) { _ins = new xiaoLaBaCfg(); } return _ins; } }

    /// <summary>
    /// 加入一条小喇叭配置
    /// </summary>
    /// <param name="cfg"></param>
    public void addCfg(xiaoLaBaDB cfg)
    {


        // A duplicate id is logged and the first entry is kept.
        if (dic_xiaolabaDB.ContainsKey(cfg.id))
        {
            Debug.LogError("小喇叭配置ID 错误：　" + cfg.id);
            return;
        }
        dic_xiaolabaDB.Add(cfg.id, cfg);
    }


    /// <summary>
    /// Returns null for an unknown id.
    /// </summary>
    public xiaoLaBaDB getCfg(int id)
    {
        xiaoLaBaDB cfg = null;
        dic_xiaolabaDB.TryGetValue(id, out cfg);
        return cfg;
    }
}

public class xiaoLaBaSys
{
    /// <summary>
    /// 获取上次接收广播包的 last值
    /// </summary>
    public string cur_mess_id = "init";

    private static xiaoLaBaSys _ins = null;
    public static xiaoLaBaSys Ins { get { if (_ins == null) { _ins = new xiaoLaBaSys(); } return _ins; } }

    /// <summary>
    /// 解析公告数据
    /// </summary>
    eventPosMiaoshu _analyze_miaoshu(string s)
    {
        // "-1" marks an empty position and yields null, which analyze_broadcast skips. One field
        // fills param1, "a;b" fills param1 and param2, and three or more fields leave both null.
        if (s == "-1")
        {
            return null;
        }
        eventPosMiaoshu rNetMsg = new eventPosMiaoshu();
        string[] param = s.Split(';');
        if (param.Length == 1)
        {
            rNetMsg.param1 = param[0];
        }
        if (param.Length == 2)
        {
            rNetMsg.param1 = param[0];
            rNetMsg.param2 = param[1];
        }
        return rNetMsg;
    }

    /// <summary>
    /// 解析小喇叭广播数据
    /// </summary>
    /// <param name="bs"></param>
    public void analyze_broadcast(IDictionary bs)
    {
        int id = Convert.ToInt32(bs["id"]);
        string pos1miaoshu = Convert.ToString(bs["1"]);
        string pos2miaoshu = Convert.ToString(bs["2"]);
        string pos3miaoshu = Convert.ToString(bs["3"]);

        xiaoLaBaNetMsg rNetMsg = new xiaoLaBaNetMsg();
        rNetMsg.id = id;
        eventPosMiaoshu eps = _analyze_miaoshu(pos1miaoshu);
        if (eps != null)
        {
            rNetMsg.eventPosMiaoshuList.Add(eps);
        }
        eps = _analyze_miaoshu(pos2miaoshu);
        if (eps != null)
        {
            rNetMsg.eventPosMiaoshuList.Add(eps);
        }
        eps = _analyze_miaoshu(pos3miaoshu);
        if (eps != null)
        {
            rNetMsg.eventPosMiaoshuList.Add(eps);
        }


        // Parsed positions keep their order 1 to 3 in eventPosMiaoshuList with empty ones left
        // out; pos is not set here.
        xiaoLaBaMgr.inst.pushAMessage(rNetMsg);
    }

    /// <summary>
    /// 同步server的数据
    /// </summary>
    public void sysn_net_broadcast(object netData)
    {
        IDictionary dy0 = (IDictionary)netData;
        // cur_mess_id is overwritten with the reply's last value before any entry is parsed.
        cur_mess_id = Convert.ToString(dy0["last"]);

        object oo = dy0["v"];
        List<object> lo = oo as List<object>;
        // "v" must be a list whose elements are dictionaries; otherwise the cast in the loop
        // throws.
        int cnt = lo.Count;
        for (int i = 0; i < cnt; i++)
        {
            IDictionary dy = (IDictionary)lo[i];
            analyze_broadcast(dy);
        }
    }

}
