/*
 * Registered in Awake; each refresh sets Panel_ApInfo[i] to the text for key "Panel_ApInfo" plus
 * i+1.
 */
using UnityEngine;

public class Panel_ApInfo_Init:Multiplex_Control {
    public UILabel[] Panel_ApInfo;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_ApInfo.Length; i++)
        {
            Panel_ApInfo[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_ApInfo" + (i+1).ToString());
        }
    }
	 
    void Awake()
    {
        Multiplex_Language_Control.Ins.InitScripts.Add(this);
    }
}
