/*
 * Added to the refresh list in Awake; when refreshed, element i shows the text for "Panel_Shop"
 * plus i+1.
 */
using UnityEngine;

public class Panel_Shop_Init:Multiplex_Control {
    public UILabel[] Panel_Shop;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_Shop.Length; i++)
        {
            Panel_Shop[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Shop" + (i+1).ToString());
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
