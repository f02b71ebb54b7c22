/*
 * Named state with no enter behaviour of its own; it keeps a public list of strings that this
 * state never reads.
 */
using UnityEngine;
using System.Collections.Generic;


public class SoState : stateBase
{
    /// <summary>
    /// Starts empty for each instance and is never filled or read inside this class.
    /// </summary>
    public List<string> list_sleep_event = new List<string>();

	public SoState(string name)
	{
		stateName = name;
	}
	
	public override void onEnter ()
	{
		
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
