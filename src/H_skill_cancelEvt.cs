/*
 * On click, ends the main player's current skill by calling endSkill(false).
 */
using UnityEngine;

public class H_skill_cancelEvt : MonoBehaviour {

	void OnClick()
	{
        xdMapInfoBulider.mPlayerLogic.endSkill(false);
	}
}
