/*
 * On refresh fills the Panel_MyHero labels by numbered key, then splits the single "Panel_Detail"
 * text on commas across the Panel_HeroDetail labels.
 */
using UnityEngine;

public class Panel_MyHero_Init:Multiplex_Control {
    public UILabel[] Panel_MyHero;
    public UILabel[] Panel_HeroDetail;
    public override void InitLanguage()
    {
        for (int i = 0; i < Panel_MyHero.Length; i++)
        {
            Panel_MyHero[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_MyHero" + (i+1).ToString());
        }
        string sHero = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Detail");
        string[] sHeros = sHero.Split(',');
        // One piece goes to each label, so "A,B,C" fills three; Panel_HeroDetail needs at least as
        // many labels as pieces, and a missing key yields a single piece.
        for (int i = 0; i < sHeros.Length; i++)
        {
            Panel_HeroDetail[i].text = sHeros[i];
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
