/*
 * Platform login state. On enter it logs, opens the platform login UI and starts client version
 * initialisation to load the server list.
 */
using UnityEngine;

public class platformLoginState : stateBase
{
	
	public platformLoginState(string name)
	{
		stateName = name;
	}
	
	public override void onEnter ()
	{
		Debug.Log("fs@platformLoginState onEnter");
		base.onEnter();
		UIMgr.Ins.onPlatformLogin ();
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
