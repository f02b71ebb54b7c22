/*
 * Five battle tutorial steps, each a BTTrainRoot that lgBTTrainMag starts with IniTrain, ticks
 * with UpdateMeMeMe and ends with EndBTTrain. A step waits for a timer or a battle condition, then
 * parents a tip object under a training box looked up by BTTrainBoxId_ and opens a click collider
 * on that single box; steps two to five also pause game logic while the tip is up. Clicks arrive
 * through CB_PlayerClick, which IniTrain hands to the battle UI. The expected click hides the tip
 * and may call Exit, which asks the manager to end the step; the manager then calls DestroySelf to
 * remove the step object and its tip.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// After jiange seconds, asks the player to click one of boxes 0 to 3 other than the one
/// getRoleEyeIconIdx reports. A correct click passes that box to setRoleEye and ends the step.
/// </summary>
public class lgBTTrain1:BTTrainRoot
{
	public float 							jiange 					= 5f;
	public GameObject						TipPrab;
	public int								TipTxtId				= -1;
	/// <summary>
	/// Countdown copy of jiange, reset in IniTrain.
	/// </summary>
	private float							use_jiange;
	
	private GameObject						nowusetip;
	private bool							isTip					= false;

	/// <summary>
	/// Box index 0 to 3 picked by ChooseOnePos; -1 until the first pick.
	/// </summary>
	private int								NowTipPosid				= -1;
	
	public override void IniTrain()
	{
		id = 1;
		b_startTrain = true;

		// The tip is created only once and is shown or hidden by SetTip afterwards.
		if(nowusetip == null)
		{
			nowusetip =  UnityEngine.Object.Instantiate(TipPrab,Vector3.zero,Quaternion.identity) as GameObject;
		}

		use_jiange = jiange;

		// A TipTxtId of -1 leaves the tip without text.
		if(TipTxtId != -1)
		{
			string		tipstr		= UIStringMag.inst.ReaderTrainTipStr(TipTxtId);
			lgInfoItem localCom 	= nowusetip .GetComponent<lgInfoItem>();
			localCom.SetShow(tipstr);
		}

		// Starts hidden, with every collider closed, so nothing can be clicked until the countdown
		// ends.
		SetTip(false);

			xdBattleUIMgr.inst.closeTrainColliderObject();
			xdBattleUIMgr.inst.setTrainColliderEventFunc(CB_PlayerClick);

	}

	public override void UpdateMeMeMe()
	{
		if (b_startTrain == false) {
			return;		
		}

		// While the tip is shown the countdown is frozen and nothing happens until the click
		// arrives.
		if (isTip == true) {
			return;		
		}

		if (use_jiange > 0f) {
			use_jiange 								-= Time.deltaTime;
		}

		// The timer stays at or below zero from here on; isTip blocks later updates until the
		// click, and the correct click sets b_startTrain to false.
		if(use_jiange <= 0f)
		{
			ChooseOnePos();

			SetTip(true);
		}




	}
	
	private void SetTip(bool istip)
	{
		this.isTip 									= istip;
		if(nowusetip != null)
		{
			nowusetip.SetActive(istip);
		}
		
		// Colliders are closed first, so at most the single tip box is left open.
		xdBattleUIMgr.inst.closeTrainColliderObject();
		if(istip == true)
		{
			List<BTTrainBoxId_> 					BTTrainBoxlist;
			BTTrainBoxlist 							= new List<BTTrainBoxId_>();
			BTTrainBoxlist.Add((BTTrainBoxId_)NowTipPosid);
			xdBattleUIMgr.inst.openTrainColliderObject(false,BTTrainBoxlist);
		}
	}
	
	private void ChooseOnePos()
	{
		int			nowidx					= xdBattleUIMgr.inst.getRoleEyeIconIdx();
		if (nowidx == -1) {
			nowidx 							= 0;
		}
		
		List<int>		goodidx				= new List<int>();
		// Collects every index from 0 to 3 except nowidx. With nowidx 2 this gives {0, 1, 3}, and
		// a roll of 2 picks box 3.
		for (int i = 0; i < 4; i ++) {
			if (i != nowidx) {
				goodidx.Add(i);
			}
		}
		// The integer overload excludes the upper bound, so this returns 0, 1 or 2, an index into
		// the three candidates.
		int				goodindex			= UnityEngine.Random.Range(0, 3);
		NowTipPosid							= goodidx[goodindex];

		if(nowusetip != null)
		{
			GameObject 		now9rect		= xdBattleUIMgr.inst.getTraining9RectGameObject((BTTrainBoxId_)NowTipPosid);
			// Parenting under the chosen box and copying the prefab's local transform puts the tip
			// at the same offset inside whichever box is picked.
			nowusetip.transform.parent 		= now9rect.transform;
			nowusetip.transform.localPosition		= TipPrab.transform.localPosition;
			nowusetip.transform.localRotation		= TipPrab.transform.localRotation;
			nowusetip.transform.localScale			= TipPrab.transform.localScale;
		}

	}



	public void			CB_PlayerClick(BTTrainBoxId_ clickid)
	{
		// Clicks on any other box are ignored and the tip stays up.
		if (NowTipPosid == (int)clickid) {
			SetTip(false);
			b_startTrain						= false;
			xdBattleUIMgr.inst.closeTrainColliderObject();

			xdBattleUIMgr.inst.setRoleEye(NowTipPosid);
			
			// Exit reaches the manager, which calls DestroySelf on this step.
			Exit();
		}
	}
	
	public override void Exit()
	{
		if(MyTrainMag != null)
		{
			MyTrainMag.EndBTTrain();
		}
	}
	
	public override void DestroySelf()
	{
		// Cleared first, so an Exit made after this point no longer calls back into the manager.
		MyTrainMag 					= null;
		
		b_startTrain				= false;
		
		// Unity performs Destroy at the end of the frame, so the lines below still run.
		UnityEngine.Object.Destroy(this.gameObject);


		if(nowusetip != null)
		{
			UnityEngine.Object.Destroy(nowusetip);
		}
	}
}

/// <summary>
/// Shows up to three tips: the move tip right away, the skill tip once the player AI reports a
/// target with skill 1 ready, and the target-switch tip once it has more than one target in attack
/// range. Each tip sits on box nowtipid + TipStartid, so boxes 4, 5 and 6. Only the change-target
/// click ends the step.
/// </summary>
public class lgBTTrain2:BTTrainRoot
{
	public GameObject						movePrab;
	public GameObject						jiantouPrab;
	/// <summary>
	/// One text id per tip index 0 to 2, where -1 means no text, so the array needs at least three
	/// entries.
	/// </summary>
	public int[]							TipTxtId;
	private GameObject						nowusetip;
	private bool							isTip					= false;
	private int								nowtipid				= -1;


	private bool							hastipUseSkill1			= false;
	private bool							hastipChangeTarget		= false;

	/// <summary>
	/// World position the player is sent to after clicking the move tip.
	/// </summary>
	public Vector3							movetopos				= new Vector3(50f, 10f, 50f);

	/// <summary>
	/// Offset that turns a tip index into a BTTrainBoxId_ value, giving 4 for tip 0.
	/// </summary>
	private 		int								TipStartid			= 4;

	public override void IniTrain()
	{
		id = 2;
		b_startTrain = true;

		nowtipid			= 0;
		xdBattleUIMgr.inst.setTrainColliderEventFunc(CB_PlayerClick);

		SetTipInfo(nowtipid);
		SetTip(true);

		// The first tip is shown with the game paused.
		SetPauseAndGray(true);


		// These buttons are hidden during the step; the skill and target-switch buttons come back
		// when their tips appear.
		xdBattleUIMgr.inst.jiNengList[3].SetActive (false);
		xdBattleUIMgr.inst.ShiftTargetBtn.SetActive (false);
		xdBattleUIMgr.inst.JihuoBtn.gameObject.SetActive (false);
		xdBattleUIMgr.inst.jiqunSkillBtnLg.transform.parent.gameObject.SetActive (false);
	}
	private void SetPauseAndGray(bool isshow)
	{
		// Passing true pauses game logic and disables the dialog; passing false reverses both.
		pauseGameMgr.pauseGameLogic (isshow);
		xdBattleUIMgr.inst.enableDialog (!isshow);
	}

	private void SetTipInfo(int nowtipid)
	{
		// Any previous tip is destroyed first, so only one tip exists at a time.
		if (nowusetip != null) {
			nowusetip.SetActive(false);
			GameObject.Destroy(nowusetip);
		}
		
		// Tip 0 uses movePrab and the later tips use jiantouPrab; the local transform is copied
		// from the same prefab.
		if(nowtipid == 0)
		{
			nowusetip  		= UnityEngine.Object.Instantiate(movePrab,Vector3.zero,Quaternion.identity) as GameObject;
		}
		else
		{
			nowusetip  		= UnityEngine.Object.Instantiate(jiantouPrab,Vector3.zero,Quaternion.identity) as GameObject;
		}
		GameObject 		now9rect		= xdBattleUIMgr.inst.getTraining9RectGameObject((BTTrainBoxId_)(nowtipid + TipStartid));
		nowusetip.transform.parent 		= now9rect.transform;
		if (nowtipid == 0) {
			nowusetip.transform.localRotation		= movePrab.transform.localRotation;
			nowusetip.transform.localScale			= movePrab.transform.localScale;
			nowusetip.transform.localPosition		= movePrab.transform.localPosition;
		}
		else
		{
			nowusetip.transform.localRotation		= jiantouPrab.transform.localRotation;
			nowusetip.transform.localScale			= jiantouPrab.transform.localScale;
			nowusetip.transform.localPosition		= jiantouPrab.transform.localPosition;
		}
		
		if(TipTxtId[nowtipid] != -1)
		{
			string		tipstr		= UIStringMag.inst.ReaderTrainTipStr(TipTxtId[nowtipid]);
			lgInfoItem localCom 	= nowusetip .GetComponent<lgInfoItem>();
			localCom.SetShow(tipstr);
		}
		
	}
	
	public override void UpdateMeMeMe()
	{
		if (b_startTrain == false) {
			return;		
		}
		
		if (isTip == true) {
			return;		
		}
		

		lgRoleAIMag								playerAi		= BattleSceneNpcMag.inst.GetPlayerAi();

		// Each check fires at most once because of its flag. If both conditions hold in the same
		// frame, the second block also runs and replaces the skill tip with the target tip.
		if(!hastipUseSkill1)
		if(playerAi.HasTargetAndSkill1Cd())
		{
			xdBattleUIMgr.inst.jiNengList[3].SetActive (true);
			hastipUseSkill1						= true;

			nowtipid							= 1;
			SetTipInfo(nowtipid);
			SetTip(true);
			SetPauseAndGray(true);
		}

		if(!hastipChangeTarget)
		if(playerAi.HasMoreTargetInAttack())
		{
			xdBattleUIMgr.inst.ShiftTargetBtn.SetActive (true);
			hastipChangeTarget					= true;
			
			nowtipid							= 2;
			SetTipInfo(nowtipid);
			SetTip(true);
			SetPauseAndGray(true);
		}
	}
	
	private void SetTip(bool istip)
	{
		this.isTip 									= istip;
		if(nowusetip != null)
		{
			nowusetip.SetActive(istip);
		}
		
		xdBattleUIMgr.inst.closeTrainColliderObject();
		if(istip == true)
		{
			List<BTTrainBoxId_> 					BTTrainBoxlist;
			BTTrainBoxlist 							= new List<BTTrainBoxId_>();
			BTTrainBoxlist.Add((BTTrainBoxId_)(nowtipid + TipStartid));
			xdBattleUIMgr.inst.openTrainColliderObject(false,BTTrainBoxlist);
		}
	}
	

	
	/// <summary>
	/// Every click hides the tip and resumes play. Move and skill clicks only carry out their
	/// action and let the updates continue.
	/// </summary>
	public void			CB_PlayerClick(BTTrainBoxId_ clickid)
	{
		SetTip(false);
		SetPauseAndGray(false);
		xdBattleUIMgr.inst.closeTrainColliderObject();

		if (clickid == BTTrainBoxId_.Movepos) {
			BattleSceneNpcMag.inst.GetPlayerAi().MyLogic.setActionMove (movetopos);
		}
		else if(clickid == BTTrainBoxId_.UseSkill1) {
			xdBattleUIMgr.inst.playSkill (0);
		}
		else if(clickid == BTTrainBoxId_.ChangeTarget) {
			xdBattleUIMgr.inst.doShiftTarget();
			Exit();
		}
	}
	
	public override void Exit()
	{
		if(MyTrainMag != null)
		{
			MyTrainMag.EndBTTrain();
		}
	}
	
	public override void DestroySelf()
	{
		MyTrainMag 					= null;
		
		b_startTrain				= false;
		
		UnityEngine.Object.Destroy(this.gameObject);
		
		
		if(nowusetip != null)
		{
			UnityEngine.Object.Destroy(nowusetip);
		}
	}
}


/// <summary>
/// Hides atmtParent, waits starttime seconds, then shows it again along with a tip on box 7 and
/// pauses play; clicking AutoFight ends the step.
/// </summary>
public class lgBTTrain3:BTTrainRoot
{
	public GameObject						jiantouPrab;

	private int								TipStartid			= 7;

	private GameObject						nowusetip;
	private bool							isTip					= false;
	
	
	
	public int								TipTxtId				= -1;
	private int								nowtipid				= -1;

	public float							starttime				= 1.5f;

	private float							usestarttime;

	public override void IniTrain()
	{
		id = 3;
		b_startTrain = true;


		nowtipid			= 0;
		xdBattleUIMgr.inst.setTrainColliderEventFunc(CB_PlayerClick);
		

		usestarttime								= starttime;

		xdBattleUIMgr.inst.atmtParent.SetActive(false);
		
		xdBattleUIMgr.inst.JihuoBtn.gameObject.SetActive (false);
		xdBattleUIMgr.inst.jiqunSkillBtnLg.transform.parent.gameObject.SetActive (false);

	}
	
	private void SetTipInfo(int nowtipid)
	{
		if (nowusetip != null) {
			nowusetip.SetActive(false);
			GameObject.Destroy(nowusetip);
		}
		
		// nowtipid stays 0 in this class, so a tip is always created here before it is used.
		if(nowtipid == 0)
		{
			nowusetip  		= UnityEngine.Object.Instantiate(jiantouPrab,Vector3.zero,Quaternion.identity) as GameObject;
		}
		GameObject 		now9rect		= xdBattleUIMgr.inst.getTraining9RectGameObject((BTTrainBoxId_)(nowtipid + TipStartid));
		nowusetip.transform.parent 		= now9rect.transform;
		nowusetip.transform.localRotation		= jiantouPrab.transform.localRotation;
		nowusetip.transform.localScale			= jiantouPrab.transform.localScale;
		nowusetip.transform.localPosition		= jiantouPrab.transform.localPosition;
		
		if(TipTxtId != -1)
		{
			string		tipstr		= UIStringMag.inst.ReaderTrainTipStr(TipTxtId);
			lgInfoItem localCom 	= nowusetip .GetComponent<lgInfoItem>();
			localCom.SetShow(tipstr);
		}
		
	}
	
	public override void UpdateMeMeMe()
	{
		if (b_startTrain == false) {
			return;		
		}
		
		if (isTip == true) {
			return;		
		}


		if (usestarttime > 0f) {
			usestarttime 								-= Time.deltaTime;
		}

		// The tip is shown once the timer runs out. A click on any other box hides it, and because
		// the timer stays at or below zero the next update shows it again.
		if(usestarttime <= 0f)
		{


			xdBattleUIMgr.inst.atmtParent.SetActive(true);
			
			SetTipInfo(nowtipid);
			SetTip(true);
			SetPauseAndGray(true);


		}
	}
	
	private void SetTip(bool istip)
	{
		this.isTip 									= istip;
		if(nowusetip != null)
		{
			nowusetip.SetActive(istip);
		}
		
		xdBattleUIMgr.inst.closeTrainColliderObject();
		if(istip == true)
		{
			List<BTTrainBoxId_> 					BTTrainBoxlist;
			BTTrainBoxlist 							= new List<BTTrainBoxId_>();
			BTTrainBoxlist.Add((BTTrainBoxId_)(nowtipid + TipStartid));
			xdBattleUIMgr.inst.openTrainColliderObject(false,BTTrainBoxlist);
		}
	}
	
	private void SetPauseAndGray(bool isshow)
	{
		pauseGameMgr.pauseGameLogic (isshow);
		xdBattleUIMgr.inst.enableDialog (!isshow);
	}
	
	public void			CB_PlayerClick(BTTrainBoxId_ clickid)
	{
		SetTip(false);
		SetPauseAndGray(false);
		xdBattleUIMgr.inst.closeTrainColliderObject();


		// Only the AutoFight box ends the step.
		if(clickid == BTTrainBoxId_.AutoFight)
		{
			Exit();
		}
	}
	
	public override void Exit()
	{
		if(MyTrainMag != null)
		{
			MyTrainMag.EndBTTrain();
		}
	}
	
	public override void DestroySelf()
	{
		MyTrainMag 					= null;
		
		b_startTrain				= false;
		
		UnityEngine.Object.Destroy(this.gameObject);
		
		
		if(nowusetip != null)
		{
			UnityEngine.Object.Destroy(nowusetip);
		}
	}
}


/// <summary>
/// Counts the non-null heroes in the combat list. Once at least one exists and the player AI
/// reports a target through HasTargetin8, it shows the Jihuo button and a tip on box 8 one time and
/// pauses play. Clicking KillThisOne calls doJihuo and ends the step.
/// </summary>
public class lgBTTrain4:BTTrainRoot
{
	public GameObject						jiantouPrab;
	
	private int								TipStartid			= 8;
	
	private GameObject						nowusetip;
	private bool							isTip					= false;
	
	private bool							hasJihuo				= false;
	/// <summary>
	/// Number of non-null entries in the combat list, counted once at start.
	/// </summary>
	private int								hashero					= 0;
	
	
	
	public int								TipTxtId				= -1;
	private int								nowtipid				= -1;

	
	public override void IniTrain()
	{
		// id is set to 3 here, the same value lgBTTrain3 and lgBTTrain5 use.
		id = 3;
		b_startTrain = true;


		nowtipid			= 0;
		xdBattleUIMgr.inst.setTrainColliderEventFunc(CB_PlayerClick);


		List<normalRoleBase> roleList 								= lgHeroDefine.inst.GetHeroCombatList();
		for (int i = 0; i < roleList.Count; i++) {
			if(roleList[i] != null)
			{
				hashero						+= 1;
			}		
		}


		
		xdBattleUIMgr.inst.JihuoBtn.gameObject.SetActive(false);
		xdBattleUIMgr.inst.jiqunSkillBtnLg.transform.parent.gameObject.SetActive (false);
		
	}

	private void SetPauseAndGray(bool isshow)
	{
		pauseGameMgr.pauseGameLogic (isshow);
		xdBattleUIMgr.inst.enableDialog (!isshow);
	}
	
	private void SetTipInfo(int nowtipid)
	{
		if (nowusetip != null) {
			nowusetip.SetActive(false);
			GameObject.Destroy(nowusetip);
		}
		
		if(nowtipid == 0)
		{
			nowusetip  		= UnityEngine.Object.Instantiate(jiantouPrab,Vector3.zero,Quaternion.identity) as GameObject;
		}
		GameObject 		now9rect		= xdBattleUIMgr.inst.getTraining9RectGameObject((BTTrainBoxId_)(nowtipid + TipStartid));
		nowusetip.transform.parent 		= now9rect.transform;
		nowusetip.transform.localRotation		= jiantouPrab.transform.localRotation;
		nowusetip.transform.localScale			= jiantouPrab.transform.localScale;
		nowusetip.transform.localPosition		= jiantouPrab.transform.localPosition;
		
		if(TipTxtId != -1)
		{
			string		tipstr		= UIStringMag.inst.ReaderTrainTipStr(TipTxtId);
			lgInfoItem localCom 	= nowusetip .GetComponent<lgInfoItem>();
			localCom.SetShow(tipstr);
		}
		
	}
	
	public override void UpdateMeMeMe()
	{
		if (b_startTrain == false) {
			return;		
		}
		
		if (isTip == true) {
			return;		
		}


		lgRoleAIMag							nounderjihuo			= BattleSceneNpcMag.inst.GetPlayerAi();		
		
		// All three conditions must hold. With no hero the tip never appears, and the step does
		// not end itself.
		if(!hasJihuo)
		if(hashero >= 1)
		if(nounderjihuo.HasTargetin8())
		{
			xdBattleUIMgr.inst.JihuoBtn.gameObject.SetActive (true);
			hasJihuo				= true;
			
			nowtipid				= 0;
			SetTipInfo(nowtipid);
			SetTip(true);
			SetPauseAndGray(true);
		}



		
	}
	
	private void SetTip(bool istip)
	{
		this.isTip 									= istip;
		if(nowusetip != null)
		{
			nowusetip.SetActive(istip);
		}
		
		xdBattleUIMgr.inst.closeTrainColliderObject();
		if(istip == true)
		{
			List<BTTrainBoxId_> 					BTTrainBoxlist;
			BTTrainBoxlist 							= new List<BTTrainBoxId_>();
			BTTrainBoxlist.Add((BTTrainBoxId_)(nowtipid + TipStartid));
			xdBattleUIMgr.inst.openTrainColliderObject(false,BTTrainBoxlist);
		}
	}
	

	
	public void			CB_PlayerClick(BTTrainBoxId_ clickid)
	{
		SetTip(false);
		SetPauseAndGray(false);
		xdBattleUIMgr.inst.closeTrainColliderObject();
		
		
		// Any other click just resumes play, and since hasJihuo is already set the tip does not
		// return.
		if(clickid == BTTrainBoxId_.KillThisOne)
		{
			xdBattleUIMgr.inst.doJihuo();
			Exit();
		}		
	}
	
	public override void Exit()
	{
		if(MyTrainMag != null)
		{
			MyTrainMag.EndBTTrain();
		}
	}
	
	public override void DestroySelf()
	{
		MyTrainMag 					= null;
		
		b_startTrain				= false;
		
		UnityEngine.Object.Destroy(this.gameObject);
		
		
		if(nowusetip != null)
		{
			UnityEngine.Object.Destroy(nowusetip);
		}
	}
}


/// <summary>
/// Runs only when the current heraldry skill is open. It shows a tip on box 9 one time, once the
/// jiqun skill button has no cooldown left and CheckRoleLife passes for the player, and it pauses
/// play. Clicking UseWenzhangSkill starts that skill's UI and ends the step.
/// </summary>
public class lgBTTrain5:BTTrainRoot
{
	public GameObject						jiantouPrab;
	
	private int								TipStartid			= 9;
	
	private GameObject						nowusetip;
	private bool							isTip					= false;
	
	private bool							hasusewenzhang			= false;
	private bool							haswenzhang				= false;
	
	private skillData						wenzhangskill;
	
	
	public int								TipTxtId				= -1;
	private int								nowtipid				= -1;
	
	public override void IniTrain()
	{
		id = 3;
		b_startTrain = true;
		

		nowtipid			= 0;
		xdBattleUIMgr.inst.setTrainColliderEventFunc(CB_PlayerClick);


		// The jiqun button is hidden only when a heraldry base exists.
		if (godEquipSys.Ins.curHeraldryBase != null) {
			wenzhangskill										= godEquipSys.Ins.curHeraldryBase.skill;
			if(wenzhangskill.isOpen == true)
			{
				haswenzhang		= true;
			}
			xdBattleUIMgr.inst.jiqunSkillBtnLg.transform.parent.gameObject.SetActive (false);
		}

		// The manager sets MyTrainMag before calling IniTrain, so this Exit ends and destroys the
		// step while it is still starting up.
		if(haswenzhang == false)
		{
			Exit();
		}
		
	}
	
	private void SetPauseAndGray(bool isshow)
	{
		pauseGameMgr.pauseGameLogic (isshow);
		xdBattleUIMgr.inst.enableDialog (!isshow);
	}
	
	private void SetTipInfo(int nowtipid)
	{
		if (nowusetip != null) {
			nowusetip.SetActive(false);
			GameObject.Destroy(nowusetip);
		}
		
		if(nowtipid == 0)
		{
			nowusetip  		= UnityEngine.Object.Instantiate(jiantouPrab,Vector3.zero,Quaternion.identity) as GameObject;
		}
		GameObject 		now9rect		= xdBattleUIMgr.inst.getTraining9RectGameObject((BTTrainBoxId_)(nowtipid + TipStartid));
		nowusetip.transform.parent 		= now9rect.transform;
		nowusetip.transform.localRotation		= jiantouPrab.transform.localRotation;
		nowusetip.transform.localScale			= jiantouPrab.transform.localScale;
		nowusetip.transform.localPosition		= jiantouPrab.transform.localPosition;
		
		if(TipTxtId != -1)
		{
			string		tipstr		= UIStringMag.inst.ReaderTrainTipStr(TipTxtId);
			lgInfoItem localCom 	= nowusetip .GetComponent<lgInfoItem>();
			localCom.SetShow(tipstr);
		}
		
	}
	
	public override void UpdateMeMeMe()
	{
		if (b_startTrain == false) {
			return;		
		}
		
		if (isTip == true) {
			return;		
		}


		lgRoleAIMag							nounderwenzhang			= BattleSceneNpcMag.inst.GetPlayerAi();		
		
		if(!hasusewenzhang)
		if(haswenzhang)
		if (xdBattleUIMgr.inst.jiqunSkillBtnLg.mCoolDownAge <= 0f) 
		if(lgAIFunS.inst.CheckRoleLife(nounderwenzhang.MyLogic, -1, 80f))
		{
			xdBattleUIMgr.inst.jiqunSkillBtnLg.transform.parent.gameObject.SetActive (true);
			hasusewenzhang				= true;
			
			nowtipid				= 0;
			SetTipInfo(nowtipid);
			SetTip(true);
			SetPauseAndGray(true);
		}
		

		
	}
	
	private void SetTip(bool istip)
	{
		this.isTip 									= istip;
		if(nowusetip != null)
		{
			nowusetip.SetActive(istip);
		}
		
		xdBattleUIMgr.inst.closeTrainColliderObject();
		if(istip == true)
		{
			List<BTTrainBoxId_> 					BTTrainBoxlist;
			BTTrainBoxlist 							= new List<BTTrainBoxId_>();
			BTTrainBoxlist.Add((BTTrainBoxId_)(nowtipid + TipStartid));
			xdBattleUIMgr.inst.openTrainColliderObject(false,BTTrainBoxlist);
		}
	}

	public void			CB_PlayerClick(BTTrainBoxId_ clickid)
	{
		SetTip(false);
		SetPauseAndGray(false);
		xdBattleUIMgr.inst.closeTrainColliderObject();
		
		
		if(clickid == BTTrainBoxId_.UseWenzhangSkill)
		{
			xdBattleUIMgr.inst.startWenzhangSkillUI();
			Exit();
		}		
	}
	
	public override void Exit()
	{
		if(MyTrainMag != null)
		{
			MyTrainMag.EndBTTrain();
		}
	}
	
	public override void DestroySelf()
	{
		MyTrainMag 					= null;
		
		b_startTrain				= false;
		
		UnityEngine.Object.Destroy(this.gameObject);
		
		
		if(nowusetip != null)
		{
			UnityEngine.Object.Destroy(nowusetip);
		}
	}
}
