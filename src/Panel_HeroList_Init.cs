/*
 * Adds itself to the refresh list in Awake; each label then gets "Panel_HeroList" plus its
 * one-based position as its key.
 */
using UnityEngine;

public class Panel_HeroList_Init:Multiplex_Control {
    public UILabel[] Panel_HeroList;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_HeroList.Length; i++)
        {
            Panel_HeroList[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_HeroList" + (i+1).ToString());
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
