/*
 * Login state. On enter it opens the login UI, then starts client version initialisation to load
 * the server list.
 */
using UnityEngine;

public class loginState : stateBase
{
	
	public loginState(string name)
	{
		stateName = name;
	}
	
	public override void onEnter ()
	{
		base.onEnter();
        UIMgr.Ins.onLogin();
        //加载服务器列表
        dotaClient.Ins.init_version();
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
