/// <summary>
/// Server reply to a mission start (packCallBack.handle_mission_start): r is the return code, 0
/// when the stage may load.
/// </summary>
public struct js_map_start
{
	public int r;
}
