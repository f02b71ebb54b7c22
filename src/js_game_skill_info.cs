/// <summary>
/// One skill of the server's skill info reply.
/// </summary>
public struct js_game_skill_info
{
	public int id;
	public int quality;
	public int level;
}
