using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One live scripted battle event (兵书事件) of lgBSEveMag: its conditions are checked each tick,
/// and when all hold its actions run (and, with del set, the event is removed first).
///
/// Strings (read with lgBSEveMag's split helpers):
///   check  = conditions split by ';', all must hold; fields of one condition split by ','.
///            field 0 is BSEveCondition_.
///            1..4 (time):  "type,附属怪物索引,t1[,t2,...]"; seconds on the battle timer
///                          (lgTimerMag base time). AtTime counts from the battle start,
///                          AtTimeAfterCreate and GapTime from this event's creation; GapTime
///                          repeats its gap, GapTimeNum uses t1, t2, ... once each in turn.
///                          The 附属怪物索引 field is not used by the time conditions.
///            11..16 (role): "type,附属怪物索引,主角色索引[,param]". A nonzero 附属怪物索引 selects
///                          the wave roles with that InBSId; 0 selects the main role MyTeam[主角色索引]
///                          (0 the player, 1 the first hero ...). param: Hp percent (true below it);
///                          a position list "R_11_13_81_82"; or a skill index (UseSkill).
///   dosome = actions split by ';'; fields split by ','; field 0 is BSEveDoType_.
///            Id lists are split by 'S' ("13001S13002"); CreateRole is "3,waveId[S mapPointId]".
///            A position is a map point id of mapStartPosCfg, packed as 列+10倍行 (61 = row 6, col 1);
///            a role is "at" it when it stands on the same path grid cell.
///            A role index in an action: 0 or more is MyTeam[index] (0 the player),
///            a negative one is the first live role with InBSId == -index.
///            CreateTa / DelTa take a tower wave id (WaveTaInfo_.WaveId).
/// Time and role conditions that fire on an event (time, appear, die, skill) are used up when the
/// event runs; state ones (live, Hp, position) are not.
/// </summary>
public class BSOneEve
{
	public lgBSEveMag MyMag;
	public int id;
	public int inListId;
	public bool del;

	class OneCdt_
	{
		public BSEveCondition_ type;
		public int bsId;
		public int mainIdx;
		public float[] times;
		public int timeIdx;
		public float startTime;
		public bool done;
		public bool hit;
		public float percent;
		public List<int> posList = new List<int>();
		public int skillIdx;
	}

	List<OneCdt_> MyCdt = new List<OneCdt_>();
	List<string[]> MyDo = new List<string[]>();
	List<xdBaseRoleLogic> skillHookRole = new List<xdBaseRoleLogic>();
	List<xdBaseRoleLogic.funcByUseSkill> skillHookFunc = new List<xdBaseRoleLogic.funcByUseSkill>();
	GameObject camPos;

	//设置条件
	public void SetCheckContion(string check)
	{
		MyCdt.Clear();
		if (string.IsNullOrEmpty(check)) return;
		string[] cdts = MyMag.getstringtostringlist(check, ';');
		for (int i = 0; i < cdts.Length; i++)
		{
			string[] f = MyMag.getstringtostringlist(cdts[i], ',');
			OneCdt_ c = new OneCdt_();
			c.type = (BSEveCondition_)MyMag.getstringtoint(f[0]);
			if (c.type >= BSEveCondition_.cdt_AtTime && c.type <= BSEveCondition_.cdt_AtTimeAfterCreate)
			{
				c.bsId = MyMag.getstringtoint(f[1]);
				c.times = new float[f.Length - 2];
				for (int j = 2; j < f.Length; j++)
				{
					c.times[j - 2] = MyMag.getstringtofloat(f[j]);
				}
			}
			else if (c.type >= BSEveCondition_.cdt_RoleAppear)
			{
				c.bsId = MyMag.getstringtoint(f[1]);
				c.mainIdx = MyMag.getstringtoint(f[2]);
				if (c.type == BSEveCondition_.cdt_RoleHp)
				{
					c.percent = MyMag.getstringtofloat(f[3]);
				}
				else if (c.type == BSEveCondition_.cdt_RoleAtPos)
				{
					string[] pos = MyMag.getstringtostringlist(f[3], '_');
					for (int j = 1; j < pos.Length; j++)
					{
						c.posList.Add(MyMag.getstringtoint(pos[j]));
					}
				}
				else if (c.type == BSEveCondition_.cdt_RoleUseSkill)
				{
					c.skillIdx = MyMag.getstringtoint(f[3]);
				}
			}
			MyCdt.Add(c);
		}
	}

	//设置要做的事情
	public void SetDosome(string dosome)
	{
		MyDo.Clear();
		if (string.IsNullOrEmpty(dosome)) return;
		string[] dos = MyMag.getstringtostringlist(dosome, ';');
		for (int i = 0; i < dos.Length; i++)
		{
			MyDo.Add(MyMag.getstringtostringlist(dos[i], ','));
		}
	}

	//加入列表后初始化: 开始计时, 已在场的角色
	public void IniSome()
	{
		inListId = MyMag.MyCheckEve.Count - 1;
		float now = lgTimerMag.inst.GetTimerBaseTime();
		for (int i = 0; i < MyCdt.Count; i++)
		{
			MyCdt[i].startTime = now;
		}
		List<lgRoleAIMag> live = BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList;
		for (int i = 0; i < live.Count; i++)
		{
			SeeRole(live[i]);
		}
	}

	//检查条件
	public bool Check()
	{
		float now = lgTimerMag.inst.GetTimerBaseTime();
		for (int i = 0; i < MyCdt.Count; i++)
		{
			OneCdt_ c = MyCdt[i];
			bool ok = true;
			switch (c.type)
			{
				case BSEveCondition_.cdt_AtTime:
					ok = !c.done && now >= c.times[0];
					break;
				case BSEveCondition_.cdt_AtTimeAfterCreate:
					ok = !c.done && now - c.startTime >= c.times[0];
					break;
				case BSEveCondition_.cdt_GapTime:
					ok = now - c.startTime >= c.times[0];
					break;
				case BSEveCondition_.cdt_GapTimeNum:
					ok = c.timeIdx < c.times.Length && now - c.startTime >= c.times[c.timeIdx];
					break;
				case BSEveCondition_.cdt_RoleAppear:
				case BSEveCondition_.cdt_RoleDie:
				case BSEveCondition_.cdt_RoleUseSkill:
					ok = c.hit;
					break;
				case BSEveCondition_.cdt_RoleLive:
				case BSEveCondition_.cdt_RoleHp:
				case BSEveCondition_.cdt_RoleAtPos:
					ok = false;
					List<lgRoleAIMag> live = BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList;
					for (int j = 0; j < live.Count && !ok; j++)
					{
						if (!IsMyRole(c, live[j]) || lgAIFunS.inst.CheckRoleNowDie(live[j].MyLogic)) continue;
						if (c.type == BSEveCondition_.cdt_RoleLive)
						{
							ok = true;
						}
						else if (c.type == BSEveCondition_.cdt_RoleHp)
						{
							ok = lgAIFunS.inst.CheckRoleLife(live[j].MyLogic, 0, c.percent);
						}
						else
						{
							ok = AtPos(live[j], c.posList);
						}
					}
					break;
			}
			if (!ok) return false;
		}
		return true;
	}

	//执行事件
	public void DoEve()
	{
		float now = lgTimerMag.inst.GetTimerBaseTime();
		for (int i = 0; i < MyCdt.Count; i++)
		{
			OneCdt_ c = MyCdt[i];
			c.done = true;
			c.hit = false;
			if (c.type == BSEveCondition_.cdt_GapTimeNum) c.timeIdx++;
			c.startTime = now;
		}
		if (del)
		{
			DelThisEve();
			MyMag.DelMeEve(inListId);
		}
		List<juqingData_> juqing = new List<juqingData_>();
		for (int i = 0; i < MyDo.Count; i++)
		{
			string[] f = MyDo[i];
			BSEveDoType_ type = (BSEveDoType_)MyMag.getstringtoint(f[0]);
			lgRoleAIMag ai;
			switch (type)
			{
				case BSEveDoType_.do_CreateNewEve:
					MyMag.AddBSEve(IdList(f[1]));
					break;
				case BSEveDoType_.do_DelEve:
					MyMag.DelMeEve(IdList(f[1]));
					break;
				case BSEveDoType_.do_CreateRole:
				{
					string[] rp = MyMag.getstringtostringlist(f[1], 'S');
					string info = lgBattleSceneDataAnalyze.inst.GetWaveInfo(MyMag.getstringtoint(rp[0]), 0);
					if (rp.Length > 1)
					{
						WaveMonsterInfo_ wave = LitJson.JsonMapper.ToObject<WaveMonsterInfo_>(info);
						for (int j = 0; j < wave.MonsterList.Count; j++)
						{
							wave.MonsterList[j].CreatePos = rp[1];
						}
						info = LitJson.JsonMapper.ToJson(wave);
					}
					lgCreateRoleMag.inst.CreateNewWaveMonster(info, -1);
					break;
				}
				case BSEveDoType_.do_RoleMove:
				{
					ai = ActRole(f[1]);
					Vector3 to = MapPos(MyMag.getstringtoint(f[2]));
					if (f.Length > 3 && MyMag.getstringtoint(f[3]) == 1)
					{
						ai.MyLogic.setActionMove(to);
					}
					else
					{
						ai.PlayerOpMoveing(to);
					}
					break;
				}
				case BSEveDoType_.do_RoleUseSkill:
					ActRole(f[1]).MyLogic.setActionSkill(MyMag.getstringtoint(f[2]));
					break;
				case BSEveDoType_.do_PlotDialog:
					if (MyMag.getstringtoint(f[1]) == 2)
					{
						juqingData_ line = new juqingData_();
						line.showRole = ActRole(f[2]).MyLogic;
						line.SayId = MyMag.getstringtoint(f[3]);
						juqing.Add(line);
					}
					else
					{
						Debug.Log("BSOneEve " + id + ": head-top dialog has no method, skipped");
					}
					break;
				case BSEveDoType_.do_MoveCamera:
					if (camPos == null) camPos = new GameObject("BSEveCamPos");
					camPos.transform.position = MapPos(MyMag.getstringtoint(f[1]));
					cameraControl.inst.setAnimFootman(camPos, MyMag.getstringtofloat(f[2]));
					break;
				case BSEveDoType_.do_Tip:
					ActRole(f[1]).MyLogic.setRoleFeatureFx(MyMag.getstringtoint(f[2]));
					break;
				case BSEveDoType_.do_Win:
					lgByUseBattleScene.inst.SetGameWin(true);
					break;
				case BSEveDoType_.do_Lose:
					lgByUseBattleScene.inst.SetGameWin(false);
					break;
				case BSEveDoType_.do_ShowFuhuo:
					lgByUseBattleScene.inst.ShowFuhuoUI();
					break;
				case BSEveDoType_.do_CreateTa:
				{
					int waveId = MyMag.getstringtoint(f[1]);
					lgCreateRoleMag.inst.CreatNewWaveTa(lgBattleSceneDataAnalyze.inst.GetWaveInfo(waveId, 1), waveId);
					break;
				}
				case BSEveDoType_.do_DelTa:
				{
					int waveId = MyMag.getstringtoint(f[1]);
					List<lgRoleAIMag> ta = new List<lgRoleAIMag>(BattleSceneNpcMag.inst.RoleListInBattleScene.TaRoleLogicList);
					for (int j = 0; j < ta.Count; j++)
					{
						if (ta[j].CreaterInListId == waveId && !lgAIFunS.inst.CheckRoleNowDie(ta[j].MyLogic))
						{
							ta[j].MyLogic.doDeath();
						}
					}
					break;
				}
				case BSEveDoType_.do_ExplosionMoney:
					BattleSceneNpcMag.inst.GetPlayerAi().MyLogic.doEmitGoldFx();
					break;
				case BSEveDoType_.do_KillSome:
				{
					bool mySide = MyMag.getstringtoint(f[1]) == 1;
					int killType = MyMag.getstringtoint(f[2]);
					List<lgRoleAIMag> live = new List<lgRoleAIMag>(BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList);
					for (int j = 0; j < live.Count; j++)
					{
						if ((live[j].thisRoleCampState == xdRolePropSpc.enuXdCampState.alliance) != mySide) continue;
						bool isMain = IsMainRole(live[j]);
						if ((killType == 2 && isMain) || (killType == 3 && !isMain)) continue;
						if (!lgAIFunS.inst.CheckRoleNowDie(live[j].MyLogic))
						{
							live[j].MyLogic.doDeath();
						}
					}
					break;
				}
				case BSEveDoType_.do_ShowBTTip:
					xdBattleEventMessageMgr.inst.putMessage(MyMag.getstringtoint(f[1]));
					break;
				case BSEveDoType_.do_StopAllAiAndLg:
					lgByUseBattleScene.inst.SetAllRoleStop();
					lgByUseBattleScene.inst.PauseBattleSceneLogic(true);
					break;
				case BSEveDoType_.do_CycleRoleSelfDirect:
				{
					List<lgRoleAIMag> live = BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList;
					for (int j = 0; j < live.Count; j++)
					{
						Transform t = live[j].MyLogic.footMan.transform;
						live[j].MyLogic.setRoleFace(Quaternion.AngleAxis(90f, Vector3.up) * t.forward);
					}
					break;
				}
				case BSEveDoType_.do_HideUIAndPlayerNoOp:
					xdBattleUIMgr.inst.setDialogAlphaSlowIn(0.5f);
					break;
				case BSEveDoType_.do_CameraCG:
					cameraControl.inst.activePreview();
					break;
				case BSEveDoType_.do_Manjingtou:
					lgByUseBattleScene.inst.SetHasManjingtou();
					break;
				default:
					// do_MapTip, do_CreatePlayer, do_CreatePkPlayer, do_Deliver: no such method in the battle code
					Debug.Log("BSOneEve " + id + ": action " + type + " has no method, skipped");
					break;
			}
		}
		if (juqing.Count > 0)
		{
			lgRoleAIMag player = BattleSceneNpcMag.inst.GetPlayerAi();
			if (player.AttackTarget != null)
			{
				MyMag.playerTarget = player.AttackTarget.MyLogic.footMan;
			}
			lgByUseBattleScene.inst.PauseBattleSceneLogic(true);
			lgByUseBattleScene.inst.JuqingStart(juqing);
		}
	}

	//事件被删除: 取下技能回调
	public void DelThisEve()
	{
		for (int i = 0; i < skillHookRole.Count; i++)
		{
			skillHookRole[i].nXzFuncByUseSkillList.Remove(skillHookFunc[i]);
		}
		skillHookRole.Clear();
		skillHookFunc.Clear();
	}

	//某个ai被放到战斗界面中
	public void PutInBattleScene(lgRoleAIMag thisAi, Vector3 thisPos)
	{
		SeeRole(thisAi);
	}

	//某个ai死亡
	public void RoleDie(lgRoleAIMag thisAi)
	{
		for (int i = 0; i < MyCdt.Count; i++)
		{
			OneCdt_ c = MyCdt[i];
			if (c.type != BSEveCondition_.cdt_RoleDie || !IsMyRole(c, thisAi)) continue;
			// a wave group is dead when none of it is left alive
			bool left = false;
			List<lgRoleAIMag> live = BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList;
			for (int j = 0; j < live.Count && !left; j++)
			{
				left = live[j] != thisAi && IsMyRole(c, live[j]) && !lgAIFunS.inst.CheckRoleNowDie(live[j].MyLogic);
			}
			if (!left) c.hit = true;
		}
	}

	void SeeRole(lgRoleAIMag thisAi)
	{
		for (int i = 0; i < MyCdt.Count; i++)
		{
			OneCdt_ c = MyCdt[i];
			if (!IsMyRole(c, thisAi)) continue;
			if (c.type == BSEveCondition_.cdt_RoleAppear)
			{
				c.hit = true;
			}
			else if (c.type == BSEveCondition_.cdt_RoleUseSkill && !skillHookRole.Contains(thisAi.MyLogic))
			{
				lgRoleAIMag user = thisAi;
				xdBaseRoleLogic.funcByUseSkill f = delegate(bool isSkillSecc, int skillIdx)
				{
					for (int j = 0; j < MyCdt.Count; j++)
					{
						OneCdt_ sc = MyCdt[j];
						if (isSkillSecc && sc.type == BSEveCondition_.cdt_RoleUseSkill && sc.skillIdx == skillIdx && IsMyRole(sc, user)) sc.hit = true;
					}
				};
				thisAi.MyLogic.nXzFuncByUseSkillList.Add(f);
				skillHookRole.Add(thisAi.MyLogic);
				skillHookFunc.Add(f);
			}
		}
	}

	bool IsMyRole(OneCdt_ c, lgRoleAIMag ai)
	{
		if (c.bsId != 0) return ai.InBSId == c.bsId;
		List<TeamRoleInBattleScene_> team = BattleSceneNpcMag.inst.MyTeam;
		return c.mainIdx < team.Count && team[c.mainIdx].RoleAi == ai;
	}

	bool IsMainRole(lgRoleAIMag ai)
	{
		List<TeamRoleInBattleScene_> team = BattleSceneNpcMag.inst.MyTeam;
		for (int i = 0; i < team.Count; i++)
		{
			if (team[i].RoleAi == ai) return true;
		}
		team = BattleSceneNpcMag.inst.PkTeam;
		for (int i = 0; i < team.Count; i++)
		{
			if (team[i].RoleAi == ai) return true;
		}
		return false;
	}

	lgRoleAIMag ActRole(string str)
	{
		int r = MyMag.getstringtoint(str);
		if (r >= 0) return BattleSceneNpcMag.inst.MyTeam[r].RoleAi;
		List<lgRoleAIMag> live = BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList;
		for (int i = 0; i < live.Count; i++)
		{
			if (live[i].InBSId == -r && !lgAIFunS.inst.CheckRoleNowDie(live[i].MyLogic)) return live[i];
		}
		return null;
	}

	List<int> IdList(string str)
	{
		string[] ids = MyMag.getstringtostringlist(str, 'S');
		List<int> list = new List<int>();
		for (int i = 0; i < ids.Length; i++)
		{
			list.Add(MyMag.getstringtoint(ids[i]));
		}
		return list;
	}

	Vector3 MapPos(int posId)
	{
		Vector4 p = mapStartPosCfg.Ins.get_pos_cfg(posId);
		return new Vector3(p.x, p.y, p.z);
	}

	bool AtPos(lgRoleAIMag ai, List<int> posList)
	{
		Vector2 g = xdAIGridPathFind.inst.transWorldPosToGridPos(ai.MyLogic.footMan.transform.position);
		for (int i = 0; i < posList.Count; i++)
		{
			if (xdAIGridPathFind.inst.transWorldPosToGridPos(MapPos(posList[i])) == g) return true;
		}
		return false;
	}
}
