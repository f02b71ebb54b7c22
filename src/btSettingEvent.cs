/*
 * Passes its click id to UISettingMag.CallFunc when SettingLogic is set.
 */
using UnityEngine;

public class btSettingEvent : MonoBehaviour {

	public int nClickId;
	public UISettingMag SettingLogic;

	void OnClick () {
		if (this.SettingLogic)
		{
			this.SettingLogic.CallFunc (this.nClickId);
		}
	}
}
