/*
 * Drives a shop window. It builds a list of shops that are open at the player's level, shows one
 * tab button per shop, and lays out the selected shop's goods in a two-row grid. Purchase and
 * refresh requests go out through ShopSys. OpenUI wires callbacks once, rebuilds the tabs, settles
 * a valid shop into m_MallT and calls UpdataUI, which loads that shop's data from goodsDB and
 * redraws. A cell can open a detail panel whose buy buttons check currency, level and pack space
 * before sending. CB_BuyResult and, for the panel's single buy and for refreshes,
 * CB_FromSReflashshop bring results back, while Update counts down the shop's close or refresh
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class lgMallMag : MonoBehaviour
{
    /// <summary>
    /// Shops that pass the open and level filters, in ascending id order. GetMallSList rebuilds it,
    /// and CheckHasThisMall and SetShowBT read it.
    /// </summary>
    public List<SGoodsMallInfo_> New_dic_LocalGoods = new List<SGoodsMallInfo_>();

    /// <summary>
    /// Local settings of the selected shop, replaced by UpdataMallInfo. Its flashneed_id picks the
    /// currency icon, the owned count and the refresh cost item.
    /// </summary>
    private localGoodsMallInfo_ localGoodsMallInfo = new localGoodsMallInfo_();

    private int MallNum;

    public lgInfoItem CloseBt;

    public MallType_ m_MallT;

    /// <summary>
    /// Goods and timing record of the selected shop, filled by GetShowGoodsInfo. selGoods is
    /// indexed by grid cell position, so a cell's position only means something against the same
    /// load.
    /// </summary>
    private SGoodsMallInfo_ ShowGoodsinfolist = new SGoodsMallInfo_();

    /// <summary>
    /// Unity does not serialize this field, so the list starts empty each run and only grows,
    /// through CheckListNum. Cells past the current goods count are hidden, not destroyed.
    /// </summary>
    [NonSerialized]
    public List<lgInfoItem> showitemlist = new List<lgInfoItem>();

    public lgInfoItem[] bt_MallBt;

    /// <summary>
    /// Set by IniSome so callback wiring runs once; later opens only hide the tab buttons.
    /// </summary>
    private bool hasIni;

    public UISprite HasItemIcon;

    /// <summary>
    /// Multiplier for the quantity in GetGoodName: 1 after a single buy, 10 after a ten buy.
    /// </summary>
    private int Count = 1;

    /// <summary>
    /// Switches the countdown in Update on or off. UpdataMallInfo sets it, and QuitUI and
    /// ReturnOnClick clear it.
    /// </summary>
    private bool UpdataUITime;

    /// <summary>
    /// Index into the shop's time pair: 0 for the close time and 1 for the refresh time, as chosen
    /// in UpdataMallInfo.
    /// </summary>
    private int UpdataUITimeType;

    public UILabel shuaxinTipLabel;

    public UIGrid showitemroot;

    public GameObject ShowItemprab;

    public UILabel ShowHasNum;

    public UIPanel ShowItempanel;

    /// <summary>
    /// Good last chosen for purchase. CB_BuyResult uses it to refresh the owned count in the open
    /// detail panel.
    /// </summary>
    private localGoods TempBuyGood;

    /// <summary>
    /// Blocks a second press popup while one is open; cleared on press release.
    /// </summary>
    private bool IsShowInfo;

    public GameObject BuyGoodInfoRootobj;

    public GameObject RoleHeadPrab;

    public GameObject WupingHeadPrab;

    public GameObject HeadRoot;

    public UILabel Headname;

    public UILabel HasNum;

    public UILabel GoodDis;

    public UILabel BuyNum;

    public UILabel BuyNeedNum;

    public UISprite BuyNeedBg;

    public UIButtonMessage BuyBt;

    public UIButtonMessage BuyTenBt;

    public UIButtonMessage CloseBuyBt;

    public UIButtonMessage QuanpingCloseBt;

    /// <summary>
    /// Head icon instanced for the current detail panel; destroyed before the next one is built.
    /// </summary>
    private GameObject usethisHead;

    /// <summary>
    /// True while the detail panel should be open. Buy buttons do nothing without it, and
    /// callWhenFinished hides the panel only when it is false.
    /// </summary>
    private bool b_openBuyGoodInfo;

    public UITweener showTweener;

    public UIButtonMessage ReflashBt;

    /// <summary>
    /// Shop and good of the last single buy from the detail panel. SetShowInfo plays the sold-out
    /// animation on that cell during the next reload, after which CB_FromSReflashshop resets both
    /// to -1.
    /// </summary>
    private int buygoodMallid = -1;

    private int buygoodid = -1;

    /// <summary>
    /// Set while a server reload is pending. It blocks tab switches, cell clicks and repeat timed
    /// refreshes until CB_FromSReflashshop sees the matching shop id.
    /// </summary>
    private bool IsInReflash;

    private float nowtime;

    /// <summary>
    /// Receives the shop's time pair from goodsDB.Ins.MallTimeS each frame in Update.
    /// </summary>
    private float[] updatatimes = new float[2];

    /// <summary>
    /// Hour value last written to LeftHLabel, -1 before the first write.
    /// </summary>
    private float oldhourtime = -1f;

    /// <summary>
    /// Whole seconds last written through FormatTime, -1 before the first write.
    /// </summary>
    private float oldtime = -1f;

    public UILabel LeftHLabel;

    public UILabel[] LeftTimes;

    public GameObject LeftTimesRoot;

    private static Comparison<int> cj;

    /// <summary>
    /// Wires every callback by method name, so renaming a target method such as CB_ChangeShowUI,
    /// QuitUI or callWhenFinished breaks that button. Tab buttons get their array index as position
    /// id and start hidden; SetShowBT later shows only those it fills. The grid component is turned
    /// off, and CheckListNum places each cell itself.
    /// </summary>
    private void IniSome()
    {
        this.hasIni = true;
        int i = 0;
        if (this.bt_MallBt != null)
        {
            for (i = 0; i < this.bt_MallBt.Length; i++)
            {
                if (this.bt_MallBt[i] != null)
                {
                    this.bt_MallBt[i].SetItemPosId(i);
                    this.bt_MallBt[i].SetUseItemButtonCallBack(base.gameObject, "CB_ChangeShowUI");
                    this.bt_MallBt[i].gameObject.SetActive(false);
                }
            }
        }
        if (this.CloseBt != null)
        {
            this.CloseBt.SetUseItemButtonCallBack(base.gameObject, "QuitUI");
        }
        if (this.BuyBt != null)
        {
            this.BuyBt.functionName = "CB_BuyThisGood";
            this.BuyBt.target = base.gameObject;
        }
        if (this.BuyTenBt != null)
        {
            this.BuyTenBt.functionName = "CB_BuyTenThisGood";
            this.BuyTenBt.target = base.gameObject;
        }
        if (this.CloseBuyBt != null)
        {
            this.CloseBuyBt.functionName = "EndShowBuyGoodInfo";
            this.CloseBuyBt.target = base.gameObject;
        }
        if (this.QuanpingCloseBt != null)
        {
            this.QuanpingCloseBt.functionName = "EndShowBuyGoodInfo";
            this.QuanpingCloseBt.target = base.gameObject;
        }
        if (this.showTweener != null)
        {
            this.showTweener.callWhenFinished = "callWhenFinished";
            this.showTweener.eventReceiver = base.gameObject;
        }
        if (this.showitemroot != null)
        {
            this.showitemroot.enabled = false;
        }
        if (this.ReflashBt != null)
        {
            this.ReflashBt.functionName = "CB_ReflashMall";
            this.ReflashBt.target = base.gameObject;
        }
    }

    /// <summary>
    /// Rebuilds New_dic_LocalGoods from goodsDB's key list in ascending order, so tab order follows
    /// shop id. The shop with id 5 is skipped unless the daily log or the union system reports that
    /// the player has joined. A shop is kept only when its isOpen flag is 1 and the player's level
    /// is at least its minLv. For example, a shop with minLv 20 is left out for a level 19 player.
    /// </summary>
    private void GetMallSList()
    {
        if (this.New_dic_LocalGoods != null)
        {
            this.New_dic_LocalGoods.Clear();
        }
        int i = 0;
        SGoodsMallInfo_ goodsinfo = null;
        List<int> intList = goodsDB.Ins.goodkeys;
        localGoodsMallInfo_ localMallinfo = new localGoodsMallInfo_();
        if (intList != null)
        {
            intList.Sort((int r1, int r2) => r1 - r2);
        }
        int playerlvl = dotaClient.Ins.theMe.lvl;
        for (i = 0; i < intList.Count; i++)
        {
            goodsinfo = new SGoodsMallInfo_();
            goodsDB.Ins.GetGoodsMall(intList[i], out goodsinfo);
            // Both membership sources must say no for the skip: is_join_union at 0 or below and
            // is_join_union() false.
            if (goodsinfo.id == 5 && dailyLog.Ins.is_join_union <= 0 && !unionSys.Ins.is_join_union())
            {
                continue;
            }
            goodsDB.Ins.GetlocalGoodsMall(goodsinfo.id, out localMallinfo);
            if (goodsinfo.isOpen == 1 && playerlvl >= localMallinfo.minLv)
            {
                this.New_dic_LocalGoods.Add(goodsinfo);
            }
        }
    }

    /// <summary>
    /// Leaves thismall unchanged when it is in the list. Otherwise it falls back to the first
    /// listed shop, or to MallNull when the list is empty, so asking for a hidden shop opens the
    /// lowest-id visible one.
    /// </summary>
    private void CheckHasThisMall(ref MallType_ thismall)
    {
        for (int i = 0; i < this.New_dic_LocalGoods.Count; i++)
        {
            if (this.New_dic_LocalGoods[i].id == (int)thismall)
            {
                return;
            }
        }
        if (this.New_dic_LocalGoods.Count > 0)
        {
            thismall = (MallType_)this.New_dic_LocalGoods[0].id;
        }
        else
        {
            thismall = MallType_.MallNull;
        }
    }

    /// <summary>
    /// Fills tab buttons in list order up to the smaller of the shop count and the button count;
    /// with 5 shops and 4 buttons the fifth shop gets no tab. It hides no buttons itself, so
    /// callers hide them all first through IniSome or SetBtActivefalse.
    /// </summary>
    private void SetShowBT()
    {
        int i = 0;
        localGoodsMallInfo_ localmalllist = new localGoodsMallInfo_();
        for (i = 0; i < this.New_dic_LocalGoods.Count && i < this.bt_MallBt.Length; i++)
        {
            this.bt_MallBt[i].gameObject.SetActive(true);
            this.bt_MallBt[i].SetItemId(this.New_dic_LocalGoods[i].id);
            goodsDB.Ins.GetlocalGoodsMall(this.New_dic_LocalGoods[i].id, out localmalllist);
            this.bt_MallBt[i].SetChangeColorText(localmalllist.Name);
        }
        localmalllist = null;
    }

    /// <summary>
    /// Highlights and masks the button whose first item id equals m_MallT and clears every other
    /// one, hidden buttons included.
    /// </summary>
    private void SetBTActive()
    {
        int i = 0;
        for (i = 0; i < this.bt_MallBt.Length; i++)
        {
            if (this.bt_MallBt[i].ItemId[0] == (int)this.m_MallT)
            {
                this.bt_MallBt[i].ChangeColor(true);
                this.bt_MallBt[i].SetMaskPanelShow(true);
            }
            else
            {
                this.bt_MallBt[i].ChangeColor(false);
                this.bt_MallBt[i].SetMaskPanelShow(false);
            }
        }
    }

    /// <summary>
    /// SmallMall and BigMall hide the currency icon. Other shops show the icon of flashneed_id, so
    /// localGoodsMallInfo must already be loaded, as UpdataMallInfo ensures.
    /// </summary>
    private void SetHasItemIcon()
    {
        if (this.HasItemIcon != null)
        {
            if (this.m_MallT == MallType_.SmallMall || this.m_MallT == MallType_.BigMall)
            {
                this.HasItemIcon.gameObject.SetActive(false);
                return;
            }
            this.HasItemIcon.gameObject.SetActive(true);
            itemResourcesData itemre = itemDataDB.Ins.getItemResource(this.localGoodsMallInfo.flashneed_id);
            this.HasItemIcon.atlas = lgAtlasMag.inst.GetThisAtlas(itemre.icon_atlas);
            this.HasItemIcon.spriteName = itemre.icon_spriteName;
        }
    }

    /// <summary>
    /// Opens on SmallMall; CheckHasThisMall swaps in another shop if that one is not available.
    /// </summary>
    public void OpenUI()
    {
        this.OpenUI(MallType_.SmallMall);
    }

    /// <summary>
    /// Takes the shop id as text for message-based callers. int.Parse throws on text that is not a
    /// whole number, before anything is shown.
    /// </summary>
    public void OpenUI_P(string openType)
    {
        int type = int.Parse(openType);
        this.OpenUI((MallType_)type);
    }

    /// <summary>
    /// The order matters. The tab list is rebuilt before CheckHasThisMall checks openType against
    /// it, and UpdataUI needs the settled m_MallT. On first open IniSome wires callbacks and hides
    /// the tabs; later opens only hide them before SetShowBT shows the current set.
    /// UIIndexPanelLogic is told last.
    /// </summary>
    public void OpenUI(MallType_ openType)
    {
        base.gameObject.SetActive(true);
        if (!this.hasIni)
        {
            this.IniSome();
        }
        else
        {
            this.SetBtActivefalse();
        }
        this.GetMallSList();
        this.SetShowBT();
        this.m_MallT = openType;
        this.CheckHasThisMall(ref this.m_MallT);
        this.UpdataUI();
        UIIndexPanelLogic.Ins.CB_OpenMall();
    }

    private void SetBtActivefalse()
    {
        if (this.bt_MallBt != null)
        {
            for (int i = 0; i < this.bt_MallBt.Length; i++)
            {
                if (this.bt_MallBt[i] != null)
                {
                    this.bt_MallBt[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Clears the countdown flag, then hides the window.
    /// </summary>
    public void QuitUI()
    {
        this.UpdataUITime = false;
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sends UIReturnBack to the object that asked, then hides this window with the countdown off.
    /// </summary>
    public void ReturnOnClick(GameObject fromObject)
    {
        this.UpdataUITime = false;
        fromObject.SendMessage("UIReturnBack");
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Goods data loads first because UpdataMallInfo picks the countdown from its times and
    /// UpdataToGoodsUI draws its selGoods.
    /// </summary>
    public void UpdataUI()
    {
        this.GetShowGoodsInfo(this.m_MallT);
        this.UpdataMallInfo();
        this.UpdataToGoodsUI();
    }

    /// <summary>
    /// Reloads the shop settings, then redraws what depends on them: the currency icon, the owned
    /// count and the tab highlight. If goodsDB yields null, it returns before the countdown setup,
    /// leaving UpdataUITime as it was.
    /// </summary>
    private void UpdataMallInfo()
    {
        if (this.localGoodsMallInfo == null)
        {
            this.localGoodsMallInfo = new localGoodsMallInfo_();
        }
        goodsDB.Ins.GetlocalGoodsMall((int)this.m_MallT, out this.localGoodsMallInfo);
        if (this.localGoodsMallInfo == null)
        {
            return;
        }
        this.SetHasItemIcon();
        this.UpdataHasNum();
        this.SetBTActive();
        // A shop with an expire time counts down to closing, not to refresh. If neither time is
        // positive, the countdown is turned off.
        this.UpdataUITime = false;
        if (this.ShowGoodsinfolist != null)
        {
            // Example: expireTime 120 with flashTime 600 picks type 0, so the close time is
            // counted down.
            if (this.ShowGoodsinfolist.expireTime > 0)
            {
                this.shuaxinTipLabel.text = UIStringMag.inst.s_guanbishijian;
                this.UpdataUITime = true;
                this.UpdataUITimeType = 0;
            }
            else if (this.ShowGoodsinfolist.flashTime > 0)
            {
                this.shuaxinTipLabel.text = UIStringMag.inst.s_shuaxinshijian;
                this.UpdataUITime = true;
                this.UpdataUITimeType = 1;
            }
        }
    }

    /// <summary>
    /// Loads the goods record of the given shop into ShowGoodsinfolist. Cell clicks, buys and
    /// refresh prompts read it later.
    /// </summary>
    public void GetShowGoodsInfo(MallType_ showgoodtype)
    {
        if (this.ShowGoodsinfolist == null)
        {
            this.ShowGoodsinfolist = new SGoodsMallInfo_();
        }
        goodsDB.Ins.GetGoodsMall((int)showgoodtype, out this.ShowGoodsinfolist);
    }

    /// <summary>
    /// Does nothing for a non-positive shop value. With no record every cell hides. Otherwise
    /// CheckListNum makes as many cells as there are goods and hides the extras, and cell i shows
    /// selGoods[i].
    /// </summary>
    public void UpdataToGoodsUI()
    {
        if ((int)this.m_MallT > 0)
        {
            int i = 0;
            if (this.ShowGoodsinfolist == null)
            {
                for (i = 0; i < this.showitemlist.Count; i++)
                {
                    this.showitemlist[i].gameObject.SetActive(false);
                }
                return;
            }
            int index = this.ShowGoodsinfolist.selGoods.Count;
            this.CheckListNum(this.showitemlist, index);
            for (i = 0; i < index; i++)
            {
                this.showitemlist[i].gameObject.SetActive(true);
                this.SetShowInfo(this.ShowGoodsinfolist.selGoods[i], this.showitemlist[i]);
            }
            // Puts the scroll view back at its start. The panel offset, its clip center and any
            // SpringPanel target all go to x 0, so a spring in progress does not pull the view
            // back to the old spot.
            if (this.ShowItempanel != null)
            {
                Vector3 localPosition = this.ShowItempanel.transform.localPosition;
                localPosition.x = 0f;
                this.ShowItempanel.transform.localPosition = localPosition;
                Vector4 clip = this.ShowItempanel.clipRange;
                clip.x = 0f;
                this.ShowItempanel.clipRange = clip;
                SpringPanel panel = this.ShowItempanel.GetComponent<SpringPanel>();
                if ((bool)panel)
                {
                    Vector3 target = panel.target;
                    target.x = 0f;
                    panel.target = target;
                }
            }
        }
    }

    /// <summary>
    /// Shows how many of the shop's currency item the player holds. It is hidden for SmallMall and
    /// BigMall, the same rule SetHasItemIcon uses.
    /// </summary>
    public void UpdataHasNum()
    {
        if ((int)this.m_MallT > 0)
        {
            if (this.m_MallT == MallType_.SmallMall || this.m_MallT == MallType_.BigMall)
            {
                this.ShowHasNum.gameObject.SetActive(false);
                return;
            }
            int HasItemNum = dotaClient.Ins.theMe.ask_item_count_by_id(this.localGoodsMallInfo.flashneed_id);
            this.ShowHasNum.gameObject.SetActive(true);
            this.ShowHasNum.text = HasItemNum.ToString();
        }
    }

    /// <summary>
    /// Fills one cell from a good. The type picks the data source: 2 itemDataDB items, 3 item
    /// resources, 4 getGodEquipData, 5 GetNormalEquipDate. Quality indexes the frame sprite arrays,
    /// whose entry 0 is passed as the atlas, and the color array at quality - 1. Type 1 goods get
    /// no icon or text here, but the masks below still apply.
    /// </summary>
    private void SetShowInfo(localGoods goods, lgInfoItem showitem)
    {
        int quality = 0;
        string fromcolor = string.Empty;
        string goodname = string.Empty;
        string numname = string.Empty;
        if (goods.type == 2)
        {
            itemData wuping = itemDataDB.Ins.getItem(goods.content_id);
            quality = wuping.quality;
            showitem.SetShowIcon(equipDefine.InventoryQuality_Head_Edge[0], equipDefine.InventoryQuality_Head_Edge[quality]);
            showitem.SetShowIcon2(wuping.icon_atlas, wuping.icon_spriteName);
            showitem.SetShowIcon3(equipDefine.InventoryQuality_Head_Bottom[0], equipDefine.InventoryQuality_Head_Bottom[quality]);
            showitem.SetItemId(goods.id);
            fromcolor = UIStringMag.inst.UI_QualityFrontColor[quality - 1];
            goodname = wuping.name;
            // The count suffix appears only above one: goods_count 3 gives the name suffix " x3"
            // and numname "3". A count of 1 leaves numname empty.
            if (goods.goods_count > 1)
            {
                numname = goods.goods_count.ToString();
                goodname = goodname + " x" + numname;
            }
            // lvl_limit is an int, so this concatenates: 30 becomes "30" followed by s_jikaifang.
            showitem.SetShow(goodname, goods.lvl_limit + UIStringMag.inst.s_jikaifang, numname);
            itemResourcesData itemre = itemDataDB.Ins.getItemResource(goods.need_id);
            showitem.SetUseBTLabel(goods.neet_qtt.ToString());
            showitem.SetUseBTIcon(itemre.icon_atlas, itemre.icon_spriteName);
            showitem.SetUseItemButtonCallBack(base.gameObject, "CB_ShowRoleInfo", -2);
        }
        if (goods.type == 3)
        {
            itemResourcesData itemresurse = itemDataDB.Ins.getItemResource(goods.content_id);
            quality = itemresurse.quality;
            // Resources of type 5 use the soul frame set instead of the inventory one.
            if (itemresurse.type == 5)
            {
                showitem.SetShowIcon(equipDefine.SoulQuality_Head_Edge[0], equipDefine.SoulQuality_Head_Edge[quality]);
                showitem.SetShowIcon2(itemresurse.icon_atlas, itemresurse.icon_spriteName);
                showitem.SetShowIcon3(equipDefine.SoulQuality_Head_Bottom[0], equipDefine.SoulQuality_Head_Bottom[quality]);
            }
            else
            {
                showitem.SetShowIcon(equipDefine.InventoryQuality_Head_Edge[0], equipDefine.InventoryQuality_Head_Edge[quality]);
                showitem.SetShowIcon2(itemresurse.icon_atlas, itemresurse.icon_spriteName);
                showitem.SetShowIcon3(equipDefine.InventoryQuality_Head_Bottom[0], equipDefine.InventoryQuality_Head_Bottom[quality]);
            }
            showitem.SetItemId(goods.id);
            fromcolor = UIStringMag.inst.UI_QualityFrontColor[quality - 1];
            goodname = itemresurse.name;
            if (goods.goods_count > 1)
            {
                numname = goods.goods_count.ToString();
                goodname = goodname + " x" + numname;
            }
            showitem.SetShow(goodname, goods.lvl_limit + UIStringMag.inst.s_jikaifang, numname);
            itemResourcesData itemre2 = itemDataDB.Ins.getItemResource(goods.need_id);
            showitem.SetUseBTLabel(goods.neet_qtt.ToString());
            showitem.SetUseBTIcon(itemre2.icon_atlas, itemre2.icon_spriteName);
            showitem.SetUseItemButtonCallBack(base.gameObject, "CB_ShowRoleInfo", -2);
        }
        if (goods.type == 4)
        {
            godEquipData wuping2 = equipDB.Ins.getGodEquipData(goods.content_id);
            quality = wuping2.quality;
            showitem.SetShowIcon(equipDefine.InventoryQuality_Head_Edge[0], equipDefine.InventoryQuality_Head_Edge[quality]);
            showitem.SetShowIcon2(wuping2.icon_atlas, wuping2.icon_spriteName);
            showitem.SetShowIcon3(equipDefine.InventoryQuality_Head_Bottom[0], equipDefine.InventoryQuality_Head_Bottom[quality]);
            showitem.SetItemId(goods.id);
            fromcolor = UIStringMag.inst.UI_QualityFrontColor[quality - 1];
            goodname = wuping2.name;
            if (goods.goods_count > 1)
            {
                numname = goods.goods_count.ToString();
                goodname = goodname + " x" + numname;
            }
            showitem.SetShow(goodname, goods.lvl_limit + UIStringMag.inst.s_jikaifang, numname);
            itemResourcesData itemre3 = itemDataDB.Ins.getItemResource(goods.need_id);
            showitem.SetUseBTLabel(goods.neet_qtt.ToString());
            showitem.SetUseBTIcon(itemre3.icon_atlas, itemre3.icon_spriteName);
            showitem.SetUseItemButtonCallBack(base.gameObject, "CB_ShowRoleInfo", -2);
        }
        if (goods.type == 5)
        {
            NormalEquipDate wuping3 = equipDB.Ins.GetNormalEquipDate(goods.content_id);
            quality = wuping3.quality;
            showitem.SetShowIcon(equipDefine.InventoryQuality_Head_Edge[0], equipDefine.InventoryQuality_Head_Edge[quality]);
            showitem.SetShowIcon2(wuping3.icon_atlas, wuping3.icon_spriteName);
            showitem.SetShowIcon3(equipDefine.InventoryQuality_Head_Bottom[0], equipDefine.InventoryQuality_Head_Bottom[quality]);
            showitem.SetItemId(goods.id);
            fromcolor = UIStringMag.inst.UI_QualityFrontColor[quality - 1];
            goodname = wuping3.name;
            if (goods.goods_count > 1)
            {
                numname = goods.goods_count.ToString();
                goodname = goodname + " x" + numname;
            }
            showitem.SetShow(goodname, goods.lvl_limit + UIStringMag.inst.s_jikaifang, numname);
            itemResourcesData itemre4 = itemDataDB.Ins.getItemResource(goods.need_id);
            showitem.SetUseBTLabel(goods.neet_qtt.ToString());
            showitem.SetUseBTIcon(itemre4.icon_atlas, itemre4.icon_spriteName);
            showitem.SetUseItemButtonCallBack(base.gameObject, "CB_ShowRoleInfo", -2);
        }
        // A good is sold out when its limit is 0 or used up, for example CanBuyNum 3 with
        // HasBuyNum 3. The sold-out animation plays only on the cell of the last detail-panel buy,
        // matched by shop and good id.
        if (goods.CanBuyNum == 0 || goods.HasBuyNum >= goods.CanBuyNum)
        {
            showitem.SetMaskPanel3Show(true);
            if (this.buygoodMallid == (int)this.m_MallT && this.buygoodid == goods.id)
            {
                showitem.PlaySomeAnim(true, "Soldout");
            }
            else
            {
                showitem.PlaySomeAnim(false, "Soldout");
            }
        }
        else
        {
            showitem.SetMaskPanel3Show(false);
        }
        // This is a separate mask for goods above the player's level; both masks can show at once.
        if (dotaClient.Ins.theMe.lvl < goods.lvl_limit)
        {
            showitem.SetMaskPanelShow(true);
        }
        else
        {
            showitem.SetMaskPanelShow(false);
        }
    }

    /// <summary>
    /// Builds a colored name with the quantity scaled by Count. A quality 2 good with goods_count 5
    /// after a ten buy gives color[1] + name + "[-]x50", where "[-]" ends the NGUI color. It covers
    /// types 1 to 4; any other type returns an empty string.
    /// </summary>
    private string GetGoodName(localGoods goods)
    {
        int quality = 0;
        string fromcolor = string.Empty;
        string goodname = string.Empty;
        if (goods.type == 1)
        {
            roleBaseData role = roleDataDB.Ins.getRoleByID(goods.content_id);
            quality = role.quality;
            fromcolor = UIStringMag.inst.UI_QualityFrontColor[quality - 1];
            goodname = fromcolor + role.Name + "[-]x" + (goods.goods_count * this.Count).ToString();
        }
        if (goods.type == 2)
        {
            itemData wuping = itemDataDB.Ins.getItem(goods.content_id);
            quality = wuping.quality;
            fromcolor = UIStringMag.inst.UI_QualityFrontColor[quality - 1];
            goodname = fromcolor + wuping.name + "[-]x" + (goods.goods_count * this.Count).ToString();
        }
        if (goods.type == 3)
        {
            itemResourcesData itemRE = itemDataDB.Ins.getItemResource(goods.content_id);
            quality = itemRE.quality;
            fromcolor = UIStringMag.inst.UI_QualityFrontColor[quality - 1];
            goodname = fromcolor + itemRE.name + "[-]x" + (goods.goods_count * this.Count).ToString();
        }
        if (goods.type == 4)
        {
            godEquipData wuping2 = equipDB.Ins.getGodEquipData(goods.content_id);
            quality = wuping2.quality;
            fromcolor = UIStringMag.inst.UI_QualityFrontColor[quality - 1];
            goodname = fromcolor + wuping2.name + "[-]x" + (goods.goods_count * this.Count).ToString();
        }
        return goodname;
    }

    /// <summary>
    /// ids[1] picks the clicked button and ids[0] the shop it stands for. A click during a pending
    /// reload only shows a notice. Clicking the shop already shown redraws nothing.
    /// </summary>
    public void CB_ChangeShowUI(int[] ids)
    {
        this.bt_MallBt[ids[1]].setItemCanUse(true);
        if (this.IsInReflash)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT168", 0);
        }
        else if (ids[0] != (int)this.m_MallT)
        {
            this.m_MallT = (MallType_)ids[0];
            this.UpdataUI();
        }
    }

    /// <summary>
    /// Grows the cell list to needNum and hides cells beyond it; the list never shrinks. needNum 0
    /// hides every cell and returns. New cells fill a two-row grid column by column: cell i sits in
    /// column i / 2 and row i % 2, so cell 5 lands at x = 2 × cellWidth, y = -cellHeight.
    /// </summary>
    private void CheckListNum(List<lgInfoItem> checklist, int needNum)
    {
        int i = 0;
        if (needNum == 0)
        {
            for (i = 0; i < checklist.Count; i++)
            {
                checklist[i].gameObject.SetActive(false);
            }
            return;
        }
        for (i = checklist.Count; i < needNum; i++)
        {
            // If ShowItemprab is unset no cell is made, and the list stays shorter than needNum.
            if (this.ShowItemprab != null)
            {
                GameObject obj = UnityEngine.Object.Instantiate(this.ShowItemprab) as GameObject;
                obj.transform.parent = this.showitemroot.transform;
                obj.transform.localScale = this.ShowItemprab.transform.localScale;
                Vector3 newScale = this.ShowItemprab.transform.localPosition;
                int CScount = i / 2;
                int HScount = i % 2;
                newScale.x = this.showitemroot.cellWidth * (float)CScount;
                newScale.y = -this.showitemroot.cellHeight * (float)HScount;
                obj.transform.localPosition = newScale;
                lgInfoItem item = obj.GetComponent<lgInfoItem>();
                this.showitemlist.Add(item);
                item.SetItemPosId(i);
                // Each cell is named after the prefab plus its index, for example a prefab name
                // followed by "3" for the fourth cell.
                obj.name = this.ShowItemprab.name + i.ToString();
            }
        }
        for (i = needNum; i < this.showitemlist.Count; i++)
        {
            this.showitemlist[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Buys directly from a cell, without the detail panel. The bound and id checks drop clicks
    /// whose cell no longer holds the same good. Checks run in order: enough of need_id, then
    /// level, then free pack slots for type 1 goods, and the first failure shows a notice. Only
    /// when all pass is the request sent, with CB_BuyResult registered by name on ShopSys.
    /// </summary>
    public void CB_BuyThis(int[] ids)
    {
        int posid = ids[1];
        this.showitemlist[posid].setItemCanUse(true, 1);
        if (this.IsInReflash)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT168", 0);
            return;
        }
        if ((int)this.m_MallT > 0)
        {
            localGoods mygoods = null;
            if (posid < this.ShowGoodsinfolist.selGoods.Count && ids[0] == this.ShowGoodsinfolist.selGoods[posid].id)
            {
                mygoods = this.ShowGoodsinfolist.selGoods[posid];
                int needItemId = mygoods.need_id;
                int hasnum = dotaClient.Ins.theMe.ask_item_count_by_id(needItemId);
                int playerlvl = dotaClient.Ins.theMe.lvl;
                // neet_qtt is compared with the held count of need_id. For example, a price of 50
                // with 40 held fails here. A need_id not listed below fails with no notice.
                if (mygoods.neet_qtt > hasnum)
                {
                    if (needItemId == 4)
                    {
                        NoticeMsg.Ins.CallNoticeMsg1Prefab("DT21", 0);
                    }
                    if (needItemId == 2)
                    {
                        NoticeMsg.Ins.CallNoticeMsg1Prefab("SH1", 0);
                    }
                    if (needItemId == 3)
                    {
                        NoticeMsg.Ins.CallNoticeMsg1Prefab("DT113", 0);
                    }
                    if (needItemId == 8)
                    {
                        NoticeMsg.Ins.CallNoticeMsg1Prefab("DT152", 0);
                    }
                    if (needItemId == 9)
                    {
                        NoticeMsg.Ins.CallNoticeMsg1Prefab("DT176", 0);
                    }
                }
                else if (playerlvl < mygoods.lvl_limit)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("SH2", 0);
                }
                else if (mygoods.type == 1 && mygoods.goods_count > babyPackMgr.Ins.get_pack_left_count())
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("SH4", 0);
                }
                else
                {
                    this.TempBuyGood = mygoods;
                    ShopSys.Ins.CB_buyGoodObj = base.gameObject;
                    ShopSys.Ins.CB_buyGoodFun = "CB_BuyResult";
                    ShopSys.Ins.ask_buy_goods_new((int)this.m_MallT, mygoods.id);
                }
            }
        }
    }

    /// <summary>
    /// Unregisters itself from ShopSys, then refreshes the currency count and, if the detail panel
    /// is open, the owned count for TempBuyGood. succ picks the notice: 1 and 2 share one, and
    /// values outside 1 to 6 show none.
    /// </summary>
    public void CB_BuyResult(int succ)
    {
        ShopSys.Ins.CB_buyGoodObj = null;
        ShopSys.Ins.CB_buyGoodFun = string.Empty;
        this.UpdataHasNum();
        if (this.b_openBuyGoodInfo)
        {
            this.UpdataPlayerHasgoodNum(this.TempBuyGood);
        }
        if (succ == 1)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("SH6", 0);
        }
        else if (succ == 2)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("SH6", 0);
        }
        else if (succ == 3)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT169", 0);
        }
        else if (succ == 4)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("SH9", 0);
        }
        else if (succ == 5)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT170", 0);
        }
        else if (succ == 6)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT92", 0);
        }
    }

    /// <summary>
    /// Cell click handler, registered by SetShowInfo. After the same stale-cell check as
    /// CB_BuyThis, a sold-out good shows a notice and a good within the player's level opens the
    /// detail panel. Otherwise the cell's Data label text is passed to the notice call.
    /// </summary>
    public void CB_ShowRoleInfo(int[] ids)
    {
        int posid = ids[1];
        this.showitemlist[posid].setItemCanUse(true, 2);
        if (this.IsInReflash)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT168", 0);
            return;
        }
        localGoods ShowGoods = null;
        if (posid < this.ShowGoodsinfolist.selGoods.Count && ids[0] == this.ShowGoodsinfolist.selGoods[posid].id)
        {
            ShowGoods = this.ShowGoodsinfolist.selGoods[posid];
            if (ShowGoods.CanBuyNum == 0 || ShowGoods.HasBuyNum >= ShowGoods.CanBuyNum)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT169", 0);
            }
            else if (dotaClient.Ins.theMe.lvl >= ShowGoods.lvl_limit)
            {
                this.ShowBuyGoodInfo(ShowGoods);
            }
            else
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab(this.showitemlist[posid].Data.text, 0);
            }
        }
    }

    /// <summary>
    /// Press-and-hold shows a popup for the good at posid. IsShowInfo keeps repeated presses from
    /// opening more.
    /// </summary>
    public void CB_BtPressDown(int posid)
    {
        if (!this.IsShowInfo)
        {
            this.ShowInfoUI(posid);
        }
    }

    /// <summary>
    /// Release always clears the flag and closes the popup, even if none opened.
    /// </summary>
    public void CB_BtPressUp(int id)
    {
        this.IsShowInfo = false;
        this.EndShowInfoUI();
    }

    /// <summary>
    /// Opens a popup above the cell for types 2, 3 and 5, each from its own table; type 5 data is
    /// cast to itemData. Type 1 leaves IsShowInfo false, and any other type sets it.
    /// </summary>
    private void ShowInfoUI(int posid)
    {
        int poid = posid;
        localGoods ShowInfoGoods = null;
        if (poid < this.ShowGoodsinfolist.selGoods.Count)
        {
            ShowInfoGoods = this.ShowGoodsinfolist.selGoods[poid];
            if (ShowInfoGoods.type != 1)
            {
                if (ShowInfoGoods.type == 2)
                {
                    itemData wupin2 = itemDataDB.Ins.getItem(ShowInfoGoods.content_id);
                    PopWindow.Ins.open_window(this.showitemlist[poid].gameObject, wupin2, true, UIOnPressPopPanel.DisplayPosition.TOP);
                }
                else if (ShowInfoGoods.type == 3)
                {
                    itemResourcesData itemre = itemDataDB.Ins.getItemResource(ShowInfoGoods.content_id);
                    PopWindow.Ins.open_window(this.showitemlist[poid].gameObject, itemre, true);
                }
                else if (ShowInfoGoods.type == 5)
                {
                    NormalEquipDate wuping = equipDB.Ins.GetNormalEquipDate(ShowInfoGoods.content_id);
                    PopWindow.Ins.open_window(this.showitemlist[poid].gameObject, (itemData)wuping, true, UIOnPressPopPanel.DisplayPosition.TOP);
                }
                this.IsShowInfo = true;
            }
        }
    }

    private void EndShowInfoUI()
    {
        PopWindow.Ins.close_window();
    }

    /// <summary>
    /// Builds the detail panel for one good. The old head is hidden and detached first, since
    /// Destroy only takes effect at the end of the frame. The panel then opens with a forward tween
    /// and b_openBuyGoodInfo is set. The type picks the source for the head frames, icon, name and
    /// description. The shared tail places the head under HeadRoot and shows the count, price and
    /// owned count.
    /// </summary>
    public void ShowBuyGoodInfo(localGoods buygood)
    {
        if (this.usethisHead != null)
        {
            this.usethisHead.SetActive(false);
            this.usethisHead.transform.parent = null;
            UnityEngine.Object.Destroy(this.usethisHead, 0f);
        }
        this.BuyGoodInfoRootobj.SetActive(true);
        if (this.showTweener != null)
        {
            this.showTweener.Play(true);
            this.showTweener.Reset();
        }
        this.b_openBuyGoodInfo = true;
        this.TempBuyGood = buygood;
        int quality = 0;
        string fromcolor = string.Empty;
        if (buygood.type == 2)
        {
            this.usethisHead = UnityEngine.Object.Instantiate(this.WupingHeadPrab) as GameObject;
            itemData wuping2 = itemDataDB.Ins.getItem(buygood.content_id);
            quality = wuping2.quality;
            InventoryItemEvent headitem2 = this.usethisHead.GetComponent<InventoryItemEvent>();
            headitem2.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
            headitem2.Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[quality];
            headitem2.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
            headitem2.Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[quality];
            headitem2.EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(wuping2.icon_atlas);
            headitem2.EqupItem.GetComponent<UISprite>().spriteName = wuping2.icon_spriteName;
            fromcolor = UIStringMag.inst.UI_QualityFrontColor[quality - 1];
            this.Headname.text = wuping2.name;
            this.GoodDis.text = wuping2.describe;
        }
        if (buygood.type == 3)
        {
            this.usethisHead = UnityEngine.Object.Instantiate(this.WupingHeadPrab) as GameObject;
            itemResourcesData itemre = itemDataDB.Ins.getItemResource(buygood.content_id);
            quality = itemre.quality;
            InventoryItemEvent headitem = this.usethisHead.GetComponent<InventoryItemEvent>();
            if (itemre.type == 5)
            {
                headitem.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
                headitem.Skin_Quality.spriteName = equipDefine.SoulQuality_Head_Edge[quality];
                headitem.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
                headitem.Skin_QualityBG.spriteName = equipDefine.SoulQuality_Head_Bottom[quality];
                headitem.SetEqupItem(itemre.icon_atlas, itemre.icon_spriteName);
            }
            else
            {
                headitem.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
                headitem.Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[quality];
                headitem.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
                headitem.Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[quality];
            }
            headitem.SetEqupItem(itemre.icon_atlas, itemre.icon_spriteName);
            fromcolor = UIStringMag.inst.UI_QualityFrontColor[quality - 1];
            this.Headname.text = itemre.name;
            this.GoodDis.text = itemre.describe;
        }
        if (buygood.type == 4)
        {
            this.usethisHead = UnityEngine.Object.Instantiate(this.WupingHeadPrab) as GameObject;
            godEquipData wuping = equipDB.Ins.getGodEquipData(buygood.content_id);
            quality = wuping.quality;
            InventoryItemEvent headitem3 = this.usethisHead.GetComponent<InventoryItemEvent>();
            headitem3.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
            headitem3.Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[quality];
            headitem3.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
            headitem3.Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[quality];
            headitem3.EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(wuping.icon_atlas);
            headitem3.EqupItem.GetComponent<UISprite>().spriteName = wuping.icon_spriteName;
            fromcolor = UIStringMag.inst.UI_QualityFrontColor[quality - 1];
            this.Headname.text = wuping.name;
            this.GoodDis.text = wuping.describe;
        }
        if (buygood.type == 5)
        {
            this.usethisHead = UnityEngine.Object.Instantiate(this.WupingHeadPrab) as GameObject;
            NormalEquipDate wuping4 = equipDB.Ins.GetNormalEquipDate(buygood.content_id);
            quality = wuping4.quality;
            InventoryItemEvent headitem4 = this.usethisHead.GetComponent<InventoryItemEvent>();
            headitem4.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
            headitem4.Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[quality];
            headitem4.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
            headitem4.Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[quality];
            headitem4.EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(wuping4.icon_atlas);
            headitem4.EqupItem.GetComponent<UISprite>().spriteName = wuping4.icon_spriteName;
            fromcolor = UIStringMag.inst.UI_QualityFrontColor[quality - 1];
            this.Headname.text = wuping4.name;
            // The type 5 description lists each property as "name: value" followed by "\n\r", with
            // the job type after the last one. Two properties give "A: a\n\rB: b\n\r" then the job
            // text.
            string show = string.Empty;
            for (int i = 0; i < wuping4.list_prop.Count; i++)
            {
                if (i == wuping4.list_prop.Count - 1)
                {
                    show = show + equipDefine.prop_descrip_cn[(int)wuping4.list_prop[i].prop_id] + ": " + UIInventoryMag.Ins.SetValue((int)wuping4.list_prop[i].prop_id, wuping4.list_prop[i].baseValue, string.Empty) + "\n\r" + wuping4.GetJobType();
                }
                else
                {
                    show = show + equipDefine.prop_descrip_cn[(int)wuping4.list_prop[i].prop_id] + ": " + UIInventoryMag.Ins.SetValue((int)wuping4.list_prop[i].prop_id, wuping4.list_prop[i].baseValue, string.Empty) + "\n\r";
                }
            }
            this.GoodDis.text = show;
        }
        // From here on usethisHead is expected to hold the head built by one of the type branches
        // above.
        this.usethisHead.transform.parent = this.HeadRoot.transform;
        this.usethisHead.transform.localScale = Vector3.one;
        this.usethisHead.transform.localPosition = Vector3.zero;
        this.BuyNum.text = buygood.goods_count.ToString();
        itemResourcesData itemre2 = itemDataDB.Ins.getItemResource(buygood.need_id);
        this.BuyNeedBg.atlas = lgAtlasMag.inst.GetThisAtlas(itemre2.icon_atlas);
        this.BuyNeedBg.spriteName = itemre2.icon_spriteName;
        this.BuyNeedNum.text = buygood.neet_qtt.ToString();
        this.UpdataPlayerHasgoodNum(buygood);
    }

    /// <summary>
    /// Clears the open flag first, then plays the tween backwards; callWhenFinished hides the root
    /// when the tween ends. Setting the receiver again keeps the finish call pointed at this
    /// window.
    /// </summary>
    public void EndShowBuyGoodInfo()
    {
        this.b_openBuyGoodInfo = false;
        SoundMag.Ins.Play("EUI24", false, PlayType.PT_Effect);
        if (this.showTweener != null)
        {
            this.showTweener.callWhenFinished = "callWhenFinished";
            this.showTweener.eventReceiver = base.gameObject;
            this.showTweener.Play(false);
            this.showTweener.Reset();
        }
    }

    /// <summary>
    /// Runs at the end of each tween, forward or back. Checking the flag keeps a panel that was
    /// reopened during the closing tween from being hidden.
    /// </summary>
    public void callWhenFinished()
    {
        if (!this.b_openBuyGoodInfo)
        {
            this.BuyGoodInfoRootobj.SetActive(false);
        }
    }

    /// <summary>
    /// Single buy from the detail panel, ignored unless the panel is open. It runs the same checks
    /// as CB_BuyThis, and when need_id is 1 and the player is short it opens InitGoldPanel with
    /// BuyCoinConfirm as the answer. If the checks pass, it sends the buy, registers
    /// CB_FromSReflashshop and sets IsInReflash, so the shop reloads and input is blocked until
    /// goodsDB reports back. It then stores the good for the sold-out animation and closes the
    /// panel.
    /// </summary>
    public void CB_BuyThisGood()
    {
        if (!this.b_openBuyGoodInfo)
        {
            return;
        }
        if ((int)this.m_MallT > 0)
        {
            SoundMag.Ins.Play("EUI23", false, PlayType.PT_Effect);
            localGoods BuyGood = this.TempBuyGood;
            int needItemId = BuyGood.need_id;
            int hasnum = dotaClient.Ins.theMe.ask_item_count_by_id(needItemId);
            int playerlvl = dotaClient.Ins.theMe.lvl;
            if (BuyGood.neet_qtt > hasnum)
            {
                if (needItemId == 1)
                {
                    PopInformationWindow.ins.InitGoldPanel(ShopSys.Ins.get_buy_once_count(), ShopSys.Ins.get_buy_coin_price(), Vip_Msg.ins.GetMax_PriceTime(), ShopSys.Ins.butCoinTImes, BuyCoinConfirm);
                }
                if (needItemId == 4)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT21", 0);
                }
                if (needItemId == 2)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("SH1", 0);
                }
                if (needItemId == 3)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT113", 0);
                }
                if (needItemId == 8)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT152", 0);
                }
                if (needItemId == 9)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT176", 0);
                }
            }
            else if (playerlvl < BuyGood.lvl_limit)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("SH2", 0);
            }
            else if (BuyGood.type == 1 && BuyGood.goods_count > babyPackMgr.Ins.get_pack_left_count())
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("SH4", 0);
            }
            else
            {
                this.Count = 1;
                this.TempBuyGood = BuyGood;
                ShopSys.Ins.CB_buyGoodObj = base.gameObject;
                ShopSys.Ins.CB_buyGoodFun = "CB_BuyResult";
                goodsDB.Ins.MyCB_ReflashMall = CB_FromSReflashshop;
                this.IsInReflash = true;
                ShopSys.Ins.ask_buy_goods_new((int)this.m_MallT, BuyGood.id);
                // Stored after the request, but before any reply can reach CB_FromSReflashshop,
                // which reads and clears them.
                this.buygoodMallid = (int)this.m_MallT;
                this.buygoodid = BuyGood.id;
                this.EndShowBuyGoodInfo();
            }
        }
    }

    /// <summary>
    /// Runs after the player answers the gold panel. A buy needs a confirm, enough diamond for one
    /// price, and fewer buys so far than the VIP maximum; with a maximum of 5 and butCoinTImes at 5
    /// a notice shows instead. A decline and too little diamond both show the same other notice.
    /// </summary>
    public void BuyCoinConfirm(bool IsConfirm)
    {
        if (IsConfirm && dotaClient.Ins.theMe.diamond >= ShopSys.Ins.get_buy_coin_price())
        {
            if (ShopSys.Ins.butCoinTImes < Vip_Msg.ins.GetMax_PriceTime())
            {
                // Shows the loading screen and records the amount to be bought before the request
                // goes out.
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
            NoticeMsg.Ins.CallNoticeMsg1Prefab("EF12", 0);
        }
    }

    /// <summary>
    /// Ten buy from the detail panel. The cost check uses ten times neet_qtt, so a price of 30
    /// needs 300 held, and Count becomes 10. ask_buy_goods_new gets only the shop and good id. This
    /// path registers no reload and leaves IsInReflash and the stored buy ids alone.
    /// </summary>
    public void CB_BuyTenThisGood()
    {
        if (!this.b_openBuyGoodInfo)
        {
            return;
        }
        if ((int)this.m_MallT > 0)
        {
            SoundMag.Ins.Play("EUI23", false, PlayType.PT_Effect);
            localGoods BuyGood = this.TempBuyGood;
            int needItemId = BuyGood.need_id;
            int hasnum = dotaClient.Ins.theMe.ask_item_count_by_id(needItemId);
            int playerlvl = dotaClient.Ins.theMe.lvl;
            if (BuyGood.neet_qtt * 10 > hasnum)
            {
                if (needItemId == 4)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT21", 0);
                }
                if (needItemId == 2)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("SH1", 0);
                }
                if (needItemId == 3)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT113", 0);
                }
                if (needItemId == 8)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT152", 0);
                }
                if (needItemId == 9)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT176", 0);
                }
            }
            else if (playerlvl < BuyGood.lvl_limit)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("SH2", 0);
            }
            else if (BuyGood.type == 1 && BuyGood.goods_count > babyPackMgr.Ins.get_pack_left_count())
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("SH4", 0);
            }
            else
            {
                this.Count = 10;
                this.TempBuyGood = BuyGood;
                ShopSys.Ins.CB_buyGoodObj = base.gameObject;
                ShopSys.Ins.CB_buyGoodFun = "CB_BuyResult";
                ShopSys.Ins.ask_buy_goods_new((int)this.m_MallT, BuyGood.id);
                this.EndShowBuyGoodInfo();
            }
        }
    }

    /// <summary>
    /// Fills the owned count from a source chosen by type. Items use the item pack, type 5
    /// resources the soul count, other resources the player's item count, and type 5 goods the
    /// equip count. Type 4 always shows 0, and other types leave the label as it was.
    /// </summary>
    public void UpdataPlayerHasgoodNum(localGoods buygood)
    {
        if (buygood.type == 2)
        {
            itemData wuping = itemDataDB.Ins.getItem(buygood.content_id);
            int hasnum = itemPackMgr.Ins.get_item_count_by_id(wuping.id);
            this.HasNum.text = hasnum.ToString();
        }
        if (buygood.type == 3)
        {
            itemResourcesData itemre = itemDataDB.Ins.getItemResource(buygood.content_id);
            int hasnum2 = 0;
            if (itemre.type == 5)
            {
                hasnum2 = itemPackMgr.Ins.get_soul_count_by_id_SB(itemre.id);
            }
            else
            {
                hasnum2 = dotaClient.Ins.theMe.ask_item_count_by_id(itemre.id);
            }
            this.HasNum.text = hasnum2.ToString();
        }
        if (buygood.type == 4)
        {
            int hasnum3 = 0;
            this.HasNum.text = hasnum3.ToString();
        }
        if (buygood.type == 5)
        {
            int hasnum4 = 0;
            hasnum4 = itemPackMgr.Ins.Get_Equip_Num(buygood.content_id);
            this.HasNum.text = hasnum4.ToString();
        }
    }

    /// <summary>
    /// Asks the player to confirm a refresh, showing the cost in the shop's flashneed_id item.
    /// BigMall also caps refreshes by the VIP level's maxRefreshTime. With a cap of 3 and 3 done, a
    /// notice shows and nothing is asked; with 1 done the message ends in "1/3". The answer goes to
    /// CB_QuedingReflash.
    /// </summary>
    public void CB_ReflashMall()
    {
        if (this.m_MallT != MallType_.BigMall)
        {
            itemResourcesData itemre = itemDataDB.Ins.getItemResource(this.localGoodsMallInfo.flashneed_id);
            string showMessage = UIStringMag.inst.s_shuaxingxiaohao_pre + this.ShowGoodsinfolist.refreshedTime + UIStringMag.inst.s_shuaxingcishu;
            NoticeMsg.Ins.CallNoticeMsg(showMessage, this.ShowGoodsinfolist.flashneet_qtt.ToString(), itemre.icon_atlas, itemre.icon_spriteName, CB_QuedingReflash);
        }
        else
        {
            int maxrefresh = VIP_pcfg.ins.Vip_Messages[Vip_Msg.ins.VipLevel].maxRefreshTime;
            if (maxrefresh <= this.ShowGoodsinfolist.refreshedTime)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("maxRefreshTime", 0);
                return;
            }
            itemResourcesData itemre2 = itemDataDB.Ins.getItemResource(this.localGoodsMallInfo.flashneed_id);
            string _message = UIStringMag.inst.s_shuaxingxiaohao + this.ShowGoodsinfolist.refreshedTime + "/" + maxrefresh;
            NoticeMsg.Ins.CallNoticeMsg(_message, this.ShowGoodsinfolist.flashneet_qtt.ToString(), itemre2.icon_atlas, itemre2.icon_spriteName, CB_QuedingReflash);
        }
    }

    /// <summary>
    /// On confirm, sends the refresh only when the player holds at least flashneet_qtt of
    /// flashneed_id. The reload callback is registered and IsInReflash set, so clicks are blocked
    /// until CB_FromSReflashshop runs. A short currency id not listed shows no notice.
    /// </summary>
    public void CB_QuedingReflash(bool IsConfirm)
    {
        if (IsConfirm)
        {
            int hasnum = dotaClient.Ins.theMe.ask_item_count_by_id(this.localGoodsMallInfo.flashneed_id);
            if (hasnum < this.ShowGoodsinfolist.flashneet_qtt)
            {
                if (this.localGoodsMallInfo.flashneed_id == 1)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT45", 0);
                }
                if (this.localGoodsMallInfo.flashneed_id == 4)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT21", 0);
                }
                if (this.localGoodsMallInfo.flashneed_id == 2)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("SH1", 0);
                }
                if (this.localGoodsMallInfo.flashneed_id == 3)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT113", 0);
                }
                if (this.localGoodsMallInfo.flashneed_id == 8)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT152", 0);
                }
                if (this.localGoodsMallInfo.flashneed_id == 9)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT176", 0);
                }
            }
            else
            {
                goodsDB.Ins.MyCB_ReflashMall = CB_FromSReflashshop;
                ShopSys.Ins.ask_reflash_shop((int)this.m_MallT);
                this.IsInReflash = true;
            }
        }
    }

    /// <summary>
    /// Acts only for a pending reload of the shown shop; other ids leave the callback registered.
    /// It unregisters, rebuilds tabs and goods the way OpenUI does (CheckHasThisMall may switch
    /// shops if this one is gone), then clears IsInReflash and the stored buy ids. UpdataUI runs
    /// before the reset, so the sold-out animation plays on the bought cell during this redraw.
    /// </summary>
    public void CB_FromSReflashshop(int mallid)
    {
        if (this.IsInReflash && mallid == (int)this.m_MallT)
        {
            goodsDB.Ins.MyCB_ReflashMall = null;
            this.SetBtActivefalse();
            this.GetMallSList();
            this.SetShowBT();
            this.CheckHasThisMall(ref this.m_MallT);
            this.UpdataUI();
            this.IsInReflash = false;
            this.buygoodMallid = -1;
            this.buygoodid = -1;
        }
    }

    /// <summary>
    /// Timed refresh. Setting IsInReflash keeps Update from sending it again every frame while the
    /// reply is pending.
    /// </summary>
    private void Ask_ReflashMallByTimeEnd()
    {
        goodsDB.Ins.MyCB_ReflashMall = CB_FromSReflashshop;
        ShopSys.Ins.ask_reflash_shop_by_time();
        this.IsInReflash = true;
    }

    /// <summary>
    /// Runs only with a shop selected and the countdown on. Each frame it reads the shop's time
    /// pair from goodsDB, takes the close or refresh time by UpdataUITimeType and clamps negatives
    /// to 0. At 0 a timed refresh is asked once. From 3600 up only whole hours show; below that
    /// FormatTime shows hh mm ss digits. Each branch returns early when its stored value shows the
    /// label needs no redraw.
    /// </summary>
    private void Update()
    {
        if ((int)this.m_MallT != 0 && this.UpdataUITime)
        {
            Dictionary<int, float[]> goodSh = goodsDB.Ins.MallTimeS;
            goodSh.TryGetValue((int)this.m_MallT, out this.updatatimes);
            this.nowtime = this.updatatimes[this.UpdataUITimeType];
            if ((double)this.nowtime < 0.0)
            {
                this.nowtime = 0f;
            }
            if ((double)this.nowtime == 0.0 && !this.IsInReflash)
            {
                this.Ask_ReflashMallByTimeEnd();
            }
            if ((double)this.nowtime >= 3600.0)
            {
                if (!((double)this.oldhourtime == -1.0) && !((double)this.nowtime < (double)this.oldhourtime * 3600.0) && !((double)this.nowtime - (double)this.oldhourtime > 3600.0))
                {
                    return;
                }
                this.LeftHLabel.gameObject.SetActive(true);
                this.LeftTimesRoot.gameObject.SetActive(false);
                // Whole hours: 7300 seconds gives 2, shown as s_shenyu + "2" + s_xiaoshi, with the
                // digit row hidden.
                this.oldhourtime = (int)(this.nowtime / 3600f);
                this.LeftHLabel.text = UIStringMag.inst.s_shenyu + this.oldhourtime + UIStringMag.inst.s_xiaoshi;
                return;
            }
            // Redraws when nothing was drawn yet, when the time fell below the stored second, or
            // when it is more than one second above it. Otherwise the digits stay as they are.
            if (!((double)this.oldtime == -1.0) && !((double)this.nowtime < (double)this.oldtime) && !((double)this.nowtime - (double)this.oldtime > 1.0))
            {
                return;
            }
            this.LeftHLabel.gameObject.SetActive(false);
            this.LeftTimesRoot.gameObject.SetActive(true);
            // Truncates, so 125.7 seconds stores 125 and passes 125 to FormatTime.
            this.oldtime = (int)this.nowtime;
            this.FormatTime((int)this.oldtime);
        }
    }

    /// <summary>
    /// Splits seconds into six digit labels, hh mm ss, with leading zeros: 3725 gives 1 h, 2 min, 5
    /// s, shown as 0 1 0 2 0 5. Update calls it only below 3600, so there the hour pair reads 00.
    /// At 100 hours or more the first label would hold more than one digit.
    /// </summary>
    public void FormatTime(int time)
    {
        int hour = time / 3600;
        time %= 3600;
        int minute = time / 60;
        time %= 60;
        int second = time;
        if (hour < 10)
        {
            this.LeftTimes[0].text = "0";
            this.LeftTimes[1].text = hour.ToString();
        }
        else
        {
            this.LeftTimes[0].text = (hour / 10).ToString();
            this.LeftTimes[1].text = (hour % 10).ToString();
        }
        if (minute < 10)
        {
            this.LeftTimes[2].text = "0";
            this.LeftTimes[3].text = minute.ToString();
        }
        else
        {
            this.LeftTimes[2].text = (minute / 10).ToString();
            this.LeftTimes[3].text = (minute % 10).ToString();
        }
        if (second < 10)
        {
            this.LeftTimes[4].text = "0";
            this.LeftTimes[5].text = second.ToString();
        }
        else
        {
            this.LeftTimes[4].text = (second / 10).ToString();
            this.LeftTimes[5].text = (second % 10).ToString();
        }
    }
}
