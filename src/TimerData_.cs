/// <summary>
/// A message lgTimerMag sends once its game time reaches GoToThisTime. Being a struct, each
/// AddOneTimer keeps its own copy, so a caller may reuse and change the value afterwards.
/// </summary>
public struct TimerData_
{
	public float GoToThisTime;
	public BattleLogicMessage ToTimeSendThisMsg;
	public float f_data;
	public float f_data2;
	public string MsgData;
}
