/// <summary>
/// Position slots of a floating notice, passed straight to CallNoticeMsg1Prefab.
/// </summary>
public class MSG_TYPE
{
	public const int MT_WARN = 0;
}
