/// <summary>
/// Kind of battle the scene runs (xdBattleSceneLeader.NowDuType, lgByUseBattleScene.NowDUType).
/// The numbers are what callers send to SetDuType: 2 arena PK, 4 battlefield, 5 training,
/// 6 trial.
/// </summary>
public enum DUType_
{
	Normal = 1,			//普通副本
	PK = 2,				//竞技场
	Explore_Normal = 3,	//探索
	Explore_PK = 4,		//探索PK
	Train = 5,			//训练
	Shilian = 6,		//试炼
	FriendsLearn = 7,	//好友切磋
	GuildDu = 8,		//军团副本
	Yuanzheng = 9,		//远征
}
