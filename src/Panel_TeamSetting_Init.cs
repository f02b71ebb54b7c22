/*
 * Registered for refreshes; each Panel_TeamSetting label gets the text stored under
 * "Panel_TeamSetting" followed by its one-based index.
 */
using UnityEngine;

public class Panel_TeamSetting_Init:Multiplex_Control {
    public UILabel[] Panel_TeamSetting;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_TeamSetting.Length; i++)
        {
            Panel_TeamSetting[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_TeamSetting" + (i+1).ToString());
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
