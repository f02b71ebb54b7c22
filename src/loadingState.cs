/*
 * Loading state. On enter it calls the base hook and then tells the UI manager to show loading.
 */
using UnityEngine;

public class loadingState : stateBase {

	public loadingState(string name)
	{
		stateName = name;
	}
	
	public override void onEnter ()
	{
		base.onEnter();
        UIMgr.Ins.onLoading ();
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
