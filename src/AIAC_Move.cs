/*
 * Holds one role's movement state and turns My_MoveMode into move orders for its logic layer. The
 * owning action sets My_AiMag, the mode and its parameters, calls ThinkOnce to issue an order, and
 * calls Execute every frame to notice when the move has ended. IsControlMove marks a move being
 * tracked, and IsInEnforce makes ThinkOnce do nothing until Execute clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIAC_Move
{
	public lgRoleAIMag My_AiMag;
	public AIMoveMode_ My_MoveMode;
	public bool IsControlMove;
	public bool IsInEnforce;
	public lgRoleAIMag MoveTarget;
	public Vector3 NowMovePos;
	/// <summary>
	/// Holds the radius in the random modes, and the hero slot index as a float in
	/// MoveTo_PlayerTeam.
	/// </summary>
	public float f_Parameter;
	/// <summary>
	/// Works as a stack: the last element is the current waypoint, and it is removed once reached.
	/// </summary>
	public List<Vector3> MovePosList = new List<Vector3>();
	public Vector3 SetAroundPos;
	public float AroundMinDis;
	public bool NeedCheckFollowCondition = true;

	public void Enter()
	{
	}

	public void Execute()
	{
		if (IsControlMove)
		{
			// Arriving within 0.001 units of the last waypoint ends the move and pops that point.
			if (My_MoveMode == AIMoveMode_.MoveTo_PosByList && Vector3.Distance(My_AiMag.MyLogic.footMan.transform.position, MovePosList[MovePosList.Count - 1]) < 0.001f)
			{
				IsControlMove = false;
				IsInEnforce = false;
				MovePosList.RemoveAt(MovePosList.Count - 1);
			}
			// Any action other than braMove, such as attacking or idling, ends the tracked move
			// and releases enforcement.
			if (My_AiMag.MyLogic.MyAction != enuBaseRoleAction.braMove)
			{
				IsControlMove = false;
				IsInEnforce = false;
			}
		}
		// Only MoveTo_Team clears the follow flag here once no move is being tracked.
		if (!IsControlMove && My_MoveMode == AIMoveMode_.MoveTo_Team && My_AiMag.b_IsFollow)
		{
			My_AiMag.b_IsFollow = false;
		}
	}

	public void Exit()
	{
	}

	public void ThinkOnce()
	{
		if (IsInEnforce)
		{
			return;
		}
		switch (My_MoveMode)
		{
		case AIMoveMode_.Move_Null:
			break;
		case AIMoveMode_.NoMove:
			if (My_AiMag.MyLogic.isRoleWalk())
			{
				IsControlMove = false;
				IsInEnforce = false;
			}
			break;
		case AIMoveMode_.MoveTo_Role:
			if ((bool)MoveTarget)
			{
				NowMovePos = MoveTarget.MyLogic.footMan.transform.position;
				if ((bool)My_AiMag.MyLogic)
				{
					My_AiMag.MyLogic.setActionMove(NowMovePos);
				}
				IsControlMove = true;
			}
			break;
		case AIMoveMode_.MoveTo_Pos:
			if (!IsControlMove && My_AiMag.MyLogic.footMan.transform.position != NowMovePos)
			{
				My_AiMag.MyLogic.setActionMove(NowMovePos);
				IsControlMove = true;
			}
			break;
		case AIMoveMode_.MoveTo_RandomPos:
		{
			Vector3 pos = My_AiMag.MyLogic.footMan.transform.position;
			// The minimum distance is half of f_Parameter, so 6 gives 3, and both are passed to
			// GetRandomPos around the current foot position.
			AroundMinDis = f_Parameter / 2f;
			NowMovePos = lgAIFunS.inst.GetRandomPos(pos, f_Parameter, AroundMinDis);
			My_AiMag.MyLogic.setActionMove(NowMovePos);
			IsControlMove = true;
			break;
		}
		case AIMoveMode_.MoveTo_AroundRandomPos:
			AroundMinDis = 0f;
			NowMovePos = lgAIFunS.inst.GetRandomPos(SetAroundPos, f_Parameter, AroundMinDis);
			My_AiMag.MyLogic.setActionMove(NowMovePos);
			IsControlMove = true;
			break;
		case AIMoveMode_.MoveTo_Team:
			// The flag is cleared first, so it stays false when no follow move is issued.
			My_AiMag.b_IsFollow = false;
			// With NeedCheckFollowCondition false, CheckNeedFollow is skipped and the move is
			// always issued.
			if (!NeedCheckFollowCondition || (NeedCheckFollowCondition && My_AiMag.MyCaptainLogic.CheckNeedFollow(My_AiMag)))
			{
				NowMovePos = My_AiMag.MyCaptainLogic.GetOneFollowPos(My_AiMag);
				My_AiMag.MyLogic.setActionMove(NowMovePos);
				IsControlMove = true;
				My_AiMag.b_IsFollow = true;
			}
			break;
		case AIMoveMode_.MoveTo_PlayerTeam:
			My_AiMag.b_IsFollow = false;
			if (!NeedCheckFollowCondition || (NeedCheckFollowCondition && My_AiMag.MyCaptainLogic.CheckNeedFollow(My_AiMag)))
			{
				// The slot is recovered by truncating f_Parameter, so 4.0 gives slot 4.
				NowMovePos = My_AiMag.MyCaptainLogic.GetPlayerFollowPos(My_AiMag, ref My_AiMag.InZhenXinId, (int)f_Parameter);
				My_AiMag.MyLogic.setActionMove(NowMovePos);
				IsControlMove = true;
				My_AiMag.b_IsFollow = true;
			}
			break;
		case AIMoveMode_.MoveTo_PosByList:
			// A move is issued only when the list has a point and the role is not already standing
			// on it.
			if (MovePosList.Count > 0 && My_AiMag.MyLogic.footMan.transform.position != MovePosList[MovePosList.Count - 1])
			{
				My_AiMag.MyLogic.setActionMove(MovePosList[MovePosList.Count - 1]);
				IsControlMove = true;
			}
			break;
		}
	}
}
