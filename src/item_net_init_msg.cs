/// <summary>
/// One pack item of the server's init reply.
/// </summary>
public class item_net_init_msg
{
	public int itemID;
	public int uuid;
	public int count;
}
