/// <summary>
/// One skill item of the server's init reply.
/// </summary>
public class item_skill_net_init_msg
{
	public int skillID;
	public int uuid;
	public int count;
}
