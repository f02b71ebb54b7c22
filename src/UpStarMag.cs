/*
 * Runs a panel for raising a role's star level, plus small click relays and two info widgets.
 * UpStarMag wires its buttons in Awake, then SetBaby_Init opens the panel and stores the current
 * role and its next-star version. From those two roles it builds the head cards, stat rows, soul
 * bar and button look. Upstar checks the star cap and soul cost, then runs the callback given
 * through SetCallBack and closes the panel. Quit plays the scale tween backwards, and its finish
 * handler hides the panel and clears the role. The bt* classes pass a stored click id to a linked
 * logic object, lgAddFriendEve sends a friend request for a stored world id, and lgApinfo fills
 * time and stamina-purchase labels.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UpStarMag : MonoBehaviour
{
    //单例
    public static UpStarMag Ins = null;
	public UIButtonMessage UpStarButton;
	public UIButtonMessage QuitButton;
    public UIButtonMessage GoDun;
	/// <summary>
	/// Upstar calls this once the soul cost is met, so SetCallBack must run before the player can
	/// press the upgrade button.
	/// </summary>
	private ButtonCallback Callback;
	public UITweener TweenScale;
	private normalRoleBase RoleBabyDate;
	/// <summary>
	/// The role as it would be one star higher, from get_next_star_baby; SetUpNumber reads it only
	/// for the right-hand stat column.
	/// </summary>
	private normalRoleBase NextBabyDate;
	public UIGrid ContentGrid;
	public GameObject UpStar_Item0;
	
	public GameObject LeftHeadFather;
	public GameObject RightHeadFather;
	public GameObject HeadPicPrefeb;

	public UISlider SoulSlide;
	public UILabel Soul;
	public UILabel LeftUp;
	public UILabel RightUp;
	
	/// <summary>
	/// Current head card instances; SetLeftHead and SetRightHead destroy the old one before
	/// building a new one, so repeated opens leave one card per side.
	/// </summary>
	GameObject LeftHeadPic;
	GameObject RightHeadPic;

	/// <summary>
	/// Both atlases are cached on first use by SetButtonNormal_Gray; SetUpStarButton then swaps the
	/// button sprite between them.
	/// </summary>
	private UIAtlas UpstarButNormal;
	private UIAtlas UpstarButGray;

	/// <summary>
	/// Stat rows made by SetUpNumber; each call destroys the previous set through ClearUpstarList
	/// before making five new ones.
	/// </summary>
	private List<GameObject> UpstarList = new List<GameObject>();

	/// <summary>
	/// Filled by SetUpNumber with six "name+delta" lines: the growth-rate difference first, then
	/// one line for each of the five stat rows.
	/// </summary>
	public List<string> Nums = new List<string>();

	#region Invoke
	private void Awake()                       
    {
        if (Ins == null)
        {
            Ins = this;
        }
        // The button calls the named method on target when clicked, so these strings must match
        // the method names exactly; renaming a method without its string breaks the button.
        GoDun.target = this.gameObject;        
        GoDun.functionName = "Go_DunGeon";
        GoDun.trigger = UIButtonMessage.Trigger.OnClick;
		UpStarButton.target = this.gameObject;
		UpStarButton.functionName = "Upstar";
		UpStarButton.trigger = UIButtonMessage.Trigger.OnClick;
		QuitButton.target = this.gameObject;
		QuitButton.functionName = "Quit";
		QuitButton.trigger = UIButtonMessage.Trigger.OnClick;
    }
    private void OnDestroy()
    {
        Ins = null;
    }
	//中间左头像
	public void SetLeftHead()
	{
		if(RoleBabyDate != null)
		{
			
			Destroy(LeftHeadPic);
			LeftHeadPic = null;
			
			GameObject gt1 = Instantiate(HeadPicPrefeb) as GameObject;
			gt1.transform.parent = LeftHeadFather.transform;
			gt1.transform.localPosition = Vector3.zero;
			gt1.transform.localScale = Vector3.one;
			
			// Index 0 gives the base frame, and the role's quality picks the matching frame, so
			// quality must be a valid index into both arrays.
			string strHeroQuality = equipDefine.HeroQuality_Head_Bottom[0];
			string strHeroQuality2 = equipDefine.HeroQuality_Head_Bottom[RoleBabyDate.prop.quality];
			
			
			string HeafbackQuality = equipDefine.HeroQuality_Head_BG_Edge[0];
			string HeafbackQuality2 = equipDefine.HeroQuality_Head_BG_Edge[RoleBabyDate.prop.quality];
			
			
			gt1.GetComponent<lgHeroCardMag>().Init(RoleBabyDate.nickName,RoleBabyDate.prop.quality,RoleBabyDate.lvl,RoleBabyDate.prop.real_id,0,RoleBabyDate.prop.icon_atlas,
			                                       RoleBabyDate.prop.icon_spriteName,strHeroQuality,strHeroQuality2,HeafbackQuality,HeafbackQuality2);
			// The left card shows the current star count; the right card shows one more as a
			// preview.
			gt1.GetComponent<lgHeroCardMag>().SetStars(RoleBabyDate.star);
			
			LeftHeadPic = gt1;
		}
		else
		{
			Debug.Log("升星界面宝宝为空");
		}
	}
	//中间右头像
	public void SetRightHead()
	{
		if(RoleBabyDate != null)
		{
			Destroy(RightHeadPic);
			RightHeadPic = null;
			
			GameObject gt1 = Instantiate(HeadPicPrefeb) as GameObject;
			gt1.transform.parent = RightHeadFather.transform;
			gt1.transform.localPosition = Vector3.zero;
			gt1.transform.localScale = Vector3.one;
			
			string strHeroQuality = equipDefine.HeroQuality_Head_Bottom[0];
			string strHeroQuality2 = equipDefine.HeroQuality_Head_Bottom[RoleBabyDate.prop.quality];
			
			
			string HeafbackQuality = equipDefine.HeroQuality_Head_BG_Edge[0];
			string HeafbackQuality2 = equipDefine.HeroQuality_Head_BG_Edge[RoleBabyDate.prop.quality];
			
			
			gt1.GetComponent<lgHeroCardMag>().Init(RoleBabyDate.nickName,RoleBabyDate.prop.quality,RoleBabyDate.lvl,RoleBabyDate.prop.real_id,0,RoleBabyDate.prop.icon_atlas,
			                                       RoleBabyDate.prop.icon_spriteName,strHeroQuality,strHeroQuality2,HeafbackQuality,HeafbackQuality2);
			// Same card as the left, but with star + 1 to preview the result.
			gt1.GetComponent<lgHeroCardMag>().SetStars(RoleBabyDate.star + 1);
			
			RightHeadPic = gt1;
		}
		else
		{
			Debug.Log("升星界面宝宝为空");
		}
	}
    #endregion

    #region Set
	//****************************************设置界面
	public void SetBaby_Init(normalRoleBase _RoleBaby)
	{
		this.gameObject.SetActive(true);
		// Quit leaves onFinished set to ClosePanelCallback; clearing it stops the opening tween
		// from hiding the panel and nulling the role when it finishes.
		TweenScale.onFinished = null;
		TweenScale.Play(true);
		TweenScale.Reset();
		RoleBabyDate = _RoleBaby;
		//未来宝宝星级
		NextBabyDate = _RoleBaby.get_next_star_baby();

		// These setters read RoleBabyDate and NextBabyDate, so both must be assigned first.
		SetLeftHead();
		SetRightHead();
		SetUpNumber();
		SetSoul();
		//设定升星按钮
		SetButtonNormal_Gray();
		SetUpStarButton();
	}
	//按钮图模版设定
	private void SetButtonNormal_Gray()
	{
		if(UpstarButNormal == null)
		{	
			// The original atlas is captured only while the field is null, so after
			// SetUpStarButton has swapped in the gray atlas, a later call does not store gray as
			// the normal one.
			UpstarButNormal = UpStarButton.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas;
		}
		if(UpstarButGray == null)
		{
			UpstarButGray = lgAtlasMag.transGrayAtlas(UpStarButton.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas);
		}
	}
	//设定升星按钮
	public void SetUpStarButton()
	{
        if (RoleBabyDate != null)
        {
           
            //灰色按钮判定
            if (RoleBabyDate.Is_Max_stat())
            {
                //更新按钮图
                UpStarButton.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = UpstarButGray;
                
                //更新按钮文字
                UpStarButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.UI_GrayColor + UIStringMag.inst.StarUp;
                UpStarButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0f, 0f, 0f, 1.0f);//设置描边色
            }
            else if (RoleBabyDate.soul < RoleBabyDate.get_star_up_need())
            {
				//更新按钮图
				UpStarButton.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = UpstarButGray;

				//更新按钮文字
				UpStarButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.UI_GrayColor + UIStringMag.inst.StarUp;
				UpStarButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0f, 0f, 0f, 1.0f);//设置描边色
			}
			else
			{
				//更新按钮图
				UpStarButton.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = UpstarButNormal;
				
				//更新按钮文字
				UpStarButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.StarUp;
				// The outline color also changes with the state: black when gray, dark purple when
				// usable.
				UpStarButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0.2f, 0.08f, 0.2f, 1.0f);//设置描边色
			}
        }
        else {
            Debug.Log("升星界面宝宝为空");
        }
    }
	//设定灵魂
	public void SetSoul()
	{
		if(RoleBabyDate != null)
		{
			// For example, soul 30 and need 50 show "30/50" and set the slider to 0.6; float
			// division gives no exception if the need is zero.
			Soul.text = RoleBabyDate.soul.ToString() + "/" + RoleBabyDate.get_star_up_need().ToString();
			
			SoulSlide.sliderValue = ((float)RoleBabyDate.soul / (float)RoleBabyDate.get_star_up_need());
		}
		else
		{
			Debug.Log("升星界面宝宝为空");
		}
		
	}
	//设定数值
	public void SetUpNumber()
	{
		// Has no null check of its own; it relies on SetBaby_Init having set both roles.
		Nums.Clear();
		//清理数值列表
		ClearUpstarList();
		
		//获取升星差值
		float LeftStat  = 0;
		float RightStat = 0;
		
		starPropCfg propCfg = null;
		propCfg = babyConfig.Ins.get_star_prop_cfg(RoleBabyDate.star);
		// modfiy of the current and next star configs; casting to int truncates, so 12.7 and 15.2
		// show "12%" and "15%", and the growth line reads "+3%".
		LeftStat = propCfg.modfiy;
		
		propCfg = babyConfig.Ins.get_star_prop_cfg(RoleBabyDate.star + 1);
		RightStat = propCfg.modfiy;
		
		LeftUp.text = ((int)LeftStat).ToString() + "%";
		RightUp.text = ((int)RightStat).ToString() + "%";

		
		Nums.Add(UIStringMag.inst.StarUpChengzhanglv + "+" + ((int)RightStat - (int)LeftStat).ToString() + "%");
		
		//设置提示数值类表
		propCfg = null;
		
		// Always five rows, and i picks the stat: life, normal attack, skill attack, physical and
		// magic defense, with UI_HeroInfo indices 0, 1, 17, 2, 3.
		for(int i = 0; i < 5; i++)
		{
			GameObject Item = Instantiate(UpStar_Item0) as GameObject;
			Item.transform.parent    = ContentGrid.transform;
			Item.transform.localScale = Vector3.one;
			Item.transform.localPosition = Vector3.zero;
			
			if(i == 0)
			{
				Item.transform.FindChild("Lab_tit").GetComponent<UILabel>().text = UIStringMag.inst.UI_HeroInfo[0];
				Item.transform.FindChild("Lab_Lnum").GetComponent<UILabel>().text = ((int)RoleBabyDate.prop.life).ToString();
				Item.transform.FindChild("Lab_Rnum").GetComponent<UILabel>().text = ((int)NextBabyDate.prop.life).ToString();
				
				// Each delta subtracts the truncated current value from the truncated next value.
				Nums.Add(UIStringMag.inst.UI_HeroInfo[0] + "+" + ((int)NextBabyDate.prop.life - (int)RoleBabyDate.prop.life).ToString());
			}
			else if(i == 1)
			{
				Item.transform.FindChild("Lab_tit").GetComponent<UILabel>().text = UIStringMag.inst.UI_HeroInfo[1];
				Item.transform.FindChild("Lab_Lnum").GetComponent<UILabel>().text = ((int)RoleBabyDate.prop.normalAttack).ToString();
				Item.transform.FindChild("Lab_Rnum").GetComponent<UILabel>().text = ((int)NextBabyDate.prop.normalAttack).ToString();
				//隐藏线
				Item.transform.FindChild("BG_Line").gameObject.SetActive(false);

				Nums.Add(UIStringMag.inst.UI_HeroInfo[1] + "+" + ((int)NextBabyDate.prop.normalAttack - (int)RoleBabyDate.prop.normalAttack).ToString());

			}
			else if(i == 2)
			{	
				Item.transform.FindChild("Lab_tit").GetComponent<UILabel>().text = UIStringMag.inst.UI_HeroInfo[17];
				Item.transform.FindChild("Lab_Lnum").GetComponent<UILabel>().text = ((int)RoleBabyDate.prop.skillAttack).ToString();
				Item.transform.FindChild("Lab_Rnum").GetComponent<UILabel>().text = ((int)NextBabyDate.prop.skillAttack).ToString();
				Nums.Add(UIStringMag.inst.UI_HeroInfo[17] + "+" + ((int)NextBabyDate.prop.skillAttack - (int)RoleBabyDate.prop.skillAttack).ToString());
			}	
			else if(i == 3)
			{
				Item.transform.FindChild("Lab_tit").GetComponent<UILabel>().text = UIStringMag.inst.UI_HeroInfo[2];
				Item.transform.FindChild("Lab_Lnum").GetComponent<UILabel>().text = ((int)RoleBabyDate.prop.phyDefense).ToString();
				Item.transform.FindChild("Lab_Rnum").GetComponent<UILabel>().text = ((int)NextBabyDate.prop.phyDefense).ToString();
				//隐藏线
				Item.transform.FindChild("BG_Line").gameObject.SetActive(false);
				Nums.Add(UIStringMag.inst.UI_HeroInfo[2] + "+" + ((int)NextBabyDate.prop.phyDefense - (int)RoleBabyDate.prop.phyDefense).ToString());
			}
			else if(i == 4)
			{
				Item.transform.FindChild("Lab_tit").GetComponent<UILabel>().text = UIStringMag.inst.UI_HeroInfo[3];
				Item.transform.FindChild("Lab_Lnum").GetComponent<UILabel>().text = ((int)RoleBabyDate.prop.magicDefense).ToString();
				Item.transform.FindChild("Lab_Rnum").GetComponent<UILabel>().text = ((int)NextBabyDate.prop.magicDefense).ToString();
				Nums.Add(UIStringMag.inst.UI_HeroInfo[3] + "+" + ((int)NextBabyDate.prop.magicDefense - (int)RoleBabyDate.prop.magicDefense).ToString());
			}
			
			UpstarList.Add(Item);
		}
		// Asks the grid to lay out the newly parented rows again.
		ContentGrid.repositionNow = true;
		
	}
    #endregion

    #region ClearorDelete
	//清理数值信息
	private void ClearUpstarList()
	{
		for(int i = 0; i < UpstarList.Count;i++)
		{
			Destroy(UpstarList[i]);
		}
		// Cleared at once, so the rows made next are the only ones tracked.
		UpstarList.Clear();
	}
    #endregion

    #region Click
	//****************************************界面内按钮逻辑
	//回拨委托
	public void SetCallBack(ButtonCallback _Callback)
	{
		Callback = _Callback;
	}
	//升级按钮
	public void Upstar()
	{
		// This click sound plays on every press; a successful upgrade adds a second sound.
		SoundMag.Ins.Play("EUI20",false,PlayType.PT_Effect);
        // A missing or maxed role shows notice DT141; otherwise, too little soul shows DT142.
        if (RoleBabyDate != null && !RoleBabyDate.Is_Max_stat())
        {
            if (RoleBabyDate.soul < RoleBabyDate.get_star_up_need())
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT142", 0);
            }
            else {
                //其他升星
                SoundMag.Ins.Play("UPSTAR", false, PlayType.PT_Effect);
                // The callback runs before Quit, and RoleBabyDate stays set until the closing
                // tween finishes.
                Callback();
                Quit();
            } 
            
        }
        else {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT141", 0);
        }
	}
	//退出按钮
	public void Quit()
	{
		SoundMag.Ins.Play("EUI19",false,PlayType.PT_Effect);
		// The handler is set before playing in reverse, so the end of the closing tween runs
		// ClosePanelCallback.
		TweenScale.onFinished = ClosePanelCallback;
		TweenScale.Play(false);
		TweenScale.Reset();
	}
	/// <summary>
	/// The tween argument is not used, which lets re_login_game pass null.
	/// </summary>
	public void ClosePanelCallback(UITweener tween)
	{
		this.gameObject.SetActive(false);
		this.RoleBabyDate = null;
	}
    //副本按钮
    private void Go_DunGeon()
    {
        if (RoleBabyDate != null)
        {
            SoundMag.Ins.Play("EUI21", false, PlayType.PT_Effect);
            // Opens the dungeon popup with the role's soul source so the player can farm soul.
            Pop_Dungeon_Panel.ins.InitItem(RoleBabyDate.get_soul_res(), RoleBabyDate);
        }
        else
        {
            Debug.Log("升星界面宝宝为空");
        }
    }
    #endregion
	/// <summary>
	/// Closes at once, with no tween and no sound.
	/// </summary>
	public void re_login_game()
	{
		ClosePanelCallback(null);
	}
}
/// <summary>
/// Forwards a click to lgMyAvatarMag with nClickId; the Unity object check skips the call when no
/// target is assigned or it has been destroyed.
/// </summary>
public class btEvolutionEvent:MonoBehaviour
{
    public int nClickId;

    public lgMyAvatarMag lgMyAvatarMagLogic;

    void OnClick()
    {
        if (lgMyAvatarMagLogic)
        {
            lgMyAvatarMagLogic.CallFunc(nClickId);
        }
    }
}

/// <summary>
/// Same relay pattern, sending nClickId to EvolutionExchangeMag.
/// </summary>
public class btEvolutionExchangeMagEvent:MonoBehaviour
{
    public int nClickId;

	public EvolutionExchangeMag EvolutionExchangeMagLogic;

    void OnClick()
    {
		if (EvolutionExchangeMagLogic)
        {
			EvolutionExchangeMagLogic.CallFunc(nClickId);
        }
    }
}

/// <summary>
/// Same relay pattern, sending nClickId to EvolutionItem.
/// </summary>
public class btEvolutionItemEvent:MonoBehaviour
{
    public int nClickId;
	
	public EvolutionItem EvolutionItemLogic;
	
    void OnClick()
    {
		if (EvolutionItemLogic)
        {
			EvolutionItemLogic.CallFunc(nClickId);
        }
    }
}

/// <summary>
/// Same relay pattern, sending nClickId to EvolutionMag.
/// </summary>
public class btEvolutionMagEvent:MonoBehaviour
{
    public int nClickId;
	
	public EvolutionMag EvolutionMagLogic;
	
    void OnClick()
    {
		if (EvolutionMagLogic)
        {
			EvolutionMagLogic.CallFunc(nClickId);
        }
    }
}

/// <summary>
/// Same relay pattern, sending nClickId to EvolutionRightMag.
/// </summary>
public class btEvolutionRightEvent:MonoBehaviour
{
    public int nClickId;
	
	public EvolutionRightMag EvolutionRightMagLogic;
	
    void OnClick()
    {
		if (EvolutionRightMagLogic)
        {
			EvolutionRightMagLogic.CallFunc(nClickId);
        }
    }
}

public class lgAddFriendEve : MonoBehaviour {


    public GameObject AddFriendBt;

    public int world_id;
    
    //Language
    public UILabel[] lgAddFriendEves;
    /// <summary>
    /// Set by InitLanguage so that Awake fills the labels only once per instance.
    /// </summary>
    bool Init_L;

    public void ShowAddFriend(int worldid)
    {
        // Stored before wiring so that CB_AddFriend sends the request for the latest world id
        // shown.
        world_id = worldid;
        if (AddFriendBt != null)
        {
            UIButtonMessage UBM = AddFriendBt.GetComponent<UIButtonMessage>();

            // Reuses an existing UIButtonMessage, so repeated calls do not stack components.
            if (UBM == null)
                UBM = AddFriendBt.AddComponent<UIButtonMessage>();
            UBM.target = this.gameObject;
            UBM.functionName = "CB_AddFriend";
            UBM.trigger = UIButtonMessage.Trigger.OnClick;
            AddFriendBt.SetActive(true);
        }
    }

    public void NoShowAddFriend()
    {
        if (AddFriendBt != null)
        {
            AddFriendBt.SetActive(false);
        }
    }

    public void CB_AddFriend()
    {
        SoundMag.Ins.Play("EUI30", false, PlayType.PT_Effect);
        friendMgr.Ins.ask_inviteFriend(world_id);
        // Hides the button after sending, so each showing allows one request.
        NoShowAddFriend();
    }

    #region Init_Language
    void InitLanguage()
    {
        for (int i = 0; i < lgAddFriendEves.Length;i++ )
        {
            // Label i gets the key with suffix i + 1, so the first label reads "lgAddFriendEves1".
            lgAddFriendEves[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("lgAddFriendEves" + (i + 1).ToString());
        }

        Init_L = true;
    }
    void Awake()
    {
        if (!Init_L)
        {
            InitLanguage();
        }
    }
    #endregion
}

public class lgApinfo : MonoBehaviour {
    
    public UILabel TimeLabel;
    public UILabel BuyTimes;
    public UILabel PoweTime;
    public void OpenAp()
    {
        this.gameObject.SetActive(true);
        TimeLabel.text = " "+NowTime();
		// Remaining buys are the VIP maximum minus purchases made; for example, max 3 with 3
		// bought shows a red "0/3", and any value of 0 or less is red.
		if (Vip_Msg.ins.GetMax_StaTime() - ShopSys.Ins.buyStaTimes <= 0)
		{
			BuyTimes.text = UIStringMag.inst.UI_RedColor+ (Vip_Msg.ins.GetMax_StaTime() - ShopSys.Ins.buyStaTimes).ToString()+ "[-]/" + Vip_Msg.ins.GetMax_StaTime().ToString();
		}
		else
		{
	        BuyTimes.text = (Vip_Msg.ins.GetMax_StaTime() - ShopSys.Ins.buyStaTimes).ToString()+ "/" + Vip_Msg.ins.GetMax_StaTime().ToString();
		}
        PoweTime.text = UIStringMag.inst.str_StaReconver;
    }
    public void CloseAp()
    {
        this.gameObject.SetActive(false);
    }
    private string NowTime()
    {
        // The parts are not zero-padded, so 9:05:07 shows as "9:5:7".
        string Time = DateTime.Now.Hour.ToString()
                    + ":"
                    + DateTime.Now.Minute.ToString()
                    + ":"
                    + DateTime.Now.Second.ToString();
        return Time;
    }
}
