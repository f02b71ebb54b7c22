/*
 * Plays two UI sounds and makes the fighter the selected job in the role-creation manager when
 * clicked.
 */
using UnityEngine;

public class btFighterSelClick : MonoBehaviour {

	public void OnClick()
	{
        SoundMag.Ins.Play("BUI1", false, PlayType.PT_Effect);
        SoundMag.Ins.Play("EUI43", false, PlayType.PT_Effect);
        createRoleMgr.Ins.setCurSelRole(job_ID.JI_fighter);
	}

	private void testMsg()
	{
	}
}
