/// <summary>
/// State of one touch tracked by dbgMgr. A finger no touch has reached is up.
/// </summary>
public enum fingerstate
{
	fs_up,
	fs_press,
	fs_move,
}
