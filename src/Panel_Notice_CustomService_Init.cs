/*
 * Registers in Awake; each refresh fills the Panel_Notice_CustomService labels from keys built as
 * the prefix plus the one-based index, e.g. "Panel_Notice_CustomService1".
 */
using UnityEngine;

public class Panel_Notice_CustomService_Init:Multiplex_Control {
    public UILabel[] Panel_Notice_CustomService;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_Notice_CustomService.Length; i++)
        {
            Panel_Notice_CustomService[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Notice_CustomService" + (i+1).ToString());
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
