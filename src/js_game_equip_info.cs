/// <summary>
/// One equip of the server's equip info reply.
/// </summary>
public struct js_game_equip_info
{
	public int id;
	public int quality;
	public int level;
}
