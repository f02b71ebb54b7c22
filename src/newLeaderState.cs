/*
 * Tutorial state. On enter it opens training UI and runs client login, without calling
 * base.onEnter.
 */
using UnityEngine;

public class newLeaderState : stateBase 
{
	
	public newLeaderState(string name)
	{
		stateName = name;
	}
	
	public override void onEnter ()
	{
		UIMgr.Ins.EnterTraining();
        dotaClient.Ins.onLogin();
	}
	
	public override void onUpdate()
	{
		base.onUpdate ();
	}
	
	public override void onLeave()
	{
		base.onLeave ();
	}
}
