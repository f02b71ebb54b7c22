/*
 * Registered in Awake; a refresh sets every Panel_Equipment label from key "Panel_Equipment"
 * followed by its one-based index.
 */
using UnityEngine;

public class Panel_Equipment_Init:Multiplex_Control {
    public UILabel[] Panel_Equipment;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_Equipment.Length; i++)
        {
            Panel_Equipment[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Equipment" + (i+1).ToString());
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
