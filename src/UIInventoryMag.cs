/*
 * Builds and drives an inventory screen. It copies the item pack manager's stacks into display
 * entries, splitting any stack larger than its per-slot layer count into several entries. It then
 * sorts the entries, creates one prefab widget per entry under a grid, fills each widget from the
 * entry at the same index, and shows or hides widgets by the chosen category tab. Start attaches
 * click handlers to the five tab buttons and to the runes and store buttons, and each handler
 * routes back into CallFunc. OpenUI must run first: it saves the tab label texts that CallFunc and
 * CloseUI later restore, and it triggers the first rebuild. Update polls the widgets every frame
 * to track which one was last clicked.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// One instance is exposed through Ins; the widget list lsItems and the entry list ItemList are
/// kept index-aligned, and most methods here depend on that alignment.
/// </summary>
public class UIInventoryMag: MonoBehaviour {
    /// <summary>
    /// Panel_Left and Panel_Right are only toggled after a null check in OpenUI and CloseUI, but
    /// Start uses Panel_Right without a check, so it must be assigned.
    /// </summary>
    public UIButtonTween Panel_Left;
    public UIButtonTween Panel_Right;
    public GameObject ItemPrefb;
    public UIGrid ItemGrid;
    /// <summary>
    /// Tab buttons in the order all, property, material, equip, equipment; each index must match
    /// the CallFunc case of the same number, and each button needs a child named "Label" carrying a
    /// UILabel.
    /// </summary>
    public GameObject[] Pages;
    /// <summary>
    /// Highlight objects matching Pages by index; CallFunc and UIinit switch all of them off and
    /// then switch on only the chosen one.
    /// </summary>
    public GameObject[] PagesActive;
    public GameObject[] ClassfyActive;
    public GameObject Panel_Runes;
    public GameObject PanelRunesButton;
    public GameObject PanelStoreButton;
    public UISprite PanelBG;
    /// <summary>
    /// Compared with the NowKey of the last-selected widget in GetPageItems; the selection is
    /// restored only when they match.
    /// </summary>
    public int Key;
    /// <summary>
    /// Reset to the top on opening and on every category change, so a new filtered list starts
    /// scrolled to its first row.
    /// </summary>
    public UIScrollBar JudgeBar;

    /// <summary>
    /// Set in both Awake and Start, and cleared in OnDestroy so that Ins yields null once this
    /// component is gone.
    /// </summary>
    private static UIInventoryMag _ins = null;
    public static UIInventoryMag Ins
    {
        get
        {
            return _ins;
        }
    }

    public void OnDestroy()
    {
        _ins = null;
    }

    /// <summary>
    /// Live widgets, one per ItemList entry at the same index; CreateItems builds them from
    /// ItemList.Count.
    /// </summary>
    List<GameObject> lsItems = new List<GameObject>();
    /// <summary>
    /// Display entries rebuilt from the pack by SplitItems; several entries can come from one pack
    /// stack.
    /// </summary>
    List<InventoryItems> ItemList = new List<InventoryItems>();
    /// <summary>
    /// Running counter that SplitItems resets to 0 and then hands out in creation order, so the
    /// keys are 0..n-1 before sorting reorders the entries.
    /// </summary>
    private int OnlyKey;

    int nCurPage = 0;
    int nLastPage = 0;
    /// <summary>
    /// Index into lsItems of the widget last clicked, or -1 when nothing is selected; CloseUI puts
    /// it back to -1.
    /// </summary>
    int LastSelect = -1;

    /// <summary>
    /// These five strings hold the plain tab label texts, captured by UIinit before any colour
    /// markup is added.
    /// </summary>
    string AllOldname;
    string propertyOldname;
    string materialOldname;
    string equipOldname;
    string equipmentOldname;

    /// <summary>
    /// Set by ClassfyType so that the next GetPageItems skips restoring the old selection;
    /// GetPageItems clears it at its end.
    /// </summary>
    bool changeType = false;
    bool bIsSort = false;
    /// <summary>
    /// Read by OnNetOK to choose between rebuilding only the entry list and rebuilding the widgets
    /// as well.
    /// </summary>
    bool UIopen = false;
    /// <summary>
    /// Set by OpenUI so that the first refresh selects widget 0; it stays set until a refresh finds
    /// at least one widget.
    /// </summary>
    bool OpenInit = false;

    /// <summary>
    /// Active category filter; none shows every widget.
    /// </summary>
    Items_Type Now_ItemType = Items_Type.none;

    void Awake()
    {
        _ins = this;
    }

    // Use this for initialization
    void Start () {
        _ins = this;

        // Each tab gets a click id equal to its array index, so ids 0..Pages.Length-1 belong to
        // tabs; the runes (5) and store (6) ids must stay outside that range, which holds only
        // while Pages has five entries.
        for (int i = 0; i < Pages.Length; i++)
        {
            btInventoryEvent btEvent = Pages[i].AddComponent<btInventoryEvent>();
            btEvent.nClickId = i;
            btEvent.InventoryLogic = this;
        }

        btInventoryEvent btRunesEvent = PanelRunesButton.AddComponent<btInventoryEvent>();
        btRunesEvent.nClickId = 5;
        btRunesEvent.InventoryLogic = this;

        btInventoryEvent btStoreEvent = PanelStoreButton.AddComponent<btInventoryEvent>();
        btStoreEvent.nClickId = 6;
        btStoreEvent.InventoryLogic = this;

        PagesActive[0].SetActive(true);
        nCurPage = 0;

        // When the right panel's tween finishes, the left detail panel resets its shown item
        // through RestItem(false).
        Panel_Right.onFinished = new UITweener.OnFinished(OnFinished);
    }

    /// <summary>
    /// Drops both the widgets and the entries, but leaves the category, the selection index and the
    /// saved labels as they were.
    /// </summary>
    public void re_login_game()
    {
        ClearItems();
        ItemList.Clear();
    }

    // Update is called once per frame
    void Update () {
        // Selection is detected by polling the widgets' click ids every frame rather than through
        // callbacks.
        FlashSelect();
    }

    void OnFinished(UITweener tween)
    {
        UIInventoryLeftMag.Ins.RestItem(false);
    }

    public void SetItemsPage(int nPage)
    {
        // The bound is fixed at 20, so lsItems must hold at least 20 widgets when this is called.
        // Every widget except the selected one is marked non-selected and told the page number.
        for (int i = 0; i < 20; i++)
        {
            if (i != LastSelect)
                lsItems[i].GetComponent<InventoryItemEvent>().SetLastNonSelect();
            lsItems[i].GetComponent<InventoryItemEvent>().SetCurrentPage(nPage);
        }
        // The selected widget is marked after the loop, so its state is set last and is not
        // overwritten.
        if (LastSelect >= 0)
            lsItems[LastSelect].GetComponent<InventoryItemEvent>().SetLastSelect();
    }

    public void CallFunc(int nClickId)
    {
        // Every click, including the runes and store ids, plays the same effect sound.
        SoundMag.Ins.Play("DUI3", false, PlayType.PT_Effect);

        // All highlights are switched off and all labels are restored to plain text first. Ids 5
        // and 6 therefore leave no tab looking selected.
        for (int i = 0; i < PagesActive.Length; i++)
            PagesActive[i].SetActive(false);

        Pages[0].transform.FindChild("Label").GetComponent<UILabel>().text = AllOldname;
        Pages[1].transform.FindChild("Label").GetComponent<UILabel>().text = propertyOldname;
        Pages[2].transform.FindChild("Label").GetComponent<UILabel>().text = materialOldname;
        Pages[3].transform.FindChild("Label").GetComponent<UILabel>().text = equipOldname;
        Pages[4].transform.FindChild("Label").GetComponent<UILabel>().text = equipmentOldname;

        switch (nClickId)
        {
            case 0:
                PagesActive[0].SetActive(true);
                // The chosen tab's label is wrapped in the shared colour prefix and the end
                // markup. The category is rebuilt only when it differs from the current one, so
                // clicking the already active tab does not rebuild the list.
                Pages[0].transform.FindChild("Label").GetComponent<UILabel>().text = UIIndexPanelLogic.Ins.LabelColor + AllOldname + UIStringMag.inst.UI_ColorEnd;
                if (Now_ItemType != Items_Type.none)
                    ClassfyType(Items_Type.none);
                break;
            case 1:
                PagesActive[1].SetActive(true);
                Pages[1].transform.FindChild("Label").GetComponent<UILabel>().text = UIIndexPanelLogic.Ins.LabelColor + propertyOldname + UIStringMag.inst.UI_ColorEnd;
                if (Now_ItemType != Items_Type.property)
                    ClassfyType(Items_Type.property);
                break;
            case 2:
                PagesActive[2].SetActive(true);
                Pages[2].transform.FindChild("Label").GetComponent<UILabel>().text = UIIndexPanelLogic.Ins.LabelColor + materialOldname + UIStringMag.inst.UI_ColorEnd;
                if (Now_ItemType != Items_Type.material)
                    ClassfyType(Items_Type.material);
                break;
            case 3:
                PagesActive[3].SetActive(true);
                Pages[3].transform.FindChild("Label").GetComponent<UILabel>().text = UIIndexPanelLogic.Ins.LabelColor + equipOldname + UIStringMag.inst.UI_ColorEnd;
                if (Now_ItemType != Items_Type.equip)
                    ClassfyType(Items_Type.equip);
                break;
            case 4:
                PagesActive[4].SetActive(true);
                Pages[4].transform.FindChild("Label").GetComponent<UILabel>().text = UIIndexPanelLogic.Ins.LabelColor + equipmentOldname + UIStringMag.inst.UI_ColorEnd;
                if (Now_ItemType != Items_Type.equipment)
                    ClassfyType(Items_Type.equipment);
                break;
        }
        // Id 5 only shows the runes panel; the item list is left untouched.
        if (nClickId == 5)
        {
            Panel_Runes.SetActive(true);
        }

        // Id 6 re-sorts the existing entries by the current category and refreshes the widgets in
        // place, without re-reading the pack or recreating widgets.
        if (nClickId == 6)
        {
            StoreItemType(Now_ItemType);
            SetPackageItemState();
            GetPageItems();
        }
    }

    /// <summary>
    /// Every call replaces all widgets. For example, 3 entries produce Item0, Item1 and Item2, and
    /// each widget receives its index through SetButton, which FlashSelect later reads back as the
    /// click id.
    /// </summary>
    void CreateItems()
    {
        if (lsItems.Count != 0)
            ClearItems();

        if (lsItems.Count == 0)
        {
            for (int i = 0; i < ItemList.Count; i++)
            {
                GameObject instantiatedObject = Instantiate(ItemPrefb) as GameObject;
                instantiatedObject.transform.parent = ItemGrid.transform;
                instantiatedObject.transform.localPosition = new Vector3(0, 0, 0);
                instantiatedObject.transform.localScale = Vector3.one;
                instantiatedObject.name = "Item" + i.ToString();
                lsItems.Add(instantiatedObject);
                lsItems[i].GetComponent<InventoryItemEvent>().SetButton(i);
            }
            // Asks the grid to lay out the new children again, since each one was created at the
            // local origin.
            ItemGrid.repositionNow = true;
        }
    }

    void ClearItems()
    {
        // Each widget is hidden and unparented before Destroy. Destroy takes effect only at the
        // end of the frame, so this removes the widget from the grid's children at once.
        for (int i = 0; i < lsItems.Count; i++)
        {
            lsItems[i].SetActive(false);
            lsItems[i].transform.parent = null;
            Destroy(lsItems[i], 0f);
        }
        lsItems.Clear();
    }

    /// <summary>
    /// Unlocks every widget. It loops over ItemList.Count while indexing lsItems, so it relies on
    /// the two lists having equal length.
    /// </summary>
    void SetPackageItemState()
    {
        if (lsItems.Count > 0)
            for (int i = 0; i < ItemList.Count; i++)
            {
                lsItems[i].GetComponent<InventoryItemEvent>().SetEqupItemUnLock();
            }
    }

    /// <summary>
    /// Every branch produces the same text: the colour prefix followed by the value rounded to a
    /// whole number. For example, 12.6 gives "13" and 0.4 gives "0", so nType has no effect on the
    /// result.
    /// </summary>
    public string SetValue(int nType, float fValue, string sColor = "")
    {
        string outstring;
        switch (nType)
        {
            case (int)top_prop_property.TP_HP_MAX:
                outstring = sColor + string.Format("{0:f0}", fValue);
                break;
            case (int)top_prop_property.TP_MP_MAX:
                outstring = sColor + string.Format("{0:f0}", fValue);
                break;
            case (int)top_prop_property.TP_PA://物理攻击
                outstring = sColor + string.Format("{0:f0}", fValue);
                break;
            case (int)top_prop_property.TP_PD://物理防御
                outstring = sColor + string.Format("{0:f0}", fValue);
                break;
            case (int)top_prop_property.TP_CRIT://爆击概率 10%为单位
                outstring = sColor + string.Format("{0:f0}", fValue);
                break;
            case (int)top_prop_property.TP_CRITPER2://10%暴击伤害 10%为单位
                outstring = sColor + string.Format("{0:f0}", fValue);
                break;
            default:
                outstring = sColor + string.Format("{0:f0}", fValue);
                break;
        }
        return outstring;
    }

    /// <summary>
    /// Rebuilds ItemList from scratch from every pack entry; the category argument plays no part,
    /// and filtering happens later in GetPageItems.
    /// </summary>
    void SplitItems(Items_Type type)
    {
        InventoryItems outtemp;
        int nCounts = 0;
        int nResult = 0;
        OnlyKey = 0;
        if (ItemList.Count > 0)
            ItemList.Clear();
        for (int i = 0; i < itemPackMgr.Ins.list_items.Count; i++)
        {
            nCounts = itemPackMgr.Ins.list_items[i].count;
            itemBase item = itemPackMgr.Ins.list_items[i].item_data;
            // nResult is the most one display entry may hold for this item.
            nResult = itemPackMgr.Ins.list_items[i].item_data.itemRef.layer_count;
            // A stack larger than its layer count becomes several entries. For example, a count of
            // 25 with a layer count of 10 gives 10, 10 and then a remainder entry of 5. A count of
            // 20 gives 10 and then a remainder of 10, because the loop stops once the count is no
            // longer greater than 10.
            if (nCounts > nResult)
            {
                while (nCounts > nResult)
                {
                    outtemp = new InventoryItems();
                    outtemp.nPackType = (int)itemPackMgr.Ins.list_items[i].item_data.pack_type;
                    if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_item || itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_resource)
                    {
                        // For items and resources, each full entry shows the layer count itself as
                        // its quantity.
                        outtemp.nItemLayoutCount = nResult;
                        outtemp.nItemMaxLayoutCount = itemPackMgr.Ins.list_items[i].item_data.itemRef.layer_count;
                        outtemp.nCansale = itemPackMgr.Ins.list_items[i].item_data.itemRef.can_sale;
                    }
                    else if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_equip)
                    {
                        godEquipBase equip = (godEquipBase)itemPackMgr.Ins.list_items[i].item_data;
                        // For god equipment, the count slot carries the equipment level instead of
                        // a quantity, and equipment is always marked sellable.
                        outtemp.nItemLayoutCount = equip.lvl;
                        outtemp.nCansale = 1;
                    }
                    else if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_normalEquip)
                    {
                        NormalEquipBase equip = (NormalEquipBase)itemPackMgr.Ins.list_items[i].item_data;
                        outtemp.nItemLayoutCount = 0;
                        outtemp.nCansale = 1;
                        outtemp.Star = equip.Star;
                        outtemp.Lvl = equip.lvl;
                    }
                    // The id, icon and name come from the item's reference data; equipment then
                    // replaces the name with its own NickName or name.
                    outtemp.nItemId = itemPackMgr.Ins.list_items[i].item_data.itemRef.id;
                    outtemp.sItem_altas = itemPackMgr.Ins.list_items[i].item_data.itemRef.icon_atlas;
                    outtemp.sItem_Sprite = itemPackMgr.Ins.list_items[i].item_data.itemRef.icon_spriteName;
                    outtemp.sItem_Name = itemPackMgr.Ins.list_items[i].item_data.itemRef.name;
                    if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_item || itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_resource)
                    {
                        outtemp.nPrice = itemPackMgr.Ins.list_items[i].item_data.itemRef.price;
                    }
                    else if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_equip)
                    {
                        godEquipBase equip = (godEquipBase)itemPackMgr.Ins.list_items[i].item_data;
                        outtemp.nPrice = equip.get_sell_price();
                        outtemp.GodUUID = equip.uuid;
                        outtemp.sItem_Name = equip.NickName;
                    }
                    else if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_normalEquip)
                    {
                        NormalEquipBase equip = (NormalEquipBase)itemPackMgr.Ins.list_items[i].item_data;
                        outtemp.nPrice = equip.GetSellPrice();
                        outtemp.GodUUID = equip.uuid;
                        outtemp.sItem_Name = equip.name;
                    }
                    outtemp.nQuality = itemPackMgr.Ins.list_items[i].item_data.itemRef.quality;
                    if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_item || itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_resource)
                    {
                        outtemp.sItem_Desc = itemPackMgr.Ins.list_items[i].item_data.itemRef.describe;
                    }
                    else if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_equip)
                    {
                        godEquipBase equip = (godEquipBase)itemPackMgr.Ins.list_items[i].item_data;
                        List<roleProp> prop = equip.list_prop;
                        for (int j = 0; j < prop.Count; j++)
                        {
                            // God-equipment text is one line per property, built from the
                            // descriptive table indexed by property id and the formatted value,
                            // each line ended by "\n\r".
                            outtemp.sItem_Desc += equipDefine.prop_descrip_cn[(int)prop[j].prop_id] + ": " + SetValue((int)prop[j].prop_id, prop[j].prop_value, "") + "\n\r";
                        }
                    }
                    else if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_normalEquip)
                    {
                        NormalEquipBase equip = (NormalEquipBase)itemPackMgr.Ins.list_items[i].item_data;
                        List<NormalEquipProp> prop = equip.list_prop_equip;
                        for (int j = 0; j < prop.Count; j++)
                        {
                            outtemp.sItem_Desc += equipDefine.prop_descrip_cn[(int)prop[j].prop_id] + ": " + SetValue((int)prop[j].prop_id, prop[j].real_value, "") + "\n\r";
                            // The job type text is added after the last property only, so
                            // equipment with no properties gets no job text.
                            if (j == prop.Count - 1)
                            {
                                outtemp.sItem_Desc += equip.GetJobType();
                            }
                        }
                    }
                    outtemp.nUsingType = (int)itemPackMgr.Ins.list_items[i].item_data.itemRef.using_type;
                    outtemp.nUsingTargetType = (int)itemPackMgr.Ins.list_items[i].item_data.itemRef.condition_type;
                    outtemp.fUsingTarget = itemPackMgr.Ins.list_items[i].item_data.itemRef.limit_param;
                    outtemp.nCanUsing = itemPackMgr.Ins.list_items[i].item_data.itemRef.is_can_use;
                    // The pack index is stored, so every entry split from one stack shares the
                    // same nItemIndex.
                    outtemp.nItemIndex = i;
                    // For using type 1, the included count is the number of listed items plus the
                    // number of listed resources, plus one when a baby reward is present. For
                    // example, 2 items, 1 resource and a baby give 4.
                    if (outtemp.nUsingType == 1)
                    {
                        outtemp.nIncludeItemsCount = itemPackMgr.Ins.list_items[i].item_data.itemRef.RewardContent.itemList.Count;
                        outtemp.nIncludeItemsCount += itemPackMgr.Ins.list_items[i].item_data.itemRef.RewardContent.itemResourceList.Count;
                        if (itemPackMgr.Ins.list_items[i].item_data.itemRef.RewardContent.baby != null)
                            outtemp.nIncludeItemsCount++;
                    }
                    else
                    {
                        outtemp.nIncludeItemsCount = 0;
                    }

                    // Each entry takes the next sequential key and the counter moves on.
                    outtemp.OnlyKey = OnlyKey;
                    OnlyKey++;
                    ItemList.Add(outtemp);

                    // The quantity just emitted is taken off the remaining count before the loop
                    // condition is checked again.
                    nCounts -= nResult;
                }

                // The remainder entry carries whatever is left after the loop, which is between 1
                // and the layer count.
                outtemp = new InventoryItems();
                outtemp.nPackType = (int)itemPackMgr.Ins.list_items[i].item_data.pack_type;
                if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_item || itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_resource)
                {
                    outtemp.nItemLayoutCount = nCounts;
                    outtemp.nItemMaxLayoutCount = itemPackMgr.Ins.list_items[i].item_data.itemRef.layer_count;
                }
                else if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_equip)
                {
                    godEquipBase equip = (godEquipBase)itemPackMgr.Ins.list_items[i].item_data;
                    outtemp.nItemLayoutCount = equip.lvl;
                }
                else if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_normalEquip)
                {
                    NormalEquipBase equip = (NormalEquipBase)itemPackMgr.Ins.list_items[i].item_data;
                    outtemp.nItemLayoutCount = 0;
                }
                outtemp.nItemId = itemPackMgr.Ins.list_items[i].item_data.itemRef.id;
                outtemp.sItem_altas = itemPackMgr.Ins.list_items[i].item_data.itemRef.icon_atlas;
                outtemp.sItem_Sprite = itemPackMgr.Ins.list_items[i].item_data.itemRef.icon_spriteName;
                outtemp.sItem_Name = itemPackMgr.Ins.list_items[i].item_data.itemRef.name;
                if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_item || itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_resource)
                {
                    outtemp.nPrice = itemPackMgr.Ins.list_items[i].item_data.itemRef.price;
                    outtemp.nCansale = itemPackMgr.Ins.list_items[i].item_data.itemRef.can_sale;
                }
                else if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_equip)
                {
                    godEquipBase equip = (godEquipBase)itemPackMgr.Ins.list_items[i].item_data;
                    outtemp.nPrice = equip.get_sell_price();
                    outtemp.GodUUID = equip.uuid;
                    outtemp.sItem_Name = equip.NickName;
                    outtemp.nCansale = 1;
                }
                else if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_normalEquip)
                {
                    NormalEquipBase equip = (NormalEquipBase)itemPackMgr.Ins.list_items[i].item_data;
                    outtemp.nPrice = equip.GetSellPrice();
                    outtemp.GodUUID = equip.uuid;
                    outtemp.sItem_Name = equip.name;
                    outtemp.nCansale = 1;
                }
                outtemp.nQuality = itemPackMgr.Ins.list_items[i].item_data.itemRef.quality;
                if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_item || itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_resource)
                {
                    outtemp.sItem_Desc = itemPackMgr.Ins.list_items[i].item_data.itemRef.describe;
                }
                else if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_equip)
                {
                    godEquipBase equip = (godEquipBase)itemPackMgr.Ins.list_items[i].item_data;
                    List<roleProp> prop = equip.list_prop;
                    for (int j = 0; j < prop.Count; j++)
                    {
                        outtemp.sItem_Desc += equipDefine.prop_descrip_cn[(int)prop[j].prop_id] + ": " + SetValue((int)prop[j].prop_id, prop[j].prop_value, "") + "\n\r";
                    }
                }
                else if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_normalEquip)
                {
                    NormalEquipBase equip = (NormalEquipBase)itemPackMgr.Ins.list_items[i].item_data;
                    List<NormalEquipProp> prop = equip.list_prop_equip;
                    for (int j = 0; j < prop.Count; j++)
                    {
                        outtemp.sItem_Desc += equipDefine.prop_descrip_cn[(int)prop[j].prop_id] + ": " + SetValue((int)prop[j].prop_id, prop[j].real_value, "") + "\n\r";
                        if (j == prop.Count - 1)
                        {
                            outtemp.sItem_Desc += equip.GetJobType();
                        }
                    }
                }
                outtemp.nUsingType = (int)itemPackMgr.Ins.list_items[i].item_data.itemRef.using_type;
                outtemp.nUsingTargetType = (int)itemPackMgr.Ins.list_items[i].item_data.itemRef.condition_type;
                outtemp.fUsingTarget = itemPackMgr.Ins.list_items[i].item_data.itemRef.limit_param;
                outtemp.nCanUsing = itemPackMgr.Ins.list_items[i].item_data.itemRef.is_can_use;
                outtemp.nItemIndex = i;
                if (outtemp.nUsingType == 1)
                {
                    outtemp.nIncludeItemsCount = itemPackMgr.Ins.list_items[i].item_data.itemRef.RewardContent.itemList.Count;
                    outtemp.nIncludeItemsCount += itemPackMgr.Ins.list_items[i].item_data.itemRef.RewardContent.itemResourceList.Count;
                    if (itemPackMgr.Ins.list_items[i].item_data.itemRef.RewardContent.baby != null)
                        outtemp.nIncludeItemsCount++;
                }
                else
                {
                    outtemp.nIncludeItemsCount = 0;
                }
                outtemp.OnlyKey = OnlyKey;
                OnlyKey++;
                ItemList.Add(outtemp);
            }
            else
            {
                // A stack that fits in one slot becomes a single entry with its full count.
                outtemp = new InventoryItems();
                outtemp.nPackType = (int)itemPackMgr.Ins.list_items[i].item_data.pack_type;
                if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_item || itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_resource)
                {
                    outtemp.nItemLayoutCount = itemPackMgr.Ins.list_items[i].count;
                    outtemp.nItemMaxLayoutCount = itemPackMgr.Ins.list_items[i].item_data.itemRef.layer_count;
                }
                else if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_equip)
                {
                    godEquipBase equip = (godEquipBase)itemPackMgr.Ins.list_items[i].item_data;
                    outtemp.nItemLayoutCount = equip.lvl;
                }
                else if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_normalEquip)
                {
                    NormalEquipBase equip = (NormalEquipBase)itemPackMgr.Ins.list_items[i].item_data;
                    outtemp.nItemLayoutCount = 0;
                }
                outtemp.nItemId = itemPackMgr.Ins.list_items[i].item_data.itemRef.id;
                outtemp.sItem_altas = itemPackMgr.Ins.list_items[i].item_data.itemRef.icon_atlas;
                outtemp.sItem_Sprite = itemPackMgr.Ins.list_items[i].item_data.itemRef.icon_spriteName;
                outtemp.sItem_Name = itemPackMgr.Ins.list_items[i].item_data.itemRef.name;
                if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_item || itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_resource)
                {
                    outtemp.nPrice = itemPackMgr.Ins.list_items[i].item_data.itemRef.price;
                    outtemp.nCansale = itemPackMgr.Ins.list_items[i].item_data.itemRef.can_sale;
                }
                else if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_equip)
                {
                    godEquipBase equip = (godEquipBase)itemPackMgr.Ins.list_items[i].item_data;
                    outtemp.nPrice = equip.get_sell_price();
                    outtemp.GodUUID = equip.uuid;
                    outtemp.sItem_Name = equip.NickName;
                    outtemp.nCansale = 1;
                }
                else if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_normalEquip)
                {
                    NormalEquipBase equip = (NormalEquipBase)itemPackMgr.Ins.list_items[i].item_data;
                    outtemp.nPrice = equip.GetSellPrice();
                    outtemp.GodUUID = equip.uuid;
                    outtemp.sItem_Name = equip.name;
                    outtemp.nCansale = 1;
                    outtemp.Star = equip.Star;
                    outtemp.Lvl = equip.lvl;
                }
                outtemp.nQuality = itemPackMgr.Ins.list_items[i].item_data.itemRef.quality;
                if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_item || itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_resource)
                {
                    outtemp.sItem_Desc = itemPackMgr.Ins.list_items[i].item_data.itemRef.describe;
                }
                else if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_equip)
                {
                    godEquipBase equip = (godEquipBase)itemPackMgr.Ins.list_items[i].item_data;
                    List<roleProp> prop = equip.list_prop;
                    for (int j = 0; j < prop.Count; j++)
                    {
                        outtemp.sItem_Desc += equipDefine.prop_descrip_cn[(int)prop[j].prop_id] + ": " + SetValue((int)prop[j].prop_id, prop[j].prop_value, "") + "\n\r";
                    }
                }
                else if (itemPackMgr.Ins.list_items[i].item_data.pack_type == item_type.it_normalEquip)
                {
                    NormalEquipBase equip = (NormalEquipBase)itemPackMgr.Ins.list_items[i].item_data;
                    List<NormalEquipProp> prop = equip.list_prop_equip;
                    for (int j = 0; j < prop.Count; j++)
                    {
                        outtemp.sItem_Desc += equipDefine.prop_descrip_cn[(int)prop[j].prop_id] + ": " + SetValue((int)prop[j].prop_id, prop[j].real_value, "") + "\n\r";
                        if (j == prop.Count - 1)
                        {
                            outtemp.sItem_Desc += equip.GetJobType();
                        }
                    }
                }
                outtemp.nUsingType = (int)itemPackMgr.Ins.list_items[i].item_data.itemRef.using_type;
                outtemp.nUsingTargetType = (int)itemPackMgr.Ins.list_items[i].item_data.itemRef.condition_type;
                outtemp.fUsingTarget = itemPackMgr.Ins.list_items[i].item_data.itemRef.limit_param;
                outtemp.nCanUsing = itemPackMgr.Ins.list_items[i].item_data.itemRef.is_can_use;
                outtemp.nItemIndex = i;
                if (outtemp.nUsingType == 1)
                {
                    outtemp.nIncludeItemsCount = itemPackMgr.Ins.list_items[i].item_data.itemRef.RewardContent.itemList.Count;
                    outtemp.nIncludeItemsCount += itemPackMgr.Ins.list_items[i].item_data.itemRef.RewardContent.itemResourceList.Count;
                    if (itemPackMgr.Ins.list_items[i].item_data.itemRef.RewardContent.baby != null)
                        outtemp.nIncludeItemsCount++;
                }
                else
                {
                    outtemp.nIncludeItemsCount = 0;
                }

                outtemp.OnlyKey = OnlyKey;
                OnlyKey++;
                ItemList.Add(outtemp);
            }

        }
        Debug.Log(ItemList.Count);
    }

    /// <summary>
    /// Fills each widget from the entry at the same index, restores or sets the selection, and then
    /// applies the category filter by switching widgets on or off.
    /// </summary>
    void GetPageItems()
    {
        if (lsItems.Count > 0)
        {
            for (int i = 0; i < lsItems.Count; i++)
            {
                lsItems[i].GetComponent<InventoryItemEvent>().SetNonSelect();
                lsItems[i].GetComponent<InventoryItemEvent>().RestItem();
                lsItems[i].GetComponent<InventoryItemEvent>().SetOnlyKey(ItemList[i].OnlyKey);
                lsItems[i].GetComponent<InventoryItemEvent>().SetEqupItemCount(ItemList[i].nItemLayoutCount);
                lsItems[i].GetComponent<InventoryItemEvent>().SetEqupItemId(ItemList[i].nItemId);
                lsItems[i].GetComponent<InventoryItemEvent>().SetEqupItem(ItemList[i].sItem_altas, ItemList[i].sItem_Sprite);
                lsItems[i].GetComponent<InventoryItemEvent>().SetEqupItemName(ItemList[i].sItem_Name);
                lsItems[i].GetComponent<InventoryItemEvent>().SetEqupItemPrice(ItemList[i].nPrice);
                lsItems[i].GetComponent<InventoryItemEvent>().SetSkinQuality(ItemList[i].nQuality);
                lsItems[i].GetComponent<InventoryItemEvent>().SetLvl_Star(ItemList[i].Star, ItemList[i].Lvl);
                lsItems[i].GetComponent<InventoryItemEvent>().SetItemDetail(ItemList[i].sItem_Desc);
                // The total entry count is passed to every widget along with its own use, sale and
                // identity data.
                lsItems[i].GetComponent<InventoryItemEvent>().SetUsingParam(ItemList[i].nUsingTargetType, ItemList[i].fUsingTarget, ItemList[i].nItemIndex, ItemList[i].nIncludeItemsCount, ItemList.Count, ItemList[i].nUsingType, ItemList[i].nCanUsing,
                    ItemList[i].nCansale, ItemList[i].GodUUID, ItemList[i].nPackType);
            }

            // A previous selection is restored only on an ordinary refresh, not on opening and not
            // after a category change.
            if (lsItems.Count != 0 && LastSelect >= 0 && !OpenInit && !changeType)
            {
                // The index is clamped to the last widget. For example, LastSelect 7 with 5
                // widgets becomes 4.
                if (LastSelect >= lsItems.Count)
                    LastSelect = lsItems.Count - 1;
                // The widget is reselected, and its click handling run, only when its key matches
                // Key.
                if (lsItems[LastSelect].GetComponent<InventoryItemEvent>().NowKey == Key)
                {
                    lsItems[LastSelect].GetComponent<InventoryItemEvent>().SetSelect();
                    lsItems[LastSelect].GetComponent<InventoryItemEvent>().CallFunc(false, LastSelect);
                }
            }

            // On opening, the first widget is selected and its click handling runs, and OpenInit
            // is cleared so that later refreshes keep the user's selection.
            if (lsItems.Count != 0 && OpenInit)
            {
                LastSelect = 0;
                lsItems[LastSelect].GetComponent<InventoryItemEvent>().SetSelect();
                lsItems[LastSelect].GetComponent<InventoryItemEvent>().CallFunc(false, LastSelect);
                OpenInit = false;
            }
        }
        if (lsItems.Count > 0)
        {
            for (int i = 0; i < lsItems.Count; i++)
            {
                // Every widget is hidden first, and only those matching the category are shown
                // again.
                lsItems[i].SetActive(false);

                if (Now_ItemType == Items_Type.none)
                    lsItems[i].SetActive(true);
                else if (Now_ItemType == Items_Type.equip)
                {
                    if (lsItems[i].GetComponent<InventoryItemEvent>().nType == 2)
                        lsItems[i].SetActive(true);
                }
                else if (Now_ItemType == Items_Type.material)
                {
                    // The material tab shows widgets of type 3 and also type 2, which the equip
                    // tab shows on its own.
                    if (lsItems[i].GetComponent<InventoryItemEvent>().nType == 3 || lsItems[i].GetComponent<InventoryItemEvent>().nType == 2)
                        lsItems[i].SetActive(true);
                }
                else if (Now_ItemType == Items_Type.property)
                {
                    if (lsItems[i].GetComponent<InventoryItemEvent>().nType == 1)
                        lsItems[i].SetActive(true);
                }
                else if (Now_ItemType == Items_Type.equipment)
                {
                    if (lsItems[i].GetComponent<InventoryItemEvent>().nType == 4)
                        lsItems[i].SetActive(true);
                }
            }
            // The grid is laid out again so that hidden widgets leave no gaps.
            ItemGrid.repositionNow = true;
        }
        // Cleared even when there are no widgets, so only the first refresh after ClassfyType
        // skips reselection.
        changeType = false;
    }

    /// <summary>
    /// The sort key is pack type times 100 plus item id times 10. For example, pack 1 id 5 (150)
    /// comes before pack 2 id 1 (210), but pack 1 id 20 (300) comes after it, so pack type wins
    /// only when ids are close.
    /// </summary>
    void StoreItemType(Items_Type type)
    {
        if (type == Items_Type.none)
        {
            // List.Sort is not stable, so entries split from one stack compare equal and may end
            // up in any order relative to each other and to their OnlyKey values.
            ItemList.Sort(delegate(InventoryItems left, InventoryItems right)
            {
                return (left.nPackType * 100 + left.nItemId * 10 - (right.nPackType * 100 + right.nItemId * 10));
            }
            );
        }
        else
        {
            // For a specific category, entries are ordered by item id alone.
            ItemList.Sort(delegate(InventoryItems left, InventoryItems right)
            {
                return (left.nItemId * 10 - right.nItemId * 10);
            }
            );
        }
        bIsSort = true;
    }

    /// <summary>
    /// A category change re-reads the whole pack rather than re-filtering the existing widgets, and
    /// it resets the scroll bar to the top.
    /// </summary>
    public void ClassfyType(Items_Type type)
    {
        Now_ItemType = type;
        changeType = true;
        JudgeBar.scrollValue = 0f;
        UpdateItems();
    }

    /// <summary>
    /// The order of these calls matters. Entries must exist and be sorted before CreateItems sizes
    /// the widget list from them, and GetPageItems runs last because it reads widgets and entries
    /// by shared index.
    /// </summary>
    void UpdateItems()
    {
        SplitItems(Now_ItemType);
        StoreItemType(Now_ItemType);
        CreateItems();
        SetPackageItemState();
        GetPageItems();
    }

    /// <summary>
    /// Each widget reports -1 unless it was clicked. Any other id that differs from LastSelect
    /// becomes the new selection, and the previous widget is deselected unless there was none (-1).
    /// If several widgets report in the same frame, the last one in list order wins.
    /// </summary>
    void FlashSelect()
    {
        for (int i = 0; i < lsItems.Count; i++)
        {
            if (lsItems[i].GetComponent<InventoryItemEvent>().GetButtonClickId() != -1)
                if (lsItems[i].GetComponent<InventoryItemEvent>().GetButtonClickId() != LastSelect)
                {
                    if (LastSelect == -1)
                        LastSelect = lsItems[i].GetComponent<InventoryItemEvent>().GetButtonClickId();
                    else
                    {
                        lsItems[LastSelect].GetComponent<InventoryItemEvent>().SetNonSelect();
                        LastSelect = lsItems[i].GetComponent<InventoryItemEvent>().GetButtonClickId();
                    }
                }
        }
    }

    /// <summary>
    /// Resets the view to all categories and flags OpenInit so the first widget gets selected. It
    /// saves the tab labels through UIinit, hides the left detail panel, and then rebuilds
    /// everything.
    /// </summary>
    public void OpenUI()
    {
        Now_ItemType = Items_Type.none;
        OpenInit = true;
        UIopen = true;
        JudgeBar.scrollValue = 0f;
        if (Panel_Left != null)
        {
            Panel_Left.gameObject.SetActive(true);
        }
        if (Panel_Right != null)
        {
            Panel_Right.gameObject.SetActive(true);
        }
        UIinit();
        if (UIInventoryLeftMag.Ins)
        {
            // The left panel is hidden by playing its alpha tween in reverse and also forcing both
            // panel alphas to 0 straight away.
            UIInventoryLeftMag.Ins.gameObject.GetComponent<TweenAlpha>().Play(false);
            UIInventoryLeftMag.Ins.gameObject.GetComponent<UIPanel>().alpha = 0.0f;
            UIInventoryLeftMag.Ins.transform.FindChild("Panel_InventoryDetail").GetComponent<UIPanel>().alpha = 0.0f;
        }
        UpdateItems();
    }

    /// <summary>
    /// Hides the panels, destroys all widgets and forgets the selection; ItemList is kept, so
    /// OnNetOK can still refresh it while the screen is closed.
    /// </summary>
    public void CloseUI()
    {
        Now_ItemType = Items_Type.none;
        UIopen = false;
        if (Panel_Left != null)
        {
            Panel_Left.gameObject.SetActive(false);
        }
        if (Panel_Right != null)
        {
            Panel_Right.gameObject.SetActive(false);
        }
        if (UIInventoryLeftMag.Ins)
        {
            UIInventoryLeftMag.Ins.gameObject.GetComponent<TweenAlpha>().Play(false);
            UIInventoryLeftMag.Ins.gameObject.GetComponent<UIPanel>().alpha = 0.0f;
            UIInventoryLeftMag.Ins.transform.FindChild("Panel_InventoryDetail").GetComponent<UIPanel>().alpha = 0.0f;
        }
        LastSelect = -1;
        OpenInit = false;
        ClearItems();
        // Labels are put back to plain text so that the next UIinit saves them without colour
        // markup.
        Pages[0].transform.FindChild("Label").GetComponent<UILabel>().text = AllOldname;
        Pages[1].transform.FindChild("Label").GetComponent<UILabel>().text = propertyOldname;
        Pages[2].transform.FindChild("Label").GetComponent<UILabel>().text = materialOldname;
        Pages[3].transform.FindChild("Label").GetComponent<UILabel>().text = equipOldname;
        Pages[4].transform.FindChild("Label").GetComponent<UILabel>().text = equipmentOldname;
    }

    /// <summary>
    /// Must run before CallFunc or CloseUI, since those write the saved strings back into the
    /// labels.
    /// </summary>
    public void UIinit()
    {
        AllOldname = Pages[0].transform.FindChild("Label").GetComponent<UILabel>().text;
        propertyOldname = Pages[1].transform.FindChild("Label").GetComponent<UILabel>().text;
        materialOldname = Pages[2].transform.FindChild("Label").GetComponent<UILabel>().text;
        equipOldname = Pages[3].transform.FindChild("Label").GetComponent<UILabel>().text;
        equipmentOldname = Pages[4].transform.FindChild("Label").GetComponent<UILabel>().text;

        // Only the All tab is highlighted, matching the none category that OpenUI sets.
        Pages[0].transform.FindChild("Label").GetComponent<UILabel>().text = UIIndexPanelLogic.Ins.LabelColor + AllOldname + UIStringMag.inst.UI_ColorEnd;

        for (int i = 0; i < PagesActive.Length; i++)
            PagesActive[i].SetActive(false);
        PagesActive[0].SetActive(true);
    }

    public void ReturnOnClick(GameObject fromObject)
    {
        // The sender is notified through SendMessage before this screen closes itself.
        fromObject.SendMessage("UIReturnBack");
        CloseUI();
    }

    public void QuitUI()
    {
        CloseUI();
    }

    /// <summary>
    /// When the screen is closed, only the entry list is rebuilt, because CloseUI has already
    /// destroyed the widgets; when it is open, the full rebuild keeps the widgets in step with the
    /// new pack data.
    /// </summary>
    public void OnNetOK()
    {
        //只在开启UI是处理，避免过多的Items_Type.none操作
        if (!UIopen)
        {
            SplitItems(Now_ItemType);
        }
        else
        {
            UpdateItems();
        }
    }
}
