/// <summary>
/// Damage formula of a skill effect, read from the effect table (column 4) into
/// skillEffectData.effectType; roleBehaviorEventInner.getSkillEffectDamage switches on it, and a
/// value with no member there gives skill physical damage. skillData reports it as an int for the
/// skill text (strSkillDefine.des_shengXiaoType_cn is indexed by it).
/// </summary>
public enum shengXiaoType
{
	set_normal = 0,		//普通攻击
	set_magicDamage,	//魔法伤害
	set_realDamage,		//真实伤害
	set_lifeRec,		//生命恢复
	set_magicRec,		//魔法恢复
}
