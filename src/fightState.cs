/*
 * Game state for combat. On enter it pauses both scrolling message displays and switches the UI
 * into fight mode. On leave it resumes both displays.
 */
using UnityEngine;

public class fightState : stateBase {

	public fightState(string name)
	{
		stateName = name;
	}
	
	/// <summary>
	/// This override does not call base.onEnter.
	/// </summary>
	public override void onEnter ()
	{
        xiaoLaBaShowMgr.inst.PauseXiaolaba(true);
        xiaoLaBaSysShow.inst.PauseXiaolaba(true);
        UIMgr.Ins.ChangeToFightState();
    }

	public override void onUpdate()
	{
		base.onUpdate ();
	}

	public override void onLeave()
	{
        xiaoLaBaShowMgr.inst.PauseXiaolaba(false);
        xiaoLaBaSysShow.inst.PauseXiaolaba(false);
        base.onLeave();
	}
}
