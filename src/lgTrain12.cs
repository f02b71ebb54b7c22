/*
 * Steps a tutorial through tip prefabs named by StepS, one step per click, and can delay one
 * step's tip with a timer. When a click moves NowStep to PauseStep - 1, no tip is shown.
 * UpdateMeMeMe then counts WaitShowTime down and shows that step's tip without advancing any
 * further.
 */
using UnityEngine;

public class lgTrain12 : TrainRoot
{
	public int[] StepS;
	public string TrainName = "lgTrain12";
	public string OneTrainPath = "UI/Training/Button/lgTrain12";
	int NowStep = -1;
	public int ChangeToMainTeamStep = -1;
	public int PauseStep = -1;
	public float WaitShowTime = 5;
	float useWaittime = -1;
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
			if(NowStep == PauseStep-1)
			{
				b_Pause = true;
				// WaitShowTime is in seconds, because useWaittime is reduced by Time.deltaTime. At
				// the default of 5, the held tip appears about five seconds after the click.
				useWaittime = WaitShowTime;
			}
		}
		// This is skipped while the tutorial is held. Clicks during the wait only close a tip that
		// is already gone and leave NowStep unchanged.
		if(!b_Pause)
		{
			if (NowStep < StepS.Length)
			{
				TipThisStep (NowStep);
			}
			else
			{
				Exit ();
			}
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
			if(useWaittime > 0)
				useWaittime -= Time.deltaTime;
			// A WaitShowTime of zero or less ends the hold on the first update. Unlike the click
			// path, ending the hold shows the current step instead of incrementing it.
			if(NowStep == PauseStep - 1 && useWaittime <= 0)
			{
				b_Pause = false;
				TipThisStep (NowStep);
			}
		}
	}
}
