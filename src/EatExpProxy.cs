/*
 * Lazily created singleton that stages local changes to a role's level and experience, a skill
 * level, the fight roster and equipment layouts, then reconciles them with the server. Callers
 * first take a snapshot (set_proxy, set_skill_proxy, backup_baby_state, ask_start_heraldry_proxy),
 * let other code change state or queue consumed items through addFood, then call an ask_ method
 * that sends a packet only when something differs from the snapshot. Static handle_ methods route
 * replies to the instance's do_ methods, which accept the server's values or restore the snapshot
 * and may notify CB_Obj through SendMessage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJson;

public class EatExpProxy
{
	public normalRoleBase proxyHost;
	public skillData proxySkill;
	/// <summary>
	/// Level and experience captured by set_proxy; reback_eat_foods writes them back when the
	/// server rejects an eat request.
	/// </summary>
	public int oriLvl;
	public int oriExp;
	/// <summary>
	/// Skill level captured by set_skill_proxy; sent as the starting level and restored if the
	/// upgrade fails.
	/// </summary>
	public int oriSkillLvl;
	
	public int proxy_skill_lvl;
	public heraldrySysProxy theHeraldryProxy = new heraldrySysProxy();
	#region
	/// <summary>
	/// Items consumed locally but not yet confirmed, merged to one entry per item id by addFood.
	/// </summary>
	private List<foodList> list_food = new List<foodList>();
	/// <summary>
	/// Layout string from _builder_heraldry at snapshot time, compared against the live string by
	/// _is_heraldry_proxy_the_same.
	/// </summary>
	public string backup_equip;
	/// <summary>
	/// Roster string from the last snapshot or the last successful save; both save methods compare
	/// against it.
	/// </summary>
	public string backup_baby;

	/// <summary>
	/// Both save methods return early while this is false and reset it before comparing, so a
	/// second call with no new change sends nothing.
	/// </summary>
	public bool is_baby_change;
	#endregion
	
	
	#region 回调
	public GameObject CB_Obj;
	public string CB_Fun = string.Empty;
	#endregion
	
	private static EatExpProxy _ins = null;
	
	public static EatExpProxy Ins{
		get{
			if(_ins == null){
				_ins = new EatExpProxy();
			}
			return _ins;
		}
	}
	
	/// <summary>
	/// Resets only the host and the food queue; snapshots, backup strings and callbacks keep their
	/// values.
	/// </summary>
	public void clear(){
		proxyHost = null;
		list_food.Clear();
	}
	
	public void set_proxy(normalRoleBase baby)
	{
		proxyHost = baby;
		oriLvl = baby.lvl;
		oriExp = baby.exp;
	}
	
	public void set_skill_proxy(normalRoleBase baby,skillData skill){
		proxyHost = baby;
		proxySkill = skill;
		oriSkillLvl = skill.lvl;
	}
	
	/// <summary>
	/// 回归吃掉的粮草
	/// </summary>
	public void reback_eat_foods()
	{
		// Queued items go back to the item pack even when no host is set; the level and experience
		// rollback and refresh need a host.
		itemPackMgr.Ins.addItemList(list_food);
		
		list_food.Clear();
		
		if(proxyHost != null){
			proxyHost.lvl = oriLvl;
			proxyHost.exp = oriExp;
			
			proxyHost.refreshData(godEquipSys.Ins.list_equips);
		}
	}
	
	/// <summary>
	/// Merges by item id: adding 3 of id 7 then 2 of id 7 leaves one entry with count 5 that keeps
	/// the first itemBase.
	/// </summary>
	public void addFood(itemBase fd,int count){
		int len = list_food.Count;
		foodList fdlist = null;
		for(int i=0;i<len;i++){
			foodList tmp = list_food[i];
			if(tmp.food.itemRef.id == fd.itemRef.id){
				fdlist = tmp;
			}
		}
		if(fdlist != null){
			fdlist.count += count;
		}else{
			fdlist = new foodList();
			fdlist.food = fd;
			fdlist.count = count;
			list_food.Add(fdlist);
		}
	}
	
	
	/// <summary>
	/// Joins each fight slot's uuid with "_", writing "0" for an empty slot: slots [a, null, b]
	/// give "a_0_b"; an empty list gives an empty string.
	/// </summary>
	public string get_baby_state_backup(){
		List<normalRoleBase> list = babyPackMgr.Ins.list_fightBabys;
		int len = list.Count;
		string back = string.Empty;
		for(int i=0;i<len;i++){
			if(i>0){
				back += "_";	
			}
			normalRoleBase tmp = list[i];
			if(tmp != null){
				string id = tmp.uuid;
				back += id;
			}else{
				back += "0";
			}
		}
		
		return back;
	}
	
	public void backup_baby_state(){
		backup_baby = get_baby_state_backup();
	}
	
	/// <summary>
	/// Same comparison as ask_baby_state_save, but queued with addPack, without a loading
	/// indicator, and with no result code.
	/// </summary>
	public void pick_baby_fight_state(){
		if(is_baby_change == false)
			return;
		
		is_baby_change = false;
		string cur = get_baby_state_backup();
		if(cur.CompareTo(backup_baby) != 0){
			packItem pack = new packItem();
			pack.id = packMgr.Ins.applyPackID();
			pack.M = "hero";
			pack.A = "saveStatus";
			pack.P = cur;
			pack.setCallBack(handle_baby_state_save);
			packMgr.Ins.addPack(pack);
		}
	}
	
	public void proxy_set_skill_lvl(int lvl){
		proxy_skill_lvl = lvl;
	}
	
	/// <summary>
	/// Sorts list_food in place by descending item id so equal contents always give the same
	/// string, which do_all_eat_exp compares with the server's "items". Entries (3,2) and (9,1)
	/// give "9_1_3_2".
	/// </summary>
	private string builder_foods(){
				
		list_food.Sort(new System.Comparison<foodList>(
           delegate(foodList left, foodList right){
					return	right.food.itemRef.id - left.food.itemRef.id;
				}
				));
		
		int len = list_food.Count;
		string s = string.Empty;
		for(int i=0;i<len;i++){
			if(i>0){
				s += "_";	
			}
			foodList fdlist = list_food[i];
			s += fdlist.food.itemRef.id.ToString() + "_" + fdlist.count.ToString();
		}
		return s;
	}

	/// <summary>
	/// 协议吃粮草
	/// </summary>
	public int ask_all_eat_exp()
	{
		if(proxyHost == null){
			return -2;
		}
		
		if(list_food.Count <= 0)
		{
			return -1;
		}
		
		int pack_id = packMgr.Ins.applyPackID();
		
		packItem pack = new packItem();
		pack.id = pack_id;
		pack.A = "useExpItem";
		pack.M = "troop";
		pack.P = proxyHost.get_real_id() + "," + builder_foods();
		
		pack.setCallBack(handle_all_eat_exp);
		
		packMgr.Ins.limitSendPack(pack);
		
		// Stopped again in do_all_eat_exp on every reply.
		Loading.Ins.StartLoading();
		
		return 0;
	}
	
	/// <summary>
	/// Only snapshots the current layouts; it always returns 0.
	/// </summary>
	public int ask_start_heraldry_proxy(){
		backup_heraldry_data();
		return 0;
	}
	
	/// <summary>
	/// Returns -1 and sends nothing when the layouts match the snapshot; otherwise sends the live
	/// layout string and shows loading until do_heraldry_sync.
	/// </summary>
	public int ask_end_heraldry_proxy(){
		bool is_same = _is_heraldry_proxy_the_same();
		if(is_same)
			return -1;	//并没有改变
		
		string sendStr = _builder_heraldry();
		
		packItem pack = new packItem();
		pack.id = packMgr.Ins.applyPackID();
		pack.M = "hallow";
		pack.A = "saveStatus";
		pack.P = sendStr;
		pack.setCallBack(handle_heraldry_sync);
		
		packMgr.Ins.limitSendPack(pack);
		
		Loading.Ins.StartLoading();
		
		return 0;
	}
	
	/// <summary>
	/// Returns 0 when no change is flagged or after sending, and -1 when the roster still matches
	/// backup_baby.
	/// </summary>
	public int ask_baby_state_save(){
		if(is_baby_change == false)
			return 0;
		
		is_baby_change = false;
		string cur = get_baby_state_backup();
		if(cur.CompareTo(backup_baby) == 0){
			return -1;
		}else{
			packItem pack = new packItem();
			pack.id = packMgr.Ins.applyPackID();
			pack.M = "hero";
			pack.A = "saveStatus";
			pack.P = cur;
			pack.setCallBack(handle_baby_state_save_limit);
			
			packMgr.Ins.limitSendPack(pack);
		}
		
		return 0;
	}
	
	/// <summary>
	/// Copies the current layout reference and each layout's equipment uuids into theHeraldryProxy,
	/// reusing entries by key; keys absent from godEquipSys keep their old entries.
	/// </summary>
	public void backup_heraldry_data(){
		theHeraldryProxy.curHeraldry = godEquipSys.Ins.curHeraldryBase;
		
		Dictionary<int,heraldryBase> dic = godEquipSys.Ins.dic_heraldrys;
		foreach(KeyValuePair<int,heraldryBase> kvp in dic){
			int idx = kvp.Key;
			
			heraldryBase her = kvp.Value;
			List<godEquipBase> list = her.list_equip;
			
			heraldryProxy proxy = null;
			if(theHeraldryProxy.dic_heraldrys.ContainsKey(idx)){
				proxy = theHeraldryProxy.dic_heraldrys[idx];
			}else{
				proxy = new heraldryProxy();
				theHeraldryProxy.dic_heraldrys.Add(idx,proxy);
			}
			proxy.list_uuid.Clear();
			int len = list.Count;
			for(int i=0;i<len;i++){
				godEquipBase geb = list[i];
				proxy.list_uuid.Add(geb.uuid);
			}
		}
		
		backup_equip = _builder_heraldry();
		
		Debug.Log("装备备份为：  " + backup_equip);
	}
	
	
	/// <summary>
	/// Format is "&lt;current id&gt;,&lt;key&gt;_&lt;uuid&gt;_&lt;uuid&gt;;&lt;key&gt;...", with 0
	/// when no layout is current. Layouts {1:[a,b], 2:[]} with current id 2 give "2,1_a_b;2". Both
	/// parts are read from godEquipSys, in its dictionary enumeration order.
	/// </summary>
	private string _builder_heraldry(){
		string s = string.Empty;
		//先判断现在方案是1还是2
		int cur_heraldry = 0;
		if(theHeraldryProxy.curHeraldry != godEquipSys.Ins.curHeraldryBase){
			if(godEquipSys.Ins.curHeraldryBase != null){
				cur_heraldry = (int)godEquipSys.Ins.curHeraldryBase.refData.id;
			}else{
				cur_heraldry = 0;
			}
		}else if(godEquipSys.Ins.curHeraldryBase != null){
			cur_heraldry = (int)godEquipSys.Ins.curHeraldryBase.refData.id;
		}
		
		
		s += cur_heraldry.ToString();
		
		s += ",";
		
		Dictionary<int,heraldryProxy> dic_pro = theHeraldryProxy.dic_heraldrys;
		Dictionary<int,heraldryBase> dic = godEquipSys.Ins.dic_heraldrys;
		int hl=0;
		string cur_play = string.Empty;
		foreach(KeyValuePair<int,heraldryBase> kvp in dic){
			if(hl>0){
				cur_play += ";";
			}
			hl++;
			int idx = kvp.Key;
			heraldryBase her = kvp.Value;
			
			string cur_hera= idx.ToString();
			
			int len = her.list_equip.Count;
			for(int i=0;i<len;i++){
				cur_hera += "_";
				cur_hera += her.list_equip[i].uuid;
			}
			
			cur_play += cur_hera;
		}
		
		s += cur_play;
		return s;
	}
	
	
	/// <summary>
	/// A different current layout reference counts as a change even when the strings would match;
	/// otherwise the strings decide.
	/// </summary>
	private bool _is_heraldry_proxy_the_same(){
		if(theHeraldryProxy.curHeraldry != godEquipSys.Ins.curHeraldryBase){
			return false;
		}
		
		string newStr = _builder_heraldry();
		Debug.Log("新装备为 ：  " + newStr);
		if(backup_equip != newStr){
			return false;	
		}
		
		return true;
	}
	
	/// <summary>
	/// Linear scan using string equality; true on the first match.
	/// </summary>
	private bool _is_in_list(string uid,List<string> list){
		int len = list.Count;
		for(int i=0;i<len;i++){
			string cur = list[i];
			if(cur == uid){
				return true;	//在list中找到了 
			}
		}
		return false;	//在list中没找到
	}
	
	/// <summary>
	/// Needs set_skill_proxy first. Returns -2 with no host, -1 if the level is unchanged, 0 once
	/// sent; the string is host uuid, skill ID, original level and new level, comma-separated.
	/// </summary>
	public int ask_all_skill_upgrade()
	{
		if(proxyHost == null){
			return -2;
		}
		
		if(oriSkillLvl == proxySkill.lvl)
		{
			return -1;
		}
		
		
		int pack_id = packMgr.Ins.applyPackID();
		
		packItem pack = new packItem();
		pack.id = pack_id;
		pack.A = "skillUp";
		pack.M = "hero";
		
		pack.P = proxyHost.uuid + "," + proxySkill.ID.ToString() + "," + oriSkillLvl.ToString() + "," + proxySkill.lvl.ToString();
				
		pack.setCallBack(handle_all_skill_upgrade);
		
		packMgr.Ins.limitSendPack(pack);
		
		Loading.Ins.StartLoading();
		
		return 0;
	}
	
	/// <summary>
	/// Loading stops and the panel hides on every reply. On success a differing server level
	/// replaces the local one, keeping quality; on failure the original level is restored.
	/// </summary>
	public void do_all_skill_upgrade(int returnCode, IDictionary d, packItem pack){
		Loading.Ins.StopLoading();
		
		UISkillUpgrade.Ins.HideSkillUpgradePanel();
		
		if (returnCode == 0){
			int lvl = System.Convert.ToInt32(d["lvl"]);
			string items = System.Convert.ToString(d["items"]);
			
			if(lvl != proxySkill.lvl){
				Debug.LogError("技能升级错误： 只能升级到： " + lvl);
				proxySkill.initSkillLvlAndQuality(proxySkill.quality,lvl);
			}
		}else{
			Debug.LogError("技能升级错误： " + returnCode);
			proxySkill.initSkillLvlAndQuality(proxySkill.quality,oriSkillLvl);
		}
	}
	
	/// <summary>
	/// On success the server's level and experience are adopted even when they differ (only
	/// logged), and the queue is cleared only if the server's items string equals builder_foods
	/// output. On failure everything is rolled back and codes 1 to 3 show a notice. The callback
	/// runs either way.
	/// </summary>
	public void do_all_eat_exp(int returnCode, IDictionary d, packItem pack){
		Loading.Ins.StopLoading();
		
		if (returnCode == 0){
			int lvl = System.Convert.ToInt32(d["lvl"]);
			int exp = System.Convert.ToInt32(d["exp"]);
			string items = System.Convert.ToString(d["items"]);
			
			if(lvl != proxyHost.lvl){
				Debug.LogError("吃经验丹升级错误: "+proxyHost.nickName);
			}
			
			if(exp != proxyHost.exp){
				Debug.LogError("吃经验丹升级错误: "+proxyHost.nickName);
			}
			
			proxyHost.lvl = lvl;
			proxyHost.exp = exp;
			
			string c_items = builder_foods();
			
			if(c_items != items){
				Debug.LogError("吃经验丹升级错误,经验丹数量不dui : "+proxyHost.nickName);
			}else{
				list_food.Clear();
			}
			
			
			
		}
		else{
			
			reback_eat_foods();
			
			if (returnCode == 1){
				NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.server_err_12,0);
			}
			if (returnCode == 2){
				NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.server_err_13,0);
			}
			if (returnCode == 3){
				NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.server_err_14,0);
			}
		}
		
		// Sent only when both object and method name are set; DontRequireReceiver avoids an error
		// when no method matches.
		if(CB_Obj != null && CB_Fun != string.Empty){
			CB_Obj.SendMessage(CB_Fun,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void do_heraldry_sync(int returnCode, IDictionary d, packItem pack){
		Loading.Ins.StopLoading();
		
		if(CB_Obj != null && CB_Fun != string.Empty){
			CB_Obj.SendMessage(CB_Fun,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// On success the sent roster string becomes the new backup, so later comparisons start from
	/// what the server holds.
	/// </summary>
	public void do_baby_state_save(int returnCode, IDictionary d, packItem pack){
		if(returnCode == 0){
			string s = pack.P;
			backup_baby = s;
		}else{
			Debug.LogError("保存宝宝出战失败");
		}
	}
	
	/// <summary>
	/// Registered through setCallBack; each static handler forwards to the singleton.
	/// </summary>
	public static void handle_all_eat_exp(int returnCode, IDictionary d, packItem pack)
	{
		Ins.do_all_eat_exp(returnCode,d,pack);
	}
	
	public static void handle_all_skill_upgrade(int returnCode, IDictionary d, packItem pack)
	{
		Ins.do_all_skill_upgrade(returnCode,d,pack);
	}
	
	public static void handle_heraldry_sync(int returnCode, IDictionary d, packItem pack){
		Ins.do_heraldry_sync(returnCode,d,pack);
	}
	
	public static void handle_baby_state_save(int returnCode, IDictionary d, packItem pack){
		Ins.do_baby_state_save(returnCode,d,pack);
	}
	
	/// <summary>
	/// Pairs with ask_baby_state_save, stopping the loading indicator before delegating.
	/// </summary>
	public static void handle_baby_state_save_limit(int returnCode, IDictionary d, packItem pack)
	{
		Loading.Ins.StopLoading();
		Ins.do_baby_state_save(returnCode,d,pack);
	}
}

/// <summary>
/// One queued item and how many were consumed.
/// </summary>
public class foodList
{
	public itemBase food;
	public int count;
}

/// <summary>
/// Equipment uuids of one layout at snapshot time.
/// </summary>
public class heraldryProxy{
	public List<string> list_uuid = new List<string>();
}
/// <summary>
/// Snapshot of the current layout reference and per-layout uuids, keyed as in
/// godEquipSys.dic_heraldrys.
/// </summary>
public class heraldrySysProxy{
	public Dictionary<int,heraldryProxy> dic_heraldrys = new Dictionary<int, heraldryProxy>();
	public heraldryBase curHeraldry;
}
