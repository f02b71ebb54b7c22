/// <summary>
/// Menu of the dungeon screen; also passed as dotaClient.From2Menu. A value minus one indexes
/// the menu buttons obj_DuType and the particle roots (BigDuPosId).
/// </summary>
public enum DungeonType
{
	DungeonNull = 0,
	BattleField = 1,	//较斗场
	Normal = 2,			//普通副本
	Execellent = 3,		//精英副本
	SpecialEvent = 4,
	PVP = 5,			//竞技场
	Exam = 7,			//战役
	Yuanzheng = 8,		//远征
	SetCaptionUi = 9,	//添加战旗
}
