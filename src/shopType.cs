/// <summary>
/// Page of the recharge shop: recharge or VIP privileges.
/// </summary>
public enum shopType
{
	chongzhi,	//充值
	tequan,		//特权
}
