/*
 * Registers in Awake; a refresh fills each Panel_Camp label from its numbered key, starting at
 * "Panel_Camp1" for element 0.
 */
using UnityEngine;

public class Panel_Camp_Init:Multiplex_Control {
    public UILabel[] Panel_Camp;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_Camp.Length; i++)
        {
            Panel_Camp[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Camp" + (i+1).ToString());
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
