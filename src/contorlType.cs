/// <summary>
/// Control kind of a buff, read from the buff table (column 3) into buffData.cType and handled in
/// xdBaseRoleBuffer.ctrlEffect. st_none (0) is the default of a buffer with no control.
/// </summary>
public enum contorlType
{
	st_none = 0,				//无控制
	st_noControl,				//不受控制
	st_forbid_move,				//禁止移动
	st_stun,					//眩晕
	st_sleep,					//睡眠
	st_silent,					//沉默
	st_changce_model,			//变形
	st_reflect_attack,			//反弹伤害
	st_reflect_addBuff,			//反弹Buff
	st_damage_up,				//对种族伤害提升
	st_bianlong,				//变身战斗
	st_hurtResist,				//伤害抵抗
	st_immunization,			//免疫
	st_damage_immunization,		//伤害免疫
	st_conditionBuff,			//条件Buff
	st_stack,					//叠加
	st_prop_add_onTime,			//定时加属性
	st_skill_noControl,			//技能不受控制
}
