/// <summary>
/// Resource ids (heroBase.do_reduce_resouce_count_by_id).
/// </summary>
public enum ResourceType
{
	rt_coin = 1,
}
