/*
 * Runs the detail pane on the left of the inventory. Callers push in an item's icon, quality
 * frames, name, detail, price, count and usage parameters, and the pane's two buttons send their
 * clicks to CallFunc. A click opens the shared quantity dialog in UISellInventoryMag with a
 * maximum count and registers SellItemCallBack or UseItemCallBack. Once the player confirms, that
 * callback sends a sell request to itemPackMgr or a use request to the player object. When a whole
 * stack is used up, the pane is cleared with RestItem, faded out, and both buttons are greyed.
 * SetUsingParam, SetItemCount, SetItemPrice, SetItemId and SetIsCanUse must run before a click,
 * because CallFunc and the callbacks read the state they set.
 */
using System;
using UnityEngine;


public class UIInventoryLeftMag : MonoBehaviour
{
    public UIInventoryLeftMag()
    {
    }
    public GameObject ItemPic;
    public UISprite Skin_Quality;
    public UISprite Skin_QualityBG;
    public UILabel ItemName;
    public UILabel ItemDetail;
    public UILabel ItemPrice;
    public UILabel ItemCount;
    public GameObject ButtonUse;
    public GameObject ButtonSell;
    public UILabel GodEquipLevel;
    public UIScrollBar JudgeBar;
    public GameObject ItemPrefab;
    public GameObject ItemFather;
    /// <summary>
    /// Prefab instance created on the first SetItem call and reused on every later call.
    /// </summary>
    private GameObject ItemTemp;
    /// <summary>
    /// Stack size from SetItemCount; it sets the upper limit of the quantity dialog.
    /// </summary>
    private int nItemCount;
    private int nItemPrice;
    /// <summary>
    /// Set by SetUsingParam. CallFunc treats 9 as use-and-open, and inside that case it accepts
    /// only fUserTraget equal to 1.
    /// </summary>
    private int nUsingTargetType;
    private float fUserTraget;
    /// <summary>
    /// This count plus nCurrentItemsCount is compared with itemPackMgr.Ins.curCellCount when
    /// nUsingItemType is 1.
    /// </summary>
    private int nIncludeItemsCount;
    private int nCurrentItemsCount;
    private Int32 nItemID = -1;
    /// <summary>
    /// Index into itemPackMgr.Ins.list_items. A value of -1 means no item is selected, and RestItem
    /// puts it back to -1.
    /// </summary>
    private Int32 nItemDataIndex = -1;
    private Int32 nUsingItemType;
    /// <summary>
    /// 0 means the use button is enabled; only SetIsCanUse assigns it.
    /// </summary>
    private Int32 nIsCanUsing;
    private Int32 nIsCanSale;
    private static UIInventoryLeftMag _ins = null;
    /// <summary>
    /// Grey copy of the use button's atlas made in Awake; it greys both buttons.
    /// </summary>
    UIAtlas GrayAtlas;
    /// <summary>
    /// Original atlases captured in Awake so that a greyed button can be given its normal look
    /// again.
    /// </summary>
    UIAtlas BackupAtlas;
    UIAtlas SellBackupAtlas;
    String sGodUUID;
    /// <summary>
    /// Chooses the request in SellItemCallBack: 1 and 3 sell by id and count, 2 and 4 sell one
    /// entry by sGodUUID.
    /// </summary>
    Int32 nPackType;
    /// <summary>
    /// Button label texts captured by the first SetIsCanUse call.
    /// </summary>
    String oldUseName;
    String oldSaleName;
    UILabel UseNameLabel;
    UILabel SaleNameLabel;
    xiaoLaBaShowMgr xiaolabaMgr;
    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy, so it is null before Awake and after
    /// destruction.
    /// </summary>
    public static UIInventoryLeftMag Ins
    {
        get { return _ins; }
    }

    /// <summary>
    /// Drops the atlas references and the static instance so that Ins does not point at a destroyed
    /// component.
    /// </summary>
    public void OnDestroy()
    {
        //按道理场景销毁时，游戏应该暂停，不再存在改变GrayAtlas的业务，所以不用担心共享到GrayAtlas，销毁出现的问题
        GrayAtlas = null;
        BackupAtlas = null;
        SellBackupAtlas = null;
        _ins = null;
    }

    void Awake()
    {
        _ins = this;
        ItemDetail.text = string.Empty;
        ItemPrice.text = "0";
        ItemName.text = string.Empty;
        // Adds click relays to the buttons: ButtonUse sends id 0 and ButtonSell sends id 1,
        // matching the two branches of CallFunc.
        btLeftInventoryEvent SaleEvent = ButtonUse.AddComponent<btLeftInventoryEvent>();
        SaleEvent.nClickId = 0;
        SaleEvent.ButtonLogic = this;

        btLeftInventoryEvent UseEvent = ButtonSell.AddComponent<btLeftInventoryEvent>();
        UseEvent.nClickId = 1;
        UseEvent.ButtonLogic = this;

        // The grey atlas is made from the use button's atlas before any later call replaces that
        // atlas.
        GrayAtlas = lgAtlasMag.transGrayAtlas(ButtonUse.GetComponentInChildren<UISlicedSprite>().atlas);
        BackupAtlas = ButtonUse.GetComponentInChildren<UISlicedSprite>().atlas;
        SellBackupAtlas = ButtonSell.GetComponentInChildren<UISlicedSprite>().atlas;

        // Both buttons need a child named "Label".
        UseNameLabel = ButtonUse.transform.FindChild("Label").GetComponent<UILabel>();
        SaleNameLabel = ButtonSell.transform.FindChild("Label").GetComponent<UILabel>();

        // The pane starts with the use button greyed, pack type 2 stored and selling off, until an
        // item is chosen.
        Ins.SetIsCanUse(-1, 2, -1);
        Ins.SetIsCanSell(false);
        HideGodeEquipLevel();
        // GameObject.Find returns null when no "MainGameLogic" object exists, and the .gameObject
        // access would then throw.
        xiaolabaMgr = GameObject.Find("MainGameLogic").gameObject.GetComponent<xiaoLaBaShowMgr>();
    }

    public void CallFunc(int nClickId)
    {
        if (1 == nClickId)//法器出售按键
        {
            SoundMag.Ins.Play("DUI3", false, PlayType.PT_Effect);
            // Selling needs a selected item. With use enabled it offers up to nItemCount and only
            // when that is positive; pack types 2 and 4 offer exactly 1; other types offer
            // nItemCount. Example: 12 items at price 30 open the dialog with a maximum of 12.
            if (nItemDataIndex != -1)
            {
                if (nIsCanUsing == 0)
                {
                    if (nItemCount > 0)
                    {
                        //出售
                        UISellInventoryMag.Ins.SetSellMaxCount(nItemCount, nItemPrice, true);
                        UISellInventoryMag.Ins.SetSellCallback(SellItemCallBack);
                    }
                }
                else if (nPackType == 2 || nPackType == 4)
                {
                    UISellInventoryMag.Ins.SetSellMaxCount(1, nItemPrice, true);
                    UISellInventoryMag.Ins.SetSellCallback(SellItemCallBack);
                }
                else
                {
                    UISellInventoryMag.Ins.SetSellMaxCount(nItemCount, nItemPrice, true);
                    UISellInventoryMag.Ins.SetSellCallback(SellItemCallBack);
                }
            }
        }
        if (0 == nClickId)//装备使用按键
        {
            SoundMag.Ins.Play("DUI3", false, PlayType.PT_Effect);
            //使用
            if (nItemDataIndex >= 0)
            {
                if (nIsCanUsing == 0)
                {
                    // Type 9 always returns at the end of its block, so it never reaches the
                    // general use checks below.
                    if (nUsingTargetType == 9)//使用并打开
                    {
                        if (fUserTraget == 1)//如果确认为礼包
                        {
                            // Capacity check. Example: 3 current plus 2 included gives 5, which is
                            // more than 4 cells, so a notice is shown and nothing is used.
                            if (nUsingItemType == 1 && (nCurrentItemsCount + nIncludeItemsCount) > itemPackMgr.Ins.curCellCount)
                            {
                                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT12", 0);
                                return;
                            }
                            // A result of 0 from jugde_item_user means the item can be used now;
                            // any other result only shows a notice.
                            Int32 iRet = itemUseHandle.Ins.jugde_item_user(itemPackMgr.Ins.list_items[nItemDataIndex].item_data, "0");
                            if (iRet == 0)
                            {
                                // The dialog offers at most 5 at a time. Example: 8 held gives a
                                // maximum of 5, and 3 held gives 3.
                                if (nItemCount >= 5)
                                {
                                    UISellInventoryMag.Ins.SetSellMaxCount(5, nItemPrice, false);
                                }
                                else
                                {
                                    UISellInventoryMag.Ins.SetSellMaxCount(nItemCount, nItemPrice, false);
                                }
                                UISellInventoryMag.Ins.SetSellCallback(UseItemCallBack);
                            }
                            else
                            {

                                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT11", 0);
                            }
                        }
                        else
                        {
                            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT9", 0);
                        }
                        return;
                    }

                    // The same capacity check as the type 9 path, but this one shows a different
                    // notice key.
                    if (nUsingItemType == 1 && (nCurrentItemsCount + nIncludeItemsCount) > itemPackMgr.Ins.curCellCount)
                    {
                        NoticeMsg.Ins.CallNoticeMsg1Prefab("DT11", 0);
                        return;
                    }
                    Int32 ret = itemUseHandle.Ins.jugde_item_user(itemPackMgr.Ins.list_items[nItemDataIndex].item_data, "0");
                    if (ret == 0)
                    {

                        if (nItemCount >= 5)
                        {
                            UISellInventoryMag.Ins.SetSellMaxCount(5, nItemPrice, false);
                        }
                        else
                        {
                            UISellInventoryMag.Ins.SetSellMaxCount(nItemCount, nItemPrice, false);
                        }
                        UISellInventoryMag.Ins.SetSellCallback(UseItemCallBack);
                    }
                    else if (ret == 4)
                    {
                        NoticeMsg.Ins.CallNoticeMsg1Prefab("DT10", 0);
                    }
                    else
                    {
                        NoticeMsg.Ins.CallNoticeMsg1Prefab("DT11", 0);
                    }
                }
                else
                {

                    // When use is not enabled, this path goes back to the index panel and opens
                    // the Player_Heraldry function.
                    UIInventoryMag.Ins.ReturnOnClick(GameObject.Find("Panel_Index"));
                    UIIndexPanelLogic.Ins.OpenFunc(ButtonFuncList_.Player_Heraldry);
                }
            }
        }
    }
    void Update()
    {

    }

    /// <summary>
    /// Clears the selection. It shows the locker and empty-frame sprites, resets the usage
    /// parameters and empties the text labels.
    /// </summary>
    public void RestItem(bool IsLock)
    {
        if (ItemPic != null && Skin_Quality != null && Skin_QualityBG != null)
        {
            ItemPic.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Inventory");
            ItemPic.GetComponent<UISprite>().spriteName = "UI_Icon_BagLocker";
            Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame");
            Skin_Quality.spriteName = "UI_Icon_ItemsFrame_Empty";
            Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame_BG");
            Skin_QualityBG.spriteName = "UI_Icon_ItemsFrame_BG_Empty";
        }
        // Resetting these stops a later click from acting on the previous item's usage settings.
        nUsingTargetType = 0;
        fUserTraget = 0;
        nItemDataIndex = -1;
        if (!IsLock)
        {
            if (ItemPic != null)
            {
                ItemPic.SetActive(false);
            }
        }
        else
        {
            if (ItemPic != null)
            {
                ItemPic.SetActive(true);
            }
        }
        ItemDetail.text = string.Empty;
        ItemPrice.text = "0";
        ItemName.text = string.Empty;
        if (ItemPic != null && Skin_Quality != null && Skin_QualityBG != null)
        {
            ItemPic.GetComponent<UISprite>().gameObject.SetActive(false);
            Skin_Quality.gameObject.SetActive(false);
            Skin_QualityBG.gameObject.SetActive(false);
        }
        HideGodeEquipLevel();
    }
    /// <summary>
    /// A count of 0 is shown as "1"; any other value is shown as is. SellItemCallBack later parses
    /// this label to decide whether the whole stack was sold.
    /// </summary>
    public void SetLeftItemCount(Int32 _Count)
    {
        if (0 == _Count)
        {
            ItemCount.text = "1";
        }
        else
        {
            ItemCount.text = _Count.ToString();
        }
    }
    /// <summary>
    /// Creates the item prefab once under ItemFather at the local origin with unit scale, then
    /// updates its icon, quality, stars and level.
    /// </summary>
    public void SetItem(string icon_atlas, string icon_spriteName, int _quality, int _Star, int _Lvl)
    {
        if (ItemTemp == null)
        {
            GameObject Temp = UnityEngine.Object.Instantiate(ItemPrefab) as GameObject;
            Temp.transform.parent = ItemFather.transform;
            Temp.transform.localScale = Vector3.one;
            Temp.transform.localPosition = Vector3.zero;
            ItemTemp = Temp;
        }
        ItemTemp.GetComponent<InventoryItemEvent>().SetEqupItem(icon_atlas, icon_spriteName);
        ItemTemp.GetComponent<InventoryItemEvent>().SetSkinQuality(_quality);
        // Stars and level are set to 0 first, so a new item with a value of 0 or less does not
        // keep the previous item's stars or level.
        ItemTemp.GetComponent<InventoryItemEvent>().SetStars(0);
        ItemTemp.GetComponent<InventoryItemEvent>().SetLvl(0);
        if (_Star > 0)
        {
            ItemTemp.GetComponent<InventoryItemEvent>().SetStars(_Star);
        }
        if (_Lvl > 0)
        {
            ItemTemp.GetComponent<InventoryItemEvent>().SetLvl(_Lvl);

        }
    }
    /// <summary>
    /// The picture is shown only when both the atlas name and the sprite name are non-empty;
    /// otherwise it is hidden.
    /// </summary>
    public void SetItemPic(string icon_atlas, string icon_spriteName)
    {
        if (icon_atlas.Length > 0 && icon_spriteName.Length > 0)
        {
            if (ItemPic != null)
            {
                ItemPic.SetActive(true);
                ItemPic.GetComponent<UISprite>().gameObject.SetActive(true);
                ItemPic.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
                ItemPic.GetComponent<UISprite>().spriteName = icon_spriteName;
            }
        }
        else
        {
            if (ItemPic != null)
            {
                ItemPic.GetComponent<UISprite>().gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Same show-or-hide rule as SetItemPic, applied to the quality frame.
    /// </summary>
    public void SetSkinQuality(string icon_atlas, string icon_spriteName)
    {
        if (icon_atlas.Length > 0 && icon_spriteName.Length > 0)
        {
            if (Skin_Quality != null)
            {
                Skin_Quality.gameObject.SetActive(true);
                Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
                Skin_Quality.spriteName = icon_spriteName;
            }
        }
        else
        {
            if (Skin_Quality != null)
            {
                Skin_Quality.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Same show-or-hide rule, applied to the frame background.
    /// </summary>
    public void SetSkinQualityBG(string icon_atlas, string icon_spriteName)
    {
        if (icon_atlas.Length > 0 && icon_spriteName.Length > 0)
        {
            if (Skin_QualityBG != null)
            {
                Skin_QualityBG.gameObject.SetActive(true);
                Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
                Skin_QualityBG.spriteName = icon_spriteName;
            }
        }
        else
        {
            if (Skin_QualityBG != null)
            {
                Skin_QualityBG.gameObject.SetActive(false);
            }
        }
    }
    public void SetItemName(int nQuality, string sName)
    {
        ItemName.text = sName;
    }
    public void SetItemDetail(string sDetail)
    {
        if (ItemDetail != null)
        {
            ItemDetail.text = sDetail;
        }
    }
    /// <summary>
    /// The stored price is passed to the quantity dialog together with the count limit.
    /// </summary>
    public void SetItemPrice(int nPrice)
    {
        nItemPrice = nPrice;
        ItemPrice.text = nPrice.ToString();
    }
    /// <summary>
    /// Only stores the limit; the visible count label is set by SetLeftItemCount.
    /// </summary>
    public void SetItemCount(int nCount)
    {
        nItemCount = nCount;
    }
    /// <summary>
    /// This id is sent by the sell requests for pack types 1 and 3.
    /// </summary>
    public void SetItemId(Int32 nItemId)
    {
        nItemID = nItemId;
    }

    /// <summary>
    /// Called by the quantity dialog with the confirm flag and the chosen count; nothing happens
    /// when bIsSell is false.
    /// </summary>
    public void SellItemCallBack(bool bIsSell, int nCount)
    {
        if (bIsSell)
        {
            switch (nPackType)
            {
                case 1:
                    itemPackMgr.Ins.ask_sellItem(nItemID, nCount);
                    // The pane is cleared only when the whole displayed stack is sold. Example:
                    // label "7" and 7 sold clears the pane, while 3 sold leaves it open.
                    if (Convert.ToInt32(ItemCount.text) == nCount)
                    {
                        RestItem(false);
                        this.gameObject.GetComponent<TweenAlpha>().Play(false);
                        transform.FindChild("Panel_InventoryDetail").GetComponent<UIPanel>().alpha = 0;
                        SetIsCanUse(-1, 2, -1);
                        SetIsCanSell(false);
                    }
                    // The loading indicator starts whether or not the pane was cleared.
                    Loading.Ins.StartLoading();
                    break;
                case 2:
                    // Sales by UUID remove the single entry, so the pane is cleared right away,
                    // but only when the UUID is not empty.
                    if (sGodUUID != string.Empty)
                    {
                        itemPackMgr.Ins.ask_sell_hallow(sGodUUID);
                        RestItem(false);
                        this.gameObject.GetComponent<TweenAlpha>().Play(false);
                        transform.FindChild("Panel_InventoryDetail").GetComponent<UIPanel>().alpha = 0;
                        SetIsCanUse(-1, 2, -1);
                        SetIsCanSell(false);
                        Loading.Ins.StartLoading();
                    }
                    break;
                case 3:
                    itemPackMgr.Ins.ask_sell_resource(nItemID, nCount);
                    if (Convert.ToInt32(ItemCount.text) == nCount)
                    {
                        RestItem(false);
                        this.gameObject.GetComponent<TweenAlpha>().Play(false);
                        transform.FindChild("Panel_InventoryDetail").GetComponent<UIPanel>().alpha = 0;
                        SetIsCanUse(-1, 2, -1);
                        SetIsCanSell(false);
                    }
                    Loading.Ins.StartLoading();
                    break;
                case 4:
                    if (sGodUUID != string.Empty)
                    {
                        itemPackMgr.Ins.ask_sell_normalEquip(sGodUUID);
                        RestItem(false);
                        this.gameObject.GetComponent<TweenAlpha>().Play(false);
                        transform.FindChild("Panel_InventoryDetail").GetComponent<UIPanel>().alpha = 0;
                        SetIsCanUse(-1, 2, -1);
                        SetIsCanSell(false);
                        Loading.Ins.StartLoading();
                    }
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Sends the use request for the selected item's id. It then clears the pane if the bag's count
    /// for that id equals the amount used; otherwise it shows the current count.
    /// </summary>
    public void UseItemCallBack(bool bIsUse, int nCount)
    {
        if (bIsUse)
        {
            dotaClient.Ins.theMe.useItemForMe(itemPackMgr.Ins.list_items[nItemDataIndex].item_data.itemRef.id, nCount);
            if (itemPackMgr.Ins.get_item_count_by_id(itemPackMgr.Ins.list_items[nItemDataIndex].item_data.itemRef.id) == nCount)
            {
                RestItem(false);
                this.gameObject.GetComponent<TweenAlpha>().Play(false);
                transform.FindChild("Panel_InventoryDetail").GetComponent<UIPanel>().alpha = 0;
                SetIsCanUse(-1, 2, -1);
                SetIsCanSell(false);
            }
            else
            {
                SetLeftItemCount(itemPackMgr.Ins.get_item_count_by_id(itemPackMgr.Ins.list_items[nItemDataIndex].item_data.itemRef.id));
            }
        }
    }

    /// <summary>
    /// Must be called before a use click. The arguments feed the type 9, capacity and index checks
    /// in CallFunc.
    /// </summary>
    public void SetUsingParam(int nUsingType, float fUser, int ItemDataIndex, int IncludeItemsCount, int CurrentItemsCount, int UsingType, string GodUUID)
    {
        nUsingTargetType = nUsingType;
        fUserTraget = fUser;
        nItemDataIndex = ItemDataIndex;
        nIncludeItemsCount = IncludeItemsCount;
        nCurrentItemsCount = CurrentItemsCount;
        nUsingItemType = UsingType;
        sGodUUID = GodUUID;
    }

    /// <summary>
    /// An IsCanUse value of 0 enables the use button; any other value greys its label, atlas and
    /// collider. PackType is stored in both cases.
    /// </summary>
    public void SetIsCanUse(Int32 IsCanUse, Int32 PackType, Int32 IsCansale)
    {
        // The label text from the first call is kept as the base for every later label, so grey
        // colour codes from an earlier disabled call are not carried into it.
        oldSaleName = oldSaleName ?? SaleNameLabel.text;
        oldUseName = oldUseName ?? UseNameLabel.text;
        if (0 == IsCanUse)
        {
            UseNameLabel.text = oldUseName;
            ButtonUse.GetComponentInChildren<UISlicedSprite>().atlas = BackupAtlas;
            ButtonUse.GetComponent<BoxCollider>().enabled = true;
            nIsCanUsing = IsCanUse;
            nPackType = PackType;
        }
        else
        {
            UseNameLabel.text = UIStringMag.inst.UI_GrayColor + oldUseName + UIStringMag.inst.UI_ColorEnd;
            if (PackType == 2)
            {
                ButtonUse.GetComponentInChildren<UISlicedSprite>().atlas = GrayAtlas;
                ButtonUse.GetComponent<BoxCollider>().enabled = false;
                nIsCanUsing = IsCanUse;
                nPackType = PackType;
            }
            else
            {
                ButtonUse.GetComponentInChildren<UISlicedSprite>().atlas = GrayAtlas;
                ButtonUse.GetComponent<BoxCollider>().enabled = false;
                nIsCanUsing = IsCanUse;
                nPackType = PackType;
            }
        }

        // The sell button is enabled only when IsCansale is exactly 1. Note that this flag uses 1
        // for "on", while IsCanUse uses 0.
        if (1 == IsCansale)
        {
            SaleNameLabel.text = oldSaleName;
            // The sell button is given its look back with the use button's atlas here, while
            // SetIsCanSell uses SellBackupAtlas.
            ButtonSell.GetComponentInChildren<UISlicedSprite>().atlas = BackupAtlas;
            ButtonSell.GetComponent<BoxCollider>().enabled = true;
            nIsCanSale = IsCansale;
        }
        else
        {
            SaleNameLabel.text = UIStringMag.inst.UI_GrayColor + oldSaleName + UIStringMag.inst.UI_ColorEnd;
            ButtonSell.GetComponentInChildren<UISlicedSprite>().atlas = GrayAtlas;
            ButtonSell.GetComponent<BoxCollider>().enabled = false;
            nIsCanSale = IsCansale;
        }
    }

    /// <summary>
    /// Changes only the atlas and collider, not the label. Callers run it after SetIsCanUse, so its
    /// state overrides the sell button state that SetIsCanUse set.
    /// </summary>
    public void SetIsCanSell(bool canSell)
    {
        if (canSell)
        {
            ButtonSell.GetComponentInChildren<UISlicedSprite>().atlas = SellBackupAtlas;
            ButtonSell.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            ButtonSell.GetComponentInChildren<UISlicedSprite>().atlas = GrayAtlas;
            ButtonSell.GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Example: level 3 shows "+3", and 0 or less shows blank. Visibility is handled separately by
    /// ShowGodEquipLevel and HideGodeEquipLevel.
    /// </summary>
    public void SetGodEquipLevel(int nLevel)
    {
        if (GodEquipLevel != null)
        {
            if (nLevel > 0)
            {
                GodEquipLevel.text = "+" + nLevel.ToString();
            }
            else
            {
                GodEquipLevel.text = string.Empty;
            }
        }
    }
    public void ShowGodEquipLevel()
    {
        if (GodEquipLevel != null)
        {
            GodEquipLevel.gameObject.SetActive(true);
        }
    }
    public void HideGodeEquipLevel()
    {
        if (GodEquipLevel != null)
        {
            GodEquipLevel.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Acts only when the bag's count for this item type has dropped to 0. It then sets the count
    /// label, which shows "1" for 0, clears and fades the pane, resets the tween, and greys both
    /// buttons through Ins, which must not be null.
    /// </summary>
    public void UpdateXlbInPackage()
    {
        if (0 == itemPackMgr.Ins.get_xlb_count())
        {
            Ins.SetLeftItemCount(itemPackMgr.Ins.get_xlb_count());
            Ins.RestItem(false);
            Ins.gameObject.GetComponent<TweenAlpha>().Play(false);
            Ins.gameObject.GetComponent<TweenAlpha>().Reset();
            Ins.transform.FindChild("Panel_InventoryDetail").GetComponent<UIPanel>().alpha = 0;
            Ins.SetIsCanUse(-1, 2, -1);
            Ins.SetIsCanSell(false);
        }
    }
}
