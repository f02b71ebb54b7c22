/// <summary>
/// The lose conditions of the current stage; LoseConditionPar holds their parameters by index.
/// With NeedAllFinish false the first condition met decides.
/// </summary>
public struct BattleSceneLoseCondition_
{
	public enuLogicLoseCondition[] LoseConditionS;
	public float[] LoseConditionPar;
	public bool NeedAllFinish;
}
