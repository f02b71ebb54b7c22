/*
 * Drives the account header bar. It shows the player's coins, diamonds, total hero fight value,
 * stamina, repute, level, VIP sprites and class portrait, and it routes the bar's buttons to
 * purchase dialogs. Start sets the singleton and attaches click components to the buttons, and
 * those components call back into CallFunc. The first Update after Start, or after re_game clears
 * isInit, refreshes the UI once. Coin and stamina purchases open confirm dialogs. Their callbacks,
 * BuyCoinConfirm and BuyStaConfirm, check the limits and the balance before asking ShopSys.
 */
using UnityEngine;
using System.Collections.Generic;
public class accInfoMgr : MonoBehaviour
{
	/// <summary>
	/// Set only in Start, so Ins is null until this component has started.
	/// </summary>
	private static accInfoMgr _ins = null;
	public static accInfoMgr Ins
	{
		get { return _ins; }
	}
	public GameObject obj_acc_coin;
	public GameObject obj_acc_diamond;
	public GameObject obj_me_fightValue;

	public GameObject obj_me_sta;
	public GameObject obj_me_sta_max;
	public GameObject obj_me_sta_slash;

	public GameObject obj_me_repute;
	public GameObject obj_me_lvl;
	public GameObject obj_me_head;

	public GameObject obj_Add_Coin_Button;
	public GameObject obj_Add_Sta_Button;
	public GameObject obj_Check_Sta_Button;
	public GameObject obj_Add_Dimand_Button;
	public GameObject obj_Show_meinfo_Button;

	public GameObject PicFather;
	public GameObject PicPrefeb;

	public UISprite LeftSprite;
	public UISprite RightSprite;

	public theMeInfo MeInfo;

	/// <summary>
	/// False means the next Update must recompute the fight value and refresh the labels; re_game
	/// sets it back to false.
	/// </summary>
	private bool isInit = false;
	private List<normalRoleBase> CombatList = new List<normalRoleBase>();
	private List<GameObject> PicList = new List<GameObject>();
	// Use this for initialization
	void Start () 
	{
		_ins = this;
		// Each id assigned here must match a branch in CallFunc: 0 is coin, 1 is stamina, 2 is
		// diamond and 3 is self info.
		btAddButtonEvent _btAddCoinEvent = obj_Add_Coin_Button.AddComponent<btAddButtonEvent>();
		_btAddCoinEvent.nClickId = 0;
		_btAddCoinEvent.accInfoMgrLogic = this;
		btAddButtonEvent _btAddStaEvent = obj_Add_Sta_Button.AddComponent<btAddButtonEvent>();
		_btAddStaEvent.nClickId = 1;
		_btAddStaEvent.accInfoMgrLogic = this;
		// This button gets lgPressApEvent instead, so its clicks never reach CallFunc.
		lgPressApEvent _btCheckStaEvent = obj_Check_Sta_Button.AddComponent<lgPressApEvent>();
		btAddButtonEvent _btAddDimandEvent = obj_Add_Dimand_Button.AddComponent<btAddButtonEvent>();
		_btAddDimandEvent.nClickId = 2;
		_btAddDimandEvent.accInfoMgrLogic = this;
		btAddButtonEvent _btShowMe = obj_Show_meinfo_Button.AddComponent<btAddButtonEvent>();
		_btShowMe.nClickId = 3;
		_btShowMe.accInfoMgrLogic = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Runs once and then stays idle until re_game. Start has already set _ins, so Ins.infoToUI
		// reaches this same instance.
		if (isInit == false)
		{
			isInit = true;
			dotaClient.Ins.theMe.calcFightValue();
			Ins.infoToUI();
		}
	}

	public void re_game()
	{
		isInit = false;
	}
	/// <summary>
	/// 将数据刷新到ui上
	/// </summary>
	public void infoToUI()
	{
		bool showRed = false;
		// At or above the cap, the three stamina labels get an NGUI color tag prefix; below it
		// they keep the default color.
		if (dotaClient.Ins.theMe.sta >= dotaClient.Ins.theMe.sta_max)
		{
			showRed = true;
		}
		UILabel label_acc_coin = obj_acc_coin.GetComponent<UILabel>();
		UILabel label_acc_diamond = obj_acc_diamond.GetComponent<UILabel>();
		UILabel label_me_fightValue = obj_me_fightValue.GetComponent<UILabel>();
		
		UILabel label_me_sta = obj_me_sta.GetComponent<UILabel>();
		UILabel label_me_sta_max = obj_me_sta_max.GetComponent<UILabel>();
		UILabel label_me_sta_slash = obj_me_sta_slash.GetComponent<UILabel>();;
		
		UILabel label_me_repute = obj_me_repute.GetComponent<UILabel>();
		UILabel label_me_lvl = obj_me_lvl.GetComponent<UILabel>();
		UISprite sprite_me_head = obj_me_head.GetComponent<UISprite>();;
		
		label_acc_coin.text = (dotaClient.Ins.theMe.coin).ToString();
		label_acc_diamond.text = (dotaClient.Ins.theMe.diamond).ToString();
		int _allfight = 0;
		// The displayed fight value is the sum of getFight over every non-null hero in the combat
		// list. For example, heroes of 1200 and 800 plus a null slot give 2000. The sum is drawn
		// as images through Num_Pic, which is why the text label is cleared.
		CombatList = lgHeroDefine.inst.GetHeroCombatList();

		for (int i = 0; i < CombatList.Count; i++)
		{
			if(CombatList[i] != null)
			{
				_allfight += CombatList[i].getFight();
			}
			
		}
		 label_me_fightValue.text = string.Empty;
		 UIStringMag.inst.Num_Pic(_allfight, PicList, PicFather, PicPrefeb, 52, false);

		 xdShopMgr.inst.SetVipSprite(Vip_Msg.ins.VipLevel, LeftSprite, RightSprite);

		 label_me_sta.text = ((showRed) ? ("[ffdb6d]") : string.Empty) + dotaClient.Ins.theMe.sta.ToString();
		 label_me_sta_max.text = ((showRed) ? ("[ffdb6d]") : string.Empty) + dotaClient.Ins.theMe.sta_max.ToString();
		 label_me_sta_slash.text = ((showRed) ? ("[ffdb6d]") : string.Empty) + "/";

		 label_me_repute.text = dotaClient.Ins.theMe.repute.ToString();
		 label_me_lvl.text = "Lv." + dotaClient.Ins.theMe.lvl.ToString();
		// A job outside the three listed leaves the head sprite unchanged.
		if(dotaClient.Ins.theMe.thisJob == job_ID.JI_fighter)
		{
			sprite_me_head.spriteName = UIStringMag.inst.Fighter;
		}
		else if(dotaClient.Ins.theMe.thisJob == job_ID.JI_shooter)
		{
			sprite_me_head.spriteName = UIStringMag.inst.Shoter;
		}
		else if(dotaClient.Ins.theMe.thisJob == job_ID.JI_wizard)
		{
			sprite_me_head.spriteName = UIStringMag.inst.Wizar;
		}

	}

	/// <summary>
	/// 回调函数
	/// </summary>
	/// <param name="nClickId">N click identifier.</param>
	public void CallFunc(int nClickId)
	{
		// Id 0 opens the gold panel with the per-purchase amount, the price, the VIP cap and the
		// purchases made so far; the player's choice comes back to BuyCoinConfirm.
		if(nClickId == 0)
		{
            SoundMag.Ins.Play("BUI3", false, PlayType.PT_Effect);
			PopInformationWindow.ins.InitGoldPanel(ShopSys.Ins.get_buy_once_count(), ShopSys.Ins.get_buy_coin_price(), Vip_Msg.ins.GetMax_PriceTime(), ShopSys.Ins.butCoinTImes, new MagCall(BuyCoinConfirm));
		}
		if(nClickId == 1)
		{
            SoundMag.Ins.Play("BUI3", false, PlayType.PT_Effect);
			// Stamina can only be bought below the cap; at or above it a notice is shown instead
			// of the dialog.
			if (dotaClient.Ins.theMe.sta < dotaClient.Ins.theMe.sta_max)
			{
				NoticeMsg.Ins.CallTimesNoticeMsg(Buy_Type.Sta, UIStringMag.inst.str_BuyTili, ShopSys.Ins.get_buy_once_sta_count(), ShopSys.Ins.get_buy_sta_price(), Vip_Msg.ins.GetMax_StaTime(), ShopSys.Ins.buyStaTimes, new MsgCallback(BuyStaConfirm));
			}
			else
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT32", 0);
			}
		}
		// Id 2 only plays the click sound.
		if (nClickId == 2)
		{
            SoundMag.Ins.Play("BUI3", false, PlayType.PT_Effect);
		}
		if (nClickId == 3)
		{
            SoundMag.Ins.Play("BUI3", false, PlayType.PT_Effect);
            // Skipped when the popup window singleton does not exist.
            if (PopInformationWindow.ins != null)
            {
                PopInformationWindow.ins.AvatarInfo.InitAvatarPanel();
            }
		}
	}

	public void BuyCoinConfirm(bool IsConfirm)
	{
		// A declined dialog and too few diamonds both fall to the else branch and show the same
		// notice. The purchase-count limit is checked only after both of these pass.
		if (IsConfirm && dotaClient.Ins.theMe.diamond >= ShopSys.Ins.get_buy_coin_price())
		{
			// Purchases made so far must be below the VIP cap. For example, with a cap of 5, a
			// count of 4 still buys, and a count of 5 is refused.
			if (ShopSys.Ins.butCoinTImes < Vip_Msg.ins.GetMax_PriceTime())
			{
                Loading.Ins.StartLoading();
				// Records the per-purchase amount on ShopSys before sending the request.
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

	public void BuyStaConfirm(bool IsConfirm)
	{
		// Declining does nothing. When confirmed, the VIP purchase limit is checked before the
		// diamond balance, so each failure shows its own notice.
		if (IsConfirm)
		{
			if (ShopSys.Ins.buyStaTimes < Vip_Msg.ins.GetMax_StaTime())
			{
				if (dotaClient.Ins.theMe.diamond >= ShopSys.Ins.get_buy_sta_price())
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
}
