/// <summary>
/// Page of the union screen for a player without a union.
/// </summary>
public enum UnionType
{
	JoinU,		//加入
	CreateU,	//创建
	SearchU,	//搜索
}
