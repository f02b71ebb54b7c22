/*
 * Drives the dungeon selection screen. It switches between tab panels (normal and elite dungeons,
 * special event, PVP, battlefield, exam, Yuanzheng), builds the chapter ("big dungeon") buttons
 * and the stage ("small dungeon") grid for the selected chapter, and opens the stage info panel.
 * Setup is lazy: IniFristData runs on the first Update or OpenUI and runs again after
 * ReturnOnClick or QuitUI reset its flag. GetPlayerDuInfo turns mapLogic progress into
 * PlayerOpenBigDuPosId and PlayerOpenSmallDuPosId, which IniDuInfo, AddOneBigDu and UpdateSmallDu
 * then read, so rebuilds always go ClearBigDuUI, GetPlayerDuInfo, IniDuInfo. Several other systems
 * are given this object and a method name as a string, such as CB_OpenExam, GetSupportResult and
 * CallBackCheckInBattleScene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDungeonMag : MonoBehaviour
{
    /// <summary>
    /// Number of stage slots. obj_SmallDu gets SmallDuNum + 1 entries so a stage's 1-based areaPos
    /// can index it directly. SmallDuNum + 1 is also passed to UpdateSmallDu to mean "show every
    /// stage", because UpdateSmallDu clamps it down to the chapter's stage count.
    /// </summary>
    public int SmallDuNum = 15;
    /// <summary>
    /// Stages per row of the stage grid. UpdateSmallDu takes row = (pos - 1) / SmallDuRowNum and
    /// column = (pos - 1) % SmallDuRowNum, so with 5 per row stage 7 goes to row 1, column 1.
    /// </summary>
    public int SmallDuRowNum = 5;
    /// <summary>
    /// Length of DuTypeButtonLogic. AddCSToDuButton stops at the smaller of this and
    /// obj_DuType.Length.
    /// </summary>
    public int DuTypeNum = 6;

    //按钮数组
    public GameObject[] obj_DuType;
    //按钮逻辑数组
    private UIDuButton[] DuTypeButtonLogic;
    //战斗场景
    public GameObject obj_BattleField;
    //副本面板
    public GameObject obj_NormalDu;
    //精英副本面板
    public GameObject obj_Execellent;
    //异界面板
    public GameObject obj_SpecialEventDu;
    //竞技场面板
    public GameObject obj_PVP;
    //试练面板
    public GameObject obj_Exam;
    //天下面板
    public GameObject obj_Yuanzhen;

    //选择范围粒子效果
    public GameObject ShowParticle;
    /// <summary>
    /// Indexed by (int)DungeonType - 1 in PlayChooseParticle. The shared ShowParticle is moved
    /// under the chosen root, and an index out of range leaves it where it is.
    /// </summary>
    public GameObject[] ShowParticleObjRoots;
    //选择范围站位
    public GameObject BattleField;
    /// <summary>
    /// Open sets these to active on every tab switch, and none of the shown code sets them
    /// inactive.
    /// </summary>
    public GameObject NormalDu;
    public GameObject Execellent;
    public GameObject SpecialEventDu;
    public GameObject PVP;
    public GameObject YuanzhengBt;

    /// <summary>
    /// CheckYzFinish opens it once the Yuanzheng data is ready. Close checks it for null before
    /// closing it.
    /// </summary>
    public lgyuanzhenMag MyyuanzhenMag;

    /// <summary>
    /// Every stage slot built by UpdateSmallDu is instantiated from this prefab, in elite mode as
    /// well as normal mode.
    /// </summary>
    public GameObject SmallDuPrefabNormal;
    public GameObject SmallDuPrefabElite;
    //小副本放置点
    public GameObject[] obj_SmallDuRoot;
    //小副本布局
    public UIGrid[] SmallDuRootUIGrid;

    //玩家放置点
    public UIGrid ExplorerRoot;
    //玩家副本UI预制体
    public GameObject ExplorerPrefb;
    public GameObject MovePostion;
    private int MapMoveCount = 0;
    private bool InitMap = false;

    //创建的小副本
    private GameObject[] obj_SmallDu;

    //创建的小副本文字
    private UILabel[] obj_SmallDuLabel;

    private List<GameObject> MapButtonList = new List<GameObject>();

    //大副本根节点
    public GameObject BigDuButtonFather;
    //大副本预制体
    public GameObject prab_BigDuButton;
    //大副本布局
    public UIGrid BigDuRootUIGrid;
    //大副本Panel（用于UI坐标对齐）
    public UIPanel BigDuRootPanel;
    //记录每个大副本UIDuButton方便UI改变，点击事件改变UI选中状态
    private Dictionary<int, UIDuButton> BigDuButtonList = new Dictionary<int, UIDuButton>();
    //根据地图数量增减的大副本预制体
    private List<GameObject> BigDuList = new List<GameObject>();

    //当前正在显示的
    private DungeonType NowShowType;

    //玩家现在打开的大副本位置Id
    private int PlayerChooseBigDuId = -1;
    //玩家打开的大副本位置Id
    private int PlayerOpenBigDuPosId = 0;
    //玩家打开的小副本位置Id
    private int PlayerOpenSmallDuPosId = 0;


    //UI是否打开（在外面控制，防止重复打开同一个UI）
    public DungeonInfoType OpenSmallDuInfo = DungeonInfoType.DungeonNull;
    //副本信息面板
    public GameObject NormalDuInfo = null;
    public GameObject EliteDuInfo = null;
    /// <summary>
    /// Both are read from the info panel objects once in IniFristData. CloseSmallDuInfo closes
    /// panels only when both references are set.
    /// </summary>
    private UIDUInfoMag Cs_NormalDuInfo = null;
    private UIDUInfoMag Cs_EliteDuInfo = null;

    //上次选择的大菜单
    private int nLastSelect = -1;

    /// <summary>
    /// Gates the lazy IniFristData call. ReturnOnClick and QuitUI set it back to false, so the next
    /// showing rebuilds everything.
    /// </summary>
    private bool b_IniFristData = false;
    /// <summary>
    /// OpenUI sets this so that the first Normal or Elite Open after opening the screen skips the
    /// "DUI18" sound. Open clears it, and later tab switches play the sound.
    /// </summary>
    private bool bIsInitSound = false;//是否第一次进入副本UI

    //试炼面板
    lgUIExamMag MyExamMag;

    //获取大副本位置
    public UIScrollBar GetBigDUposScrollbar = null;
    //获取UIScrollBar.value
    public float oldScrollValue = -1;
    /// <summary>
    /// The arrows are updated only when the scroll value changes. oldScrollValue starts at -1,
    /// outside the scrollbar's 0 to 1 range, so the first read always counts as a change.
    /// </summary>
    public float newScrollValue = -1;
    //当当前大副本数量大于可显示的最大（BigDuNumShowArrow）则显示上下箭头
    public int BigDuNumShowArrow = 6;
    /// <summary>
    /// IniDuInfo sets this when there are more chapter buttons than BigDuNumShowArrow, and Update
    /// polls the scrollbar only while it is true.
    /// </summary>
    private bool CheckShowArrow = false;
    /// <summary>
    /// At scroll value 1 only the up arrow shows, at 0 only the down arrow, and at anything in
    /// between both show.
    /// </summary>
    public GameObject UpArrow = null;
    public GameObject DownArrow = null;

    /// <summary>
    /// Set through OpenPvpListUi. While it is true, ReturnOnClick closes the PVP list and does not
    /// leave the screen.
    /// </summary>
    public bool OpenPvpListUI = false;

    /// <summary>
    /// Instance of LastMapXG_p attached to the player's frontier stage. UpdateSmallDu destroys it
    /// before every rebuild, and ShowDuAlpha hides or shows it during the normal/elite fade.
    /// </summary>
    private GameObject LastMapXG = null;
    public GameObject LastMapXG_p = null;

    /// <summary>
    /// Set by Open(Yuanzheng). Update calls CheckYzFinish each frame until all the required data
    /// flags are ready.
    /// </summary>
    bool b_CheckYz = false;


    public UILabel BigDuName;

    private int LastEliteBigDuPosId;
    private int LastEliteSmallDuPosId;

    /// <summary>
    /// Normal/elite toggle buttons: index 0 is normal and index 1 is elite. IniputongAddjingyingBt
    /// gives each button its index as item id and position id, and ChangePuTongAddJingying reads
    /// ids[1] as that index.
    /// </summary>
    public lgInfoItem[] DuTypeBt;
    /// <summary>
    /// Prefix added to the label of the selected toggle button. InitTextColor writes both labels
    /// without it, and the selected one gets it back afterwards.
    /// </summary>
    public string ButtonColor;


    static Dictionary<string, int> eb;

    //==================================
    //普通副本和精英副本可点击按钮逻辑
    //1 当选择精英副本时且当前副本在普通副本后，则提示该副本未开启
    //2 当切换至副本界面时，自动补位玩家目前可用副本图标
    //3 当玩家进入普通副本时，则自动为将按钮切至副本界面
    //==================================

    private float changeDuTypeTime = 0f;
    /// <summary>
    /// alpha_Du.duration sets how long the list stays faded out when the normal/elite mode changes.
    /// box_Du is enabled while faded out and disabled once the list fades back in.
    /// </summary>
    public UITweener alpha_Du;
    public BoxCollider box_Du;

    //显示收粮UI
    private int HarvestBigDuPosId;
    private int HarvestSmallDuPosId;
    private string HarvestThisData;
    private mapBaseInfo HarvestMapBaseInfo;
    /// <summary>
    /// Stops CB_BT_ShowHarvestUI from opening the harvest panel twice. CB_HarvestReturn clears it.
    /// </summary>
    public bool b_ShowHarvestUI = false;
    public UIDuHarvestMag UIDuHarvestMagCS;

    //显示据点招募关卡
    private bool b_ShowEmployUI = false;
    /// <summary>
    /// Opened through CB_BT_ShowEmployUI, and only after the support request in AskEmploy reports
    /// result 1.
    /// </summary>
    public UIDuEmployMag UIDuEmployMagCS;
    public GameObject plan_Employ;


    /// <summary>
    /// IniFristData sets this button up to call OpenSetCaptionUI on this object when clicked.
    /// </summary>
    public UIButtonMessage SetCaptionBt;
    public GameObject SetCaptionUIObj;

    /// <summary>
    /// Holds NowShowType while the caption UI is open, because OpenSetCaptionUI sets NowShowType to
    /// SetCaptionUi. CB_CloseCaptionUI restores it.
    /// </summary>
    private DungeonType oldShowType = DungeonType.DungeonNull;


    public DungeonType GetNowShowType() { return NowShowType; }


    /// <summary>
    /// Singleton reference. Awake sets it and OnDestroy clears it, so Ins is null before Awake and
    /// after the object is destroyed.
    /// </summary>
    private static UIDungeonMag _ins;
    public static UIDungeonMag Ins
    {
        get
        {
            return _ins;
        }
    }
    /// <summary>
    /// Drops the array references and clears the instance so Ins no longer points at a destroyed
    /// component.
    /// </summary>
    public void OnDestroy()
    {
        obj_DuType = null;
        DuTypeButtonLogic = null;
        obj_SmallDuRoot = null;
        obj_SmallDu = null;
        obj_SmallDuLabel = null;
        MapButtonList.Clear();

        _ins = null;
    }
    void Awake()
    {
        _ins = this;
    }
    /// <summary>
    /// One-time setup for a showing of the screen. It resolves the start mode, caches the info
    /// panel scripts, wires the tab buttons, builds the chapter and stage lists, and sets up the
    /// caption button and the lock states of the tab buttons. obj_NormalDu is active only while the
    /// lists are built and is then hidden until Open shows it.
    /// </summary>
    private void IniFristData()
    {
        for (int i = 0; i < SmallDuRootUIGrid.Length; ++i)
        {
            // The stage-row grids are disabled because UpdateSmallDu places each stage itself from
            // cellWidth.
            SmallDuRootUIGrid[i].enabled = false;
        }

        if (obj_SmallDu == null)
        {
            // Slot 0 is never filled, since stage positions start at 1. With the default 15,
            // indices 0 to 15 exist.
            obj_SmallDu = new GameObject[SmallDuNum + 1];
        }
        // -1 means no mode was requested from another menu. The requested value is cast to
        // DungeonType and reset so it applies only once.
        if (dotaClient.Ins.From2Menu != -1)
        {
            NowShowType = (DungeonType)dotaClient.Ins.From2Menu;
            dotaClient.Ins.From2Menu = -1;
        }

        if (Cs_NormalDuInfo == null)
        {
            Cs_NormalDuInfo = NormalDuInfo.GetComponent<UIDUInfoMag>();
        }
        if (Cs_EliteDuInfo == null)
        {
            Cs_EliteDuInfo = EliteDuInfo.GetComponent<UIDUInfoMag>();
        }
        UIPVPMag.Ins.thismag = this;
        obj_NormalDu.SetActive(true);
        AddCSToDuButton();
        // The selection is cleared before GetPlayerDuInfo because elite mode assigns
        // PlayerChooseBigDuId inside it. A chapter remembered on dotaClient then overrides that
        // below.
        PlayerChooseBigDuId = -1;
        ClearBigDuUI();
        GetPlayerDuInfo();
        // dotaClient keeps the last chosen chapter between showings, so the screen reopens on that
        // chapter and not on the frontier.
        if (dotaClient.Ins.PlayerChooseBigDuId != -1)
        {
            PlayerChooseBigDuId = dotaClient.Ins.PlayerChooseBigDuId;
        }
        IniDuInfo();
        obj_NormalDu.SetActive(false);


        if (SetCaptionBt != null)
        {
            SetCaptionBt.target = gameObject;
            SetCaptionBt.functionName = "OpenSetCaptionUI";
            SetCaptionBt.trigger = UIButtonMessage.Trigger.OnClick;
        }

        CheckBTOpen();


        IniputongAddjingyingBt();
        // Normal starts out as the selected toggle, so its label gets the ButtonColor prefix.
        DuTypeBt[0].transform.FindChild("Label").GetComponent<UILabel>().text = ButtonColor + UIStringMag.inst.str_Common;
    }

    /// <summary>
    /// Runs the lazy init once, keeps the chapter-list arrows in step with the scrollbar, finishes
    /// a pending normal/elite switch once its fade time has run out, and polls the Yuanzheng
    /// loading while b_CheckYz is set.
    /// </summary>
    void Update()
    {
        if (!b_IniFristData)
        {
            IniFristData();
            b_IniFristData = true;
        }

        //下面检查是否需要开启地图底部箭头
        if (CheckShowArrow)
        {
            if (GetBigDUposScrollbar)
            {
                newScrollValue = GetBigDUposScrollbar.scrollValue;
                if (newScrollValue != oldScrollValue)
                {
                    if (newScrollValue == 1)
                    {
                        UpArrow.SetActive(true);
                        DownArrow.SetActive(false);
                    }
                    else if (newScrollValue == 0)
                    {
                        UpArrow.SetActive(false);
                        DownArrow.SetActive(true);
                    }
                    else
                    {
                        UpArrow.SetActive(true);
                        DownArrow.SetActive(true);
                    }
                    oldScrollValue = newScrollValue;
                }
            }
        }
        // Counts down the fade started by ChangePuTongAddJingying. On the frame it reaches zero or
        // below, the lists are rebuilt for the new mode and faded back in.
        if (changeDuTypeTime > 0)
        {
            changeDuTypeTime -= Time.deltaTime;
            if (changeDuTypeTime <= 0)
            {
                ClearBigDuUI();
                GetPlayerDuInfo();
                IniDuInfo();
                ShowDuAlpha(true);
            }
        }
        if (b_CheckYz)
        {
            CheckYzFinish();
        }
    }

    //为按钮类增加UIDuButton控制
    public void AddCSToDuButton()
    {
        DuTypeButtonLogic = new UIDuButton[DuTypeNum];
        for (int i = 0; i < DuTypeNum && i < obj_DuType.Length; ++i)
        {
            UIDuButton Cs_DoButton = obj_DuType[i].GetComponent<UIDuButton>();
            if (Cs_DoButton == null)
            {
                Cs_DoButton = obj_DuType[i].AddComponent<UIDuButton>();
            }
            DuTypeButtonLogic[i] = Cs_DoButton;
            Cs_DoButton.thisDuType = DungeonType.DungeonNull;
            Cs_DoButton.BigDuId = i;
            Cs_DoButton.thisUIDungeonMag = this;
        }
    }

    /// <summary>
    /// Needs GetPlayerDuInfo to have run first. It adds one chapter button for each position from 1
    /// to PlayerOpenBigDuPosId, each named from UI_di, the converted area number and UI_zhang. It
    /// then sets the arrows, shows the stages of the selected chapter, and handles the helper
    /// add-friend prompt.
    /// </summary>
    public void IniDuInfo()
    {
        for (int i = 1; i <= PlayerOpenBigDuPosId; ++i)
        {
            areaData thisArea = mapBaseDB.Ins.getAreaByPos(i, mapDefine.areaType.at_main);
            string name = UIStringMag.inst.UI_di + UIStringMag.inst.xiaoshuzizhuanda(thisArea.areaNo) + UIStringMag.inst.UI_zhang;
            AddOneBigDu(thisArea.areaNo, name, true);
        }

        // Same arrow logic as in Update, applied once right away so the arrows are correct before
        // the next frame.
        if (PlayerOpenBigDuPosId > BigDuNumShowArrow)
        {
            if (GetBigDUposScrollbar)
            {
                newScrollValue = GetBigDUposScrollbar.scrollValue;
                if (newScrollValue != oldScrollValue)
                {
                    if (newScrollValue == 1)
                    {
                        UpArrow.SetActive(true);
                        DownArrow.SetActive(false);
                    }
                    else if (newScrollValue == 0)
                    {
                        UpArrow.SetActive(false);
                        DownArrow.SetActive(true);
                    }
                    else
                    {
                        UpArrow.SetActive(true);
                        DownArrow.SetActive(true);
                    }
                    oldScrollValue = newScrollValue;
                }
            }
            CheckShowArrow = true;
        }
        else
        {
            UpArrow.SetActive(false);
            DownArrow.SetActive(false);
            CheckShowArrow = false;
        }

        // With no selection, or with the frontier chapter selected, stages up to the frontier
        // stage are shown. Any other chapter gets SmallDuNum + 1, which UpdateSmallDu clamps so
        // that all of that chapter's stages show.
        if (PlayerChooseBigDuId == -1 || PlayerOpenBigDuPosId == PlayerChooseBigDuId)
        {
            SetNowShowBigDuInfo(PlayerOpenBigDuPosId);
            UpdateSmallDu(PlayerOpenBigDuPosId, PlayerOpenSmallDuPosId, true);
        }
        else
        {
            SetNowShowBigDuInfo(PlayerChooseBigDuId);
            UpdateSmallDu(PlayerChooseBigDuId, SmallDuNum + 1, true);
        }
        // IsFriend == -1 with a helper set means the last helper can be offered as a friend. The
        // "CF5" notice is shown only while the friend list is below its maximum, and otherwise the
        // helper state is cleared at once.
        if(lgHeroDefine.inst.IsFriend == -1 && lgHeroDefine.inst.thisHelper != null)
        {
            if (friendMgr.Ins.getFriendCountMax() > friendMgr.Ins.dic_friends.Count)
            {
                string[] Replace = new string[1];
                Replace[0] = lgHeroDefine.inst.thisHelper.player.nickName;
                NoticeMsg.Ins.CallNoticeMsg("CF5", Replace, new MsgCallback( AddFriend));

            }
            else
            {
                lgHeroDefine.inst.IsFriend = 0;
                lgHeroDefine.inst.thisHelper = null;
                
            }
        }
        else
        {
            lgHeroDefine.inst.IsFriend = 0;
            lgHeroDefine.inst.thisHelper = null;
        }
    }
    /// <summary>
    /// Sends the invite only when the player confirms. Either way it sets IsFriend to 0 and clears
    /// the helper, so IniDuInfo does not offer the prompt again.
    /// </summary>
    void AddFriend(bool isAdd)
    {
        if (isAdd)
        {
            friendMgr.Ins.ask_inviteFriend(lgHeroDefine.inst.thisHelper.world_uuid);
        }
        lgHeroDefine.inst.IsFriend = 0;
        lgHeroDefine.inst.thisHelper = null;
    }

    //开启一个大副本UI
    public void UpdateSmallDu(int OpenBigDu, int OpenSmallDu, bool inishow)
    {
        if (LastMapXG != null)
        {
            LastMapXG.GetComponent<ParticleSystem>().Play(false);

            LastMapXG.SetActive(false);
            // Objects are detached before Destroy because Destroy takes effect only at the end of
            // the frame. Detaching removes them from the hierarchy straight away.
            LastMapXG.transform.parent = null;
            Destroy(LastMapXG, 0);
            LastMapXG = null;
        }
        int i = 0;
        for (i = 0; i < obj_SmallDu.Length; ++i)
        {
            if (obj_SmallDu[i] != null)
            {
                obj_SmallDu[i].transform.parent = null;
                obj_SmallDu[i].SetActive(false);
                Destroy(obj_SmallDu[i], 0);
                obj_SmallDu[i] = null;
            }
        }
        PlayerChooseBigDuId = OpenBigDu;
        dotaClient.Ins.PlayerChooseBigDuId = PlayerChooseBigDuId;
        areaData BigDu = mapBaseDB.Ins.getAreaByPos(OpenBigDu, mapDefine.areaType.at_main);
        int SmallDusum = 0;
        List<mapBaseInfo> SmallDuList = new List<mapBaseInfo>();
        if (NowShowType == DungeonType.Normal)
        {
            SmallDuList = BigDu.list_normal_mission;
        }
        else if (NowShowType == DungeonType.Execellent)
        {
            SmallDuList = BigDu.list_elite_mission;
        }
        SmallDusum = SmallDuList.Count;
        if (OpenSmallDu > SmallDusum)
        {
            OpenSmallDu = SmallDusum;
        }
        for (i = 0; i < SmallDusum; ++i)
        {
            int thisPosId = SmallDuList[i].areaPos;
            if (thisPosId > OpenSmallDu)
            {
                continue;
            }
            GameObject ThisSmallDu = null;
            UISmallDuButtonMag script = null;

            ThisSmallDu = (GameObject)Instantiate(SmallDuPrefabNormal);
            script = ThisSmallDu.GetComponent<UISmallDuButtonMag>();

            ThisSmallDu.name = SmallDuPrefabNormal.name + i.ToString();
            // Worked example with SmallDuRowNum 5: areaPos 7 gives row (7 - 1) / 5 = 1 and x =
            // cellWidth * ((7 - 1) % 5) = cellWidth * 1. A row index must exist in obj_SmallDuRoot
            // and SmallDuRootUIGrid.
            int NowRow = (thisPosId - 1) / SmallDuRowNum;
            ThisSmallDu.transform.parent = obj_SmallDuRoot[NowRow].transform;
            Vector3 theVector = Vector3.zero;
            theVector.x = SmallDuRootUIGrid[NowRow].cellWidth * ((thisPosId - 1) % SmallDuRowNum);
            ThisSmallDu.transform.localPosition = theVector;
            ThisSmallDu.transform.localScale = Vector3.one;

            if (NowShowType == DungeonType.Normal)
            {
                // Both modes pass DungeonType.Normal. Elite stages are told apart only by the
                // "Elite" data string.
                script.BindCS(DungeonType.Normal, PlayerChooseBigDuId, thisPosId, this, "Normal");
            }
            else if (NowShowType == DungeonType.Execellent)
            {
                script.BindCS(DungeonType.Normal, PlayerChooseBigDuId, thisPosId, this, "Elite");
            }
            script.NoShowRobot();



            script.SetMapSpriteS(new string[]{ SmallDuList[i].icon_atlas_before ,SmallDuList[i].icon_spriteName_before,
                SmallDuList[i].icon_atlas, SmallDuList[i].icon_spriteName,SmallDuList[i].icon_atlas_bg,SmallDuList[i].icon_spriteName_bg});

            int StarNum = mapLogic.Ins.getMapStar(SmallDuList[i].ID);
            script.SetStarRatings(StarNum);
            script.SetName(SmallDuList[i].areaPos.ToString());
            ThisSmallDu.SetActive(inishow);
            // Stored by position, which requires areaPos to be at most SmallDuNum.
            obj_SmallDu[thisPosId] = ThisSmallDu;

            // The highlight goes on the frontier stage. In normal mode this happens only in the
            // frontier chapter; in elite mode only when the chosen chapter is PlayerOpenBigDuPosId
            // - 1.
            if ((NowShowType == DungeonType.Normal && PlayerChooseBigDuId == PlayerOpenBigDuPosId) || (NowShowType == DungeonType.Execellent && PlayerChooseBigDuId == PlayerOpenBigDuPosId - 1))
            {
                if (thisPosId == OpenSmallDu && thisPosId <= SmallDusum)
                {
                    if (LastMapXG_p != null)
                    {
                        if (script.TexiaoRoot != null)
                        {
                            LastMapXG = (GameObject)Instantiate(LastMapXG_p);
                            LastMapXG.transform.parent = script.TexiaoRoot.transform;
                            LastMapXG.transform.localPosition = new Vector3(0, 0, 0);
                            LastMapXG.transform.localScale = Vector3.one;
                            LastMapXG.GetComponent<ParticleSystem>().Play(true);
                        }

                    }

                }
            }


        }
    }

    /// <summary>
    /// Turns mapLogic progress into the frontier chapter (PlayerOpenBigDuPosId) and frontier stage
    /// (PlayerOpenSmallDuPosId) for the current mode. If the progress area is not in mapBaseDB, it
    /// steps back one area and counts all of that area's stages as done. The stage after the last
    /// cleared one becomes the frontier, and 0 cleared gives stage 1.
    /// </summary>
    public void GetPlayerDuInfo()
    {
        if (NowShowType == DungeonType.Normal)
        {
            int NowAreaID = mapLogic.Ins.curAreaID;//当前所在的大副本id
            int PlayerNowSmallDuPosId = mapLogic.Ins.curNormalLevelID;//当前大副本所在小副本id
            if (!mapBaseDB.Ins.HasArea(NowAreaID))
            {

                NowAreaID -= 1;

                areaData lastArea = mapBaseDB.Ins.getArea(NowAreaID);

                PlayerNowSmallDuPosId = lastArea.list_normal_mission.Count;

            }

            areaData BigDu = mapBaseDB.Ins.getArea(NowAreaID);

            int IbigDUmaxsmallDu = BigDu.list_normal_mission.Count;

            PlayerOpenBigDuPosId = BigDu.areaNo;//玩家打开到大副本位置

            PlayerOpenSmallDuPosId = PlayerNowSmallDuPosId + 1;//玩家正在打开的小副本位置
            if (PlayerNowSmallDuPosId == 0)
            {
                PlayerOpenSmallDuPosId = 1;
            }

            // Moves past a finished chapter. Area 3 has 10 stages and level 10 gives 11 > 10; if
            // area 4 exists the result is chapter 4, stage 1. If it does not, it stays at chapter
            // 3, stage 11, and UpdateSmallDu later clamps 11 to 10.
            if (PlayerOpenSmallDuPosId > IbigDUmaxsmallDu)
            {

                bool Ishas = mapBaseDB.Ins.HasArea(PlayerOpenBigDuPosId + 1);

                if (Ishas)
                {
                    PlayerOpenBigDuPosId++;
                    PlayerOpenSmallDuPosId = 1;
                }
            }
        }
        else if (NowShowType == DungeonType.Execellent)
        {
            int NowAreaID = mapLogic.Ins.curAreaID;//当前所在的大副本id
            int PlayerNowSmallDuPosId = mapLogic.Ins.curNormalLevelID;//当前大副本所在小副本id
            int EliteAreaID = mapLogic.Ins.curepicAreaID;
            int EliteDuPosId = mapLogic.Ins.curepicLevelID;
            // An elite area id of 0 is treated as area 1, so elite progress starts in the first
            // chapter.
            if (EliteAreaID == 0)
            {
                EliteAreaID = 1;
            }

            if (!mapBaseDB.Ins.HasArea(EliteAreaID))
            {

                EliteAreaID -= 1;
                areaData lastArea = mapBaseDB.Ins.getArea(EliteAreaID);
                EliteDuPosId = lastArea.list_elite_mission.Count;

            }

            areaData BigDu = mapBaseDB.Ins.getArea(EliteAreaID);
            int IbigDUmaxsmallDu = BigDu.list_elite_mission.Count;

            PlayerOpenBigDuPosId = BigDu.areaNo;//玩家打开到大副本位置

            PlayerOpenSmallDuPosId = EliteDuPosId + 1;//玩家正在打开的小副本位置
            if (EliteDuPosId == 0)
            {
                PlayerOpenSmallDuPosId = 1;
            }
            if (PlayerOpenSmallDuPosId > IbigDUmaxsmallDu)
            {
                bool Ishas = mapBaseDB.Ins.HasArea(PlayerOpenBigDuPosId + 1);

                if (Ishas)
                {
                    PlayerOpenBigDuPosId++;
                    PlayerOpenSmallDuPosId = 1;
                }
            }

            // The elite frontier is capped at the raw normal area id. An elite frontier past it
            // resets to that chapter's stage 1.
            if (PlayerOpenBigDuPosId > NowAreaID)
            {
                PlayerOpenBigDuPosId = NowAreaID;
                PlayerOpenSmallDuPosId = 1;
            }
        }


        // Picks the elite chapter to show first. If the elite frontier is the normal chapter still
        // in progress, the previous chapter is chosen. Example: normal area 5 with 3 of 10 stages
        // cleared and an elite frontier of 5 chooses chapter 4.
        if (NowShowType == DungeonType.Execellent)
        {
            int NowAreaID = mapLogic.Ins.curAreaID;//当前所在的大副本id
            int PlayerNowSmallDuPosId = mapLogic.Ins.curNormalLevelID;//当前大副本所在小副本id
            if (!mapBaseDB.Ins.HasArea(NowAreaID))
            {
                NowAreaID -= 1;
                PlayerNowSmallDuPosId = mapBaseDB.Ins.getArea(NowAreaID).list_normal_mission.Count;
            }

            areaData BigDu = mapBaseDB.Ins.getArea(NowAreaID);
            int IbigDUmaxsmallDu = BigDu.list_normal_mission.Count;

            if (PlayerOpenBigDuPosId == NowAreaID && PlayerNowSmallDuPosId < IbigDUmaxsmallDu)
            {
                PlayerChooseBigDuId = NowAreaID - 1;
            }
            else
            {
                PlayerChooseBigDuId = PlayerOpenBigDuPosId;
            }
        }
    }

    //打开总UI
    public void OpenUI()
    {
        DungeonType UiTargetType = DungeonType.Normal;

        if (NowShowType == DungeonType.DungeonNull)
        {
            NowShowType = DungeonType.Normal;
        }
        if (!b_IniFristData)
        {
            IniFristData();
            b_IniFristData = true;

        }

        bIsInitSound = true;

        // Saved before Close, because Close(DungeonNull) resets NowShowType to DungeonNull.
        UiTargetType = NowShowType;
        mapLogic.Ins.Obj_DungeonMag = gameObject;
        mapLogic.Ins.MapStartCallFun = "CallBackCheckInBattleScene";
        Close(DungeonType.DungeonNull, true);
        Open(UiTargetType);

        ChoosePuTongAddJingying();

        showRoleMgr.Ins.setVisible(false);


        // Opens the stage info straight away for a stage requested from outside, in the chosen
        // chapter, and then consumes the request.
        if (dotaClient.Ins.PlayerShowSmallDuId != -1)
        {
            obj_NormalDu.SetActive(false);
            string EliteStr = "Normal";
            if (NowShowType == DungeonType.Execellent)
            {
                EliteStr = "Elite";
            }
            ShowThisSmallDuInfo(PlayerChooseBigDuId, dotaClient.Ins.PlayerShowSmallDuId, EliteStr);

            dotaClient.Ins.PlayerShowSmallDuId = -1;
        }
        NoticeMsg.Ins.CheckTrainCanTipOnce();
    }
    public void CloseUI()
    {
        Close(NowShowType);
    }
    public void Open(DungeonType thisDungeonType)
    {
        Open(thisDungeonType, true);
    }

    /// <summary>
    /// Switches to a tab. Normal and Execellent share obj_NormalDu and differ only in NowShowType.
    /// nLastSelect records the tab (1 battlefield, 2 normal, 3 elite, 4 special event, 5 PVP, 7
    /// exam, 8 Yuanzheng), and ButtonOnClick uses it to ignore a click on the tab already shown.
    /// Yuanzheng does not switch here; it starts loading and CheckYzFinish finishes the switch.
    /// </summary>
    public void Open(DungeonType thisDungeonType, bool playTweenPosition)
    {
        switch (thisDungeonType)
        {
            case DungeonType.DungeonNull:
                NowShowType = DungeonType.DungeonNull;
                break;
            //以下为板块切换位置
            case DungeonType.Normal:
                if (obj_NormalDu)
                {
                    if (!bIsInitSound)
                    {
                        SoundMag.Ins.Play("DUI18", false, PlayType.PT_Effect);
                    }
                    else
                    {
                        bIsInitSound = false;
                    }
                    obj_NormalDu.SetActive(true);
                    PlayChooseParticle(DungeonType.Normal);
                    Execellent.SetActive(true);
                    SpecialEventDu.SetActive(true);
                    BattleField.SetActive(true);
                    PVP.SetActive(true);
                    if (playTweenPosition)
                    {
                        obj_NormalDu.GetComponent<TweenPosition>().Reset();
                        obj_NormalDu.GetComponent<TweenPosition>().Play(true);
                    }
                }
                NowShowType = DungeonType.Normal;
                nLastSelect = 2;
                break;
            case DungeonType.Execellent:
                if (obj_NormalDu)
                {
                    if (!bIsInitSound)
                    {
                        SoundMag.Ins.Play("DUI18", false, PlayType.PT_Effect);
                    }
                    else
                    {
                        bIsInitSound = false;
                    }
                    obj_NormalDu.SetActive(true);
                    // Elite uses the Normal particle position because both modes share the same
                    // tab button.
                    PlayChooseParticle(DungeonType.Normal);
                    Execellent.SetActive(true);
                    SpecialEventDu.SetActive(true);
                    BattleField.SetActive(true);
                    PVP.SetActive(true);
                    if (playTweenPosition)
                    {
                        obj_NormalDu.GetComponent<TweenPosition>().Reset();
                        obj_NormalDu.GetComponent<TweenPosition>().Play(true);
                    }
                }
                NowShowType = DungeonType.Execellent;
                nLastSelect = 3;
                break;
            case DungeonType.SpecialEvent:
                if (obj_SpecialEventDu)
                {
                    SoundMag.Ins.Play("DUI12", false, PlayType.PT_Effect);
                    obj_SpecialEventDu.SetActive(true);
                    PlayChooseParticle(DungeonType.SpecialEvent);
                    NormalDu.SetActive(true);
                    Execellent.SetActive(true);
                    BattleField.SetActive(true);
                    PVP.SetActive(true);
                    obj_SpecialEventDu.GetComponent<TweenPosition>().Reset();
                    obj_SpecialEventDu.GetComponent<TweenPosition>().Play(true);
                }
                NowShowType = DungeonType.SpecialEvent;
                nLastSelect = 4;
                break;
            case DungeonType.PVP:
                if (obj_PVP)
                {
                    SoundMag.Ins.Play("DUI12", false, PlayType.PT_Effect);
                    obj_PVP.SetActive(true);
                    PlayChooseParticle(DungeonType.PVP);
                    NormalDu.SetActive(true);
                    Execellent.SetActive(true);
                    SpecialEventDu.SetActive(true);
                    BattleField.SetActive(true);
                    obj_PVP.GetComponent<TweenPosition>().Reset();
                    obj_PVP.GetComponent<TweenPosition>().Play(true);
                    UIPVPMag.Ins.OpenUI();
                    // Unlike the other tabs, PVP changes NowShowType and nLastSelect only when
                    // obj_PVP is assigned.
                    NowShowType = DungeonType.PVP;
                    nLastSelect = 5;
                }

                break;
            case DungeonType.BattleField:
                SoundMag.Ins.Play("DUI12", false, PlayType.PT_Effect);
                PlayChooseParticle(DungeonType.BattleField);
                NormalDu.SetActive(true);
                Execellent.SetActive(true);
                SpecialEventDu.SetActive(true);
                PVP.SetActive(true);
                // When battleRs is below 1 the battlefield goes through tryOpenUI. Otherwise the
                // panel is shown directly with jinruzhanchangDataGetItDirect and battleRs is reset
                // to 0.
                if (SoBattleSys.Ins.battleRs < 1)
                {
                    obj_BattleField.GetComponent<uiBattleFieldMag>().tryOpenUI(true);//进入战场
                }
                else
                {
                    obj_BattleField.SetActive(true);    
                    obj_BattleField.GetComponent<uiBattleFieldMag>().jinruzhanchangDataGetItDirect();
                    SoBattleSys.Ins.battleRs = 0;
                }
                NowShowType = DungeonType.BattleField;
                nLastSelect = 1;
                break;
            case DungeonType.Exam:
                obj_Exam.SetActive(true);
                PlayChooseParticle(DungeonType.Exam);
                if (MyExamMag == null)
                {
                    MyExamMag = obj_Exam.GetComponent<lgUIExamMag>();
                }
                MyExamMag.OpenUI();
                NowShowType = DungeonType.Exam;
                nLastSelect = 7;
                break;
            // Starts Yuanzheng data loading, runs IniYz only once, and sets b_CheckYz so Update
            // polls CheckYzFinish.
            case DungeonType.Yuanzheng:
                if (obj_Yuanzhen)
                {
                    SoundMag.Ins.Play("DUI12", false, PlayType.PT_Effect);
                    if (!YZDataMag.Ins.HasIniYz)
                    {
                        YZDataMag.Ins.IniYz();
                    }
                    b_CheckYz = true;
                    Loading.Ins.StartLoading();
                }

                break;
        }
    }

    /// <summary>
    /// Finishes the Yuanzheng switch once the three readiness flags are all true. It stops the
    /// loading indicator and shows the panel, and until then NowShowType keeps its previous value.
    /// </summary>
    public void CheckYzFinish()
    {
        if (babyPackMgr.Ins.baby_yz_blood_init && YZDataMag.Ins.b_UpdataMySYZInfo && YZDataMag.Ins.b_UpdataJindu)
        {
            Loading.Ins.StopLoading();
            b_CheckYz = false;
            NowShowType = DungeonType.Yuanzheng;
            nLastSelect = 8;
            PlayChooseParticle(DungeonType.Yuanzheng);
            obj_Yuanzhen.SetActive(true);
            MyyuanzhenMag.OpenUI();
        }

    }

    //进入挑战
    void OpenExam()
    {
        shilianSys.Ins.CB_Obj = gameObject;
        shilianSys.Ins.CB_Fun = "CB_OpenExam";
        shilianSys.Ins.ask_init_shilianSys();
    }
    /// <summary>
    /// Clears the callback registration and only then switches to the exam tab.
    /// </summary>
    public void CB_OpenExam()
    {
        shilianSys.Ins.CB_Obj = null;
        shilianSys.Ins.CB_Fun = string.Empty;

        Close(DungeonType.DungeonNull);
        Open(DungeonType.Exam);
    }


    //设置选择的大菜单的粒子位置
    void PlayChooseParticle(DungeonType ShowType)
    {
        if (ShowType == DungeonType.DungeonNull)
        {
            ShowParticle.GetComponent<ParticleSystem>().Play(false);
        }
        else
        {
            int PosId = (int)ShowType;
            PosId -= 1;
            if (PosId >= 0 && PosId < ShowParticleObjRoots.Length)
            {
                ShowParticleObjRoots[PosId].SetActive(true);
                ShowParticle.SetActive(true);
                ShowParticle.transform.parent = ShowParticleObjRoots[PosId].transform;
                ShowParticle.transform.localPosition = Vector3.zero;
                ShowParticle.GetComponent<ParticleSystem>().Play(true);
            }

        }
    }

    //关闭副本UI
    public void Close(DungeonType thisDungeonType)
    {
        Close(thisDungeonType, false);
    }
    /// <summary>
    /// DungeonNull closes every panel, closing the info panel at once or a moment later depending
    /// on CloseSmallDuInfoNow. Every call ends with NowShowType set to DungeonNull, so a following
    /// Open has to set it again.
    /// </summary>
    public void Close(DungeonType thisDungeonType, bool CloseSmallDuInfoNow)
    {
        switch (thisDungeonType)
        {
            //以下为板块切换位置
            case DungeonType.DungeonNull:
                obj_NormalDu.SetActive(false);
                obj_Execellent.SetActive(false);
                obj_SpecialEventDu.SetActive(false);
                obj_BattleField.SetActive(false);
                UIPVPMag.Ins.CloseUI();
                CloseSmallDuInfo(CloseSmallDuInfoNow);
                obj_Exam.SetActive(false);
                if (MyyuanzhenMag != null)
                {
                    MyyuanzhenMag.CloseUI();
                }

                obj_Yuanzhen.SetActive(false);
                break;
            case DungeonType.Normal:
                obj_NormalDu.SetActive(false);
                break;
            case DungeonType.Execellent:
                obj_Execellent.SetActive(false);
                break;
            case DungeonType.SpecialEvent:
                obj_SpecialEventDu.SetActive(false);
                break;
            case DungeonType.PVP:
                UIPVPMag.Ins.CloseUI();
                obj_PVP.SetActive(false);
                break;
            case DungeonType.BattleField:
                obj_BattleField.SetActive(false);
                break;
            case DungeonType.Exam:
                obj_Exam.SetActive(false);
                break;
            case DungeonType.Yuanzheng:
                if (MyyuanzhenMag != null)
                {
                    MyyuanzhenMag.CloseUI();
                }
                obj_Yuanzhen.SetActive(false);
                break;
        }
        NowShowType = DungeonType.DungeonNull;
    }


    //清除大副本副本内容
    public void ClearBigDuUI()
    {
        BigDuButtonList.Clear();
        for (int i = 0; i < BigDuList.Count; i++)
        {
            BigDuList[i].SetActive(false);
            BigDuList[i].transform.parent = null;
            Destroy(BigDuList[i], 0);
        }
        BigDuList.Clear();
    }
    
    //添加一个大副本
    public void AddOneBigDu(int Posid, string name, bool inishow)
    {
        if (prab_BigDuButton)
        {

            if (BigDuRootUIGrid == null)
            {
                BigDuRootUIGrid = BigDuButtonFather.GetComponent<UIGrid>();
            }
            GameObject NowDuInfo = (GameObject)Instantiate(prab_BigDuButton);
            NowDuInfo.transform.parent = BigDuButtonFather.transform;
            Vector3 theVector = Vector3.zero;
            theVector.y = -BigDuRootUIGrid.cellHeight * (PlayerOpenBigDuPosId - Posid);
            NowDuInfo.transform.localPosition = theVector;
            NowDuInfo.transform.localScale = Vector3.one;
            UIDuButton Cs_DoButton = NowDuInfo.GetComponent<UIDuButton>();
            if (Cs_DoButton == null)
            {
                Cs_DoButton = NowDuInfo.AddComponent<UIDuButton>();
            }
            Cs_DoButton.thisDuType = DungeonType.Normal;
            Cs_DoButton.BigDuId = Posid;
            Cs_DoButton.SmallDuId = 0;
            Cs_DoButton.thisUIDungeonMag = this;

            Cs_DoButton.SetName(name);
            mapDefine.areaState StarState = mapDefine.areaState.sa_none;
            if (NowShowType == DungeonType.Normal)
            {
                StarState = mapLogic.Ins.get_area_state(Posid, mapDefine.mapType.map_normal);
            }
            else if (NowShowType == DungeonType.Execellent)
            {
                StarState = mapLogic.Ins.get_area_state(Posid, mapDefine.mapType.map_elite);
            }

            Cs_DoButton.SetTonguan((int)StarState);
            BigDuButtonList.Add(Posid, Cs_DoButton);
            NowDuInfo.SetActive(inishow);
            BigDuList.Add(NowDuInfo);
        }

        // Every call sets the panel's local y and its clip range y back to 0, returning the list
        // to its starting offset. This runs even when no button was created.
        if (BigDuRootPanel != null)
        {
            Vector3 tempPostion = BigDuRootPanel.gameObject.transform.localPosition;
            tempPostion.y = 0f;
            BigDuRootPanel.gameObject.transform.localPosition = tempPostion;

            Vector4 tempClipRange = BigDuRootPanel.clipRange;
            tempClipRange.y = 0f;
            BigDuRootPanel.clipRange = tempClipRange;
        }
    }

    /// <summary>
    /// 同时开启多个小副本分页（暂时没用）
    /// </summary>
    /// <param name="id"></param>
    public void AddOneSmallDu(int id)
    {
    }
    public void AddOneEliteSmallDu(int id)
    {
    }

    //点击一个副本按钮
    public void ButtonOnClick(DungeonType thisDuType, int BigDuPosId, int SmallDuPosId, string ThisData)
    {
        SoundMag.Ins.Play("DUI12", false, PlayType.PT_Effect);
        if (thisDuType == DungeonType.DungeonNull)
        {
            // Each gated tab compares the player level with the unlock level in gameEventMgr. When
            // locked, the notice text is formatted with the required level and shown only if the
            // text is not empty.
            if (BigDuPosId == 0 && (NowShowType != DungeonType.BattleField))
            {
                if (dotaClient.Ins.theMe.lvl >= gameEventMgr.Ins.open_jiaoduchang_lvl)
                {
                    if (nLastSelect != 1)
                    {
                        Close(DungeonType.DungeonNull);
                        Open(DungeonType.BattleField);
                    }
                }
                else
                {
                    string BtLimitContent = NoticeMsg.Ins.get_key_info("DT64");
                    if (BtLimitContent != string.Empty)
                    {
                        string contentInfo = string.Format(BtLimitContent, gameEventMgr.Ins.open_jiaoduchang_lvl);
                        NoticeMsg.Ins.CallNoticeMsg1Prefab(contentInfo);
                    }
                }
            }
            else if (BigDuPosId == 1 && (NowShowType != DungeonType.Normal && NowShowType != DungeonType.Execellent))
            {
                // Going back to Normal from another tab rebuilds the lists in the same order as
                // the first setup.
                if (nLastSelect != 2 && nLastSelect != 3)
                {
                    Close(DungeonType.DungeonNull);
                    NowShowType = DungeonType.Normal;
                    PlayerChooseBigDuId = -1;
                    ClearBigDuUI();
                    GetPlayerDuInfo();
                    IniDuInfo();
                    Open(DungeonType.Normal);
                }
            }
            else if (BigDuPosId == 2)
            {
                NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.str_NoOpenTip);
            }
            else if (BigDuPosId == 3)
            {
                NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.str_NoOpenTip);
            }
            else if (BigDuPosId == 4 && NowShowType != DungeonType.PVP)
            {
                if (nLastSelect != 5)
                {
                    if (dotaClient.Ins.theMe.lvl >= gameEventMgr.Ins.open_jjc_lvl)
                    {
                        Close(DungeonType.DungeonNull);
                        Open(DungeonType.PVP);
                    }
                    else
                    {
                        string BtLimitContent = NoticeMsg.Ins.get_key_info("DT44");
                        if (BtLimitContent != string.Empty)
                        {
                            string contentInfo = string.Format(BtLimitContent, gameEventMgr.Ins.open_jjc_lvl);
                            NoticeMsg.Ins.CallNoticeMsg1Prefab(contentInfo);
                        }
                    }
                }
                // Runs for any PVP tab click while PVP is not already shown, whether the level
                // check passed or not.
                MyInfoPanel.Ins.UpdateCampObjs();
            }
            else if (BigDuPosId == 5)
            {
            }
            else if (BigDuPosId == 6 && NowShowType != DungeonType.Exam)
            {
                if (dotaClient.Ins.theMe.lvl >= gameEventMgr.Ins.open_zhanyi_lvl)
                {
                    OpenExam();
                }
                else
                {
                    string BtLimitContent = NoticeMsg.Ins.get_key_info("DT97");
                    if (BtLimitContent != string.Empty)
                    {
                        string contentInfo = string.Format(BtLimitContent, gameEventMgr.Ins.open_zhanyi_lvl);
                        NoticeMsg.Ins.CallNoticeMsg1Prefab(contentInfo);
                    }
                }
            }
            else if (BigDuPosId == 7 && NowShowType != DungeonType.Yuanzheng)
            {
                if (dotaClient.Ins.theMe.lvl >= gameEventMgr.Ins.open_Yz_lvl)
                {
                    Close(DungeonType.DungeonNull);
                    Open(DungeonType.Yuanzheng);
                }
                else
                {
                    string BtLimitContent = UIStringMag.inst.yz_lvl_limit;
                    if (BtLimitContent != string.Empty)
                    {
                        string contentInfo = string.Format(BtLimitContent, gameEventMgr.Ins.open_Yz_lvl);
                        NoticeMsg.Ins.CallNoticeMsg1Prefab(contentInfo);
                    }
                }
            }
        }
        else if (thisDuType == DungeonType.Normal)
        {
            if (SmallDuPosId == 0)
            {
                ChangeShowBigDU(BigDuPosId);
            }
            else
            {
                ShowThisSmallDuInfo(BigDuPosId, SmallDuPosId, ThisData);
            }
        }
        ChoosePuTongAddJingying();
    }

    /// <summary>
    /// 切换大副本
    /// </summary>
    /// <param name="BigDuPosId"></param>
    public void ChangeShowBigDU(int BigDuPosId)
    {
        if (NowShowType == DungeonType.Execellent)
        {
            int NowAreaID = mapLogic.Ins.curAreaID;//当前所在的大副本id
            int PlayerNowSmallDuPosId = mapLogic.Ins.curNormalLevelID;//当前大副本所在小副本id
            if (!mapBaseDB.Ins.HasArea(NowAreaID))
            {
                NowAreaID -= 1;
                PlayerNowSmallDuPosId = mapBaseDB.Ins.getArea(NowAreaID).list_normal_mission.Count;
            }
            areaData BigDu = mapBaseDB.Ins.getArea(NowAreaID);
            int IbigDUmaxsmallDu = BigDu.list_normal_mission.Count;
            if (BigDuPosId == NowAreaID && PlayerNowSmallDuPosId < IbigDUmaxsmallDu)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT129");
                return;
            }
        }
        if (PlayerChooseBigDuId != BigDuPosId)
        {
            // This must come before UpdateSmallDu, which overwrites PlayerChooseBigDuId.
            // SetNowShowBigDuInfo still needs the old value to deselect the previous button.
            SetNowShowBigDuInfo(BigDuPosId);
            if (BigDuPosId < PlayerOpenBigDuPosId)
            {
                UpdateSmallDu(BigDuPosId, SmallDuNum + 1, true);
            }
            else
            {
                UpdateSmallDu(PlayerOpenBigDuPosId, PlayerOpenSmallDuPosId, true);
            }
        }
    }

    /// <summary>
    /// 设置当前选择的大副本位置上的信息
    /// </summary>
    /// <param name="chooseid"></param>
    public void SetNowShowBigDuInfo(int chooseid)
    {
        areaData thisArea = mapBaseDB.Ins.getAreaByPos(chooseid, mapDefine.areaType.at_main);
        if (BigDuName)
        {
            BigDuName.text = thisArea.name;
        }

        if (BigDuButtonList.ContainsKey(PlayerChooseBigDuId))
        {
            BigDuButtonList[PlayerChooseBigDuId].SetChoose(false);
        }
        if (BigDuButtonList.ContainsKey(chooseid))
        {
            BigDuButtonList[chooseid].SetChoose(true);
        }
    }


    /// <summary>
    /// 显示副本信息
    /// </summary>
    /// <param name="BigDuPosId"></param>
    /// <param name="SmallDuPosId"></param>
    /// <param name="ThisData"></param>
    public void ShowThisSmallDuInfo(int BigDuPosId, int SmallDuPosId, string ThisData)
    {
        if (OpenSmallDuInfo != DungeonInfoType.DungeonNull)
        {
            return;
        }
        switch (ThisData)
        {
            case "Normal":
                if (NormalDuInfo)
                {
                    NormalDuInfo.SetActive(true);
                    OpenSmallDuInfo = DungeonInfoType.NormalDuInfo;
                    mapBaseInfo ShowInfo = GetThisMapInfo(BigDuPosId, SmallDuPosId, false);
                    bool isLastDu = !IsLastDu(BigDuPosId, SmallDuPosId, ShowInfo);
                    Cs_NormalDuInfo.SetShow(ShowInfo, null, DungeonInfoType.NormalDuInfo, isLastDu, this);
                }

                break;
            case "Elite":
                if (NormalDuInfo)
                {
                    NormalDuInfo.SetActive(true);
                    OpenSmallDuInfo = DungeonInfoType.EliteDuInfo;
                    mapBaseInfo ShowInfo = GetThisMapInfo(BigDuPosId, SmallDuPosId, true);
                    bool isLastDu = !IsLastDu(BigDuPosId, SmallDuPosId, ShowInfo);
                    Cs_NormalDuInfo.SetShow(null, ShowInfo, DungeonInfoType.EliteDuInfo, isLastDu, this);
                }
                break;
        }
        HarvestBigDuPosId = BigDuPosId;
        HarvestSmallDuPosId = SmallDuPosId;
        HarvestThisData = ThisData;
    }

    /// <summary>
    /// Refreshes the elite info panel from the last elite chapter and stage positions.
    /// </summary>
    public void FlashMapInfo()
    {
        mapBaseInfo ShowInfo = GetThisMapInfo(LastEliteBigDuPosId, LastEliteSmallDuPosId, true);
        bool isLastDu = !IsLastDu(LastEliteBigDuPosId, LastEliteSmallDuPosId, ShowInfo);
        Cs_EliteDuInfo.SetShow(null, ShowInfo, DungeonInfoType.EliteDuInfo, isLastDu, this);
    }
    //判断该副本是否是当前正在挑战的副本
    bool IsLastDu(int BigDuPosId, int SmallDuPosId, mapBaseInfo mapInfo)
    {
        if (BigDuPosId == PlayerOpenBigDuPosId && SmallDuPosId == PlayerOpenSmallDuPosId)
        {
            int StarNum = mapLogic.Ins.getMapStar(mapInfo.ID);
            
            if (StarNum > 0)
            {
                return false;
            }

            return true;
        }

        int StarNumLast = mapLogic.Ins.getMapStar(mapInfo.ID);
         
        if (StarNumLast > 0)
        {
            return false;
        }

        return true;
    }

    //获取副本详细信息
    public mapBaseInfo GetThisMapInfo(int BigDuPosId, int smallPosId, bool isElite)
    {
        areaData theBigDu = mapBaseDB.Ins.getAreaByPos(BigDuPosId, mapDefine.areaType.at_main);
        mapBaseInfo reMapInfo = null;
        if (isElite)
        {
            int thisNum = theBigDu.list_elite_mission.Count;

            for (int i = 0; i < thisNum; i++)
            {
                if (theBigDu.list_elite_mission[i].areaPos == smallPosId)
                {
                    reMapInfo = theBigDu.list_elite_mission[i];
                    break;
                }
            }
        }
        else
        {
            int thisNum = theBigDu.list_normal_mission.Count;
            for (int i = 0; i < thisNum; i++)
            {
                if (theBigDu.list_normal_mission[i].areaPos == smallPosId)
                {
                    reMapInfo = theBigDu.list_normal_mission[i];
                    break;
                }
            }
        }
        return reMapInfo;
    }



    public void CloseSmallDuInfo()
    {
        CloseSmallDuInfo(false);
    }
    //关闭副本信息板
    public void CloseSmallDuInfo(bool CloseSmallDuInfoNow)
    {
        OpenSmallDuInfo = DungeonInfoType.DungeonNull;
        if (Cs_NormalDuInfo && Cs_EliteDuInfo)
        {
            if (!CloseSmallDuInfoNow)
            {
                StartCoroutine(Cs_NormalDuInfo.CloseDuInfo(0.01f));
                StartCoroutine(Cs_EliteDuInfo.CloseDuInfo(0.01f));
            }
            else
            {
                Cs_NormalDuInfo.CloseDuInfo();
                Cs_EliteDuInfo.CloseDuInfo();
            }
        }
    }

    //点击返回
    public void ReturnOnClick(GameObject fromObject)
    {
        if (OpenSmallDuInfo != DungeonInfoType.DungeonNull)
        {
            CloseSmallDuInfo();
            NowShowType = DungeonType.Normal;
            Open(NowShowType, false);
        }
        else if (OpenPvpListUI)
        {
            UIPVPMag.Ins.CloseUI();
            NowShowType = DungeonType.PVP;
        }
        else
        {
            NowShowType = DungeonType.Normal;
            nLastSelect = 2;
            fromObject.SendMessage("UIReturnBack");
            b_IniFristData = false;
            gameObject.SetActive(false);
            for (int i = 0; i < obj_SmallDu.Length; ++i)
            {
                if (obj_SmallDu[i] != null)
                {
                    obj_SmallDu[i].transform.parent = null;
                    obj_SmallDu[i].SetActive(false);
                    Destroy(obj_SmallDu[i], 0);
                    obj_SmallDu[i] = null;
                }
            }
            ClearBigDuUI();
            dotaClient.Ins.PlayerChooseBigDuId = -1;
        }
    }

    //点击挑战加载场景
    public bool LoadBattleScene(int BigDuPosId, int SmallDuPosId, mapBaseInfo mapInfo)
    {
        bool islastdu = IsLastDu(BigDuPosId, SmallDuPosId, mapInfo);
        if (islastdu)
        {
            dotaClient.Ins.PlayerChooseBigDuId = -1;
        }
        return islastdu;
    }

    //点击PVP竞技场按钮
    public void OpenPvpListUi(bool isOpen)
    {
        OpenPvpListUI = isOpen;
    }

    //完全关闭该界面
    public void QuitUI()
    {
        CloseSmallDuInfo(true);

        if (MapExplorer.Ins != null)
        {
            MapExplorer.Ins.HideExplorerScence();
        }
        CloseUI();
        b_IniFristData = false;
        gameObject.SetActive(false);
        for (int i = 0; i < obj_SmallDu.Length; ++i)
        {
            if (obj_SmallDu[i] != null)
            {
                obj_SmallDu[i].transform.parent = null;
                obj_SmallDu[i].SetActive(false);
                Destroy(obj_SmallDu[i], 0);
                obj_SmallDu[i] = null;
            }
        }
        ClearBigDuUI();


        if (SetCaptionUIObj != null)
        {
            SetCaptionUIObj.SetActive(false);
        }

        changeDuTypeTime = 0;
    }

    public void CB_CloseSmallDuInfo()
    {
        CloseSmallDuInfo();
        obj_NormalDu.SetActive(true);
    }

    //开始战斗返回
    public void CallBackCheckInBattleScene(js_map_start msg)
    {
        if (msg.r==0)
        {
            if (OpenSmallDuInfo == DungeonInfoType.NormalDuInfo || OpenSmallDuInfo == DungeonInfoType.EliteDuInfo)
            {
                Cs_NormalDuInfo.CanLoadBattleScene();
            }
        }
        else
        {
            if (OpenSmallDuInfo == DungeonInfoType.NormalDuInfo || OpenSmallDuInfo == DungeonInfoType.EliteDuInfo)
            {
                Cs_NormalDuInfo.NotCanLoadBattleScene();
            }
        }
        
    }

    /// <summary>
    /// 非新手教程下玩家手动按下按钮切换精英副本
    /// </summary>
    void IniputongAddjingyingBt()
    {
        if (DuTypeBt != null)
        {
            for (int i = 0; i < DuTypeBt.Length; i++)
            {
                DuTypeBt[i].SetItemId(i);
                DuTypeBt[i].SetItemPosId(i);
                DuTypeBt[i].SetUseItemButtonCallBack(gameObject, "ChangePuTongAddJingying");
            }
        }
    }

    /// <summary>
    /// Handles a normal/elite toggle click. Elite needs normal progress to reach chapter
    /// EliteDuOpenNeed, and a finished chapter counts as the next one. With EliteDuOpenNeed 3,
    /// chapter 2 at 5 of 10 is refused, while 10 of 10 counts as 3 and is allowed. A refusal shows
    /// "DT128" with the name of chapter EliteDuOpenNeed - 1 and leaves the mode unchanged.
    /// </summary>
    public void ChangePuTongAddJingying(int[] ids)
    {
        int thisId = ids[1];
        DuTypeBt[thisId].setItemCanUse(true);
        
        DungeonType theType = DungeonType.DungeonNull;
        InitTextColor();
        if (thisId == 0)
        {
            theType = DungeonType.Normal;
            DuTypeBt[thisId].transform.FindChild("Label").GetComponent<UILabel>().text = ButtonColor + UIStringMag.inst.str_Common;
        }
        else if (thisId == 1)
        {
            theType = DungeonType.Execellent;
            DuTypeBt[thisId].transform.FindChild("Label").GetComponent<UILabel>().text = ButtonColor + UIStringMag.inst.str_Elit;
        }

        if (theType == DungeonType.Execellent)
        {
            int NowAreaID = mapLogic.Ins.curAreaID;
            int PlayerNowSmallDuPosId = mapLogic.Ins.curNormalLevelID;
            if (!mapBaseDB.Ins.HasArea(NowAreaID))
            {
                NowAreaID -= 1;
                PlayerNowSmallDuPosId = mapBaseDB.Ins.getArea(NowAreaID).list_normal_mission.Count;
            }
            areaData BigDu = mapBaseDB.Ins.getArea(NowAreaID);

            int IbigDUmaxsmallDu = BigDu.list_normal_mission.Count;
            if(PlayerNowSmallDuPosId == IbigDUmaxsmallDu)
            {
                NowAreaID += 1;
                PlayerNowSmallDuPosId = 0;
            }
            if (NowAreaID < UIStringMag.inst.EliteDuOpenNeed)
            {
                areaData EliteOpenNeedBigDuInfo = mapBaseDB.Ins.getAreaByPos(UIStringMag.inst.EliteDuOpenNeed - 1, mapDefine.areaType.at_main);
                string[] Replace = new string[1];
                string name =UIStringMag.inst.UI_di + UIStringMag.inst.xiaoshuzizhuanda(EliteOpenNeedBigDuInfo.areaNo) + UIStringMag.inst.UI_zhang;
                Replace[0] = name + EliteOpenNeedBigDuInfo.name;
                NoticeMsg.Ins.CallNoticeMsg2Prefab("DT128",Replace);
                InitTextColor();
                DuTypeBt[0].transform.FindChild("Label").GetComponent<UILabel>().text = ButtonColor + UIStringMag.inst.str_Common;
                return;
            }
        }

        // On a real mode change, the lists are rebuilt at once when there is no fade time.
        // Otherwise the list fades out and Update rebuilds it once changeDuTypeTime runs out. With
        // alpha_Du unassigned, changeDuTypeTime keeps its current value, normally 0.
        if (NowShowType != theType)
        {
            NowShowType = theType;
            ChoosePuTongAddJingying();
            PlayerChooseBigDuId = -1;
            if (alpha_Du  != null)
            {
                changeDuTypeTime = alpha_Du.duration;
            }
           
            if ( changeDuTypeTime <= 0)
            {
                ClearBigDuUI();
                GetPlayerDuInfo();
                IniDuInfo();
            }
            else
            {
                ShowDuAlpha(false);
            }
        }
    }

    /// <summary>
    /// Fades the stage area in or out and hides the highlight effect along with it.
    /// </summary>
    void ShowDuAlpha(bool isshow)
    {
        if (alpha_Du != null &&  box_Du != null)
        {
            alpha_Du.Play(isshow);
            box_Du.enabled = !isshow;
        }
        if (LastMapXG != null)
        {
            LastMapXG.SetActive(isshow);
        }
    }

    /// <summary>
    /// Shows the mask on the toggle that matches the mode. Modes other than Normal and Execellent
    /// leave the masks as they are.
    /// </summary>
    void ChoosePuTongAddJingying()
    {
        int showId = -1;
        if (NowShowType == DungeonType.Normal)
        {
            showId = 0;
        }
        else if (NowShowType == DungeonType.Execellent)
        {
            showId = 1;
        }
        if (showId != -1 && showId < DuTypeBt.Length)
        {
            for (int i = 0; i < DuTypeBt.Length; i++)
            {
                DuTypeBt[i].SetMaskPanelShow(false);
            }
            DuTypeBt[showId].SetMaskPanelShow(true);
        }
    }

    /// <summary>
    /// Writes both toggle labels without the ButtonColor prefix. It needs at least two entries in
    /// DuTypeBt.
    /// </summary>
    void InitTextColor()
    {
        DuTypeBt[0].transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.str_Common;
        DuTypeBt[1].transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.str_Elit;
    }

    //领取征粮
    public void CB_BT_ShowHarvestUI(mapBaseInfo MapBaseInfo)
    {
        if (!b_ShowHarvestUI)
        {
            b_ShowHarvestUI = true;
            HarvestMapBaseInfo = MapBaseInfo;
            OpenHarvestUI();
        }
    }
    /// <summary>
    /// Hands this object to the harvest panel, activates it, sets up its scale tween with no finish
    /// callback, and opens it with the stored stage info.
    /// </summary>
    void OpenHarvestUI()
    {
        if (UIDuHarvestMagCS)
        {
            UIDuHarvestMagCS.UIDungeonMagCS = this;
            UIDuHarvestMagCS.gameObject.SetActive(true);
            UIDuHarvestMagCS.gameObject.transform.FindChild("Scale").GetComponent<TweenScale>().Play(true);
            UIDuHarvestMagCS.gameObject.transform.FindChild("Scale").GetComponent<TweenScale>().Reset();
            UIDuHarvestMagCS.gameObject.transform.FindChild("Scale").GetComponent<TweenScale>().onFinished = null;
            UIDuHarvestMagCS.OpenUI(HarvestMapBaseInfo);
        }
    }

    /// <summary>
    /// Called when the harvest panel returns. It clears the open flag and tells the info panel to
    /// update through UpdataTiaozhancishu(0).
    /// </summary>
    public void CB_HarvestReturn()
    {
        b_ShowHarvestUI = false;
        Cs_NormalDuInfo.UpdataTiaozhancishu(0);
    }

    void CloseHarvestUI()
    {
        if (UIDuHarvestMagCS)
        {
            UIDuHarvestMagCS.CloseUI();
        }
    }

    //显示据点招募关卡
    public void CB_BT_ShowEmployUI()
    {
        AskEmploy();
        Loading.Ins.StartLoading();
    }

    void OpenEmployUI()
    {
        if (plan_Employ)
        {
            plan_Employ.SetActive(true);
        }
        if (UIDuEmployMagCS)
        {
            UIDuEmployMagCS.UIDungeonMagCS = this;
            UIDuEmployMagCS.OpenUI();
        }
    }

    public void CloseEmployUI()
    {
        if (UIDuEmployMagCS)
        {
            UIDuEmployMagCS.CloseUI();
        }
    }

    /// <summary>
    /// Closes the employ list and passes the chosen role to the info panel, but only while an info
    /// panel is open.
    /// </summary>
    public void CB_BT_ChooseEmploy(worldPlayer thisRole)
    {
        CloseEmployUI();
        if (OpenSmallDuInfo == DungeonInfoType.NormalDuInfo || OpenSmallDuInfo == DungeonInfoType.EliteDuInfo)
        {
            Cs_NormalDuInfo.UpdataEmploy(thisRole);
        }
    }

    /// <summary>
    /// Names this object and GetSupportResult as the reply target before sending the request.
    /// </summary>
    public void AskEmploy()
    {
        supportSys.Ins.CB_obj = gameObject;
        supportSys.Ins.CB_Fun = "GetSupportResult";
        supportSys.Ins.ask_support(null);
    }

    /// <summary>
    /// Clears the callback registration and stops loading. The employ panel opens only when result
    /// is 1.
    /// </summary>
    public void GetSupportResult(int result)
    {
        supportSys.Ins.CB_obj = null;
        supportSys.Ins.CB_Fun = string.Empty;
        Loading.Ins.StopLoading();
        if (result == 1)
        {
            OpenEmployUI();
        }
    }


    /// <summary>
    /// 添加战旗
    /// </summary>
    public void OpenSetCaptionUI()
    {
        if (SetCaptionUIObj != null)
        {
            SetCaptionUIObj.SetActive(false);
            SoundMag.Ins.Play("DUI12", false, PlayType.PT_Effect);
            lgSetCaptionUiMag theCaptionUI = SetCaptionUIObj.GetComponent<lgSetCaptionUiMag>();
            if (theCaptionUI != null)
            {
                theCaptionUI.thisMag = this;
                theCaptionUI.OpenUI();
                oldShowType = NowShowType;
                NowShowType = DungeonType.SetCaptionUi;
            }
        }

    }

    /// <summary>
    /// 检查该按钮是否可用
    /// </summary>
    public void CheckBTOpen()
    {
        int playerlvl = dotaClient.Ins.theMe.lvl;
        UpdataBTOpen(playerlvl, gameEventMgr.Ins.open_zhanyi_lvl, DungeonType.Exam);
        UpdataBTOpen(playerlvl, gameEventMgr.Ins.open_jiaoduchang_lvl, DungeonType.BattleField);
        UpdataBTOpen(playerlvl, gameEventMgr.Ins.open_jjc_lvl, DungeonType.PVP);
        UpdataBTOpen(playerlvl, gameEventMgr.Ins.open_Yz_lvl, DungeonType.Yuanzheng);
    }

    /// <summary>
    /// Uses the same (int)type - 1 index into obj_DuType as PlayChooseParticle. It skips types out
    /// of range and buttons without an lgBTControlMag; a level below Checklvl makes the button
    /// gray.
    /// </summary>
    void UpdataBTOpen(int playerlvl, int Checklvl, DungeonType thistype)
    {
        int thisId = (int)thistype;
        if (thisId > 0 && thisId <= obj_DuType.Length)
        {
            if (obj_DuType[thisId - 1] != null)
            {
                lgBTControlMag thith = obj_DuType[thisId - 1].GetComponent<lgBTControlMag>();
                if (thith != null)
                {
                    if (playerlvl < Checklvl)
                    {
                        thith.SetOnGrayState();
                    }
                    else
                    {
                        thith.SetOffGrayState();
                    }
                }
            }
        }
    }


    public void SetShowCaptionBt(bool isshow)
    {
        if (SetCaptionBt != null)
        {

           
        }
    }

    /// <summary>
    /// Restores the mode saved by OpenSetCaptionUI and clears the saved value.
    /// </summary>
    public void CB_CloseCaptionUI()
    {
        NowShowType = oldShowType;
        oldShowType = DungeonType.DungeonNull;
    }

    /// <summary>
    /// Closes the harvest panel through CloseUI(true), but only while it is flagged as open.
    /// </summary>
    public void CheckHarvestUIAndClose()
    {
        if (b_ShowHarvestUI && UIDuHarvestMagCS != null)
        {
            UIDuHarvestMagCS.CloseUI(true);
        }
    }
}
