/// <summary>
/// One fighter on the result screen: its role, levels before and after, its experience and the
/// experience this fight added. isMe marks the player's own row.
/// </summary>
public struct js_map_over_role_detail
{
	public bool isMe;
	public normalRoleBase roleData;
	public int lvFrom;
	public int lvTo;
	public int exp;
	public int thisExp;
}
