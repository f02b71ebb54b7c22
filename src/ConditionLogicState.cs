/*
 * Base state with empty virtual hooks; GetMessage forwards each incoming message to the
 * overridable DoMessage.
 */
using UnityEngine;

public class ConditionLogicState  {
		public BattleLogicMessage[] ThisMessage;
		public virtual void Enter()
		{
				
		}
		public virtual void Execute()
		{
				
		}
		public virtual void Exit()
		{
				
		}
		public virtual void DoMessage(MessageData_ msg)
		{
				
		}

		public void GetMessage(MessageData_ msg)
		{
				DoMessage(msg);
		}
}
