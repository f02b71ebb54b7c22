/// <summary>
///   技能/装备描述里用的中文名: 属性名按 xdRolePropSpc.enuXdRoleProp 的值排, 生效类型按 shengXiaoType 的值排
/// </summary>
public class strSkillDefine
{
	public static string[] des_effect_impact_type_cn = new string[]{
		"",				// rpNull
		"生命",			// rpHealth
		"生命恢复",		// rpHealthRecv
		"魔法",			// rpMana
		"魔法恢复",		// rpManaRecv
		"白天视野",		// rpSunViewDist
		"夜晚视野",		// rpNightViewDist
		"转身速度",		// rpRotSpeed
		"移动速度",		// rpWalkSpeed
		"物理穿透",		// rpDefenseSpPre
		"法术穿透",		// rpMagicDefenseSpPre
		"攻击力",		// rpAttack
		"不可攻击",		// rpNoAttack
		"攻击速度",		// rpAttackCDTime
		"暴击伤害",		// rpAttackDblPre
		"暴击概率",		// rpAttackDblHitPre
		"物理防御",		// rpDefense
		"法术防御",		// rpMagicDefense
		"闪避概率",		// rpDodgePre
		"生命汲取",		// rpHealthStealPre
		"护盾",			// rpShield
		"伤害类型",		// rpDamageSort
		"等级",			// rpLevel
		"品质",			// rpQuality
		"攻击范围",		// rpAttackView
		"警戒范围",		// rpAlertView
		"AI视野",		// rpAiView
		"视野范围",		// rpEyeView
		"警戒攻击",		// rpAlertAttackSort
		"远程攻击",		// rpShootAttack
		"力量",			// epe_strength
		"敏捷",			// epe_agile
		"智力",			// epe_wit
		"体魄",			// eps_Stamina
		"生命吸取系数",	// rpHealthRecvPre
		"穿透防御",		// rpRealDefensePre
		"CD缩减",		// rpSkillCDReducePre
		"技能攻击",		// rpMagicAttack
		"魔法护盾",		// rpMagicShield
		"伤害减免",		// rpDamageReduce
		"韧性",			// rpTenacity
	};

	public static string[] des_shengXiaoType_cn = buildShengXiao();

	static string[] buildShengXiao()
	{
		int max = 0;
		foreach(shengXiaoType t in System.Enum.GetValues(typeof(shengXiaoType)))
		{
			if((int)t > max)
			{
				max = (int)t;
			}
		}
		string[] names = new string[max + 1];
		for(int i = 0; i < names.Length; i++)
		{
			names[i] = string.Empty;
		}
		names[(int)shengXiaoType.set_normal]      = "物理伤害";
		names[(int)shengXiaoType.set_magicDamage] = "法术伤害";
		names[(int)shengXiaoType.set_realDamage]  = "真实伤害";
		names[(int)shengXiaoType.set_lifeRec]     = "生命恢复";
		names[(int)shengXiaoType.set_magicRec]    = "魔法恢复";
		return names;
	}
}
