/*
 * Drives one summon entry's UI: title labels, background, price or free display, cooldown digits
 * and the summon button. Awake caches the button's sprite, original atlas and collider, which
 * setBtnGray later swaps and toggles. For free summons, init_free_detail reads the current state
 * from babyCallSys for the entry's _callType and hands it to setState, which switches between free
 * and priced widgets. update_no_free_detail then writes the remaining cooldown into six digit
 * labels through FormatTime. SetSummonButton attaches the btSummonHeroEvent that carries clicks to
 * SummonHero.
 */
using UnityEngine;


public class SummonHeroList : MonoBehaviour
{
    public UISprite BackgroundBG;
    public UISprite CostItemPic;
    public GameObject SummonButton;
    public UILabel freePrice;
    public UILabel Price;
    public UILabel TitleType;
    public UILabel TitleDesc;
    public UILabel TitleTime;
    public BabyCallConfig.CallType _callType;

    /// <summary>
    /// Starts true, and only SetCostItemPic clears it, so after a cost icon has been set
    /// IsCostDiamond returns false.
    /// </summary>
    private bool bIsDiamond = true;

    public GameObject Limited;
    public GameObject Race;
    public UISprite RaceSprite;
    public UILabel RaceTitle;

    public GameObject PostionGob;
    public float PosX;
    public float PosY;
    public callNeedCfg cfg;
    public callNeedCfg tencfg;
    public SuperCallCgfg supercfg;

    /// <summary>
    /// Holds the value last written to Price, so GetSummonPrice can return it without parsing the
    /// label.
    /// </summary>
    private int nSummonPrice;
    private UISprite sbSprite;
    private UIAtlas sbOrgAtlas;
    private BoxCollider sbBox;


    /// <summary>
    /// Needs a child named "BG" with a UISprite and a BoxCollider on SummonButton; the atlas is
    /// cached here so setBtnGray can restore it after graying.
    /// </summary>
    void Awake()
    {
        sbSprite = SummonButton.transform.FindChild("BG").GetComponent<UISprite>();
        sbOrgAtlas = sbSprite.atlas;
        sbBox = SummonButton.GetComponent<BoxCollider>();
    }

    void OnDestroy()
    {
        sbSprite = null;
        sbOrgAtlas = null;
        sbBox = null;
    }

    public UISprite sprite_small;

    public GameObject BabyCallNotice, CD, LeftTime;
    public UILabel[] Times;
    public UILabel[] LeftTimes;
    /// <summary>
    /// Going by the code, true shows the free label and hides the price and cost icon, while false
    /// shows the price and cost icon.
    /// </summary>
    public void switchFreeOrPrice(bool isShowPrice)
    {
        if (isShowPrice == true)
        {
            freePrice.gameObject.SetActive(true);
            Price.gameObject.SetActive(false);
            CostItemPic.gameObject.SetActive(false);
        }
        else
        {
            freePrice.gameObject.SetActive(false);
            Price.gameObject.SetActive(true);
            CostItemPic.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 1 shows the priced layout with the cooldown area; 0 shows the free layout, chosen per
    /// _callType; any other value changes nothing.
    /// </summary>
    public void setState(int s)
    {
        if (s == 1)
        {
            freePrice.gameObject.SetActive(false);
            Price.gameObject.SetActive(true);
            CostItemPic.gameObject.SetActive(true);
            CD.SetActive(false);
            LeftTime.SetActive(true);
        }
        if (s == 0 && _callType == BabyCallConfig.CallType.ct_NormalOne)
        {
            freePrice.gameObject.SetActive(true);
            Price.gameObject.SetActive(false);
            CostItemPic.gameObject.SetActive(true);
            CD.SetActive(true);
            LeftTime.SetActive(false);

            freeBabyCall fcall = babyCallSys.Ins.freeCall;
            // Fills the pair of labels with the free calls left today and the daily maximum.
            Times[0].text = fcall.day_left_times.ToString();
            Times[1].text = fcall.day_max_times.ToString();
        }
        if (s == 0 && _callType == BabyCallConfig.CallType.ct_HeroOne)
        {
            freePrice.gameObject.SetActive(true);
            Price.gameObject.SetActive(false);
            CostItemPic.gameObject.SetActive(true);

            ct_excellentCall cex = babyCallSys.Ins.excellentCalll;
       
            CD.SetActive(false);
            LeftTime.SetActive(false);
        }
    }
    public void update_no_free_detail()
    {
         if (_callType == BabyCallConfig.CallType.ct_NormalOne)
        {
            freeBabyCall fcall = babyCallSys.Ins.freeCall;
            // Rounds up, so 59.2 seconds left displays as 00:01:00 rather than 00:00:59.
            int left = Mathf.CeilToInt(fcall.left_time);
            FormatTime(left);
        }
         else if (_callType == BabyCallConfig.CallType.ct_HeroOne)
         {
             ct_excellentCall cex = babyCallSys.Ins.excellentCalll;
             int left = Mathf.CeilToInt(cex.left_time);
             FormatTime(left);
         }
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds, each shown as two single-digit labels. For
    /// example, 3725 gives h=1, m=2, s=5, shown as 0,1 0,2 0,5.
    /// </summary>
    public void FormatTime(int time)
    {
        int h = time / 3600;
        time = time % 3600;
        int m = time / 60;
        time = time % 60;
        int s = time;

        if (h < 10)
        {
            LeftTimes[0].text = "0";
            LeftTimes[1].text = h.ToString();
        }
        else
        {
            // With 100 or more hours the tens label gets more than one digit, e.g. 123 shows as 12
            // and 3.
            LeftTimes[0].text = (h / 10).ToString();
            LeftTimes[1].text = (h % 10).ToString();
        }
        if (m < 10)
        {
            LeftTimes[2].text = "0";
            LeftTimes[3].text = m.ToString();
        }
        else
        {
            LeftTimes[2].text = (m / 10).ToString();
            LeftTimes[3].text = (m % 10).ToString();
        }
        if (s < 10)
        {
            LeftTimes[4].text = "0";
            LeftTimes[5].text = s.ToString();
        }
        else
        {
            LeftTimes[4].text = (s / 10).ToString();
            LeftTimes[5].text = (s % 10).ToString();
        }
    }
    /// <summary>
    /// Only the two single-call types are handled; for other types the widgets are left as they
    /// are.
    /// </summary>
    public void init_free_detail()
    {
        if (_callType == BabyCallConfig.CallType.ct_NormalOne)
        {
            freeBabyCall fcall = babyCallSys.Ins.freeCall;
            setState(fcall.state);
        }

        if (_callType == BabyCallConfig.CallType.ct_HeroOne)
        {
            ct_excellentCall cex = babyCallSys.Ins.excellentCalll;
            setState(cex.state);
        }
    }

    public UILabel LaterFree;
    public UILabel LimitTime;
    public UILabel FreeLabel;
    public UILabel FreeTime;
    void InitLanguage()
    {
        FreeLabel.text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("SummonHero3");
        FreeTime.text = UIStringMag.inst.FreeTime;
        LaterFree.text = UIStringMag.inst.laterFree;
        LimitTime.text = UIStringMag.inst.limittime;
    }
    // Use this for initialization
    void Start()
    {
        InitLanguage();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Graying also disables the collider, so the button stops receiving clicks until it is
    /// un-grayed.
    /// </summary>
    public void setBtnGray(bool isGray)
    {
        if (isGray)
        {
            sbSprite.atlas = lgAtlasMag.transGrayAtlas(sbOrgAtlas);
            sbBox.enabled = false;
        }
        else
        {
            sbSprite.atlas = sbOrgAtlas;
            sbBox.enabled = true;
        }
    }

    public void SetTitleTime(string time)
    {
        // Unity's object truthiness skips the write when the label is unassigned or destroyed.
        if (TitleTime)
        {
            TitleTime.text = time;
        }
    }

    public void SetTitleDesc(string Desc)
    {
        if (TitleDesc)
        {
            TitleDesc.text = Desc;
        }
    }

    public void setIcon(callNeedCfg cfg)
    {
        sprite_small.spriteName = cfg.iconSprite;
    }

    public void SetSummonTitle(string Title)
    {
        if (TitleType)
        {
            TitleType.text = Title;
        }
    }

    public void SetSummonBG(string icon_atlas, string icon_spriteName)
    {
        // Leaves the current background in place when either string is empty.
        if (icon_atlas != string.Empty && icon_spriteName != string.Empty)
        {
            BackgroundBG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
            BackgroundBG.spriteName = icon_spriteName;
        }
    }
    public void SetSummonButtonBG(string icon_atlas, string icon_spriteName)
    {
        if (icon_atlas != string.Empty && icon_spriteName != string.Empty)
        {
            // Targets the first UISlicedSprite found under the button.
            SummonButton.GetComponentInChildren<UISlicedSprite>().atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
            SummonButton.GetComponentInChildren<UISlicedSprite>().spriteName = icon_spriteName;
        }
    }

    /// <summary>
    /// Each call adds another btSummonHeroEvent component, and every attached component reacts to a
    /// click.
    /// </summary>
    public void SetSummonButton(SummonHero Logic, SummonHero.SummonClickID nClickId)
    {
        btSummonHeroEvent btLogic = SummonButton.AddComponent<btSummonHeroEvent>() as btSummonHeroEvent;
        btLogic.nClickId = nClickId;
        btLogic.SummonHeroLogic = Logic;
    }

    public void SetSummonPrice(int nPrice)
    {
        Price.text = nPrice.ToString();
        nSummonPrice = nPrice;
    }

    public int GetSummonPrice()
    {
        return nSummonPrice;
    }

    public void SetCostItemPic(string icon_atlas, string icon_spriteName)
    {
        CostItemPic.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
        CostItemPic.spriteName = icon_spriteName;

        bIsDiamond = false;
    }

    public bool IsCostDiamond()
    {
        return bIsDiamond;
    }

    public void SetSummonButtonActive(bool isShow)
    {
        if (SummonButton != null)
        {
            SummonButton.SetActive(isShow);
        }
    }

    /// <summary>
    /// 0 maps to the normal single call and 1 to the hero single call; other values keep the
    /// current _callType.
    /// </summary>
    public void SetType(int type)
    {
        if (type == 0)
        {
            _callType = BabyCallConfig.CallType.ct_NormalOne;
        }

        else if (type == 1)
        {
            _callType = BabyCallConfig.CallType.ct_HeroOne;
        }
    }

    /// <summary>
    /// With both names given it shows the race icon and clears its title; otherwise it hides the
    /// whole Race object.
    /// </summary>
    public void SetRace(string SpecialAtlas, string SpriteName)
    {
        if (SpecialAtlas != string.Empty && SpriteName != string.Empty)
        {
            RaceSprite.atlas = lgAtlasMag.inst.GetThisAtlas(SpecialAtlas);
            RaceSprite.spriteName = SpriteName;
            RaceTitle.text = string.Empty;
            RaceSprite.gameObject.SetActive(true);
        }
        else
        {
            Race.SetActive(false);
        }
    }

    public void SetSpecialPostion()
    {
        // Places PostionGob at PosX, PosY in its parent's space, with z set to 0.
        PostionGob.transform.localPosition = new Vector3(PosX, PosY, 0);
    }
}
