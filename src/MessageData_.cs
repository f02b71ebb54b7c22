/// <summary>
/// One battle message: which message, and the values its sender attached (a timer copies its
/// f_data, f_data2 and MsgData here).
/// </summary>
public struct MessageData_
{
	public BattleLogicMessage ThisMessage;
	public float f_data;
	public float f_data2;
	public string str_data;
}
