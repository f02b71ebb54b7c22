/*
 * Drives a panel that shows a scrollable row of stage items, a rules popup and a challenge popup
 * with the opponent's portraits. OpenUI wires the buttons once through IniSome, restores the saved
 * scroll position, hides both popups at once and builds the stage row from YZDataMag's current
 * info. Refreshes and reward claims go through YZDataMag, which calls back a method named by
 * string. A result of 0 sets b_WaitData, and Update then waits for YZDataMag's two update flags
 * and the reward-animation timer before it reloads MySYZInfo and rebuilds the UI. Update also
 * switches the left and right arrows every frame from the scroll offset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class lgyuanzhenMag : MonoBehaviour
{
	public UIButtonMessage guize;
	public UIButtonMessage duihuan;
	public UIButtonMessage shuaxin;
	public UILabel jindu;
	public UILabel shaxincishu;
	
	public GameObject jinduRoot;
	/// <summary>
	/// Stage prefab, instantiated once per stage under jinduRoot; only instances that carry
	/// lgyuanzhenItem are tracked in RoleList.
	/// </summary>
	public GameObject jinduprfb;
	//车位Item列表<进度,item>
	private Dictionary <int,lgyuanzhenItem> RoleList = new Dictionary<int, lgyuanzhenItem>();
	//车位间隔宽度
	private float RolePosaddx = 100.0f;
	
	
	//位置调整
	public float RolePosY;
	/// <summary>
	/// RolePosY and RolePosZ fix y and z of every stage item; x comes from the spacing times
	/// (Progress_id - 1).
	/// </summary>
	public float RolePosZ;


	#region PK头像
	public GameObject TzRoleRoot;
	public GameObject TzRoleItemprab;
	public UIGrid TzRoleRootGridCS;
	/// <summary>
	/// Opponent portrait cards; ClearPkRole destroys them before each CreatePkRole so portraits
	/// from an earlier stage never remain.
	/// </summary>
	private List<lgHeroCardMag> pkRolelist = new List<lgHeroCardMag>();
	//头像part
	
	private float RoleHeadAddx = 100.0f;
	//位置调整
	public float RoleHeadInix;
	public float RoleHeadIniy;
	/// <summary>
	/// Portrait x is RoleHeadInix + i * RoleHeadAddx, where i is the slot in list_baby, so null
	/// slots leave gaps instead of closing up.
	/// </summary>
	public float RoleHeadIniz;
	#endregion

	public UITweener guizescale;
	public UITweener Tzscale;
	#region 攻略
	public UIButtonMessage GuizeClose1;
	public UIButtonMessage GuizeClose2;
	public GameObject Obj_Guize;
	public UILabel guizelabel;
	private bool ShowGuize = false;
	#endregion
	#region 挑战
	public GameObject Tzobj;
	/// <summary>
	/// Stage the challenge popup was opened for; CreatePkRole reads it, so showTiaozhanUI sets it
	/// before building portraits.
	/// </summary>
	private int showtiaozhanjindu;
	public GameObject TzClearobj;
	public GameObject TiaozhanBTobj;
	public UIButtonMessage TiaozhanBT;
	public UILabel TzName;
	
	public UILabel Tzzhandouli;
	public UILabel gonghuiname;
	public UIButtonMessage TzClose1;
	public UIButtonMessage TzClose2;
	public bool ShowTz = false;
	#endregion

	private bool hasIni = false;
	/// <summary>
	/// Reference taken from YZDataMag; it is replaced only in OpenUI and after a finished refresh
	/// or reward in Update.
	/// </summary>
	private SYZInfo_ MySYZInfo;

	/// <summary>
	/// Set by OpenUI so CloseUI writes the scroll position back at most once per opening.
	/// </summary>
	private bool tuichubaocun =false;
	public GameObject RoleListPlan;//列表滑动Obj
	public UIGrid YzItemGrid;

	/// <summary>
	/// True from a confirmed refresh or reward claim until Update rebuilds the UI or a callback
	/// reports result 1; it blocks a second refresh meanwhile.
	/// </summary>
	private bool inRefresh = false;//是否在刷新云中幻境的数据


	/// <summary>
	/// Runs once, guarded by hasIni. Each button is bound by method-name string to this GameObject,
	/// so these strings must match the CB_ method names. Both grids are disabled and give only
	/// their cellWidth as spacing, because items are placed by hand below.
	/// </summary>
	void IniSome()
	{
		hasIni = true;

		if (guize != null)
		{
			guize.target = this.gameObject;
			guize.functionName = "CB_Guize"; 
			guize.trigger = UIButtonMessage.Trigger.OnClick; 
		}
		if (duihuan != null)
		{
			duihuan.target = this.gameObject;
			duihuan.functionName = "CB_Duihuan"; 
			duihuan.trigger = UIButtonMessage.Trigger.OnClick; 
		}
		if (shuaxin != null)
		{
			shuaxin.target = this.gameObject;
			shuaxin.functionName = "CB_Shuaxin"; 
			shuaxin.trigger = UIButtonMessage.Trigger.OnClick; 
		}
		if (GuizeClose1 != null)
		{
			GuizeClose1.target = this.gameObject;
			GuizeClose1.functionName = "CB_EndShowGuize"; 
			GuizeClose1.trigger = UIButtonMessage.Trigger.OnClick; 
		}
		if (GuizeClose2 != null)
		{
			GuizeClose2.target = this.gameObject;
			GuizeClose2.functionName = "CB_EndShowGuize"; 
			GuizeClose2.trigger = UIButtonMessage.Trigger.OnClick; 
		}
		if (guizelabel != null) {
			guizelabel.text = UIStringMag.inst.yz_tip;
		}

		if (TzClose1 != null)
		{
			TzClose1.target = this.gameObject;
			TzClose1.functionName = "CB_EndShowTiaozhanUI"; 
			TzClose1.trigger = UIButtonMessage.Trigger.OnClick; 
		}
		if (TzClose2 != null)
		{
			TzClose2.target = this.gameObject;
			TzClose2.functionName = "CB_EndShowTiaozhanUI"; 
			TzClose2.trigger = UIButtonMessage.Trigger.OnClick; 
		}
		if (TiaozhanBT != null)
		{
			TiaozhanBT.target = this.gameObject;
			TiaozhanBT.functionName = "CB_TzTiaozhan"; 
			TiaozhanBT.trigger = UIButtonMessage.Trigger.OnClick; 
		}
		if (TzRoleRootGridCS != null) {
			TzRoleRootGridCS.enabled = false;
			RoleHeadAddx = TzRoleRootGridCS.cellWidth;
		}
		if (YzItemGrid != null) {
			YzItemGrid.enabled = false;
			RolePosaddx = YzItemGrid.cellWidth;
		}
	}
    /// <summary>
    /// Opens the UI.
    /// </summary>
	public void OpenUI()
	{
		// Clearing these flags drops any refresh left pending from an earlier opening;
		// showjiantoutype -1 makes the first Update set both arrows.
		inRefresh = false;
		b_WaitData = false;
		showjiantoutype = -1;
		if (hasIni == false)
		{
			IniSome();
		}
		if (RoleListPlan != null) {
			RoleListPlan.transform.localPosition = YZDataMag.Ins.uirolelistplanpos;
		}
		tuichubaocun = true;
		// Passing false hides both popups at once, with no closing tween.
		CB_EndShowGuize(false);
		CB_EndShowTiaozhanUI(false);
		MySYZInfo = YZDataMag.Ins.MySYZInfo;
		UpdataUI(true);
	}

    /// <summary>
    /// Closes the UI.
    /// </summary>
	public void CloseUI()
	{
		// Saves the scroll offset so OpenUI restores it next time.
		if(RoleListPlan != null && tuichubaocun)
		{
			YZDataMag.Ins.uirolelistplanpos = RoleListPlan.transform.localPosition;
			tuichubaocun = false;
		}
	}

    /// <summary>
    /// Updatas the U.
    /// </summary>
	public void UpdataUI()
	{
		UpdataUI (false);
	}

    /// <summary>
    /// Updatas the U.
    /// </summary>
    /// <param name="CreateNow">If set to <c>true</c> create now.</param>
    public void UpdataUI(bool CreateNow)
    {
        UpdataLabelS();
        UpdataRoleList(CreateNow);
    }

    /// <summary>
    /// Updatas the label s.
    /// </summary>
	public void UpdataLabelS()
	{
		if (MySYZInfo != null) {
			if (jindu != null) {
				// Progress is the stage count and NowProgress the current stage. With Progress 10,
				// NowProgress 4 shows "4/10", while NowProgress 11 shows the cleared text.
				if (MySYZInfo.NowProgress > MySYZInfo.Progress)
						jindu.text = UIStringMag.inst.Ui_yitongguan;
				else
						jindu.text = MySYZInfo.NowProgress.ToString () + "/" + MySYZInfo.Progress.ToString ();
			}
			if (shaxincishu != null)
					shaxincishu.text = MySYZInfo.CanRefresh.ToString ();
		}
	}

    /// <summary>
    /// Updatas the role list.
    /// </summary>
    /// <param name="CreateNow">If set to <c>true</c> create now.</param>
	public void UpdataRoleList(bool CreateNow)
	{
		// Old items are removed at once; the new ones are built by the coroutine, possibly over
		// several frames.
		ClearRoleList();
		StartCoroutine(CreateRoleList(CreateNow));
	}

    /// <summary>
    /// Creates the role list.
    /// </summary>
    /// <returns>The role list.</returns>
    /// <param name="CreateNow">If set to <c>true</c> create now.</param>
	private IEnumerator  CreateRoleList(bool CreateNow)
	{
		// With CreateNow, a loading overlay covers the build and one item is made per frame;
		// otherwise all items are made in one frame.
		if (CreateNow) {
			Loading.Ins.StartLoading ();
		}
		int i = 0;
		List<GameObject> gameobjlist = new List<GameObject>();
		for(i = 0;i<MySYZInfo.Progress;i++)
		{
			// Stage keys are 1-based. showyz is dereferenced without a null check, so
			// pkPlayerInfoList needs every key from 1 to Progress.
			YZOneInfo_ showyz = GetOneInfo(i+1);

			GameObject newyz = Instantiate(jinduprfb)as GameObject;
			int jindu = showyz.PassReward.Progress_id;
			newyz.transform.parent = jinduRoot.transform;
			// x comes from Progress_id rather than the loop index. With cellWidth 100, stage 3
			// sits at x = 200.
			newyz.transform.localPosition = new Vector3(RolePosaddx*(jindu-1),RolePosY,RolePosZ);
			newyz.transform.localScale = jinduprfb.transform.localScale;
			newyz.transform.rotation = Quaternion.identity;
			
			lgyuanzhenItem newyzCS = newyz.GetComponent<lgyuanzhenItem>();
			if (newyzCS != null)
			{
				// Dictionary.Add throws if two stages share a Progress_id.
				RoleList.Add(jindu, newyzCS);
				newyzCS.IniSome(this, showyz.thispkPlayer,showyz.PassReward,MySYZInfo.NowProgress);
			}

			if (CreateNow) {
				gameobjlist.Add (newyz);
				yield return 1;
			}
		}
		if (CreateNow) {
			Loading.Ins.StopLoading ();
		}
	}

    /// <summary>
    /// Gets the one info.
    /// </summary>
    /// <returns>The one info.</returns>
    /// <param name="jindu">Jindu.</param>
	public YZOneInfo_ GetOneInfo(int jindu)
	{
		YZOneInfo_ newone = new YZOneInfo_();
		if(MySYZInfo.pkPlayerInfoList.TryGetValue(jindu, out newone))
		{
			return newone;
		}
		return null;
	}
	
    /// <summary>
    /// Clears the role list.
    /// </summary>
	private void ClearRoleList()
	{
		foreach (KeyValuePair <int,lgyuanzhenItem> kvp in RoleList)
		{
			// Each item's Quit runs before the dictionary is emptied.
			kvp.Value.Quit();
		}
		RoleList.Clear();
	}
	

		private bool b_WaitData = false;

    /// <summary>
    /// Cbs the shuaxin.
    /// </summary>
		public void CB_Shuaxin()
		{
		// With zero refreshes left a notice is shown; a positive count asks for confirmation
		// unless a refresh is already running; negative counts do nothing.
		if (MySYZInfo.CanRefresh == 0) {
			NoticeMsg.Ins.CallNoticeMsg1Prefab("DT175",0);
				return;
			}
		if (MySYZInfo.CanRefresh > 0 &&inRefresh==false)
			{
				NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.UI_Shuaxinjindu,new MsgCallback(CB_Shuaxin_queding));
			}
		}

    /// <summary>
    /// Cbs the shuaxin_queding.
    /// </summary>
    /// <param name="bIsConfrim">If set to <c>true</c> b is confrim.</param>
		public void CB_Shuaxin_queding(bool bIsConfrim)
		{
			if(bIsConfrim)
			{
				Loading.Ins.StartLoading();
				// YZDataMag later calls CB_s_shuaxin by name on this GameObject with a result
				// code.
				YZDataMag.Ins.shuaxin(this.gameObject,"CB_s_shuaxin");
				inRefresh = true;
			}
		}
		public void CB_s_shuaxin(int result)
		{
		// Result 0 leaves the loading overlay up and lets Update finish once the data flags
		// arrive. Result 1 shows the notice and ends the refresh. Other results change nothing
		// here.
		if(result == 0)
		{
			b_WaitData = true;

		}
		else if (result == 1)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab("DT175",0);
			Loading.Ins.StopLoading();
			inRefresh = false;
		} 
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
	void Update()
	{
		// While the reward animation runs, the countdown keeps Update from rebuilding. A claim
		// therefore holds the loading overlay for at least PlayGetRewardAnimTime seconds.
		if (PlayGetRewardAnim) {
			usePlayGetRewardAnimTime-=Time.deltaTime;
			if(usePlayGetRewardAnimTime<=0.0f)
			{
				PlayGetRewardAnim=false;
			}
		}
		// All five conditions must hold; a refresh passes the timer check at once because
		// PlayGetRewardAnim stays false.
		if (inRefresh && b_WaitData == true && YZDataMag.Ins.b_UpdataMySYZInfo  && YZDataMag.Ins.b_UpdataJindu && !PlayGetRewardAnim)
		{
			Loading.Ins.StopLoading();
			inRefresh = false;

			MySYZInfo = YZDataMag.Ins.MySYZInfo;
			UpdataUI();
			// Set only by GetReward, so the reward popup appears after the rebuild that follows a
			// claim and never after a plain refresh.
			if(showRewardNoticeUI)
			{
				showRewardNoticeUI = false;
				ShowRewardNotice();
			}
		}
		// Scrolling toward later stages makes localPosition.x negative, so its negation is the
		// distance scrolled. The three checks run in order and the last match that frame sets the
		// arrows. With cellWidth 100 and Progress 10, offset 50 gives state 1 and offset 850 ends
		// in state 3.
		float thisMpos = -RoleListPlan.transform.localPosition.x;
		if (thisMpos < YzItemGrid.cellWidth) {
			// showjiantoutype remembers the last state set, so SetActive is skipped while the
			// state is unchanged.
			if(showjiantoutype!=1)
			{
				showjiantoutype = 1;
				LeftJiantou.SetActive(false);
				RightJiantou.SetActive(true);
			}
		}
		if (thisMpos>YzItemGrid.cellWidth
		         && thisMpos < (MySYZInfo.Progress-1)*YzItemGrid.cellWidth) {
			if(showjiantoutype!=2)
			{
				showjiantoutype = 2;
				LeftJiantou.SetActive(true);
				RightJiantou.SetActive(true);
			}
			
		} 
		if (thisMpos > (MySYZInfo.Progress-7)*YzItemGrid.cellWidth) { 
			if(showjiantoutype!=3)
			{
				showjiantoutype = 3;
				LeftJiantou.SetActive(true);
				RightJiantou.SetActive(false);
			}
		} 

	}

    /// <summary>
    /// Cbs the duihuan.
    /// </summary>
	public void CB_Duihuan()
	{
		// Opens the shop for this mode's currency.
		UIIndexPanelLogic.Ins.OpenSomeShop(MallType_.YuanzhengMall);
	}
	
	public void CB_Guize()
	{
		//显示攻略面板
		if (Obj_Guize != null) {
			Obj_Guize.SetActive(true);
			ShowGuize = true;
			if(guizescale!=null)
			{
				// Opens with the forward tween. Clearing the receiver keeps an earlier close
				// callback from hiding the panel when this tween ends.
				guizescale.Play (true);
				guizescale.Reset ();
				guizescale.eventReceiver = null;
				guizescale.callWhenFinished = string.Empty;
			}
		}
	}
	public void CB_EndShowGuize()
	{
		CB_EndShowGuize(true);
	}
	/// <summary>
	/// showsale false hides the panel at once; true plays the tween backward and hides the panel in
	/// GuizeuiCloseFinish.
	/// </summary>
	public void CB_EndShowGuize(bool showsale)
	{
		//隐藏攻略面板
		if (Obj_Guize != null) {
			ShowGuize = false;
			if(showsale&&guizescale!=null)
			{
				guizescale.Play (false);
				guizescale.Reset ();
				guizescale.eventReceiver = this.gameObject;
				// The tween calls this method by name when the reverse play ends.
				guizescale.callWhenFinished = "GuizeuiCloseFinish";
			}
			else
			{
				Obj_Guize.SetActive(false);
			}
		}
	}
    /// <summary>
    /// Guizeuis the close finish.
    /// </summary>
	public void GuizeuiCloseFinish()
	{
		Obj_Guize.SetActive(false);
	}

    #region 挑战面板

    /// <summary>
    /// Shows the tiaozhan UI.
    /// </summary>
    /// <param name="jindu">Jindu.</param>
    /// <param name="type">Type.</param>
	public void showTiaozhanUI(int jindu,int type)
	{
		//显示挑战面板
		Tzobj.SetActive (true);
		ShowTz = true;
		showtiaozhanjindu = jindu;
		// Type 1 shows the cleared marker without a challenge button; any other type shows the
		// button.
		if (type == 1) {
			TiaozhanBTobj.SetActive(false);
			
			if (TzClearobj != null)
			{
				TzClearobj.SetActive(true);
			}
		} else {
			TiaozhanBTobj.SetActive(true);
			
			if (TzClearobj != null)
			{
				TzClearobj.SetActive(false);
			}
		}

		if(Tzscale!=null)
		{
			Tzscale.Play (true);
			Tzscale.Reset ();
			Tzscale.eventReceiver = null;
			Tzscale.callWhenFinished = string.Empty;
		}

		// newone is used without a null check, so showtiaozhanjindu must be a key in
		// pkPlayerInfoList.
		YZOneInfo_ newone = GetOneInfo(showtiaozhanjindu);
		if (TzName != null) {
			TzName.text =UIStringMag.inst.UI_DU_NeedLv+ newone.thispkPlayer.player.lvl.ToString()
					+" "+ newone.thispkPlayer.player.NickName;
		}
		if (gonghuiname != null) {
			gonghuiname.text = newone.thispkPlayer.union_name;
		}
		ClearPkRole();
		CreatePkRole();
	}
	public void CB_EndShowTiaozhanUI()
	{
		CB_EndShowTiaozhanUI(true);
	}
	public void CB_EndShowTiaozhanUI(bool showsale)
	{
		if(Tzobj!=null)
		{
			ShowTz = false;
			if(showsale&&Tzscale!=null)
			{
				Tzscale.Play (false);
				Tzscale.Reset ();
				Tzscale.eventReceiver = this.gameObject;
				Tzscale.callWhenFinished = "TiaozhanuiCloseFinish";
			}
			else
			{
				Tzobj.SetActive(false);
			}
		}
	}
    /// <summary>
    /// Tiaozhanuis the close finish.
    /// </summary>
	public void TiaozhanuiCloseFinish()
	{
		Tzobj.SetActive(false);
	}
	public void CB_TzTiaozhan()
	{
		// Hides the popup at once and saves the scroll position before the camp window opens. The
		// camp gets NowProgress, not the stage shown in the popup.
		CB_EndShowTiaozhanUI (false);
		if (RoleListPlan != null) {
			YZDataMag.Ins.uirolelistplanpos = RoleListPlan.transform.localPosition;
		}
		//进入战斗 (the team window's grid, reached through the window: CampGrid.Ins is set only once it was first shown)
		PopInformationWindow.ins.Panel_TeamSetting.GetComponent<CampGrid>().OpenYZCamp(MySYZInfo.NowProgress);
	}
	/// <summary>
	/// Detaching before Destroy removes the old portraits from TzRoleRoot right away, since Destroy
	/// takes effect only at the end of the frame.
	/// </summary>
	private void ClearPkRole()
	{
		int i = 0;
		for(i = 0;i<pkRolelist.Count;i++)
		{
			pkRolelist[i].gameObject.SetActive(false);
			pkRolelist[i].gameObject.transform.parent = null;
			Destroy(pkRolelist[i].gameObject);
		}
		pkRolelist.Clear();
	}

	/// <summary>
	/// Creates the pk role.
	/// </summary>
	private void CreatePkRole(){
		YZOneInfo_ newone = GetOneInfo(showtiaozhanjindu);
		int i = 0;
		for(i = 0;i<newone.thispkPlayer.list_baby.Count;i++)
		{
			if(newone.thispkPlayer.list_baby[i]!=null)
			{
				GameObject newyz = Instantiate(TzRoleItemprab)as GameObject;
				newyz.transform.parent = TzRoleRoot.transform;
				newyz.transform.localScale = TzRoleItemprab.transform.localScale;

				newyz.transform.localPosition = new Vector3(RoleHeadInix+i*RoleHeadAddx,RoleHeadIniy,RoleHeadIniz);

				lgHeroCardMag newyzCS = newyz.GetComponent<lgHeroCardMag>();
				if(newyzCS)
				{
					newyzCS.InitTouxiang(newone.thispkPlayer.list_baby[i],false,true);
					pkRolelist.Add(newyzCS);
					int newbabyRealId = newone.thispkPlayer.list_baby[i].prop.real_id;
					// Real ids 1, 2 and 3 are looked up as 0, so they share one hp entry.
					if (newbabyRealId == 1 || newbabyRealId == 2 || newbabyRealId == 3)
					{
						newbabyRealId = 0;
					}
					// Hp is on a 10000 scale. A value of -1 counts as full (10000, slider 1.0),
					// 2500 gives 0.25, and 0 marks the card dead. A missing entry returns 0, so it
					// also shows dead.
					float nowhp = GetYzPkHp(newone,newbabyRealId);
					if (nowhp == -1)
					{
						nowhp = 10000;
					}
					if (nowhp != 0)
					{
						//生存
						newyzCS.HpLine.gameObject.SetActive(true);
						newyzCS.HpLine.sliderValue = nowhp/10000;
					}
					else
					{
						newyzCS.SetDead(true);
					}
				}
			}
		}
		    
	}
	/// <summary>
	/// Linear search that returns the first entry whose Realid matches, or 0 when none does.
	/// </summary>
	public float GetYzPkHp(YZOneInfo_ nowyz,int thisRealid)
	{
		int i = 0;
		for(i = 0;i<nowyz.pkPlayerHpList.Count;i++)
		{
			if(nowyz.pkPlayerHpList[i].Realid == thisRealid)
			{
				return (float)nowyz.pkPlayerHpList[i].Hp;
			}
		}
		return 0;
	}
	#endregion
	#region 领取奖励
	private bool PlayGetRewardAnim = false;
	public float PlayGetRewardAnimTime = 3.0f;
	/// <summary>
	/// Countdown copied from PlayGetRewardAnimTime in GetReward and decreased in Update.
	/// </summary>
	private float usePlayGetRewardAnimTime = 0.0f;
    /// <summary>
    /// Gets the reward.
    /// </summary>
    /// <param name="id">Identifier.</param>
	public void GetReward(int id)
	{
		Loading.Ins.StartLoading();
		PlayGetRewardAnim = true;
		inRefresh = true;
		showRewardNoticeUI = true;
		nowGetRewardId = id;
		usePlayGetRewardAnimTime = PlayGetRewardAnimTime;
		// YZDataMag answers through CB_s_GetReward by name.
		YZDataMag.Ins.GetReward(id,this.gameObject,"CB_s_GetReward");
	}
	private int nowGetRewardId = -1;
	/// <summary>
	/// Same protocol as CB_s_shuaxin. Result 1 also cancels the reward popup that GetReward
	/// requested.
	/// </summary>
	public void CB_s_GetReward(int result)
	{
		if(result == 0)
		{
			b_WaitData = true;
		}
		else if (result == 1)
		{
			Loading.Ins.StopLoading();
			inRefresh = false;
			showRewardNoticeUI = false;
		}
	}
	private bool showRewardNoticeUI = false;
    /// <summary>
    /// Shows the reward notice.
    /// </summary>
	public void ShowRewardNotice()
	{
		// Shows only the first entry of the first non-empty category, checked in this order:
		// items, resources, souls, babies, god equipment. Babies and god equipment count as 1.
		// Without any entry, empty strings and count 0 are passed along with the two coin amounts.
		YZOneInfo_ newone = GetOneInfo(nowGetRewardId);
		rewardContent ThisReward = newone.PassReward.ThisReward;
		string iconName = string.Empty;
		string iconatlas = string.Empty;
		string iconsprit = string.Empty;
		int iconQua = 0;
		int count = 0;

		if (ThisReward.itemList.Count>0 && ThisReward.itemList[0]!=null)
		{
			iconName = ThisReward.itemList[0].item_data.itemRef.name;
			iconatlas = ThisReward.itemList[0].item_data.itemRef.icon_atlas;
			iconsprit = ThisReward.itemList[0].item_data.itemRef.icon_spriteName;
			iconQua = ThisReward.itemList[0].item_data.itemRef.quality;
			count = ThisReward.itemList[0].count;
		}
		else if (ThisReward.itemResourceList.Count>0 && ThisReward.itemResourceList[0]!=null)
		{
			iconName = ThisReward.itemResourceList[0].item_data.name;
			iconatlas = ThisReward.itemResourceList[0].item_data.icon_atlas;
			iconsprit = ThisReward.itemResourceList[0].item_data.icon_spriteName;
			iconQua = ThisReward.itemResourceList[0].item_data.quality;
			count = ThisReward.itemResourceList[0].count;
		}
		else if (ThisReward.list_soul.Count > 0 && ThisReward.list_soul[0] != null)
		{
			iconName = ThisReward.list_soul[0].item_data.name;
			iconatlas = ThisReward.list_soul[0].item_data.icon_atlas;
			iconsprit = ThisReward.list_soul[0].item_data.icon_spriteName;
			iconQua = ThisReward.list_soul[0].item_data.quality;
			count = ThisReward.list_soul[0].count;
		}
		else if (ThisReward.list_thisBaby.Count > 0 && ThisReward.list_thisBaby[0] != null)
		{
			iconName = ThisReward.list_thisBaby[0].prop.Name;
			iconatlas = ThisReward.list_thisBaby[0].prop.icon_atlas;
			iconsprit = ThisReward.list_thisBaby[0].prop.icon_spriteName;
			iconQua = ThisReward.list_thisBaby[0].prop.quality;
			count = 1;
		}
		else if (ThisReward.list_thisGodEquip.Count > 0 && ThisReward.list_thisGodEquip[0] != null)
		{
			iconName = ThisReward.list_thisGodEquip[0].name;
			iconatlas = ThisReward.list_thisGodEquip[0].icon_atlas;
			iconsprit = ThisReward.list_thisGodEquip[0].icon_spriteName;
			iconQua = ThisReward.list_thisGodEquip[0].quality;
			count = 1;
		}
		NoticeMsg.Ins.CallYZReward(UIStringMag.inst.UI_huodejiangli,string.Empty,
		                           ThisReward.coin,ThisReward.yzCoin,iconName,iconatlas,iconsprit,
		                           iconQua,count);
	}
    #endregion

	//左右箭头部分
	public GameObject LeftJiantou;
	public GameObject RightJiantou;
	/// <summary>
	/// Last arrow state set by Update (1 right only, 2 both, 3 left only); -1 forces the next
	/// Update to set the arrows.
	/// </summary>
	private int showjiantoutype = -1;
}
