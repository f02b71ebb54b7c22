/*
 * Waits in Update until the local player exists, then once fills the bottom bar labels and grays
 * the buttons whose level the player has not reached. It does not add itself to InitScripts.
 */
using UnityEngine;

public class Panel_Index_BottomBar_Init:Multiplex_Control {
    public UILabel[] Panel_Index_BottomBar;

	bool Init=false;

	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_Index_BottomBar.Length; i++)
        {
            Panel_Index_BottomBar[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Index_BottomBar" + (i+1).ToString());
        }
		InitBottomLabel();
    }
	 
    void Awake()
    { 
    }

	void Update()
	{
		// The flag makes the setup run once, and only after InitBottomLabel can read the player's
		// level.
		if(Init==false && dotaClient.Ins!=null && dotaClient.Ins.theMe!=null)
		{
			InitLanguage();
			Init=true;
		}
	}

	void InitBottomLabel()
	{
		int _playerlvl=0;
		_playerlvl=dotaClient.Ins.theMe.lvl;
		for(int i=0;i<UIIndexPanelLogic.Ins.LevelLimit.Length;i++)
		{
			if(UIIndexPanelLogic.Ins.ActiveButtonList[i]!=null)
			{
				lgBTControlMag _BT= UIIndexPanelLogic.Ins.ActiveButtonList[i].GetComponent<lgBTControlMag>();
				if(_BT!=null)
				{
					// Strict comparison: at level 9 with a limit of 10 the button is grayed, at
					// level 10 it is not. ActiveButtonList must be at least as long as LevelLimit.
					if(_playerlvl < UIIndexPanelLogic.Ins.LevelLimit[i])
					{
						_BT.InitGrayLabel();
					}
				}
			}
		}
	}
}
