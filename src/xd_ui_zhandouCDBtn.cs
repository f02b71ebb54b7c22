/*
 * Hooks onCDStart into the base funcOnStart so it triggers one player attack.
 */
using UnityEngine;

public class xd_ui_zhandouCDBtn : xd_ui_CDBtn
{

	// Use this for initialization
	void Start()
	{
		funcOnStart = onCDStart;
	}

	public void onCDStart()
	{
		BattleSceneNpcMag.inst.PlayerDoOnceAttack();
	}
}
