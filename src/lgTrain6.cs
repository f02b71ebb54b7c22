/*
 * Walks the player through StepS tip prefabs, one per click, ending with Exit once the list runs
 * out. It holds one step until an equip callback arrives. Reaching step PauseStep - 1 sets
 * b_Pause, hides the full-screen box and registers CB_PutOnHd for Player_Heraldry with
 * UIIndexPanelLogic. While paused, clicks only redraw the same tip. CB_PutOnHd undoes all three
 * and advances.
 */
using UnityEngine;

public class lgTrain6 : TrainRoot
{

	public int[] StepS;
	private lgTrainingTipPrefabMag lgTrainingTipPrefabMagCS;
	private bool b_Pause;
	private int NowStep = -1;

	//自定义参数
	public string TrainName = "lgTrain6";
	public string OneTrainPath = "UI/Training/Button/lgTrain6";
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
		//下一个是等待 打开了武装界面,他已经消耗这一步,先等下一个回调
		if (!b_Pause)
		{
			NowStep++;
			// With PauseStep 4, the click on step 2 makes NowStep 3, arms the pause and still
			// shows step 3's tip. Step 4 comes only from CB_PutOnHd.
			if (NowStep == PauseStep - 1)
			{
				b_Pause = true;
				MagMe.lgTrainingUIRootCS.SetFullScreenBoxActive(false);
				UIIndexPanelLogic.Ins.SetCB(ButtonFuncList_.Player_Heraldry, gameObject, "CB_PutOnHd");
			}
		}

		// Reached whether or not paused, so a paused click destroys and recreates the same step's
		// tip.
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

	#region 回调
	public void CB_PutOnHd(godEquipBase moveHd)
	{
		UIIndexPanelLogic.Ins.SetCB(ButtonFuncList_.Player_Heraldry, null,string.Empty);

		MagMe.lgTrainingUIRootCS.SetFullScreenBoxActive(true);
		b_Pause = false;
		// The callback closes and advances on its own, since paused clicks never move NowStep.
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
