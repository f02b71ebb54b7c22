/*
 * Holds one role's progression state (level, exp, star, quality step, skills, equipment) and
 * rebuilds its combat stats from config tables. refreshData is the main path: it recomputes prop
 * from level and quality, then applies star scaling, a first artifact pass on primary attributes,
 * attribute-to-stat conversions, a second artifact pass, fate (SM) bonuses through InitProp, and
 * material-equipment and normal-equipment bonuses. The fate list list_SM is built either from team
 * lookups through teamMgr (_calc_sm_list) or, for world players, from a team list passed to
 * clac_SM_list_for_world_player, which sets sm_refCount to 0 so later SMList reads keep that
 * result. Skill slots, equipment wearing and upgrades change local state and send comma-separated
 * strings through NormalEquipSys, while level changes refresh stats and notify the UI through
 * dotaClient.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class normalRoleBase
{
	public job_ID job;
	public int lvl;
	public int exp;
	public string nickName;
	/// <summary>
	/// Per-role stat block. Most methods read it, and refreshData overwrites its derived fields in
	/// place, so it must be set (for example by setRoleInfo) before any stat method runs.
	/// </summary>
	public roleBaseData prop;
	/// <summary>
	/// Multiplier from stamina to life used by both refresh paths. For example, fStamina 12 adds
	/// 120 life.
	/// </summary>
	public int stamina_to_life = 10;

	/// <summary>
	/// The constructor fills this list with four null slots so positions 0..3 can be assigned by
	/// index. setSkillList clears it and appends instead.
	/// </summary>
	public List<skillData> list_skill;	// 技能list
	/// <summary>
	/// Seven slots indexed by (int)equip_pos, written by setEquip and read by getEquip.
	/// </summary>
	public equipBase[] list_equip;		// 装备list
	public int bornTime;

	/// <summary>
	/// Appended to the display name and used as the index into the ';'-separated steps of
	/// prop.upgrageCfg.
	/// </summary>
	public int qualityLvl = 0;
	/// <summary>
	/// Selects the star scaling config. When this role is a fate condition, its star is also the t
	/// in the fate value formula.
	/// </summary>
	public int star = 0;
	public int soul = 0;
	/// <summary>
	/// Fate conditions in _jude_sm_active require this to be true on the condition role.
	/// </summary>
	public bool is_call;
    bool is_Captain;
    /// <summary>
    /// When true, fate activation is read from world_player_sm instead of from team lookups.
    /// </summary>
    public bool is_world_palyer;
	//---------------------add 2015.1.5
	// 休息，出战
	public babyState State = babyState.baby_rest;

	//---------------


    List<roleProp> list_SM_prop = new List<roleProp>();
	/// <summary>
	/// Rebuilt by _calc_sm_list or clac_SM_list_for_world_player. Its active entries feed
	/// list_SM_prop.
	/// </summary>
	List<SMBase> list_SM = new List<SMBase>();
	/// <summary>
	/// Underscore-separated fate IDs, parsed by _is_in_string for world players.
	/// </summary>
	public string world_player_sm= "0";
	/// <summary>
	/// While 0, SMList returns list_SM as it stands instead of recomputing it.
	/// clac_SM_list_for_world_player sets it to 0 so its team-based result survives later reads.
	/// </summary>
	public int sm_refCount = 1;
    public string extra = string.Empty;//零时数据
    public int yz_blood = -1;
    public int Union_Blood = -1;

    public Dictionary<int, int> PkRealID_Star = new Dictionary<int, int>();//pk的是real_ID 和等级
    public Dictionary<int, int> PkRealID_Quality = new Dictionary<int, int>();
	public bool is_xhb_on;
    /// <summary>
    /// Counts read by InitMaterialsEquipValue. Each count multiplies the per-unit property values
    /// of that item.
    /// </summary>
    public Dictionary<int, int> MaterialsEquip = new Dictionary<int, int>();//原料装备（ID-数量）

	/// <summary>
	/// One entry per equipment slot. An item's EquipPosition minus one is its index, and indexes 0
	/// and 1 are the hand slots handled specially by OnNormalEquip_Baby.
	/// </summary>
	public List<NormalEquipBase> NormalEquipList = new List<NormalEquipBase>();//普通装备 英雄有
    
	// 构造
	public normalRoleBase()
	{
		// One slot per equip_pos value, because setEquip uses the position as the array index.
		list_equip = new equipBase[7];
		list_skill = new List<skillData>(4);
		// The capacity passed to the List constructor does not create elements, so the nulls are
		// added here to make list_skill[pos] assignments valid.
		for(int pos = 0; pos < 4; ++pos)
			list_skill.Add(null);
		// Pre-filled with nulls because OnNormalEquip_Baby and OffNormalEquip_Baby write slots by
		// index.
		for (int i = 0; i < NormalEquipSys.Ins.MaxNumEquip; i++)
		{
			NormalEquipList.Add(null);
		}
	}

	public string uuid 
	{
		// Because get_real_id returns 0 for the local player's own object, that object's uuid is
		// "0".
		get{return get_real_id().ToString();}
	}

	public bool isCaptain
	{
        get { return is_Captain;}
        set { is_Captain = value; }
	}

	public string NickName 
	{
		get
		{
			// For example, nickName "Ling" with qualityLvl 2 reads as "Ling+2". The setter stores
			// the raw name.
			if(qualityLvl == 0) {
				return nickName;
			}
			return nickName + "+" + qualityLvl;
		}
		set
		{ nickName = value;}
	}
	// 重新计算一下 宿命列表
	public List<SMBase> SMList
	{
		get
		{
            // With sm_refCount non-zero, every read rebuilds list_SM through _calc_sm_list. That
            // rebuild leaves the list untouched when no config exists for this role.
            if (sm_refCount == 0)
            {
                return list_SM;
            }
            _calc_sm_list();
			return list_SM;
		}
	}

	// 重新计算一下 宿命属性
	public List<roleProp> SM_PROP
	{
		get
		{
            // Reading SMList first brings list_SM up to date before the props are summed. Each
            // access to SM_PROP repeats both rebuilds, so loops that use SM_PROP.Count and
            // SM_PROP[i] recompute on every step.
            List<SMBase> l = SMList;
			_calc_sm_prop();	
			return list_SM_prop;
		}
	}

    
	// 发给服务器的宿命列表信息
	public string c_get_SM_info()
	{
		// Builds "realId:id1_id2" from the active fates. For example, real id 105 with active
		// fates 7 and 9 gives "105:7_9", and no active fate gives "105:0".
		string info = string.Empty;
		info += get_real_id();
		List<SMBase> l_sm = new List<SMBase>();
		List<SMBase> list = SMList;
		int count = list.Count;
		for(int i = 0 ; i < count ; ++ i)
		{
			SMBase sm = list[i];
			if(sm.is_active)
			{
				l_sm.Add(sm);
			}
		}
		int len = l_sm.Count;
        if (len == 0)
        {
            info += ":0";
        }
		for(int i = 0 ; i < len ; ++ i)
		{
			// The first ID follows a colon and later IDs follow underscores, so the empty case and
			// the loop never both add a separator.
			if(i == 0)
				info += ":";
			else
				info += "_";
			SMBase sm = l_sm[i];
			info += sm.refData.ID;
		}
        
		return info;
	}

    void _calc_sm_prop()
	{
		// Clearing first keeps totals from carrying over between reads. Only active fates
		// contribute.
		list_SM_prop.Clear();
		int count = list_SM.Count;
		for(int i = 0 ; i < count ; ++ i)
		{
			SMBase sm = list_SM[i];
			if(!sm.is_active)
				continue;
			_add_sm_prop_to_list(sm.SMprop ,list_SM_prop);
		}
        _calc_real_prop_value();
	}

    /// <summary>
    /// Turns each summed percentage into a flat amount of the base stat. For example, base life
    /// 2000 with prop_value 5 gives real_value 100. The base comes from get_base_prop (level,
    /// quality and star only), so these amounts do not grow with equipment or artifacts.
    /// Unsupported prop ids get 0 and an error log.
    /// </summary>
    void _calc_real_prop_value()
    {
        roleBaseData prop = get_base_prop();
        string n = prop.Name;
        int count = list_SM_prop.Count;
        for (int i = 0; i < count; ++i)
        {
            roleProp p = list_SM_prop[i];
            if(p.prop_id == xdRolePropSpc.enuXdRoleProp.rpHealth)
            {
                p.real_value = prop.life * p.prop_value;
				p.real_value /= 100;
            }
            else if (p.prop_id == xdRolePropSpc.enuXdRoleProp.rpMagicAttack)
            {
                p.real_value = prop.skillAttack * p.prop_value;
				p.real_value /= 100;
            }
            else if (p.prop_id == xdRolePropSpc.enuXdRoleProp.rpAttack)
            {
                p.real_value = prop.normalAttack * p.prop_value;
				p.real_value /= 100;
            }
            else if (p.prop_id == xdRolePropSpc.enuXdRoleProp.rpDefense)
            {
                p.real_value = prop.phyDefense * p.prop_value;
				p.real_value /= 100;
            }
            else if (p.prop_id == xdRolePropSpc.enuXdRoleProp.rpMagicDefense)
            {
                p.real_value = prop.magicDefense * p.prop_value;
				p.real_value /= 100;
            }
            else
            {
                p.real_value = 0;
                Debug.LogError("宿命系统未配置该属性" + p.prop_id);
            }
        }
    }

	// 通过属性类型 获取 真实属性数值
	public float get_SM_prop_by_prop_type(xdRolePropSpc.enuXdRoleProp ty)
	{
		// Reading SM_PROP refreshes list_SM_prop before the lookup. A type that no active fate
		// provides yields 0.
		List<roleProp> list = SM_PROP;
		roleProp p= _get_prop(list_SM_prop , ty);
		if(p == null)
			return 0;
		return p.real_value;
	}
	void _add_sm_prop_to_list(roleProp p,List<roleProp> list)
	{
		// The first fate of a type is copied into a new roleProp, so the SMBase's own SMprop is
		// not changed by later sums. Later fates of the same type add their prop_value to that
		// copy, which keeps one entry per type.
		roleProp _p = _get_prop(list_SM_prop , p.prop_id);
		if(_p == null)
		{
			roleProp new_p = new roleProp();
			new_p.prop_id = p.prop_id;
			new_p.prop_value = p.prop_value;
			new_p.real_value = p.real_value;
			list_SM_prop.Add(new_p);
		}
		else
		{
			_p.prop_value += p.prop_value;
		}
	}
	roleProp _get_prop(List<roleProp> list, xdRolePropSpc.enuXdRoleProp p)
	{
		// Linear search by prop id. Returns the first match or null.
		int count = list.Count;
		for(int i = 0 ; i < count ; ++ i)
		{
			roleProp prop = list[i];
			if(prop.prop_id == p)
			{
				return prop;
			}
		}
		return null;
	}
	void _calc_sm_list()
	{
		// 自己作为j_id
		roleSMCfg sm = SMSys.Ins.getRoleToSM(prop.real_id);
		if(sm == null)
			return;
		list_SM.Clear();
		int count = sm.list_id.Count;
		for(int i = 0 ; i < count ; ++ i)
		{
			int id = sm.list_id[i];
			SMDate cfg = SMSys.Ins.getCfg(id);
			if(cfg == null)
			{
				Debug.LogError("宿命配置错误" + id);
				continue;
			}
			// 确保用j_id参加计算
			SMBase _sm = new SMBase();
			_sm.refData = cfg;
			// prop_value stays at its default when the first condition role is not found by
			// teamMgr.
			_sm.SMprop.prop_id = (xdRolePropSpc.enuXdRoleProp)cfg.prop_id;

			normalRoleBase jRole = teamMgr.Ins.get_role_or_xhb_by_real_id(cfg.list_condition[0].real_id);
			if(jRole != null)
			{
				int lvl = jRole.star;
				// Triangular growth with the condition role's star. For example, baseValue 10,
				// qttValue 4 and star 3 give 10 + 3*2*4/2 = 22.
				_sm.SMprop.prop_value = cfg.baseValue + lvl * (lvl - 1) * cfg.qttValue / 2f;
			}
			list_SM.Add(_sm);
		}

		// Activation runs after every entry is built, because it walks the finished list_SM.
		_jude_sm_active();
	}

	// 根据当前的队伍来 满足自己的宿命列表
	public string clac_SM_list_for_world_player(List<normalRoleBase> team)
	{
        // Uses get_real_id, so the local player's own object looks up config id 0. Returns an
        // empty string when no config exists or no fate is active.
        string play_name = prop.Name;

		// 自己作为j_id
		roleSMCfg cfg = SMSys.Ins.getRoleToSM(get_real_id());
		if(cfg == null)
			return string.Empty;
		list_SM.Clear();
		int count = cfg.list_id.Count;
		for(int i = 0 ; i < count ; ++ i)
		{
			int id = cfg.list_id[i];
			SMDate date = SMSys.Ins.getCfg(id);
			if(date == null)
			{
				Debug.LogError("宿命配置错误" + id);
				continue;
			}
			// 确保用j_id参加计算
			SMBase sm = new SMBase();
			sm.refData = date;
			sm.SMprop.prop_id = (xdRolePropSpc.enuXdRoleProp)date.prop_id;
			list_SM.Add(sm);
		}

        // 每一条宿命建立好后，对其条件进行判断
        int m = list_SM.Count;
        for (int i = 0; i < m; ++i)
        {
            SMBase one_fate = list_SM[i];
            int n = one_fate.refData.list_condition.Count;
            bool act = true;
            for (int j = 0; j < n; ++j)
            {
                smRoleCondition condition = one_fate.refData.list_condition[j];
                // The returned star doubles as the presence test: -1 means the role is not in the
                // team, and star 0 still counts as present.
                int t = _is_in_list(team,condition.real_id);
                
                if(t < 0)
                {
                    act = false;
                    break;
                }
                // Recomputed for each condition, so the value that stays is the one from the last
                // condition's star. For example, base 10, qtt 4 and last star 2 give 14.
                one_fate.SMprop.prop_value = one_fate.refData.baseValue + t * (t - 1) * one_fate.refData.qttValue / 2f;
            }
            one_fate.is_active = act;
        }
		
		string re = string.Empty;
		int temp = 0;
		// 保存有效的宿命
		for(int i = 0 ; i < m; ++ i)
		{
			SMBase one_fate = list_SM[i];
			if(one_fate.is_active)
			{
				if(temp > 0)
				{
					re += "_";
				}
				re += one_fate.refData.ID;
				temp ++;
			}
		}
		// Freezing the list stops SMList from replacing this team-based result with the
		// teamMgr-based one.
		sm_refCount = 0;
		return re;
	}
	
	// 判断该real_id的英雄星级是多少，没有就弹出-1
	int _is_in_list(List<normalRoleBase> list, int real_id)
	{
		// Null team entries are skipped. The first role whose real id matches gives its star.
		int count = list.Count;
		for(int i = 0 ; i < count ; ++ i)
		{
			normalRoleBase rl = list[i];
			if(rl != null && real_id == rl.get_real_id())
			{
				return rl.star;
			}
		}

		return -1;
	}

	void _jude_sm_active()
	{
		int cc = list_SM.Count;
		for(int c_i = 0; c_i < cc; ++c_i)
		{
			SMBase sm = list_SM[c_i];
            // For world players, a fate is switched on when its ID appears in world_player_sm.
            // This branch does not switch anything off.
            if (is_world_palyer)
            {
                if (_is_in_string(sm.refData.ID ,world_player_sm))
                {
                    sm.is_active = true;
                }
            }
            else
            {
                // Every condition role must exist, be called, and have quality at least
                // cond.quality. The first failure sets the fate inactive and stops checking. An
                // empty condition list leaves is_active unchanged.
                int count = sm.refData.list_condition.Count;
                for (int i = 0; i < count; ++i)
                {
                    smRoleCondition cond = sm.refData.list_condition[i];
                    normalRoleBase role = teamMgr.Ins.get_role_or_xhb_by_real_id(cond.real_id);
                    if (role != null)
                    {
                        // 添加品质判断
                        if (role.is_call && role.prop.quality >= cond.quality)
                        {
                            sm.is_active = true;
                        }
                        else
                        {
                            sm.is_active = false;
                            break;
                        }
                    }
                    else
                    {
                        sm.is_active = false;
                        break;
                    }
                }
            }

		}
	}
    public bool _is_in_string(int c , string s)
    {
        // An empty string has no IDs. Otherwise each underscore-separated part goes through
        // Convert.ToInt32, which throws FormatException on non-numeric text. For example, c 9 with
        // "7_9" returns true.
        if (s == string. Empty)
            return false;
        string[] cs = s.Split('_');
        int l = cs.Length;
        for (int i = 0; i < l; ++i)
        {
            int num = Convert.ToInt32(cs[i]);
            if (c == num)
            {
                return true;
            }
        }
        return false;
    }

	public roleBaseData get_base_prop()
	{
		// Works on a fresh object, so prop itself is never changed here. For material roles only
		// ID is set and every other field keeps its default.
		roleBaseData r = new roleBaseData();
		r.ID = prop.ID;
        if (!is_can_calc_prop())
        {
            return r;
        }
        // Level and quality values are computed first, then star scaling is added on top through
        // the overload that takes a data object.
        helpFunction.calcRoleAttribute_only_lvl_q_SB(ref r, qualityLvl, lvl);
        apply_star_prop_to_role(r);
        return r;
	}

	// 切换队长
	public void un_Captain()
	{
		isCaptain = false;
	}

	public void on_xhb()
	{
		is_xhb_on = true;
	}
	
	public void off_xhb()
	{
		is_xhb_on = false;
	}

	public int get_real_id()
	{
		// The local player's own role object reports 0 instead of its table real id, and uuid and
		// the network strings inherit this.
		if(this == dotaClient.Ins.theMe)
			return 0;
		return prop.real_id;
	}

	// 得到角色的职业
	public string getRaceName()
	{
		// Races 0..6 index the description table. Any other value returns the error text.
		if (prop.race > 6 || prop.race < 0)
		{
			return UIStringMag.inst.errorRace;
        }
        return UIStringMag.inst.UI_RoleRace_to_des[prop.race];
	}

	public void Release()
	{
		// Releases the stat block, skills and legacy equipment. NormalEquipList entries are not
		// touched here.
		if (prop != null)
			prop.Release();
		for (int i = 0, count = list_skill.Count; i < count; ++i)
		{
			if (list_skill[i] != null)
				list_skill[i].Release();
		}

		for (int i = 0, count = list_equip.Length; i < count; ++i)
		{
			if (list_equip[i]!=null)
			list_equip[i].Release();
		}
	}
	//记得手动释放缓存
	~normalRoleBase()
	{//手动释放缓存提高效率
		// Runs on the garbage collector's finalizer. It only drops references and does not call
		// Release.
		this.prop = null;
		for (int i = 0, count = list_skill.Count; i < count; ++i)
		{
			list_skill[i] = null;
		}
		list_skill.Clear();
		list_SM.Clear();
		list_SM_prop.Clear();
		this.list_skill = null;
		this.list_SM = null;
		this.list_SM_prop = null;
	}
	// 设置 等级
	public void setLvl(int l)
	{
		lvl = l;
	}

	// 取得技能 根据 ID
	public skillData get_skill_by_id(int id)
	{
		// Empty slots are skipped. Returns the first skill with a matching ID, or null.
		for(int i = 0 ; i < list_skill.Count ; ++ i)
		{
			skillData skill= list_skill[i];
			if(skill == null || skill.ID != id)
			{
				continue;
			}
			return skill;
		}
		return null;
	}

	public void setEquip(int equipID, int lvl)
	{
		// The created equipment goes into the slot named by its own data.pos, replacing whatever
		// was there. A failed creation only logs.
		equipBase equip = helpFunction.createEquip_l(equipID, lvl);
		if (equip != null)
		{
			list_equip[(int)equip.data.pos] = equip;
			if (equip.data.pos == equipDefine.equip_pos.ep_clothes)
			{
			}
		}
		else
		{
			Debug.LogError("can not find the equip id:  " + equipID);
		}
	}

    //神器属性影响的地方 先加
	public void apply_god_equip_prop_first(List<roleProp> total)
	{
		// Only the four primary attributes are handled here. Running this before the conversions
		// in refreshData lets artifact strength, agility, wit and stamina flow into derived stats.
		// Other ids are ignored.
		int count = total.Count;
		for (int i = 0; i < count; ++i)
		{
			roleProp p = total[i];
			int val = (int)p.prop_id;
			switch (p.prop_id)
			{
			case xdRolePropSpc.enuXdRoleProp.epe_strength:
				{
					prop.fStrength += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.epe_agile:
				{
					prop.fAgile += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.epe_wit:
				{
					prop.fWit += p.prop_value;
					break;
				}
            case xdRolePropSpc.enuXdRoleProp.eps_Stamina:
                {
                    prop.fStamina += p.prop_value;
                    break;
                }
			default:
				break;
			}
		}
	}

    void apply_star_prop_to_role()
    {
		// Adds a star share of each level-scaled stat to prop in place. f = modfiy/100, so modfiy
		// 20, pLvlBase 100, pLvlAdd 10 and lvl 5 add (100+50)*0.2 = 30 life. A missing config only
		// logs.
		starPropCfg cfg = babyConfig.Ins.get_star_prop_cfg(star);

		if (cfg != null)
        {
			float f = cfg.modfiy/100f;
			prop.life += (prop.p_life.pLvlBase + prop.p_life.pLvlAdd * lvl)*f;
			prop.normalAttack += (prop.p_attack.pLvlBase + prop.p_attack.pLvlAdd * lvl)*f;
			prop.skillAttack += (prop.p_magicAttack.pLvlBase + prop.p_magicAttack.pLvlAdd * lvl)*f;
			prop.phyDefense += (prop.p_phyDefance.pLvlBase + prop.p_phyDefance.pLvlAdd * lvl)*f;
			prop.magicDefense += (prop.p_magicDefance.pLvlBase + prop.p_magicDefance.pLvlAdd * lvl)*f;
        }
        else
        {
            Debug.LogError("该星级为错误： " + star);
        }
    }

	void apply_star_prop_to_role(roleBaseData p)
    {
		// Same scaling as the parameterless version, but it writes into the given object.
		// get_base_prop uses this to avoid touching prop.
		starPropCfg cfg = babyConfig.Ins.get_star_prop_cfg(star);

		if (cfg != null)
        {
			float f = cfg.modfiy/100f;
			p.life += (p.p_life.pLvlBase + p.p_life.pLvlAdd * lvl) * f;
			p.normalAttack += (p.p_attack.pLvlBase + p.p_attack.pLvlAdd * lvl) * f;
			p.skillAttack += (p.p_magicAttack.pLvlBase + p.p_magicAttack.pLvlAdd * lvl) * f;
			p.phyDefense += (p.p_phyDefance.pLvlBase + p.p_phyDefance.pLvlAdd * lvl) * f;
			p.magicDefense += (p.p_magicDefance.pLvlBase + p.p_magicDefance.pLvlAdd * lvl) * f;
        }
        else
        {
            Debug.LogError("该星级为错误： " + star);
        }
	}

    //神器特有的
	public void apply_god_equip_prop_second(List<roleProp> total)
	{
		// Second artifact pass, run after the attribute conversions. These flat bonuses are added
		// to derived stats directly, so conversions never scale them. rpRotSpeed matches a case
		// but changes nothing.
		int count = total.Count;
		for (int i = 0; i < count; ++i)
		{
			roleProp p = total[i];
			int val = (int)p.prop_id;
			switch (p.prop_id)
			{//基本属性就是最上面的了，这里只是附加属性
			case xdRolePropSpc.enuXdRoleProp.rpHealth:
				{
					prop.life += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpHealthRecv:
				{
					prop.lifeRec += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpMana:
				{
					prop.magic += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpManaRecv:
				{
					prop.magicRec += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpRotSpeed:
				{
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpWalkSpeed:
				{
					prop.moveSpeed += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpDefenseSpPre:
				{
					prop.phyDefense_strike += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpMagicDefenseSpPre:
				{
					prop.magicDefense_strike += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpAttack:
				{
					prop.normalAttack += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpNoAttack:
				{
					prop.life += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpAttackCDTime:
				{
					prop.attackSpeed += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpAttackDblPre:
				{
					prop.critValue += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpAttackDblHitPre:
				{
					prop.critProb += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpDefense:
				{
					prop.phyDefense += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpMagicDefense:
				{
					prop.magicDefense += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpDodgePre:
				{
					prop.dodgeProb += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpHealthStealPre:
				{
					prop.lifeGet += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpShield:
				{
					prop.shield += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpAiView:
				{
					prop.attackRange += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpHealthRecvPre:
				{
					prop.lifeRecPer += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpRealDefensePre:
				{
					prop.realDefense += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpSkillCDReducePre:
				{
					prop.CDReduce += p.prop_value;
					break;
				}
			case xdRolePropSpc.enuXdRoleProp.rpMagicAttack:
				{
					prop.skillAttack += p.prop_value;
					break;
				}
                default:
                    break;
			}
		}
	}


	// 所有属性重新计算
	public void refreshData_no_godEquip()
	{
		// A lighter refresh: level and quality recalculation and attribute conversions only. Star
		// scaling, artifacts, fate, equipment bonuses and RefreshPropertyMap are not applied.
		// Material roles return unchanged.
		if (!is_can_calc_prop())
        {
            return;
        }
		helpFunction.calcRoleAttribute_only_lvl_q_SB(ref prop, qualityLvl, lvl);

		roleBaseData bProp = roleDataDB.Ins.getRoleByID((int)prop.ID);

		// With f at 0, the hero-type branches add nothing to normalAttack.
		float f = 0f;
		if (prop.hero_type == heroType.ht_agile)
		{
			prop.normalAttack = prop.normalAttack + prop.fAgile*f;
		}
		else if (prop.hero_type == heroType.ht_strength)
		{
			prop.normalAttack = prop.normalAttack + prop.fStrength*f;
		}
		else if (prop.hero_type == heroType.ht_wit)
		{
			prop.normalAttack = prop.normalAttack + prop.fWit*f;
		}

		// Conversions: agility adds to normalAttack 1:1. Strength adds critProb through agileCalc,
		// phyDefense 1:1 and magicDefense at half rate. Wit adds CDReduce through agileCalc,
		// skillAttack 1:1 and magicDefense at half rate. For example, strength 40 gives +40
		// phyDefense and +20 magicDefense.
		float crit = agileCalc.Ins.calc_agile_to_dodge(prop.fAgile);
		prop.normalAttack += 1.0f*prop.fAgile;
		prop.critProb += agileCalc.Ins.calc_agile_to_dodge(prop.fStrength);
		prop.phyDefense += 1.0f*prop.fStrength;
		prop.magicDefense += 0.5f*prop.fStrength;

		prop.CDReduce += agileCalc.Ins.calc_agile_to_dodge(prop.fWit);
		prop.skillAttack += 1.0f*prop.fWit;
		prop.magicDefense += 0.5f*prop.fWit;

		prop.life += prop.fStamina*stamina_to_life;
	}
    
    public bool is_can_calc_prop()
    {
        // Material roles have no computed stats, so both refresh paths and get_base_prop stop
        // early for them.
        if (prop.role_type==roleType.RT_CAILIAO)
        {
            return false;
        }

        return true;
    }

	// 所有属性重新计算
    public void refreshData(List<godEquipBase> list_gods)
	{
        // The order matters. The level and quality recalculation rewrites the base values first,
        // so every later step adds onto fresh numbers. Star scaling and primary artifact
        // attributes come before the conversions. Flat artifact bonuses, fate amounts, material
        // bonuses and normal equipment follow, and RefreshPropertyMap runs last on the finished
        // values.
        if (!is_can_calc_prop())
        {
            return;
        }

		//roleProp等级属性重算
		helpFunction.calcRoleAttribute_only_lvl_q_SB(ref prop, qualityLvl, lvl);

        apply_star_prop_to_role();

		//先加装备属性//装备属性不用公式 直接加 装备属性是什么就是什么

		List<roleProp> total = godEquipSys.Ins.get_god_equips_prop(list_gods);

		apply_god_equip_prop_first(total);

		roleBaseData bProp = roleDataDB.Ins.getRoleByID((int)prop.ID);

		float f = 0f;
		if(prop.hero_type == heroType.ht_agile)
		{
			prop.normalAttack = prop.normalAttack + prop.fAgile*f;
		}else if(prop.hero_type == heroType.ht_strength)
		{
			prop.normalAttack = prop.normalAttack + prop.fStrength*f;
		}else if(prop.hero_type == heroType.ht_wit)
		{
			prop.normalAttack = prop.normalAttack + prop.fWit*f;
		}

		float crit = agileCalc.Ins.calc_agile_to_dodge(prop.fAgile);
		prop.normalAttack += 1.0f*prop.fAgile;  //敏捷->身法 //附加属性的物理攻击要算上敏捷的
		prop.critProb += agileCalc.Ins.calc_agile_to_dodge(prop.fStrength);
		prop.phyDefense += 1.0f*prop.fStrength;//力量->物理防御
		prop.magicDefense += 0.5f*prop.fStrength;//力量->魔法防御

		prop.CDReduce += agileCalc.Ins.calc_agile_to_dodge(prop.fWit);
		prop.skillAttack += 1.0f*prop.fWit;
		prop.magicDefense += 0.5f*prop.fWit;
		prop.life += prop.fStamina*stamina_to_life;

		//神器增加属性//神器属性会受到影响
		apply_god_equip_prop_second(total);

		// Fate amounts come from get_base_prop, so they do not depend on the bonuses already added
		// above.
		InitProp();
        InitMaterialsEquipValue();
        InitNormalEquipPropty();
		prop.RefreshPropertyMap();
	}

	// 取得该位置的装备
	public equipBase getEquip(equipDefine.equip_pos type)
	{
		// Returns null for an empty slot.
		return list_equip[(int)type];
	}

	public void setSkill(int pos, int uuid, int id, int q, int lvl)
	{
		// An unknown skill ID only logs and leaves the slot as it was. pos must lie inside the
		// current list, which is 0..3 after construction.
		skillData data = skillsDB.Ins.getSkill(id);
		if (data == null)
		{
			Debug.LogError("不能找到技能 " + id);

			return;
		}
		int ss = this.lvl;
		
		skillData skill=helpFunction.createSkill(data, q, lvl);
		// Links the skill back to its owning role. addSkill does not set this link.
		skill.refMain = this;
		skill.uuid = uuid;
		list_skill[pos] = skill;
	}
	public void addSkill(int uuid, int id, int q, int lvl)
	{
		// Appends after any existing slots instead of filling a position.
		skillData data = skillsDB.Ins.getSkill(id);
		
		
		
		skillData skill = helpFunction.createSkill(data, q, lvl);
		skill.uuid = uuid;
		list_skill.Add(skill);
	}
	public void setSkillList(List<int> skills)
	{
		// A null list leaves the skills unchanged. Clear also removes the four placeholder slots,
		// so the list length becomes the number of IDs. Every added skill gets uuid 100, the
		// role's quality and the role's level.
		if (skills == null)
			return;
		list_skill.Clear();
		int pos = 0;
		int sss = 100;
		foreach (int id in skills) 
		{
			addSkill(sss, id, prop.quality, lvl);
		}
	}
	// 根据 roleId  和 等级  来设置角色信息
	public void setRoleInfo(int roleID, int lvl)
	{
		// Replaces prop with the table entry for roleID and recomputes its stats for the given
		// level with quality 1.
		this.lvl = lvl;
		prop = roleDataDB.Ins.getRoleByID(roleID);
		helpFunction.calcRoleAttribute(prop, 1, lvl);
	}

	public skillData getRoleSkill(int id)
	{
		// Null slots are skipped. Returns the first match or null.
		foreach (skillData s in list_skill)
		{
			if (s != null && s.ID == id)
			{
				return s;
			}
		}
		return null;
	}
	public int getSkillPos(int id)
	{
		// The index counts null slots too, so it matches the positions used by setSkill and
		// installSkill. Returns -1 when the skill is absent.
		int l = 0;
		foreach (skillData s in list_skill)
		{
			if (s != null && s.ID == id)
			{
				return l;
			}
			++l;
		}
		return -1;
	}


	// 安装技能
	public void installSkill(int pos, int uuid)
	{
		// The pack item is read before it is deleted so its skill data can still be installed.
		itemPackObj<skillData> skillObj=itemPackMgr.Ins.findSkillItem(uuid);
		itemPackMgr.Ins.deleteSkillItem(uuid);
		
		installSkill(pos, skillObj.item_data);
	}
	
	public void installSkill(int pos, skillData skill)
	{
		// An occupied slot is first returned to the pack, so no skill is lost on replacement.
		if (list_skill[pos] != null)
		{
			//增加替换机制
			unInstallSkill(pos);
		}
		list_skill[pos]=skill;
	}

	public void unInstallSkill(int pos)
	{
		// The slot must be non-null. The skill is wrapped with its own uuid, added to the pack's
		// skill list, and the slot is left empty.
		itemPackObj<skillData> skillObj =new itemPackObj<skillData>();
		skillObj.uuID=list_skill[pos].uuid;
		skillObj.item_data=list_skill[pos];
		list_skill[pos]=null;
		itemPackMgr.Ins.list_skills.Add(skillObj);
	}

	public int addExp(int add_exp)
	{
		// Loops until the gain is used up or getLvl_needExp reports no further level (needExp <=
		// 0). For example, need 100, exp 70 and gain 50: dt 30 levels up with 20 left. If the next
		// need is 150, dt 150 > 20, so exp becomes 20 and add_exp drops below zero, ending the
		// loop.
		while (add_exp > 0)
		{
			int needExp = roleDataDB.Ins.getLvl_needExp(lvl);
			if (needExp <= 0)
			{
				// 满级
				break;
			}
			int dt = needExp - exp;
			if (dt > add_exp)
			{
				exp += add_exp;
				add_exp -= dt;
			}
			else
			{
				// 升级
				add_exp -= dt;
				int nlvl = lvl + 1;
				// Each level-up resets exp to 0 and calls _doLvlUp, which refreshes stats at the
				// new level.
				exp = 0;
				_doLvlUp(nlvl);
			}
		}
        // The detail UI is updated only for the local player's own object, but the baby update
        // message is sent for every role. The return value is always 0.
        if (this == dotaClient.Ins.theMe)
        {
            dotaClient.Ins.theMe.updateDetailToUI();
        }
        dotaClient.Ins.theMe.send_ui_msg_baby_update();
		return 0;

	}
	protected virtual void _doLvlUp(int l)
	{
		// Overridable level-up step. It sets the level and refreshes stats with a null artifact
		// list.
		lvl = l;
		int tp_lvl = lvl;
		int count = list_skill.Count;
		for(int i = 0 ; i < count ; ++ i)
		{
			skillData skill = list_skill[i];
			if(skill == null)
				continue;
			if(skill.isOpen)
			{
			}
		}
		refreshData(null);
		Debug.Log("宝宝升级了,宝宝ID： " + uuid);
	}

	public void netCallBabyLvlUp(int upLvl)
	{
		// Level change coming from the network. Stats are refreshed with the current artifact list
		// before FIGHT_BABY_UPDATE is broadcast, so listeners read the new values.
		lvl = upLvl;
		refreshData(godEquipSys.Ins.list_equips);
		gameEventCenter.Broadcast(gameEventCenter.FIGHT_BABY_UPDATE);
    }



	public bool _init_equipList(IDictionary equipList)
	{
		// Returns true without reading the dictionary.
		return true;
	}

	bool _init_equip_pos(int pos, IDictionary equip)
	{
		// Reads the "id" and "level" keys and builds the equipment through setEquip.
		int id = Convert.ToInt32(equip["id"]);
		int equip_lvl = Convert.ToInt32(equip["level"]);
		int equip_q = Convert.ToInt32(equip["qlt"]);

		setEquip(id, equip_lvl);

		return true;
	}

	public bool _init_skillList(IDictionary skillList)
	{
		// Keys "1".."4" map to slots 0..3. Afterwards both skill-open rules run, and each returns
		// early for the wrong role type, so only one applies.
		IDictionary skillDt = (IDictionary)skillList["1"];
		_init_skill_pos(0, skillDt);

		skillDt = (IDictionary)skillList["2"];
		_init_skill_pos(1, skillDt);


		skillDt = (IDictionary)skillList["3"];
		_init_skill_pos(2, skillDt);

		skillDt = (IDictionary)skillList["4"];
		_init_skill_pos(3, skillDt);
        judge_baby_skills();
        judge_zhujue_skills();
		return true;
	}

	bool _init_skill_pos(int pos, IDictionary skill)
	{
		int id = Convert.ToInt32(skill["id"]);
		int level = Convert.ToInt32(skill["level"]);
		int q = Convert.ToInt32(skill["qlt"]);
		// The skill ID is also used as its uuid.
		setSkill(pos, id, id, q, level);

		return true;
	}
    public void updateDetailToUI()
    {
        // Only updates when the account manager and its MeInfo exist.
        if (accInfoMgr.Ins && accInfoMgr.Ins.MeInfo != null)
        {
            accInfoMgr.Ins.MeInfo.updateInfo();
        }
    }

/*
 * 
 全部技能品质总和*100，除100给系数。
取全部技能等级总和

战力 ＝（单位攻击伤害（物理攻击*攻击速度））+ （防御+气血*20%+魔法攻击暂时改为技能攻击+暴击几率*10%+闪避几率*10%+技能cd减缩*10%+气血回复*10%+（暴击伤害-100）*10%+气血伤害暂时改为噬魂+韧性*10%+坚韧*10%））×（1+技能系数）+（技能等级总和）
 */

    public int baseFight()
    {
        // q is the sum of skill qualities divided by 100, and l is the sum of skill levels. Attack
        // is weighted by attackSpeed/100, and the bracket adds weighted defensive and secondary
        // stats. The total is scaled by (1+q) and l is added, then truncated to int. For example,
        // qualities 3 and 4 with levels 5 and 6 give q 0.07 and l 11.
        float q = 0;
        float l = 0;
        foreach (skillData s in list_skill)
        {
            if (s == null)
            {
                continue;
            }
            int ll = s.lvl;
            int qq = s.quality;
            l += ll;
			q += qq;
        }
		q/=100;
        float power = (prop.normalAttack*(prop.attackSpeed/100f) + (prop.phyDefense + prop.magicDefense + prop.life*0.2f + prop.skillAttack + prop.critProb*0.1f + prop.dodgeProb*0.1f + prop.CDReduce*0.1f + prop.lifeRec*0.1f + (prop.critValue - 100)*0.1f + prop.lifeGet*0.1f + prop.teancity*0.1f + prop.magicDefense_strike + prop.phyDefense_strike)) * (1+q) + l;
        return (int)power;
    }

    /// <summary>
    /// The returned value equals baseFight(). Reading SM_PROP in the loop still rebuilds the fate
    /// lists as a side effect.
    /// </summary>
    public int getFight() //近战静态战力
    {
        float power = 0;
        float q = 0;
        float l = 0;
		foreach (skillData s in list_skill)
        {
            if (s == null)
            {
                continue;
            }
			int ll = s.lvl;
			int qq = s.quality;
			l += ll;
			q += qq;
		}
		q/=100;
		for(int i = 0; i < SM_PROP.Count; i++)
		{
			if(SM_PROP[i].prop_id == xdRolePropSpc.enuXdRoleProp.rpHealth)
			{
				power += SM_PROP[i].real_value*0.2f;
			}
			else if(SM_PROP[i].prop_id == xdRolePropSpc.enuXdRoleProp.rpAttack)
			{
				power += SM_PROP[i].real_value*(prop.attackSpeed/100f);
			}
			else if(SM_PROP[i].prop_id == xdRolePropSpc.enuXdRoleProp.rpMagicDefense)
			{
				power += SM_PROP[i].real_value;
			}
			else if(SM_PROP[i].prop_id == xdRolePropSpc.enuXdRoleProp.rpDefense)
			{
				power += SM_PROP[i].real_value;
			}
			else if(SM_PROP[i].prop_id == xdRolePropSpc.enuXdRoleProp.rpMagicAttack)
			{
				power += SM_PROP[i].real_value;
			}
		}
		power = baseFight();
		return (int)power;
    }

	/// <summary>
	/// Same computation as getFight. The result equals baseFight(), with the same side effect of
	/// rebuilding the fate lists.
	/// </summary>
	public int getPvpFight() //近战静态战力
	{
		float power = 0;
		float q = 0;
		float l = 0;
		foreach (skillData s in list_skill)
		{
			if (s == null)
			{
				continue;
			}
			int ll = s.lvl;
			int qq = s.quality;
			l += ll;
			q += qq;
		}
		q/=100;
		for(int i = 0; i < SM_PROP.Count; i++)
		{
			if(SM_PROP[i].prop_id == xdRolePropSpc.enuXdRoleProp.rpHealth)
			{
				power += SM_PROP[i].real_value*0.2f;
			}
			else if(SM_PROP[i].prop_id == xdRolePropSpc.enuXdRoleProp.rpAttack)
			{
				power += SM_PROP[i].real_value*(prop.attackSpeed/100f);
			}
			else if(SM_PROP[i].prop_id == xdRolePropSpc.enuXdRoleProp.rpMagicDefense)
			{
				power += SM_PROP[i].real_value;
			}
			else if(SM_PROP[i].prop_id == xdRolePropSpc.enuXdRoleProp.rpDefense)
			{
				power += SM_PROP[i].real_value;
			}
			else if(SM_PROP[i].prop_id == xdRolePropSpc.enuXdRoleProp.rpMagicAttack)
			{
				power += SM_PROP[i].real_value;
			}
		}
		power = baseFight();
		return (int)power;
	}
	// 根据技能个数来开启技能
	int _open_skill_by_count(int count)
	{
		// Closes every skill first, then opens non-null slots in order until count are open. For
		// example, count 2 with slots [A, null, B, C] opens A and B and returns 0. Returns -1 when
		// there are fewer non-null skills than count.
		int skill_count = count;
		int skill_list_count = list_skill.Count;
		int suc_count = 0;
		
		// 全部关闭
		for (int i = 0; i < skill_list_count; ++i)
		{
			skillData skill = list_skill[i];
			if(skill != null)
			{
				skill.isOpen = false;
			}
		}
		// 开启
		for (int i = 0; i < skill_list_count; ++i)
		{
			skillData skill = list_skill[i];
			if(skill == null)
				continue;
			skill.isOpen = true;
			suc_count ++;
			if(suc_count >= skill_count)
			{
				break;
			}
		}
		if(suc_count != skill_count)
		{
			return -1;
		}
		return 0;
	}
	// 根据品质来开启对应的技能
	public int judge_baby_skills()
	{
        // Main roles return 1 here and use judge_zhujue_skills instead. For others, the number of
        // open skills follows quality through get_skill_count_from_q.
        if (prop.role_type == roleType.RT_ROLE)
        {
            return 1;
        }
		int q = prop.quality;
		int skill_count = get_skill_count_from_q(q);
		// 开启对于技能个数
		_open_skill_by_count(skill_count);
		return 0;
	}
	public int get_skill_count()
	{
		// Counts only skills that are both present and open.
		int skill_list_count = list_skill.Count;
		int count = 0;
		for (int i = 0; i < skill_list_count; ++i)
		{
			skillData skill = list_skill[i];
			if(skill != null && skill.isOpen)
				count ++;
		}
		return count;
	}
	// 主角技能开启规则
	public int judge_zhujue_skills()
	{
		// Applies only to RT_ROLE and returns 1 for everything else. The open count comes from
		// config 10 by level. A missing config returns 0 and changes nothing.
		if (prop.role_type != roleType.RT_ROLE)
		{
			return 1;
		}
		zhujueSkillOpenCfg cfg = configDB.Ins.getConfig(10) as zhujueSkillOpenCfg;
		if(cfg == null)
		{
			return 0;
		}
		int skill_count = cfg.get_lvl_skill_count(lvl);
		_open_skill_by_count(skill_count);
		return 0;
	}

	    //为商城临时开启
	public void open_all_skill_for_sale()
	{
		// Opens every non-null slot regardless of the quality or level rules. A later
		// judge_baby_skills or judge_zhujue_skills call sets the counts again.
		int skill_list_count = list_skill.Count;
		int count = 0;
		for (int i = 0; i < skill_list_count; ++i)
		{
			skillData skill = list_skill[i];
			if(skill != null)
				skill.isOpen = true;
		}
	}

	// 每次品质的增加 角色的宝宝的类型（生命、防御、攻击）

	public void append_qualvl_prop()
	{
		// prop_per is in ten-thousandths. For example, 11000 gives per 1.1, which multiplies life,
		// both defenses and both attacks in place. A missing config logs and leaves stats
		// unchanged.
		qualityUpRule cfg = qualityUpRuleCfg.Ins.getRoleCfg(this);
		if(cfg == null)
		{
			Debug.LogError("角色配置等级配置错误： " + prop.quality + "_" + qualityLvl);
			return;
		}
		float per = Convert.ToSingle(cfg.prop_per) / 10000;
		//基础属性的比例提升
		prop.life *= per;
		prop.phyDefense *= per;
		prop.magicDefense *= per;
		prop.normalAttack *= per;
		prop.skillAttack *= per;
	}

	// 检查是否已经最高阶了

	public bool is_top_quality()
	{
        // Material roles count as top. Otherwise it is top when the current rule has no next rule.
        // A missing rule logs and returns false.
        if (prop.role_type == roleType.RT_CAILIAO)
        {
            return true;
        }
		qualityUpRule cfg = qualityUpRuleCfg.Ins.getRoleCfg(this);

		if(cfg == null)
		{
			Debug.LogError("角色配置等级配置错误： " + prop.quality + "_" + qualityLvl);
			return false;
		}
		qualityUpRule cfg_next = cfg.get_next_cfg();
		if(cfg_next == null)
		{
			return true;
		}		
		return false;
	}
	// 根据品质 获得技能格子的个数
	public int get_skill_count_from_q(int q)
	{
		// Quality 1 gives one skill, 3 gives two, 4 gives three and 5 gives four. Any other
		// quality, including 2, gives zero.
		if(q == 1 )
		{
			return 1;
		}
		else if(q == 3)
		{
			return 2;
		}
		else if(q == 4)
		{
			return 3;
		}
		else if(q == 5)
		{
			return 4;
		}
		return 0;
	}


	// 进阶需要的 id
	public List<int> get_quaUp_need()
	{
		// Returns null when the rule is missing, when already at the top rule, or when qualityLvl
		// has no step in upgrageCfg. The step at index qualityLvl is split on ',' and each entry
		// is parsed as an integer ID, with zeros dropped.
		List<int> need = new List<int>();
		qualityUpRule cfg = qualityUpRuleCfg.Ins.getRoleCfg(this);
		if(cfg == null)
		{
			Debug.LogError("角色配置等级配置错误： " + prop.quality + "_" + qualityLvl);
			return null;
		}
		qualityUpRule cfg_next = cfg.get_next_cfg();
		if(cfg_next == null)
		{
			Debug.LogError("已经是最高等级错误： " + prop.quality + "_" + qualityLvl);
			return null;
		}
		string[] ss = prop.upgrageCfg.Split(';');
		int ssl = ss.Length;
		if(qualityLvl > ssl - 1)
		{
			Debug.LogError("角色生阶规则配置错误" + prop.quality + "_" + qualityLvl);
			return null;
		}
		string[] sss = ss[qualityLvl].Split(',');
		int sssl = sss.Length;

		for(int i = 0 ; i < sssl ; ++ i)
		{
			int id = int.Parse(sss[i]);
			if(id != 0)
			{
				need.Add(id);
			}
		}

		return need;
	}
    
    // 进阶需要 金钱
    public List<item_up_need> get_quality_up_coin_need()
    {
        // The returned list holds only the coin entry, item ID 1 with the rule's coin_need. A
        // missing rule returns null.
        List<item_up_need> return_need = new List<item_up_need>();
        qualityUpRule cfg = qualityUpRuleCfg.Ins.getRoleCfg(this);
        if (cfg == null)
        {
            Debug.LogError("生阶规则错误： " + prop.quality + "_" + qualityLvl);
            return null;
        }
        item_up_need t = new item_up_need();
        t.itemID = 1;//item_模版id 1这里就是铜钱
        t.itemCount = cfg.coin_need;
        return_need.Add(t);
		get_quality_up_need_SB();
		return return_need;
    }

	// 进阶需要的 不包括铜钱//原料增加了头像、武器
public List<item_up_need> get_quality_up_need_SB()
	{
		// The coin entry comes first. Then the step at index qualityLvl is read as ','-separated
		// "id:count" pairs. For example, "201:3,202:1" yields (1, coin), (201, 3), (202, 1). A
		// pair without exactly one colon logs and returns the entries collected so far.
		List<item_up_need> return_need = new List<item_up_need>();

		qualityUpRule cfg = qualityUpRuleCfg.Ins.getRoleCfg(this);

		if (cfg == null)
		{
			Debug.LogError("生阶规则错误： " + prop.quality + "_" + qualityLvl);
			return null;
		}
		item_up_need t = new item_up_need();
		t.itemID = 1;//item_模版id 1这里就是铜钱
		t.itemCount = cfg.coin_need;
		return_need.Add(t);
		string[] ss = prop.upgrageCfg.Split(';');
		int ssl = ss.Length;
		if (qualityLvl > ssl - 1)
		{
			Debug.LogError("角色生阶规则配置错误" + prop.quality + "_" + qualityLvl);
		}
		string[] sss = ss[qualityLvl].Split(',');
		int sssl = sss.Length;
		for (int i = 0; i < sssl; ++i)
		{
			string[] ssss = sss[i].Split(':');
			if (ssss.Length != 2)
			{
				Debug.LogError("角色生阶规则配置错误" + prop.quality + "_" + qualityLvl);
				return return_need;
			}
			int id = Convert.ToInt32(ssss[0]);
			int count = Convert.ToInt32(ssss[1]);
			item_up_need t_need = new item_up_need();
			t_need.itemID = id;
			t_need.itemCount = count;
			return_need.Add(t_need);
		}
		return return_need;
	}

	public int get_quality_up_lvl_need()
	{
		// A missing rule returns 10000, so level checks against it fail.
		qualityUpRule cfg = qualityUpRuleCfg.Ins.getRoleCfg(this);
		
		if (cfg == null)
		{
			Debug.LogError("生阶规则错误： " + prop.quality + "_" + qualityLvl);
			return 10000;
		}
		return cfg.lvl_need;
	}

	public int get_max_quality()
	{
        // Material roles cap at 1. Every other role type returns 5.
        if (prop.role_type == roleType.RT_CAILIAO)
        {
            return 1;
        }
		else if(prop.role_type == roleType.RT_ROLE)
		{
			return 5;
		}
		else if(prop.role_type == roleType.RT_BABY)
		{
			return 5;
		}
        return 5;
	}

	public int get_call_need_star()
	{
		// Reads the rule for the current star from config 15. A missing rule returns 10000000, so
		// a comparison with any held amount fails.
		starCfg cfg = configDB.Ins.getConfig(15) as starCfg;
		
		starRule rule = cfg.get_rule(star);
		
		if (rule == null)
		{
			Debug.LogError("星星升级配置错误 : " + prop.star);
			return 10000000;
		}
		return rule.activate;
	}

	public int get_star_up_need()
	{
		// Same lookup as get_call_need_star, but it returns the rule's upgrade cost.
		starCfg cfg = configDB.Ins.getConfig(15) as starCfg;

		starRule rule = cfg.get_rule(star);

		if (rule == null)
		{
			Debug.LogError("星星升级配置错误 : " + prop.star);
			return 10000000;
		}
		return rule.upgrade;
	}
	// 最高星级
	public bool Is_Max_stat()
	{
		// Compares the current star with the config maximum.
		starCfg cfg = configDB.Ins.getConfig(15) as starCfg;
		if(star >= cfg.max)
		{
			return true;
		}
		return false;
	}

	public normalRoleBase get_next_star_baby()
	{
		// Builds a preview copy one star higher from the table entry for the same ID. Level,
		// quality step, name and references to the same worn normal equipment are copied. Skills,
		// fate state and materials are not copied. Stats are then refreshed with the current
		// artifact list.
		normalRoleBase reRole = new normalRoleBase();
		roleBaseData prop_ = roleDataDB.Ins.getRoleByID((int)prop.ID);
		reRole.prop = prop_;
        reRole.qualityLvl = qualityLvl;
		reRole.star = star + 1;
		reRole.lvl = lvl;
		reRole.nickName = nickName;
        if (NormalEquipList.Count > 0)
        {
            reRole.NormalEquipList.AddRange(NormalEquipList);
        }
        reRole.refreshData(godEquipSys.Ins.list_equips);
		return reRole;
	}

	public itemResourcesData get_soul_res()
	{
		// A missing goddess entry logs and returns null.
		goddessData data = BabyCallConfig.Ins.getGoddess(prop.real_id);
		if(data == null)
		{
			Debug.LogError("战魂兑换未配置: " + prop.real_id);
			return null;
		}
		return data.refSoulData;
	}

	public bool Is_Can_Upgrade()
	{
		// Not possible at top quality. Every requirement, coin (ID 1) included, must be held in at
		// least the needed count, and the level must reach the rule's lvl_need.
		if(!is_top_quality())
		{
			List<item_up_need> need = get_quality_up_need_SB();
			int len = need.Count;
			for(int i = 0; i < len; i++)
			{
				int count = dotaClient.Ins.theMe.ask_item_count_by_id(need[i].itemID);
				int needCount = need[i].itemCount;
				if(need[i].itemID != 1 && count < needCount)
				{
					return false;
				}
				else if(need[i].itemID == 1 && count < needCount)
				{
					return false;
				}
			}
			if(lvl < get_quality_up_lvl_need())
			{ return false; }
			else
			{
				return true;
			}
		}
		else
		{return false;}
	}

	public int get_max_lvl()
	{
		return roleDataDB.Ins.max_role_lvl;
	}

	public int get_life_SM()
	{
		// Fate entries are merged per type, so at most one life entry exists. Its amount is added
		// to prop.life, and the stored stat is returned when none exists. The four getters below
		// follow the same pattern for their stats.
		float se=0;
		for(int i = 0; i < SM_PROP.Count; i++)
		{
			if(SM_PROP[i].prop_id==xdRolePropSpc.enuXdRoleProp.rpHealth){
				se = prop.life + SM_PROP[i].real_value;
				return (int)se;
			}
		}
		return (int)prop.life;
	} 
	public int get_normalattack_SM()
	{
		float se=0;
		for(int i = 0; i < SM_PROP.Count; i++)
		{
			if(SM_PROP[i].prop_id==xdRolePropSpc.enuXdRoleProp.rpAttack){
				se = prop.normalAttack + SM_PROP[i].real_value;
				return (int)se;
			}
		}
		return (int)prop.normalAttack;
	}
	public int get_magicattack_SM()
	{
		float se=0;
		for(int i = 0; i < SM_PROP.Count; i++)
		{
			if(SM_PROP[i].prop_id==xdRolePropSpc.enuXdRoleProp.rpMagicAttack){
				se = prop.skillAttack + SM_PROP[i].real_value;
				return (int)se;
			}
		}
		return (int)prop.skillAttack;
	}
	public int get_magicdefense_SM()
	{
		float se=0;
		for(int i = 0; i < SM_PROP.Count; i++)
		{
			if(SM_PROP[i].prop_id==xdRolePropSpc.enuXdRoleProp.rpMagicDefense){
				se = prop.magicDefense + SM_PROP[i].real_value;
				return (int)se;
			}
		}
		return (int)prop.magicDefense;
	}
	public int get_normaldefense_SM()
	{
		float se=0;
		for(int i = 0; i < SM_PROP.Count; i++)
		{
			if(SM_PROP[i].prop_id==xdRolePropSpc.enuXdRoleProp.rpDefense){
				se = prop.phyDefense + SM_PROP[i].real_value;
				return (int)se;
			}
		}
		return (int)prop.phyDefense;
	}

	public void InitProp()
	{
		string ss=prop.Name;
        if(is_world_palyer)
        {
        }
        
		// Adds each fate amount to its matching stat. refreshData calls this after the artifact
		// passes and before the equipment bonuses.
		for(int i = 0; i < SM_PROP.Count; i++)
		{
			if(SM_PROP[i].prop_id==xdRolePropSpc.enuXdRoleProp.rpHealth){
				prop.life = prop.life + SM_PROP[i].real_value;
			}
		}
		for(int i = 0; i < SM_PROP.Count; i++)
		{
			if(SM_PROP[i].prop_id==xdRolePropSpc.enuXdRoleProp.rpAttack){
				prop.normalAttack = prop.normalAttack + SM_PROP[i].real_value;
			}
		}
		for(int i = 0; i < SM_PROP.Count; i++)
		{
			if(SM_PROP[i].prop_id==xdRolePropSpc.enuXdRoleProp.rpMagicDefense){
				prop.magicDefense = prop.magicDefense + SM_PROP[i].real_value;
			}
		}
		for(int i = 0; i < SM_PROP.Count; i++)
		{
			if(SM_PROP[i].prop_id==xdRolePropSpc.enuXdRoleProp.rpMagicAttack){
				prop.skillAttack = prop.skillAttack + SM_PROP[i].real_value;
			}
		}
		for(int i = 0; i < SM_PROP.Count; i++)
		{
			if(SM_PROP[i].prop_id==xdRolePropSpc.enuXdRoleProp.rpDefense){
				prop.phyDefense = prop.phyDefense + SM_PROP[i].real_value;
			}
		}
	}

    //得到原料装备的数量
    public int GetMaterialsEquipNum(int _Id)
    {
        // Returns 0 for an item that is not held.
        if (MaterialsEquip.ContainsKey(_Id))
        {
            return MaterialsEquip[_Id];
        }
        return 0;
    }
	//升阶对原料装备的判断
	public void InitMaterialsEquipValue()
	{
		// Applies only below top quality. For each non-coin requirement found in MaterialsEquip,
		// it adds held count times Pro_Value for property codes 1, 11, 17, 37 and 16, which go to
		// life, normalAttack, magicDefense, skillAttack and phyDefense as written below. For
		// example, 3 held with Pro_Value 50 under code 1 adds 150 life.
		if(!is_top_quality())
		{
			List<item_up_need> need = get_quality_up_need_SB();
			for(int i = 0; i < need.Count; i++)
			{
				if(need[i].itemID != 1 && MaterialsEquip.Count != 0 && MaterialsEquip.ContainsKey(need[i].itemID))
				{
					itemResourcesData rData = itemDataDB.Ins.getItemResource(need[i].itemID);
					for(int j = 0; j < rData.MEquipPropList.Count; j++)
					{
						if(rData.MEquipPropList[j].proprety == 1)
						{
							float ss = MaterialsEquip[need[i].itemID]*rData.MEquipPropList[j].Pro_Value;
							prop.life = prop.life + ss;
						}
						if(rData.MEquipPropList[j].proprety == 11)
						{
							float ss = MaterialsEquip[need[i].itemID]*rData.MEquipPropList[j].Pro_Value;
							prop.normalAttack = prop.normalAttack + ss;
						}
						if(rData.MEquipPropList[j].proprety == 17)
						{
							float ss = MaterialsEquip[need[i].itemID]*rData.MEquipPropList[j].Pro_Value;
							prop.magicDefense = prop.magicDefense + ss;
						}
						if(rData.MEquipPropList[j].proprety == 37)
						{
							float ss = MaterialsEquip[need[i].itemID]*rData.MEquipPropList[j].Pro_Value;
							prop.skillAttack = prop.skillAttack + ss;
						}
						if(rData.MEquipPropList[j].proprety == 16)
						{
							float ss = MaterialsEquip[need[i].itemID]*rData.MEquipPropList[j].Pro_Value;
							prop.phyDefense = prop.phyDefense + ss;
						}
					}
				}
			}
		}
	}

	public void OnNormalEquip_Baby(NormalEquipBase _equip,int _pos)
	{
		// An item above the role's level is refused with a notice, and nothing changes.
		if(_equip.lvl > lvl)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NELvlLimit,0);
			return;
		}
		else
		{
			// Holds the 1-based slot sent to the server, which is _pos + 1, or 1 for a
			// double-handed weapon in slot 0.
			int _thePos = 0;//用来做参数健壮性服务器判断
			if(_equip.EquipType == EquipType.onehandweapon)//单手武器的时候
			{
                // A double-handed weapon in slot 0 occupies both hands, so it goes back to the
                // pack before any one-handed item is placed.
                if (NormalEquipList[0] != null && NormalEquipList[0].EquipType == EquipType.doublehandwepon)
				{
                    NormalEquipBase _old = NormalEquipList[0];
					_old.OffEquip(-1);
					itemPackMgr.Ins.AddNormalEquip(_old);
					NormalEquipList[0] = null;
				}
				if(NormalEquipList[_pos] != null)//当对应的位置上有物品
				{
					//这个处理和之前的装备替换不一样//要向服务器传替换哪一个的ID
					NormalEquipBase _old = NormalEquipList[_pos];
					_old.OffEquip(-1);
					itemPackMgr.Ins.AddNormalEquip(_old);
					itemPackMgr.Ins.removeNormalEquip(_equip);
					NormalEquipList[_pos] = _equip;

				}
				else//当对应的位置上没有物品
				{
					NormalEquipList[_pos] = _equip;
					itemPackMgr.Ins.removeNormalEquip(_equip);
				}
				_thePos = _pos + 1;
			}
			else if(_equip.EquipType == EquipType.doublehandwepon)//双手武器的时候影响连个位置的装备穿戴情况
			{	
				// A double-handed weapon clears both hand slots, returning each item to the pack,
				// and then takes slot 0 alone.
				if(NormalEquipList[0] != null)
				{
					NormalEquipBase _old = NormalEquipList[0];
					_old.OffEquip(-1);
					itemPackMgr.Ins.AddNormalEquip(_old);
					NormalEquipList[0] = null;
				}
				if(NormalEquipList[1] != null)
				{
					NormalEquipBase _old = NormalEquipList[1];
					_old.OffEquip(-1);
					itemPackMgr.Ins.AddNormalEquip(_old);
					NormalEquipList[1] = null;
				}
				NormalEquipList[0] = _equip;
				itemPackMgr.Ins.removeNormalEquip(_equip);

				_thePos ++;
			}
			else if(_equip.EquipType == EquipType.mainhand)//主手副手武器的时候有一方是双手武器的时候
			{
                if (NormalEquipList[0] != null && NormalEquipList[0].EquipType == EquipType.doublehandwepon)
				{
					NormalEquipBase _old = NormalEquipList[0];
					_old.OffEquip(-1);
					itemPackMgr.Ins.AddNormalEquip(_old);
					NormalEquipList[0] = null;
				}
				if(NormalEquipList[_pos] != null)//当对应的位置上有物品
				{
					NormalEquipBase _old = NormalEquipList[_pos];
					_old.OffEquip(-1);
					itemPackMgr.Ins.AddNormalEquip(_old);
					itemPackMgr.Ins.removeNormalEquip(_equip);
					NormalEquipList[_pos] = _equip;

				}
				else//当对应的位置上没有物品
				{
					NormalEquipList[_pos] = _equip;
					itemPackMgr.Ins.removeNormalEquip(_equip);
				}
				_thePos = _pos + 1;
			}
            else if (_equip.EquipType == EquipType.offhand)//主手副手武器的时候有一方是双手武器的时候
			{
                if (NormalEquipList[0] != null && NormalEquipList[0].EquipType == EquipType.doublehandwepon)
				{
					NormalEquipBase _old = NormalEquipList[0];
					_old.OffEquip(-1);
					itemPackMgr.Ins.AddNormalEquip(_old);
					NormalEquipList[0] = null;
				}
				if(NormalEquipList[_pos] != null)//当对应的位置上有物品
				{
					NormalEquipBase _old = NormalEquipList[_pos];
					_old.OffEquip(-1);
					itemPackMgr.Ins.AddNormalEquip(_old);
					itemPackMgr.Ins.removeNormalEquip(_equip);
					NormalEquipList[_pos] = _equip;

				}
				else//当对应的位置上没有物品
				{
					NormalEquipList[_pos] = _equip;
					itemPackMgr.Ins.removeNormalEquip(_equip);
				}
				_thePos = _pos + 1;
			}
			else//剩余的　武器　防具　饰品和玉佩
			{
				// Other items replace only their own slot. A displaced item returns to the pack,
				// and the new one leaves the pack.
				if(NormalEquipList[_pos] != null)//当对应的位置上有物品
				{
					NormalEquipBase _old = NormalEquipList[_pos];
					_old.OffEquip(-1);
					itemPackMgr.Ins.AddNormalEquip(_old);
					itemPackMgr.Ins.removeNormalEquip(_equip);
					NormalEquipList[_pos] = _equip;
					
				}
				else//当对应的位置上没有物品
				{
					NormalEquipList[_pos] = _equip;
					itemPackMgr.Ins.removeNormalEquip(_equip);
				}
				_thePos = _pos + 1;
			}
			//穿戴战场装备结束//发送网络
			string SendStr = get_real_id().ToString() + "," + _equip.uuid + "," + "1" + "," + _thePos.ToString();
			_equip.OnEquip(_thePos);
			refreshData(godEquipSys.Ins.list_equips);
			NormalEquipSys.Ins.Normal_Equip_Up(SendStr);
		}
	}

	/// <summary>
	/// Uses the item's 1-based EquipPosition. When that slot is empty a notice is shown and nothing
	/// is sent.
	/// </summary>
	public void OffNormalEquip_Baby(NormalEquipBase _equip)
	{
		if(NormalEquipList[_equip.EquipPosition - 1] != null)//有位置//不需要替换//
		{
			itemPackMgr.Ins.AddNormalEquip(_equip);
			NormalEquipList[_equip.EquipPosition - 1] = null;
		}
		else//没有位置//禁止卸载
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NEPositionOnWeapon,0);
			return;
		}
		// Message form "realId,uuid,0,slot". The 0 marks taking an item off.
		string SendStr = get_real_id().ToString() + "," + _equip.uuid + "," + "0" + "," + _equip.EquipPosition.ToString();
		_equip.OffEquip(-1);
		refreshData(godEquipSys.Ins.list_equips);
		NormalEquipSys.Ins.Normal_Equip_Down(SendStr);
	}

	public void UpEquipLvl(NormalEquipBase equip)
	{
        // An upgrade request is sent only when the item's level is below the role's level and its
        // price does not exceed the player's coin. Otherwise a notice is shown.
        if (equip.lvl < lvl)
		{
			if(equip.GetUpLvlPrice() <= dotaClient.Ins.theMe.coin)
			{
				string SendStr = get_real_id().ToString() + "," + equip.uuid + "," + equip.EquipPosition.ToString();
				NormalEquipSys.Ins.Up_Normal_Equip_Lvl(SendStr);
			}
			else
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NENoCoin,0);
				return;
			}
		}
		else
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NELvlLimit,0);
			return;
		}
	}

	public void UpEquipStar(NormalEquipBase equip)
	{
		// An item already at max star gets a notice. Otherwise a request "realId,uuid,slot" is
		// sent.
		if(equip.IsMaxStar())
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NETopStar,0);
			return;
		}
		else
		{
			string SendStr = get_real_id().ToString() + "," + equip.uuid + "," + equip.EquipPosition.ToString();
			NormalEquipSys.Ins.Up_Normal_Equip_Star(SendStr);
		}
	}

    //英雄升级到最高等级
	public void UpLvlToTop()
	{
        // Sends one request with only the real id as soon as any worn item's next-level price is
        // below the current coin. Otherwise a no-coin notice is shown.
        int _num = 0;
        for (int i = 0; i < NormalEquipList.Count; i++)
        {
			if (NormalEquipList[i] != null)
            {
                _num = NormalEquipList[i].GetTopLvlPrice(NormalEquipList[i].lvl + 1);
                if (dotaClient.Ins.theMe.coin > _num)
                {
                    string SendStr = get_real_id().ToString();
                    NormalEquipSys.Ins.Normal_Equip_Lvl_ToTop(SendStr);
                    return;
                }
            }
        }
		NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NENoCoin,0);
	}

    public int UpLvlToTopPrice()
    {
        // Sums per-level coin costs from each item's level up to the role's level. When adding a
        // cost would push the running total past the player's coin, that cost is removed and the
        // item is abandoned. For example, coin 250 with costs 100 and 120 for one item gives 220.
        // A next item costing 50 would make 270, so it is undone, leaving 220.
        int _num = 0;
        int _allnum = 0;
        for (int i = 0; i < NormalEquipList.Count; i++)
        {
            if (NormalEquipList[i] != null && NormalEquipList[i].lvl < lvl)
            {
                for (int k = NormalEquipList[i].lvl; k < lvl; k++)
                {
                    _num = NormalEquipSys.Ins.GetUplvlCoin(k);
                    _allnum = _allnum + _num;
                    if(_allnum > dotaClient.Ins.theMe.coin)
                    {
                        _allnum = _allnum - _num;
                        break;
                    }
                }
            }
            
        }
        return _allnum;
    }

	public void InitNormalEquipPropty()
	{
        // Adds each worn item's real_value to life, normalAttack, magicDefense, skillAttack or
        // phyDefense by prop type. Empty slots and items without props are skipped.
        for (int i = 0; i < NormalEquipList.Count; i++)
        {
			if (NormalEquipList[i] != null && NormalEquipList[i].list_prop_equip != null&&NormalEquipList[i].list_prop_equip.Count != 0)
            {
				for(int k = 0; k < NormalEquipList[i].list_prop_equip.Count; k++)
				{

					if(NormalEquipList[i].list_prop_equip[k].prop_id==xdRolePropSpc.enuXdRoleProp.rpHealth){
						prop.life = prop.life + NormalEquipList[i].list_prop_equip[k].real_value;
					}
					if(NormalEquipList[i].list_prop_equip[k].prop_id==xdRolePropSpc.enuXdRoleProp.rpAttack){
						prop.normalAttack = prop.normalAttack + NormalEquipList[i].list_prop_equip[k].real_value;
					}
					if(NormalEquipList[i].list_prop_equip[k].prop_id==xdRolePropSpc.enuXdRoleProp.rpMagicDefense){
						prop.magicDefense = prop.magicDefense + NormalEquipList[i].list_prop_equip[k].real_value;
					}
					if(NormalEquipList[i].list_prop_equip[k].prop_id==xdRolePropSpc.enuXdRoleProp.rpMagicAttack){
						prop.skillAttack = prop.skillAttack + NormalEquipList[i].list_prop_equip[k].real_value;
					}
					if(NormalEquipList[i].list_prop_equip[k].prop_id==xdRolePropSpc.enuXdRoleProp.rpDefense){
						prop.phyDefense = prop.phyDefense + NormalEquipList[i].list_prop_equip[k].real_value;
					}
				}
            }
           
        }
    }

}
