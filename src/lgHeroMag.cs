/*
 * Runs the hero detail screen. OpenUI reads the hero picked elsewhere from lgHeroDefine.inst,
 * matches it by real_Id against the player's package and fight lists, and fills the info panel,
 * skill panel, fight and rest buttons and 3D model for that role. A bar of hero cards and the left
 * and right arrows switch the shown hero. Each switch sets ShowRoledata and ShowHeroMsg together
 * and writes ShowHeroMsg back to lgHeroDefine.inst, so other panels see the same hero. Upgrade,
 * star-up, training, rest and decompose hand the hero to other managers, which call back by
 * delegate or by method name. IniCS wires every button by method name and must run before any
 * click; ReturnOnClick and QuitUI take the screen down.
 */
using UnityEngine;
using System.Collections.Generic;

public class lgHeroMag : BaseItem
{
	/// <summary>
	/// Set by the first instance whose Start runs; OnDestroy clears it whichever instance is
	/// destroyed.
	/// </summary>
	public static lgHeroMag Ins;
	public GameObject obj_HeroPlanLeft;
	public GameObject obj_HeroPlanRight;
	UIButtonTween HeroPlanLeft_UIB;
	UIButtonTween HeroPlanRight_UIB;
	/// <summary>
	/// theMeInfo on the left panel, cached by IniCS; it draws the stats of ShowRoledata.
	/// </summary>
	theMeInfo ShowInfoCS;
	bool OpenByHeroList;
	/// <summary>
	/// Card message for the shown hero. Its real_Id is the key SetShowInfo uses to find
	/// ShowRoledata, and its thisState picks which of the fight and rest buttons is shown.
	/// </summary>
	HeroCard_CBMsg ShowHeroMsg;
	public lgSkillMag HeroSkillMagCS;
	
	/// <summary>
	/// Replaced on each GetPlayerHeroList call; entries can be null for empty slots, so readers
	/// skip or test them.
	/// </summary>
	List<normalRoleBase> HeroCombatList = new List<normalRoleBase>();
	List<normalRoleBase> HeroListInPackage = new List<normalRoleBase>();
	/// <summary>
	/// The role every panel on this screen draws. Most methods read it without a null check, so it
	/// must be set by SetShowInfo or a hero switch first.
	/// </summary>
	normalRoleBase ShowRoledata;
	
	public GameObject skillbt;
	
	public GameObject Notice;	//	升级通知
	public GameObject JndNotice;
	public GameObject relationshipBtn;
	public GameObject HeroBG;
	public GameObject infoBT;
	/// <summary>
	/// Copied from lgHeroListPlanMag.Ins in OpenUI; -1 means no slot.
	/// </summary>
	public int Book_CombatPosId = -1;

	public GameObject ConbatButton;
	public GameObject SleepButton;
	UIButtonMessage ConbatButton_UIB;
	UIButtonMessage SleepButton_UIB;
	public GameObject ConbatAndSleepButton;	//	休息和出战按钮
	public lg3HeroButtonMag lg3HeroButtonMagCS;
	
	
	public GameObject ChooseCombatPos_obj;
	public UIButtonMessage Pos0Button;
	public UIButtonMessage Pos1Button;
	public UIButtonMessage Pos2Button;
	public UIButtonMessage Pos3Button;
	public UIButtonMessage CloseButton;
	
	public UISlicedSprite Pos0Icon;	
	public UISlicedSprite Pos0IconBG;
	public UISlicedSprite Pos0IconFG;
	public UISlicedSprite Pos1Icon;
	public UISlicedSprite Pos1IconBG;
	public UISlicedSprite Pos1IconFG;
	public UISlicedSprite Pos2Icon;
	public UISlicedSprite Pos2IconBG;
	public UISlicedSprite Pos2IconFG;
	public UISlicedSprite Pos3Icon;	
	public UISlicedSprite Pos3IconBG;
	public UISlicedSprite Pos3IconFG;
	
	public UILabel Pos0Level;	
	public UILabel Pos1Level;	
	public UILabel Pos2Level;
	public UILabel Pos3Level;
	public UILabel Pos0Name;	
	public UILabel Pos1Name;	
	public UILabel Pos2Name;
	public UILabel Pos3Name;
	HeroCard_CBMsg CombatMsg;
	
	public lgLvlUpMag myLvlUpMag;
	public GameObject obj_TrainBt;
	public GameObject obj_CloseBt;
	public GameObject TrainObj;
	public int[] ExpCard;
	public TweenPosition Levelup;
	public TweenAlpha Levelup2;
	UIButtonMessage TrainBt;
	UIButtonMessage CloseTrainBt;
	
	public GameObject Obj_Train_root;	
	public UIGrid Train_root_UIGrid;
	public GameObject Train_Item_prab;	
	public UILabel RoleName;
	public UILabel RoleLv;
	float slider_exp;
	int nLastLevel;
	public UISlider simple_exp_slider;
	public UILabel now_need_exp;
	
	public GameObject obj_UpgradeBt;
	public GameObject EvolutionRoot;
	public GameObject EvolutionPrefab;
	UIButtonMessage UpgradeBt;
	GameObject EvolutionObj;
	
	
	/// <summary>
	/// Index of ShowRoledata in HeroListSort, stepped by the arrows; -1 after the screen is left.
	/// </summary>
	int NowShowRoleInListId = -1;
	/// <summary>
	/// Size of HeroListSort when last read; -1 after the screen is left, and anything up to 1 hides
	/// both arrows.
	/// </summary>
	int NowShowRoleListNum = -1;
	List<normalRoleBase> HeroListSort = new List<normalRoleBase>();
	public UIButtonMessage uiLeftBtMsg;
	public UIButtonMessage uiRightBtMsg;
	
	public UIGrid BabyGrid;
	public GameObject BabyPrefeb;
	public GameObject Herolist;

	int MaxNumInOneHeap = 99;
	
	private Dictionary<int, GameObject> ItemList = new Dictionary<int, GameObject>(); 
	/// <summary>
	/// Copy of the sorted hero list behind the card bar; index i here matches BabyCardList[i] and
	/// the index given to that card's Init.
	/// </summary>
	List<normalRoleBase> babylist = new List<normalRoleBase>();
	private List<itemPackObj<itemBase>> PackIvtList = new List<itemPackObj<itemBase>>(); 
	private Dictionary<int, itemPackObj<itemBase>> PackIvtDic = new Dictionary<int, itemPackObj<itemBase>>();
	public GameObject[] BottonButton;
	public GameObject BottonLong;
	public List<GameObject> BabyCardList = new List<GameObject>();
	/// <summary>
	/// When true, InitBabyList scrolls the bar to the shown hero and then clears it; UpdateRoleInfo
	/// also clears it.
	/// </summary>
	public bool NeedChangePostiton;
	/// <summary>
	/// Guards the card bar so it is built once per opening; ReturnOnClick and ShowBotButton reset
	/// it, so the next OpenUI rebuilds.
	/// </summary>
	bool IsInit;
	public UIScrollBar PositionBar;

	/// <summary>
	/// Kept by ChoseBaby so a deferred ChoseBabyRightNow still knows which card was clicked.
	/// </summary>
	HeroCard_CBMsg _CbMsg;
	public GameObject RPivot;
	public GameObject LPivot;

	public GameObject UpstarEffect;
	public UIButtonMessage UpStar;
	/// <summary>
	/// Captured once in IniCS; the gray atlas is made from the normal one, and SetUpStarButton
	/// swaps between them.
	/// </summary>
	private UIAtlas UpstarButNormal;
	private UIAtlas UpstarButGray;

	public UIButtonMessage DecomposeBt;
	
	public normalRoleBase GetBaby()
	{
		return ShowRoledata;
	}
	
	protected override void Start() 
	{
		Register();
		RebuildMethodList();
		// Found by child name and hidden until OpenUI shows it.
		relationshipBtn = MyTools.Tools.FindChild("4BT_Relationship", this.transform).gameObject;
		relationshipBtn.SetActive(false);
		if (Ins == null)
		{
			Ins = this;
		}
	}
	
	void OnDestroy()
	{
		Ins = null;
	}
	
	#region OpenUIThings
	/// <summary>
	/// Runs on every OpenUI. Each component is fetched or added once, so repeat calls reuse it
	/// instead of stacking copies. Each button gets a target method by name; UIButtonMessage calls
	/// that name on this object on click, so renaming a target method also means changing the
	/// string here.
	/// </summary>
	private void IniCS()
	{
		HeroPlanLeft_UIB = obj_HeroPlanLeft.GetComponent<UIButtonTween>();
		HeroPlanRight_UIB = obj_HeroPlanRight.GetComponent<UIButtonTween>();
		ShowInfoCS = obj_HeroPlanLeft.GetComponent<theMeInfo>();
		
		
		TrainBt = obj_TrainBt.GetComponent<UIButtonMessage>();
		if (TrainBt == null)
		{
			TrainBt = obj_TrainBt.AddComponent<UIButtonMessage>();
		}
	
		CloseTrainBt = obj_CloseBt.GetComponent<UIButtonMessage>();
		if (CloseTrainBt == null)
		{
			CloseTrainBt = obj_CloseBt.AddComponent<UIButtonMessage>();
		}
		
		UpgradeBt = obj_UpgradeBt.GetComponent<UIButtonMessage>();
		if (UpgradeBt == null)
		{
			UpgradeBt = obj_UpgradeBt.AddComponent<UIButtonMessage>();
		}
		
		SleepButton_UIB = SleepButton.GetComponent<UIButtonMessage>();
		if (SleepButton_UIB == null)
		{
			SleepButton_UIB = SleepButton.AddComponent<UIButtonMessage>();
		}
		
		ConbatButton_UIB = ConbatButton.GetComponent<UIButtonMessage>();
		if (ConbatButton_UIB == null)
		{
			ConbatButton_UIB = ConbatButton.AddComponent<UIButtonMessage>();
		}
		
		CloseTrainBt.target = this.gameObject;
		CloseTrainBt.functionName = "CloseTrainUI";
		CloseTrainBt.trigger = UIButtonMessage.Trigger.OnClick;
		
		SleepButton_UIB.target = this.gameObject;
		SleepButton_UIB.functionName = "CB_Sleep";
		SleepButton_UIB.trigger = UIButtonMessage.Trigger.OnClick;
		
		ConbatButton_UIB.target = this.gameObject;
		ConbatButton_UIB.functionName = "CB_Combat";
		ConbatButton_UIB.trigger = UIButtonMessage.Trigger.OnClick;
		
		uiLeftBtMsg.target = this.gameObject;
		uiLeftBtMsg.functionName = "ShowLeftRole";
		uiLeftBtMsg.trigger = UIButtonMessage.Trigger.OnClick;
		uiRightBtMsg.target = this.gameObject;
		uiRightBtMsg.functionName = "ShowRightRole";
		uiRightBtMsg.trigger = UIButtonMessage.Trigger.OnClick;
        
        DecomposeBt.target = this.gameObject;
        DecomposeBt.functionName = "CB_DeComposeRole";
        DecomposeBt.trigger = UIButtonMessage.Trigger.OnClick;
		
		UpStar.target = this.gameObject;
		UpStar.functionName = "CB_Upstar";
		UpStar.trigger = UIButtonMessage.Trigger.OnClick;
		
		// Badges are made from the shared prefab only while null, so later opens reuse them.
		// Notice sits on the upgrade button and JndNotice on the skill button.
		if (Notice == null)
		{
            Notice = Instantiate(UIIndexPanelLogic.Ins.NoticeNumberPreb) as GameObject;
			Notice.GetComponent<NoticeNumber>().SetNoticePos(obj_UpgradeBt, NoticeNumberPos.LEFTBOTTOM);
			Notice.SetActive(false);
		}
		
		if (JndNotice == null)
		{
            JndNotice = Instantiate(UIIndexPanelLogic.Ins.NoticeNumberPreb) as GameObject;
			JndNotice.GetComponent<NoticeNumber>().SetNoticePos(skillbt, NoticeNumberPos.LEFTBOTTOM);
			JndNotice.SetActive(false);
		}
		
		if (UpstarButNormal == null)
		{
			// Both atlases come from the same child sprite, so this must run before
			// SetUpStarButton first swaps the atlas.
			UpstarButNormal = UpStar.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas;
		}
		if (UpstarButGray == null)
		{
			UpstarButGray = lgAtlasMag.transGrayAtlas(UpStar.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas);
		}
		
	}
	
	public void OpenUI()
	{	
		relationshipBtn.SetActive(true);
		if (HeroBG)
		{
			HeroBG.SetActive(true);	
		}

		// IniCS must come before anything that touches the buttons, the tween components or
		// ShowInfoCS.
		IniCS();
		
		if (ConbatAndSleepButton)
		{
			ConbatAndSleepButton.SetActive(true);
		}

		// WriteMark says lgHeroDefine.inst holds a freshly picked hero. Without it the method
		// stops after turning on the background and buttons, and the panels keep whatever hero
		// they last showed.
		if (lgHeroDefine.inst.WriteMark)
		{
			OpenByHeroList = lgHeroDefine.inst.OpenByHeroList;
			ShowHeroMsg = lgHeroDefine.inst.ShowHeroMsg;
			Book_CombatPosId = lgHeroListPlanMag.Ins.Book_CombatPosId;
		}
		else
		{
			Debug.Log("OpenUI()---Show info Role data = null");
			return;
		}
		// SetShowInfo sets ShowRoledata, which the skill data, model and skill button steps below
		// all read.
		SetShowInfo();
		
		SetHeroSkillData();
		SetConbatAndSleepButton();
		if (HeroPlanLeft_UIB)
		{
			HeroPlanLeft_UIB.Play(true);
		}
		if (HeroPlanRight_UIB)
		{
			HeroPlanRight_UIB.Play(true);
		}
		
		if (!lgHeroDefine.inst.WriteMark)
		{
			Book_CombatPosId = -1;
			for (int i = 0; i < HeroCombatList.Count; i++)
			{
				if (HeroCombatList[i] == ShowRoledata)
				{
					Book_CombatPosId = i;
					break;
				}
			}
			
		}

		showRoleMgr.Ins.load3DModel(ShowRoledata, false);
		UpdataSkillBT();
		
		// The card bar is built only on the first open since the last exit.
		if (!IsInit)
		{
			InitBabyList();
			IsInit = true;
		}
		
		// The skill badge follows the player's JND: 25 turns it on, 19 turns it off. activeSelf is
		// checked first so it is only toggled on a change.
		if (dotaClient.Ins.theMe.JND >= 20)
		{
			if (JndNotice != null && !JndNotice.activeSelf)
			{
				JndNotice.SetActive(true);
			}
		}
		else
		{
			if (JndNotice != null && JndNotice.activeSelf)
			{
				JndNotice.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// An RT_CAILIAO role gets the skill button disabled with tip key DT105. Any other role turns
	/// it back on with an empty tip, so switching heroes always resets it.
	/// </summary>
	private void UpdataSkillBT()
	{
		if (ShowRoledata.prop.role_type == roleType.RT_CAILIAO)
		{
			if (skillbt != null)
			{
				btIndex_myAvatarEvent tempcs = skillbt.GetComponent<btIndex_myAvatarEvent>();
				tempcs.canuse = false;
				tempcs.tipstr = "DT105";
			}
		}
		else
		{
			if (skillbt != null)
			{
				btIndex_myAvatarEvent tempcs = skillbt.GetComponent<btIndex_myAvatarEvent>();
				tempcs.canuse = true;
				tempcs.tipstr = string.Empty;
			}
			
		}
	}
	
	#endregion
	#region QuitUIThings
	
	
	/// <summary>
	/// Full exit from the screen. Clearing WriteMark makes the next OpenUI without fresh data stop
	/// early. fromObject must handle UIReturnBack, sent through SendMessage. The card bar,
	/// evolution panel, pop-up numbers, word effects and up effect are all cleared.
	/// </summary>
	public void ReturnOnClick(GameObject fromObject)
	{
		relationshipBtn.SetActive(false);
		lgHeroDefine.inst.WriteMark = false;
		if (HeroPlanLeft_UIB)
		{
			HeroPlanLeft_UIB.Play(false);
		}
		if (HeroPlanRight_UIB)
		{
			HeroPlanRight_UIB.Play(false);
		}
		if (ConbatAndSleepButton)
		{
			ConbatAndSleepButton.SetActive(false);
		}
		if (HeroBG)
		{
			HeroBG.SetActive(false);
		}

		// An open info button is sent its own OnClick, so its panel is shut through its normal
		// click path.
		if(infoBT && infoBT.activeSelf)
		{
			infoBT.SendMessage("OnClick");
		}

		
		showRoleMgr.Ins.setVisible(false);
		
		fromObject.SendMessage("UIReturnBack");
		// With both at -1, UpdataLeftRightBt hides the arrows.
		NowShowRoleInListId = -1;
		NowShowRoleListNum = -1;
		UpdataLeftRightBt();
		// IsInit is cleared so the next OpenUI rebuilds the card bar. ShowBotButton then clears it
		// again, restores the bottom buttons and resets the scroll.
		IsInit = false;
		ClearBabyList();	
		Herolist.SetActive(false);
		ShowBotButton();
		if (EvolutionObj != null )
		{
			Destroy(EvolutionObj,0);
		}
		
		if (lgPopNumEffect.Ins != null)
		{
			lgPopNumEffect.Ins.DeleteEffect();
		}
		
		if (lgUpWordEffect.Ins != null)
		{
			lgUpWordEffect.Ins.ClearWord();
		}
		NoticeMsg.Ins.CloseUpEffect();
		
	}
	
	
	//onclick  ===>button back
	public void QuitUI()
	{
		relationshipBtn.SetActive(false);
		// When Equipment is the function being opened, only the right panel slides out and
		// everything else stays.
		if (UIIndexPanelLogic.Ins.newOpenFunc == ButtonFuncList_.Equipment)
		{
			HeroPlanRight_UIB.Play(false);
			return;
		}
		
	    // The left panel stays on screen when the next function is Player_UpLv, RelationShip or
	    // Player_UpGrade.
	    if ((HeroPlanLeft_UIB) && (UIIndexPanelLogic.Ins.newOpenFunc != ButtonFuncList_.Player_UpLv)
			&& (UIIndexPanelLogic.Ins.newOpenFunc != ButtonFuncList_.RelationShip)
			&& (UIIndexPanelLogic.Ins.newOpenFunc != ButtonFuncList_.Player_UpGrade))
		{
			HeroPlanLeft_UIB.Play(false);
		}
		if (HeroPlanRight_UIB)
		{
			HeroPlanRight_UIB.Play(false);
		}
		if (ConbatAndSleepButton)
		{
			ConbatAndSleepButton.SetActive(false);
		}
		if (HeroBG)
		{
			HeroBG.SetActive(false);
		}

		if(infoBT && infoBT.activeSelf)
		{
			infoBT.SendMessage("OnClick");
		}
		
		showRoleMgr.Ins.dontDelete = true;
		showRoleMgr.Ins.setVisible(false);
		
		NowShowRoleInListId = -1;
		NowShowRoleListNum = -1;
		UpdataLeftRightBt();
		if (EvolutionObj != null )
		{
			Destroy(EvolutionObj,0);
		}
		CloseTrainUI();
		
	}
	
	
	
	#endregion
	#region ChangeInfoThings
	
	//	获取玩家身上英雄列表
	void GetPlayerHeroList()
	{
		// Both lists are fetched again on each call, so SetShowInfo always matches against current
		// data.
		HeroCombatList = teamMgr.Ins.get_fight_babys();
		HeroListInPackage = lgHeroDefine.inst.GetHeroListInPackage();
	}
	
	//	设置面板点击英雄信息
	public void SetShowInfo()
	{	
		//	取得玩家身上英雄列表
		GetPlayerHeroList();
	
		//	用list 中的英雄id取的英雄数据
		bool tempFind = false;
		// The package is searched first by real_Id. The fight list is searched only if that fails,
		// with its null slots skipped.
		for (int i = 0; i < HeroListInPackage.Count; i++)
		{
			if (HeroListInPackage[i].prop.real_id == ShowHeroMsg.real_Id)
			{
				ShowRoledata = HeroListInPackage[i];
				tempFind = true;
				break;
			}
		}
		if (!tempFind)
		{
			for (int i = 0; i < HeroCombatList.Count; i++)
			{
				if (HeroCombatList[i] == null)
				{
					continue;
				}
				if (HeroCombatList[i].prop.real_id == ShowHeroMsg.real_Id)
				{
					ShowRoledata = HeroCombatList[i];
					tempFind = true;
					break;
				}
			}
		}
		
		//英雄Info 信息及数据
		if (ShowRoledata != null)
		{
			
			
			ShowInfoCS.SetShowThisRoleInfo(ShowInfoRoleType_.RoleHero, ShowRoledata);
			SetUpStarButton();
		}
		
		
		
	}
	
	//	设置Skill 数据
	private void SetHeroSkillData()
	{	
		if (HeroSkillMagCS)
		{
			HeroSkillMagCS.SetShowHeroMsg(ShowHeroMsg);
		}
		
	}
	
	//	设置出战和休息⃣️按钮
	private void SetConbatAndSleepButton()
	{
		if (ShowHeroMsg.thisState == HeroState_.Combat)
		{
			SleepButton.SetActive(true);
			ConbatButton.SetActive(false);
		}
		else if (ShowHeroMsg.thisState == HeroState_.Sleep)
		{
			SleepButton.SetActive(false);
			ConbatButton.SetActive(true);
		}
		else
		{
			Debug.Log("SetShowInfo()--- ShowHeroMsg.thisState ERROR--");
			return;
		}
		
	}
	
	//	The fight and rest buttons: the hero list's, for the hero shown (its cards send the same, lgHeroListPlanMag.AddOneHeroToListPlan):
	//	to fight, back on the list, whose team window takes it; to rest, here, whose buttons the reply redraws (the list
	//	is hidden under this screen)
	public void CB_Combat() { UIIndexPanelLogic.Ins.SetCurState(6); lgHeroListPlanMag.Ins.CB_Combat(ShowHeroMsg); }
	public void CB_Sleep()
	{
		lgHeroListPlanMag.Ins.CB_Sleep(ShowHeroMsg);
		// babyPackMgr keeps this object and method name and calls UpdateSleepState with the hero's
		// real_Id when the rest reply arrives.
		babyPackMgr.Ins.BabyObj = gameObject;
		babyPackMgr.Ins.BabyFun = "UpdateSleepState";
	}
	/// <summary>
	/// real_Id is not read; the shown hero is marked Sleep, the buttons swap, and UpdataDecomposeBt
	/// reveals decompose because the role is now resting.
	/// </summary>
	void UpdateSleepState(int real_Id)
	{
		ShowHeroMsg.thisState = HeroState_.Sleep;
		SetConbatAndSleepButton();
		UpdataDecomposeBt();
	}

	//	检查出战面板中是否有空
	int CheckHasNullInHeroCombatList()
	{
		for (int i = 0; i < HeroCombatList.Count ; i++)
		{
			if (HeroCombatList[i] == null)
			{
				return i;
			}
		}
		return (-1);
	}
	
	//	-----------------------------------------------选择出战位置
	void OpenChooseCombatPosPlan()
	{
		if (ChooseCombatPos_obj)
		{
			ChooseCombatPos_obj.SetActive(true);	
		}
		if (Pos0Button)
		{
			Pos0Button.target = this.gameObject;
			Pos0Button.functionName = "ChoosePos0";
			Pos0Button.trigger = UIButtonMessage.Trigger.OnClick;
		}
		if (Pos1Button)
		{
			Pos1Button.target = this.gameObject;
			Pos1Button.functionName = "ChoosePos1";
			Pos1Button.trigger = UIButtonMessage.Trigger.OnClick;
		}
		if (Pos2Button)
		{
			Pos2Button.target = this.gameObject;
			Pos2Button.functionName = "ChoosePos2";
			Pos2Button.trigger = UIButtonMessage.Trigger.OnClick;
		}
		if (Pos3Button)
		{
			Pos3Button.target = this.gameObject;
			Pos3Button.functionName = "ChoosePos3";
			Pos3Button.trigger = UIButtonMessage.Trigger.OnClick;
		}
		if (CloseButton)
		{
			CloseButton.target = this.gameObject;
			CloseButton.functionName = "NoChoosePos";
			CloseButton.trigger = UIButtonMessage.Trigger.OnClick;
		}
		
		// Slots 0 to 2 are read below once the list holds 3 entries; slot 3 only when it holds a
		// fourth.
		if (HeroCombatList != null && HeroCombatList.Count > 2)
		{
			if (Pos0Icon)
			{
				if (HeroCombatList[0] != null)
				{
					Pos0Icon.atlas = lgAtlasMag.inst.GetThisAtlas(HeroCombatList[0].prop.icon_atlas);
					Pos0Icon.spriteName = HeroCombatList[0].prop.icon_spriteName;
					
					// The atlas names come from entry 0 of each quality table and the sprites from
					// the hero's quality entry. The name colour table is read at quality-1, so
					// quality counts from 1 there: quality 3 uses sprite entry 3 and colour entry
					// 2.
					string BG = equipDefine.HeroQuality_Head_Bottom[0];
					string FG = equipDefine.HeroQuality_Head_Bottom[HeroCombatList[0].prop.quality];
					string BG_Edge = equipDefine.HeroQuality_Head_Edge[0];
					string FG_Edge = equipDefine.HeroQuality_Head_Edge[HeroCombatList[0].prop.quality];
					
					Pos0IconBG.atlas = lgAtlasMag.inst.GetThisAtlas(BG);
					Pos0IconBG.spriteName = FG;
					Pos0IconFG.atlas = lgAtlasMag.inst.GetThisAtlas(BG_Edge);
					Pos0IconFG.spriteName = FG_Edge;
					
					Pos0Level.text = "Lv." + HeroCombatList[0].lvl.ToString();
					Pos0Name.text = UIStringMag.inst.UI_QualityFrontColor[HeroCombatList[0].prop.quality-1] + HeroCombatList[0].NickName;
				}
				else
				{
					// An empty slot only clears its icon; its frame, level and name keep what they
					// showed before.
					Pos0Icon.atlas = null;
					Pos0Icon.spriteName = string.Empty;
				}
			}
			
			if (Pos1Icon)
			{
				if (HeroCombatList[1] != null)
				{
					Pos1Icon.atlas = lgAtlasMag.inst.GetThisAtlas(HeroCombatList[1].prop.icon_atlas);
					Pos1Icon.spriteName = HeroCombatList[1].prop.icon_spriteName;
					
					string BG = equipDefine.HeroQuality_Head_Bottom[0];
					string FG = equipDefine.HeroQuality_Head_Bottom[HeroCombatList[1].prop.quality];
					string BG_Edge = equipDefine.HeroQuality_Head_Edge[0];
					string FG_Edge = equipDefine.HeroQuality_Head_Edge[HeroCombatList[1].prop.quality];
					
					Pos1IconBG.atlas = lgAtlasMag.inst.GetThisAtlas(BG);
					Pos1IconBG.spriteName = FG;
					Pos1IconFG.atlas = lgAtlasMag.inst.GetThisAtlas(BG_Edge);
					Pos1IconFG.spriteName = FG_Edge;
					
					Pos1Level.text = "Lv." + HeroCombatList[1].lvl.ToString();
					Pos1Name.text = UIStringMag.inst.UI_QualityFrontColor[HeroCombatList[1].prop.quality-1] + HeroCombatList[1].NickName;
				}
				else
				{
					Pos1Icon.atlas = null;
					Pos1Icon.spriteName = string.Empty;
				}
			}
			
			if (Pos2Icon)
			{
				if (HeroCombatList[2] != null)
				{	
					Pos2Icon.atlas = lgAtlasMag.inst.GetThisAtlas(HeroCombatList[2].prop.icon_atlas);
					Pos2Icon.spriteName = HeroCombatList[2].prop.icon_spriteName;
					
					string BG = equipDefine.HeroQuality_Head_Bottom[0];
					string FG = equipDefine.HeroQuality_Head_Bottom[HeroCombatList[2].prop.quality];
					string BG_Edge = equipDefine.HeroQuality_Head_Edge[0];
					string FG_Edge = equipDefine.HeroQuality_Head_Edge[HeroCombatList[2].prop.quality];
					
					Pos2IconBG.atlas = lgAtlasMag.inst.GetThisAtlas(BG);
					Pos2IconBG.spriteName = FG;
					Pos2IconFG.atlas = lgAtlasMag.inst.GetThisAtlas(BG_Edge);
					Pos2IconFG.spriteName = FG_Edge;
					
					Pos2Level.text = "Lv." + HeroCombatList[2].lvl.ToString();
					Pos2Name.text = UIStringMag.inst.UI_QualityFrontColor[HeroCombatList[2].prop.quality-1] + HeroCombatList[2].NickName;
				}
				else
				{
					Pos2Icon.atlas = null;
					Pos2Icon.spriteName = string.Empty;
				}
			}
			
			if (Pos3Icon && HeroCombatList.Count > 3)
			{
				if (HeroCombatList[3] != null)
				{
					Pos3Icon.atlas = lgAtlasMag.inst.GetThisAtlas(HeroCombatList[3].prop.icon_atlas);
					Pos3Icon.spriteName = HeroCombatList[3].prop.icon_spriteName;
					
					string BG = equipDefine.HeroQuality_Head_Bottom[0];
					string FG = equipDefine.HeroQuality_Head_Bottom[HeroCombatList[3].prop.quality];
					string BG_Edge = equipDefine.HeroQuality_Head_Edge[0];
					string FG_Edge = equipDefine.HeroQuality_Head_Edge[HeroCombatList[3].prop.quality];
					
					Pos3IconBG.atlas = lgAtlasMag.inst.GetThisAtlas(BG);
					Pos3IconBG.spriteName = FG;
					Pos3IconFG.atlas = lgAtlasMag.inst.GetThisAtlas(BG_Edge);
					Pos3IconFG.spriteName = FG_Edge;
					
					Pos3Level.text = "Lv." + HeroCombatList[3].lvl.ToString();
					Pos3Name.text = UIStringMag.inst.UI_QualityFrontColor[HeroCombatList[3].prop.quality-1] + HeroCombatList[3].NickName;
				}
				else
				{
					Pos3Icon.atlas = null;
					Pos3Icon.spriteName = string.Empty;
				}
			}
		}
		else
		{
			Debug.Log("HeroCombatList ERROR");
		}
		
	}
	
	public void ChoosePos0()
	{	
		// Each slot button plays the same click sound, then passes its slot index to ChoosePos.
		SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);
		ChoosePos(0);
	}
	public void ChoosePos1()
	{
		SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);
		ChoosePos(1);	
	}
	public void ChoosePos2()
	{
		SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);
		ChoosePos(2);	
	}
	public void ChoosePos3()
	{
		SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);
		ChoosePos(3);	
	}
	void ChoosePos(int posid)
	{
			
	}
	/// <summary>
	/// Plays the click sound and hides the picker without choosing.
	/// </summary>
	public void NoChoosePos()
	{	
		SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);
		if (ChooseCombatPos_obj)
		{
			ChooseCombatPos_obj.SetActive(false);
		}
		
	}
	
	#endregion
	#region TrainUI
	/// <summary>
	/// The player's own role trains as MASTER and any other hero as BABY, decided by comparing
	/// real_Id with theMe. The trainer calls SetShowInfo on this object by name to refresh
	/// afterwards. If myLvlUpMag is unset, only the empty panel is shown.
	/// </summary>
	public void OpenTrainUI()
	{
		TrainObj.SetActive(true);
		if (myLvlUpMag != null && ShowHeroMsg.real_Id != dotaClient.Ins.theMe.prop.real_id)
		{
			myLvlUpMag.OpenTrainUI((int)upType.BABY, ShowRoledata, this.gameObject,"SetShowInfo");
		}
		else if (myLvlUpMag != null && ShowHeroMsg.real_Id == dotaClient.Ins.theMe.prop.real_id)
		{
			myLvlUpMag.OpenTrainUI((int)upType.MASTER, ShowRoledata,this.gameObject,"SetShowInfo");
		}
	}
	public void CloseTrainUI()
	{
		TrainObj.SetActive(false);
	}
	#endregion
	
	#region UpgradeUI
	/// <summary>
	/// RT_CAILIAO roles are refused with DT96 before any sound plays. RT_BABY and RT_NORMAL_MONSTER
	/// open the evolution panel only below top quality and otherwise get DT39. Every other role
	/// type always opens it. The panel is parented under EvolutionRoot with its local scale and
	/// position reset. It calls DestoryEvolution to close and UpdateRoleInfo after a change.
	/// </summary>
	private void ShowUpgradeUI()
	{
		if (ShowRoledata.prop.role_type == roleType.RT_CAILIAO)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab("DT96",0);
			return;
		}
		
		SoundMag.Ins.Play("CUI1", false, PlayType.PT_Effect);

		if (ShowRoledata.prop.role_type == roleType.RT_BABY)
		{
			if (!ShowRoledata.is_top_quality())
			{
				EvolutionObj = Instantiate(EvolutionPrefab) as GameObject;
				EvolutionObj.transform.parent = EvolutionRoot.transform;
				EvolutionObj.transform.localScale = Vector3.one;
				EvolutionObj.transform.localPosition = Vector3.zero;
				EvolutionObj.GetComponent<EvolutionMag>().SetRoleInfo(ShowRoledata);
				EvolutionObj.GetComponent<EvolutionMag>().SetCloseCallback(DestoryEvolution);
				EvolutionObj.GetComponent<EvolutionMag>().SetEvolutionUpdate(UpdateRoleInfo);
			}
			else
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT39",0);
				return;
			}
		}
		else if (ShowRoledata.prop.role_type == roleType.RT_NORMAL_MONSTER)
		{
			if (!ShowRoledata.is_top_quality())
			{
				EvolutionObj = Instantiate(EvolutionPrefab) as GameObject;
				EvolutionObj.transform.parent = EvolutionRoot.transform;
				EvolutionObj.transform.localScale = Vector3.one;
				EvolutionObj.transform.localPosition = Vector3.zero;
				EvolutionObj.GetComponent<EvolutionMag>().SetRoleInfo(ShowRoledata);
				EvolutionObj.GetComponent<EvolutionMag>().SetCloseCallback(DestoryEvolution);
				EvolutionObj.GetComponent<EvolutionMag>().SetEvolutionUpdate(UpdateRoleInfo);
			}
			else
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT39",0);
				return;
			}
		}
		else
		{
			EvolutionObj = Instantiate(EvolutionPrefab) as GameObject;
			EvolutionObj.transform.parent = EvolutionRoot.transform;
			EvolutionObj.transform.localScale = Vector3.one;
			EvolutionObj.transform.localPosition = Vector3.zero;
			EvolutionObj.GetComponent<EvolutionMag>().SetRoleInfo(ShowRoledata);
			EvolutionObj.GetComponent<EvolutionMag>().SetCloseCallback(DestoryEvolution);
			EvolutionObj.GetComponent<EvolutionMag>().SetEvolutionUpdate(UpdateRoleInfo);
		}
	}
	
	/// <summary>
	/// Hands the panel's scale tween to ClosePanelCallBack, so the object is destroyed only after
	/// its close animation, in CloseEvolutionPanelCallback.
	/// </summary>
	public void DestoryEvolution()
	{
		UITweener ut = EvolutionObj.transform.FindChild("Panel_RoleUpgrade").GetComponent<TweenScale>();
		UIIndexPanelLogic.Ins.ClosePanelCallBack(ut,CloseEvolutionPanelCallback);
	}
	
	void CloseEvolutionPanelCallback(UITweener tween)
	{
		EvolutionObj.SetActive(false);
		// Detaching first takes it out of EvolutionRoot's children at once, since Unity's Destroy
		// takes effect only at the end of the frame.
		EvolutionObj.transform.parent = null;
		Destroy(EvolutionObj);
	}
	
	#endregion
	
	/// <summary>
	/// Full refresh after the role itself changed. The lists are fetched again, skills and model
	/// are redrawn, and the matching card and upgrade badge are updated.
	/// </summary>
	public void UpdateRoleInfo()
	{
		SetShowInfo();
		
		SetHeroSkillData();
		
		showRoleMgr.Ins.load3DModel(ShowRoledata,false);
		
		NeedChangePostiton = false;
		
		UpdateTheBabyHead();
		
		ShowUpGradeNotice();
	}
	
	
	#region Left/Right
	
	/// <summary>
	/// Sorts the hero list through lgHeroListPlanMag and finds the shown hero's index for the
	/// arrows. If the hero is not found, the previous index stays.
	/// </summary>
	void IniShowRoleList()
	{
		if (ShowRoledata == null)
		{
			return;
		}
		
		lgHeroListPlanMag.Ins.UpdataSort();
		HeroListSort = lgHeroListPlanMag.Ins.GetHeroListSort();
		
		NowShowRoleListNum = HeroListSort.Count;
		
		for (int i = 0; i < NowShowRoleListNum; i++)
		{
			if (ShowRoledata == HeroListSort[i])
			{
				NowShowRoleInListId = i;
				break;
			}
		}
		UpdataLeftRightBt();
	}
	
	
	/// <summary>
	/// Wraps from the first entry to the last: with 5 heroes, index 0 becomes 4. HeroListSort must
	/// already be filled.
	/// </summary>
	public void ShowLeftRole()
	{
		NowShowRoleInListId--;
		if (NowShowRoleInListId < 0)
		{
			NowShowRoleInListId = NowShowRoleListNum -1;
		}
		ShowRoledata = HeroListSort[NowShowRoleInListId];
		ShowHeroMsg.real_Id = ShowRoledata.prop.real_id;
		ShowHeroMsg.Posid = NowShowRoleInListId;
		lgHeroDefine.inst.ShowHeroMsg = ShowHeroMsg;
		
		UpdataNewRole();
	}
	
	public void ShowRightRole()
	{
		// Wraps from the last entry to the first: with 5 heroes, index 4 becomes 0.
		NowShowRoleInListId++;
		if (NowShowRoleInListId >= NowShowRoleListNum)
		{
			NowShowRoleInListId = 0;
		}
		ShowRoledata = HeroListSort[NowShowRoleInListId];
		ShowHeroMsg.real_Id = ShowRoledata.prop.real_id;
		ShowHeroMsg.Posid = NowShowRoleInListId;
		lgHeroDefine.inst.ShowHeroMsg = ShowHeroMsg;
		UpdataNewRole();
	}
	/// <summary>
	/// Redraws for a hero taken from a list already in memory, so the player's lists are not
	/// fetched again as SetShowInfo would.
	/// </summary>
	private void UpdataNewRole()
	{	
		ShowInfoCS.SetShowThisRoleInfo(ShowInfoRoleType_.RoleHero, ShowRoledata);
		SetHeroSkillData();
		showRoleMgr.Ins.load3DModel(ShowRoledata, false);
		UpdataSkillBT();
	}
	private void UpdataLeftRightBt()
	{
		// Arrows are hidden for a list of 0 or 1 heroes and for the -1 left after the screen
		// closes.
		if (NowShowRoleListNum <= 1)
		{
			uiLeftBtMsg.gameObject.SetActive(false);
			uiRightBtMsg.gameObject.SetActive(false);
		}
		else
		{
			uiLeftBtMsg.gameObject.SetActive(true);
			uiRightBtMsg.gameObject.SetActive(true);
		}
	}
	
	#endregion
	#region BabyList
	
	private void InitBabyList()
	{
		// The bar is turned on before the null check, so it shows, though empty, when no hero was
		// resolved.
		Herolist.SetActive(true);
		babylist.Clear();
		if (ShowRoledata == null)
		{
			return;
		}
		
		lgHeroListPlanMag.Ins.UpdataSort();
		babylist.AddRange(lgHeroListPlanMag.Ins.GetHeroListSort());
		// CreateBabyList builds only into an empty BabyCardList, so the old cards are cleared
		// first.
		ClearBabyList();
		CreateBabyList();
		ClearBotButton();
		ShowActive(ShowRoledata.prop.real_id);
		if (NeedChangePostiton)
		{
			ResetPosition(ShowRoledata.prop.real_id);
			NeedChangePostiton = false;
		}
		
		// The star-up effect shows when the hero is not at max stars and its soul reaches the
		// star-up cost: soul 30 against a cost of 30 shows it, and 29 does not.
		if (!ShowRoledata.Is_Max_stat() && ShowRoledata.soul >= ShowRoledata.get_star_up_need())
		{
			if(UpstarEffect)
			{
				UpstarEffect.SetActive(true);
			}
		}
		else
		{
			if(UpstarEffect)
			{
				UpstarEffect.SetActive(false);
			}
		}
		ShowUpGradeNotice();
	}
	
	/// <summary>
	/// Card i goes under BabyGrid at x = 90·i, so the fourth card, i = 3, sits at 270. Each card's
	/// own UIButtonMessage calls ChangeHeroInfo on the card. The card is then told to call
	/// ChoseBaby on this object, passing its message.
	/// </summary>
	private void CreateBabyList()
	{
		if (BabyCardList.Count == 0)
		{
			for (int i = 0; i < babylist.Count; i++)
			{
				GameObject babyItem = Instantiate(BabyPrefeb) as GameObject;
				babyItem.name = "babyitem" + i.ToString();
				babyItem.transform.parent = BabyGrid.transform;
				babyItem.transform.localPosition = new Vector3(90f * i, 0f, 0f);
				babyItem.transform.localScale = Vector3.one;
				
				normalRoleBase BabyTemp = babylist[i];
				UIButtonMessage itemMsg = babyItem.AddComponent<UIButtonMessage>();
				itemMsg.functionName = "ChangeHeroInfo";
				itemMsg.trigger = UIButtonMessage.Trigger.OnClick;
				itemMsg.target = babyItem;
				
				string BottomAtlas = equipDefine.HeroQuality_Head_Bottom[0];
				string BottomSprite = equipDefine.HeroQuality_Head_Bottom[BabyTemp.prop.quality];
				string BottomBG_Edge = equipDefine.HeroQuality_Head_BG_Edge[0];
				string Botton_Edge = equipDefine.HeroQuality_Head_BG_Edge[BabyTemp.prop.quality];
				
				lgHeroCardMag cardMag = babyItem.GetComponent<lgHeroCardMag>();
				cardMag.Init(BabyTemp.nickName,BabyTemp.prop.quality,BabyTemp.lvl,BabyTemp.prop.real_id,i,
				             BabyTemp.prop.icon_atlas,BabyTemp.prop.icon_spriteName,BottomAtlas,BottomSprite,BottomBG_Edge,Botton_Edge);
				cardMag.SetChangeHeroInfo(this.gameObject, "ChoseBaby");
				cardMag.SetStars(BabyTemp.star);
				cardMag.CheckUp(BabyTemp);
				BabyCardList.Add(babyItem);
			}
		}
	}
	
	/// <summary>
	/// Destroy only queues the objects, but the list is emptied at once, so a following
	/// CreateBabyList rebuilds in the same frame.
	/// </summary>
	private void ClearBabyList()
	{
		for (int i = 0; i < BabyCardList.Count; i++)
		{
			Destroy(BabyCardList[i], 0);
		}
		BabyCardList.Clear();
	}
	
	public void ClearBotButton()
	{
		// The bottom buttons are hidden while the card bar is up; ShowBotButton turns them back
		// on.
		if (BottonButton.Length != 0)
		{
			for (int i = 0; i < BottonButton.Length; i++)
			{
				BottonButton[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Hides the card bar and left panel, closes any open star-up panel and hides the model.
	/// </summary>
	public void HideBotHead()
	{
		ClearBabyList();
		Herolist.SetActive(false);
		ShowBotButton();
		if (HeroPlanLeft_UIB!=null)
		{
			HeroPlanLeft_UIB.Play(false);
		}
		if (UpStarMag.Ins != null)
		{
			UpStarMag.Ins.Quit();
		}
		showRoleMgr.Ins.setVisible(false);
	}
	
	public void ShowBotButton()
	{
		// Empties the bar's data and cards, resets the scroll to the start and clears IsInit, so
		// the next OpenUI builds a new bar.
		babylist.Clear();
		ClearBabyList();
		Herolist.SetActive(false);
		PositionBar.scrollValue = 0;
		IsInit = false;
		if (BottonButton.Length != 0)
		{
			for (int i = 0; i < BottonButton.Length; i++)
			{
				BottonButton[i].SetActive(true);
			}
		}
        if (HeroPlanLeft_UIB)
        {
            HeroPlanLeft_UIB.Play(false);
        }
        if (HeroPlanRight_UIB)
        {
            HeroPlanRight_UIB.Play(false);
        }
	}
	
	/// <summary>
	/// Deferred half of ChoseBaby, called by name through EatExpProxy; it reads the clicked card
	/// from _CbMsg. The last entry of OpenFunList names the open panel to refresh, so that list
	/// must not be empty. The EatExpProxy callback is cleared at the end so it does not fire again.
	/// </summary>
	public void ChoseBabyRightNow()
	{
		for (int i = 0; i < babylist.Count; i++)
		{
			if (_CbMsg.real_Id == babylist[i].prop.real_id)
			{
				ShowRoledata = babylist[i];
				ShowActive(ShowRoledata.prop.real_id);
				ShowHeroMsg.real_Id = ShowRoledata.prop.real_id;
				ShowHeroMsg.Posid = i;
				lgHeroDefine.inst.ShowHeroMsg = ShowHeroMsg;
				break;
			}
		}	
		
		lgMusicPlayMag.inst.PlayThisBabyMusic(ShowRoledata.prop.s_hujiao);
		UpdataNewRole();
		SetUpStarButton();
		if (UIIndexPanelLogic.Ins.OpenFunList[UIIndexPanelLogic.Ins.OpenFunList.Count - 1] == ButtonFuncList_.HeroSkill)
		{
			HeroSkillMagCS.ChoseBabyHeadInfo();
		}
		
		if (UIIndexPanelLogic.Ins.OpenFunList[UIIndexPanelLogic.Ins.OpenFunList.Count - 1] == ButtonFuncList_.Player_UpGrade)
		{
			UpGradeMag.Ins.ChoseHeadChangeInfo();
		}
		
		if (UIIndexPanelLogic.Ins.OpenFunList[UIIndexPanelLogic.Ins.OpenFunList.Count - 1] == ButtonFuncList_.RelationShip)
		{
			RelationshipMag.Ins.ChoseBabyHeadInfo();
		}
		
		if (UIIndexPanelLogic.Ins.OpenFunList[UIIndexPanelLogic.Ins.OpenFunList.Count - 1] == ButtonFuncList_.Player_UpLv)
		{
			if (ShowRoledata.prop.real_id == dotaClient.Ins.theMe.prop.real_id)
			{
				lgTrainMag.Ins.OpenTrainUI((int)upType.MASTER, ShowRoledata, "SetShowInfo");
			}
			else if (ShowRoledata.prop.real_id != dotaClient.Ins.theMe.prop.real_id)
			{
				lgTrainMag.Ins.OpenTrainUI((int)upType.BABY, ShowRoledata, "SetShowInfo");
			}
		}
		
		if (lgPopNumEffect.Ins != null)
		{
			lgPopNumEffect.Ins.DeleteEffect();
		}
		
		if (lgUpWordEffect.Ins != null)
		{	
			lgUpWordEffect.Ins.ClearWord();
		}
		
		if (lgTrainMag.Ins != null && lgTrainMag.Ins.LvlUpAnimation != null)
		{			
			lgTrainMag.Ins.LvlUpAnimation.SetActive(false);
			lgTrainMag.Ins.LvlUpWord.SetActive(false);
		}
		
		
		if (!ShowRoledata.Is_Max_stat() && ShowRoledata.soul >= ShowRoledata.get_star_up_need())
		{
			if(UpstarEffect)
			{
				UpstarEffect.SetActive(true);
			}
		}
		else
		{
			if(UpstarEffect)
			{
				UpstarEffect.SetActive(false);
			}
		}
		ShowUpGradeNotice();
		
		UpdateHeadRedPoint(ShowRoledata);
		NoticeMsg.Ins.CloseUpEffect();
		
		EatExpProxy.Ins.CB_Obj = null;	
		EatExpProxy.Ins.CB_Fun = string.Empty;
	}
	
	/// <summary>
	/// EatExpProxy.ask_all_eat_exp gates the switch. A nonzero return switches at once. A return of
	/// 0 stores this object and "ChoseBabyRightNow" on EatExpProxy, which runs the switch later
	/// from _CbMsg. If no card matches, ShowRoledata stays and the refresh steps still run for it.
	/// </summary>
	public void ChoseBaby(HeroCard_CBMsg this_CbMsg)
	{
		_CbMsg = this_CbMsg;
		int Need_a = EatExpProxy.Ins.ask_all_eat_exp();	
		if (Need_a != 0)
		{
			for (int i = 0; i < babylist.Count; i++)
			{
				if (this_CbMsg.real_Id == babylist[i].prop.real_id)
				{
					ShowRoledata = babylist[i];
					ShowActive(ShowRoledata.prop.real_id);
					ShowHeroMsg.real_Id = ShowRoledata.prop.real_id;
					ShowHeroMsg.Posid = i;
					lgHeroDefine.inst.ShowHeroMsg = ShowHeroMsg;
					break;
				}
			}
			
			lgMusicPlayMag.inst.PlayThisBabyMusic(ShowRoledata.prop.s_hujiao);
			UpdataNewRole();
			SetUpStarButton();
			// Only the panel on top of OpenFunList is told about the new hero: skills, upgrade,
			// relationship, training or equipment.
			if (UIIndexPanelLogic.Ins.OpenFunList[UIIndexPanelLogic.Ins.OpenFunList.Count - 1] == ButtonFuncList_.HeroSkill)
			{
				HeroSkillMagCS.ChoseBabyHeadInfo();
			}
			
			if (UIIndexPanelLogic.Ins.OpenFunList[UIIndexPanelLogic.Ins.OpenFunList.Count - 1] == ButtonFuncList_.Player_UpGrade)
			{
				UpGradeMag.Ins.ChoseHeadChangeInfo();
			}
			
			if (UIIndexPanelLogic.Ins.OpenFunList[UIIndexPanelLogic.Ins.OpenFunList.Count - 1] == ButtonFuncList_.RelationShip)
			{
				RelationshipMag.Ins.ChoseBabyHeadInfo();
			}
			
			if (UIIndexPanelLogic.Ins.OpenFunList[UIIndexPanelLogic.Ins.OpenFunList.Count - 1] == ButtonFuncList_.Player_UpLv)
			{
				if (ShowRoledata.prop.real_id == dotaClient.Ins.theMe.prop.real_id)
				{
					lgTrainMag.Ins.OpenTrainUI((int)upType.MASTER, ShowRoledata, "SetShowInfo");
				}
				else if (ShowRoledata.prop.real_id != dotaClient.Ins.theMe.prop.real_id)
				{
					lgTrainMag.Ins.OpenTrainUI((int)upType.BABY, ShowRoledata, "SetShowInfo");
				}
			}
			
			if (UIIndexPanelLogic.Ins.OpenFunList[UIIndexPanelLogic.Ins.OpenFunList.Count - 1] == ButtonFuncList_.Equipment)
			{
				Panel_Equipment.Ins.ChangeBaby();
			}
			
			if (lgPopNumEffect.Ins != null)
			{
				lgPopNumEffect.Ins.DeleteEffect();
			}
			
			if (lgUpWordEffect.Ins != null)
			{
				lgUpWordEffect.Ins.ClearWord();
			}
			
			if (lgTrainMag.Ins != null && lgTrainMag.Ins.LvlUpAnimation != null)
			{			
				lgTrainMag.Ins.LvlUpAnimation.SetActive(false);
				lgTrainMag.Ins.LvlUpWord.SetActive(false);
			}
			
			
			if (!ShowRoledata.Is_Max_stat() && ShowRoledata.soul >= ShowRoledata.get_star_up_need())
			{
				if(UpstarEffect)
				{
					UpstarEffect.SetActive(true);
				}
			}
			else
			{
				if(UpstarEffect)
				{
					UpstarEffect.SetActive(false);
				}
			}
			ShowUpGradeNotice();
			
			UpdateHeadRedPoint(ShowRoledata);
			NoticeMsg.Ins.CloseUpEffect();
		}
		else
		{
			EatExpProxy.Ins.CB_Obj = this.gameObject;	
			EatExpProxy.Ins.CB_Fun = "ChoseBabyRightNow";
		}
		
		
	}
	
	/// <summary>
	/// Two passes: every card is unhighlighted, then only the first card with a matching Real_Id is
	/// highlighted.
	/// </summary>
	private void ShowActive(int real_id)
	{
		for(int i = 0; i < BabyCardList.Count; i++)
		{
			BabyCardList[i].GetComponent<lgHeroCardMag>().ShowActive(false);
		}
		
		for(int i = 0; i < BabyCardList.Count; i++)
		{
			if(real_id == BabyCardList[i].GetComponent<lgHeroCardMag>().Real_Id)
			{
				BabyCardList[i].GetComponent<lgHeroCardMag>().ShowActive(true);
				break;
			}
		}
	}
	
	/// <summary>
	/// temp is the hero's 1-based place in babylist, or 0 when NeedChangePostiton is false. PageNum
	/// is the bar width in 88-unit steps minus 2; the int cast applies to scale.x before the
	/// division. With scale.x 880, PageNum is 8. For 20 heroes: index 1 gives temp 2, below 8, so
	/// scroll 0. Index 11 gives temp 12, within 8 to 12, so scroll 12/20 = 0.6. Index 15 gives temp
	/// 16, over 12, so scroll 1.
	/// </summary>
	private void ResetPosition(int real_Id)
	{
		int temp = 0;
		if (NeedChangePostiton)
		{
			for (int i = 0; i < babylist.Count; i++)
			{
				if (real_Id == babylist[i].prop.real_id)
				{
					temp = i+1;
					break;
				}
			}
		}
		
		int PageNum = (int)BottonLong.transform.localScale.x /88 - 2 ;
		float positionTemp = 0f;
		if (temp < PageNum)
		{
			PositionBar.scrollValue = 0f;
		}
		else if (temp > (babylist.Count - PageNum))
		{
			PositionBar.scrollValue = 1f;
		}
		else if (temp >= PageNum && temp <= (babylist.Count - PageNum)) 
		{
			positionTemp = (float )temp / babylist.Count;
			PositionBar.scrollValue = positionTemp;
		}		
	}
	
	/// <summary>
	/// The upgrade badge shows only when the role is below top quality and Is_Can_Upgrade is true.
	/// </summary>
	private void ShowUpGradeNotice()
	{
		if (!ShowRoledata.is_top_quality() && ShowRoledata.Is_Can_Upgrade())
		{
			if (Notice)
			{
				Notice.SetActive(true);
			}
		}
		else
		{
			if (Notice)
			{
				Notice.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Takes the fresh role from babyPackMgr's list by real_Id, with the player's own role taking
	/// priority. It then re-inits the matching card's text, icons, stars and red point, keeping the
	/// card's index.
	/// </summary>
	private void UpdateTheBabyHead()
	{
		normalRoleBase BabyTemp = null;
		for (int i = 0; i < babyPackMgr.Ins.list_baby_SB.Count; i++)
		{
			if (ShowHeroMsg.real_Id == babyPackMgr.Ins.list_baby_SB[i].prop.real_id)
			{
				BabyTemp = babyPackMgr.Ins.list_baby_SB[i];
				break;
			}
		}
		if (ShowHeroMsg.real_Id == dotaClient.Ins.theMe.prop.real_id)
		{
			BabyTemp = dotaClient.Ins.theMe;
		}
		
		for (int i = 0; i < BabyCardList.Count; i++)
		{
			if (BabyTemp != null && BabyTemp.prop.real_id == BabyCardList[i].GetComponent<lgHeroCardMag>().Real_Id)
			{
				string BottomAtlas = equipDefine.HeroQuality_Head_Bottom[0];
				string BottomSprite = equipDefine.HeroQuality_Head_Bottom[BabyTemp.prop.quality];
				string BottomBG_Edge = equipDefine.HeroQuality_Head_BG_Edge[0];
				string Botton_Edge = equipDefine.HeroQuality_Head_BG_Edge[BabyTemp.prop.quality];
				
				BabyCardList[i].GetComponent<lgHeroCardMag>().Init(BabyTemp.nickName,BabyTemp.prop.quality,BabyTemp.lvl,BabyTemp.prop.real_id,i,
				                                                   BabyTemp.prop.icon_atlas,BabyTemp.prop.icon_spriteName,BottomAtlas,BottomSprite,BottomBG_Edge,Botton_Edge);
				
				BabyCardList[i].GetComponent<lgHeroCardMag>().SetStars(BabyTemp.star);
				BabyCardList[i].GetComponent<lgHeroCardMag>().CheckUp(BabyTemp);
				break;
			}
		}
		
		BabyTemp = null;
	}
	/// <summary>
	/// Re-inits only the card's text and icons for the given role; stars and red point are left as
	/// they are.
	/// </summary>
	public void UpdateHeadlvl(normalRoleBase temp)
	{
		for (int i = 0; i < BabyCardList.Count; i++)
		{
			if (temp != null && temp.prop.real_id == BabyCardList[i].GetComponent<lgHeroCardMag>().Real_Id)
			{
				string BottomAtlas = equipDefine.HeroQuality_Head_Bottom[0];
				string BottomSprite = equipDefine.HeroQuality_Head_Bottom[temp.prop.quality];
				string BottomBG_Edge = equipDefine.HeroQuality_Head_BG_Edge[0];
				string Botton_Edge = equipDefine.HeroQuality_Head_BG_Edge[temp.prop.quality];
				
				BabyCardList[i].GetComponent<lgHeroCardMag>().Init(temp.nickName,temp.prop.quality,temp.lvl,temp.prop.real_id,i,
				                                                   temp.prop.icon_atlas,temp.prop.icon_spriteName,BottomAtlas,BottomSprite,BottomBG_Edge,Botton_Edge);
				break;
			}
		}
	}
	/// <summary>
	/// Refreshes only the red point of the matching card; a null role changes nothing.
	/// </summary>
	public void UpdateHeadRedPoint(normalRoleBase Temp)
	{
		for (int i = 0; i < BabyCardList.Count; i++)
		{
			if (Temp != null && Temp.prop.real_id == BabyCardList[i].GetComponent<lgHeroCardMag>().Real_Id)
			{
				BabyCardList[i].GetComponent<lgHeroCardMag>().CheckUp(Temp);
				break;
			}
		}
		
	}
	
	/// <summary>
	/// Every frame, sets the arrow hints on the bar's ends. A bar size of 1 means all cards fit, so
	/// both hide. A scroll under 0.1 shows only the right hint and over 0.9 only the left; in
	/// between both show. enabled is tested before each write, so it changes only on a change.
	/// </summary>
	void Update()
	{
		
		if (PositionBar && RPivot && LPivot)
		{
			if(PositionBar.barSize == 1)
			{
				if (RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled)
				{
					RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
				}
				if (LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled)
				{
					LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
				}
			}
			else if (PositionBar.scrollValue < 0.1f)
			{
				if (!RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled)
				{
					RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
				}
				if (LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled)
				{
					LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
				}
			}
			else if (PositionBar.scrollValue > 0.9f)
			{
				if (RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled)
				{
					RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
				}
				if (!LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled)
				{
					LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
				}
			}
			else
			{
				if (!RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled)
				{
					RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
				}
				if (!LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled)
				{
					LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
				}
			}
		}
	}
	#endregion
	
	#region Up_Star

	/// <summary>
	/// Below max stars, opens UpStarMag for the shown hero with UpstarButtonCallback as its confirm
	/// and hides the effect. At max it shows DT141 instead.
	/// </summary>
	public void CB_Upstar()
	{
		if (!ShowRoledata.Is_Max_stat())
		{
			SoundMag.Ins.Play("EUI18", false, PlayType.PT_Effect);
			UpStarMag.Ins.SetBaby_Init(ShowRoledata);
			UpStarMag.Ins.SetCallBack(UpstarButtonCallback);
			if(UpstarEffect)
			{
				UpstarEffect.SetActive(false);
			}
		}
		else
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab("DT141", 0);
		}
	}
	
	public void UpstarButtonCallback()
	{ 
		// The reply target is stored on babyPackMgr before the request goes out, so the reply can
		// find Up_Star_Update by name.
		babyPackMgr.Ins.UpStar_Fun = "Up_Star_Update";
		babyPackMgr.Ins.UpStar_Obj = this.gameObject;
		babyPackMgr.Ins.ask_role_up_star(ShowRoledata);
	}
	
	/// <summary>
	/// Runs when the star-up reply arrives. UpdateRoleInfo uses the same EatExpProxy gate as
	/// ChoseBaby: it runs now on a nonzero return and is otherwise deferred by name. The model
	/// loads with true here, unlike the other loads. The babyPackMgr callback is cleared at the
	/// end, so later star replies do not reach this screen.
	/// </summary>
	public void Up_Star_Update()
	{
		int temp = EatExpProxy.Ins.ask_all_eat_exp();	
		if (temp != 0)
		{	
			UpdateRoleInfo();	
		}
		else
		{
			EatExpProxy.Ins.CB_Obj = this.gameObject;	
			EatExpProxy.Ins.CB_Fun = "UpdateRoleInfo";
		}
		SetShowInfo();
		UpdateTheBabyHead();
		
		if (lgPopNumEffect.Ins != null)
		{
			lgPopNumEffect.Ins.InitPopNums(UpStarMag.Ins.Nums,lgPopNumEffect.Ins.WordX,lgPopNumEffect.Ins.WordY);
		}
		if (lgUpWordEffect.Ins != null)
		{	
			lgUpWordEffect.Ins.InitWordEffect("UI_JM_EffectChar_UpStar", 0, 0);
		}
		
		if (UpStarMag.Ins != null)
		{
			NoticeMsg.Ins.PlayUpEffect();
		}

		// The effect is checked again, since the new star raises the cost the current soul must
		// reach.
		if (!ShowRoledata.Is_Max_stat() && ShowRoledata.soul >= ShowRoledata.get_star_up_need())
		{
			if(UpstarEffect)
			{
				UpstarEffect.SetActive(true);
			}
		}
		else
		{
			if(UpstarEffect)
			{
				UpstarEffect.SetActive(false);
			}
		}
		
		babyPackMgr.Ins.broadcast_sm_event(ShowRoledata);
		showRoleMgr.Ins.load3DModel(ShowRoledata,true);
		babyPackMgr.Ins.UpStar_Fun = string.Empty;
		babyPackMgr.Ins.UpStar_Obj = null;
	}
	/// <summary>
	/// At max stars the button takes the gray atlas, a gray-coloured label and a black outline;
	/// otherwise the normal atlas and a dark purple outline. The atlases come from IniCS, so it
	/// must have run first.
	/// </summary>
	private void SetUpStarButton()
	{
		if (ShowRoledata.Is_Max_stat())
		{
			UpStar.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = UpstarButGray;
			UpStar.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.UI_GrayColor + UIStringMag.inst.StarUp;
			UpStar.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		}
		else
		{
			UpStar.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = UpstarButNormal;
			UpStar.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.StarUp;
			UpStar.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0.2f, 0.08f, 0.2f, 1.0f);
		}
	}
	
	#endregion
    #region DecomposeRole
	/// <summary>
	/// The decompose button is hidden first and shown only for a role in the baby_rest state.
	/// </summary>
	public void UpdataDecomposeBt()
    {
		DecomposeBt.gameObject.SetActive(false);
        if (ShowRoledata.State == babyState.baby_rest )
        {
			DecomposeBt.gameObject.SetActive(true);
        }
    }
    
    public void CB_DeComposeRole()
    {
        SoundMag.Ins.Play("CUI1", false, PlayType.PT_Effect);
        // A ReadSetup value of 0 shows the confirmation panel first, with DecomposeConfirm as its
        // answer. Any other value goes straight to DecomposeConfirm(true).
        if (HeroDecomposeMsg.Ins.ReadSetup() == 0)
        {
            HeroDecomposeMsg.Ins.ShowDecomposePanel(DecomposeConfirm,Decompose_Type.BabyDecompose);
            HeroDecomposeMsg.Ins.SetText(UIStringMag.inst.babytitle,UIStringMag.inst.babySysTitle,UIStringMag.inst.babyButtonTitle);
        }
        else
        {
            DecomposeConfirm(true);
        }
    }
    /// <summary>
    /// A false answer does nothing. A true one shows loading, registers DecomposeCallback on
    /// NoticeMsg and sends the request by the role's uuid.
    /// </summary>
    public void DecomposeConfirm(bool IsConfirm)
    {
        if (IsConfirm)
        {
            Loading.Ins.StartLoading();
            NoticeMsg.Ins.SetCallbackNoticMsg(DecomposeCallback);
            babyPackMgr.Ins.ask_baby_immo(ShowRoledata.uuid);
        }
    }
    /// <summary>
    /// After a hero is broken down, the sorted list is rebuilt and the same index is kept, so the
    /// next hero moves into that slot. When the last entry was removed the index wraps to 0. For
    /// example, removing index 4 of 5 leaves a count of 4, so the index becomes 0, as it does when the
    /// screen showed a hero outside the list (-1: opened on the player, another chosen in its bar). If
    /// no heroes are left, the screen backs out. The hero list's cards are dropped, to be built again
    /// when it opens.
    /// </summary>
    public void DecomposeCallback(bool isOK)
    {
        if (isOK)
        {
			// The hero data is reloaded before sorting, so the removed hero is gone from
			// HeroListSort.
			lgHeroListPlanMag.Ins.re_login_game();
			lgHeroListPlanMag.Ins.UpdataSort();
            HeroListSort = lgHeroListPlanMag.Ins.GetHeroListSort();
            NowShowRoleListNum = HeroListSort.Count;
            if (NowShowRoleListNum > 0)
            {
                if (NowShowRoleInListId >= NowShowRoleListNum || NowShowRoleInListId < 0)
                {
                    NowShowRoleInListId = 0;
                }
                ShowRoledata = HeroListSort[NowShowRoleInListId];
                ShowHeroMsg.real_Id = ShowRoledata.prop.real_id;
                ShowHeroMsg.Posid = NowShowRoleInListId;
                lgHeroDefine.inst.ShowHeroMsg = ShowHeroMsg;
                UpdataNewRole();
            }
            else
            {
                UIIndexPanelLogic.Ins.OpenFunc(ButtonFuncList_.ButtonBack);
            }
        }
    }
    #endregion
	
	/// <summary>
	/// Slides the left panel out; HeroPlanLeft_UIB is set by IniCS, so OpenUI must have run first.
	/// </summary>
	[RFC]
	public void HideLeft()
	{
		HeroPlanLeft_UIB.Play(false);
	}
	
	/// <summary>
	/// Slides the left panel back in; it needs IniCS to have run, as HideLeft does.
	/// </summary>
	[RFC]
	public void ShowLeft()
	{
		HeroPlanLeft_UIB.Play(true);
	}
}
