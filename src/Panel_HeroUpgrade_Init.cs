/*
 * Registers in Awake; a refresh gives Panel_HeroUpgrade[i] the text for "Panel_HeroUpgrade" plus
 * i+1, so the keys start at 1.
 */
using UnityEngine;

public class Panel_HeroUpgrade_Init:Multiplex_Control {
    public UILabel[] Panel_HeroUpgrade;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_HeroUpgrade.Length; i++)
        {
            Panel_HeroUpgrade[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_HeroUpgrade" + (i+1).ToString());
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
