/*
 * Registers in Awake; on each refresh every GetItem label gets the text for key "GetItem" plus its
 * one-based index.
 */
using UnityEngine;

public class GetItem_Init:Multiplex_Control {
    public UILabel[] GetItem;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < GetItem.Length; i++)
        {
            GetItem[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("GetItem" + (i+1).ToString());
        }
    }
	 
    void Awake()
    {
        Multiplex_Language_Control.Ins.InitScripts.Add(this);
    }
}
