/*
 * Clicking this object opens the upgrade panel through skillLogic.
 */
using UnityEngine;

public class skill_upgrade_click : MonoBehaviour {

	void OnClick(){
		skillLogic.Ins.init_upgrade_panel ();
	}
}
