/*
 * Keeps the battle's AI roles: Enter resets every per-battle field, builds camp 0 and the player's
 * team, and registers a nested listener. CreatePKRole and the summon methods add further roles,
 * and each AI built here goes into LiveRoleLogicList, which Execute flags for update. Deaths come
 * in through IAmDie or IAmDieCallRole, which drop the role from the live list and then run
 * CheckSideDown. That count either sends a side-down message once or starts the next no-monster
 * wave. The nested listener turns spawn timer messages into waves and decrements BatchInTimer,
 * which HasEnemyToCome reads. Exit discards the lazy singleton, so the next access to inst builds
 * a fresh instance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///   战场里的AI角色列表 (活着的, 塔)
/// </summary>
public class RoleListInBattleScene_
{
	/// <summary>
	/// Execute flags this list and CheckSideDown counts it; a dying role is removed, while
	/// PutInBattleScene and revival add a role back only if it is missing.
	/// </summary>
	public List<lgRoleAIMag> LiveRoleLogicList = new List<lgRoleAIMag>();
	public List<lgRoleAIMag> TaRoleLogicList   = new List<lgRoleAIMag>();
}

/// <summary>
///   队伍里的一个角色: 服务器的 real id 和场景里的角色
/// </summary>
public class TeamRoleInBattleScene_
{
	/// <summary>
	/// Taken from get_real_id(); CreateMyTeam treats a real id of 0 as a candidate for the player.
	/// </summary>
	public int             Realid;
	public xdBaseRoleLogic RoleBase;
	public lgRoleAIMag     RoleAi;
}

/// <summary>
/// The scene's roles by camp: builds the player's team (and a PK opponent's team), ticks every live
/// AI each frame, places delayed roles, turns the timer messages of the wave creators into monster
/// waves, and on each death tells the battle logic when a side is wiped out.
/// Camp 0 (xdCampList[0]) is the player's camp.
/// </summary>
public class BattleSceneNpcMag
{
	/// <summary>
	/// Exit sets this back to null, so any reference kept from before Exit points at a discarded
	/// instance.
	/// </summary>
	static BattleSceneNpcMag Inst = null;
	public static BattleSceneNpcMag inst
	{
		get
		{
			if(Inst == null)
			{
				Inst = new BattleSceneNpcMag();
			}
			return Inst;
		}
	}

	public lgAiObjMag                      MyAiObjMag           = new lgAiObjMag();
	public RoleListInBattleScene_          RoleListInBattleScene = new RoleListInBattleScene_();
	public List<xdRolePropSpc.xdCampCls>   xdCampList           = new List<xdRolePropSpc.xdCampCls>();
	public List<TeamRoleInBattleScene_>    MyTeam               = new List<TeamRoleInBattleScene_>();
	public List<TeamRoleInBattleScene_>    PkTeam               = new List<TeamRoleInBattleScene_>();

	public CH_Action_ PkTeamAction = CH_Action_.CH_Alert;
	public CH_Action_ PkRoleAction = CH_Action_.CH_Attack;
	public pkPlayer   thisPkRole;

	/// <summary>
	/// HasEnemyToCome compares this against the number of spawned (non-own) AIs; at 0 that check
	/// never reports a pending enemy.
	/// </summary>
	public int    i_MonsterNum = 0;				// 要创建的怪物总数
	/// <summary>
	/// Copied from the map in Enter.
	/// </summary>
	public int    shengchengshengfu = 0;		// 掉落神符的几率(万分之)
	/// <summary>
	/// When false, summoned roles are left out of the side counts in CheckSideDown, so a living
	/// summon cannot keep its side "alive".
	/// </summary>
	public bool   CreateRolePutInLiveList = false;
	public double BossIniHeath;
	public xdBaseRoleLogic BossAI;

	lgRoleAIMag       PlayerAi;
	/// <summary>
	/// HasEnemyToCome skips every AI in this list, so only spawned monsters count toward
	/// i_MonsterNum.
	/// </summary>
	List<lgRoleAIMag> OwnAiList = new List<lgRoleAIMag>();	// 这里建的AI (队伍, PK, 召唤), 其余都是刷出来的怪
	/// <summary>
	/// Set through SetShowWhoDie; when true, each IAmDie also sends msg_SomeOneBeKilled.
	/// </summary>
	bool              b_ShowWhoDie = false;
	bool              b_HealthPause = false;
	/// <summary>
	/// Remembers which roles were made immune by the pause, so resuming releases exactly those and
	/// not roles that appeared later.
	/// </summary>
	List<xdBaseRoleLogic> HealthPauseList = new List<xdBaseRoleLogic>();
	/// <summary>
	/// These once-only guards stop repeated side-down messages; Enter clears both, a new no-monster
	/// wave clears the enemy one, and revival clears the friend one.
	/// </summary>
	bool              b_EnemyAllDownSent = false;
	bool              b_FriendAllDownSent = false;
	/// <summary>
	/// Counts no-monster waves started; the Shilian reward check and the wave display read it.
	/// </summary>
	int               NowInWaveNum = 0;
	CreateRoleByMsgLogic CreateListener = new CreateRoleByMsgLogic();

	public int ZhenXinId
	{
		get
		{
			if(PlayerAi == null)
			{
				// -1 is returned before any player AI exists.
				return -1;
			}
			return PlayerAi.ZhenXinId;
		}
	}

	/// <summary>
	///   开始战斗: 建阵营, 建玩家的队伍, 注册刷怪消息
	/// </summary>
	public void Enter(mapBaseInfo thisMap, CH_Action_ teamAction, CH_Action_ roleAction, bool hasNoMonsterInScene)
	{
		// Clearing comes first because camp 0 must be the only camp when CreateMyTeam reads
		// xdCampList[0].
		MyAiObjMag.ClearAiObjList();
		RoleListInBattleScene.LiveRoleLogicList.Clear();
		RoleListInBattleScene.TaRoleLogicList.Clear();
		MyTeam.Clear();
		PkTeam.Clear();
		OwnAiList.Clear();
		PlayerAi = null;
		BossAI = null;
		BossIniHeath = 0;
		i_MonsterNum = 0;
		NowInWaveNum = 0;
		b_ShowWhoDie = false;
		b_HealthPause = false;
		HealthPauseList.Clear();
		b_EnemyAllDownSent = false;
		b_FriendAllDownSent = false;
		shengchengshengfu = thisMap.shengchengshengfu;

		xdCampList.Clear();
		xdRolePropSpc.xdCampCls myCamp = new xdRolePropSpc.xdCampCls();
		myCamp.campId = 0;
		xdCampList.Add(myCamp);

		// The listener must be registered before any spawn timer message can arrive; its Enter
		// unregisters first if it is already registered.
		CreateListener.Enter();

		CreateMyTeam(teamAction, roleAction);
	}

	void CreateMyTeam(CH_Action_ teamAction, CH_Action_ roleAction)
	{
		// With no active fighters, the player's own role is used so the team is never empty while
		// theMe exists.
		List<normalRoleBase> team = teamMgr.Ins.get_fight_babys_all_active();
		if(team.Count == 0 && dotaClient.Ins.theMe != null)
		{
			team.Add(dotaClient.Ins.theMe);
		}
		// 玩家排第一个, 其他人跟着玩家
		team.Sort(delegate(normalRoleBase a, normalRoleBase b) {
			return (a.get_real_id() == 0 ? 0 : 1).CompareTo(b.get_real_id() == 0 ? 0 : 1);
		});
		// The helper is appended after the sort, so it always comes last.
		if(xdBattleSceneLeader.inst.thisHelper != null && xdBattleSceneLeader.inst.thisHelper.player != null)
		{
			team.Add(xdBattleSceneLeader.inst.thisHelper.player);
		}

		Vector4 born = mapStartPosCfg.Ins.get_pos_cfg(0);
		List<xdGrid> posList = new List<xdGrid>();
		// posList gets up to team.Count free grids; a member beyond its length stands on the birth
		// point, and every position keeps the birth height.
		xdAIGridPathFind.inst.searchNearbyNoBlockGrid(new Vector3(born.x, born.y, born.z), posList, team.Count);

		int idInHeroList = 0;
		for(int i = 0; i < team.Count; i++)
		{
			normalRoleBase hr = team[i];
			bool isHelper = (xdBattleSceneLeader.inst.thisHelper != null) && (hr == xdBattleSceneLeader.inst.thisHelper.player);
			// Only the first successfully created real-id-0 role becomes the player, because
			// PlayerAi is set right after it; a helper never does.
			bool isMe     = !isHelper && (hr.get_real_id() == 0) && (PlayerAi == null);
			// Role kind passed to createRole: 1 for the player, 3 for the helper, 2 for other
			// teammates.
			int  mainHeroRole = isMe ? 1 : (isHelper ? 3 : 2);
			Vector3 pos = (i < posList.Count) ? posList[i].wldCenterPos : new Vector3(born.x, born.y, born.z);
			pos.y = born.y;

			lgRoleAIMag ai = CreateTeamRole(mainHeroRole, hr, xdCampList[0], pos, xdRolePropSpc.enuXdCampState.alliance);
			if(ai == null)
			{
				// A failed creation is skipped, so MyTeam can be shorter than team and
				// idInHeroList numbers only created teammates.
				continue;
			}
			ai.b_IsPlayer = isMe;
			ai.IsCaptain  = isMe;
			if(isMe)
			{
				PlayerAi = ai;
				// The player has no captain, so its team action is CH_Null; the others take
				// PlayerAi as captain and the given team action.
				ai.IniAi((int)CH_Action_.CH_Null, (int)roleAction, true);
			}
			else
			{
				ai.IdInHeroList = idInHeroList;
				idInHeroList++;
				ai.MyCaptainLogic = PlayerAi;
				ai.IniAi((int)teamAction, (int)roleAction, true);
			}
			TeamRoleInBattleScene_ tr = new TeamRoleInBattleScene_();
			tr.Realid   = hr.get_real_id();
			tr.RoleBase = ai.MyLogic;
			tr.RoleAi   = ai;
			MyTeam.Add(tr);
			ai.CB_PutInBattleScene();
		}
	}

	lgRoleAIMag CreateTeamRole(int mainHeroRole, normalRoleBase hr, xdRolePropSpc.xdCampCls camp, Vector3 pos, xdRolePropSpc.enuXdCampState campState)
	{
		// createRole takes nrb by ref, and the AI's data fields read nrb afterwards rather than
		// hr.
		normalRoleBase nrb = hr;
		xdBaseRoleLogic lg = xdBattleSceneLeader.inst.createRole(mainHeroRole, (int)hr.prop.ID, hr.lvl, hr.prop.quality, camp, 0, false, ref nrb);
		if(lg == null)
		{
			return null;
		}
		lg.activeSelfDirect();
		lg.newCreateFlag = true;
		lg.putRoleInMap(pos);
		lg.setFootManModuleActive(true);

		// The AI component sits on a separate empty object named after footMan; GetAiObj finds it
		// by that name.
		GameObject aiobj = MyAiObjMag.CreateOneNullObj(lg.footMan.name);
		lgRoleAIMag ai = aiobj.AddComponent<lgRoleAIMag>();
		ai.RoleId            = (int)nrb.prop.ID;
		ai.MyLogic           = lg;
		ai.thisRoleData      = nrb;
		ai.thisRoleCampState = campState;
		ai.f_ThinkOnceCD     = GetThinkSkillCD(nrb.prop.ai_level);
		ai.CreateMePos       = pos;
		OwnAiList.Add(ai);
		RoleListInBattleScene.LiveRoleLogicList.Add(ai);
		return ai;
	}

	/// <summary>
	///   PK 对手的队伍: 对手本人和他的出战宝宝, 在出生点1, 另一个阵营
	/// </summary>
	public void CreatePKRole()
	{
		if(thisPkRole == null)
		{
			return;
		}
		// Relations are added in both directions: camp 1 is against camp 0 and camp 0 against camp
		// 1.
		xdRolePropSpc.xdCampCls pkCamp = new xdRolePropSpc.xdCampCls();
		pkCamp.campId = 1;
		pkCamp.relativeList.Add(new xdRolePropSpc.xdRoleCampTyp(0, xdRolePropSpc.enuXdCampState.against));
		xdCampList.Add(pkCamp);
		xdCampList[0].relativeList.Add(new xdRolePropSpc.xdRoleCampTyp(1, xdRolePropSpc.enuXdCampState.against));

		List<normalRoleBase> team = new List<normalRoleBase>();
		if(thisPkRole.player != null)
		{
			team.Add(thisPkRole.player);
		}
		for(int i = 0; i < thisPkRole.list_baby.Count; i++)
		{
			// Null entries and the opponent himself, if listed among the babies, are skipped so no
			// one is created twice.
			if(thisPkRole.list_baby[i] != null && thisPkRole.list_baby[i] != thisPkRole.player)
			{
				team.Add(thisPkRole.list_baby[i]);
			}
		}

		Vector4 born = mapStartPosCfg.Ins.get_pos_cfg(1);
		List<xdGrid> posList = new List<xdGrid>();
		xdAIGridPathFind.inst.searchNearbyNoBlockGrid(new Vector3(born.x, born.y, born.z), posList, team.Count);

		lgRoleAIMag captain = null;
		for(int i = 0; i < team.Count; i++)
		{
			Vector3 pos = (i < posList.Count) ? posList[i].wldCenterPos : new Vector3(born.x, born.y, born.z);
			pos.y = born.y;
			// 对手本人按PK玩家建, 宝宝按传入的数据建
			lgRoleAIMag ai = CreateTeamRole(team[i] == thisPkRole.player ? 4 : 2, team[i], pkCamp, pos, xdRolePropSpc.enuXdCampState.against);
			if(ai == null)
			{
				continue;
			}
			// The first role actually created becomes captain; if the opponent is missing or fails
			// to build, the first baby leads.
			if(captain == null)
			{
				captain = ai;
				ai.IsCaptain = true;
				ai.IniAi((int)CH_Action_.CH_Null, (int)PkRoleAction, true);
			}
			else
			{
				ai.MyCaptainLogic = captain;
				ai.IniAi((int)PkTeamAction, (int)PkRoleAction, true);
			}
			TeamRoleInBattleScene_ tr = new TeamRoleInBattleScene_();
			tr.Realid   = team[i].get_real_id();
			tr.RoleBase = ai.MyLogic;
			tr.RoleAi   = ai;
			PkTeam.Add(tr);
			ai.CB_PutInBattleScene();
		}
	}

	/// <summary>
	///   技能召唤的角色: 在召唤者身边, 召唤者的阵营, 活 LifeTime 秒
	/// </summary>
	public xdBaseRoleLogic CreatRoleBySkill(xdBaseRoleLogic CreatByMe, int CreatRoleId, int CreatRoleLevel, int CreatRoleQuality, float LifeTime, bool IniAi, bool Active)
	{
		normalRoleBase nrb = new normalRoleBase();
		// Role kind 0 in the summoner's own camp; the data object comes back through ref.
		xdBaseRoleLogic lg = xdBattleSceneLeader.inst.createRole(0, CreatRoleId, CreatRoleLevel, CreatRoleQuality, CreatByMe.mRoleCamp, 0, false, ref nrb);
		if(lg == null)
		{
			return null;
		}
		List<xdGrid> posList = new List<xdGrid>();
		// One free grid near the summoner is asked for; with none, the role stands on the
		// summoner's spot, always at the summoner's height.
		xdAIGridPathFind.inst.searchNearbyNoBlockGrid(CreatByMe.footMan.transform.position, posList, 1);
		Vector3 pos = (posList.Count > 0) ? posList[0].wldCenterPos : CreatByMe.footMan.transform.position;
		pos.y = CreatByMe.footMan.transform.position.y;
		lg.activeSelfDirect();
		lg.newCreateFlag = true;
		lg.putRoleInMap(pos);
		lg.setFootManModuleActive(true);

		lgRoleAIMag ai = CreateCallRoleAi(lg, nrb, CreatByMe, LifeTime, IniAi, 0);
		// The AI works only when it was both initialised and asked to be active.
		ai.b_AIWork = Active && IniAi;
		return lg;
	}

	/// <summary>
	///   给召唤/复制出来的角色加AI; creator 的队伍行为会被沿用
	/// </summary>
	public lgRoleAIMag CreateCallRoleAi(xdBaseRoleLogic lg, normalRoleBase data, xdBaseRoleLogic creator, float lifeTime, bool iniAi, int fensheng)
	{
		GameObject aiobj = MyAiObjMag.CreateOneNullObj(lg.footMan.name);
		lgRoleAIMag ai = aiobj.AddComponent<lgRoleAIMag>();
		// The creator's AI is looked up on its own object first, then by footMan name on the
		// separate AI objects.
		lgRoleAIMag creatorAi = creator.gameObject.GetComponent<lgRoleAIMag>();
		if(creatorAi == null)
		{
			creatorAi = MyAiObjMag.GetAiObj(creator.footMan.name);
		}
		ai.MyLogic           = lg;
		ai.thisRoleData      = data;
		// Without data the role id is -1 and the think interval is 1 second.
		ai.RoleId            = (data != null) ? (int)data.prop.ID : -1;
		ai.b_IsCallRole      = true;
		ai.b_fenshengRole    = fensheng;
		ai.LifeTime          = lifeTime;
		ai.CallRoleCreatTime = lgTimerMag.inst.GetTimerBaseTime();
		ai.f_ThinkOnceCD     = (data != null) ? GetThinkSkillCD(data.prop.ai_level) : 1f;
		// Alliance only when the role's camp id equals camp 0's id; a null camp or an empty camp
		// list makes it against, e.g. a role summoned by a PK baby in camp 1 is against.
		ai.thisRoleCampState = (lg.mRoleCamp != null && xdCampList.Count > 0 && xdCampList[0].campId == lg.mRoleCamp.campId) ? xdRolePropSpc.enuXdCampState.alliance : xdRolePropSpc.enuXdCampState.against;
		if(creatorAi != null)
		{
			// Summons join the creator's captain: the creator itself if it is captain, otherwise
			// its own captain, which may be null.
			ai.MyCaptainLogic = creatorAi.IsCaptain ? creatorAi : creatorAi.MyCaptainLogic;
		}
		OwnAiList.Add(ai);
		RoleListInBattleScene.LiveRoleLogicList.Add(ai);
		if(iniAi)
		{
			// Actions come from the creator's backups; with no creator they default to CH_Null and
			// CH_Attack, and with no captain the team action is forced to CH_Null.
			CH_Action_ teamAc = (creatorAi != null) ? creatorAi.GetTeamActionBackup() : CH_Action_.CH_Null;
			CH_Action_ roleAc = (creatorAi != null) ? creatorAi.GetRoleActionBackup() : CH_Action_.CH_Attack;
			if(ai.MyCaptainLogic == null)
			{
				teamAc = CH_Action_.CH_Null;
			}
			ai.IniAi((int)teamAc, (int)roleAc, true);
		}
		return ai;
	}

	/// <summary>
	///   每帧: 让每个活着的AI走一步
	/// </summary>
	public void Execute(float passTime)
	{
		List<lgRoleAIMag> live = RoleListInBattleScene.LiveRoleLogicList;
		for(int i = 0; i < live.Count; i++)
		{
			// Only the update flag is raised here, and only for entries that still have a logic.
			if(live[i] != null && live[i].MyLogic != null)
			{
				live[i].b_DoUpdate = true;
			}
		}
	}

	/// <summary>
	///   等待入场的角色到点放进场景
	/// </summary>
	public bool PutInBattleScene(lgRoleAIMag thisAi, Vector3 pos)
	{
		if(thisAi == null || thisAi.MyLogic == null)
		{
			return false;
		}
		thisAi.MyLogic.putRoleInMap(pos);
		thisAi.MyLogic.setFootManModuleActive(true);
		// The Contains check keeps a role from entering the list twice if it is placed again.
		if(!RoleListInBattleScene.LiveRoleLogicList.Contains(thisAi))
		{
			RoleListInBattleScene.LiveRoleLogicList.Add(thisAi);
		}
		thisAi.b_AIWork = true;
		return true;
	}

	public void IAmDie(lgRoleAIMag thisAi)
	{
		// Removal comes before CheckSideDown so the dead role is not counted.
		RoleListInBattleScene.LiveRoleLogicList.Remove(thisAi);
		lgByUseBattleScene.inst.RoleDie(thisAi);

		if(b_ShowWhoDie)
		{
			MessageData_ killMsg = new MessageData_();
			killMsg.ThisMessage = BattleLogicMessage.msg_SomeOneBeKilled;
			// The dead role's id travels in f_data.
			killMsg.f_data = thisAi.RoleId;
			BattleLogicMessageDispatcher.inst.ReceiveMessage(killMsg);
		}
		if(thisAi == PlayerAi)
		{
			MessageData_ heroMsg = new MessageData_();
			heroMsg.ThisMessage = BattleLogicMessage.msg_HeroDeath;
			BattleLogicMessageDispatcher.inst.ReceiveMessage(heroMsg);
		}
		CheckSideDown();
	}

	/// <summary>
	/// A summoned role's death sends neither the kill nor the hero-death message, but it can still
	/// end a side.
	/// </summary>
	public void IAmDieCallRole(lgRoleAIMag thisAi)
	{
		RoleListInBattleScene.LiveRoleLogicList.Remove(thisAi);
		lgByUseBattleScene.inst.RoleDie(thisAi);
		CheckSideDown();
	}

	bool IsCountedRole(lgRoleAIMag ai)
	{
		// An entry counts if it has a logic and is either not a summon or summons are allowed by
		// CreateRolePutInLiveList.
		return (ai != null) && (ai.MyLogic != null) && (ai.b_IsCallRole == false || CreateRolePutInLiveList);
	}

	bool IsAlive(lgRoleAIMag ai)
	{
		return (ai != null) && (ai.MyLogic != null) && !lgAIFunS.inst.CheckRoleNowDie(ai.MyLogic);
	}

	/// <summary>
	///   一方全灭时通知战斗逻辑; 敌方没怪了先刷"没怪就出下一波"的怪
	/// </summary>
	void CheckSideDown()
	{
		int liveFriend = 0;
		int liveEnemy  = 0;
		List<lgRoleAIMag> live = RoleListInBattleScene.LiveRoleLogicList;
		for(int i = 0; i < live.Count; i++)
		{
			if(!IsCountedRole(live[i]) || !IsAlive(live[i]))
			{
				continue;
			}
			if(live[i].thisRoleCampState == xdRolePropSpc.enuXdCampState.alliance)
			{
				liveFriend++;
			}
			else
			{
				liveEnemy++;
			}
		}

		// Zero counted friends sends msg_FriendAllDown, but only once until Enter or revival
		// clears the guard.
		if(liveFriend == 0 && !b_FriendAllDownSent)
		{
			b_FriendAllDownSent = true;
			MessageData_ msg = new MessageData_();
			msg.ThisMessage = BattleLogicMessage.msg_FriendAllDown;
			BattleLogicMessageDispatcher.inst.ReceiveMessage(msg);
		}

		// The enemy side is down only when no enemy is counted and none is still pending from the
		// timer or spawning.
		if(liveEnemy == 0 && !b_EnemyAllDownSent && !HasEnemyToCome())
		{
			lgBattleSceneDataAnalyze analyze = lgBattleSceneDataAnalyze.inst;
			// 试炼: 打完的这一波是结算波次 (jiesuanpici), 向服务器领这一波的奖励
			if(lgByUseBattleScene.inst.NowDUType == DUType_.Shilian && analyze.jiesuanpici.Contains(NowInWaveNum))
			{
				lgByUseBattleScene.inst.SendPKWave(NowInWaveNum);
			}
			bool nextWave = false;
			// Each no-monster creator with a batch left has its wall cleared and its next batch
			// scheduled; any one such wave holds back msg_EnemyAllDown.
			for(int i = 0; i < analyze.thisCreaterByNoMonster.Count; i++)
			{
				if(analyze.thisCreaterByNoMonster[i].HasBatch())
				{
					int id = analyze.thisCreaterByNoMonster[i].GetCreaterIdInThisBat();
					analyze.ClearWall(CreateMonsterTriggerEvent_.eve_NoMonsterNow, id);
					analyze.CreatOneBatchTimerEve(CreateMonsterTriggerEvent_.eve_NoMonsterNow, id);
					nextWave = true;
				}
			}
			// msg_EnemyAllDown goes out only when no wave was started and the analyser has no
			// batch left.
			if(!nextWave && !analyze.HasBatch())
			{
				b_EnemyAllDownSent = true;
				MessageData_ msg = new MessageData_();
				msg.ThisMessage = BattleLogicMessage.msg_EnemyAllDown;
				BattleLogicMessageDispatcher.inst.ReceiveMessage(msg);
			}
		}
	}

	// 还有敌人会来: 定时器里还有刷怪, 还有没入场的怪, 或这一波还没建完
	bool HasEnemyToCome()
	{
		// A spawn message still waiting in the timer means more enemies are coming.
		if(lgTimerMag.inst.BatchInTimer > 0)
		{
			return true;
		}
		int created = 0;
		for(int i = 0; i < MyAiObjMag.AiObjList.Count; i++)
		{
			if(MyAiObjMag.AiObjList[i] == null)
			{
				continue;
			}
			// Non-own AIs count as spawned; an alive non-alliance one not yet placed in the scene
			// is still to come.
			lgRoleAIMag ai = MyAiObjMag.AiObjList[i].GetComponent<lgRoleAIMag>();
			if(ai == null || OwnAiList.Contains(ai))
			{
				continue;
			}
			created++;
			if(ai.b_PutInBattleScene == false && ai.thisRoleCampState != xdRolePropSpc.enuXdCampState.alliance && IsAlive(ai))
			{
				return true;
			}
		}
		// Example: with i_MonsterNum 10 and 7 spawned AIs found, 7 < 10 returns true.
		return created < i_MonsterNum;
	}

	public lgRoleAIMag GetPlayerAi()
	{
		return PlayerAi;
	}

	public bool PlayerIsSurvival()
	{
		return IsAlive(PlayerAi);
	}

	// 玩家之外的队友都活着
	public bool FriendAllSurvival()
	{
		// The player is skipped, and an empty team returns true.
		for(int i = 0; i < MyTeam.Count; i++)
		{
			if(MyTeam[i].RoleAi != PlayerAi && !IsAlive(MyTeam[i].RoleAi))
			{
				return false;
			}
		}
		return true;
	}

	// 整个队伍都活着
	public bool CheckFriendAllSurvival()
	{
		for(int i = 0; i < MyTeam.Count; i++)
		{
			if(!IsAlive(MyTeam[i].RoleAi))
			{
				return false;
			}
		}
		// Unlike FriendAllSurvival, the player is included and an empty team returns false.
		return MyTeam.Count > 0;
	}

	public bool HasFriendInBS()
	{
		List<lgRoleAIMag> live = RoleListInBattleScene.LiveRoleLogicList;
		for(int i = 0; i < live.Count; i++)
		{
			if(IsAlive(live[i]) && live[i].thisRoleCampState == xdRolePropSpc.enuXdCampState.alliance)
			{
				return true;
			}
		}
		return false;
	}

	public List<xdBaseRoleLogic> GetAllFriend(xdBaseRoleLogic me)
	{
		List<xdBaseRoleLogic> list = new List<xdBaseRoleLogic>();
		List<lgRoleAIMag> live = RoleListInBattleScene.LiveRoleLogicList;
		for(int i = 0; i < live.Count; i++)
		{
			if(IsAlive(live[i]) && me.checkTargetRelative(live[i].MyLogic) == xdRolePropSpc.enuXdCampState.alliance)
			{
				list.Add(live[i].MyLogic);
			}
		}
		return list;
	}

	/// <summary>
	///   警戒范围内最近的, 职业在 careers 里的敌人 (careers 为空时不限职业)
	/// </summary>
	public lgRoleAIMag FindCareerEnemyInAlert(xdBaseRoleLogic me, job_ID[] careers)
	{
		lgRoleAIMag best = null;
		// Starts at float.MaxValue so the first in-range enemy is taken; with none in range the
		// result stays null.
		float bestDis = float.MaxValue;
		float alert = me.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertView);
		List<lgRoleAIMag> live = RoleListInBattleScene.LiveRoleLogicList;
		for(int i = 0; i < live.Count; i++)
		{
			lgRoleAIMag ai = live[i];
			if(!IsAlive(ai) || ai.thisRoleData == null || me.checkTargetRelative(ai.MyLogic) != xdRolePropSpc.enuXdCampState.against)
			{
				continue;
			}
			// A null careers array lets every career through; otherwise only careers found in the
			// array pass.
			if(careers != null && System.Array.IndexOf(careers, (job_ID)ai.thisRoleData.prop.hero_career) < 0)
			{
				continue;
			}
			float dis = lgAIFunS.inst.CalculateDistance(me, ai.MyLogic);
			if(dis <= alert && dis < bestDis)
			{
				best = ai;
				bestDis = dis;
			}
		}
		return best;
	}

	// AI等级越高想得越快: 0级1.2秒, 每级快0.2秒, 最快0.4秒
	public float GetThinkSkillCD(int ai_level)
	{
		// Example: level 3 gives 1.2 - 0.6 = 0.6 seconds; level 5 gives 0.2, raised to 0.4.
		float cd = 1.2f - 0.2f * ai_level;
		return (cd < 0.4f) ? 0.4f : cd;
	}

	public int getNowInWaveNum()
	{
		return NowInWaveNum;
	}

	// 客户端没有配神符掉落, 没有可掉的
	public string GetOneShenfu()
	{
		return string.Empty;
	}

	// boss 当前血量, 万分比
	public int GetBossAHeath()
	{
		if(BossAI == null)
		{
			return 0;
		}
		// Example: full 20000 and current 5000 give 5000 * 10000 / 20000 = 2500; a full value of 0
		// or less returns 0.
		double full = BossAI.propIO.getFinalHealthProp();
		if(full <= 0)
		{
			return 0;
		}
		return (int)(BossAI.propIO.getAgeHealthProp() * 10000.0 / full);
	}

	public void SetShowWhoDie(bool show)
	{
		b_ShowWhoDie = show;
	}

	List<lgRoleAIMag> LiveFriends()
	{
		List<lgRoleAIMag> list = new List<lgRoleAIMag>();
		List<lgRoleAIMag> live = RoleListInBattleScene.LiveRoleLogicList;
		for(int i = 0; i < live.Count; i++)
		{
			// Only living alliance roles from the live list; the victory, camera, lineup and
			// follow methods act on this set.
			if(IsAlive(live[i]) && live[i].thisRoleCampState == xdRolePropSpc.enuXdCampState.alliance)
			{
				list.Add(live[i]);
			}
		}
		return list;
	}

	public void SetAllFightNull()
	{
		List<lgRoleAIMag> live = RoleListInBattleScene.LiveRoleLogicList;
		for(int i = 0; i < live.Count; i++)
		{
			if(IsAlive(live[i]))
			{
				live[i].SetMeFightNull();
			}
		}
	}

	/// <summary>
	///   复活: 死了的队友原地复活, 重新开AI
	/// </summary>
	public void AllBelieveChunGe()
	{
		// Clearing the guard lets msg_FriendAllDown be sent again if the revived team dies once
		// more.
		b_FriendAllDownSent = false;
		for(int i = 0; i < MyTeam.Count; i++)
		{
			lgRoleAIMag ai = MyTeam[i].RoleAi;
			if(ai == null || ai.MyLogic == null)
			{
				continue;
			}
			if(lgAIFunS.inst.CheckRoleNowDie(ai.MyLogic))
			{
				// Only dead members are reborn; every member with a logic is put back in the live
				// list and has AiBelieveChunGe called.
				ai.MyLogic.doRealReborn();
			}
			if(!RoleListInBattleScene.LiveRoleLogicList.Contains(ai))
			{
				RoleListInBattleScene.LiveRoleLogicList.Add(ai);
			}
			ai.AiBelieveChunGe();
		}
	}

	public void SetAllVictory()
	{
		List<lgRoleAIMag> friends = LiveFriends();
		for(int i = 0; i < friends.Count; i++)
		{
			friends[i].b_AIWork = false;
			friends[i].MyLogic.setActionVictory();
		}
	}

	public void SetAllTurnToCam()
	{
		List<lgRoleAIMag> friends = LiveFriends();
		for(int i = 0; i < friends.Count; i++)
		{
			friends[i].SetAllTurnToCam();
		}
	}

	public void SetAllRoleStop()
	{
		List<lgRoleAIMag> live = RoleListInBattleScene.LiveRoleLogicList;
		for(int i = 0; i < live.Count; i++)
		{
			if(IsAlive(live[i]))
			{
				live[i].MyLogic.setActionFroceStop();
			}
		}
	}

	public void SetAllRoleStop_NoFroce()
	{
		List<lgRoleAIMag> live = RoleListInBattleScene.LiveRoleLogicList;
		for(int i = 0; i < live.Count; i++)
		{
			if(IsAlive(live[i]))
			{
				live[i].MyLogic.setActionStop();
			}
		}
	}

	/// <summary>
	///   true: 停掉血量变化 (所有角色免疫伤害), false: 恢复
	/// </summary>
	public void SetAllRoleHealthUpdata(bool updata)
	{
		// Asking for the current state again does nothing, so a second pause cannot add roles to
		// HealthPauseList twice.
		if(b_HealthPause == updata)
		{
			return;
		}
		b_HealthPause = updata;
		if(updata)
		{
			List<lgRoleAIMag> live = RoleListInBattleScene.LiveRoleLogicList;
			for(int i = 0; i < live.Count; i++)
			{
				if(live[i] != null && live[i].MyLogic != null)
				{
					live[i].MyLogic.setCtrlRoleDamageImmunization(true, 3);
					HealthPauseList.Add(live[i].MyLogic);
				}
			}
		}
		else
		{
			// 只解开停的时候免疫的那些角色
			for(int i = 0; i < HealthPauseList.Count; i++)
			{
				if(HealthPauseList[i] != null)
				{
					// The same second argument used when pausing is passed again when releasing.
					HealthPauseList[i].setCtrlRoleDamageImmunization(false, 3);
				}
			}
			HealthPauseList.Clear();
		}
	}

	public void PlayerDoOnceAttack()
	{
		if(!IsAlive(PlayerAi))
		{
			return;
		}
		List<lgRoleAIMag> targets = new List<lgRoleAIMag>();
		// The first role chosen by NearInAlert becomes the attack target; with none, nothing
		// happens.
		lgAIFunS.inst.ChooseRole(PlayerAi, AIChooseRoleMode_.NearInAlert, ref targets);
		if(targets.Count > 0)
		{
			PlayerAi.MyLogic.setActionAttack(targets[0].MyLogic.footMan);
		}
	}

	public void SetPlayerAutoAttack()
	{
		if(PlayerAi != null)
		{
			PlayerAi.b_AIWork = true;
		}
	}

	public void SetPlayerDefend()
	{
		if(PlayerAi != null)
		{
			PlayerAi.b_AIWork = false;
		}
	}

	public void SetPlayerAutoUseSkill(bool autoUse)
	{
		if(PlayerAi != null)
		{
			PlayerAi.b_SkillAiWork = autoUse;
		}
	}

	/// <summary>
	///   换阵型: 清空占位, 队友重新找跟随点
	/// </summary>
	public void SetLineup(int LineupId)
	{
		if(PlayerAi == null)
		{
			return;
		}
		// The player's spots are cleared, and each follower is reset to -1 so it looks for a new
		// spot in the new lineup.
		PlayerAi.ZhenXinId = LineupId;
		PlayerAi.ClearZhanWeiList();
		List<lgRoleAIMag> friends = LiveFriends();
		for(int i = 0; i < friends.Count; i++)
		{
			if(friends[i] != PlayerAi && friends[i].MyCaptainLogic == PlayerAi)
			{
				friends[i].InZhenXinId = -1;
				friends[i].UpdataPosByChangeLineup();
			}
		}
	}

	public void SetAllFriendNowFollow()
	{
		List<lgRoleAIMag> friends = LiveFriends();
		for(int i = 0; i < friends.Count; i++)
		{
			// Only teammates that have a captain are ordered; the player is skipped.
			if(friends[i] != PlayerAi && friends[i].MyCaptainLogic != null)
			{
				friends[i].DoOrder(AIOrder_.FollowNow);
			}
		}
	}

	// 队友一起打玩家的目标
	public void SetAllFriendFightIt()
	{
		if(PlayerAi == null || PlayerAi.MyLogic == null || PlayerAi.MyLogic.attackTarget == null)
		{
			return;
		}
		// Same two-step lookup as for a creator: component on the target's object, then by footMan
		// name.
		lgRoleAIMag target = PlayerAi.MyLogic.attackTarget.gameObject.GetComponent<lgRoleAIMag>();
		if(target == null)
		{
			target = MyAiObjMag.GetAiObj(PlayerAi.MyLogic.attackTarget.footMan.name);
		}
		// The order goes out only if the target is against the player.
		if(target == null || PlayerAi.MyLogic.checkTargetRelative(target.MyLogic) != xdRolePropSpc.enuXdCampState.against)
		{
			return;
		}
		List<lgRoleAIMag> friends = LiveFriends();
		for(int i = 0; i < friends.Count; i++)
		{
			if(friends[i] != PlayerAi)
			{
				// The target is set before the order so the order can use it.
				friends[i].LockAttackTarget = target;
				friends[i].DoOrder(AIOrder_.FuckIt);
			}
		}
	}

	public void PlayChangeChoose(ChangeAllianceType_ thistype)
	{
		if(PlayerAi != null)
		{
			PlayerAi.PlayChangeChoose(thistype);
		}
	}

	public void Exit()
	{
		// The listener is unregistered first so no spawn message reaches the discarded instance.
		CreateListener.Exit();
		MyAiObjMag.ClearAiObjList();
		RoleListInBattleScene.LiveRoleLogicList.Clear();
		RoleListInBattleScene.TaRoleLogicList.Clear();
		MyTeam.Clear();
		PkTeam.Clear();
		OwnAiList.Clear();
		xdCampList.Clear();
		PlayerAi = null;
		BossAI = null;
		thisPkRole = null;
		Inst = null;
	}

	/// <summary>
	///   刷怪定时器到点的消息 -> 建这一波怪 (并按刷怪方式排下一波)
	/// </summary>
	class CreateRoleByMsgLogic : ConditionLogicState
	{
		/// <summary>
		/// Tracks registration so Enter and Exit can be called repeatedly without double
		/// registration or a stray unregister.
		/// </summary>
		bool HasRegister = false;

		public CreateRoleByMsgLogic()
		{
			ThisMessage = new BattleLogicMessage[] {
				BattleLogicMessage.msg_CreateEnemyVariableTime,
				BattleLogicMessage.msg_CreateEnemySameTime,
				BattleLogicMessage.msg_CreateEnemyLoopList,
				BattleLogicMessage.msg_CreateEnemyNoMonsterNow,
				BattleLogicMessage.msg_CreateEnemyNoMonsterNowLimitTime,
				BattleLogicMessage.msg_GailvCreateEnemy,
				BattleLogicMessage.msg_CreatTaByTime,
			};
		}

		public override void Enter()
		{
			if(HasRegister)
			{
				Exit();
			}
			for(int i = 0; i < ThisMessage.Length; i++)
			{
				BattleLogicMessageDispatcher.inst.RegisterGetMessageObj(ThisMessage[i], this);
			}
			HasRegister = true;
		}

		public override void Exit()
		{
			if(!HasRegister)
			{
				return;
			}
			HasRegister = false;
			for(int i = 0; i < ThisMessage.Length; i++)
			{
				BattleLogicMessageDispatcher.inst.UnRegisterGetMessageObj(ThisMessage[i], this);
			}
		}

		public override void DoMessage(MessageData_ msg)
		{
			// f_data carries the creator id; str_data carries the wave data.
			int id = (int)msg.f_data;
			lgBattleSceneDataAnalyze analyze = lgBattleSceneDataAnalyze.inst;
			switch(msg.ThisMessage)
			{
				case BattleLogicMessage.msg_CreateEnemyVariableTime:
					// Each timer-driven spawn message (variable-time, same-time, loop-list,
					// no-monster) gives back one pending count; the limit-time, chance and tower
					// messages do not.
					lgTimerMag.inst.BatchInTimer--;
					lgCreateRoleMag.inst.CreateNewWaveMonster(msg.str_data, id, CreateMonsterTriggerEvent_.eve_VariableTimeCreate);
					break;
				case BattleLogicMessage.msg_CreateEnemySameTime:
					lgTimerMag.inst.BatchInTimer--;
					lgCreateRoleMag.inst.CreateNewWaveMonster(msg.str_data, id, CreateMonsterTriggerEvent_.eve_StationaryTimeCreate);
					// Same-time and loop-list creators schedule their next batch at once; the
					// variable-time case does not.
					analyze.CreatOneBatchTimerEve(CreateMonsterTriggerEvent_.eve_StationaryTimeCreate, id);
					break;
				case BattleLogicMessage.msg_CreateEnemyLoopList:
					lgTimerMag.inst.BatchInTimer--;
					lgCreateRoleMag.inst.CreateNewWaveMonster(msg.str_data, id, CreateMonsterTriggerEvent_.eve_LoopListCreate);
					analyze.CreatOneBatchTimerEve(CreateMonsterTriggerEvent_.eve_LoopListCreate, id);
					break;
				case BattleLogicMessage.msg_CreateEnemyNoMonsterNow:
					lgTimerMag.inst.BatchInTimer--;
					// A new no-monster wave advances the count and re-arms the enemy-down guard
					// for the new wave.
					BattleSceneNpcMag.inst.NowInWaveNum++;
					BattleSceneNpcMag.inst.b_EnemyAllDownSent = false;
					// 试炼的波数 "第几波/共几波" (lgByUseBattleScene.IniFighting 显示的 0/共几波)
					if(lgByUseBattleScene.inst.NowDUType == DUType_.Shilian)
					{
						xdBattleUIMgr.Inst.showWaveCount(true, BattleSceneNpcMag.inst.NowInWaveNum, analyze.GetWaveNum(CreateMonsterTriggerEvent_.eve_NoMonsterNow, -1));
					}
					lgCreateRoleMag.inst.CreateNewWaveMonster(msg.str_data, id, CreateMonsterTriggerEvent_.eve_NoMonsterNow);
					break;
				case BattleLogicMessage.msg_CreateEnemyNoMonsterNowLimitTime:
					// 时间到了怪还没打完, 也出下一波
					analyze.ClearWall(CreateMonsterTriggerEvent_.eve_NoMonsterNow, id);
					analyze.CreatOneBatchTimerEve(CreateMonsterTriggerEvent_.eve_NoMonsterNow, id);
					break;
				case BattleLogicMessage.msg_GailvCreateEnemy:
					// Random.Range with ints excludes the upper bound, so 0 to 99 is drawn;
					// f_data2 of 30 passes on 30 of those 100 values.
					if(Random.Range(0, 100) < msg.f_data2)
					{
						lgCreateRoleMag.inst.CreateNewWaveMonster(msg.str_data, id, CreateMonsterTriggerEvent_.eve_GailvCreateEnemy);
					}
					break;
				case BattleLogicMessage.msg_CreatTaByTime:
					int index;
					// A numeric str_data schedules the next tower batch; any other text is handed
					// over as tower wave data.
					if(int.TryParse(msg.str_data, out index))
					{
						analyze.CreatOneBatchTimerEve(CreateMonsterTriggerEvent_.eve_CreateTaByTime, id);
					}
					else
					{
						lgCreateRoleMag.inst.CreatNewWaveTa(msg.str_data, id);
					}
					break;
			}
		}
	}
}
