using UnityEngine;

/// <summary>
/// Closes the training dialog before telling the battle scene the tip is done.
/// </summary>
public class xd_ui_trainingPause_event : MonoBehaviour
{
	void OnClick()
	{
		xdBattleUIMgr.inst.openTrainingDialog( false );
		lgByUseBattleScene.inst.CB_TrainTipSomeReady();
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
