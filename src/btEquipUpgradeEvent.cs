/*
 * Sends a click on an upgrade button to EquipUpgradeLogic with nClickId.
 */
using UnityEngine;

public class btEquipUpgradeEvent : MonoBehaviour {

	public EquipUpgrade EquipUpgradeLogic;
	public int nClickId;

	void  OnClick ()
	{
		if(EquipUpgradeLogic)
		{
			EquipUpgradeLogic.CallFunc(nClickId);
		}
	}
}
