/*
 * Runs a click-through tutorial: IniTrain shows the first tip prefab, and each TipBoxOnClick
 * closes the current tip and shows the tip for the next entry of StepS. When the steps run out or
 * a tip prefab cannot be loaded, Exit tells the manager MagMe. Starting the tutorial also sets the
 * menu origin and opens panel function 2.
 */
using UnityEngine;

public class SummonTrain : TrainRoot
{
	public int[] StepS;
	public string TrainName = "Summon";
	public string OneTrainPath = "UI/Training/Button/Summon";
	int NowStep = -1;
	lgTrainingTipPrefabMag lgTrainingTipPrefabMagCS;
	
	public override void IniTrain ()
	{
		NowStep = 0;
		TipThisStep (NowStep);
		dotaClient.Ins.From2Menu = (int)DungeonType.Normal;
		UIIndexPanelLogic.Ins.IniOpenFun (2);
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
		
		// The name comes from StepS[NowStep], not StepS[id], and callers always pass NowStep. With
		// the default fields and StepS[0] = 3, step 0 loads "UI/Training/Button/Summon/Summon3".
		string ShowInstName = TrainName + StepS [NowStep].ToString ();
		GameObject oneTrain = Resources.Load (OneTrainPath + "/" + ShowInstName, typeof(GameObject)) as GameObject;
		if(oneTrain != null)
		{
			GameObject oneIns = GameObject.Instantiate(oneTrain) as GameObject;
			lgTrainingTipPrefabMagCS = oneIns.GetComponent<lgTrainingTipPrefabMag>();
			int tSide = (int)lgTrainingTipPrefabMagCS.FatherSideType;
			// The prefab's FatherSideType, cast to int, picks which anchor of the training UI root
			// becomes the tip's parent.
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
