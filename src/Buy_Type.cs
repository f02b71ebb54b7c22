/// <summary>
/// What a buy-times prompt buys: elite dungeon resets, arena tries or stamina.
/// </summary>
public enum Buy_Type
{
	JYFuben,	//精英副本
	JJC,		//竞技场
	Sta,		//体力
}
