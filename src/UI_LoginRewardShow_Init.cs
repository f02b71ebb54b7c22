/*
 * Registers in Awake; on refresh each UI_LoginRewardShow label takes the text for the prefix plus
 * i+1.
 */
using UnityEngine;

public class UI_LoginRewardShow_Init:Multiplex_Control
{
	public UILabel[] UI_LoginRewardShow;
	
	public override void InitLanguage()
	{
		for (int i = 0; i < UI_LoginRewardShow.Length; i++)
		{
			UI_LoginRewardShow[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_LoginRewardShow" + (i+1).ToString());
		}
	}
	
	void Awake()
	{
		Multiplex_Language_Control.Ins.InitScripts.Add(this);
	}
	
	void Update()
	{
	}
}
