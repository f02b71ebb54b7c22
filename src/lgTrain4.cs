/*
 * Runs a tutorial as a list of tip prefabs that the player advances by clicking. It reports
 * CB_EndTrain to MagMe when the list ends or a step cannot be shown. One step can wait: when a
 * click reaches PauseStep, no tip is shown. Instead, this object and the method name
 * CB_ShowzhaohuanUI are left on UIIndexPanelLogic, and the tip appears only once that method runs.
 * ChangeToDungeonStep triggers IniOpenFun(2) as its step is shown.
 */
using UnityEngine;

public class lgTrain4 : TrainRoot
{

	public int[] StepS;
	private lgTrainingTipPrefabMag lgTrainingTipPrefabMagCS;
	private bool b_Pause;
	private int NowStep = -1;

	//自定义参数
	public string TrainName = "lgTrain4";
	public string OneTrainPath = "UI/Training/Button/lgTrain4";
	public int ChangeToDungeonStep = -1;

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
			// NowStep is already advanced here. With PauseStep 2, the click on step 1's tip leaves
			// no tip on screen until the callback shows step 2.
			if (NowStep == PauseStep)
			{
				UIIndexPanelLogic.Ins.CB_Trainobj = this.gameObject;
				UIIndexPanelLogic.Ins.CB_Trainfun = "CB_ShowzhaohuanUI";
			}
			else
			{
				TipThisStep(NowStep);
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
		if (NowStep == ChangeToDungeonStep)
		{
			UIIndexPanelLogic.Ins.IniOpenFun(2);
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

	public void CB_ShowzhaohuanUI()
	{
		// Clears the registration made in TipBoxOnClick, then shows the step that was held back.
		// NowStep is not advanced here, because the click already moved it.
		UIIndexPanelLogic.Ins.CB_Trainobj = null;
		UIIndexPanelLogic.Ins.CB_Trainfun = string.Empty;
		TipThisStep(NowStep);
	}
}
