/*
 * Drives one row of the reward list: it shows a title, a reward summary, a progress bar and a
 * quality-framed icon, and it holds the ids needed to claim the prize. UIAwardMag calls the Set
 * methods right after creating the row. SetButton attaches a btAwardEvent to the button so clicks
 * return to the manager's CallFunc with this row's click id. SetProcessBar decides whether the row
 * is complete, which shows or hides the button and is reported by GetCompleteState. SetAward
 * builds sRewardText, which CallGetAwardNotice later shows when the reward is claimed.
 */
using UnityEngine;

public class AwardEvent : MonoBehaviour {

    // Basic components
    public UILabel LabelTitle;
    public UILabel LabelAward;
    public UISlider Processbar;
    /// <summary>
    /// Cleared by SetProcessBar, because the current-value label shows both numbers.
    /// </summary>
    public UILabel ProcessbarTextMax;
    public UILabel ProcessbarTextCur;

    // To get logic from btAwardEvent
    public UILabel buttonLable;
    public UISprite MapIcon;
    public UISprite MapIconBG;
    public UISprite MapIconFG;
    public UISlicedSprite ButtonBG;
    public GameObject Button;
    /// <summary>
    /// Index into list_mainline given by SetButton; UIAwardMag matches clicks against it.
    /// </summary>
    int ButtonClickId;
    /// <summary>
    /// The net id and uuid are passed to the claim request and stay 0 until UIAwardMag sets them.
    /// </summary>
    int nButtonNetID = 0;
    int nButtonUUID = 0;

    // PUBLIC
    public GameObject ImgComplete;
    public GameObject ProcessObj;

    // PRIVATE
    bool bIsComplete = false;
    float fCurrentProcess;
    float fMaxProcess;

    /// <summary>
    /// Gray version of the button background atlas, applied only when transGrayAtlas returns one.
    /// </summary>
    UIAtlas GrayAtlas;

    //有关多语言內容的本地化
    public UILabel[] AwardEvents;
    /// <summary>
    /// Per-instance guard so InitLanguage runs once for each row.
    /// </summary>
    private bool InitMultiLangeage = false;
    private void InitLanguage()
    {
        for (int i = 0; i < AwardEvents.Length; i++)
        {
            AwardEvents[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("AwardEvents" + (i + 1).ToString());
        }
    }

    /// <summary>
    /// Runs when the row is instantiated, before UIAwardMag's Set calls, so the completion image
    /// starts hidden.
    /// </summary>
    void Awake()
    {
        if (!InitMultiLangeage)
        {
            InitLanguage();
            InitMultiLangeage = true;
        }

        ImgComplete.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Accumulates over SetAward calls on this row, starting empty; every part after the first is
    /// preceded by a fullwidth comma. With coin 100 and exp 50, the text is the coin label plus "
    /// x100", a fullwidth comma, then the exp label plus " x50".
    /// </summary>
    string sRewardText = string.Empty;
    public void SetTitle(string sTitle)
    {
        LabelTitle.text = sTitle;
    }

    /// <summary>
    /// Appends parts in a fixed order: coin, merit, repute, exp, diamand and soul when positive,
    /// then items, resource items, thisBaby, thisGodEquip and list_soul. Named parts are wrapped in
    /// a quality colour prefix and UI_ColorEnd.
    /// </summary>
    public void SetAward(rewardContent Reward)
    {
        if (Reward.coin > 0)
        {
            if (sRewardText == string.Empty)
            {
                sRewardText += UIStringMag.inst.coin + " x" + Reward.coin.ToString();
            }
            else
            {
                sRewardText += "，" + UIStringMag.inst.coin + " x" + Reward.coin.ToString();
            }
        }
        if (Reward.merit > 0)
        {
            if (sRewardText == string.Empty)
            {
                sRewardText += UIStringMag.inst.merit + " x" + Reward.merit.ToString();
            }
            else
            {
                sRewardText += "，" + UIStringMag.inst.merit + " x" + Reward.merit.ToString();
            }
        }
        if (Reward.repute > 0)
        {
            if (sRewardText == string.Empty)
            {
                sRewardText += UIStringMag.inst.repute + " x" + Reward.repute.ToString();
            }
            else
            {
                sRewardText += "，" + UIStringMag.inst.repute + " x" + Reward.repute.ToString();
            }
        }
        if (Reward.exp > 0)
        {
            if (sRewardText == string.Empty)
            {
                sRewardText += UIStringMag.inst.exp + " x" + Reward.exp.ToString();
            }
            else
            {
                sRewardText += "，" + UIStringMag.inst.exp + " x" + Reward.exp.ToString();
            }
        }
        if (Reward.diamand > 0)
        {
            if (sRewardText == string.Empty)
            {
                sRewardText += UIStringMag.inst.diamand + " x" + Reward.diamand.ToString();
            }
            else
            {
                sRewardText += "，" + UIStringMag.inst.diamand + " x" + Reward.diamand.ToString();
            }
        }
        if (Reward.soul > 0)
        {
            if (sRewardText == string.Empty)
            {
                sRewardText += UIStringMag.inst.soul + " x" + Reward.soul.ToString();
            }
            else
            {
                sRewardText += "，" + UIStringMag.inst.soul + " x" + Reward.soul.ToString();
            }
        }
        if (Reward.itemList.Count > 0)
        {
            for (int i = 0; i < Reward.itemList.Count; i++)
            {
                // Quality is used as a 1-based index, so quality 1 selects
                // UI_QualityFrontColor[0].
                int quality = Reward.itemList[i].item_data.itemRef.quality;
                if (sRewardText == string.Empty)
                {
                    sRewardText += UIStringMag.inst.UI_QualityFrontColor[quality - 1] + Reward.itemList[i].item_data.itemRef.name + UIStringMag.inst.UI_ColorEnd + " x" + Reward.itemList[i].count.ToString();
                }
                else
                {
                    sRewardText += "，" + UIStringMag.inst.UI_QualityFrontColor[quality - 1] + Reward.itemList[i].item_data.itemRef.name + UIStringMag.inst.UI_ColorEnd + " x" + Reward.itemList[i].count.ToString();
                }
            }
        }
        if (Reward.itemResourceList.Count > 0)
        {
            for (int i = 0; i < Reward.itemResourceList.Count; i++)
            {
                int quality = Reward.itemResourceList[i].item_data.quality;
                if (sRewardText == string.Empty)
                {
                    sRewardText += UIStringMag.inst.UI_QualityFrontColor[quality - 1] + Reward.itemResourceList[i].item_data.name + UIStringMag.inst.UI_ColorEnd + " x" + Reward.itemResourceList[i].count.ToString();
                }
                else
                {
                    sRewardText += "，" + UIStringMag.inst.UI_QualityFrontColor[quality - 1] + Reward.itemResourceList[i].item_data.name + UIStringMag.inst.UI_ColorEnd + " x" + Reward.itemResourceList[i].count.ToString();
                }
            }
        }
        // A baby is shown by its nickname and " Lv." with its level instead of a count.
        if (Reward.thisBaby != null)
        {
            int quality = Reward.thisBaby.prop.quality;
            if (sRewardText == string.Empty)
            {
                sRewardText += UIStringMag.inst.UI_QualityFrontColor[quality - 1] + Reward.thisBaby.nickName + UIStringMag.inst.UI_ColorEnd + " Lv." + Reward.thisBaby.lvl.ToString();
            }
            else
            {
                sRewardText += "，" + UIStringMag.inst.UI_QualityFrontColor[quality - 1] + Reward.thisBaby.nickName + UIStringMag.inst.UI_ColorEnd + " Lv." + Reward.thisBaby.lvl.ToString();
            }
        }
        // A god equip is shown by name alone, with no count.
        if (Reward.thisGodEquip != null)
        {
            int quality = Reward.thisGodEquip.quality;
            if (sRewardText == string.Empty)
            {
                sRewardText += UIStringMag.inst.UI_QualityFrontColor[quality - 1] + Reward.thisGodEquip.name + UIStringMag.inst.UI_ColorEnd;
            }
            else
            {
                sRewardText += "，" + UIStringMag.inst.UI_QualityFrontColor[quality - 1] + Reward.thisGodEquip.name + UIStringMag.inst.UI_ColorEnd;
            }
        }
        if (Reward.list_soul.Count > 0)
        {
            for (int i = 0; i < Reward.list_soul.Count; i++)
            {
                int quality = Reward.list_soul[i].item_data.quality;
                if (sRewardText == string.Empty)
                {
                    sRewardText += UIStringMag.inst.UI_QualityFrontColor[quality - 1] + Reward.list_soul[i].item_data.name + UIStringMag.inst.UI_ColorEnd + " x" + Reward.list_soul[i].count.ToString();
                }
                else
                {
                    sRewardText += "，" + UIStringMag.inst.UI_QualityFrontColor[quality - 1] + Reward.list_soul[i].item_data.name + UIStringMag.inst.UI_ColorEnd + " x" + Reward.list_soul[i].count.ToString();
                }
            }
        }

        LabelAward.text = sRewardText;
    }

    /// <summary>
    /// Stores the integer values as floats and splits on whether the current value is below the
    /// maximum. An incomplete row gets the gray atlas, a hidden button with its collider off, the
    /// progress display and the incomplete label. A complete row gets an enabled button and the
    /// progress display hidden. The slider reads current over max as a float, so 3 of 4 gives 0.75;
    /// a maximum of 0 gives a float result rather than an exception.
    /// </summary>
    public void SetProcessBar(int fCurrent, int fMax)
    {
        fCurrentProcess = fCurrent;
        fMaxProcess = fMax;

        if (fCurrentProcess < fMaxProcess)
        {
            GrayAtlas = lgAtlasMag.transGrayAtlas(ButtonBG.atlas);
            if (GrayAtlas != null)
            {
                ButtonBG.atlas = GrayAtlas;//显示一个残念的按钮 为未达成

            }
            // Both the collider and the button object are switched off, so the button can neither
            // be seen nor clicked.
            Button.GetComponent<BoxCollider>().enabled = false;
            Button.SetActive(false);
            ProcessObj.SetActive(true);
            // Both branches use the key "AwardEvents1"; the incomplete branch adds a colour prefix
            // and a black outline effect.
            buttonLable.text = "[9C9C9C]" + Multiplex_Language_Control.Ins.GetLanguage_ByKey("AwardEvents1");
            buttonLable.effectColor = new Color(0, 0, 0, 1);
            bIsComplete = false;
        }
        else
        {
            Button.GetComponent<BoxCollider>().enabled = true;
            Button.SetActive(true);
            ProcessObj.SetActive(false);
            buttonLable.text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("AwardEvents1");
            buttonLable.effectColor = new Color(0.2f, 0.08f, 0.2f, 1);
            bIsComplete = true;
        }

        Processbar.sliderValue = (float)fCurrent / (float)fMax;

        ProcessbarTextMax.text = string.Empty;
        ProcessbarTextCur.text = fCurrent.ToString() + " / " + fMax.ToString();
    }

    /// <summary>
    /// Each call adds a new btAwardEvent to the button; UIAwardMag calls it once for each row it
    /// creates.
    /// </summary>
    public void SetButton(UIAwardMag logic, int nClickId)
    {
        btAwardEvent btClass = Button.AddComponent<btAwardEvent>();
        btClass.nClickId = nClickId;
        btClass.AwardLogic = logic;
        ButtonClickId = nClickId;
    }

    /// <summary>
    /// The atlas is looked up by name through lgAtlasMag, and the sprite is then chosen from it.
    /// </summary>
    public void SetMapIcon(string icon_atlas, string icon_spriteName)
    {
        MapIcon.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
        MapIcon.spriteName = icon_spriteName;
    }

    /// <summary>
    /// Picks one quality from the first element of each reward source, and later checks override
    /// earlier ones. The order of precedence is list_soul, then thisGodEquip, then thisBaby, then
    /// itemList, then itemResourceList, with a default of 1. Here quality indexes the frame tables
    /// directly, unlike the quality - 1 used in SetAward. One item of quality 3 with no baby or
    /// soul selects the inventory tables at index 3.
    /// </summary>
    public void SetMapQuality(rewardContent Reward)
    {
        bool isHero = false;
        bool isSoul = false;
        int quality = 1;
        if (Reward.itemResourceList.Count > 0)
        {
            quality = Reward.itemResourceList[0].item_data.quality;
        }
        if (Reward.itemList.Count > 0)
        {
            quality = Reward.itemList[0].item_data.itemRef.quality;
        }
        if (Reward.thisBaby != null)
        {
            isHero = true;
            quality = Reward.thisBaby.prop.quality;
        }
        if (Reward.thisGodEquip != null)
        {
            quality = Reward.thisGodEquip.quality;
        }
        if (Reward.list_soul.Count > 0)
        {
            isSoul = true;
            quality = Reward.list_soul[0].item_data.quality;
        }

        
        string icon_atlas_name = string.Empty;
        string icon_spriteName_bottom = string.Empty;
        string icon_atlas_name_2 = string.Empty;
        string icon_spriteName = string.Empty;

        // Element 0 of each table is the atlas name and the quality picks the sprite. When a
        // reward has both a baby and souls, no branch matches and the lookups below receive empty
        // names.
        if (isHero && !isSoul)
        {
            icon_atlas_name = equipDefine.HeroQuality_Head_Bottom[0];
            icon_spriteName_bottom = equipDefine.HeroQuality_Head_Bottom[quality];
            icon_atlas_name_2 = equipDefine.HeroQuality_Head_Edge[0];
            icon_spriteName = equipDefine.HeroQuality_Head_Edge[quality];
        }
        else if (!isHero && !isSoul)
        {
            icon_atlas_name = equipDefine.InventoryQuality_Head_Bottom[0];
            icon_spriteName_bottom = equipDefine.InventoryQuality_Head_Bottom[quality];
            icon_atlas_name_2 = equipDefine.InventoryQuality_Head_Edge[0];
            icon_spriteName = equipDefine.InventoryQuality_Head_Edge[quality];
        }
        else if (!isHero && isSoul)
        {
            icon_atlas_name = equipDefine.SoulQuality_Head_Bottom[0];
            icon_spriteName_bottom = equipDefine.SoulQuality_Head_Bottom[quality];
            icon_atlas_name_2 = equipDefine.SoulQuality_Head_Edge[0];
            icon_spriteName = equipDefine.SoulQuality_Head_Edge[quality];
        }

        MapIconBG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas_name);
        MapIconBG.spriteName = icon_spriteName_bottom;
        MapIconFG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas_name_2);
        MapIconFG.spriteName = icon_spriteName;
    }

    public int GetButtonClickId()
    {
        return ButtonClickId;
    }

    /// <summary>
    /// UIAwardMag fills this from refData.id, and the uuid setter from the entry's uuid.
    /// </summary>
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

    public bool GetCompleteState()
    {
        return bIsComplete;
    }

    /// <summary>
    /// Called by DeleteItem before the row is destroyed; it passes the accumulated reward text as
    /// the single argument of notice "CF6".
    /// </summary>
    public void CallGetAwardNotice()
    {
        string[] ObjectName = new string[1];
        ObjectName[0] = sRewardText;
        NoticeMsg.Ins.CallNoticeMsg2Prefab("CF6", ObjectName, 0);
    }
}
