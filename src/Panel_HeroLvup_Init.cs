/*
 * Registers in Awake; on refresh its single label gets the text stored under "Panel_HeroLvup",
 * with no number appended.
 */
using UnityEngine;

public class Panel_HeroLvup_Init:Multiplex_Control {
    public UILabel Panel_HeroLvup;
    
	public override void InitLanguage()
    {
        Panel_HeroLvup.text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_HeroLvup");
    }
	 
    void Awake()
    {
        Multiplex_Language_Control.Ins.InitScripts.Add(this);
    }

	void Update()
	{
	}
}
