/*
 * Singleton module holding SM entries (unique by ID), per-role SM id lists and the XHB slot list.
 * Slots are created by apply_one_xhb_pos, filled or emptied by c_ask_xhb_on, c_ask_xhb_off and
 * sync_xhb_info, written out as real ids by _get_xhb_info, and saved through ask_save_xhb, whose
 * reply may notify Fun_XHB_Job. Slot limits come from the level-to-count list in the
 * cfg_xhb_open_lvl configuration.
 */
using UnityEngine;
using SimpleJson;
using System.Collections;
using System.Collections.Generic;



public class SMSys : gameModulebase 
{
	#region
	public List<SMDate> list_SM = new List<SMDate>();
	
	
	/// <summary>
	/// Duplicate IDs are logged and dropped; initTable runs only for entries that are kept.
	/// </summary>
	public void addCfg(SMDate cfg)
	{
		if(getCfg(cfg.ID) == null){
			cfg.initTable();
			list_SM.Add(cfg);
		}else{
			Debug.LogError("增加宿命配置错误: " + cfg.ID);
		}
	}
	public SMDate getCfg(int id){
		int count = list_SM.Count;
		for(int i=0;i<count;i++){
			SMDate cur = list_SM[i];
			if(cur.ID == id){
				return cur;
			}
		}
		
		return null;
	}
	#endregion
	
	#region
	
	public Dictionary<int,roleSMCfg> dic_role_sys = new Dictionary<int, roleSMCfg>();
	
	/// <summary>
	/// Keyed by real_id; a second entry for the same id is logged and dropped without parsing.
	/// </summary>
	public void addRoleSM(roleSMCfg cfg){
		if(dic_role_sys.ContainsKey(cfg.real_id) == false){
			cfg.initTable();
			dic_role_sys.Add(cfg.real_id,cfg);
		}else{
			Debug.LogError("增加角色宿命配置错误" + cfg.real_id);
		}
	}
	
	public roleSMCfg getRoleToSM(int real_id){
		roleSMCfg cfg = null;
		dic_role_sys.TryGetValue(real_id,out cfg);
		return cfg;
	}
	#endregion
	
	#region
	public GameObject Fun_XHB_Job;
	/// <summary>
	/// Indexed by slot, null meaning empty; callers index it directly, so it must already hold an
	/// entry for every position they use.
	/// </summary>
	public List<normalRoleBase> list_XHB = new List<normalRoleBase>();
	public string srv_sm_cfg = string.Empty;
	
	/// <summary>
	/// Empties every slot but keeps the slot count, without calling off_xhb.
	/// </summary>
	public override void re_login_game(){
		int len = list_XHB.Count;
		for(int i=0;i<len;i++){
			list_XHB[i] = null;	
		}
	}
	
	public string Fun_XHB_String = string.Empty;
	
	private static SMSys _ins = null;
	
	public static SMSys Ins{
		get{
			if(_ins == null){
				_ins = new SMSys();
			}
			return _ins;
		}
	}
	
	/// <summary>
	/// Takes the openCount of the last entry whose lvl is at most the player's level, stopping at
	/// the first higher one. Entries (10,1),(20,2),(30,3) at level 25 give 2; returns 0 with no
	/// config or below the first level.
	/// </summary>
	public int get_cur_xhb_count(){
		int lvl = dotaClient.Ins.theMe.lvl;
		zhujueBabyOpenCfg open = configDB.Ins.getConfig(enum_config.cfg_xhb_open_lvl) as zhujueBabyOpenCfg;
		if(open != null){
			int count = open.list_xhb.Count;
			int ret = 0;
			for(int i=0;i<count;i++){
				_lvlOPen cur = open.list_xhb[i];
				if(cur.lvl <= lvl){
					ret = cur.openCount;
				}else{
					break;
				}
			}
			return ret;	
		}
		return 0;
	}
	
	/// <summary>
	/// Largest openCount in the config; 6 with no config, 0 for an empty list.
	/// </summary>
	public int get_max_xhb_count(){
		zhujueBabyOpenCfg open = configDB.Ins.getConfig(enum_config.cfg_xhb_open_lvl) as zhujueBabyOpenCfg;
		if(open != null){
			int count = open.list_xhb.Count;
			int ret = 0;
			for(int i=0;i<count;i++){
				_lvlOPen cur = open.list_xhb[i];
				if(cur.openCount >= ret){
					ret = cur.openCount;
				}
			}
			return ret;	
		}
		
		return 6;
	}
	
	/// <summary>
	/// Level of the first entry whose openCount equals count; 100 when none match or no config
	/// exists.
	/// </summary>
	public int get_openLvl_by_pos(int count){
		
		zhujueBabyOpenCfg open = configDB.Ins.getConfig(enum_config.cfg_xhb_open_lvl) as zhujueBabyOpenCfg;	
		if(open != null){
			int c2 = open.list_xhb.Count;
			for(int j=0;j<c2;j++){
				_lvlOPen cur = open.list_xhb[j];
				if(cur.openCount == count){
					return cur.lvl;
				}
			}
		}
		
		return 100;
	}
	
	/// <summary>
	/// Returns -1 outside 0 to max-1, -2 if an active fight baby has the same real id; otherwise
	/// the old occupant gets off_xhb before the new one gets on_xhb.
	/// </summary>
	public int c_ask_xhb_on(int pos,normalRoleBase baby){
		int max_cnt = get_max_xhb_count();
		if(pos < 0 || pos > max_cnt - 1){
			return -1;	
		}
		
		//根据real id判断是否已经存在该宝宝
		List<normalRoleBase> list_team = teamMgr.Ins.get_fight_babys_all_active();
		int team_len = list_team.Count;
		for(int i=0;i<team_len;i++){
			normalRoleBase cur = list_team[i];
			if(cur.get_real_id() == baby.get_real_id()){
				return -2;	
			}
		}
		
		if(list_XHB[pos] != null){
			list_XHB[pos].off_xhb();
		}
		
		baby.on_xhb();
		list_XHB[pos] = baby;
		
		return 0;
	}
	
	
	public void apply_one_xhb_pos(){
		list_XHB.Add(null);
	}
	
	/// <summary>
	/// Same range check as c_ask_xhb_on; the occupant gets off_xhb and the slot is cleared.
	/// </summary>
	public int c_ask_xhb_off(int pos,normalRoleBase baby){
		int max_cnt = get_max_xhb_count();
		if(pos < 0 || pos > max_cnt - 1){
			return -1;	
		}
		
		if(list_XHB[pos] != null){
			list_XHB[pos].off_xhb();
		}
		
		list_XHB[pos] = null;
		
		return 0;
	}
	
	/// <summary>
	/// Slots [101, empty, 205] give "101_0_205".
	/// </summary>
	private string _get_xhb_info(){
		string str = string.Empty;
		int len = this.list_XHB.Count;
		for(int i=0;i<len;i++){
			normalRoleBase cur = this.list_XHB[i];
			int cur_rid = 0;	//0：空
			if(cur != null){
				cur_rid = cur.get_real_id();
			}
			
			if(i > 0){
				str += "_";
			}
			
			str += cur_rid.ToString();
		}
		return str;
	}
	
	/// <summary>
	/// First called baby in list_baby_SB with that real id, or null.
	/// </summary>
	public normalRoleBase get_xhb_by_real_id(int real_id){
		normalRoleBase ret = null;
		int count = babyPackMgr.Ins.list_baby_SB.Count;
		for(int i=0;i<count;i++){
			if(babyPackMgr.Ins.list_baby_SB[i].is_call){
				normalRoleBase baby = babyPackMgr.Ins.list_baby_SB[i];
				if(baby == null)
					continue;
				if(baby.get_real_id() == real_id){
					ret = baby;
					break;
				}
			}
		}
		
		
		return ret;
	}
	
	
	/// <summary>
	/// Rejects the whole update if "partner" is longer than the maximum. Zero clears a slot; other
	/// ids go through c_ask_xhb_on, so its checks still apply. Slots past the list keep their
	/// contents.
	/// </summary>
	public void sync_xhb_info(object data){
		
		IDictionary d_ = data as IDictionary;
		List<object> xhb = d_["partner"] as List<object>;
				
		int count = xhb.Count;
		if(count > get_max_xhb_count()){
			Debug.LogError("小伙伴服务器数据错误: " + count);
			return ;
		}
		
		for(int i = 0 ;i<count;i++){
			int real_id = System.Convert.ToInt32(xhb[i]);
			if(real_id == 0){	//null
				list_XHB[i] = null;
			}else{
				normalRoleBase baby = babyPackMgr.Ins.get_baby_by_realid_SB(real_id);
				if(baby != null && baby.is_call){
					c_ask_xhb_on(i,baby);
					
				}else{
					list_XHB[i] = null;
				}
			}
		}
	}
	
	public void ask_save_xhb(){
		string sendStr = _get_xhb_info();
		
		packItem pack = new packItem();
		pack.id = packMgr.Ins.applyPackID();
		pack.M = "troop";
		pack.A = "setPartner";
		pack.P = sendStr;
		pack.setCallBack(handle_save_xhb);
		
		packMgr.Ins.limitSendPack(pack);
		
		Loading.Ins.StartLoading();
	}
	
	
	/// <summary>
	/// On success, sends Real_Id then sleep_id to Fun_XHB_Job when not -1, resetting each to -1.
	/// </summary>
	public void do_save_xhb(int succ,System.Collections.IDictionary netMsg,packItem pack){
		Loading.Ins.StopLoading();
		if(succ == 0){
			if(Fun_XHB_Job != null && Fun_XHB_String != string.Empty && Real_Id != -1){
				Fun_XHB_Job.SendMessage(Fun_XHB_String,Real_Id);
				Real_Id = -1;
			}
			if(Fun_XHB_Job != null && Fun_XHB_String != string.Empty && sleep_id != -1){
				Fun_XHB_Job.SendMessage(Fun_XHB_String,sleep_id);
				sleep_id = -1;
			}
		}else{
			Debug.LogError("设置小伙伴错误：   " + succ);
		}
	}
	public int Real_Id;
	public int sleep_id;
	
	public static void handle_save_xhb(int returnCode, IDictionary d, packItem pack){
		Ins.do_save_xhb(returnCode,d,pack);
	}
	
	#endregion
}

/// <summary>
/// initTable clears and reparses: "3,7" gives [3,7]; Convert.ToInt32 throws on a non-numeric piece.
/// </summary>
public class roleSMCfg{
	public int real_id;
	public string smCfg;
	
	public List<int> list_id = new List<int>();
	
	public void initTable(){
		list_id.Clear();
		string[] smArr = smCfg.Split(',');
		int len = smArr.Length;
		for(int i=0;i<len;i++){
			int sm_id = System.Convert.ToInt32(smArr[i]);
			list_id.Add(sm_id);
		}
	}
}
