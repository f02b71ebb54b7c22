/*
 * Plays a UI click sound, then asks the role-creation manager to apply a random name.
 */
using UnityEngine;

public class btRandomNameClick : MonoBehaviour {

	
	void OnClick() {
        SoundMag.Ins.Play("BUI1", false, PlayType.PT_Effect);

        createRoleMgr.Ins.applyRandomName();
	}
}
