/// <summary>
/// Resource ids (heroBase.do_add_resource_by_id): 1 coin, 2 repute, 3 merit, 4 diamond, 5 stamina.
/// </summary>
public enum resourceType
{
	RESOURCE_ID_JINBI = 1,		//金币
	RESOURCE_ID_SHENGWANG = 2,	//声望
	RESOURCE_ID_GONGHUN = 3,	//功勋
	RESOURCE_ID_HUANGZUAN = 4,	//钻石
	RESOURCE_ID_TILI = 5,		//体力
}
