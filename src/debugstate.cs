/// <summary>
/// Whether dbgMgr shows its debug panel; it starts normal.
/// </summary>
public enum debugstate
{
	ds_normal,
	ds_debug,
}
