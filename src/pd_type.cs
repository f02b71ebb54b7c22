/// <summary>
/// Chat channel of a message.
/// </summary>
public enum pd_type
{
	pd_world,		//世界
	pd_gonghui,		//公会
	pd_lb_normal,
}
