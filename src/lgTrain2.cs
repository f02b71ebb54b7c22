/*
 * Drives a click-through tutorial. IniTrain shows the first tip, and each TipBoxOnClick destroys
 * the current tip, advances NowStep and shows the next one. Exit is called once StepS runs out.
 * Each tip is a Resources prefab named from TrainName plus the StepS value, parented to the anchor
 * chosen by its own FatherSideType. At ChangeToMainTeamStep, the Dungeon function is opened before
 * that step's tip appears.
 */
using UnityEngine;

public class lgTrain2 : TrainRoot
{
	public int[] StepS;
	private lgTrainingTipPrefabMag lgTrainingTipPrefabMagCS;
	private bool b_Pause;
	private int NowStep = -1;

	//自定义参数
	public string TrainName = "lgTrain2";
	public string OneTrainPath = "UI/Training/Button/lgTrain2";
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
	public override void TipBoxOnClick(Vector3 bosPos,bool CheckBgBtCollider)
	{
		if (CheckBgBtCollider)
		{
			MagMe.TipBoxOnClick(bosPos);
		}

		// The current tip is destroyed before NowStep moves, so it is not left on screen beside
		// the next one.
		CloseNowStep();
		NowStep++;
		if (NowStep < StepS.Length)
		{

			if (NowStep == ChangeToMainTeamStep)
			{
				UIIndexPanelLogic.Ins.IniOpenFun((int)ButtonFuncList_.Dungeon);
			}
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
		// For example, StepS = {1, 3} at NowStep 1 loads UI/Training/Button/lgTrain2/lgTrain23.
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
}
