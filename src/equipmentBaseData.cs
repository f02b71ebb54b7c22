/*
 * Holds the equipment data model and its configuration. equipData is a ScriptableObject that
 * initEquipData fills from comma-separated config strings, and setQLvl turns its base and modifier
 * values into the stats for a level. equipBase pairs such data with a level and builds upgrade
 * costs and before/after stat lists, cloning the data to preview other levels. equipConfig stores
 * cost weights and quality-up needs per position 1 to 6 and quality 1 to 5, and equipDB indexes
 * loaded records by id; both are singletons created on first access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//装备基类

public class equipBase {
	public int lvl;
	public equipData data;
	public string uuid;

	/// <summary>
	/// Sets the level and recomputes data's stats for it, so data must already be assigned.
	/// </summary>
	public void init_lvl(int l)
	{
		lvl = l;
		data.setQLvl (lvl);
	}

	public void Release()
	{
		if(data != null)
		{
			data.Release();
		}
	}

	/// <summary>
	/// Returns a single entry with item id 1, whose count is get_equip_lvl_up's cost times lvl: a
	/// cost of 300 at lvl 3 becomes 900, and a missing config gives 0.
	/// </summary>
	public List<item_up_need> get_lvl_up_need()
	{
		List<item_up_need> list = new List<item_up_need> ();
		item_up_need i = new item_up_need ();
		i.itemCount = equipConfig.Ins.get_equip_lvl_up(data.pos, data.quality, lvl);
		i.itemID = 1;
		i.itemCount = i.itemCount * lvl;
		list.Add (i);
		return list;
	}
	/// <summary>
	/// Returns the list stored for this position and quality, or null when either is out of range
	/// or was never read, so callers must handle null.
	/// </summary>
	public List<item_up_need> get_quality_up_need()
	{
		List<item_up_need> list = equipConfig.Ins.get_quality_up_need(data.pos, data.quality);
		return list;
	}
	//类型  当前属性值 升级后属性值
	public List<equip_up_add_detail>get_lvl_up_detail()
	{
		// Each entry pairs the current value with the full value at lvl + 1; add_value holds that
		// value, not the difference. The value is computed on a fresh clone, so data itself is not
		// changed. Entries appear only for the two chance properties that have a type set, and for
		// strength, agile and wit above zero; stamina is never listed.
		List<equip_up_add_detail>list = new List<equip_up_add_detail>();
		
		if(data.prop_type1 != 0)
		{
			equipData tmp = UnityEngine.Object.Instantiate(data) as equipData;
			tmp.setQLvl(lvl + 1);
			equip_up_add_detail tdetail = new equip_up_add_detail();
			tdetail.prop_type = data.prop_type1;
			tdetail.cur_value = data.prop1_value;
			tdetail.add_value = tmp.prop1_value;
			list.Add(tdetail);
		}
		
		if(data.prop_type2 != 0)
		{
			equipData tmp = UnityEngine.Object.Instantiate(data) as equipData;
			tmp.setQLvl(lvl + 1);
			equip_up_add_detail tdetail = new equip_up_add_detail();
			tdetail.prop_type = data.prop_type2;
			tdetail.cur_value = data.prop2_value;
			tdetail.add_value = tmp.prop2_value;
			list.Add(tdetail);
		}
		
		if(data.fStrength > 0)
		{
			equipData tmp = UnityEngine.Object.Instantiate(data) as equipData;
			tmp.setQLvl(lvl + 1);
			equip_up_add_detail tdetail = new equip_up_add_detail();
			tdetail.prop_type = xdRolePropSpc.enuXdRoleProp.epe_strength;
			tdetail.cur_value = data.fStrength;
			tdetail.add_value = tmp.fStrength;   
			list.Add(tdetail);
		}
		if(data.fAgile > 0)
		{
			equipData tmp = UnityEngine.Object.Instantiate(data) as equipData;
			tmp.setQLvl(lvl + 1);
			equip_up_add_detail tdetail = new equip_up_add_detail();
			tdetail.prop_type = xdRolePropSpc.enuXdRoleProp.epe_agile;
			tdetail.cur_value = data.fAgile;
			tdetail.add_value = tmp.fAgile;
			list.Add(tdetail);
		}
		if(data.fWit > 0)
		{
			equipData tmp = UnityEngine.Object.Instantiate(data) as equipData;
			tmp.setQLvl(lvl + 1);
			equip_up_add_detail tdetail = new equip_up_add_detail();
			tdetail.prop_type = xdRolePropSpc.enuXdRoleProp.epe_wit;
			tdetail.cur_value = data.fWit;
			tdetail.add_value = tmp.fWit;
			list.Add(tdetail);
		}
		return list;
	}

	public List<equip_up_add_detail>get_quality_up_detail()
	{
		List<equip_up_add_detail>list = new List<equip_up_add_detail>();
		
		if(data.quality_up_to_id == 0)
		{
			return list;
		}
		
		equipData iter = equipDB.Ins.getEquip (data.quality_up_to_id );
		if(iter == null)
		{
			Debug.LogError("装备升品质错误");
			return list;
		}
		// The target record is cloned and set to the same level, so each entry compares current
		// values with those of the next quality at an unchanged level. Which entries appear still
		// follows the current data's properties.
		equipData tmp = UnityEngine.Object.Instantiate(iter) as equipData;
		tmp.setQLvl(lvl);
		
		if(data.prop_type1 != 0)
		{
			equip_up_add_detail tdetail = new equip_up_add_detail();
			tdetail.prop_type = data.prop_type1;
			tdetail.cur_value = data.prop1_value;
			tdetail.add_value = tmp.prop1_value;
			
			list.Add(tdetail);
		}
		
		if(data.prop_type2 != 0)
		{
			equip_up_add_detail tdetail = new equip_up_add_detail();
			tdetail.prop_type = data.prop_type2;
			tdetail.cur_value = data.prop2_value;
			tdetail.add_value = tmp.prop2_value;
			
			list.Add(tdetail);
		}
		
		if(data.fStrength > 0)
		{
			equip_up_add_detail tdetail = new equip_up_add_detail();
			tdetail.prop_type = xdRolePropSpc.enuXdRoleProp.epe_strength;
			tdetail.cur_value = data.fStrength;
			tdetail.add_value = tmp.fStrength;
			
			list.Add(tdetail);
		}
		if(data.fAgile > 0)
		{
			equip_up_add_detail tdetail = new equip_up_add_detail();
			tdetail.prop_type = xdRolePropSpc.enuXdRoleProp.epe_agile;
			tdetail.cur_value = data.fAgile;
			tdetail.add_value = tmp.fAgile;
			
			list.Add(tdetail);
		}
		if(data.fWit > 0)
		{
			equip_up_add_detail tdetail = new equip_up_add_detail();
			tdetail.prop_type = xdRolePropSpc.enuXdRoleProp.epe_wit;
			tdetail.cur_value = data.fWit;
			tdetail.add_value = tmp.fWit;
			
			list.Add(tdetail);
		}
		
		return list;
	}
	
	/// <summary>
	/// Uses the same selection as the upgrade lists but fills only cur_value; add_value stays 0.
	/// </summary>
	public List<equip_up_add_detail>get_cur_detail()
	{
		//当前属性 
		List<equip_up_add_detail>list = new List<equip_up_add_detail>();
		
		if(data.prop_type1 != 0)
		{
			equip_up_add_detail tdetail = new equip_up_add_detail();
			tdetail.prop_type = data.prop_type1;
			tdetail.cur_value = data.prop1_value;			
			list.Add(tdetail);
		}
		
		if(data.prop_type2 != 0)
		{
			equip_up_add_detail tdetail = new equip_up_add_detail();
			tdetail.prop_type = data.prop_type2;
			tdetail.cur_value = data.prop2_value;			
			list.Add(tdetail);
		}
		
		if(data.fStrength > 0)
		{
			equip_up_add_detail tdetail = new equip_up_add_detail();
			tdetail.prop_type = xdRolePropSpc.enuXdRoleProp.epe_strength;
			tdetail.cur_value = data.fStrength;			
			list.Add(tdetail);
		}
		if(data.fAgile > 0)
		{
			equip_up_add_detail tdetail = new equip_up_add_detail();
			tdetail.prop_type = xdRolePropSpc.enuXdRoleProp.epe_agile;
			tdetail.cur_value = data.fAgile;			
			list.Add(tdetail);
		}
		if(data.fWit > 0)
		{
			equip_up_add_detail tdetail = new equip_up_add_detail();
			tdetail.prop_type = xdRolePropSpc.enuXdRoleProp.epe_wit;
			tdetail.cur_value = data.fWit;			
			list.Add(tdetail);
		}
		return list;
	}
}

public class equipConfig
{
	/// <summary>
	/// Comma-separated weight strings; initWight expects six entries in each.
	/// </summary>
	public string equip_wight_type;//1~6
	public string equip_wight_qua;//1~5
	public float [] list_type;
	public float [] list_qua;
	int[,] vec_lvl_up_need = new int[6,5];
	/// <summary>
	/// Quality-up needs, indexed [position - 1, quality - 1]; cells that were never set stay null.
	/// </summary>
	equip_quality_need [,] vec_qua_up_need = new equip_quality_need[6,5];
	
	/// <summary>
	/// Per-level coin costs, appended by addLvlup and searched by getLvlupCfg.
	/// </summary>
	List<equipLvlUpCfg> list_lvlup = new List<equipLvlUpCfg>();
	
	public equipConfig()
	{
	}
	
	static equipConfig _ins = null;
	/// <summary>
	/// Created on first access, but nothing here loads data, so the read and init methods must run
	/// before any lookups.
	/// </summary>
	public static equipConfig Ins
	{
		get
		{
			if( _ins == null )
			{
				_ins = new equipConfig();
			}
			return _ins;
		}
	}

	/// <summary>
	/// Each string must split into exactly six numbers; otherwise an error is logged and that array
	/// stays all zero, and a non-numeric entry throws from float.Parse. Index 0 holds the weight
	/// for position 1, matching the pos - 1 used in get_equip_lvl_up.
	/// </summary>
	public void initWight()
	{
		list_type = new float[7];
		list_qua = new float[6];
		string [] types = equip_wight_type.Split(',');
		if(types.Length == 6)
		{
			for(int index = 0; index < types.Length; index++)
			{
				list_type[index] = float.Parse(types[index]);
			}
		}
		else
		{		
			Debug.LogError ("装备权重表配置错误");
		}

		string [] quas = equip_wight_qua.Split(',');
		if(quas.Length == 6)
		{
			for(int index = 0; index < quas.Length; index++)
			{
				list_qua[index] = float.Parse(quas[index]);				
			}
		}
		else
		{		
			Debug.LogError ("装备权重表配置错误");
		}
	}

	public int addLvlup(equipLvlUpCfg cfg)
	{
		list_lvlup.Add(cfg);
		return list_lvlup.Count;
	}
	
	/// <summary>
	/// Linear search in which the first config with a matching lvl wins; null means there is none.
	/// </summary>
	public equipLvlUpCfg getLvlupCfg(int lvl)
	{
		foreach (equipLvlUpCfg iter in list_lvlup) {
			if(lvl == iter.lvl)
			{
				return iter;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// The cost is coin × position weight × quality weight, truncated to int: a coin of 100 with
	/// weights 1.5 and 2 gives 300. Out-of-range input or a missing level config returns 0.
	/// </summary>
	public int get_equip_lvl_up(equipDefine.equip_pos pos, equipDefine.equip_quality_type qua, int lvl)
	{
		if(judge(pos, qua))
		{
			int typeInd = (int)pos - 1;
			int quaInd = (int)qua - 1;
			
			equipLvlUpCfg tmp = getLvlupCfg(lvl);
			
			float type = list_type[typeInd];
			float queue = list_qua[quaInd];
			
			if(tmp == null)
			{
				Debug.LogError("装备升级需要金币配置错误");
				return 0;
			}
			
			int a = (int)(tmp.coin * type * queue);
			return a;
		}
		return 0;
	}
	
	public List<item_up_need> get_quality_up_need(equipDefine.equip_pos pos, equipDefine.equip_quality_type qua)
	{
		if(judge(pos, qua))
		{
			
			int posInd = (int) pos;
			int quaInd = (int) qua;			
			equip_quality_need tmp = vec_qua_up_need[posInd - 1,quaInd - 1];
			return tmp == null ? null : tmp.list_res;
		}
		return null;
	}
	
	/// <summary>
	/// Rejects positions outside 1 to 6 and qualities outside 1 to 5 with a logged error, then
	/// stores coin at [pos - 1, qua - 1].
	/// </summary>
	public void readConfigLvl(int pos, int qua, int coin)
	{
		if(pos <= 0 || pos > 6)
		{
			Debug.LogError("读取装备升级配置错误...");
			return;
		}
		if(qua <= 0 || qua > 5)
		{
			Debug.LogError("读取装备升级配置错误...");
			return;
		}
		
		vec_lvl_up_need[pos - 1, qua - 1] = coin; 
	}
	
	/// <summary>
	/// Builds a new need list from up to five id,count strings, skipping any that do not split into
	/// two parts, and replaces whatever was stored for that cell.
	/// </summary>
	public void readConfigQua(int pos, int qua, string s1, string s2, string s3, string s4,string s5)
	{
		if(pos <= 0 || pos > 6)
		{
			Debug.LogError("读取装备品质配置错误...");
			return;
		}
		if(qua <= 0 || qua > 5)
		{
			Debug.LogError("读取装备品质配置错误...");
			return;
		}
		
		equip_quality_need tmp = new equip_quality_need();
		item_up_need tmpi = getNeed(s1);
		if(tmpi != null)
		{
			tmp.list_res.Add(tmpi);
		}
		tmpi = getNeed(s2);
		if(tmpi != null)
		{
			tmp.list_res.Add(tmpi);
		}
		tmpi = getNeed(s3);
		if(tmpi != null)
		{
			tmp.list_res.Add(tmpi);
		}
		tmpi = getNeed(s4);
		if(tmpi != null)
		{
			tmp.list_res.Add(tmpi);
		}
		tmpi = getNeed(s5);
		if(tmpi != null)
		{
			tmp.list_res.Add(tmpi);
		}
		
		vec_qua_up_need[pos - 1, qua - 1] = tmp;
	}
	
	/// <summary>
	/// Returns null unless the string splits into exactly two parts; non-numeric parts throw from
	/// int.Parse, and a null string throws on Split.
	/// </summary>
	item_up_need getNeed(string str)
	{
		item_up_need tmpi = null;
		string [] vec = str.Split(',');
		if(vec.Length == 2)
		{
			tmpi = new item_up_need();
			tmpi.itemID = int.Parse(vec[0]);
			tmpi.itemCount = int.Parse(vec[1]);
		}
		
		return tmpi;
	}
	
	/// <summary>
	/// The valid range is position 1 to 6 and quality 1 to 5, matching the 6 by 5 tables.
	/// </summary>
	private bool judge(equipDefine.equip_pos pos, equipDefine.equip_quality_type qua)
	{
		int posInd = (int)pos;
		int quaInd = (int)qua;
		
		if(posInd <= 0 || posInd > 6 || quaInd <= 0 || quaInd > 5)
		{					
			return false;
		}
		
		return true;
	}
}

public class equip_quality_need
{
	public List<item_up_need>list_res = new List<item_up_need>();
}

public class resource_need
{
	public int resource_id;
	public int count;
	public itemResourcesData res;
}

public class equipLvlUpCfg 
{
	public int lvl;
	public int coin;
	public int type;
	public int qua;
}

public partial class equipDB
{
	/// <summary>
	/// Records are keyed by id; the add methods keep the first record for a duplicate id and return
	/// -1.
	/// </summary>
	Dictionary<int, equipData>	dic_equip;
	Dictionary<int, godEquipData> dic_godEquips = new Dictionary<int, godEquipData>();
	public Dictionary<int, heraldryData> dic_heraldrys = new Dictionary<int, heraldryData>();
	public Dictionary<int, NormalEquipDate> dic_normalEquips = new Dictionary<int, NormalEquipDate>();
	public List<int> QualityUpLv = new List<int>();

	public equipDB()
	{
		dic_equip  =  new Dictionary<int, equipData>();
	}
	
	static equipDB _ins = null;
	public static equipDB Ins
	{
		get
		{
			if( _ins == null )
			{
				_ins = new equipDB();
			}
			return _ins;
		}
	}
	
	public int addEquip(equipData e)
	{
		if(dic_equip.ContainsKey(e.id))
		{
			Debug.Log("error..... dic_equip");
			return -1;
		}
		dic_equip.Add(e.id, e);
		return 0;
	}
	
	/// <summary>
	/// Unlike the other getters, this one throws for a missing id instead of logging and returning
	/// null.
	/// </summary>
	public equipData getEquip(int id)
	{		
		equipData tmp = null;	
		dic_equip.TryGetValue(id, out tmp);
		
		if(tmp == null)
		{			
			throw new Exception ("equip not find");
		}
		
		return tmp;
	}

	public int addGodEquipData(godEquipData god)
	{
		if (dic_godEquips.ContainsKey (god.id))
		{
			Debug.LogError ("重复神器资源 ：" +god.id);
			return -1;
		}
		// initDate runs before the record is stored, and only for records that are new.
		god.initDate ();
		dic_godEquips.Add (god.id ,god);

		return dic_godEquips.Count;
	}

	public godEquipData getGodEquipData(int id)
	{
		godEquipData tmp = null;	
		dic_godEquips.TryGetValue(id, out tmp);
		
		if(tmp == null)
		{			
			Debug.LogError("未找到神器资源： " + id);
			return null;
		}
		
		return tmp;
	}

	/// <summary>
	/// Scans every record for a matching real_id and quality pair; if several match, the one
	/// returned depends on dictionary enumeration order.
	/// </summary>
	public godEquipData getGodEquipDate(int real_id , int q)
	{
		foreach (KeyValuePair<int , godEquipData> de in dic_godEquips)
		{
			godEquipData tmp = de.Value;
			if(tmp.real_id == real_id && q == tmp.quality)
			{
				return tmp;
			}
		}
		return null;
	}

	public int addHeraldryData(heraldryData h)
	{
		if (dic_heraldrys.ContainsKey (h.id))
		{
			Debug.LogError ("重复纹章资源 ：" +h.id);
			return -1;
		}
		h.init ();
		dic_heraldrys.Add (h.id ,h);
		
		// Returns 0 on success, whereas the god equipment and normal equipment adders return the
		// new count.
		return 0;
	}
	
	public heraldryData getHeraldryData(int id)
	{
		heraldryData tmp = null;	
		dic_heraldrys.TryGetValue(id, out tmp);
		
		if(tmp == null)
		{			
			Debug.LogError("未找到纹章套装描述： " + id);
			return null;
		}
		
		return tmp;
	}

	public int addNormalEquipDate(NormalEquipDate Nedate)
	{
		if (dic_normalEquips.ContainsKey (Nedate.id))
		{
			Debug.LogError ("重复装备资源 ：" + Nedate.id);
			return -1;
		}
		dic_normalEquips.Add (Nedate.id ,Nedate);
		
		return dic_normalEquips.Count;
	}
	
	public NormalEquipDate GetNormalEquipDate(int id)
	{
		NormalEquipDate tmp = null;	
		dic_normalEquips.TryGetValue(id, out tmp);
		
		if(tmp == null)
		{			
			Debug.LogError("未找到装备描述： " + id);
			return null;
		}
		
		return tmp;
	}

	public void addQualityUplv(int _lv)
	{
		QualityUpLv.Add (_lv);
	}
}

/// <summary>
/// Copies of this ScriptableObject come from Object.Instantiate, and Release destroys the instance.
/// </summary>
public class equipData : ScriptableObject
{
	public int id;	
	public equipDefine.equip_quality_type quality;
	public equipDefine.equip_pos pos;
	public int slot1;//1红2蓝3绿4灰
	public int slot2;
	public string name;
	public string fbxName;
	public string icon;
	
	public string strStamina;
	public string strStrength;
	public string strAgile;
	public string strWit;

	public string icon_spriteName;
	public string icon_atlas;
	//洪荒
	public float fStamina = 0;
	public float stamina_base;
	public float stamina_qModify;
	public float stamina_lvlModify;
	//力量
	public float fStrength = 0;
	public float strength_base;
	public float strength_qModify;
	public float strength_lvlModify;
	//敏捷
	public float fAgile= 0;
	public float agile_base;
	public float agile_qModify;
	public float agile_lvlModify;
	//智慧
	public float fWit = 0;
	public float wit_base;
	public float wit_qModify;
	public float wit_lvlModify;
	//几率属性
	public xdRolePropSpc.enuXdRoleProp prop_type1;
	public string str_prop1_param;
	public xdRolePropSpc.enuXdRoleProp prop_type2;
	public string str_prop2_param;
	public float prop1_value;
	public float prop1_base;
	public float prop1_qModify;
	public float prop1_lvlModify;
	public float prop2_value;
	public float prop2_base;
	public float prop2_qModify;
	public float prop2_lvlModify;
	//升级
	public float lvl_coin;
	public string str_q_up_item1;
	public string str_q_up_item2;
	public string str_q_up_item3;
	//品质
	public int equip_type;
	public int quality_up_to_id;
	public int lvl_limit;
	//lvl
	public string lvlup_coin;
	public string lvlup_item;
	public float lvl_per;
	
	public string proptype;
	


	public List<item_up_need> list_quality_need;
	public List<god_equip_up_need> list_up_need = new List<god_equip_up_need>();

	public List<rolePropCfg>list_prop = new List<rolePropCfg>();
	
	public equipData()
	{
		list_quality_need = new List<item_up_need>();
	}
	
	public void Release()
	{
		Destroy(this);
	}
	
	/// <summary>
	/// Because delta is fixed at 1, every stat is base + qModify + lvl × lvlModify: a base of 10,
	/// qModify of 2 and lvlModify of 3 at lvl 4 give 10 + 2 + 12 = 24. Only the cached f-values and
	/// prop values change.
	/// </summary>
	public void setQLvl(int lvl)
	{
		int delta = 1;
		int delta2 = lvl;
		
		fStamina = stamina_base + stamina_qModify * delta + delta2 * stamina_lvlModify;
		fStrength = strength_base + strength_qModify * delta + strength_lvlModify * delta2;
		fAgile = agile_base + agile_qModify * delta + agile_lvlModify * delta2;
		fWit = wit_base + wit_qModify * delta + wit_lvlModify * delta2;
		
		prop1_value = prop1_base + prop1_qModify * delta + prop1_lvlModify * delta2 * delta;
		prop2_value = prop2_base + prop2_qModify * delta + prop2_lvlModify * delta2 * delta;
	}

	/// <summary>
	/// All the source strings must be non-null, since each is split without a check. Numbers are
	/// read with float.Parse and int.Parse using the current culture, and a malformed number
	/// throws.
	/// </summary>
	public void initEquipData()
	{
		string[] vec = icon.Split(','); 
		// The icon must be in the form atlas,sprite; anything else clears both names and logs an
		// error.
		if(vec.Length == 2)
		{                 
			icon_atlas = vec[0];
			icon_spriteName = vec[1];
		}
		else
		{   
			icon_atlas = string.Empty; 
			icon_spriteName = string.Empty;               
			Debug.LogError("装备图标不对.....");
		}

		string [] vec1 = str_prop1_param.Split(',');
		// Each stat string is base,qModify,lvlModify; with any other part count the old values
		// stay unchanged and nothing is logged.
		if(vec1.Length == 3)
		{
			prop1_base = float.Parse(vec1[0]);
			prop1_qModify = float.Parse (vec1[1]);
			prop1_lvlModify = float.Parse (vec1[2]);
		}

		string [] vec2 =str_prop2_param.Split(',');
		if(vec2.Length == 3)
		{
			prop2_base = float.Parse(vec2[0]);
			prop2_qModify = float.Parse(vec2[1]);
			prop2_lvlModify = float.Parse(vec2[2]);
		}
		
		string [] vec3 =strStamina.Split(',');
		if(vec3.Length == 3)
		{
			stamina_base = float.Parse(vec3[0]);
			stamina_qModify = float.Parse(vec3[1]);
			stamina_lvlModify = float.Parse (vec3[2]);
		}
		
		string [] vec4 = strStrength.Split(',');
		if(vec4.Length == 3)
		{
			strength_base = float.Parse(vec4[0]);
			strength_qModify = float.Parse(vec4[1]);
			strength_lvlModify = float.Parse(vec4[2]);
		}
		
		string [] vec5 = strAgile.Split(',');
		if(vec5.Length == 3)
		{
			agile_base = float.Parse(vec5[0]);
			agile_qModify = float.Parse(vec5[1]);
			agile_lvlModify = float.Parse(vec5[2]);
		}
		
		string [] vec6 = strWit.Split(',');
		if(vec6.Length == 3)
		{
			wit_base = float.Parse(vec6[0]);
			wit_qModify = float.Parse(vec6[1]);
			wit_lvlModify = float.Parse(vec6[2]);
		}

		// Quality-up items are appended rather than replaced, so calling initEquipData twice lists
		// each item twice; strings without exactly two parts are skipped.
		string [] vec7 = str_q_up_item1.Split(',');
		if(vec7.Length == 2)
		{
			item_up_need itemObj = new item_up_need();
			itemObj.itemID = int.Parse(vec7[0]);
			itemObj.itemCount = int.Parse(vec7[1]);
			list_quality_need.Add(itemObj);
		}
		
		string [] vec8 = str_q_up_item2.Split(',');
		if(vec8.Length == 2)
		{
			item_up_need itemObj = new item_up_need();
			itemObj.itemID = int.Parse(vec8[0]);
			itemObj.itemCount = int.Parse(vec8[1]);
			list_quality_need.Add(itemObj);
		}
		string [] vec9 = str_q_up_item3.Split(',');
		if(vec9.Length == 2)
		{
			item_up_need itemObj = new item_up_need();
			itemObj.itemID = int.Parse(vec9[0]);
			itemObj.itemCount = int.Parse(vec9[1]);
			list_quality_need.Add(itemObj);
		}
	}
}
