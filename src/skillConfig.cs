/*
 * Holds the skill upgrade tables in one shared instance: level-up rows that map a level to a base
 * merit, quality-up rows that each list up to three resource needs, and two multiplier arrays that
 * initCfg parses from comma-separated strings. skill_type and skill_qua must be set before initCfg
 * runs, and initCfg must run before getTypeModify or getQuaModify is used.
 * skillData.get_lvl_up_need combines a level row with both multipliers to price a level-up.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
//技能升级所需的道具数目
public partial class skillConfig{
    static skillConfig _ins = null;
    public static skillConfig Ins
    {
        get
        {
            if(_ins == null)
            {
                _ins = new skillConfig();
            }
            return _ins;
        }
    }
    public string skill_type;
    public string skill_qua;
    
    public float[] type_modify;
    public float[] qua_modify;
    
    public List<skillLvlUpCfg> list_LvlCfg = new List<skillLvlUpCfg>();
    public List<skillQuaUpCfg> list_quaCfg = new List<skillQuaUpCfg>();

    static int quality_up_need = 1;
    /// <summary>
    /// A string with the wrong number of parts only logs an error and leaves its array at zeros.
    /// type_modify has four slots, but only the first two are ever filled here. A null string
    /// throws on Split.
    /// </summary>
    public void initCfg()
    {
        type_modify = new float[4];
        qua_modify = new float[6];
        string[] tm = skill_type.Split(new char[]{','});

        if(tm.Length == 2)
        {
            for( int i  = 0; i < tm.Length; i++)
            {
                // float.Parse uses the invariant culture and throws on malformed text.
                type_modify[i] = float.Parse(tm[i], CultureInfo.InvariantCulture);
            }
        }
        else
        {
            Debug.LogError("技能权重表配置错误");
        }
        string[] qm = skill_qua.Split(new char[]{','});

        // Exactly six values are expected, one for each quality from 1 to 6, for example
        // "1,1.2,1.5,2,2.5,3".
        if(qm.Length == 6)
        {
            for( int i = 0; i < qm.Length; i++)
            {
                qua_modify[i] = float.Parse(qm[i], CultureInfo.InvariantCulture);
            }
        }
        else
        {
            Debug.LogError("技能权重表配置错误");
        }
    }

    public float getTypeModify(int t)
    {
        return type_modify[t];
    }

    /// <summary>
    /// Quality is 1-based: quality 1 reads slot 0 and quality 6 reads slot 5. Quality 0, or
    /// anything above 6, throws IndexOutOfRangeException.
    /// </summary>
    public float getQuaModify(int q)
    {
        return qua_modify[q - 1];
    }

    /// <summary>
    /// Turns the quality row's resource list into item needs. An unknown quality gives an empty
    /// list, never null.
    /// </summary>
    public List<item_up_need> get_baby_quality_up_need(int skill_quality)
    {
        List<item_up_need> list = new List<item_up_need>();
        skillQuaUpCfg qua = getQuaUpCfg(skill_quality);
        if(qua != null)
        {
            List<ResNeedCfg> listcfg = qua.list_res;
            for(int i = 0; i < listcfg.Count; i++)
            {
                ResNeedCfg cfg = listcfg[i];
                item_up_need need = new item_up_need();
                need.itemCount = cfg.res_count;
                need.itemID = cfg.res_id;
                list.Add(need);
            }
        }
        return list;
    }

    public void addCfg(int l, int merit)
    {
        skillLvlUpCfg cfg = new skillLvlUpCfg();
        cfg.lvl = l;
        cfg.baseMerit = merit;
        list_LvlCfg.Add(cfg);
    }

    /// <summary>
    /// Searches the rows in order and returns the first one whose level matches, or null when none
    /// does.
    /// </summary>
    public skillLvlUpCfg getCfg(int lvl)
    {
        foreach (skillLvlUpCfg cfg in list_LvlCfg)
	    {
	        if(cfg.lvl == lvl)
            {
               return cfg;
            }
	    }
        return null;
    }

    /// <summary>
    /// initTable runs here, so rows should be added only through this method. Parsing a row again
    /// would append duplicate resource entries.
    /// </summary>
    public void addQuaUpCfg(skillQuaUpCfg cfg)
    {
        cfg.initTable();
        list_quaCfg.Add(cfg);
    }

    public skillQuaUpCfg getQuaUpCfg(int qua)
    {
        for(int i = 0; i < list_quaCfg.Count; i++)
        {
            skillQuaUpCfg cfg = list_quaCfg[i];
            if(cfg.qua == qua)
            {
                return cfg;
            }
        }
        return null;
    }
}

public class skillLvlUpCfg
{
    public int lvl;
    public int baseMerit;
}

public class skillQuaUpCfg
{
    public int qua;
    public string str_cfg_1;
    public string str_cfg_2;
    public string str_cfg_3;
    public List<ResNeedCfg> list_res = new List<ResNeedCfg>();
    /// <summary>
    /// Each of the three strings is read as "id,count"; for example, "5,20" gives res_id 5 and
    /// res_count 20. A string that does not split into exactly two parts adds nothing, and a
    /// non-numeric part makes int.Parse throw.
    /// </summary>
    public void initTable()
    {
        string[] c1 = str_cfg_1.Split(new char[]{','});

        if(c1.Length == 2)
        {
            ResNeedCfg c = new ResNeedCfg();
            c.res_id = int.Parse(c1[0]);
            c.res_count = int.Parse(c1[1]);
            list_res.Add(c);
        }

        c1 = str_cfg_2.Split(new char[]{','});

        if(c1.Length == 2)
        {
            ResNeedCfg c = new ResNeedCfg();
            c.res_id = int.Parse(c1[0]);
            c.res_count = int.Parse(c1[1]);
            list_res.Add(c);
        }

        c1 = str_cfg_3.Split(new char[]{','});

        if(c1.Length == 2)
        {
            ResNeedCfg c = new ResNeedCfg();
            c.res_id = int.Parse(c1[0]);
            c.res_count = int.Parse(c1[1]);
            list_res.Add(c);
        }
    }
}

public class ResNeedCfg
{
    public int res_id;
    public int res_count;
}
