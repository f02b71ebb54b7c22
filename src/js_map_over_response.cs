/// <summary>
/// Body of a mission result: the player's data after the fight and the gains.
/// </summary>
public struct js_map_over_response
{
	public js_game_user_login_data player;
	public js_map_gain gain;
}
