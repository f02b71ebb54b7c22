/// <summary>
/// Property ids (prop_id, the index of equipDefine.prop_descrip_cn and enuXdRoleProp).
/// </summary>
public enum top_prop_property
{
	TP_HP_MAX = 1,		//生命值
	TP_MP_MAX = 3,		//魔法值
	TP_PA = 11,			//物理攻击
	TP_CRIT = 14,		//爆击概率
	TP_CRITPER2 = 15,	//暴击伤害
	TP_PD = 16,			//物理防御
}
