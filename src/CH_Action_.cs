/// <summary>
/// AI behaviour of a team or a role. The numbers are the "A" values of a role's AI JSON
/// (lgRoleAIMag.IniAi) and match AIRoleActionMode_ of the AIAC component each one adds.
/// </summary>
public enum CH_Action_
{
	CH_Null = 0,
	CH_Alert = 1,			//警戒：AIAC_Alert
	CH_Attack = 2,			//攻击：AIAC_Attack
	CH_Follow = 3,			//跟随：AIAC_Follow
	CH_Protect = 4,			//保护：AIAC_Protect
	CH_HelpCaptain = 5,		//帮忙：AIAC_HelpCaptain
	CH_Defend = 6,			//防御：AIAC_Defend
	CH_FollowNow = 99,		//立刻跟随：AIAC_FollowNow
	CH_FuckIt = 100,		//随机行动：AIAC_FightIt
	CH_MoveNow = 101,		//移动：AIAC_MoveNow
}
