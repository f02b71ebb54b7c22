/*
 * Click handler for matchmaking panel buttons. sort selects the action: cases 0, 1, 3, 4 and 5
 * play their sounds, then call the matching uiBattleFieldPipeiMag method. Nothing happens without
 * mainMag or for a sort outside 0 to 5.
 */
using UnityEngine;

public class uiBattleFieldPipeiEvt : MonoBehaviour {

	public int sort = 0;
	public uiBattleFieldPipeiMag mainMag = null;

	void OnClick ()
	{
		if( mainMag == null )
		{
			return;
		}
		switch( sort )
		{
		case 0:
			SoundMag.Ins.Play( "EUI4", false, PlayType.PT_Effect );
			mainMag.goinBattleFieldMag();
			break;
		case 1:
			SoundMag.Ins.Play( "EUI7", false, PlayType.PT_Effect );
			SoundMag.Ins.Play( "EUI5", false, PlayType.PT_Effect );
			mainMag.startPipeiduishou();
			break;
		case 2:
			// Case 2 plays no sound; it opens the camp window in kJDC formation, with CampGrid
			// pointed at mainMag.
			CampInfoList.Ins.formation = CampInfoList.Formation.kJDC;
			CampInfoList.Ins.GetCampList();
			PopInformationWindow.ins.ShowInitCamp();
			CampGrid.Ins.mainMag = mainMag;
			break;
		case 3:
			SoundMag.Ins.Play( "EUI6", false, PlayType.PT_Effect );
			mainMag.goinBattle( 1 );
			break;
		case 4:
			SoundMag.Ins.Play( "BUI1", false, PlayType.PT_Effect );
			mainMag.lingqujiangli();
			break;	
		case 5:
			SoundMag.Ins.Play( "BUI1", false, PlayType.PT_Effect );
			mainMag.lingquliansheng();
			break;	
		}
	}

	void Start () 
	{
	}

	void Update ()
	{
	}
}
