/*
 * Steps a tutorial through tip prefabs named by the entries of StepS, advancing one step per tip
 * click and reporting the end to MagMe. When the step being shown equals ChangeToDungeonStep,
 * panel function 2 is opened before that step's tip is loaded.
 */
using UnityEngine;

public class lgTrain11 : TrainRoot
{
	public int[] StepS;
	public string TrainName = "lgTrain11";
	public string OneTrainPath = "UI/Training/Button/lgTrain11";
	int NowStep = -1;
	public int ChangeToDungeonStep = -1;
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
		
		CloseNowStep ();
		
		NowStep += 1;
		if (NowStep < StepS.Length)
		{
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
		
		// This check sits in TipThisStep rather than on click, so it also fires for step 0 when
		// IniTrain starts. The default of -1 never matches.
		if(NowStep == ChangeToDungeonStep)
		{
			UIIndexPanelLogic.Ins.IniOpenFun(2);
		}
		
		// For example, with the default fields, StepS[1] = 5 loads
		// "UI/Training/Button/lgTrain11/lgTrain115".
		string ShowInstName = TrainName + StepS [NowStep].ToString ();
		GameObject oneTrain = Resources.Load (OneTrainPath + "/" + ShowInstName, typeof(GameObject)) as GameObject;
		if(oneTrain != null)
		{
			GameObject oneIns = GameObject.Instantiate(oneTrain) as GameObject;
			lgTrainingTipPrefabMagCS = oneIns.GetComponent<lgTrainingTipPrefabMag>();
			int tSide = (int)lgTrainingTipPrefabMagCS.FatherSideType;
			// FatherSideType, cast to int, indexes AddAnchorS to pick the parent object of the new
			// tip.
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
