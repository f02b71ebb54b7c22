/*
 * Drives a follower role that fights alongside its captain. Execute handles target upkeep and the
 * give-up countdown, ThinkOnce handles captain checks, retargeting and following, and AIAC_Move
 * does the walking. While fighting, a non-player role switches to the captain's own AttackTarget
 * when that differs, and straying CheckDis from the captain starts the countdown directly rather
 * than first searching for a nearer enemy. Enter must run first to create the helpers, read
 * distances and register CB_ByHurt. Exit unregisters the callback and destroys the component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIAC_HelpCaptain : AIActionRoot
{
	public lgRoleAIMag My_AiMag;
	public AIActionBelong_ My_ActionBelong;
	public AIRoleActionMode_ My_ActionMode = AIRoleActionMode_.AC_HelpCaptain;
	public AIMoveMode_ My_MoveMode = AIMoveMode_.MoveTo_Team;
	public AIChooseRoleMode_ My_ChooseRoleMode = AIChooseRoleMode_.CaptainAttack;
	/// <summary>
	/// While fighting, a distance from the captain at or beyond this starts the give-up countdown.
	/// </summary>
	public float CheckDis;
	/// <summary>
	/// Taken straight from lgAIFunS.inst, with no per-slot adjustment for hero-list roles.
	/// </summary>
	public float FollowStartDis;
	private bool IsInFright;
	private AIAC_Move My_MoveControl;
	private lgRoleAIMag AttackTarget;
	private bool b_Quit;
	private lgTrunFrilBase My_TrunFril;
	private float m_AlertView;
	/// <summary>
	/// While set, Execute counts use_NoHurtTime down, and each hit resets it to CheckGoBackTime.
	/// </summary>
	private bool b_CheckBeHurt;
	private float use_NoHurtTime = 5f;
	private bool b_RegisterHurt;

	public AIAC_HelpCaptain()
	{
	}

	public override void Enter()
	{
		if (My_MoveControl == null)
		{
			My_MoveControl = new AIAC_Move();
		}
		CheckDis = lgAIFunS.inst.CheckDis;
		FollowStartDis = lgAIFunS.inst.FollowStartDis;
		My_MoveControl.My_AiMag = My_AiMag;
		// For a hero-list role, the slot index goes to AIAC_Move as a float in f_Parameter and is
		// cast back to int there.
		if (My_AiMag.IdInHeroList == -1)
		{
			My_MoveControl.My_MoveMode = My_MoveMode;
		}
		else
		{
			My_MoveControl.My_MoveMode = AIMoveMode_.MoveTo_PlayerTeam;
			My_MoveControl.f_Parameter = (float)My_AiMag.IdInHeroList;
		}
		My_MoveControl.Enter();
		b_Quit = false;
		if (My_TrunFril == null)
		{
			My_TrunFril = new lgTrunFrilBase();
		}
		My_TrunFril.My_AiMag = My_AiMag;
		m_AlertView = My_AiMag.MyLogic.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertView);
		// The b_RegisterHurt guard keeps a repeated Enter from adding CB_ByHurt twice.
		RegisterHurt();
	}

	public override void Execute(float passTime)
	{
		if (b_Quit)
		{
			return;
		}
		// A non-hostile target is dropped on both layers, except while a skill is being cast.
		if (My_AiMag.MyLogic.MyAction != enuBaseRoleAction.braSkill && My_AiMag.MyLogic.attackTarget != null && My_AiMag.MyLogic.checkTargetRelative(My_AiMag.MyLogic.attackTarget) != xdRolePropSpc.enuXdCampState.against)
		{
			IsInFright = false;
			AttackTarget = null;
			My_AiMag.AttackTarget = AttackTarget;
			My_TrunFril.b_CheckTrunFril = false;
			My_AiMag.MyLogic.chooseTarget(null);
		}
		// An idle role that is not forced to move adopts the logic layer's target. Otherwise it
		// runs a plain InAlert search, with no wider retry.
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
				lgAIFunS.inst.ChooseRole(My_AiMag, AIChooseRoleMode_.InAlert, ref targetlist);
				if (targetlist.Count > 0)
				{
					lgAIFunS.inst.SetRoleAlertAttackSort(My_AiMag.MyLogic, 0f);
					AttackTarget = targetlist[0];
					My_AiMag.AttackTarget = AttackTarget;
					My_AiMag.MyLogic.setActionAttack(targetlist[0].MyLogic.footMan);
					IsInFright = true;
					My_MoveControl.IsControlMove = false;
				}
			}
		}
		// The fight is torn down when the countdown expires. ThinkOnce runs before IsInEnforce is
		// set, because an enforced controller ignores ThinkOnce.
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
		// A dead target, or one beyond m_AlertView, ends the fight and requests a new move.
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
		// Only the local state is cleared when the logic layer has already lost its target.
		if (IsInFright && My_AiMag.MyLogic.attackTarget == null)
		{
			AttackTarget = null;
			My_AiMag.AttackTarget = null;
			IsInFright = false;
			b_CheckBeHurt = false;
		}
		// This runs every call, so AIAC_Move can release IsControlMove and IsInEnforce when
		// walking stops.
		My_MoveControl.Execute();
	}

	public override void ThinkOnce()
	{
		if (b_Quit)
		{
			return;
		}
		// With no captain or a dead captain the action quits for good.
		if (My_AiMag.MyCaptainLogic == null || lgAIFunS.inst.CheckRoleDie(My_AiMag.MyCaptainLogic.MyLogic))
		{
			b_Quit = true;
			My_AiMag.QuitAIComponent(My_ActionBelong);
		}
		else if (IsInFright)
		{
			// The countdown starts only when it is not already running, so repeated thinking does
			// not push the deadline back.
			if ((double)lgAIFunS.inst.CalculateDistance(My_AiMag, My_AiMag.MyCaptainLogic) >= (double)CheckDis && !b_CheckBeHurt)
			{
				b_CheckBeHurt = true;
				use_NoHurtTime = lgAIFunS.inst.CheckGoBackTime;
			}
			// For non-player roles, the first call arms My_TrunFril. After that, the captain's
			// target takes precedence, and My_TrunFril's choice is used only when the captain has
			// no target or the role already shares it.
			if (!My_AiMag.b_IsPlayer)
			{
				if (!My_TrunFril.b_CheckTrunFril)
				{
					My_TrunFril.b_CheckTrunFril = true;
				}
				else if (My_AiMag.MyCaptainLogic.AttackTarget != null && My_AiMag.AttackTarget != My_AiMag.MyCaptainLogic.AttackTarget)
				{
					AttackTarget = My_AiMag.MyCaptainLogic.AttackTarget;
					My_AiMag.AttackTarget = AttackTarget;
					My_AiMag.MyLogic.setActionAttack(AttackTarget.MyLogic.footMan);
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
		else if (My_AiMag.IdInHeroList != -1)
		{
			// Alliance-state hero-list roles do not follow at all here. The others move only when
			// at least 0.1 units from their formation spot.
			if (My_AiMag.thisRoleCampState != xdRolePropSpc.enuXdCampState.alliance)
			{
				Vector3 playerFollowPos = My_AiMag.MyCaptainLogic.GetPlayerFollowPos(My_AiMag, ref My_AiMag.InZhenXinId, My_AiMag.IdInHeroList);
				if (Vector3.Distance(My_AiMag.MyLogic.footMan.transform.position, playerFollowPos) >= 0.1f)
				{
					My_MoveControl.ThinkOnce();
				}
			}
		}
		else if ((double)lgAIFunS.inst.CalculateDistance(My_AiMag, My_AiMag.MyCaptainLogic) >= (double)FollowStartDis)
		{
			// Roles outside the hero list follow once the captain is FollowStartDis or farther
			// away.
			My_MoveControl.ThinkOnce();
		}
	}

	public override void Exit()
	{
		UnRegisterHurt();
		UnityEngine.Object.Destroy(this, 0f);
	}

	public void CB_ByHurt(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit)
	{
		if (!My_AiMag.CheckIsWorkAI(this))
		{
			return;
		}
		// Without a countdown, a hit from a non-null attacker starts a fight if the role is idle
		// or being forced home. During a countdown, a hit only resets the time.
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
			// The removed delegate compares equal to the one added, because it is the same method
			// on the same instance.
			My_AiMag.MyLogic.nXzFuncByHurtList.Remove(CB_ByHurt);
		}
	}

	public override void DoMessage(AiActionMsg_ thismsg)
	{
		switch (thismsg.MsgType)
		{
		case "UpdataAttackTarget":
			AttackTarget = My_AiMag.AttackTarget;
			break;
		// My_TrunFril is null-checked because the message can arrive before Enter.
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
		case "PlayerMove":
			// Unlike the follow action, a move order is obeyed only when not fighting, and it does
			// not schedule a target re-check.
			if (!IsInFright)
			{
				Vector3 playerMoveFollowPos = My_AiMag.MyCaptainLogic.GetPlayerMoveFollowPos(My_AiMag, ref My_AiMag.InZhenXinId, My_AiMag.IdInHeroList, someP);
				if (Vector3.Distance(My_AiMag.MyLogic.footMan.transform.position, playerMoveFollowPos) >= 0.1f)
				{
					My_AiMag.MyLogic.setActionMove(playerMoveFollowPos);
					My_MoveControl.IsControlMove = true;
					My_AiMag.b_IsFollow = true;
				}
			}
			break;
		}
	}
}
