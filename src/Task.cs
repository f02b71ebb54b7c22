/*
 * Builds the daily-task panel and one hero stat card. UITaskMag.UpdateItems reads
 * rewardMgr.Ins.list_daily and creates one TaskEvent row per task from a prefab: finished but
 * unclaimed tasks first, then unfinished ones, then claimed ones. Each row gets a btTaskEvent on
 * its buttons, and a click sends an id back to UITaskMag.CallFunc. CallFunc matches that id
 * against each row's current id and sends a free or paid claim request; the callback marks the
 * claimed row and lays the grid out again. UITaskRefresh pays for a new task list and rebuilds the
 * rows when the server answers. lgSunmonHeroSInfo is separate and writes a role's stats into its
 * labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using JSONObject = System.Collections.Generic.IDictionary<string, System.Object>;

/// <summary>
/// 属性显示类
/// </summary>
public class lgSunmonHeroSInfo : MonoBehaviour
{
    public UISprite roleType = null;
    public UILabel Name = null;
    public UILabel Level = null;
    public UILabel HP = null;
    public UILabel Gongji = null;
    public UILabel Fashu = null;
    public UILabel Wufang = null;
    public UILabel Mofang = null;

    /// <summary>
    /// 更新属性显示数据
    /// </summary>
    public void SetShowRole(normalRoleBase Role)
    {
        // Each widget is optional: Unity's bool test on a UnityEngine.Object is false when the
        // reference is unassigned or destroyed, so a prefab without that widget is skipped rather
        // than throwing.
        if (roleType)
        {
            int type = Role.prop.hero_career;
            // hero_career is used directly as an index into hero_type_spirite, and the sprite of
            // that name is looked up in the "UI_Icon_Character" atlas, so the career value must be
            // a valid index into that table.
            string roleTypeName = theMeInfo.hero_type_spirite[type];
            UIAtlas readyAtlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Character");
            this.roleType.atlas = readyAtlas;
            this.roleType.spriteName = roleTypeName;
        }
        if (Level)
        {
            // The level is shown after the UI_DU_NeedLv prefix string, for example the prefix
            // followed by "12" for a level-12 role.
            Level.text = UIStringMag.inst.UI_DU_NeedLv + Role.lvl.ToString();
        }
        if (HP)
        {
            // "f0" formats with no decimals and rounds, so a life of 1234.6 shows as "1235"; the
            // four labels below use the same format.
            HP.text = Role.prop.life.ToString("f0");
        }
        if (Gongji)
        {
            Gongji.text = Role.prop.normalAttack.ToString("f0");
        }
        if (Fashu)
        {
            Fashu.text = Role.prop.skillAttack.ToString("f0");
        }
        if (Wufang)
        {
            Wufang.text = Role.prop.phyDefense.ToString("f0");
        }
        if (Mofang)
        {
            Mofang.text = Role.prop.magicDefense.ToString("f0");
        }
        if (Name)
        {
            // The name is wrapped in a quality colour prefix and UI_ColorEnd; quality is 1-based,
            // so quality 3 uses UI_QualityFrontColor[2], and a quality of 0 would index -1 and
            // throw.
            Name.text = UIStringMag.inst.UI_QualityFrontColor[Role.prop.quality - 1] + Role.prop.Name + UIStringMag.inst.UI_ColorEnd;
        }
    }
}

/// <summary>
/// 任务管理类
/// </summary>
public class TaskEvent : MonoBehaviour
{
    //任务名字标签
    public UILabel LabelTitle = null;
    //任务奖励标签
    public UILabel LabelAward = null;
    //进度条
    public UISlider Processbar = null;
    //进度条上文字
    public UILabel ProcessbarTextMax = null;
    public UILabel ProcessbarTextCur = null;
    //地图任务的图标
    public UISprite MapIcon = null;
    public UISprite MapIconBG = null;
    public UISprite MapIconFG = null;
    //按钮上的文字
    public UILabel ButtonLabel = null;
    //按钮背景
    public UISlicedSprite ButtonBG = null;
    /// <summary>
    /// Button[0] gets the free-claim click, and Button[2] gets the paid click and is shown only
    /// while the task is unfinished. Button[1] is only ever switched off by this class.
    /// </summary>
    public GameObject[] Button = null;
    //消耗魔石激活任务的按键ID
    private int ButtonNeedMoneyClickId;
    //直接激活任务的按键ID
    private int ButtonClickId;
    //是否需要消耗魔石激活
    private int nIsNeedMoney;
    //网络ID
    private int nButtonNetID;
    //UUID
    private int nButtonUUID;
    //是否有足量的魔石可以使用
    private bool bIsNoEnoughMoney = false;
    //消耗的魔石数量
    private int nCostMoney = 0;
    /// <summary>
    /// Grey copy of a button atlas, made on first need. Rows are set up right after Instantiate,
    /// before Start has run, so SetButton and IsGetDailyReward build it lazily when it is still
    /// null.
    /// </summary>
    private UIAtlas GrayAtlas = null;
    //是否已经获奖
    private bool GetReward = false;
    public UILabel IsGetReward = null;
    public UISprite IsGetRewardBg = null;
    public GameObject GetRewardButton = null;
    public UILabel[] TaskEvents = null;
    //字符串拼接
    private string sRewardText = string.Empty;

    /// <summary>
    /// Guards InitLanguage so the localized captions are written once per row.
    /// </summary>
    private bool Init_L = false;
    void InitLanguage()
    {
        // Caption i is looked up under the key "TaskEvents" plus its 1-based position, so three
        // labels use "TaskEvents1" to "TaskEvents3".
        for (int i = 0; i < TaskEvents.Length; i++)
        {
            TaskEvents[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("TaskEvents" + (i + 1));
        }
        Init_L = true;
    }

    /// <summary>
    /// Awake runs inside Instantiate, so captions are already set by the time UpdateItems fills in
    /// the rest of the row.
    /// </summary>
    void Awake()
    {
        if (!Init_L)
        {
            InitLanguage();
        }
    }
    /// <summary>
    /// Runs later than UpdateItems' setup calls, before the row's first Update; the buttons hidden
    /// here are switched on again each frame by Update as the row state requires.
    /// </summary>
    void Start()
    {
        Button[0].SetActive(false);
        Button[1].SetActive(false);
        GrayAtlas = lgAtlasMag.transGrayAtlas(ButtonBG.atlas);
    }

    void Update()
    {
        // Re-applies button visibility every frame from two flags. nIsNeedMoney comes from
        // SetProcessBar (0 done, 1 not done), and GetReward comes from IsGetDailyReward. The
        // claimed branch wins once GetReward is set, whatever the progress.
        if (nIsNeedMoney == 0 && GetReward == false)
        {
            GetRewardButton.SetActive(false);
            Button[0].SetActive(true);
            Button[1].SetActive(false);
            Button[2].SetActive(false);

        }
        else if (nIsNeedMoney == 1 && GetReward == false)
        {
            GetRewardButton.SetActive(false);
            Button[0].SetActive(false);
        }
        else if (GetReward == true)
        {
            Button[0].SetActive(false);
            GetRewardButton.SetActive(true);
        }
    }

    //设置Title
    public void SetTitle(string sTitle)
    {
        LabelTitle.text = sTitle;
    }

    //设置奖励
    public void SetAward(rewardContent Reward)
    {
        // Appends one part per non-zero reward field to sRewardText, in a fixed order: currencies,
        // stamina, item list, resource items, hero, god equipment, soul list. Parts are joined by
        // a full-width comma. The text is not cleared first, so a second call appends onto the
        // first. Example: coin 100 and exp 50 give "<coin> x100，<exp> x50".
        if (Reward.coin > 0)
        {
            if (sRewardText == string.Empty)
            {
                sRewardText += UIStringMag.inst.coin + " x" + Reward.coin;
            }
            else
            {
                sRewardText += "，" + UIStringMag.inst.coin + " x" + Reward.coin;
            }
        }
        if (Reward.merit > 0)
        {
            if (sRewardText == string.Empty)
            {
                sRewardText += UIStringMag.inst.merit + " x" + Reward.merit;
            }
            else
            {
                sRewardText += "，" + UIStringMag.inst.merit + " x" + Reward.merit;
            }
        }
        if (Reward.repute > 0)
        {
            if (sRewardText == string.Empty)
            {
                sRewardText += UIStringMag.inst.repute + " x" + Reward.repute;
            }
            else
            {
                sRewardText += "，" + UIStringMag.inst.repute + " x" + Reward.repute;
            }
        }
        if (Reward.exp > 0)
        {
            if (sRewardText == string.Empty)
            {
                sRewardText += UIStringMag.inst.exp + " x" + Reward.exp;
            }
            else
            {
                sRewardText += "，" + UIStringMag.inst.exp + " x" + Reward.exp;
            }
        }
        if (Reward.diamand > 0)
        {
            if (sRewardText == string.Empty)
            {
                sRewardText += UIStringMag.inst.diamand + " x" + Reward.diamand;
            }
            else
            {
                sRewardText += "，" + UIStringMag.inst.diamand + " x" + Reward.diamand;
            }
        }
        if (Reward.soul > 0)
        {
            if (sRewardText == string.Empty)
            {
                sRewardText += UIStringMag.inst.soul + " x" + Reward.soul;
            }
            else
            {
                sRewardText += "，" + UIStringMag.inst.soul + " x" + Reward.soul;
            }
        }
        if (Reward.sta > 0)
        {
            if(sRewardText == string.Empty)
            {
                sRewardText += UIStringMag.inst.sta + " x" + Reward.sta;
            }
            else
            {
                sRewardText += "，" + UIStringMag.inst.sta + " x" + Reward.sta;
            }
        }
        if (Reward.itemList.Count > 0)
        {
            for (int i = 0; i < Reward.itemList.Count; i++)
            {
                // Item quality is 1-based and picks a colour prefix at index quality - 1; the item
                // name is wrapped in that colour and followed by " x" and the count.
                int nQuality = Reward.itemList[i].item_data.itemRef.quality;

                if (sRewardText == string.Empty)
                {
                    sRewardText += UIStringMag.inst.UI_QualityFrontColor[nQuality - 1] + Reward.itemList[i].item_data.itemRef.name + UIStringMag.inst.UI_ColorEnd + " x" + Reward.itemList[i].count;
                }
                else
                {
                    sRewardText += "，" + UIStringMag.inst.UI_QualityFrontColor[nQuality - 1] + Reward.itemList[i].item_data.itemRef.name + UIStringMag.inst.UI_ColorEnd + " x" + Reward.itemList[i].count;
                }
            }
        }
        if (Reward.itemResourceList.Count > 0)
        {
            for (int i = 0; i < Reward.itemResourceList.Count; i++)
            {
                int nQuality = Reward.itemResourceList[i].item_data.quality;

                if (sRewardText == string.Empty)
                {
                    sRewardText += UIStringMag.inst.UI_QualityFrontColor[nQuality - 1] + Reward.itemResourceList[i].item_data.name + UIStringMag.inst.UI_ColorEnd + " x" + Reward.itemResourceList[i].count;
                }
                else
                {
                    sRewardText += "，" + UIStringMag.inst.UI_QualityFrontColor[nQuality - 1] + Reward.itemResourceList[i].item_data.name + UIStringMag.inst.UI_ColorEnd + " x" + Reward.itemResourceList[i].count;
                }
            }
        }
        // A hero reward shows its nickname and " Lv." plus its level instead of a count.
        if (Reward.thisBaby != null)
        {
            int nQuality = Reward.thisBaby.prop.quality;

            if (sRewardText == string.Empty)
            {
                sRewardText += UIStringMag.inst.UI_QualityFrontColor[nQuality - 1] + Reward.thisBaby.nickName + UIStringMag.inst.UI_ColorEnd + " Lv." + Reward.thisBaby.lvl;
            }
            else
            {
                sRewardText += "，" + UIStringMag.inst.UI_QualityFrontColor[nQuality - 1] + Reward.thisBaby.nickName + UIStringMag.inst.UI_ColorEnd + " Lv." + Reward.thisBaby.lvl;
            }
        }
        // A god equipment reward shows only its coloured name, with no count.
        if (Reward.thisGodEquip != null)
        {
            int nquality = Reward.thisGodEquip.quality;

            if (sRewardText == string.Empty)
            {
                sRewardText += UIStringMag.inst.UI_QualityFrontColor[nquality - 1] + Reward.thisGodEquip.name + UIStringMag.inst.UI_ColorEnd;
            }
            else
            {
                sRewardText += "，" + UIStringMag.inst.UI_QualityFrontColor[nquality - 1] + Reward.thisGodEquip.name + UIStringMag.inst.UI_ColorEnd;
            }
        }
        if (Reward.list_soul.Count > 0)
        {
            for (int i = 0; i < Reward.list_soul.Count; i++)
            {
                int nequality = Reward.list_soul[i].item_data.quality;
                if (sRewardText == string.Empty)
                {
                    sRewardText += UIStringMag.inst.UI_QualityFrontColor[nequality - 1] + Reward.list_soul[i].item_data.name + UIStringMag.inst.UI_ColorEnd + " x" + Reward.list_soul[i].count;
                }
                else
                {
                    sRewardText += "，" + UIStringMag.inst.UI_QualityFrontColor[nequality - 1] + Reward.list_soul[i].item_data.name + UIStringMag.inst.UI_ColorEnd + " x" + Reward.list_soul[i].count;
                }
            }
        }
        // The same text is reused later by CallGetTaskNotice for the claim notice.
        LabelAward.text = sRewardText;
    }

    //设置进度条
    public void SetProcessBar(int fCurrent, int fMax)
    {
        // Both operands are cast to float so the slider gets a fraction, for example 3 of 5 gives
        // 0.6; with fMax 0, float division yields NaN or infinity instead of throwing.
        Processbar.sliderValue = (float)fCurrent / (float)fMax;
        ProcessbarTextMax.text = fMax.ToString();
        ProcessbarTextCur.text = fCurrent + " / " + fMax;
        // Only exact equality counts as done. This flag decides which id GetButtonClickId returns
        // and which claim request CallFunc sends.
        if (fCurrent == fMax)
        {
            nIsNeedMoney = 0;
            Button[2].SetActive(false);
        }
        else
        {
            nIsNeedMoney = 1;
            Button[2].SetActive(true);
        }
    }

    //设置按键逻辑
    public void SetButton(UITaskMag logic, int nClickId, int nCost)
    {
        // Plain ids (<1000) attach a click handler to Button[0]; the +1000 id records the cost and
        // id for the paid path and attaches its handler to Button[2], the button an unfinished task shows.
        if (nClickId < 1000)
        {
            btTaskEvent tempButtonBTC = Button[0].AddComponent<btTaskEvent>();
            tempButtonBTC.nClickId = nClickId;
            tempButtonBTC.TaskLogic = logic;
            ButtonClickId = nClickId;
        }

        if (nClickId >= 1000)
        {
            nCostMoney = nCost;
            ButtonNeedMoneyClickId = nClickId;
            btTaskEvent tempButtonMoney = Button[2].AddComponent<btTaskEvent>();
            tempButtonMoney.nClickId = nClickId;
            tempButtonMoney.TaskLogic = logic;
            // The paid path shows ButtonBG in the grey atlas; the fallback branch builds the grey
            // atlas first, because a freshly instantiated row has not run Start yet.
            if (GrayAtlas != null)
            {
                ButtonBG.atlas = GrayAtlas;
            }
            else
            {
                GrayAtlas = lgAtlasMag.transGrayAtlas(ButtonBG.atlas);
                ButtonBG.atlas = GrayAtlas;
            }

        }
    }

    //是否已经领取完成
    public void IsGetDailyReward()
    {
        // Both click ids become -1, so later ids from CallFunc or DeleteItem (0 or more) never
        // match this row again; Update switches to the claimed button layout.
        GetReward = true;
        ButtonClickId = -1;
        ButtonNeedMoneyClickId = -1;

        if (GrayAtlas != null)
        {
            IsGetRewardBg.atlas = GrayAtlas;
            // Both branches disable Button[0]'s BoxCollider, which stops it receiving clicks; they
            // differ only in whether the grey atlas must be built first.
            Button[0].GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            GrayAtlas = lgAtlasMag.transGrayAtlas(IsGetRewardBg.atlas);
            IsGetRewardBg.atlas = GrayAtlas;
            Button[0].GetComponent<BoxCollider>().enabled = false;
        }
        
    }

    public void SetMapIcon(string icon_atlas, string icon_spriteName)
    {
        UIAtlas MapIconAtlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
        string MapIconSpriteName = icon_spriteName;
        MapIcon.atlas = MapIconAtlas;
        MapIcon.spriteName = MapIconSpriteName;
    }

    /// <summary>
    /// Picks the icon frame and background from the reward. Later checks overwrite the quality set
    /// by earlier ones, so the precedence is: soul list, then god equipment, then hero, then item
    /// list, then resource items, then the default of 1.
    /// </summary>
    public void SetMapQuality(rewardContent Reward)
    {
        bool IsHaveBaby = false;
        bool IsHaveSoul = false;
        int itemQuality = 1;
        if (Reward.itemResourceList.Count > 0)
        {
            itemQuality = Reward.itemResourceList[0].item_data.quality;
        }
        if (Reward.itemList.Count > 0)
        {
            // Item id 1092 is given quality 1 instead of its own quality.
            if (Reward.itemList[0].item_data.itemRef.id == 1092)
            {
                itemQuality = 1;
            }
            else
            {
                itemQuality = Reward.itemList[0].item_data.itemRef.quality;
            }

        }
        if (Reward.thisBaby != null)//有英雄
        {
            IsHaveBaby = true;
            itemQuality = Reward.thisBaby.prop.quality;
        }
        if (Reward.thisGodEquip != null)
        {
            itemQuality = Reward.thisGodEquip.quality;
        }
        // A soul reward sets its own flag, which chooses the soul tables below, and its quality
        // takes precedence over all others.
        if (Reward.list_soul.Count > 0)
        {
            IsHaveSoul = true;
            itemQuality = Reward.list_soul[0].item_data.quality;
        }

        string BottomAtlasName = string.Empty;//选择图集
        string BottomSpriteName = string.Empty;//选择图片
        string FrontAtlasName = string.Empty;
        string FrontSpriteName = string.Empty;

        // Index 0 of each quality table holds the atlas name, and the quality indexes the sprite,
        // so quality 4 uses entry 4. If a reward has both a hero and a soul, no branch runs and
        // the four names stay empty.
        if (IsHaveBaby && !IsHaveSoul)//有英雄//无灵力
        {
            BottomAtlasName = equipDefine.HeroQuality_Head_Bottom[0];
            BottomSpriteName = equipDefine.HeroQuality_Head_Bottom[itemQuality];
            FrontAtlasName = equipDefine.HeroQuality_Head_Edge[0];
            FrontSpriteName = equipDefine.HeroQuality_Head_Edge[itemQuality];

        }
        else if (!IsHaveBaby && !IsHaveSoul)//无英雄// 无灵力
        {
            BottomAtlasName = equipDefine.InventoryQuality_Head_Bottom[0];
            BottomSpriteName = equipDefine.InventoryQuality_Head_Bottom[itemQuality];
            FrontAtlasName = equipDefine.InventoryQuality_Head_Edge[0];
            FrontSpriteName = equipDefine.InventoryQuality_Head_Edge[itemQuality];
        }
        else if (!IsHaveBaby && IsHaveSoul)//无英雄// 有灵力
        {
            BottomAtlasName = equipDefine.SoulQuality_Head_Bottom[0];
            BottomSpriteName = equipDefine.SoulQuality_Head_Bottom[itemQuality];
            FrontAtlasName = equipDefine.SoulQuality_Head_Edge[0];
            FrontSpriteName = equipDefine.SoulQuality_Head_Edge[itemQuality];
        }

        // The background and foreground sprites are set from the names chosen above, each through
        // its own atlas lookup.
        UIAtlas BottomMapIconAtlas = lgAtlasMag.inst.GetThisAtlas(BottomAtlasName);
        string MapIconBGSpritename = BottomSpriteName;
        MapIconBG.atlas = BottomMapIconAtlas;
        MapIconBG.spriteName = MapIconBGSpritename;

        UIAtlas FrontMapIconAtlas = lgAtlasMag.inst.GetThisAtlas(FrontAtlasName);
        string MapIconFGSpritename = FrontSpriteName;
        MapIconFG.atlas = FrontMapIconAtlas;
        MapIconFG.spriteName = MapIconFGSpritename;
    }

    /// <summary>
    /// Returns the id CallFunc must match. A finished row answers with its plain index i, and an
    /// unfinished row with i + 1000. So a click from Button[0] only acts on finished rows, and a
    /// click from Button[2] only on unfinished ones.
    /// </summary>
    public int GetButtonClickId()
    {
        if (nIsNeedMoney == 0)
        {
            return ButtonClickId;
        }
        else
        {
            return ButtonNeedMoneyClickId;
        }
    }

    public void SetButtonNetID(int NetID)
    {
        nButtonNetID = NetID;
    }

    public void SetButtonUUID(int NetUUID)
    {
        nButtonUUID = NetUUID;
    }

    public int GetButtonNetID()
    {
        return nButtonNetID;
    }

    public int GetButtonUUID()
    {
        return nButtonUUID;
    }

    //获取是否需要消耗魔石
    public int GetButtonState()
    {
        return nIsNeedMoney;
    }

    public bool GetIsNoEnoughMoney()
    {
        return bIsNoEnoughMoney;
    }

    public void CallGetTaskNotice()
    {
        // The collected reward text is passed as the only argument of the "CF6" notice.
        string[] aStrings = { string.Empty };
        aStrings[0] = sRewardText;
        NoticeMsg.Ins.CallNoticeMsg2Prefab("CF6", aStrings);
    }
}

/// <summary>
/// 任务显示管理类
/// </summary>
public class UITaskMag : MonoBehaviour
{
    /// <summary>
    /// Single live instance, set in Awake and cleared in OnDestroy; Ins returns null before Awake
    /// and after destruction.
    /// </summary>
    private static UITaskMag _ins = null;
    public static UITaskMag Ins
    {
        get
        {
            return _ins;
        }
    }

    public GameObject TaskList = null;
    public GameObject TaskButtonPreb = null;
    public GameObject Refresh_Panel = null;

    //队列
    List<GameObject> TaskButtonList = new List<GameObject>();

    //是否打开
    private bool bIsOpen = false;

    //当前点击的按钮
    private int nOnClickButtonID = -1;

    public UIScrollBar Bar = null;

    /// <summary>
    /// Drops the row references and the static instance, so nothing keeps a destroyed panel
    /// reachable through Ins.
    /// </summary>
    public void OnDestroy()
    {
        if (TaskButtonList != null)
        {
            TaskButtonList.Clear();
        }
        
        _ins = null;
    }

    void Awake()
    {
        _ins = this;
    }

    //任务奖励不需要消耗魔石回掉
    public void GetDailyTaskAwardNotForMoneyCallBack(int nCode, IDictionary netMsg, packItem pack)
    {
        // Code 0 plays the success sound and marks the clicked row as claimed; codes 1 to 3 show
        // their notices. Code 2 also marks the row as claimed, like success.
        if (nCode == 0)
        {
            SoundMag.Ins.Play("DUI10",false,PlayType.PT_Effect);
            DeleteItem(nOnClickButtonID);
        }
        else
        {
            if (nCode == 1)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("RC1");
            }
            else if (nCode == 2)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("RC2");
                DeleteItem(nOnClickButtonID);
            }
            else if (nCode == 3)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("RC3");
            }
            Debug.Log("Net Error Msg:" + nCode);
        }
        // The clicked id is reset and the loading overlay stopped on every outcome, success or
        // error.
        nOnClickButtonID = -1;
        Loading.Ins.StopLoading();
    }

    //任务奖励需要消耗魔石回掉
    public void GetDailyTaskAwardForMoneyCallBack(int nCode, IDictionary netMsg, packItem pack)
    {
        // Paid-claim callback: success marks the row claimed, while codes 1 and 2 only show a
        // notice and leave the row as it was.
        if (nCode == 0)
        {
            SoundMag.Ins.Play("DUI9",false,PlayType.PT_Effect);
            DeleteItem(nOnClickButtonID);
        }
        else
        {
            if (nCode == 1)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("RC6");
            }
            else if (nCode == 2)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("RC2");
            }
            Debug.Log("Net Error Msg:" + nCode);
        }

        nOnClickButtonID = -1;
        Loading.Ins.StopLoading();
    }

    void Start()
    {
    }

    //每个button上都有，通过ID判断是哪个button。
    public void CallFunc(int nClickId)
    {
        Debug.Log("Item click" + nClickId);
        // Every row is checked without breaking early. Each id belongs to one row, since it is
        // that task's list index, plus 1000 on the paid path.
        for (int i = 0; i < TaskButtonList.Count; i++)
        {
            if (TaskButtonList[i].GetComponent<TaskEvent>().GetButtonClickId() == nClickId)
            {
                // State 0 (progress reached) sends the free claim with the row's task id and uuid;
                // any other state sends the paid completion request.
                if (TaskButtonList[i].GetComponent<TaskEvent>().GetButtonState() 
                    == 0)
                {
                    nOnClickButtonID = nClickId;
                    Loading.Ins.StartLoading();
                    rewardMgr.Ins.get_daily_prize(
                              TaskButtonList[i].GetComponent<TaskEvent>().GetButtonNetID(),
                              TaskButtonList[i].GetComponent<TaskEvent>().GetButtonUUID(), 
                              GetDailyTaskAwardNotForMoneyCallBack);
                }
                else if (!TaskButtonList[i].GetComponent<TaskEvent>().GetIsNoEnoughMoney())
                {
                    // The id is stored before the request so the callback can find the same row
                    // through DeleteItem.
                    nOnClickButtonID = nClickId;
                    Loading.Ins.StartLoading();
                        rewardMgr.Ins.cost_complete_daily_reward(
                              TaskButtonList[i].GetComponent<TaskEvent>().GetButtonNetID(),
                              TaskButtonList[i].GetComponent<TaskEvent>().GetButtonUUID(),
                              GetDailyTaskAwardForMoneyCallBack);
    
                }
            }
        }
    }

    //取得完任务奖励以后要删除相关的button
    private void DeleteItem(int nClickId)
    {
        // Marks the row rather than destroying it. It shows the reward notice, locks the row
        // through IsGetDailyReward, and keeps it in TaskButtonList.
        for (int i = 0; i < TaskButtonList.Count; i++)
        {
            if (TaskButtonList[i].GetComponent<TaskEvent>().GetButtonClickId() == nClickId)
            {
                TaskButtonList[i].GetComponent<TaskEvent>().CallGetTaskNotice();
                TaskButtonList[i].GetComponent<TaskEvent>().IsGetDailyReward();
                // Setting the parent to null and back to TaskList makes the row the last child of
                // TaskList, so the grid layout below places it after the others.
                TaskButtonList[i].transform.parent = null;
                TaskButtonList[i].transform.parent = TaskList.transform;

            }
        }
        // Asks the UIGrid to lay out its children again, so the moved row takes its new place.
        TaskList.GetComponent<UIGrid>().repositionNow = true;
    }

    public void ClearItem()
    {
        // Rows are deactivated and unparented before Destroy because Destroy only takes effect at
        // the end of the frame; without this, a grid reposition in the same frame would still lay
        // them out.
        for (int i = 0; i < TaskButtonList.Count; i++)
        {
            TaskButtonList[i].SetActive(false);
            TaskButtonList[i].transform.parent = null;
            Destroy(TaskButtonList[i],0f);
        }
        TaskButtonList.Clear();
    }

    //用于统一参考
    public int WordTimeSeconds()
    {
        // WorldTime is taken as whole seconds since 1970-01-01. Appending seven zeros to its
        // digits multiplies by 10^7, which turns seconds into .NET ticks of 100 ns.
        string worldTime = dailyLog.Ins.WorldTime.ToString();
        DateTime time = System.TimeZone.CurrentTimeZone.ToLocalTime(
            new DateTime(1970, 1, 1, 0, 0, 0, 0));
        // long.Parse throws a FormatException if WorldTime's text is not plain digits.
        long ticks = long.Parse(worldTime + "0000000");
        var ts = new TimeSpan(ticks);
        DateTime finalTime = time.Add(ts);
        // Returns seconds since local midnight, for example 14:00:00 gives 14*3600 = 50400, and
        // 20:00:00 gives 72000.
        return finalTime.Hour * 3600 + finalTime.Minute * 60 + finalTime.Second;
    }

    //刷新任务button
    public void UpdateItems()
    {
        // Without a TaskList nothing is cleared or built.
        if (TaskList)
        {
            // Rows are rebuilt in three passes, and their creation order sets the grid order:
            // unclaimed finished tasks, then unfinished tasks, then claimed tasks. A task whose
            // progress is above required and not yet claimed matches none of the passes and gets
            // no row.
            ClearItem();
            int nWordTimeSeconds = WordTimeSeconds();

            // The list index i is each row's click id, so the ids stay valid only while list_daily
            // keeps its order until the next rebuild.
            for (int i = 0; i < rewardMgr.Ins.list_daily.Count; i++)
            {
                if (rewardMgr.Ins.list_daily[i].curProgress == 
                    rewardMgr.Ins.list_daily[i].refData.required && 
                    rewardMgr.Ins.list_daily[i].is_get == false)
                {
                    dailyRewardBase TempRef = rewardMgr.Ins.list_daily[i];
                    GameObject newObj = Instantiate(TaskButtonPreb) as GameObject;
                    newObj.transform.parent = TaskList.transform;
                    newObj.transform.localPosition = Vector3.zero;
                    newObj.transform.localScale = Vector3.one;

                    TaskButtonList.Add(newObj);
                    newObj.GetComponent<TaskEvent>().SetAward(rewardMgr.Ins.list_daily[i].refData.RewardContent);
                    newObj.GetComponent<TaskEvent>().SetTitle(rewardMgr.Ins.list_daily[i].refData.title);
                    newObj.GetComponent<TaskEvent>().SetProcessBar(rewardMgr.Ins.list_daily[i].curProgress, rewardMgr.Ins.list_daily[i].refData.required);
                    newObj.GetComponent<TaskEvent>().SetMapIcon(rewardMgr.Ins.list_daily[i].refData.icon_atlas, rewardMgr.Ins.list_daily[i].refData.icon_spriteName);
                    newObj.GetComponent<TaskEvent>().SetMapQuality(rewardMgr.Ins.list_daily[i].refData.RewardContent);
                    newObj.GetComponent<TaskEvent>().SetButtonNetID(rewardMgr.Ins.list_daily[i].refData.id);
                    newObj.GetComponent<TaskEvent>().SetButtonUUID(rewardMgr.Ins.list_daily[i].uuid);
                    newObj.GetComponent<TaskEvent>().SetButton(this, i, TempRef.refData.finish_need);
                    // This second call takes the >=1000 branch. It stores the cost, greys the
                    // button background and gives Button[2] the paid path's click.
                    newObj.GetComponent<TaskEvent>().SetButton(this, i + 1000, TempRef.refData.finish_need);
                }
            }

            // Unfinished tasks: the same setup as the first pass, but SetProcessBar gives
            // nIsNeedMoney 1, so the paid id i + 1000 is the one that matches.
            for (int i = 0; i < rewardMgr.Ins.list_daily.Count; i++)
            {
                if (rewardMgr.Ins.list_daily[i].curProgress 
                            < rewardMgr.Ins.list_daily[i].refData.required)
                {
                    dailyRewardBase TempRef = rewardMgr.Ins.list_daily[i];
                    GameObject newObj = Instantiate(TaskButtonPreb) as GameObject;
                    newObj.transform.parent = TaskList.transform;
                    newObj.transform.localPosition = Vector3.zero;
                    newObj.transform.localScale = Vector3.one;

                    TaskButtonList.Add(newObj);
                    newObj.GetComponent<TaskEvent>().SetAward(rewardMgr.Ins.list_daily[i].refData.RewardContent);
                    newObj.GetComponent<TaskEvent>().SetTitle(rewardMgr.Ins.list_daily[i].refData.title);
                    newObj.GetComponent<TaskEvent>().SetProcessBar(rewardMgr.Ins.list_daily[i].curProgress, rewardMgr.Ins.list_daily[i].refData.required);
                    newObj.GetComponent<TaskEvent>().SetMapIcon(rewardMgr.Ins.list_daily[i].refData.icon_atlas, rewardMgr.Ins.list_daily[i].refData.icon_spriteName);
                    newObj.GetComponent<TaskEvent>().SetMapQuality(rewardMgr.Ins.list_daily[i].refData.RewardContent);
                    newObj.GetComponent<TaskEvent>().SetButtonNetID(rewardMgr.Ins.list_daily[i].refData.id);
                    newObj.GetComponent<TaskEvent>().SetButtonUUID(rewardMgr.Ins.list_daily[i].uuid);
                    newObj.GetComponent<TaskEvent>().SetButton(this, i, TempRef.refData.finish_need);
                    newObj.GetComponent<TaskEvent>().SetButton(this, i + 1000, TempRef.refData.finish_need);
                    // Tasks with id 12 or 13 are hidden after a time of day: id 12 after 50400
                    // seconds past local midnight (14:00), and id 13 after 72000 (20:00). This
                    // applies only in this unfinished pass.
                    if (rewardMgr.Ins.list_daily[i].refData.id == 12)
                    {       
                        if (nWordTimeSeconds <= 50400)
                        {
                            newObj.SetActive(true);
                        }
                        else
                        {
                            newObj.SetActive(false);
                        }                        
                    }
                    if (rewardMgr.Ins.list_daily[i].refData.id == 13)
                    {
                        if (nWordTimeSeconds <= 72000)
                        {
                            newObj.SetActive(true);
                        }
                        else
                        {
                            newObj.SetActive(false);
                        }                       
                    }
                }
            }

            // Claimed tasks are listed last. IsGetDailyReward runs before the display setters,
            // which do not touch the claimed flag or the ids it clears.
            for (int i = 0; i < rewardMgr.Ins.list_daily.Count; i++)
            {
                if (rewardMgr.Ins.list_daily[i].is_get == true)
                {
                    dailyRewardBase TempRef = rewardMgr.Ins.list_daily[i];
                    GameObject newObj = Instantiate(TaskButtonPreb) as GameObject;
                    newObj.transform.parent = TaskList.transform;
                    newObj.transform.localPosition = Vector3.zero;
                    newObj.transform.localScale = Vector3.one;
                    TaskButtonList.Add(newObj);
                    // Claimed rows get no SetButton call; IsGetDailyReward sets their click ids to
                    // -1, so CallFunc and DeleteItem never match them.
                    newObj.GetComponent<TaskEvent>().IsGetDailyReward();
                    newObj.GetComponent<TaskEvent>().SetAward(rewardMgr.Ins.list_daily[i].refData.RewardContent);
                    newObj.GetComponent<TaskEvent>().SetTitle(rewardMgr.Ins.list_daily[i].refData.title);
                    newObj.GetComponent<TaskEvent>().SetProcessBar(rewardMgr.Ins.list_daily[i].curProgress, rewardMgr.Ins.list_daily[i].refData.required);
                    newObj.GetComponent<TaskEvent>().SetMapIcon(rewardMgr.Ins.list_daily[i].refData.icon_atlas, rewardMgr.Ins.list_daily[i].refData.icon_spriteName);
                    newObj.GetComponent<TaskEvent>().SetMapQuality(rewardMgr.Ins.list_daily[i].refData.RewardContent);
                    newObj.GetComponent<TaskEvent>().SetButtonNetID(rewardMgr.Ins.list_daily[i].refData.id);
                    newObj.GetComponent<TaskEvent>().SetButtonUUID(rewardMgr.Ins.list_daily[i].uuid);
                }
            }
            // One grid layout pass after all three loops places the new rows.
            TaskList.GetComponent<UIGrid>().repositionNow = true;
        }
    }

    public bool GetPanelState()
    {
        return bIsOpen;
    }

    //用于打开面板
    public void OpenUI()
    {
        // UpdateItems also clears, so the rows are torn down before a fresh build either way; the
        // scroll bar is reset to the top.
        ClearItem();
        UpdateItems();
        Bar.scrollValue = 0.0f;
        bIsOpen = true;
    }

    //用于关闭面板
    public void CloseUI()
    {
        ClearItem();
        bIsOpen = false;
        // Deactivating the panel's own GameObject hides it, and the rows have already been
        // destroyed by ClearItem.
        gameObject.SetActive(false);
    }

    //返回按钮方法
    public void ReturnOnClick(GameObject fromObject)
    {
        // SendMessage calls UIReturnBack on any component of fromObject; by default Unity logs an
        // error if no component has that method.
        fromObject.SendMessage("UIReturnBack");
        CloseUI();
    }

    //退出面板方法
    public void QuitUI()
    {
        CloseUI();
    }
}

/// <summary>
/// 刷新管理类
/// </summary>
public class UITaskRefresh : MonoBehaviour
{
    public GameObject Panel_Refresh = null;
    public GameObject Panel_Task = null;

    public UISlicedSprite RefreshButtonBG = null;
    public GameObject RefreshButton = null;
    //剩余刷新次数
    public UILabel MaxCount = null;
    public UILabel Cost = null;
    private UIAtlas GrayAtlas = null;

    /// <summary>
    /// Refresh callback: on success it plays a sound and rebuilds the task rows through the
    /// UITaskMag on Panel_Task; codes 1 to 4 each show their own notice. Loading stops in every
    /// case.
    /// </summary>
    public void RefreshDailyTaskCallBack(int nCode, IDictionary netMsg, packItem pack)
    {
        if (nCode == 0)
        {
            SoundMag.Ins.Play("DUI9",false,PlayType.PT_Effect);
            Panel_Task.GetComponent<UITaskMag>().UpdateItems();
        }
        else
        {
            if (nCode == 1)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("RC4");
            }
            else if (nCode == 2)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("RC5");
            }
            else if(nCode == 3)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("RC6");
            }
            else if(nCode == 4)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("RC7");
            }

            Debug.Log("Net Error Msg:" + nCode);
        }
        Loading.Ins.StopLoading();
    }

    void Start () {
        // The refresh price is read once at Start, so a later change to cost_refresh_daily is not
        // shown until this component starts again.
        Cost.text = rewardMgr.Ins.cost_refresh_daily.ToString();

        // The click forwarder is added in code, so the button needs no prefab setup; id 0 is
        // passed through to CallFunc, which does not use it.
        btTaskRefreshEvent tempButtonBTC = RefreshButton.AddComponent<btTaskRefreshEvent>();
        tempButtonBTC.nClickId = 0;
        tempButtonBTC.TaskRefreshLogic = this;

        // Grey copy of the refresh button atlas, used by SetRefreshButton when a refresh is not
        // allowed.
        GrayAtlas = lgAtlasMag.transGrayAtlas(RefreshButtonBG.atlas);
    }
	

	void Update () {

        // Remaining refreshes are recomputed every frame and clamped at 0, for example a maximum
        // of 5 with 7 used shows 0.
        int nLeft = rewardMgr.Ins.max_dailyTimes - rewardMgr.Ins.dailyTimes;
        if (nLeft < 0)
            nLeft = 0;
        MaxCount.text = nLeft.ToString();
    }

    public void SetRefreshButton()
    {
        
        // The button is blocked when diamonds are below the price or the daily count is used up;
        // for example 20 diamonds against a price of 50 greys it and disables its collider.
        if (dotaClient.Ins.theMe.diamond < rewardMgr.Ins.cost_refresh_daily
            || rewardMgr.Ins.dailyTimes >= rewardMgr.Ins.max_dailyTimes)
        {
            RefreshButtonBG.atlas = GrayAtlas;
            RefreshButton.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            RefreshButton.GetComponent<BoxCollider>().enabled = true;
        }
    }

    public void CallFunc(int nClickId)
    {
        // The same two limits are checked again on click, so a click that slips through does
        // nothing while a refresh is not allowed.
        if (dotaClient.Ins.theMe.diamond < rewardMgr.Ins.cost_refresh_daily ||
                rewardMgr.Ins.dailyTimes >= rewardMgr.Ins.max_dailyTimes)
        {
        }
        else
        {
            // The refresh panel is hidden and the loading overlay shown before the request;
            // RefreshDailyTaskCallBack stops the overlay.
            Panel_Refresh.SetActive(false);
            Loading.Ins.StartLoading();
            rewardMgr.Ins.refresh_daily_prize(RefreshDailyTaskCallBack);
        }
    }
}

/// <summary>
/// 任务按键类
/// </summary>
public class btTaskEvent : MonoBehaviour
{
    public int nClickId;
    public UITaskMag TaskLogic = null;
	/// <summary>
	/// NGUI sends OnClick to the clicked object; this forwards the id given by TaskEvent.SetButton,
	/// and does nothing if no UITaskMag was assigned or it has been destroyed.
	/// </summary>
	void OnClick()
    {
        if (TaskLogic)
        {
            TaskLogic.CallFunc(nClickId);
        }
    }
}

/// <summary>
/// 刷新任务按键类
/// </summary>
public class btTaskRefreshEvent : MonoBehaviour
{
    public int nClickId;
    public UITaskRefresh TaskRefreshLogic = null;
    /// <summary>
    /// Same forwarding as btTaskEvent, but to UITaskRefresh, with the id set in its Start.
    /// </summary>
    void OnClick()
    {
        if (TaskRefreshLogic)
        {
            TaskRefreshLogic.CallFunc(nClickId);
        }
    }
}
