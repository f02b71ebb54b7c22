/*
 * Fills its labels once in Awake without registering, so the table must already be loaded by then,
 * and later refreshes skip it.
 */
using UnityEngine;

public class UI_MailBox_Init : MonoBehaviour {

	public UILabel[] UI_MailBox;


	void InitLanguage()
	{
		for (int i = 0; i < UI_MailBox.Length; i++)
		{
			UI_MailBox[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_MailBox" + (i+1).ToString());
		}
	}

	void Awake()
	{
		InitLanguage();
	}
	// Update is called once per frame
	void Update () {
	
	}
}
