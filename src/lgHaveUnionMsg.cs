/*
 * Drives an NGUI union window that shows the union's name, icon, declaration and members, and
 * opens sub-panels for member management, declaration editing, settings, worship rewards, a member
 * card, a union dungeon and a captain picker. Buttons are wired at runtime with UIButtonMessage
 * components, each group once behind a bool flag, so clicks arrive as messages naming private
 * methods here. Actions send requests through unionSys, teamMgr, friendMgr or worldPlayerMgr, and
 * the public After... methods redraw once replies land. All data is read from
 * unionSys.Ins.theUinion, and the player's own entry in it decides which management controls
 * appear.
 */
using UnityEngine;
using System.Collections.Generic;

public class lgHaveUnionMsg : MonoBehaviour 
{
	public UISprite UnionImgMain;
	public UILabel UnionName;
	public UILabel UnionId;
	public UILabel UnionNumber;
	public UILabel UnionWord;
	public GameObject CloseButton;
	public GameObject UnionManage;//军团管理
	public GameObject UnionFuben;
	public GameObject Like_Big_God;//膜拜大神
	public GameObject UnionShop;
	public GameObject QuitUnionButton;//退出军团
	public GameObject MemberPrefab;
	public GameObject MemberGrid;
	public GameObject MemberHeadPrefab;
	public UIPanel MemberDragPanel;
	/// <summary>
	/// True from InitNow_Union until a close, quit or relogin; ComeInfoUnion redraws nothing while
	/// it is false, so refreshes that arrive with the window hidden are dropped.
	/// </summary>
	public bool IsOpen=false;

	/// <summary>
	/// The player's own entry in the union member list, looked up by GetMyUnionInfo; its member_job
	/// decides whether the management button shows and which actions the member-management panel
	/// offers, and it is set to null on quit and relogin.
	/// </summary>
	private unionMember The_Me_Member;//我的本身信息
	private unionCfg UnionCfg;

	/// <summary>
	/// Pool of rows for the main member list, created once in InitUnionInfo and reused on every
	/// redraw; rows past the current member count are deactivated rather than destroyed.
	/// </summary>
	private List<GameObject> MemberS = new List<GameObject>();
	/// <summary>
	/// Upper bound of the hide loops and the size of the management pool; those loops index MemberS
	/// and ManageMembers up to this value, so each pool must hold at least this many rows.
	/// </summary>
	private int MemberLimit = 50;//军团成员上线

	private GameObject fubenPanel;
	public GameObject fubenPrefab;

	public GameObject UnionManagePanel;
	public UITweener UnionManageTween;
	public GameObject CloseUnionManagePanelButton;
	public GameObject MemberManageButton;
	public GameObject ChangeWordButton;
	public GameObject UnionSetButton;
	/// <summary>
	/// Set once the management menu's buttons are wired, so reopening the menu does not stack a
	/// second UIButtonMessage on the same objects; each sub-panel below keeps its own flag for the
	/// same reason.
	/// </summary>
	private bool UnionManageButtonInit=false;

	public GameObject MemberManagePanel;
	public UITweener MemberManageTween;
	public GameObject CloseMemberManagePanelButton;
	public UILabel MemberManageUum;
	public UIPanel MemberManageDraPanel;
	public GameObject ManageMemberGrid;
	public GameObject ManageMemberPrefab;
	/// <summary>
	/// Rows of the management member list, built by AfterManageMember with MemberLimit entries;
	/// ComeInfoUnion refreshes them only after they exist.
	/// </summary>
	private List<GameObject> ManageMembers = new List<GameObject>();
	private bool MemberManageButtonInit=false;

	public GameObject Member_ManageInfoPanel;
	public UITweener Member_ManageInfoTween;
	public GameObject CloseMember_ManageInfoPanelButton;
	public GameObject Set_OldMemberButton;
	public GameObject Set_Union_LeaderButton;
	public GameObject Set_Member_LeaveButton;
	public GameObject Member_ManageGrid;
	public UILabel Member_ManageName;
	/// <summary>
	/// world_id of the member whose action panel is open; the appoint, cancel, leader and kick
	/// requests all read it, and it is set to -1 after a kick or appointment reply.
	/// </summary>
	private int MemberId;
	private GameObject MemberManageHead;
	private bool Member_ManageInfoButtonInit=false;
	/// <summary>
	/// Normal and gray atlases of the three action buttons, captured the first time the action
	/// panel opens; a button is dimmed by swapping in its gray atlas and disabling its collider,
	/// and restored by swapping back.
	/// </summary>
	private UIAtlas Set_OldMemberCommonAtlas;
	private UIAtlas Set_OldMemberGrayAtlas;
	private UIAtlas Set_Union_LeaderCommonAtlas;
	private UIAtlas Set_Union_LeaderGrayAtlas;
	private UIAtlas Kick_MemberCommonAtlas;
	private UIAtlas Kick_MemberGrayAtlas;

	public GameObject ChangeWordPanel;
	public UITweener ChangeWordTween;
	public GameObject CloseChangeWordPanelButton;
	public GameObject ConfirmChangeWordButton;
	public UILabel WordLabel;
	public UIInput WordInputText;
	private bool ChangeWordButtonInit=false;

	public GameObject UnionSetPanel;
	public UITweener UnionSetTween;
	public GameObject CloseUnionSetPanelButton;
	public GameObject ConfirmChangeSetButton;
	public UISprite UnionImg;
	public GameObject ChangeUnionImgButton;
	public UILabel CheckTitle;
	public GameObject CheckLeftPageButton;
	public GameObject CheckRightPageButton;
	public UILabel CheckMinLevel;
	public GameObject LevelLeftPageButton;
	public GameObject LevelRightPageButton;
	public GameObject ChangeImgsPanel;
	public UITweener ChangeImgsTween;
	public GameObject CloseChangeImgsPanelButton;
	public GameObject ImgPrefab;
	public GameObject ImgsGrid;
	/// <summary>
	/// Icon tiles for the icon picker, built once from unionCfgDB's icon table.
	/// </summary>
	private List<GameObject> Imgs = new List<GameObject>();
	/// <summary>
	/// Working copies of icon id, join condition and minimum join level edited in the settings
	/// panel; nothing reaches the server until ConfirmChangeSet, and reopening the panel reloads
	/// them from the union data, so edits abandoned by closing are lost.
	/// </summary>
	private int UnionImgID;
	private int JoinInCondition;
	private int JoinLevel;
	private bool UnionSetButtonInit=false;

	public GameObject UnionFubenPanel;
	public UITweener UnionFunbenTween;
	public GameObject CloseUnionFubenPanel;
	public UILabel UnionFunbenName;
	public UILabel UnionDescrip;
	public UISprite Boss_Head_Img;
	public GameObject Boss_Head_Father;
	private GameObject Boss_Head;
	public GameObject RwardGrid;
	public GameObject RwardPrefab;
	public GameObject CombatHeadGrid;
	public GameObject CombatHeadPrefab;
	public UILabel Boss_Level;
	public UILabel ReflashPlayer;
	public GameObject AddTimeButton;
	public UILabel FubenLeftTime;
	public GameObject ChallengeButton;
	private bool UnionFubenButtonInit=false;
	/// <summary>
	/// Slot containers for the team heads; ShowCombatBabyHead finds a "Hero0" child with an
	/// "IMG_Leader" child and an "ExpLine_Hero1" child carrying a UISlider by name, so each slot
	/// must have them.
	/// </summary>
	public List<GameObject> FubenBabysHead=new List<GameObject>();
	/// <summary>
	/// Reward icons now in RwardGrid; ClearRewarditem destroys them before GetReward builds the
	/// next set.
	/// </summary>
	List<GameObject> Rewards = new List<GameObject>();

	public GameObject Like_Big_GodPanel;
	public UITweener Like_Big_GodTween;
	public GameObject CloseLike_Big_GodPanelButton;
	public UILabel Like_Big_GodGoldNum;
	public UILabel Like_Big_GodTimeNum;
	public GameObject GetLike_Big_GodGoldButton;
	private bool Like_Big_GodButtonInit=false;

	public GameObject MemberInfoPanel;
	public UITweener MemberInfoTween;
	public GameObject CloseMemberInfoPanelButtn;
	public UILabel MemberName;
	public GameObject AddFriendButton;
	public GameObject Like_GodButton;
	public GameObject FightButton;
	public GameObject MemberHeadGrid;
	private GameObject MemberHead;
	/// <summary>
	/// world_id of the member on the member card, or -1 when no card is open; AddFriend and
	/// Do_Like_God do nothing at -1, and CloseMemberCallback puts it back to -1.
	/// </summary>
	private int PlayerId=-1;
	/// <summary>
	/// Normal and gray atlases of the worship button on the member card, captured the first time
	/// the card opens.
	/// </summary>
	private UIAtlas CommonAtlas;
	private UIAtlas GrayAtlas;
	private bool MemberInfoButtonInit=false;

	/// <summary>
	/// Labels filled by InitLanguage from language keys numbered by their position in this array.
	/// </summary>
	public UILabel[] HaveUnion;//军团管理界面
	private bool Init_L=false;
	//设置队长
	List<GameObject> CombatBabyHeadList=new List<GameObject>();
	/// <summary>
	/// Highlight sprites for the team slots; pivots[i] belongs to CombatBabyHeadList[i] and
	/// FubenBabysHead[i], and a highlight is on only for a head that may be picked while the
	/// captain picker is open.
	/// </summary>
	public UISprite[] pivots;
	public GameObject BigBox;
	public GameObject SetcaptionButton;
	/// <summary>
	/// True while the captain picker is open; SetThisCaption ignores picks when it is false.
	/// </summary>
	private bool OpenCaptionUI=false;


	/// <summary>
	/// Static handle set in Start and cleared in OnDestroy, through which other code reaches the
	/// public refresh methods of this panel.
	/// </summary>
	public static lgHaveUnionMsg Ins=null;
	/// <summary>
	/// Wires the six top-level buttons and localizes the labels; the other buttons are wired lazily
	/// when their sub-panels first open.
	/// </summary>
	void Start()
	{
		Ins=this;
		// UIButtonMessage sends the string in functionName to the target object when the trigger
		// fires, so handler names are matched as text: renaming a handler method without changing
		// its string here leaves the button doing nothing.
		CloseButton.AddComponent<UIButtonMessage>().target=this.gameObject;
		CloseButton.GetComponent<UIButtonMessage>().functionName="ClosePanel";
		CloseButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
		
		UnionFuben.AddComponent<UIButtonMessage>().target=this.gameObject;
		UnionFuben.GetComponent<UIButtonMessage>().functionName="OpenFuben";
		UnionFuben.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;


		Like_Big_God.AddComponent<UIButtonMessage>().target=this.gameObject;
		Like_Big_God.GetComponent<UIButtonMessage>().functionName="OpenLike_Big_God";
		Like_Big_God.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;

		UnionShop.AddComponent<UIButtonMessage>().target=this.gameObject;
		UnionShop.GetComponent<UIButtonMessage>().functionName="OpenUnionShop";
		UnionShop.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;

		UnionManage.AddComponent<UIButtonMessage>().target=this.gameObject;
		UnionManage.GetComponent<UIButtonMessage>().functionName="OpenUnionManage";
		UnionManage.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;

		QuitUnionButton.AddComponent<UIButtonMessage>().target=this.gameObject;
		QuitUnionButton.GetComponent<UIButtonMessage>().functionName="QuitUnion";
		QuitUnionButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;

		// Labels are localized once per component lifetime; Init_L is set by InitLanguage.
		if (Init_L == false)
			InitLanguage ();
	}
	#region 退出军团
	/// <summary>
	/// Fills the two placeholders of UnionQuit with the config's two rejoin delays, in that order,
	/// and shows a confirmation; the quit request is sent only if the dialog calls FuncQuitUnion
	/// back.
	/// </summary>
	private void QuitUnion ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		string[] str = new string[2] { UnionCfg.leave_can_join_last_union_time.ToString (), UnionCfg.leave_can_join_time.ToString () };
		string my_text = string.Format (UIStringMag.inst.UnionQuit, str);

		NewNoticeMsg.Ins.PopNotice8Panel (my_text, FuncQuitUnion);
	}

	/// <summary>
	/// Marks the window closed before the request goes out, so a ComeInfoUnion that arrives
	/// meanwhile does not redraw the union being left.
	/// </summary>
	private void FuncQuitUnion ()
	{
		IsOpen = false;

		unionSys.Ins.ask_quite_union ();
	}

	/// <summary>
	/// Quit reply handler: drops the player's entry and closes with the tween.
	/// </summary>
	public void AfterQuitUnion ()
	{
		The_Me_Member = null;
		ClosePanel ();
	}
	#endregion

	#region 军团联盟
	/// <summary>
	/// Entry point that shows the window: reads the union config, replays the scale tween from the
	/// start, hides the join prompt, looks up the player's own entry and draws the view. onFinished
	/// is cleared first so the callback a previous ClosePanel left on the tween does not deactivate
	/// the window when the opening animation ends.
	/// </summary>
	public void InitNow_Union ()
	{

		IsOpen = true;

		// Read on each open; the config supplies the pool size, the rejoin delays, the declaration
		// length, the minimum join level and the boss refresh price used across the sub-panels.
		UnionCfg = configDB.Ins.getConfig(ConfigType.UNION_CFG) as unionCfg;	//军团配置表

		this.gameObject.SetActive(true);
		this.gameObject.GetComponent<TweenScale>().onFinished=null;
		this.gameObject.GetComponent<TweenScale>().Play(true);
		this.gameObject.GetComponent<TweenScale>().Reset();

		if (PopInformationWindow.ins.UnionJoinMsg != null)
			PopInformationWindow.ins.UnionJoinMsg.SetActive (false);//	否认军团提示信息
		
		// Must run before the job check; if the player is absent from list_member, The_Me_Member
		// keeps its earlier value, which after a quit or relogin is null.
		GetMyUnionInfo ();
		// member_job 3 and 2 are the ranks that Set_Union_Leader and Set_OldMember request, and
		// they show the management button; rank 1 hides it.
		if (The_Me_Member.member_job == 3 || The_Me_Member.member_job == 2)
		{
			UnionManage.SetActive (true);
		}
		else
		{
			UnionManage.SetActive (false);
		}
		
		InitUnionInfo ();
	}

	/// <summary>
	/// 展示军团信息(界面初始化)
	/// </summary>
	private void InitUnionInfo ()
	{
		// Draws the header from the union data and then the member rows; the icon comes from the
		// atlas and sprite named in the union's Icon entry.
		UnionName.text = unionSys.Ins.theUinion.union.name;	//军团名称
		UnionId.text = unionSys.Ins.theUinion.union.ID.ToString ();	//军团ID
		UnionNumber.text = unionSys.Ins.theUinion.union.curCount.ToString () + "/" + unionSys.Ins.theUinion.union.maxCount.ToString ();
		UnionWord.text = unionSys.Ins.theUinion.union.declaration;	//留言
		//军团头像
		UnionImgMain.atlas = lgAtlasMag.inst.GetThisAtlas(unionSys.Ins.theUinion.union.Icon.icon_atlas);
		UnionImgMain.spriteName = unionSys.Ins.theUinion.union.Icon.icon_sprite;

		// Puts the scroll view's offset and clip center back to y 0 so the list opens at its top;
		// offset and clip center move together in an NGUI scroll panel, so resetting only one
		// would shift the visible window.
		MemberDragPanel.gameObject.transform.localPosition = new Vector3 (MemberDragPanel.gameObject.transform.localPosition.x, 0, MemberDragPanel.gameObject.transform.localPosition.z);
		MemberDragPanel.gameObject.GetComponent<UIPanel> ().clipRange = new Vector4 (MemberDragPanel.gameObject.GetComponent<UIPanel> ().clipRange.x, 0, MemberDragPanel.gameObject.GetComponent<UIPanel> ().clipRange.z, MemberDragPanel.gameObject.GetComponent<UIPanel> ().clipRange.w);


		// The pool is built only on the first call, with UnionCfg.maxMember rows. Each row gets a
		// head prefab renamed "head" because every later redraw finds it through
		// FindChild("head"), and a different name would make those lookups fail.
		if (MemberS.Count == 0)
		{	
			for (int i=0; i<UnionCfg.maxMember; i++)
			{	//每页数量
				GameObject Item = Instantiate (MemberPrefab) as GameObject;
				Item.transform.parent = MemberGrid.transform;
				Item.transform.localPosition = Vector3.zero;
				Item.transform.localScale = Vector3.one;	//初始化缩放 100%,大小为 1
				
				GameObject Head = Instantiate (MemberHeadPrefab) as GameObject;
				Head.transform.parent = Item.GetComponent<lgMemberItem> ().HeadPicFather.transform;
				Head.name = "head";
				Head.transform.localPosition = Vector3.zero;
				Head.transform.localScale = Vector3.one;
				
				MemberS.Add (Item);
			}
		}

		// Row i shows list_member[i]; SetFunGod and SetFunMember hand the row's worship and tap
		// events back to Do_Like_God_Fater and OpenMemberInfo by method name.
		for (int i=0; i<unionSys.Ins.theUinion.list_member.Count; i++)
		{	//军团成员列表
			MemberS [i].SetActive (true);
			MemberS [i].GetComponent<lgMemberItem> ().SetInfo(unionSys.Ins.theUinion.list_member[i],false);
			MemberS [i].GetComponent<lgMemberItem> ().SetFunGod (this.gameObject, "Do_Like_God_Fater");
			MemberS [i].GetComponent<lgMemberItem> ().SetFunMember (this.gameObject, "OpenMemberInfo");

			// job 1, 3 and 2 pick the Fighter, Shoter and Wizar strings, which are used as sprite
			// names in the head-picture atlas; any other job leaves the sprite name empty.
			string temp = string.Empty;
			if (unionSys.Ins.theUinion.list_member[i].job == 1)	//战士
			{
				temp = UIStringMag.inst.Fighter;	
			}
			else if (unionSys.Ins.theUinion.list_member[i].job ==3)	//射手
			{
				temp = UIStringMag.inst.Shoter;
			}
			else if (unionSys.Ins.theUinion.list_member[i].job == 2)	//法师
			{
				temp = UIStringMag.inst.Wizar;
			}	

			// In each quality table, element 0 names the atlas and the element at the member's
			// quality names the sprite: quality 3 draws sprite [3] from the atlas named by [0].
			// The quality must therefore be a valid index into both tables.
			string HeroQuality_FG = equipDefine.HeroQuality_Head_BG_Edge[0];
			string HeroQuality_FG_Color = equipDefine.HeroQuality_Head_BG_Edge[unionSys.Ins.theUinion.list_member[i].quality];//品质底框
			
			string HeroQuality_BG = equipDefine.HeroQuality_Head_Bottom[0];
			string HeroQuality_BG_Color = equipDefine.HeroQuality_Head_Bottom[unionSys.Ins.theUinion.list_member[i].quality];//品质前框

			MemberS[i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroBg.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Headpic");	//职业背景头像
			MemberS[i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroBg.spriteName = temp;	//连接UI类型
			MemberS[i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroQualityFG.atlas = lgAtlasMag.inst.GetThisAtlas(HeroQuality_FG);
			MemberS[i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroQualityFG.spriteName = HeroQuality_FG_Color;
			MemberS[i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroQualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(HeroQuality_BG);
			MemberS[i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroQualityBG.spriteName = HeroQuality_BG_Color;	//设置颜色
			MemberS[i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().SetStars (unionSys.Ins.theUinion.list_member[i].star);	//星星
			MemberS[i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().Hero_Lv.text = "Lv."+unionSys.Ins.theUinion.list_member[i].lvl; //等级
		}
		
		// Hides the rest of the pool; with 12 members, rows 12 through 49 are deactivated.
		for (int i=unionSys.Ins.theUinion.list_member.Count; i<MemberLimit; i++)
		{
			MemberS [i].SetActive (false);
		}

		// Asks UIGrid to lay out its children again on its next update, after rows were shown or
		// hidden.
		MemberGrid.GetComponent<UIGrid> ().repositionNow = true;//启用会一点的这个方法，刷新排版
	}

	#endregion

	#region 军团联盟点赞 Do_Like_God_Fater
	/// <summary>
	/// Worship request from a member row, carrying that member's world_id; it is sent only while
	/// the worship count mb_times is above zero, otherwise a notice is shown by its key.
	/// </summary>
	private void Do_Like_God_Fater (int _MemberID)
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);

		if(unionSys.Ins.theUinion.mb_times>0)
		{
			unionSys.Ins.ask_worship_union_member (_MemberID);
		}
		else
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab("DT158",0);
		}
	}
	#endregion
	/// <summary>
	/// Redraw hook for changed union data, ignored while the window is closed. It repeats the
	/// header and row drawing of InitUnionInfo for whichever pools already exist, then looks the
	/// player up again and re-decides the management button, since a rank change can add or remove
	/// it.
	/// </summary>
	public void ComeInfoUnion ()
	{
		if(IsOpen==true)
		{
			UnionNumber.text = unionSys.Ins.theUinion.union.curCount.ToString () + "/" + unionSys.Ins.theUinion.union.maxCount.ToString ();
			UnionWord.text = unionSys.Ins.theUinion.union.declaration;
			//军团头像
			UnionImgMain.atlas = lgAtlasMag.inst.GetThisAtlas(unionSys.Ins.theUinion.union.Icon.icon_atlas);
			UnionImgMain.spriteName = unionSys.Ins.theUinion.union.Icon.icon_sprite;

			FubenLeftTime.text=unionSys.Ins.theUinion.fb.boss_refresh_times.ToString()+UIStringMag.inst.str_cishu;

			// Skipped until InitUnionInfo has built the main pool.
			if (MemberS.Count != 0)
			{
				for (int i=0; i<unionSys.Ins.theUinion.list_member.Count; i++)
				{
					MemberS [i].SetActive (true);
					MemberS [i].GetComponent<lgMemberItem> ().SetInfo(unionSys.Ins.theUinion.list_member[i],false);
					MemberS [i].GetComponent<lgMemberItem> ().SetFunGod (this.gameObject, "Do_Like_God_Fater");
					MemberS [i].GetComponent<lgMemberItem> ().SetFunMember (this.gameObject, "OpenMemberInfo");
					string temp = string.Empty;
					if (unionSys.Ins.theUinion.list_member[i].job == 1)	//战士
					{
						temp = UIStringMag.inst.Fighter;	
					}
					else if (unionSys.Ins.theUinion.list_member[i].job ==3)	//射手
					{
						temp = UIStringMag.inst.Shoter;
					}
					else if (unionSys.Ins.theUinion.list_member[i].job == 2)	//法师
					{
						temp = UIStringMag.inst.Wizar;
					}	
					string HeroQuality_FG = equipDefine.HeroQuality_Head_BG_Edge[0];
					string HeroQuality_FG_Color = equipDefine.HeroQuality_Head_BG_Edge[unionSys.Ins.theUinion.list_member[i].quality];//品质底框
					
					string HeroQuality_BG = equipDefine.HeroQuality_Head_Bottom[0];
					string HeroQuality_BG_Color = equipDefine.HeroQuality_Head_Bottom[unionSys.Ins.theUinion.list_member[i].quality];//品质前框
					
					MemberS[i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroBg.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Headpic");	//职业背景头像
					MemberS[i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroBg.spriteName = temp;	//连接UI类型
					MemberS[i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroQualityFG.atlas = lgAtlasMag.inst.GetThisAtlas(HeroQuality_FG);
					MemberS[i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroQualityFG.spriteName = HeroQuality_FG_Color;
					MemberS[i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroQualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(HeroQuality_BG);
					MemberS[i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroQualityBG.spriteName = HeroQuality_BG_Color;	//设置颜色
					MemberS[i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().SetStars (unionSys.Ins.theUinion.list_member[i].star);	//星星
					MemberS[i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().Hero_Lv.text = "Lv."+unionSys.Ins.theUinion.list_member[i].lvl; //等级
				}
				
				for (int i=unionSys.Ins.theUinion.list_member.Count; i<MemberLimit; i++)
				{
					MemberS [i].SetActive (false);
				}
				
				MemberGrid.GetComponent<UIGrid> ().repositionNow = true;//启用会一点的这个方法，刷新排版
			}

			// Management rows pass true to SetInfo and route taps to OpenManageMemberInfo instead
			// of the member card.
			if (ManageMembers.Count != 0)
			{
				for (int i=0; i<unionSys.Ins.theUinion.list_member.Count; i++)
				{
					ManageMembers [i].SetActive (true);
					ManageMembers [i].GetComponent<lgMemberItem> ().SetInfo (unionSys.Ins.theUinion.list_member [i], true);
					ManageMembers [i].GetComponent<lgMemberItem> ().SetFunMember (this.gameObject, "OpenManageMemberInfo");

					string temp = string.Empty;
					if (unionSys.Ins.theUinion.list_member [i].job == 1)	//战士
					{
						temp = UIStringMag.inst.Fighter;	
					}
					else if (unionSys.Ins.theUinion.list_member [i].job == 3)	//射手
					{
						temp = UIStringMag.inst.Shoter;
					}
					else if (unionSys.Ins.theUinion.list_member [i].job == 2)	//法师
					{
						temp = UIStringMag.inst.Wizar;
					}	
					string HeroQuality_FG = equipDefine.HeroQuality_Head_BG_Edge [0];
					string HeroQuality_FG_Color = equipDefine.HeroQuality_Head_BG_Edge [unionSys.Ins.theUinion.list_member [i].quality];//品质底框
					string HeroQuality_BG = equipDefine.HeroQuality_Head_Bottom [0];
					string HeroQuality_BG_Color = equipDefine.HeroQuality_Head_Bottom [unionSys.Ins.theUinion.list_member [i].quality];//品质前框
					
					ManageMembers [i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroBg.atlas = lgAtlasMag.inst.GetThisAtlas ("UI_Icon_Headpic");	//职业背景头像
					ManageMembers [i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroBg.spriteName = temp;	//连接UI类型
					ManageMembers [i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroQualityFG.atlas = lgAtlasMag.inst.GetThisAtlas (HeroQuality_FG);
					ManageMembers [i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroQualityFG.spriteName = HeroQuality_FG_Color;
					ManageMembers [i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroQualityBG.atlas = lgAtlasMag.inst.GetThisAtlas (HeroQuality_BG);
					ManageMembers [i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroQualityBG.spriteName = HeroQuality_BG_Color;	//设置颜色
					ManageMembers [i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().SetStars (unionSys.Ins.theUinion.list_member [i].star);	//星星
					ManageMembers [i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().Hero_Lv.text = "Lv." + unionSys.Ins.theUinion.list_member [i].lvl; //等级
				}

				for (int i=unionSys.Ins.theUinion.list_member.Count; i<MemberLimit; i++)
				{
					ManageMembers [i].SetActive (false);
				}
				
				ManageMemberGrid.GetComponent<UIGrid> ().repositionNow = true;//启用会一点的这个方法，刷新排版
			}
			FubenLeftTime.text=unionSys.Ins.theUinion.fb.boss_refresh_times.ToString()+UIStringMag.inst.str_cishu;

			// Looked up again so the rank used below comes from the latest member list.
			GetMyUnionInfo ();
			if (The_Me_Member.member_job == 3 || The_Me_Member.member_job == 2)
			{
				UnionManage.SetActive (true);
			}
			else
			{
				UnionManage.SetActive (false);
			}
		}
	}

	#region 军团管理
	/// <summary>
	/// Opens the management menu; its three buttons and two closers are wired on the first open.
	/// The panel object gets a click handler too, so a tap on its background closes it.
	/// </summary>
	private void OpenUnionManage ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		if (UnionManageButtonInit == false)
		{
			UnionManageButtonInit = true;

			MemberManageButton.AddComponent<UIButtonMessage>().target=this.gameObject;
			MemberManageButton.GetComponent<UIButtonMessage>().functionName="OpenMemberManage";
			MemberManageButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;

			ChangeWordButton.AddComponent<UIButtonMessage>().target=this.gameObject;
			ChangeWordButton.GetComponent<UIButtonMessage>().functionName="OpenChangeWord";
			ChangeWordButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;

			UnionSetButton.AddComponent<UIButtonMessage>().target=this.gameObject;
			UnionSetButton.GetComponent<UIButtonMessage>().functionName="OpenUnionSet";
			UnionSetButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;

			CloseUnionManagePanelButton.AddComponent<UIButtonMessage>().target=this.gameObject;
			CloseUnionManagePanelButton.GetComponent<UIButtonMessage>().functionName="CloseUnionManagePanel";
			CloseUnionManagePanelButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;

			UnionManagePanel.AddComponent<UIButtonMessage>().target=this.gameObject;
			UnionManagePanel.GetComponent<UIButtonMessage>().functionName="CloseUnionManagePanel";
			UnionManagePanel.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
		}

		UnionManagePanel.SetActive (true);
		// Clearing onFinished keeps the deactivation callback set by an earlier close from firing
		// at the end of this opening tween.
		UnionManageTween.onFinished = null;
		UnionManageTween.Play (true);
		UnionManageTween.Reset ();
	}
	
	private void CloseUnionManagePanel ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		// Plays the opening tween backwards; the panel is deactivated only in the callback, after
		// the animation has run.
		UnionManageTween.onFinished = CloseUnionManageCallback;
		UnionManageTween.Play (false);
		UnionManageTween.Reset ();
	}
	
	void CloseUnionManageCallback (UITweener tween)
	{
		UnionManagePanel.SetActive (false);
	}
	
	#region 成员管理
	/// <summary>
	/// Switches from the management menu to the member list: the menu is hidden at once, the scroll
	/// view is reset, the count label is drawn and new member data is requested.
	/// </summary>
	private void OpenMemberManage ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		if (MemberManageButtonInit == false)
		{
			MemberManageButtonInit = true;
			
			CloseMemberManagePanelButton.AddComponent<UIButtonMessage> ().target = this.gameObject;
			CloseMemberManagePanelButton.GetComponent<UIButtonMessage> ().functionName = "CloseMemberManagePanel";
			CloseMemberManagePanelButton.GetComponent<UIButtonMessage> ().trigger = UIButtonMessage.Trigger.OnClick;
			
			MemberManagePanel.AddComponent<UIButtonMessage> ().target = this.gameObject;
			MemberManagePanel.GetComponent<UIButtonMessage> ().functionName = "CloseMemberManagePanel";
			MemberManagePanel.GetComponent<UIButtonMessage> ().trigger = UIButtonMessage.Trigger.OnClick;
		}
		UnionManagePanel.SetActive (false);
		MemberManagePanel.SetActive (true);
		MemberManageTween.onFinished = null;
		MemberManageTween.Play (true);
		MemberManageTween.Reset ();
		
		// Resets the scroll offset to y 0 and the clip center to a fixed y, bringing the list back
		// to its top.
		MemberManageDraPanel.gameObject.transform.localPosition = new Vector3 (MemberManageDraPanel.gameObject.transform.localPosition.x, 0, MemberManageDraPanel.gameObject.transform.localPosition.z);
		MemberManageDraPanel.gameObject.GetComponent<UIPanel> ().clipRange = new Vector4 (MemberManageDraPanel.gameObject.GetComponent<UIPanel> ().clipRange.x, -41, MemberManageDraPanel.gameObject.GetComponent<UIPanel> ().clipRange.z, MemberManageDraPanel.gameObject.GetComponent<UIPanel> ().clipRange.w);

		MemberManageUum.text = unionSys.Ins.theUinion.union.curCount.ToString () + "/" + unionSys.Ins.theUinion.union.maxCount.ToString ();
		InitMembers ();
	}
	
	/// <summary>
	/// 初始化成员面板.
	/// </summary>
	private void InitMembers ()
	{
		// Only sends the request; no rows are drawn here, AfterManageMember does the drawing.
		unionSys.Ins.ask_member_new_info ();
	}

	/// <summary>
	/// 刷新成员界面.
	/// </summary>
	public void AfterManageMember ()
	{
		// Builds MemberLimit management rows on the first call, each with a head renamed "head" so
		// the redraw below can find it.
		if (ManageMembers.Count == 0)
		{
			for (int i=0; i<MemberLimit; i++)
			{//每页数量
				GameObject Item = Instantiate (ManageMemberPrefab) as GameObject;
				Item.transform.parent = ManageMemberGrid.transform;
				Item.transform.localPosition = Vector3.zero;
				Item.transform.localScale = Vector3.one;	//初始化缩放 100%,大小为 1
				
				GameObject Head = Instantiate (MemberHeadPrefab) as GameObject;
				Head.transform.parent = Item.GetComponent<lgMemberItem> ().HeadPicFather.transform;
				Head.name = "head";
				Head.transform.localPosition = Vector3.zero;
				Head.transform.localScale = Vector3.one;
				
				ManageMembers.Add (Item);
			}
		}
		
		// Same per-member drawing as InitUnionInfo, with SetInfo's second argument true and taps
		// going to OpenManageMemberInfo.
		for (int i=0; i<unionSys.Ins.theUinion.list_member.Count; i++)
		{	//军团成员列表
			ManageMembers [i].SetActive (true);
			ManageMembers [i].GetComponent<lgMemberItem> ().SetInfo (unionSys.Ins.theUinion.list_member [i], true);
			ManageMembers [i].GetComponent<lgMemberItem> ().SetFunMember (this.gameObject, "OpenManageMemberInfo");
			
			string temp = string.Empty;
			if (unionSys.Ins.theUinion.list_member [i].job == 1)	//战士
			{
				temp = UIStringMag.inst.Fighter;	
			}
			else if (unionSys.Ins.theUinion.list_member [i].job == 3)	//射手
			{
				temp = UIStringMag.inst.Shoter;
			}
			else if (unionSys.Ins.theUinion.list_member [i].job == 2)	//法师
			{
				temp = UIStringMag.inst.Wizar;
			}	
			string HeroQuality_FG = equipDefine.HeroQuality_Head_BG_Edge [0];
			string HeroQuality_FG_Color = equipDefine.HeroQuality_Head_BG_Edge [unionSys.Ins.theUinion.list_member [i].quality];//品质底框
			string HeroQuality_BG = equipDefine.HeroQuality_Head_Bottom [0];
			string HeroQuality_BG_Color = equipDefine.HeroQuality_Head_Bottom [unionSys.Ins.theUinion.list_member [i].quality];//品质前框
			
			ManageMembers [i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroBg.atlas = lgAtlasMag.inst.GetThisAtlas ("UI_Icon_Headpic");	//职业背景头像
			ManageMembers [i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroBg.spriteName = temp;	//连接UI类型
			ManageMembers [i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroQualityFG.atlas = lgAtlasMag.inst.GetThisAtlas (HeroQuality_FG);
			ManageMembers [i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroQualityFG.spriteName = HeroQuality_FG_Color;
			ManageMembers [i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroQualityBG.atlas = lgAtlasMag.inst.GetThisAtlas (HeroQuality_BG);
			ManageMembers [i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().HeroQualityBG.spriteName = HeroQuality_BG_Color;	//设置颜色
			ManageMembers [i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().SetStars (unionSys.Ins.theUinion.list_member [i].star);	//星星
			ManageMembers [i].GetComponent<lgMemberItem> ().HeadPicFather.transform.FindChild ("head").GetComponent<lgHeroCardMag> ().Hero_Lv.text = "Lv." + unionSys.Ins.theUinion.list_member [i].lvl; //等级
		}
		
		for (int i=unionSys.Ins.theUinion.list_member.Count; i<MemberLimit; i++)
		{
			ManageMembers [i].SetActive (false);
		}
		
		ManageMemberGrid.GetComponent<UIGrid> ().repositionNow = true;//启用会一点的这个方法，刷新排版
	}
	
	/// <summary>
	/// Closes the member list with the reverse tween; CloseMemberManageCallback deactivates it
	/// afterwards.
	/// </summary>
	private void CloseMemberManagePanel ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		MemberManageTween.onFinished = CloseMemberManageCallback;
		MemberManageTween.Play (false);
		MemberManageTween.Reset ();
	}
	
	void CloseMemberManageCallback (UITweener tween)
	{
		MemberManagePanel.SetActive (false);
	}
	#endregion
	#region 成员信息
	/// <summary>
	/// Opens the action panel for one member. The first call wires the buttons and caches their
	/// atlases, leaving the appoint button's handler name unset because the branch below chooses
	/// Set_OldMember or Cancel_OldMember per target. MemberId keeps the target for the actions that
	/// follow.
	/// </summary>
	private void OpenManageMemberInfo (int _MemberId)
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		
		if (Member_ManageInfoButtonInit == false)
		{
			Member_ManageInfoButtonInit = true;
			
			Set_OldMemberButton.AddComponent<UIButtonMessage> ().target = this.gameObject;
			Set_OldMemberButton.GetComponent<UIButtonMessage> ().trigger = UIButtonMessage.Trigger.OnClick;
			
			Set_Union_LeaderButton.AddComponent<UIButtonMessage> ().target = this.gameObject;
			Set_Union_LeaderButton.GetComponent<UIButtonMessage> ().functionName = "Set_Union_Leader";
			Set_Union_LeaderButton.GetComponent<UIButtonMessage> ().trigger = UIButtonMessage.Trigger.OnClick;
			
			Set_Member_LeaveButton.AddComponent<UIButtonMessage> ().target = this.gameObject;
			Set_Member_LeaveButton.GetComponent<UIButtonMessage> ().functionName = "Set_Member_Leave";
			Set_Member_LeaveButton.GetComponent<UIButtonMessage> ().trigger = UIButtonMessage.Trigger.OnClick;
			
			CloseMember_ManageInfoPanelButton.AddComponent<UIButtonMessage> ().target = this.gameObject;
			CloseMember_ManageInfoPanelButton.GetComponent<UIButtonMessage> ().functionName = "CloseMember_ManageInfoPanel";
			CloseMember_ManageInfoPanelButton.GetComponent<UIButtonMessage> ().trigger = UIButtonMessage.Trigger.OnClick;
			
			Member_ManageInfoPanel.AddComponent<UIButtonMessage> ().target = this.gameObject;
			Member_ManageInfoPanel.GetComponent<UIButtonMessage> ().functionName = "CloseMember_ManageInfoPanel";
			Member_ManageInfoPanel.GetComponent<UIButtonMessage> ().trigger = UIButtonMessage.Trigger.OnClick;


			// Each action button's normal atlas is kept with a gray copy made by
			// lgAtlasMag.transGrayAtlas, so buttons can be dimmed and restored later without
			// rebuilding atlases.
			Set_OldMemberCommonAtlas = Set_OldMemberButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas;
			Set_OldMemberGrayAtlas = lgAtlasMag.transGrayAtlas (Set_OldMemberButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas);

			Set_Union_LeaderCommonAtlas = Set_Union_LeaderButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas;
			Set_Union_LeaderGrayAtlas = lgAtlasMag.transGrayAtlas (Set_Union_LeaderButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas);

			Set_Union_LeaderCommonAtlas = Set_Union_LeaderButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas;
			Set_Union_LeaderGrayAtlas = lgAtlasMag.transGrayAtlas (Set_Union_LeaderButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas);

			Kick_MemberCommonAtlas = Set_Member_LeaveButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas;
			Kick_MemberGrayAtlas = lgAtlasMag.transGrayAtlas (Set_Member_LeaveButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas);
		}

		// A player with member_job 1 gets no action panel at all.
		if (The_Me_Member.member_job != 1)
		{
			MemberId = _MemberId;
			unionMember mb;
			// GetTheMember returns null for an id not in list_member, and mb is read right away,
			// so the id must come from a row drawn from the current list.
			mb = GetTheMember (MemberId);
			
			Member_ManageName.text = mb.name;
			
			string temp = string.Empty;
			if (mb.job == 1)	//战士
			{
				temp = UIStringMag.inst.Fighter;	
			}
			else if (mb.job == 3)	//射手
			{
				temp = UIStringMag.inst.Shoter;
			}
			else if (mb.job == 2)	//法师
			{
				temp = UIStringMag.inst.Wizar;
			}
			
			// A single head is created for this panel and redrawn for each member shown.
			if (MemberManageHead == null)
			{
				GameObject Head = Instantiate (MemberHeadPrefab) as GameObject;
				Head.transform.parent = Member_ManageGrid.transform;
				Head.transform.localPosition = Vector3.zero;
				Head.transform.localScale = Vector3.one;
				MemberManageHead = Head;
			}

			string HeroQuality_FG = equipDefine.HeroQuality_Head_BG_Edge [0];
			string HeroQuality_FG_Color = equipDefine.HeroQuality_Head_BG_Edge [mb.quality];//品质底框
			string HeroQuality_BG = equipDefine.HeroQuality_Head_Bottom [0];
			string HeroQuality_BG_Color = equipDefine.HeroQuality_Head_Bottom [mb.quality];//品质前框

			MemberManageHead.GetComponent<lgHeroCardMag> ().HeroQualityFG.atlas = lgAtlasMag.inst.GetThisAtlas (HeroQuality_FG);
			MemberManageHead.GetComponent<lgHeroCardMag> ().HeroQualityFG.spriteName = HeroQuality_FG_Color;
			MemberManageHead.GetComponent<lgHeroCardMag> ().HeroQualityBG.atlas = lgAtlasMag.inst.GetThisAtlas (HeroQuality_BG);
			MemberManageHead.GetComponent<lgHeroCardMag> ().HeroQualityBG.spriteName = HeroQuality_BG_Color;	//设置颜色

			MemberManageHead.GetComponent<lgHeroCardMag> ().SetStars (mb.star);	//星星
			MemberManageHead.GetComponent<lgHeroCardMag> ().HeroBg.atlas = lgAtlasMag.inst.GetThisAtlas ("UI_Icon_Headpic");	//职业背景头像
			MemberManageHead.GetComponent<lgHeroCardMag> ().HeroBg.spriteName = temp;	//连接UI类型
			MemberManageHead.GetComponent<lgHeroCardMag> ().Hero_Lv.text = "Lv." + mb.lvl; //等级

			// Tapping one's own row opens nothing. At rank 3, a rank-1 target gets appoint and a
			// rank-2 target gets cancel, with all three buttons live. At rank 2, only a rank-1
			// target opens the panel, with appoint and leader grayed and kick live. Every other
			// pairing leaves the panel closed.
			if (MemberId == The_Me_Member.world_id)
			{	//是自己
			}
			else if (The_Me_Member.member_job == 3)
			{	//军团团长
				if (GetTheMember (MemberId).member_job == 1)
				{	//是平民
					// Label and handler switch together, so the same button appoints a rank-1
					// target and cancels a rank-2 one.
					Set_OldMemberButton.GetComponent<UIButtonMessage> ().functionName = "Set_OldMember";
					Set_OldMemberButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = UIStringMag.inst.UnionSetOldMember;
					Set_OldMemberButton.transform.GetComponent<BoxCollider> ().enabled = true;
					Set_OldMemberButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas = Set_OldMemberCommonAtlas;
					
					Set_Union_LeaderButton.transform.GetComponent<BoxCollider> ().enabled = true;
					Set_Union_LeaderButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas = Set_Union_LeaderCommonAtlas;
					Set_Union_LeaderButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = UIStringMag.inst.UnionSetUnionLeader;
					
					Set_Member_LeaveButton.transform.GetComponent<BoxCollider> ().enabled = true;
					Set_Member_LeaveButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas = Set_Union_LeaderCommonAtlas;
					Set_Member_LeaveButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = UIStringMag.inst.UnionKickMember;
					
					Member_ManageInfoPanel.SetActive (true);
					Member_ManageInfoTween.onFinished = null;
					Member_ManageInfoTween.Play (true);
					Member_ManageInfoTween.Reset ();
				}
				else if (GetTheMember (MemberId).member_job == 2)
				{	//是长老
					Set_OldMemberButton.GetComponent<UIButtonMessage> ().functionName = "Cancel_OldMember";
					Set_OldMemberButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = UIStringMag.inst.UnionCancelOldMember;
					Set_OldMemberButton.transform.GetComponent<BoxCollider> ().enabled = true;
					Set_OldMemberButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas = Set_OldMemberCommonAtlas;
					
					
					Set_Union_LeaderButton.transform.GetComponent<BoxCollider> ().enabled = true;
					Set_Union_LeaderButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas = Set_Union_LeaderCommonAtlas;
					Set_Union_LeaderButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = UIStringMag.inst.UnionSetUnionLeader;
					
					Set_Member_LeaveButton.transform.GetComponent<BoxCollider> ().enabled = true;
					Set_Member_LeaveButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas = Set_Union_LeaderCommonAtlas;
					Set_Member_LeaveButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = UIStringMag.inst.UnionKickMember;
					
					Member_ManageInfoPanel.SetActive (true);
					Member_ManageInfoTween.onFinished = null;
					Member_ManageInfoTween.Play (true);
					Member_ManageInfoTween.Reset ();
				}
			}
			else if (The_Me_Member.member_job == 2 && GetTheMember (MemberId).member_job == 1)
			{
				// Dimming takes three steps: the collider is disabled so clicks stop, the gray
				// atlas is swapped in, and the label gets an NGUI color tag in front.
				Set_OldMemberButton.transform.GetComponent<BoxCollider> ().enabled = false;
				Set_OldMemberButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas = Set_OldMemberGrayAtlas;
				Set_OldMemberButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = "[9c9c9c]" + UIStringMag.inst.UnionSetOldMember;
				
				Set_Union_LeaderButton.transform.GetComponent<BoxCollider> ().enabled = false;
				Set_Union_LeaderButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas = Set_Union_LeaderGrayAtlas;
				Set_Union_LeaderButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = "[9c9c9c]" + UIStringMag.inst.UnionSetUnionLeader;
				
				Set_Member_LeaveButton.transform.GetComponent<BoxCollider> ().enabled = true;
				Set_Member_LeaveButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas = Set_Union_LeaderCommonAtlas;
				Set_Member_LeaveButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = UIStringMag.inst.UnionKickMember;
				
				Member_ManageInfoPanel.SetActive (true);
				Member_ManageInfoTween.onFinished = null;
				Member_ManageInfoTween.Play (true);
				Member_ManageInfoTween.Reset ();
			}
			mb = null;
		}
	}
	
	/// <summary>
	/// 设置长老职位.
	/// </summary>
	private void Set_OldMember ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		
		// Requests rank 2 for MemberId. AfterSetSuccessUpdateUI reads MemberId to redraw the
		// target, so it must stay unchanged until that reply.
		unionSys.Ins.ask_appoint_union_member (MemberId, 2);	//长老
	}

	/// <summary>
	/// 取消长老职位.
	/// </summary>
	private void Cancel_OldMember ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		// Requests rank 1 for MemberId, the rank the job checks above treat as the lowest.
		unionSys.Ins.ask_appoint_union_member (MemberId, 1);	//平民
	}

	/// <summary>
	/// 设置军团团长
	/// </summary>
	private void Set_Union_Leader ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);

		// Handing over rank 3 goes through a confirmation; FuncSet_Union_Leader receives the
		// player's choice.
		NoticeMsg.Ins.CallNoticeMsg (UIStringMag.inst.UnionIsSetUnionLeader, FuncSet_Union_Leader);
	}

	void FuncSet_Union_Leader (bool IsConfirm)
	{
		// A declined dialog sends nothing.
		if (IsConfirm)
		{
			unionSys.Ins.ask_appoint_union_member (MemberId, 3);	//军团团长
		}
	}

	/// <summary>
	/// 踢出军团
	/// </summary>
	private void Set_Member_Leave ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		
		// The kick is requested right away, with no confirmation dialog.
		unionSys.Ins.ask_kick_union_member (MemberId);
	}

	/// <summary>
	/// Kick reply handler: closes the action panel and updates both count labels from the union
	/// data; the member rows themselves are not redrawn here.
	/// </summary>
	public void AfterKickSuccessUndateUI ()
	{
		CloseMember_ManageInfoPanel ();
		
		UnionNumber.text = unionSys.Ins.theUinion.union.curCount.ToString () + "/" + unionSys.Ins.theUinion.union.maxCount.ToString ();
		MemberManageUum.text = unionSys.Ins.theUinion.union.curCount.ToString () + "/" + unionSys.Ins.theUinion.union.maxCount.ToString ();

		// -1 marks that no member is targeted.
		MemberId = -1;
	}

	/// <summary>
	/// Appointment reply handler. It runs while MemberId still names the target, looks the target
	/// up, then looks up the player's own entry again, which also changes when rank 3 is handed
	/// over.
	/// </summary>
	public void AfterSetSuccessUpdateUI ()
	{
		CloseMember_ManageInfoPanel ();


		unionMember mb;
		mb = GetTheMember (MemberId);
		GetMyUnionInfo ();	//军团团长自己的

		// Finds the player's row in each pool by world_id and redraws only that row; in the main
		// list it also re-decides the management button, since the player's rank may have dropped.
		for (int i=0; i<MemberS.Count; i++)
		{
			if (The_Me_Member.world_id == MemberS [i].GetComponent<lgMemberItem> ().Member.world_id)
			{
				MemberS [i].GetComponent<lgMemberItem> ().SetInfo (The_Me_Member, false);
				if (The_Me_Member.member_job == 3 || The_Me_Member.member_job == 2)
				{
					UnionManage.SetActive (true);
				}
				else
				{
					UnionManage.SetActive (false);
				}
				break;
			}
		}
		for (int i=0; i<ManageMembers.Count; i++)
		{
			if (The_Me_Member.world_id == ManageMembers [i].GetComponent<lgMemberItem> ().Member.world_id)
			{
				ManageMembers [i].GetComponent<lgMemberItem> ().SetInfo (The_Me_Member, true);
				break;
			}
		}
		
		// Then redraws the target's row in both pools; each search stops at the first match.
		for (int i=0; i<MemberS.Count; i++)
		{
			if (mb.world_id == MemberS [i].GetComponent<lgMemberItem> ().Member.world_id)
			{
				MemberS [i].GetComponent<lgMemberItem> ().SetInfo (mb, false);
				break;
			}
		}
		for (int i=0; i<ManageMembers.Count; i++)
		{
			if (mb.world_id == ManageMembers [i].GetComponent<lgMemberItem> ().Member.world_id)
			{
				ManageMembers [i].GetComponent<lgMemberItem> ().SetInfo (mb, true);
				break;
			}
		}
		// Shows a success notice by key, then clears the target.
		NoticeMsg.Ins.CallNoticeMsg1Prefab("DT159",0);
		mb = null;
		MemberId = -1;
	}


	/// <summary>
	/// Closes the action panel with the reverse tween; also called from the reply handlers, so it
	/// plays the click sound there too.
	/// </summary>
	private void CloseMember_ManageInfoPanel ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		Member_ManageInfoTween.onFinished = CloseMember_ManageInfoCallback;
		Member_ManageInfoTween.Play (false);
		Member_ManageInfoTween.Reset ();
	}
	
	void CloseMember_ManageInfoCallback (UITweener tween)
	{
		Member_ManageInfoPanel.SetActive (false);
	}
	#endregion
	
	#region 军团留言
	/// <summary>
	/// Opens the declaration editor over the management menu; the first open wires confirm and
	/// close and caps input length at the config's declaration_count. Each open deselects the input
	/// and puts the UnionChangeWordLimit hint into its label in a faint color, so ConfirmChange can
	/// tell the untouched hint apart from typed text.
	/// </summary>
	private void OpenChangeWord ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		if (ChangeWordButtonInit == false)
		{
			ChangeWordButtonInit = true;
			
			ConfirmChangeWordButton.AddComponent<UIButtonMessage>().target=this.gameObject;
			ConfirmChangeWordButton.GetComponent<UIButtonMessage>().functionName="ConfirmChange";
			ConfirmChangeWordButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
			
			CloseChangeWordPanelButton.AddComponent<UIButtonMessage>().target=this.gameObject;
			CloseChangeWordPanelButton.GetComponent<UIButtonMessage>().functionName="CloseChangeWordPanel";
			CloseChangeWordPanelButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;

			ChangeWordPanel.AddComponent<UIButtonMessage>().target=this.gameObject;
			ChangeWordPanel.GetComponent<UIButtonMessage>().functionName="CloseChangeWordPanel";
			ChangeWordPanel.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;

			WordInputText.maxChars=UnionCfg.declaration_count;
		}

		WordInputText.selected = false;
		WordInputText.label.text=UIStringMag.inst.UnionChangeWordLimit;
		WordInputText.label.color=new Color(0.99f,0.9f,0.7f,0.45f);
		ChangeWordPanel.SetActive(true);
		ChangeWordTween.onFinished = null;
		ChangeWordTween.Play (true);
		ChangeWordTween.Reset ();
		UnionManagePanel.SetActive (false);
	}
	/// <summary>
	/// Reads the text from WordLabel; an empty label or the untouched hint becomes UnionEmpty. The
	/// text then passes through randomName.CheckBanName2Hao and is UTF-8 encoded, then Base64
	/// encoded for the request: "ab" becomes the bytes 0x61 0x62 and then "YWI=".
	/// </summary>
	private void ConfirmChange ()
	{
		if (WordLabel.text == string.Empty || WordLabel.text == UIStringMag.inst.UnionChangeWordLimit)
		{
			WordLabel.text = UIStringMag.inst.UnionEmpty;
		}

		WordLabel.text = randomName.CheckBanName2Hao (WordLabel.text);

		byte[] aabb = System.Text.Encoding.UTF8.GetBytes (WordLabel.text);
		string bbaa = System.Convert.ToBase64String (aabb);//Base64

		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		
		unionSys.Ins.ask_modify_union_gonggao (bbaa);
	}

	/// <summary>
	/// 刷新界面
	/// </summary>
	public void AfterChangeWordUpdateUI ()
	{
		// Declaration reply handler: shows the declaration held in the union data and hides the
		// editor at once, without the close tween.
		UnionWord.text = unionSys.Ins.theUinion.union.declaration;	//留言
		
		ChangeWordPanel.SetActive (false);
	}
	
	private void CloseChangeWordPanel ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		ChangeWordTween.onFinished = CloseChangeWordCallback;
		ChangeWordTween.Play (false);
		ChangeWordTween.Reset ();
	}
	
	void CloseChangeWordCallback (UITweener tween)
	{
		ChangeWordPanel.SetActive (false);
	}
	#endregion
	
	#region 军团设置
	/// <summary>
	/// Opens the settings panel over the management menu; the first open wires the icon picker,
	/// confirm, close and condition arrows. The level arrows use OnPressEvent rather than
	/// UIButtonMessage, so they react to presses instead of clicks.
	/// </summary>
	private void OpenUnionSet ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		if (UnionSetButtonInit == false)
		{
			UnionSetButtonInit = true;
			
			ChangeUnionImgButton.AddComponent<UIButtonMessage>().target=this.gameObject;
			ChangeUnionImgButton.GetComponent<UIButtonMessage>().functionName="ChangeUnionImg";
			ChangeUnionImgButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
			
			CloseChangeImgsPanelButton.AddComponent<UIButtonMessage>().target=this.gameObject;
			CloseChangeImgsPanelButton.GetComponent<UIButtonMessage>().functionName="CloseUnionImgsPanel";
			CloseChangeImgsPanelButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
			
			ChangeImgsPanel.AddComponent<UIButtonMessage>().target=this.gameObject;
			ChangeImgsPanel.GetComponent<UIButtonMessage>().functionName="CloseUnionImgsPanel";
			ChangeImgsPanel.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
			
			ConfirmChangeSetButton.AddComponent<UIButtonMessage>().target=this.gameObject;
			ConfirmChangeSetButton.GetComponent<UIButtonMessage>().functionName="ConfirmChangeSet";
			ConfirmChangeSetButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
			
			CheckLeftPageButton.AddComponent<UIButtonMessage>().target=this.gameObject;
			CheckLeftPageButton.GetComponent<UIButtonMessage>().functionName="CheckLeftPage";
			CheckLeftPageButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
			
			CheckRightPageButton.AddComponent<UIButtonMessage>().target=this.gameObject;
			CheckRightPageButton.GetComponent<UIButtonMessage>().functionName="CheckRightPage";
			CheckRightPageButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
			
			CloseUnionSetPanelButton.AddComponent<UIButtonMessage>().target=this.gameObject;
			CloseUnionSetPanelButton.GetComponent<UIButtonMessage>().functionName="CloseUnionSetPanel";
			CloseUnionSetPanelButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
			
			UnionSetPanel.AddComponent<UIButtonMessage>().target=this.gameObject;
			UnionSetPanel.GetComponent<UIButtonMessage>().functionName="CloseUnionSetPanel";
			UnionSetPanel.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
			
			LevelLeftPageButton.AddComponent<OnPressEvent>().SetFun(this.gameObject, "LevelLeftPage");
			LevelRightPageButton.AddComponent<OnPressEvent>().SetFun(this.gameObject, "LevelRightPage");
		}
		
		UnionSetPanel.SetActive (true);
		UnionSetTween.onFinished = null;
		UnionSetTween.Play (true);
		UnionSetTween.Reset ();
		UnionManagePanel.SetActive (false);
		// Runs after the panel is shown and reloads the working values from the union data on each
		// open.
		InitUnionSetPanel();
	}
	
	/// <summary>
	/// Copies the union's icon id, join condition and join level into the working fields and draws
	/// them; the icon preview is replaced only when unionCfgDB knows the icon id, otherwise it
	/// keeps whatever it showed before.
	/// </summary>
	private void InitUnionSetPanel ()
	{
		InitUnionImg ();
		
		UnionImgID = unionSys.Ins.theUinion.union.icon_id;
		if (unionCfgDB.Ins.get_icon (unionSys.Ins.theUinion.union.icon_id) != null)
		{
			UnionImg.atlas = lgAtlasMag.inst.GetThisAtlas(unionCfgDB.Ins.get_icon (unionSys.Ins.theUinion.union.icon_id).icon_atlas);
			UnionImg.spriteName = unionCfgDB.Ins.get_icon (unionSys.Ins.theUinion.union.icon_id).icon_sprite;
		}

		JoinInCondition = unionSys.Ins.theUinion.union.condition.condition;
		JoinLevel = unionSys.Ins.theUinion.union.condition.param;
		
		// CheckTitle is indexed by the condition, which the arrows keep between 0 and 2, so the
		// table needs at least three entries.
		CheckTitle.text = UIStringMag.inst.CheckTitle [JoinInCondition];
		CheckMinLevel.text = JoinLevel.ToString ();
	}

	/// <summary>
	/// Opens the icon picker over the settings panel; InitUnionSetPanel has already built its
	/// tiles.
	/// </summary>
	private void ChangeUnionImg ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);

		ChangeImgsPanel.SetActive (true);
		ChangeImgsTween.onFinished = null;
		ChangeImgsTween.Play (true);
		ChangeImgsTween.Reset ();
	}
	
	/// <summary>
	/// The first call creates one tile per icon in dic_icon, storing the icon_id in each tile's
	/// lgUnionImgEvent; later calls only bind the existing tiles to SetUnionImgCallback again.
	/// Icons added to the table after the first call get no tile.
	/// </summary>
	private void InitUnionImg ()
	{
		if (Imgs.Count != 0)
		{
			for (int i=0; i<Imgs.Count; i++)
			{
				Imgs[i].GetComponent<lgUnionImgEvent>().SetFun(this.gameObject,"SetUnionImgCallback");
			}
		}
		if (Imgs.Count == 0)
		{
			foreach (unionIconData icon in unionCfgDB.Ins.dic_icon.Values)
			{
				GameObject Head = Instantiate (ImgPrefab) as GameObject;
				Head.transform.parent = ImgsGrid.transform;
				Head.transform.localPosition = Vector3.zero;
				Head.transform.localScale = Vector3.one;
				Head.AddComponent<lgUnionImgEvent>().SetUnionImgid(icon.icon_id);
				Head.GetComponent<lgUnionImgEvent>().SetFun(this.gameObject,"SetUnionImgCallback");

				Head.GetComponent<InventoryItemEvent> ().SetEqupItem (icon.icon_atlas, icon.icon_sprite);
				Head.GetComponent<InventoryItemEvent> ().Skin_Quality.spriteName = "UI_Icon_ClanFrame";
				
				Imgs.Add(Head);
			}
		}
	}

	private void CloseUnionImgsPanel ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		ChangeImgsTween.onFinished = CloseUnionImgsPanelCallback;
		ChangeImgsTween.Play (false);
		ChangeImgsTween.Reset ();
	}
	
	void CloseUnionImgsPanelCallback (UITweener tween)
	{
		ChangeImgsPanel.SetActive (false);
	}
	
	/// <summary>
	/// Tile pick: previews the icon, records its id in UnionImgID and closes the picker; the union
	/// changes only when ConfirmChangeSet sends it.
	/// </summary>
	void SetUnionImgCallback (int _ImgId)
	{
		UnionImg.atlas = lgAtlasMag.inst.GetThisAtlas(unionCfgDB.Ins.get_icon (_ImgId).icon_atlas);
		UnionImg.spriteName = unionCfgDB.Ins.get_icon (_ImgId).icon_sprite;
		UnionImgID = _ImgId;
		CloseUnionImgsPanel ();
	}

	/// <summary>
	/// Steps the condition down, stopping at 0; at 0 the click only plays the sound.
	/// </summary>
	private void CheckLeftPage ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		if (JoinInCondition > 0)
		{
			JoinInCondition--;
			CheckTitle.text = UIStringMag.inst.CheckTitle [JoinInCondition];
		}
		else
		{
			return;
		}
	}
	
	/// <summary>
	/// Steps the condition up, stopping at 2, the last index the title table is read at.
	/// </summary>
	private void CheckRightPage ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		if (JoinInCondition < 2)
		{
			JoinInCondition++;
			CheckTitle.text = UIStringMag.inst.CheckTitle [JoinInCondition];
		}
		else
		{
			return;
		}
	}
	
	/// <summary>
	/// Lowers the minimum level but not below UnionCfg.join_lvl: with join_lvl 10 and JoinLevel 11
	/// one press gives 10 and further presses change nothing. Unlike the other buttons, no sound is
	/// played.
	/// </summary>
	private void LevelLeftPage ()
	{
		if (JoinLevel > UnionCfg.join_lvl)
		{
			JoinLevel--;
			CheckMinLevel.text = JoinLevel.ToString ();
		}
	}
	
	/// <summary>
	/// Raises the minimum level up to 99; at 98 one press gives 99, and after that presses change
	/// nothing.
	/// </summary>
	private void LevelRightPage ()
	{
		if (JoinLevel < 99)
		{
			JoinLevel++;
			CheckMinLevel.text = JoinLevel.ToString ();
		}
	}

	/// <summary>
	/// 确定设置军团
	/// </summary>
	private void ConfirmChangeSet ()
	{
		// Packs the edited condition and level into a new unionCondition and sends it with the
		// chosen icon id.
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);

		unionCondition myCondition=new unionCondition();
		myCondition.condition=JoinInCondition;
		myCondition.param=JoinLevel;

		unionSys.Ins.ask_modify_union(UnionImgID,myCondition);
	}

	/// <summary>
	/// Settings reply handler: redraws the main icon from the union data rather than from
	/// UnionImgID, so it shows what the server stored, then closes the settings panel.
	/// </summary>
	public void AfterChangeSetUpdateUI ()
	{
		UnionImgMain.atlas = lgAtlasMag.inst.GetThisAtlas(unionSys.Ins.theUinion.union.Icon.icon_atlas);
		UnionImgMain.spriteName = unionSys.Ins.theUinion.union.Icon.icon_sprite;
		CloseUnionSetPanel ();
	}
	
	private void CloseUnionSetPanel ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		UnionSetTween.onFinished = CloseUnionSetCallback;
		UnionSetTween.Play (false);
		UnionSetTween.Reset ();
	}
	
	void CloseUnionSetCallback (UITweener tween)
	{
		UnionSetPanel.SetActive (false);
	}
	#endregion
	#endregion
	#region 军团副本
	/// <summary>
	/// Dungeon clicks are handed to the lgClanDungeonMag on PopInformationWindow's ClanDungeon
	/// object.
	/// </summary>
	private void OpenFuben ()
	{
		PopInformationWindow.ins.ClanDungeon.GetComponent<lgClanDungeonMag>().OpenFubenPanel();
	}
	
	/// <summary>
	/// Draws a dungeon view from the map entry for unionSys.Ins.FunbeBossId: rewards, team heads,
	/// name, description, refresh count, boss level and refresher name. It also resets the captain
	/// picker to closed.
	/// </summary>
	private void InitFuben ()
	{
		mapBaseInfo mb=mapBaseDB.Ins.getMapBaseInfo(unionSys.Ins.FunbeBossId);
		GetReward (mb.reward);
		ShowCombatBabyHead ();
		OpenCaptionUI = false;
		BigBox.SetActive (false);

		UnionDescrip.text=string.Empty;
		if(UnionFunbenName)
		{
			UnionFunbenName.text=mb.Name;
		}
		// Appends the describe characters from index 10 to the end one by one; a describe of 10 or
		// fewer characters leaves the text empty.
		for(int i=10;i<mb.describe.Length;i++)
		{
			UnionDescrip.text+=mb.describe[i];
		}
		FubenLeftTime.text=unionSys.Ins.theUinion.fb.boss_refresh_times.ToString()+UIStringMag.inst.str_cishu;


		// The boss level label is set only when a Boss_Head object exists.
		if(Boss_Head!=null)
		{
			Boss_Head.GetComponent<lgHeroCardMag>().Hero_Lv.text="Lv."+unionSys.Ins.theUinion.fb.boss_lvl.ToString();
		}

		// A null or empty refresher name shows the UnionBossNoReflash text instead.
		if(unionSys.Ins.theUinion.fb.boss_reflash_name==string.Empty || unionSys.Ins.theUinion.fb.boss_reflash_name==null)
		{
			ReflashPlayer.text=UIStringMag.inst.UnionBossNoReflash;
		}
		else
		{
			ReflashPlayer.text=unionSys.Ins.theUinion.fb.boss_reflash_name;
		}
	}

	/// <summary>
	/// Shows a two-line dialog with the config's boss_refresh_price; FuncAddTime sends the request
	/// only if the dialog calls it back.
	/// </summary>
	private void AddTime ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		NewNoticeMsg.Ins.popNotice9Panel (UIStringMag.inst.UnioncAddFunbTimeLine1, UIStringMag.inst.UnioncAddFunbTimeLine2, UnionCfg.boss_refresh_price, FuncAddTime);
	}

	private void FuncAddTime ()
	{
		unionSys.Ins.ask_add_union_fb_times();
	}

	/// <summary>
	/// 添加挑战军团副本次数后界面展示的刷新.
	/// </summary>
	public void AfterAddTimeUpdateUI ()
	{
		// Reply handler for added attempts: redraws the count and the refresher name as InitFuben
		// does, then shows a notice.
		FubenLeftTime.text=unionSys.Ins.theUinion.fb.boss_refresh_times.ToString()+UIStringMag.inst.str_cishu;
		if(unionSys.Ins.theUinion.fb.boss_reflash_name==string.Empty || unionSys.Ins.theUinion.fb.boss_reflash_name==null)
		{
			ReflashPlayer.text=UIStringMag.inst.UnionBossNoReflash;
		}
		else
		{
			ReflashPlayer.text=unionSys.Ins.theUinion.fb.boss_reflash_name;
		}
		NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.UnionAddFubenTime,0);
	}

	/// <summary>
	/// Starts the union battle with argument 1 only while boss_refresh_times is above zero;
	/// otherwise a notice is shown by key.
	/// </summary>
	private void Challenge ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		if(unionSys.Ins.theUinion.fb.boss_refresh_times>0)
		{
			unionSys.Ins.ask_union_battle_start(1);
		}
		else
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab("DT139",0);
		}	
	}

	/// <summary>
	/// Closes the dungeon view with the reverse tween; CloseFubenCallback deactivates it.
	/// </summary>
	private void CloseFubenPanel ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		UnionFunbenTween.onFinished = CloseFubenCallback;
		UnionFunbenTween.Play (false);
		UnionFunbenTween.Reset ();
	}
	
	void CloseFubenCallback (UITweener tween)
	{
		UnionFubenPanel.SetActive (false);
	}
	#endregion
	#region 军团膜拜大神
	/// <summary>
	/// Opens the worship-reward panel; the first open wires its claim and close buttons.
	/// </summary>
	private void OpenLike_Big_God ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		if (Like_Big_GodButtonInit == false)
		{
			Like_Big_GodButtonInit = true;
			
			GetLike_Big_GodGoldButton.AddComponent<UIButtonMessage>().target=this.gameObject;
			GetLike_Big_GodGoldButton.GetComponent<UIButtonMessage>().functionName="GetLike_Big_GodGold";
			GetLike_Big_GodGoldButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
			
			CloseLike_Big_GodPanelButton.AddComponent<UIButtonMessage>().target=this.gameObject;
			CloseLike_Big_GodPanelButton.GetComponent<UIButtonMessage>().functionName="CloseLike_Big_GodPanel";
			CloseLike_Big_GodPanelButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
			
			Like_Big_GodPanel.AddComponent<UIButtonMessage>().target=this.gameObject;
			Like_Big_GodPanel.GetComponent<UIButtonMessage>().functionName="CloseLike_Big_GodPanel";
			Like_Big_GodPanel.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
		}
		// The collected worship total and the remaining worship count are read once here, at open
		// time, and are not refreshed while the panel stays open.
		Like_Big_GodGoldNum.text=unionSys.Ins.theUinion.total_mb.ToString();
		Like_Big_GodTimeNum.text=unionSys.Ins.theUinion.mb_times.ToString();

		Like_Big_GodPanel.SetActive(true);
		Like_Big_GodTween.onFinished=null;
		Like_Big_GodTween.Play(true);
		Like_Big_GodTween.Reset();
		
	}

	/// <summary>
	/// Claims the worship reward only when total_mb is above zero; otherwise a notice is shown and
	/// the panel closes.
	/// </summary>
	private void GetLike_Big_GodGold ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		if(unionSys.Ins.theUinion.total_mb>0)
		{
			unionSys.Ins.ask_get_worship_rwd();//请求军团膜拜
		}
		else
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab("DT160",0);	
			CloseLike_Big_GodPanel();
		}
	}

	/// <summary>
	/// Claim reply handler: closes the panel.
	/// </summary>
	public void AfterGetLike_Big_Gold()
	{
		CloseLike_Big_GodPanel();
	}
	
	private void CloseLike_Big_GodPanel ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		Like_Big_GodTween.onFinished = CloseLike_Big_GodCallback;
		Like_Big_GodTween.Play (false);
		Like_Big_GodTween.Reset ();
	}
	
	void CloseLike_Big_GodCallback (UITweener tween)
	{
		Like_Big_GodPanel.SetActive (false);
	}
	#endregion
	/// <summary>
	/// 打开军团商店
	/// </summary>
	private void OpenUnionShop ()
	{
		// Opens the union mall through UIIndexPanelLogic when it exists, then calls
		// ClosePanelCallback directly, so the window vanishes at once without its close tween; the
		// window closes even when the mall could not be opened.
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		if (UIIndexPanelLogic.Ins != null)
			UIIndexPanelLogic.Ins.OpenSomeShop (MallType_.GonghuiMall);
		
		ClosePanelCallback (null);
	}
	
	#region 成员信息

	/// <summary>
	/// Shows the card of a member with add-friend, worship and fight actions; a tap on the player's
	/// own row does nothing. Wiring and atlas caching happen on the first open, and PlayerId
	/// records the member for the actions until the card closes.
	/// </summary>
	void OpenMemberInfo (int _PlayerId)
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		
		if (MemberInfoButtonInit == false)
		{
			MemberInfoButtonInit = true;
			
			AddFriendButton.AddComponent<UIButtonMessage>().target=this.gameObject;
			AddFriendButton.GetComponent<UIButtonMessage>().functionName="AddFriend";
			AddFriendButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
			
			Like_GodButton.AddComponent<UIButtonMessage>().target=this.gameObject;
			Like_GodButton.GetComponent<UIButtonMessage>().functionName="Do_Like_God";
			Like_GodButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
			
			FightButton.AddComponent<UIButtonMessage>().target=this.gameObject;
			FightButton.GetComponent<UIButtonMessage>().functionName="Fight";
			FightButton.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
			
			CloseMemberInfoPanelButtn.AddComponent<UIButtonMessage>().target=this.gameObject;
			CloseMemberInfoPanelButtn.GetComponent<UIButtonMessage>().functionName="CloseMemberPanel";
			CloseMemberInfoPanelButtn.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
			
			MemberInfoPanel.AddComponent<UIButtonMessage>().target=this.gameObject;
			MemberInfoPanel.GetComponent<UIButtonMessage>().functionName="CloseMemberPanel";
			MemberInfoPanel.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
			
			
			CommonAtlas = Like_GodButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas;
			GrayAtlas = lgAtlasMag.transGrayAtlas (Like_GodButton.transform.FindChild ("BG").GetComponent<UISprite> ().atlas);			
		}

		if (dotaClient.Ins.theMe.world_id != _PlayerId)
		{
			PlayerId=_PlayerId;
			unionMember mb;
			mb = GetTheMember (PlayerId);

			// Worship is offered only toward a member whose level is at least the player's: a
			// level 30 player sees it grayed for a level 25 member and active for level 30 or
			// higher.
			if(dotaClient.Ins.theMe.lvl>mb.lvl)
			{
				Like_GodButton.transform.GetComponent<BoxCollider>().enabled=false;
				Like_GodButton.transform.FindChild("BG").GetComponent<UISprite>().atlas=GrayAtlas;
				Like_GodButton.transform.FindChild("Label").GetComponent<UILabel>().text="[9c9c9c]"+UIStringMag.inst.UnionLikeGod;
			}
			else
			{
				Like_GodButton.transform.GetComponent<BoxCollider>().enabled=true;
				Like_GodButton.transform.FindChild("BG").GetComponent<UISprite>().atlas=CommonAtlas;
				Like_GodButton.transform.FindChild("Label").GetComponent<UILabel>().text=UIStringMag.inst.UnionLikeGod;	
			}

			string temp = string.Empty;
			if (mb.job == 1)	//战士
			{
				temp = UIStringMag.inst.Fighter;	
			}
			else if (mb.job == 3)	//射手
			{
				temp = UIStringMag.inst.Shoter;
			}
			else if (mb.job == 2)	//法师
			{
				temp = UIStringMag.inst.Wizar;
			}
			string HeroQuality_FG = equipDefine.HeroQuality_Head_BG_Edge [0];
			string HeroQuality_FG_Color = equipDefine.HeroQuality_Head_BG_Edge [mb.quality];//品质底框
			string HeroQuality_BG = equipDefine.HeroQuality_Head_Bottom [0];
			string HeroQuality_BG_Color = equipDefine.HeroQuality_Head_Bottom [mb.quality];//品质前框
			// A single head is created for the card and redrawn for every member shown.
			if (MemberHead == null)
			{
				GameObject Head = Instantiate (MemberHeadPrefab) as GameObject;
				Head.transform.parent = MemberHeadGrid.transform;
				Head.transform.localPosition = Vector3.zero;
				Head.transform.localScale = Vector3.one;
				MemberHead = Head;
			}
			MemberHead.GetComponent<lgHeroCardMag> ().HeroBg.atlas = lgAtlasMag.inst.GetThisAtlas ("UI_Icon_Headpic");	//职业背景头像
			MemberHead.GetComponent<lgHeroCardMag> ().HeroBg.spriteName = temp;	//连接UI类型
			MemberHead.GetComponent<lgHeroCardMag> ().HeroQualityFG.atlas = lgAtlasMag.inst.GetThisAtlas (HeroQuality_FG);
			MemberHead.GetComponent<lgHeroCardMag> ().HeroQualityFG.spriteName = HeroQuality_FG_Color;
			MemberHead.GetComponent<lgHeroCardMag> ().HeroQualityBG.atlas = lgAtlasMag.inst.GetThisAtlas (HeroQuality_BG);
			MemberHead.GetComponent<lgHeroCardMag> ().HeroQualityBG.spriteName = HeroQuality_BG_Color;	//设置颜色
			MemberHead.GetComponent<lgHeroCardMag> ().SetStars (mb.star);	//星星
			MemberHead.GetComponent<lgHeroCardMag> ().Hero_Lv.text = "Lv." + mb.lvl; //等级
			MemberName.text = mb.name;

			MemberInfoPanel.SetActive (true);
			MemberInfoTween.onFinished=null;
			MemberInfoTween.Play (true);
			MemberInfoTween.Reset ();
			mb = null;
		}
		else
		{
			
		}
	}
	
	/// <summary>
	/// Sends a friend invite for the card's member and starts the loading indicator; with PlayerId
	/// at -1 the click does nothing, and the player's own id gets a notice instead.
	/// </summary>
	private void AddFriend ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		if (PlayerId != -1)
		{
			if (dotaClient.Ins.theMe.world_id != PlayerId)	//不是自己
			{
				friendMgr.Ins.ask_inviteFriend (PlayerId);
				Loading.Ins.StartLoading ();
			}
			else
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab ("DT65",0);
			}
		}
	}
	
    /// <summary>
	/// 膜拜军团成员  Do_Like_God
	/// </summary>
	private void Do_Like_God ()
	{
		// Worship from the card, with the same mb_times gate as Do_Like_God_Fater.
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		if (PlayerId != -1)
		{
			if(unionSys.Ins.theUinion.mb_times>0)
			{
				unionSys.Ins.ask_worship_union_member(PlayerId);//请求点赞
			}
			else
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT158",0);
			}
		}
	}

	/// <summary>
	/// Registers this object and "FunFight" as worldPlayerMgr's callback, then asks for the
	/// member's data; the battle starts in FunFight when that data arrives.
	/// </summary>
	void Fight ()
	{	
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		worldPlayerMgr.Ins.CB_Obj = this.gameObject;
		worldPlayerMgr.Ins.CB_Fun = "FunFight";
		worldPlayerMgr.Ins.ask_world_player_info(PlayerId);
	}

	/// <summary>
	/// Clears the callback first so later replies no longer reach this panel, then switches the
	/// main state to fightState and loads the map named by arenaSys.Ins.FightFriendmapID.
	/// </summary>
	void FunFight (pkPlayer _Pkplayer)
	{
		//worldPlayer 响应事件回调
		worldPlayerMgr.Ins.CB_Obj = null;
		worldPlayerMgr.Ins.CB_Fun = string.Empty;
		
		dotaClient.Ins.ComeFrom=1;
		dotaClient.Ins.mainState.changeState ("fightState");
		mapBaseInfo temp = mapBaseDB.Ins.getMapBaseInfo (arenaSys.Ins.FightFriendmapID);	//演习交手地图
		GameObject o = GameObject.Find ("MainGameLogic");
		if (o)
		{
			// Mode, opponent and then scene are sent in that order, so the scene loads with both
			// already set; DontRequireReceiver keeps a missing handler from raising an error, and
			// if MainGameLogic is not found nothing is sent.
			o.SendMessage ("SetDuType", 7, SendMessageOptions.DontRequireReceiver);
			o.SendMessage ("SetPKRole", _Pkplayer, SendMessageOptions.DontRequireReceiver);
			o.SendMessage ("loadBattleScene", temp, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Worship reply handler: shows the success notice and closes the card.
	/// </summary>
	public void AfterChoseMemberInfoUpdateUI ()
	{
		NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.UnionLikeGodSuccess,0);
		CloseMemberPanel ();
	}

	private void CloseMemberPanel ()
	{
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		MemberInfoTween.onFinished = CloseMemberCallback;
		MemberInfoTween.Play (false);
		MemberInfoTween.Reset ();
	}
	
	/// <summary>
	/// PlayerId is reset here, after the tween ends, so the card's buttons keep their target while
	/// it is still visible.
	/// </summary>
	void CloseMemberCallback (UITweener tween)
	{
		MemberInfoPanel.SetActive (false);
		PlayerId = -1;
	}
	#endregion

	/// <summary>
	/// Drops the static handle so no caller reaches a destroyed panel through Ins.
	/// </summary>
	void OnDestroy ()
	{
		Ins = null;
	}

	#region 关闭军团 UI
	/// <summary>
	/// Relogin path: forgets the player's entry and closes the window with the tween.
	/// </summary>
	public void re_login_game ()
	{
		The_Me_Member = null;
		ClosePanel ();
		IsOpen = false;
	}

	/// <summary>
	/// Plays the scale tween backwards and leaves deactivation to ClosePanelCallback; IsOpen drops
	/// at once so ComeInfoUnion stops redrawing during the animation.
	/// </summary>
	public void ClosePanel()
	{	
		
		SoundMag.Ins.Play ("BUI1", false, PlayType.PT_Effect);
		IsOpen=false;
		this.gameObject.GetComponent<TweenScale>().onFinished=ClosePanelCallback;
		this.gameObject.GetComponent<TweenScale>().Play(false);
		this.gameObject.GetComponent<TweenScale>().Reset();
	}
	
	/// <summary>
	/// Deactivates the window and also the UnionFahter object on PopInformationWindow;
	/// OpenUnionShop calls it directly with null to skip the tween.
	/// </summary>
	void ClosePanelCallback(UITweener Tween)
	{
		this.gameObject.SetActive(false);
		IsOpen=false;
		PopInformationWindow.ins.UnionFahter.SetActive(false);
	}
	#endregion



	#region 设置队长
	/// <summary>
	/// Draws the team row. Slot 0 shows the player; later slots show the non-null entries of
	/// teamMgr's fight list from its index 1 on, packed to the left. Highlights are cleared first,
	/// and five heads are made once, each sending its own click to itself as SetCaption, while
	/// SetCaptionFunc routes the pick back to SetThisCaption.
	/// </summary>
	void ShowCombatBabyHead()
	{
		for(int i=0;i<pivots.Length;i++)
		{
			pivots[i].enabled=false;
		}

		if(CombatBabyHeadList.Count==0)
		{
			// Needs at least five FubenBabysHead slots, each with a "Hero0" child to hold the
			// head.
			for(int i=0;i<5;i++)
			{
				GameObject Item=Instantiate(CombatHeadPrefab) as GameObject;
				Item.transform.parent=FubenBabysHead[i].transform.FindChild("Hero0");
				Item.transform.localPosition=Vector3.zero;
				Item.transform.localScale=Vector3.one;
				Item.GetComponent<lgHeroCardMag> ().SetCaptionFunc (this.gameObject, "SetThisCaption");
				Item.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
				Item.GetComponent<UIButtonMessage>().functionName="SetCaption";
				Item.GetComponent<UIButtonMessage>().target=Item;
				Item.GetComponent<BoxCollider>().enabled=true;
				
				CombatBabyHeadList.Add(Item);
			}
		}

		for(int i=0;i<FubenBabysHead.Count;i++)
		{
			FubenBabysHead[i].transform.FindChild("Hero0").FindChild("IMG_Leader").gameObject.SetActive(false);
			FubenBabysHead[i].transform.FindChild("ExpLine_Hero1").gameObject.SetActive(false);
		}
		// Copied into a local list; its entry 0 is not drawn, since slot 0 shows
		// dotaClient.Ins.theMe.
		List<normalRoleBase> _childBaby=new List<normalRoleBase>();
		_childBaby.AddRange(teamMgr.Ins.get_fight_babys());

		// Heads 1 to 4 start hidden, so slots without a baby stay empty.
		for(int i=1;i<CombatBabyHeadList.Count;i++)
		{
			CombatBabyHeadList[i].SetActive(false);
		}

		CombatBabyHeadList[0].SetActive(true);
		CombatBabyHeadList[0].GetComponent<lgHeroCardMag> ().InitTouxiang (dotaClient.Ins.theMe, false, true);
		FubenBabysHead [0].transform.FindChild ("ExpLine_Hero1").gameObject.SetActive (true);
		// The bar fraction is current exp over the exp needed for the current level: 150 of 600
		// gives 0.25.
		FubenBabysHead [0].transform.FindChild ("ExpLine_Hero1").GetComponent<UISlider> ().sliderValue = (float)dotaClient.Ins.theMe.exp / (float)roleDataDB.Ins.getLvl_needExp (dotaClient.Ins.theMe.lvl);
		
		FubenBabysHead[0].transform.FindChild("Hero0").FindChild("IMG_Leader").gameObject.SetActive(dotaClient.Ins.theMe.isCaptain);
		
		int j = 1;
		// j是指临时英雄在直接排列的队伍中的位置
		int num=1;
		//表示第几个出战宝宝	
		for (;j<_childBaby.Count;j++) {		
			// num advances only on non-null entries, so a list [x, A, null, B] fills slots 1 and 2
			// with A and B and leaves slots 3 and 4 hidden.
			if (_childBaby[j] != null) {
				CombatBabyHeadList[num].SetActive(true);
				
				CombatBabyHeadList[num].GetComponent<lgHeroCardMag> ().InitTouxiang (_childBaby[j], false, true);
				FubenBabysHead[num].transform.FindChild("Hero0").FindChild("IMG_Leader").gameObject.SetActive(_childBaby[j].isCaptain);

                FubenBabysHead[num].transform.FindChild("ExpLine_Hero1").gameObject.SetActive(true);
                FubenBabysHead[num].transform.FindChild("ExpLine_Hero1").GetComponent<UISlider>().sliderValue = (float)_childBaby[j].exp / (float)roleDataDB.Ins.getLvl_needExp(_childBaby[j].lvl);
				
				++num;

			}
		}
	}

	/// <summary>
	/// Toggles the captain picker, which needs at least two visible heads, the player plus one;
	/// otherwise a notice explains it cannot be set. Opening highlights and enables every visible
	/// head except the current captain and turns the button label to cancelCaption; closing turns
	/// off all highlights and head colliders and restores the label.
	/// </summary>
	void OpenSetCaptionUI()
	{
		int _BabyCount=0;
		for(int i=0;i<CombatBabyHeadList.Count;i++)
		{
			if(CombatBabyHeadList[i].activeInHierarchy)
			{
				++_BabyCount;
			}
		}

		if(_BabyCount>=2)
		{
			if(!OpenCaptionUI)
			{
				OpenCaptionUI=true;
				BigBox.SetActive(true);
				SetcaptionButton.transform.FindChild("Label").GetComponent<UILabel>().text=UIStringMag.inst.cancelCaption;
				for(int i=0;i<pivots.Length;i++)
				{
					pivots[i].enabled=false;
				}
				for(int i=0;i<CombatBabyHeadList.Count;i++)
				{
					if(CombatBabyHeadList[i].activeInHierarchy)
					{
						pivots[i].enabled=true;
						CombatBabyHeadList[i].GetComponent<BoxCollider>().enabled=true;
						// The current captain stays unpickable, so any pick moves the captain to
						// another head.
						if(CombatBabyHeadList[i].GetComponent<lgHeroCardMag>().BabyInfo.isCaptain)
						{
							pivots[i].enabled=false;
							CombatBabyHeadList[i].GetComponent<BoxCollider>().enabled=false;
						}
					}
				}
			}
			else
			{
				OpenCaptionUI=false;
				BigBox.SetActive(false);
				SetcaptionButton.transform.FindChild("Label").GetComponent<UILabel>().text=UIStringMag.inst.setCaption;
				for(int i=0;i<pivots.Length;i++)
				{
					pivots[i].enabled=false;
				}
				for(int i=0;i<CombatBabyHeadList.Count;i++)
				{
					// Colliders go off when the picker closes, so taps on heads do nothing until
					// it is reopened.
					CombatBabyHeadList[i].GetComponent<BoxCollider>().enabled=false;
				}
			}
		}
		else
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.cantnotSetCaption,0);
		}
	}
	/// <summary>
	/// Hides the picker and its highlights but leaves head colliders and the button label as they
	/// are.
	/// </summary>
	void CloseSetCaptionUI()
	{
		OpenCaptionUI=false;
		BigBox.SetActive(false);
		for(int i=0;i<pivots.Length;i++)
		{
			pivots[i].enabled=false;
		}
	}
	/// <summary>
	/// Pick handler from a head: acts only while the picker is open and the baby is not null, and
	/// registers SetCaptionUpdateUI as teamMgr's callback before sending the request.
	/// </summary>
	void SetThisCaption(normalRoleBase tempbaby)
	{
		if(OpenCaptionUI&&tempbaby!=null)
		{
			teamMgr.Ins.CB_obj=this.gameObject;
			teamMgr.Ins.CB_fun="SetCaptionUpdateUI";
			teamMgr.Ins.ask_set_captain(tempbaby);
		}
	}
	/// <summary>
	/// Captain reply handler: closes the picker, restores the label, shows a notice and clears the
	/// teamMgr callback.
	/// </summary>
	void SetCaptionUpdateUI()
	{
		OpenCaptionUI=false;
		BigBox.SetActive(false);
		SetcaptionButton.transform.FindChild("Label").GetComponent<UILabel>().text=UIStringMag.inst.setCaption;
		NoticeMsg.Ins.CallNoticeMsg1Prefab("DT106",0);
		teamMgr.Ins.CB_obj=null;
		teamMgr.Ins.CB_fun=string.Empty;
		
		for(int i=0;i<pivots.Length;i++)
		{
			pivots[i].enabled=false;
		}
		// Redraws the leader marks from each visible head's BabyInfo.isCaptain, so the mark
		// follows whatever the team data now reports rather than the pick itself.
		for(int i=0;i<CombatBabyHeadList.Count;i++)
		{
			FubenBabysHead[i].transform.FindChild("Hero0").FindChild("IMG_Leader").gameObject.SetActive(false);
			if(CombatBabyHeadList[i].activeInHierarchy&&CombatBabyHeadList[i].GetComponent<lgHeroCardMag>().BabyInfo.isCaptain)
			{
				FubenBabysHead[i].transform.FindChild("Hero0").FindChild("IMG_Leader").gameObject.SetActive(true);
			}
		}
	}
	#endregion

	#region 全局公用函数方法
	/// <summary>
	/// 获得奖励.
	/// </summary>
	void GetReward(string _rewardString)
	{
		// Parses the reward string into a rewardContent and rebuilds the reward grid from it.
		rewardContent myrc=new rewardContent();
		myrc.init(_rewardString);
		if(myrc!=null)
		{
			// Old icons go first, then one icon is added per entry of souls, babies, god equips,
			// resources and items, in that order. Each frame uses element 0 of its quality table
			// as atlas and the entry's quality as sprite index, and each icon gets a
			// UIOnPressEvent for its detail popup.
			ClearRewarditem();
			if(myrc.list_soul.Count!=0)
			{
				for(int i=0;i<myrc.list_soul.Count;i++)
				{
					GameObject Item=Instantiate(RwardPrefab) as GameObject;
					Item.GetComponent<InventoryItemEvent>()
						.Skin_Quality.atlas=lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
					Item.GetComponent<InventoryItemEvent>()
						.Skin_Quality.spriteName = equipDefine.SoulQuality_Head_Edge [myrc.list_soul[i].item_data.quality];
					Item.GetComponent<InventoryItemEvent>()
						.Skin_QualityBG.atlas=lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
					Item.GetComponent<InventoryItemEvent>()
						.Skin_QualityBG.spriteName = equipDefine.SoulQuality_Head_Bottom [myrc.list_soul[i].item_data.quality];
					
					
					
					Item.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>()
						.atlas=lgAtlasMag.inst.GetThisAtlas (myrc.list_soul [i].item_data.icon_atlas);
					Item.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>()
						.spriteName=myrc.list_soul[i].item_data.icon_spriteName;
					
					Item.AddComponent<UIOnPressEvent>().SetItem(Item,myrc.list_soul[i].item_data);
					Item.transform.parent = RwardGrid.transform;
					Item.transform.localPosition = Vector3.zero;
					Item.transform.localScale = Vector3.one;
					Rewards.Add(Item);
				}
			}
			if(myrc.list_thisBaby.Count!=0)
			{
				for(int i=0;i<myrc.list_thisBaby.Count;i++) 
				{
					GameObject Item=Instantiate(RwardPrefab) as GameObject;
					Item.GetComponent<InventoryItemEvent>()
						.Skin_Quality.atlas=lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Edge[0]);
					Item.GetComponent<InventoryItemEvent>()
						.Skin_Quality.spriteName = equipDefine.HeroQuality_Head_Edge [myrc.list_thisBaby[i].prop.quality];
					Item.GetComponent<InventoryItemEvent>()
						.Skin_QualityBG.atlas=lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Bottom[0]);
					Item.GetComponent<InventoryItemEvent>()
						.Skin_QualityBG.spriteName = equipDefine.HeroQuality_Head_Bottom [myrc.list_thisBaby[i].prop.quality];
					
					Item.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>()
						.atlas=lgAtlasMag.inst.GetThisAtlas (myrc.list_thisBaby [i].prop.icon_atlas);
					Item.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>()
						.spriteName=myrc.list_thisBaby[i].prop.icon_spriteName;
					
					Item.AddComponent<UIOnPressEvent>().SetItem(Item,myrc.list_thisBaby[i]);
					Item.transform.parent = RwardGrid.transform;
					Item.transform.localPosition = Vector3.zero;
					Item.transform.localScale = Vector3.one;
					Rewards.Add(Item);
				}
			}
			if(myrc.list_thisGodEquip.Count!=0)
			{
				for(int i=0;i<myrc.list_thisGodEquip.Count;i++)
				{
					GameObject Item=Instantiate(RwardPrefab) as GameObject;
					Item.GetComponent<InventoryItemEvent>()
						.Skin_Quality.atlas=lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
					Item.GetComponent<InventoryItemEvent>()
						.Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge [myrc.list_thisGodEquip[i].quality];
						
					Item.GetComponent<InventoryItemEvent>()
						.Skin_QualityBG.atlas=lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
					Item.GetComponent<InventoryItemEvent>()
						.Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom [myrc.list_thisGodEquip[i].quality];
					
					Item.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>()
						.atlas=lgAtlasMag.inst.GetThisAtlas (myrc.list_thisGodEquip [i].icon_atlas);
					Item.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>()
						.spriteName=myrc.list_thisGodEquip[i].icon_spriteName;
					
					// God-equip and item icons ask their press popup to appear at the top.
					Item.AddComponent<UIOnPressEvent>().SetItem(Item,myrc.list_thisGodEquip[i],UIOnPressPopPanel.DisplayPosition.TOP);
					Item.transform.parent = RwardGrid.transform;
					Item.transform.localPosition = Vector3.zero;
					Item.transform.localScale = Vector3.one;
					Rewards.Add(Item);
				}
			}
			if(myrc.itemResourceList.Count!=0)
			{
				for(int i=0;i<myrc.itemResourceList.Count;i++)
				{
					GameObject Item=Instantiate(RwardPrefab) as GameObject;
					InventoryItemEvent TempIvt=Item.GetComponent<InventoryItemEvent>();
					int Quality_Id = myrc.itemResourceList[i].item_data.quality;
					// Resource items of type 5 use the soul frame tables; every other type uses
					// the inventory tables.
					if (myrc.itemResourceList [i].item_data.type == 5)
					{	//魂魄
						TempIvt.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas (equipDefine.SoulQuality_Head_Edge [0]);
						TempIvt.Skin_Quality.spriteName = equipDefine.SoulQuality_Head_Edge [Quality_Id];
						TempIvt.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas (equipDefine.SoulQuality_Head_Bottom [0]);
						TempIvt.Skin_QualityBG.spriteName = equipDefine.SoulQuality_Head_Bottom [Quality_Id];
					}
					else
					{
						TempIvt.Skin_Quality.atlas= lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
						TempIvt.Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge [Quality_Id];
						TempIvt.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
						TempIvt.Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom [Quality_Id];
					}
					TempIvt.EqupItem.GetComponent<UISprite>().atlas= lgAtlasMag.inst.GetThisAtlas (myrc.itemResourceList [i].item_data.icon_atlas);
					TempIvt.EqupItem.GetComponent<UISprite>().spriteName=myrc.itemResourceList[i].item_data.icon_spriteName;
						
					Item.AddComponent<UIOnPressEvent>().SetItem(Item,myrc.itemResourceList[i].item_data);
					Item.transform.parent = RwardGrid.transform;
					Item.transform.localPosition = Vector3.zero;
					Item.transform.localScale = Vector3.one;
					Rewards.Add(Item);
				}
			}
			if(myrc.itemList.Count!=0)
			{
				for(int i=0;i<myrc.itemList.Count;i++)
				{
					GameObject Item=Instantiate(RwardPrefab) as GameObject;
					Item.GetComponent<InventoryItemEvent>()
						.Skin_Quality.atlas= lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
					Item.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge [myrc.itemList [i].item_data.itemRef.quality];
					Item.GetComponent<InventoryItemEvent>()
						.Skin_QualityBG.atlas= lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
					Item.GetComponent<InventoryItemEvent>().Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom [myrc.itemList [i].item_data.itemRef.quality];
					Item.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>()
						.atlas= lgAtlasMag.inst.GetThisAtlas(myrc.itemList [i].item_data.itemRef.icon_atlas);
					Item.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>()
						.spriteName=myrc.itemList [i].item_data.itemRef.icon_spriteName;
						
					Item.AddComponent<UIOnPressEvent>().SetItem(Item,myrc.itemList[i].item_data.itemRef,UIOnPressPopPanel.DisplayPosition.TOP);
					Item.transform.parent = RwardGrid.transform;
					Item.transform.localPosition = Vector3.zero;
					Item.transform.localScale = Vector3.one;
					Rewards.Add(Item);
				}
			}
			// One layout pass after all icons are added.
			RwardGrid.GetComponent<UIGrid>().repositionNow=true; 
		}
		myrc=null;
	}
	/// <summary>
	/// 清除奖励
	/// </summary>
	void ClearRewarditem()
	{
		// Destroy with zero delay removes the objects at the end of the frame, so the old icons
		// still exist during this frame; the list is cleared at once so GetReward starts from an
		// empty list.
		if(Rewards.Count!=0)
		{
			for(int i=0;i<Rewards.Count;i++)
			{
				Destroy(Rewards[i],0);
			}
		}
		Rewards.Clear();
	}

	/// <summary>
	/// 通过成员ID获得成员信息
	/// </summary>
	private unionMember GetTheMember(int _MemberId)
	{
		// Linear search of the member list by world_id; returns the first match, or null when the
		// id is absent, which callers here do not check.
		for(int i=0;i<unionSys.Ins.theUinion.list_member.Count;i++)
		{
			if(_MemberId==unionSys.Ins.theUinion.list_member[i].world_id)
			{
				return unionSys.Ins.theUinion.list_member[i];
			}
		}
		return null;
	}
	
	#region 循环剔除
	/// <summary>
	/// 获得自己的军团信息：包括权利
	/// </summary>
	void GetMyUnionInfo()
	{
		// Stores the first entry whose world_id matches the player; if none matches, The_Me_Member
		// keeps its previous value.
		for(int i=0;i<unionSys.Ins.theUinion.list_member.Count;i++)
		{
			if(dotaClient.Ins.theMe.world_id==unionSys.Ins.theUinion.list_member[i].world_id)
			{
				The_Me_Member=unionSys.Ins.theUinion.list_member[i];
				break;
			}
		}
	}
	#endregion
	#endregion
	/// <summary>
	/// HaveUnion[i] gets the text for key "HaveUnion" plus i+1, so element 0 reads "HaveUnion1" and
	/// element 2 reads "HaveUnion3".
	/// </summary>
	void InitLanguage()
	{
		for(int i=0;i<HaveUnion.Length;i++)
		{
			HaveUnion[i].text=Multiplex_Language_Control.Ins.GetLanguage_ByKey("HaveUnion"+(i+1).ToString());
		}
		Init_L=true;
	}
}
