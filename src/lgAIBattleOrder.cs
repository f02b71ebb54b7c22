/// <summary>
///   技能AI的指令: 不放技能 / 自动随机放技能
/// </summary>
public enum lgAIBattleOrder
{
	AIBONull = 0,
	AIBOAutoRandomSkill = 1,
}
