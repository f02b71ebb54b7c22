public class GameConfig
{
	/// <summary>
	/// Summon kinds (callNeedCfg.calltype); NormalHalf is ten normal summons for the price of nine.
	/// </summary>
	public enum callSoldierType
	{
		NormalHalf = 5,
	}
}
