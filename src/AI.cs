/*
 * Enum vocabulary for role AI: what an action belongs to, orders, target choice, movement, action
 * mode and attack target type, plus a message struct.
 */
using UnityEngine;

public struct AiActionMsg_
{
    public string MsgType;
}

public enum AIActionBelong_
{
	/// <summary>
	/// Zero is the unset value here, as in the other AI enums except AIRoleAtkType_.
	/// </summary>
	Belong_Null = 0,	

	Order = 1,
    
	EnvironmentCondition = 2,
	TeamMode = 3,
	RoleActionMode = 4,
}

public enum AIOrder_
{
	Order_null = 0,

	/// <summary>
	/// Orders mirror action modes by name but not by number, e.g. Follow is 2 here while AC_Follow
	/// is 3, so a plain cast does not map them.
	/// </summary>
	FuckIt = 1,	//随机行动：AC_FuckIt

	Follow = 2,	//跟随：AC_Follow

	Attack = 3,	//攻击：AC_Attack

	FollowNow = 4, //立刻跟随：AC_FollowNow

	MoveNow = 5, //移动：AC_MoveNow
}

public enum AIChooseRoleMode_
{
	Choose_Null = 0,

	AttackMe = 1,
	InAlert = 2,
	NearInAlert = 3,
	InView = 4,
	NearInView = 5,
	AttackCaptain = 6,
	CaptainAttack = 7,
	InAttackView = 8,
	NearInAttackView = 9,

	NearInViewPlayer = 10,
	NearInViewTa = 11,

	NearInAlertPlayer = 12,
	NearInAlertTa = 13,

	In7View = 14,				//7格视野内

	InAlertAdd = 15,			//自己警戒范围的2/3
}

public enum AIMoveMode_
{
	Move_Null = 0,

	NoMove = 1,

	MoveTo_Role = 2,
	MoveTo_Pos = 3,
	MoveTo_RandomPos = 4,
	MoveTo_AroundRandomPos = 5,
	MoveTo_Team = 6,
	MoveTo_PlayerTeam = 7,

	MoveAway_Role = 101,
	MoveAway_Pos = 102,

	MoveTo_PosByList = 103, // by input pos list move to
}

public enum AIRoleActionMode_
{
	AC_Null = 0,

	AC_Alert = 1,					//警戒：AC_Alert
	AC_Attack = 2,					//攻击：AC_Attack
	AC_Follow = 3,					//跟随：AC_Follow
	AC_Protect = 4,					//保护：AC_Protect
	AC_HelpCaptain = 5,				//帮忙：AC_Help
	AC_Defend = 6,					//防御：AC_Defend
	AC_Fight = 7,					//战斗：AC_Fight

	AC_FollowNow = 99,				//立刻跟随：AC_FollowNow

	AC_FuckIt = 100,				//随机行动：AC_FuckIt
	AC_MoveNow = 101,				//移动：AC_MoveNow
}

public enum AIRoleAtkType_
{
	/// <summary>
	/// Zero is a real choice here, so a default value picks the enemy nearest itself.
	/// </summary>
	AC_NearEnemy = 0,					//离自己 最近的敌
	AC_NearTa = 1,						//离塔 最近的敌
	AC_NearPalyer = 2,					//离人物 最近的敌
}
