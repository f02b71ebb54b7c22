/// <summary>
/// A random explore event with no fight; its text is shown in the log.
/// </summary>
public class SoOtherEventCfg
{
	public string describe;
}
