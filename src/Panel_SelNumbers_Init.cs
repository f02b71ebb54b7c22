/*
 * Registers in Awake; a refresh sets each Panel_SelNumbers label from key "Panel_SelNumbers" plus
 * i+1, in array order.
 */
using UnityEngine;
public class Panel_SelNumbers_Init:Multiplex_Control {
    public UILabel[] Panel_SelNumbers;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_SelNumbers.Length; i++)
        {
            Panel_SelNumbers[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_SelNumbers" + (i+1).ToString());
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
