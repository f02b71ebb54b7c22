/*
 * Runs the quality-upgrade panel for one baby record. It finds the selected record, shows head
 * cards for the current and next quality, lists the required items and the coin cost, and sends
 * the upgrade request. OpenUI, ChoseHeadChangeInfo and UpdateInfo all run SetUpGradBaby,
 * SetLeftHead, SetRightHead and CreateRightList in that order, because the later steps read the
 * BabyInfo and NextBabyInfo that the first one sets. CreateRightList records any material shortage
 * in IS_queshao, and both CheckUpButtonGray and UpGrade read that flag. UpGrade stores the stat
 * gains in Nums and registers UpdateInfo as the response callback; UpdateInfo then shows those
 * gains and redraws the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpGradeMag : MonoBehaviour {

    #region 第1步 骨架
    
    /// <summary>
    /// Static handle to the instance that wakes first; OnDestroy sets it back to null.
    /// </summary>
    public static UpGradeMag Ins;

    public UITweener TweenPosition;
    public UITweener LeftTweenPosition;
    public GameObject LeftHeadFather;
    public GameObject RightHeadFather;
    public GameObject ItemFather;
    public GameObject ItemPrefab;
    public GameObject LeftPropFather;
    public GameObject LeftPropPrefab;
    public GameObject Get_Up_Button;
    public UILabel LetfQualityLvl;
    public UILabel RightQualityLvl;
    public GameObject HeadPicPrefeb;
    public UIButtonMessage UpGradeButton;
    public GameObject NeedItemPrefeb;
    public UIGrid NeedItemsGrid;
    public UILabel coin_need;
    public GameObject HaveTopQuality;
    public GameObject Pivot;

    public UILabel LvlLimit;
    public UILabel LvlNum;
    public UILabel LeftItemNum;
    public UILabel LeftItemName;
    public GameObject Cost;

    private GameObject LeftHeadPic;
    private GameObject RightHeadPic;
    private GameObject LeftPanelItem;
    /// <summary>
    /// Need-item cells that CreateRightList creates; ClearNeedsList destroys them before each
    /// rebuild.
    /// </summary>
    private List<GameObject> Needs_List = new List<GameObject>();
    /// <summary>
    /// Stat-gain lines that SetNum fills inside UpGrade before the request is sent; UpdateInfo
    /// shows them once the response arrives.
    /// </summary>
    private List<string> Nums = new List<string>();

    /// <summary>
    /// True when any non-coin material is short. CreateRightList sets it, and UpGrade and
    /// CheckUpButtonGray read it. The coin entry never sets it.
    /// </summary>
    private bool IS_queshao = false;
    private bool IS_CanAllup = false;

    /// <summary>
    /// Current record chosen by SetUpGradBaby. NextBabyInfo holds its next-quality record, or the
    /// same object when the record is already at top quality.
    /// </summary>
    private normalRoleBase BabyInfo;
    private normalRoleBase NextBabyInfo;
    private List<normalRoleBase> allbabylist = new List<normalRoleBase>();

    /// <summary>
    /// Gray and normal atlases for the upgrade button's sprite, both taken from its original atlas
    /// in Awake.
    /// </summary>
    private UIAtlas GrayAtlas;
    private UIAtlas NormalAtlas;

    //当要需要的道具跳转购买时传过去的需要道具信息
    private itemResourcesData ItemMaterials;

    //左边表的道具list
    private List<GameObject> LeftPropList = new List<GameObject>();

    void Awake()
    {
        if (Ins == null)
        {
            Ins = this;
        }
        // Sends clicks on the upgrade button to UpGrade on this object; CheckUpButtonGray later
        // writes the same three fields again.
        UpGradeButton.functionName = "UpGrade";
        UpGradeButton.trigger = UIButtonMessage.Trigger.OnClick;
        UpGradeButton.target = gameObject;

        // Caches the button's own atlas before any code swaps it, so that NormalAtlas can restore
        // it later.
        NormalAtlas = UpGradeButton.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas;
        GrayAtlas = lgAtlasMag.transGrayAtlas(UpGradeButton.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas);
    } 

    void OnDestroy()
    {
        Ins = null;
    }

    public void OpenUI()
    {
        this.TweenPosition.Play(true);

        this.SetUpGradBaby();
        this.SetLeftHead();
        this.SetRightHead();
        this.CreateRightList();

        // Loads the 3D model for the record that SetUpGradBaby just found.
        showRoleMgr.Ins.load3DModel(BabyInfo, false);

    }

    public void QuitUI()
    {
        this.TweenPosition.Play(false);
        // Destroys the requirement cells and empties the search list, so the next open rebuilds
        // both from scratch.
        this.ClearNeedsList();
        allbabylist.Clear();
    }

    public void ReturnOnClick(GameObject fromObject)
    {
        this.TweenPosition.Play(false);

        // Hands control back to the object that opened the panel. With default options,
        // SendMessage logs an error if that object has no UIReturnBack method.
        fromObject.SendMessage("UIReturnBack");
    }

    //获取宝宝信息

    public void SetUpGradBaby()
    {

        // Rebuilds the search list on every call: the baby pack list, with the player's own record
        // added at the end.
        allbabylist.Clear();
        allbabylist.AddRange(babyPackMgr.Ins.list_baby_SB);
        allbabylist.Add(dotaClient.Ins.theMe);
        //查找宝宝
        for(int i = 0 ;i < allbabylist.Count;i++)
        {
            // Matches the id of the hero shown right now. The first match wins; with no match,
            // BabyInfo keeps whatever it held before.
            if(allbabylist[i].prop.real_id == lgHeroDefine.inst.ShowHeroMsg.real_Id)
            {
                BabyInfo = allbabylist[i];
                break;
            }
        }

        int pos = 0;
        // At top quality NextBabyInfo is the same record, so every difference SetNum computes is
        // zero and its list comes back empty.
        if (!BabyInfo.is_top_quality())
        {
            NextBabyInfo = helpFunction.get_next_quality(BabyInfo, ref pos);
        }
        else
        {
            NextBabyInfo = BabyInfo;
        }
    }

    List<string> SetNum()
    {
        // Builds one label+gain line for each stat that differs between BabyInfo and NextBabyInfo.
        // Each stat except CDReduce is cut to int before subtracting: life 1200.7 against 1000.2
        // gives 1200 - 1000 = 200, which yields the line label+200. Zero differences are skipped.
        // The method has to run while BabyInfo still holds the values from before the upgrade.
        List<string> Nums = new List<string>();
        int lifenum = 0;
        lifenum = (int)NextBabyInfo.prop.life - (int)BabyInfo.prop.life;
        if ( lifenum != 0)
        {
            Nums.Add(UIStringMag.inst.UI_HeroInfo[0] + "+" + lifenum);
        }
        int normalhurtnum = 0;
        normalhurtnum = (int)NextBabyInfo.prop.normalAttack - (int)BabyInfo.prop.normalAttack;
        if (normalhurtnum != 0)
        {
            Nums.Add(UIStringMag.inst.UI_HeroInfo[1] + "+" + normalhurtnum);
        }
         int skillhurt = 0;
        skillhurt = (int)NextBabyInfo.prop.skillAttack - (int)BabyInfo.prop.skillAttack;
        if (skillhurt != 0)
        {
            Nums.Add(UIStringMag.inst.UI_HeroInfo[17] + "+" + skillhurt);
        }
        int physicsarmour = 0;
        physicsarmour = (int)NextBabyInfo.prop.phyDefense - (int)BabyInfo.prop.phyDefense;
        if ( physicsarmour != 0)
        {
            Nums.Add(UIStringMag.inst.UI_HeroInfo[2] + "+" + physicsarmour);
        }
        int magicarmour = 0;
        magicarmour = (int)NextBabyInfo.prop.magicDefense - (int)BabyInfo.prop.magicDefense;
        if ( magicarmour != 0)
        {
            Nums.Add(UIStringMag.inst.UI_HeroInfo[3] + "+" + magicarmour);
        }
        int Rec = 0;
        Rec = (int)NextBabyInfo.prop.lifeRec - (int)BabyInfo.prop.lifeRec;
        if ( Rec != 0)
        {
            Nums.Add(UIStringMag.inst.UI_HeroInfo[10] + "+" + Rec);
        }
        int attackspeed = 0;
        attackspeed = (int)NextBabyInfo.prop.attackSpeed - (int)BabyInfo.prop.attackSpeed;
        if ( attackspeed != 0)
        {
            Nums.Add(UIStringMag.inst.UI_HeroInfo[8] + "+" + attackspeed);
        }
        int Motionspeed = 0;
        Motionspeed = (int)NextBabyInfo.prop.moveSpeed - (int)BabyInfo.prop.moveSpeed;
        if ( Motionspeed != 0)
        {
            Nums.Add(UIStringMag.inst.UI_HeroInfo[9] + "+" + Motionspeed);
        }

        int Attackdistance = 0;
        Attackdistance = (int)NextBabyInfo.prop.attackRange - (int)BabyInfo.prop.attackRange;
        if ( Attackdistance != 0)
        {
            // This label and the next three are literal strings rather than UI_HeroInfo entries.
            Nums.Add("攻击范围" + "+" + Attackdistance);
        }
        float CDT = 0;
        // CDReduce is subtracted as a float, so a fractional gain such as 0.05 keeps its decimals
        // in the text.
        CDT = NextBabyInfo.prop.CDReduce - BabyInfo.prop.CDReduce;
        if ( CDT != 0)
        {
            Nums.Add("冷却缩减" + "+" + CDT);
        }
        int physicsbreak = 0;
        physicsbreak = (int)NextBabyInfo.prop.phyDefense_strike - (int)BabyInfo.prop.phyDefense_strike;
        if ( physicsbreak != 0)
        {
            Nums.Add("物妨穿透" + "+" + physicsbreak);
        }
        int magicbreak = 0;
        magicbreak = (int)NextBabyInfo.prop.magicDefense_strike - (int)BabyInfo.prop.magicDefense_strike;
        if ( magicbreak != 0)
        {
            Nums.Add("魔防穿透" + "+" + magicbreak);
        }
        int Crit = 0;
        Crit = (int)NextBabyInfo.prop.critValue - (int)BabyInfo.prop.critValue;
        if ( Crit != 0)
        {
            Nums.Add(UIStringMag.inst.UI_HeroInfo[13] + "+" + Crit);
        }
        int dodge = 0;
        dodge = (int)NextBabyInfo.prop.dodgeProb - (int)BabyInfo.prop.dodgeProb;
        if ( dodge != 0)
        {
            Nums.Add(UIStringMag.inst.UI_HeroInfo[11] + "+" + dodge);
        }
        int crittrate = 0;
        crittrate = (int)NextBabyInfo.prop.critProb - (int)BabyInfo.prop.critProb;
        if ( crittrate != 0)
        {
            Nums.Add(UIStringMag.inst.UI_HeroInfo[12] + "+" + crittrate);
        }
        return Nums;
    }


    //--------------------结构体装载UI开始――――――――――――――――――――――――――――――――――――――

    public void SetLeftHead()
    {
        // Replaces the left head card with a new instance for the current record. At top quality
        // the card and the quality label move to x=83 and HaveTopQuality takes Pivot's place;
        // below top quality both sit at x=0.
        if (BabyInfo != null)
        {
            // The old card is destroyed first, so repeated redraws don't stack cards under
            // LeftHeadFather.
            Destroy(LeftHeadPic);
            LeftHeadPic = null;
            GameObject newThing;
            newThing = Instantiate(HeadPicPrefeb) as GameObject;
            //判断是否满阶//
            if (!BabyInfo.is_top_quality())
            {
                LetfQualityLvl.transform.localPosition = new Vector3(0, LetfQualityLvl.transform.localPosition.y, -49);
                HaveTopQuality.SetActive(false);
                Pivot.SetActive(true);

                newThing.transform.parent = LeftHeadFather.transform;
                newThing.transform.localPosition = Vector3.zero;
                newThing.transform.localScale = Vector3.one;
            }
            else
            {
                LetfQualityLvl.transform.localPosition = new Vector3(83, LetfQualityLvl.transform.localPosition.y, -49);
                HaveTopQuality.SetActive(true);
                Pivot.SetActive(false);

                newThing.transform.parent = LeftHeadFather.transform;
                newThing.transform.localPosition = new Vector3(83, 0, 0);
                newThing.transform.localScale = Vector3.one;
            }

            // Element 0 of each quality table is passed along with the element at the record's
            // quality index, so quality must be a valid index into both tables.
            string bottom = equipDefine.HeroQuality_Head_Bottom[0];
            string bottom_edge = equipDefine.HeroQuality_Head_Bottom[BabyInfo.prop.quality];
            string fgedge = equipDefine.HeroQuality_Head_BG_Edge[0];
            string fgedge_edge = equipDefine.HeroQuality_Head_BG_Edge[BabyInfo.prop.quality];

            //装配头头像
            newThing.GetComponent<lgHeroCardMag>().Init(
                BabyInfo.nickName,
                BabyInfo.prop.quality,
                BabyInfo.lvl,
                BabyInfo.prop.real_id,
                0,
                BabyInfo.prop.icon_atlas,
                BabyInfo.prop.icon_spriteName,
                bottom,
                bottom_edge,
                fgedge,
                fgedge_edge);
            // No stars and an empty level label, so the card shows only the icon and the quality
            // frame.
            newThing.GetComponent<lgHeroCardMag>().SetStars(0);
            newThing.GetComponent<lgHeroCardMag>().Hero_Lv.text = string.Empty;

            
            if (!BabyInfo.is_top_quality())
            {
                // Repeats the earlier layout but keeps z, which the first block already set to
                // -49.
                LetfQualityLvl.transform.localPosition = new Vector3(0, LetfQualityLvl.transform.localPosition.y,
                    LetfQualityLvl.transform.localPosition.z);
                HaveTopQuality.SetActive(false);
                Pivot.SetActive(true);

            }
            else
            {
                LetfQualityLvl.transform.localPosition = new Vector3(83, LetfQualityLvl.transform.localPosition.y,
                    LetfQualityLvl.transform.localPosition.z);
                HaveTopQuality.SetActive(true);
                Pivot.SetActive(false);
            }
            // Shows the quality level as +n, for example +2.
            LetfQualityLvl.text = ("+" + BabyInfo.qualityLvl.ToString());
            LeftHeadPic = newThing;
        }
        else
        {
            Debug.Log("升阶宝宝为空");
        }
    }



    public void SetRightHead()
    {
        // Builds a card for NextBabyInfo only below top quality, using the same table lookup as
        // the left card. At top quality it destroys the previous right card and empties the right
        // label instead.
        if (BabyInfo != null)
        {
            //判断是否满阶//
            if (!BabyInfo.is_top_quality())
            {
                Destroy(RightHeadPic);
                RightHeadPic = null;
                GameObject newThing;
                newThing = Instantiate(HeadPicPrefeb) as GameObject;
                newThing.transform.parent = RightHeadFather.transform;
                newThing.transform.localPosition = Vector3.zero;
                newThing.transform.localScale = Vector3.one;

                string bottom = equipDefine.HeroQuality_Head_Bottom[0];
                string bottom_edge = equipDefine.HeroQuality_Head_Bottom[NextBabyInfo.prop.quality];
                string fgedge = equipDefine.HeroQuality_Head_BG_Edge[0];
                string fgedge_edge = equipDefine.HeroQuality_Head_BG_Edge[NextBabyInfo.prop.quality];

                newThing.GetComponent<lgHeroCardMag>().Init(
                    NextBabyInfo.nickName,
                    NextBabyInfo.prop.quality,
                    NextBabyInfo.lvl,
                    NextBabyInfo.prop.real_id,
                    0,
                    NextBabyInfo.prop.icon_atlas,
                    NextBabyInfo.prop.icon_spriteName,
                    bottom,
                    bottom_edge,
                    fgedge,
                    fgedge_edge);
                newThing.GetComponent<lgHeroCardMag>().SetStars(0);
                newThing.GetComponent<lgHeroCardMag>().Hero_Lv.text = string.Empty;
                RightQualityLvl.text = ("+" + NextBabyInfo.qualityLvl.ToString());
                RightHeadPic = newThing;
            }

            if (BabyInfo.is_top_quality())
            {
                RightQualityLvl.text = string.Empty;
                Destroy(RightHeadPic);
            }
           
        }
        else
        {
            Debug.Log("升阶宝宝为空");
        }
    }

    #region 右边升阶要素表 update
    /// <summary>
    /// 创建右边升阶榜单
    /// </summary>

    public void CreateRightList()
    {
        // Rebuilds the requirement list for the next quality from get_quality_up_need_SB. Item id
        // 1 is coin and goes to the coin_need label; every other id gets its own cell in
        // NeedItemsGrid. Both flags are reset before the loop, so a shortage from an earlier
        // record doesn't carry over.
        if (BabyInfo != null)
        {
            if (!BabyInfo.is_top_quality())
            {
                ClearNeedsList();
                IS_queshao = false;
                IS_CanAllup = false;
                List<item_up_need> need = BabyInfo.get_quality_up_need_SB();
                for (int i = 0; i < need.Count; i++) //道具需求次数
                {
                    string colorhead = string.Empty;
                    string NeedNum = string.Empty;

                    if (need[i].itemID == 1)//itemID为1是金币
                    {
                        // Held count and required count for this entry; the comparison picks a red
                        // or green color.
                        int haveNum = dotaClient.Ins.theMe.ask_item_count_by_id(need[i].itemID);
                        int CanUpQualityNeedNum = need[i].itemCount;
                        if (haveNum < CanUpQualityNeedNum)//道具数量小于需求道具数量
                        {
                            colorhead = UIStringMag.inst.UI_RedColor;
                            UpGradeButton.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = GrayAtlas;
                        }
                        else if (haveNum >= CanUpQualityNeedNum)
                        {
                            UpGradeButton.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = NormalAtlas;
                            colorhead = UIStringMag.inst.UI_GreenColor;
                        }
                        // '[-]' closes the color tag, so only the amount is colored: needing 5000
                        // coins while holding 3000 shows a red 5000.
                        NeedNum = colorhead + CanUpQualityNeedNum.ToString() + "[-]";
                        // The cost area is shown only when the requirement list contains a coin
                        // entry.
                        Cost.SetActive(true);
                        if(coin_need != null)
                        {
                            coin_need.text = NeedNum;
                        }
                    }

                    else //创建右边需求道具格子

                    {
                        int haveNum = dotaClient.Ins.theMe.ask_item_count_by_id(need[i].itemID);
                        int CanUpQualityNeedNum = need[i].itemCount;
                        GameObject newThing; //新建一个道具需求框
                        newThing = Instantiate(NeedItemPrefeb) as GameObject;
                        newThing.transform.parent = NeedItemsGrid.transform;
                        newThing.transform.localScale = Vector3.one;
                        newThing.transform.localPosition = Vector3.zero;

                        // A click on the cell calls its own UpGradeNeedMag.OpneGo_Fuben, which
                        // sends the item back to OpenGo_Fuben_Panel here through the target and
                        // name given to SetFun.
                        UIButtonMessage btn = newThing.gameObject.AddComponent<UIButtonMessage>();
                        btn.functionName = "OpneGo_Fuben";
                        btn.target = newThing;
                        btn.trigger = UIButtonMessage.Trigger.OnClick;

                        UpGradeNeedMag UpGradeNeed = newThing.GetComponent<UpGradeNeedMag>();
                        itemResourcesData card = itemDataDB.Ins.getItemResource(need[i].itemID);
                        UpGradeNeed.InitNeed_SetPick(card);
                        UpGradeNeed.SetFun(gameObject, "OpenGo_Fuben_Panel");

                        // Hides these two child objects on every requirement cell.
                        newThing.transform.FindChild("Panel_Active").gameObject.SetActive(false);
                        newThing.transform.FindChild("IMG_Check").gameObject.SetActive(false);
                        // A shortfall sets IS_queshao and shows have/need in red, for example 3/5.
                        // A sufficient count shows need/need in green, so holding 7 of 5 reads
                        // 5/5.
                        if (haveNum < CanUpQualityNeedNum)//道具数量小于需求道具数量
                        {
                            IS_queshao = true;
                            string textNum = UIStringMag.inst.UI_RedColor + haveNum + "/" + CanUpQualityNeedNum + UIStringMag.inst.UI_ColorEnd;
                            UpGradeNeed.SetNumber(textNum);
                        }
                        else if (haveNum >= CanUpQualityNeedNum)
                        {
                            string textNum = UIStringMag.inst.UI_GreenColor + CanUpQualityNeedNum + "/" + CanUpQualityNeedNum + UIStringMag.inst.UI_ColorEnd;
                            UpGradeNeed.SetNumber(textNum);
                        }
                        Needs_List.Add(newThing);
                    }
                }
                // The level requirement is always shown; when the record's level is below it, the
                // number is colored red.
                if (BabyInfo.lvl >= BabyInfo.get_quality_up_lvl_need())
                {
                    this.LvlLimit.text = UIStringMag.inst.LvlNeed + "：" + BabyInfo.get_quality_up_lvl_need().ToString();
                }
                else
                {
                    this.LvlLimit.text = UIStringMag.inst.LvlNeed + "：" + UIStringMag.inst.UI_RedColor + BabyInfo.get_quality_up_lvl_need().ToString();
                }

                // Asks the grid to lay out the cells it has just received.
                NeedItemsGrid.repositionNow = true;
            }
            else
            {
                // At top quality nothing is needed, so the level line is cleared and the cost area
                // hidden.
                this.LvlLimit.text = string.Empty;
                Cost.SetActive(false);
            }


            // Runs in both branches; at top quality the flags still hold the values they had last.
            CheckUpButtonGray(IS_queshao,IS_CanAllup);//Gray update Button 状态
        }
        else
        {
            Debug.Log("升阶宝宝为空");
        }
    }
    #endregion

    void ClearNeedsList()
    {
        // Destroy takes effect only at the end of the frame, so each cell is detached first to
        // leave NeedItemsGrid's children at once, before new cells are laid out.
        for (int i = 0; i < Needs_List.Count; i++)
        {
            Needs_List[i].transform.parent = null;
            Destroy(Needs_List[i]);
        }
        Needs_List.Clear();
    }

    #region 升级道具按钮的跳转

    public void OpenGo_Fuben_Panel(itemResourcesData _Item)
    {
            // Callback target for the need cells: opens the dungeon panel for the item that was
            // clicked.
            Pop_Dungeon_Panel.ins.InitItem(_Item,null);
    }


    #endregion

    //升阶

    public void UpGrade()
    {
        // Checks top quality, then the material shortage, then coins, then level, in that order,
        // and sends the request only when every check passes. Each failed check shows a notice,
        // except a coin shortfall, which opens the gold purchase panel with BuyCoinConfirm as its
        // callback.
        if (BabyInfo != null)
        {
            //判断是否满阶//
            if (!BabyInfo.is_top_quality())
            {
                // IS_queshao is used as CreateRightList last set it; it is not recomputed here.
                if (!IS_queshao)
                {
                    List<item_up_need> need = BabyInfo.get_quality_up_need_SB();
                    //看金币是否足够
                    for (int i = 0; i < need.Count; i++) //道具需求次数
                    {
                        int haveNum = dotaClient.Ins.theMe.ask_item_count_by_id(need[i].itemID);
                        int CanUpQualityNeedNum = need[i].itemCount;
                        //itemID为1是金币
                        if (need[i].itemID == 1)
                        {
                            //金币不足购买
                            if (haveNum < CanUpQualityNeedNum)
                            {
                                PopInformationWindow.ins.InitGoldPanel(ShopSys.Ins.get_buy_once_count(), ShopSys.Ins.get_buy_coin_price(), Vip_Msg.ins.GetMax_PriceTime(), ShopSys.Ins.butCoinTImes, BuyCoinConfirm);
                                return;
                            }
                            // Only the coin entry is checked, and the loop stops once it is found.
                            break;//直接退出for准备升阶
                        }
                    }
                    //等级不够的判断
                    if (BabyInfo.lvl >= BabyInfo.get_quality_up_lvl_need())
                    {
                        // The gains are computed now, while BabyInfo still holds the values from
                        // before the upgrade, so UpdateInfo can show them later.
                        Nums.Clear();
                        Nums.AddRange(SetNum());
                        SoundMag.Ins.Play("UPGRADE", false, PlayType.PT_Effect);
                        babyPackMgr.Ins.ask_baby_quality_up_SB(BabyInfo);
                        // Registers UpdateInfo on this object as the response callback; UpdateInfo
                        // clears this registration.
                        babyPackMgr.Ins.UpQuality_FunObj = gameObject;
                        babyPackMgr.Ins.UpQuality_FunName = "UpdateInfo";
                    }
                    else
                    {
                        // Shown when the record's level is below the requirement.
                        NoticeMsg.Ins.CallNoticeMsg1Prefab("DT92", 0);
                    }
                }
                else
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT89", 0);//材料不足
                }
            }
            else
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT39", 0);//已达到最高阶
            }
        }
        else
        {
            Debug.Log("升阶宝宝为空");
        }
    }

    //购买金币Btn
    public void BuyCoinConfirm(bool IsConfirm)
    {
        //如果点击确认，点击通用
        if (IsConfirm && dotaClient.Ins.theMe.diamond >= ShopSys.Ins.get_buy_coin_price())
        {
            // Purchases are capped by the VIP limit; once the count reaches it, a notice is shown
            // instead.
            if (ShopSys.Ins.butCoinTImes < Vip_Msg.ins.GetMax_PriceTime())
            {
                // Starts the loading indicator, sets the amount to one purchase batch and sends
                // the buy request.
                Loading.Ins.StartLoading();
                ShopSys.Ins.GoidCount = ShopSys.Ins.get_buy_once_count();
                ShopSys.Ins.ask_buy_coin();
            }
            else
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT149", 0);
            }
        }
        else
        {
            // Reached both on cancel and when diamonds fall short of the coin price.
            NoticeMsg.Ins.CallNoticeMsg1Prefab("EF12", 0);
        }

    }

    public void CheckUpButtonGray(bool is_queshao,bool is_canallup)
    {
        // Hides the lgHeroMag notice first; only a path that passes every check below shows it
        // again.
        if (lgHeroMag.Ins != null && lgHeroMag.Ins.Notice)
        {
            lgHeroMag.Ins.Notice.SetActive(false);
        }

       

        // Checks run in the order shortage, top quality, level, and the first one that fails grays
        // the button and returns. The click handler stays wired even while the button is gray, so
        // UpGrade still runs and shows its own notice.
        if (!is_queshao)
        {
            UpGradeButton.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = NormalAtlas;
            UpGradeButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.SkillUpQuality;
            UpGradeButton.functionName = "UpGrade";
            UpGradeButton.trigger = UIButtonMessage.Trigger.OnClick;
            UpGradeButton.target = gameObject;
        }
        else//缺东西变灰
        {
              UpGradeButton.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = GrayAtlas;
              UpGradeButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.UI_GrayColor + UIStringMag.inst.SkillUpQuality;
              UpGradeButton.functionName = "UpGrade";
              UpGradeButton.trigger = UIButtonMessage.Trigger.OnClick;
              UpGradeButton.target = gameObject;
              return;
        }


        if (!BabyInfo.is_top_quality())
        {
                UpGradeButton.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = NormalAtlas;
                UpGradeButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.SkillUpQuality;
        }
        else
        {
            UpGradeButton.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = GrayAtlas;
            // '[9c9c9c]' is a gray color tag placed in front of the label text.
            UpGradeButton.transform.FindChild("Label").GetComponent<UILabel>().text = "[9c9c9c]" + UIStringMag.inst.SkillUpQuality;
            UpGradeButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0, 0, 0, 1f);
            return;
        }



        // Level check, the last gate; passing it leaves the button in its normal look.
        if (BabyInfo.lvl >= BabyInfo.get_quality_up_lvl_need())
        {
            UpGradeButton.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = NormalAtlas;
            UpGradeButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.SkillUpQuality;
        }
        else//等级不够GRay=
        {
            UpGradeButton.transform.FindChild("SlicedSprite").GetComponent<UISprite>().atlas = GrayAtlas;
            UpGradeButton.transform.FindChild("Label").GetComponent<UILabel>().text = "[9c9c9c]" + UIStringMag.inst.SkillUpQuality;
            UpGradeButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0, 0, 0, 1f);

            return;

        }


        if (lgHeroMag.Ins != null && lgHeroMag.Ins.Notice)
        {
            // Reached only when no material is short, quality is below top and the level is met.
            lgHeroMag.Ins.Notice.SetActive(true);
        }
    }



    //------------------------触发上边换头像消息--------切换宝宝显示
    public void ChoseHeadChangeInfo()
    {
        // Reselects the record first, because the hero on display has changed.
        ClearNeedsList();
        SetUpGradBaby();
        SetLeftHead();
        SetRightHead();
        CreateRightList();
    }

    //-------------------------------底部购买物品后回调--更新UI
    public void GetGoidUpdatePanel()
    {
        if (BabyInfo != null)
        {
            // Redraws without SetUpGradBaby, so the same BabyInfo and NextBabyInfo are kept and
            // only the held counts are refreshed.
            ClearNeedsList();
            SetLeftHead();
            SetRightHead();
            CreateRightList();
        }
        else
        {
            Debug.Log("升阶宝宝为空");
        }
    }

    public void HavestUpdateUI()
    {
        if (BabyInfo != null)
        {
            // Same redraw as GetGoidUpdatePanel, keeping the selected record and updating the
            // counts.
            ClearNeedsList();
            SetLeftHead();
            SetRightHead();
            CreateRightList();
        }
        else
        {
            Debug.Log("升阶宝宝为空");
        }
    }


    //-------------------------------------请求Request回调消息处理函数 ----------包括动态文字、升级时右边属性动态消息、接受角色表自动更新左边信息-
    public void UpdateInfo()
    {
        //升阶后的文字提示和动效以及属性加成
        if (lgPopNumEffect.Ins != null)
        {
            // Shows the gains that UpGrade stored in Nums before it sent the request.
            lgPopNumEffect.Ins.InitPopNums(Nums, lgPopNumEffect.Ins.WordX, lgPopNumEffect.Ins.WordY);
        }
        if (lgUpWordEffect.Ins != null)
        {
            lgUpWordEffect.Ins.InitWordEffect("UI_JM_EffectChar_UpGrade", 0, 0);
        }

        if (lgHeroMag.Ins != null)
        {
            lgHeroMag.Ins.UpdateRoleInfo();
        }

        NoticeMsg.Ins.PlayUpEffect();

        // Redraws from a fresh SetUpGradBaby, so the head cards and requirements reflect the new
        // quality.
        ClearNeedsList();
        //重新绘制宝宝信息//
        SetUpGradBaby();
        SetLeftHead();
        SetRightHead();
        CreateRightList();

        // Passes the refreshed record to babyPackMgr.broadcast_sm_event.
        babyPackMgr.Ins.broadcast_sm_event(BabyInfo);
        //更新回调初始化
        babyPackMgr.Ins.UpQuality_FunObj = null;
        babyPackMgr.Ins.UpQuality_FunName = string.Empty;
        return;
    }

    #endregion
}
