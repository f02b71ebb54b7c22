/*
 * Runs a click-advanced tutorial over the tip prefabs listed in StepS, calling Exit when the list
 * ends or a prefab is missing. Reaching ChangeToMainTeamStep opens the Dungeon function. Reaching
 * PauseStep shows nothing and parks this object with the method name CBOpenEnployUI on
 * UIIndexPanelLogic. That step's tip is shown only when CBOpenEnployUI runs.
 */
using UnityEngine;

public class lgTrain7 : TrainRoot
{

	public int[] StepS;
	private lgTrainingTipPrefabMag lgTrainingTipPrefabMagCS;
	private bool b_Pause;
	private int NowStep = -1;

	//自定义参数
	public string TrainName = "lgTrain7";
	public string OneTrainPath = "UI/Training/Button/lgTrain7";
	public int ChangeToMainTeamStep = -1;

	public int PauseStep = -1;

	#region 主要方式
	public override void IniTrain()
    {
		NowStep = 0;

		TipThisStep(NowStep);
	}
	public override void DoMessage(TrainMessage_ msg)
    { 
            
    }
	public override void Exit()
	{
		if (MagMe != null)
		{
			MagMe.CB_EndTrain();
		}
	}
	public override void TipBoxOnClick(Vector3 bosPos, bool CheckBgBtCollider)
	{
		if (CheckBgBtCollider)
		{
			MagMe.TipBoxOnClick(bosPos);
		}

		CloseNowStep();
		NowStep++;
		if (NowStep < StepS.Length)
		{
			// The Dungeon check comes before the pause check, so one step can both open the
			// Dungeon function and wait for the callback.
			if (NowStep == ChangeToMainTeamStep)
			{
				UIIndexPanelLogic.Ins.IniOpenFun((int)ButtonFuncList_.Dungeon);
			}

			// NowStep is already incremented. With PauseStep 3, the click on step 2's tip ends
			// with no tip until CBOpenEnployUI shows step 3.
			if(NowStep != PauseStep)
			{
				TipThisStep(NowStep);
			}
			else //点击雇佣兵
			{
				UIIndexPanelLogic.Ins.CB_Trainobj = this.gameObject;
				UIIndexPanelLogic.Ins.CB_Trainfun = "CBOpenEnployUI";
			}
		}
        else
        {
			Exit();
        }
	}
	#endregion
	private void TipThisStep(int id)
	{
		if (StepS == null || id < 0 || id >= StepS.Length)
		{
			Exit();
			return;
		}
		string NowTrainName = TrainName + StepS[NowStep].ToString();
		GameObject obj = Resources.Load(OneTrainPath + "/" + NowTrainName, typeof(GameObject)) as GameObject;
		if (obj != null)
		{
			GameObject oneTrainInstance = Instantiate(obj) as GameObject;

			lgTrainingTipPrefabMagCS = oneTrainInstance.GetComponent<lgTrainingTipPrefabMag>();
			int nowFatherSideType = (int)lgTrainingTipPrefabMagCS.FatherSideType;
			GameObject parentAtcor = MagMe.lgTrainingUIRootCS.AddAnchorS[nowFatherSideType];
			lgTrainingTipPrefabMagCS.IniTipPrefab(parentAtcor, this);
		}
		else
		{
			Exit();
		}
	}

	void CloseNowStep()
	{
		if (lgTrainingTipPrefabMagCS != null)
		{
			lgTrainingTipPrefabMagCS.DestroySelf(); ;
		}
	}

	public override void DestroySelf()
	{
		CloseNowStep();
		lgTrainingTipPrefabMagCS = null;
		MagMe = null;
		Destroy(gameObject);
	}


	public void CBOpenEnployUI()
    {
		// Clears the parked object and method name before showing the held step. NowStep stays as
		// TipBoxOnClick left it.
		UIIndexPanelLogic.Ins.CB_Trainobj = null;
		UIIndexPanelLogic.Ins.CB_Trainfun = string.Empty;
		TipThisStep(NowStep);
	}

}
