/*
 * Picks and starts one active skill for an AI-driven role, gated by condition rules read from
 * skill data. Enter counts the role's skills, switches on every aura skill, and enables random
 * skill use only when some non-aura skill remains. It also caches the role logic that all later
 * calls read, so it must run first. On each ThinkOnce, when no non-aura skill is playing,
 * CheckCanUseSkill collects the ready skills whose parsed condition groups pass, ChooseOneSkill
 * picks one at random, and ThinkOnce sets its target and starts it. The condition checks leave a
 * suggested target in a shared field, which travels with each candidate into ThinkOnce.
 */
using UnityEngine;
using System.Collections.Generic;
//主要是技能AI--通过数据库来设置技能释放的条件和优先级
public class lgAISkillMag 
{

	/// <summary>
	/// Must be assigned before Enter, which reads the skill list, the UseRoleSkillAI flag and the
	/// role logic from it; CheckSkillConditon later reads the role data from it too.
	/// </summary>
	public lgRoleAIMag My_AiMag;
	private xdBaseRoleLogic thisRoleLogic;
	/// <summary>
	/// Set by Enter. SkillNum bounds every loop over mSkillList, and HandSkillNum is SkillNum minus
	/// the aura skills, e.g. 5 skills with 2 auras give 3.
	/// </summary>
	public int SkillNum;
	public int AuraSkillNum;
	public int HandSkillNum;
	public float ThinkSkillCD;
	private float ThinkSkillCDClock;
	public lgAIBattleOrder SetSkillOrder;
	/// <summary>
	/// Parsed condition tables keyed by skill template ID, filled on the first check so each string
	/// is split and parsed once per instance. Each list entry is one group, each group is an array
	/// of conditions, and each condition is an int array.
	/// </summary>
	private  Dictionary<int,  List<int[][]>> Skill_Ai_id = new Dictionary<int, List<int[][]>>();
	/// <summary>
	/// Indices into mSkillList of the skills that passed CheckCanUseSkill; rebuilt on every
	/// ChooseOneSkill, and ThinkOnce indexes it with the chosen position.
	/// </summary>
	private List<int> CanUseList = new List<int> ();
	/// <summary>
	/// Written as a side effect by the condition checks (null when the passing conditions named no
	/// role), copied per candidate into SkillAiChooseTatgetList, then overwritten in ChooseOneSkill
	/// with the chosen candidate's entry for ThinkOnce to read.
	/// </summary>
	private xdBaseRoleLogic SkillAiChooseTatget;
	/// <summary>
	/// Runs parallel to CanUseList: entry k is the target suggested when candidate k passed its
	/// conditions.
	/// </summary>
	private List<xdBaseRoleLogic> SkillAiChooseTatgetList = new List<xdBaseRoleLogic>();


	/// <summary>
	/// Overwritten by Enter from My_AiMag; when true, the monster's own skill table may replace the
	/// skill template's AI string.
	/// </summary>
	public bool UseRoleSkillAI = true;

	public lgAISkillMag ()
	{

	}
	/// <summary>
	/// Returns true only when at least one non-aura skill exists; a role whose only skills are
	/// auras gets AIBONull, and ThinkOnce then never starts a skill.
	/// </summary>
	public bool Enter() 
	{
		UseRoleSkillAI = My_AiMag.UseRoleSkillAI;

		bool back = false;
		SkillNum = My_AiMag.MyLogic.mSkillList.Count;
		AuraSkillNum = 0;
		HandSkillNum = 0;
		for(int i=0;i<SkillNum;i++)
		{
			if(My_AiMag.MyLogic.mSkillList[i].clickMode == xdSkillNpc.skillClickMode.scAura)
			{
				My_AiMag.MyLogic.mSkillList[i].openAura(true);
				AuraSkillNum++;
			}
		}
		HandSkillNum = SkillNum-AuraSkillNum;
		if(HandSkillNum<=0)
		{
			SetSkillOrder = lgAIBattleOrder.AIBONull;
		}
		else
		{
			SetSkillOrder = lgAIBattleOrder.AIBOAutoRandomSkill;
			back = true;
		}
		ThinkSkillCDClock = ThinkSkillCD;
		// Every other method reads the skill list and targets through this cached reference.
		thisRoleLogic =((xdBaseRoleLogic) My_AiMag.MyLogic);
		return back;
	}
	/// <summary>
	/// Does nothing while a non-aura skill is still playing or when Enter left the order at
	/// AIBONull. skillNO is a position in CanUseList, so the real skill index is
	/// CanUseList[skillNO].
	/// </summary>
	public void ThinkOnce() 
	{
		int skillNO = -1;
		if(SetSkillOrder == lgAIBattleOrder.AIBOAutoRandomSkill&&!IsPlayingSkill())
		{
			skillNO = ChooseOneSkill();

			if(skillNO !=-1)
			{
				xdSkillBase thisskill = thisRoleLogic.mSkillList[CanUseList[skillNO]];
				//如果技能攻击的对象是己方，并且这个技能没有指定攻击目标的话
				if(thisskill.skTpl.sttType == skillTargetType.stt_ours||thisskill.skTpl.sttType == skillTargetType.stt_anyone)
				{
					// Skills aimed at our side or anyone are started only when the role has no
					// attack target or that target is hostile; with a non-hostile current target
					// nothing is started this tick.
					if(thisRoleLogic.attackTarget == null ||thisRoleLogic.checkTargetRelative(thisRoleLogic.attackTarget)== xdRolePropSpc.enuXdCampState.against)
					{
						// A target suggested by the passing conditions takes precedence: if it is
						// the role itself the skill starts without changing the target, otherwise
						// that role becomes the target first.
						if(SkillAiChooseTatget!=null)
						{
							if(SkillAiChooseTatget == thisRoleLogic)
							{
								thisRoleLogic.setActionSkill(CanUseList[skillNO]);
							}
							else
							{
								thisRoleLogic.chooseTarget(SkillAiChooseTatget.footMan);//指定攻击目标距离够了就放技能（八百治疗会动）
								thisRoleLogic.setActionSkill(CanUseList[skillNO]);
							}
							
						}
						else if(thisskill.skTpl.sttType == skillTargetType.stt_ours)
						{
							// With no suggested target, an our-side skill goes to a random friend
							// from GetAllFriend; if that list is empty the skill is not started
							// this tick.
							List<xdBaseRoleLogic> FriendList = new List<xdBaseRoleLogic>();
							FriendList = BattleSceneNpcMag.inst.GetAllFriend(thisRoleLogic);
							if(FriendList.Count>0)
							{
								int rm = Random.Range(0,FriendList.Count);
								thisRoleLogic.chooseTarget(FriendList[rm].footMan);
								thisRoleLogic.setActionSkill(CanUseList[skillNO]);
							}
						}
						else
						{
							// An anyone-type skill with no suggested target starts against the
							// current target, which at this point is null or hostile.
							thisRoleLogic.setActionSkill(CanUseList[skillNO]);
						}
						
					}
				}
				else
				{
					// Skills of any other target type ignore the suggested target and start
					// against whatever target is current.
					thisRoleLogic.setActionSkill(CanUseList[skillNO]);
				}

			}

		}


	}

	public void Exit()
	{

	}

	public void Execute()
	{



	}
	/// <summary>
	/// Returns a position in CanUseList, or -1 when no skill is ready. Each candidate has an equal
	/// chance: with 3 candidates, Random.Range(0,3) yields 0, 1 or 2.
	/// </summary>
	private int ChooseOneSkill()
	{
		int ChooseResult =-1; 
		CanUseList.Clear();
		// Both lists are cleared together so their indices stay aligned.
		SkillAiChooseTatgetList.Clear();
		CheckCanUseSkill();

		if(CanUseList.Count>0)
		{
			ChooseResult = UnityEngine.Random.Range(0,CanUseList.Count);
		}
		if(ChooseResult !=-1)
		{
			// Restores the target recorded for the chosen candidate, because the shared field now
			// holds whatever the last condition check left.
			SkillAiChooseTatget = SkillAiChooseTatgetList[ChooseResult];
		}
		return ChooseResult;
	}
	private void CheckCanUseSkill()
	{

		// Candidates exclude static, aura, common and closed skills, then skills still cooling
		// down (mCoolDownAge above 0), then skills whose conditions fail. A cooling skill
		// therefore never rolls its condition chances.
		for(int i=0;i<SkillNum;i++) 
		{
			//除常驻技
			if(thisRoleLogic.mSkillList[i].clickMode != xdSkillNpc.skillClickMode.scStatic && thisRoleLogic.mSkillList[i].skTpl.isOpen && thisRoleLogic.mSkillList[i].clickMode != xdSkillNpc.skillClickMode.scAura && !thisRoleLogic.mSkillList[i].mIsCommonSkill)
			{
				xdSkillBase thisskill = thisRoleLogic.mSkillList[i];
				if(thisskill.mCoolDownAge > 0)
				{
					//进入CD了
                    continue;
				}
				if(CheckSkillConditon(thisskill)==false)
				{
					//条件不满足
                    continue;
				}
				// Added right after CheckSkillConditon, so the recorded target is the one set by
				// the group that passed.
				CanUseList.Add(i);
				SkillAiChooseTatgetList.Add(SkillAiChooseTatget);
			}

		}

	}
	/// <summary>
	/// Looks up or builds the skill's condition groups and returns true if any group passes: groups
	/// are ORed, conditions within a group are ANDed. It stops at the first passing group, so the
	/// shared target reflects that group.
	/// </summary>
	public bool CheckSkillConditon(xdSkillBase thisskill)
	{
		bool backResult = false;
		int i = 0;
		List<int[][]> idcondtionList = new List<int[][]>();
		if(Skill_Ai_id.ContainsKey(thisskill.skTpl.ID))
		{
			idcondtionList = Skill_Ai_id[thisskill.skTpl.ID];
		}
		else
		{

			// The template's ai_param is the default. When UseRoleSkillAI is on, a non-empty,
			// non-"0" entry for this skill in the monster's skill table replaces it.
			string skillaiString = thisskill.skTpl.ai_param;
			//如果ai使用角色技能库
			if(UseRoleSkillAI)
			{
				int monsterId = (int)My_AiMag.thisRoleData.prop.ID;
				roleSkills MonsterSkills = skillsDB.Ins.getMonsterSkills(monsterId);

				if(MonsterSkills != null)
				{
					//读出角色技能库中skillID对应的AI参数
					string SkillAIString = GetSkillAIString(thisskill.skTpl.ID,MonsterSkills);
					//不读出来的话说明该角色库中没该技能
					if(SkillAIString!=string.Empty && SkillAIString != "0")
					{
						//读出来的话就是以角色的AI库内容为准了
						skillaiString = SkillAIString;
                    }

				}

			}


			// ';' separates groups, '&' separates conditions and ',' separates the ints of one
			// condition. For example, "3,50,20&0,100;0,100" parses to two groups,
			// [[3,50,20],[0,100]] and [[0,100]]. Any piece that does not parse makes int.Parse
			// throw before the cache entry is added, so parsing is attempted again on the next
			// check.
			string[] skillaiStringArr = skillaiString.Split(';');
			i=0;
			for(;i<skillaiStringArr.Length;i++)
			{

				string[] idcondtionStr = skillaiStringArr[i].Split('&');
				int[][] idcondtion = new int[idcondtionStr.Length][];
				for(int i2 = 0;i2<idcondtionStr.Length;i2++)
				{
					string[] thislvInfo = idcondtionStr[i2].Split(',');
					int LngNum = thislvInfo.Length;
					int[] thislvInfoInt = new int[LngNum];
					for(int i3 =0;i3<LngNum;i3++)
					{
						thislvInfoInt[i3] = int.Parse(thislvInfo[i3]);
					}
					idcondtion[i2] = thislvInfoInt;
				}
				idcondtionList.Add(idcondtion);
			}
			// Cached whatever the outcome below. The key is the template ID only, so the string
			// chosen on first sight stays in use for this instance.
			Skill_Ai_id.Add(thisskill.skTpl.ID,idcondtionList);

		}

		i=0;
		for(;i<idcondtionList.Count;i++)
		{
			if(CheckSkillConditon(idcondtionList[i]))
			{
				backResult = true;
				break;
			}
		}
		return backResult;
	}

	/// <summary>
	/// Matches skillid against the four slots of the role's skill table and returns the AI string
	/// of the first match. With no match, i ends at 4, the bounds check fails and an empty string
	/// is returned.
	/// </summary>
	private string GetSkillAIString(int skillid,roleSkills thisroleskills)
	{
		int[] idArr = new int[]{thisroleskills.skill_id1,thisroleskills.skill_id2,thisroleskills.skill_id3,thisroleskills.skill_id4};
		string[] aiParamArr = new string[]{thisroleskills.ai_param1,thisroleskills.ai_param2,thisroleskills.ai_param3,thisroleskills.ai_param4};


		int i = 0;
		for(;i<idArr.Length;i++)
		{
			if(idArr[i]==skillid)
			{
				break;
			}
		}

		if(i<aiParamArr.Length)
		{
			return aiParamArr[i];
		}

		return string.Empty;
	}




	/// <summary>
	/// Evaluates one group. Each condition first rolls its chance and then tests its rule, and the
	/// first failing condition ends the loop with false.
	/// </summary>
	private bool CheckSkillConditon(int[][] idcondtion)
	{
		bool result = false;
		int condtionNum = idcondtion.Length;
		// Cleared so a group that names no role does not inherit a target suggested by an earlier
		// group.
		SkillAiChooseTatget = null;
		for(int i=0;i<condtionNum;i++)
		{
			int[] thisCondtion = idcondtion[i];
			// Random.Range with ints excludes the upper bound, so ranNum runs from 1 to 100 and
			// the roll passes when ranNum <= thisCondtion[1]: 30 passes about 30% of the time, 100
			// always and 0 never. Every condition needs at least two ints for this read.
			int ranNum = Random.Range(1,101);
			if(ranNum<= thisCondtion[1] )
			{
				result = true;
			}
			else
			{
				result = false;
			}
			if(result)
			{
				//主要是根据读出来的ID判断判断条件，ID见对应表格
				UseSkillCondition_  condition =(UseSkillCondition_) thisCondtion[0];
				// thisCondtion[0] picks the rule, and [2] and [3] carry its parameters, so rules
				// that read [3] need four ints. Each rule that depends on the attack target fails
				// when there is none.
				switch(condition)
				{
				case UseSkillCondition_.ConditionNull:
					result = true;
					break;
				case UseSkillCondition_.TargetLifeAbove:
					if(thisRoleLogic!= null&&thisRoleLogic.attackTarget!= null)
					{
						result = lgAIFunS.inst.CheckRoleLife(thisRoleLogic.attackTarget,1,thisCondtion[2]);
						if(result){SkillAiChooseTatget = thisRoleLogic.attackTarget;}
					}
					else
					{
						result = false;
					}
					break;
				case UseSkillCondition_.TargetLifeBelow:
					if(thisRoleLogic!= null&&thisRoleLogic.attackTarget!= null)
					{
						result = lgAIFunS.inst.CheckRoleLife(thisRoleLogic.attackTarget,-1,thisCondtion[2]);
						if(result){SkillAiChooseTatget = thisRoleLogic.attackTarget;}
					}
					else
					{
						result = false;
					}
					break;
				case UseSkillCondition_.MyLifeAbove:
					if(thisRoleLogic!= null)
					{
						result = lgAIFunS.inst.CheckRoleLife(thisRoleLogic,1,thisCondtion[2]);
						if(result){SkillAiChooseTatget = thisRoleLogic;}
					}
					else
					{
						result = false;
					}
					break;
				case UseSkillCondition_.MyLifeBelow:
					if(thisRoleLogic!= null)
					{
						result = lgAIFunS.inst.CheckRoleLife(thisRoleLogic,-1,thisCondtion[2]);
						if(result){SkillAiChooseTatget = thisRoleLogic;}
					}
					else
					{
						result = false;
					}
					break;
				// Friend checks pass the shared target by ref, so lgAIFunS can set it to the
				// friend it found.
				case UseSkillCondition_.FriendLifeAbove:
					if(thisRoleLogic!= null)
					{
						result = lgAIFunS.inst.CheckFriendLife(thisRoleLogic,1,thisCondtion[2],ref SkillAiChooseTatget);
					}
					else
					{
						result = false;
					}
					break;
				case UseSkillCondition_.FriendLifeBelow:
					if(thisRoleLogic!= null)
					{
						result = lgAIFunS.inst.CheckFriendLife(thisRoleLogic,-1,thisCondtion[2],ref SkillAiChooseTatget);
					}
					else
					{
						result = false;
					}
					break;
				case UseSkillCondition_.TargetDisAbove:
					if(thisRoleLogic!= null&&thisRoleLogic.attackTarget!= null)
					{
						result = lgAIFunS.inst.CheckRoleToTagDis(thisRoleLogic,thisRoleLogic.attackTarget,1,thisCondtion[2]);
						if(result){SkillAiChooseTatget = thisRoleLogic.attackTarget;}
					}
					else
					{
						result = false;
					}
					break;
				case UseSkillCondition_.TargetDisBelow:
					if(thisRoleLogic!= null&&thisRoleLogic.attackTarget!= null)
					{
						result = lgAIFunS.inst.CheckRoleToTagDis(thisRoleLogic,thisRoleLogic.attackTarget,-1,thisCondtion[2]);
						if(result){SkillAiChooseTatget = thisRoleLogic.attackTarget;}
					}
					else
					{
						result = false;
					}
					break;
				// Range-count rules pass [2] and [3] to CheckRangeHasRoleNum with the against camp
				// and a direction of 1 or -1. They leave the suggested target unchanged.
				case UseSkillCondition_.TargetRangeEnemyAbove:
					if(thisRoleLogic!= null&&thisRoleLogic.attackTarget!= null)
					{
						result = lgAIFunS.inst.CheckRangeHasRoleNum(thisRoleLogic,thisRoleLogic.attackTarget,thisCondtion[2],1,thisCondtion[3],xdRolePropSpc.enuXdCampState.against);
					}
					else
					{
						result = false;
					}
					break;
				case UseSkillCondition_.TargetRangeEnemyBelow:
					if(thisRoleLogic!= null&&thisRoleLogic.attackTarget!= null)
					{
						result = lgAIFunS.inst.CheckRangeHasRoleNum(thisRoleLogic,thisRoleLogic.attackTarget,thisCondtion[2],-1,thisCondtion[3],xdRolePropSpc.enuXdCampState.against);
					}
					else
					{
						result = false;
					}
					break;
				case UseSkillCondition_.MyRangeEnemyAbove:
					if(thisRoleLogic!= null)
					{
						result = lgAIFunS.inst.CheckRangeHasRoleNum(thisRoleLogic,thisRoleLogic,thisCondtion[2],1,thisCondtion[3],xdRolePropSpc.enuXdCampState.against);
					}
					else
					{
						result = false;
					}
					break;
				case UseSkillCondition_.MyRangeEnemyBelow:
					if(thisRoleLogic!= null)
					{
						result = lgAIFunS.inst.CheckRangeHasRoleNum(thisRoleLogic,thisRoleLogic,thisCondtion[2],-1,thisCondtion[3],xdRolePropSpc.enuXdCampState.against);
					}
					else
					{
						result = false;
					}
					break;
				case UseSkillCondition_.TargetHasDebuff:
					if(thisRoleLogic!= null&&thisRoleLogic.attackTarget!= null)
					{
						result = lgAIFunS.inst.CheckRoleHasSomeBuff(thisRoleLogic.attackTarget,thisCondtion[2]);
						if(result){SkillAiChooseTatget = thisRoleLogic.attackTarget;}
					}
					else
					{
						result = false;
					}
					break;
				case UseSkillCondition_.MeHasDebuff:
					if(thisRoleLogic!= null)
					{
						result = lgAIFunS.inst.CheckRoleHasSomeBuff(thisRoleLogic,thisCondtion[2]);
						if(result){SkillAiChooseTatget = thisRoleLogic;}
					}
					else
					{
						result = false;
					}
					break;
				case UseSkillCondition_.TargetCareerIs:
					if(thisRoleLogic!= null&&thisRoleLogic.attackTarget!= null)
					{
						// The career is read from the target's lgRoleAIMag, found on its
						// GameObject or, failing that, by its footMan name through
						// BattleSceneNpcMag; if neither is found the rule fails.
						lgRoleAIMag targetAImag = thisRoleLogic.attackTarget.gameObject.GetComponent<lgRoleAIMag>();
						if(targetAImag == null)
						{
							targetAImag = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(thisRoleLogic.attackTarget.footMan.name);
						}
						if(targetAImag != null)
						{
							result = ((int)targetAImag.thisRoleData.prop.hero_career == thisCondtion[2]);
							if(result){SkillAiChooseTatget = thisRoleLogic.attackTarget;}
						}
						else
						{
							result = false;
						}
					}
					else
					{
						result = false;
					}
					break;
				case UseSkillCondition_.MeCareerIs:
					if(thisRoleLogic!= null)
					{
						lgRoleAIMag targetAImag = thisRoleLogic.gameObject.GetComponent<lgRoleAIMag>();
						if(targetAImag == null)
						{
							targetAImag = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(thisRoleLogic.footMan.name);
						}
						if(targetAImag != null)
						{
							result = ((int)targetAImag.thisRoleData.prop.hero_career == thisCondtion[2]);
							if(result){SkillAiChooseTatget = thisRoleLogic;}
						}
						else
						{
							result = false;
						}
					}
					else
					{
						result = false;
					}
					break;
				case UseSkillCondition_.TargetAttackType:
					if(thisRoleLogic!= null&&thisRoleLogic.attackTarget!= null)
					{
						lgRoleAIMag targetAImag = thisRoleLogic.attackTarget.gameObject.GetComponent<lgRoleAIMag>();
						if(targetAImag == null)
						{
							targetAImag = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(thisRoleLogic.attackTarget.footMan.name);
						}
						if(targetAImag != null)
						{
							result = (int)targetAImag.thisRoleData.prop.rat == thisCondtion[2];
							if(result){SkillAiChooseTatget = thisRoleLogic.attackTarget;}
						}
						else
						{
							result = false;
						}
					}
					else
					{
						result = false;
					}
					break;
				case UseSkillCondition_.MeAttackType:
					if(thisRoleLogic!= null)
					{
						lgRoleAIMag targetAImag = thisRoleLogic.gameObject.GetComponent<lgRoleAIMag>();
						if(targetAImag == null)
						{
							targetAImag = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(thisRoleLogic.footMan.name);
						}
						if(targetAImag != null)
						{
							result = (int)targetAImag.thisRoleData.prop.rat == thisCondtion[2];
							if(result){SkillAiChooseTatget = thisRoleLogic;}
						}
						else
						{
							result = false;
						}
					}
					else
					{
						result = false;
					}
					break;
				case UseSkillCondition_.TargetIsTa:
					if(thisRoleLogic!= null&&thisRoleLogic.attackTarget!= null)
					{
						lgRoleAIMag targetAImag = thisRoleLogic.attackTarget.gameObject.GetComponent<lgRoleAIMag>();
						if(targetAImag == null)
						{
							targetAImag = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(thisRoleLogic.attackTarget.footMan.name);
						}
						if(targetAImag != null)
						{
							result = (targetAImag.Ta_Type == 0 ||targetAImag.Ta_Type ==1);
							if(result){SkillAiChooseTatget = thisRoleLogic;}
						}
						else
						{
							result = false;
						}
					}
					else
					{
						result = false;
					}
					break;
				case UseSkillCondition_.TargetInRange:
					if(thisRoleLogic!= null&&thisRoleLogic.attackTarget!= null)
					{
						result = false;
						if(lgAIFunS.inst.IsInRange(thisRoleLogic,thisRoleLogic.attackTarget, thisCondtion[2],thisCondtion[3]))
						{
							result = true;
						}
					}
					else
					{
						result = false;
					}
					break;
				case UseSkillCondition_.TargetOutRange:
					if(thisRoleLogic!= null&&thisRoleLogic.attackTarget!= null)
					{
						result = false;
						if(!lgAIFunS.inst.IsInRange(thisRoleLogic,thisRoleLogic.attackTarget, thisCondtion[2],thisCondtion[3]))
						{
							result = true;
						}
					}
					else
					{
						result = false;
					}
					break;

				// An unknown rule ID keeps result true, so that condition passes once its roll
				// does.
				default:
					break;
				}
			}

			//条件都必须满足
			if(!result)
			{
				break;
			}
		}

		return result;
	}

	 
	/// <summary>
	/// True while any non-aura skill is in a state other than skillNull. Auras are skipped, so
	/// their state never blocks ThinkOnce.
	/// </summary>
	public bool IsPlayingSkill()
	{
		for(int i=0;i<SkillNum;i++) 
		{
			if(thisRoleLogic.mSkillList[i].clickMode != xdSkillNpc.skillClickMode.scAura)
			{
				if(thisRoleLogic.mSkillList[i].state != xdSkillNpc.skillState.skillNull)
				{
					return true;
				}
			}
		}

		return false;
	}


}
