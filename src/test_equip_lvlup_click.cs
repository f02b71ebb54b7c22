/*
 * Test click handler that requests equipment info and skill info through gameModule.
 */
using UnityEngine;

public class test_equip_lvlup_click : MonoBehaviour {
	
	void OnClick()
	{
		gameModule.ask_me_equip_info(  "qqq",  232);
		gameModule.ask_me_skill_info(  "1",  221);
	}
}
