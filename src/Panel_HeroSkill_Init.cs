/*
 * Registered for refreshes; each Panel_HeroSkill label is filled from its numbered key, element 0
 * from "Panel_HeroSkill1".
 */
using UnityEngine;

public class Panel_HeroSkill_Init:Multiplex_Control {
    public UILabel[] Panel_HeroSkill;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_HeroSkill.Length; i++)
        {
            Panel_HeroSkill[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_HeroSkill" + (i+1).ToString());
        }
    }
	 
    void Awake()
    {
        Multiplex_Language_Control.Ins.InitScripts.Add(this);
    }
}
