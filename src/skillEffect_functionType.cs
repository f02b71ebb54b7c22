/// <summary>
/// What a skill effect does, read from the effect table (column 3) into skillEffectData.sf_Type.
/// xdSkillEffect.effect handles none, buff, clear and cd_reduce by name; every other value, direct
/// included, is a damage or heal. call and copy_call summon in effectSumm.
/// </summary>
public enum skillEffect_functionType
{
	sft_none = 0,		//无属性效果
	sft_direct,			//伤害&治疗
	sft_buff,			//Buff
	sft_clear,			//清除Buff
	sft_call,			//召唤
	sft_copy_call,		//复制召唤
	sft_cd_reduce,		//降低CD
}
