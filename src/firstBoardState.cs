/*
 * Opening state. On enter it shows the bulletin notice and then initialises the platform layer.
 */
using UnityEngine;

public class firstBoardState : stateBase
{

	public firstBoardState(string name)
	{
		stateName = name;
	}
	
	public override void onEnter ()
	{
		base.onEnter();
        NoticeMsg.Ins.ShowBulletin();
        platformSys.Ins.init_platform();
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
