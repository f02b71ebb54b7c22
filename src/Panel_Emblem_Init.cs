/*
 * Registers in Awake; on refresh the labels take keys "Panel_Emblem1", "Panel_Emblem2" and so on,
 * in array order.
 */
using UnityEngine;

public class Panel_Emblem_Init:Multiplex_Control {
    public UILabel[] Panel_Emblem;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_Emblem.Length; i++)
        {
            Panel_Emblem[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Emblem" + (i+1).ToString());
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
