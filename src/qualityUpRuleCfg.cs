using System.Collections.Generic;

/// <summary>
/// Quality-up rules of roles and emblems and star rules of normal equips, looked up by quality and
/// stage.
/// </summary>
public partial class qualityUpRuleCfg
{
	public List<qualityUpRule> list_role = new List<qualityUpRule>();
	public List<qualityUpRule> list_heraldry = new List<qualityUpRule>();
	public List<NormalEquipUpStar> list_normalEquip = new List<NormalEquipUpStar>();

	private static qualityUpRuleCfg _ins = null;
	public static qualityUpRuleCfg Ins
	{
		get
		{
			if (_ins == null)
			{
				_ins = new qualityUpRuleCfg();
			}
			return _ins;
		}
	}

	/// <summary>
	/// The rule of the role's quality and quality stage, or null.
	/// </summary>
	public qualityUpRule getRoleCfg(normalRoleBase role)
	{
		return find(list_role, role.prop.quality, role.qualityLvl);
	}

	public qualityUpRule getHeraldryCfg(int quality, int qualityLvl)
	{
		return find(list_heraldry, quality, qualityLvl);
	}

	public NormalEquipUpStar getNormalEquipCfg(int quality, int star)
	{
		foreach (NormalEquipUpStar rule in list_normalEquip)
		{
			if (rule.quality == quality && rule.star == star)
			{
				return rule;
			}
		}
		return null;
	}

	/// <summary>
	/// The stage right after (quality, lvl) in the list: the lowest stage above it, a higher
	/// stage of the same quality before any stage of a higher quality.
	/// </summary>
	public qualityUpRule getNext(List<qualityUpRule> list, int quality, int lvl)
	{
		qualityUpRule next = null;
		foreach (qualityUpRule rule in list)
		{
			if (isBefore(quality, lvl, rule.cur_quality, rule.qua_lvl)
				&& (next == null || isBefore(rule.cur_quality, rule.qua_lvl, next.cur_quality, next.qua_lvl)))
			{
				next = rule;
			}
		}
		return next;
	}

	private static bool isBefore(int q1, int l1, int q2, int l2)
	{
		return q1 < q2 || (q1 == q2 && l1 < l2);
	}

	private static qualityUpRule find(List<qualityUpRule> list, int quality, int lvl)
	{
		foreach (qualityUpRule rule in list)
		{
			if (rule.cur_quality == quality && rule.qua_lvl == lvl)
			{
				return rule;
			}
		}
		return null;
	}
}
