/// <summary>
/// The conditions registered with BattleLogicMessageDispatcher for one message.
/// </summary>
public struct MessageListData_
{
	public BattleLogicMessage ThisMessage;
	public System.Collections.Generic.List<ConditionLogicState> ThisConditionLogic;
}
