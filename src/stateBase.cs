/*
 * Base for every game state, holding a name and index with empty enter, update and leave hooks.
 * Subclasses override the hooks, and stateCenter calls them.
 */
using UnityEngine;

public class stateBase {


	public int stateIndex;
	public string stateName;
	
	public float enterTime;
	public float liveTime;
	
	protected stateBase(){}
	
	public stateBase(string name)
	{
		stateName = name;
	}
		
		
	public virtual void onEnter ()
	{}
	
	public virtual void onUpdate()
	{}
	
	public virtual void onLeave()
	{}
}
