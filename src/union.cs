/*
 * Holds the union settings and the union boss configuration. unionCfg copies its integer limits
 * out of a JSON config string in init. UnionBossCfg is a lazily created singleton registry of
 * UnionBossInfo rows keyed by map id. Each UnionBossInfo turns its packed blood string and reward
 * strings into usable values when asked, and Init must run on a row before BloodBase and
 * BloodDetal hold anything but zero.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class unionCfg : baseConfig
{
    /// <summary>
    /// 军团最大人数
    /// </summary>
    public int maxMember = 0;

    /// <summary>
    /// 创建花费
    /// </summary>
    public int create_need = 0;

    /// <summary>
    /// 初始军团boss挑战次数
    /// </summary>
    public int boss_default_times = 0;

    /// <summary>
    /// 军团boss0点补充挑战次数
    /// </summary>
    public int boss_can_reflash_times = 0;

    public int join_lvl = 0;
    public int create_lvl = 0;

    /// <summary>
    /// 离开 禁止加入时间
    /// </summary>
    public int leave_can_join_time = 0;

    public int declaration_count = 0;

    public int boss_refresh_price = 0;

    public int zh_count_max = 0;

    public int leave_can_join_last_union_time = 0;

    /// <summary>
    /// 初始化
    /// </summary>
    public override void init()
    {
        base.init();

        // config is parsed as one JSON object and each setting is read by key through
        // Convert.ToInt32, so a numeric string such as "20" becomes 20 and a fractional number is
        // rounded to the nearest int.
        IDictionary d = (IDictionary)MiniJSON.Json.Deserialize(config);
        maxMember = Convert.ToInt32(d["maxMember"]);
        create_need = Convert.ToInt32(d["create_need"]);
        boss_default_times = Convert.ToInt32(d["boss_default_times"]);
        // The JSON key is spelled boss_can_refresh_times while the field is
        // boss_can_reflash_times, so renaming either side breaks this mapping.
        boss_can_reflash_times = Convert.ToInt32(d["boss_can_refresh_times"]);
        join_lvl = Convert.ToInt32(d["join_lvl"]);
        create_lvl = Convert.ToInt32(d["create_lvl"]);
        declaration_count = Convert.ToInt32(d["declaration_count"]);
        boss_refresh_price = Convert.ToInt32(d["boss_refresh_price"]);
        zh_count_max = Convert.ToInt32(d["zh_count_max"]);
        leave_can_join_time = Convert.ToInt32(d["leave_can_join_time"]);
        leave_can_join_last_union_time = Convert.ToInt32(d["leave_can_join_last_union_time"]);
    }
}



public class UnionBossCfg
{

    //bossList  配置列表
    public Dictionary<int, UnionBossInfo> BossDataList = new Dictionary<int, UnionBossInfo>();

    private static UnionBossCfg _ins = null;
    public static UnionBossCfg Ins { get { if (_ins == null) { _ins = new UnionBossCfg(); } return _ins; } }

    /// <summary>
    /// 添加一个boss信息
    /// </summary>
    /// <param name="BossInfo"></param>
    public void AddCfg(UnionBossInfo BossInfo)
    {
        // Rows are keyed by Map_Id, not ID, so two bosses on one map cannot both be stored: the
        // first one registered stays and later ones are logged and dropped.
        if (BossDataList.ContainsKey(BossInfo.Map_Id))
        {
            Debug.LogError("已经存在BOSS信息");
            return;
        }

        BossDataList.Add(BossInfo.Map_Id, BossInfo);
    }

    /// <summary>
    /// 获取bossinfo配置信息
    /// </summary>
    /// <param name="_mapid"></param>
    /// <returns></returns>
    public UnionBossInfo GetCfg(int _mapid)
    {
        // An unknown map id logs an error and returns null, so callers must check for null.
        if (BossDataList.ContainsKey(_mapid))
        {
            return BossDataList[_mapid];
        }

        Debug.LogError("不存在的Boss信息");

        return null;
    }
}

public class UnionBossInfo
{
    public int ID;                  //boss序号
    public int Map_Id;               //对应地图id
    public int Boss_Id;                //引用monster表
    public int Lvlneed;               //挑战等级需求
    public int LvlFirst;               //首杀奖励 等级
    public int LvlCap;                //限定等级上限
    public int RewardScore;         //个人奖励贡献点数
    public int RewardCoin;          //金币奖励
    public string Drop;                //个人掉落
    public string Re_Content;           //历史最高伤害
    public double BloodBase;                //血量基础值  max=bloodDetal*等级+bloodBase
    public double BloodDetal;               //血量等级增幅值
    public string BloodInfo;                //配置里面的东西


    /// <summary>
    /// Each call creates a new rewardContent and initialises it from Drop; no result is cached.
    /// </summary>
    public rewardContent GetReward()
    {
        rewardContent info = new rewardContent();

        info.init(Drop);
        return info;

    }

    public rewardContent GetRe_Content()
    {
        rewardContent info = new rewardContent();

        info.init(Re_Content);
        return info;
    }

    //初始化函数  将string类的血量信息转化为double类型
    public void Init()
    {
        string[] BloodInfos = BloodInfo.Split(',');

        BloodBase =  Convert.ToDouble(BloodInfos[0]);
        BloodDetal = Convert.ToDouble(BloodInfos[1]);
        
    }
}
