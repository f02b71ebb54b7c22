/*
 * Registered for refreshes; fills the SummonHero labels by numbered key and gives FreeLabel the
 * text for key "SummonHero3".
 */
using UnityEngine;

public class SummonHero_Init:Multiplex_Control {
    public UILabel[] SummonHero;
    public UILabel FreeLabel;
	bool Init=false;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < SummonHero.Length; i++)
        {
            SummonHero[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("SummonHero" + (i+1).ToString());
        }
		// With three or more array labels, FreeLabel shows the same text as the third one.
		FreeLabel.text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("SummonHero3");
    }
	 
    void Awake()
    {
        Multiplex_Language_Control.Ins.InitScripts.Add(this);
    }

	void Update()
	{
      
	}
}
