/// <summary>
/// Win conditions of a stage (lgByUseBattleScene.ChooseWinOrLoseCondition); ConditionFinish marks
/// one that has been met.
/// </summary>
public enum enuLogicWinCondition
{
	NOEnemy,			//消灭所有敌人
	UntilTime,			//坚持到时间
	KillSomeOne,		//击杀指定目标
	ConditionFinish,	//已完成
}
