/*
 * Builds and runs the summon screen. OpenUI loads the call configs, links the free and excellent
 * call records back to this component, and rebuilds the card grid through UpdateItems. It creates
 * two cards from the first config entries and appends a super-call card, so CardList index 0 is
 * normal, 1 is hero and 2 is sacred. Card buttons route into CallFunc. CallFunc either opens a
 * choice panel or checks cost and sends a summon request. The server reply then arrives at
 * HeroSucceedSummon or HeroFailSummon, which drive the animation prefab. CloseUI undoes the OpenUI
 * state and destroys the cards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SummonHero : MonoBehaviour
{
	/// <summary>
	/// Out-parameter for CallFunc: rs ends true only when a summon request was actually sent.
	/// </summary>
	public class callResult
	{
		public bool rs;
	}

	/// <summary>
	/// The Normal, Hero and Sacred ids open a choice panel. The One and Ten variants pick a
	/// concrete config and go on to the cost check and request.
	/// </summary>
	public enum SummonClickID
	{
		Click_None,
		Click_Normal,
		Click_NormalOne,
		Click_NormalTen,
		Click_Hero,
		Click_HeroOne,
		Click_HeroTen,
		Click_Sacred,
		Click_SacredOne
	}

	public GameObject SummonPoint;

	public GameObject SummonPrefab;

	public int CardNum = 4;

	public string[] SummonAtlasString;

	public string[] SummonspriteNameString;

	public UIGrid CardRoot;

	public GameObject CardPrefb;

	public UILabel Repute;

	public GameObject InfoDetail;

	public GameObject tenSummonHeroPrab;

	public Camera CameraUI;

	public string SummonButtonAtlas;

	public string[] SummonButtonSprite;

	private GameObject SummonAnimationPanel;

	/// <summary>
	/// Chooses which of three sounds CreateSummonAnimationPrefab plays; values other than 0 to 2
	/// play none.
	/// </summary>
	private int nSelect;

	/// <summary>
	/// Holds the card objects in grid order; CallFunc and UpdateUI index it directly, so the order
	/// set by UpdateItems must hold.
	/// </summary>
	private List<GameObject> CardList = new List<GameObject>();

	/// <summary>
	/// Holds the last id passed to CallFunc, so againCallFunc can repeat the same summon.
	/// </summary>
	public SummonHero.SummonClickID backup_click_id;

	private SuperCallCgfg superCallcfg;

	private List<callNeedCfg> cfgListDb;

	private freeBabyCall cfgFreeDb;

	private ct_excellentCall cfgssDb;

	/// <summary>
	/// Holds the config of the pending summon. CallFunc reads its needtype, needcount and calltype,
	/// and HeroSucceedSummon uses it to show the result.
	/// </summary>
	public callNeedCfg curChooseCfg;

	public SummonHeroList curFreeSb;

	public SummonHeroList ssFreeSb;

	private float morenshuaxinTime = 60f;

	private float morenshuaxinAge;

	private float uiUserInputMsgSysPrevTime;

	private float uiUserInputMsgSysTime;

	private lgSummonShowResultMag thisSummonShowResultMag;

	private void Start()
	{
	}

	/// <summary>
	/// Links the config record to this component both ways; undo_freecall breaks both links again.
	/// </summary>
	public void set_freecall(freeBabyCall fe)
	{
		this.cfgFreeDb = fe;
		this.cfgFreeDb.cs_proxy = this;
	}

	public void set_excellentCall(ct_excellentCall fe)
	{
		this.cfgssDb = fe;
		this.cfgssDb.cs_proxy = this;
	}

	public void undo_freecall()
	{
		if (this.cfgFreeDb != null)
		{
			this.cfgFreeDb.cs_proxy = null;
			this.cfgFreeDb = null;
		}
		if (this.cfgssDb != null)
		{
			this.cfgssDb.cs_proxy = null;
			this.cfgssDb = null;
		}
	}

	private void OnDestroy()
	{
		this.tenSummonHeroPrab = null;
		this.SummonPrefab = null;
		this.CardPrefb = null;
	}

	/// <summary>
	/// Each card is deactivated and unparented before Destroy, because Destroy only takes effect
	/// later in the frame. Without this, UpdateItems' Reposition in the same frame would still lay
	/// out the old cards.
	/// </summary>
	private void ClearItem()
	{
		for (int i = 0; i < this.CardList.Count; i++)
		{
			this.CardList[i].SetActive(false);
			this.CardList[i].transform.parent = null;
			UnityEngine.Object.Destroy(this.CardList[i], 0f);
		}
		this.CardList.Clear();
	}

	/// <summary>
	/// Rebuilds the card grid from cfgListDb and superCallcfg, so OpenUI must set both first.
	/// Entries 0 and 1 create cards, entries 2 and 3 attach ten-pull configs to existing cards, and
	/// a super-call card is added last.
	/// </summary>
	private void UpdateItems()
	{
		this.morenshuaxinAge = 0f;
		this.curFreeSb = null;
		if (this.CardRoot)
		{
			this.ClearItem();
			for (int i = 0; i < this.cfgListDb.Count; i++)
			{
				callNeedCfg callNeedCfg = null;
				SummonHeroList summonHeroList = null;
				callNeedCfg = this.cfgListDb[i];
				// Only the first two config entries get their own card; entry 0 becomes the normal
				// card and entry 1 the hero card.
				if (i < 2)
				{
					GameObject gameObject = UnityEngine.Object.Instantiate(this.CardPrefb) as GameObject;
					// Setting transform.parent keeps the world position, so the prefab's local
					// position is saved and restored after reparenting.
					Vector3 localPosition = gameObject.transform.localPosition;
					gameObject.transform.parent = this.CardRoot.transform;
					gameObject.transform.localPosition = localPosition;
					gameObject.transform.localScale = Vector3.one;
					this.CardList.Add(gameObject);
					summonHeroList = gameObject.GetComponent<SummonHeroList>();
					summonHeroList.Limited.SetActive(false);
					summonHeroList.SetSummonBG(callNeedCfg.iconAtlas, callNeedCfg.iconSprite);
					summonHeroList.CD.SetActive(false);
					summonHeroList.LeftTime.SetActive(false);
					summonHeroList.SetType(i);
					summonHeroList.SetRace(string.Empty, string.Empty);
					summonHeroList.SetSummonPrice(callNeedCfg.needcount);
					if (i == 0)
					{
						summonHeroList.SetSummonButton(this, SummonHero.SummonClickID.Click_Normal);
					}
					else if (i == 1)
					{
						summonHeroList.SetSummonButton(this, SummonHero.SummonClickID.Click_Hero);
					}
				}
				// Entry 2 becomes the hero card's ten-pull config and entry 3 the normal card's,
				// which is the reverse of the order the cards were created in.
				if (i == 2)
				{
					this.CardList[1].GetComponent<SummonHeroList>().tencfg = callNeedCfg;
				}
				else if (i == 3)
				{
					this.CardList[0].GetComponent<SummonHeroList>().tencfg = callNeedCfg;
				}
				else
				{
					summonHeroList.cfg = callNeedCfg;
				}
				// Calltype 1 marks the card that shows the free-call details and calltype 2 the
				// excellent-call card.
				if (callNeedCfg.calltype == 1)
				{
					this.curFreeSb = summonHeroList;
					this.curFreeSb.init_free_detail();
				}
				else if (callNeedCfg.calltype == 2)
				{
					this.ssFreeSb = summonHeroList;
					this.ssFreeSb.init_free_detail();
				}
				if (summonHeroList != null)
				{
					// Maps needtype to an index into the currency icon table: 1→1, 2→3, 3→4, 4→2
					// and 6→5. Any other needtype leaves the icon unchanged.
					switch (callNeedCfg.needtype)
					{
					case 1:
						summonHeroList.CostItemPic.spriteName = equipDefine.CurrencyItem_Icon[1];
						break;
					case 2:
						summonHeroList.CostItemPic.spriteName = equipDefine.CurrencyItem_Icon[3];
						break;
					case 3:
						summonHeroList.CostItemPic.spriteName = equipDefine.CurrencyItem_Icon[4];
						break;
					case 4:
						summonHeroList.CostItemPic.spriteName = equipDefine.CurrencyItem_Icon[2];
						break;
					case 6:
						summonHeroList.CostItemPic.spriteName = equipDefine.CurrencyItem_Icon[5];
						break;
					}
				}
			}
			// The super-call card uses today's entry of SuperItems, picked by
			// lgSuperCall.Ins.NowDay(), for its race art.
			GameObject gameObject2 = UnityEngine.Object.Instantiate(this.CardPrefb) as GameObject;
			Vector3 localPosition2 = gameObject2.transform.localPosition;
			gameObject2.transform.parent = this.CardRoot.transform;
			gameObject2.transform.localPosition = localPosition2;
			gameObject2.transform.localScale = Vector3.one;
			this.CardList.Add(gameObject2);
			SummonHeroList summonHeroList2 = gameObject2.GetComponent<SummonHeroList>();
			summonHeroList2.Limited.SetActive(false);
			summonHeroList2.SetSummonBG(this.superCallcfg.iconAtlas, this.superCallcfg.iconSprite);
			summonHeroList2.CD.SetActive(false);
			summonHeroList2.LeftTime.SetActive(false);
			summonHeroList2.freePrice.gameObject.SetActive(false);
			summonHeroList2.SetType(-1);
			summonHeroList2.SetRace(this.superCallcfg.SuperItems[lgSuperCall.Ins.NowDay()].SpecialAtlas, this.superCallcfg.SuperItems[lgSuperCall.Ins.NowDay()].SpecialSprite);
			// The price grows with today's super-call count; with base 100, delta 20 and
			// SuperCallNum 3 it is 100 + 20 × 3 = 160.
			summonHeroList2.SetSummonPrice(BabyCallConfig.Ins.babySuperCallBaseNum + BabyCallConfig.Ins.babySuperCallDelta * dailyLog.Ins.SuperCallNum);
			summonHeroList2.SetSummonButton(this, SummonHero.SummonClickID.Click_Sacred);
			summonHeroList2.SetSpecialPostion();
			summonHeroList2.supercfg = this.superCallcfg;
			this.CardRoot.Reposition();
		}
		this.uiUserInputMsgSysPrevTime = (this.uiUserInputMsgSysTime = Time.realtimeSinceStartup);
	}

	private void Update()
	{
	}

	/// <summary>
	/// Plays the selection sound, then spawns the animation panel only when no SummonHeroAnimation
	/// instance exists. The calls after Instantiate go through SummonHeroAnimation.Ins, which was
	/// null before the spawn.
	/// </summary>
	public void CreateSummonAnimationPrefab()
	{
		switch (this.nSelect)
		{
		case 0:
			SoundMag.Ins.Play("DUI6", false, PlayType.PT_Effect);
			break;
		case 1:
			SoundMag.Ins.Play("DUI7", false, PlayType.PT_Effect);
			break;
		case 2:
			SoundMag.Ins.Play("DUI8", false, PlayType.PT_Effect);
			break;
		}
		// When an instance already exists, nothing is spawned and thisSummonShowResultMag keeps
		// its earlier value.
		if (SummonHeroAnimation.Ins == null)
		{
			this.SummonAnimationPanel = (UnityEngine.Object.Instantiate(this.SummonPrefab) as GameObject);
			this.SummonAnimationPanel.transform.parent = this.SummonPoint.transform;
			this.SummonAnimationPanel.transform.localPosition = Vector3.zero;
			this.SummonAnimationPanel.transform.localScale = Vector3.one;
			if (this.SummonAnimationPanel != null)
			{
				SummonHeroAnimation.Ins.SetFromSummonHero();
				SummonHeroAnimation.Ins.ShowPanelSummonHeroAnimation();
				SummonHeroAnimation.Ins.SetSummonDetail(this.InfoDetail, this.CameraUI);
				SummonHeroAnimation.Ins.parentSunnom = this;
				SummonHeroAnimation.Ins.curChooseCfg = this.curChooseCfg;
				UIIndexPanelLogic.Ins.Camera_Summon = SummonHeroAnimation.Ins.Camera_Summon;
				this.thisSummonShowResultMag = this.SummonAnimationPanel.GetComponent<lgSummonShowResultMag>();
				this.thisSummonShowResultMag.SummonheroObj = base.gameObject;
			}
		}
	}

	/// <summary>
	/// The panel is unparented before the deferred Destroy so it leaves the hierarchy at once. The
	/// summon camera reference is cleared along with it.
	/// </summary>
	public void DestroySummonAnimationPrefab()
	{
		if (this.SummonAnimationPanel != null)
		{
			SummonHeroAnimation.Ins.HidePanelSummonHeroAnimation();
			this.SummonAnimationPanel.transform.parent = null;
			UnityEngine.Object.Destroy(this.SummonAnimationPanel, 0f);
			UIIndexPanelLogic.Ins.Camera_Summon = null;
		}
	}

	/// <summary>
	/// Runs on a successful summon reply. It shows the animation panel and passes curChooseCfg to
	/// the result manager, using its calltype as the CallType to display. Clearing SummonCreater
	/// ends the pending request.
	/// </summary>
	public void HeroSucceedSummon()
	{
		this.CreateSummonAnimationPrefab();
		this.SummonAnimationPanel.SetActive(true);
		if (this.thisSummonShowResultMag != null)
		{
			this.thisSummonShowResultMag.SetcallNeedCfg(this.curChooseCfg);
			this.thisSummonShowResultMag.ShowSummonResult((CallType)this.curChooseCfg.calltype);
		}
		theMeEventListener.Ins.SummonCreater = null;
	}

	/// <summary>
	/// Runs on a failed summon reply. It shows the failure UI if the animation exists and drops the
	/// pending config.
	/// </summary>
	public void HeroFailSummon()
	{
		if (SummonHeroAnimation.Ins != null)
		{
			SummonHeroAnimation.Ins.show_fail_ui();
		}
		theMeEventListener.Ins.SummonCreater = null;
		this.curChooseCfg = null;
	}

	/// <summary>
	/// Replays the last click id, for example when summoning again from the result screen.
	/// </summary>
	public void againCallFunc(SummonHero.callResult cr)
	{
		this.CallFunc(this.backup_click_id, cr);
	}

	/// <summary>
	/// Handles every summon button. It records the id for againCallFunc, resolves curChooseCfg from
	/// the fixed card indexes, then sends the request if the player can pay or a free call is
	/// available. Otherwise it reports the shortage.
	/// </summary>
	public void CallFunc(SummonHero.SummonClickID nClickId, SummonHero.callResult cr)
	{
		UnityEngine.Debug.Log("Currnet ClickId" + nClickId);
		this.backup_click_id = nClickId;
		SoundMag.Ins.Play("DUI5", false, PlayType.PT_Effect);
		SummonHeroList summonHeroList = null;
		// The base ids only open the choice panel for that card and return, without touching cr or
		// curChooseCfg.
		if (nClickId == SummonHero.SummonClickID.Click_Normal)
		{
			summonHeroList = this.CardList[0].GetComponent<SummonHeroList>();
			lgHeroCall.Ins.InitHeroCall(summonHeroList.cfg, summonHeroList.tencfg, lgHeroCall.Type.Normal);
			lgHeroCall.Ins.InitHeroButton(this, nClickId);
			return;
		}
		if (nClickId == SummonHero.SummonClickID.Click_Hero)
		{
			summonHeroList = this.CardList[1].GetComponent<SummonHeroList>();
			lgHeroCall.Ins.InitHeroCall(summonHeroList.cfg, summonHeroList.tencfg, lgHeroCall.Type.Hero);
			lgHeroCall.Ins.InitHeroButton(this, nClickId);
			return;
		}
		if (nClickId == SummonHero.SummonClickID.Click_Sacred)
		{
			summonHeroList = this.CardList[2].GetComponent<SummonHeroList>();
			lgSuperCall.Ins.InitSuperCall(summonHeroList.supercfg);
			lgSuperCall.Ins.InitSuperCallButton(this);
			return;
		}
		// The One ids take the card's single config and the Ten ids take its tencfg, then close
		// the choice panel.
		if (nClickId == SummonHero.SummonClickID.Click_NormalOne)
		{
			summonHeroList = this.CardList[0].GetComponent<SummonHeroList>();
			this.curChooseCfg = summonHeroList.cfg;
			if (lgHeroCall.Ins != null)
			{
				lgHeroCall.Ins.QuitPanel();
			}
		}
		else if (nClickId == SummonHero.SummonClickID.Click_NormalTen)
		{
			summonHeroList = this.CardList[0].GetComponent<SummonHeroList>();
			this.curChooseCfg = summonHeroList.tencfg;
			if (lgHeroCall.Ins != null)
			{
				lgHeroCall.Ins.QuitPanel();
			}
		}
		else if (nClickId == SummonHero.SummonClickID.Click_HeroOne)
		{
			summonHeroList = this.CardList[1].GetComponent<SummonHeroList>();
			this.curChooseCfg = summonHeroList.cfg;
			if (lgHeroCall.Ins != null)
			{
				lgHeroCall.Ins.QuitPanel();
			}
		}
		else if (nClickId == SummonHero.SummonClickID.Click_HeroTen)
		{
			summonHeroList = this.CardList[1].GetComponent<SummonHeroList>();
			this.curChooseCfg = summonHeroList.tencfg;
			if (lgHeroCall.Ins != null)
			{
				lgHeroCall.Ins.QuitPanel();
			}
		}
		else if (nClickId == SummonHero.SummonClickID.Click_SacredOne)
		{
			summonHeroList = this.CardList[2].GetComponent<SummonHeroList>();
			this.curChooseCfg = summonHeroList.supercfg;
			if (lgSuperCall.Ins != null)
			{
				lgSuperCall.Ins.QuitPanel();
			}
			// The sacred summon is gated by today's minimum level. Below it, a formatted notice is
			// shown and the method returns before any request is sent.
			if (dotaClient.Ins.theMe.lvl < summonHeroList.supercfg.SuperItems[lgSuperCall.Ins.NowDay()].minlv)
			{
				string key = NoticeMsg.Ins.get_key_info("DT147");
				if (key != string.Empty)
				{
					string msg = string.Format(key, summonHeroList.supercfg.SuperItems[lgSuperCall.Ins.NowDay()].minlv);
					NoticeMsg.Ins.CallNoticeMsg1Prefab(msg, 0);
				}
				return;
			}
		}
		// cr is reset here so a caller sees false unless a request is actually sent below.
		if (cr != null)
		{
			cr.rs = false;
		}
		// Paid path: the owned count of the needtype item must reach needcount. For example,
		// owning 9 with needcount 10 falls through to the free-call check.
		if (dotaClient.Ins.theMe.ask_item_count_by_id(this.curChooseCfg.needtype) >= this.curChooseCfg.needcount)
		{
			theMeEventListener.Ins.SummonCreater = base.gameObject;
			babyCallSys.Ins.ask_baby_call_SB(this.curChooseCfg.calltype);
			Loading.Ins.StartLoading();
			if (SummonHeroAnimation.Ins != null)
			{
				SummonHeroAnimation.Ins.CloseUI();
			}
			if (cr != null)
			{
				cr.rs = true;
			}
		}
		else if (babyCallSys.Ins.freeCall.state == 0 || babyCallSys.Ins.excellentCalll.state == 0)
		{
			// Free path: a request is also sent when either the free call or the excellent call
			// has state 0.
			theMeEventListener.Ins.SummonCreater = base.gameObject;
			babyCallSys.Ins.ask_baby_call_SB(this.curChooseCfg.calltype);
			Loading.Ins.StartLoading();
			if (SummonHeroAnimation.Ins != null)
			{
				SummonHeroAnimation.Ins.CloseUI();
			}
			if (cr != null)
			{
				cr.rs = true;
			}
		}
		else
		{
			// Cannot pay: needtype 1 opens the gold purchase window with BuyCoinConfirm as its
			// callback, and the other known types show a notice.
			switch (this.curChooseCfg.needtype)
			{
			case 1:
				PopInformationWindow.ins.InitGoldPanel(ShopSys.Ins.get_buy_once_count(), ShopSys.Ins.get_buy_coin_price(), Vip_Msg.ins.GetMax_PriceTime(), ShopSys.Ins.butCoinTImes, new MagCall(this.BuyCoinConfirm));
				break;
			case 2:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT31", 0);
				break;
			case 3:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT30", 0);
				break;
			case 4:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT19", 0);
				break;
			case 6:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT24", 0);
				break;
			}
		}
	}

	/// <summary>
	/// Buys coins only when the player confirmed and has at least the coin price in diamonds. With
	/// price 50 and 40 diamonds, EF12 is shown even when confirmed. The daily VIP purchase limit is
	/// checked next.
	/// </summary>
	public void BuyCoinConfirm(bool IsConfirm)
	{
		if (IsConfirm && dotaClient.Ins.theMe.diamond >= ShopSys.Ins.get_buy_coin_price())
		{
			if (ShopSys.Ins.butCoinTImes < Vip_Msg.ins.GetMax_PriceTime())
			{
				Loading.Ins.StartLoading();
				ShopSys.Ins.GoidCount = ShopSys.Ins.get_buy_once_count();
				ShopSys.Ins.ask_buy_coin();
			}
			else
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT149", 0);
			}
		}
		else
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab("EF12", 0);
		}
	}

	/// <summary>
	/// Loads the configs and links the call records before UpdateItems, which reads them, then
	/// shows the screen.
	/// </summary>
	public void OpenUI()
	{
		callCfg callCfg = configDB.Ins.getConfig((int)cfgType.CFG_CALL) as callCfg;
		this.cfgListDb = callCfg.list_cfg;
		this.superCallcfg = babyCallSys.Ins.Supercall;
		this.set_freecall(babyCallSys.Ins.freeCall);
		this.set_excellentCall(babyCallSys.Ins.excellentCalll);
		this.curChooseCfg = null;
		this.curFreeSb = null;
		this.ssFreeSb = null;
		this.UpdateItems();
		base.gameObject.SetActive(true);
	}

	/// <summary>
	/// Reverses OpenUI: it drops the configs and links, destroys the cards and hides the screen.
	/// </summary>
	public void CloseUI()
	{
		this.cfgListDb = null;
		this.superCallcfg = null;
		this.undo_freecall();
		this.curChooseCfg = null;
		this.curFreeSb = null;
		this.ssFreeSb = null;
		this.ClearItem();
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Tells the originating object to go back through UIReturnBack, then closes this screen.
	/// </summary>
	public void ReturnOnClick(GameObject fromObject)
	{
		fromObject.SendMessage("UIReturnBack");
		this.CloseUI();
	}

	public void QuitUI()
	{
		this.CloseUI();
	}

	/// <summary>
	/// Opens the animation panel to display the given baby id through the result manager.
	/// </summary>
	public void OpenUI_Showzhaohuan(int babyid)
	{
		this.CreateSummonAnimationPrefab();
		this.SummonAnimationPanel.SetActive(true);
		if (this.thisSummonShowResultMag != null)
		{
			this.thisSummonShowResultMag.OpenUI_Showzhaohuan(babyid);
		}
	}

	/// <summary>
	/// Refreshes only the super-call card's price, here from superCallcfg's BaseNum and delta
	/// rather than BabyCallConfig.
	/// </summary>
	public void UpdateUI()
	{
		if (this.CardList[2] != null)
		{
			SummonHeroList component = this.CardList[2].GetComponent<SummonHeroList>();
			component.SetSummonPrice(this.superCallcfg.BaseNum + this.superCallcfg.delta * dailyLog.Ins.SuperCallNum);
		}
	}
}
