public class lgCallBase
{
	/// <summary>
	/// Summon kinds (callNeedCfg.calltype).
	/// </summary>
	public enum callType
	{
		ten_common = 3,		//十次召唤
	}
}
