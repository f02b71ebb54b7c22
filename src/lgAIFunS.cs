/*
 * A single shared instance serves the battle AI with tuning values and queries about roles on the
 * battle scene. ChooseRole walks BattleSceneNpcMag's live role list. It keeps hostile, living
 * roles that meet the chosen mode's condition, measured against the range GetModeRange reads from
 * the role's props, and sorts the result nearest first for the Near modes. The life, buff, range
 * and count checks answer the skill AI's conditions. Follow points are laid out by GetRingPos
 * around a captain's follow center. Random and flee positions make up to eight random tries
 * against xdAIGridPathFind's static blocks.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The AI's shared queries and tuning values: distances between roles, the roles a choose mode
/// finds (hostile, alive, in range, nearest first for the Near modes), life, buff and range checks
/// for the skill AI, follow points around a captain and random or flee positions on the map.
/// </summary>
public class lgAIFunS
{
	/// <summary>
	/// Made on the first read of inst; nothing here replaces it afterwards.
	/// </summary>
	static lgAIFunS Inst = null;
	public static lgAIFunS inst
	{
		get
		{
			if(Inst == null)
			{
				Inst = new lgAIFunS();
			}
			return Inst;
		}
	}

	// Messages the AI actions take in DoMessage: 换目标, 站住, 玩家移动中, 有人换阵容
	public string[] AIMsgType_ = new string[]{"UpdataAttackTarget", "FightNull", "PlayerMove", "UpdataPosBySetLineup"};

	public float My_RandomRadius      = 5f;		// 随机走动半径
	public float InAlertAddDis        = 2f;		// 警戒范围外加的距离
	public float CheckGoBackTime      = 3f;		// 离队长过远时,多久不被打就回去
	public float CheckDis             = 15f;	// 离队长多远要回去
	public float CheckDis1            = 8f;		// 玩家移动时,战斗中离队长多远要跟上
	public float FollowStartDis       = 3f;		// 离跟随点多远开始跟随
	public float PlayerInDis          = 2f;		// 第1排跟随点离阵心的距离
	public float PlayerOutDis         = 4f;		// 后排跟随点离阵心的距离
	public float InDis                = 1f;		// 前3个跟随点的余量
	public float OutDis               = 2f;		// 后面跟随点的余量
	public int   FollowMaxNum         = 7;		// 跟随点数量
	public float FollowContinuedTime  = 3f;		// 立刻跟随持续时间
	public float TipReadyTime         = 3f;		// PK准备倒计时
	public float EndWaitTime          = 2f;		// 战斗结束后等待
	public float PlayWinMovieTime     = 3f;		// 胜利演出时间
	public float WaitShowResultUITime = 1f;		// 显示结算前等待
	public float Defend_DisDefendPos  = 5f;		// 离防守点多远要回去
	public float Defend_RandDefendDis = 3f;		// 防守点周围随机走动距离

	// 7个跟随点各自优先的职业, 越靠前越优先 (0-2 第1排, 3-6 后面)
	public int[][] PosCareer = new int[][]{
		new int[]{(int)job_ID.JI_fighter, (int)job_ID.JI_huwei, (int)job_ID.JI_cike, (int)job_ID.JI_shooter, (int)job_ID.JI_wizard, (int)job_ID.JI_fuzhu},
		new int[]{(int)job_ID.JI_huwei, (int)job_ID.JI_fighter, (int)job_ID.JI_cike, (int)job_ID.JI_shooter, (int)job_ID.JI_wizard, (int)job_ID.JI_fuzhu},
		new int[]{(int)job_ID.JI_cike, (int)job_ID.JI_fighter, (int)job_ID.JI_huwei, (int)job_ID.JI_shooter, (int)job_ID.JI_wizard, (int)job_ID.JI_fuzhu},
		new int[]{(int)job_ID.JI_huwei, (int)job_ID.JI_fighter, (int)job_ID.JI_cike, (int)job_ID.JI_shooter, (int)job_ID.JI_wizard, (int)job_ID.JI_fuzhu},
		new int[]{(int)job_ID.JI_fighter, (int)job_ID.JI_cike, (int)job_ID.JI_huwei, (int)job_ID.JI_shooter, (int)job_ID.JI_wizard, (int)job_ID.JI_fuzhu},
		new int[]{(int)job_ID.JI_shooter, (int)job_ID.JI_wizard, (int)job_ID.JI_fuzhu, (int)job_ID.JI_cike, (int)job_ID.JI_fighter, (int)job_ID.JI_huwei},
		new int[]{(int)job_ID.JI_wizard, (int)job_ID.JI_fuzhu, (int)job_ID.JI_shooter, (int)job_ID.JI_cike, (int)job_ID.JI_fighter, (int)job_ID.JI_huwei},
	};

	/// <summary>
	/// Measures between the footMan transforms in full 3D, so a height difference adds to the
	/// distance.
	/// </summary>
	public float CalculateDistance(lgRoleAIMag a, lgRoleAIMag b)
	{
		return CalculateDistance(a.MyLogic, b.MyLogic);
	}

	public float CalculateDistance(xdBaseRoleLogic a, xdBaseRoleLogic b)
	{
		return Vector3.Distance(a.footMan.transform.position, b.footMan.transform.position);
	}

	public void SetRoleAlertAttackSort(xdBaseRoleLogic lg, float sort)
	{
		lg.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAlertAttackSort, sort);
	}

	/// <summary>
	/// A null role counts as dead, so callers may pass a target that is already gone.
	/// </summary>
	public bool CheckRoleDie(xdBaseRoleLogic lg)
	{
		return (lg == null) || lg.isRoleDead();
	}

	// 包括技能伪死: 血量已空但还没进入死亡
	public bool CheckRoleNowDie(xdBaseRoleLogic lg)
	{
		return (lg == null) || lg.isRoleDead() || (lg.propIO.getAgeHealthProp() <= 0);
	}

	/// <summary>
	///   按模式找角色,结果放进 list 并返回 (都是活着的敌对角色)
	/// </summary>
	public List<lgRoleAIMag> ChooseRole(lgRoleAIMag me, AIChooseRoleMode_ mode, ref List<lgRoleAIMag> list)
	{
		return ChooseRole(me, mode, 0f, ref list);
	}

	public List<lgRoleAIMag> ChooseRole(lgRoleAIMag me, AIChooseRoleMode_ mode, float addDis, ref List<lgRoleAIMag> list)
	{
		// The caller's list is reused: it is made here when null (hence ref) and always cleared,
		// so anything it held before is lost.
		if(list == null)
		{
			list = new List<lgRoleAIMag>();
		}
		list.Clear();
		// Without a role logic there is nothing to measure from, so the result is the empty list.
		if(me == null || me.MyLogic == null)
		{
			return list;
		}

		xdBaseRoleLogic myLg = me.MyLogic;
		// For example, an alert view of 6 with addDis InAlertAddDis (2) searches 8 units. Modes
		// without a range get float.MaxValue, which stays unlimited after adding a small addDis.
		float range = GetModeRange(me, mode) + addDis;
		List<lgRoleAIMag> all = BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList;
		for(int i = 0; i < all.Count; i++)
		{
			lgRoleAIMag other = all[i];
			// Skips itself and any role not yet put in the battle scene, even though it is in the
			// live list.
			if(other == null || other == me || other.MyLogic == null || other.b_PutInBattleScene == false)
			{
				continue;
			}
			if(CheckRoleNowDie(other.MyLogic))
			{
				continue;
			}
			// Only roles whose relation to me is against pass, so friends and neutrals never
			// appear in any mode.
			if(myLg.checkTargetRelative(other.MyLogic) != xdRolePropSpc.enuXdCampState.against)
			{
				continue;
			}

			bool ok = false;
			switch(mode)
			{
				// The AttackMe, AttackCaptain and CaptainAttack modes look only at who targets
				// whom and ignore range entirely.
				case AIChooseRoleMode_.AttackMe:
					ok = (other.MyLogic.attackTarget == myLg);
					break;
				case AIChooseRoleMode_.AttackCaptain:
					ok = (me.MyCaptainLogic != null) && (me.MyCaptainLogic.MyLogic != null) && (other.MyLogic.attackTarget == me.MyCaptainLogic.MyLogic);
					break;
				case AIChooseRoleMode_.CaptainAttack:
					ok = (me.MyCaptainLogic != null) && (me.MyCaptainLogic.MyLogic != null) && (me.MyCaptainLogic.MyLogic.attackTarget == other.MyLogic);
					break;
				case AIChooseRoleMode_.NearInViewPlayer:
				case AIChooseRoleMode_.NearInAlertPlayer:
					// The Player modes keep roles whose Ta_Type is -1, and the Ta modes below keep
					// those with 0 or more.
					ok = (other.Ta_Type == -1) && (CalculateDistance(myLg, other.MyLogic) <= range);
					break;
				case AIChooseRoleMode_.NearInViewTa:
				case AIChooseRoleMode_.NearInAlertTa:
					ok = (other.Ta_Type >= 0) && (CalculateDistance(myLg, other.MyLogic) <= range);
					break;
				// Choose_Null leaves ok false, so this mode always returns an empty list.
				case AIChooseRoleMode_.Choose_Null:
					break;
				default:
					// InAlert, InView, InAttackView, In7View, InAlertAdd and any other mode filter
					// by range alone.
					ok = (CalculateDistance(myLg, other.MyLogic) <= range);
					break;
			}
			if(ok)
			{
				list.Add(other);
			}
		}

		// Distances are recomputed for each comparison rather than cached, so the cost grows with
		// the number of matches.
		if(IsNearMode(mode))
		{
			list.Sort(delegate(lgRoleAIMag a, lgRoleAIMag b) {
				return CalculateDistance(myLg, a.MyLogic).CompareTo(CalculateDistance(myLg, b.MyLogic));
			});
		}
		return list;
	}

	bool IsNearMode(AIChooseRoleMode_ mode)
	{
		switch(mode)
		{
			case AIChooseRoleMode_.NearInAlert:
			case AIChooseRoleMode_.NearInView:
			case AIChooseRoleMode_.NearInAttackView:
			case AIChooseRoleMode_.NearInViewPlayer:
			case AIChooseRoleMode_.NearInViewTa:
			case AIChooseRoleMode_.NearInAlertPlayer:
			case AIChooseRoleMode_.NearInAlertTa:
			// InAlertAdd is sorted like the Near modes although its name lacks Near.
			case AIChooseRoleMode_.InAlertAdd:
				return true;
		}
		return false;
	}

	float GetModeRange(lgRoleAIMag me, AIChooseRoleMode_ mode)
	{
		xdRolePropIOPut io = me.MyLogic.propIO;
		switch(mode)
		{
			case AIChooseRoleMode_.InAlert:
			case AIChooseRoleMode_.NearInAlert:
			case AIChooseRoleMode_.NearInAlertPlayer:
			case AIChooseRoleMode_.NearInAlertTa:
			case AIChooseRoleMode_.InAlertAdd:
				// Final props are used, so buffs that change a view range take effect here.
				return io.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertView);
			case AIChooseRoleMode_.InView:
			case AIChooseRoleMode_.NearInView:
			case AIChooseRoleMode_.NearInViewPlayer:
			case AIChooseRoleMode_.NearInViewTa:
				return io.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpEyeView);
			case AIChooseRoleMode_.InAttackView:
			case AIChooseRoleMode_.NearInAttackView:
				return io.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackView);
			case AIChooseRoleMode_.In7View:
				// In7View ignores the role's props and uses a fixed 7 units.
				return 7f;
		}
		// Any mode not listed has no range limit.
		return float.MaxValue;
	}

	public bool CheckRoleIsInRange(lgRoleAIMag me, lgRoleAIMag target, AIChooseRoleMode_ mode)
	{
		if(me == null || target == null || me.MyLogic == null || target.MyLogic == null)
		{
			return false;
		}
		// Unlike ChooseRole, no addDis is added and hostility is not checked; the bounds are
		// inclusive.
		return CalculateDistance(me, target) <= GetModeRange(me, mode);
	}

	public bool IsInRange(xdBaseRoleLogic me, xdBaseRoleLogic target, float minDis, float maxDis)
	{
		float dis = CalculateDistance(me, target);
		// Both bounds are inclusive, so dis exactly equal to minDis or maxDis counts.
		return (dis >= minDis) && (dis <= maxDis);
	}

	// upOrDown: 1 高于, -1 低于 (百分比)
	public bool CheckRoleLife(xdBaseRoleLogic lg, int upOrDown, float percent)
	{
		if(lg == null)
		{
			return false;
		}
		double full = lg.propIO.getFinalHealthProp();
		// A role whose full health is 0 or less fails both directions, which also keeps the
		// division below from dividing by zero.
		if(full <= 0)
		{
			return false;
		}
		// For example, 30 health out of 120 gives 25. With upOrDown -1 and percent 30 the result
		// is true. Comparisons are strict, and an upOrDown of 0 is treated as below.
		double now = lg.propIO.getAgeHealthProp() * 100.0 / full;
		if(upOrDown > 0)
		{
			return now > percent;
		}
		return now < percent;
	}

	// 找一个血量满足条件的友方 (含自己): 低于时取血最少的, 高于时取血最多的
	public bool CheckFriendLife(xdBaseRoleLogic me, int upOrDown, float percent, ref xdBaseRoleLogic target)
	{
		List<xdBaseRoleLogic> friends = BattleSceneNpcMag.inst.GetAllFriend(me);
		// The caller's own role is added when GetAllFriend does not include it.
		if(!friends.Contains(me))
		{
			friends.Add(me);
		}
		xdBaseRoleLogic best = null;
		double bestPer = 0;
		for(int i = 0; i < friends.Count; i++)
		{
			xdBaseRoleLogic f = friends[i];
			if(CheckRoleNowDie(f) || !CheckRoleLife(f, upOrDown, percent))
			{
				continue;
			}
			// Here per is a fraction from 0 to 1, not the percent CheckRoleLife uses; it is only
			// compared among candidates. best == null lets the first match replace the starting 0.
			double per = f.propIO.getAgeHealthProp() / f.propIO.getFinalHealthProp();
			if(best == null || (upOrDown > 0 ? per > bestPer : per < bestPer))
			{
				best = f;
				bestPer = per;
			}
		}
		if(best != null)
		{
			target = best;
			return true;
		}
		return false;
	}

	public bool CheckRoleToTagDis(xdBaseRoleLogic me, xdBaseRoleLogic target, int upOrDown, float dis)
	{
		float d = CalculateDistance(me, target);
		if(upOrDown > 0)
		{
			// Strict in both directions, so a distance exactly equal to dis gives false.
			return d > dis;
		}
		return d < dis;
	}

	// center 周围 range 内与 me 关系为 campState 的活着的角色数: 1 至少 num 个, -1 至多 num 个
	public bool CheckRangeHasRoleNum(xdBaseRoleLogic me, xdBaseRoleLogic center, float range, int upOrDown, float num, xdRolePropSpc.enuXdCampState campState)
	{
		int count = 0;
		List<lgRoleAIMag> all = BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList;
		for(int i = 0; i < all.Count; i++)
		{
			lgRoleAIMag other = all[i];
			if(other == null || other.MyLogic == null || CheckRoleNowDie(other.MyLogic))
			{
				continue;
			}
			// The relation is judged from me, while center is used only for distance. Center
			// itself is counted when its relation to me matches.
			if(me.checkTargetRelative(other.MyLogic) != campState)
			{
				continue;
			}
			if(CalculateDistance(center, other.MyLogic) <= range)
			{
				count++;
			}
		}
		if(upOrDown > 0)
		{
			// Inclusive both ways. For example, with num 2 and upOrDown 1, three matching roles
			// give true, and with upOrDown -1 they give false.
			return count >= num;
		}
		return count <= num;
	}

	public bool CheckRoleHasSomeBuff(xdBaseRoleLogic lg, float buffId)
	{
		if(lg == null)
		{
			return false;
		}
		for(int i = 0; i < lg.mBufferList.Count; i++)
		{
			xdBaseRoleBuffer b = lg.mBufferList[i];
			// buffId is cast to int, so any fraction is dropped. Buffs already marked destroyed
			// are ignored.
			if(b != null && !b.isDestroy && b.buffTplBd != null && b.buffTplBd.ID == (int)buffId)
			{
				return true;
			}
		}
		return false;
	}

	public bool CheckRoleHasSomeBuffcontroltype(xdBaseRoleLogic lg, int ctrlType)
	{
		if(lg == null)
		{
			return false;
		}
		for(int i = 0; i < lg.mBufferList.Count; i++)
		{
			xdBaseRoleBuffer b = lg.mBufferList[i];
			if(b != null && !b.isDestroy && (int)b.ctrlEffectMode == ctrlType)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	///   center 周围 minDis 到 radius 之间的随机点, 尽量避开静态阻挡
	/// </summary>
	public Vector3 GetRandomPos(Vector3 center, float radius, float minDis)
	{
		Vector3 pos = center;
		// At most eight tries. If every try lands on a static block, center is returned without
		// checking it.
		for(int i = 0; i < 8; i++)
		{
			float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
			// The distance is uniform between minDis and radius, which spreads points toward the
			// inner ring rather than evenly over the area.
			float dis = Random.Range(minDis, radius);
			pos = center + new Vector3(Mathf.Cos(angle) * dis, 0f, Mathf.Sin(angle) * dis);
			if(!IsStaticBlock(pos))
			{
				return pos;
			}
		}
		return center;
	}

	/// <summary>
	///   从 mypos 背离 targetpos 方向(在 minAngle 到 maxAngle 之间偏转)走 dis 远的点
	/// </summary>
	public bool GetFarFromRolePos(Vector3 mypos, Vector3 targetpos, float dis, float minAngle, float maxAngle, ref Vector3 pos)
	{
		Vector3 away = mypos - targetpos;
		away.y = 0f;
		// When the two positions coincide there is no away direction, so world forward is used
		// instead.
		if(away.sqrMagnitude < 0.0001f)
		{
			away = Vector3.forward;
		}
		away.Normalize();
		for(int i = 0; i < 8; i++)
		{
			// The angle is in degrees about the Y axis: 0 runs straight away from the target, and
			// 90 turns to the side.
			float angle = Random.Range(minAngle, maxAngle);
			Vector3 dir = Quaternion.Euler(0f, angle, 0f) * away;
			Vector3 p = mypos + dir * dis;
			if(!IsStaticBlock(p))
			{
				pos = p;
				return true;
			}
		}
		// On failure pos keeps the value the caller passed in.
		return false;
	}

	bool IsStaticBlock(Vector3 pos)
	{
		// The grid coordinates are truncated to int before the block test.
		Vector2 g = xdAIGridPathFind.inst.transWorldPosToGridPos(pos);
		return xdAIGridPathFind.inst.isRangeGridStaticBlock((int)g.x, (int)g.y);
	}

	/// <summary>
	///   队长身后的跟随点: 前3个在 PlayerInDis, 其余在 PlayerOutDis
	/// </summary>
	public Vector3 GetFollowPosById(lgRoleAIMag captain, int id)
	{
		Vector3 center  = captain.MyLogic.footMan.transform.position;
		Vector3 forward = captain.MyLogic.footMan.transform.forward;
		// With frontRow false, all seven points lie behind the captain, the first three at
		// PlayerInDis.
		return GetRingPos(center, forward, id, false);
	}

	/// <summary>
	///   玩家阵型的7个跟随点 (0-2 第1排在阵心前, 3-6 在阵心后)
	/// </summary>
	public Vector3 GetPlayerFollowPosById(lgRoleAIMag captain, int id)
	{
		return GetPlayerFollowPosById(captain, id, false, Vector3.zero);
	}

	public Vector3 GetPlayerFollowPosById(lgRoleAIMag captain, int id, bool isMove, Vector3 movetopos)
	{
		Vector3 center;
		Vector3 forward;
		if(isMove)
		{
			// While moving, the points are built around the destination and face along the move,
			// so followers spread out ahead of time.
			center  = captain.GetFollowCenterPos(movetopos);
			forward = movetopos - captain.MyLogic.footMan.transform.position;
			forward.y = 0f;
			if(forward.sqrMagnitude < 0.0001f)
			{
				// When the destination is the captain's own position, there is no move direction,
				// so the current facing is kept.
				forward = captain.MyLogic.footMan.transform.forward;
			}
			forward.Normalize();
		}
		else
		{
			center  = captain.GetFollowCenterPos();
			forward = captain.MyLogic.footMan.transform.forward;
		}
		return GetRingPos(center, forward, id, true);
	}

	Vector3 GetRingPos(Vector3 center, Vector3 forward, int id, bool frontRow)
	{
		forward.y = 0f;
		if(forward.sqrMagnitude < 0.0001f)
		{
			forward = Vector3.forward;
		}
		forward.Normalize();
		// Ids 0-2 form the inner row, spaced 90/3 = 30 degrees, giving -30, 0 and 30. Ids 3-6 form
		// the outer row, spaced 22.5 degrees, giving -33.75, -11.25, 11.25 and 33.75 around 180.
		// An id above 6 lands outside these spreads, for example 7 gives 180 + 56.25.
		bool inner  = id < 3;
		int  k      = inner ? id : id - 3;
		int  count  = inner ? 3 : 4;
		float dis   = inner ? PlayerInDis : PlayerOutDis;
		// 第1排朝前, 其他在后面, 均匀分在 90 度的扇形里
		float baseAngle = (inner && frontRow) ? 0f : 180f;
		float angle = baseAngle + (k - (count - 1) * 0.5f) * (90f / count);
		Vector3 dir = Quaternion.Euler(0f, angle, 0f) * forward;
		return center + dir * dis;
	}

	/// <summary>
	///   复制出来的角色用 org 的AI, 活 lifeTime 秒
	/// </summary>
	public void CopyAi(xdBaseRoleLogic org, xdBaseRoleLogic copy, float lifeTime)
	{
		// The AI is taken from a component on the original's object first, then looked up by its
		// footMan name.
		lgRoleAIMag orgAi = org.gameObject.GetComponent<lgRoleAIMag>();
		if(orgAi == null)
		{
			orgAi = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(org.footMan.name);
		}
		// When neither lookup finds an AI, null role data is passed on to CreateCallRoleAi.
		BattleSceneNpcMag.inst.CreateCallRoleAi(copy, orgAi != null ? orgAi.thisRoleData : null, org, lifeTime, true, 0);
	}
}
