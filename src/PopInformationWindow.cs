/*
 * Drives the gold purchase popup and holds references to other popup panels, which are reached
 * through the static ins. InitGoldPanel opens the panel, fills the price and remaining-buy labels,
 * stores the confirm callback and wires the OK and quit buttons by method name. After a purchase,
 * CriticalEffect or NormalEffect show the gained amount and UpdateGoldNum greys the OK button.
 * Update restores the button after GrayTime seconds, and closing through the reverse tween
 * restores it as well. CanBuy, OutGrayTime, NormalNum and the cached atlases carry state between
 * these steps.
 */
using UnityEngine;
public class PopInformationWindow : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to start. OnDestroy clears it whichever instance is destroyed.
    /// </summary>
    public static PopInformationWindow ins;

    public GameObject BuyGoldPanel;
    public GameObject GoldOkButton;
    public GameObject GoldQuitButton;
    public GameObject GoldEffectFather;
    public GameObject NormalNumfly;
    public GameObject CriticalNumfly;

    public UILabel GoldNum;
    public UILabel GemNum;
    public UILabel LimitNum;

    public UILabel NormalNumLabel;
    public UILabel CriticalNumLabel;

    public UITweener GoldTween;
    UIAtlas GoldNormalAtlas;
    UIAtlas GoldGrayAtlas;

    UIAtlas GemNormalAtlas;
    UIAtlas GemGrayAtlas;

    string NormalNum;

    public float GrayTime;
    float OutGrayTime;
    public UILabel GoldLabel;
    public UILabel BigBangLabel;
    public UILabel GreateGoldLabel;
    //arena harvest
    public UIDuHarvestMag HarvestMag;

    private MagCall MagCallBack;


    public UIAvatarInfo AvatarInfo;

    public lgRelationshipMag RelationshipDetial;

    public lgApinfo Apinfo;
    public lgPvpLog PvpLog;

    public GameObject UnionFahter;
    public GameObject unionjoinPrefab;
    public GameObject UnionJoinMsg;
    public GameObject HaveunionPrefabe;
    public GameObject HaveUnionMsg;
    public GameObject Panel_TeamSetting;
    public GameObject Panel_TeamTop;

    public GameObject ClanDungeon;
    void Start()
    {
        if (ins == null)
        {
            ins = this;
        }
    }

    void OnDestroy()
    {
        ins = null;
    }

    /// <summary>
    /// False while the OK button is greyed. Update only counts toward GrayTime in this state.
    /// </summary>
    bool CanBuy = true;

    /// <summary>
    /// Reached through the UIButtonMessage added in InitGoldPanel. Passes true to the callback
    /// stored there and does nothing more when none was given.
    /// </summary>
    void ClickOkAboutBuyGold()
    {
        SoundMag.Ins.Play("EUI48", false, PlayType.PT_Effect);
        if (MagCallBack != null)
        {
            MagCallBack(true);
        }
        
    }
    /// <summary>
    /// Plays the open tween backwards, and CloseGoldPanelCallBack closes the panel once the tween
    /// finishes.
    /// </summary>
    void QuitBuyGoldPanel()
    {
        GoldTween.onFinished = CloseGoldPanelCallBack;
        GoldTween.Play(false);
        GoldTween.Reset();
    }
    /// <summary>
    /// Undoes the greyed state set by UpdateGoldNum, so the next opening starts with an active OK
    /// button.
    /// </summary>
    void CloseGoldPanelCallBack(UITweener tween)
    {
        BuyGoldPanel.SetActive(false);
        GoldOkButton.GetComponent<BoxCollider>().enabled = true;
        GoldOkButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = GoldNormalAtlas;
        GoldOkButton.transform.FindChild("IMG_Gem").GetComponent<UISprite>().atlas = GemNormalAtlas;
        GemNum.text = NormalNum;
        CanBuy = true;
    }
    //---------------------------------公共调用Start---------------------------------
    public void InitGoldPanel(int _GoldNum, int _GemNum, int Max_Time, int Now_Time, MagCall _CallBack)
    {
        BuyGoldPanel.SetActive(true);
        GoldNum.text   = _GoldNum.ToString();
        GemNum.text = _GemNum.ToString();
        // Remaining buys are Max_Time minus Now_Time. With 5 and 2 the label ends "3/5）". With 5
        // and 5 the 0 is wrapped in UI_RedColor and the NGUI "[-]" closing tag.
        if ((Max_Time - Now_Time) <= 0)
        {
            LimitNum.text = "（" + UIStringMag.inst.str_LimitBuy + UIStringMag.inst.UI_RedColor + (Max_Time - Now_Time).ToString() + "[-]/" + Max_Time.ToString() + "）";
        }
        else
        {
            LimitNum.text = "（" + UIStringMag.inst.str_LimitBuy + (Max_Time - Now_Time).ToString() + "/" + Max_Time.ToString() + "）";
        }
        // Cleared so a close callback left by QuitBuyGoldPanel does not shut the panel when the
        // opening tween finishes.
        GoldTween.onFinished = null;
        GoldTween.Play(true);
        GoldTween.Reset();

        MagCallBack = _CallBack;
        // Atlases are read from the button once and grey copies are made once. These are then
        // reused by every later greying and restore.
        if (GoldNormalAtlas == null)
        {
            GoldNormalAtlas = GoldOkButton.transform.FindChild("BG").GetComponent<UISprite>().atlas;
        }
        if (GoldGrayAtlas == null)
        {
            GoldGrayAtlas = lgAtlasMag.transGrayAtlas(GoldNormalAtlas);
        }

        if (GemNormalAtlas == null)
        {
            GemNormalAtlas = GoldOkButton.transform.FindChild("IMG_Gem").GetComponent<UISprite>().atlas;
 	    }
        if (GemGrayAtlas == null)
        {
            GemGrayAtlas = lgAtlasMag.transGrayAtlas(GemNormalAtlas);
        }

        // Buttons are wired only on first use, so repeated calls do not stack handlers.
        // functionName must match the method names in this class.
        if (GoldOkButton.GetComponent<UIButtonMessage>() == null)
        {
            GoldOkButton.AddComponent<UIButtonMessage>().target = this.gameObject;
            GoldOkButton.GetComponent<UIButtonMessage>().functionName = "ClickOkAboutBuyGold";
            GoldOkButton.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        }
        if (GoldQuitButton.GetComponent<UIButtonMessage>() == null)
        {
            GoldQuitButton.AddComponent<UIButtonMessage>().target = this.gameObject;
            GoldQuitButton.GetComponent<UIButtonMessage>().functionName = "QuitBuyGoldPanel";
            GoldQuitButton.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        }
        GoldLabel.text = UIStringMag.inst.coin;
        BigBangLabel.text = UIStringMag.inst.BigBang;
        GreateGoldLabel.text = UIStringMag.inst.coin;
    }

    /// <summary>
    /// Both fly objects are switched off before one is switched on, so its enable handlers run
    /// again even if it was already showing.
    /// </summary>
    public void CriticalEffect(int _GoldNum)
    {
        SoundMag.Ins.Play("EUI49", false, PlayType.PT_Effect);
        CriticalNumfly.SetActive(false);
        NormalNumfly.SetActive(false);
        CriticalNumfly.SetActive(true);
        CriticalNumLabel.text = "+" + _GoldNum.ToString();
        UpdateGoldNum();
    }
    public void NormalEffect(int _GoldNum)
    {
        CriticalNumfly.SetActive(false);
        NormalNumfly.SetActive(false);
        NormalNumfly.SetActive(true);
        NormalNumLabel.text = "+" + _GoldNum.ToString();
        UpdateGoldNum();
    }

    /// <summary>
    /// Reads the current price, the per-purchase amount and the buy counts from ShopSys and
    /// Vip_Msg. Shows the price in grey, disables the OK button and zeroes OutGrayTime so that
    /// Update starts the cooldown from now.
    /// </summary>
    void UpdateGoldNum()
    {          
        NormalNum = ShopSys.Ins.get_buy_coin_price().ToString();
        GoldNum.text = ShopSys.Ins.get_buy_once_count().ToString();
        int maxtime = Vip_Msg.ins.GetMax_PriceTime();
        int nowtime = ShopSys.Ins.butCoinTImes;

        if ((maxtime - nowtime) <= 0)
        {
            LimitNum.text = "（" + UIStringMag.inst.str_LimitBuy + UIStringMag.inst.UI_RedColor + (maxtime - nowtime).ToString() + "[-]/" + maxtime.ToString() + "）";
        }
        else
        {
            LimitNum.text = "（" + UIStringMag.inst.str_LimitBuy + (maxtime - nowtime).ToString() + "/" + maxtime.ToString() + "）";
        }
        GemNum.text = "[9c9c9c]" + NormalNum;
        GemNum.effectColor = new Color(0.21f, 0.12f, 0.08f, 1f);
        GoldOkButton.GetComponent<BoxCollider>().enabled = false;
        GoldOkButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = GoldGrayAtlas;
        GoldOkButton.transform.FindChild("IMG_Gem").GetComponent<UISprite>().atlas = GemGrayAtlas;
        CanBuy = false;
        OutGrayTime = 0;
    }

    void Update()
    {
        if (!CanBuy)
        {
            OutGrayTime += Time.deltaTime;
            // With GrayTime at 0 this never restores the button; only closing the panel does.
            if ((OutGrayTime >= GrayTime) && (GrayTime != 0))
            {
                GemNum.text = NormalNum;
                GemNum.effectColor = new Color(0f, 0f, 0f, 1f);
                GoldOkButton.GetComponent<BoxCollider>().enabled = true;
                GoldOkButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = GoldNormalAtlas;
                GoldOkButton.transform.FindChild("IMG_Gem").GetComponent<UISprite>().atlas = GemNormalAtlas;
                CanBuy = true;
            }
        }
    }

    public void re_login_game()
    {
        BuyGoldPanel.SetActive(false);
        HarvestMag.gameObject.SetActive(false);
        AvatarInfo.re_login_game();
        PopInformationWindow.ins.Panel_TeamSetting.SetActive(false);
    }

    /// <summary>
    /// LoadCamp gets the list's roleInfo_Prefab before the list is initialised and filtered.
    /// </summary>
    public void ShowInitCamp()
    {
        PopInformationWindow.ins.Panel_TeamSetting.SetActive(true);

        HeroGridList list = PopInformationWindow.ins.Panel_TeamTop.GetComponent<HeroGridList>();

        CampGrid.Ins.LoadCamp(list.roleInfo_Prefab);

        list.Init();

        list.Filter();

    }
}
