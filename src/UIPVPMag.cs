/*
 * Runs the arena panel. It shows the player's own rank, prestige and win streak, fills a grid with
 * one row per ranked player, and shows either the challenges left or a cold-time countdown. Two
 * buttons get a btPVPEvent that forwards clicks to CallFunc: id 0 buys more refreshes and id 1
 * opens the opponent chooser. Opening the chooser arms a short timer in Update. When the timer
 * expires, the panel asks arenaSys for opponents and CB_GetPKRoleInfo hands them to lgPKChooseMag.
 * Most state is read from the arenaSys.Ins and dotaClient.Ins singletons, and Update swaps the
 * enter and refresh buttons based on dotaClient.Ins.JJCReflashTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static access goes through Ins. Awake and Start both register this instance, and OnDestroy
/// clears it, so Ins is null before Awake and after destruction.
/// </summary>
public class UIPVPMag : MonoBehaviour {
	public UILabel WaitEnter;
    public UILabel PlayerName;
    public GameObject CurrentRank;
    public GameObject NoPaiming;
    public GameObject PicPrefab;
	public UILabel Prestige;
    public UILabel WinCount;
	public UILabel TopRank;
    public UIGrid RankList;
	public GameObject Rankprefb;
    public UILabel PayMoneyCount;
    public GameObject ChallengeCountObj;
    public GameObject ColdTimeObj;
	public UILabel[] ChallengeCount;
    public UILabel[] ColdTime;
	public GameObject PayMoneyButton;
	public GameObject EnterButton;
    public UILabel ChallengeLog;
    public GameObject ChooseMag;
    public GameObject PanelMain;

    public UILabel RefreshTime;
    public UILabel Refreshtime;
    public GameObject RefreshButton;
    public GameObject LeftTimesGameObject;
    public UILabel[] LeftTimes;
    private bool NeedRefresh = false;


    private List<GameObject> PicList = new List<GameObject>();
	private List<GameObject> RankButtonList = new List<GameObject>();
    private string sTemp = string.Empty;
    /// <summary>
    /// Delay in seconds before the opponent list is requested. Update counts it down only while
    /// bIsOpenChooseMag is set and it is still positive, so it steps from a small positive value
    /// straight below zero. For example, 0.1 with 0.016-second frames goes negative on the seventh
    /// frame, and the request fires on the next one. It is then clamped to 0, so it cannot fire
    /// again until CallFunc resets it to 0.1.
    /// </summary>
    public float timeForPK_RoleInfo = 0.1f;

    private bool bIsOpenChooseMag = false;

	private static UIPVPMag _ins = null;
	public static UIPVPMag Ins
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
    private void Awake()
    {
        _ins = this;
    }
    
    private int lColdTime = 0;
    /// <summary>
    /// Filled by FormatTime(string). nSecond ends up holding the total in seconds, not the seconds
    /// field.
    /// </summary>
    private int nHour = 0;
    private int nMinute = 0;
    private int nSecond = 0;
	
    private bool InitTime = false;
    public UIDungeonMag thismag;
    public GameObject Panel_List;
    public GameObject CloseBtn;
    public UILabel bt_goArena;
    public GameObject panel_JJCMember;

    public GameObject btnback;      //返回按钮
    public GameObject btnbackFunc;  //返回按钮的检测碰撞的面板
    bool IsSwapBtn = false;
    int CanFightTimes;
    bool ShowColdTime = false;
    int Hour;
    int Min;
    int Second;

    public void re_login_game()
    {
        InitTime = false;
    }

	/// <summary>
	/// The nClickId given to each btPVPEvent picks the branch taken in CallFunc.
	/// </summary>
	void Start ()
	{
		_ins = this;
        UIEventListener.Get(CloseBtn).onClick = CloseLog;
        var component = PayMoneyButton.AddComponent<btPVPEvent>();
		component.nClickId = 0;
		component.PVPLogic = this;
		
		component = EnterButton.AddComponent<btPVPEvent>();
		component.nClickId = 1;
		component.PVPLogic = this;

        // The refresh button calls reflashJJC by name through UIButtonMessage, so renaming that
        // method silently breaks the button.
        RefreshButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        RefreshButton.GetComponent<UIButtonMessage>().functionName = "reflashJJC";
        RefreshButton.GetComponent<UIButtonMessage>().target = this.gameObject;
        RefreshButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.str_reflash;

        UIEventListener.Get(btnback).onClick = Clickback;

        CheckCanFightTimes();
        NoPaiming.GetComponent<UILabel>().text = UIStringMag.inst.paimingnoRank;
        Refreshtime.text = UIStringMag.inst.str_noSaodang;
    }

    /// <summary>
    /// Moves ChooseMag back to a fixed position and disables its TweenPosition so the tween does
    /// not move it again.
    /// </summary>
    void Clickback(GameObject go)//按下返回按钮
    {
        if (thismag)
        {
            thismag.OpenPvpListUi(false);
        }
        ChooseMag.transform.position = new Vector3(1400.0f, 0.0f, -1000.0f);
        ChooseMag.GetComponent<TweenPosition>().enabled = false;

    }

	/// <summary>
	/// Id 1 only acts when fight times remain. It plays the chooser tween, shows loading and arms
	/// the timer; the actual request is made later from Update. Id 0 checks the diamond price and
	/// opens a purchase dialog whose answer goes to BuyFlash. The click sound plays for either id,
	/// even when a check fails.
	/// </summary>
	public void CallFunc(int nClickId)
	{
		if(nClickId == 1)
		{
            if (arenaSys.Ins.curFightTimes > 0)
            {
                ChooseMag.GetComponent<TweenPosition>().Play(true);
                Loading.Ins.StartLoading();
                timeForPK_RoleInfo = 0.1f;
                bIsOpenChooseMag = true;

            }
            else
            {
                bIsOpenChooseMag = false;
            }
		}
		
		if(nClickId == 0)
		{
            if (dotaClient.Ins.theMe.diamond >= arenaSys.Ins.reflashNeedDiamand)
            {
                NoticeMsg.Ins.CallTimesNoticeMsg(Buy_Type.JJC, UIStringMag.inst.str_Duchongzhi, 0,
                    arenaSys.Ins.reflashNeedDiamand, Vip_Msg.ins.GetMax_JJCTime(), arenaSys.Ins.curReflashTimes, BuyFlash);
            }
            else
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT55", 0);
            }
		}
        SoundMag.Ins.Play("DUI12", false, PlayType.PT_Effect);
        Debug.Log("Current clickId" + nClickId);
	}
    
    void openReward(){
        SoundMag.Ins.Play("EUI31", false, PlayType.PT_Effect);
        uiBattleFieldRewardMag.inst.openBattleFieldReward(arenaRewoardDescribDB.Ins.get_arena_rewoard_des(0), null, 1);
    }

    void ShowLog()
    {
        Panel_List.SetActive(true);
        Panel_List.GetComponentInChildren<TweenScale>().enabled = true;
        TweenScale t = Panel_List.GetComponentInChildren<TweenScale>();
        t.enabled = true;
        t.Play(true);
        t.Reset();
    }

    void ShowLog2()
    {
        if (arenaSys.Ins.list_fight_describe.Count <= 0)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NoLog, 0);
        }
        else
        {
            PopInformationWindow.ins.PvpLog.InitLgPvPLog();
        }
    }

    /// <summary>
    /// onFinished is attached before playing the tween backwards, so FinishClose runs once the
    /// shrink completes.
    /// </summary>
    void CloseLog(GameObject go)
    {
        TweenScale t = Panel_List.GetComponentInChildren<TweenScale>();
        t.enabled = true;
        t.onFinished = FinishClose;
        t.Play(false);
        t.Reset();
    }

    /// <summary>
    /// FinishClose detaches itself so a later forward play of the same tween does not hide the
    /// panel.
    /// </summary>
    void FinishClose(UITweener tween)
    {
        TweenScale t = Panel_List.GetComponentInChildren<TweenScale>();
        t.onFinished = null;
        Panel_List.SetActive(false);
    }

    /// <summary>
    /// The listener is added before the request so the PK_LIST_UPDATE reply reaches
    /// CB_GetPKRoleInfo. That callback removes the listener, so each request triggers it once.
    /// </summary>
    void QS_GetPKRoleInfo()
    {
        gameEventCenter.AddListener(gameEventCenter.PK_LIST_UPDATE, CB_GetPKRoleInfo);
        arenaSys.Ins.ask_pk_man_list();
    }

    /// <summary>
    /// The price shown comes from the buy config's arenaCDPrice, and the player's answer goes to
    /// FuncReflashJJC.
    /// </summary>
    void reflashJJC()
    {
        buyCfg cfg = configDB.Ins.getConfig((int)cfgType.CFG_BUY) as buyCfg;
        NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.ReCd, cfg.arenaCDPrice.baseValue.ToString(),
            "UI_Icon_Currency", "UI_Icon_Currency_Gem", FuncReflashJJC);
    }
    void FuncReflashJJC(bool IsComfirn)
    {
        // Only a confirmed dialog does anything. The request is sent only when the player holds at
        // least 50 diamonds; otherwise the DT21 notice is shown.
        if (IsComfirn)
        {
            if (dotaClient.Ins.theMe.diamond >= 50)
            {
                arenaSys.Ins.ask_reflashJJC();
            }
            else
            {
                NoticeMsg.Ins.CallNoticeMsg("DT21", 0);
            }
        }
    }

    /// <summary>
    /// Stops the loading shown by CallFunc, unsubscribes, opens the PvP list UI and lets the
    /// chooser build its opponent slots from arenaSys.
    /// </summary>
    public void CB_GetPKRoleInfo()
    {
        Loading.Ins.StopLoading();
        gameEventCenter.RemoveListener(gameEventCenter.PK_LIST_UPDATE, CB_GetPKRoleInfo);
        if (thismag)
        {
            thismag.OpenPvpListUi(true);
        }
        ChooseMag.GetComponent<lgPKChooseMag>().IniPKUI();
    }

    public void BuyFlash(bool IsConfirm)
    {
        if (IsConfirm)
        {
            // A purchase is requested only while the refresh count is below the VIP limit;
            // otherwise DT149 is shown.
            if (arenaSys.Ins.curReflashTimes < Vip_Msg.ins.GetMax_JJCTime())
            {
                arenaSys.Ins.ask_reflashArena();
            }
            else
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT149", 0);
            }
        }
    }

    /// <summary>
    /// The list request runs at most once per arming. UpdateReflashTime runs every frame while this
    /// component is enabled.
    /// </summary>
    void Update()
    {
        if (timeForPK_RoleInfo < 0f)
        {
            timeForPK_RoleInfo = 0f;
            QS_GetPKRoleInfo();
        }
        else if (bIsOpenChooseMag)
        {
            if (timeForPK_RoleInfo > 0.0)
            {
                timeForPK_RoleInfo -= Time.deltaTime;
            }
        }

        UpdateReflashTime();
    }

    /// <summary>
    /// If arena data is already loaded, ARENA_INIT is broadcast again so listeners redraw from
    /// cached data. Otherwise init is requested and loading is shown; UpdateItems later stops it.
    /// </summary>
    public void OpenUI()
    {
        MyInfoPanel.Ins.UpdateCampObjs();
        if (arenaSys.Ins.is_init_net)
        {
            gameEventCenter.Broadcast(gameEventCenter.ARENA_INIT);
        }
        else
        {
            arenaSys.Ins.ask_arena_init();
            Loading.Ins.StartLoading();
        }
    }

    /// <summary>
    /// While the refresh countdown is positive, the timer digits are redrawn and the refresh button
    /// replaces the enter button. The activeSelf checks keep the per-frame calls from toggling
    /// objects that are already in the right state.
    /// </summary>
    public void UpdateReflashTime()
    {
        if (dotaClient.Ins.JJCReflashTime > 0f)
        {
            FormatTime((int)dotaClient.Ins.JJCReflashTime);
           
            if (!LeftTimesGameObject.activeSelf)
                LeftTimesGameObject.SetActive(true);
            if(EnterButton.activeSelf)
            {
                EnterButton.SetActive(false);
                RefreshButton.SetActive(true);
                RefreshButton.GetComponentInChildren<UILabel>().text = UIStringMag.inst.Refresh;
            }
        }
        else
        {
            if (LeftTimesGameObject.activeSelf)
                LeftTimesGameObject.SetActive(false);
            if(!EnterButton.activeSelf)
            {
                RefreshButton.SetActive(false);
                EnterButton.SetActive(true);
                bt_goArena.text = UIStringMag.inst.tiaozhan;
            }
            // This also hides the refresh button when the enter button was already active.
            if (RefreshButton.activeSelf)
                RefreshButton.SetActive(false);
        }
    }

    /// <summary>
    /// With no fights left, IsSwapBtn is set so the next SetChallengeCount runs UpdateReflashTime
    /// once to fix the buttons.
    /// </summary>
    public void CheckCanFightTimes()
    {
        CanFightTimes = arenaSys.Ins.curFightTimes;
        if (CanFightTimes > 0)
        {
            PayMoneyButton.SetActive(false);
        }
        else
        {
            IsSwapBtn = true;
            PayMoneyButton.SetActive(true);
        }
    }
    /// <summary>
    /// With no fights left, the cold time is seeded from nSecond. SetColdTime only writes when
    /// dotaClient's nColdTime is 0, so a countdown that is already running is not reset.
    /// </summary>
    public void UpdataFightTimes()
    {
        CanFightTimes = arenaSys.Ins.curFightTimes;
        ShowColdTime = false;
        if (CanFightTimes > 0)
        {
            SetChallengeCount(CanFightTimes, arenaSys.Ins.fightTimesMax);
        }
        else
        {
            ShowColdTime = true;
            ChallengeCountObj.SetActive(false);
            SetColdTime(nSecond);
            ColdTimeObj.SetActive(true);
        }
        CheckCanFightTimes();
    }

    /// <summary>
    /// Expects "H:M:S". For example, "01:02:03" gives 1*3600 + 2*60 + 3 = 3723 in nSecond. Fewer
    /// than three parts throws IndexOutOfRangeException, and non-numeric parts throw
    /// FormatException.
    /// </summary>
    public void FormatTime(string WaitTime)
    {
        string[] str = WaitTime.Split(':');
        nHour = Convert.ToInt32(str[0]);
        nMinute = Convert.ToInt32(str[1]);
        nSecond = Convert.ToInt32(str[2]);
        nSecond = nHour * 3600 + nMinute * 60 + nSecond;
    }

    /// <summary>
    /// Rebuilds every rank row from arenaSys, then refreshes the player's own info and stops
    /// loading.
    /// </summary>
    public void UpdateItems()
    {
        UpdataFightTimes();

        if (this.RankList)
        {
            ClearItem();
            // Sorts the shared arenaSys list in place, ascending by rank, so rank 1 comes first.
            arenaSys.Ins.list_playerRank.Sort((playerRank left, playerRank right) =>
            {
                return left.rank - right.rank;
            });


            for (int i = 0; i < arenaSys.Ins.list_playerRank.Count; i++)
            {
                GameObject obj = (Instantiate(Rankprefb)) as GameObject;
                obj.transform.parent = this.RankList.transform;
                RankButtonList.Add(obj);
                PVPRankListItem item = obj.GetComponent<PVPRankListItem>();
                item.SetRankCount(arenaSys.Ins.list_playerRank[i].rank);



                item.SetPlayerName(arenaSys.Ins.list_playerRank[i].playerName, arenaSys.Ins.list_playerRank[i].quality);
                item.SetPlayerLevel(arenaSys.Ins.list_playerRank[i].lvl);
                item.SetHeadPic(arenaSys.Ins.list_playerRank[i].job_type, arenaSys.Ins.list_playerRank[i].quality);
                item.SetHeadStar(arenaSys.Ins.list_playerRank[i].star);

                // Uses the first child of headpicParent, sets its BoxCollider center z to -20, and
                // attaches btnClickOpen carrying this row's data.
                GameObject za = item.headpicParent.transform.GetChild(0).gameObject;

                BoxCollider a = za.GetComponent<BoxCollider>();
                Vector3 temp = a.center;
                temp.z = -20f;
                a.center = temp;
                btnClickOpen click = za.AddComponent<btnClickOpen>();
                click.playerRankData = arenaSys.Ins.list_playerRank[i];

                lgShowPlayerInfoEve showInfoEve = obj.AddComponent<lgShowPlayerInfoEve>();
                showInfoEve.SetWorldId(arenaSys.Ins.list_playerRank[i].world_id);
                showInfoEve.isShowTeam = true;
                showInfoEve.isShowAddDelBt = false;
                showInfoEve.isjjc = true;
            }

            // Reparenting with transform.parent keeps world position and scale, so each row is
            // reset to a local zero position and unit scale before the grid lays them out.
            for (int i = 0; i < RankButtonList.Count; i++)
            {
                RankButtonList[i].transform.localPosition = Vector3.zero;
                RankButtonList[i].transform.localScale = Vector3.one;
            }

            RankList.repositionNow = true;
        }
        sTemp = string.Empty;
        SetMyInfo();
        Loading.Ins.StopLoading();
    }

    /// <summary>
    /// Rows are deactivated and unparented before Destroy, because Destroy only takes effect at the
    /// end of the frame. This keeps the grid from laying out rows that are about to disappear.
    /// </summary>
    void ClearItem()
    {

        for (int i = 0; i < RankButtonList.Count; i++)
        {
            RankButtonList[i].SetActive(false);
            RankButtonList[i].transform.parent = null;
            Destroy(RankButtonList[i], 0);
        }
        RankButtonList.Clear();
        sTemp = string.Empty;
    }

    public void SetColdTime(int nTime)
    {
        if (dotaClient.Ins.nColdTime == 0)
        {
            dotaClient.Ins.nColdTime = nTime;
        }
    }
    int oldtime = -1;
    int Nowtime = -1;
    int jishu = -1;
    /// <summary>
    /// Redraws only on the first call (oldtime -1) or after the time has dropped by at least one
    /// second since the last draw.
    /// </summary>
    void ColdTimeCount()
    {
        Nowtime = dotaClient.Ins.nColdTime;
        if (oldtime - Nowtime >= 1 || oldtime == -1)
        {
            oldtime = Nowtime;
            Hour = Nowtime / 3600;
            Min = (Nowtime - Hour * 3600) / 60;
            Second = Nowtime - Hour * 3600 - Min * 60;
            // Digits are written least significant first. For example, 3725 seconds gives Hour 1,
            // Min 2, Second 5, written as "5","0",":","2","0",":","1","0" into ColdTime[0..7]. At
            // least eight labels are needed, and any extra ones are blanked.
            jishu = 0;
            //秒
            ColdTime[jishu].text = (Second % 10) + "";
            jishu++;
            ColdTime[jishu].text = (Second / 10) + "";
            jishu++;
            ColdTime[jishu].text = ":";
            jishu++;
            // 分
            ColdTime[jishu].text = (Min % 10) + "";
            jishu++;
            ColdTime[jishu].text = (Min / 10) + "";
            jishu++;
            ColdTime[jishu].text = ":";
            jishu++;
            // 时
            ColdTime[jishu].text = (Hour % 10) + "";
            jishu++;
            ColdTime[jishu].text = (Hour / 10) + "";
            // 滚到最后
            jishu++;
            while (jishu < ColdTime.Length)
            {
                ColdTime[jishu].text = string.Empty;
                jishu++;
            }
        }
        // While the countdown is 0 and no fights remain, ask_time_reflash is sent on every call.
        if (dotaClient.Ins.nColdTime == 0 && arenaSys.Ins.curFightTimes <= 0)
        {
            arenaSys.Ins.ask_time_reflash();
        }
    }

    /// <summary>
    /// Builds "current/max" one character per label. For example, 3 and 15 give "3/15": the
    /// denominator is built from its ones digit and then its tens, and the numerator is prepended.
    /// Labels past the string's end are blanked; characters past the last label are dropped.
    /// </summary>
    void SetChallengeCount(int nCurFightCount, int MaxFightCount)
    {
        if (IsSwapBtn)
        {
            UpdateReflashTime();
            IsSwapBtn = false;
        }
        ChallengeCountObj.SetActive(true);
        ColdTimeObj.SetActive(false);


        int index = 0;
        int Temp = 0;
        string Count = string.Empty;

        //拼接分母
        if (MaxFightCount <= 9)
        {
            Count = MaxFightCount + Count;
            index++;
        }
        else if (MaxFightCount > 9)
        {
            Temp = MaxFightCount % 10;
            Count = Temp + Count;
            index++;
            Temp = MaxFightCount / 10;
            Count = Temp + Count;
            index++;
        }

        Count = "/" + Count;
        index++;
        // 拼接分子
        if (nCurFightCount <= 9)
        {
            Count = nCurFightCount + Count;
            index++;
        }
        else if (nCurFightCount > 9)
        {
            Temp = nCurFightCount % 10;
            Count = Temp + Count;
            index++;
            Temp = nCurFightCount / 10;
            Count = Temp + Count;
            index++;
        }

        index = 0;
        for (; index < ChallengeCount.Length; index++)
        {
            if (index < Count.Length)
            {
                ChallengeCount[index].text = Count[index] + "";
            }
            else
            {
                ChallengeCount[index].text = string.Empty;
            }
        }
    }

    void SetMyInfo()
    {
        // Quality picks a color prefix at index quality - 1, so quality must be at least 1.
        PlayerName.text = UIStringMag.inst.UI_QualityFrontColor[dotaClient.Ins.theMe.prop.quality - 1] + dotaClient.Ins.theMe.NickName;
        // Draws the current rank as number pictures under CurrentRank, reusing PicList.
        UIStringMag.inst.Num_Pic(arenaSys.Ins.curRank, PicList, CurrentRank, PicPrefab, 51, true);
        Prestige.text = dotaClient.Ins.theMe.merit.ToString();
        WinCount.text = arenaSys.Ins.continueWinTimes.ToString();
        PayMoneyCount.text = arenaSys.Ins.reflashNeedDiamand.ToString();
        TopRank.text = arenaSys.Ins.topRank.ToString();
        RefreshTime.text = UIStringMag.inst.RefreshTime;
    }

    /// <summary>
    /// Stores the seconds left until NextOpenTime in dotaClient. UpdateReflashTime then counts it
    /// down on screen each frame.
    /// </summary>
    public void SetReflashTime()
    {
        dotaClient.Ins.JJCReflashTime = (arenaSys.Ins.NextOpenTime - dailyLog.Ins.WorldTime);
        if (dotaClient.Ins.JJCReflashTime > 0)
        {
            LeftTimesGameObject.SetActive(true);
            EnterButton.SetActive(false);
            RefreshButton.SetActive(true);
            RefreshButton.GetComponentInChildren<UILabel>().text = UIStringMag.inst.Refresh;
        }
        else
        {
            LeftTimesGameObject.SetActive(false);
            EnterButton.SetActive(true);
        }
    }

    /// <summary>
    /// Fully closes the panel: clears rows, tears down the chooser, plays both tweens back,
    /// disables the chooser tween and deactivates this object.
    /// </summary>
    public void CloseUI()
    {
        ClearItem();
        ChooseMag.GetComponent<lgPKChooseMag>().QuitPKUI();
        PanelMain.GetComponent<TweenPosition>().Play(false);
        ChooseMag.GetComponent<TweenPosition>().Play(false);
        ChooseMag.GetComponent<TweenPosition>().enabled = false;
        bIsOpenChooseMag = false;
        if (thismag)
        {
            thismag.OpenPvpListUi(false);
        }
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// With the chooser open, this steps back to the main list and keeps the panel active.
    /// Otherwise it clears the rows and hides the panel.
    /// </summary>
    public void ReturnOnClick(GameObject fromObject)
    {
        if (bIsOpenChooseMag)
        {
            ClearItem();
            ChooseMag.GetComponent<lgPKChooseMag>().QuitPKUI();
            PanelMain.GetComponent<TweenPosition>().Play(false);
            ChooseMag.GetComponent<TweenPosition>().Play(false);
            bIsOpenChooseMag = false;
            if (thismag)
            {
                thismag.OpenPvpListUi(false);
            }
        }
        else
        {
            ClearItem();
            this.gameObject.SetActive(false);
        }
    }
    public void QuitUI()
    {
        CloseUI();
    }

    public void UpdateRank_FitghtInfo()
    {
        UIStringMag.inst.Num_Pic(arenaSys.Ins.curRank, PicList, CurrentRank, PicPrefab, 51, true);
        TopRank.text = arenaSys.Ins.topRank.ToString();
        WinCount.text = arenaSys.Ins.continueWinTimes.ToString();
        sTemp = string.Empty;
        PopInformationWindow.ins.PvpLog.ShowLog();
    }

    void PopShop()
    {
        if (UIIndexPanelLogic.Ins != null)
        {
            UIIndexPanelLogic.Ins.OpenSomeShop(MallType_.MeritMall);
        }
    }
    /// <summary>
    /// Writes two digits each for hours, minutes and seconds into LeftTimes[0..5]. For example,
    /// 3725 gives "01","02","05". Hours of 100 or more put hour / 10 in the first label, e.g. 125
    /// gives "12","5".
    /// </summary>
    public void FormatTime(int time)
    {
        int hour = time / 3600;
        time %= 3600;
        int minute = time / 60;
        time %= 60;
        int second = time;

        if (hour < 10)
        {
            LeftTimes[0].text = "0";
            LeftTimes[1].text = hour.ToString();
        }
        else
        {
            LeftTimes[0].text = (hour / 10).ToString();
            LeftTimes[1].text = (hour % 10).ToString();
        }
        if (minute < 10)
        {
            LeftTimes[2].text = "0";
            LeftTimes[3].text = minute.ToString();
        }
        else
        {
            LeftTimes[2].text = (minute / 10).ToString();
            LeftTimes[3].text = (minute % 10).ToString();
        }
        if (second < 10)
        {
            LeftTimes[4].text = "0";
            LeftTimes[5].text = second.ToString();
        }
        else
        {
            LeftTimes[4].text = (second / 10).ToString();
            LeftTimes[5].text = (second%10).ToString();
        }
    }
}

/// <summary>
/// NGUI sends OnClick to the clicked object; this forwards the click with its configured id to
/// CallFunc.
/// </summary>
public class btPVPEvent : MonoBehaviour
{
	public int nClickId;
	public UIPVPMag PVPLogic;
	
	private void OnClick()
	{
		if(PVPLogic)
			PVPLogic.CallFunc(nClickId);
	}
}
