/*
 * Runs the exploration map screen as a Unity component. Six action buttons report back through
 * CallFunc, outside systems push events in through EventItem, EventFight and EventOther, and
 * RestoreExplorer replays the last fight after a battle. These calls mostly just set shared flags
 * (bPlayAnimation, bIsStopMove, bIsFinished, bIsMeetFight, bIsNeedFight, bStopCheck, bIsRestore)
 * and the step counter nPlayAnimationIconStep. Update polls them every frame in a fixed order, so
 * the result depends on which call sets a flag before Update reads it. Coroutines add delayed flag
 * changes for the reward icon, role disappearance and escape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// 地图探索逻辑
public class MapExplorer : MonoBehaviour
{
#region SomeDefine

	/// <summary>
	/// Camera3D, CameraBG and MapPanel are always switched on and off together by
	/// ShowExplorerScence and HideExplorerScence.
	/// </summary>
	public GameObject Camera3D;
	public GameObject CameraBG;
	/// <summary>
	/// PanelBG's legacy Animation holds the scrolling clip that PlayAnimation polls by the name
	/// "Explorer_BG_S1"; while that clip plays, bIsStopMove is false and both reward icon step
	/// machines wait.
	/// </summary>
	public GameObject PanelBG;
	public GameObject MapPanel;
	// 控制地图探索按钮
	public GameObject BackButton;
	/// <summary>
	/// The grid is repositioned after button visibility changes, and its TweenPosition is played
	/// forward to slide the buttons in and backward to slide them out.
	/// </summary>
	public UIGrid UIButtonsRoot;
	public GameObject FightButton;
	/// <summary>
	/// PayPrice is set in EventFight to the stamina cost from get_quanli_fight_sta, the same value
	/// CallFunc checks for this button.
	/// </summary>
	public GameObject PayStrFightButton;
	public UILabel PayPrice;
	public GameObject AddFriendButton;
	public GameObject EscapeButton;
	public GameObject ForwardButton;
	/// <summary>
	/// The button's atlas is swapped between BackupAtlas and GrayAtlas by OpenForward and
	/// CloseForward.
	/// </summary>
	public UISprite ForwardBackgroundButton;
	public UISprite MapBackground1;
	public UISprite MapBackground2;
	/// <summary>
	/// Rewritten every frame by UpdateStr.
	/// </summary>
	public UILabel StrValue; // 体力

	/// <summary>
	/// Shows the combo count as "current/max", filled by UpdateWinCount.
	/// </summary>
	public UILabel WinCount;
	public UISprite AwardIcon;
	public UISprite QualityBG;
	public UISprite QualityFG;
	public UILabel AwardCount;
	/// <summary>
	/// These cached award values are written by SetAwardIconFight, SetAwardQualityFight and
	/// SetAwardCountFight, and are read back later by GetAward and by the notice in do_list_event.
	/// </summary>
	private int nAwardQuality;
	private string sAwardAltas;
	private string sAwardSprite;
	private int nAwardCount;

	public GameObject AwardAnimationRoot;	//展示得到的奖励动画公共节点
	/// <summary>
	/// Filled from the cached award values by GetAward just before PlayAwardAnimation shows
	/// AwardAnimationRoot.
	/// </summary>
	public UISprite AwardAnimationIcon;
	public UISprite AwardAnimationBG;
	public UISprite AwardAnimationFG;
	public UILabel AwardAnimaitonCount;

	/// <summary>
	/// Model objects spawned by LoadRole; ClearRole tells each one to destroy itself, detaches it
	/// and empties the list.
	/// </summary>
	private List<GameObject> RoleObj = new List<GameObject>();
	public UISprite RoleIcon;
	public UILabel RoleLevel;

	public UILabel ExplorerLog;

	public UILabel TargetName;
	public UILabel TargetLevel;

	/// <summary>
	/// True while freshly spawned roles still need their slide-in tween; PlayAnimation clears it
	/// when it starts that tween.
	/// </summary>
	private bool bIsShowRole = true;
	/// <summary>
	/// False while the RoleRoot tween is running (set by PlayAnimation and ClearRole);
	/// OnAimationFinished sets it back to true in either tween direction. RandRole and
	/// PlayAnimation wait on it.
	/// </summary>
	private bool bIsFinished = true;
	/// <summary>
	/// Recomputed every frame by PlayAnimation: true once the background clip is no longer playing.
	/// </summary>
	private bool bIsStopMove = true;

	/// <summary>
	/// While true, UpdateExplorerLog builds the log text but does not show it. Some log entry
	/// types, EventFight for players, EventOther, ErrorStop and the end of the icon step machines
	/// clear it; it goes back to true after each display.
	/// </summary>
	private bool bIsWaitShowLog = true;
	public GameObject RoleRoot;
	/// <summary>
	/// Spawn anchors: monster i goes to RolePoint[i]; for a player fight, the player goes to
	/// RolePoint[0] and partner i goes to RolePoint[i + 1].
	/// </summary>
	public GameObject[] RolePoint;

	/// <summary>
	/// Reward shown during a fight event; its root plays the clips "Step1", "Step2" and, on
	/// restore, "Step3".
	/// </summary>
	public GameObject FindAwardIconFightRoot;
	public UISprite FindAwardIconFight;
	public UISprite FindQualityBGFight;
	public UISprite FindQualityFGFight;
	public UILabel FindAwardCountFight;

	/// <summary>
	/// Reward shown for a non-fight find; its root plays only "Step1" and "Step2".
	/// </summary>
	public GameObject FindAwardIconNormalRoot;
	public UISprite FindAwardIconNormal;
	public UISprite FindQualityBGNormal;
	public UISprite FindQualityFGNormal;
	public UILabel FindAwardCountNormal;

	/// <summary>
	/// Set by the Forward and Escape buttons so PlayAnimation keeps looping the background until an
	/// event handler, ErrorStop or WaitEscape clears it.
	/// </summary>
	private bool bPlayAnimation = false;
	/// <summary>
	/// Copy of IsPlayer from the last LoadRole. It selects the first argument of ask_battleStart
	/// and the branch in EnterFightScene, and lets PlayAnimation show player roles without waiting
	/// for the icon's Step2.
	/// </summary>
	private bool bIsPlayFight = false;
	/// <summary>
	/// Pending button set for after the role tween: -1 none, 1 monster layout (no add-friend), 2
	/// player layout; OnAimationFinished consumes it and resets it to -1.
	/// </summary>
	private int bIsShowFightButton = -1;
	/// <summary>
	/// Icon step machine state: 1 plays Step1, 2 plays Step2, 3 plays Step3 for a restored fight, 4
	/// is finished and matches no step method.
	/// </summary>
	private int nPlayAnimationIconStep = 0;
	/// <summary>
	/// Within a step, true means the clip still has to be started; after starting it is false, and
	/// the next call advances the step and sets it back to true.
	/// </summary>
	private bool bInitAnimationFlag = false;
	private float fRangeX = 0.0f;
	private float fRangeY = 0.0f;
	/// <summary>
	/// Delay in seconds between the end of step 1 and the step 2 methods, applied through the
	/// WaitTime coroutine.
	/// </summary>
	public float fWaitSecTime = 0.5f;
	/// <summary>
	/// Selects which step machine runs: the fight icon methods when true (set by LoadRole for
	/// monsters), the normal icon methods when false.
	/// </summary>
	private bool bIsNeedFight = false;
	/// <summary>
	/// Update calls the step 2 and step 3 methods only while this is true; WaitTime sets it, or
	/// IconAnimationFightStart sets it directly on restore.
	/// </summary>
	private bool bStartAnimation = false;
	/// <summary>
	/// Target id passed to ask_inviteFriend by the add-friend button; RestoreModel passes -1 for
	/// monster fights.
	/// </summary>
	private int World_UUID = 0;

	/// <summary>
	/// True while a fight is being replayed after a battle. It blocks RandRole and switches
	/// PlayAnimation and IconAnimationFightStart to their restore paths; IconAnimationFightLeft and
	/// WaitDisappear clear it.
	/// </summary>
	private bool bIsRestore = false;
	/// <summary>
	/// Set by RestoreExplorer from result code 3 (true) or 4 (false); any other code keeps the
	/// previous value.
	/// </summary>
	private bool bIsWin = false;

	/// <summary>
	/// Passed to CreateRole as bTest; while true, the model's "lbi" child is not initialised.
	/// </summary>
	public bool textCreate = true;
	/// <summary>
	/// Set by EventFight and consumed by RandRole, which spawns the stored roles once.
	/// </summary>
	private bool bIsMeetFight = false;

	/// <summary>
	/// Both are captured in Start; until then OpenForward and CloseForward do nothing.
	/// </summary>
	private UIAtlas GrayAtlas;
	private UIAtlas BackupAtlas;

	/// <summary>
	/// The arguments of the last EventFight are kept here so RandRole or ClearRestore can spawn the
	/// roles later, after the background has stopped.
	/// </summary>
	private List<normalRoleBase> m_Roles = null;
	private bool m_IsPlayer = false;
	private normalRoleBase m_PlayerRole = null;
	private int m_ItemId = 0;
	private int m_FindType = 0;
	private rewardContent m_Award = null;
	/// <summary>
	/// While true, CheckCanForward does nothing. Forward presses, EventFight and
	/// IconAnimationNormalStart set it. Back, EventOther, WaitEscape and the ends of the normal
	/// step 2 and fight step 3 clear it, so the forward button is judged again.
	/// </summary>
	private bool bStopCheck = false;
	/// <summary>
	/// Once true, do_list_event skips its body; no shown code sets it back to false after the first
	/// run.
	/// </summary>
	private bool bIsDoLastEvent = false;
	/// <summary>
	/// The "MainGameLogic" object, looked up lazily and cached by EnterFightScene.
	/// </summary>
	private GameObject zoneMgr;
	/// <summary>
	/// Which kind of event is on screen, so ClearLastEventState knows what to undo; 0 means nothing
	/// to undo.
	/// </summary>
	private int nLastEvent = 0;

#endregion

#region BaseLogic

	/// <summary>
	/// Single-instance access: Awake and Start both assign the current component, and OnDestroy
	/// clears it, so Ins is null after the screen is destroyed.
	/// </summary>
	static private MapExplorer _ins = null;
	static public MapExplorer Ins
	{
		get
		{
			return _ins;
		}
	}
	public void OnDestroy()
	{
		_ins = null;
	}	

	void Awake()
	{
		_ins = this;
	}

	/// <summary>
	/// Attaches a btExplorerEvent to each of the six buttons with its explorerButtons id, so clicks
	/// come back through CallFunc, then prepares the screen.
	/// </summary>
	void Start()
	{
		_ins = this;
		btExplorerEvent buttonBack = BackButton.AddComponent<btExplorerEvent>();
		buttonBack.nClickId = (int)explorerButtons.BACK;
		buttonBack.MapExplorerLogic = this;

		btExplorerEvent buttonFight = FightButton.AddComponent<btExplorerEvent>();
		buttonFight.nClickId = (int)explorerButtons.FIGHT;
		buttonFight.MapExplorerLogic = this;

		btExplorerEvent buttonFriend = AddFriendButton.AddComponent<btExplorerEvent>();
		buttonFriend.nClickId = (int)explorerButtons.ADDFRIEND;
		buttonFriend.MapExplorerLogic = this;

		btExplorerEvent buttonForward = ForwardButton.AddComponent<btExplorerEvent>();
		buttonForward.nClickId = (int)explorerButtons.FORWARD;
		buttonForward.MapExplorerLogic = this;

		btExplorerEvent buttonPayStrFight = PayStrFightButton.AddComponent<btExplorerEvent>();
		buttonPayStrFight.nClickId = (int)explorerButtons.PAYFIGHT;
		buttonPayStrFight.MapExplorerLogic = this;

		btExplorerEvent buttonEscape = EscapeButton.AddComponent<btExplorerEvent>();
		buttonEscape.nClickId = (int)explorerButtons.ESCAPE;
		buttonEscape.MapExplorerLogic = this;

		// The screen starts with the fight buttons slid out and no target label.
		HideFightButtonsAnimation();
		SetTargetInfo(string.Empty, 0, false);

		// bIsRestore can only be true here if RestoreExplorer ran after Awake but before Start; in
		// that case ClearRestore spawns the roles directly instead of hiding the scene.
		if (!bIsRestore)
		{
			HideFindAwardIconFight();
			HideFindAwardIconNormal();
			HideExplorerScence();

			bIsDoLastEvent = false;
		}
		else
		{
			ClearRestore();
		}
		
		// Without this hook bIsFinished would never return to true after a role tween, and
		// RandRole and PlayAnimation would stall.
		RoleRoot.GetComponent<TweenPosition>().onFinished = OnAimationFinished;

		// The original atlas must be saved before any CloseForward swaps in the gray copy built
		// from it.
		BackupAtlas = ForwardBackgroundButton.atlas;
		GrayAtlas = lgAtlasMag.transGrayAtlas(ForwardBackgroundButton.atlas);
		
		ExplorerLog.text = string.Empty;
	}
#endregion

#region public function
	/// <summary>
	/// Shows one award notice with the cached award values for each SO_COMBO_GET entry in the
	/// state's sleep list; confirming the notice plays the award animation. Two such entries give
	/// two notice calls.
	/// </summary>
	public void do_list_event()
	{
		if (!bIsDoLastEvent)
		{
			SoState state = dotaClient.Ins.mainState.getStateByName("sostate") as SoState;
			for (int i = 0; i < state.list_sleep_event.Count; i++ )
			{
				if (state.list_sleep_event[i] == gameEventCenter.SO_COMBO_GET)
				{
					NoticeMsg.Ins.SetCallbackNoticMsg(GetAwardCallback);
					NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.server_err_6, "DT69", sAwardAltas, sAwardSprite, nAwardQuality, nAwardCount, string.Empty);
				}
			}
			// The whole list is cleared, including entries of other kinds that were not handled.
			state.list_sleep_event.Clear();
			bIsDoLastEvent = true;
		}
	}

	/// <summary>
	/// IsConfirm is ignored, so either choice plays the award animation.
	/// </summary>
	public void GetAwardCallback(bool IsConfirm)
	{
		GetAward();
	}

	//随机得角色和位置
	void RandRole()
	{
		// Spawns the stored roles only when the previous role tween is done, a fight event is
		// pending, the background has stopped and no restore is running; clearing bIsMeetFight
		// keeps it to one spawn per event.
		if (bIsFinished && bIsMeetFight && bIsStopMove && !bIsRestore)
		{
			LoadRole(m_Roles, m_IsPlayer, m_PlayerRole, m_ItemId, m_FindType, m_Award);
			//重置bIsMeetFight
			bIsMeetFight = false;
			bIsShowRole = true;
		}
	}

	//动画结束回调函数
	public void OnAimationFinished(UITweener tween)
	{
		// Runs at the end of the RoleRoot tween in either direction; a pending button set is shown
		// only after the roles have finished sliding.
		bIsFinished = true;
		if (bIsShowFightButton == 1)
		{
			ShowFightButtonsAnimation(true);
			bIsShowFightButton = -1;
		}
		else if (bIsShowFightButton == 2)
		{
			ShowFightButtonsAnimation(false);
			bIsShowFightButton = -1;
		}
	}

	public void OpenForward()
	{
		// Restores the normal atlas and re-enables both the object and its collider.
		if (BackupAtlas != null)
		{
			ForwardButton.SetActive(true);
			ForwardButton.GetComponent<BoxCollider>().enabled = true;
			ForwardBackgroundButton.atlas = BackupAtlas;
		}
	}

	public void CloseForward()
	{
		// Besides greying the atlas, this hides the button; CheckCanForward re-activates it to
		// show a gray button whose collider stays disabled.
		if (GrayAtlas != null)
		{
			ForwardButton.SetActive(false);
			ForwardButton.GetComponent<BoxCollider>().enabled = false;
			ForwardBackgroundButton.atlas = GrayAtlas;
		}
	}

	public void ShowFightButtonsAnimation(bool IsMonster)
	{
		// Monster fights (IsMonster true) hide the add-friend button; player fights show all four
		// buttons.
		if (IsMonster)
		{
			ShowFightButton();
			ShowPayStrFightButton();
			HideAddFriendButton();
			ShowEscapeButton();
		}
		else
		{
			ShowFightButton();
			ShowPayStrFightButton();
			ShowAddFriendButton();
			ShowEscapeButton();
		}
		// The grid must lay out the changed set of active buttons before the slide-in tween
		// starts.
		UIButtonsRoot.repositionNow = true;
		UIButtonsRoot.GetComponent<TweenPosition>().Play(true);
	}

	public void HideFightButtonsAnimation()
	{
		// Plays the same tween backward to slide the buttons out.
		UIButtonsRoot.GetComponent<TweenPosition>().Play(false);
	}

	public void ShowEscapeButton()
	{
		EscapeButton.SetActive(true);
	}

	public void HideEscapeButton()
	{
		EscapeButton.SetActive(false);
	}

	public void ShowFightButton()
	{
		FightButton.SetActive(true);
	}

	public void HideFightButton()
	{
		FightButton.SetActive(false);
	}

	public void HidePayStrFightButton()
	{
		PayStrFightButton.SetActive(false);
	}

	public void ShowPayStrFightButton()
	{
		PayStrFightButton.SetActive(true);
	}

	public void ShowAddFriendButton()
	{
		AddFriendButton.SetActive(true);
	}

	public void HideAddFriendButton()
	{
		AddFriendButton.SetActive(false);
	}

	public void ShowExplorerScence()
	{
		Camera3D.SetActive(true);
		CameraBG.SetActive(true);
		MapPanel.SetActive(true);
	}

	public void HideExplorerScence()
	{
		Camera3D.SetActive(false);
		CameraBG.SetActive(false);
		MapPanel.SetActive(false);
	}

	public void SetMapBackground(string Map_atlas, string Map_spriteName)
	{
		// Both background sprites get the same atlas and sprite.
		MapBackground1.atlas = lgAtlasMag.inst.GetThisAtlas(Map_atlas);
		MapBackground1.spriteName = Map_spriteName;
		MapBackground2.atlas = lgAtlasMag.inst.GetThisAtlas(Map_atlas);
		MapBackground2.spriteName = Map_spriteName;
	}

	//按钮释放调用方法.
	public void CallFunc(int nClickId)
	{
		Debug.Log("Current ClickId" + nClickId);
		// Dispatches on the id that btExplorerEvent passes for the pressed button.
		if (nClickId == (int)explorerButtons.BACK)
		{
			SoundMag.Ins.Play("DUI12", false, PlayType.PT_Effect);
			HideFightButtonsAnimation();
			HideAddFriendButton();
			HideFightButton();
			HidePayStrFightButton();
			SetTargetInfo(string.Empty, 0, false);
			// Back resets every role, icon and forward flag to its idle value before leaving
			// through setState(1).
			bIsNeedFight = false;
			bIsFinished = true;
			bIsMeetFight = false;
			bIsShowRole = true;
			bIsPlayFight = false;
			bStopCheck = false;
			RoleRoot.GetComponent<TweenPosition>().Play(false);
			ExplorerLog.text = string.Empty;
			HideFindAwardIconFight();
			HideFindAwardIconNormal();
			HideExplorerScence();

			SoSys.Ins.setState(1);
		}
		else if (nClickId == (int)explorerButtons.FIGHT)
		{
			// bIsPlayFight chooses the first argument of ask_battleStart: 2 for a player target, 1
			// for a monster. The loading screen starts before the request.
			if (bIsPlayFight)
			{
				Loading.Ins.StartLoading();
				SoSys.Ins.ask_battleStart(2, 0, 0);
			}
			else
			{
				Loading.Ins.StartLoading();
				SoSys.Ins.ask_battleStart(1, 0, 0);
			}
		}
		else if (nClickId == (int)explorerButtons.ADDFRIEND)
		{
			SoundMag.Ins.Play("DUI12", false, PlayType.PT_Effect);
			friendMgr.Ins.ask_inviteFriend(World_UUID);
		}
		else if (nClickId == (int)explorerButtons.FORWARD)
		{
			SoundMag.Ins.Play("DUI16", false, PlayType.PT_Effect);
			// The background keeps looping until an event handler clears bPlayAnimation.
			// bStopCheck stops CheckCanForward from reopening the button while the request is
			// pending.
			bPlayAnimation = true;
			CloseForward();
			ExplorerLog.text = string.Empty;
			SoSys.Ins.ask_so_next(SoSys.Ins.playerSel.id);
			bStopCheck = true;
		}
		else if (nClickId == (int)explorerButtons.PAYFIGHT)
		{
			SoundMag.Ins.Play("DUI17", false, PlayType.PT_Effect);
			if (bIsPlayFight)
			{
				// Example: with a cost of 5 and 3 stamina in the inventory, the purchase prompt
				// opens with BuyStaConfirm as its callback; with 5 or more, a battle request goes
				// out with second argument 1.
				int nStaNeedCount = SoSys.Ins.get_quanli_fight_sta();
				int nStaCount = dotaClient.Ins.theMe.ask_item_count_by_id((int)resourceType.RESOURCE_ID_TILI);
				if (nStaCount < nStaNeedCount)
				{
					NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.BuySta, ShopSys.Ins.get_buy_once_sta_count(), ShopSys.Ins.get_buy_sta_price(), string.Empty, string.Empty, UIStringMag.inst.PowerTip, BuyStaConfirm);
				}
				else
				{
					Loading.Ins.StartLoading();
					SoSys.Ins.ask_battleStart(2, 1, 0);
				}
			}
			else
			{
				int nStaCount = dotaClient.Ins.theMe.ask_item_count_by_id((int)resourceType.RESOURCE_ID_TILI);
				int nStaNeedCount = SoSys.Ins.get_quanli_fight_sta();
				if (nStaCount < nStaNeedCount)
				{
					NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.BuySta, ShopSys.Ins.get_buy_once_sta_count(), ShopSys.Ins.get_buy_sta_price(), string.Empty, string.Empty, UIStringMag.inst.PowerTip, BuyStaConfirm);
				}
				else
				{
					Loading.Ins.StartLoading();
					SoSys.Ins.ask_battleStart(1, 1, 0);
				}
			}
		}
		else if (nClickId == (int)explorerButtons.ESCAPE)
		{
			SoundMag.Ins.Play("DUI12", false, PlayType.PT_Effect);
			// The escape text appears at once, the last event's visuals are cleared, and after one
			// second WaitEscape stops the scrolling and re-enables the forward check.
			bPlayAnimation = true;
			ExplorerLog.text = "你落荒而逃了！";
			SoSys.Ins.ask_So_escape();
			ClearLastEventState();
			StartCoroutine(WaitEscape(1.0f));
		}
	}

	public void BuyStaConfirm(bool IsConfirm)
	{
		if (IsConfirm)
		{
			// A purchase is requested only if buyStaTimes is below the VIP maximum and the
			// diamonds cover the price for the current purchase count. Example: with buyStaTimes 2
			// and a maximum of 2, the "DT149" notice is shown instead.
			if (ShopSys.Ins.buyStaTimes < Vip_Msg.ins.GetMax_StaTime())
			{
				if (dotaClient.Ins.theMe.diamond >= Vip_Msg.ins.Get_StaDiamond(ShopSys.Ins.buyStaTimes))
				{
					ShopSys.Ins.ask_buy_sta();
				}
				else
				{
					NoticeMsg.Ins.CallNoticeMsg1Prefab("DT21", 0);
				}
			}
			else
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT149", 0);
			}
		}
	}

	public void CheckCanForward()
	{
		// Runs at most once after each clearing of bStopCheck. Example: with playerSel.sta 5 and
		// theMe.sta 5 the button opens; with theMe.sta 4 it stays gray.
		if (!bStopCheck)
		{
			Debug.Log(SoSys.Ins.playerSel.sta);
			Debug.Log(dotaClient.Ins.theMe.sta);
			if (SoSys.Ins.playerSel.sta <= dotaClient.Ins.theMe.sta)
			{
				OpenForward();
			}
			else
			{
				CloseForward();
				// Re-activated after CloseForward so the gray button stays visible but cannot be
				// clicked.
				ForwardButton.SetActive(true);
			}
			bStopCheck = true;
		}
	}

	public void EnterFightScene()
	{
		// If no "MainGameLogic" object exists, the state still changes to "fightState" but no
		// messages are sent.
		if (zoneMgr == null)
		{
			zoneMgr = GameObject.Find("MainGameLogic");
		}

		if (bIsPlayFight)
		{
			dotaClient.Ins.ComeFrom = CCS.FIGHT_BACK;
			dotaClient.Ins.From2Menu = CCS.explore;
			dotaClient.Ins.mainState.changeState("fightState");
			mapBaseInfo map = SoSys.Ins.thisEvent.theMap;
			if (zoneMgr)
			{
				// Player fights send SetPKRole before the scene load; monster fights skip it and
				// use the SOREPAL_TARGET type.
				zoneMgr.SendMessage("SetDuType", (int)fightType.SOREPAL_FIGHT);
				zoneMgr.SendMessage("SetPKRole", SoSys.Ins.thisEvent.player);
				zoneMgr.SendMessage("loadBattleScene", map);
			}
		}
		else
		{
			dotaClient.Ins.ComeFrom = CCS.FIGHT_BACK;
			dotaClient.Ins.From2Menu = CCS.explore;
			dotaClient.Ins.mainState.changeState("fightState");
			mapBaseInfo map = SoSys.Ins.thisEvent.theMap;
			if (zoneMgr)
			{
				zoneMgr.SendMessage("SetDuType", (int)fightType.SOREPAL_TARGET);
				zoneMgr.SendMessage("loadBattleScene", map);
			}
		}
	}

	// 播放地图的移动动画
	private void PlayAnimation()
	{
		// Drives the background scroll and decides when spawned roles slide in. While
		// bPlayAnimation is true, the clip is restarted whenever it ends, so the background loops.
		// Otherwise, once the clip has stopped, pending roles are tweened in, and the button
		// layout is queued for OnAimationFinished.
		if (bPlayAnimation)
		{
			if (!PanelBG.animation.IsPlaying("Explorer_BG_S1"))
			{
				PanelBG.animation.Stop();
				PanelBG.animation.Play();

				bIsStopMove = true;//if (!PanelBG.animation.IsPlaying("Explorer_BG_S1")) 会有短暂的不为true的时间
			}
			else
			{
				bIsStopMove = false;
			}
		}
		else
		{
			if (!PanelBG.animation.IsPlaying("Explorer_BG_S1"))
			{
				// Roles slide in only after the previous tween has finished and new roles are
				// waiting.
				if (bIsShowRole && bIsFinished)
				{
					// 非战报模式
					if (!bIsRestore)
					{
						if (FindAwardIconFightRoot.animation.IsPlaying("Step2"))
						{
							bIsFinished = false; 
							RoleRoot.GetComponent<TweenPosition>().Play(true);

							// For monster fights the roles wait until the fight reward icon is
							// playing Step2; player fights slide in at once through the
							// bIsPlayFight branch.
							if (!bIsRestore)
							{
								bIsShowFightButton = 1;
							}
							bIsShowRole = false;
						}
						else if (bIsPlayFight)
						{
							bIsFinished = false;
							RoleRoot.GetComponent<TweenPosition>().Play(true);
							if (!bIsRestore)
							{
								bIsShowFightButton = 2;
							}
							bIsShowRole = false;
						}
					}
					// 战报模式
					else
					{
						//等待时间后，角色消失
						RoleRoot.GetComponent<TweenPosition>().Play(true);

						bIsShowRole = false;

						// On restore, no buttons are queued; the roles slide in and WaitDisappear
						// removes them half a second later and ends restore mode.
						StartCoroutine(WaitDisappear(0.5f));
					}
				}
				bIsStopMove = true;
			}
			else
			{
				bIsStopMove = false;
			}
		}
	}

	//刷新体力显示
	private void UpdateStr()
	{
		// A color tag is prepended when sta has reached sta_max; the shown maximum comes from
		// maxStaCount. Example: sta 60 with sta_max 60 gives "[ffdb6d]60 / " followed by
		// maxStaCount.
		StrValue.text = (dotaClient.Ins.theMe.sta >= dotaClient.Ins.theMe.sta_max ? "[ffdb6d]" : string.Empty) + dotaClient.Ins.theMe.sta.ToString() + " / " + dotaClient.Ins.theMe.maxStaCount.ToString();
	}

	//刷新连战次数
	public void UpdateWinCount(int nCurrentCount, int nMaxCount)
	{
		// Example: 3 and 10 give "3/10".
		WinCount.text = nCurrentCount + "/" + nMaxCount;
	}

	// 设置可获取的物品
	// 战斗界面的奖励图标
	public void SetAwardIconFight(string icon_atlas, string icon_spriteName)
	{
		AwardIcon.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
		AwardIcon.spriteName = icon_spriteName;
		// Cached so GetAward and do_list_event can show the same award again later.
		sAwardAltas = icon_atlas;
		sAwardSprite = icon_spriteName;
	}

	// 战斗界面的奖励icon的品质
	public void SetAwardQualityFight(int nQuality)
	{
		// Index 0 of each quality table is used as the atlas name and index nQuality as the
		// sprite, so nQuality must be within the table bounds. Example: quality 3 takes sprite
		// entry 3 from the atlas named by entry 0.
		string bottom_head = equipDefine.InventoryQuality_Head_Bottom[0];
		string bottom_spritename = equipDefine.InventoryQuality_Head_Bottom[nQuality];
		string edge_head = equipDefine.InventoryQuality_Head_Edge[0];
		string edge_spritename = equipDefine.InventoryQuality_Head_Edge[nQuality];
		QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(bottom_head);
		QualityBG.spriteName = bottom_spritename;
		QualityFG.atlas = lgAtlasMag.inst.GetThisAtlas(edge_head);
		QualityFG.spriteName = edge_spritename;
		nAwardQuality = nQuality;
	}

	// 战斗界面的奖励个数x
	public void SetAwardCountFight(int nCount)
	{
		AwardCount.text = nCount.ToString();
		nAwardCount = nCount;
	}

	//最后播放动画的icon
	public void SetAwardIconAnimationFight(string icon_atlas, string icon_spriteName)
	{
		AwardAnimationIcon.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
		AwardAnimationIcon.spriteName = icon_spriteName;
	}

	//最后播放动画的icon
	public void SetAwardQualityAnimationFight(int nQuality)
	{
		string bottom_head = equipDefine.InventoryQuality_Head_Bottom[0];
		string bottom_spritename = equipDefine.InventoryQuality_Head_Bottom[nQuality];
		string edge_head = equipDefine.InventoryQuality_Head_Edge[0];
		string edge_spritename = equipDefine.InventoryQuality_Head_Edge[nQuality];
		AwardAnimationBG.atlas = lgAtlasMag.inst.GetThisAtlas(bottom_head);
		AwardAnimationBG.spriteName = bottom_spritename;
		AwardAnimationFG.atlas = lgAtlasMag.inst.GetThisAtlas(edge_head);
		AwardAnimationFG.spriteName = edge_spritename;
	}

	//最后播放动画的个数
	public void SetAwardCountAnimationFight(int nCount)
	{
		AwardAnimaitonCount.text = nCount.ToString();
	}

	//播放动画
	public void PlayAwardAnimation()
	{
		AwardAnimationRoot.SetActive(true);
		AwardAnimationRoot.animation.Play();
	}

	public void EndAwardAnimation()
	{
		// Called every frame; it hides the root as soon as "Step1" is not playing, so the award
		// display lasts as long as that clip.
		if (!AwardAnimationRoot.animation.IsPlaying("Step1"))
		{
			AwardAnimationRoot.animation.Stop();
			AwardAnimationRoot.SetActive(false);
		}
	}

	//播放获得奖励动画
	public void GetAward()
	{
		// Uses the values cached by the SetAward*Fight methods, so those must have run first.
		SetAwardIconAnimationFight(sAwardAltas, sAwardSprite);
		SetAwardQualityAnimationFight(nAwardQuality);
		SetAwardCountAnimationFight(nAwardCount);
		PlayAwardAnimation();
	}

	// 设置地图显示的奖品( 战斗模式下 ) - icon
	public void SetFindAwardIconFight(string icon_atlas, string icon_spriteName)
	{
		// The fight icon root is put back at a fixed local position each time a new icon is set,
		// before the step clips play.
		FindAwardIconFightRoot.transform.localPosition = new Vector3(0f, -524.5039f, 0f);
		FindAwardIconFight.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
		FindAwardIconFight.spriteName = icon_spriteName;
	}

	// 设置地图显示的奖品( 非战斗模式下 ) - icon
	public void SetFindAwardIconNormal(string icon_atlas, string icon_spriteName)
	{
		FindAwardIconNormal.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
		FindAwardIconNormal.spriteName = icon_spriteName;
	}

	// 战斗模式下的地图奖品颜色背景
	public void SetFindMapQualityFight(int nQuality)
	{
		string bottom_head = equipDefine.InventoryQuality_Head_Bottom[0];
		string bottom_spritename = equipDefine.InventoryQuality_Head_Bottom[nQuality];
		string edge_head = equipDefine.InventoryQuality_Head_Edge[0];
		string edge_spritename = equipDefine.InventoryQuality_Head_Edge[nQuality];
		FindQualityBGFight.atlas = lgAtlasMag.inst.GetThisAtlas(bottom_head);
		FindQualityBGFight.spriteName = bottom_spritename;
		FindQualityFGFight.atlas = lgAtlasMag.inst.GetThisAtlas(edge_head);
		FindQualityFGFight.spriteName = edge_spritename;
	}

	// 非战斗模式下的地图奖品颜色背景
	public void SetFindMapQualityNormal(int nQuality)
	{
		string bottom_head = equipDefine.InventoryQuality_Head_Bottom[0];
		string bottom_spritename = equipDefine.InventoryQuality_Head_Bottom[nQuality];
		string edge_head = equipDefine.InventoryQuality_Head_Edge[0];
		string edge_spritename = equipDefine.InventoryQuality_Head_Edge[nQuality];
		FindQualityBGNormal.atlas = lgAtlasMag.inst.GetThisAtlas(bottom_head);
		FindQualityBGNormal.spriteName = bottom_spritename;
		FindQualityFGNormal.atlas = lgAtlasMag.inst.GetThisAtlas(edge_head);
		FindQualityFGNormal.spriteName = edge_spritename;
	}

	// 设置地图显示的奖品( 战斗模式下 ) - 数量
	public void SetFindAwardCountFight(int nCount)
	{
		FindAwardCountFight.text = nCount.ToString();
	}

	// 设置地图显示的奖品( 非战斗模式下 ) - 数量
	public void SetFindAwardCountNormal(int nCount)
	{
		FindAwardCountNormal.text = nCount.ToString();
	}

	// 隐藏地图显示的奖品( 战斗模式下 )
	public void HideFindAwardIconFight()
	{
		if (FindAwardIconFight != null)
		{
			FindAwardIconFight.gameObject.SetActive(false);
			FindQualityBGFight.gameObject.SetActive(false);
			FindQualityFGFight.gameObject.SetActive(false);
			FindAwardCountFight.gameObject.SetActive(false);
		}
	}

	// 隐藏地图显示的奖品( 非战斗模式下 )
	public void HideFindAwardIconNormal()
	{
		if (FindAwardIconNormal != null)
		{
			FindAwardIconNormal.gameObject.SetActive(false);
			FindQualityBGNormal.gameObject.SetActive(false);
			FindQualityFGNormal.gameObject.SetActive(false);
			FindAwardCountNormal.gameObject.SetActive(false);
		}
	}

	// 显示地图显示的奖品( 战斗模式下 )
	public void ShowFindAwardIconFight(int Itemid, int FindType, rewardContent Award)
	{
		FindAwardIconFight.gameObject.SetActive(true);
		FindQualityBGFight.gameObject.SetActive(true);
		FindQualityFGFight.gameObject.SetActive(true);
		FindAwardCountFight.gameObject.SetActive(true);

		if (FindAwardIconFight != null)
		{
			// FindType 1 shows the first resource entry with the list length as count, FindType 2
			// the first item entry with the list length, and FindType 3 picks a currency by Itemid
			// with its amount field. Example: FindType 2 with three items shows the first item's
			// icon and "3". An unlisted type or Itemid leaves the previous sprites.
			switch (FindType)
			{
				case 1:
					SetFindAwardIconFight(Award.itemResourceList[0].item_data.icon_atlas, Award.itemResourceList[0].item_data.icon_spriteName);
					SetFindMapQualityFight(Award.itemResourceList[0].item_data.quality);
					SetFindAwardCountFight(Award.itemResourceList.Count);
					break;
				case 2:
					SetFindAwardIconFight(Award.itemList[0].item_data.itemRef.icon_atlas, Award.itemList[0].item_data.itemRef.icon_spriteName);
					SetFindMapQualityFight(Award.itemList[0].item_data.itemRef.quality);
					SetFindAwardCountFight(Award.itemList.Count);
					break;
				case 3:
					// Currency icons and quality come from the resource table; the shown count
					// comes from the matching field of Award.
					switch (Itemid)
					{
						case (int)resourceType.RESOURCE_ID_JINBI:
							itemResourcesData jindata = itemDataDB.Ins.getItemResource((int)resourceType.RESOURCE_ID_JINBI);
							SetFindAwardIconFight(jindata.icon_atlas, jindata.icon_spriteName);
							SetFindMapQualityFight(jindata.quality);
							SetFindAwardCountFight(Award.coin);
							break;
						case (int)resourceType.RESOURCE_ID_HUANGZUAN:
							itemResourcesData huangzuandata = itemDataDB.Ins.getItemResource((int)resourceType.RESOURCE_ID_HUANGZUAN);
							SetFindAwardIconFight(huangzuandata.icon_atlas, huangzuandata.icon_spriteName);
							SetFindMapQualityFight(huangzuandata.quality);
							SetFindAwardCountFight(Award.diamand);
							break;
						case (int)resourceType.RESOURCE_ID_GONGHUN:
							itemResourcesData gonghundata = itemDataDB.Ins.getItemResource((int)resourceType.RESOURCE_ID_GONGHUN);
							SetFindAwardIconFight(gonghundata.icon_atlas, gonghundata.icon_spriteName);
							SetFindMapQualityFight(gonghundata.quality);
							SetFindAwardCountFight(Award.merit);
							break;
						case (int)resourceType.RESOURCE_ID_SHENGWANG:
							itemResourcesData shengwangdata = itemDataDB.Ins.getItemResource((int)resourceType.RESOURCE_ID_SHENGWANG);
							SetFindAwardIconFight(shengwangdata.icon_atlas, shengwangdata.icon_spriteName);
							SetFindMapQualityFight(shengwangdata.quality);
							SetFindAwardCountFight(Award.repute);
							break;
					}
					break;
			}
			// Starts the fight step machine, which only arms itself when bIsNeedFight is true.
			IconAnimationFightStart();
		}
	}

	// 显示地图显示的奖品( 非战斗模式下 )
	public void ShowFindAwardIconNormal(int Itemid, int FindType, rewardContent Award)
	{
		FindAwardIconNormal.gameObject.SetActive(true);
		FindQualityBGNormal.gameObject.SetActive(true);
		FindQualityFGNormal.gameObject.SetActive(true);
		FindAwardCountNormal.gameObject.SetActive(true);

		if (FindAwardIconNormal != null)
		{
			// Same mapping as the fight version, applied to the normal icon group.
			switch (FindType)
			{
				case 1:
					SetFindAwardIconNormal(Award.itemResourceList[0].item_data.icon_atlas, Award.itemResourceList[0].item_data.icon_spriteName);
					SetFindMapQualityNormal(Award.itemResourceList[0].item_data.quality);
					SetFindAwardCountNormal(Award.itemResourceList.Count);
					break;
				case 2:
					SetFindAwardIconNormal(Award.itemList[0].item_data.itemRef.icon_atlas, Award.itemList[0].item_data.itemRef.icon_spriteName);
					SetFindMapQualityNormal(Award.itemList[0].item_data.itemRef.quality);
					SetFindAwardCountNormal(Award.itemList.Count);
					break;
				case 3:
					switch (Itemid)
					{
						case (int)resourceType.RESOURCE_ID_JINBI:
							itemResourcesData jindata = itemDataDB.Ins.getItemResource((int)resourceType.RESOURCE_ID_JINBI);
							SetFindAwardIconNormal(jindata.icon_atlas, jindata.icon_spriteName);
							SetFindMapQualityNormal(jindata.quality);
							SetFindAwardCountNormal(Award.coin);
							break;
						case (int)resourceType.RESOURCE_ID_HUANGZUAN:
							itemResourcesData huangzuandata = itemDataDB.Ins.getItemResource((int)resourceType.RESOURCE_ID_HUANGZUAN);
							SetFindAwardIconNormal(huangzuandata.icon_atlas, huangzuandata.icon_spriteName);
							SetFindMapQualityNormal(huangzuandata.quality);
							SetFindAwardCountNormal(Award.diamand);
							break;
						case (int)resourceType.RESOURCE_ID_GONGHUN:
							itemResourcesData gonghundata = itemDataDB.Ins.getItemResource((int)resourceType.RESOURCE_ID_GONGHUN);
							SetFindAwardIconNormal(gonghundata.icon_atlas, gonghundata.icon_spriteName);
							SetFindMapQualityNormal(gonghundata.quality);
							SetFindAwardCountNormal(Award.merit);
							break;
						case (int)resourceType.RESOURCE_ID_SHENGWANG:
							itemResourcesData shengwangdata = itemDataDB.Ins.getItemResource((int)resourceType.RESOURCE_ID_SHENGWANG);
							SetFindAwardIconNormal(shengwangdata.icon_atlas, shengwangdata.icon_spriteName);
							SetFindMapQualityNormal(shengwangdata.quality);
							SetFindAwardCountNormal(Award.repute);
							break;
					}
					break;
			}
			IconAnimationNormalStart();
		}
	}

	public void IconAnimationFightStart()
	{
		// Normal fights start at step 1 and hold the log back; a restored fight jumps straight to
		// step 3 and enables the step methods at once.
		if (bIsNeedFight)
		{
			if (!bIsRestore)
			{
				nPlayAnimationIconStep = 1;
				bInitAnimationFlag = true;
				bStartAnimation = false;
				bIsWaitShowLog = true;
			}
			else
			{
				nPlayAnimationIconStep = 3;
				bInitAnimationFlag = true;
				bStartAnimation = true;
				bIsWaitShowLog = false;
			}	
		}
	}

	public void IconAnimationNormalStart()
	{
		// bStopCheck keeps the forward button untouched until IconAnimationNormalLeft finishes
		// step 2.
		if (!bIsNeedFight)
		{
			nPlayAnimationIconStep = 1;
			bInitAnimationFlag = true;
			bStartAnimation = false;
			bStopCheck = true;
		}
	}

	//战斗模式下的动画播放方法
	public void IconAnimationFightCenter()
	{
		if (bIsStopMove && bIsNeedFight)
		{
			// Step 1 spans two calls: the first plays Step1, the next moves to step 2 and starts
			// WaitTime. It only runs once the background has stopped.
			if (nPlayAnimationIconStep == 1)
			{
				if (bInitAnimationFlag)
				{
					FindAwardIconFightRoot.animation.Play("Step1", PlayMode.StopAll);
					Debug.Log("Step1");
					bInitAnimationFlag = false;
				}
				else
				{
					// bStartAnimation stays false until WaitTime fires, so step 2 starts
					// fWaitSecTime seconds later.
					nPlayAnimationIconStep = 2;
					StartCoroutine(WaitTime(fWaitSecTime));
					bInitAnimationFlag = true;
				}
			}
		}
	}

	//非战斗模式下的动画播放方法
	public void IconAnimationNormalCenter()
	{
		if (bIsStopMove && !bIsNeedFight)
		{
			if (nPlayAnimationIconStep == 1)
			{
				if (bInitAnimationFlag)
				{
					FindAwardIconNormalRoot.animation.Play("Step1", PlayMode.StopAll);
					bInitAnimationFlag = false;
				}
				else
				{
					nPlayAnimationIconStep = 2;
					StartCoroutine(WaitTime(fWaitSecTime));
					bInitAnimationFlag = true;
				}
			}
		}
	}

	public void IconAnimationFightRight()
	{
		if (bIsNeedFight)
		{
			if (nPlayAnimationIconStep == 2)
			{
				// Step 2 starts only after Step1 has ended; on the following call the machine
				// finishes and the pending log text may be shown.
				if (bInitAnimationFlag)
				{
					//.isPlaying 播放时间超过(动画长度+前一段“维持时间”)以上，及时isPlaying不会返回false
					if (!FindAwardIconFightRoot.animation.IsPlaying("Step1"))
					{
						FindAwardIconFightRoot.animation.Play("Step2", PlayMode.StopAll);
						Debug.Log("Step2");
						bInitAnimationFlag = false;
					}
				}
				else
				{
					nPlayAnimationIconStep = 4;
					bInitAnimationFlag = true;
					bStartAnimation = false;
					bIsWaitShowLog = false;
				}
			}
		}
	}

	public void IconAnimationNormalLeft()
	{
		if (!bIsNeedFight)
		{
			if (nPlayAnimationIconStep == 2)
			{
				if (bInitAnimationFlag)
				{
					//.isPlaying 播放时间超过(动画长度+前一段“维持时间”)以上，及时isPlaying不会返回false
					if (!FindAwardIconNormalRoot.animation.IsPlaying("Step1"))
					{
						FindAwardIconNormalRoot.animation.Play("Step2", PlayMode.StopAll);
						bInitAnimationFlag = false;
					}
				}
				else
				{
					// Finishing the normal icon also clears bStopCheck, so CheckCanForward judges
					// the forward button again.
					nPlayAnimationIconStep = 4;
					bInitAnimationFlag = true;
					bStartAnimation = false;
					bStopCheck = false;
					bIsWaitShowLog = false;
				}
			}
		}
	}

	public void IconAnimationFightLeft()
	{
		if (bIsNeedFight)
		{
			if (nPlayAnimationIconStep == 3)
			{
				// Step 3 exists only for restored fights; its finish ends restore mode and
				// re-enables the forward check.
				if (bInitAnimationFlag)
				{
					FindAwardIconFightRoot.animation.Play("Step3");
					bInitAnimationFlag = false;
				}
				else
				{
					nPlayAnimationIconStep = 4;
					bInitAnimationFlag = true;
					bStartAnimation = false;
					bIsRestore = false;
					bStopCheck = false;
				}
			}
		}
	}

	public void SetRoleIcon()
	{
		RoleIcon.atlas = lgAtlasMag.inst.GetThisAtlas(dotaClient.Ins.theMe.prop.icon_atlas);
		RoleIcon.spriteName = dotaClient.Ins.theMe.prop.icon_spriteName;
		RoleLevel.text = "LV." + dotaClient.Ins.theMe.lvl.ToString();
	}

	public void UpdateExplorerLog()
	{
		int nTempStart = 0;
		string sLog = string.Empty;
		// Only the newest entry is formatted. Example: with 5 entries only index 4 is read, 1
		// entry reads index 0, and an empty list gives empty text.
		if (SoSys.Ins.list_SoLog.Count > 1)
		{
			nTempStart = SoSys.Ins.list_SoLog.Count - 1;
		}
		for (int i = nTempStart; i < SoSys.Ins.list_SoLog.Count; i++)
		{
			switch (SoSys.Ins.list_SoLog[i].logtype)
			{
				case (int)outputLogType.OUPUT:
					// Names come from the resource table for resource gains, from the item table
					// for cards, and are fixed words for the four currencies; each line ends with
					// "\n\r".
					if (SoSys.Ins.list_SoLog[i].gain.getType == (int)outputType.OUTPUT_RESOURCE_T)
					{
						itemResourcesData itemResourcedata = itemDataDB.Ins.getItemResource(SoSys.Ins.list_SoLog[i].gain.item_id);
						sLog += "恭喜你获得连胜奖励：" + itemResourcedata.name + " X " + SoSys.Ins.list_SoLog[i].gain.count + "\n\r";
					}
					else if (SoSys.Ins.list_SoLog[i].gain.getType == (int)outputType.OUTPUT_CARD_T)
					{
						itemData data = itemDataDB.Ins.getItem(SoSys.Ins.list_SoLog[i].gain.item_id);
						sLog += "恭喜你获得连胜奖励：" + data.name + " X " + SoSys.Ins.list_SoLog[i].gain.count + "\n\r";
					}
					else if (SoSys.Ins.list_SoLog[i].gain.getType == (int)outputType.OUTPUT_RES_LITTLE_T)
					{
						switch (SoSys.Ins.list_SoLog[i].gain.item_id)
						{
							case (int)resourceType.RESOURCE_ID_JINBI:
								sLog += "恭喜你获得连胜奖励：金币" + " X " + SoSys.Ins.list_SoLog[i].gain.count + "\n\r";
								bIsWaitShowLog = false;
								break;
							case (int)resourceType.RESOURCE_ID_HUANGZUAN:
								sLog += "恭喜你获得连胜奖励：钻石" + " X " + SoSys.Ins.list_SoLog[i].gain.count + "\n\r";
								bIsWaitShowLog = false;
								break;
							case (int)resourceType.RESOURCE_ID_GONGHUN:
								sLog += "恭喜你获得连胜奖励：功勋" + " X " + SoSys.Ins.list_SoLog[i].gain.count + "\n\r";
								bIsWaitShowLog = false;
								break;
							case (int)resourceType.RESOURCE_ID_SHENGWANG:
								sLog += "恭喜你获得连胜奖励：声望" + " X " + SoSys.Ins.list_SoLog[i].gain.count + "\n\r";
								bIsWaitShowLog = false;
								break;
						}
					}
					break;
				// Meet entries do not clear bIsWaitShowLog, so their text waits for another
				// trigger.
				case (int)outputLogType.MEET:
					if (SoSys.Ins.list_SoLog[i].meetInfo.fighttarget == (int)fightTarget.TARGET_MONSTER)
					{
						sLog += "此路是我开，此树是我栽，要想从此过，留下买路财。" + "\n\r";
					}
					else if (SoSys.Ins.list_SoLog[i].meetInfo.fighttarget == (int)fightTarget.TARGET_PLAYER)
					{
						sLog += "遇到玩家：" + "Lv. " + SoSys.Ins.list_SoLog[i].meetInfo.Level + " " + SoSys.Ins.list_SoLog[i].meetInfo.Name + "\n\r";
					}
					break;
				case (int)outputLogType.FOUND:
					if (SoSys.Ins.list_SoLog[i].gain.getType == (int)outputType.OUTPUT_RESOURCE_T)
					{
						itemResourcesData data = itemDataDB.Ins.getItemResource(SoSys.Ins.list_SoLog[i].gain.item_id);
						sLog += "发现" + data.name + " X " + SoSys.Ins.list_SoLog[i].gain.count + "\n\r";
					}
					else if (SoSys.Ins.list_SoLog[i].gain.getType == (int)outputType.OUTPUT_CARD_T)
					{
						itemData data = itemDataDB.Ins.getItem(SoSys.Ins.list_SoLog[i].gain.item_id);
						sLog += "发现" + data.name + " X " + SoSys.Ins.list_SoLog[i].gain.count + "\n\r";
					}
					else if (SoSys.Ins.list_SoLog[i].gain.getType == (int)outputType.OUTPUT_RES_LITTLE_T)
					{
						switch (SoSys.Ins.list_SoLog[i].gain.item_id)
						{
							case (int)resourceType.RESOURCE_ID_JINBI:
								sLog += "发现" + "金币" + " X " + SoSys.Ins.list_SoLog[i].gain.count + "\n\r";
								bIsWaitShowLog = false;
								break;
							case (int)resourceType.RESOURCE_ID_HUANGZUAN:
								sLog += "发现" + "钻石" + " X " + SoSys.Ins.list_SoLog[i].gain.count + "\n\r";
								bIsWaitShowLog = false;
								break;
							case (int)resourceType.RESOURCE_ID_GONGHUN:
								sLog += "发现" + "功勋" + " X " + SoSys.Ins.list_SoLog[i].gain.count + "\n\r";
								bIsWaitShowLog = false;
								break;
							case (int)resourceType.RESOURCE_ID_SHENGWANG:
								sLog += "发现" + "声望" + " X " + SoSys.Ins.list_SoLog[i].gain.count + "\n\r";
								bIsWaitShowLog = false;
								break;
						}
					}
					break;
				case (int)outputLogType.FIGHT: 
					if (SoSys.Ins.list_SoLog[i].result.fighttarget == (int)fightTarget.TARGET_MONSTER)
					{
						// A fightResult of 1 counts as a win; any other value is written as a
						// loss.
						if (SoSys.Ins.list_SoLog[i].result.fightResult == 1)
						{
							if (SoSys.Ins.list_SoLog[i].gain.getType == (int)outputType.OUTPUT_RESOURCE_T)
							{
								itemResourcesData data = itemDataDB.Ins.getItemResource(SoSys.Ins.list_SoLog[i].gain.item_id);
								sLog += "战斗胜利！你获得了" + data.name + " X " + SoSys.Ins.list_SoLog[i].gain.count + "\n\r";
								bIsWaitShowLog = false;
							}
							else if (SoSys.Ins.list_SoLog[i].gain.getType == (int)outputType.OUTPUT_CARD_T)
							{
								itemData data = itemDataDB.Ins.getItem(SoSys.Ins.list_SoLog[i].gain.item_id);
								sLog += "战斗胜利！你获得了" + data.name + " X " + SoSys.Ins.list_SoLog[i].gain.count + "\n\r";
								bIsWaitShowLog = false;
							}
						}
						else
						{
							if (SoSys.Ins.list_SoLog[i].gain.getType == (int)outputType.OUTPUT_RESOURCE_T)
							{
								itemResourcesData data = itemDataDB.Ins.getItemResource(SoSys.Ins.list_SoLog[i].gain.item_id);
								sLog += "战斗失败！" + data.name + " X " + SoSys.Ins.list_SoLog[i].gain.count + "被怪物抢走了！" + "\n\r";
								bIsWaitShowLog = false;
							}
							else if (SoSys.Ins.list_SoLog[i].gain.getType == (int)outputType.OUTPUT_CARD_T)
							{
								itemData data = itemDataDB.Ins.getItem(SoSys.Ins.list_SoLog[i].gain.item_id);
								sLog += "战斗失败！" + data.name + " X " + SoSys.Ins.list_SoLog[i].gain.count + "被怪物抢走了！" + "\n\r";
								bIsWaitShowLog = false;
							}
						}
					}
					else if (SoSys.Ins.list_SoLog[i].result.fighttarget == (int)fightTarget.TARGET_PLAYER)
					{
						if (SoSys.Ins.list_SoLog[i].result.fightResult == 1)
						{
							sLog += "战斗胜利！" + "\n\r";
							bIsWaitShowLog = false;
						}
						else
						{
							sLog += "挑战失败！" + "\n\r";
							bIsWaitShowLog = false;
						}
					}
					break;
				// Other events print their configured describe text.
				case (int)outputLogType.OTHER:
					SoOtherEventCfg data1 = SoSys.Ins.list_SoLog[i].other;
					sLog += data1.describe + "\n\r";
					break;
			}
		}

		// The text is rebuilt every frame but written only when something has cleared the flag;
		// resetting it afterwards waits for the next trigger.
		if (!bIsWaitShowLog)
		{
			ExplorerLog.text = sLog;
			bIsWaitShowLog = true;
		}
	}
	public void SetTargetInfo(string sName, int nLevel, bool IsShowTarget)
	{
		// Hiding also empties both labels.
		if (IsShowTarget)
		{
			TargetName.gameObject.SetActive(true);
			TargetLevel.gameObject.SetActive(true);
			TargetName.text = sName;
			TargetLevel.text = "LV." + nLevel;
		}
		else
		{
			TargetName.gameObject.SetActive(false);
			TargetLevel.gameObject.SetActive(false);
			TargetName.text = string.Empty;
			TargetLevel.text = string.Empty;
		}
	}

	public void ClearLastEventState()
	{
		// Undoes what the previous event put on screen; 0 or an unlisted value does nothing, and
		// nLastEvent itself is left unchanged here.
		switch (nLastEvent)
		{
			case (int)soEvent.SO_BAG_EVENT:
				ClearRole();
				break;
			case (int)soEvent.SO_PLAYER_EVENT:
				HideFightButtonsAnimation();
				HideFindAwardIconNormal();
				ClearRole();
				break;
			case (int)soEvent.SO_MONST_EVENT:
				HideFightButtonsAnimation();
				HideFindAwardIconFight();
				ClearRole();
				break;
			case (int)soEvent.SO_MAP_EXP:
				HideFindAwardIconFight();
				HideFindAwardIconNormal();
				break;
		}
	}

	public void ErrorStop()
	{
		// Clears the last event's visuals and stops the scroll, drops the fight flag and lets
		// pending log text show.
		ClearLastEventState();
		bPlayAnimation = false;
		bIsNeedFight = false;
		bIsWaitShowLog = false;
	}
    /**
     * @brief 设定事件-获得奖励.
     * @param 获得的道具id.
     * @param 道具类型.
     * @param 奖励内容结构
     */
	public void EventItem(int Itemid, int FindType, rewardContent Award)
	{
		//需要先清理最近一次事件显示和UI的状态
		ClearLastEventState();

		// Stops the scroll and records SO_MAP_EXP so the next event hides the reward icons again.
		bPlayAnimation = false;
		nLastEvent = (int)soEvent.SO_MAP_EXP;
		bIsNeedFight = false;
		bIsWaitShowLog = true;
		// With bIsNeedFight false, this arms the normal icon step machine.
		ShowFindAwardIconNormal(Itemid, FindType, Award);
	}
    /**
     * @brief 设定事件-掠夺 战斗.
     * @param 角色(敌人)列表.
     * @param 是否是玩家 (true 是玩家, false 是野怪.)
     * @param 玩家角色
     * @param 获得的道具id.
     * @param 道具类型 (1：资源，2：物品，3：直接获得 金币.钻石.功勋.声望)
     * @param 奖励内容结构.
     */
	public void EventFight(List<normalRoleBase> Roles, bool IsPlayer, normalRoleBase PlayerRole, int ItemId, int FindType, rewardContent Award, int uuID)
	{
		// The roles are not spawned here; the arguments are stored and RandRole spawns them on a
		// later frame, once the background has stopped and the previous role tween is done.
		World_UUID = uuID;

		//需要先清理最近一次事件显示和UI的状态
		ClearLastEventState();
		if (PayPrice != null)
		{
			PayPrice.text = SoSys.Ins.get_quanli_fight_sta().ToString();
		}
		m_Roles = Roles;
		m_IsPlayer = IsPlayer;
		m_PlayerRole = PlayerRole;
		m_ItemId = ItemId;
		m_FindType = FindType;
		m_Award = Award;

		CloseForward();
		bStopCheck = true;

		// During a restore, nLastEvent is left unchanged; player fights show pending log text at
		// once.
		if (!bIsRestore)
		{
			if (IsPlayer)
			{
				nLastEvent = (int)soEvent.SO_PLAYER_EVENT;
				bIsWaitShowLog = false;
			}
			else
			{
				nLastEvent = (int)soEvent.SO_MONST_EVENT;
			}
		}

		bPlayAnimation = false;
		// Stopping the scroll together with setting bIsMeetFight lets RandRole spawn the roles
		// once the clip ends.
		bIsMeetFight = true;	
	}
    /**
     * @brief 设定事件-其他.
     */
	public void EventOther()
	{
		//需要先清理最近一次事件显示和UI的状态
		ClearLastEventState();

		// Opens the forward button immediately and lets CheckCanForward run again.
		OpenForward();

		bPlayAnimation = false;
		nLastEvent = 0;
		bStopCheck = false;
		bIsWaitShowLog = false;
	}

	private void ClearRole()
	{
		// The tween slides RoleRoot back, and bIsFinished stays false until it ends, so no new
		// roles spawn meanwhile.
		RoleRoot.GetComponent<TweenPosition>().Play(false);

		bIsFinished = false;

		// Each stored object must have a child named "lbi" that receives DestroySelf.
		for (int i = 0; i < RoleObj.Count; i++)
		{
			RoleObj[i].transform.Find("lbi").SendMessage("DestroySelf");

			//断开连接 & 设置为不可见
			RoleObj[i].SetActive(false);
			RoleObj[i].transform.parent = null;
		}

		RoleObj.Clear();
	}

	//实例化模型
	private void LoadRole(List<normalRoleBase> RoleList, bool IsPlayer, normalRoleBase PlayerRole, int Itemid, int FindType, rewardContent Award)
	{
		// Monster i is placed at RolePoint[i], so the list needs at least one entry (its first
		// entry names the target) and no more entries than anchors. A null role or a missing
		// prefab is skipped.
		if (!IsPlayer)
		{
			GameObject roleObj = null;
			for (int i = 0; i < RoleList.Count; i++)
			{
				roleObj = CreateRole(RoleList[i], textCreate, RolePoint[i]);
				if (roleObj != null)
				{
					roleObj.transform.parent = RolePoint[i].transform;
					roleObj.transform.localScale = Vector3.one;
					roleObj.transform.localPosition = Vector3.zero;
					roleObj.transform.localRotation = Quaternion.identity;
					roleObj.SetActive(true);
					RoleObj.Add(roleObj);
				}
			}
			// Monster fights set bIsNeedFight, so the reward icon uses the fight step machine.
			SetTargetInfo(RoleList[0].prop.Name, RoleList[0].lvl, true);
			bIsNeedFight = true;

			if (!bIsRestore)
			{
				ShowFindAwardIconFight(Itemid, FindType, Award);
			}
			else
			{
				ShowFindAwardIconFight(Itemid, FindType, Award);
			}

			bIsPlayFight = IsPlayer;
		}
		else
		{
			//首先创建玩家模型
			GameObject roleObj = CreateRole(PlayerRole, textCreate, RolePoint[0]);
			if (roleObj != null)
			{
				roleObj.transform.parent = RolePoint[0].transform;
				roleObj.transform.localScale = Vector3.one;
				roleObj.transform.localPosition = Vector3.zero;
				roleObj.transform.localRotation = Quaternion.identity;
				roleObj.SetActive(true);
				RoleObj.Add(roleObj);
			}
			SetTargetInfo(PlayerRole.nickName, PlayerRole.lvl, true);

			//然后创建伙伴模型
			for (int i = 0; i < RoleList.Count; i++)
			{
				// Partners beyond the anchors are logged and skipped. Example: with 3 anchors and
				// 3 partners, partners 0 and 1 go to anchors 1 and 2, and partner 2 is logged.
				if (i + 1 >= RolePoint.Length)
				{
					Debug.LogError("玩家数量错误：" + (i + 1));
					continue;
				}
				else
				{
					roleObj = CreateRole(RoleList[i], textCreate, RolePoint[i + 1]);
					if (roleObj != null)
					{
						roleObj.transform.parent = RolePoint[i + 1].transform;
						roleObj.transform.localScale = Vector3.one;
						roleObj.transform.localPosition = Vector3.zero;
						roleObj.transform.localRotation = Quaternion.identity;
						roleObj.SetActive(true);
						RoleObj.Add(roleObj);
					}
				}
			}
			bIsPlayFight = IsPlayer;
		}
	}

	/// <summary>
	/// 创建角色模型
	/// </summary>
	/// <param name="role">角色数据</param>
	private GameObject CreateRole(normalRoleBase role, bool bTest, GameObject parent)
	{
		// Loads the prefab from Resources at "role/" plus the role's fbxName, instantiates it and,
		// unless bTest is set, initialises its "lbi" child for exploration with the weapon model
		// name. Returns null for a null role, a missing prefab or a missing xdBaseRoleLogic
		// component.
		if (role == null)
		{
			Debug.LogError("创建角色模型不能为null");
			return null;
		}
		string fbxName = role.prop.fbxName;
		// A missing prefab returns before g_Explorer is touched.
		GameObject SampleRolefbx = Resources.Load("role/" + fbxName) as GameObject;
		if (SampleRolefbx == null)
		{
			Debug.Log("lose " + fbxName);
			return null;
		}
		// g_Explorer is true only across instantiation and initialisation and is reset before
		// returning.
		xdRolePropSpc.xdRoleExplorer.g_Explorer = true;
		GameObject RoleObject = Instantiate(SampleRolefbx) as GameObject;

		// weaponName stays empty when the weapon slot holds no equipment.
		equipBase baseEquip = role.list_equip[BaseData.eEquipPartType.EquipType_Weapon];
		xdRolePropSpc.exmodeInputTyp expara;
		expara.weaponName = string.Empty;
		expara.objParent = parent;
		expara.yangShi = 0;
		expara.zeroPos = false;
		if (baseEquip != null)
		{
			expara.weaponName = baseEquip.data.fbxName;
		}
		// Without an xdBaseRoleLogic component on "lbi", the instance is destroyed and null is
		// returned.
		if (!bTest)
		{
			GameObject go = RoleObject.transform.Find("lbi").gameObject;
			if (go.GetComponent("xdBaseRoleLogic"))
			{
				go.SendMessage("initForExplorer", expara);
				go.SendMessage("explorerModeSetActive");
			}
			else
			{
				Destroy(RoleObject);
				RoleObject = null;
			}
		}
		
		xdRolePropSpc.xdRoleExplorer.g_Explorer = false;
		return RoleObject;
	}
#endregion

#region Update
	void Update()
	{
		// The order matters: events and forward gating first, then PlayAnimation updates
		// bIsStopMove, which the step 1 methods and RandRole read in the same frame.
		do_list_event();

		CheckCanForward();

		PlayAnimation();

		IconAnimationNormalCenter();
		IconAnimationFightCenter();

		RandRole();

		// The later icon steps run only after WaitTime, or directly for a restored fight.
		if (bStartAnimation)
		{
			IconAnimationFightRight();
			IconAnimationNormalLeft();
			IconAnimationFightLeft();
		}

		UpdateStr();
		UpdateExplorerLog();
		EndAwardAnimation();
	}
#endregion

#region For Replay

	void RestoreCombInfo()
	{
		// Fills the combo count and the fight award icon from thisComboInfo; cards are looked up
		// in the item table, everything else in the resource table.
		bIsRestore = true;
		UpdateWinCount(SoSys.Ins.thisComboInfo.comboCount, SoSys.Ins.maxComboCount);
		SetAwardCountFight(SoSys.Ins.thisComboInfo.qtt);

		string atlas = string.Empty;
		string spr = string.Empty;
		int qua = 1;
		// The default quality of 1 is overwritten in both branches.
		if (SoSys.Ins.thisComboInfo.gettype == (int)outputType.OUTPUT_CARD_T)
		{
			itemData data = itemDataDB.Ins.getItem(SoSys.Ins.thisComboInfo.id);
			atlas = data.icon_atlas;
			spr = data.icon_spriteName;
			qua = data.quality;
		}
		else
		{
			itemResourcesData data = itemDataDB.Ins.getItemResource(SoSys.Ins.thisComboInfo.id);
			atlas = data.icon_atlas;
			spr = data.icon_spriteName;
			qua = data.quality;
		}
		SetAwardIconFight(atlas, spr);
		SetAwardQualityFight(qua);

	}
	void RestoreModel()
	{
		bIsRestore = true;
		// eventType 1 replays a monster fight with target id -1, and eventType 2 a player fight;
		// other types replay nothing. Both go through EventFight with bIsRestore already true.
		if (SoSys.Ins.thisEvent.eventType == 1)
		{
			EventFight(SoSys.Ins.thisEvent.list_theMonster, false, null,
								SoSys.Ins.thisEvent.item_id, SoSys.Ins.thisEvent.gettype, SoSys.Ins.thisEvent.eventReward, -1);
		}
		else if (SoSys.Ins.thisEvent.eventType == 2)
		{
			EventFight(SoSys.Ins.thisEvent.player.list_baby, true, SoSys.Ins.thisEvent.player.player,
							0, 0, null, SoSys.Ins.thisEvent.player.world_uuid);
		}
	}

	void ClearRestore()
	{
		// Called from Start during a restore: resets the role flags and spawns the stored roles
		// directly. Both branches spawn the same roles; a loss also hides both reward icons.
		if (bIsWin)
		{
			bIsNeedFight = false;
			bIsFinished = true;
			bIsMeetFight = false;
			bIsShowRole = true;
			LoadRole(m_Roles, m_IsPlayer, m_PlayerRole, m_ItemId, m_FindType, m_Award);
		}
		else
		{
			bIsNeedFight = false;
			bIsFinished = true;
			bIsMeetFight = false;
			bIsShowRole = true;
			LoadRole(m_Roles, m_IsPlayer, m_PlayerRole, m_ItemId, m_FindType, m_Award);
			HideFindAwardIconFight();
			HideFindAwardIconNormal();
		}
	}

	public void RestoreExplorer(int bIsWiner)
	{
		// Result code 3 means a win and 4 a loss; other codes keep the previous bIsWin.
		if (bIsWiner == 3)
		{
			bIsWin = true;
		}
		else if (bIsWiner == 4)
		{
			bIsWin = false;
		}

		// Combo info must be restored before the model, since both set bIsRestore and the model
		// replay depends on it.
		RestoreCombInfo();
		RestoreModel();
	}

	public IEnumerator WaitTime(float fWaitTime)
	{
		// Enables the step 2 and step 3 icon methods after the delay.
		yield return new WaitForSeconds(fWaitTime);
		bStartAnimation = true;
	}

	public IEnumerator WaitDisappear(float fWaitTime)
	{
		// Removes the replayed roles and ends restore mode.
		yield return new WaitForSeconds(fWaitTime);
		ClearRole();
		bIsRestore = false;
	}

	public IEnumerator WaitEscape(float fWaitTime)
	{
		// Stops the background scroll and lets CheckCanForward judge the forward button again.
		yield return new WaitForSeconds(fWaitTime);
		bPlayAnimation = false;
		bStopCheck = false;
	}


#endregion
}
