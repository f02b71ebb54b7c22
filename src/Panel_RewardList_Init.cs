/*
 * Added to the refresh list in Awake; each refresh gives the Panel_RewardList labels keys
 * "Panel_RewardList1", "Panel_RewardList2" and so on.
 */
using UnityEngine;

public class Panel_RewardList_Init:Multiplex_Control {
    public UILabel[] Panel_RewardList;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_RewardList.Length; i++)
        {
            Panel_RewardList[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_RewardList" + (i+1).ToString());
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
