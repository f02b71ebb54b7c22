/*
 * Runs the screen shown after a hero is summoned. LoadingFX builds the hero's name and tip text,
 * then hands LoadingModel and ShowUI as callbacks to the SummonHeroFxMag on the same GameObject;
 * that component later spawns the role model under RolePoint and reveals the info panel and
 * buttons. The bIsFromSummonHero flag, set by SetFromSummonHero or SetFromCallHero, picks whether
 * the shown role is thisShowHero or the first entry of babyCallSys.Ins.list_thisBuy. LoadingModel,
 * CallFunc and ClearRole all read that flag, so it should not change while a model is on screen.
 * Button clicks reach CallFunc with the ids wired up in Start, and the static Ins points at the
 * live instance from Awake until OnDestroy.
 */
using System;
using UnityEngine;

public class SummonHeroAnimation : MonoBehaviour
{
	public GameObject Panel_SummonHeroAnimation;

	public GameObject ButtonInfo;

	public GameObject ButtonOK;

	public GameObject ButtonAgain;

	public GameObject AnimationRoot;

	public GameObject RolePoint;

	public GameObject RoleInfoPanelRoot;

	public GameObject RoleInfoPrefb;

	public UILabel RoleName;

	public UILabel RoleLevel;

	public UILabel zai_chou_jiage;

	public UILabel huodeziyuanLab;

	public GameObject panleInfo;

	public bool Test;

	private Camera TCamera;

	private GameObject RoleObj;

	private GameObject RoleInfoPanel;

	/// <summary>
	/// Selects where the shown role comes from: true uses thisShowHero, false uses element 0 of
	/// babyCallSys.Ins.list_thisBuy.
	/// </summary>
	private bool bIsFromSummonHero = true;

	private CloseSummonHero CallClose;

	public SummonHero parentSunnom;

	public callNeedCfg curChooseCfg;

	public bool is_ExchangeHero;

	public Camera Camera_Summon;

	public PopHeroList PoplistCall;

	public UILabel[] SummonHeroAnimations;

	/// <summary>
	/// Records that InitLanguage has run, so Start does not fill the labels a second time.
	/// </summary>
	private bool Init_L;

	private static SummonHeroAnimation _ins;

	public normalRoleBase thisShowHero;

	public CallType NowshowCallType;

	public lgStarAnimaMag mystaranimaMag;

	public UILabel showHeroName;

	public UILabel showHeroTip;

	public lgShowPlayerInfoEve MyShowPlayerInfoEve;

	private void InitLanguage()
	{
		for (int i = 0; i < SummonHeroAnimations.Length; i++)
		{
			// Label i reads the key "SummonHeroAnimation" followed by i + 1, so element 0 uses
			// SummonHeroAnimation1; the array order must follow the key numbering.
			SummonHeroAnimations[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("SummonHeroAnimation" + (i + 1));
		}
		Init_L = true;
	}

	public static SummonHeroAnimation Ins => _ins;

	public void OnDestroy()
	{
		_ins = null;
	}

	private void Awake()
	{
		_ins = this;
	}

	private void Start()
	{
		_ins = this;
		// Each button gets an event component carrying the id that CallFunc switches on: 0 opens
		// the role view, 1 confirms and closes, 2 summons again.
		btSummonHeroAinmationEvent btSummonHeroAinmationEvent2 = ButtonInfo.AddComponent<btSummonHeroAinmationEvent>();
		btSummonHeroAinmationEvent2.nClickId = 0;
		btSummonHeroAinmationEvent2.SummonHeroAnimationLogic = this;
		btSummonHeroAinmationEvent btSummonHeroAinmationEvent3 = ButtonOK.AddComponent<btSummonHeroAinmationEvent>();
		btSummonHeroAinmationEvent3.nClickId = 1;
		btSummonHeroAinmationEvent3.SummonHeroAnimationLogic = this;
		btSummonHeroAinmationEvent btSummonHeroAinmationEvent4 = ButtonAgain.AddComponent<btSummonHeroAinmationEvent>();
		btSummonHeroAinmationEvent4.nClickId = 2;
		btSummonHeroAinmationEvent4.SummonHeroAnimationLogic = this;
		if (!Init_L)
		{
			InitLanguage();
		}
		// Everything starts hidden until the effect sequence calls ShowUI.
		CloseUI();
	}

	private void Update()
	{
	}

	public void CallbackHeroInfoPanel(bool IsClose)
	{
		// IsClose is not read; closing the detail panel always restores AnimationRoot and sends
		// explorerModeSetActive to the model's child named lbi.
		DestroyRoleInfoPanel();
		AnimationRoot.SetActive(value: true);
		if (RoleObj != null)
		{
			RoleObj.transform.Find("lbi").gameObject.SendMessage("explorerModeSetActive");
		}
	}

	private void DestroyRoleInfoPanel()
	{
		if (RoleInfoPanel == null)
		{
			return;
		}
		RoleInfoPanel.SetActive(value: false);
		// The panel is detached before Destroy because Unity only removes the object at the end of
		// the frame; detaching takes it out of the parent's hierarchy at once.
		RoleInfoPanel.transform.parent = null;
		UnityEngine.Object.Destroy(RoleInfoPanel, 0f);
	}

	public void CallFunc(int nClickId)
	{
		Debug.Log("Current Click ID" + nClickId);
		SoundMag.Ins.Play("DUI5", false, PlayType.PT_Effect);
		if (nClickId == 0)
		{
			pkPlayer pkPlayer2 = new pkPlayer();
			if (bIsFromSummonHero)
			{
				pkPlayer2.player = thisShowHero;
			}
			else
			{
				// Outside the summon flow, the role view shows the first bought entry, which is
				// the same role LoadingModel spawned.
				pkPlayer2.player = babyCallSys.Ins.list_thisBuy[0];
			}
			uiRoleWatchMag.inst.openRoleWatch(pkPlayer2);
		}
		else if (nClickId == 1)
		{
			if (PoplistCall != null)
			{
				// The pending list callback runs once and is then cleared, so a later OK does not
				// replay it.
				PoplistCall();
				PoplistCall = null;
			}
			lgMusicPlayMag.inst.StopMusic();
			// The model and its bundle are released before the close callback and CloseUI run;
			// CallClose must have been set through SetSummonHeroCloseCallback or this call throws.
			ClearRole();
			CallClose();
			CloseUI();
		}
		else if (nClickId == 2)
		{
			SummonHero.callResult callResult2 = new SummonHero.callResult();
			Debug.Log("cick again");
			// againCallFunc reports through callResult2.rs; only a successful re-summon clears the
			// current model, so a failed one leaves the current hero on screen.
			parentSunnom.againCallFunc(callResult2);
			if (callResult2.rs)
			{
				ClearRole();
			}
		}
	}

	/// <summary>
	/// SummonHeroFxMag uses this as both its end and begin callback, and IsEnding decides which one
	/// fires.
	/// </summary>
	public void LoadingModel()
	{
		if (bIsFromSummonHero)
		{
			RoleName.text = string.Empty;
			RoleLevel.text = string.Empty;
		}
		CloseUI();
		lgSunmonHeroSInfo component = base.gameObject.GetComponent<lgSunmonHeroSInfo>();
		if (bIsFromSummonHero)
		{
			// The flag picks the role to build, and the same role is passed to lgSunmonHeroSInfo
			// when that component exists.
			RoleObj = lgAtlasMag.inst.creatrole(thisShowHero, RolePoint, zeroPos: false);
			if (component != null)
			{
				component.SetShowRole(thisShowHero);
			}
		}
		else
		{
			RoleObj = lgAtlasMag.inst.creatrole(babyCallSys.Ins.list_thisBuy[0], RolePoint, zeroPos: false);
			if (component != null)
			{
				component.SetShowRole(babyCallSys.Ins.list_thisBuy[0]);
			}
		}
		// When creatrole returns null, the name and level labels stay hidden; on the summon path
		// they were also cleared above.
		if (RoleObj != null)
		{
			// Reparenting first and then resetting the local scale and position puts the model at
			// RolePoint's origin, whatever transform creatrole left it with.
			RoleObj.transform.parent = RolePoint.transform;
			RoleObj.transform.localScale = Vector3.one;
			RoleObj.transform.localPosition = Vector3.zero;
			RoleObj.SetActive(value: true);
			Transform[] componentsInChildren = RoleObj.GetComponentsInChildren<Transform>();
			foreach (Transform obj in componentsInChildren)
			{
				// Turns off the Collider on every child named lbi; a child with that name must
				// carry a Collider.
				if (obj.gameObject.name == "lbi")
				{
					obj.gameObject.GetComponent<Collider>().enabled = false;
				}
			}
			if (bIsFromSummonHero)
			{
				// The quality is reduced by one because SetRoleName indexes UI_QualityFrontColor
				// from zero; for example, quality 3 reads colour index 2.
				SetRoleName(thisShowHero.nickName, thisShowHero.prop.quality - 1);
				SetRoleLevel(thisShowHero.lvl);
			}
			else
			{
				SetRoleName(babyCallSys.Ins.list_thisBuy[0].nickName, babyCallSys.Ins.list_thisBuy[0].prop.quality - 1);
				SetRoleLevel(babyCallSys.Ins.list_thisBuy[0].lvl);
			}
			RoleName.gameObject.SetActive(value: true);
			RoleLevel.gameObject.SetActive(value: true);
		}
	}

	public void LoadingFX(normalRoleBase thisHero, int heroSoul, int HeroStar, CallType thisNowshowCallType)
	{
		thisShowHero = thisHero;
		NowshowCallType = thisNowshowCallType;
		int quality = thisShowHero.prop.quality;
		showHeroName.text = UIStringMag.inst.UI_QualityFrontColor[quality - 1] + thisHero.NickName + "[-]";
		string showHeroTip = string.Empty;
		// With heroSoul 0, HeroStar 1 starts the tip with s_GetShen and later appends the
		// promotion text, HeroStar 0 starts it with s_GetNvShen, and any other value leaves the
		// prefix empty. A positive heroSoul builds the soul-conversion text instead, and a
		// negative one leaves the tip empty.
		if (heroSoul == 0)
		{
			int real_id = thisHero.prop.real_id;
			normalRoleBase baby_by_realid_SB = babyPackMgr.Ins.get_baby_by_realid_SB(real_id);
			if (HeroStar == 1)
			{
				showHeroTip = UIStringMag.inst.s_GetShen;
			}
			else if (HeroStar == 0)
			{
				showHeroTip = UIStringMag.inst.s_GetNvShen;
			}
			showHeroTip = showHeroTip + thisShowHero.star + UIStringMag.inst.s_xing;
			// The quality descriptor is added only above quality 1, and it is indexed by the raw
			// quality rather than quality minus one.
			if (quality > 1)
			{
				showHeroTip += UIStringMag.inst.UI_Quality_to_des[quality];
			}
			showHeroTip += UIStringMag.inst.s_suicong;
			if (HeroStar == 1)
			{
				showHeroTip = showHeroTip + showHeroName.text + UIStringMag.inst.s_tishengzhi + thisShowHero.star + UIStringMag.inst.s_xing;
			}
		}
		else if (heroSoul > 0)
		{
			int real_id2 = thisHero.prop.real_id;
			normalRoleBase baby_by_realid_SB2 = babyPackMgr.Ins.get_baby_by_realid_SB(real_id2);
			showHeroTip = UIStringMag.inst.s_GetNvShenSoul + thisShowHero.star + UIStringMag.inst.s_xing;
			if (quality > 1)
			{
				showHeroTip += UIStringMag.inst.UI_Quality_to_des[quality];
			}
			showHeroTip = showHeroTip + UIStringMag.inst.s_zhuahuachenghun + heroSoul + UIStringMag.inst.s_ge;
		}
		SetShowHeroTip(showHeroTip);
		// A quality outside 1 to 6 plays no effect, so neither LoadingModel nor ShowUI is ever
		// called.
		GetComponent<SummonHeroFxMag>().PlayFXByQuality(bIsMonster: true, LoadingModel, LoadingModel, ShowUI, thisShowHero.prop.quality);
	}

	public void LoadingFX()
	{
	}

	/// <summary>
	/// When coin and soul are both non-zero, only the coin line is shown.
	/// </summary>
	public void show_ex_gain()
	{
		if (!bIsFromSummonHero)
		{
			huodeziyuanLab.gameObject.SetActive(value: false);
			return;
		}
		rewardContent callResult_ex = babyCallSys.Ins.CallResult_ex;
		if (huodeziyuanLab != null)
		{
			if (callResult_ex.coin != 0)
			{
				string text = string.Format(UIStringMag.inst.s_ex_gain_coin, callResult_ex.coin);
				huodeziyuanLab.text = text;
			}
			else if (callResult_ex.soul != 0)
			{
				string text2 = string.Format(UIStringMag.inst.s_ex_gain_soul, callResult_ex.soul);
				huodeziyuanLab.text = text2;
			}
			else
			{
				huodeziyuanLab.text = string.Empty;
			}
		}
	}

	public void CloseUI()
	{
		ButtonInfo.SetActive(value: false);
		ButtonOK.SetActive(value: false);
		ButtonAgain.SetActive(value: false);
		panleInfo.SetActive(value: false);
		if (MyShowPlayerInfoEve != null)
		{
			MyShowPlayerInfoEve.gameObject.SetActive(value: false);
		}
		// The name label's parent is hidden, which hides the whole name block, not just the text.
		showHeroName.gameObject.transform.parent.gameObject.SetActive(value: false);
		showHeroTip.gameObject.SetActive(value: false);
		if (mystaranimaMag != null)
		{
			mystaranimaMag.ClearShowUi();
			mystaranimaMag.gameObject.SetActive(value: false);
		}
	}

	public void ShowUI()
	{
		panleInfo.SetActive(value: true);
		ButtonInfo.SetActive(value: true);
		showHeroName.gameObject.transform.parent.gameObject.SetActive(value: true);
		// Only in the main scene, a pending callback stored on UIIndexPanelLogic is sent;
		// DontRequireReceiver means nothing is logged if no receiver exists.
		if (dotaClient.Ins.mainState.GetCurState().stateName == "mainScene")
		{
			GameObject cB_Trainobj = UIIndexPanelLogic.Ins.CB_Trainobj;
			string cB_Trainfun = UIIndexPanelLogic.Ins.CB_Trainfun;
			if (cB_Trainobj != null && cB_Trainfun != string.Empty)
			{
				cB_Trainobj.SendMessage(cB_Trainfun, SendMessageOptions.DontRequireReceiver);
			}
		}
		// With a star animator, the tip, info panel and OK button wait for CB_EndStarAnima;
		// without one, the same steps run here at once.
		if (mystaranimaMag != null)
		{
			mystaranimaMag.gameObject.SetActive(value: true);
			mystaranimaMag.CallClose = CB_EndStarAnima;
			int real_id = thisShowHero.prop.real_id;
			normalRoleBase baby_by_realid_SB = babyPackMgr.Ins.get_baby_by_realid_SB(real_id);
			mystaranimaMag.ShowStarsAnima(thisShowHero.prop.star);
		}
		else
		{
			showHeroTip.gameObject.SetActive(value: true);
			SetShowHeroInfo();
			// For these four call types the player dismisses the screen with OK; any other type
			// closes straight away through CallClose.
			if (NowshowCallType == CallType.call || NowshowCallType == CallType.call10Times || NowshowCallType == CallType.supercall || NowshowCallType == CallType.normaltencall)
			{
				ButtonOK.SetActive(value: true);
			}
			else
			{
				CallClose();
			}
		}
	}

	/// <summary>
	/// The panel shows the record stored in babyPackMgr under the hero's real id, not the
	/// thisShowHero object itself.
	/// </summary>
	private void SetShowHeroInfo()
	{
		if (MyShowPlayerInfoEve != null)
		{
			MyShowPlayerInfoEve.gameObject.SetActive(value: true);
			int real_id = thisShowHero.get_real_id();
			normalRoleBase baby_by_realid_SB = babyPackMgr.Ins.get_baby_by_realid_SB(real_id);
			pkPlayer pkPlayer2 = new pkPlayer();
			pkPlayer2.player = baby_by_realid_SB;
			MyShowPlayerInfoEve.isShowTeam = false;
			MyShowPlayerInfoEve.isShowAddDelBt = false;
			MyShowPlayerInfoEve.SetRoleInfo(pkPlayer2);
		}
	}

	public void CB_EndStarAnima()
	{
		showHeroTip.gameObject.SetActive(value: true);
		SetShowHeroInfo();
		if (NowshowCallType == CallType.call || NowshowCallType == CallType.call10Times || NowshowCallType == CallType.supercall || NowshowCallType == CallType.normaltencall)
		{
			ButtonOK.SetActive(value: true);
		}
		else
		{
			CallClose();
		}
	}

	/// <summary>
	/// The re-summon button and its price appear only outside exchange mode, and curChooseCfg must
	/// be set for the price to be read.
	/// </summary>
	public void show_fail_ui()
	{
		ButtonOK.SetActive(value: true);
		if (!is_ExchangeHero)
		{
			zai_chou_jiage.text = curChooseCfg.needcount.ToString();
			ButtonAgain.SetActive(value: true);
		}
	}

	public void UpdateModel()
	{
		Loading.Ins.StopLoading();
		LoadingFX();
	}

	public void ClearRole()
	{
		// The model is made active for the DestroySelf message, then hidden and detached. Its
		// bundle is released under the fbxName of the same source that LoadingModel used.
		if (RoleObj != null)
		{
			RoleObj.SetActive(value: true);
			RoleObj.transform.Find("lbi").SendMessage("DestroySelf");
			RoleObj.SetActive(value: false);
			RoleObj.transform.parent = null;
			if (bIsFromSummonHero)
			{
				resourceBundleMgr.myInst.removeBundle(thisShowHero.prop.fbxName, RoleObj);
			}
			else
			{
				resourceBundleMgr.myInst.removeBundle(babyCallSys.Ins.list_thisBuy[0].prop.fbxName, RoleObj);
			}
		}
	}

	public void ShowPanelSummonHeroAnimation()
	{
		Panel_SummonHeroAnimation.SetActive(value: true);
		AnimationRoot.SetActive(value: true);
	}

	public void HidePanelSummonHeroAnimation()
	{
		Panel_SummonHeroAnimation.SetActive(value: false);
	}

	public void SetRoleName(string Name, int nQuality)
	{
		RoleName.text = UIStringMag.inst.UI_QualityFrontColor[nQuality] + Name;
	}

	public void SetRoleLevel(int nLevel)
	{
		RoleLevel.text = "Lv." + nLevel;
	}

	/// <summary>
	/// CallFunc(1) and ShowUI invoke this callback without a null check.
	/// </summary>
	public void SetSummonHeroCloseCallback(CloseSummonHero Callback)
	{
		CallClose = Callback;
	}

	public void SetFromSummonHero()
	{
		bIsFromSummonHero = true;
	}

	public void SetFromCallHero()
	{
		bIsFromSummonHero = false;
	}

	public void SetSummonDetail(GameObject DetailRoot, Camera Camera_UI)
	{
		RoleInfoPanelRoot = DetailRoot;
		TCamera = Camera_UI;
	}

	public void SetShowHeroTip(string tip)
	{
		showHeroTip.text = tip;
	}
}
