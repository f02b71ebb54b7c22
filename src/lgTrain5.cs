/*
 * Leads the player through StepS tip prefabs, one per click. IniTrain shows step 0, and each
 * TipBoxOnClick destroys the current tip before showing the next. When the list ends, or a prefab
 * cannot be loaded, Exit hands control back to MagMe through CB_EndTrain. Prefabs are loaded by
 * path from OneTrainPath, TrainName and the StepS value, then handed their anchor and this trainer
 * through IniTipPrefab.
 */
using UnityEngine;

public class lgTrain5 : TrainRoot
{

	public int[] StepS;
	private lgTrainingTipPrefabMag lgTrainingTipPrefabMagCS;
	private bool b_Pause;
	private int NowStep = -1;

	//自定义参数
	public string TrainName = "lgTrain5";
	public string OneTrainPath = "UI/Training/Button/lgTrain5";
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
			// Checked after the increment, so the Dungeon function only opens on a click. A
			// ChangeToMainTeamStep of 0 is never matched, because IniTrain bypasses this path.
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
