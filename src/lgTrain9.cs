/*
 * Plays a tutorial as an ordered list of tip prefabs, each click destroying the current tip and
 * showing the next. Exit tells MagMe the training ended. When a click lands on PauseStep, the tip
 * is withheld and this object is registered with UIIndexPanelLogic under the method name
 * CB_ShowzhaohuanUI. When that method runs, the held tip appears. Showing the ChangeToDungeonStep
 * step also calls IniOpenFun(2).
 */
using UnityEngine;

public class lgTrain9 : TrainRoot
{

	public int[] StepS;
	private lgTrainingTipPrefabMag lgTrainingTipPrefabMagCS;
	private bool b_Pause;
	private int NowStep = -1;

	//自定义参数
	public string TrainName = "lgTrain9";
	public string OneTrainPath = "UI/Training/Button/lgTrain9";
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
			// With PauseStep 2, clicking step 1's tip removes it and waits. NowStep is already 2
			// when the callback arrives.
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
		// Because this sits in TipThisStep, it also fires when a held step is finally shown
		// through CB_ShowzhaohuanUI.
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
		// Clears the stored object and method name, then shows the held step without advancing
		// NowStep.
		UIIndexPanelLogic.Ins.CB_Trainobj = null;
		UIIndexPanelLogic.Ins.CB_Trainfun = string.Empty;
		TipThisStep(NowStep);
	}
}
