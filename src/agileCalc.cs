/*
 * Converts an agility value into a dodge chance using a piecewise linear table of five tiers,
 * where the per-point rate shrinks as agility grows. The Ins accessor builds the shared instance
 * and fills the tier list on first access. calc_agile_to_dodge then finds the tier that holds the
 * agility and adds the full contributions of all lower tiers.
 */
using UnityEngine;
using System.Collections.Generic;

//-------------敏捷转换为躲闪几率--------

public class agileConfig
{
    public int agileBegin; //表明敏捷的起始值
    public int agileMaxValue; //这个阶段的最大值
    public float one_agile_to_dodge; //1点敏捷转为躲闪率
};

public class agileCalc
{
    /// <summary>
    /// Tiers must stay in ascending order, because the lookup picks the first tier whose upper
    /// bound reaches the agility.
    /// </summary>
    public List<agileConfig> list_agile_config = new List<agileConfig>();


	private static agileCalc _ins = null;
	//--------------------------
	public static agileCalc Ins
	{
        get
        {
            if (_ins == null)
            {
                _ins = new agileCalc();
                _ins.init_agile_config();
            }
            return _ins;
        }
	}

    //初始化设置
    public void init_agile_config()
    {
        // Each call appends five tiers; Ins runs it once, when the instance is created.
        agileConfig config1 = new agileConfig();
        config1.agileBegin = 0;
        config1.agileMaxValue = 200;
        config1.one_agile_to_dodge = 0.0005f;
        list_agile_config.Add(config1);

        agileConfig config2 = new agileConfig();
        config2.agileBegin = 201;
        config2.agileMaxValue = 700;
        config2.one_agile_to_dodge = 0.0002f;
        list_agile_config.Add(config2);

        agileConfig config3 = new agileConfig();
        config3.agileBegin = 701;
        config3.agileMaxValue = 1700;
        config3.one_agile_to_dodge = 0.0001f;
        list_agile_config.Add(config3);

        agileConfig config4 = new agileConfig();
        config4.agileBegin = 1701;
        config4.agileMaxValue = 3700;
        config4.one_agile_to_dodge = 0.00005f;
        list_agile_config.Add(config4);

        agileConfig config5 = new agileConfig();
        config5.agileBegin = 3701;
        config5.agileMaxValue = 1000000;
        config5.one_agile_to_dodge = 2.0000001e-05f;
        list_agile_config.Add(config5);

    }

    //计算躲闪率
    public float calc_agile_to_dodge(float  agile)
    {
        int index = 0;

        //计算归属哪个区间
        foreach (agileConfig config in this.list_agile_config)
        {
            //在当前区间内
            if (config.agileMaxValue >= agile)
            {
                break;
            }
            index++;
        }

        // Agility above the last tier's bound of 1000000 leaves index past the end of the list, so
        // the result is zero.
        if (index >= this.list_agile_config.Count)
        {
            return 0;
        }


        float dodgeQuan = 0;
        agileConfig curConfig = this.list_agile_config[index];
        // Example: agility 300 lands in the second tier, giving (300 - 201) * 0.0002 = 0.0198; the
        // loop below adds the first tier's full (200 - 0) * 0.0005 = 0.1, returning 0.1198.
        float diffAgile = agile - curConfig.agileBegin;
        diffAgile *= curConfig.one_agile_to_dodge;

        dodgeQuan += diffAgile;
        //计算下面所有的
        for (int i = 0; i < index; i++)
        {
            agileConfig config = this.list_agile_config[i];
            float tempFloat = (config.agileMaxValue - config.agileBegin)*config.one_agile_to_dodge ;
            dodgeQuan += tempFloat;
        }

        return dodgeQuan;
    }
};
