/// <summary>
/// Dungeon progress of the server's "last" reply: area, map type (1 normal, 2 elite) and position.
/// </summary>
public class js_game_level_progress
{
	public int area_id;
	public int map_type;
	public int map_pos;
}
