/*
 * Adds itself to the manager in Awake; each refresh gives Panel_DailyQuest[i] the text stored
 * under "Panel_DailyQuest" plus i+1.
 */
using UnityEngine;

public class Panel_DailyQuest_Init:Multiplex_Control {
    public UILabel[] Panel_DailyQuest;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_DailyQuest.Length; i++)
        {
            Panel_DailyQuest[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_DailyQuest" + (i+1).ToString());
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
