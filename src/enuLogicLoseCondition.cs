/// <summary>
/// Lose conditions of a stage (lgByUseBattleScene.ChooseWinOrLoseCondition); ConditionFinish marks
/// one that has been met.
/// </summary>
public enum enuLogicLoseCondition
{
	FriendAllDie,		//友方全灭
	HeroDeath,			//英雄死亡
	LimitTime,			//超时
	ConditionFinish,	//已完成
}
