/*
 * Runs a shared notice layer for the UI. It shows a scrolling toast, floating toast prefabs, and
 * several modal popups over GrayPanel: plain confirm, text input, picture with count and cost,
 * cost confirm, purchase count, and decompose or reward. Each modal follows one cycle. A
 * CallNoticeMsg-style method fills labels from Multiplex_Language_Control by key, replays the
 * panel's TweenScale and stores the caller's delegate. A btPopMsgEvent added in IniNotic sends a
 * click id to CallFunc, which either closes at once or reverses the scale tween and closes in a
 * finish handler that hides the panel and mask and calls the delegate with true or false. All
 * modals share one pending delegate, so opening any panel replaces a callback still waiting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NoticeMsg : MonoBehaviour
{
    public GameObject MsgPrefabPoint; // 文字卷动的起始点
    /// <summary>
    /// Only element 0 of this array is instantiated by the shown code, for both kinds of floating
    /// toast.
    /// </summary>
    public GameObject[] MsgPrefab;    // 文字卷动的位置.
    public GameObject MsgPanel;
    public GameObject PopMsgPanel;    // 把Panel的Prefab传进这个变数里面.
    public GameObject InputMsgPanel;  // 把InputPanel的Prefab传进这个变数里面.
    public GameObject PopMsgPicPanel; // 把Panel的Prefab传进这个变数里面.
    public GameObject PopMsgPicCostPanel; // 把Panel的Prefab传进这个变数里面.
    public GameObject DecomposePanel;       // 把Panel的Prefab传进这个变数里面.
    /// <summary>
    /// Reward rows in the reward layout of DecomposePanel. CallYZReward hides each row whose amount
    /// is zero or whose item name is empty, then asks YZGrid to reposition the rows that remain.
    /// </summary>
    public GameObject YZBIMoney;
    public GameObject YZGoldMoney;
    public GameObject YZItem;
    public GameObject YZGrid;
    /// <summary>
    /// DecomposeFather and GoldFather choose which layout DecomposePanel shows: the decompose item,
    /// the gold count, or neither (the reward rows).
    /// </summary>
    public GameObject DecomposeFather;
    public GameObject TimesPanel;
    /// <summary>
    /// CallTimesNoticeMsg moves this line to x 40 or x 0, depending on the purchase type.
    /// </summary>
    public GameObject Line1; // Times的线.
    public GameObject GoldFather;
    public GameObject GrayPanel;      // 灰色背景Panel
    public UILabel GoldText;            //财富翻倍
    public UILabel DistanceGoldText;    //征討之路可得金幣翻倍
    public UILabel MsgText;           // 相关的Label.
    public UILabel PopMsgText;        // 相关的Label.
    public UILabel InputMsgText;      // 相关的Label.
    public UILabel InputText;         // 相关的Label.
    public UILabel PopMsgPicText;     // 相关的Label.
    public UILabel PopMsgPicCountText;// 相关的Label.
    public UILabel PopMsgPicCostText; // 相关的Label.
    public UILabel POpMsgTitleText;    // 相关的Label
    public UILabel PopMsgTitleCostText;    // 相关的Label
    public UILabel PopMsgTipText; // 相关的Label.
    public UILabel DecomposeTitle; // 相关的Label.
    public UILabel DecomposeTitleText; // 相关的Label.
    public UILabel DecomposeCountText; // 相关的Label.
    public UILabel DecomposeItemName; // 相关的Label.
    public UILabel GoldCountText; // 相关的Label.
    public UILabel TimesTitle; // 相关的Label.
    public UILabel TimesContentNum; // 相关的Label.
    public UILabel TimesLimitNum; // 相关的Label
    public UILabel TimesDiamondNum; // 相关的Label.
    public UISprite GoldPic;
    public UISprite PopMsgPic;        // 相关的Sprite.
    public UISprite PopMsgCostPic;
    public UISprite DecomposePic;
    public UISprite DecomposePicBG;
    public UISprite DecomposePicFG;
    public UISprite TimesMidPic;           // 中间叉叉 
 
    /// <summary>
    /// IniNotic gives each of these buttons a btPopMsgEvent carrying a click id that CallFunc
    /// switches on.
    /// </summary>
    public GameObject MsgConfirmButton;    // 相关的Button.
    public GameObject MsgCloseButton;    // 相关的Button.
    public GameObject InputMsgConfirmButton;    // 相关的Button.
    public GameObject InputMsgCloseButton;    // 相关的Button.
    public GameObject MsgPicConfrimButton;    // 相关的Button.
    public GameObject MsgPicCloseButton;    // 相关的Button.
    public GameObject PopMsgPicCostButton;    // 相关的Button.
    public GameObject PopMsgPicCloseButton;    // 相关的Button.
    public GameObject DecomposeCloseButton;    // 相关的Button.
    public GameObject DecomposeOKButton;    // 相关的Button.
    public GameObject TimesCloseButton;    // 相关的Button.
    public GameObject TimesOKButton;    // 相关的Button.
    public string[] MsgSettingFiles;  // 文字设定档
    /// <summary>
    /// The six position arrays are indexed together by one position index. Each array needs an
    /// entry for every index passed to CallNoticeMsg, CallNoticeMsg1Prefab or CallNoticeMsg2Prefab.
    /// </summary>
    public float[] FromPosX;          // 一开始的位置.
    public float[] FromPosY;          // 一开始的位置.
    public float[] FromPosZ;          // 一开始的位置.
    public float[] ToPosX;            // 最终的位置.
    public float[] ToPosY;            // 最终的位置.
    public float[] ToPosZ;            // 最终的位置.
    /// <summary>
    /// Read only in test mode, where IniNotic positions MsgPanel with it.
    /// </summary>
    public int PosIndex;              // 设定所在的位置.
    /// <summary>
    /// When set, IniNotic shows MsgPanel at once with the TestTextKey text, and OnFinished resets
    /// the tween instead of hiding the panel, so the message keeps replaying.
    /// </summary>
    public bool TestMode;             // 测试用的变数.
    public string TestTextKey;        // 测试用的string.
    public GameObject UIFX_Critical; //爆击特效
    public GameObject UpFX_Effect; //升级成功特效
    public GameObject UpLvl_Effect;  //升级等级提升特效
    public GameObject Up_Big_Effect;  //升级等级提升特效
    private string sPath;         // 使用的档案路径.
    private string sReadLine;         // 读取档案所参考的变数.
    /// <summary>
    /// One pending delegate shared by the plain, picture, cost, times and decompose panels. Each
    /// close path calls it once and then nulls it, so a second close cannot fire it again.
    /// </summary>
    private MsgCallback CallbackMsg;  // 纪录Delegate.
    private GameObject UIFX;
    private GameObject UpFX;
    private GameObject UpLvl;
    /// <summary>
    /// Used only by the input panel. Unlike CallbackMsg, it is not cleared after being invoked.
    /// </summary>
    private InputMsgCallback InputCallbackMsg;  // 纪录Delegate.
    private bool bNumberFlag;         // 纪录数字判断用的. 输入框是否只纪录数字.
    /// <summary>
    /// Set as the last step of IniNotic. It stops the btPopMsgEvent components from being added a
    /// second time when both Ins and Start call IniNotic.
    /// </summary>
    public bool HasIniNotic;               // 纪录是否初始化过.
    public lgBulletinMag MyBulletinMag;    //记载公告信息
    /// <summary>
    /// Looked up lazily from the MainGameLogic object the first time a training method needs it,
    /// then cached.
    /// </summary>
    private lgTrainingMag lgTrainingMagCS;   //训练
    public lgGenhuanMag GenhuanMag;    //根幻信息界面
    

    //统一接口
    public lgInfoItem SomeHelp;    //统一信息提示
    /// <summary>
    /// Help panels that ShowSomeHelp and ShowHdSkillHelp toggle and replay tweens on.
    /// </summary>
    public lgInfoItem HdSkillHelp;    //混沌技能

    //多语言
    private Dictionary<string, string> ChineseMessage = new Dictionary<string, string>();
    //弹出信息存储
    private Dictionary<float, GameObject> NoticMsg1 = new Dictionary<float, GameObject>();

    //====================================================================//
    //============================== Public ==============================//
    //====================================================================//
    private static NoticeMsg _ins = null;
    /// <summary>
    /// Lazy singleton accessor. When no instance exists, it instantiates the UI_Notice prefab,
    /// whose NoticeMsg Awake sets _ins during Instantiate. The getter relies on that, since it
    /// never assigns _ins itself. On every access it also runs IniNotic if that has not finished,
    /// so callers can open panels before Start runs.
    /// </summary>
    public static NoticeMsg Ins
    {
        get
        {
            if (_ins == null)
            {
                GameObject obj = Resources.Load("UI/UI_Notice (2D)", typeof(GameObject)) as GameObject;
                GameObject UIGameObject = GameObject.Instantiate(obj, new Vector3(0, -20.01983f, 0), Quaternion.identity) as GameObject;

                // Inside the freshly created UI copy, the top anchor and trumpet panels are
                // switched off.
                GameObject MapIndicatorTopAnchor = UIGameObject.transform.FindChild("Camera_UI/Anchor/Panel_Share/Anchor_Top").gameObject;
                GameObject trumptpanel = UIGameObject.transform.Find("Camera_UI/Anchor/Panel_Share/Panel_Trumpet").gameObject;
                if (trumptpanel != null)
                {
                    trumptpanel.SetActive(false);
                }

                if (MapIndicatorTopAnchor != null)
                {
                    MapIndicatorTopAnchor.SetActive(false);
                }
            }

            // IniNotic may run here before Unity calls Start; its own guard makes the later Start
            // call return early.
            if (!_ins.HasIniNotic) _ins.IniNotic();
            return _ins;
        }
    }

    /// <summary>
    /// Whichever instance wakes last becomes the singleton.
    /// </summary>
    void Awake()
    {
        _ins = this;
    }

    /// <summary>
    /// Clearing the static here makes the next Ins access build a new UI copy instead of returning
    /// a destroyed object.
    /// </summary>
    public void OnDestroy()
    {
        _ins = null;
    }

    /// <summary>
    /// Returns the localized text for a key, or an empty string when the key is missing. The
    /// CallNoticeMsg overloads instead show the key itself when it is missing.
    /// </summary>
    public string get_key_info(string key)
    {
        if (Multiplex_Language_Control.Ins.Cells.ContainsKey(key))
        {
            return Multiplex_Language_Control.Ins.Cells[key];
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// One-time setup. It hooks the scrolling toast's tweens, attaches a btPopMsgEvent with a click
    /// id to each button and panel root, and hides every modal panel.
    /// </summary>
    private void IniNotic()
    {
        if (HasIniNotic)
        {
            return; //银河需求主界面和关卡所用的NoticeMsg是同一个变量， 里面有一些object都会丢掉，所以加入这个保险措施
        }

        _ins = this;

        // Both tweens share OnFinished, so it runs once per tween when a scroll ends. Hiding
        // MsgPanel twice does no harm.
        MsgPanel.GetComponent<TweenAlpha>().onFinished = OnFinished;
        MsgPanel.GetComponent<TweenPosition>().onFinished = OnFinished;
        if (!TestMode)
        {
            MsgPanel.SetActive(false);
        }
        else
        {
            // 设定Message
            MsgText.text = ChineseMessage[TestTextKey];
            MsgPanel.SetActive(true);

            // 改变位置.
            MsgPanel.GetComponent<TweenAlpha>().Play(true);
            MsgPanel.GetComponent<TweenPosition>().Play(true);
            // In test mode the from and to points are assigned after Play, using PosIndex.
            MsgPanel.GetComponent<TweenPosition>().from = new Vector3(FromPosX[PosIndex], FromPosY[PosIndex], FromPosZ[PosIndex]);
            MsgPanel.GetComponent<TweenPosition>().to = new Vector3(ToPosX[PosIndex], ToPosY[PosIndex], ToPosZ[PosIndex]);
        }

        // Id 0 is the plain popup's confirm; CallFunc reports true at once without a closing
        // tween.
        btPopMsgEvent MsgButtonEvent = MsgConfirmButton.AddComponent<btPopMsgEvent>();
        MsgButtonEvent.nClickId = 0;
        MsgButtonEvent.NotictMsgLogic = this;

        btPopMsgEvent MsgButtonEvent2 = MsgCloseButton.AddComponent<btPopMsgEvent>();
        MsgButtonEvent2.nClickId = 1;
        MsgButtonEvent2.NotictMsgLogic = this;
        // The panel root gets the same id as its close button, so clicks reported on the panel
        // body take the same close path.
        btPopMsgEvent MsgButtonEvent8 = PopMsgPanel.AddComponent<btPopMsgEvent>();
        MsgButtonEvent8.nClickId = 1;
        MsgButtonEvent8.NotictMsgLogic = this;

        // Ids 2 and 3 are the input panel's confirm and cancel; the panel root shares the cancel
        // id.
        btPopMsgEvent MsgButtonEvent3 = InputMsgConfirmButton.AddComponent<btPopMsgEvent>();
        MsgButtonEvent3.nClickId = 2;
        MsgButtonEvent3.NotictMsgLogic = this;

        btPopMsgEvent MsgButtonEvent4 = InputMsgCloseButton.AddComponent<btPopMsgEvent>();
        MsgButtonEvent4.nClickId = 3;
        MsgButtonEvent4.NotictMsgLogic = this;
        btPopMsgEvent MsgButtonEvent9 = InputMsgPanel.AddComponent<btPopMsgEvent>();
        MsgButtonEvent9.nClickId = 3;
        MsgButtonEvent9.NotictMsgLogic = this;

        // Ids 4 and 5 are the picture popup's confirm and close; the panel root shares the close
        // id.
        btPopMsgEvent MsgButtonEvent5 = MsgPicConfrimButton.AddComponent<btPopMsgEvent>();
        MsgButtonEvent5.nClickId = 4;
        MsgButtonEvent5.NotictMsgLogic = this;

        btPopMsgEvent MsgButtonEvent6 = MsgPicCloseButton.AddComponent<btPopMsgEvent>();
        MsgButtonEvent6.nClickId = 5;
        MsgButtonEvent6.NotictMsgLogic = this;
        btPopMsgEvent MsgButtonEvent10 = PopMsgPicPanel.AddComponent<btPopMsgEvent>();
        MsgButtonEvent10.nClickId = 5;
        MsgButtonEvent10.NotictMsgLogic = this;
        // The remaining buttons are optional in the prefab. Their panels only get a root handler
        // when the matching close button is assigned.
        if (PopMsgPicCostButton != null)
        {
            btPopMsgEvent MsgButtonEvent11 = PopMsgPicCostButton.AddComponent<btPopMsgEvent>();
            MsgButtonEvent11.nClickId = 6;
            MsgButtonEvent11.NotictMsgLogic = this;
        }

        if (PopMsgPicCloseButton != null)
        {
            btPopMsgEvent MsgButtonEvent12 = PopMsgPicCloseButton.AddComponent<btPopMsgEvent>();
            MsgButtonEvent12.nClickId = 7;
            MsgButtonEvent12.NotictMsgLogic = this;
            btPopMsgEvent MsgButtonEvent13 = PopMsgPicCostPanel.AddComponent<btPopMsgEvent>();
            MsgButtonEvent13.nClickId = 7;
            MsgButtonEvent13.NotictMsgLogic = this;
        }

        if (DecomposeCloseButton != null)
        {
            btPopMsgEvent MsgButtonEvent14 = DecomposeCloseButton.AddComponent<btPopMsgEvent>();
            MsgButtonEvent14.nClickId = 8;
            MsgButtonEvent14.NotictMsgLogic = this;
            btPopMsgEvent MsgButtonEvent15 = DecomposePanel.AddComponent<btPopMsgEvent>();
            MsgButtonEvent15.nClickId = 8;
            MsgButtonEvent15.NotictMsgLogic = this;
        }

        if (DecomposeOKButton != null)
        {
            btPopMsgEvent MsgButtonEvent16 = DecomposeOKButton.AddComponent<btPopMsgEvent>();
            MsgButtonEvent16.nClickId = 9;
            MsgButtonEvent16.NotictMsgLogic = this;
        }

        // The implicit bool test on a GameObject is false when the reference is unassigned or
        // destroyed.
        if (TimesCloseButton)
        {
            btPopMsgEvent MsgButtonEvent17 = TimesCloseButton.AddComponent<btPopMsgEvent>();
            MsgButtonEvent17.nClickId = 10;
            MsgButtonEvent17.NotictMsgLogic = this;
            btPopMsgEvent MsgButtonEvent18 = TimesPanel.AddComponent<btPopMsgEvent>();
            MsgButtonEvent18.nClickId = 10;
            MsgButtonEvent18.NotictMsgLogic = this;
        }

        if (TimesOKButton)
        {
            btPopMsgEvent MsgButtonEvent19 = TimesOKButton.AddComponent<btPopMsgEvent>();
            MsgButtonEvent19.nClickId = 11;
            MsgButtonEvent19.NotictMsgLogic = this;
        }
        // Every modal starts hidden. DecomposePanel and TimesPanel are deactivated without a null
        // check, so they must be assigned even when their buttons are not.
        PopMsgPanel.SetActive(false);
        InputMsgPanel.SetActive(false);
        PopMsgPicPanel.SetActive(false);
        DecomposePanel.SetActive(false);
        if (PopMsgPicCostPanel != null)
        {
            PopMsgPicCostPanel.SetActive(false);
        }
        TimesPanel.SetActive(false);
        // Set only after all wiring has succeeded.
        HasIniNotic = true;

    }

    //------------------------------------------------------------------------------
    // Start()
    //------------------------------------------------------------------------------
    void Start()
    {
        // Returns at once if Ins already initialized this instance.
        IniNotic();
    }

    // inner function, which will be called by btPopMsgEvent
    public void CallFunc(int nClickId)
    {
        // Dispatches the click id from btPopMsgEvent, playing the click sound for every id. Ids 0,
        // 6 and 7 hide at once and call back. The other ids first set the TweenScale finish
        // handler and then play the tween in reverse, so hiding and the callback wait until the
        // panel has shrunk.
        SoundMag.Ins.Play("DUI19", false, PlayType.PT_Effect);
        // The confirm result true is delivered before the panels are hidden, so the callback still
        // sees them active.
        if (nClickId == 0)
        {
            if (CallbackMsg != null)
            {
                CallbackMsg(true);
                CallbackMsg = null;
            }
            GrayPanel.SetActive(false);
            PopMsgPanel.SetActive(false);
        }

        // Id 1 closes the plain popup; its finish handler reports false.
        if (nClickId == 1)
        {
            PopMsgPanel.transform.GetComponent<TweenScale>().onFinished = ClosePopMsgPicPanelCallback1;
            PopMsgPanel.transform.GetComponent<TweenScale>().Play(false);
            PopMsgPanel.transform.GetComponent<TweenScale>().Reset();
        }

        // The input result is read from InputText in the finish handler, after the tween ends, not
        // at click time.
        if (nClickId == 2) // 确认
        {
            InputMsgPanel.transform.GetComponent<TweenScale>().onFinished = ClosePopMsgPicPanelCallback2;
            InputMsgPanel.transform.GetComponent<TweenScale>().Play(false);
            InputMsgPanel.transform.GetComponent<TweenScale>().Reset();
        }
        if (nClickId == 3) // 取消
        {
            InputMsgPanel.transform.GetComponent<TweenScale>().onFinished = ClosePopMsgPicPanelCallback3;
            InputMsgPanel.transform.GetComponent<TweenScale>().Play(false);
            InputMsgPanel.transform.GetComponent<TweenScale>().Reset();
        }

        // Id 4 ends in a true result, id 5 in false.
        if (nClickId == 4)
        {
            PopMsgPicPanel.transform.GetComponent<TweenScale>().onFinished = ClosePopMsgPicPanelCallback4;
            PopMsgPicPanel.transform.GetComponent<TweenScale>().Play(false);
            PopMsgPicPanel.transform.GetComponent<TweenScale>().Reset();
        }

        if (nClickId == 5)
        {
            PopMsgPicPanel.transform.GetComponent<TweenScale>().onFinished = ClosePopMsgPicPanelCallback5;
            PopMsgPicPanel.transform.GetComponent<TweenScale>().Play(false);
            PopMsgPicPanel.transform.GetComponent<TweenScale>().Reset();
        }

        // The cost popup closes with no tween: id 6 reports true, id 7 false.
        if (nClickId == 6)
        {
            PopMsgPicCostPanel.SetActive(false);
            GrayPanel.SetActive(false);
            if (CallbackMsg != null)
            {
                CallbackMsg(true);
                CallbackMsg = null;
            }
        }

        if (nClickId == 7)
        {
            PopMsgPicCostPanel.SetActive(false);
            GrayPanel.SetActive(false);
            if (CallbackMsg != null)
            {
                CallbackMsg(false);
                CallbackMsg = null;
            }
        }
        // Ids 8 and 9 use the same finish handler, which reports true, so the caller cannot tell
        // the decompose panel's close from its OK.
        if (nClickId == 8)
        {
            DecomposePanel.transform.GetComponent<TweenScale>().onFinished = CloseDecomposePanelCallback;
            DecomposePanel.transform.GetComponent<TweenScale>().Play(false);
            DecomposePanel.transform.GetComponent<TweenScale>().Reset();
        }
        if (nClickId == 9)
        {
            DecomposePanel.transform.GetComponent<TweenScale>().onFinished = CloseDecomposePanelCallback;
            DecomposePanel.transform.GetComponent<TweenScale>().Play(false);
            DecomposePanel.transform.GetComponent<TweenScale>().Reset();
        }
        // Id 10 ends in false, id 11 in true.
        if (nClickId == 10)
        {
            TimesPanel.transform.GetComponent<TweenScale>().onFinished = ClosePopMsgPicPanelCallback10;
            TimesPanel.transform.GetComponent<TweenScale>().Play(false);
            TimesPanel.transform.GetComponent<TweenScale>().Reset();
        }

        if (nClickId == 11)
        {
            TimesPanel.transform.GetComponent<TweenScale>().onFinished = ClosePopMsgPicPanelCallback11;
            TimesPanel.transform.GetComponent<TweenScale>().Play(false);
            TimesPanel.transform.GetComponent<TweenScale>().Reset();
        }
    }

    //------------------------------------------------------------------------------
    // ClosePopMsgPicPanelCallback()
    //------------------------------------------------------------------------------
    private void ClosePopMsgPicPanelCallback1(UITweener tween)
    {
        // Finish handler for id 1. It hides the plain popup and mask and reports false once.
        PopMsgPanel.SetActive(false);
        GrayPanel.SetActive(false);
        if (CallbackMsg != null)
        {
            CallbackMsg(false);
            CallbackMsg = null;
        }
    }
    /// <summary>
    /// Finish handler for the input confirm. In number mode, text that fails CheckNumber shows the
    /// DT156 toast and skips the callback, leaving the panel hidden. An empty string passes the
    /// check, so the callback can get "" as a valid number.
    /// </summary>
    private void ClosePopMsgPicPanelCallback2(UITweener tween)
    {
        InputMsgPanel.SetActive(false);
        GrayPanel.SetActive(false);
        if (bNumberFlag)
        {
            if (CheckNumber(InputText.text))
            {
                if (InputCallbackMsg != null) InputCallbackMsg(true, InputText.text);
            }
            else
            {
                Ins.CallNoticeMsg1Prefab("DT156", 0);
            }
        }
        else
        {
            if (InputCallbackMsg != null) InputCallbackMsg(true, InputText.text);
        }
    }
    /// <summary>
    /// Cancel passes false together with whatever text was typed.
    /// </summary>
    private void ClosePopMsgPicPanelCallback3(UITweener tween)
    {
        InputMsgPanel.SetActive(false);
        GrayPanel.SetActive(false);
        if (InputCallbackMsg != null)
        {
            InputCallbackMsg(false, InputText.text);

        }
    }
    /// <summary>
    /// Picture popup confirm: reports true once, then drops the delegate.
    /// </summary>
    private void ClosePopMsgPicPanelCallback4(UITweener tween)
    {
        PopMsgPicPanel.SetActive(false);
        GrayPanel.SetActive(false);
        if (CallbackMsg != null)
        {
            CallbackMsg(true);
            CallbackMsg = null;

        }
    }
    /// <summary>
    /// Picture popup close: reports false once.
    /// </summary>
    private void ClosePopMsgPicPanelCallback5(UITweener tween)
    {
        PopMsgPicPanel.SetActive(false);
        GrayPanel.SetActive(false);
        if (CallbackMsg != null)
        {
            CallbackMsg(false);
            CallbackMsg = null;
        }
    }
    /// <summary>
    /// Shared by the decompose panel's close and OK; always reports true.
    /// </summary>
    private void CloseDecomposePanelCallback(UITweener tween)
    {
        DecomposePanel.SetActive(false);
        GrayPanel.SetActive(false);
        if (CallbackMsg != null)
        {
            CallbackMsg(true);
            CallbackMsg = null;
        }
    }
    /// <summary>
    /// Times panel close: reports false.
    /// </summary>
    private void ClosePopMsgPicPanelCallback10(UITweener tween)
    {
        TimesPanel.SetActive(false);
        GrayPanel.SetActive(false);
        if (CallbackMsg != null)
        {
            CallbackMsg(false);
            CallbackMsg = null;

        }
    }

    /// <summary>
    /// Times panel OK: reports true.
    /// </summary>
    private void ClosePopMsgPicPanelCallback11(UITweener tween)
    {
        TimesPanel.SetActive(false);
        GrayPanel.SetActive(false);
        if (CallbackMsg != null)
        {
            CallbackMsg(true);
            CallbackMsg = null;
        }
    }

    //------------------------------------------------------------------------------
    // Update()
    //------------------------------------------------------------------------------
    void Update()
    {
        //按下返回桌面游戏已退出，不需要弹attack panel
        if (dotaClient.Ins != null && dotaClient.Ins.is_quitGame)
        {
            // While the client's quit flag is set, the plain popup and mask are forced hidden
            // every frame. The stored callback is left untouched.
            PopMsgPanel.SetActive(false);
            GrayPanel.SetActive(false);
        }
    }

    //------------------------------------------------------------------------------
    // OnFinished()
    //------------------------------------------------------------------------------
    public void OnFinished(UITweener tween)
    {
        // Outside test mode, the first tween to finish hides MsgPanel.
        Debug.Log("Tween REST");
        if (TestMode) // 测试模式，控制讯息一直播放.
        {
            tween.Reset();
        }
        else
        {
            MsgPanel.SetActive(false);
        }
    }

    //------------------------------------------------------------------------------
    // CheckNumber()
    //------------------------------------------------------------------------------
    public bool CheckNumber(string InputMsg)
    {
        // True only when every character is an ASCII digit, which rules out signs, spaces and
        // full-width digits. For example, "120" gives true, "-5" and "1a" give false, and "" gives
        // true because the loop never runs.
        for (int i = 0; i < InputMsg.Length; i++)
        {
            char[] chars = InputMsg.ToCharArray();
            if ('0' <= chars[i] && chars[i] <= '9')
            {
            }
            else
            {
                return false;
            }
        }
        return true;
    }
    //------------------------------------------------------------------------------
    // InsertString()
    //------------------------------------------------------------------------------
    private string InsertString(string sMsg, string[] sInsertMsg)
    {
        // Fills placeholders by splitting on '@' and replacing each segment that is exactly "%"
        // with the next insert. Example: "Got @%@ gold" with {"50"} splits to ["Got ", "%", "
        // gold"] and gives "Got 50 gold". Extra placeholders produce nothing, extra inserts are
        // ignored, and a literal '@' can never appear in the result.
        int i = 0;
        string sResult = string.Empty;
        string[] sText;

        // 测试复数的符号.
        sText = sMsg.Split('@');
        for (int j = 0; j < sText.Length; ++j)
        {
            // Empty segments, which come from leading, trailing or doubled '@', are skipped.
            if (sText[j] != string.Empty)
            {
                // Only a segment of exactly "%" is a placeholder; "%d" or " %" is copied as
                // literal text.
                if (sText[j] == "%")
                {
                    if (i < sInsertMsg.Length)
                    {
                        sResult += sInsertMsg[i];
                        ++i;
                    }
                }
                else
                {
                    sResult += sText[j];
                }
            }
        }

        return sResult;
    }

    //------------------------------------------------------------------------------
    // CallNoticeMsg()
    //------------------------------------------------------------------------------
    public virtual void CallNoticeMsg(string MsgKey, int nPosIndex = 0)
    {
        // Scrolling toast. Nothing happens while the language table is still empty; a missing key
        // is shown as raw text. Reset before Play restarts a scroll already in progress.
        // CallbackMsg is cleared, so a modal's pending delegate is dropped by this call.
        if (Multiplex_Language_Control.Ins.Cells.Count > 0)
        {
            MsgPanel.SetActive(true);
            if (Multiplex_Language_Control.Ins.Cells.ContainsKey(MsgKey))
            {
                MsgText.text = Multiplex_Language_Control.Ins.Cells[MsgKey];
            }
            else
            {
                MsgText.text = MsgKey;
            }
            MsgPanel.GetComponent<TweenPosition>().from = new Vector3(FromPosX[nPosIndex], FromPosY[nPosIndex], FromPosZ[nPosIndex]);
            MsgPanel.GetComponent<TweenPosition>().to = new Vector3(ToPosX[nPosIndex], ToPosY[nPosIndex], ToPosZ[nPosIndex]);
            MsgPanel.GetComponent<TweenAlpha>().Reset();
            MsgPanel.GetComponent<TweenPosition>().Reset();
            MsgPanel.GetComponent<TweenAlpha>().Play(true);
            MsgPanel.GetComponent<TweenPosition>().Play(true);
            CallbackMsg = null;
        }
    }
    /// <summary>
    /// Plain confirm popup. Nulling onFinished first stops the opening tween from triggering a
    /// close handler left over from the last close.
    /// </summary>
    public virtual void CallNoticeMsg(string MsgKey, MsgCallback MsgCall)
    {
        if (Multiplex_Language_Control.Ins.Cells.Count > 0)
        {
            PopMsgPanel.SetActive(true);
            TweenScale CallingTween = PopMsgPanel.GetComponent<TweenScale>();

            if (CallingTween != null)
            {
                CallingTween.onFinished = null;
                CallingTween.Play(true);
                CallingTween.Reset();
            }
            GrayPanel.SetActive(true);
            if (Multiplex_Language_Control.Ins.Cells.ContainsKey(MsgKey))
            {
                PopMsgText.text = Multiplex_Language_Control.Ins.Cells[MsgKey];
            }
            else
            {
                PopMsgText.text = MsgKey;
            }
            CallbackMsg = MsgCall;
        }
    }
    /// <summary>
    /// Same as the plain popup, but fills '@%@' placeholders from InsertMsg. A missing key is shown
    /// raw, with no insertion.
    /// </summary>
    public virtual void CallNoticeMsg(string MsgKey, string[] InsertMsg, MsgCallback MsgCall)
    {
        if (Multiplex_Language_Control.Ins.Cells.Count > 0)
        {
            PopMsgPanel.SetActive(true);
            TweenScale CallingTween = PopMsgPanel.GetComponent<TweenScale>();

            if (CallingTween != null)
            {
                CallingTween.onFinished = null;
                CallingTween.Play(true);
                CallingTween.Reset();
            }
            GrayPanel.SetActive(true);
            if (Multiplex_Language_Control.Ins.Cells.ContainsKey(MsgKey))
            {
                PopMsgText.text = InsertString(Multiplex_Language_Control.Ins.Cells[MsgKey], InsertMsg);
            }
            else
            {
                PopMsgText.text = MsgKey;
            }
            CallbackMsg = MsgCall;
        }
    }
    /// <summary>
    /// Input popup. Unlike the toast overloads, it is guarded only by a non-empty key, not by the
    /// language table being loaded. It clears the previous input and drops any pending CallbackMsg.
    /// </summary>
    public virtual void CallNoticeMsg(string MsgText, bool bIsNumber, InputMsgCallback MsgCall)
    {
        if (MsgText != string.Empty)
        {
            InputMsgPanel.SetActive(true);
            TweenScale ScaleTween = InputMsgPanel.GetComponent<TweenScale>();

            if (ScaleTween != null)
            {
                ScaleTween.onFinished = null;
                ScaleTween.Play(true);
                ScaleTween.Reset();
            }
            GrayPanel.SetActive(true);
            if (Multiplex_Language_Control.Ins.Cells.ContainsKey(MsgText))
            {
                InputMsgText.text = Multiplex_Language_Control.Ins.Cells[MsgText];
            }
            else
            {
                InputMsgText.text = MsgText;
            }
            InputText.text = string.Empty;
            bNumberFlag = bIsNumber;
            InputCallbackMsg = MsgCall;
            CallbackMsg = null;
        }
    }
    /// <summary>
    /// Picture popup with count, cost and tip. The icon changes only when both atlas and sprite
    /// names are given; otherwise the sprite from the previous use stays.
    /// </summary>
    public virtual void CallNoticeMsg(string MsgText, int Count, int Cost, string icon_atlas, string icon_spriteName, string TipString, MsgCallback MsgCall)
    {
        if (MsgText != string.Empty)
        {
            PopMsgPicPanel.SetActive(true);
            TweenScale ScaleTween = PopMsgPicPanel.GetComponent<TweenScale>();

            if (ScaleTween != null)
            {
                ScaleTween.onFinished = null;
                ScaleTween.Play(true);
                ScaleTween.Reset();
            }
            GrayPanel.SetActive(true);
            if (Multiplex_Language_Control.Ins.Cells.ContainsKey(MsgText))
            {
                PopMsgPicText.text = Multiplex_Language_Control.Ins.Cells[MsgText];
            }
            else
            {
                PopMsgPicText.text = MsgText;
            }
            PopMsgPicCountText.text = Count.ToString();
            PopMsgPicCostText.text = Cost.ToString();
            if (icon_atlas != string.Empty && icon_spriteName != string.Empty)
            {
                PopMsgPic.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
                PopMsgPic.spriteName = icon_spriteName;
            }
            PopMsgTipText.text = TipString;
            CallbackMsg = MsgCall;
        }
    }
    /// <summary>
    /// Cost confirm popup, answered at once by ids 6 and 7. Unlike the picture popup, it clears the
    /// icon when either name is empty.
    /// </summary>
    public virtual void CallNoticeMsg(string MsgText, string Cost, string icon_atlas, string icon_spriteName, MsgCallback MsgCall)
    {
        if (MsgText != string.Empty)
        {
            PopMsgPicCostPanel.SetActive(true);
            TweenScale ScaleTween = PopMsgPicCostPanel.GetComponent<TweenScale>();

            if (ScaleTween != null)
            {
                ScaleTween.onFinished = null;
                ScaleTween.Play(true);
                ScaleTween.Reset();
            }
            GrayPanel.SetActive(true);
            if (Multiplex_Language_Control.Ins.Cells.ContainsKey(MsgText))
            {
                POpMsgTitleText.text = Multiplex_Language_Control.Ins.Cells[MsgText];
            }
            else
            {
                POpMsgTitleText.text = MsgText;
            }
            PopMsgTitleCostText.text = Cost;
            if (icon_atlas != string.Empty && icon_spriteName != string.Empty)
            {
                PopMsgCostPic.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
                PopMsgCostPic.spriteName = icon_spriteName;
            }
            else
            {
                PopMsgCostPic.atlas = null;
                PopMsgCostPic.spriteName = string.Empty;
            }
            CallbackMsg = MsgCall;
        }
    }

    /// <summary>
    /// Purchase-count popup. The limit label shows remaining uses over the maximum, and the
    /// purchase type picks the layout of the price row.
    /// </summary>
    public virtual void CallTimesNoticeMsg(Buy_Type _buytype, string Title, int BuyContentCount, int DiamondNum, int max_time, int now_time, MsgCallback MsgCall)
    {
        if (Title != string.Empty)
        {
            TimesPanel.SetActive(true);
            TweenScale ScaleTween = TimesPanel.GetComponent<TweenScale>();

            if (ScaleTween != null)
            {
                ScaleTween.onFinished = null;
                ScaleTween.Play(true);
                ScaleTween.Reset();
            }
            GrayPanel.SetActive(true);
            if (Multiplex_Language_Control.Ins.Cells.ContainsKey(Title))
            {
                TimesTitle.text = Multiplex_Language_Control.Ins.Cells[Title];
            }
            else
            {
                TimesTitle.text = Title;
            }
            TimesContentNum.gameObject.SetActive(true);
            TimesMidPic.gameObject.SetActive(true);
            // Remaining is max_time minus now_time. With max 5 and now 5, the label reads 0/5
            // wrapped in the red color tag. With max 5 and now 2, it reads 3/5 uncolored. With now
            // above max, it goes negative and red, for example -1/5.
            if (max_time - now_time <= 0)
            {
                TimesLimitNum.text = "（" + UIStringMag.inst.str_LimitBuy + UIStringMag.inst.UI_RedColor + (max_time - now_time).ToString() + "[-]/" + max_time.ToString() + "）";
            }
            else
            {
                TimesLimitNum.text = "（" + UIStringMag.inst.str_LimitBuy + (max_time - now_time).ToString() + "/" + max_time.ToString() + "）";
            }
            // JYFuben and JJC show only the diamond price, with the line at x 40. Sta shows the
            // content count and middle sprite, with the line at x 0. Any other type keeps the line
            // position and both number labels from the last call.
            if (_buytype == Buy_Type.JYFuben)
            {
                Line1.transform.localPosition = new Vector3(40, Line1.transform.localPosition.y, Line1.transform.localPosition.z);
                
                TimesMidPic.gameObject.SetActive(false);
                TimesDiamondNum.text = DiamondNum.ToString();
                TimesContentNum.gameObject.SetActive(false);
            }
            else if (_buytype == Buy_Type.JJC)
            {
                Line1.transform.localPosition = new Vector3(40, Line1.transform.localPosition.y, Line1.transform.localPosition.z);

                TimesMidPic.gameObject.SetActive(false);
                TimesDiamondNum.text = DiamondNum.ToString();
                TimesContentNum.gameObject.SetActive(false);
            }
            else if (_buytype == Buy_Type.Sta)
            {
                Line1.transform.localPosition = new Vector3(0, Line1.transform.localPosition.y, Line1.transform.localPosition.z);

                TimesMidPic.gameObject.SetActive(true);
                TimesDiamondNum.text = DiamondNum.ToString();
                TimesContentNum.text = BuyContentCount.ToString();
            }
            CallbackMsg = MsgCall;
        }
    }
    /// <summary>
    /// Attaches a delegate after a panel is open. The decompose overload of CallNoticeMsg does not
    /// set one itself, so its close result reaches a caller only through this.
    /// </summary>
    public void SetCallbackNoticMsg(MsgCallback MsgCall)
    {
        CallbackMsg = MsgCall;
    }
    /// <summary>
    /// Reward popup inside DecomposePanel, with the decompose and gold layouts hidden. It fills
    /// gold, currency and item rows, hides those with nothing to show, and clears CallbackMsg, so
    /// closing reports to no one unless a delegate is set afterwards.
    /// </summary>
    public void CallYZReward(string Title, string MsgKey, int GoldNum, int YzNum, string itemname, string icon_atlas, string icon_spriteName, int nQuality, int nItemCount)
    {
        DecomposePanel.SetActive(true);
        DecomposeFather.SetActive(false);
        GoldFather.SetActive(false);
        GoldText.text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("HaveUnion21");
        DistanceGoldText.text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("ExpeditionCoins");
        CallbackMsg = null;
        CallbackMsg = null;
        TweenScale ScaleTween = DecomposePanel.GetComponent<TweenScale>();
        if (ScaleTween != null)
        {
            ScaleTween.onFinished = null;
            ScaleTween.Play(true);
            ScaleTween.Reset();
        }
        GrayPanel.SetActive(true);
        DecomposeTitle.text = Title;
        if (Multiplex_Language_Control.Ins.Cells.ContainsKey(MsgKey))
        {
            DecomposeTitleText.text = Multiplex_Language_Control.Ins.Cells[MsgKey];
        }
        else
        {
            DecomposeTitleText.text = MsgKey;
        }
        // A zero amount hides the row; any other value, including negative, is shown as "x" plus
        // the number.
        if (GoldNum == 0)
        {
            YZGoldMoney.SetActive(false);
        }
        else
        {
            YZGoldMoney.SetActive(true);
            YZGoldMoney.transform.FindChild("Label_Num").GetComponent<UILabel>().text = "x" + GoldNum.ToString();
        }
        if (YzNum == 0)
        {
            YZBIMoney.SetActive(false);
        }
        else
        {
            YZBIMoney.SetActive(true);
            YZBIMoney.transform.FindChild("Label_Num").GetComponent<UILabel>().text = "x" + YzNum.ToString();
        }
        if (itemname == string.Empty)
        {
            YZItem.SetActive(false);
        }
        else
        {
            YZItem.SetActive(true);
            if (icon_atlas != string.Empty && icon_spriteName != string.Empty)
            {
                YZItem.transform.FindChild("IMG").GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
                YZItem.transform.FindChild("IMG").GetComponent<UISprite>().spriteName = icon_spriteName;
				// Element 0 of each quality table is used as the atlas name, and the nQuality
				// element as the sprite name. So nQuality must be a valid index, and quality 0
				// uses the same entry for both.
				string spriteAtlas1 = equipDefine.InventoryQuality_Head_Bottom[0];
				string spriteName1 = equipDefine.InventoryQuality_Head_Bottom[nQuality];
				string spriteAtlas2 = equipDefine.InventoryQuality_Head_Edge[0];
				string spriteName2 =  equipDefine.InventoryQuality_Head_Edge[nQuality];
				YZItem.transform.FindChild("BG").GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(spriteAtlas1);
				YZItem.transform.FindChild("BG").GetComponent<UISprite>().spriteName = spriteName1;
				YZItem.transform.FindChild("FG").GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(spriteAtlas2);
				YZItem.transform.FindChild("FG").GetComponent<UISprite>().spriteName = spriteName2;
            }
            // A count of 0 is shown as x1. A negative count leaves the label from the previous use
            // unchanged.
            if (nItemCount == 0)
            {
                YZItem.transform.FindChild("Label_Num").GetComponent<UILabel>().text = "x1";
            }
            else if (nItemCount > 0)
            {
                YZItem.transform.FindChild("Label_Num").GetComponent<UILabel>().text = "x" + nItemCount.ToString();
            }
            YZItem.transform.FindChild("Label_Name").GetComponent<UILabel>().text = itemname;
        }
        // The grid lays out again so hidden rows leave no gaps.
        YZGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Decompose popup. It shows the decompose layout with the item icon, quality frame and count,
    /// and hides every reward row and the gold layout. CallbackMsg is left as it was.
    /// </summary>
    public virtual void CallNoticeMsg(string Title, string MsgKey, string icon_atlas, string icon_spriteName, int nQuality, int nItemCount, string ItemName)
    {
        DecomposePanel.SetActive(true);
        DecomposeFather.SetActive(true);
        YZGoldMoney.SetActive(false);
        YZBIMoney.SetActive(false);
        YZItem.SetActive(false);
        GoldFather.SetActive(false);
        TweenScale ScaleTween = DecomposePanel.GetComponent<TweenScale>();
        if (ScaleTween != null)
        {
            ScaleTween.onFinished = null;
            ScaleTween.Play(true);
            ScaleTween.Reset();
        }
        GrayPanel.SetActive(true);
        DecomposeTitle.text = Title;
        if (Multiplex_Language_Control.Ins.Cells.ContainsKey(MsgKey))
        {
            DecomposeTitleText.text = Multiplex_Language_Control.Ins.Cells[MsgKey];
        }
        else
        {
            DecomposeTitleText.text = MsgKey;
        }
        if (icon_atlas != string.Empty && icon_spriteName != string.Empty)
        {
            DecomposePic.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
            DecomposePic.spriteName = icon_spriteName;
			string spriteAtlas1 = equipDefine.InventoryQuality_Head_Bottom[0];
			string spriteName1 = equipDefine.InventoryQuality_Head_Bottom[nQuality];
			string spriteAtlas2 = equipDefine.InventoryQuality_Head_Edge[0];
			string spriteName2 =  equipDefine.InventoryQuality_Head_Edge[nQuality];
            DecomposePicBG.atlas = lgAtlasMag.inst.GetThisAtlas(spriteAtlas1);
            DecomposePicBG.spriteName = spriteName1;
            DecomposePicFG.atlas = lgAtlasMag.inst.GetThisAtlas(spriteAtlas2);
            DecomposePicFG.spriteName = spriteName2;
        }
        DecomposeCountText.text = nItemCount.ToString();
        // An empty ItemName keeps the name label from the previous use.
        if (ItemName != string.Empty)
        {
            DecomposeItemName.text = ItemName;
        }
    }

    /// <summary>
    /// Gold-only layout of DecomposePanel. It clears CallbackMsg, so closing reports to no one
    /// unless SetCallbackNoticMsg follows.
    /// </summary>
    public virtual void CallGoldNoticeMsg(string Title, string icon_atlas, string icon_spriteName,  int nItemCount)
    {
        DecomposePanel.SetActive(true);
        DecomposeFather.SetActive(false);
        GoldFather.SetActive(true);
        CallbackMsg = null;
        TweenScale ScaleTween = DecomposePanel.GetComponent<TweenScale>();
        if (ScaleTween != null)
        {
            ScaleTween.onFinished = null;
            ScaleTween.Play(true);
            ScaleTween.Reset();
        }
        GrayPanel.SetActive(true);
        DecomposeTitle.text = Title;
        if (icon_atlas != string.Empty && icon_spriteName != string.Empty)
        {
            GoldPic.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
            GoldPic.spriteName = icon_spriteName;
        }
        GoldCountText.text = nItemCount.ToString();
    }

    /// <summary>
    /// Keeps at most one critical-hit effect alive: the previous instance is stopped and destroyed
    /// before a new one is parented under _Panel, at z -10 in front of it. Simulate(0) rewinds the
    /// system before Play.
    /// </summary>
    public void PlayParticleEffect(GameObject _Panel)
    {
        if (UIFX != null)
        {
            UIFX.GetComponent<ParticleSystem>().Stop();
            GameObject.Destroy(UIFX);
            UIFX = null;
        }
        UIFX = GameObject.Instantiate(UIFX_Critical) as GameObject;
        UIFX.transform.parent = _Panel.transform;
        UIFX.transform.localPosition = new Vector3(0f, 0f, -10f);
        UIFX.GetComponent<ParticleSystem>().Simulate(0.0f);
        UIFX.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Upgrade effect, parented by path under the 3D model upgrade anchor, which must exist in the
    /// scene. Any earlier instance is destroyed first, so repeated calls never stack.
    /// </summary>
    public void PlayUpEffect()
    {
        if (UpFX != null)
        {
            UpFX.GetComponent<ParticleSystem>().Stop();
            GameObject.Destroy(UpFX.gameObject);
            UpFX = null;
        }
        UpFX = GameObject.Instantiate(UpFX_Effect) as GameObject;
        UpFX.transform.parent = GameObject.Find("UI Root (2D)/1Index_Model3D/AE_Upgrade").transform;
        UpFX.transform.localPosition = Vector3.zero;
        UpFX.transform.localScale = Vector3.one;
        UpFX.GetComponent<ParticleSystem>().Simulate(0.0f);
        UpFX.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Removes both the upgrade effect and the big level-up effect, whichever exist.
    /// </summary>
    public void CloseUpEffect()
    {
        if (UpFX != null)
        {
            UpFX.GetComponent<ParticleSystem>().Stop();
            GameObject.Destroy(UpFX);
            UpFX = null;
        }

        if (UpLvl != null)
        {
            UpLvl.GetComponent<ParticleSystem>().Stop();
            GameObject.Destroy(UpLvl);
            UpLvl = null;
        }
    }

    /// <summary>
    /// Same single-instance pattern as PlayUpEffect, using the UpLvl slot that CloseUpEffect also
    /// clears.
    /// </summary>
    public void PlayUpLvl_Big()
    {
        if (UpLvl != null)
        {
            UpLvl.GetComponent<ParticleSystem>().Stop();
            GameObject.Destroy(UpLvl.gameObject);
            UpLvl = null;
        }
        UpLvl = GameObject.Instantiate(Up_Big_Effect) as GameObject;
        UpLvl.transform.parent =  GameObject.Find("UI Root (2D)/1Index_Model3D/AE_Upgrade").transform;
        UpLvl.transform.localPosition = Vector3.zero;
        UpLvl.transform.localScale = Vector3.one;
        UpLvl.GetComponent<ParticleSystem>().Simulate(0.0f);
        UpLvl.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Finish callback that NoticeMsg1 gets through SetOnFinish. It hides, detaches and destroys
    /// the toast, and frees its key. The key must still be in the dictionary, because the indexer
    /// throws for a missing key.
    /// </summary>
    public void OnNoticeMsg1Finished(float fMsgKey)
    {
        NoticMsg1[fMsgKey].SetActive(false);
        NoticMsg1[fMsgKey].transform.parent = null;
        Destroy(NoticMsg1[fMsgKey], 0f);
        NoticMsg1.Remove(fMsgKey);
    }

    /// <summary>
    /// Floating toast. Each call creates its own NoticeMsg1 instance under MsgPrefabPoint, so
    /// several toasts can be on screen at once. Each instance is tracked in NoticMsg1 under a float
    /// key until its finish callback destroys it.
    /// </summary>
    public void CallNoticeMsg1Prefab(string MsgKey, int nPosIndex = 0)
    {
        float fMsgKey = 0;
        if (Multiplex_Language_Control.Ins.Cells.Count > 0)
        {
            GameObject MsgPrefabPointNow = (GameObject)GameObject.Instantiate(MsgPrefab[0]);
            MsgPrefabPointNow.transform.parent = MsgPrefabPoint.transform;
            MsgPrefabPointNow.transform.localPosition = new Vector3(0f, 249.16f, -100f);
            MsgPrefabPointNow.transform.localScale = Vector3.one;
            // The key starts at Time.time and is raised by 1 until unused. Two toasts in the same
            // frame at time 12.5 get keys 12.5 and 13.5.
            fMsgKey = Time.time;
            while (NoticMsg1.ContainsKey(fMsgKey))
            {
                fMsgKey++;
            }
            NoticMsg1.Add(fMsgKey, MsgPrefabPointNow);
            if (Multiplex_Language_Control.Ins.Cells.ContainsKey(MsgKey))
            {
                MsgPrefabPointNow.GetComponent<NoticeMsg1>().SetNoticeMsg(Multiplex_Language_Control.Ins.Cells[MsgKey]);
            }
            else
            {
                MsgPrefabPointNow.GetComponent<NoticeMsg1>().SetNoticeMsg(MsgKey);
            }

            MsgPrefabPointNow.GetComponent<NoticeMsg1>().SetFromPos(new Vector3(FromPosX[nPosIndex], FromPosY[nPosIndex], FromPosZ[nPosIndex]));
            MsgPrefabPointNow.GetComponent<NoticeMsg1>().SetToPos(new Vector3(ToPosX[nPosIndex], ToPosY[nPosIndex], ToPosZ[nPosIndex]));
            MsgPrefabPointNow.GetComponent<NoticeMsg1>().SetOnFinish(fMsgKey, OnNoticeMsg1Finished);
            MsgPrefabPointNow.GetComponent<NoticeMsg1>().ShowMsg();
            CallbackMsg = null;
        }
    }
    /// <summary>
    /// Floating toast with '@%@' placeholders filled by InsertString. A missing key is logged as an
    /// error and shown raw. The prefab's TweenScale, if present, is restarted with no finish
    /// handler.
    /// </summary>
    public void CallNoticeMsg2Prefab(string MsgKey, string[] InsertMsg, int nPosIndex = 0)
    {
        float fMsgKey = 0;
        if (Multiplex_Language_Control.Ins.Cells.Count > 0)
        {
            GameObject MsgPrefabPointNow = (GameObject)GameObject.Instantiate(MsgPrefab[0]);
            MsgPrefabPointNow.transform.parent = MsgPrefabPoint.transform;
            MsgPrefabPointNow.transform.localPosition = new Vector3(0f, 249.16f, -100f);
            MsgPrefabPointNow.transform.localScale = Vector3.one;
            fMsgKey = Time.time;
            while (NoticMsg1.ContainsKey(fMsgKey))
            {
                fMsgKey++;
            }
            NoticMsg1.Add(fMsgKey, MsgPrefabPointNow);
            if (Multiplex_Language_Control.Ins.Cells.ContainsKey(MsgKey))
            {
                MsgPrefabPointNow.GetComponent<NoticeMsg1>().SetNoticeMsg(InsertString(Multiplex_Language_Control.Ins.Cells[MsgKey], InsertMsg));
            }
            else
            {
                Debug.LogError("MsgKey not found:" + MsgKey);
                MsgPrefabPointNow.GetComponent<NoticeMsg1>().SetNoticeMsg(MsgKey);
            }

            MsgPrefabPointNow.GetComponent<NoticeMsg1>().SetFromPos(new Vector3(FromPosX[nPosIndex], FromPosY[nPosIndex], FromPosZ[nPosIndex]));
            MsgPrefabPointNow.GetComponent<NoticeMsg1>().SetToPos(new Vector3(ToPosX[nPosIndex], ToPosY[nPosIndex], ToPosZ[nPosIndex]));
            MsgPrefabPointNow.GetComponent<NoticeMsg1>().SetOnFinish(fMsgKey, OnNoticeMsg1Finished);
            MsgPrefabPointNow.GetComponent<NoticeMsg1>().ShowMsg();
            TweenScale CallingTween = MsgPrefabPointNow.GetComponent<TweenScale>();

            if (CallingTween != null)
            {
                CallingTween.onFinished = null;
                CallingTween.Play(true);
                CallingTween.Reset();
            }
            CallbackMsg = null;
        }
    }
    //------------------------------------------------------------------------------
    // ShowBulletin
    //------------------------------------------------------------------------------
    public void ShowBulletin()
    {
        // Activates the bulletin before IniBulletin fills it, then replays its scale tween from
        // the start.
        if (MyBulletinMag != null)
        {
            MyBulletinMag.gameObject.SetActive(true);
            MyBulletinMag.IniBulletin();
            TweenScale tweener = MyBulletinMag.GetComponent<TweenScale>();
            if (tweener != null)
            {
                tweener.Reset();
                tweener.Play(true);
            }
        }
    }
    public void CB_EndShowBulletin()
    {

    }

    /// <summary>
    /// Forwards to the training manager found on MainGameLogic and replays its scale tween. Without
    /// that object it does nothing, and the lookup is retried on the next call.
    /// </summary>
    public void EndNowTrain()
    {
        if (lgTrainingMagCS == null)
        {
            GameObject MainGameLogic = GameObject.Find("MainGameLogic");
            if (MainGameLogic != null) lgTrainingMagCS = MainGameLogic.GetComponent<lgTrainingMag>();
        }
        if (lgTrainingMagCS)
        {
            lgTrainingMagCS.EndNowTrain();
            TweenScale tweener = lgTrainingMagCS.GetComponent<TweenScale>();
            if (tweener != null)
            {
                tweener.Reset();
                tweener.Play(true);
            }
        }
    }

    /// <summary>
    /// Same lazy lookup as EndNowTrain, then asks the training manager for its one-time tip check.
    /// </summary>
    public void CheckTrainCanTipOnce()
    {
        if (lgTrainingMagCS == null)
        {
            GameObject MainGameLogic = GameObject.Find("MainGameLogic");
            if (MainGameLogic != null)
            {
                lgTrainingMagCS = MainGameLogic.GetComponent<lgTrainingMag>();
            }

        }
        if (lgTrainingMagCS != null)
        {
            lgTrainingMagCS.CheckCanTipOnce();
        }
    }
    //============================================================================//
    //============================== 根幻提示信息处理 =============================//
    //============================================================================//
    //--------------------------------------
    //  功能：根幻提示信息
    //--------------------------------------
    public lgGenhuanMag GetGenhuanUI()
    {
        // Returns the inspector-assigned panel reference; it may be null.
        return GenhuanMag;
    }


    public lgInfoItem GetSomeHelp()
    {
        return SomeHelp;
    }

    /// <summary>
    /// Shows or hides the general help panel. Showing resets its alpha and scale tweens and plays
    /// them forward. Hiding just deactivates it, with no tween. Does nothing when SomeHelp is
    /// unassigned.
    /// </summary>
    public void ShowSomeHelp(bool isshow)
    {
        if (SomeHelp)
        {
            SomeHelp.gameObject.SetActive(isshow);
            if (isshow)
            {
                TweenAlpha TPtweener0 = SomeHelp.gameObject.GetComponent<TweenAlpha>();

                if (TPtweener0 != null)
                {
                    TPtweener0.Reset();
                    TPtweener0.Play(true);
                }

                TweenScale tweener = SomeHelp.GetComponent<TweenScale>();
                if (tweener != null)
                {
                    tweener.Reset();
                    tweener.Play(true);
                }
            }
        }
    }

    public lgInfoItem GetHdSkillHelp()
    {
        return HdSkillHelp;
    }

    /// <summary>
    /// Same show and hide behaviour as ShowSomeHelp, for the chaos skill help panel.
    /// </summary>
    public void ShowHdSkillHelp(bool isshow)
    {
        if (HdSkillHelp)
        {
            HdSkillHelp.gameObject.SetActive(isshow);
            if (isshow)
            {
                TweenAlpha TPtweener0 = HdSkillHelp.gameObject.GetComponent<TweenAlpha>();

                if (TPtweener0 != null)
                {
                    TPtweener0.Reset();
                    TPtweener0.Play(true);
                }

                TweenScale tweener = HdSkillHelp.GetComponent<TweenScale>();
                if (tweener != null)
                {
                    tweener.Reset();
                    tweener.Play(true);
                }
            }
        }
    }
}
