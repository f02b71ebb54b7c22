/// <summary>
/// Summon kinds (callNeedCfg.calltype) sent to the server; sb is the ten-times summon.
/// </summary>
public class eCall
{
	public const int sb = 3;
}
