/*
 * Builds delimited text snapshots of fighting roles' stats and skills for several team kinds, and
 * can send a sync request before quitting the application. Each dump method takes a role list from
 * teamMgr and drops null entries. Except in dump_theMe_fight, it then appends the player's main
 * role and joins each role's dump_role_fight text with "_". dump_heraldry_skill adds one "&"
 * block, after each role in dump_jjc_log and dump_zy_log and once at the end elsewhere. Both end
 * variants return their start text unchanged.
 */
using System.Collections;
using System.Collections.Generic;

public class judgeSys : gameModulebase {
	/// <summary>
	/// Holds the single instance; Ins creates it on the first read and returns the same object
	/// afterwards.
	/// </summary>
	private static judgeSys _ins = null;
	public static judgeSys Ins{
		get{
			if(_ins == null) _ins = new judgeSys();
			return _ins;
		}
	}
	public override void re_login_game(){
	}
	public override void init(){
	}

	/// <summary>
	/// Sends a "player"/"sync" pack whose payload is db_MD5 followed by ",wg", with a fresh pack id
	/// from packMgr.
	/// </summary>
	public void ask_report_waigua(){
		int pid = packMgr.Ins.applyPackID ();
		packItem pitem = new packItem ();
		pitem.id = pid;
		pitem.M = "player";
		pitem.A = "sync";
		pitem.P = pitem.P = dotaClient.Ins.db_MD5 + ",wg";
		pitem.setCallBack (handle_send_sync_info);
		packMgr.Ins.limitSendPack (pitem);

		// Quit follows the send call directly instead of waiting inside handle_send_sync_info.
		UnityEngine.Application.Quit ();
	}
	public static void handle_send_sync_info(int returnCode, IDictionary d, packItem pack){
	}



	/// <summary>
	/// Output is "ID:v1,...,v22#skills", with 22 stats after the ID. If a stat is a floating value,
	/// Convert.ToInt32 rounds it to the nearest integer with halves going to the even one, so 12.5
	/// gives 12 and 13.5 gives 14.
	/// </summary>
	private string dump_role_fight(normalRoleBase r){
		string str = string.Empty;

		string ID_step1 = System.Convert.ToInt32 (r.prop.ID).ToString ();
		str += ID_step1;
		str += ":";
		
		str += System.Convert.ToInt32 (r.prop.life).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.normalAttack).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.skillAttack).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.phyDefense).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.magicDefense).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.moveSpeed).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.attackRange).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.attackSpeed).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.critProb).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.critValue).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.dodgeProb).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.phyDefense_strike).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.magicDefense_strike).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.shield).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.CDReduce).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.lifeRecPer).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.teancity).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.realDefense).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.MagicShield).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.damage_reduction).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.lifeRec).ToString ();
		str += ",";

		str += System.Convert.ToInt32 (r.prop.lifeGet).ToString ();


		// The "#" separates the fixed stat block from the variable-length skill list that follows.
		str += "#";		//以跳出主属性数据
		str += dunm_role_skill_info(r);

		return str;
	}

	/// <summary>
	/// Each non-null skill becomes "coldTime,lvl,quality", and entries are joined by "|". For [A,
	/// null, B] the result is "A,A,A|B,B,B". An empty or all-null list gives an empty string.
	/// </summary>
	public string dunm_role_skill_info(normalRoleBase r){
		string str = string.Empty;

		List<skillData> l_skillData = r.list_skill;
		int cnt = l_skillData.Count;

		int valid_cnt = 0;
		for (int i = 0; i < cnt; ++i) {
			skillData s = l_skillData[i];

			if(s == null) continue;	//跳过空数据
			// valid_cnt, not i, decides the separator, so a skipped null at index 0 still leaves
			// no leading "|".
			if(valid_cnt > 0) str += "|";

			str += s.coldTime.ToString();
			str += ",";
			str += s.lvl.ToString();
			str += ",";
			str += s.quality.ToString();

			valid_cnt++;
		}

		return str;
	}

	/// <summary>
	/// Always starts with "&amp;". The skill fields follow only when a current heraldry exists and
	/// its skill is open, so otherwise the result is just "&amp;".
	/// </summary>
	public string dump_heraldry_skill(){
		string str = "&";
		skillData tempSkill = null;

		if (godEquipSys.Ins.curHeraldryBase != null &&
						godEquipSys.Ins.curHeraldryBase.skill.isOpen) {
			tempSkill = godEquipSys.Ins.curHeraldryBase.skill;
		}
		if (tempSkill != null) {
			str += tempSkill.coldTime.ToString();
			str += ",";
			str += tempSkill.lvl.ToString();
			str += ",";
			str += tempSkill.quality.ToString();
		}
		return str;
	}

	/// <summary>
	/// Returns "0" when there is no main role. Two roles give "r1#s1_r2#s2&amp;..." with one
	/// heraldry block at the end.
	/// </summary>
	public string dump_theMe_fight(){
		if(dotaClient.Ins.theMe == null) return "0";
		string str = string.Empty;

		List<normalRoleBase> babys = teamMgr.Ins.get_fight_babys();
		List<normalRoleBase> babys_conform = new List<normalRoleBase>();	//重整后的有效对象
		int cnt = babys.Count;
		for (int i = 0; i < cnt; ++i) {
			normalRoleBase r = babys[i];
			if(r == null) continue;
			babys_conform.Add(r);
		}

		cnt = babys_conform.Count;
		for (int i = 0; i < cnt; ++i) {
			if(i != 0) str += "_";
			normalRoleBase r = babys_conform[i];
			string fight = dump_role_fight(r);
			str += fight;
		}

		//add heraldry skill
		str += dump_heraldry_skill ();

		return str;
	}
	/// <summary>
	/// An empty string means no arena team was found. Every role here, including the appended main
	/// role, is followed by its own "&amp;" block.
	/// </summary>
	public string dump_jjc_log(){


		string str = string.Empty;
		
		teamr tr = teamMgr.Ins.get_team_by_JJC ();
		if(tr == null) return str;
		
		List<normalRoleBase> rs = tr.roles;
		List<normalRoleBase> babys_conform = new List<normalRoleBase>();	//重整后的有效对象
		int cnt = rs.Count;
		for (int i = 0; i < cnt; ++i) {
			normalRoleBase r = rs[i];
			if(r == null) continue;
			babys_conform.Add(r);
		}
		// The main role always comes last, after the team members that survived the null filter.
		babys_conform.Add ((normalRoleBase)dotaClient.Ins.theMe);	//将玩家主将自身加入到队伍后面

		cnt = babys_conform.Count;
		for (int i = 0; i < cnt; ++i) {
			if(i != 0) str += "_";

			normalRoleBase r = babys_conform[i];

			string fight = dump_role_fight(r);

			str += fight;
			str += dump_heraldry_skill();
		}

		
		return str;
	}

	/// <summary>
	/// Same layout as dump_jjc_log, with a heraldry block after every role, but the team is looked
	/// up by zy_id.
	/// </summary>
	public string dump_zy_log(int zy_id){
		string str = string.Empty;
		
		teamr tr = teamMgr.Ins.get_team_by_ZY_ID (zy_id);
		if(tr == null) return str;
		
		List<normalRoleBase> rs = tr.roles;
		List<normalRoleBase> babys_conform = new List<normalRoleBase>();	//重整后的有效对象
		int cnt = rs.Count;
		for (int i = 0; i < cnt; ++i) {
			normalRoleBase r = rs[i];
			if(r == null) continue;
			babys_conform.Add(r);
		}
		babys_conform.Add ((normalRoleBase)dotaClient.Ins.theMe);	//将玩家主将自身加入到队伍后面

		cnt = babys_conform.Count;
		for (int i = 0; i < cnt; ++i) {
			if(i != 0) str += "_";
			
			normalRoleBase r = babys_conform[i];
			
			string fight = dump_role_fight(r);
			str += fight;
			str += dump_heraldry_skill();
		}
		return str;
	}
	
	/// <summary>
	/// The heraldry block is appended once after all roles, unlike the per-role blocks in
	/// dump_jjc_log.
	/// </summary>
	public string dump_sobattle_start(){
		string str = string.Empty;
		
		teamr tr = teamMgr.Ins.get_team_by_JDC ();
		if(tr == null) return str;
		
		List<normalRoleBase> rs = tr.roles;
		List<normalRoleBase> babys_conform = new List<normalRoleBase>();	//重整后的有效对象
		int cnt = rs.Count;
		for (int i = 0; i < cnt; ++i) {
			normalRoleBase r = rs[i];
			if(r == null) continue;
			babys_conform.Add(r);
		}
		babys_conform.Add ((normalRoleBase)dotaClient.Ins.theMe);	//将玩家主将自身加入到队伍后面

		cnt = babys_conform.Count;
		for (int i = 0; i < cnt; ++i) {
			if(i != 0) str += "_";
			
			normalRoleBase r = babys_conform[i];
			
			string fight = dump_role_fight(r);
			str += fight;
		}

		str += dump_heraldry_skill();
		return str;
	}
	public string dump_sobattle_end(){
		return dump_sobattle_start ();	//同样的数据
	}
	/// <summary>
	/// Same layout as dump_sobattle_start, using the team from get_team_by_YZ.
	/// </summary>
	public string dump_yz_start(){
		string str = string.Empty;
		
		teamr tr = teamMgr.Ins.get_team_by_YZ ();
		if(tr == null) return str;
		
		List<normalRoleBase> rs = tr.roles;
		List<normalRoleBase> babys_conform = new List<normalRoleBase>();	//重整后的有效对象
		int cnt = rs.Count;
		for (int i = 0; i < cnt; ++i) {
			normalRoleBase r = rs[i];
			if(r == null) continue;
			babys_conform.Add(r);
		}
		babys_conform.Add ((normalRoleBase)dotaClient.Ins.theMe);	//将玩家主将自身加入到队伍后面

		cnt = babys_conform.Count;
		for (int i = 0; i < cnt; ++i) {
			if(i != 0) str += "_";
			
			normalRoleBase r = babys_conform[i];
			
			string fight = dump_role_fight(r);
			str += fight;
		}
		
		str += dump_heraldry_skill();
		
		
		return str;
	}
	
	public string dump_yz_end(){
		return dump_yz_start();	//同样的数据
	}
}
