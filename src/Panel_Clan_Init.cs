/*
 * Registered for refreshes; the keys use the prefix "Clans", so element 0 reads "Clans1".
 */
using UnityEngine;

public class Panel_Clan_Init:Multiplex_Control {
    public UILabel[] Clans;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Clans.Length; i++)
        {
            Clans[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Clans" + (i+1).ToString());
        }
    }
	 
    void Awake()
    {
        Multiplex_Language_Control.Ins.InitScripts.Add(this);
    }
}
