/// <summary>
///   技能AI的条件ID (技能 ai_param 里 "id,几率,参数1,参数2" 的 id)
/// </summary>
public enum UseSkillCondition_
{
	ConditionNull = 0,
	TargetLifeAbove = 1,		// 目标血量高于 参数1%
	TargetLifeBelow = 2,		// 目标血量低于 参数1%
	MyLifeAbove = 3,
	MyLifeBelow = 4,
	FriendLifeAbove = 5,		// 有友方血量高于 参数1%
	FriendLifeBelow = 6,
	TargetDisAbove = 7,			// 离目标远于 参数1
	TargetDisBelow = 8,
	TargetRangeEnemyAbove = 9,	// 目标周围 参数1 内敌人至少 参数2 个
	TargetRangeEnemyBelow = 10,
	MyRangeEnemyAbove = 11,
	MyRangeEnemyBelow = 12,
	TargetHasDebuff = 13,		// 目标身上有 参数1 号buff
	MeHasDebuff = 14,
	TargetCareerIs = 15,
	MeCareerIs = 16,
	TargetAttackType = 17,
	MeAttackType = 18,
	TargetIsTa = 19,
	TargetInRange = 20,			// 目标距离在 参数1 到 参数2 之间
	TargetOutRange = 21,
}
