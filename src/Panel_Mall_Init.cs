/*
 * Registers in Awake; when refreshed, element i shows the text stored under "Panel_Mall" plus i+1.
 */
using UnityEngine;

public class Panel_Mall_Init:Multiplex_Control {
    public UILabel[] Panel_Mall;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_Mall.Length; i++)
        {
            Panel_Mall[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Mall" + (i+1).ToString());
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
