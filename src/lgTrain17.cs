/*
 * Steps a tutorial through tip prefabs named by StepS, one step per click, and can hold at one
 * step while any completed reward remains. TipBoxOnClick sets the hold when it reaches PauseStep -
 * 1. UpdateMeMeMe lifts the hold and advances once rewardMgr reports zero. Exit reports the end to
 * MagMe.
 */
using UnityEngine;

public class lgTrain17 : TrainRoot
{
	public int[] StepS;
	public string TrainName = "lgTrain17";
	public string OneTrainPath = "UI/Training/Button/lgTrain17";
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
		
		CloseNowStep ();
		
		if(!b_Pause)
		{
			NowStep += 1;
			// With PauseStep = 3, the hold starts at NowStep 2. With the default of -1 the target
			// is -2, which is never reached, so the tutorial never pauses.
			if(NowStep == PauseStep-1)
			{
				b_Pause = true;
			}
		}
		// This is outside the hold check, so clicks while held close and re-create the same step's
		// tip instead of moving on.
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
	
	public override void UpdateMeMeMe ()
	{
		if(b_Pause)
		{
			// The NowStep check keeps the release tied to the held step. When it passes, the
			// tutorial advances one step without a click.
			if(NowStep == PauseStep - 1 && rewardMgr.Ins.get_complete_reward_count() <= 0)
			{
				b_Pause = false;
				CloseNowStep ();
				NowStep +=1;
				TipThisStep (NowStep);
			}
		}
	}
}
