/*
 * Registers in Awake so the language manager can refresh it; a refresh gives each AvatarInfo label
 * the text for its numbered key.
 */
using UnityEngine;

public class AvatarInfo_Init:Multiplex_Control {
    public UILabel[] AvatarInfo;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < AvatarInfo.Length; i++)
        {
            // Keys are one-based: element 0 reads "AvatarInfo1" and element 1 reads "AvatarInfo2".
            AvatarInfo[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("AvatarInfo" + (i+1).ToString());
        }
    }
	 
    void Awake()
    {
        Multiplex_Language_Control.Ins.InitScripts.Add(this);
    }
}
