/*
 * Waits in Update for the local player, then once fills its labels and grays each dungeon entry
 * whose opening level is above the player's. Three entries are checked, each against its own
 * threshold from gameEventMgr.
 */
using UnityEngine;

public class Panel_SelDungeon_Init:Multiplex_Control {
    public UILabel[] Panel_SelDungeon;
	bool Init=false;
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_SelDungeon.Length; i++)
        {
            Panel_SelDungeon[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_SelDungeon" + (i+1).ToString());
        }
		int _playerlvl=0;
		_playerlvl=dotaClient.Ins.theMe.lvl;
		
		// Each call pairs one dungeon type with its own opening level.
		InitBottonLabel(_playerlvl,gameEventMgr.Ins.open_zhanyi_lvl,DungeonType.Exam);
		InitBottonLabel(_playerlvl,gameEventMgr.Ins.open_jiaoduchang_lvl,DungeonType.BattleField);
		InitBottonLabel(_playerlvl,gameEventMgr.Ins.open_jjc_lvl,DungeonType.PVP);
		

	}
	 
    void Awake()
    {
    }

	void Update()
	{
		if(Init==false && dotaClient.Ins!=null && dotaClient.Ins.theMe!=null)
		{
			InitLanguage();
			Init=true;
		}
	}

	void InitBottonLabel(int playerlvl,int Checklvl,DungeonType thistype)
	{
		// The enum value is a one-based slot in obj_DuType: a value of 2 uses obj_DuType[1], while
		// 0 or anything past the array length is skipped.
		int i=(int)thistype;
		if(i>0 && i <= UIDungeonMag.Ins.obj_DuType.Length)
		{
			if(UIDungeonMag.Ins.obj_DuType[i-1]!=null)
			{
				lgBTControlMag _BT= UIDungeonMag.Ins.obj_DuType[i-1].GetComponent<lgBTControlMag>();
				if(_BT!=null)
				{
					// Grayed only when strictly below the threshold; reaching it leaves the entry
					// unchanged.
					if(playerlvl < Checklvl)
					{
						_BT.InitGrayLabel();
					}
				}
			}
		}
	}
}
