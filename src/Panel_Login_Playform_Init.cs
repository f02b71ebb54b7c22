/*
 * Registered in Awake; a refresh sets each Panel_Login_Playform label from its numbered key, e.g.
 * element 1 from "Panel_Login_Playform2".
 */
using UnityEngine;

public class Panel_Login_Playform_Init:Multiplex_Control {
    public UILabel[] Panel_Login_Playform;
    bool init=false;
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_Login_Playform.Length; i++)
        {
			
			string s=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Login_Playform" + (i+1).ToString());
			

			// Each label is looked up on its own, so an absent key affects only its label, which
			// then shows the marker text.
			Panel_Login_Playform[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Login_Playform" + (i+1).ToString());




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
