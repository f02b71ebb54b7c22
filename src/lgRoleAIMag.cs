/*
 * Runs the battle AI for one role as a Unity component. Update first waits out f_WaitPutInTime and
 * places the role in the battle scene, then does one AI pass per frame in which b_DoUpdate is set,
 * and clears that flag each time. A pass checks summon lifetime and death, lets a player operation
 * suspend the AI, and otherwise ticks a think countdown and calls ThinkOnce and DoAction.
 * Behaviour lives in three stacks of AIActionRoot components (order, team, role), and only the top
 * of the highest non-empty stack acts. b_ACEnter records whether that top has had Enter, so every
 * change of top clears it. The class also hands out follow slots, decides when to flee, and
 * handles death drops, death messages and sounds.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Lives on the role's GameObject; the action components it adds to that same GameObject get
/// My_AiMag set back to this instance.
/// </summary>
public class lgRoleAIMag : MonoBehaviour
{
	public int                RoleId;
	public normalRoleBase     thisRoleData; //获得role所有的数据; ( 可以把它理解为“身体里血液系统”~ 😊 哈哈~ )
	
	/// <summary>
	/// Each entry is sent once through BattleLogicMessageDispatcher when the role dies, but only on
	/// the non-summoned path of SoMeDeath and only while MyLogic is still set; the default empty
	/// array sends nothing.
	/// </summary>
	public BattleLogicMessage [] DeathMsg = new BattleLogicMessage[0];
	public int 				  IdInHeroList = -1;
	
	public xdRolePropSpc.enuXdCampState    thisRoleCampState; // 阵营信息:   同盟  或 敌对
	
	/// <summary>
	/// Base seconds between ThinkOnce calls. Player roles use it exactly; others draw 0.8x to 1.2x
	/// each time, so 1 gives 0.8 to 1.2 s. Update also uses it as the delay before AI resumes after
	/// a player skill ends.
	/// </summary>
	public float 			  f_ThinkOnceCD = 1f;
	public xdBaseRoleLogic    MyLogic; //是每个role约定名
	public lgRoleAIMag        AttackTarget; //记录role的攻击目标
	public lgRoleAIMag        LockAttackTarget; //记录role的锁定攻击目标
	public lgRoleAIMag        FriendTarget; //记录role的友善的目标
	/// <summary>
	/// Update clears this at the start of each in-scene pass, so every time it is set true the AI
	/// gets exactly one tick.
	/// </summary>
	public bool               b_DoUpdate; //是否执行方法Update()?
	/// <summary>
	/// While true, the think countdown is frozen so ThinkOnce is not called, but DoAction still
	/// runs every AI pass.
	/// </summary>
	public bool 			  b_PauseThink;
	/// <summary>
	/// When false, Update counts down f_WaitPutInTime and then retries BattleSceneNpcMag placement
	/// every frame until it succeeds.
	/// </summary>
	public bool 			  b_PutInBattleScene = true;
	/// <summary>
	/// Countdown to the next ThinkOnce; it starts at 0, so the first AI pass thinks at once.
	/// SetUseThinkTime can overwrite it.
	/// </summary>
	private float 			  UseThinkOnceCD;
	public int 				  TeamId;
	/// <summary>
	/// Action codes that UpdataAiComponent turns into components, in order, so the last code added
	/// ends up on top of its stack.
	/// </summary>
	private List<CH_Action_>  CH_TeamActionModeList = new List<CH_Action_>();
	private List<CH_Action_>  CH_RoleActionModeList = new List<CH_Action_>();
	/// <summary>
	/// DoOrder appends to this list; IniAi does not clear it.
	/// </summary>
	private List<CH_Action_>  CH_OrderActionModeList = new List<CH_Action_>();
	public bool               IsCaptain;
	public lgRoleAIMag        MyCaptainLogic;
	public lgAISkillMag 	  MySkillMag = new lgAISkillMag();
	public lgAIBattleOrder    SetSkillOrder;
	public float 			  f_WaitPutInTime = 0f;
	public int 				  CreaterInListId;
	public bool 			  b_HasSkillAI;
	/// <summary>
	/// Cleared by a player skill operation; while false, neither ThinkOnce nor DoAction touches
	/// MySkillMag.
	/// </summary>
	public bool 			  b_SkillAiWork = true;
	/// <summary>
	/// Gates the whole AI branch of Update; IniAi sets it from openAi and SoMeDeath clears it.
	/// </summary>
	public bool 			  b_AIWork = true;
	public bool               UseRoleSkillAI = true;
	/// <summary>
	/// True once the current top component of the acting stack has had Enter; anything that changes
	/// which component is on top resets it so the next think, execute or message enters the new top
	/// first.
	/// </summary>
	public bool               b_ACEnter;
	public bool 			  b_CanSound = true;
	public bool 			  b_CanSound_Appears = true;
	public int 				  Intensity = -1;
	public int 				  Ta_Type = -1;
	public int 				  MonsterType = -1;
	/// <summary>
	/// While true, Update skips the AI think and act and runs the player-operation countdown
	/// instead.
	/// </summary>
	private bool 			  b_PlayerOping = false;
	private xdBattleUIMgr.enuUiOpIn thisPlayerOpType = xdBattleUIMgr.enuUiOpIn.noOp;
	/// <summary>
	/// Countdown used only in the noOp state of a player operation; at or below 0 the operation
	/// ends and AI resumes.
	/// </summary>
	private float 			  playerOpCancelTime = -1f;
	public bool               b_IsPlayer;
	public bool               b_IsCallRole = false; //是否为召唤的role? 是的话:true 否:false
	public int                b_fenshengRole = 0;  //如果是召唤的role, 召唤role是分身? 是:1 否:0
	public float              LifeTime; //如果是召唤的role, 这个role的寿命
	public float              CallRoleCreatTime; //如果是召唤的role, 这个role召唤时间
	public AICareerBase 	  MyAiCareer;
	public int 				  InBSId = 0;
	/// <summary>
	/// While true, the AI branch of Update is skipped; it is set when the logic's attack target is
	/// an ally and cleared when it is hostile.
	/// </summary>
	private bool 			  shipAi = false;
	
	/// <summary>
	/// Action stacks; only the last element of a list is driven. An order stack that has entries
	/// hides the team stack, and the team stack hides the role stack.
	/// </summary>
	private List<AIActionRoot> OrderActionS  = new List<AIActionRoot>();
	private List<AIActionRoot> TeamActionS   = new List<AIActionRoot>();
	private List<AIActionRoot> RoleActionS   = new List<AIActionRoot>();

	/// <summary>
	/// OldTime holds the timer time of the previous AI pass; 0 means none yet, so the first pass
	/// uses Time.deltaTime as PassTime.
	/// </summary>
	private float 			  OldTime;
	private float 			  PassTime;

	/// <summary>
	/// Codes kept from the last private IniAi so AiBelieveChunGe can rebuild the same stacks.
	/// </summary>
	private CH_Action_        TeamActionBackup;
	private CH_Action_        RoleActionBackup;
	
	public Vector3            CreateMePos;
	
	/// <summary>
	/// A FuckIt order turns off the flee checks in ThinkOnce.
	/// </summary>
	private AIOrder_          NowDoOrder = AIOrder_.Order_null;
	private float 			  MyShootAttack; // 远程技能攻击力
	/// <summary>
	/// Attack view range read once in IniAi; the flee logic compares it with the target's current
	/// value.
	/// </summary>
	private float 			  My_pugong;
	private float 			  Target_pugong;
	/// <summary>
	/// Set when ThinkOnce starts a flee move; while set, ThinkOnce only checks whether to end the
	/// flee.
	/// </summary>
	private bool 			  b_flee = false; // 是否逃离目标
	/// <summary>
	/// Shared buffer that lgAIFunS.ChooseRole fills; each caller overwrites what the last one left.
	/// </summary>
	private List<lgRoleAIMag> targetlist = new List<lgRoleAIMag>();
	/// <summary>
	/// Parameter arrays passed to AddAIComponent: Defend reads up to five entries (position x, y,
	/// z, distance, random distance) and MoveNow reads four (x, y, z, radius). IniAi(string) fills
	/// the team and role arrays.
	/// </summary>
	public  float[]           OrderP = new float[1];
	public  float[] 		  TeamActionP = new float[1];
	public  float[]			  RoleActionP = new float[1];
	private bool 			  b_checkflee = true; // 是否检查逃离
	public int				  AI_data1 = -1; // 使用谁普通攻击?   1:战士  2:射手  3:魔法师  4:刺客  5:护卫  6:辅助   (没有的话就随机)
	
	public bool               PutInScenePlayFx = false;
	/// <summary>
	/// Keeps CB_AttackOk from being added to the logic's callback list again when IniAi runs a
	/// second time.
	/// </summary>
	private bool              b_Attack_CB = false;
	/// <summary>
	/// Read on other roles by the follow-slot code: a slot holder that is not following and is
	/// beyond the start distance can lose its slot.
	/// </summary>
	public bool               b_IsFollow = false;
	
	// 避免第1个npc跟随时,跟随距离从1直行0
	private List<lgRoleAIMag>  FollowRoleList = new List<lgRoleAIMag>();
	
	// 跟随点id的占位集合,[0,0,0,22,22,22,22]  55-goodGuy, 22-npc  -1-空位
	public int[] 		       ZhanWeiList = new int[]{-1,-1,-1,-1,-1,-1,-1};
	/// <summary>
	/// Formation used by GetFollowCenterPos: 0, 1 or 2; -1 is turned into 1 there.
	/// </summary>
	public int                 ZhenXinId = -1;
	public int				   InZhenXinId = -1;
	
	// 伤害提示,策划要求是：被集火(受攻击判定通过? 伤害没要求) 敌方出现  10秒CD
	private bool			   b_CheckBeHurt = false; // 是否检查被伤害
	private bool 			   b_RegisterHurt = false; // 是否注册了被伤害
	/// <summary>
	/// Timer time of the last hurt tip; f_TipHurtCD is measured from it.
	/// </summary>
	private float 			   use_TipHurtCD = 0f;
	private int				   f_TipHurtId = 101; // 播放消息提示,ID101 敌方集火
	private float              f_TipHurtCD = 10f; // 消息提示CD时间
	public int 				   WaveTipId = 0; // 波次提示
	
	
	/// <summary>
	/// Stores the spot Update passes to BattleSceneNpcMag when it places the role.
	/// </summary>
	public void SetCreateMePos(Vector3 thisCreateMePos)
	{
		CreateMePos = thisCreateMePos;
	}
	
	void Start ()
	{
		
	}
	
	/// <summary>
	/// Takes DoChangeAttackTarget off the logic's target-switch list so the logic holds no delegate
	/// to this destroyed component, then drops references.
	/// </summary>
	public void OnDestroy()
	{
		if(MyLogic != null)
		{
			MyLogic.nXzFuncBySwitchTargetList.Remove(DoChangeAttackTarget);
		}
		thisRoleData     = null;
		MyLogic          = null; 
		AttackTarget     = null;
		LockAttackTarget = null;
		FriendTarget     = null;
		MyCaptainLogic   = null;
		CH_TeamActionModeList = null;
		CH_RoleActionModeList = null;
		CH_OrderActionModeList = null;
		OrderActionS     = null;
		TeamActionS      = null;
		RoleActionS      = null;
		MySkillMag       = null;
		FollowRoleList   = null;
	}

	/// <summary>
	/// Records a player input. noOp ends the override at once; skill and walkBoard start it, and
	/// skill also turns skill AI off, which this method does not turn back on. clickRole leaves the
	/// override alone and sets shipAi from the current target's camp, leaving it unchanged when
	/// there is no target.
	/// </summary>
	public void PlayerOp(xdBattleUIMgr.enuUiOpIn op)
	{
		switch(op)
		{
			case xdBattleUIMgr.enuUiOpIn.noOp: //对着ai初始化
				thisPlayerOpType = op;
				b_PlayerOping = false;
				playerOpCancelTime = -1f;
				break;
			
			case xdBattleUIMgr.enuUiOpIn.skill: // 1-6技能使用
				thisPlayerOpType = op;
				b_PlayerOping = true;
				b_SkillAiWork = false; 
				break;
			
			case xdBattleUIMgr.enuUiOpIn.walkBoard:
				thisPlayerOpType = op;
				b_PlayerOping = true;
				break;
			
			case xdBattleUIMgr.enuUiOpIn.clickRole:
				if(MyLogic.attackTarget != null)
				{
					if (MyLogic.checkTargetRelative(MyLogic.attackTarget) == xdRolePropSpc.enuXdCampState.alliance) 
					{
						shipAi = true;  // 换
					}
					else
					{
						shipAi = false; // 继续攻击
					}
				}
				break;
		}
	}
	
	void Update ()
	{
		if(b_PutInBattleScene == false)
		{
			// Placement is retried every frame once the delay is used up, and every failed try
			// logs a message.
			f_WaitPutInTime -= Time.deltaTime;
			if(f_WaitPutInTime <= 0)
			{
				if(BattleSceneNpcMag.inst.PutInBattleScene(this,CreateMePos))
				{
					CB_PutInBattleScene();
					b_PutInBattleScene = true;
				}
				else
				{
					Debug.Log("lgAIBase.cs Update () 放入场景中出错");
				}
			}
		}
		else
		{
			if(b_DoUpdate == false)
				return;
			
			b_DoUpdate = false;
			// Once the battle has a result, the AI does nothing more.
			if(lgByUseBattleScene.inst.b_BattleSceneGetResult == true)
			{
				return;
			}
			
			if(b_IsCallRole == true)
			{
				// Summoned roles die when their age passes LifeTime; e.g. created at timer 30 with
				// LifeTime 15, the first pass after timer 45 kills them.
				float thistime = lgTimerMag.inst.GetTimerBaseTime();
				if (thistime - CallRoleCreatTime > LifeTime)
				{
					MyLogic.doDeath(b_fenshengRole); // 执行死亡
					SoMeDeath();
					return;
				}
			}
				
			if (lgAIFunS.inst.CheckRoleDie (MyLogic)) 
			{
				SoMeDeath();
				return;
			}
			
			// While the role has any no-control effect, both player-operation handling and AI are
			// skipped for this pass.
			if(MyLogic.nXzCtrlRoleNoControl <= 0)
			{
				if(b_PlayerOping == true)
				{
					switch(thisPlayerOpType)
					{
						case xdBattleUIMgr.enuUiOpIn.noOp:
							// Counts down with frame time, not the battle timer.
							playerOpCancelTime -= Time.deltaTime;
							if(playerOpCancelTime <= 0f)
							{
								b_PlayerOping = false;
							}
							break;
						
						case xdBattleUIMgr.enuUiOpIn.skill:
							// Once the skill action is over, the override lasts one more think
							// period before AI takes back control.
							if(MyLogic.MyAction != enuBaseRoleAction.braSkill)
							{
								playerOpCancelTime = f_ThinkOnceCD;
								thisPlayerOpType = xdBattleUIMgr.enuUiOpIn.noOp;
							}
							break;
						
						case xdBattleUIMgr.enuUiOpIn.walkBoard:
							// After walking stops, the cancel time is 0, so the next pass ends the
							// override.
							if(MyLogic.isRoleWalk() == false)
							{
								playerOpCancelTime = 0f;
								thisPlayerOpType = xdBattleUIMgr.enuUiOpIn.noOp;
							}
							break;
					}
					
					// During a player operation with no target, the nearest alerted role found by
					// ChooseRole is picked automatically.
					if( MyLogic.attackTarget == null )
					{
						lgAIFunS.inst.ChooseRole(this, AIChooseRoleMode_.NearInAlert, ref targetlist);
						if(targetlist.Count > 0)
							MyLogic.chooseTarget(targetlist[0].MyLogic.footMan);
					}
				}
				else
				{
					if( (b_AIWork == true) && (shipAi == false) )
					{
						// PassTime comes from the battle timer, so a paused timer also pauses
						// thinking and action progress.
						if(OldTime == 0)
						{
							OldTime = lgTimerMag.inst.GetTimerBaseTime();
							PassTime = Time.deltaTime;
						}
						else
						{
							PassTime = lgTimerMag.inst.GetTimerBaseTime() - OldTime;
							OldTime  = lgTimerMag.inst.GetTimerBaseTime();
						}
						
						if(b_PauseThink == false)
						{
							UseThinkOnceCD -= PassTime;
						}
						
						// The countdown is reset before ThinkOnce, so ThinkOnce can overwrite it
						// through SetUseThinkTime.
						if(UseThinkOnceCD <= 0)
						{
							if(b_IsPlayer == true)
							{
								UseThinkOnceCD = f_ThinkOnceCD;
							}
							else
							{
								float tempCd = Random.Range(f_ThinkOnceCD * 0.8f, (f_ThinkOnceCD * 1.2f));
								UseThinkOnceCD = tempCd;
							}
							ThinkOnce();
						}
						
						// Runs on every AI pass, whether or not a think happened this pass.
						DoAction(PassTime);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Adds the callback only once, so repeated calls leave one copy in the list.
	/// </summary>
	public void SetChangeAttackTargetCB()
	{
		if(MyLogic.nXzFuncBySwitchTargetList.Contains(DoChangeAttackTarget) == false)
		{
			MyLogic.nXzFuncBySwitchTargetList.Add(DoChangeAttackTarget);
		}
	}
	
	/// <summary>
	///    1:换目标立马转换成AI目标
	/// </summary>
	private void DoChangeAttackTarget(xdBaseRoleLogic chooseLg)
	{
		// Resolves the new target's AI component, from its GameObject or else by footMan name from
		// the AI object registry, then sends message type 0 to the top team component or, failing
		// that, the top role component. The order stack is not told, and no Enter is done first.
		if(chooseLg == null)
			return;
		
		AttackTarget = chooseLg.gameObject.GetComponent<lgRoleAIMag>();
		if(AttackTarget == null)
		{
			AttackTarget = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(chooseLg.footMan.name);
		}
		
		AiActionMsg_ msg = new AiActionMsg_();
		msg.MsgType = lgAIFunS.inst.AIMsgType_[0]; // 换目标
		if(TeamActionS.Count > 0)
		{
			TeamActionS[TeamActionS.Count - 1].DoMessage(msg);
		}
		else if(RoleActionS.Count > 0)
		{
			RoleActionS[RoleActionS.Count - 1].DoMessage(msg);
		}
	}
	
	/// <summary>
	///   设置脱离战斗
	/// </summary>
	public void SetMeFightNull()
	{
		DoThisMessage(MyLogic, lgAIFunS.inst.AIMsgType_[1]); //消息"站住"
	}
	
	public void PlayerOpMoveing(Vector3 playermovepos)
	{
		DoThisMessage(MyLogic, lgAIFunS.inst.AIMsgType_[2], playermovepos); //消息"玩家移动中"
	}
	
	public void UpdataPosByChangeLineup()
	{
		DoThisMessage(MyLogic, lgAIFunS.inst.AIMsgType_[3]); //消息"有人换阵容"
	}
	
	private void DoThisMessage(xdBaseRoleLogic chooseLg, string msg)
	{
		DoThisMessage(chooseLg, msg, Vector3.zero);
	}
	
	/// <summary>
	/// Reassigns AttackTarget from chooseLg (the public wrappers pass this role's own MyLogic),
	/// then sends the message with playermovepos in someP to the top team or role component,
	/// entering it first if needed. Does nothing while the component is disabled.
	/// </summary>
	private void DoThisMessage(xdBaseRoleLogic chooseLg, string msg, Vector3 playermovepos)
	{
		if(chooseLg == null)
			return;
		
		if(this.enabled == false)
			return;
		
		AttackTarget = chooseLg.gameObject.GetComponent<lgRoleAIMag>();
		if(AttackTarget == null)
		{
			AttackTarget = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(chooseLg.footMan.name);
		}
		
		AiActionMsg_ thisMsg = new AiActionMsg_();
		thisMsg.MsgType = msg; // 消息"线转换命令"
		if(TeamActionS.Count > 0)
		{
			if(b_ACEnter == false)
			{
				TeamActionS[TeamActionS.Count - 1].Enter();
				
				b_ACEnter = true;
			}
			TeamActionS[TeamActionS.Count - 1].someP = playermovepos;
			TeamActionS[TeamActionS.Count - 1].DoMessage(thisMsg);
		}
		else if(RoleActionS.Count > 0)
		{
			if(b_ACEnter == false)
			{
				RoleActionS[RoleActionS.Count - 1].Enter();
				
				b_ACEnter = true;
			}
			
			RoleActionS[RoleActionS.Count - 1].someP = playermovepos;
			RoleActionS[RoleActionS.Count - 1].DoMessage(thisMsg);
		}
	}
	
	// <summary>
	//   初始化Ai
	// </summary>
	public void IniAi(string TeamActionAndRoleAction, bool openAi)
	{
		// Expects JSON like {"AS":[{"P":"1,0,5","A":2},{"P":"","A":1}]}, with AS[0] for the team
		// layer and AS[1] for the role layer. A P of "1,0,5" becomes the array [1,0,5]; an empty P
		// leaves the previous array in place.
		JsonData jd       = JsonMapper.ToObject(TeamActionAndRoleAction);
		JsonData teamJson = jd["AS"][0]; //可以是线行为
		JsonData roleJson = jd["AS"][1]; //可谓是个人行为
		int      i        = 0;
		double   strikeP  = 0;
		
		string teamp = (string)teamJson["P"];
		string[] tempStrList = teamp.Split(',');
		int StrNum = tempStrList.Length;
		if(teamp != string.Empty)
		{
			TeamActionP = new float[StrNum];
			
			i = 0;
			for(; i < StrNum; i++)
			{
				TeamActionP[i] = float.Parse(tempStrList[i]);
			}
		}
		
		string rolep = (string)roleJson["P"];
		tempStrList = rolep.Split(',');
		StrNum = tempStrList.Length;
		if(rolep != string.Empty)
		{
			RoleActionP = new float[StrNum];

			i = 0;
			for(; i < StrNum; i++)
			{
				RoleActionP[i] = float.Parse(tempStrList[i]);
			}
		}
		
		int tempTA = (int)teamJson["A"];
		int tempRA = (int)roleJson["A"];
		
		IniAi(tempTA, tempRA, openAi);
	}
	
	// <summary>
	//   初始化Ai
	// </summary>
	public void IniAi(int TeamAction, int RoleAction, bool openAi)
	{
		// The hurt tip is registered only for allied roles with Ta_Type 1.
		IniAi((CH_Action_)TeamAction, (CH_Action_)RoleAction, openAi);
		IniCareerAi();
		//伤害判定提示
		if( (Ta_Type == 1) && (thisRoleCampState == xdRolePropSpc.enuXdCampState.alliance) )
		{
			RegisterHurt();
		}
	}
	
	/// <summary>
	/// Picks a career helper from hero_career; a career not in the switch leaves MyAiCareer as it
	/// was, and the helper gets a back-reference to this component.
	/// </summary>
	private void IniCareerAi()
	{
		if(thisRoleData != null)
		{
			job_ID job = (job_ID)thisRoleData.prop.hero_career;
			switch(job)
			{
				case job_ID.JI_fighter:
					MyAiCareer = new AICareerFighter();
					break;
				
				case job_ID.JI_shooter:
					MyAiCareer = new AICareerShooter();
					break;
				
				case job_ID.JI_wizard:
					MyAiCareer = new AICareerWizard();
					break;
				
				case job_ID.JI_cike:
					MyAiCareer = new AICareerCike();
					break;
				
				case job_ID.JI_huwei:
					MyAiCareer = new AICareerHuwei();
					break;
				
				case job_ID.JI_fuzhu:
					MyAiCareer = new AICareerFuzhu();
					break;
			}
		}
		if(MyAiCareer != null)
		{
			MyAiCareer.My_AiMag = this;
		}
	}
	
	public CH_Action_ GetTeamActionBackup()
	{
		return TeamActionBackup;
	}
	
	public CH_Action_ GetRoleActionBackup()
	{
		return RoleActionBackup;
	}
	
	/// <summary>
	/// The role stack always starts with Alert at the bottom, and the requested role action goes on
	/// top unless it is Alert or Null; the team stack gets its action only when it is not Null.
	/// E.g. Team Null and Role Attack give no team components and role components [Alert, Attack],
	/// with Attack acting. UpdataAiComponent also clears any order components.
	/// </summary>
	private void IniAi(CH_Action_ TeamAction, CH_Action_ RoleAction, bool openAi)
	{
		CH_TeamActionModeList.Clear();
		CH_RoleActionModeList.Clear();
		
		if(TeamAction != CH_Action_.CH_Null)
		{
			AddOneCHAction(ref CH_TeamActionModeList, TeamAction);
		}
		
		AddOneCHAction(ref CH_RoleActionModeList, CH_Action_.CH_Alert);
		if((RoleAction != CH_Action_.CH_Alert) && (RoleAction != CH_Action_.CH_Null))
		{
			AddOneCHAction(ref CH_RoleActionModeList, RoleAction);
		}
		
		UpdataAiComponent();
		MySkillMag.My_AiMag = this;
		// Enter's result tells whether the skill AI has anything to do; later think and execute
		// calls on MySkillMag depend on it.
		b_HasSkillAI = MySkillMag.Enter();
		b_AIWork     = openAi;
		// The stacks were just rebuilt, so the next tick must Enter the new top.
		b_ACEnter    = false;
		My_pugong    = MyLogic.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackView);
		TeamActionBackup = TeamAction;
		RoleActionBackup = RoleAction;

		if(b_Attack_CB == false)
		{
			MyLogic.nXzFuncAttackTargetList.Add(CB_AttackOk);
			b_Attack_CB = true;
		}
	}
	
	/// <summary>
	/// Exits and removes any current order components, pushes one component for the order, then
	/// enters it and thinks at once instead of waiting for the think countdown.
	/// </summary>
	public void DoOrder(AIOrder_ thisOrder)
	{
		ClearAiComponent(AIActionBelong_.Order);
		switch(thisOrder)
		{
			case AIOrder_.Order_null:
				// No order action to enter: the order is cleared and the layer below gets Enter.
				NowDoOrder = thisOrder;
				b_ACEnter = false;
				return;
			
			case AIOrder_.FuckIt:
				AddOneCHAction(ref CH_OrderActionModeList, CH_Action_.CH_FuckIt);
				AddAIComponent(ref OrderActionS, CH_Action_.CH_FuckIt, AIActionBelong_.Order, ref OrderP);
				break;
			
			case AIOrder_.Follow:
				AddOneCHAction(ref CH_OrderActionModeList, CH_Action_.CH_Follow);
				AddAIComponent(ref OrderActionS, CH_Action_.CH_Follow, AIActionBelong_.Order, ref OrderP);
				break;
			
			case AIOrder_.Attack:
				AddOneCHAction(ref CH_OrderActionModeList, CH_Action_.CH_Attack);
				AddAIComponent(ref OrderActionS, CH_Action_.CH_Attack, AIActionBelong_.Order, ref OrderP);
				break;
			
			case AIOrder_.FollowNow:
				AddOneCHAction(ref CH_OrderActionModeList, CH_Action_.CH_FollowNow);
				AddAIComponent(ref OrderActionS, CH_Action_.CH_FollowNow, AIActionBelong_.Order, ref OrderP);
				break;
				
			case AIOrder_.MoveNow:
				AddOneCHAction(ref CH_OrderActionModeList, CH_Action_.CH_MoveNow);
				AddAIComponent(ref OrderActionS, CH_Action_.CH_MoveNow, AIActionBelong_.Order, ref OrderP);
				break;
		}
		
		NowDoOrder = thisOrder;
		OrderActionS[OrderActionS.Count - 1].Enter();
		b_ACEnter = true;
		OrderActionS[OrderActionS.Count - 1].ThinkOnce();
	}
	
	//下面是可做演出系统的通用函数
	public void SetCheckEVcdt()
	{
		
	}
	
	public void SetTeamMode()
	{
	}
	
	public void SetRoleAction()
	{
		
	}
	
	/// <summary>
	/// A value of 0 or below makes the next AI pass think.
	/// </summary>
	public void SetUseThinkTime(float CDTime)
	{
		UseThinkOnceCD = CDTime;
	}
	
	/// <summary>
	///    AI思考（这里只考虑绝对详细的行为，更微操的不该在这里！！）
	///    Ai思考只用来选择目标，不让目标变化的思考才是正确的思考
	/// </summary>
	public void ThinkOnce()
	{	
		//Check DoAction
		if(OrderActionS.Count > 0)
		{
			// Only one layer acts per think: orders first, then team, then role, and the chosen
			// top gets Enter the first time.
			if(b_ACEnter == false)
			{
				OrderActionS[OrderActionS.Count - 1].Enter();
				b_ACEnter = true;
			}
			OrderActionS[OrderActionS.Count - 1].ThinkOnce();
		}
		else
		if(TeamActionS.Count > 0)
		{
			if(b_ACEnter == false)
			{
				TeamActionS[TeamActionS.Count - 1].Enter();
				b_ACEnter = true;
			}
			TeamActionS[TeamActionS.Count - 1].ThinkOnce();
		}
		else
		if(RoleActionS.Count > 0)
		{
			if(b_ACEnter == false)
			{
				RoleActionS[RoleActionS.Count - 1].Enter();
				b_ACEnter = true;
			}
			RoleActionS[RoleActionS.Count - 1].ThinkOnce();
		}
		
		// 玩家换了目标
		if( (AttackTarget != null) && (MyLogic.attackTarget != null) && (AttackTarget.MyLogic != MyLogic.attackTarget) )
		{
			// If the logic's target changed, for instance by the player's choice, the AI target
			// follows it; this only happens when AttackTarget was already set.
			AttackTarget = MyLogic.attackTarget.gameObject.GetComponent<lgRoleAIMag>();
			if(AttackTarget == null)
			{
				AttackTarget = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(MyLogic.attackTarget.footMan.name);
			}
		}
		
		// 如果我在逃离, 自动跳出Flee,当我脱离攻击范围内,自动思考一次
		if(b_flee == true)
		{
			// The flee ends when there is no target, the target is dead, or the role cannot move
			// or cannot move and rotate.
			if( (AttackTarget == null) || 
			    ((AttackTarget != null) && ((lgAIFunS.inst.CheckRoleNowDie(AttackTarget.MyLogic) == true) || 
			    ((MyLogic.nXzCtrlRoleNoMove == 1) || (MyLogic.nXzCtrlRoleNoMoveNoRot == 1))))
			  )
			{
				b_flee = false;
			}
			else
			{
				float attackCdTime = MyLogic.propIO.getAgeProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime);
				// The flee also ends once the attack cooldown age drops below 0; a role still
				// moving stops and retargets the nearest enemy.
				if (MyLogic.propIO.getAgeProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime) < 0f)
				{
					if (MyLogic.MyAction == enuBaseRoleAction.braMove)
					{
						MyLogic.tryNearestTarget(null);
						MyLogic.setStopWalk(false, true);
					}
					b_flee = false;
				}
			}
		}
		else
		{
			// New flee checks run only when the role can move and is not under a FuckIt order.
			if( (MyLogic.nXzCtrlRoleNoMove == 0) && 
			    (MyLogic.nXzCtrlRoleNoMoveNoRot == 0) && 
				(NowDoOrder != AIOrder_.FuckIt) 
			  )
			{
				DUType_ nType = lgByUseBattleScene.inst.NowDUType;
				MyShootAttack = MyLogic.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpShootAttack);
				// The condition holds for every non-player role, and for the player only in PK or
				// Train battles.
				if( (nType == DUType_.PK) || (nType == DUType_.Train) || 
			        ((nType != DUType_.Train) && (nType != DUType_.PK) && (b_IsPlayer == false)) )// 排位赛开关 老师ai开关
				{
					// AI逃离攻击玩家
					if( (AttackTarget != null) && (AttackTarget.AttackTarget != null) && (MyLogic.MyAction != enuBaseRoleAction.braMove) 
						&& (MyLogic.MyAction != enuBaseRoleAction.braSkill) )
					{
						bool b_under = false;
						// Fleeing is considered when the target is attacking this role, or when
						// this role has non-zero ranged attack.
						if(AttackTarget.AttackTarget == this) //如果我在攻击目标身边
						{
							b_under = true;
						}
						else if(MyShootAttack == 0)
						{
							b_under = false;
						}
						else
						{
							int rig = Random.Range(0,101);
							if(rig <= 100) {
								b_under = true;
							}
						}
						
						if(b_under == true)
						{
							Vector3 thisPos = new Vector3(0,0,0);
							Target_pugong = AttackTarget.MyLogic.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackView);
							// Kiting case: with a longer reach, the role flees by the reach
							// difference while the target is within reach (distance minus 1 at
							// most reach minus 1) and its attack is cooling down. E.g. reach 8
							// against 3 at distance 6 gives 5 ≤ 7, so it moves 5 units away within
							// ±90°.
							if(My_pugong > Target_pugong)
							{
								Vector3 mypos     = MyLogic.footMan.transform.position;
								Vector3 targetpos = AttackTarget.MyLogic.footMan.transform.position;
								float distshi = Vector3.Distance(mypos, targetpos) - 1f;
								if((distshi <= (My_pugong - 1f)) && (MyLogic.propIO.getAgeProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime) > 0f))
								{
									bool bbb = lgAIFunS.inst.GetFarFromRolePos(mypos, targetpos, (My_pugong - Target_pugong), -90f, 90f, ref thisPos);
									if(bbb == true)
									{
										b_flee = true;
										MyLogic.setActionMove(thisPos);
									}
								}
							}
							else
							if(My_pugong == Target_pugong)
							{
								Vector3 mypos            = MyLogic.footMan.transform.position;
								Vector3 targetpos        = AttackTarget.MyLogic.footMan.transform.position;
								float   distshi          = Vector3.Distance(mypos, targetpos) - 1f;
								double  my_leftHp        = MyLogic.propIO.getAgeHealthProp();
								double  attackto_leftHp  = AttackTarget.MyLogic.propIO.getAgeHealthProp();
								if((distshi <= (My_pugong - 1f)) && (my_leftHp < attackto_leftHp) && (MyLogic.propIO.getAgeHealthProp() > 0.0))
								{
									bool bbb = lgAIFunS.inst.GetFarFromRolePos(mypos, targetpos, 5f, -90f, 90f, ref thisPos);
									if(bbb == true)
									{
										b_flee = true;
										MyLogic.setActionMove(thisPos);
									}
								}
							}
						}
					}
				}
				
				// AI职业检查
				if( (b_flee == false) && (AttackTarget != null) && (b_IsPlayer == false) && (MyAiCareer != null) )
				{
					// Career-specific flee check for non-player roles, used only when no flee has
					// started yet.
					bool checkbollen = MyAiCareer.FleeThinkOnce();
					if(checkbollen == true)
					{
						Vector3 thisPos = new Vector3(0,0,0);
						Vector3 mypos     = MyLogic.footMan.transform.position;
						Vector3 targetpos = AttackTarget.MyLogic.footMan.transform.position;
						bool bbb = lgAIFunS.inst.GetFarFromRolePos(mypos, targetpos, 5f, -90f, 90f, ref thisPos);
						if(bbb == true)
						{
							b_flee = true;
							MyLogic.setActionMove(thisPos);
						}
					}
				}
			}// if( (MyLogic.nXzCtrlRoleNoMove == 0) && (MyLogic.nXzCtrlRoleNoMoveNoRot == 0) && (NowDoOrder != AIOrder_.FuckIt) )
		}
		
		// Check UseSkillAi
		if( (b_HasSkillAI == true) && b_SkillAiWork)
		{
			// Skill AI thinks after the movement logic, on every think.
			MySkillMag.ThinkOnce();
		}
	}
	
	/// <summary>
	///    AI执行
	/// </summary>
	public void DoAction(float passTime)
	{
		// Same layer choice as ThinkOnce, but calls Execute with the elapsed timer time.
		if(OrderActionS.Count > 0)
		{
			if(b_ACEnter == false)
			{
				OrderActionS[OrderActionS.Count - 1].Enter();
				b_ACEnter = true;
			}
			OrderActionS[OrderActionS.Count - 1].Execute(passTime);
		}
		else
		if(TeamActionS.Count > 0)
		{
			if(b_ACEnter == false)
			{
				TeamActionS[TeamActionS.Count - 1].Enter();
				b_ACEnter = true;
			}
			TeamActionS[TeamActionS.Count - 1].Execute(passTime);
		}
		else
		if(RoleActionS.Count > 0)
		{
			if(b_ACEnter == false)
			{
				RoleActionS[RoleActionS.Count - 1].Enter();
				b_ACEnter = true;
			}
			RoleActionS[RoleActionS.Count - 1].Execute(passTime);
		}
		
		if( (b_HasSkillAI == true) && b_SkillAiWork)
		{
			MySkillMag.Execute();
		}
	}
	
	public bool CheckIsWorkAI(AIActionRoot checkAi)
	{
		// True only when checkAi is the top of the highest non-empty layer; a component below the
		// top, or in a hidden layer, gets false.
		if(OrderActionS.Count > 0)
		{
			if(OrderActionS[OrderActionS.Count - 1] == checkAi)
			{
				return true;
			}
		}
		else
			if(TeamActionS.Count > 0)
		{
			if(TeamActionS[TeamActionS.Count - 1] == checkAi)
			{
				return true;
			}
		}
		else
			if(RoleActionS.Count > 0)
		{
			if(RoleActionS[RoleActionS.Count - 1] == checkAi)
			{
				return true;
			}
		}
		return false;
	}
	
	private void SoMeDeath()
	{
		// Drop roll for roles whose InBSId is outside 1–5 and which are hostile to the player:
		// Random.Range(1,10001) yields 1–10000, so a shengchengshengfu of 500 drops with chance
		// 499/10000. An empty string from GetOneShenfu means no drop.
		if((InBSId < 1) || (InBSId > 5)) // 召唤npc无声望
		{
			if((MyLogic != null) && (MyLogic.checkTargetRelative(BattleSceneNpcMag.inst.GetPlayerAi().MyLogic) == xdRolePropSpc.enuXdCampState.against)) // npc对玩家敌对
			{
				int chance = Random.Range(1,10001);
				if(chance < BattleSceneNpcMag.inst.shengchengshengfu)
				{
					string thisSfStr = BattleSceneNpcMag.inst.GetOneShenfu();
					if(thisSfStr != string.Empty)
					{
						xdDropItemLogic.appleDropItemObject(thisSfStr, MyLogic.footMan.transform.position);
					}
				}
			}
		}
		b_AIWork = false;
		// Summoned roles go through IAmDieCallRole unless the manager keeps them in the live list,
		// and only the other path sends DeathMsg.
		if( (b_IsCallRole == false) || (BattleSceneNpcMag.inst.CreateRolePutInLiveList == true) )/* 如果我不是被召唤的role && 允许被召唤的role在我的生命列表(活着的列表)中得到执行 */
		{
			BattleSceneNpcMag.inst.IAmDie(this);
			if(MyLogic != null)
			{
				for(int i = 0; i < DeathMsg.Length; i++)
				{
					MessageData_ msg = new MessageData_();
					msg.ThisMessage = DeathMsg[i];
					BattleLogicMessageDispatcher.inst.ReceiveMessage( msg );
				}
			}
		}
		else
		{
			BattleSceneNpcMag.inst.IAmDieCallRole(this);
		}
		
		if ((b_CanSound == true) && (thisRoleData != null))
		{
			lgByUseBattleScene.inst.PlayBattleMusic(BattleMusicMsgType_.PlayThisMusic, thisRoleData.prop.music_death);
		}
		
		UnRegisterHurt();
	}
	
	/// <summary>
	/// Drops role and target references when the object is recycled; the action stacks and callback
	/// lists are left as they are.
	/// </summary>
	public void CB_BeRecycleObject()
	{
		MyLogic          = null; 
		thisRoleData     = null;
		AttackTarget     = null;
		LockAttackTarget = null;
		FriendTarget     = null;
	}
	
	public void CB_PutInBattleScene()
	{
		// Allies get the alliance mark. Enemies of MonsterType 0 or 1 are marked as normal, 2 as
		// elite and 3 as boss, and the last two also get a head marker; other values get no mark
		// call.
		if(thisRoleCampState == xdRolePropSpc.enuXdCampState.alliance)
		{
			MyLogic.mMiniMap.setMarkStyle(xdMiniMapObject.miniStyle.mnAlliance);
			
			
		}
		else if((MonsterType == 0) || (MonsterType == 1))
		{
			MyLogic.mMiniMap.setMarkStyle(xdMiniMapObject.miniStyle.mnEnemy);
		}
		else if(MonsterType == 2)
		{
			MyLogic.mMiniMap.setMarkStyle(xdMiniMapObject.miniStyle.mnEnemyJingying);
			
			// 精英怪类型, 添加头顶标记
			MyLogic.setRoleFeatureFx(2);
		}
		else if(MonsterType == 3)
		{
			MyLogic.mMiniMap.setMarkStyle(xdMiniMapObject.miniStyle.mnEnemyBoss);
			
			// BOSS怪类型, 添加头顶标记
			MyLogic.setRoleFeatureFx(3);
		}
		
		
		// 播放精英和boss的出场音乐。
		if( (b_CanSound == true) && (b_CanSound_Appears == true) )
		{
			// Appearance music is keyed by the role ID string and played only if the elite or boss
			// table has that key.
			if(Intensity == 2)
			{
				if(lgByUseBattleScene.inst.CheckHasMusicKeyInElite(thisRoleData.prop.ID.ToString()) == true)
				{
					lgByUseBattleScene.inst.PlayBattleMusic(BattleMusicMsgType_.PlayEliteAppear, thisRoleData.prop.ID.ToString());
				}
			}
			else if(Intensity == 3)
			{
				if(lgByUseBattleScene.inst.CheckHasMusicKeyInBoss(thisRoleData.prop.ID.ToString()) == true)
				{
					lgByUseBattleScene.inst.PlayBattleMusic(BattleMusicMsgType_.PlayBossAppear, thisRoleData.prop.ID.ToString());
				}
			}
		}

		// 拦截者有波次提示时,屏蔽 High Warning 小地图怪物变色警告
		if( (lgBattleSceneDataAnalyze.inst.UseEveMode == false) && (b_IsPlayer == false) && (IsCaptain == true) && (WaveTipId == 0) )
		{
			// Non-player captains get the red minimap warning unless event mode is on or the role
			// has a wave tip.
			xdMiniMapObject.setMiniMapHighWarning(MyLogic, xdMiniMapObject.enuHighLight.hlRed);
		}
		
		// 角色出生时播放特效
		if(PutInScenePlayFx == true)
		{
			xdMapZoneSpc.xdFx.applyFx("aeFxJianjin_A", null, null, MyLogic.footMan.transform.position, Vector3.one, Quaternion.identity, true, 1);
		}
		
		// Registers the role with the battle scene at its current transform position.
		lgByUseBattleScene.inst.PutInBattleScene(this, MyLogic.transform.position);
	}
	
	
	/// <summary>
	///   攻击事件
	/// </summary>
	public void CB_AttackOk(xdBaseRoleLogic hitWho)
	{
		// Registered in IniAi; plays the normal-attack sound on each reported hit while the role
		// is alive and has data.
		if( (b_CanSound == true) && (hitWho != null) && (MyLogic != null) && (MyLogic.isRoleDead() == false) && (thisRoleData != null) ) // 播放普通攻击
		{
			lgByUseBattleScene.inst.PlayBattleMusic(BattleMusicMsgType_.PlayThisMusic, thisRoleData.prop.music_normalAttack);
		}
	}
	
	
	/// <summary>
	///   设置行为在Action集合里
	/// </summary>
	private void AddOneCHAction(ref List<CH_Action_> ActionModeList, CH_Action_ thisaction)
	{
		ActionModeList.Add(thisaction);
	}
	
	private void UpdataAiComponent()
	{
		int i = 0;
		// Clears all three stacks, orders included, then rebuilds team and role stacks in list
		// order, so the last code becomes the acting top.
		ClearAiComponent();
		i = 0;
		for(; i < CH_TeamActionModeList.Count; i++)
		{
			AddAIComponent(ref TeamActionS, CH_TeamActionModeList[i], AIActionBelong_.TeamMode, ref TeamActionP);
		}
		i = 0;
		for(; i < CH_RoleActionModeList.Count; i++)
		{
			AddAIComponent(ref RoleActionS, CH_RoleActionModeList[i], AIActionBelong_.RoleActionMode, ref RoleActionP);
		}
	}
	
	public void ClearAiComponent()
	{
		ClearAiComponent(AIActionBelong_.Order);
		ClearAiComponent(AIActionBelong_.TeamMode);
		ClearAiComponent(AIActionBelong_.RoleActionMode);
	}
	
	public void ClearAiComponent(AIActionBelong_ My_ActionBelong)
	{
		int i = 0;
		// For a stack layer, calls Exit on each component in index order and then empties the
		// list; Belong_Null and EnvironmentCondition do nothing.
		switch(My_ActionBelong)
		{
			case AIActionBelong_.Belong_Null:
				break;
			
			case AIActionBelong_.Order:
				i = 0;
				for(; i < OrderActionS.Count; i++)
				{
					OrderActionS[i].Exit();
				}
				OrderActionS.Clear();
				break;
			
			case AIActionBelong_.EnvironmentCondition:
				break;
			
			case AIActionBelong_.TeamMode:
				i = 0;
				for(; i < TeamActionS.Count; i++)
				{
					TeamActionS[i].Exit();
				}
				TeamActionS.Clear();
				break;
			
			case AIActionBelong_.RoleActionMode:
				i = 0;
				for(; i < RoleActionS.Count; i++)
				{
					RoleActionS[i].Exit();
				}
				RoleActionS.Clear();
				break;
		}
	}
	
	private void AddAIComponent(ref List<AIActionRoot> ActionS, CH_Action_ thisCH_Action, AIActionBelong_ My_ActionBelong, ref float[] parm)
	{
		// Adds a new component of the chosen kind to this GameObject, gives it this manager and
		// its layer, and pushes it on the stack; CH_Null adds nothing.
		switch(thisCH_Action)
		{
			case CH_Action_.CH_Null:
				break;
			
			case CH_Action_.CH_Alert:
				AIAC_Alert AiAC_Alert = gameObject.AddComponent<AIAC_Alert>();
				AiAC_Alert.My_AiMag = this;
				AiAC_Alert.My_ActionBelong = My_ActionBelong;
				ActionS.Add(AiAC_Alert);
				break;
			
			case CH_Action_.CH_Attack:
				AIAC_Attack AiAC_Attack = gameObject.AddComponent<AIAC_Attack>();
				AiAC_Attack.My_AiMag = this;
				AiAC_Attack.My_ActionBelong = My_ActionBelong;	
				
				// AI_data1 of -1 leaves the component's own attack type in place.
				if(AI_data1 != -1) // 有无传入决定使用谁的普通攻击的参数
				{
					AiAC_Attack.MyRoleAtkType = (AIRoleAtkType_)AI_data1;
				}
				
				ActionS.Add(AiAC_Attack);
				break;
			
			case CH_Action_.CH_Follow:
				AIAC_Follow AiAC_Follow = gameObject.AddComponent<AIAC_Follow>();
				AiAC_Follow.My_AiMag = this;
				AiAC_Follow.My_ActionBelong = My_ActionBelong;
				ActionS.Add(AiAC_Follow);
				break;
			
			case CH_Action_.CH_Protect:
				AIAC_Protect AiAC_Protect = gameObject.AddComponent<AIAC_Protect>();
				AiAC_Protect.My_AiMag = this;
				AiAC_Protect.My_ActionBelong = My_ActionBelong;
				ActionS.Add(AiAC_Protect);
				break;
			
			case CH_Action_.CH_HelpCaptain:
				AIAC_HelpCaptain AiAC_HelpCaptain = gameObject.AddComponent<AIAC_HelpCaptain>();
				AiAC_HelpCaptain.My_AiMag = this;
				AiAC_HelpCaptain.My_ActionBelong = My_ActionBelong;
				ActionS.Add(AiAC_HelpCaptain);
				break;
			
			case CH_Action_.CH_FuckIt:
				AIAC_FightIt AiAC_FuckIt = gameObject.AddComponent<AIAC_FightIt>();
				AiAC_FuckIt.My_AiMag = this;
				AiAC_FuckIt.My_ActionBelong = My_ActionBelong;
				// The locked target is copied when the component is created, so later changes to
				// LockAttackTarget do not reach it.
				AiAC_FuckIt.AttackTarget = LockAttackTarget;
				ActionS.Add(AiAC_FuckIt);
				break;
			
			case CH_Action_.CH_Defend:
				AIAC_Defend AiAC_Defend = gameObject.AddComponent<AIAC_Defend>();
				AiAC_Defend.My_AiMag = this;
				AiAC_Defend.My_ActionBelong = My_ActionBelong;
				
				// Defaults are a zero position plus lgAIFunS distances; parm overwrites from the
				// front, up to five values. E.g. parm [10,0,20] gives defend position (10,0,20)
				// and keeps both default distances.
				float[] lockParm = new float[5]{0,0,0,lgAIFunS.inst.Defend_DisDefendPos,lgAIFunS.inst.Defend_RandDefendDis};
				int thisPrmS = parm.Length;
				if(thisPrmS > 5)
				{
					thisPrmS = 5;
				}
				
				for(int i = 0; i < thisPrmS; i++)
				{
					lockParm[i] = parm[i];
				}
				
				AiAC_Defend.My_DefendPos       = new Vector3(lockParm[0],lockParm[1],lockParm[2]);
				AiAC_Defend.DisDefendPos       = lockParm[3];
				AiAC_Defend.RandDefendDis      = lockParm[4];
				ActionS.Add(AiAC_Defend);
				break;
				
			case CH_Action_.CH_FollowNow:
				AIAC_FollowNow AiAC_FollowNow = gameObject.AddComponent<AIAC_FollowNow>();
				AiAC_FollowNow.My_AiMag = this;
				AiAC_FollowNow.My_ActionBelong = My_ActionBelong;
				ActionS.Add(AiAC_FollowNow);
				break;
			
			case CH_Action_.CH_MoveNow:
				AIAC_MoveNow AiAC_MoveNow = gameObject.AddComponent<AIAC_MoveNow>();
				AiAC_MoveNow.My_AiMag = this;
				AiAC_MoveNow.My_ActionBelong = My_ActionBelong;
				// Reads parm[0] to parm[3], so the array must have at least four entries.
				AiAC_MoveNow.movetopos = new Vector3(parm[0],parm[1],parm[2]);
				AiAC_MoveNow.banjing   = parm[3];
				ActionS.Add(AiAC_MoveNow);
				break;
		}
	}
	
	/// <summary>
	/// Pops the top component of the given layer after calling Exit, and clears b_ACEnter so the
	/// newly exposed top, or the next layer down, is entered on the next tick. The layer must not
	/// be empty.
	/// </summary>
	public void QuitAIComponent(AIActionBelong_ My_ActionBelong)
	{
		switch(My_ActionBelong)
		{
			case AIActionBelong_.Belong_Null:
				break;
			
			case AIActionBelong_.Order:
				OrderActionS[OrderActionS.Count - 1].Exit();
				OrderActionS.RemoveAt(OrderActionS.Count - 1);
				NowDoOrder = AIOrder_.Order_null;
				b_ACEnter = false;
				break;
			
			case AIActionBelong_.EnvironmentCondition:
				break;
			
			case AIActionBelong_.TeamMode:
				TeamActionS[TeamActionS.Count - 1].Exit();
				TeamActionS.RemoveAt(TeamActionS.Count - 1);
				b_ACEnter = false;
				break;
				
			case AIActionBelong_.RoleActionMode:
				RoleActionS[RoleActionS.Count - 1].Exit();
				RoleActionS.RemoveAt(RoleActionS.Count - 1);
				b_ACEnter = false;
				break;
		}
	}
	
	public bool CheckNeedFollow(lgRoleAIMag thisrole)
	{
		// Scans follow slots 0 to FollowMaxNum-1 and answers true at the first slot that is empty,
		// held by a role with no logic, held by an idle follower beyond FollowStartDis plus the
		// slot distance, or past the list's end. If the scan reaches thisrole's own slot first,
		// the answer is true only when thisrole itself is idle and out of range. Slots 0–2 use
		// InDis and later ones OutDis; e.g. FollowStartDis 2 and InDis 1 give a threshold of 3.
		bool isbollen = false;
		if(thisrole.MyLogic != null)
		{
			for(int i = 0; i < lgAIFunS.inst.FollowMaxNum; i++)
			{
				if(i < FollowRoleList.Count)
				{
					float disNum = 0f;
					if(i < 3)
					{
						disNum = lgAIFunS.inst.InDis;
					}
					else
					{
						disNum = lgAIFunS.inst.OutDis;
					}
					
					if(FollowRoleList[i] == null)
					{
						isbollen = true;
						break;
					}
					else if (FollowRoleList[i] == thisrole)
					{
						if( (FollowRoleList[i].b_IsFollow == false) && ( lgAIFunS.inst.CalculateDistance(this, FollowRoleList[i]) > (lgAIFunS.inst.FollowStartDis + disNum) ) )
						{
							isbollen = true;
							break;
						}
						else
						{
							isbollen = false;
							break;
						}
					}
					else if( (FollowRoleList[i].MyLogic == null) ||
					         ( (FollowRoleList[i].b_IsFollow == false) && 
							 (lgAIFunS.inst.CalculateDistance(this, FollowRoleList[i]) > (lgAIFunS.inst.FollowStartDis + disNum))) )
					{
						isbollen = true;
						break;
					}
				}
				else
				{
					isbollen = true;
					break;
				}
			}
		}
		return isbollen;
	}
	
	public Vector3 GetOneFollowPos(lgRoleAIMag thisrole)
	{
		// Claims the first usable slot for thisrole and returns its position. Dead holders are
		// cleared first, and taking an earlier slot nulls thisrole's later entries so it keeps one
		// slot. E.g. [A, null, me] with A still following gives [A, me, null] and the position of
		// slot 1. If no slot qualifies, it returns the zero vector and leaves the list unchanged.
		Vector3 thispos = new Vector3(0,0,0);
		for(int i = 0; i < lgAIFunS.inst.FollowMaxNum; i++)
		{
			if(i < FollowRoleList.Count)
			{
				float disNum = 0f;
				if(i < 3)
				{
					disNum = lgAIFunS.inst.InDis;
				}
				else
				{
					disNum = lgAIFunS.inst.OutDis;
				}
				
				if(FollowRoleList[i] != null)  // 有可能发生技能伪死, 需检查这个
				{
					if(lgAIFunS.inst.CheckRoleNowDie(FollowRoleList[i].MyLogic) == true)
					{
						FollowRoleList[i] = null;
					}
				}
				
				if(FollowRoleList[i] == null)
				{
					for(int j = i; j < FollowRoleList.Count; j++)
					{
						if(FollowRoleList[j] == thisrole)
						{
							FollowRoleList[j] = null;
						}
					}
					
					thispos = lgAIFunS.inst.GetFollowPosById(this, i);
					FollowRoleList[i] = thisrole;
					break;
				}
				else if (FollowRoleList[i] == thisrole)
				{
					thispos = lgAIFunS.inst.GetFollowPosById(this, i);
					FollowRoleList[i] = thisrole;
					break;
				}
				else if( (FollowRoleList[i].b_IsFollow == false) && 
				         (lgAIFunS.inst.CalculateDistance(this, FollowRoleList[i]) > (lgAIFunS.inst.FollowStartDis + disNum) ) )
				{
					for(int j = i; j < FollowRoleList.Count; j++)
					{
						if(FollowRoleList[j] == thisrole)
						{
							FollowRoleList[j] = null;
						}
					}
					
					thispos = lgAIFunS.inst.GetFollowPosById(this, i);
					FollowRoleList[i] = thisrole;
					break;
				}
			}
			else
			{
				thispos = lgAIFunS.inst.GetFollowPosById(this, i);
				// Appends at index i, which equals the old count, so the list index matches the
				// slot id used for the position.
				FollowRoleList.Add(thisrole);
				break;
			}
		}
		return thispos;
	}
	
	public Vector3 GetPlayerFollowPos(lgRoleAIMag thisrole, ref int InZhenXinId, int IdInList)
	{
		// Ids 0–6 are used as given. For -1, a free point is chosen by career and written back
		// through the ref parameter; any other id returns the zero vector.
		Vector3 thispos = Vector3.zero;
		// 已经配置好占位情况
		if ((InZhenXinId >= 0) && (InZhenXinId <= 6))
		{
			thispos = lgAIFunS.inst.GetPlayerFollowPosById(this, InZhenXinId);
		}
		else if (InZhenXinId == -1) // demand 4字段 
		{
			job_ID job = (job_ID)thisrole.thisRoleData.prop.hero_career;
			int thisId = GetFollowPosIdByCareer(job, IdInList);
			InZhenXinId = thisId;
			thispos  = lgAIFunS.inst.GetPlayerFollowPosById(this, thisId);
		}
		return thispos;
	}
	
	public Vector3 GetPlayerMoveFollowPos(lgRoleAIMag thisrole, ref int InZhenXinId, int IdInList, Vector3 movetopos)
	{
		// Only ids 0–6 give a position; anything else returns the zero vector.
		Vector3 thispos = Vector3.zero;
		// 已经配置好占位情况
		if ((InZhenXinId >= 0) && (InZhenXinId <= 6))
		{
			thispos = lgAIFunS.inst.GetPlayerFollowPosById(this, InZhenXinId, true, movetopos);
		}
		return thispos;
	}
	
	public void ClearZhanWeiList()
	{
		// Marks all seven follow points free with -1.
		for(int i = 0; i < 7; i++) // 7个跟随点
		{
			ZhanWeiList[i] = -1;
		}
	}
	
	private int GetFollowPosIdByCareer(job_ID job, int IdInList)
	{
		int ThisId = -1;
		// List positions 0–4 search points 3–6 and position 5 searches points 0–2; other positions
		// return -1. The free point whose career list puts the job earliest wins, and on ties the
		// earlier point stays. E.g. the job at index 2 for point 3 and index 0 for point 5 gives
		// point 5.
		if((IdInList >= 0) && (IdInList <= 5))
		{
			if((IdInList >= 0) && (IdInList <= 4)) //不在第1排
			{
				int resultpriority = -1; // 初始化为 -1;
				for(int pointid2 = 3; pointid2 < 7; pointid2++)
				{
					resultpriority = GetOnePos(ref ThisId, job, pointid2, resultpriority);
				}
			}
			else if(IdInList == 5) //第1排
			{
				int resultpriority = -1; // 初始化为 -1;
				for(int pointid3 = 0; pointid3 < 3; pointid3++)
				{
					resultpriority = GetOnePos(ref ThisId, job, pointid3, resultpriority);
				}
			}
		}
		return ThisId;
	}
	
	private int GetOnePos(ref int posId, job_ID job, int point, int resultpriority)
	{
		// Occupied points and points whose list lacks the job are skipped. The first candidate is
		// taken while posId is -1, and later ones only if strictly better.
		if(ZhanWeiList[point] == -1)
		{
			int thisp = FindPosPriorityByCareer(job, point);
			if(thisp >= 0)
			{
				if((posId == -1) || (thisp < resultpriority))
				{
					posId = point;
					resultpriority = thisp;
				}
			}
		}
		return resultpriority;
	}
	
	private int FindPosPriorityByCareer(job_ID job, int point)
	{
		// Priority is the job's index in the point's career list, where lower means preferred, or
		// -1 when absent.
		int thispriority = -1;
		for(int i = 0; i < lgAIFunS.inst.PosCareer[point].Length; i++)
		{
			if(lgAIFunS.inst.PosCareer[point][i] == (int)job)
			{
				thispriority = i;
				break;
			}
		}
		return thispriority;
	}
	
	public Vector3 GetFollowCenterPos()
	{
		Vector3 thisPos = Vector3.zero;
		Vector3 movepos = MyLogic.footMan.transform.position;
		Vector3 MyForward = MyLogic.footMan.transform.forward;
		Vector3 FanMyForward = new Vector3(-MyForward.x, MyForward.y, -MyForward.z);
		// -1 is replaced with 1 for good, so later calls see 1.
		if(ZhenXinId == -1)
		{
			ZhenXinId = 1; // 竖排
		}
		
		// Case 0 puts the centre PlayerInDis behind the role, case 1 on it, and case 2 ahead in
		// the horizontal plane, since the flipped vector negates only x and z. E.g. at the origin
		// facing (0,0,1) with distance 2, case 0 gives (0,0,-2) and case 2 gives (0,0,2); any
		// other id gives the zero vector.
		switch(ZhenXinId)
		{
			case 0:
				thisPos = movepos - MyForward * lgAIFunS.inst.PlayerInDis;
				break;
			case 1:
				thisPos = movepos;
				break;
			case 2:
				thisPos = movepos - FanMyForward * lgAIFunS.inst.PlayerInDis;
				break;
		}
		
		return thisPos;
	}
	
	// 传入玩家移动的路基, 算玩家导航组的跟随院子
	public Vector3 GetFollowCenterPos(Vector3 movepopos)
	{
		Vector3 thisPos = Vector3.zero;
		Vector3 movepos = movepopos;
		// Direction runs from the role toward the destination; if the two match, Normalize yields
		// zero and every case returns the destination itself.
		Vector3 MyForward = movepopos - MyLogic.footMan.transform.position;
		MyForward.Normalize();
		Vector3 FanMyForward = new Vector3(-MyForward.x, MyForward.y, -MyForward.z);

		if(ZhenXinId == -1)
		{
			ZhenXinId = 1; // 竖排
		}
		
		switch(ZhenXinId)
		{
			case 0:
				thisPos = movepos - MyForward * lgAIFunS.inst.PlayerInDis;
				break;
			case 1:
				thisPos = movepos;
				break;
			case 2:
				thisPos = movepos - FanMyForward * lgAIFunS.inst.PlayerInDis;
				break;
		}
		
		return thisPos;
	}

	public void SetStopFight()
	{
		// Clears the logic's target and turns off automatic strike-back.
		MyLogic.chooseTarget(null); // 明确的取消目标，防止Ai来重置为目标
		MyLogic.openAutoStrikeBack(false); // 关闭被打还手
	}
	
	public void SetDoNothing()
	{
		MyLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAlertAttackSort, 1); // 停止警惕后, 可以发呆
		MyLogic.setActionStop(); // 站住
	}
	
	public void SetAllTurnToCam()
	{
		// Faces the role along world -Z.
		Vector3 thisVec = new Vector3(0,0,-1);
		MyLogic.setRoleFace(thisVec);
	}
	
	// 直接设为等待
	public void SetBeRecover()
	{
		// Exits and empties all stacks, then destroys this component; Unity runs the destroy and
		// OnDestroy at the end of the frame.
		ClearAiComponent();
		Destroy(this);
	}
	
	/// <summary>
	///    用备份的行为重新初始化Ai
	/// </summary>
	public void AiBelieveChunGe()
	{
		// Rebuilds the stacks from the saved codes with AI on, which also drops any active order
		// components.
		IniAi(TeamActionBackup, RoleActionBackup, true);
	}
	
	// 伤害提示 注册被攻击
	public void RegisterHurt()
	{
		// The flag keeps the callback from being added twice.
		if(b_RegisterHurt == false)
		{
			MyLogic.nXzFuncByHurtList.Add(CB_ByHurt);
			b_RegisterHurt = true;
		}
	}
	
	public void UnRegisterHurt()
	{
		if(b_RegisterHurt == true)
		{
			MyLogic.nXzFuncByHurtList.Remove(CB_ByHurt);
		}
	}
	
	// 伤害判定
	public void CB_ByHurt(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit)
	{
		// Shows the red minimap warning and the tip message at most once per f_TipHurtCD seconds
		// of timer time. E.g. a hit at timer 12 shows it, and hits before timer 22 are ignored.
		if(b_CheckBeHurt == false)
		{
			float thisTime = lgTimerMag.inst.GetTimerBaseTime();
			if(thisTime - use_TipHurtCD >= f_TipHurtCD)
			{
				use_TipHurtCD = thisTime;
				xdMiniMapObject.setMiniMapHighWarning(MyLogic, xdMiniMapObject.enuHighLight.hlRed);
				xdBattleEventMessageMgr.inst.putMessage(f_TipHurtId);
			}
		}
	}
	
	// 活动启动传送怪物用的
	public void StartDeliver(Vector3 topos)
	{
		// Registers the role with the battle scene at the given spot rather than its current one.
		lgByUseBattleScene.inst.PutInBattleScene(this, topos);
	}
	
	// 检查实由有目标且技能1已经CD好了
	public bool HasTargetAndSkill1Cd()
	{
		bool bbb = false;
		// True only for a hostile target within 8 units when the first skill's cooldown age is 0
		// or less.
		if( (MyLogic.attackTarget != null) && (MyLogic.checkTargetRelative(MyLogic.attackTarget) == xdRolePropSpc.enuXdCampState.against) )
		{
			float tardist = lgAIFunS.inst.CalculateDistance(MyLogic, MyLogic.attackTarget);
			if( (tardist <= 8f) && 
			    (MyLogic.mSkillList.Count > 0) && (MyLogic.mSkillList[0] != null) && (MyLogic.mSkillList[0].mCoolDownAge <= 0)
			  )
			{
				bbb = true;
			}
		}
		return bbb;
	}
	
	// 检查周围是否有其他目标在7递归范围呢
	public bool HasMoreTargetInAttack()
	{
		bool bbb = false;
		// Overwrites the shared target buffer and answers true when the In7View search finds two
		// or more roles.
		lgAIFunS.inst.ChooseRole(this, AIChooseRoleMode_.In7View, ref targetlist);
		if(targetlist.Count >= 2)
		{
			bbb = true;
		}
		return bbb;
	}
	
	// 检查当前目标是不是在8米范围内
	public bool HasTargetin8()
	{
		bool bbb = false;
		// True only for a hostile target within 8 units.
		if( (MyLogic.attackTarget != null) && (MyLogic.checkTargetRelative(MyLogic.attackTarget) == xdRolePropSpc.enuXdCampState.against) )
		{
			float tardist = lgAIFunS.inst.CalculateDistance(MyLogic, MyLogic.attackTarget);
			if(tardist <= 8f)
			{
				bbb = true;
			}
		}
		return bbb;
	}
	
	// 玩家换阵营, 重新定位跟随位置
	public void PlayChangeChoose(ChangeAllianceType_ thistype)
	{
		switch(thistype)
		{
			case ChangeAllianceType_.PlayerUseSkill:
				break;
			case ChangeAllianceType_.PlayerChooseTar:
				break;
			case ChangeAllianceType_.PlayerByAttack:
				break;
			case ChangeAllianceType_.ChangeBySkill:
				break;
		}
		
		// An allied target sets shipAi, which skips the AI pass; a hostile target, or no target at
		// all, clears it so the role keeps fighting.
		if( (MyLogic.attackTarget != null) )
		{
			if(MyLogic.checkTargetRelative(MyLogic.attackTarget) == xdRolePropSpc.enuXdCampState.alliance)
			{
				shipAi = true;  // 换
			}
			else
			{
				shipAi = false; // 继续攻击
			}
		}
		else // 玩家主动取消敌人, 怪物仍能继续攻击
		{
			shipAi = false; // 继续攻击
		}
	}
} 
