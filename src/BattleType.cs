/// <summary>
/// NormalBattle is sent as the battle type (SetDuType) of a dungeon fight; paiming and Liansheng
/// are the two reward lists of the battlefield.
/// </summary>
public enum BattleType
{
	NormalBattle = 1,
	paiming = 2,		//排名
	Liansheng = 3,		//连胜
}
