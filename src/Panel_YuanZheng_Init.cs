/*
 * Registers in Awake; a refresh sets every Panel_YuanZheng label from key "Panel_YuanZheng" plus
 * its one-based index.
 */
using UnityEngine;
public class Panel_YuanZheng_Init:Multiplex_Control {
    public UILabel[] Panel_YuanZheng;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_YuanZheng.Length; i++)
        {
            Panel_YuanZheng[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_YuanZheng" + (i+1).ToString());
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
