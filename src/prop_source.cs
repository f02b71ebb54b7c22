/// <summary>
/// Where a role's stats come from, compared as an int in xdBattleSceneLeader._help_calc_sm_prop.
/// </summary>
public enum prop_source
{
	prop_source_partner,	//助阵
	prop_source_enemy,		//敌人
}
