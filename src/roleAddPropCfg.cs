/// <summary>
/// Stat changes for a monster of one mission type (helpFunction.calc_role_prop).
/// </summary>
public class roleAddPropCfg
{
	public float lifeParam;			//生命倍数
	public float attackParam;		//攻击 每等级每品质
	public float moveSpeedParam;	//移动速度加值
	public float attSpeedParam;		//攻击速度倍数
	public int aiParam;				//ai等级加值
}
