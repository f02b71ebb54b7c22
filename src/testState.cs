/*
 * State with no behaviour of its own; every hook only calls the base.
 */
using UnityEngine;

public class testState : stateBase
{

	public testState (string name)
	{
		stateName = name;
	}
	
	public override void onEnter ()
	{
		base.onEnter ();
		
	}
	
	public override void onUpdate ()
	{
		base.onUpdate ();
		
	}
	
	public override void onLeave ()
	{
		base.onLeave ();
	}
}
