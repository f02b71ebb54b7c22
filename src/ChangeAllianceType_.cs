/// <summary>
/// Why the player's target changed (lgRoleAIMag.PlayChangeChoose).
/// </summary>
public enum ChangeAllianceType_
{
	PlayerUseSkill,		//玩家使用技能
	PlayerChooseTar,	//玩家选择目标
	PlayerByAttack,		//玩家被攻击
	ChangeBySkill,		//技能改变
	ChangeTarByBT,		//按钮切换目标
}
