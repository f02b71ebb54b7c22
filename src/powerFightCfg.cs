/// <summary>
/// Stat multipliers of a boosted explore fight (全力一战). They stay 1, no boost, while no config
/// sets them.
/// </summary>
public class powerFightCfg
{
	public float lifeModify = 1f;			//生命
	public float normaiDefanseModify = 1f;	//物防，也用于攻击
	public float magicDefanseModify = 1f;	//魔防
}
