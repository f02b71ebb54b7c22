/*
 * Avatar selection state. It initialises the role-creation manager on enter and destroys it on
 * leave, so the two calls pair up.
 */
using UnityEngine;

public class selAvatarState : stateBase
{
	
	public selAvatarState(string name)
	{
		stateName = name;
	}
	
	public override void onEnter ()
	{
		base.onEnter();
		UIMgr.Ins.onSelAvatar ();
        createRoleMgr.Ins.initMgr();
	}
	
	public override void onUpdate()
	{
		base.onUpdate ();
	}
	
	public override void onLeave()
	{
        createRoleMgr.Ins.destroyMgr();
		base.onLeave ();
	}
}
