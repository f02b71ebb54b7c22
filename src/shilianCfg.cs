/*
 * Holds the configuration records for the trial mode. shilianCfg describes one trial,
 * shilianModCfg describes one campaign that groups several trials, and batchAward pairs a batch
 * number with a reward. Both config classes split a comma-separated icon string into atlas and
 * sprite names in init_cfg. The campaign version also parses its race list there. add_son runs the
 * child's init_cfg before storing it, so a trial's icon must be filled in before it is added.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

// 每一次试炼小节点
public class shilianCfg
{
    public int type;             //这个试炼是啥
    public string name;          //叫什么名字           
    public string describe;      //描述
    public int allTimes;         //总次数
    public int curTimes;         //当前还可以进行几次
    public int staNeed;          //需要的体力
    public int mapID;            //这个试炼是哪个地图的
    public int openLvl;          //开启等级
    public string icon;          //这个试炼主打什么魔法系别
    public string icon_spriteName; //魔法系别解析
    public string icon_atlas;      //魔法系别解析图集

    public shilianCfg()
    {
        curTimes = 2;    //试炼次数、
    }

    /// <summary>
    /// Expects icon to be exactly "atlas,sprite": "a,b" gives atlas "a" and sprite "b". "a" or
    /// "a,b,c" logs an error and leaves both fields unchanged.
    /// </summary>
    public void init_cfg()
    {
        string[] str1 = icon.Split(new char[1] { ',' });
        if (str1.Length != 2)
        {
            Debug.LogError("试炼配置错误: " + name);
            return;
        }
        icon_atlas = str1[0];
        icon_spriteName = str1[1];
    }
}

// 每一个战役大节点
// 此战役类型这个世界是否开放
// 里面有多少个试炼小节点
// 每一个试炼小节点是什么样子
public class shilianModCfg
{
    public zy_type zyType;
    public int nZYType;
    public string zyName;

    //描述
    public string describe1; //挑战阵容要求
    public string describe2; //当年可挑战的次数
    public string describe3; //日常次数说明
    public string describe4; //奖励的数量
    public string describe5; //关卡怪物必须是主阵容

    public int rewardID;
    public int allTimes;    //总次数
    public bool is_open;
    public int curTimes;
    public string icon = string.Empty;
    public string open_str;
    public string icon_spriteName;
    public string icon_atlas;
    public string slname_icon = string.Empty;
    public string slname_atlas;
    public string slname_spriteName;
    public string strin_race = string.Empty;

    public int CD;

    /// <summary>
    /// Holds weekday numbers that shilianSys.calc_is_open compares against the 0 (Sunday) to 6
    /// (Saturday) value from handle_world_time; an empty list means the campaign is never open.
    /// </summary>
    public List<int> list_open = new List<int>();        //这个战役在哪些日子开放
    public List<int> list_race = new List<int>();        //这个战役能够开始的种族阵容

    public rewardContent rwd = new rewardContent();

    public List<shilianCfg> list_shilian = new List<shilianCfg>();   //战役下有多个试炼

    public void init_cfg()
    {
        // A malformed campaign icon only logs an error; unlike shilianCfg, parsing goes on to the
        // name icon and the race list.
        string[] str1 = icon.Split(new char[1] { ',' });
        if (str1.Length != 2)
        {
            Debug.LogError("战役配置错误: " + zyName);
        }
        else
        {
            icon_atlas = str1[0];
            icon_spriteName = str1[1];
        }

        string[] str2 = slname_icon.Split(new char[1] { ',' });
        if (str2.Length != 2)
        {
            Debug.LogError("战役配置错误: " + zyName);
        }
        else
        {
            slname_atlas = str2[0];
            slname_spriteName = str2[1];
        }

        // An empty race string leaves list_race empty. Otherwise "1,3" adds 1 and 3, and a
        // non-numeric entry makes Convert.ToInt32 throw.
        string[] str3 = strin_race.Split(new char[1] { ',' });
        if (strin_race == string.Empty)
        {
            return;
        }
        int xsize1 = str3.Length;
        for (int k = 0; k < xsize1; k++)
        {
            int v = Convert.ToInt32(str3[k]);
            list_race.Add(v);
        }
    }

    //添加子节点
   public void add_son(shilianCfg cfg)
    {
        cfg.init_cfg();
        list_shilian.Add(cfg);
    }
}

//每批次奖励
public class batchAward
{
    public int batch;
    public rewardContent reward;
}
