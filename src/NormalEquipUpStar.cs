/// <summary>
/// Star rule of a normal equip for one quality and star: the highest star, the material for the
/// next star and the property modifier at this star.
/// </summary>
public class NormalEquipUpStar
{
	public int quality;
	public int star;
	public int star_limit;						//最高星级
	public NormalEquipMaterial NeedMaterial;	//升星材料
	public float mofy;							//属性修正值

	public NormalEquipUpStar get_next_cfg_for_normalequip()
	{
		NormalEquipUpStar next = null;
		foreach (NormalEquipUpStar rule in qualityUpRuleCfg.Ins.list_normalEquip)
		{
			if (rule.quality == quality && rule.star > star && (next == null || rule.star < next.star))
			{
				next = rule;
			}
		}
		return next;
	}
}
