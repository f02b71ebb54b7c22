/*
 * Runs a repeated automatic-clear ("sweep") loop for one dungeon map in an NGUI panel and lists
 * what each run gained. OpenUI builds the hero heads and works out the selectable run counts from
 * VIP level, free sweeps left and, for elite maps, daily attempts. CB_StartHarvest checks attempts
 * and stamina, then StartHarvestProject arms a per-frame loop. Update fills the slider over
 * SliderSpeed seconds, FinishOnceHarvest sends one request, and mapLogic calls
 * CB_NetGetHarvestResult by name with the reply. Update waits for that reply (NetBack) and for the
 * new entry's animation (TempHaverst) before counting down AskHarvestNum and starting the next
 * run; at zero, CB_CancelHarvest restores the option view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDuHarvestMag : MonoBehaviour {
    /// <summary>
    /// Run count for each option, kept index-parallel with HarvestCheckBox and optionname. Index 0
    /// feeds TiaozhanOnce and index 1 is recomputed on open, cancel and after purchases. A value of
    /// -1 means as many runs as current stamina pays for.
    /// </summary>
    public int[] HarvestNum;
    public GameObject[] HarvestCheckBox;
    public UIButtonMessage StartHarvest;
    public UIButtonMessage CancelHarvest;
    public UIButtonMessage QuicHarvest;
    /// <summary>
    /// Selected run count. It starts at -2, so CB_StartHarvest does nothing (count not above zero)
    /// until OpenUI, a checkbox or a Tiaozhan button sets it.
    /// </summary>
    public int ChooseHarvestNum = -2;
    /// <summary>
    /// Stamina read at the moment CB_StartHarvest runs. It is used for the affordability check and
    /// for resolving the -1 choice.
    /// </summary>
    private int NowSta;
    /// <summary>
    /// Stamina cost of one run, copied from the map. It is a divisor for the -1 choice, so it must
    /// be positive.
    /// </summary>
    private int DUNeedSta;
    /// <summary>
    /// True from StartHarvestProject until CB_CancelHarvest. CloseUI uses it to pick the quit-tip
    /// path over closing.
    /// </summary>
    private bool b_StartHarvest;
    private mapBaseInfo HarvestMapInfo;
    public GameObject UIGrid_Option;
    public GameObject NowCount;
    /// <summary>
    /// Makes IniCS run once. IniCS calls AddComponent on this object, so each extra run would
    /// attach another UIButtonMessage.
    /// </summary>
    private bool b_Inics;
    public UILabel Nowstamina;
    public UIDungeonMag UIDungeonMagCS;
    public UIButtonTween HarvestPlane;
    public UIPanel LogPanel;
    public UIButtonMessage[] Tiaozhancishu;
    public UILabel[] TiaozhanNameLb;
    public UILabel[] TiaozhancishuLb;
    public GameObject LogBox;
    public GameObject RobotComplete;
    public GameObject HeroHeadPic;
    public GameObject RobotHeadPic;
    public UIGrid HeadPrefebGrid;
    public GameObject rizhiUIGrid;
    public GameObject rizhiPrefeb;
    public GameObject ItemPrefeb;
    public UIScrollBar JudgeBar;
    public GameObject Panel_Log_Drag;
    /// <summary>
    /// Newest result entry. Update holds the next run until its type reaches AnimaType.over.
    /// </summary>
    private UIHavestItem TempHaverst;
    /// <summary>
    /// Set when a run's reply has been shown and cleared when Update consumes it. Paired with
    /// TempHaverst, it forms the gate between runs.
    /// </summary>
    private bool NetBack;
    public GameObject RPivot;
    public GameObject LPivot;
    /// <summary>
    /// Lets Update drive the left/right scroll arrows. It is false during a sweep and true after
    /// cancel.
    /// </summary>
    private bool showPivot;
    public GameObject FreeHavest;
    public UILabel FreeHavestTimes;
    public GameObject CostGem;
    public UILabel CostGemLabel;
    public UILabel UnlimitLabel;
    public UILabel SwepComplete;
    public UILabel[] optionname;
    /// <summary>
    /// Diamond price worked out in CB_StartHarvest. It is later checked in BuyTimesConfirm, so that
    /// confirm must follow the same start attempt.
    /// </summary>
    private int thisBuyneedzuanshi;
    public bool checkShowTili;
    public GameObject HarvestListRoot;
    public UIGrid HarvestListRoot_grid;
    public GameObject HarvestOnceResult_prab;
    /// <summary>
    /// Seconds elapsed in the current run. The slider shows NowSliderTime / SliderSpeed, so 1.5 s
    /// with SliderSpeed 3 gives 0.5.
    /// </summary>
    public float NowSliderTime;
    public UISlider thisSlider;
    private List<normalRoleBase> CombatBabyList = new List<normalRoleBase>();
    private List<GameObject> BabyHeadList = new List<GameObject>();
    private List<GameObject> rizhiList = new List<GameObject>();
    public float SliderSpeed = 3f;
    private List<GameObject> HarvestResultList = new List<GameObject>();
    /// <summary>
    /// Hero uuid to level, snapshot before a result arrives. ShowGainInfo compares new levels
    /// against it to play level-up effects.
    /// </summary>
    private Dictionary<string, int> baobaoLavlist = new Dictionary<string, int>();
    private string Leftstr1 = UIStringMag.inst.s_shenyu;
    private string Leftstr2 = UIStringMag.inst.str_cishu;
    public int TitleHigh = 100;
    public int OneRowHigh = 50;
    /// <summary>
    /// Runs still to do, including the current one. Update lowers it after each consumed result and
    /// shows it via SetLeftHarVest.
    /// </summary>
    private int AskHarvestNum;
    /// <summary>
    /// Completed runs in this sweep, used to number each result entry's title.
    /// </summary>
    private int FinishHarvestNum;
    /// <summary>
    /// True while the slider is filling. It is false between sending a request and Update accepting
    /// the result.
    /// </summary>
    private bool b_UpdataHarvestProject;
    private int playlav;
    public UILabel LeftHarVestLabel;
    public GameObject obj_QuitTip;
    public UIButtonMessage YesQuit;
    public UIButtonMessage NoQuit;
    /// <summary>
    /// While true, UpdataHarvestProject does not advance the slider.
    /// </summary>
    private bool b_ShowTip;

    private void Start() {
      SwepComplete.text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("SwepComplete");
    }

    /// <summary>
    /// Per-frame driver: advances the run timer, refreshes stamina after a purchase, steps to the
    /// next run, and updates the scroll arrows.
    /// </summary>
    private void Update() {
      UpdataHarvestProject(Time.deltaTime);
      // checkShowTili is set by BuyStaConfirm. The label is rewritten once the player's stamina
      // differs from the text shown, then polling stops.
      if (checkShowTili && (Nowstamina.text != dotaClient.Ins.theMe.sta.ToString())) {
        checkShowTili = false;
        Nowstamina.text = dotaClient.Ins.theMe.sta.ToString();
      }
      // Advance to the next run only when the reply is in and its entry has finished animating.
      // With AskHarvestNum 3, the first result drops it to 2 and restarts the slider, and the
      // third drops it to 0 and ends the sweep, so three requests are sent in all.
      if (((AskHarvestNum > 0) && NetBack) && ((TempHaverst != null) && (TempHaverst.type == AnimaType.over))) {
        RobotComplete.SetActive(false);
        NowCount.SetActive(true);
        AskHarvestNum--;
        NetBack = false;
        // Resetting the entry to stay keeps this block from firing again on the same result,
        // together with NetBack = false.
        TempHaverst.type = AnimaType.stay;
        NowSliderTime = 0f;
        thisSlider.sliderValue = NowSliderTime / SliderSpeed;
        SetLeftHarVest();
        b_UpdataHarvestProject = true;
        if (AskHarvestNum <= 0) {
          CB_CancelHarvest();
        }
      }
      // A bar size of 1 means all log content fits, so both arrows are hidden. Otherwise, with
      // showPivot set, the arrows follow scroll position: below 0.1 only the right one shows,
      // above 0.9 only the left one, and between them both. While showPivot is false the arrows
      // keep whatever state they had.
      if (JudgeBar.barSize == 1f) {
        if (RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled) {
          RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
        }
        if (LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled) {
          LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
        }
      }
      else if ((JudgeBar.barSize != 1f) && showPivot) {
        if (JudgeBar.scrollValue < 0.1f) {
          if (!RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled) {
            RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
          }
          if (LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled) {
            LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
          }
        }
        else if (JudgeBar.scrollValue > 0.9f) {
          if (RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled) {
            RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
          }
          if (!LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled) {
            LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
          }
        }
        else {
          if (!RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled) {
            RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
          }
          if (!LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled) {
            LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
          }
        }
      }
    }

    /// <summary>
    /// Wires buttons by method-name strings on UIButtonMessage. Renaming CB_StartHarvest,
    /// CB_CancelHarvest, CloseUI, CB_YesQuit, CB_NoQuit, TiaozhanOnce or TiaozhanNci breaks these
    /// bindings without a compile error.
    /// </summary>
    private void IniCS() {
      for (int i = 0; i < HarvestCheckBox.Length; i++) {
        if (HarvestCheckBox[i] != null) {
          // Each checkbox gets an lgUICheckboxExpand, reused if present. It is given this object,
          // the callback name and its option's run count, so HarvestNum must be at least as long
          // as HarvestCheckBox.
          lgUICheckboxExpand checkboxExpand = HarvestCheckBox[i].GetComponent<lgUICheckboxExpand>();
          if (checkboxExpand == null) {
            checkboxExpand = HarvestCheckBox[i].AddComponent<lgUICheckboxExpand>();
          }
          checkboxExpand.IniCheckBox(base.gameObject, "CB_ChooseHarvestNum", HarvestNum[i]);
        }
      }
      if (StartHarvest != null) {
        StartHarvest.target = base.gameObject;
        StartHarvest.functionName = "CB_StartHarvest";
        StartHarvest.trigger = UIButtonMessage.Trigger.OnClick;
      }
      if (CancelHarvest != null) {
        CancelHarvest.target = base.gameObject;
        CancelHarvest.functionName = "CB_CancelHarvest";
        CancelHarvest.trigger = UIButtonMessage.Trigger.OnClick;
      }
      if (QuicHarvest != null) {
        QuicHarvest.target = base.gameObject;
        QuicHarvest.functionName = "CloseUI";
        QuicHarvest.trigger = UIButtonMessage.Trigger.OnClick;
      }
      if (YesQuit != null) {
        YesQuit.target = base.gameObject;
        YesQuit.functionName = "CB_YesQuit";
        YesQuit.trigger = UIButtonMessage.Trigger.OnClick;
      }
      if (NoQuit != null) {
        NoQuit.target = base.gameObject;
        NoQuit.functionName = "CB_NoQuit";
        NoQuit.trigger = UIButtonMessage.Trigger.OnClick;
      }
      if (base.gameObject != null) {
        // Clicking the panel root itself also routes to CloseUI.
        base.gameObject.AddComponent<UIButtonMessage>().functionName = "CloseUI";
        base.gameObject.GetComponent<UIButtonMessage>().target = base.gameObject;
        base.gameObject.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
      }
      // Tiaozhancishu is indexed directly, so it needs at least two elements. Element 0 is the
      // single-run button and element 1 the multi-run button.
      if (Tiaozhancishu[0] != null) {
        Tiaozhancishu[0].functionName = "TiaozhanOnce";
        Tiaozhancishu[0].target = base.gameObject;
        Tiaozhancishu[0].trigger = UIButtonMessage.Trigger.OnClick;
      }
      if (Tiaozhancishu[1] != null) {
        Tiaozhancishu[1].functionName = "TiaozhanNci";
        Tiaozhancishu[1].target = base.gameObject;
        Tiaozhancishu[1].trigger = UIButtonMessage.Trigger.OnClick;
      }
    }

    /// <summary>
    /// Rebuilds one head per fighting hero from teamMgr. Each head is a RobotHeadPic clone holding
    /// a HeroHeadPic clone, with its exp bar set to exp over the level's needed exp (for example 30
    /// of 120 gives 0.25). Null heroes are skipped, yet ShowGainInfo indexes BabyHeadList by the
    /// reply's battle list index, so both lists need the same order and count.
    /// </summary>
    private void InitHead() {
      ClearHead();
      CombatBabyList.Clear();
      CombatBabyList.AddRange(teamMgr.Ins.get_fight_babys());
      for (int i = 0; i < CombatBabyList.Count; i++) {
        if (CombatBabyList[i] != null) {
          GameObject headRoot = UnityEngine.Object.Instantiate(RobotHeadPic) as GameObject;
          headRoot.transform.parent = HeadPrefebGrid.transform;
          headRoot.transform.localPosition = Vector3.zero;
          headRoot.transform.localScale = Vector3.one;
          GameObject heroHead = UnityEngine.Object.Instantiate(HeroHeadPic) as GameObject;
          heroHead.transform.parent = headRoot.transform;
          heroHead.transform.localPosition = Vector3.zero;
          heroHead.transform.localScale = Vector3.one;
          heroHead.transform.GetComponent<lgHeroCardMag>().InitTouxiang(CombatBabyList[i], false, true);
          headRoot.transform.FindChild("Progress Bar").GetComponent<UISlider>().sliderValue = ((float) CombatBabyList[i].exp) / ((float) roleDataDB.Ins.getLvl_needExp(CombatBabyList[i].lvl));
          BabyHeadList.Add(headRoot);
        }
      }
      HeadPrefebGrid.repositionNow = true;
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so each head is unparented first to take
    /// it out of the grid right away.
    /// </summary>
    private void ClearHead() {
      for (int i = 0; i < BabyHeadList.Count; i++) {
        BabyHeadList[i].transform.parent = null;
        UnityEngine.Object.Destroy(BabyHeadList[i]);
      }
      BabyHeadList.Clear();
    }

    /// <summary>
    /// Prepares the panel for a map. It rebuilds the heads, wires buttons once, stores the map and
    /// its stamina cost, derives the option-1 run count, resets the views and selects option 0.
    /// </summary>
    public void OpenUI(mapBaseInfo MapBaseInfo) {
      InitHead();
      if (!b_Inics) {
        IniCS();
        b_Inics = true;
      }
      if (HarvestPlane != null) {
        HarvestPlane.Play(true);
      }
      HarvestMapInfo = MapBaseInfo;
      DUNeedSta = HarvestMapInfo.stamina;
      // Normal map: VIP 2 or higher always gets 10. Otherwise free sweeps left (max minus used)
      // are used when between 1 and 9, and anything else gives 10. For example max 5 and used 2
      // gives 3, while used 5 gives 0 and so 10. The same rule is repeated in CB_CancelHarvest and
      // BuyYkUpdate, and the elite rule below is also in UpdataTiaozhancishu, so they agree only
      // if edited together.
      if (HarvestMapInfo.mapType == mapDefine.mapType.map_normal) {
        if (Vip_Msg.ins.VipLevel >= 2) {
          HarvestNum[1] = 10;
        }
        else {
          int leftTimes = Vip_Msg.ins.GetMax_SaodangTimes() - Vip_Msg.ins.HaveSaodang;
          if ((leftTimes >= 10) || (leftTimes <= 0)) {
            HarvestNum[1] = 10;
          }
          else {
            HarvestNum[1] = leftTimes;
          }
        }
      }
      else if (HarvestMapInfo.mapType == mapDefine.mapType.map_elite) {
        int dayTimes = HarvestMapInfo.dayTimes;
        int harvestTimes = 0;
        int leftTimes = Vip_Msg.ins.GetMax_SaodangTimes() - Vip_Msg.ins.HaveSaodang;
        if (mapLogic.Ins.dic_epic.ContainsKey(HarvestMapInfo.ID)) {
          harvestTimes = dayTimes - mapLogic.Ins.dic_epic[HarvestMapInfo.ID];
        }
        else {
          harvestTimes = dayTimes;
        }
        if ((Vip_Msg.ins.VipLevel < 2) && (leftTimes <= harvestTimes) && (leftTimes > 0)) {
          harvestTimes = leftTimes;
        }
        if (dayTimes == 0) {
          if (Vip_Msg.ins.VipLevel >= 2) {
            harvestTimes = 10;
          }
          else if ((leftTimes >= 10) || (leftTimes <= 0)) {
            harvestTimes = 10;
          }
          else {
            harvestTimes = leftTimes;
          }
        }
        HarvestNum[1] = harvestTimes;
      }
      // A non-positive cost is only logged here. It would divide by zero in CB_StartHarvest if the
      // -1 option is chosen.
      if (DUNeedSta <= 0) {
        Debug.Log("OpenUI() --ERROR--DUNeedSta<=0");
      }
      if (UIGrid_Option) {
        UIGrid_Option.SetActive(true);
      }
      if (NowCount) {
        NowCount.SetActive(false);
      }
      if (RobotComplete) {
        RobotComplete.SetActive(false);
      }
      if (LogBox) {
        LogBox.SetActive(true);
      }
      if (Nowstamina) {
        Nowstamina.text = dotaClient.Ins.theMe.sta.ToString();
      }
      if (CostGemLabel) {
        CostGemLabel.text = vipMgr.Ins.get_one_times_price().ToString();
      }
      UnlimitLabel.text = string.Empty;
      ChooseHarvestNum = HarvestNum[0];
      UICheckbox checkbox = HarvestCheckBox[0].GetComponent<UICheckbox>();
      // Selects the first checkbox through SendMessage, so no receiver is required if the
      // component lacks Set.
      HarvestCheckBox[0].SendMessage("Set", true, SendMessageOptions.DontRequireReceiver);
      b_StartHarvest = false;
      ClearHarvestResultList();
      UpdataOptionName(DUNeedSta);
    }

    /// <summary>
    /// Writes option and button labels from run counts times needsta. For example 10 runs at 6
    /// stamina show 10, then str_cixiaohao, then 60, then str_tili. The option labels are only
    /// written when optionname and HarvestNum have equal length.
    /// </summary>
    public void UpdataOptionName(int needsta) {
      if ((optionname != null) && (optionname.Length == HarvestNum.Length)) {
        for (int i = 0; i < optionname.Length; i++) {
          if (HarvestNum[i] != -1) {
            int cost = HarvestNum[i] * needsta;
            optionname[i].text = HarvestNum[i].ToString() + UIStringMag.inst.str_cixiaohao + cost.ToString() + UIStringMag.inst.str_tili;
          }
          else {
            optionname[i].text = UIStringMag.inst.str_xiaohaotili;
          }
        }
      }
      if (TiaozhanNameLb[0] != null) {
        TiaozhanNameLb[0].text = UIStringMag.inst.str_saodang + HarvestNum[0].ToString() + UIStringMag.inst.str_cishu;
      }
      if (TiaozhanNameLb[1] != null) {
        // A count of 0 shows the no-sweep text centred and hides the stamina icon and cost label.
        // A nonzero count restores the offset and shows them again.
        if (HarvestNum[1] == 0) {
          TiaozhanNameLb[1].text = UIStringMag.inst.str_noSaodang;
          TiaozhanNameLb[1].gameObject.transform.localPosition = Vector3.zero;
          Tiaozhancishu[1].gameObject.transform.FindChild("IMG_Ap").gameObject.SetActive(false);
          TiaozhancishuLb[1].gameObject.SetActive(false);
        }
        else {
          TiaozhanNameLb[1].text = UIStringMag.inst.str_saodang + HarvestNum[1].ToString() + UIStringMag.inst.str_cishu;
          TiaozhanNameLb[1].gameObject.transform.localPosition = new Vector3(-34f, 0f, -20f);
          Tiaozhancishu[1].gameObject.transform.FindChild("IMG_Ap").gameObject.SetActive(true);
          TiaozhancishuLb[1].gameObject.SetActive(true);
        }
      }
      if (TiaozhancishuLb[0] != null) {
        int onceCost = HarvestNum[0] * needsta;
        TiaozhancishuLb[0].text = onceCost.ToString();
      }
      if (TiaozhancishuLb[1] != null) {
        int multiCost = HarvestNum[1] * needsta;
        TiaozhancishuLb[1].text = multiCost.ToString();
      }
      // Free/paid indicator: VIP 2 or higher hides both markers, no free sweeps left shows the gem
      // cost, otherwise it shows "left/max" such as "3/5". CB_NetGetHarvestResult repeats this
      // block after each run.
      int leftTimes = Vip_Msg.ins.GetMax_SaodangTimes() - Vip_Msg.ins.HaveSaodang;
      int maxTimes = Vip_Msg.ins.GetMax_SaodangTimes();
      if (Vip_Msg.ins.VipLevel >= 2) {
        FreeHavest.SetActive(false);
        CostGem.SetActive(false);
      }
      else if (leftTimes <= 0) {
        FreeHavest.SetActive(false);
        CostGem.SetActive(true);
      }
      else {
        FreeHavest.SetActive(true);
        FreeHavestTimes.text = leftTimes.ToString() + "/" + maxTimes.ToString();
        CostGem.SetActive(false);
      }
    }

    /// <summary>
    /// During a sweep this goes to ShowQuitTip instead of closing. Otherwise it plays the close
    /// tweens, notifies the dungeon manager, and leaves deactivation to ClosePanelCallback when the
    /// Scale tween finishes.
    /// </summary>
    public void CloseUI() {
      SoundMag.Ins.Play("DUI12", false, PlayType.PT_Effect);
      if (b_StartHarvest) {
        ShowQuitTip();
      }
      else {
        if (HarvestPlane) {
          HarvestPlane.Play(false);
        }
        ClearHarvestResultList();
        if (UIDungeonMagCS) {
          UIDungeonMagCS.CB_HarvestReturn();
        }
        base.transform.FindChild("Scale").GetComponent<TweenScale>().Play(false);
        base.transform.FindChild("Scale").GetComponent<TweenScale>().Reset();
        base.transform.FindChild("Scale").GetComponent<TweenScale>().onFinished = new UITweener.OnFinished(ClosePanelCallback);
      }
    }

    /// <summary>
    /// Cancels any running sweep first. The panel is only closed when the argument is true.
    /// </summary>
    public void CloseUI(bool zhijietuichu) {
      SoundMag.Ins.Play("DUI12", false, PlayType.PT_Effect);
      if (b_StartHarvest) {
        CB_CancelHarvest();
      }
      if (zhijietuichu) {
        if (HarvestPlane) {
          HarvestPlane.Play(false);
        }
        ClearHarvestResultList();
        if (UIDungeonMagCS) {
          UIDungeonMagCS.CB_HarvestReturn();
        }
        base.transform.FindChild("Scale").GetComponent<TweenScale>().Play(false);
        base.transform.FindChild("Scale").GetComponent<TweenScale>().Reset();
        base.transform.FindChild("Scale").GetComponent<TweenScale>().onFinished = new UITweener.OnFinished(ClosePanelCallback);
      }
    }

    /// <summary>
    /// Runs when the Scale close tween finishes. It refreshes the dungeon panel's counts, puts the
    /// log scroll back to its start for the next open, and hides this object.
    /// </summary>
    private void ClosePanelCallback(UITweener tween) {
      if (Pop_Dungeon_Panel.ins != null) {
        Pop_Dungeon_Panel.ins.UpdateTimes();
      }
      JudgeBar.scrollValue = 0f;
      base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Receives the run count bound to a checkbox in IniCS.
    /// </summary>
    public void CB_ChooseHarvestNum(int HarvestNum) {
      ChooseHarvestNum = HarvestNum;
    }

    /// <summary>
    /// Elite maps first check remaining daily attempts; a dayTimes of 0 is treated as 10. If none
    /// remain, or the choice exceeds them (for example 3 chosen with 2 left), the attempt-purchase
    /// prompt opens and nothing starts.
    /// </summary>
    public void CB_StartHarvest() {
      SoundMag.Ins.Play("DUI12", false, PlayType.PT_Effect);
      if (HarvestMapInfo.mapType == mapDefine.mapType.map_elite) {
        int dayTimes = 0;
        int maxDayTimes = HarvestMapInfo.dayTimes;
        if (mapLogic.Ins.dic_epic.ContainsKey(HarvestMapInfo.ID)) {
          dayTimes = maxDayTimes - mapLogic.Ins.dic_epic[HarvestMapInfo.ID];
        }
        else {
          dayTimes = maxDayTimes;
        }
        if (maxDayTimes == 0) {
          dayTimes = 10;
        }
        if ((dayTimes == 0) || (ChooseHarvestNum > dayTimes)) {
          int boughtTimes = mapLogic.Ins.GetHasBug_jy(HarvestMapInfo.ID);
          thisBuyneedzuanshi = ShopSys.Ins.get_buy_jyMap_price(boughtTimes);
          NoticeMsg.Ins.CallTimesNoticeMsg(Buy_Type.JYFuben, UIStringMag.inst.str_Duchongzhi, 0, thisBuyneedzuanshi, Vip_Msg.ins.GetMax_ReflashTime(), boughtTimes, new MsgCallback(BuyTimesConfirm));
          return;
        }
      }
      // -1 resolves by integer division, so 47 stamina at 6 per run gives 7 runs. A result of 0 or
      // less, including the initial -2, ends the method silently.
      int harvestCount = ChooseHarvestNum;
      NowSta = dotaClient.Ins.theMe.sta;
      if (harvestCount == -1) {
        harvestCount = NowSta / DUNeedSta;
      }
      if (harvestCount > 0) {
        // Stamina must cover every run up front. If it cannot, the stamina-purchase prompt opens
        // instead.
        if ((harvestCount * DUNeedSta) <= NowSta) {
          if (RobotComplete) {
            RobotComplete.SetActive(false);
          }
          if (UIGrid_Option) {
            UIGrid_Option.SetActive(false);
          }
          if (NowCount) {
            NowCount.SetActive(true);
            // The start button is only hidden when NowCount exists.
            StartHarvest.gameObject.SetActive(false);
          }
          if (LogBox) {
            LogBox.SetActive(true);
          }
          showPivot = false;
          // mapLogic is told which object and method name receive the map-over reply. Renaming
          // CB_NetGetHarvestResult breaks delivery.
          mapLogic.Ins.Obj_BattleSceneMag = base.gameObject;
          mapLogic.Ins.MapOverCallFun = "CB_NetGetHarvestResult";
          ClearHarvestResultList();
          StartHarvestProject(harvestCount);
        }
        else {
          NoticeMsg.Ins.CallTimesNoticeMsg(Buy_Type.Sta, UIStringMag.inst.str_BuyTili, ShopSys.Ins.get_buy_once_sta_count(), ShopSys.Ins.get_buy_sta_price(), Vip_Msg.ins.GetMax_StaTime(), ShopSys.Ins.buyStaTimes, new MsgCallback(BuyStaConfirm));
        }
      }
    }

    /// <summary>
    /// Confirms buying more elite attempts. The purchase count must be under the VIP refresh limit
    /// and diamonds must cover thisBuyneedzuanshi, otherwise notice DT149 or DT21 is shown. On
    /// success, UpdataTiaozhancishu is registered as ShopSys's reply handler.
    /// </summary>
    public void BuyTimesConfirm(bool IsConfirm) {
      if (IsConfirm) {
        int hasbugnum = mapLogic.Ins.GetHasBug_jy(HarvestMapInfo.ID);
        if (hasbugnum < Vip_Msg.ins.GetMax_ReflashTime()) {
          if (dotaClient.Ins.theMe.diamond >= thisBuyneedzuanshi) {
            ShopSys.Ins.myJYMap_BuyTimes_UICB = new ShopSys.JYMap_BuyTimes_UICB(UpdataTiaozhancishu);
            ShopSys.Ins.b_CB_JYMap_BuyTimes = true;
            ShopSys.Ins.ask_JYMap_times(HarvestMapInfo);
          }
          else {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT21", 0);
          }
        }
        else {
          NoticeMsg.Ins.CallNoticeMsg1Prefab("DT149", 0);
        }
      }
    }

    /// <summary>
    /// Reply handler for the attempt purchase. It unregisters itself first so later purchases
    /// elsewhere do not call into this panel, then recomputes option 1 with the elite rule and
    /// relabels.
    /// </summary>
    public void UpdataTiaozhancishu(int succ) {
      ShopSys.Ins.myJYMap_BuyTimes_UICB = null;
      ShopSys.Ins.b_CB_JYMap_BuyTimes = false;
      int harvestTimes = 0;
      int dayTimes = HarvestMapInfo.dayTimes;
      int leftTimes = Vip_Msg.ins.GetMax_SaodangTimes() - Vip_Msg.ins.HaveSaodang;
      if (mapLogic.Ins.dic_epic.ContainsKey(HarvestMapInfo.ID)) {
        harvestTimes = dayTimes - mapLogic.Ins.dic_epic[HarvestMapInfo.ID];
      }
      else {
        harvestTimes = dayTimes;
      }
      if ((Vip_Msg.ins.VipLevel < 2) && (leftTimes <= harvestTimes) && (leftTimes > 0)) {
        harvestTimes = leftTimes;
      }
      if (dayTimes == 0) {
        if (Vip_Msg.ins.VipLevel >= 2) {
          harvestTimes = 10;
        }
        else if ((leftTimes >= 10) || (leftTimes <= 0)) {
          harvestTimes = 10;
        }
        else {
          harvestTimes = leftTimes;
        }
      }
      HarvestNum[1] = harvestTimes;
      UpdataOptionName(DUNeedSta);
    }

    /// <summary>
    /// Confirms buying stamina. It checks the purchase limit, then the diamond price of the next
    /// purchase (indexed by buyStaTimes). It sets checkShowTili so Update refreshes the label once
    /// the new stamina arrives.
    /// </summary>
    public void BuyStaConfirm(bool IsConfirm) {
      if (IsConfirm) {
        if (ShopSys.Ins.buyStaTimes < Vip_Msg.ins.GetMax_StaTime()) {
          if (dotaClient.Ins.theMe.diamond >= Vip_Msg.ins.Get_StaDiamond(ShopSys.Ins.buyStaTimes)) {
            ShopSys.Ins.ask_buy_sta();
            checkShowTili = true;
          }
          else {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT21", 0);
          }
        }
        else {
          NoticeMsg.Ins.CallNoticeMsg1Prefab("DT149", 0);
        }
      }
    }

    /// <summary>
    /// Stops the sweep loop and restores the option view. Clearing TempHaverst closes Update's
    /// next-run gate. Clearing both flags stops the slider. Option 1 is recomputed because free
    /// sweeps or daily attempts may have been spent.
    /// </summary>
    public void CB_CancelHarvest() {
      TempHaverst = null;
      checkShowTili = false;
      SoundMag.Ins.Play("DUI12", false, PlayType.PT_Effect);
      b_StartHarvest = false;
      b_UpdataHarvestProject = false;
      NowSliderTime = 0f;
      showPivot = true;
      if (UIGrid_Option) {
        UIGrid_Option.SetActive(true);
      }
      if (NowCount) {
        NowCount.SetActive(false);
      }
      if (RobotComplete) {
        RobotComplete.SetActive(false);
      }
      if (LogBox) {
        // The log box is hidden here, whereas OpenUI and BuyYkUpdate show it.
        LogBox.SetActive(false);
      }
      if (Nowstamina) {
        Nowstamina.text = dotaClient.Ins.theMe.sta.ToString();
      }
      if (HarvestMapInfo.mapType == mapDefine.mapType.map_normal) {
        if (Vip_Msg.ins.VipLevel >= 2) {
          HarvestNum[1] = 10;
        }
        else {
          int leftTimes = Vip_Msg.ins.GetMax_SaodangTimes() - Vip_Msg.ins.HaveSaodang;
          if ((leftTimes >= 10) || (leftTimes <= 0)) {
            HarvestNum[1] = 10;
          }
          else {
            HarvestNum[1] = leftTimes;
          }
        }
      }
      else if (HarvestMapInfo.mapType == mapDefine.mapType.map_elite) {
        int dayTimes = HarvestMapInfo.dayTimes;
        int harvestTimes = 0;
        int leftTimes = Vip_Msg.ins.GetMax_SaodangTimes() - Vip_Msg.ins.HaveSaodang;
        if (mapLogic.Ins.dic_epic.ContainsKey(HarvestMapInfo.ID)) {
          harvestTimes = dayTimes - mapLogic.Ins.dic_epic[HarvestMapInfo.ID];
        }
        else {
          harvestTimes = dayTimes;
        }
        if ((Vip_Msg.ins.VipLevel < 2) && (leftTimes <= harvestTimes) && (leftTimes > 0)) {
          harvestTimes = leftTimes;
        }
        if (dayTimes == 0) {
          if (Vip_Msg.ins.VipLevel >= 2) {
            harvestTimes = 10;
          }
          else if ((leftTimes >= 10) || (leftTimes <= 0)) {
            harvestTimes = 10;
          }
          else {
            harvestTimes = leftTimes;
          }
        }
        HarvestNum[1] = harvestTimes;
      }
      UpdataOptionName(DUNeedSta);
    }

    /// <summary>
    /// Single-run button: moves the log drag panel back to x and y of 0, keeping z, and selects
    /// option 0. With no free sweeps left it needs diamonds for one paid run, otherwise it offers
    /// the shop.
    /// </summary>
    public void TiaozhanOnce() {
      Panel_Log_Drag.transform.localPosition = new Vector3(0f, 0f, Panel_Log_Drag.transform.localPosition.z);
      ChooseHarvestNum = HarvestNum[0];
      int leftTimes = Vip_Msg.ins.GetMax_SaodangTimes() - Vip_Msg.ins.HaveSaodang;
      int price = vipMgr.Ins.get_one_times_price();
      if (leftTimes <= 0) {
        if (dotaClient.Ins.theMe.diamond >= price) {
          CB_StartHarvest();
        }
        else {
          NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.str_BuyDiamand, new MsgCallback(CB_GotoShop));
        }
      }
      else {
        CB_StartHarvest();
      }
    }

    /// <summary>
    /// Multi-run button, needing VIP 1 or higher, otherwise it offers the shop. With no free sweeps
    /// it checks diamonds against ten times the single price whatever HarvestNum[1] is, so price 5
    /// needs 50.
    /// </summary>
    public void TiaozhanNci() {
      Panel_Log_Drag.transform.localPosition = new Vector3(0f, 0f, Panel_Log_Drag.transform.localPosition.z);
      int leftTimes = Vip_Msg.ins.GetMax_SaodangTimes() - Vip_Msg.ins.HaveSaodang;
      int price = vipMgr.Ins.get_one_times_price();
      if (Vip_Msg.ins.VipLevel >= 1) {
        ChooseHarvestNum = HarvestNum[1];
        if (leftTimes <= 0) {
          if (dotaClient.Ins.theMe.diamond >= (price * 10)) {
            CB_StartHarvest();
          }
          else {
            NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.str_BuyDiamand, new MsgCallback(CB_GotoShop));
          }
        }
        else {
          CB_StartHarvest();
        }
      }
      else {
        NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.str_VipSaodang, new MsgCallback(CB_GotoShop));
      }
    }

    /// <summary>
    /// Shop callback registered by CB_GotoShop. It repeats OpenUI's count and label refresh without
    /// rebuilding heads, changing the selection or clearing results.
    /// </summary>
    private void BuyYkUpdate() {
      DUNeedSta = HarvestMapInfo.stamina;
      if (HarvestMapInfo.mapType == mapDefine.mapType.map_normal) {
        if (Vip_Msg.ins.VipLevel >= 2) {
          HarvestNum[1] = 10;
        }
        else {
          int leftTimes = Vip_Msg.ins.GetMax_SaodangTimes() - Vip_Msg.ins.HaveSaodang;
          if ((leftTimes >= 10) || (leftTimes <= 0)) {
            HarvestNum[1] = 10;
          }
          else {
            HarvestNum[1] = leftTimes;
          }
        }
      }
      else if (HarvestMapInfo.mapType == mapDefine.mapType.map_elite) {
        int dayTimes = HarvestMapInfo.dayTimes;
        int harvestTimes = 0;
        int leftTimes = Vip_Msg.ins.GetMax_SaodangTimes() - Vip_Msg.ins.HaveSaodang;
        if (mapLogic.Ins.dic_epic.ContainsKey(HarvestMapInfo.ID)) {
          harvestTimes = dayTimes - mapLogic.Ins.dic_epic[HarvestMapInfo.ID];
        }
        else {
          harvestTimes = dayTimes;
        }
        if ((Vip_Msg.ins.VipLevel < 2) && (leftTimes <= harvestTimes) && (leftTimes > 0)) {
          harvestTimes = leftTimes;
        }
        if (dayTimes == 0) {
          if (Vip_Msg.ins.VipLevel >= 2) {
            harvestTimes = 10;
          }
          else if ((leftTimes >= 10) || (leftTimes <= 0)) {
            harvestTimes = 10;
          }
          else {
            harvestTimes = leftTimes;
          }
        }
        HarvestNum[1] = harvestTimes;
      }
      if (DUNeedSta <= 0) {
        Debug.Log("OpenUI() --ERROR--DUNeedSta<=0");
      }
      if (UIGrid_Option) {
        UIGrid_Option.SetActive(true);
      }
      if (NowCount) {
        NowCount.SetActive(false);
      }
      if (RobotComplete) {
        RobotComplete.SetActive(false);
      }
      if (LogBox) {
        LogBox.SetActive(true);
      }
      if (Nowstamina) {
        Nowstamina.text = dotaClient.Ins.theMe.sta.ToString();
      }
      if (CostGemLabel) {
        CostGemLabel.text = vipMgr.Ins.get_one_times_price().ToString();
      }
      UnlimitLabel.text = string.Empty;
      UpdataOptionName(DUNeedSta);
    }

    /// <summary>
    /// Opens the shop and registers BuyYkUpdate to refresh this panel when the shop reports back.
    /// </summary>
    public void CB_GotoShop(bool bIsConfrim) {
      if (bIsConfrim) {
        xdShopMgr.inst.showShop(true);
        xdShopMgr.inst._Havest = new Havest(BuyYkUpdate);
      }
    }

    /// <summary>
    /// Arms the loop for Num runs and snapshots hero levels so the first result can detect
    /// level-ups. Num of 0 or less only logs and leaves the loop idle.
    /// </summary>
    private void StartHarvestProject(int Num) {
      if (Num <= 0) {
        Debug.Log("StartHarvestProject() ERROR---Num<=0");
      }
      else {
        b_StartHarvest = true;
        AskHarvestNum = Num;
        FinishHarvestNum = 0;
        NowSliderTime = 0f;
        thisSlider.sliderValue = NowSliderTime / SliderSpeed;
        b_UpdataHarvestProject = true;
        SetLeftHarVest();
        UpdataLav();
      }
    }

    /// <summary>
    /// Records the player level and each combat hero's level by uuid. Dictionary.Add throws if two
    /// heroes share a uuid.
    /// </summary>
    private void UpdataLav() {
      playlav = dotaClient.Ins.theMe.lvl;
      List<normalRoleBase> heroCombatList = lgHeroDefine.inst.GetHeroCombatList();
      int count = heroCombatList.Count;
      this.baobaoLavlist.Clear();
      this.baobaoLavlist = new Dictionary<string, int>(count);
      for (int i = 0; i < count; i++) {
        if (heroCombatList[i] != null) {
          this.baobaoLavlist.Add(heroCombatList[i].uuid, heroCombatList[i].lvl);
        }
      }
    }

    /// <summary>
    /// Adds frame time until SliderSpeed is reached; the frame after that sends the request. At
    /// SliderSpeed 3 and 60 frames per second that is about 180 frames per run. Nothing advances
    /// while waiting for a reply or while b_ShowTip is set.
    /// </summary>
    private void UpdataHarvestProject(float addTime) {
      if ((b_StartHarvest && b_UpdataHarvestProject) && !b_ShowTip) {
        if (NowSliderTime < SliderSpeed) {
          NowSliderTime += addTime;
          thisSlider.sliderValue = NowSliderTime / SliderSpeed;
        }
        else {
          FinishOnceHarvest();
        }
      }
    }

    /// <summary>
    /// Sends one auto-clear request (the VIP variant at VIP 2 or higher), stops the slider and
    /// shows loading until CB_NetGetHarvestResult arrives.
    /// </summary>
    private void FinishOnceHarvest() {
      if (dotaClient.Ins.theMe.VipLevel >= 2) {
        gameModule.ask_auto_map_vip(HarvestMapInfo);
      }
      else {
        gameModule.ask_auto_map(HarvestMapInfo);
      }
      b_UpdataHarvestProject = false;
      NowSliderTime = 0f;
      Loading.Ins.StartLoading();
    }

    /// <summary>
    /// Handles one run's reply: hides loading, counts the run, refreshes the free/paid indicator,
    /// adds the result entry, then sets NetBack so Update can start the next run once the entry's
    /// animation ends.
    /// </summary>
    public void CB_NetGetHarvestResult(js_map_over msg) {
      Loading.Ins.StopLoading();
      checkShowTili = false;
      SoundMag.Ins.Play("DUI13", false, PlayType.PT_Effect);
      FinishHarvestNum++;
      int leftTimes = Vip_Msg.ins.GetMax_SaodangTimes() - Vip_Msg.ins.HaveSaodang;
      int maxTimes = Vip_Msg.ins.GetMax_SaodangTimes();
      if (Vip_Msg.ins.VipLevel >= 2) {
        FreeHavest.SetActive(false);
        CostGem.SetActive(false);
      }
      else if (leftTimes <= 0) {
        FreeHavest.SetActive(false);
        CostGem.SetActive(true);
      }
      else {
        FreeHavest.SetActive(true);
        FreeHavestTimes.text = leftTimes.ToString() + "/" + maxTimes.ToString();
        CostGem.SetActive(false);
      }
      ShowGainInfo(ref msg.data.gain);
      NowCount.SetActive(false);
      RobotComplete.SetActive(true);
      NetBack = true;
      // Refreshes other open screens chosen by UIIndexPanelLogic.OpenFunList, the first entry for
      // the hero screen and the last for the others, so the list must not be empty.
      if ((lgHeroMag.Ins != null) && (UIIndexPanelLogic.Ins.OpenFunList[0] != ButtonFuncList_.Dungeon)) {
        lgHeroMag.Ins.SetShowInfo();
      }
      if (((UpGradeMag.Ins != null) && (UIIndexPanelLogic.Ins.OpenFunList[UIIndexPanelLogic.Ins.OpenFunList.Count - 1] == ButtonFuncList_.Player_UpGrade)) ) {
        UpGradeMag.Ins.HavestUpdateUI();
      }
      if (((lgTrainMag.Ins != null) && (UIIndexPanelLogic.Ins.OpenFunList[UIIndexPanelLogic.Ins.OpenFunList.Count - 1] == ButtonFuncList_.Player_UpLv))) {
        lgTrainMag.Ins.HavestUpdateUI();
      }
      if (((lgHeroListPlanMag.Ins != null) && (UIIndexPanelLogic.Ins.OpenFunList[UIIndexPanelLogic.Ins.OpenFunList.Count - 1] == ButtonFuncList_.HeroHome))) {
        lgHeroListPlanMag.Ins.UpdateSoul(Pop_Dungeon_Panel.ins.GetBaby());
      }
      if (Nowstamina) {
        Nowstamina.text = dotaClient.Ins.theMe.sta.ToString();
      }
    }

    /// <summary>
    /// Shows runs remaining, including the one in progress.
    /// </summary>
    private void SetLeftHarVest() {
      if (LeftHarVestLabel) {
        LeftHarVestLabel.text = AskHarvestNum.ToString();
      }
    }

    /// <summary>
    /// Returns the clipped log panel to its start by zeroing both the transform x and the clip x,
    /// then removes every entry. Entries are deactivated and unparented at once because Destroy is
    /// deferred.
    /// </summary>
    private void ClearHarvestResultList() {
      if (LogPanel != null) {
        Vector4 clipRange = LogPanel.clipRange;
        Vector3 localPosition = LogPanel.transform.localPosition;
        localPosition.x = 0f;
        clipRange.x = 0f;
        LogPanel.transform.localPosition = localPosition;
        LogPanel.clipRange = clipRange;
      }
      for (int i = 0; i < rizhiList.Count; i++) {
        if (rizhiList[i]) {
          rizhiList[i].transform.parent = null;
          rizhiList[i].SetActive(false);
          UnityEngine.Object.Destroy(rizhiList[i], 0f);
        }
      }
      rizhiList.Clear();
    }

    /// <summary>
    /// Builds one result entry for a reply. Older entries are told to shift, level-up effects are
    /// reset, and heads are updated.
    /// </summary>
    private void ShowGainInfo(ref js_map_gain thisgamin) {
      if (rizhiList.Count != 0) {
        for (int i = 0; i < rizhiList.Count; i++) {
          rizhiList[i].GetComponent<UIHavestItem>().SetMove();
        }
      }
      for (int j = 0; j < BabyHeadList.Count; j++) {
        BabyHeadList[j].transform.FindChild("AE_LvUp").FindChild("Animation_Lvup").gameObject.SetActive(false);
      }
      for (int k = 0; k < thisgamin.battleHeroList.Count; k++) {
        int oldLvl = 0;
        // TryGetValue yields 0 for an unknown uuid, so such a hero with any positive level counts
        // as levelled up.
        this.baobaoLavlist.TryGetValue(thisgamin.battleHeroList[k].roleData.uuid, out oldLvl);
        int lvl = thisgamin.battleHeroList[k].roleData.lvl;
        if (lvl > oldLvl) {
          BabyHeadList[k].transform.FindChild("AE_LvUp").FindChild("Animation_Lvup").gameObject.SetActive(true);
          BabyHeadList[k].transform.FindChild("AE_LvUp").FindChild("Animation_Lvup").gameObject.GetComponent<TweenAlpha>().Play(true);
          BabyHeadList[k].transform.FindChild("AE_LvUp").FindChild("Animation_Lvup").gameObject.GetComponent<TweenAlpha>().Reset();
          BabyHeadList[k].transform.FindChild("AE_LvUp").FindChild("Animation_Lvup").gameObject.GetComponent<TweenPosition>().Play(true);
          BabyHeadList[k].transform.FindChild("AE_LvUp").FindChild("Animation_Lvup").gameObject.GetComponent<TweenPosition>().Reset();
          if ((lgHeroMag.Ins != null) && (UIIndexPanelLogic.Ins.OpenFunList[0] != ButtonFuncList_.Dungeon)) {
            lgHeroMag.Ins.UpdateHeadlvl(thisgamin.battleHeroList[k].roleData);
          }
        }
        BabyHeadList[k].transform.FindChild("Progress Bar").GetComponent<UISlider>().sliderValue = ((float) thisgamin.battleHeroList[k].roleData.exp) / ((float) roleDataDB.Ins.getLvl_needExp(thisgamin.battleHeroList[k].roleData.lvl));
        // The child name comes from Unity naming clones "<prefab name>(Clone)", so this lookup
        // needs the HeroHeadPic prefab to be named HeroHeadPic0.
        BabyHeadList[k].transform.FindChild("HeroHeadPic0(Clone)").GetComponent<lgHeroCardMag>().InitTouxiang(thisgamin.battleHeroList[k].roleData, false, true);
      }
      GameObject logItem = UnityEngine.Object.Instantiate(rizhiPrefeb) as GameObject;
      logItem.transform.parent = rizhiUIGrid.transform;
      logItem.transform.localScale = Vector3.one;
      logItem.transform.localPosition = Vector3.zero;
      string str = Multiplex_Language_Control.Ins.GetLanguage_ByKey("BattleFieldLabels9");
      // The title wraps the run number with the first and last characters of the localised text,
      // so text "XY" at run 3 gives "X 3 Y[-]". The text must not be empty.
      string _title = str[0] + " " + this.FinishHarvestNum.ToString() + " " + str[str.Length - 1] + "[-]";
      logItem.GetComponent<UIHavestItem>().SetTitle(_title);
      // Exp shown is taken from the first battle hero, so the reply must list at least one.
      logItem.GetComponent<UIHavestItem>().SetExp(thisgamin.battleHeroList[0].thisExp);
      logItem.GetComponent<UIHavestItem>().SetGold(thisgamin.coin);
      if (thisgamin.itemResourceList.Count != 0) {
        for (int m = 0; m < thisgamin.itemResourceList.Count; m++) {
          GameObject item = UnityEngine.Object.Instantiate(ItemPrefeb) as GameObject;
          InventoryItemEvent itemEvent = item.GetComponent<InventoryItemEvent>();
          int quality = thisgamin.itemResourceList[m].item_data.quality;
          // Item type 5 uses the SoulQuality frame tables and other types the inventory tables.
          // The atlas comes from element 0 of a table and the sprite from the quality index, so
          // quality must be within the table's length.
          if (thisgamin.itemResourceList[m].item_data.type == 5) {
            itemEvent.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
            itemEvent.Skin_Quality.spriteName = equipDefine.SoulQuality_Head_Edge[quality];
            itemEvent.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
            itemEvent.Skin_QualityBG.spriteName = equipDefine.SoulQuality_Head_Bottom[quality];
          }
          else {
            itemEvent.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
            itemEvent.Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[quality];
            itemEvent.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
            itemEvent.Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[quality];
          }
          itemEvent.EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(thisgamin.itemResourceList[m].item_data.icon_atlas);
          itemEvent.EqupItem.GetComponent<UISprite>().spriteName = thisgamin.itemResourceList[m].item_data.icon_spriteName;
          item.AddComponent<UIOnPressEvent>().SetItem(item, thisgamin.itemResourceList[m].item_data);
          item.GetComponent<InventoryItemEvent>().SetEqupItemCount(thisgamin.itemResourceList[m].count);
          logItem.GetComponent<UIHavestItem>().SetInventoryItem(item);
        }
      }
      // Unlike the other lists, list_baby_get is null-checked. The others are assumed present.
      if ((thisgamin.list_baby_get != null) && (thisgamin.list_baby_get.Count > 0)) {
        for (int n = 0; n < thisgamin.list_baby_get.Count; n++) {
          GameObject babyItem = UnityEngine.Object.Instantiate(ItemPrefeb) as GameObject;
          babyItem.GetComponent<InventoryItemEvent>().Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Edge[0]);
          babyItem.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = equipDefine.HeroQuality_Head_Edge[thisgamin.list_baby_get[n].prop.quality];
          babyItem.GetComponent<InventoryItemEvent>().Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Bottom[0]);
          babyItem.GetComponent<InventoryItemEvent>().Skin_QualityBG.spriteName = equipDefine.HeroQuality_Head_Bottom[thisgamin.list_baby_get[n].prop.quality];
          babyItem.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(thisgamin.list_baby_get[n].prop.icon_atlas);
          babyItem.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().spriteName = thisgamin.list_baby_get[n].prop.icon_spriteName;
          babyItem.AddComponent<UIOnPressEvent>().SetItem(babyItem, thisgamin.list_baby_get[n]);
          logItem.GetComponent<UIHavestItem>().SetInventoryItem(babyItem);
        }
      }
      if (thisgamin.list_GodEquip.Count != 0) {
        for (int godIndex = 0; godIndex < thisgamin.list_GodEquip.Count; godIndex++) {
          GameObject godItem = UnityEngine.Object.Instantiate(ItemPrefeb) as GameObject;
          godItem.GetComponent<InventoryItemEvent>().Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
          godItem.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[thisgamin.list_GodEquip[godIndex].quality];
          godItem.GetComponent<InventoryItemEvent>().Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
          godItem.GetComponent<InventoryItemEvent>().Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[thisgamin.list_GodEquip[godIndex].quality];
          godItem.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(thisgamin.list_GodEquip[godIndex].icon_atlas);
          godItem.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().spriteName = thisgamin.list_GodEquip[godIndex].icon_spriteName;
          godItem.AddComponent<UIOnPressEvent>().SetItem(godItem, thisgamin.list_GodEquip[godIndex], UIOnPressPopPanel.DisplayPosition.TOP);
          logItem.GetComponent<UIHavestItem>().SetInventoryItem(godItem);
        }
      }
      if (thisgamin.list_NormalEquip.Count != 0) {
        for (int equipIndex = 0; equipIndex < thisgamin.list_NormalEquip.Count; equipIndex++) {
          GameObject equipItem = UnityEngine.Object.Instantiate(ItemPrefeb) as GameObject;
          equipItem.GetComponent<InventoryItemEvent>().Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
          equipItem.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[thisgamin.list_NormalEquip[equipIndex].quality];
          equipItem.GetComponent<InventoryItemEvent>().Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
          equipItem.GetComponent<InventoryItemEvent>().Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[thisgamin.list_NormalEquip[equipIndex].quality];
          equipItem.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(thisgamin.list_NormalEquip[equipIndex].icon_atlas);
          equipItem.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().spriteName = thisgamin.list_NormalEquip[equipIndex].icon_spriteName;
          equipItem.AddComponent<UIOnPressEvent>().SetItem(equipItem, thisgamin.list_NormalEquip[equipIndex], UIOnPressPopPanel.DisplayPosition.TOP);
          logItem.GetComponent<UIHavestItem>().SetInventoryItem(equipItem);
        }
      }
      if (thisgamin.list_soul.Count != 0) {
        for (int soulIndex = 0; soulIndex < thisgamin.list_soul.Count; soulIndex++) {
          GameObject soulItem = UnityEngine.Object.Instantiate(ItemPrefeb) as GameObject;
          InventoryItemEvent soulEvent = soulItem.GetComponent<InventoryItemEvent>();
          int soulQuality = thisgamin.list_soul[soulIndex].item_data.quality;
          if (thisgamin.list_soul[soulIndex].item_data.type == 5) {
            soulEvent.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
            soulEvent.Skin_Quality.spriteName = equipDefine.SoulQuality_Head_Edge[soulQuality];
            soulEvent.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
            soulEvent.Skin_QualityBG.spriteName = equipDefine.SoulQuality_Head_Bottom[soulQuality];
          }
          else {
            soulEvent.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
            soulEvent.Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[soulQuality];
            soulEvent.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
            soulEvent.Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[soulQuality];
          }
          soulEvent.EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(thisgamin.list_soul[soulIndex].item_data.icon_atlas);
          soulEvent.EqupItem.GetComponent<UISprite>().spriteName = thisgamin.list_soul[soulIndex].item_data.icon_spriteName;
          soulItem.AddComponent<UIOnPressEvent>().SetItem(soulItem, thisgamin.list_soul[soulIndex].item_data);
          soulItem.GetComponent<InventoryItemEvent>().SetEqupItemCount(thisgamin.list_soul[soulIndex].count);
          logItem.GetComponent<UIHavestItem>().SetInventoryItem(soulItem);
        }
      }
      if (thisgamin.itemList.Count != 0) {
        for (int itemIndex = 0; itemIndex < thisgamin.itemList.Count; itemIndex++) {
          GameObject listItem = UnityEngine.Object.Instantiate(ItemPrefeb) as GameObject;
          listItem.GetComponent<InventoryItemEvent>().Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
          listItem.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[thisgamin.itemList[itemIndex].item_data.itemRef.quality];
          listItem.GetComponent<InventoryItemEvent>().Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
          listItem.GetComponent<InventoryItemEvent>().Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[thisgamin.itemList[itemIndex].item_data.itemRef.quality];
          listItem.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(thisgamin.itemList[itemIndex].item_data.itemRef.icon_atlas);
          listItem.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().spriteName = thisgamin.itemList[itemIndex].item_data.itemRef.icon_spriteName;
          listItem.AddComponent<UIOnPressEvent>().SetItem(listItem, thisgamin.itemList[itemIndex].item_data.itemRef, UIOnPressPopPanel.DisplayPosition.TOP);
          listItem.GetComponent<InventoryItemEvent>().SetEqupItemCount(thisgamin.itemList[itemIndex].count);
          logItem.GetComponent<UIHavestItem>().SetInventoryItem(listItem);
        }
      }
      // The new entry becomes TempHaverst, whose animation state gates the next run in Update.
      // Levels are re-snapshotted so the next result compares against this one.
      rizhiList.Add(logItem);
      TempHaverst = logItem.GetComponent<UIHavestItem>();
      logItem.GetComponent<UIHavestItem>().SetAnimationBegin();
      UpdataLav();
    }

    /// <summary>
    /// Reached from CloseUI during a sweep. When no reply is waiting and the newest entry is absent
    /// or not in its begin state, it cancels the sweep and shows notice DT146. The two checks cover
    /// AskHarvestNum of 1 and above 1 and differ only in notice/cancel order. Otherwise the click
    /// is ignored. The panel stays open; a later CloseUI closes it.
    /// </summary>
    private void ShowQuitTip() {
      if (((AskHarvestNum == 1) && ((TempHaverst == null) && !NetBack)) || (((AskHarvestNum == 1) && (TempHaverst != null)) && ((TempHaverst.type != AnimaType.begin) && !NetBack))) {
        CB_QuitTipResult(true);
        NoticeMsg.Ins.CallNoticeMsg1Prefab("DT146", 0);
      }
      if (((AskHarvestNum > 1) && ((!NetBack && (TempHaverst != null)) && (TempHaverst.type != AnimaType.begin))) ||
        (((AskHarvestNum > 1) && (TempHaverst == null)) && !NetBack)) {
        NoticeMsg.Ins.CallNoticeMsg1Prefab("DT146", 0);
        CB_QuitTipResult(true);
      }
    }

    /// <summary>
    /// Cancels when asked, then clears b_ShowTip so the slider may run again.
    /// </summary>
    public void CB_QuitTipResult(bool IsQuit) {
      if (IsQuit) {
        CB_CancelHarvest();
      }
      b_ShowTip = false;
    }

    /// <summary>
    /// Linear search for the first entry matching both name and quality. Returns -1 for a null list
    /// or no match.
    /// </summary>
    private int FindIdInList(List<UIShowItem_> thisdata, string name, int quality) {
      int index = -1;
      if (thisdata != null) {
        for (int i = 0; i < thisdata.Count; i++) {
          if (thisdata[i].name == name) {
            if (thisdata[i].quality == quality) {
              index = i;
              break;
            }
          }
        }
      }
      return index;
    }
}
