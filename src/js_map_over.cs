/// <summary>
/// Result of a finished mission handed to the battle scene: r is the server's return code and
/// data what was won.
/// </summary>
public struct js_map_over
{
	public int r;
	public js_map_over_response data;
}
