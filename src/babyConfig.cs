/*
 * Lazily created singleton whose first access fills a 3 by 5 table of comma-separated item id
 * strings. get_baby_quality_up_need maps hero type and quality to a cell and returns each id with
 * a fixed count; star entries are looked up by star.
 */
using UnityEngine;
using System.Collections.Generic;

public class babyConfig {
	
	/// <summary>
	/// Count given to every item returned by get_baby_quality_up_need.
	/// </summary>
	private int quality_up_need_count = 5;
	
	private string[,] baby_qua_up_need = new string[3,5];
	
	
	private static babyConfig _ins = null;
	
	public static babyConfig Ins{
		get{
			if(_ins == null){
				_ins = new babyConfig();
				_ins.initConfig();
			}
			return _ins;
		}
	}
	
	
	public List<starPropCfg> list_star = new List<starPropCfg>();
	
	public void initConfig(){
		int i = 0;
		int j = 0;
		baby_qua_up_need[i,j] = "5010,5015,5020,5025,5030";
		
		i = 0;
		j = 1;
		baby_qua_up_need[i,j] = "5011,5016,5021,5026,5031";
		
		i = 0;
		j = 2;
		baby_qua_up_need[i,j] = "5012,5017,5022,5027,5032";
		
		i = 0;
		j = 3;
		baby_qua_up_need[i,j] = "5013,5018,5023,5028,5033";
		
		i = 0;
		j = 4;
		baby_qua_up_need[i,j] = "5014,5019,5024,5029,5034";
		
		
		i = 1;
		j = 0;
		baby_qua_up_need[i,j] = "5035,5040,5045,5050,5055";
		
		i = 1;
		j = 1;
		baby_qua_up_need[i,j] = "5036,5041,5046,5051,5056";
		
		i = 1;
		j = 2;
		baby_qua_up_need[i,j] = "5037,5042,5047,5052,5057";
		
		i = 1;
		j = 3;
		baby_qua_up_need[i,j] = "5038,5043,5048,5053,5058";
		
		i = 1;
		j = 4;
		baby_qua_up_need[i,j] = "5039,5044,5049,5054,5059";
		
		
		i = 2;
		j = 0;
		baby_qua_up_need[i,j] = "5060,5065,5070,5075,5080";
		
		i = 2;
		j = 1;
		baby_qua_up_need[i,j] = "5061,5066,5071,5076,5081";
		
		i = 2;
		j = 2;
		baby_qua_up_need[i,j] = "5062,5067,5072,5077,5082";
		
		i = 2;
		j = 3;
		baby_qua_up_need[i,j] = "5063,5068,5073,5078,5083";
		
		i = 2;
		j = 4;
		baby_qua_up_need[i,j] = "5064,5069,5074,5079,5084";
		
	}
	
	/// <summary>
	/// Both values are 1-based: ht 2 and q 3 read cell [1,2], giving ids 5037, 5042, 5047, 5052,
	/// 5057 at count 5 each. Values outside 1 to 3 and 1 to 5 throw IndexOutOfRangeException.
	/// </summary>
	public List<item_up_need> get_baby_quality_up_need(heroType ht,equipDefine.equip_quality_type q){
		int i = (int)ht;
		int j = (int)q;
		
		i -- ;
		j --;
		
		List<item_up_need> ret = new List<item_up_need>();
		
		string cur = baby_qua_up_need[i,j];
		string[] items = cur.Split(',');
		for(int t=0;t<items.Length;t++){
			item_up_need need = new item_up_need();
			string id = items[t];
			need.itemID = int.Parse(id);
			need.itemCount = quality_up_need_count;	
			
			ret.Add(need);
		}
		
		return ret;
		
	}
	
	/// <summary>
	/// First entry with that star, or null.
	/// </summary>
	public starPropCfg get_star_prop_cfg(int star){
		int len = list_star.Count;
		for(int i=0;i<len;i++){
			starPropCfg cur = list_star[i];
			if(cur.star == star){
				return cur;
			}
		}
		return null;
	}
}

public class starPropCfg{
	public int star;
	public float modfiy;
}


public class babyInTavern{
	public int id;
	public int lvl;
	public int role_id;
	public int repute;
	public int soul_id;
	public string describe;
	
	public roleBaseData refData;
	public itemResourcesData refSoulData;
	
	/// <summary>
	/// A missing role stops before the soul lookup, leaving both references unset.
	/// </summary>
	public void initTable(){
		roleBaseData role = roleDataDB.Ins.getRoleByID(role_id);
		if(role == null){
			Debug.LogError("数据库没有该宝宝配置");	
			return ;
		}
		refData = role;
		
		itemResourcesData soulData = itemDataDB.Ins.getItemResource(soul_id);
		if(soulData == null){
			Debug.LogError("数据库未有女神的战魂配置： " + soul_id);	
			return ;
		}
		refSoulData = soulData;
	}
	
}
