/*
 * Clicking this object asks skillLogic to initialise the player's skills.
 */
using UnityEngine;

public class skill_info_click : MonoBehaviour {

	void OnClick(){
		skillLogic.Ins.initPlayerSkills ();
		Debug.Log("装备面板弹出...");
	}
}
