/*
 * Drives one hero card in an NGUI interface. It fills the portrait, quality frame, stars, level,
 * fight value and fragment progress from a normalRoleBase, and greys these visuals when the hero
 * is not yet summoned. Buttons on the card are wired through UIButtonMessage to this component's
 * CB_ methods, which send a HeroCard_CBMsg (position, real id, state) to a GameObject and method
 * name that callers register through the Set...CB methods. SetBaby or an InitTouxiang variant must
 * run before anything that reads babyroleData or tempHeroRoleDb. In formation screens, SetIsUpCamp
 * and SetIsDownCamp route card clicks to code that adds or removes the hero through the CampGrid
 * and CampInfoList singletons.
 */
using UnityEngine;

/// <summary>
/// Most methods use Starts, CallButton, JoinFlag, NotGet, SoulNum and the other UI references
/// without null checks, so those fields must be assigned before the card is set up.
/// </summary>
public class lgHeroCardMag : MonoBehaviour
{
    /// <summary>
    /// Signature for the portrait-click handler installed by setHeroInfoFunc. It receives the
    /// clicked card, so one handler can serve many cards.
    /// </summary>
    public delegate void onHeroInfo(lgHeroCardMag my);

    public GameObject				Active;					//选择框
    public UISprite					HeroBg;           		//英雄头像
    public UISprite					HeroQualityBG;			//头像外设
    public UISprite					HeroQualityFG;			//头像内设
    public UISprite					RoceBG;					//国度标识背景

    public UILabel					Hero_Name;				//头像名字

    public UISprite					EnployNeed_Icon;		//雇佣所需种族
    /// <summary>
    /// Badge whose child "Label" text is written by SleepButtonActive and IniHeroInfo.
    /// ClearShowButton and CombatButtonActive hide it.
    /// </summary>
    public GameObject				JoinFlag;
    public GameObject				obj_EnployNeed;			//雇佣所需种族面板

    public UIButtonMessage			CombatButton;			//上阵
    public UIButtonMessage			SleepButton;			//下阵
    public UIButtonMessage			EmployButton;			//雇佣
    public UIButtonMessage			CallButton;				//召唤
    public UIButtonMessage			Go_Dungeon;				//去副本抓伙伴
    public UIButtonMessage			ShowHeroInfo;			//查看伙伴信息

    /// <summary>
    /// Invoked by onShowHeroInfo. While it is null, a portrait click routed there does nothing.
    /// </summary>
    public onHeroInfo funcOnHeroInfo = null;

    /// <summary>
    /// Role stored by SetBaby. UpdateCard, UpdateSoulNum and UpdateTheMeName read its live values,
    /// so SetBaby must come first.
    /// </summary>
    public normalRoleBase tempHeroRoleDb;
    /// <summary>
    /// Cached level and quality, written by SetBaby, IniHeroInfo and UpdateCard. Nothing in this
    /// class reads them back.
    /// </summary>
    public int LvlInfo;
    public int QualityInfo;
    /// <summary>
    /// State given to IniHeroInfo. It is copied into each HeroCard_CBMsg, and CB_ShowHeroInfo
    /// ignores clicks unless it is Combat or Sleep.
    /// </summary>
    private HeroState_ MyState;
    /// <summary>
    /// Summon flag as of the last setup. UpdateCard compares it with the role's current is_call to
    /// detect a summon since then. SetStar reads it to choose normal or grey stars.
    /// </summary>
    private bool Is_Call;
    /// <summary>
    /// Copied from the role's is_xhb_on or from IniHeroInfo's argument, and exposed through
    /// Get_Isxhb.
    /// </summary>
    private bool Is_Xhb;
    /// <summary>
    /// Recomputed each time the call button is restyled. It is true when soul is at least
    /// get_call_need_star().
    /// </summary>
    public bool Can_Call;

    /// <summary>
    /// Star objects in display order. SetStar and SetStars show the first N, so a star count must
    /// not exceed Starts.Length. Starts[0] also supplies the atlas cached for normal and grey
    /// stars.
    /// </summary>
    public GameObject[] Starts;			//星星
    public UILabel Race;				//种族
    public int CharacterType;			//角色属性
    public int RaceType;				//种族属性
    public UISprite Character;			//角色按钮

    /// <summary>
    /// Container for CombatValue. It is shown only for summoned heroes.
    /// </summary>
    public GameObject CombatValueFather;
    public UILabel CombatValue;			//战斗力

    public UILabel Hero_Lv;				//英雄人物等级
    /// <summary>
    /// Container of LevelBar, which shows exp as a fraction of the exp needed for the current
    /// level.
    /// </summary>
    public GameObject Level;
    public UISlider LevelBar;

    /// <summary>
    /// Shown only for unsummoned heroes. InitLanguage expects a UILabel on it.
    /// </summary>
    public GameObject NotGet;
    public UILabel SoulNum;				//伙伴还需碎片数
    /// <summary>
    /// Fragment progress container. SoulBar holds soul / get_call_need_star().
    /// </summary>
    public GameObject SoulLevel;
    public UISlider SoulBar;

    public GameObject[] AeObjs;			//额外数据

    /// <summary>
    /// Role the card currently shows. SetBaby, InitTouxiang, InitPKplayerTouxiang and
    /// InitGrayTouxiang set it, and the click and camp handlers pass it on.
    /// </summary>
    private normalRoleBase babyroleData;
    /// <summary>
    /// Cached from Starts[0] on the first SetBaby call. graystar is the result of
    /// lgAtlasMag.transGrayAtlas on that atlas.
    /// </summary>
    private UIAtlas graystar;
    private UIAtlas normalstar;

    /// <summary>
    /// Cached from the call button's BG sprite on the first SetBaby call. UpdateCard and
    /// UpdateSoulNum swap the BG between these two atlases.
    /// </summary>
    private UIAtlas CallButtonGrayAt;
    private UIAtlas CallButtonNormalAt;

    /// <summary>
    /// Notice badge created by CheckUp on first need. Later checks only toggle its visibility.
    /// </summary>
    private GameObject NoticeInfo;

    public GameObject LeaderObj;		//队长标志

    public int Posid = -1;					//位置id
    public string UUid = "-1";				//UUID
    public int Real_Id = -1;				//roleDataDB id

    /// <summary>
    /// Optional labels that receive localized text in InitLanguage.
    /// </summary>
    public UILabel Rest;
    public UILabel GoFight;

    public UISlider HpLine;						//血量显示

    /// <summary>
    /// Each pair below is a SendMessage target and method name. A send happens only when the object
    /// is non-null and the name is non-empty, so a pair that was never set makes its click do
    /// nothing.
    /// </summary>
    private string CBChFun_Showinfo = string.Empty;
    private GameObject CBChObj_ShowInfo;

    private string CBFun_showInfo = string.Empty;
    private GameObject CBobj_showInfo;

    private string CBFun_Combat = string.Empty;
    private GameObject CBobj_Combat;

    private string CBFun_Sleep = string.Empty;
    private GameObject CBobj_Sleep;

    private string CBFun_Dungeon = string.Empty;
    private GameObject CBobj_Dungeon;

    private string CB_CallBabyFun = string.Empty;
    private GameObject CB_CallBabyGob;

    /// <summary>
    /// Set by SetIsLeader. CampDownClick ignores a click on the current leader while a leader is
    /// being chosen.
    /// </summary>
    public bool isleader = false;
    public GameObject selected;
    public GameObject dead;

    /// <summary>
    /// Set by SetSelect and SetDead. CampUpClick checks isDeaded first, then isSelected, before
    /// redirecting the click to the matching lower-list card.
    /// </summary>
    public bool isSelected = false;
    public bool isDeaded = false;
    /// <summary>
    /// Stored by SetCaptionFunc. SetCaption sends to cap_gob, so it must be set first.
    /// </summary>
    private GameObject cap_gob;
    private string cap_func;

    /// <summary>
    /// Backs the same field that SetBaby and the InitTouxiang variants write. Setting it here does
    /// not refresh any visuals.
    /// </summary>
    public normalRoleBase BabyInfo
    {
        get
        {
            return babyroleData;
        }
        set
        {
            babyroleData = value;
        }
    }

    /// <summary>
    /// Returns the state stored by IniHeroInfo, or the enum's default value before that call.
    /// </summary>
    public HeroState_ GetHeroState()
    {
        return MyState;
    }
    /// <summary>
    /// Unity calls Start once before the card's first frame update, so localized labels are filled
    /// even if no setup method runs.
    /// </summary>
    void Start()
    {

        InitLanguage();
    }

    /// <summary>
    /// Rest and GoFight are optional. NotGet, when present, must carry a UILabel.
    /// </summary>
    void InitLanguage()
    {
        if (Rest) { Rest.text = UIStringMag.inst.relaxt; }
        if (GoFight) { GoFight.text = UIStringMag.inst.Card_Fight; }
        if (NotGet) { NotGet.GetComponent<UILabel>().text = UIStringMag.inst.NothaveGet; }
    }

    public void SetBaby(normalRoleBase role)
    {
        // Main setup from a role. It copies level, quality and flags and caches atlases on first
        // use. It then shows either the summoned view (fight value, level bar) or the unsummoned
        // view (fragment count and bar, with the call button greyed when soul is short).
        // UpdateCard, UpdateSoulNum and UpdateTheMeName depend on this having run.
        tempHeroRoleDb = role;
        LvlInfo = role.lvl;
        QualityInfo = role.prop.quality;
        Is_Call = role.is_call;
        Is_Xhb = role.is_xhb_on;

        // The stars are cached only once. After SetStar has put graystar on Starts[0], reading its
        // atlas again would capture the grey one as the normal atlas.
        if (graystar == null)
        {
            graystar = lgAtlasMag.transGrayAtlas(Starts[0].GetComponent<UISprite>().atlas);
        }

        if (normalstar == null)
        {
            normalstar = Starts[0].GetComponent<UISprite>().atlas;
        }

        // Both call-button caches are filled before any greying below, so CallButtonNormalAt holds
        // the button's atlas as it was before this card greyed it.
        if (CallButtonGrayAt == null)
        {
            CallButtonGrayAt = lgAtlasMag.transGrayAtlas(CallButton.transform.FindChild("BG").GetComponent<UISprite>().atlas);
        }
        if (CallButtonNormalAt == null)
        {
            CallButtonNormalAt = CallButton.transform.FindChild("BG").GetComponent<UISprite>().atlas;
        }
        // The background sprite is picked by role type. Other role types keep the previous sprite
        // name, although the atlas is reset.
        if (RoceBG != null)
        {
            RoceBG.atlas = lgAtlasMag.inst.GetThisAtlas(UIStringMag.inst.CardAtlas);
            if (role.prop.role_type == roleType.RT_BABY)
            {
                RoceBG.spriteName = UIStringMag.inst.GodBG;
            }
            else if (role.prop.role_type == roleType.RT_NORMAL_MONSTER)
            {
                RoceBG.spriteName = UIStringMag.inst.MonsterBG;
            }
            else if (role.prop.role_type == roleType.RT_ROLE)
            {
                RoceBG.spriteName = UIStringMag.inst.TheMeBG;
            }
        }

        babyroleData = role;
        if (Race != null)
        {
            // The description is looked up by the race value and shown in parentheses.
            Race.text = "(" + UIStringMag.inst.UI_RoleRace_to_des[babyroleData.prop.race] + ")";
        }

        RaceType = babyroleData.prop.race;

        CharacterType = babyroleData.prop.hero_career;
        if (Character != null)
        {
            // hero_type_spirite gives the career's sprite name.
            Character.spriteName = equipDefine.hero_type_spirite[babyroleData.prop.hero_career];
        }

        // SetStar reads Is_Call, which was set from role.is_call above, so stars come out grey for
        // unsummoned heroes.
        SetStar(babyroleData.star);

        if (babyroleData.is_call)
        {
            CombatValueFather.SetActive(true);
            CombatValue.text = babyroleData.getFight().ToString();
            Level.SetActive(true);
            // Fraction of the exp needed for the current level. For example, 150 exp with 600
            // needed gives 0.25.
            LevelBar.sliderValue = (float)babyroleData.exp / (float)roleDataDB.Ins.getLvl_needExp(babyroleData.lvl);
            NotGet.SetActive(false);
            SoulNum.text = string.Empty;
            SoulLevel.SetActive(false);
        }
        else
        {
            CombatValueFather.SetActive(false);
            CombatValue.text = string.Empty;
            Level.SetActive(false);
            // Not enough fragments to summon, so the button is greyed and the label gets the
            // grey-coloured call text.
            if (babyroleData.soul < babyroleData.get_call_need_star())
            {
                Can_Call = false;

                // Greys whichever atlas is currently on the BG. UpdateCard and UpdateSoulNum use
                // the cached CallButtonGrayAt instead.
                CallButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = lgAtlasMag.transGrayAtlas(CallButton.transform.FindChild("BG").GetComponent<UISprite>().atlas);
                CallButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.UI_GrayColor + UIStringMag.inst.Call;
                CallButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0, 0, 0, 1);
            }
            else
            {

                // Enough fragments, so the cached normal atlas and the coloured outline are
                // restored.
                CallButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = CallButtonNormalAt;
                CallButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.Call;
                CallButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0.2f, 0.08f, 0.2f, 1);

                Can_Call = true;
            }
            NotGet.SetActive(true);
            // Shows soul over the requirement. For example, 12 fragments of 30 reads "12/30", and
            // the bar gets 12/30 = 0.4.
            SoulNum.text = babyroleData.soul.ToString() + "/" + babyroleData.get_call_need_star();
            SoulLevel.SetActive(true);
            SoulBar.sliderValue = (float)babyroleData.soul / (float)babyroleData.get_call_need_star();
        }
    }

    //檢查升階/升星提示
    public void CheckUp(normalRoleBase baby)
    {
        // Shows at most one notice badge on a summoned hero when a quality upgrade or a star-up is
        // possible. Quality is checked first, and the star check runs only when no quality notice
        // was raised. For an unsummoned hero, the badge is left as it was.
        bool have_notice = false;

        if (baby.is_call)
        {
            //檢查升階
            if (!baby.is_top_quality() && baby.Is_Can_Upgrade())
            {
                if (NoticeInfo == null)
                {
                    // The badge is created from the index panel's prefab, attached to this card
                    // and kept in NoticeInfo, so later checks reuse it.
                    GameObject NumObj = Instantiate(UIIndexPanelLogic.Ins.NoticeNumberPreb) as GameObject;
                    NumObj.GetComponent<NoticeNumber>().SetNoticePos(this.gameObject, 12);
                    NumObj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    NoticeInfo = NumObj;
                }

                have_notice = true;
            }
            else
            {
                have_notice = false;
            }

            //檢查升星
            if (!baby.Is_Max_stat() && baby.soul >= baby.get_star_up_need() && !have_notice)
            {
                if (NoticeInfo == null)
                {
                    GameObject NumObj = Instantiate(UIIndexPanelLogic.Ins.NoticeNumberPreb) as GameObject;
                    NumObj.GetComponent<NoticeNumber>().SetNoticePos(this.gameObject, 12);
                    NumObj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    NoticeInfo = NumObj;
                }

                have_notice = true;
            }

            //是否顯示
            if (!have_notice)
            {
                if (NoticeInfo) { NoticeInfo.SetActive(false); }
            }
            else
            {
                if (NoticeInfo) { NoticeInfo.SetActive(true); }
            }
        }

    }

    //初始化信息
    public void IniHeroInfo(bool is_Call, bool is_xhb, string Name, int quality, int qualitylevel, int lvl, string icon_atlst, string icon_sprintName, string icon_atlstBG, string icon_spriteBG, string icon_atlstFG, string icon_spriteFG, HeroState_ thisState)
    {

        // Sets up the card from explicit values and wires the buttons. It hides every action
        // button, then shows the Sleep button for Combat or the Combat button for Sleep when
        // summoned, or the call button when not. The portrait is greyed for unsummoned heroes. It
        // reads babyroleData at the end, so SetBaby or an Init variant must run first.
        LvlInfo = lvl;
        QualityInfo = quality;
        Is_Call = is_Call;
        Is_Xhb = is_xhb;
        // IniCB points the portrait at CB_ShowHeroInfo or CB_ShowModel depending on is_Call, so it
        // needs the new value.
        IniCB(is_Call);
        // Everything is cleared first, so only the buttons enabled below remain visible.
        ClearShowButton();
        MyState = thisState;

        if (is_Call)
        {
            // States other than Combat and Sleep show no action button.
            switch (thisState)
            {
                case HeroState_.Combat:
                    SleepButtonActive(true);
                    break;
                case HeroState_.Sleep:
                    CombatButtonActive(true);
                    break;
            }
        }
        else
        {
            JoinFlag.SetActive(false);
            CallButton.gameObject.SetActive(true);

        }

        // This overrides the switch above for is_xhb cards that are sleeping. SleepButtonActive
        // writes Card_Fight into the badge label, so the fixed text has to be written after it.
        if (is_xhb && thisState == HeroState_.Sleep)
        {
            CombatButtonActive(false);
            SleepButtonActive(true);
            JoinFlag.transform.FindChild("Label").GetComponent<UILabel>().text = "伙 伴";
        }

        if (is_Call)
        {
            if (HeroBg)
            {
                HeroBg.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlst);
                HeroBg.spriteName = icon_sprintName;
            }

            if (HeroQualityBG)
            {
                HeroQualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlstBG);
                HeroQualityBG.spriteName = icon_spriteBG;
            }
            if (HeroQualityFG)
            {
                HeroQualityFG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlstFG);
                HeroQualityFG.spriteName = icon_spriteFG;
            }
            if (Hero_Lv)
            {
                Hero_Lv.text = "Lv." + lvl.ToString();
            }
            if (Hero_Name)
            {
                if (qualitylevel > 0)
                {
                    // The colour entry at quality - 1 precedes the "+n" suffix, so quality must be
                    // at least 1. For example, quality 3 and quality level 2 append entry 2, then
                    // "+2".
                    Hero_Name.text = Name + UIStringMag.inst.UI_QualityFrontColor[quality - 1] + "+" + qualitylevel.ToString();
                }
                else
                {
                    Hero_Name.text = Name;
                }
            }
        }
        else
        {
            // Unsummoned heroes get the same sprites on grey versions of their atlases, and no
            // level text.
            if (HeroBg)
            {
                HeroBg.atlas = lgAtlasMag.transGrayAtlas(lgAtlasMag.inst.GetThisAtlas(icon_atlst));
                HeroBg.spriteName = icon_sprintName;
            }

            if (HeroQualityBG)
            {
                HeroQualityBG.atlas = lgAtlasMag.transGrayAtlas(lgAtlasMag.inst.GetThisAtlas(icon_atlstBG));
                HeroQualityBG.spriteName = icon_spriteBG;
            }
            if (HeroQualityFG)
            {
                HeroQualityFG.atlas = lgAtlasMag.transGrayAtlas(lgAtlasMag.inst.GetThisAtlas(icon_atlstFG));
                HeroQualityFG.spriteName = icon_spriteFG;
            }
            if (Hero_Lv)
            {
                Hero_Lv.text = string.Empty;
            }
            if (Hero_Name)
            {
                Hero_Name.text = Name;
            }
        }

        if (obj_EnployNeed)
        {
            obj_EnployNeed.SetActive(false);
        }

        // The player's own character, matched by real_id with dotaClient.Ins.theMe, cannot be
        // rested. Its sleep button is greyed, loses its collider, gets a colour-tagged label and
        // replaces the combat button.
        if (babyroleData.prop.real_id == dotaClient.Ins.theMe.prop.real_id)
        {
            SleepButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = lgAtlasMag.transGrayAtlas(SleepButton.transform.FindChild("BG").GetComponent<UISprite>().atlas);
            SleepButton.transform.GetComponent<BoxCollider>().enabled = false;
            SleepButton.transform.FindChild("Label").GetComponent<UILabel>().text = "[9c9c9c]" + UIStringMag.inst.relaxt;
            SleepButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0, 0, 0, 1);

            CombatButton.gameObject.SetActive(false);
            SleepButton.gameObject.SetActive(true);
        }
    }

    //更新卡片的显示状态
    public void UpdateCard()
    {
        // Refreshes the card from tempHeroRoleDb by comparing the cached Is_Call with the role's
        // current is_call. If the hero is still unsummoned, the fragments and call button are
        // updated. If it has just been summoned, the card switches to the summoned look and reruns
        // SetBaby. If it was already summoned, level, stars, fight value, frame and name are
        // refreshed. Is_Call true with the role unsummoned matches no branch.
        if (!Is_Call && !tempHeroRoleDb.is_call)
        {
            SoulNum.text = babyroleData.soul.ToString() + "/" + babyroleData.get_call_need_star();
            SoulBar.sliderValue = (float)babyroleData.soul / (float)babyroleData.get_call_need_star();

            if (tempHeroRoleDb.soul < tempHeroRoleDb.get_call_need_star())
            {
                Can_Call = false;
                CallButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = CallButtonGrayAt;
                CallButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.UI_GrayColor + UIStringMag.inst.Call;
                CallButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0, 0, 0, 1);
            }
            else
            {
                Can_Call = true;
                CallButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = CallButtonNormalAt;
                CallButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.Call;
                CallButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0.2f, 0.08f, 0.2f, 1);
            }
        }
        else if (!Is_Call && tempHeroRoleDb.is_call)
        {
            // Records the summon, so later calls take the third branch.
            Is_Call = tempHeroRoleDb.is_call;
            ClearShowButton();
            // A newly summoned hero starts with only the combat button.
            CombatButtonActive(true);
            if (HeroBg)
            {
                HeroBg.atlas = lgAtlasMag.inst.GetThisAtlas(tempHeroRoleDb.prop.icon_atlas);
                HeroBg.spriteName = tempHeroRoleDb.prop.icon_spriteName;
            }

            if (HeroQualityBG)
            {
                // Index 0 of HeroQuality_Head_Bottom and HeroQuality_Head_Edge names the atlas,
                // and the quality value picks the sprite. The InitTouxiang callers use the same
                // layout.
                HeroQualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Bottom[0]);
                HeroQualityBG.spriteName = equipDefine.HeroQuality_Head_Bottom[tempHeroRoleDb.prop.quality];
            }
            if (HeroQualityFG)
            {
                HeroQualityFG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Edge[0]);
                HeroQualityFG.spriteName = equipDefine.HeroQuality_Head_Edge[tempHeroRoleDb.prop.quality];
            }
            if (Hero_Lv)
            {
                Hero_Lv.text = "Lv." + tempHeroRoleDb.lvl.ToString();
            }
            if (Hero_Name)
            {
                if (tempHeroRoleDb.qualityLvl > 0)
                {
                    Hero_Name.text = tempHeroRoleDb.nickName + UIStringMag.inst.UI_QualityFrontColor[tempHeroRoleDb.prop.quality - 1] + "+" + tempHeroRoleDb.qualityLvl.ToString();
                }
                else
                {
                    Hero_Name.text = tempHeroRoleDb.nickName;
                }
            }
            // Rewires the portrait from CB_ShowModel, which IniCB set for the unsummoned card, to
            // CB_ShowHeroInfo.
            ShowHeroInfo.target = this.gameObject;
            ShowHeroInfo.functionName = "CB_ShowHeroInfo";
            ShowHeroInfo.trigger = UIButtonMessage.Trigger.OnClick;

            // SetBaby redoes the fight value, level bar, stars and race with the summoned flags.
            SetBaby(tempHeroRoleDb);
        }
        else if (Is_Call && tempHeroRoleDb.is_call)
        {
            // Refreshes the values that change through levelling, quality upgrades or star-ups.
            LvlInfo = tempHeroRoleDb.lvl;
            QualityInfo = tempHeroRoleDb.prop.quality;
            SetStar(tempHeroRoleDb.star);

            CombatValueFather.SetActive(true);
            CombatValue.text = tempHeroRoleDb.getFight().ToString();

            Level.SetActive(true);
            LevelBar.sliderValue = (float)tempHeroRoleDb.exp / (float)roleDataDB.Ins.getLvl_needExp(tempHeroRoleDb.lvl);

            if (HeroQualityBG)
            {
                HeroQualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Bottom[0]);
                HeroQualityBG.spriteName = equipDefine.HeroQuality_Head_Bottom[tempHeroRoleDb.prop.quality];
            }
            if (HeroQualityFG)
            {
                HeroQualityFG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Edge[0]);
                HeroQualityFG.spriteName = equipDefine.HeroQuality_Head_Edge[tempHeroRoleDb.prop.quality];
            }
            if (Hero_Lv)
            {
                Hero_Lv.text = "Lv." + tempHeroRoleDb.lvl.ToString();
            }
            if (Hero_Name)
            {
                if (tempHeroRoleDb.qualityLvl > 0)
                {
                    Hero_Name.text = tempHeroRoleDb.nickName + UIStringMag.inst.UI_QualityFrontColor[tempHeroRoleDb.prop.quality - 1] + "+" + tempHeroRoleDb.qualityLvl.ToString();
                }
                else
                {
                    Hero_Name.text = tempHeroRoleDb.nickName;
                }
            }
        }
    }

    //是否显示名字
    public void SetShowHeroName(bool showName)
    {
        // Only toggles visibility. The name text is kept.
        if (Hero_Name)
        {
            Hero_Name.gameObject.SetActive(showName);
        }
    }

    //更改头像信息
    public void InitTouxiang(normalRoleBase role, bool showName, bool showlvl)
    {
        // Portrait-only setup from a role. Frame sprites are chosen by quality and drawn through
        // Init with position 0, and stars come from role.star. The caller chooses whether name and
        // level are visible. Buttons and summon state are not touched.
        babyroleData = role;
        int level = role.prop.quality;
        string bgAtlas = equipDefine.HeroQuality_Head_Bottom[0];
        string bgIcon = equipDefine.HeroQuality_Head_Bottom[level];
        string frAtlas = equipDefine.HeroQuality_Head_Edge[0];
        string frIcon = equipDefine.HeroQuality_Head_Edge[level];
        // Init adds the quality colour only when quality is above 0, so quality 0 leaves the name
        // plain.
        Init(role.NickName, level, role.lvl, role.get_real_id(), 0,
        role.prop.icon_atlas, role.prop.icon_spriteName, bgAtlas, bgIcon, frAtlas, frIcon);
        SetStars(role.star);
        if (Hero_Name)
        {
            Hero_Name.gameObject.SetActive(showName);
        }
        if (Hero_Lv)
        {
            Hero_Lv.gameObject.SetActive(showlvl);
        }
    }

    //更改头像信息
    public void InitPKplayerTouxiang(normalRoleBase role, int _quality, bool showName, bool showlvl)
    {
        // Same as InitTouxiang, except the caller supplies the quality, so the frame and name
        // colour can differ from role.prop.quality.
        babyroleData = role;
        int level = _quality;
        string bgAtlas = equipDefine.HeroQuality_Head_Bottom[0];
        string bgIcon = equipDefine.HeroQuality_Head_Bottom[level];
        string frAtlas = equipDefine.HeroQuality_Head_Edge[0];
        string frIcon = equipDefine.HeroQuality_Head_Edge[level];
        Init(role.NickName, level, role.lvl, role.get_real_id(), 0,
        role.prop.icon_atlas, role.prop.icon_spriteName, bgAtlas, bgIcon, frAtlas, frIcon);
        SetStars(role.star);
        if (Hero_Name)
        {
            Hero_Name.gameObject.SetActive(showName);
        }
        if (Hero_Lv)
        {
            Hero_Lv.gameObject.SetActive(showlvl);
        }
    }

    /// <summary>
    /// Variant that always hides name and level and takes the star count from role.prop.star rather
    /// than role.star.
    /// </summary>
    public void InitTouxiang(normalRoleBase role)
    {
        babyroleData = role;
        int level = role.prop.quality;
        string bgAtlas = equipDefine.HeroQuality_Head_Bottom[0];
        string bgIcon = equipDefine.HeroQuality_Head_Bottom[level];
        string frAtlas = equipDefine.HeroQuality_Head_Edge[0];
        string frIcon = equipDefine.HeroQuality_Head_Edge[level];
        Init(role.NickName, level, role.lvl, role.get_real_id(), 0,
        role.prop.icon_atlas, role.prop.icon_spriteName, bgAtlas, bgIcon, frAtlas, frIcon);
        SetStars(role.prop.star);
        if (Hero_Name)
        {
            Hero_Name.gameObject.SetActive(false);
        }
        if (Hero_Lv)
        {
            Hero_Lv.gameObject.SetActive(false);
        }
    }

    //更改灰色头像信息
    public void InitGrayTouxiang(normalRoleBase TempBaby)
    {
        // Greys the portrait without calling Init. Real_Id, Posid, the name text and the level
        // text keep their previous values, and the name and level are hidden.
        babyroleData = TempBaby;
        int level = TempBaby.prop.quality;
        string head_atlas = TempBaby.prop.icon_atlas;
        string head_name = TempBaby.prop.icon_spriteName;
        string bottom_atlas = equipDefine.HeroQuality_Head_Bottom[0];
        string bottom_name = equipDefine.HeroQuality_Head_Bottom[level];
        string frame_atlas = equipDefine.HeroQuality_Head_Edge[0];
        string frame_name = equipDefine.HeroQuality_Head_Edge[level];
        if (HeroBg)
        {
            HeroBg.atlas = lgAtlasMag.transGrayAtlas(lgAtlasMag.inst.GetThisAtlas(head_atlas));
            HeroBg.spriteName = head_name;
        }

        if (HeroQualityBG)
        {
            HeroQualityBG.atlas = lgAtlasMag.transGrayAtlas(lgAtlasMag.inst.GetThisAtlas(bottom_atlas));
            HeroQualityBG.spriteName = bottom_name;
        }
        if (HeroQualityFG)
        {
            HeroQualityFG.atlas = lgAtlasMag.transGrayAtlas(lgAtlasMag.inst.GetThisAtlas(frame_atlas));
            HeroQualityFG.spriteName = frame_name;
        }
        if (Hero_Name)
        {
            Hero_Name.gameObject.SetActive(false);
        }
        if (Hero_Lv)
        {
            Hero_Lv.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets portrait atlases and sprites, the level text and the name. When quality is above 0, the
    /// name gets UI_QualityFrontColor[quality - 1] as a prefix, so quality 2 uses entry 1. It also
    /// records Real_Id and Posid, which outgoing callback messages carry.
    /// </summary>
    public void Init(string Name, int quality, int lvl, int real_id, int _posid, string icon_atlst, string icon_sprintName, string icon_atlstBG, string icon_spriteBG, string icon_atlstFG, string icon_spriteFG)
    {

        if (HeroBg)
        {
            HeroBg.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlst);

            HeroBg.spriteName = icon_sprintName;
        }

        if (HeroQualityBG)
        {
            HeroQualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlstBG);
            HeroQualityBG.spriteName = icon_spriteBG;
        }
        if (HeroQualityFG)
        {
            HeroQualityFG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlstFG);
            HeroQualityFG.spriteName = icon_spriteFG;
        }
        if (Hero_Lv)
        {
            Hero_Lv.text = "Lv." + lvl.ToString();
        }
        if (Hero_Name)
        {
            if (quality > 0)
            {
                Hero_Name.text = UIStringMag.inst.UI_QualityFrontColor[quality - 1] + Name;
            }
            else
            {
                Hero_Name.text = Name;
            }
        }
        Real_Id = real_id;
        Posid = _posid;
    }

    //设置星星
    private void SetStar(int starNumber)
    {
        // Hides every star, then shows the first starNumber using the normal atlas if summoned and
        // the grey one otherwise. For example, 3 on a five-star row shows indices 0 to 2. It
        // relies on the atlases cached in SetBaby.
        for (int i = 0; i < Starts.Length; i++)
        {
            Starts[i].SetActive(false);
        }
        for (int i = 1; i <= starNumber; i++)
        {
            Starts[i - 1].SetActive(true);
            if (Is_Call)
            {
                Starts[i - 1].GetComponent<UISprite>().atlas = normalstar;
            }
            else
            {
                Starts[i - 1].GetComponent<UISprite>().atlas = graystar;
            }
        }
    }

    //简单版-设置星星
    public void SetStars(int starNumber)
    {
        // Same counting as SetStar, but each star keeps its current atlas, so it works without the
        // SetBaby caches.
        for (int i = 0; i < Starts.Length; i++)
        {
            Starts[i].SetActive(false);
        }
        for (int i = 1; i <= starNumber; i++)
        {
            Starts[i - 1].SetActive(true);
        }
    }

    //显示或隐藏选择框
    public void ShowActive(bool isActive)
    {
        // Active must be assigned.
        Active.SetActive(isActive);
    }

    //设置位置id
    public void SetPosid(int thisposid)
    {
        // Posid goes into callback messages, and CampUpClick can overwrite it with a slot index.
        Posid = thisposid;
    }

    //设置UUid
    public void SetUUid(string thisUUid)
    {
        UUid = thisUUid;
    }

    //设置实际化id
    public void SetRealId(int real_Id)
    {
        Real_Id = real_Id;
    }

    public bool Get_IsCall()
    {
        return Is_Call;
    }

    public bool Get_Isxhb()
    {
        return Is_Xhb;
    }

    //点击英雄头像的事件
    public void setHeroInfoFunc(onHeroInfo func)
    {
        // Points the portrait button at onShowHeroInfo, replacing whatever IniCB set, so portrait
        // clicks reach the delegate instead of the SendMessage callbacks.
        if (ShowHeroInfo != null)
        {
            ShowHeroInfo.functionName = "onShowHeroInfo";
            ShowHeroInfo.target = gameObject;
        }

        funcOnHeroInfo = func;
    }

    //点击英雄头像的事件
    public void onShowHeroInfo()
    {
        // Does nothing until setHeroInfoFunc has supplied a delegate.
        if (funcOnHeroInfo != null)
        {
            funcOnHeroInfo(this);
        }
    }

    //設定查看伙伴資訊回調
    public void SetShowHeroInfoCB(GameObject CBobj, string cbfun)
    {
        // Registers the receiver for CB_ShowHeroInfo. The named method receives a HeroCard_CBMsg.
        CBobj_showInfo = CBobj;
        CBFun_showInfo = cbfun;
    }

    //設定上陣回調
    public void SetCombatCB(GameObject CBobj, string cbfun)
    {
        // Registers the receiver for CB_Combat.
        CBobj_Combat = CBobj;
        CBFun_Combat = cbfun;
    }

    //設定下陣回調
    public void SetSleepCB(GameObject CBobj, string cbfun)
    {
        // Registers the receiver for CB_Sleep.
        CBobj_Sleep = CBobj;
        CBFun_Sleep = cbfun;
    }

    //設定替補回調
    public void SetChangeHeroInfo(GameObject CBobj, string cbfun)
    {
        // Registers the receiver for ChangeHeroInfo.
        CBChObj_ShowInfo = CBobj;
        CBChFun_Showinfo = cbfun;
    }

    //設定去副本回調
    public void SetGo_Dungeon(GameObject CBobj, string cbfun)
    {
    }

    //更換伙伴
    public void ChangeHeroInfo()
    {
        // Sends position, real id and state to the receiver registered by SetChangeHeroInfo, if
        // both parts were set.
        HeroCard_CBMsg msg;

        if (CBChObj_ShowInfo != null && CBChFun_Showinfo != string.Empty)
        {
            msg = new HeroCard_CBMsg();
            msg.Posid = Posid;
            msg.real_Id = Real_Id;
            msg.thisState = MyState;

            CBChObj_ShowInfo.SendMessage(CBChFun_Showinfo, msg);
        }
    }

    //显示3D模型回掉
    public void CB_ShowModel()
    {
        // Portrait click for unsummoned cards. It wraps the role in a new pkPlayer and opens the
        // role viewer with all three flags false.
        if (babyroleData != null)
        {
            pkPlayer theBaby = new pkPlayer();
            theBaby.player = babyroleData;
            uiRoleWatchMag.inst.openRoleWatch(theBaby, false, false, false);
        }
    }

    //顯示伙伴資訊回調
    public void CB_ShowHeroInfo()
    {
        // Clicks in any other state return before the position flag is set.
        if (MyState != HeroState_.Combat && MyState != HeroState_.Sleep) { return; }

        // The flag is set even when no receiver is registered.
        lgHeroMag.Ins.NeedChangePostiton = true;

        HeroCard_CBMsg msg;

        if (CBobj_showInfo != null && CBFun_showInfo != string.Empty)
        {
            msg = new HeroCard_CBMsg();
            msg.Posid = Posid;
            msg.real_Id = Real_Id;
            msg.thisState = MyState;

            CBobj_showInfo.SendMessage(CBFun_showInfo, msg);
        }
    }

    //上陣回調
    public void CB_Combat()
    {
        // The player's own character cannot be sent into battle from here. IniHeroInfo also hides
        // its combat button.
        if (babyroleData.prop.real_id == dotaClient.Ins.theMe.prop.real_id) { return; }

        HeroCard_CBMsg msg;

        if (CBobj_Combat != null && CBFun_Combat != string.Empty)
        {
            msg = new HeroCard_CBMsg();
            msg.Posid = Posid;
            msg.real_Id = Real_Id;
            msg.thisState = MyState;

            CBobj_Combat.SendMessage(CBFun_Combat, msg);
        }
    }

    //下陣回調
    public void CB_Sleep()
    {
        // There is no own-character check here. For that card, IniHeroInfo and SleepButtonActive
        // disable the sleep button's collider instead.
        HeroCard_CBMsg msg;

        if (CBobj_Sleep != null && CBFun_Sleep != string.Empty)
        {
            msg = new HeroCard_CBMsg();
            msg.Posid = Posid;
            msg.real_Id = Real_Id;
            msg.thisState = MyState;

            CBobj_Sleep.SendMessage(CBFun_Sleep, msg);
        }
    }

    //去副本給玩家抓
    public void CB_Go_Dungeon()
    {
        // Plays a UI sound, then opens the dungeon popup with the role's soul resource and the
        // role.
        SoundMag.Ins.Play("EUI22", false, PlayType.PT_Effect);
        Pop_Dungeon_Panel.ins.InitItem(babyroleData.get_soul_res(), babyroleData);
    }

    /// <summary>
    /// Registers the receiver for CB_CallBaby, which receives the role itself rather than a
    /// HeroCard_CBMsg.
    /// </summary>
    public void SetCallBabyCallBack(GameObject Cb_Obj, string Cb_Fun)
    {
        CB_CallBabyGob = Cb_Obj;
        CB_CallBabyFun = Cb_Fun;
    }

    public void CB_CallBaby()
    {
        // Sends regardless of Can_Call, so the receiver must check whether there are enough
        // fragments.
        if (CB_CallBabyGob != null && CB_CallBabyFun != string.Empty)
        {
            CB_CallBabyGob.SendMessage(CB_CallBabyFun, babyroleData);
        }
    }

    /// <summary>
    /// Points each present button at a handler method of this component by name, which
    /// UIButtonMessage invokes on click. The portrait goes to CB_ShowHeroInfo for summoned cards
    /// and to CB_ShowModel otherwise.
    /// </summary>
    private void IniCB(bool is_Call)
    {
        if (CombatButton)
        {
            CombatButton.target = this.gameObject;
            CombatButton.functionName = "CB_Combat";
            CombatButton.trigger = UIButtonMessage.Trigger.OnClick;
        }

        if (SleepButton)
        {
            SleepButton.target = this.gameObject;
            SleepButton.functionName = "CB_Sleep";
            SleepButton.trigger = UIButtonMessage.Trigger.OnClick;
        }

        if (ShowHeroInfo && is_Call)
        {
            ShowHeroInfo.target = this.gameObject;
            ShowHeroInfo.functionName = "CB_ShowHeroInfo";
            ShowHeroInfo.trigger = UIButtonMessage.Trigger.OnClick;
        }
        else if (ShowHeroInfo && !is_Call)
        {
            ShowHeroInfo.target = this.gameObject;
            ShowHeroInfo.functionName = "CB_ShowModel";
            ShowHeroInfo.trigger = UIButtonMessage.Trigger.OnClick;
        }

        if (CallButton)
        {
            CallButton.target = this.gameObject;
            CallButton.functionName = "CB_CallBaby";
            CallButton.trigger = UIButtonMessage.Trigger.OnClick;
        }

        if (Go_Dungeon)
        {
            Go_Dungeon.target = this.gameObject;
            Go_Dungeon.functionName = "CB_Go_Dungeon";
            Go_Dungeon.trigger = UIButtonMessage.Trigger.OnClick;
        }
    }

    /// <summary>
    /// Hides the badge and every action button. CallButton and JoinFlag are not null-checked.
    /// </summary>
    private void ClearShowButton()
    {
        JoinFlag.SetActive(false);
        CombatButtonActive(false);
        SleepButtonActive(false);
        EmployButtonActive(false);
        CallButton.gameObject.SetActive(false);

    }

    /// <summary>
    /// Showing or hiding the combat button also hides the join badge.
    /// </summary>
    private void CombatButtonActive(bool isactive)
    {
        if (CombatButton)
        {
            CombatButton.gameObject.SetActive(isactive);
            JoinFlag.SetActive(false);
        }

    }

    /// <summary>
    /// Showing or hiding the sleep button shows the badge with the fight label. For the player's
    /// own character, the button is also greyed and its collider disabled, which requires
    /// babyroleData to be set.
    /// </summary>
    private void SleepButtonActive(bool isactive)
    {
        if (SleepButton)
        {
            SleepButton.gameObject.SetActive(isactive);
            JoinFlag.SetActive(true);
            JoinFlag.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.Card_Fight;
        }

        if (babyroleData.prop.real_id == dotaClient.Ins.theMe.prop.real_id)
        {
            SleepButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = lgAtlasMag.transGrayAtlas(SleepButton.transform.FindChild("BG").GetComponent<UISprite>().atlas);
            SleepButton.transform.GetComponent<BoxCollider>().enabled = false;
        }
    }

    private void EmployButtonActive(bool isactive)
    {
        if (EmployButton)
        {
            EmployButton.gameObject.SetActive(isactive);
        }

    }

    /// <summary>
    /// Unlike the other name setters, this puts the quality colour before the name and applies it
    /// even without a quality level, so quality must be at least 1. For example, quality 2 with
    /// quality level 0 gives entry 1 followed by the nickname.
    /// </summary>
    public void UpdateTheMeName()
    {
        if (Hero_Name)
        {
            if (tempHeroRoleDb.qualityLvl > 0)
            {
                Hero_Name.text = UIStringMag.inst.UI_QualityFrontColor[tempHeroRoleDb.prop.quality - 1] + tempHeroRoleDb.nickName + "+" + tempHeroRoleDb.qualityLvl.ToString();
            }
            else
            {
                Hero_Name.text = UIStringMag.inst.UI_QualityFrontColor[tempHeroRoleDb.prop.quality - 1] + tempHeroRoleDb.nickName;
            }
        }
    }

    /// <summary>
    /// Same fragment refresh as UpdateCard's first branch, without checking summon state. The text
    /// and bar read babyroleData while the button test reads tempHeroRoleDb, and SetBaby makes both
    /// the same role.
    /// </summary>
    public void UpdateSoulNum()
    {
        SoulNum.text = babyroleData.soul.ToString() + "/" + babyroleData.get_call_need_star();
        SoulBar.sliderValue = (float)babyroleData.soul / (float)babyroleData.get_call_need_star();

        if (tempHeroRoleDb.soul < tempHeroRoleDb.get_call_need_star())
        {
            Can_Call = false;
            CallButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = CallButtonGrayAt;
            CallButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.UI_GrayColor + UIStringMag.inst.Call;
            CallButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0, 0, 0, 1);
        }
        else
        {
            Can_Call = true;
            CallButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = CallButtonNormalAt;
            CallButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.Call;
            CallButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0.2f, 0.08f, 0.2f, 1);
        }
    }

    /// <summary>
    /// LeaderObj is optional, but the flag is stored either way.
    /// </summary>
    public void SetIsLeader(bool isshow)
    {
        isleader = isshow;
        if (LeaderObj != null)
            LeaderObj.SetActive(isleader);
    }

    /// <summary>
    /// Makes clicks on the card itself call CampUpClick through NGUI's UIEventListener, replacing
    /// any earlier onClick.
    /// </summary>
    public void SetIsUpCamp(bool isUp)
    {
        UIEventListener.Get(this.gameObject).onClick = CampUpClick;
    }

    /// <summary>
    /// Makes clicks on the card call CampDownClick, replacing any earlier onClick.
    /// </summary>
    public void SetIsDownCamp(bool isDown)
    {
        UIEventListener.Get(this.gameObject).onClick = CampDownClick;
    }

    /// <summary>
    /// Handles a click on a card in the upper camp list. A dead or selected card forwards the click
    /// to the card at the same index in campDownListBabys by invoking that card's onClick.
    /// Otherwise, when no leader is being chosen, the hero is added to the nearest free slot of the
    /// current formation.
    /// </summary>
    private void CampUpClick(GameObject go)
    {
        if (isDeaded)
        {
            // The index stays -1 when this card is not in campListBabys, and then nothing is
            // forwarded.
            int index = -1;
            for (int i = 0; i < CampGrid.Ins.campListBabys.Length; i++)
            {
                if (CampGrid.Ins.campListBabys[i] == gameObject)
                {
                    index = i;
                    Posid = i;
                    break;
                }
            }

            if (index >= 0)
            {
                GameObject gob = CampGrid.Ins.campDownListBabys[index];
                gob.GetComponent<UIEventListener>().onClick(gob);
            }
        }
        else if (isSelected)
        {
            for (int i = 0; i < CampGrid.Ins.campListBabys.Length; i++)
            {
                if (CampGrid.Ins.campListBabys[i] == gameObject)
                {
                    Posid = i;
                    break;
                }
            }

            // Posid is the index found above, or its previous value when this card is not in the
            // list.
            GameObject gob = CampGrid.Ins.campDownListBabys[Posid];
            gob.GetComponent<UIEventListener>().onClick(gob);
        }
        else
        {
            if (!CampGrid.Ins.IsChooseLeader)
            {
                // A negative slot index means no slot is available, and the else branch shows a
                // notice.
                Posid = CampGrid.Ins.GetNearUIObjIndex;
                if (Posid >= 0)
                {
                    //检查是否可以上阵
                    if (CampGrid.Ins.count == babyPackMgr.Ins.max_fight_baby + 1)
                    {
                        gameObject.collider.enabled = true;
                        NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.yz_can_not_up_by_rangeOut, 0);
                        return;
                    }

                    CampInfoList.Ins.target = gameObject;
                    // The battle formation also passes ZY_id. The other formations pass only the
                    // role and slot.
                    if (CampInfoList.Ins.formation == CampInfoList.Formation.kZhanYi)//战役
                    {
                        CampInfoList.Ins.SetCampData(babyroleData, CampInfoList.Ins.ZY_id, Posid);
                    }
                    else if (CampInfoList.Ins.formation == CampInfoList.Formation.kYZ)//勇者挑战
                    {
                        CampInfoList.Ins.SetCampData(babyroleData, Posid);
                    }
                    else
                    {
                        CampInfoList.Ins.SetCampData(babyroleData, Posid);
                    }
                }
                else
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.yz_can_not_up, 0);
                }
            }
        }
    }
    private void CampDownClick(GameObject go)
    {
        // Handles a click on a placed card. In the arena defence formation, the click is refused
        // when one or fewer cards are placed. While a leader is being chosen, a non-leader card
        // becomes leader. Otherwise, the hero is removed from the formation at Posid.
        if (CampInfoList.Ins.formation == CampInfoList.Formation.kJJCDefence)
        {
            // Counts the non-null entries of campListBabys. With a single placed card, a notice is
            // shown and nothing changes, and this also blocks leader selection.
            int nums = 0;

            for (int j = 0; j < CampGrid.Ins.campListBabys.Length; j++)
            {
                if (CampGrid.Ins.campListBabys[j] != null)
                {
                    nums++;
                }
            }
            if (nums <= 1)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.JJCDefenceTeam, 0);
                return;
            }
        }
        // Clicking the current leader during leader selection is ignored.
        if (CampGrid.Ins.IsChooseLeader)
        {
            if (isleader)
            {
                return;
            }
            else
            {
                CampInfoList.Ins.target = gameObject;
                BecomeLeader(true);
            }
        }
        else
        {
            CampInfoList.Ins.target = gameObject;
            if (CampInfoList.Ins.formation == CampInfoList.Formation.kZhanYi)//战役
            {
                CampInfoList.Ins.RemoveCampData(babyroleData, CampInfoList.Ins.ZY_id, Posid);
            }
            else if (CampInfoList.Ins.formation == CampInfoList.Formation.kYZ)//勇者挑战
            {
                CampInfoList.Ins.RemoveCampData(babyroleData, Posid);
            }
            else
            {
                CampInfoList.Ins.RemoveCampData(babyroleData, Posid);
            }
        }
    }

    public void SetDead(bool isdead)
    {
        // Writes the death text into the UILabel on dead's second child on each call, so that
        // child must exist and carry a UILabel.
        dead.transform.GetChild(1).gameObject.GetComponent<UILabel>().text = UIStringMag.inst.HadDied;
        isDeaded = isdead;
        dead.SetActive(isdead);
    }

    public void SetSelect(bool isSelect)
    {
        // selected must be assigned.
        isSelected = isSelect;
        selected.SetActive(isSelect);
    }

    public void BecomeLeader(bool istrigger)
    {
        // Picks the team id for the current formation: ZY_id for the battle formation and a
        // teamMgr id for the others. It then asks CampInfoList to make this role captain.
        // Formations not listed do nothing.
        if (CampInfoList.Ins.formation == CampInfoList.Formation.kZhanYi) //战役
        {
            CampInfoList.Ins.SetCaptain(babyroleData, CampInfoList.Ins.ZY_id, istrigger);
        }
        else if (CampInfoList.Ins.formation == CampInfoList.Formation.kJJC)//竞技场
        {
            CampInfoList.Ins.SetCaptain(babyroleData, teamMgr.Ins.JJCTeamId, istrigger);
        }
        else if (CampInfoList.Ins.formation == CampInfoList.Formation.kJDC)//竞灯场
        {
            CampInfoList.Ins.SetCaptain(babyroleData, teamMgr.Ins.JDCTeamId, istrigger);
        }
        else if (CampInfoList.Ins.formation == CampInfoList.Formation.kYZ)//勇者挑战
        {
            CampInfoList.Ins.SetCaptain(babyroleData, teamMgr.Ins.YZTeamId, istrigger);
        }
        else if (CampInfoList.Ins.formation == CampInfoList.Formation.kJJCDefence)
        {
            CampInfoList.Ins.SetCaptain(babyroleData, teamMgr.Ins.JJCDefenceTeamId, istrigger);
        }
        else if (CampInfoList.Ins.formation == CampInfoList.Formation.kUnion)
        {
            CampInfoList.Ins.SetCaptain(babyroleData, teamMgr.Ins.UnionBossId, istrigger);
        }
    }

    public bool IsEqual(normalRoleBase role)
    {
        // Compares roles by prop.real_id. babyroleData must already be set.
        return babyroleData.prop.real_id == role.prop.real_id;
    }

    public void SetCaptionFunc(GameObject _gob, string _func)
    {
        // Stores the target for SetCaption.
        cap_gob = _gob;
        cap_func = _func;

    }

    void SetCaption()
    {
        // Sends babyroleData to SetThisCaption on cap_gob, which SetCaptionFunc must have set.
        cap_gob.SendMessage("SetThisCaption", babyroleData);
    }

}
