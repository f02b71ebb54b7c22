/*
 * Steps a player through a list of tip prefabs. IniTrain shows step 0, and each TipBoxOnClick
 * destroys the current tip, advances NowStep and shows the next. Once StepS is exhausted, Exit
 * reports CB_EndTrain to MagMe. Tips load from Resources under OneTrainPath, named TrainName plus
 * the StepS value, and attach to the anchor picked by the prefab's FatherSideType.
 */
using UnityEngine;

public class lgTrain3 : TrainRoot
{

	public int[] StepS;
	private lgTrainingTipPrefabMag lgTrainingTipPrefabMagCS;
	private bool b_Pause;
	private int NowStep = -1;

	//自定义参数
	public string TrainName = "lgTrain3";
	public string OneTrainPath = "UI/Training/Button/lgTrain3";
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
			TipThisStep(NowStep);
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
		// This is checked inside TipThisStep, so it also fires when ChangeToDungeonStep is 0 and
		// IniTrain shows the first step. The default -1 never matches.
		if(NowStep == ChangeToDungeonStep)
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
			// A missing prefab ends the whole training rather than skipping the step.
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
}
