/*
 * Walks a tutorial through tip prefabs named by StepS. IniTrain shows step 0, and every tip click
 * closes the current tip before showing the next. Reaching ChangeToMainTeamStep by a click first
 * opens the Dungeon function, and the end of StepS or a missing prefab calls Exit, which notifies
 * MagMe.
 */
using UnityEngine;

public class lgTrain16 : TrainRoot
{
	public int[] StepS;
	public string TrainName = "lgTrain16";
	public string OneTrainPath = "UI/Training/Button/lgTrain16";
	int NowStep = -1;
	public int ChangeToMainTeamStep = -1;
	public int PauseStep = -1;
	lgTrainingTipPrefabMag lgTrainingTipPrefabMagCS;
	bool b_Pause = false;
	
	public override void IniTrain ()
	{
		NowStep = 0;
		TipThisStep (NowStep);
	}
	public override void DoMessage (TrainMessage_ msg)
	{
		
	}
	
	public override void Exit ()
	{
		if(MagMe != null)
		{
			MagMe.CB_EndTrain ();
		}
	}
	
	public override void TipBoxOnClick (Vector3 bosPos,bool CheckBgBtCollider)
	{
		if(CheckBgBtCollider)
			MagMe.TipBoxOnClick (bosPos);
		
		// The old tip is destroyed before the index moves, so only one tip exists at a time.
		CloseNowStep ();
		
		NowStep += 1;
		if (NowStep < StepS.Length)
		{
			// This only fires for steps reached by a click, never for step 0. The default of -1
			// disables it.
			if(NowStep == ChangeToMainTeamStep)
			{
				UIIndexPanelLogic.Ins.IniOpenFun((int)ButtonFuncList_.Dungeon);
			}
			TipThisStep (NowStep);
		}
		else
		{
			Exit ();
		}
	}
	
	void TipThisStep(int id)
	{
		if (StepS == null || id < 0 || id >= StepS.Length)
		{
			Exit ();
			return;
		}
		
		// For example, StepS[0] = 2 with the default fields gives
		// "UI/Training/Button/lgTrain16/lgTrain162".
		string ShowInstName = TrainName + StepS [NowStep].ToString ();
		GameObject oneTrain = Resources.Load (OneTrainPath + "/" + ShowInstName, typeof(GameObject)) as GameObject;
		if(oneTrain != null)
		{
			GameObject oneIns = GameObject.Instantiate(oneTrain) as GameObject;
			lgTrainingTipPrefabMagCS = oneIns.GetComponent<lgTrainingTipPrefabMag>();
			int tSide = (int)lgTrainingTipPrefabMagCS.FatherSideType;
			GameObject fatherGo = MagMe.lgTrainingUIRootCS.AddAnchorS[tSide];
			lgTrainingTipPrefabMagCS.IniTipPrefab(fatherGo,this);
		}
		else
		{
			Exit ();
		}
	}
	
	void CloseNowStep()
	{
		if(lgTrainingTipPrefabMagCS != null)
			lgTrainingTipPrefabMagCS.DestroySelf ();
	}
	
	public override void DestroySelf ()
	{
		CloseNowStep();
		lgTrainingTipPrefabMagCS = null;
		MagMe = null;
		GameObject.Destroy (this.gameObject);
	}
}
