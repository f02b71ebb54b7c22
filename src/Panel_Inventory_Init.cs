/*
 * Registers in Awake; each refresh fills the Panel_Inventory labels from keys "Panel_Inventory1"
 * upward, in array order.
 */
using UnityEngine;

public class Panel_Inventory_Init:Multiplex_Control {
    public UILabel[] Panel_Inventory;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_Inventory.Length; i++)
        {
            Panel_Inventory[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Inventory" + (i+1).ToString());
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
