/// <summary>
/// Shop id of the mall screen; the values are the shop ids of goodsDB and of the server's
/// shop requests (5 is the union shop, 2 the shop of the reputation buttons).
/// </summary>
public enum MallType_
{
	MallNull = 0,
	SmallMall = 1,
	ReputeMall = 2,		//声望商店
	MeritMall = 3,		//功勋商店
	BigMall = 4,
	GonghuiMall = 5,	//公会商店
	YuanzhengMall = 6,	//远征商店
}
