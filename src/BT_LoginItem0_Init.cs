/*
 * Sets its own labels in Start without registering, so later language refreshes do not reach them.
 */
using UnityEngine;

public class BT_LoginItem0_Init : MonoBehaviour {
	public UILabel[] BT_LoginItem0;


	void InitLanguage()
	{
		for (int i = 0; i < BT_LoginItem0.Length; i++)
		{
			// The index is appended after the trailing zero, so element 0 reads key
			// "BT_LoginItem01".
			BT_LoginItem0[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("BT_LoginItem0" + (i+1).ToString());
		}
	}
	
	void  Start()
	{
		InitLanguage();

	}
	// Update is called once per frame
	void Update () {
	
	}
}
