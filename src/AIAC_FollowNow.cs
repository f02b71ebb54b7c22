/*
 * For a limited time, walks a role to its player-team formation spot without the captain's
 * follow-condition check, with the role's skill AI switched off. Enter sets up and issues the
 * first move, ThinkOnce refreshes it, and Execute counts ContinuedTime down and quits the action
 * at zero.
 */
using System;
using UnityEngine;

public class AIAC_FollowNow : AIActionRoot
{
	public lgRoleAIMag My_AiMag;
	public AIActionBelong_ My_ActionBelong;
	private AIAC_Move My_MoveControl;
	private AIRoleActionMode_ My_ActionMode = AIRoleActionMode_.AC_FollowNow;
	private AIMoveMode_ My_MoveMode = AIMoveMode_.MoveTo_PlayerTeam;
	/// <summary>
	/// Enter overwrites this with FollowContinuedTime, so the 5 applies only before Enter.
	/// </summary>
	public float ContinuedTime = 5f;
	private bool b_Quit;
	private bool iniHasSkillAI = true;

	public AIAC_FollowNow()
	{
	}

	public override void Enter()
	{
		if (My_MoveControl == null)
		{
			My_MoveControl = new AIAC_Move();
		}
		My_MoveControl.My_AiMag = My_AiMag;
		My_MoveControl.My_MoveMode = My_MoveMode;
		My_MoveControl.NeedCheckFollowCondition = false;
		// IsControlMove is set after the first ThinkOnce, so it is true whichever branch that call
		// takes.
		My_MoveControl.Enter();
		My_MoveControl.ThinkOnce();
		ContinuedTime = lgAIFunS.inst.FollowContinuedTime;
		My_MoveControl.IsControlMove = true;
		b_Quit = false;
		iniHasSkillAI = My_AiMag.b_HasSkillAI;
		// The flag is saved here and put back when the time runs out or the action exits.
		My_AiMag.b_HasSkillAI = false;
	}

	public override void ThinkOnce()
	{
		if (b_Quit)
		{
			return;
		}
		My_MoveControl.ThinkOnce();
	}

	public override void Execute(float passTime)
	{
		ContinuedTime -= passTime;
		if (ContinuedTime <= 0f)
		{
			b_Quit = true;
			My_AiMag.b_HasSkillAI = iniHasSkillAI;
			My_AiMag.QuitAIComponent(My_ActionBelong);
		}
	}

	public override void Exit()
	{
		// b_Quit shows whether Execute has already restored the flag, so it is not restored a
		// second time here.
		if (!b_Quit)
		{
			b_Quit = true;
			My_AiMag.b_HasSkillAI = iniHasSkillAI;
		}
		UnityEngine.Object.Destroy(this, 0f);
	}
}
