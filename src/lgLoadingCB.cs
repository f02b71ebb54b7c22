/*
 * Tells the battle scene leader that loading has finished whenever the scene that just loaded is
 * named loadingScene.
 */
using UnityEngine;

public class lgLoadingCB : MonoBehaviour
{
	

	void OnLevelWasLoaded( int level )
	{
		if( Application.loadedLevelName == "loadingScene" )
		{
			xdBattleSceneLeader.inst.CB_LoadingFinish();
		}
	}
	
}
