/*
 * Shows one hireable hero card in the hero list. The list manager sets refInfo and the display
 * values, SetHireHeroPrice decides whether the card is affordable (bIsGrayHireButton and CanBuy),
 * and SetHeroButtonState applies that to the hire button's atlas, collider and label. Start
 * attaches click relays: id 0 goes to the hire path, which stores this card in the static curInfo
 * and opens the confirmation window with refInfo, while id 3 opens the role watch view of
 * RoleData. openInfoPanel runs the stored CallHero callback and clears curInfo again.
 */
using UnityEngine;
using System;

public class HeroCardInfo : MonoBehaviour {
	public UISprite HeroBG;	public UISprite HeroFG;
	public UISprite HeroIcon;
	public UILabel HeroName;
	public UILabel HeroLevel;
	public UILabel nCurrentSoulLabel;
	public UILabel can_com_nNeedMaxSoulLabel;
	public GameObject HireHeroButton;
	
	public UISlicedSprite HireHeroButtonBG;
	public GameObject FightHeroButton;
	public GameObject SleepHeroButton;
	public GameObject InfoButton;
	public GameObject RoleInfoPrefb;
	/// <summary>
	/// Reads the player's count for refInfo.soul_id on every access, so refInfo must be set first;
	/// HeroListMag sorts cards by this value.
	/// </summary>
	public int NowIdSoul{get{return dotaClient.Ins.theMe.getSpecSoul(refInfo.soul_id);}}
	
	private GameObject RoleInfoPanel;
	private UIAtlas GrayAltas;
	private UIAtlas NromalAltas;
	private int nButtonState = -1;
	private bool bIsGrayHireButton = false;
	private normalRoleBase RoleData;
	private int RoleId;
	private GameObject PanelInfoRoot;
	private CallHero HeroCall;
	//描述雇佣的label
	public UILabel HireLabel = null;
	/// <summary>
	/// Keeps the hire label's plain text so the grey markup can be taken off again; Awake captures
	/// it, and SetHeroButtonState captures it later if it is still empty.
	/// </summary>
	private string HireLabelString = null;
	
	/// <summary>
	/// Always the inverse of bIsGrayHireButton as last computed by SetHireHeroPrice; HeroListMag
	/// moves cards with true to the front.
	/// </summary>
	public bool CanBuy = false; //是否可购买
	
	public GameObject plane_lock; // 未开放按钮 
	public bool is_open = true;	// 是否开放
	public goddessData refInfo;					//当前 begin 节点 的数据引用
	public UIAtlas BuyHeroAtlas;
	public GameObject BT_Hire;
	public GameObject Panel_HireCost;
	
	void Awake()
	{
		if (HireLabel != null) 
		{
			HireLabelString = HireLabel.text;
		}
	}
	
	// Use this for initialization
	void Start () {
		btHeroCardEvent eventHireHeroButton = HireHeroButton.AddComponent<btHeroCardEvent>();
		eventHireHeroButton.nClickId = 0;
		eventHireHeroButton.HeroCardInfoLogic = this;
		
		btHeroCardEvent eventInfobutton = InfoButton.AddComponent<btHeroCardEvent>();
		eventInfobutton.nClickId = 3;
		eventInfobutton.HeroCardInfoLogic = this;
		
	}
	
	
	public void set_open_state(bool open)
	{
		this.is_open = open;
		// plane_lock is shown exactly when the hero is not open.
		if(!is_open)
		{
			plane_lock.SetActive(true);
		}
		else
		{
			plane_lock.SetActive(false);
		}
	}
	
	
	void OnDestroy()
	{
		// Clears the shared static when any card is destroyed, whether or not that card is the one
		// stored in it.
		curInfo = null;
	}
	
	/// <summary>
	/// Shared by all cards: CallFunc sets it to the card whose hire passed the checks. It is
	/// cleared in openInfoPanel, in OnDestroy and on a click on a greyed hire button.
	/// </summary>
	public static HeroCardInfo curInfo = null;// begin 节点上的 hero 信息
	public void CallbackHeroInfoPanel(bool IsClose)
	{
		DestroyRoleInfoPanel();
	}
	
	void DestroyRoleInfoPanel()
	{
		if(RoleInfoPanel == null)
		{
			return;
		}
		RoleInfoPanel.SetActive(false);
		// Detaching first takes the panel out from under its parent at once, because Destroy only
		// completes at the end of the frame.
		RoleInfoPanel.transform.parent = null;
		GameObject.Destroy(RoleInfoPanel, 0f);
	}
	
	public void openInfoPanel()
	{
		HireHeroButton.SetActive(true);
		FightHeroButton.SetActive(false);
		SleepHeroButton.SetActive(false);
		// HeroCall is set by SetHeroCallback; invoking it before that throws on the null delegate.
		HeroCall();
		curInfo = null;		// 收回控制权
		
	}
	/// <summary> begin 从这里达到向 callBabyConfirm 传递 点中的hero的目的. </summary>
	/// <param name='nClickId'>
	/// N click identifier.
	/// </param>
	public void CallFunc(int nClickId)
	{
		Debug.Log("Current ClickId"+nClickId);
		SoundMag.Ins.Play("DUI9",false,PlayType.PT_Effect);
		// Id 0 is the hire button; every other id, including 3 from the info button, opens the
		// role watch view.
		if(nClickId == 0)
		{
			// A greyed card only clears curInfo. An open card with pack space takes curInfo and
			// opens the confirmation window, and a full pack shows a notice instead.
			if(bIsGrayHireButton==false)
			{
				// An unopened hero logs an error and does not reach the confirmation window below.
				if(!is_open)
				{
					Debug.LogError("英雄未开放 不能购买...." );
					return;
				}
				if(babyPackMgr.Ins.is_pack_full()==false)
				{
					curInfo = this;// 抢占控制权
					callBabyConfirm.Ins.openWindow(refInfo);
				}
				else
				{
					NoticeMsg.Ins.CallNoticeMsg1Prefab("DT75",0);
				}
			}
			else
			{
				curInfo = null;
			}
		}
		else
		{
			pkPlayer roleWatch = new pkPlayer();
			roleWatch.player = RoleData;
			
			
			uiRoleWatchMag.inst.openRoleWatch(roleWatch,false,false,false);
			
		}
	}
	
	public void SetHeroIcon(string icon_atlas,String icon_spriteName)
	{
		HeroIcon.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
		HeroIcon.spriteName = icon_spriteName;
	}
	
	public void SetHeroQuality(int nQuality)
	{
		string hero_bg = equipDefine.HeroQuality_Head_Bottom[0];
		string hero_bgsprite = equipDefine.HeroQuality_Head_Bottom[nQuality];
		
		string hero_fg = equipDefine.HeroQuality_Head_BG_Edge[0];
		string hero_fgsprite = equipDefine.HeroQuality_Head_BG_Edge[nQuality];

		HeroBG.atlas = lgAtlasMag.inst.GetThisAtlas(hero_bg);
		HeroBG.spriteName = hero_bgsprite;
		
		HeroFG.atlas = lgAtlasMag.inst.GetThisAtlas(hero_fg);
		HeroFG.spriteName = hero_fgsprite;
	}
	
	public void SetHeroName(string sName,int nQuality)
	{
		
		// The colour table is indexed directly here, so HeroListMag passes quality minus one.
		HeroName.text = UIStringMag.inst.UI_QualityFrontColor[nQuality]+sName;
	}
	
	public void SetHeroLevel(int nLevel)
	{
		HeroLevel.text = "Lv." + nLevel.ToString();
	}
	public void SetHireHeroPrice(int nNormalSoul,int nCurrentSoul, int nNeedMaxSoul)
	{
		// able_com_use is the smaller of the common souls and refInfo.can_use_comSoul: with 50
		// common souls and a cap of 30, the label reads "30(30)".
		int able_com_use = 0;
		
		if(nNormalSoul<=refInfo.can_use_comSoul)
		{
			able_com_use = nNormalSoul;
		}
		else
		{
			able_com_use = refInfo.can_use_comSoul;
		}
		
		
		//********************************************************
		//                运算公式及 UI 更改
		//********************************************************
		
		nCurrentSoulLabel.text = able_com_use.ToString()+"("+refInfo.can_use_comSoul+")";//  能用的通用 和  最大 能用的通用数
		
		
		// Zero specific souls shows plain text; any other count gets colour prefix entry 4.
		if( nCurrentSoul == 0)
		{
			can_com_nNeedMaxSoulLabel.text = nCurrentSoul.ToString()+"/"+nNeedMaxSoul.ToString();
		}
		else
		{
			can_com_nNeedMaxSoulLabel.text = UIStringMag.inst.UI_QualityFrontColor[4]+nCurrentSoul.ToString()+"/"+nNeedMaxSoul.ToString();
		}
		
		// The card is grey if the specific souls fall short of the part the common souls may not
		// cover, or if both kinds together are below the need. With soul 100 and a cap of 30, 60
		// specific souls are under 70, so the card is grey; with 80 specific and 50 common souls,
		// 130 covers 100, so the card can be bought.
		if(nCurrentSoul < (refInfo.soul-refInfo.can_use_comSoul) )
		{
			bIsGrayHireButton = true;
		}
		else if( nNeedMaxSoul > nNormalSoul + nCurrentSoul )
		{
			bIsGrayHireButton = true;
		}
		else
		{
			bIsGrayHireButton = false;
		}
		
		CanBuy = (!bIsGrayHireButton);
	}
	
	public void SetHeroRoleInfoPanel(GameObject PanelRoot)
	{
		PanelInfoRoot = PanelRoot;
	}
	public void SetHeroRoleData(normalRoleBase Role)
	{
		RoleData = Role;
	}
	public void SetHeroRoleId(int Id)
	{
		RoleId = Id;
	}
	
	
	public void update_spe_soul_info()
	{
		// Recomputes affordability from the player's current totals and reapplies state 0; here
		// fightSoul is passed as the common amount.
		int nNowIdSoul = dotaClient.Ins.theMe.getSpecSoul(refInfo.soul_id);
		int nCurrentSoul = dotaClient.Ins.theMe.fightSoul;
		int nNeedMaxSoul = refInfo.soul;
  
		SetHireHeroPrice(nCurrentSoul,nNowIdSoul,nNeedMaxSoul);
		SetHeroButtonState(0);
		
	}
	/// <summary> begin 对 hire按钮的状态和文字修改</summary>
	/// <param name='nCurrentState'>
	/// N current state.
	/// </param>
	public void SetHeroButtonState(int nCurrentState)
	{
		// The grey atlas is derived again from BuyHeroAtlas on each call; only state 0 changes the
		// card, and other values fall to default.
		NromalAltas = BuyHeroAtlas;
		GrayAltas = lgAtlasMag.transGrayAtlas(NromalAltas);
		
		switch(nCurrentState)
		{
			case 0:
				{
				nCurrentSoulLabel.gameObject.SetActive(true);
				can_com_nNeedMaxSoulLabel.gameObject.SetActive(true);
				
				HireHeroButton.SetActive(true);
				FightHeroButton.SetActive(false);
				SleepHeroButton.SetActive(false);
				
				// The grey state hides BT_Hire, shows the cost panel, swaps in the grey atlas and
				// disables the collider so the hire relay gets no clicks. The label is wrapped in
				// NGUI colour markup.
				if(bIsGrayHireButton==true)
				{
					BT_Hire.SetActive(false);
					Panel_HireCost.SetActive(true);
					
					HireHeroButtonBG.atlas = GrayAltas;
					BoxCollider boxCollider = HireHeroButton.GetComponent<BoxCollider>();
					boxCollider.enabled = false;
					
					//按灰色显示雇佣文字
					if (HireLabel != null) 
					{
						if (HireLabelString == null || HireLabelString == string.Empty) 
						{
							HireLabelString = HireLabel.text;
						}
						HireLabel.text = "[9C9C9C]"+HireLabelString+"[-]";
					}
				}
				else
				{
					BT_Hire.SetActive(true);
					Panel_HireCost.SetActive(false);
					HireHeroButtonBG.atlas = NromalAltas;
					BoxCollider boxCollider = HireHeroButton.GetComponent<BoxCollider>();
					boxCollider.enabled = true;
					
					//正常显示雇佣文字
					if (HireLabel != null) 
					{
						HireLabel.text = HireLabelString;
					}
				}
				
				nButtonState = 0;
				break;
				}
			default:{break;}
				
		}
	}
	public void SetHeroCallback(CallHero hero)
	{
		HeroCall = hero;
	}
}
