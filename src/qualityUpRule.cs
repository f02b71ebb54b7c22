using System.Collections.Generic;

/// <summary>
/// One quality stage (品质 cur_quality, 品阶 qua_lvl) of the quality-up rules, with what rising
/// from it needs. Its next stage is the following stage of the same rule list.
/// </summary>
public class qualityUpRule
{
	public int cur_quality;		//品质
	public int qua_lvl;			//品阶
	public int lvl_need;		//需要的等级
	public int coin_need;		//需要的铜钱
	public int prop_per;		//属性比例 万分之
	public List<item_up_need> list_res = new List<item_up_need>();	//需要的其他资源

	public qualityUpRule get_next_cfg()
	{
		return qualityUpRuleCfg.Ins.getNext(qualityUpRuleCfg.Ins.list_role, cur_quality, qua_lvl);
	}

	public qualityUpRule get_next_cfg_for_Heraldry()
	{
		return qualityUpRuleCfg.Ins.getNext(qualityUpRuleCfg.Ins.list_heraldry, cur_quality, qua_lvl);
	}
}
