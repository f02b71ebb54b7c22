/*
 * Shows StepS tip prefabs one at a time, advancing on each click and calling Exit when the list
 * ends or a prefab cannot be loaded. On the click that reaches PauseStep, no tip is shown. This
 * object and the method name CB_ShowzhaohuanUI are stored on UIIndexPanelLogic, and the held step
 * appears once that method is called.
 */
using UnityEngine;

public class lgTrain8 : TrainRoot
{

	public int[] StepS;
	private lgTrainingTipPrefabMag lgTrainingTipPrefabMagCS;
	private bool b_Pause;
	private int NowStep = -1;

	//自定义参数
	public string TrainName = "lgTrain8";
	public string OneTrainPath = "UI/Training/Button/lgTrain8";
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
			// Compared after the increment, so a PauseStep of 0 never pauses, because IniTrain
			// shows step 0 directly.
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
		// Undoes the registration from TipBoxOnClick, then shows the step already selected in
		// NowStep, without advancing.
		UIIndexPanelLogic.Ins.CB_Trainobj = null;
		UIIndexPanelLogic.Ins.CB_Trainfun = string.Empty;
		TipThisStep(NowStep);
	}
}
