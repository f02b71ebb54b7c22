/*
 * Queues battle-logic messages and hands each one to every ConditionLogicState registered for that
 * message, through a lazily created shared instance. Enter opens both the queue and the registry
 * and empties them; until then, and again after Exit, ReceiveMessage and the register calls are
 * ignored. Execute drains the queue in arrival order. Exit calls Exit on every registered state,
 * empties both lists and drops the shared instance, so the next access to inst builds a new one
 * that stays closed until Enter is called.
 */
using System;
using System.Collections.Generic;

public  class  BattleLogicMessageDispatcher
{
	private static	BattleLogicMessageDispatcher 				Inst 							= null;
	/// <summary>
	/// Built on first access. Exit sets the backing field back to null, so a later access creates a
	/// fresh dispatcher whose flags are false until Enter.
	/// </summary>
	public static	BattleLogicMessageDispatcher inst
	{
		get
		{
			if(Inst == null)
			{
				Inst					= new 	BattleLogicMessageDispatcher();	
			}
			return Inst;
		}
	}
			private	bool													b_CanReceive;		
			private bool													b_CanRegister;

	/// <summary>
	/// Holds one entry per distinct message value. Each entry lists the states to notify, in the
	/// order they registered.
	/// </summary>
	public	List<MessageListData_> 											MessageDispatcherList 			= new List<MessageListData_>();
	public		List<MessageData_> 												ReceiveMessageList 				= new  List<MessageData_>();

		public	void	Enter(){
				b_CanReceive			 										= true;
				b_CanRegister											= true;
				ReceiveMessageList.Clear ();	
				MessageDispatcherList.Clear ();
		}
	
			public	void	ReceiveMessage(MessageData_ thisMessage){
				if(b_CanReceive)
				{
					ReceiveMessageList.Add(thisMessage);
				}
			}

			public		void		RegisterGetMessageObj(BattleLogicMessage thisMessage, ConditionLogicState thisState){
					if(b_CanRegister)
						{
						// Matching uses == on the message. A state registered twice for the same
						// message is stored twice, so it receives each message twice and needs two
						// UnRegister calls to be removed.
						int			findId							= MessageDispatcherList.FindIndex(s=>s.ThisMessage == thisMessage);
						if(findId < 0)
							{
									MessageListData_			MessageDispatcher;
									MessageDispatcher			= new MessageListData_();
									MessageDispatcher.ThisConditionLogic	= new List<ConditionLogicState>();
									MessageDispatcher.ThisMessage			= thisMessage;
									MessageDispatcher.ThisConditionLogic.Add(thisState);
									MessageDispatcherList.Add(MessageDispatcher);
							}
							else
							{
									MessageDispatcherList[findId].ThisConditionLogic.Add(thisState);
							}								
						}
			}
	
	public		void		UnRegisterGetMessageObj(BattleLogicMessage thisMessage, ConditionLogicState thisState){
		if(!b_CanRegister) { return; }
			{
				int			findId							= MessageDispatcherList.FindIndex(s=>s.ThisMessage== thisMessage);
				if(findId >= 0)
				{
					// Only the first matching occurrence of the state is removed.
					int		thisIndex						= MessageDispatcherList[findId].ThisConditionLogic.FindIndex(s=>s == thisState);
					if(thisIndex >= 0)
					{
						MessageDispatcherList[findId].ThisConditionLogic.RemoveAt(thisIndex);
					}
					
					// An entry is dropped once its list is empty, so Execute no longer finds a
					// match for that message.
					if(MessageDispatcherList[findId].ThisConditionLogic.Count <= 0)
					{
						MessageDispatcherList.RemoveAt(findId);							
						
					}
				}
			}
	}

	

	int		ei;
	int findId;
	int	ek;
	public	void		Execute(){		
		// ei is never advanced; each pass handles index 0 and then removes it. A message that a
		// handler adds during the loop is appended and is handled in the same Execute call.
		for(ei = 0; ei < ReceiveMessageList.Count;  )
		{
			findId									= MessageDispatcherList.FindIndex(s=>s.ThisMessage== ReceiveMessageList[ei].ThisMessage);
			if(findId >= 0)
			{
				for(ek = 0; ek < MessageDispatcherList[findId].ThisConditionLogic.Count; ek++)
				{
					MessageDispatcherList[findId].ThisConditionLogic[ek].GetMessage(ReceiveMessageList[ei]);
				}
			}
			ReceiveMessageList.RemoveAt(ei);
		}
		
	}
	
	
	public 	void 		Exit()
	{
		b_CanReceive 						= false;
		b_CanRegister						= false;
		ReceiveMessageList.Clear ();
		// Each state gets its Exit call before the registry is cleared.
		for (int i=0; i < MessageDispatcherList.Count; i++) {
			int count=0;
			while(count < MessageDispatcherList[i].ThisConditionLogic.Count){
				MessageDispatcherList[i].ThisConditionLogic[count].Exit();
				count++;
			}
		}
		MessageDispatcherList.Clear ();
		Inst				= null;
	}
}
