/*
 * Registers in Awake; each refresh fills the Panel_SummonHero labels from numbered keys, element 0
 * from "Panel_SummonHero1".
 */
using UnityEngine;

public class Panel_SummonHero_Init:Multiplex_Control {
    public UILabel[] Panel_SummonHero;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_SummonHero.Length; i++)
        {
            Panel_SummonHero[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_SummonHero" + (i+1).ToString());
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
