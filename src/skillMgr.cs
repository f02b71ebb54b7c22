/*
 * Holds table rows for skill quality costs and skill effects, built from comma-separated strings,
 * plus a singleton that requests skill level-ups and handles the replies. Each ask_ method checks
 * that the skill is below its owner's level, starts the loading view and sends the request. The
 * static handle_ methods forward the reply to instance do_ methods. These stop loading, update the
 * skill on success, notify CB_SkillUpObj through SendMessage and show a notice keyed by the result
 * code.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class skillQuaNeed
{
	public int id;
	public string str_q_up_item1;
	public string str_q_up_item2;
	public string str_q_up_item3;
	
	public List<item_up_need> list_quality_need = new List<item_up_need>();
	
	public skillQuaNeed ()
	{
	}
	/// <summary>
	/// Each of the three strings is read as "itemID,count"; for example, "1001,5" gives item 1001
	/// with count 5. A string that splits into anything other than two parts is skipped. int.Parse
	/// throws on non-numeric parts.
	/// </summary>
	public void initTable()
	{
		string [] sp = str_q_up_item1.Split(',');
		if(sp.Length == 2)
		{
			item_up_need need = new item_up_need();
			need.itemID = int.Parse(sp[0]);
			need.itemCount = int.Parse(sp[1]);
			list_quality_need.Add(need);
		}
		
		sp = str_q_up_item2.Split(',');
		if(sp.Length == 2)
		{
			item_up_need need = new item_up_need();
			need.itemID = int.Parse(sp[0]);
			need.itemCount = int.Parse(sp[1]);
			list_quality_need.Add(need);
		}
		
		sp = str_q_up_item3.Split(',');
		if(sp.Length == 2)
		{
			item_up_need need = new item_up_need();
			need.itemID = int.Parse(sp[0]);
			need.itemCount = int.Parse(sp[1]);
			list_quality_need.Add(need);
		}
	}
}
public class skillEffectData
{
	public int effectID;
	public string name;
	public skillTargetType effectTarget;
	//仅仅是伤害效果的类型，或者是 驱散
	public skillEffect_functionType sf_Type;
	//buff  掉属性的buff类型
	public shengXiaoType effectType;
	
	//技能附加特殊效果
	public skillSpeEffect speEffect;
	
	//设定持续时间，1,2
	public string strSustainTime;
	public float susBaseTime;//持续时间基础值
	public float susModifyTime;	//持续时间增量值
	
	//技能效果
	public string spellModfiy;
	public float spellBaseValue;//技能效果值
	public float spellQModifyValue;	//技能效果增量
	//技能等级
	public string lvlModfiy;
	public float lvlBaseValue;//技能效果值
	public float lvlQModifyValue;	//技能效果增量
	public float lvlmodifyValue;		//技能等级增量值
	
	
	public int buffID;	//附加buffid
	public float sustainTime;//效果持续时间
	public float spellModifyValue;//技能效果加成
	public float lvlEffectValue;//技能等级加成
	
	//伤害还是治疗技能
	public hotOrDotType hodType;
	
	
	public float dotDamage;//dot伤害值
	//DOT技能参数
	public DOTParam dotParam;
	//技能附加buff列表
	public List<buffData> list_buff;
	//技能影响holder效果id	值得注意的是,玩法id从100000001起,所以一个技能效果最大可以影响99999999个子弹的伤害计算
	public string buff_zk;
	public List<int> list_buff_zk;
	//效果之间的连接id，用于被覆盖技能判断
	public int impact_type = 0;
	public int effId_Ex;
	public skillEffectData()
	{
		list_buff =  new List<buffData>();
		list_buff_zk = new List<int>();
	}
	/// <summary>
	/// Releases every buff in list_buff but keeps them in the list.
	/// </summary>
	public void Release() 
	{
		for (int i = 0, max = list_buff.Count; i < max; i++) {
			list_buff[i].Release();
		}
	}
	
	~skillEffectData()
	{
		list_buff.Clear();
		list_buff_zk.Clear();
	}
	/// <summary>
	/// Duration and spell strings are "base,increment", and sustainTime and spellModifyValue start
	/// as base plus one increment. The level string needs three parts, or an error is logged. A
	/// buff_zk of "0" means no ids; otherwise each comma-separated part is parsed as an int.
	/// </summary>
	public void initEffectData()
	{
		//持续时间
		string[] ss = strSustainTime.Split(',');
		if(ss.Length == 2)
		{
			susBaseTime = float.Parse (ss[0]);
			susModifyTime = float.Parse(ss[1]);
			sustainTime = susBaseTime + susModifyTime;
		}
		
		//技能修正值
		string[] mm = spellModfiy.Split(',');
		if(mm.Length == 2)
		{
			spellBaseValue = float.Parse(mm[0]);
			spellQModifyValue = float.Parse(mm[1]);
			spellModifyValue = spellBaseValue + spellQModifyValue ;
		}
		//技能等级修正值
		string[] bb = lvlModfiy.Split(',');
		if(bb.Length == 3)
		{
			lvlBaseValue = float.Parse (bb[0]);
			lvlQModifyValue = float.Parse(bb[1]);
			lvlmodifyValue = float.Parse(bb[2]);
		}
		else
		{
			Debug.LogError("技能效果配置错误" + name);
		}
		
		// Only a buff that skillBuffDB finds is added, so an unknown buffID leaves list_buff
		// unchanged.
		buffData bd = skillBuffDB.Ins.getBuff(buffID);
		if(bd != null)
		{
			list_buff.Add(bd);
		}
		if(buff_zk == "0")
		{}else{
			string[] item = buff_zk.Split(',');
			for (int i =0,max = item.Length; i< max; i++) {
				int value = int.Parse(item[i]);
				list_buff_zk.Add(value);
			}
		}
		
	}
	
	/// <summary>
	/// Overwrites the values initEffectData set. Example: q=2, l=3, spell base 100 and increment 10
	/// give (100+20)/100 = 1.2. lvlEffectValue = lvlBase + lvlQ*2 + lvlmodify*3. The same q and l
	/// are pushed to every attached buff.
	/// </summary>
	public void initSkillLvlAndQuality(int q, int l)
	{
		spellModifyValue = spellBaseValue + spellQModifyValue * q;//技能品质直接影响技能攻击力
		spellModifyValue /= 100f;
		lvlEffectValue = lvlBaseValue + lvlQModifyValue * q+ lvlmodifyValue * l;		//技能等级和品质一起影响技能攻击力
		sustainTime = susBaseTime + susModifyTime * q;
		
		foreach(var item in list_buff)
		{
			item.initSkillLvlAndQuality(q, l);
		}
		
	}
}

public class skillMgr : gameModulebase
{
    public static skillMgr Ins
    {
        get
        {
            if (_ins == null)
                _ins = new skillMgr();
            return skillMgr._ins;
        }
    }

    /// <summary>
    /// Only read or written outside this class, if at all.
    /// </summary>
    public int ap_max = 10;

    private static skillMgr _ins = null;

    public int sp_update_time;
    public int sp_reflash_time;
    public skillMgr()
	{
	}

    public override void re_login_game()
    {

    }

    /// <summary>
    /// Target and method name notified after a successful level-up. Both must be set, with a
    /// non-empty name, for the notice to be sent.
    /// </summary>
    public GameObject CB_SkillUpObj;
    public string CB_SkillFun;
	
	//技能升级
	public int ask_role_skill_lvl_up(int pos)
	{
		normalRoleBase theMe = dotaClient.Ins.theMe;
		skillData sd = theMe.list_skill[pos];
		if(sd != null)
		{
            if (sd.lvl >= theMe.lvl)
            {
                return -2;
            }
            
			Loading.Ins.StartLoading();
			gameModule.ask_role_skill_lvl_up(sd);
			return 0;
		}
		
		return -1;
		
	}
	
	/// <summary>
	/// Same return codes as the role version, with the baby's real id sent alongside the skill.
	/// role_lvl is not used.
	/// </summary>
	public int ask_baby_skill_lvl_up(normalRoleBase baby, int skill_pos)
	{
		skillData sd = baby.list_skill[skill_pos];
		int role_lvl = 0;
		if(sd != null)
		{
            if(sd.lvl >= baby.lvl)
                return -2;
			
			Loading.Ins.StartLoading();
			gameModule.ask_baby_skill_lvl_up(baby.get_real_id().ToString(), sd);
			return 0;
		}
		
		return -1;
	}
	
	/// <summary>
	/// The request's P field is split on commas and the second part is the skill id; for example,
	/// "x,205" gives 205. That skill's level is raised by one at its current quality.
	/// </summary>
	private void do_role_skill_lvl_up(int succ, IDictionary netMsg, packItem pack)
	{
		Loading.Ins.StopLoading();
		if(succ == 0)
		{
			normalRoleBase theMe = dotaClient.Ins.theMe;
			string[] ss = pack.P.Split(',');
			int theID = Convert.ToInt32(ss[1]);
			
			skillData sd = theMe.get_skill_by_id(theID);
			if(sd != null)
			{
				int newlvl = sd.lvl + 1;
				sd.initSkillLvlAndQuality(sd.quality, newlvl);
			}
			
			if(CB_SkillUpObj != null && CB_SkillFun != string.Empty)
			{
				CB_SkillUpObj.SendMessage(CB_SkillFun, SendMessageOptions.DontRequireReceiver);
			}
						
			NoticeMsg.Ins.CallNoticeMsg1Prefab("DT109", 0);
			
		}
		else
		{
			// Codes 1 and 4 show the same notice. Codes outside 1 to 5 show none, but every
			// failure is logged.
			if(succ == 1)
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT117", 0);
			}
			else if(succ == 2)
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("HE3", 0);
			}
			else if(succ == 3)
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT110", 0);
			}
			else if(succ == 4)
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT117", 0);
			}
			else if(succ == 5)
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT111", 0);
			}
			
			Debug.LogError("主角技能升级错误 " + succ);
		}
	}
	
	/// <summary>
	/// Here the first part of P is the baby's real id and the second is the skill id. The looked-up
	/// skill is not changed in this method.
	/// </summary>
	private void do_baby_skill_lvl_up(int succ, IDictionary netMsg, packItem pack)
	{
		Loading.Ins.StopLoading();
		if(succ == 0)
		{
			string[] ss = pack.P.Split(',');
			int realID = Convert.ToInt32(ss[0]);
			normalRoleBase theMe = babyPackMgr.Ins.get_baby_by_realid_SB(realID);
			int theID = Convert.ToInt32(ss[1]);
			skillData sd = theMe.get_skill_by_id(theID);
			if(sd != null)
			{
			}
			
			if(CB_SkillUpObj != null && CB_SkillFun != string.Empty)
			{
				CB_SkillUpObj.SendMessage(CB_SkillFun, SendMessageOptions.DontRequireReceiver);
			}
			
			NoticeMsg.Ins.CallNoticeMsg1Prefab("DT109", 0);
		}
		else
		{
			if(succ == 1)
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT117", 0);
			}
			else if(succ == 2)
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("HE3", 0);
			}
			else if(succ == 3)
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT110", 0);
			}
			else if(succ == 4)
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT117", 0);
			}
			else if(succ == 5)
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT111", 0);
			}
			
			Debug.LogError("宝宝技能升级错误 " + succ);
		}
	}
	
	/// <summary>
	/// Static entry points for reply callbacks, which forward to the singleton instance.
	/// </summary>
	public  static void handle_role_skill_lvl_up(int returnCode, IDictionary d , packItem pack)
	{
		Ins.do_role_skill_lvl_up (returnCode, d, pack);
	}
	
	public  static void handle_baby_skill_lvl_up(int returnCode, IDictionary d , packItem pack)
	{
		Ins.do_baby_skill_lvl_up (returnCode, d, pack);
	}
}
