/*
 * Registers in Awake; a refresh sets Panel_PVPLog[i] from key "Panel_PVPLog" plus i+1, beginning
 * at "Panel_PVPLog1".
 */
using UnityEngine;

public class Panel_PVPLog_Init:Multiplex_Control {
    public UILabel[] Panel_PVPLog;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_PVPLog.Length; i++)
        {
            Panel_PVPLog[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_PVPLog" + (i+1).ToString());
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
