/*
 * Models one owned equipment item and the config row it is built from. NormalEquipBase holds
 * per-item state (level, star, quality, slot, worn flag) and derives prices, stats and upgrade
 * checks from its NormalEquipDate, asking the NormalEquipSys singleton for level costs and star
 * rules. Stats live in list_prop_equip and are rebuilt from config by SetPropety, which reads the
 * current lvl and Star, so both must be set before it runs. NormalEquipDate expands its raw string
 * columns into lists in InitData, which has to run before items read list_prop, sell_price or
 * JobTypes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

/// <summary>
/// 装备ID  180000-180099
/// </summary>
public class NormalEquipBase : itemBase
{

	/// <summary>
	/// Config row this item was built from; name, pricing, stats and job text all read from it, and
	/// Reset sets it back to null.
	/// </summary>
	public NormalEquipDate Edate;
	/// <summary>
	/// Logs an error and returns an empty string when Edate is null instead of throwing.
	/// </summary>
	public string name //配置表的方法
	{
		get
		{
			if (Edate == null)
			{ 
				Debug.LogError("配置错误");
				return string.Empty;
			}
			return Edate.name;
		}
	}
    
	/// <summary>
	/// Per-instance id used to match this item against server replies and pack lookups.
	/// </summary>
	public string uuid;
	public EquipType EquipType;
	public List<int> JobTypes = new List<int>();//职业类型
	public bool Is_On;
	public int Star;
	public int quality;
	public int lvl = 1;
	/// <summary>
	/// -1 means the item has no slot; Reset restores that value.
	/// </summary>
	public int EquipPosition = -1;//装备位置

	public List<NormalEquipProp> list_prop_equip = new List<NormalEquipProp>();//属性
	
	private int SumPrice; //卖出价格
	   
	public NormalEquipBase()
	{
	}

	/// <summary>
	/// Copies JobTypes into a new list so later edits to this item leave the config row's list
	/// untouched; uuid, level, star and stats are left for the caller to set, as CreateNormalEquip
	/// does.
	/// </summary>
	public NormalEquipBase(NormalEquipDate _Edate)
	{
		Edate = _Edate;
        JobTypes = new List<int>(_Edate.JobTypes);
	    EquipType = _Edate.Etype;
		quality = _Edate.quality;
	}


	/// <summary>
	/// Restores the same defaults as the field initializers (lvl 1, position -1) and clears both
	/// lists in place rather than replacing them.
	/// </summary>
	public void Reset()
	{
		Edate = null;
		uuid = string.Empty;
		EquipType = EquipType.none;
		JobTypes.Clear();
		Is_On = false;
		Star = 0;
		lvl = 1;
		quality = 0;
		EquipPosition = -1;
		list_prop_equip.Clear();
	}

	//初始化装备属性
	public void SetPropety()
	{
		// Assigns a new list, so anything still holding the old list keeps the old values.
		list_prop_equip = ReflashPrope(lvl);
	}
    

	public void OnEquip(int _Pos)
	{
		EquipPosition = _Pos;
		Is_On = true;
	}

	/// <summary>
	/// Stores the given position even while clearing Is_On, so EquipPosition alone does not tell
	/// whether the item is worn.
	/// </summary>
	public void OffEquip(int _Pos)
	{
		EquipPosition = _Pos;
		Is_On = false;
	}

	/// <summary>
	/// 获取下一级装备data
	/// </summary>
	/// <returns></returns>
	public List<NormalEquipProp> NextLvlEquipBase()
	{
		// Builds stats for lvl + 1 without changing lvl or list_prop_equip, giving an upgrade
		// preview.
		List<NormalEquipProp> proptemp=new List<NormalEquipProp>();
		proptemp = ReflashPrope(lvl + 1);
		return proptemp;
	}

	/// <summary>
	/// 计算售价
	/// </summary>
	/// <returns></returns>
	public int GetSellPrice()
	{ 
		int SumPrice=0;
		// Linear in level: with base_need 100, lvl_add 20 and lvl 3 the price is 100 + 20 * 2 =
		// 140; at level 1 it is base_need alone.
		SumPrice = Edate.sell_price.base_need + Edate.sell_price.lvl_add * (lvl - 1);
		return SumPrice;
	}

	/// <summary>
	/// 升级价格
	/// </summary>
	/// <returns></returns>
	public int GetUpLvlPrice()
	{
		int coinprice = 0;
        // Cost is keyed by the current level; a level missing from the table costs 0.
        coinprice = NormalEquipSys.Ins.GetUplvlCoin(lvl);
		return coinprice;
	}

	public int GetTopLvlPrice(int _toplvl)
	{
		int coinprice = 0;
		// Sums per-level costs from lvl up to but not including _toplvl: at lvl 3 with _toplvl 5
		// it adds the costs for levels 3 and 4; a target at or below lvl gives 0.
		for (int i = lvl; i < _toplvl; i++)
		{
			coinprice += NormalEquipSys.Ins.GetUplvlCoin(i);
		}
		return coinprice;
	}

	/// <summary>
	/// 添加判断重复星级配置
	/// 取最大配置
	/// 以后可加其他结尾判断方法 
	/// 负数代表已经到顶级 0代表没有配置
	/// </summary>
	/// <returns></returns>
	public int MaxStar()
	{
		int ResultStar = 0;
		// Uses the rule for the current quality and star; with no such rule the result is 0.
		NormalEquipUpStar na = NormalEquipSys.Ins.GetNowRule(quality, Star);
        if (na != null)
		{
			ResultStar = na.star_limit;
			return ResultStar;
		}
		else
		{
			ResultStar = 0;
			return ResultStar;
		}
	}

	/// <summary>
	/// 获取材料
	/// </summary>
	/// <returns></returns>
	public  NormalEquipMaterial GetUpStarMaterial()
	{
		NormalEquipMaterial Resultmaterial;
		// Materials come from the current star's rule; null when that rule is missing.
		NormalEquipUpStar na = NormalEquipSys.Ins.GetNowRule(quality, Star);
        if (na != null)
		{
			Resultmaterial = na.NeedMaterial;
			return Resultmaterial;
		}
		return null;
	}

	/// <summary>
	/// 获取下级的基础
	/// </summary>
	public NormalEquipBase NextStarEquipBase()
	{ 
		NormalEquipBase EquipBase;
		// Fetches the config row again from equipDB by id rather than reusing Edate.
		NormalEquipDate equip = equipDB.Ins.GetNormalEquipDate(Edate.id);
		if (equip != null)
		{
			// Builds a separate item with Star + 1 and the same uuid, slot and level; its stats
			// use the next star's modifier because CreateNormalEquip sets Star before SetPropety.
			// This item is not changed.
			EquipBase = NormalEquipSys.Ins.CreateNormalEquip(equip, uuid,  EquipPosition, Star+1,lvl);
			if (EquipBase != null)
			{
				return EquipBase;
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// 当前星级对属性修正值
	/// </summary>
	/// <returns></returns>
	public float StarMofy()
	{
		// With no rule for the current star the modifier is 0, which drops the per-level part of
		// every stat in ReflashPrope.
		NormalEquipUpStar nupR = NormalEquipSys.Ins.GetNowRule(quality, Star);
        if (nupR != null)
        {
            return nupR.mofy;
        }
		return 0f;
	}

	/// <summary>
	///下级星级对属性修正值
	/// </summary>
	/// <returns></returns>
	public float NextStarMofy()
	{
		NormalEquipUpStar nupR = NormalEquipSys.Ins.GetNextRule(quality, Star);
		// Returns the next rule's modifier unless IsMaxStar reports no further rule, in which case
		// 0.
		if (!IsMaxStar())
		{
		    return nupR.mofy;
		}
		return 0f;
	}

	/// <summary>
	/// 刷新属性值
	/// </summary>
	/// <param name="_lvl"></param>
	public List<NormalEquipProp> ReflashPrope(int _lvl)
	{
		List<NormalEquipProp> proplist=new List<NormalEquipProp>();
		// One entry per config property in config order; an empty list_prop gives an empty list.
		for (int i = 0; i < Edate.list_prop.Count; i++)
		{
			NormalEquipProp addprop = new NormalEquipProp();
			addprop.prop_id = Edate.list_prop[i].prop_id;
            // value = baseValue + lvl_add * level * star modifier, truncated to int: baseValue 10,
            // lvl_add 2, level 5 and modifier 1.25 give 10 + 12.5 = 22.5, stored as 22.
            addprop.real_value = (int)(Edate.list_prop[i].baseValue + Edate.list_prop[i].lvl_add * _lvl * StarMofy());
			proplist.Add(addprop);
		}
		return proplist;
	}

	/// <summary>
	/// 是否可以升级（金币不足时，不作为升级判断）
	/// </summary>
	/// <returns></returns>
	public bool IsCanLvlUp_Coin()
	{
		// Checks the player's coin against the cost of one level only, at the current level.
		if (dotaClient.Ins.theMe.coin >= GetUpLvlPrice())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 判断角色的等级
	/// </summary>
	/// <param name="_babylvl"></param>
	/// <returns></returns>
	public bool IsCanLvlUp_Lvl(int _babylvl)
	{
		// Strictly below: an item already at the role's level cannot level up.
		if (lvl < _babylvl) { return true; }
		return false;
	}

	/// <summary>
	/// 判断是否已经是最大等级
	/// </summary>
	/// <returns></returns>
	public bool IsMaxLvl()
	{
		// The level cap is fixed here at 99, independent of config.
		if (lvl >= 99)
		{
			return true;
		}
		return false;
	}    

	/// <summary>
	/// 添加判断是否满星级
	/// 以后可加其他结尾判断方法
	/// </summary>
	/// <returns></returns>
	public bool IsMaxStar()
	{
		// IsGetNextUpRule is false both when the current star has no rule and when it has no
		// successor, so a missing current rule also counts as max star.
		if (NormalEquipSys.Ins.IsGetNextUpRule(quality, Star))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 获取配置表职业类型
	/// </summary>
	/// <returns></returns>
	public string GetJobType()
	{
		return Edate.GetJobType();
	}
}


/// <summary>
/// 装备属性
/// </summary>
public class NormalEquipProp
{
	public xdRolePropSpc.enuXdRoleProp prop_id;
	/// <summary>
	/// Holds the truncated int from ReflashPrope despite its float type.
	/// </summary>
	public float real_value;
	public NormalEquipProp(){ }
}

/// <summary>
/// Config row for one equipment kind; the string columns proptype, Sell_Coin and JobType only
/// become usable lists after InitData.
/// </summary>
public class NormalEquipDate : itemData
{
	public EquipType Etype;

	public List<int> JobTypes = new List<int>();//职业类型
	public string JobType;
	public int base_lvl = 1;
	
	public List<rolePropCfg> list_prop = new List<rolePropCfg>();
	public string proptype;

	public string Up_LvlCoin;
    public string Sell_Coin;

    public res_by_base_lvl_cfg sell_price;
	public int base_star = 0;//初始星级

	public NormalEquipDate() { }

	public void InitData()
	{
		layer_count = 0;
		initTable();
		// proptype must hold a JSON array; each element is serialized back to a string and handed
		// to a new rolePropCfg through PROP_CFG.
		object objs = Json.Deserialize(proptype);
		IList list_rp = objs as IList;
		for (int i = 0; i < list_rp.Count; i++)
		{
			string str = Json.Serialize(list_rp[i]);
			rolePropCfg rp = new rolePropCfg();
			rp.PROP_CFG = str;
			list_prop.Add(rp);
		}
	    // GetSellPrice reads base_need and lvl_add from the object built here from the Sell_Coin
	    // string.
	    sell_price = new res_by_base_lvl_cfg();
	    sell_price.CFG_NEED = Sell_Coin;
        // Empty or "0" leaves JobTypes empty; otherwise comma-separated ints, so "1,3" gives [1,
        // 3]. Both lists are appended to, so a second InitData call duplicates their entries.
        if (JobType!=string.Empty && JobType!="0")
	    {
            string[] jobstrcopy = JobType.Split(',');
            for (int i = 0; i < jobstrcopy.Length; i++)
            {
                int job = System.Convert.ToInt32(jobstrcopy[i]);
                JobTypes.Add(job);
            }
	    }
         
	}

    public string GetEquipType()
    {
        // Maps the slot kind to UI text; none and unlisted values give an empty string.
        switch (Etype)
        {
            case EquipType.mainhand:
                return UIStringMag.inst.MainHand;
            case EquipType.offhand:
                return UIStringMag.inst.OffHand;
            case EquipType.doublehandwepon:
                return UIStringMag.inst.DoubleHand;
            case EquipType.onehandweapon:
                return UIStringMag.inst.OneHand;
            case EquipType.helmet:
                return UIStringMag.inst.Helmet;
            case EquipType.gloves:
                return UIStringMag.inst.Gloves;
            case EquipType.armour:
                return UIStringMag.inst.Armour;
            case EquipType.trousers:
                return UIStringMag.inst.Trousers;
            default:
                return string.Empty;
        }
    }
	
	public string GetJobType()
	{
	    string res = UIStringMag.inst.EquipJobLimit;
	    // A list of exactly six jobs shows the no-limit text instead of naming each job.
	    if (JobTypes.Count == 6)
	    {
	        return res= UIStringMag.inst.NoEquipJobLimit;
	    }
		// Appends job names after the limit prefix, indexed by job id and joined with '、' with
		// none after the last: [1, 3] gives prefix + name1 + '、' + name3.
		for (int i = 0; i < JobTypes.Count; i++)
		{
            if (i == JobTypes.Count - 1)
            {
                res += UIStringMag.inst.UI_RoleJob_to_des[JobTypes[i]];
            }
            else
            {
                res += UIStringMag.inst.UI_RoleJob_to_des[JobTypes[i]] + "、";
            }
		}
		return res;
	}
}
