/*
 * Runs the main menu screen as a stack of open functions, where each ButtonFuncList_ value is also
 * the index into the button, view, level-limit and particle arrays. A click or SetCurState request
 * goes through OpenFunc(ButtonFuncList_), which applies the level gate and the reopen guard and
 * then calls OpFunAddOpen. OpFunAddOpen closes the current view, pushes the new entry onto
 * OpenFunList and arms a timer. Update counts that timer down and calls OpenPopFun, which opens
 * the view at the top through OpenFunc(int). Update also recounts the notice badges every frame,
 * applies deferred level-ups, and queues IniFunc whenever the stack empties. The rest builds
 * reward text, checks dungeon and race limits, keeps the shop badge flag in a per-player cache
 * file, and opens the union windows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The numeric value of each member is used directly as an array index. Start gives button i the
/// value (ButtonFuncList_)i, so the inspector arrays must follow this order. ButtonNull is -1 so
/// that MyAvatar starts at 0.
/// </summary>
public enum ButtonFuncList_
{
    ButtonNull = -1,
    MyAvatar,                                         //0
    Dungeon,                                          //1
    ButtonBack,                                       //2
    Player_Heraldry,                                  //3
    Player_Inventory,                                 //4
    Player_Skill,                                     //5
    HeroHome,                                         //6
    HeroUI,                                           //7
    HeroSkill,                                        //8
    Camp,                                             //9
    PVP,                                              //10
    DeCompose,                                        //11
    MainTeam,                                         //12   
    HeroSummo,                                        //13
    OpenMail,                                         //14
    SomeShopS,                                        //15
    Player_UpGrade,                                   //16
    Player_UpLv,                                      //17
    DailyQuest,                                       //18
    RelationShip,                                     //19
    Equipment,                                        //20
}

public class UIIndexPanelLogic : MonoBehaviour
{
    /// <summary>
    /// Element i is the button for enum value i. Start reads elements 6, 9, 13 and 19 directly, and
    /// CheckBTOpen walks the array up to LevelLimit.Length, so the array must be at least that
    /// long.
    /// </summary>
    public GameObject[]                     ActiveButtonList;                    //需要激活变灰的按钮们-----层1
    /// <summary>
    /// Element i is the view for enum value i. It receives the OpenUI, OpenUI_P, QuitUI and
    /// ReturnOnClick messages. The Dungeon case reads lgHeroMag from element 7, and SetCB messages
    /// element 3.
    /// </summary>
    public GameObject[]                     ActiveButtonControlObjList;          //被上述层1按钮控制的对象们----被下层2按钮控制的UI对象

    public GameObject                       NoticeNumberPreb;
    public GameObject                       PopDungeon_Panel;
    public GameObject                       ShowParticle;
    public GameObject[]                     ShowParticleObjRoots;
    /// <summary>
    /// Minimum player level per enum index. OpenFunc(ButtonFuncList_) indexes it before anything
    /// else, and CheckBTOpen uses its length as the loop bound for graying buttons.
    /// </summary>
    public int[]                            LevelLimit;
    /// <summary>
    /// Navigation stack whose last element is the function now shown. OpFunAddOpen pushes onto it
    /// and optionally clears it first, UIReturnBack pops it, and an empty stack makes Update queue
    /// IniFunc.
    /// </summary>
    public List<ButtonFuncList_>            OpenFunList = new List<ButtonFuncList_>();
    /// <summary>
    /// Set by OpFunAddOpen to the function most recently requested, before that function is
    /// actually opened.
    /// </summary>
    public             ButtonFuncList_      newOpenFunc = ButtonFuncList_.ButtonNull;

    /// <summary>
    /// Badge instances cloned from NoticeNumberPreb in Start. UpdateNoticeIcons and CheckBaby
    /// toggle them afterwards.
    /// </summary>
    GameObject                              NoticeCampAll;
    GameObject                              NoticeCallBaby;
    GameObject                              NoticeLogin;
    GameObject                              NoticePay;
    GameObject                              NoticeUpgrade;
    GameObject                              NoticeDailyQuest;

    private bool                            bIsShowNotice = false;              
    int                                     ActiveButtonListCount = 0;

    float                                   updateTime = 0.5f;
    public GameObject                       UIDUReturnBt;                       //副本界面+返回回家
    /// <summary>
    /// Home function. It is reopened whenever the stack empties, and ButtonBack does nothing when
    /// it is the only entry.
    /// </summary>
    ButtonFuncList_                         IniFunc   = ButtonFuncList_.MainTeam;
    public lgMailMag                        MyMailMag;                          //邮件模块
    public lgInfoItem[]                     ShengwangBT;                        //三个声望按钮
    public lgMallMag                        MyMallMag;
    public GameObject                       Pop_Panel;                          //需要Pop一个杂货铺啥的 数据S
    public string                           LabelColor;                         //NoticeNumber
    public GameObject                       Login_RewardBtn;                    //登录奖励按钮
    public GameObject                       Pay_RewardBtn;                      //充值奖励按钮
    public GameObject                       Login_RewardBtnSprite;              //登录奖励图标
    public GameObject                       Login_RewardBtnLabel;               //登录奖励文字
    public GameObject                       Pay_RewardBtnSprite;                //充值奖励图标
    public GameObject                       Pay_RewardBtnLabel;                 //充值奖励文字
    /// <summary>
    /// Scratch vector used when moving Login_RewardBtn between its two x positions.
    /// </summary>
    Vector3                                 tempuse = Vector3.zero;
    /// <summary>
    /// Reset to true on every UpdateNoticeIcons pass. It becomes false as soon as any login reward
    /// is unclaimed, and the same applies to noPayReward with pay rewards.
    /// </summary>
    bool                                    noLoginReward = true;               //没有登录奖励
    bool                                    noPayReward = true;                 //没有充值奖励
    public bool                             TestLanguage = false;               //测试语言调用

    float                                   nowTime = 0;
    /// <summary>
    /// Per-pass badge counters, zeroed at the start of UpdateNoticeIcons so that nothing builds up
    /// across frames.
    /// </summary>
    int                                     nAllCount  = 0;
    int                                     nAwardCount  = 0;
    int                                     nDailyCount  = 0;
    int                                     nFriendCount  = 0;
    int                                     nLoginCount = 0;
	int										nPayCount = 0;
	/// <summary>
	/// Seconds left before Update calls OpenPopFun. It is set only by OpFunAddOpen, so other
	/// callers that set NextOpenTopFun reuse whatever value is left over.
	/// </summary>
	float                                   UseNextOpenTopFunTime;              //使用标记NextOpenTopFun时候的时间
    /// <summary>
    /// Set when a level-up arrives outside the "mainScene" state. Update then applies CheckBTOpen
    /// once that state is reached.
    /// </summary>
    private bool                            PlayerLvlUp = false;                //玩家状态-----自动开启
    /// <summary>
    /// Hero id stored by SetHeroUUID. DecomposeConfirm requires it to be non-empty, and
    /// DecomposeCallback clears it on success.
    /// </summary>
    string                                  sHeroUUID = string.Empty;           // 发送分解前待续的删除ID
    bool                                    NextOpenTopFun = false;             //标记 打开顶层窗口 方便延时
    /// <summary>
    /// One-frame deferred open request. Update passes it to OpenFunc(ButtonFuncList_) and then
    /// resets it to ButtonNull.
    /// </summary>
    ButtonFuncList_                         NextOpenFun = ButtonFuncList_.ButtonNull;// 标记 在下一帧打开的窗口, 用以解决牵扯问题
    public Camera                           Camera_UI50;
    public Camera                           Camera_Notice;                      //100的提示
    public Camera                           Camera_Summon;                      //100上的镜头
    public Camera                           Camera_waimianuiSummon;             //外面的镜头
    public GameObject                       CB_Trainobj;                        //特定情况调用的
    public string                           CB_Trainfun = string.Empty;         //特定情况调用的回调名称

    public SummonHero                       thisSummonHero;                     //召唤界面
    /// <summary>
    /// Holds the first instance that reaches Awake. Later instances do not replace it, and
    /// OnDestroy sets it back to null.
    /// </summary>
    private static UIIndexPanelLogic        _ins = null;                        //静态引用
    public static UIIndexPanelLogic Ins { get { return _ins; } }

    /// <summary>
    /// Empties the navigation stack and drops the static reference, so Ins returns null afterwards.
    /// </summary>
    public void OnDestroy()                                                                 //释放资源
    {
        if (OpenFunList != null)
        {
            OpenFunList.Clear();
        }
        _ins = null;
    }
    /// <summary>
    /// Pops the top entry. The stack must not be empty, because RemoveAt(-1) throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void UIReturnBack()
    {
        OpenFunList.RemoveAt(OpenFunList.Count - 1);
    }

    void Awake()
    {
        // Only the first instance registers itself, so a second copy in the scene leaves Ins
        // pointing at the original.
        if (_ins == null)
        {
            _ins = this;
        }
    }
	// Use this for initialization
	void Start ()                                                                           //初始化
    {
        // Creates the six badges and anchors each to its button: Camp at index 9, HeroSummo at 13,
        // the login and pay buttons, HeroHome at 6 and RelationShip at 19. The second argument is
        // passed through to SetNoticePos unchanged.
        NoticeCampAll = Instantiate(NoticeNumberPreb) as GameObject;                        //通知icon
        NoticeCampAll.GetComponent<NoticeNumber>().SetNoticePos(ActiveButtonList[9], 2);

        NoticeCallBaby = Instantiate(NoticeNumberPreb) as GameObject;                     
        NoticeCallBaby.GetComponent<NoticeNumber>().SetNoticePos(ActiveButtonList[13], 8);
        NoticeCallBaby.SetActive(false);

        NoticeLogin = Instantiate(NoticeNumberPreb) as GameObject;                        
        NoticeLogin.GetComponent<NoticeNumber>().SetNoticePos(Login_RewardBtn, 10);

        NoticePay = Instantiate(NoticeNumberPreb) as GameObject;                       
        NoticePay.GetComponent<NoticeNumber>().SetNoticePos(Pay_RewardBtn, 11);

        NoticeUpgrade = Instantiate(NoticeNumberPreb) as GameObject;                           
        NoticeUpgrade.GetComponent<NoticeNumber>().SetNoticePos(ActiveButtonList[6], 13);
        NoticeUpgrade.SetActive(false);

        NoticeDailyQuest = Instantiate(NoticeNumberPreb) as GameObject;                         
        NoticeDailyQuest.GetComponent<NoticeNumber>().SetNoticePos(ActiveButtonList[19], 3);
        NoticeDailyQuest.SetActive(false);
        // Runs only after every badge exists, because UpdateNoticeIcons calls SetActive on each of
        // them.
        UpdateNoticeIcons();               

		ChangeBackground.Ins.SetBackground (1);                     
        // Caches the array length that bounds the handler loop below.
        ActiveButtonListCount = ActiveButtonList.Length;  

        // Attaches a click handler carrying (ButtonFuncList_)i to each non-null button. For
        // example, element 9 becomes a Camp button and element 2 a ButtonBack button, which is why
        // the array order must match the enum.
        for (int i = 0; i < ActiveButtonListCount; ++i)                             //鼠标点击给按钮添加属性 ---最基本的操作-----切换窗口用---
        {   
            if (ActiveButtonList[i] != null)
            {
                btIndex_myAvatarEvent thisEvent = ActiveButtonList[i].AddComponent<btIndex_myAvatarEvent>();
                thisEvent.thisFunIs = (ButtonFuncList_)(i);
                thisEvent.thisLogic = this;
            }
        }
        // Each repute button gets item id 2, its own array position and a callback to
        // CB_OpenSomeShop on this object by name. CB_OpenSomeShop indexes ShengwangBT with ids[1],
        // so the callback's second value must be a position in this array.
        if (ShengwangBT != null) 
        {
            for (int i = 0; i < ShengwangBT.Length; i++)
            {
                ShengwangBT[i].SetItemId(2);
                ShengwangBT[i].SetItemPosId(i);
                ShengwangBT[i].SetUseItemButtonCallBack(gameObject, "CB_OpenSomeShop");
            }
        }

        // The dungeon return button is wired to ButtonBack, the same value that button index 2
        // carries.
        if (UIDUReturnBt != null)
        {
            btIndex_myAvatarEvent thisEvent = UIDUReturnBt.AddComponent<btIndex_myAvatarEvent>();
            thisEvent.thisFunIs = ButtonFuncList_.ButtonBack;
            thisEvent.thisLogic = this; 
        }

        SetShowNoticeIcon(true);    

	}

    /// <summary>
    /// 初始化功能开放
    /// </summary>
    public void init_open_lvl()
    {
    }

    /// <summary>
    /// 设置是否显示提示
    /// </summary>
    /// <param name="bIsShow"></param>
    public void SetShowNoticeIcon(bool bIsShow)                                              
    {
        bIsShowNotice = bIsShow;
    }

    /// <summary>
    /// Recomputes every badge from the reward, friend and summon managers. It is called from Start
    /// and on every frame by Update, so each call starts from zeroed counts.
    /// </summary>
    public void UpdateNoticeIcons()
    {
        nAllCount = 0;
        nAwardCount = 0;
        nDailyCount = 0;
        nFriendCount = 0;
        nLoginCount = 0;
		nPayCount = 0;
        noLoginReward = true;
        noPayReward = true;

        // The summon badge shows when either the free call or the excellent call has state 0, but
        // only for a player of level 3 or higher. If theMe is null the badge stays hidden.
        if (((babyCallSys.Ins.freeCall.state == 0) && (dotaClient.Ins.theMe != null && dotaClient.Ins.theMe.lvl >= 3)) ||
            ((babyCallSys.Ins.excellentCalll.state == 0) && (dotaClient.Ins.theMe != null && dotaClient.Ins.theMe.lvl >= 3)))
        {
            NoticeCallBaby.SetActive(true);
        }
        else
        {
            NoticeCallBaby.SetActive(false);
        }

        // A non-empty login list shows the button. The loop then clears noLoginReward at the first
        // unclaimed entry and counts at most one ready entry before it breaks. For example,
        // [claimed, unclaimed 2/5, unclaimed 5/5] gives noLoginReward false and nLoginCount 1.
        if(rewardMgr.Ins.list_logins.Count > 0)                                                 //登录奖励
        {
            if (Login_RewardBtnSprite != null && Login_RewardBtnSprite.activeSelf == false)
            {
                Login_RewardBtn.transform.GetComponent<BoxCollider>().enabled = true;
                Login_RewardBtnSprite.SetActive(true); 
                Login_RewardBtnLabel.SetActive(true);
            }

            for (int i = 0; i < rewardMgr.Ins.list_logins.Count; ++i)
            {
                if (rewardMgr.Ins.list_logins[i].is_get == false)
                {
                    noLoginReward = false;
                    if (rewardMgr.Ins.list_logins[i].curProgress == rewardMgr.Ins.list_logins[i].refData.required)
                    {
                        nLoginCount++;
                        break;
                    }
                }
            }

            // Every login entry is claimed, so the button is hidden and its collider is disabled.
            if (noLoginReward == true && Login_RewardBtnSprite != null && Login_RewardBtnSprite.activeSelf == true)
            {
                Login_RewardBtn.transform.GetComponent<BoxCollider>().enabled = false;
                Login_RewardBtnSprite.SetActive(false);
                Login_RewardBtnLabel.SetActive(false);
            }
        }
        else
        {
            if (Login_RewardBtnSprite != null && Login_RewardBtnSprite.activeSelf == true)
            {
                Login_RewardBtn.transform.GetComponent<BoxCollider>().enabled = false;
                Login_RewardBtnSprite.SetActive(false);
                Login_RewardBtnLabel.SetActive(false);
            }
        }

        // The pay button uses the same scheme as the login button. While it is shown the login
        // button moves to x = 240, and when it hides the login button returns to x = 120, so the
        // two buttons share one row.
        if (rewardMgr.Ins.list_pays.Count > 0)                                                 //充值奖励
        {
            if (Pay_RewardBtnSprite != null && Pay_RewardBtnSprite.activeSelf == false)
            {
                tempuse = Login_RewardBtn.transform.localPosition;
                tempuse.x = 240;
                Login_RewardBtn.transform.localPosition = tempuse;
                Pay_RewardBtn.transform.GetComponent<BoxCollider>().enabled = true;
                Pay_RewardBtnSprite.SetActive(true);
                Pay_RewardBtnLabel.SetActive(true);
            }

            for (int i = 0; i < rewardMgr.Ins.list_pays.Count; ++i)
            {
                if (rewardMgr.Ins.list_pays[i].is_get == false)
                {
                    noPayReward = false;
                    if (rewardMgr.Ins.list_pays[i].curProgress == rewardMgr.Ins.list_pays[i].refData.required)
                    {
                        nPayCount++;
                        break;
                    }
                }
            }

            if (noPayReward == true && Pay_RewardBtnSprite != null && Pay_RewardBtnSprite.activeSelf == true)
            {
                tempuse = Login_RewardBtn.transform.localPosition;
                tempuse.x = 120;
                Login_RewardBtn.transform.localPosition = tempuse;
                Pay_RewardBtn.transform.GetComponent<BoxCollider>().enabled = false;
                Pay_RewardBtnSprite.SetActive(false);
                Pay_RewardBtnLabel.SetActive(false);
            }
        }
        else
        {
            if (Pay_RewardBtnSprite != null && Pay_RewardBtnSprite.activeSelf == true)
            {
                Login_RewardBtn.transform.localPosition = new Vector3(120, Login_RewardBtn.transform.localPosition.y, Login_RewardBtn.transform.localPosition.z);
                Pay_RewardBtn.transform.GetComponent<BoxCollider>().enabled = false;
                Pay_RewardBtnSprite.SetActive(false);
                Pay_RewardBtnLabel.SetActive(false);
            }
        }

        // Counts each mainline entry whose progress equals the required value. This test does not
        // read is_get.
        if (rewardMgr.Ins.list_mainline.Count > 0)                      //级线
        {
            for (int i = 0; i < rewardMgr.Ins.list_mainline.Count; ++i)
            {
                if (rewardMgr.Ins.list_mainline[i].curProgress == rewardMgr.Ins.list_mainline[i].refData.required)
                {
                    nAwardCount++; 
                }
            }
        }
        // Daily entries count only when they are both complete and still unclaimed.
        if (rewardMgr.Ins.list_daily.Count > 0)                 //成就
        {
            for (int i = 0; i < rewardMgr.Ins.list_daily.Count; ++i)              
            {
                if (rewardMgr.Ins.list_daily[i].curProgress == rewardMgr.Ins.list_daily[i].refData.required &&
                    rewardMgr.Ins.list_daily[i].is_get == false)
                {  
                    nDailyCount++;
                }
            }
        }

        // Counts friends with pulls left today, then adds the number of pending friend requests.
        if (friendMgr.Ins.dic_friends.Count > 0)
        {
            foreach (var pair in friendMgr.Ins.dic_friends)
            {
                if (pair.Value.thisDayLeftPullStaTimes > 0)
                {
                    nFriendCount++;
                }
            }
        }

        if (friendMgr.Ins.dic_request_friend.Count > 0)                 //申请数量
            nFriendCount += friendMgr.Ins.dic_request_friend.Count;

        // The Camp badge total leaves out login and pay. For example, 2 mainline + 1 daily + 3
        // friends shows 6.
        nAllCount = nAwardCount + nDailyCount + nFriendCount;

        // Badges are shown only when the top screen is not Dungeon. With an empty stack the Camp
        // badge is forced on without updating its count.
        if (OpenFunList.Count > 0)
        {
            if (OpenFunList[OpenFunList.Count - 1] != ButtonFuncList_.Dungeon)
            {
                if (nLoginCount > 0)
                {
                    NoticeLogin.SetActive(true);
                }
                else
                {
                    NoticeLogin.SetActive(false);
                }
				if(nPayCount > 0)
				{
				    NoticePay.SetActive(true);
				}
				else
				{
				    NoticePay.SetActive(false);
				}

                if (nDailyCount > 0)
                {
                    NoticeDailyQuest.SetActive(true);  
                }
                else
                {
                    NoticeDailyQuest.SetActive(false);
                }

                if (nAllCount > 0)
                {
                    NoticeCampAll.SetActive(true);             
                    NoticeCampAll.GetComponent<NoticeNumber>().SetNoticeCount(nAllCount);
                }
                else
                {
                    NoticeCampAll.SetActive(false);
                }

                
            }
            else
            {
                NoticeLogin.SetActive(false);
                NoticePay.SetActive(false);
                NoticeCampAll.SetActive(false);
            }
        }
        else
        {
            NoticeLogin.SetActive(false);
            NoticePay.SetActive(false);
            NoticeCampAll.SetActive(true);
        }
    }
    // Update is called once per frame
    void Update ()
    {
        // The order of steps matters. Badges are refreshed first, then a pending level-up, then
        // the open timer, then the one-frame request, and last the empty-stack fallback. If the
        // stack is empty on frame N, MainTeam is queued; frame N+1 pushes it through OpenFunc;
        // OpenPopFun shows it on frame N+2 at the earliest, because the timer is checked before
        // the request.
        UpdateNoticeIcons();
        if (PlayerLvlUp == true && dotaClient.Ins.mainState.GetCurState().stateName == "mainScene")         //状态提升后显示------自动开启
        {
            CheckBTOpen();
            PlayerLvlUp = false;
        }
        if (NextOpenTopFun)     
        {
            
            // Counts down the wait set by OpFunAddOpen. A wait of 0 fires on the first Update that
            // sees the flag.
            UseNextOpenTopFunTime -= Time.deltaTime;
            if (UseNextOpenTopFunTime <= 0)
            {
                NextOpenTopFun = false;
                OpenPopFun();
            }
        }
        if (NextOpenFun != ButtonFuncList_.ButtonNull)
        {
            OpenFunc(NextOpenFun);
            NextOpenFun = ButtonFuncList_.ButtonNull;
        }

        if (OpenFunList.Count == 0)
        {
            // Queues the home function so that an empty stack is refilled through the normal
            // level-gated path on the next frame.
            NextOpenFun = IniFunc;
            //打开初始popFun
        }
    }


    /// <summary>
    /// When this is false, OpFunAddOpen ignores the per-function wait and uses 0. The value
    /// persists for every later open until SetCurState changes it again.
    /// </summary>
    bool ChangeFunHasWaitTime = true;
    public void SetCurState(int thisState)
    {
        // The one-argument overload stores false, so requests made through it open without a wait.
        SetCurState(thisState, false);
    }
    public void SetCurState(int thisState, bool NoWaitTime)
    {
        // The request is only recorded here. Update passes it to OpenFunc(ButtonFuncList_) on the
        // next frame, so the level gate still applies, and the bool is stored unchanged as
        // ChangeFunHasWaitTime.
        NextOpenFun = (ButtonFuncList_)thisState;
        ChangeFunHasWaitTime = NoWaitTime;
    }
    /// <summary>
    /// 打开所有功能共用 (包括打开view/弹出窗/底部按钮)
    /// </summary>
    /// <param name="thisFuncId">窗体Id</param>
    public void OpenFunc(int thisFuncId)
    {
        // 头顶UI的显示
        if (thisFuncId == 2)
        {
            // Value 2 is ButtonBack. The dungeon return button and the avatar button are both
            // shown.
            if (UIDUReturnBt != null)
            {
                UIDUReturnBt.SetActive(true);
            }
            if (ActiveButtonList[0] != null)
            {
                ActiveButtonList[0].SetActive(true);
            }
        }
        else if (thisFuncId == (int)IniFunc)
        {
            // The home function hides the avatar button without touching the return button.
            ActiveButtonList[0].SetActive(false);
        }
        else
        {
            // Any other view hides the return button and shows the avatar button.
            ShowComeHomeBt(false);
        }

		if (thisFuncId == 2) {//在副本界面，点击返回时，头像会消失，暂时改为这样
			ActiveButtonList [0].SetActive(true);
		}

        // A button with UIOnClickActiveObjs is switched to its selected look. Buttons without one
        // are left unchanged.
        if (ActiveButtonList[thisFuncId] != null)                                                   //激活选中界面的按钮图片---再次激活不会改变图片
        {
            UIOnClickActiveObjs _OnClickActiveObjs = ActiveButtonList[thisFuncId].GetComponent<UIOnClickActiveObjs>(); //点击只激活选中----如果有的话
            if (_OnClickActiveObjs)
                _OnClickActiveObjs.ActiveObjsByOnClick(true);
        }

        // The view is activated and told to open. When OpenP holds a parameter, OpenUI_P receives
        // it and OpenP is emptied, so the parameter is used by exactly one open. OpenUI uses
        // SendMessage's default RequireReceiver option, while OpenUI_P does not require one.
        if (ActiveButtonControlObjList[thisFuncId] != null)                                         //打开组件界面, View层---已经打开的不会再次打开
        {  

            ActiveButtonControlObjList[thisFuncId].SetActive(true);
            if (OpenP == string.Empty)
            {
                ActiveButtonControlObjList[thisFuncId].SendMessage("OpenUI");   
            }
            else
            {
                ActiveButtonControlObjList[thisFuncId].SendMessage("OpenUI_P", OpenP,SendMessageOptions.DontRequireReceiver);   
                OpenP = string.Empty;
            }
        }
    }

	/// <summary>
	/// 初始化---无动画地打开
	/// </summary>
    public void IniOpenFun(int thisFuncId)
    {
        // Resets the stack to a single entry and opens it at once. This bypasses the level gate,
        // the reopen guard and the wait timer, then refreshes the button gray states and the
        // player picture.
        OpenFunList.Clear();
        OpenFunList.Add((ButtonFuncList_)thisFuncId);
        
        PlayChooseParticle((ButtonFuncList_)thisFuncId);
        OpenFunc(thisFuncId);
        CheckBTOpen();

        lgPlayerPictureMag thisPlayerPictureMag = this.gameObject.GetComponent<lgPlayerPictureMag>();
        if (thisPlayerPictureMag != null)
        {
            thisPlayerPictureMag.IniPlayerPic();
        }
        // Loads showDuiduandian from the cache file, and a pending shop notice from goodsDB forces
        // it to 1.
        ReadDuihuanLogData();
        if (goodsDB.Ins.b_ShowShopNotice == true)
        {
            goodsDB.Ins.b_ShowShopNotice = false;
            showDuiduandian = 1;
            //创建并显示红点
        }
        // The shop badge on button 16 is created only at level 15 or higher. Otherwise the flag is
        // cleared and "0" is written to the file, so a stored "1" seen at level 12 is dropped and
        // does not come back until another notice arrives.
        if (showDuiduandian == 1 && dotaClient.Ins.theMe.lvl >= 15)
        {
            NoticeDuihuan = Instantiate(NoticeNumberPreb) as GameObject;
            NoticeDuihuan.GetComponent<NoticeNumber>().SetNoticePos(ActiveButtonList[16], 8);
            NoticeDuihuan.SetActive(true);
        }
        else
        {
            showDuiduandian = 0;
            if (NoticeDuihuan != null)
            {
                NoticeDuihuan.SetActive(false);
                Destroy(NoticeDuihuan);
            }
            string thisStr = dotaClient.Ins.get_player_uuid();
            string APath = Application.temporaryCachePath + "/" + thisStr + SomeLogName;
            File.WriteAllText(APath, "0");
        }
    }

    /// <summary>
    /// 新SMS  通知打开商店的按钮
    /// </summary>
    /// <param name="mallid"></param>
    public void ShowShopNotice(int mallid,int isopen)
    {
        // While the shop view is on top, its goods are refreshed instead of showing a badge. The
        // showDuiduandian check means at most one badge is created before CB_OpenMall clears it.
        if (CheckNowOpenFunIs(ButtonFuncList_.SomeShopS) == true)                   //打开某商店界面时刷新
        {
            if (MyMallMag != null)
            {
                MyMallMag.CB_FromSReflashshop(mallid);                       //刷新杂货/黑市商品--这个功能正常
            }
        }
        else
        {
            if (showDuiduandian == 0 && dotaClient.Ins.theMe.lvl >= 15)
            {
                NoticeDuihuan = Instantiate(NoticeNumberPreb) as GameObject;
                NoticeDuihuan.GetComponent<NoticeNumber>().SetNoticePos(ActiveButtonList[16], 8);
                NoticeDuihuan.SetActive(true);
                showDuiduandian = 1;
            }
        }
    }

    public void CB_GotoBigMall(bool IsConfirm)
    {
        // Opens the big mall through the stack, then asks the dungeon manager to close its harvest
        // UI.
        if (IsConfirm == true)
        {
            OpenSomeShop(MallType_.BigMall);

            UIDungeonMag.Ins.CheckHarvestUIAndClose();
        }


    }
    /// <summary>
    /// 关闭所有功能共用
    /// </summary>
    /// <param name="thisFuncId"></param>
    public void QuitFun(int thisFuncId)
    {
        // The reverse of OpenFunc(int): the button's selected look is cleared and the view gets
        // QuitUI. The view object is not deactivated here.
        if (ActiveButtonList[thisFuncId] != null)                                       //使底部按钮图片消失
        {
            UIOnClickActiveObjs _OnClickActiveObjs = ActiveButtonList[thisFuncId].GetComponent<UIOnClickActiveObjs>();
            if (_OnClickActiveObjs)
                _OnClickActiveObjs.ActiveObjsByOnClick(false);                          //使其灰色,如果有的话
        }
        if (ActiveButtonControlObjList[thisFuncId] != null)                             //上一个选中的组件界面
        {
            ActiveButtonControlObjList[thisFuncId].SendMessage("QuitUI");
        }
    }

    /// <summary>
    /// 关闭弹窗
    /// </summary>
    public void ClosePopFun()
    {
        // Sends ReturnOnClick with this GameObject to the top view and un-selects its button.
        // OpenFunList itself is not popped here.
        if (OpenFunList.Count > 0)
        {
            int thisPopFunId = (int)OpenFunList[OpenFunList.Count - 1];                                 //拿到上一个状态
            ActiveButtonControlObjList[thisPopFunId].SendMessage("ReturnOnClick", base.gameObject);    //关闭上一个状态
			if (ActiveButtonList[thisPopFunId] != null)                                                 
			{
				UIOnClickActiveObjs _OnClickActiveObjs = ActiveButtonList[thisPopFunId].GetComponent<UIOnClickActiveObjs>();//有就变灰
				if (_OnClickActiveObjs)
					_OnClickActiveObjs.ActiveObjsByOnClick(false);
			}
        }
    }

    /// <summary>
    /// Moves a single shared particle under the root for the chosen index. ButtonNull only replays
    /// it where it is, without children. An index outside ShowParticleObjRoots, or a null root,
    /// does nothing, so Camp (9) with five roots plays nothing.
    /// </summary>
    void PlayChooseParticle(ButtonFuncList_ ShowType)
    {
        if (ShowType == ButtonFuncList_.ButtonNull)
        {
            ShowParticle.GetComponent<ParticleSystem>().Play(false);
        }
        else
        {
            int GetId = (int)ShowType;

            if (GetId >= 0 && GetId < ShowParticleObjRoots.Length && ShowParticleObjRoots[GetId] != null)
            {
                ShowParticleObjRoots[GetId].SetActive(true);                                        //选中初始化
                ShowParticle.SetActive(true);
                ShowParticle.transform.parent = ShowParticleObjRoots[GetId].transform;
                ShowParticle.transform.localPosition = Vector3.zero;
                ShowParticle.GetComponent<ParticleSystem>().Play(true);
            }
        }
    }

    /// <summary>
    /// 因为要检查开启，所以OpenFunc要再做个线程开启， 开启之前解析按键---监视点击事件---必要时还要检查
    /// </summary>
    public void OpenFunc(ButtonFuncList_ thisFunc)
    {
        // Level gate. Only Player_Heraldry, Player_Inventory, HeroHome, Camp, HeroSummo and
        // SomeShopS are turned into ButtonNull when the player is below the limit; every other
        // value opens whatever the level.
        int thisLevelToOpen = LevelLimit[(int)thisFunc];
        if (dotaClient.Ins.theMe.lvl < LevelLimit[(int)thisFunc])
        {
            // The looked-up text is used as a format string whose first placeholder receives the
            // required level. For example, LevelLimit[9] = 10 with a player at level 7 shows the
            // text with 10 and leaves Camp closed. An empty lookup skips the message but still
            // blocks.
            string sShow = NoticeMsg.Ins.get_key_info("DT70");
            switch (thisFunc)
            {
                case ButtonFuncList_.MainTeam:
                    break;
                case ButtonFuncList_.Dungeon:
                    break;
                case ButtonFuncList_.Player_Heraldry:
                    if (sShow != string.Empty)
                    {
                        string thisStr = string.Format(sShow, thisLevelToOpen);
                        NoticeMsg.Ins.CallNoticeMsg1Prefab(thisStr);
                    }
                    thisFunc = ButtonFuncList_.ButtonNull;
                    break;
                case ButtonFuncList_.Player_Inventory:
                    if (sShow != string.Empty)
                    {
                        string thisStr = string.Format(sShow, thisLevelToOpen);
                        NoticeMsg.Ins.CallNoticeMsg1Prefab(thisStr);
                    }
                    thisFunc = ButtonFuncList_.ButtonNull;
                    break;
                case ButtonFuncList_.Player_Skill:
                    break;
                case ButtonFuncList_.HeroHome:
                    if (sShow != string.Empty)
                    {
                        string thisStr = string.Format(sShow, thisLevelToOpen);
                        NoticeMsg.Ins.CallNoticeMsg1Prefab(thisStr);
                    }
                    thisFunc = ButtonFuncList_.ButtonNull;
                    break;
                case ButtonFuncList_.HeroUI:
                    break;
                case ButtonFuncList_.HeroSkill:
                    break;
                case ButtonFuncList_.Camp:
                    if (sShow != string.Empty)
                    {
                        string thisStr = string.Format(sShow, thisLevelToOpen);
                        NoticeMsg.Ins.CallNoticeMsg1Prefab(thisStr);
                    }
                    thisFunc = ButtonFuncList_.ButtonNull;
                    break;
                case ButtonFuncList_.PVP:
                    break;
                case ButtonFuncList_.DeCompose:
                    break;
                case ButtonFuncList_.MyAvatar:
                    break;
                case ButtonFuncList_.HeroSummo:
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT73");
                    thisFunc = ButtonFuncList_.ButtonNull;
                    break;
                case ButtonFuncList_.SomeShopS:
                    if (sShow != string.Empty)
                    {
                        string thisStr = string.Format(sShow, thisLevelToOpen);
                        NoticeMsg.Ins.CallNoticeMsg1Prefab(thisStr);
                    }
                    thisFunc = ButtonFuncList_.ButtonNull;
                    break;
                case ButtonFuncList_.Player_UpGrade:
                    break;
                case ButtonFuncList_.Player_UpLv:
                    break;
                case ButtonFuncList_.DailyQuest:
                    break;
                case ButtonFuncList_.RelationShip:
                    break;
                default:
                    break;
            }
        }
        // Reopen guard: a function that is already on top is ignored. HeroUI and Camp are the
        // exceptions and may reopen themselves. ButtonNull falls through to the switch, where it
        // does nothing.
        if (thisFunc != ButtonFuncList_.HeroUI && CheckNowOpenFunIs(thisFunc) == true && thisFunc != ButtonFuncList_.Camp)                 //允许野营的再次打开，用以解锁集合调整
        {
            return;
        }
        // Cases that pass true to OpFunAddOpen start a fresh stack. Cases that pass false push on
        // top of the current screen, so Back can return to it.
        switch (thisFunc)
        {
            case ButtonFuncList_.ButtonNull:
                break;
            // With only the home function on the stack, Back does nothing. Otherwise the current
            // view gets ReturnOnClick and OpenPopFun is scheduled. UseNextOpenTopFunTime is not
            // reset here, so after an earlier countdown it is already ≤ 0 and OpenPopFun runs on
            // the next Update, reopening whatever is then on top.
            case ButtonFuncList_.ButtonBack:
                SoundMag.Ins.Play("BUI2",false,PlayType.PT_Effect);
                if (OpenFunList.Count > 0)
                {
                    if (OpenFunList.Count == 1 && OpenFunList[0] == IniFunc)
                    {
                        return;
                    }
                    ClosePopFun();
                    NextOpenTopFun = true;
                }
                break;
            case ButtonFuncList_.MyAvatar:
                SoundMag.Ins.Play("BUI4",false,PlayType.PT_Effect);                                    //载入UI
                OpFunAddOpen(thisFunc, true, 0);
                break;
            case ButtonFuncList_.Dungeon:
                // Tells the lgHeroMag on view index 7 to show its bottom button. So init is
                // requested unless SoSys.curState is 3 or 4.
                ActiveButtonControlObjList[7].GetComponent<lgHeroMag>().ShowBotButton();
                PlayChooseParticle(thisFunc);
                if (SoSys.Ins.curState != 3 && SoSys.Ins.curState != 4)
                    SoSys.Ins.ask_init_So();
                SoundMag.Ins.Play("BUI5",true,PlayType.PT_Effect);   
                OpFunAddOpen(thisFunc, true, 0);
                break;
            case ButtonFuncList_.Player_Heraldry:
                PlayChooseParticle(thisFunc);
                SoundMag.Ins.Play("BUI1",false,PlayType.PT_Effect);   
                OpFunAddOpen(thisFunc, true, 0);
                break;
            case ButtonFuncList_.Player_Inventory:
                PlayChooseParticle(thisFunc);
                SoundMag.Ins.Play("BUI1",false,PlayType.PT_Effect);  
                OpFunAddOpen(thisFunc, true, 0);
                break;
            // The skill page opens only on top of MyAvatar and is pushed without clearing the
            // stack.
            case ButtonFuncList_.Player_Skill:
                SoundMag.Ins.Play("BUI4",false,PlayType.PT_Effect);   
                if (CheckNowOpenFunIs(ButtonFuncList_.MyAvatar))
                {
                    showRoleMgr.Ins.setVisible(true);
                    OpFunAddOpen(thisFunc, false, 0);
                }
                break;
            // Shows the hero list backgrounds when that manager exists, starts the loading screen,
            // and delays the open by 0.1 s when waits are enabled.
            case ButtonFuncList_.HeroHome:
		        if (lgHeroListPlanMag.Ins != null)
		        {
			        lgHeroListPlanMag.Ins.BackGround.SetActive (true);
			        lgHeroListPlanMag.Ins.ButtonGround.SetActive (true);
		        }
                Loading.Ins.StartLoading(); 
                PlayChooseParticle(thisFunc);
                SoundMag.Ins.Play("BUI1",false,PlayType.PT_Effect);   
                OpFunAddOpen(thisFunc, true, 0.1f);

                break;
            case ButtonFuncList_.HeroUI:
                SoundMag.Ins.Play("BUI4",false,PlayType.PT_Effect);                
                OpFunAddOpen(thisFunc, false, 0);
                break;
            // The hero skill page opens only while HeroUI is on top.
            case ButtonFuncList_.HeroSkill:
                if (CheckNowOpenFunIs(ButtonFuncList_.HeroUI))
                {
                    SoundMag.Ins.Play("CUI1",false,PlayType.PT_Effect);    //技能
                    OpFunAddOpen(thisFunc, false, 0);
                    showRoleMgr.Ins.setVisible(true);
                }
                break;
            case ButtonFuncList_.Camp:
                PlayChooseParticle(thisFunc);
                SoundMag.Ins.Play("BUI1",false,PlayType.PT_Effect);   
                OpFunAddOpen(thisFunc, true, 0);
                break;
            // PVP and DeCompose have no open action.
            case ButtonFuncList_.PVP:
                break;
            case ButtonFuncList_.DeCompose:
                
                break;
            case ButtonFuncList_.MainTeam:
                PlayChooseParticle(thisFunc);
                SoundMag.Ins.Play("BUI1",false,PlayType.PT_Effect);   
                OpFunAddOpen(thisFunc, true, 0);
                break;
            case ButtonFuncList_.HeroSummo:
                // Asks the summon system to initialise before the view is pushed.
                babyCallSys.Ins.ask_babycall_init();
                PlayChooseParticle(thisFunc);
                SoundMag.Ins.Play("BUI1", false, PlayType.PT_Effect);   
                OpFunAddOpen(thisFunc, true, 0); 
                break;
            case ButtonFuncList_.OpenMail:
                SoundMag.Ins.Play("BUI1",false,PlayType.PT_Effect);   
                OpFunAddOpen(thisFunc, true, 0);
                break;
            case ButtonFuncList_.SomeShopS:
                PlayChooseParticle(thisFunc);
                SoundMag.Ins.Play("BUI1",false,PlayType.PT_Effect);   
                OpFunAddOpen(thisFunc, true, 0);
                break;
            case ButtonFuncList_.Player_UpGrade:
                SoundMag.Ins.Play("BUI1",false,PlayType.PT_Effect);   
                OpFunAddOpen(thisFunc, false, 0);
                break;
            case ButtonFuncList_.Player_UpLv:
                SoundMag.Ins.Play("BUI1",false,PlayType.PT_Effect);   
                OpFunAddOpen(thisFunc, false, 0);
                break;
            case ButtonFuncList_.DailyQuest:
                SoundMag.Ins.Play("BUI1",false,PlayType.PT_Effect);   
                OpFunAddOpen(thisFunc, false, 0);
                break;
            case ButtonFuncList_.RelationShip:
                SoundMag.Ins.Play("BUI1",false,PlayType.PT_Effect);   
                OpFunAddOpen(thisFunc, false, 0);
                break;
            case ButtonFuncList_.Equipment:

                SoundMag.Ins.Play("BUI1",false,PlayType.PT_Effect);   
                OpFunAddOpen(thisFunc, false, 0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Applies the new gray states at once in "mainScene". Anywhere else the flag stays set and
    /// Update applies them once that state is reached.
    /// </summary>
    public void CB_PlayerLvlUp()
    {
        PlayerLvlUp = true;
        if (dotaClient.Ins.mainState.GetCurState().stateName == "mainScene")                     //状态提升后显示------自动开启
        {
            CheckBTOpen();
            PlayerLvlUp = false;
        }
    }

    /// <summary>
    /// Grays each button whose level limit is above the player's level and ungrays the rest. Only
    /// buttons with lgBTControlMag are affected. For example, at level 8 with LevelLimit[9] = 10
    /// the Camp button turns gray.
    /// </summary>
    void CheckBTOpen()
    {
        int iIndex = 0;
        int thisMyLv = dotaClient.Ins.theMe.lvl;
        for (iIndex = 0; iIndex < LevelLimit.Length; ++iIndex)
        {
            if (ActiveButtonList[iIndex] != null)
            {
                lgBTControlMag _lgBTControlMag = ActiveButtonList[iIndex].GetComponent<lgBTControlMag>();
                if (_lgBTControlMag != null)
                {
                    if (thisMyLv < LevelLimit[iIndex])
                    {
                        _lgBTControlMag.SetOnGrayState();
                    }
                    else
                    {
                        _lgBTControlMag.SetOffGrayState();
                    }
                }
            }
        }
        // The dungeon manager's buttons are refreshed in the same pass.
        UIDungeonMag.Ins.CheckBTOpen();
    }
    /// <summary>
    /// 分解确认回调函数
    /// </summary>
    /// <param name="IsConfirm"></param>
    public void DecomposeConfirm(bool IsConfirm)
    {
        // Needs SetHeroUUID to have been called first. The callback is registered before the
        // request is sent so that the reply reaches DecomposeCallback.
        if(IsConfirm == true && sHeroUUID != string.Empty)
        {
            Loading.Ins.StartLoading();

            NoticeMsg.Ins.SetCallbackNoticMsg(DecomposeCallback);
            babyPackMgr.Ins.ask_baby_immo(sHeroUUID);
            showRoleMgr.Ins.setVisible(false);
        }
    }
    // 分解返回函数
    public void DecomposeCallback(bool isOK)
    {
        // On success the stored id is cleared and HeroHome is pushed without clearing the stack,
        // with a 0.3 s wait when waits are enabled.
        if (isOK == true)
        {
            sHeroUUID = string.Empty;
            OpFunAddOpen(ButtonFuncList_.HeroHome, false, 0.3f);// 显然分解离开原界面即可
        }
    }
    public void SetHeroUUID(string sUUID)
    {
        sHeroUUID = sUUID;
    }

    public void HideDecompose()
    {

    }
    public void ShowDecompose()
    {

    }
    /// <summary>
    /// 2015-4-16 增加打开窗口缓冲
    /// </summary>
    /// <param name="thisFunc"></param>
    private void OpFunAddOpen(ButtonFuncList_ thisFunc, bool clearFunList, float fWaitTime)
    {
        // Order: record the request, quit the old top view while it is still on top, optionally
        // clear the stack, push, then arm the timer. The view itself opens later, from Update
        // through OpenPopFun. For example, with [MyAvatar] and Player_Skill (no clear),
        // QuitFun(MyAvatar) runs and the stack becomes [MyAvatar, Player_Skill] with a wait of 0.
        newOpenFunc = thisFunc;
		QuitNowOpenFun();                                                       // 先关闭上一界面，如果有交互，再打开下一界面需要确认

        if (clearFunList == true)
        {
            ClearFunList();
        }   

        OpenFunList.Add(thisFunc);

        NextOpenTopFun = true;
        if (ChangeFunHasWaitTime == true)
        {
            UseNextOpenTopFunTime = fWaitTime;
        }
        else
        {
            UseNextOpenTopFunTime = 0;
        }
    }
    /// <summary>
    /// 2015-4-16 增加打开窗口缓冲
    /// </summary>
    public void QuitNowOpenFun()
    {
        // Only the top entry is quit. Entries lower down keep whatever state they were in.
        if (OpenFunList.Count > 0)
        {
            int thisPopFunId = (int)OpenFunList[OpenFunList.Count - 1];                     //拿到List 里最后一个
            QuitFun(thisPopFunId);
        }
    }
    /// <summary>
    /// 清空列表
    /// </summary>
    public void ClearFunList()
    {
        OpenFunList.Clear();
    }
	/// <summary>
	/// 遵循出站规则打开下一界面
	/// </summary>
    public void OpenPopFun()
    {
        // Opens the view at the top of the stack, replaying the particle only for the home
        // function. An empty stack opens the home function and pushes it, so the stack is never
        // left empty after this call.
        if (OpenFunList.Count > 0)
        {
            int thisPopFunId = (int)OpenFunList[OpenFunList.Count - 1];
            if (thisPopFunId == (int)IniFunc)
            {
                PlayChooseParticle(IniFunc);
            }
            OpenFunc(thisPopFunId);                                                               
        }
        else
        {
            PlayChooseParticle(IniFunc);
            OpenFunc((int)IniFunc);
            OpenFunList.Add(IniFunc);
        }
    }
    /// <summary>
    /// 该功能是否已打开
    /// </summary>
    /// <param name="isthisFun"></param>
    /// <returns></returns>
    public bool CheckNowOpenFunIs(ButtonFuncList_ isthisFun)
    {
        // Compares only the top entry. A function lower in the stack returns false.
        if(OpenFunList.Count > 0 && OpenFunList[OpenFunList.Count - 1] == isthisFun)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// 搞定头顶UI的显示
    /// </summary>
    public void ShowComeHomeBt(bool isShow)
    {
        // The return button and the avatar button are set to opposite states.
        if (UIDUReturnBt != null)
        {
            UIDUReturnBt.SetActive(isShow);
        }
        if (ActiveButtonList[0] != null)
        {
            ActiveButtonList[0].SetActive(!isShow);
        }
    }
    /// <summary>
    /// Unlike ShowComeHomeBt, this shows both buttons at once.
    /// </summary>
    public void OpenCome_HomeBt()
    {
        if (UIDUReturnBt != null)
        {
            UIDUReturnBt.SetActive(true);
        }
        if (ActiveButtonList[0] != null)
        {
            ActiveButtonList[0].SetActive(true);
        }
    }
    /// <summary>
    /// 传递更新声望UI信息
    /// </summary>
    /// <param name="ids">商店类型与按钮位置</param>
	public void CB_OpenSomeShop(int[] ids)
    {
        // ids[0] is the shop type and ids[1] the position of the repute button, which is marked
        // usable again before the shop opens.
        ShengwangBT[ids[1]].setItemCanUse(true);
        OpenSomeShop((MallType_)ids[0]);
    }
    /// <summary>
    /// 打开默认商店界面
    /// </summary>
    public void OpenSomeShop()
    {
        // Opens the mall directly with MallNull and does not touch the navigation stack.
        if (MyMallMag != null)
        {
            MyMallMag.OpenUI(MallType_.MallNull);                             //打开时发送选择指南
        }
    }
    /// <summary>
    /// 打开选定商店界面
    /// </summary>
    /// <param name="shopid"></param>
    public void OpenSomeShop(MallType_ shopid)
    {
		// The shop type is passed to the view as a string through OpenP, which OpenFunc(int) sends
		// with OpenUI_P. The request still goes through the level gate and the reopen guard.
		if (lgHeroMag.Ins != null)
		{
            lgHeroMag.Ins.HideBotHead();
		}
        if (MyMallMag != null)
        {
            OpenP = ((int)shopid).ToString();
            OpenFunc(ButtonFuncList_.SomeShopS);
        }
    }
    public void UpdataShopHasNum()
    {
        if(MyMallMag != null)
        {
            MyMallMag.UpdataHasNum();
        }
    }
    /// <summary>
    /// Pending parameter for the next view open. An empty value means OpenUI is sent without a
    /// parameter.
    /// </summary>
    string                                  OpenP = string.Empty;
    /// <summary>
    /// 设置某界面回查数据
    /// </summary>
    /// <param name="tofun"></param>
    /// <param name="CB_obj"></param>
    /// <param name="CB_fun"></param>
    public void SetCB(ButtonFuncList_ tofun, GameObject CB_obj, string CB_fun)
    {
        // Only Player_Heraldry is handled. The target object and method name are packed into
        // CB_useData_ and sent to view index 3, with no receiver required.
        if (tofun == ButtonFuncList_.Player_Heraldry)
        {
            int index = (int)ButtonFuncList_.Player_Heraldry;                   //提供一个回查类型
            CB_useData_ thisData;
            thisData = new CB_useData_();
            thisData.CB_obj = CB_obj;
            thisData.CB_fun = CB_fun;
            ActiveButtonControlObjList[index].SendMessage("SetCB_PutOnHd",thisData,SendMessageOptions.DontRequireReceiver);
        }
    }

    //UIPlayTween
    public void GetUITweeners(UITweener[] father, UITweener[] son)
    {
        // Restarts every tween in both arrays forward from its start. Null or empty arrays are
        // skipped.
        if (father != null && father.Length != 0)
        {
            for (int i = 0; i < father.Length; ++i)
            {
                father[i].Reset();
                father[i].Play(true);
            }
        }
        if (son != null && son.Length != 0)
        {
            for (int i = 0; i < son.Length; ++i)
            {
                son[i].Reset();
                son[i].Play(true);
            }
        }
    }
    public void GetUITweenersOfObj(GameObject Obj)
    {
        // GetComponentsInChildren also returns the components on Obj itself, so tweens on Obj go
        // through both loops.
        UITweener[] thisComponTweens = Obj.GetComponents<UITweener>();
        UITweener[] thisSonTweens = Obj.GetComponentsInChildren<UITweener>();
        if (thisComponTweens != null && thisComponTweens.Length != 0)
        {
            for (int i = 0; i < thisComponTweens.Length; ++i)
            {
                // Clearing onFinished first drops any callback left by ClosePanelCallBack before
                // the tween is replayed.
                thisComponTweens[i].onFinished = null;
                thisComponTweens[i].Play(true);
                thisComponTweens[i].Reset();
            }
        }
        if (thisSonTweens != null && thisSonTweens.Length != 0)
        {
            for (int i = 0; i < thisSonTweens.Length; ++i)
            {
                thisSonTweens[i].onFinished = null;
                thisSonTweens[i].Play(true);
                thisSonTweens[i].Reset();
            }
        }
    }
    /// <summary>
    /// The callback is attached before the tween plays in reverse. A null tween does nothing.
    /// </summary>
    public void ClosePanelCallBack(UITweener Tween, UITweener.OnFinished Callback)
    {
        if (Tween != null)
        {
            Tween.onFinished = Callback;
            Tween.Play(false);
            Tween.Reset();
        }
    }
    /// <summary>
    /// 跳转到某副本
    /// </summary>
    /// <param name="Duid"></param>
    public bool OpenThisDuInfo(int Duid)
    {
        // Maps a map id to Normal or Execellent by its map type and then uses the area/position
        // overload. An unknown id or any other map type returns false.
        mapBaseInfo thismapinfo = mapBaseDB.Ins.getMapBaseInfo(Duid);
        if (thismapinfo != null)
        {
            DungeonType Dutype = DungeonType.DungeonNull;
            if (thismapinfo.mapType == mapDefine.mapType.map_normal)
            {
                Dutype = DungeonType.Normal;
            }
            else if (thismapinfo.mapType == mapDefine.mapType.map_elite)
            {
                Dutype = DungeonType.Execellent;
            }
            if (Dutype != DungeonType.DungeonNull)
            {
                return OpenThisDuInfo(Dutype, thismapinfo.areaID, thismapinfo.areaPos);
            }
        }
        return false;
        
    }

    /// <summary>
    /// 检查开启
    /// </summary>
    /// <param name="Duid"></param>
    /// <returns></returns>
    public bool CheckOpenDuInfo(int Duid)
    {
        // Same mapping as OpenThisDuInfo, but it only checks and changes nothing.
        mapBaseInfo thismapinfo = mapBaseDB.Ins.getMapBaseInfo(Duid);
        if (thismapinfo != null)
        {
            DungeonType Dutype = DungeonType.DungeonNull;
            if (thismapinfo.mapType == mapDefine.mapType.map_normal)
            {
                Dutype = DungeonType.Normal;
            }
            else if (thismapinfo.mapType == mapDefine.mapType.map_elite)
            {
                Dutype = DungeonType.Execellent;
            }
            if (Dutype != DungeonType.DungeonNull)
            {
                return CheckOpenDuInfo(Dutype, thismapinfo.areaID, thismapinfo.areaPos);
            }
        }
        return false;

    }

    public bool OpenThisDuInfo(DungeonType DuType, int bigmapid, int smallmapid)
    {
        // The stored target is read when the Dungeon view opens, which goes through the
        // level-gated path.
        if(SetOpenDuInfo(DuType, bigmapid, smallmapid))
        {
            OpenFunc(ButtonFuncList_.Dungeon);
            return true;
        }
        return false;
    }
    public bool SetOpenDuInfo(DungeonType DuType, int bigmapid, int smallmapid)
    {
        // Writes the target into dotaClient only when the dungeon is reachable, so a refused
        // request leaves the previous target in place.
        if(CheckOpenDuInfo(DuType, bigmapid, smallmapid))
        {
            dotaClient.Ins.From2Menu = (int)DuType;
            dotaClient.Ins.PlayerChooseBigDuId = bigmapid;
            dotaClient.Ins.PlayerShowSmallDuId = smallmapid;
            return true;
        }
        return false;
    }
    public bool CheckOpenDuInfo(DungeonType DuType, int bigmapid, int smallmapid)
    {
        // Works out the normal progress frontier. When the current level id equals the mission
        // count of the area, the frontier moves to level 0 of the next area. For example, area 2
        // at level 5 of 5 becomes (3, 0), so area 3 position 1 opens, position 2 does not, and
        // every earlier area opens.
        int thisnowareaid = mapLogic.Ins.curAreaID;
        int thisnowLevelid = mapLogic.Ins.curNormalLevelID;
        areaData thisareadata = mapBaseDB.Ins.getArea(thisnowareaid);
        int thisnowsmallid = thisareadata.list_normal_mission.Count;
        if (thisnowLevelid == thisnowsmallid)
        {
            thisnowareaid = thisnowareaid + 1;
            thisnowLevelid = 0;
        }

        // Works out the elite frontier in the same way, using the area's elite mission count.
        int thisnowEpicareaid = mapLogic.Ins.curepicAreaID;
        int thisnowEpiclevelid = mapLogic.Ins.curepicLevelID;
        thisareadata = mapBaseDB.Ins.getArea(thisnowEpicareaid);
        int thisnowEpicsmallid = thisareadata.list_elite_mission.Count;
        if (thisnowEpiclevelid == thisnowEpicsmallid)
        {
            thisnowEpicareaid = thisnowEpicareaid + 1;
            thisnowEpiclevelid = 0;
        }

        bool CanOpen = false;
        if (DuType == DungeonType.Normal)
        {
            if (bigmapid < thisnowareaid)
            {
                CanOpen = true;
            }
            else if (bigmapid == thisnowareaid && smallmapid <= (thisnowLevelid + 1))
            {
                CanOpen = true;
            }
        }
        else if (DuType == DungeonType.Execellent)
        {
            // Elite dungeons need the normal frontier area to reach EliteDuOpenNeed. They then
            // follow the same rule against the elite frontier, but any area at or beyond the
            // normal frontier area is refused. For example, with a normal frontier area 3 and an
            // elite frontier area 4, elite area 3 is still refused.
            if (thisnowareaid >= UIStringMag.inst.EliteDuOpenNeed)
            {
                if (bigmapid < thisnowEpicareaid)
                {
                    CanOpen = true;
                }
                else if (bigmapid == thisnowEpicareaid && smallmapid <= (thisnowEpiclevelid + 1))
                {
                    CanOpen = true;
                }
                if (bigmapid >= thisnowareaid)
                {
                    CanOpen = false;
                }
            }
        }
        return CanOpen;
    }

    /// <summary>
    /// 召唤英雄
    /// </summary>
    public void OpenUI_Showzhaohuan(int babyid)
    {

        // Shows the summon view before passing it the hero id. Without an assigned SummonHero
        // nothing happens.
        if (thisSummonHero != null)
        {
            thisSummonHero.gameObject.SetActive (true);
            thisSummonHero.OpenUI_Showzhaohuan(babyid);
        }
    }

    public void End_Showzhaohuan()
    {

        if (thisSummonHero != null)
        {
            thisSummonHero.gameObject.SetActive (false);
        }
    }
    public void CheckBaby()
    {
        // The badge on the HeroHome button is shown when any hero not yet called has soul at least
        // equal to get_call_need_star(). If the list is empty or theMe is null, the badge is
        // hidden.
        bool Issoul = false;
        if (babyPackMgr.Ins.list_baby_SB.Count != 0 && dotaClient.Ins.theMe != null)
        {
            if (!Issoul)
            {
                for (int i = 0; i < babyPackMgr.Ins.list_baby_SB.Count; i++)
                {
                    if (!babyPackMgr.Ins.list_baby_SB[i].is_call)                      //判断不在战队中
                    {
                        if (babyPackMgr.Ins.list_baby_SB[i].soul >= babyPackMgr.Ins.list_baby_SB[i].get_call_need_star())
                        {
                            Issoul = true;
                            break;
                        }//星星足够
                    }
                }
            }
        }
        if (NoticeUpgrade != null && Issoul)
        {
            NoticeUpgrade.SetActive(true);
        }
        else if (NoticeUpgrade != null && !Issoul)
        {
            NoticeUpgrade.SetActive(false);
        }
    }
    /// <summary>
    /// 通用的确认按钮show方法
    /// </summary>
    /// <param name="thisreward"></param>
    /// <returns></returns>
    public string GetRewardItemStr(rewardContent thisreward)
    {
        // Builds multi-line reward text in a fixed order: diamonds, coins, heroes, soul, soul
        // items, god equips, repute, merit, items and resource items. Each line is a colour prefix
        // taken from UI_QualityFrontColor[quality - 1], then the name, then "[-]x" and the count,
        // where "[-]" closes the colour. Quality must therefore be 1 or more and within the colour
        // array.
        string ShowMsg = string.Empty;
        int index = 0;





        if (thisreward.diamand > 0)
        {
            itemResourcesData item = itemDataDB.Ins.getItemResource((int)itemtype_key.DIMAND);
            string itemcol = UIStringMag.inst.UI_QualityFrontColor[item.quality - 1];
            ShowMsg = ShowMsg + itemcol + item.name +
                 "[-]x" + thisreward.diamand.ToString() + "\n";
        }
        if (thisreward.coin > 0)
        {
            itemResourcesData item = itemDataDB.Ins.getItemResource((int)itemtype_key.COIN);
            string itemcol = UIStringMag.inst.UI_QualityFrontColor[item.quality - 1];
            ShowMsg = ShowMsg + itemcol + item.name +
                 "[-]x" + thisreward.coin.ToString() + "\n";
        }

        if (thisreward.list_thisBaby.Count > 0)                                 //英雄-宝宝
        {
            // tempList is the reward's own list, so Sort reorders thisreward.list_thisBaby itself.
            // The order is role_type ascending, then quality descending.
            List<normalRoleBase> tempList = thisreward.list_thisBaby;
            tempList.Sort
            (
                (normalRoleBase r1, normalRoleBase r2) =>
                {
                    int nRet = 0;
                    nRet = (int)r1.prop.role_type - (int)r2.prop.role_type;
                    if (nRet == 0)
                    {
                        nRet = r2.prop.quality - r1.prop.quality;
                    }
                    return nRet;
                }
            );
            List<UIShowItem_> LItem = new List<UIShowItem_>();
            for (index = 0; index < tempList.Count; index++)
            {
                int iQuality = tempList[index].prop.quality;
                string strName = tempList[index].NickName;
                //查找
                int iIdx = FindIdInList(LItem, strName, iQuality);
                if (iIdx == -1)
                {
                    UIShowItem_ thisItem = new UIShowItem_();
                    thisItem.name = strName;
                    thisItem.quality = iQuality;
                    thisItem.Num = 1;
                    LItem.Add(thisItem);
                }
                else
                {
                    // The entry is read, changed and stored back, which gives the right count
                    // whether UIShowItem_ is a struct or a class.
                    UIShowItem_ thisItem = LItem[iIdx];
                    thisItem.Num++;
                    LItem[iIdx] = thisItem;
                }
            }
            for (index = 0; index < LItem.Count; index++)
            {
                string itemcol = UIStringMag.inst.UI_QualityFrontColor[LItem[index].quality - 1];
                ShowMsg = ShowMsg + itemcol + LItem[index].name +
                     "[-]x" + LItem[index].Num + "\n";
            }
            LItem.Clear();
        }
        if (thisreward.soul > 0)
        {
            itemResourcesData item = itemDataDB.Ins.getItemResource((int)itemtype_key.SOUL);
            string itemcol = UIStringMag.inst.UI_QualityFrontColor[item.quality - 1];
            ShowMsg = ShowMsg + itemcol + item.name +
                 "[-]x" + thisreward.soul.ToString() + "\n";
        }

        if (thisreward.list_soul.Count > 0)                                     //战魂
        {
            // Soul items are not sorted. Duplicates by name and quality add their counts instead
            // of counting 1 each.
            List<itemPackObj<itemResourcesData>> tempList = thisreward.list_soul;
            List<UIShowItem_> LItem = new List<UIShowItem_>();
            for (index = 0; index < tempList.Count; index++)
            {
                int iQuality = tempList[index].item_data.quality;
                string strName = tempList[index].item_data.name;
                //查找
                int iIdx = FindIdInList(LItem, strName, iQuality);
                if (iIdx == -1)
                {
                    UIShowItem_ thisItem = new UIShowItem_();
                    thisItem.name = strName;
                    thisItem.quality = iQuality;
                    thisItem.Num = tempList[index].count;
                    LItem.Add(thisItem);
                }
                else
                {
                    UIShowItem_ thisItem = LItem[iIdx];
                    thisItem.Num += tempList[index].count;
                    LItem[iIdx] = thisItem;
                }
            }
            for (index = 0; index < LItem.Count; index++)
            {
                string itemcol = UIStringMag.inst.UI_QualityFrontColor[LItem[index].quality - 1];
                ShowMsg = ShowMsg + itemcol + LItem[index].name +
                     "[-]x" + LItem[index].Num + "\n";
            }
            LItem.Clear();
        }
        if (thisreward.list_thisGodEquip.Count > 0)                             //神器
        {
            List<godEquipData> tempList = thisreward.list_thisGodEquip;
            // God equips are sorted by the id of their owning heraldry, then by quality
            // descending. The heraldry returned for each equip is dereferenced.
            tempList.Sort
            (
                (godEquipData r1, godEquipData r2) =>
                {
                    int nRet = 0;
                    heraldryData hr1 = godEquipSys.Ins.query_equip_owe_heraldry(r1);
                    heraldryData hr2 = godEquipSys.Ins.query_equip_owe_heraldry(r2);
                    int hd1 = hr1.id;
                    int hd2 = hr2.id;
                    nRet = hd1 - hd2;
                    if (nRet == 0)
                    {
                        nRet = r2.quality - r1.quality;
                    }
                    return nRet;
                }
            );
            List<UIShowItem_> LItem = new List<UIShowItem_>();
            for (index = 0; index < tempList.Count; index++)
            {
                int iQuality = tempList[index].quality;
                string strName = tempList[index].name;
                //查找
                int iIdx = FindIdInList(LItem, strName, iQuality);
                if (iIdx == -1)
                {
                    UIShowItem_ thisItem = new UIShowItem_();
                    thisItem.name = strName;
                    thisItem.quality = iQuality;
                    thisItem.Num = 1;
                    LItem.Add(thisItem);
                }
                else
                {
                    UIShowItem_ thisItem = LItem[iIdx];
                    thisItem.Num++;
                    LItem[iIdx] = thisItem;
                }
            }
            for (index = 0; index < LItem.Count; index++)
            {
                string itemcol = UIStringMag.inst.UI_QualityFrontColor[LItem[index].quality - 1];
                ShowMsg = ShowMsg + itemcol + LItem[index].name +
                     "[-]x" + LItem[index].Num + "\n";
            }
            LItem.Clear();
        }

        if (thisreward.repute > 0)
        {
            itemResourcesData item = itemDataDB.Ins.getItemResource((int)itemtype_key.REPUTE);
            string itemcol = UIStringMag.inst.UI_QualityFrontColor[item.quality - 1];
            ShowMsg = ShowMsg + itemcol + item.name +
                 "[-]x" + thisreward.repute.ToString() + "\n";
        }
        if (thisreward.merit > 0)
        {
            itemResourcesData item = itemDataDB.Ins.getItemResource((int)itemtype_key.MERIT);
            string itemcol = UIStringMag.inst.UI_QualityFrontColor[item.quality - 1];
            ShowMsg = ShowMsg + itemcol + item.name +
                 "[-]x" + thisreward.merit.ToString() + "\n";
        }

        // Items and resource items are not merged, so each entry becomes its own line.
        if (thisreward.itemList.Count > 0)
        {
            List<itemPackObj<itemBase>> tempList = thisreward.itemList;
            for (index = 0; index < tempList.Count; index++)
            {
                int quaid = tempList[index].item_data.itemRef.quality;
                string itemcol = UIStringMag.inst.UI_QualityFrontColor[quaid - 1];
                ShowMsg = ShowMsg + itemcol + tempList[index].item_data.itemRef.name +
                    "[-]x" + tempList[index].count.ToString() + "\n";
            }
        }
        if (thisreward.itemResourceList.Count > 0)
        {
            List<itemPackObj<itemResourcesData>> tempList = thisreward.itemResourceList;
            for (index = 0; index < tempList.Count; index++)
            {
                int quaid = tempList[index].item_data.quality;
                string itemcol = UIStringMag.inst.UI_QualityFrontColor[quaid - 1];
                ShowMsg = ShowMsg + itemcol + tempList[index].item_data.name +
                    "[-]x" + tempList[index].count.ToString() + "\n";
            }
        }

        return ShowMsg;
    }

    /// <summary>
    /// 列表里搜索
    /// </summary>
    /// <param name="thisdata"></param>
    /// <param name="name"></param>
    /// <param name="quality"></param>
    /// <returns></returns>
    int FindIdInList(List<UIShowItem_> thisdata, string name, int quality)
    {
        // Returns the index of the first entry matching both name and quality. It returns -1 when
        // none matches or the list is null.
        int ID = -1;
        if (thisdata != null)
        {
            for (int i = 0; i < thisdata.Count; i++)
            {
                if (thisdata[i].name == name)
                {
                    if (thisdata[i].quality == quality)
                    {
                        ID = i;
                        break;
                    }
                }
            }
        }
        return ID;
    }
    /// <summary>
    /// 是否检测判断受限数组与队伍是否冲突
    /// </summary>
    /// <param name="babys_Type"></param>
    /// <param name="TempBabys"></param>
    /// <returns></returns>
    public bool CheckFightBaby(List<int> babys_Type, List<normalRoleBase> TempBabys)
    {
        // Builds the text listing allowed races for the warning. Only the five named races add
        // text, so a wildcard entry such as 100 adds nothing.
        string balStr = string.Empty;
        for (int i = 0; i < babys_Type.Count; i++)
        {
            if (babys_Type[i] == (int)baby_propEnum.HUMAN)
            {
                balStr += UIStringMag.inst.UI_RoleRace_to_des[(int)baby_propEnum.HUMAN];
            }
            else if (babys_Type[i] == (int)baby_propEnum.FURRY)
            {
                balStr += UIStringMag.inst.UI_RoleRace_to_des[(int)baby_propEnum.FURRY];
            }
            else if (babys_Type[i] == (int)baby_propEnum.MACHANICS)
            {
                balStr += UIStringMag.inst.UI_RoleRace_to_des[(int)baby_propEnum.MACHANICS];
            }
            else if (babys_Type[i] == (int)baby_propEnum.DRAGON)
            {
                balStr += UIStringMag.inst.UI_RoleRace_to_des[(int)baby_propEnum.DRAGON];
            }
            else if (babys_Type[i] == (int)baby_propEnum.DARK)
            {
                balStr += UIStringMag.inst.UI_RoleRace_to_des[(int)baby_propEnum.DARK];
            }
        }
        //判断队伍中有无限制种族
        for (int i = 0; i < TempBabys.Count; i++)
        {
            if (TempBabys[i] != null && TempBabys[i] != dotaClient.Ins.theMe)
            {
                bool raceAllowed = babys_Type.Count == 0;
                for (int j = 0; j < babys_Type.Count; j++)
                {
                    if (TempBabys[i].prop.race == babys_Type[j] || babys_Type[j] == 100)
                    {
                        raceAllowed = true;
                        break;
                    }
                }
                if (!raceAllowed)
                {
                    string thisStr = string.Format(UIStringMag.inst.SLRaceLimit, balStr);
                    NoticeMsg.Ins.CallNoticeMsg1Prefab(thisStr);
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// 1 means the shop badge is pending and 0 means it is not. The value is mirrored in the
    /// per-player cache file.
    /// </summary>
    public int showDuiduandian = 0;
    public Texture2D texture;
    public GameObject CameRoot;
    /// <summary>
    /// Combined as temporaryCachePath/uuid//SomeLog.txt, which places the file inside the
    /// per-player directory that ReadDuihuanLogData creates.
    /// </summary>
    string SomeLogName  = "//SomeLog.txt";
    GameObject NoticeDuihuan;
    /// <summary>
    /// On first run it creates the player directory, writes "1" and sets the flag. On later runs it
    /// parses the stored text, which this class only ever writes as "0" or "1".
    /// </summary>
    void ReadDuihuanLogData()
    {
        string thisStr = dotaClient.Ins.get_player_uuid();
        string APath = Application.temporaryCachePath + "/" + thisStr + SomeLogName;
        if (!File.Exists(APath))
        {
            //创建文件
            string sPath = Application.temporaryCachePath + "/" + thisStr;
            if (!Directory.Exists(sPath))
            {
                Directory.CreateDirectory(sPath);
            }
            File.WriteAllText(APath, "1");// 创建文件写1
            showDuiduandian = 1;
            return;
        }
        else
        {
            string Numstr = File.ReadAllText(APath);
            showDuiduandian = int.Parse(Numstr);
        }
    }
    
    /// <summary>
    /// Clears the pending shop badge and writes "0" so that it stays cleared on the next start.
    /// </summary>
    public void CB_OpenMall()
    {
        if(showDuiduandian == 1)
        {
            showDuiduandian = 0;
            if (NoticeDuihuan != null)
            {
                NoticeDuihuan.SetActive(false);
                Destroy(NoticeDuihuan);
            }
            string thisStr = dotaClient.Ins.get_player_uuid();
            string APath = Application.temporaryCachePath + "/" + thisStr + SomeLogName;
            File.WriteAllText(APath, "0");
        }
    }
	public void CB_OpenHuodong()
	{
        // Opens the URL configured in configVerifyMgr in WebView and logs it first.
        string thisUrl = configVerifyMgr.Ins.huodong_url;
        Debug.Log("OpenURL@"+ thisUrl);
        WebView.Instance.OpenUrl(thisUrl);
	}
    public void CB_OpenUnion()
    {
        // The join window and the member window are created only once, as children of UnionFahter,
        // and cached on PopInformationWindow. Exactly one of them is then shown, chosen by whether
        // the player has joined a union. Below join_lvl, a message made of the level and a suffix
        // string is shown instead.
        unionCfg thiscfg =configDB.Ins.getConfig(ConfigType.UNION_CFG) as unionCfg;
        if (dotaClient.Ins.theMe.lvl >= thiscfg.join_lvl)
        {
            if (PopInformationWindow.ins.UnionJoinMsg == null)
            {
                GameObject GJion = Instantiate(PopInformationWindow.ins.unionjoinPrefab) as GameObject;
                PopInformationWindow.ins.UnionJoinMsg = GJion;
                GJion.transform.parent = PopInformationWindow.ins.UnionFahter.transform;
                GJion.transform.localPosition = Vector3.zero;
                GJion.transform.localScale = Vector3.one;
            }
            if (PopInformationWindow.ins.HaveUnionMsg == null)
            {
                GameObject GHave = Instantiate(PopInformationWindow.ins.HaveunionPrefabe) as GameObject;
                PopInformationWindow.ins.HaveUnionMsg = GHave;
                GHave.transform.parent = PopInformationWindow.ins.UnionFahter.transform;
                GHave.transform.localPosition = Vector3.zero;
                GHave.transform.localScale = Vector3.one;
            }

            PopInformationWindow.ins.UnionFahter.SetActive(true);                               //打开保护节点
            if (!unionSys.Ins.theUinion.is_join)
            {

                PopInformationWindow.ins.UnionJoinMsg.SetActive(true);
                PopInformationWindow.ins.UnionJoinMsg.GetComponent<lgUnionMsg>().InitUnion();       //打开列表
                PopInformationWindow.ins.HaveUnionMsg.SetActive(false);
            }
            else
            {
                PopInformationWindow.ins.HaveUnionMsg.SetActive(true);
                PopInformationWindow.ins.HaveUnionMsg.GetComponent<lgHaveUnionMsg>().InitNow_Union();
                PopInformationWindow.ins.UnionJoinMsg.SetActive(false);
            }
        }
        else
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab(thiscfg.join_lvl.ToString() + UIStringMag.inst.s_jikaifang);
        }
    }
}
