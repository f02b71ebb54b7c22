/*
 * Keeps a follower role near its captain and lets it fight enemies it meets on the way. Execute is
 * run with the elapsed time, ThinkOnce is the decision step, and an AIAC_Move instance does the
 * walking. The methods share state through IsInFright, AttackTarget (copied into
 * My_AiMag.AttackTarget), and the move controller's IsControlMove and IsInEnforce flags. Enter
 * must run before Execute or ThinkOnce, because it creates the helpers, reads distances from
 * lgAIFunS.inst and registers CB_ByHurt. When a fight drifts too far from the captain a give-up
 * countdown starts, hits reset it, and when it runs out the role is forced back into movement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIAC_Follow : AIActionRoot
{
	public lgRoleAIMag My_AiMag;
	public AIActionBelong_ My_ActionBelong;
	/// <summary>
	/// While fighting, a distance from the captain at or beyond this makes ThinkOnce look for a new
	/// target or start the give-up countdown.
	/// </summary>
	public float CheckDis;
	/// <summary>
	/// Used by the PlayerMove message: a fighting role still obeys the move order once it is at
	/// least this far from the captain.
	/// </summary>
	public float CheckDis1;
	/// <summary>
	/// Distance from the captain at which ThinkOnce starts a follow move; Enter overwrites it for
	/// roles in the hero list.
	/// </summary>
	public float FollowStartDis;
	private lgRoleAIMag AttackTarget;
	private bool IsInFright;
	private AIAC_Move My_MoveControl;
	private AIRoleActionMode_ My_ActionMode = AIRoleActionMode_.AC_Follow;
	private AIMoveMode_ My_MoveMode = AIMoveMode_.MoveTo_Team;
	private AIChooseRoleMode_ My_ChooseRoleMode = AIChooseRoleMode_.InAlert;
	private bool b_Quit;
	private lgTrunFrilBase My_TrunFril;
	/// <summary>
	/// Read once in Enter; a target farther away than this ends the fight in Execute.
	/// </summary>
	private float m_AlertView;
	/// <summary>
	/// Give-up countdown flag. While it is set, Execute subtracts the elapsed time from
	/// use_NoHurtTime, and CB_ByHurt resets the time instead of starting a new fight.
	/// </summary>
	private bool b_CheckBeHurt;
	/// <summary>
	/// The 5 applies only until ThinkOnce loads CheckGoBackTime when the countdown starts.
	/// </summary>
	private float use_NoHurtTime = 5f;
	private bool b_RegisterHurt;
	/// <summary>
	/// The PlayerMove message sets this to 2. Execute's first block runs only while it is 2 and
	/// then resets it to -1, so a move order causes a single target re-check.
	/// </summary>
	private int doorder = -1;

	public AIAC_Follow()
	{
	}

	public override void Enter()
	{
		// The move controller and lgTrunFrilBase are created only once, so a later Enter reuses
		// them together with their current flags.
		if (My_MoveControl == null)
		{
			My_MoveControl = new AIAC_Move();
		}
		// InBSId values from 1 to 15 inclusive switch to NearInAlert. For example 15 switches and
		// 16 keeps InAlert. The same range also turns off the InAlertAdd search in Execute.
		if (My_AiMag.InBSId >= 1 && My_AiMag.InBSId <= 15)
		{
			My_ChooseRoleMode = AIChooseRoleMode_.NearInAlert;
		}
		CheckDis = lgAIFunS.inst.CheckDis;
		CheckDis1 = lgAIFunS.inst.CheckDis1;
		FollowStartDis = lgAIFunS.inst.FollowStartDis;
		My_MoveControl.My_AiMag = My_AiMag;
		// An IdInHeroList of -1 means the role follows with MoveTo_Team. Otherwise the slot index
		// travels to AIAC_Move as a float in f_Parameter and is cast back to int there.
		if (My_AiMag.IdInHeroList == -1)
		{
			My_MoveControl.My_MoveMode = My_MoveMode;
		}
		else
		{
			My_MoveControl.My_MoveMode = AIMoveMode_.MoveTo_PlayerTeam;
			My_MoveControl.f_Parameter = (float)My_AiMag.IdInHeroList;
			// Slot 4 uses PlayerOutDis and every other slot uses PlayerInDis, each with a 0.1
			// margin added. For example, PlayerInDis 2 gives 2.1. ThinkOnce reaches this value for
			// hero-list roles only when their camp state is alliance.
			if (My_AiMag.IdInHeroList == 4)
			{
				FollowStartDis = lgAIFunS.inst.PlayerOutDis + 0.1f;
			}
			else
			{
				FollowStartDis = lgAIFunS.inst.PlayerInDis + 0.1f;
			}
		}
		if (My_TrunFril == null)
		{
			My_TrunFril = new lgTrunFrilBase();
		}
		My_TrunFril.My_AiMag = My_AiMag;
		m_AlertView = My_AiMag.MyLogic.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertView);
		My_MoveControl.Enter();
		b_Quit = false;
		// The b_RegisterHurt guard keeps a repeated Enter from adding CB_ByHurt twice.
		RegisterHurt();
	}

	public override void Execute(float passTime)
	{
		if (b_Quit)
		{
			return;
		}
		// After a PlayerMove order, once the captain has stopped walking, forced movement is
		// released and a fresh InAlert target is chosen. If none is found, the role is left out of
		// the fight, and the next block searches again with My_ChooseRoleMode.
		if (IsInFright && My_AiMag.MyCaptainLogic != null && !My_AiMag.MyCaptainLogic.MyLogic.isRoleWalk() && doorder == 2)
		{
			doorder = -1;
			My_MoveControl.IsInEnforce = false;
			IsInFright = false;
			lgAIFunS.inst.ChooseRole(My_AiMag, AIChooseRoleMode_.InAlert, ref targetlist);
			if (targetlist.Count > 0)
			{
				AttackTarget = targetlist[0];
				My_AiMag.AttackTarget = AttackTarget;
				My_AiMag.MyLogic.setActionAttack(targetlist[0].MyLogic.footMan);
				IsInFright = true;
				My_MoveControl.IsControlMove = false;
			}
		}
		// A logic-layer target that is no longer hostile is dropped on both layers, except while a
		// skill is being cast.
		if (My_AiMag.MyLogic.MyAction != enuBaseRoleAction.braSkill && My_AiMag.MyLogic.attackTarget != null && My_AiMag.MyLogic.checkTargetRelative(My_AiMag.MyLogic.attackTarget) != xdRolePropSpc.enuXdCampState.against)
		{
			IsInFright = false;
			AttackTarget = null;
			My_AiMag.AttackTarget = AttackTarget;
			My_TrunFril.b_CheckTrunFril = false;
			My_AiMag.MyLogic.chooseTarget(null);
		}
		// This block runs only when the role is idle and not being forced to move. It first adopts
		// the target the logic layer already has, mapping it to its lgRoleAIMag through the
		// component or, failing that, through a name lookup in the scene's AI object registry.
		if (!IsInFright && !My_MoveControl.IsInEnforce)
		{
			if (My_AiMag.MyLogic.attackTarget != null)
			{
				AttackTarget = My_AiMag.MyLogic.attackTarget.gameObject.GetComponent<lgRoleAIMag>();
				if (AttackTarget == null)
				{
					AttackTarget = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(My_AiMag.MyLogic.attackTarget.footMan.name);
				}
				My_AiMag.AttackTarget = AttackTarget;
				IsInFright = true;
			}
			else
			{
				// ChooseRole fills the inherited targetlist by ref, so the list is reused on every
				// call.
				lgAIFunS.inst.ChooseRole(My_AiMag, My_ChooseRoleMode, ref targetlist);
				if (targetlist.Count > 0)
				{
					// InAlert roles outside 1 to 15 first retry with the wider InAlertAdd search
					// and InAlertAddDis. If that returns nothing, the plain search is run again.
					if (My_ChooseRoleMode == AIChooseRoleMode_.InAlert && (My_AiMag.InBSId < 1 || My_AiMag.InBSId > 15))
					{
						lgAIFunS.inst.ChooseRole(My_AiMag, AIChooseRoleMode_.InAlertAdd, lgAIFunS.inst.InAlertAddDis, ref targetlist);
						if (targetlist.Count == 0)
						{
							lgAIFunS.inst.ChooseRole(My_AiMag, My_ChooseRoleMode, ref targetlist);
						}
					}
					// The alert attack sort is set to 0 when a fight starts here and back to 1
					// wherever the fight is abandoned.
					lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 0f);
					AttackTarget = targetlist[0];
					My_AiMag.AttackTarget = AttackTarget;
					My_AiMag.MyLogic.setActionAttack(targetlist[0].MyLogic.footMan);
					IsInFright = true;
					My_MoveControl.IsControlMove = false;
				}
			}
		}
		// When the countdown reaches zero the fight is torn down, including LockAttackTarget. The
		// move controller's ThinkOnce runs before IsInEnforce is set, because ThinkOnce returns at
		// once when enforced. Enforcement then blocks new targets here until AIAC_Move.Execute
		// sees the walk end. For example, CheckGoBackTime 3 with 0.5 per call runs out after six
		// calls without a hit.
		if (IsInFright && b_CheckBeHurt)
		{
			use_NoHurtTime -= passTime;
			if (use_NoHurtTime <= 0f)
			{
				b_CheckBeHurt = false;
				lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 1f);
				My_AiMag.SetStopFight();
				AttackTarget = null;
				My_AiMag.AttackTarget = null;
				My_AiMag.LockAttackTarget = null;
				My_MoveControl.ThinkOnce();
				My_MoveControl.IsInEnforce = true;
				My_MoveControl.IsControlMove = true;
				IsInFright = false;
				My_TrunFril.b_CheckTrunFril = false;
			}
		}
		// A dead target, or one farther than m_AlertView, ends the fight and asks the move
		// controller for a new move.
		if (IsInFright && (lgAIFunS.inst.CheckRoleNowDie(AttackTarget.MyLogic) || (double)lgAIFunS.inst.CalculateDistance(My_AiMag, AttackTarget) > (double)m_AlertView))
		{
			lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 1f);
			AttackTarget = null;
			My_AiMag.AttackTarget = AttackTarget;
			My_AiMag.SetStopFight();
			IsInFright = false;
			b_CheckBeHurt = false;
			My_TrunFril.b_CheckTrunFril = false;
			My_MoveControl.ThinkOnce();
		}
		// The logic layer has dropped its target, so only the local fight state is cleared. No
		// SetStopFight call and no move are issued.
		if (IsInFright && My_AiMag.MyLogic.attackTarget == null)
		{
			AttackTarget = null;
			My_AiMag.AttackTarget = null;
			IsInFright = false;
			b_CheckBeHurt = false;
		}
		// This runs on every call, even mid-fight, so AIAC_Move can clear IsControlMove and
		// IsInEnforce when the role stops moving.
		My_MoveControl.Execute();
	}

	public override void ThinkOnce()
	{
		if (b_Quit)
		{
			return;
		}
		// With no captain or a dead captain the action quits. From then on b_Quit makes Execute
		// and ThinkOnce return at once.
		if (My_AiMag.MyCaptainLogic == null || lgAIFunS.inst.CheckRoleDie(My_AiMag.MyCaptainLogic.MyLogic))
		{
			b_Quit = true;
			My_AiMag.QuitAIComponent(My_ActionBelong);
		}
		else if (IsInFright)
		{
			// The search runs only when the role is at least CheckDis from the captain and its
			// target is missing or outside attack view. If no enemy is found, the countdown
			// starts, but it is not restarted while it is already running.
			if ((double)lgAIFunS.inst.CalculateDistance(My_AiMag, My_AiMag.MyCaptainLogic) >= (double)CheckDis && (AttackTarget == null || !lgAIFunS.inst.CheckRoleIsInRange(My_AiMag, AttackTarget, AIChooseRoleMode_.InAttackView)))
			{
				lgAIFunS.inst.ChooseRole(My_AiMag, AIChooseRoleMode_.InAlert, ref targetlist);
				if (targetlist.Count > 0)
				{
					AttackTarget = targetlist[0];
					My_AiMag.AttackTarget = AttackTarget;
					My_AiMag.MyLogic.setActionAttack(targetlist[0].MyLogic.footMan);
				}
				else if (!b_CheckBeHurt)
				{
					b_CheckBeHurt = true;
					use_NoHurtTime = lgAIFunS.inst.CheckGoBackTime;
				}
			}
			// For non-player roles, the first call only arms My_TrunFril. Later calls switch to
			// the role it returns when that role differs from the current target.
			if (!My_AiMag.b_IsPlayer)
			{
				if (!My_TrunFril.b_CheckTrunFril)
				{
					My_TrunFril.b_CheckTrunFril = true;
				}
				else
				{
					lgRoleAIMag lgRoleAIMag = My_TrunFril.ThinkOnce();
					if (lgRoleAIMag != null && AttackTarget != lgRoleAIMag)
					{
						AttackTarget = lgRoleAIMag;
						My_AiMag.AttackTarget = AttackTarget;
						My_AiMag.MyLogic.setActionAttack(lgRoleAIMag.MyLogic.footMan);
					}
				}
			}
		}
		else if (My_AiMag.IdInHeroList != -1 && My_AiMag.thisRoleCampState != xdRolePropSpc.enuXdCampState.alliance)
		{
			// A hero-list role outside the alliance state asks the captain for its formation spot,
			// and InZhenXinId may be updated by ref. It moves only when it is at least 0.1 units
			// from that spot.
			Vector3 playerFollowPos = My_AiMag.MyCaptainLogic.GetPlayerFollowPos(My_AiMag, ref My_AiMag.InZhenXinId, My_AiMag.IdInHeroList);
			if (Vector3.Distance(My_AiMag.MyLogic.footMan.transform.position, playerFollowPos) >= 0.1f)
			{
				My_MoveControl.ThinkOnce();
			}
		}
		else if ((double)lgAIFunS.inst.CalculateDistance(My_AiMag, My_AiMag.MyCaptainLogic) >= (double)FollowStartDis)
		{
			// Any other idle role follows once the captain is FollowStartDis or farther away.
			My_MoveControl.ThinkOnce();
		}
	}

	public override void Exit()
	{
		// Removing the callback first stops hits from reaching a destroyed action.
		UnRegisterHurt();
		UnityEngine.Object.Destroy(this, 0f);
	}

	public void CB_ByHurt(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit)
	{
		// Hits are ignored unless this action is the one currently working for the role.
		if (!My_AiMag.CheckIsWorkAI(this))
		{
			return;
		}
		// Without a countdown, a hit from a non-null attacker starts a fight when the role is idle
		// or being forced home, which cancels the forced return. During a countdown, a hit only
		// resets the time to CheckGoBackTime, so the role keeps fighting.
		if (!b_CheckBeHurt)
		{
			if (!IsInFright || My_MoveControl.IsInEnforce)
			{
				if (whoHit != null)
				{
					My_AiMag.MyLogic.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAlertAttackSort, 0.0);
					AttackTarget = whoHit.gameObject.GetComponent<lgRoleAIMag>();
					if (AttackTarget == null)
					{
						AttackTarget = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(whoHit.footMan.name);
					}
					My_AiMag.AttackTarget = AttackTarget;
					My_AiMag.MyLogic.setActionAttack(whoHit.footMan);
					IsInFright = true;
					My_MoveControl.IsControlMove = false;
					My_MoveControl.IsInEnforce = false;
				}
			}
		}
		else
		{
			use_NoHurtTime = lgAIFunS.inst.CheckGoBackTime;
		}
	}

	public void RegisterHurt()
	{
		if (!b_RegisterHurt)
		{
			My_AiMag.MyLogic.nXzFuncByHurtList.Add(CB_ByHurt);
			b_RegisterHurt = true;
		}
	}

	public void UnRegisterHurt()
	{
		if (b_RegisterHurt)
		{
			// A delegate made from the same method on the same instance compares equal, so Remove
			// finds the one added in RegisterHurt.
			My_AiMag.MyLogic.nXzFuncByHurtList.Remove(CB_ByHurt);
		}
	}

	public override void DoMessage(AiActionMsg_ thismsg)
	{
		// Messages are matched by string, and unknown types fall through with no effect.
		switch (thismsg.MsgType)
		{
		case "UpdataAttackTarget":
			AttackTarget = My_AiMag.AttackTarget;
			break;
		// My_TrunFril is null-checked because this message can arrive before Enter has created it.
		case "FightNull":
			lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 1f);
			AttackTarget = null;
			My_AiMag.AttackTarget = AttackTarget;
			My_AiMag.SetStopFight();
			IsInFright = false;
			if (My_TrunFril != null)
			{
				My_TrunFril.b_CheckTrunFril = false;
			}
			break;
		// The order is obeyed when the role is idle, or when it is fighting but at least CheckDis1
		// from the captain. The move is issued directly through setActionMove, and IsControlMove
		// is set so that AIAC_Move.Execute tracks when the walk ends.
		case "PlayerMove":
			if (!IsInFright || (IsInFright && lgAIFunS.inst.CalculateDistance(My_AiMag, My_AiMag.MyCaptainLogic) >= CheckDis1))
			{
				doorder = 2;
				Vector3 playerMoveFollowPos = My_AiMag.MyCaptainLogic.GetPlayerMoveFollowPos(My_AiMag, ref My_AiMag.InZhenXinId, My_AiMag.IdInHeroList, someP);
				if (Vector3.Distance(My_AiMag.MyLogic.footMan.transform.position, playerMoveFollowPos) >= 0.1f)
				{
					My_AiMag.MyLogic.setActionMove(playerMoveFollowPos);
					My_MoveControl.IsControlMove = true;
					My_AiMag.b_IsFollow = true;
				}
			}
			break;
		// After a lineup change, an idle hero-list role re-runs the move controller if it is at
		// least 0.1 units from its new spot.
		case "UpdataPosBySetLineup":
			if (!IsInFright && My_AiMag.IdInHeroList != -1)
			{
				Vector3 playerFollowPos = My_AiMag.MyCaptainLogic.GetPlayerFollowPos(My_AiMag, ref My_AiMag.InZhenXinId, My_AiMag.IdInHeroList);
				if (Vector3.Distance(My_AiMag.MyLogic.footMan.transform.position, playerFollowPos) >= 0.1f)
				{
					My_MoveControl.ThinkOnce();
				}
			}
			break;
		}
	}
}
