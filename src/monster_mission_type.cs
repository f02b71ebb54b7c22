/// <summary>
/// Stat boost applied to a monster by its size class (xdBattleSceneLeader.createRole:
/// 2 elite, 3 boss, 4 boosted elite), looked up in roleAddPropConfig.
/// </summary>
public enum monster_mission_type
{
	mmt_elite,		//精英怪
	mmt_supper,		//boss
	mmt_supper2,	//精英激化
}
