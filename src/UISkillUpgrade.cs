/*
 * Drives a skill upgrade popup with a close button and two upgrade buttons, once and all. Start
 * attaches btSkillUpgradeEvent to each button with click id 0, 1 or 2, and clicks come back to
 * CallFunc. Before use, callers supply the role, choice id and callback through
 * SetSkillUpgradeCallback and fill levels and prices through the Set methods. SetAllLevel stores
 * nMaxLevel; a value of -1 there blocks both upgrades and shows a coin or full-level notice
 * instead.
 */
using UnityEngine;
//按钮事件
public class btSkillUpgradeEvent : MonoBehaviour
{
    /// <summary>
    /// 0 closes, 1 upgrades once and 2 upgrades all, as assigned in UISkillUpgrade.Start.
    /// </summary>
    public int nClickId;
    public UISkillUpgrade UISkillUpgradeLogic;

    void OnClick()
    {
        if (UISkillUpgradeLogic)
        {
            UISkillUpgradeLogic.CallFunc(nClickId);
        }
    }
}

public class UISkillUpgrade : MonoBehaviour
{

    public GameObject SkillUpgradePanel;
    //once upgrade
    public UILabel OnceCurLevel;
    public UILabel OnceNextLevel;
    //mult upgrade
    public UILabel AllCurLevel;
    public UILabel AllNextLevel;
    public UILabel OncePrice;
    public UILabel AllPrice;
    //close button
    public GameObject CloseButton;
    //upgrade button
    public GameObject OnceUpgradeButton;
    public GameObject AllUpgradeButton;
    private normalRoleBase RoleUpgrade;
    private int nChooseID;
    private SkillUpgradeCallBack CallbackUpgrade;
    /// <summary>
    /// Only nWhoseUpgrade starts at -1; nMaxLevel starts at 0 and becomes -1 only when SetAllLevel
    /// receives -1.
    /// </summary>
    private int nCurrentLevel, nMaxLevel, nWhoseUpgrade = -1;
    //gray
    private UIAtlas OnceGrayAtlas;
    private UIAtlas AllGrayAtlas;
    private int nLastLevel, nOncePrice, nAllPrice;
    private static UISkillUpgrade _ins = null;
    public static UISkillUpgrade Ins
    {
        get
        {
            return _ins;
        }
    }
    void Awake()
    {
        _ins = this;
    }
    // Use this for initialization
    void Start()
    {
        _ins = this;
        btSkillUpgradeEvent tmpbtSkillUpgradeEvent = CloseButton.AddComponent<btSkillUpgradeEvent>();
        tmpbtSkillUpgradeEvent.nClickId = 0;
        tmpbtSkillUpgradeEvent.UISkillUpgradeLogic = this;
        tmpbtSkillUpgradeEvent = OnceUpgradeButton.AddComponent<btSkillUpgradeEvent>();
        tmpbtSkillUpgradeEvent.nClickId = 1;
        tmpbtSkillUpgradeEvent.UISkillUpgradeLogic = this;
        tmpbtSkillUpgradeEvent = AllUpgradeButton.AddComponent<btSkillUpgradeEvent>();
        tmpbtSkillUpgradeEvent.nClickId = 2;
        tmpbtSkillUpgradeEvent.UISkillUpgradeLogic = this;

        // The popup starts hidden; ShowSkillUpgradePanel reveals it.
        HideSkillUpgradePanel();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowSkillUpgradePanel(normalRoleBase baby, skillData skill)
    {
        // Does nothing unless both arguments are set. The proxy receives the hero and skill before
        // the panel appears, and the tween is reset and then played forward so it starts from its
        // first frame.
        if (baby != null && skill != null)
        {
            EatExpProxy.Ins.set_skill_proxy(baby, skill);
            SkillUpgradePanel.SetActive(true);
            TweenScale temp = SkillUpgradePanel.GetComponent<TweenScale>();
            if (temp != null)
            {
                temp.Reset();
                temp.Play(true);
            }
        }
    }

    public void HideSkillUpgradePanel()
    {
        SkillUpgradePanel.SetActive(false);
    }

    public void SetSkillUpgradeCallback(normalRoleBase Role, int nChooseId, SkillUpgradeCallBack Callback)
    {
        RoleUpgrade = Role;
        nChooseID = nChooseId;
        CallbackUpgrade = Callback;
    }

    public void SetOnceLevel(int nCurLevel, int nNextLevel)
    {
        // Reads the nMaxLevel left by SetAllLevel, so call that first. With -1, the next level is
        // shown with the red color prefix: after SetAllLevel(5, -1), SetOnceLevel(5, 6) shows Lv.5
        // and a red Lv.6.
        if (nMaxLevel != -1)
        {
            OnceCurLevel.text = "Lv." + nCurLevel;
            OnceNextLevel.text = "Lv." + nNextLevel;
            nCurrentLevel = nCurLevel;
        }
        else
        {
            OnceCurLevel.text = "Lv." + nCurLevel;
            OnceNextLevel.text = "Lv." + UIStringMag.inst.UI_RedColor + nNextLevel;
            nCurrentLevel = nCurLevel;
        }
    }

    public void SetOncePrice(int nPrice)
    {
        nOncePrice = nPrice;
        // The price turns red when it exceeds the player's coin; the stored value lets CallFunc
        // choose its notice.
        if (dotaClient.Ins.theMe.coin >= nPrice)
        {
            OncePrice.text = nPrice.ToString();
        }
        else
        {
            OncePrice.text = UIStringMag.inst.UI_RedColor + nPrice;
        }
    }

    public void SetAllLevel(int nCurLevel, int nNextLevel)
    {
        // A nNextLevel of -1 shows nCurLevel + 1 in red instead, so SetAllLevel(7, -1) shows Lv.7
        // and a red Lv.8 and sets nMaxLevel to -1.
        if (nNextLevel != -1)
        {
            AllCurLevel.text = "Lv." + nCurLevel;
            AllNextLevel.text = "Lv." + nNextLevel;
            nLastLevel = nNextLevel;
            nCurrentLevel = nCurLevel;
            nMaxLevel = nNextLevel;
        }
        else
        {
            AllCurLevel.text = "Lv." + nCurLevel;
            nLastLevel = nCurLevel + 1;
            AllNextLevel.text = "Lv." + UIStringMag.inst.UI_RedColor + nLastLevel;
            nCurrentLevel = nCurLevel;
            nMaxLevel = nNextLevel;
        }
    }

    public void SetAllPrice(int nPrice)
    {
        nAllPrice = nPrice;
        // Same coloring rule as SetOncePrice.
        if (dotaClient.Ins.theMe.coin >= nPrice)
        {
            AllPrice.text = nPrice.ToString();
        }
        else
        {
            AllPrice.text = UIStringMag.inst.UI_RedColor + nPrice;
        }
    }

    public void CallFunc(int nClickId)
    {
        switch (nClickId)
        {
            case 0://close
                {
                    // The panel hides only when EatExpProxy.ask_all_skill_upgrade returns -1; any
                    // other value keeps it open.
                    if (EatExpProxy.Ins.ask_all_skill_upgrade() == -1)
                    {
                        HideSkillUpgradePanel();
                    }
                    break;
                }
            case 1://upgrade once
                {
                    if (nMaxLevel != -1)
                    {
                        // The third argument is true for a single upgrade and false for
                        // upgrade-all.
                        CallbackUpgrade(RoleUpgrade, nChooseID, true);
                    }
                    else//canshu error
                    {
                        // With nMaxLevel at -1, the notice depends on price against coin: BF5 when
                        // the price exceeds the player's coin, BF6 otherwise.
                        if (nOncePrice > dotaClient.Ins.theMe.coin)//coin not enough
                        {
                            NoticeMsg.Ins.CallNoticeMsg1Prefab("BF5");
                        }
                        else//lvl full
                        {
                            NoticeMsg.Ins.CallNoticeMsg1Prefab("BF6");
                        }
                    }
                    break;
                }
            case 2://upgrade all
                {
                    if (nMaxLevel != -1)
                    {
                        CallbackUpgrade(RoleUpgrade, nChooseID, false);
                    }
                    else//canshu error
                    {
                        if (nAllPrice > dotaClient.Ins.theMe.coin)//coin not enough
                        {
                            NoticeMsg.Ins.CallNoticeMsg1Prefab("BF5");
                        }
                        else//lvl full
                        {
                            NoticeMsg.Ins.CallNoticeMsg1Prefab("BF6");
                        }
                    }
                    break;
                }
        }
    }
    public void OnDestroy()
    {
        _ins = null;
    }
}
