/// <summary>
/// The win conditions of the current stage; WinConditionPar holds their parameters by index.
/// With NeedAllFinish false the first condition met decides.
/// </summary>
public struct BattleSceneWinCondition_
{
	public enuLogicWinCondition[] WinConditionS;
	public float[] WinConditionPar;
	public bool NeedAllFinish;
}
