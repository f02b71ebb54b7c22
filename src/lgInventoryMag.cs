/*
 * Runs the item inventory screen: a list of item heaps on one side and the details of the chosen
 * item on the other. OpenUI rebuilds the list from itemPackMgr, splitting each listed item's count
 * into heaps of at most 99, then selects a heap and shows its details. Row callbacks and the sell
 * button pass an int array of item id, position key and heap count to ChooseThisItemCallBack or
 * OperatingItem. OperatingItem sends use or sell requests for one unit through dotaClient and
 * updates the rows and selection locally. NowChooseIvtId and NowChooseIvtPosId hold the selection
 * these paths share.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 物品界面面板
/// </summary>
public class lgInventoryMag : MonoBehaviour {

    /// <summary>
    /// Played forward on open and backward on return and quit.
    /// </summary>
    public UIButtonTween InventoryLeft;
    public UIButtonTween InventoryRight;

    public UIButtonMessage SellIvt;     //使用/出售物品

    ///////////////////////////////////

    public GameObject UiIvtListItem_prab;
    public GameObject obj_IvtListRoot;
    public UIGrid IvtList_rootUIGrid;
    /// <summary>
    /// Assigned from itemPackMgr.Ins.list_items at each rebuild rather than copied; lookups by item
    /// id here take the first matching entry.
    /// </summary>
    private List<itemPackObj<itemBase>> PackIvtList;

    public UISprite Ivt_Icon;
    public UISprite Ivt_Quality;
    public UILabel Ivt_Name;
    public GameObject Ivt_info_prab;
    public GameObject Ivt_Info_root;
    public UIGrid Ivt_Info_uigrid;

    /// <summary>
    /// A count of 250 becomes heaps of 99, 99 and 52.
    /// </summary>
    private int MaxNumInOneHeap = 99; //每一堆物品最多数量
    /// <summary>
    /// Keyed by the entry's position in the list when it was built, one key per heap.
    /// </summary>
    private Dictionary<int, GameObject> ItemList = new Dictionary<int,GameObject>();    //物品对象列表(K:坐标 V:物品列表元素)

    /// <summary>
    /// Both selection fields use -1 for no selection, and they only make sense as a pair, because
    /// one item id can fill several heaps.
    /// </summary>
    public int NowChooseIvtId = -1;     //选中物品的物品id
    public int NowChooseIvtPosId = -1;  //选中物品的坐标
    /// <summary>
    /// Description text is cut into lines of this many characters.
    /// </summary>
    public int LimitNumOnce = 12;       //使用字符&单位倍率

    private List<GameObject> Ivt_Info_list = new List<GameObject>();    //物品描述列表

	// Use this for initialization
	void Start () 
    {
        if (SellIvt)
        {
            // NGUI's UIButtonMessage then calls SellThisItemCallBack on this object when the
            // button is clicked.
            SellIvt.target = this.gameObject;
            SellIvt.functionName = "SellThisItemCallBack";
            SellIvt.trigger = UIButtonMessage.Trigger.OnClick;
        }

        //先清空所有物品信息
        if (Ivt_Name)
        {
            Ivt_Name.text = string.Empty;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    /// <summary>
    /// 打开物品界面
    /// </summary>
    public void OpenUI()
    {
        //初始化首页信息
        UpdataUIOnce();
        if (InventoryLeft)
        {
            InventoryLeft.Play(true);
        }
        if (InventoryRight)
        {
            InventoryRight.Play(true);
        }
    }

    private void UpdataUIOnce()
    {
        //初始化物品列表
        IniIvtListPlan();

        // A stale position or -1 falls back to the first heap; after a rebuild, key 0 exists
        // whenever the list isn't empty.
        if (!ItemList.ContainsKey(NowChooseIvtPosId))
        {
            NowChooseIvtPosId = 0;
        }
        if (ItemList.Count > 0)
        {
            lgInfoItem LI_IvtInfo = ItemList[NowChooseIvtPosId].GetComponent<lgInfoItem>();
            LI_IvtInfo.SetItemChoose(true);

            //初始化首个物品信息
            NowChooseIvtId = LI_IvtInfo.ItemId[0];
            // The id comes from the row itself, so it matches the heap at that position.
            ShowThisIvtInfo(NowChooseIvtId);
        }
    }

    /// <summary>
    /// 返回主界面
    /// </summary>
    public void ReturnOnClick(GameObject fromObject)
    {
        if (InventoryLeft)
        {
            InventoryLeft.Play(false);
        }
        if (InventoryRight)
        {
            InventoryRight.Play(false);
        }
        // SendMessage with default options needs a UIReturnBack receiver on fromObject; otherwise
        // Unity logs an error.
        fromObject.SendMessage("UIReturnBack");
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void QuitUI()
    {
        if (InventoryLeft)
        {
            InventoryLeft.Play(false);
        }
        if (InventoryRight)
        {
            InventoryRight.Play(false);
        }
    }

    //===================================================================

    //初始化物品列表
    private void IniIvtListPlan()
    {
        // Fetches the pack list first, because the loop below reads PackIvtList.
        GetPlayerIvtList();
        
        //销毁正在显示的所有物品
        foreach (var IL_kv in ItemList)
        {
            // Rows are hidden first because Destroy takes effect only at the end of the frame.
            IL_kv.Value.SetActive(false);
            DestroyObject(IL_kv.Value, 0);
        }
        ItemList.Clear();

        if (UiIvtListItem_prab && obj_IvtListRoot && IvtList_rootUIGrid && PackIvtList != null)
        {
            for (int i = 0; i < PackIvtList.Count; i++)
            {
                itemPackObj<itemBase> ivtItem = PackIvtList[i];

                //不显示一般物品
                if (itemUseHandle.Ins.jugde_item_user(ivtItem.item_data, "0") != 0)
                {
                    continue;
                }

                int nIvtCount = ivtItem.count;
                // Each pass takes the smaller of the remaining count and MaxNumInOneHeap and
                // creates one row; a count of 0 creates no row.
                while (nIvtCount > 0)
                {
                    int TempNumInOneHeap = 0;

                    if (nIvtCount > MaxNumInOneHeap)
                    {
                        TempNumInOneHeap = MaxNumInOneHeap;
                    }
                    else
                    {
                        TempNumInOneHeap = nIvtCount;
                    }
                    nIvtCount -= TempNumInOneHeap;

                    //创建元素
                    GameObject IvtInfoItem = (GameObject)GameObject.Instantiate(UiIvtListItem_prab);
                    IvtInfoItem.transform.parent = obj_IvtListRoot.transform;
                    IvtInfoItem.transform.localPosition = Vector3.zero;
                    IvtInfoItem.transform.localScale = Vector3.one;
                    lgInfoItem LI_IvtInfo = IvtInfoItem.GetComponent<lgInfoItem>();
                    if (LI_IvtInfo)
                    {
                        string str_Atlas = ivtItem.item_data.itemRef.icon_atlas;
                        string str_Sprite = ivtItem.item_data.itemRef.icon_spriteName;

                        int TempItemId = ivtItem.item_data.itemRef.id;
                        int TempItemQuality = ivtItem.item_data.itemRef.quality;

                        // Quality indexes the sprite tables below, whose index 0 is read as the
                        // atlas name, so a quality of 0 or less is shown as 1.
                        TempItemQuality = TempItemQuality <= 0 ? 1 : TempItemQuality;
                        LI_IvtInfo.SetItemId(TempItemId);
                        // Read before Add, so keys come out as 0, 1, 2 in creation order, since
                        // the dictionary was just cleared.
                        int TempKey = ItemList.Count;
                        LI_IvtInfo.SetItemPosId(TempKey);
                        LI_IvtInfo.SetItemNum(TempNumInOneHeap);
                        // A char plus a string concatenates, giving for example "*99".
                        LI_IvtInfo.SetShow('*' + TempNumInOneHeap.ToString());
                        LI_IvtInfo.SetShowIcon(str_Atlas, str_Sprite);

                        string str_IvtQuality_Atlas1 = equipDefine.InventoryQuality_Head_Bottom[0];
                        string str_IvtQuality_Sprite1 = equipDefine.InventoryQuality_Head_Bottom[TempItemQuality];
                        string str_IvtQuality_Atlas2 = equipDefine.InventoryQuality_Head_Edge[0];
                        string str_IvtQuality_Sprite2 = equipDefine.InventoryQuality_Head_Edge[TempItemQuality];
                        LI_IvtInfo.SetShowIcon2(str_IvtQuality_Atlas1, str_IvtQuality_Sprite1);
                        LI_IvtInfo.SetShowIcon3(str_IvtQuality_Atlas2, str_IvtQuality_Sprite2);

                        // Rows call back by method name on this object, passing their int array.
                        LI_IvtInfo.SetChooseItemButtonCallBack(this.gameObject, "ChooseThisItemCallBack");
                        LI_IvtInfo.SetUseItemButtonCallBack(this.gameObject, "UseThisItemCallBack");
                        
                        //进度条隐藏
                        LI_IvtInfo.SetItemChoose(false);
                        ItemList.Add(TempKey, IvtInfoItem);
                    }
                    else
                    {
                        Debug.Log("IniIvtListPlan() lgInfoItem has null");
                    }
                }
            }
            //更新位置
            IvtList_rootUIGrid.Reposition();
        }
        else
        {
            Debug.Log("IniIvtListPlan() has null");
        }
    }

    //获取玩家物品列表
    private void GetPlayerIvtList()
    {
        PackIvtList = itemPackMgr.Ins.list_items;
    }

    //点击物品响应
    public void ChooseThisItemCallBack(int[] ItemId)
    {
        // Repeat clicks on the chosen heap do nothing; otherwise the old row's highlight is
        // cleared and the details pane switches over.
        if (NowChooseIvtPosId != ItemId[1] || NowChooseIvtId != ItemId[0])
        {
            if (NowChooseIvtPosId >= 0)
            {
                lgInfoItem LI_OldIvtInfo = ItemList[NowChooseIvtPosId].GetComponent<lgInfoItem>();
                LI_OldIvtInfo.SetItemChoose(false);
            }

            ShowThisIvtInfo(ItemId[0]);
            NowChooseIvtId = ItemId[0];
            NowChooseIvtPosId = ItemId[1];
        }
    }

    //使用物品响应
    public void UseThisItemCallBack(int[] ItemId)
    {
        OperatingItem(0, ItemId);
    }

    //对指定位置指定坐标的物品进行操作 0:使用 1:出售
    public void OperatingItem(int optype, int[] ItemId)
    {
        // ItemId holds the item id at index 0, the position key at 1 and the heap count at 2.
        int nNowId = ItemId[1];    //第几坐标
        int nNowIvtId = ItemId[0]; //物品id

        // Only the first pack entry with this item id is acted on, and exactly one unit is used or
        // sold.
        for (int i = 0; PackIvtList != null && i < PackIvtList.Count; i++)
        {
            itemPackObj<itemBase> ivtItem = PackIvtList[i];
            if (ItemId[0] == ivtItem.item_data.itemRef.id)
            {
                if (optype == 0)
                {
                    dotaClient.Ins.theMe.useItemForMe(ivtItem.uuID, 1);
                }
                else if (optype == 1)
                {
                    dotaClient.Ins.theMe.sellItem(ivtItem.uuID, 1);
                }

                // A heap of 5 just shows 4; a heap of 1 loses its row.
                if (ItemId[2] > 1)
                {
                    int TempNowId = ItemId[1];
                    if (ItemList[TempNowId] != null)
                    {
                        lgInfoItem LI_IvtInfo = ItemList[TempNowId].GetComponent<lgInfoItem>();

                        int TempNewItemNum = ItemId[2] - 1;
                        LI_IvtInfo.SetItemNum(TempNewItemNum);
                        LI_IvtInfo.SetShow('*' + TempNewItemNum.ToString());

                        if (optype == 0)
                        {
                            LI_IvtInfo.setItemCanUse(true);
                        }
                    }
                }
                else
                {
                    //减少物品之前对界面进行刷新
                    int TempNowId = -1;
                    // Picks the row to select after the removal by walking keys in enumeration
                    // order: the nearest key before the removed one, else the one right after it,
                    // else none (-1). With keys 0, 1 and 2, removing 1 picks 0 and removing 0
                    // picks 1. It runs before the removal so the removed key can still be found.
                    bool OriginalIvt = false;
                    int SelfNowId = ItemId[1];
                    foreach (var IL_kv in ItemList)
                    {
                        if (IL_kv.Key == SelfNowId)
                        {
                            OriginalIvt = true;
                            if (TempNowId >= 0)
                            {
                                break;
                            }
                        }
                        else
                        {
                            TempNowId = IL_kv.Key;
                            if (OriginalIvt)
                            {
                                break;
                            }
                        }
                    }

                    // Unregistered at once so that the Reposition below and later lookups ignore
                    // the row.
                    if (ItemList[SelfNowId] != null)
                    {
                        ItemList[SelfNowId].SetActive(false);
                        DestroyObject(ItemList[SelfNowId], 0);
                        ItemList.Remove(SelfNowId);
                    }

                    if (ItemList.ContainsKey(TempNowId))
                    {
                        // The neighbour's own row supplies the id to show next.
                        nNowId = TempNowId;
                        lgInfoItem LgIvtItem = ItemList[TempNowId].GetComponent<lgInfoItem>();
                        nNowIvtId = LgIvtItem.ItemId[0];
                    }
                    else
                    {
                        // No rows are left, so -1 makes ShowThisIvtInfo clear the details pane.
                        nNowId = -1;
                        nNowIvtId = -1;
                    }
                }

                IvtList_rootUIGrid.Reposition();
                break;
            }
        }

        // After a removal the neighbour differs from the old selection, so the details switch to
        // it; after a decrement this changes something only when the acted-on heap wasn't the
        // selected one.
        if (NowChooseIvtPosId != nNowId || NowChooseIvtId != nNowIvtId)
        {
            if (nNowId >= 0)
            {
                lgInfoItem LI_NewIvtInfo = ItemList[nNowId].GetComponent<lgInfoItem>();
                LI_NewIvtInfo.SetItemChoose(false);
            }
            ShowThisIvtInfo(nNowIvtId);

            NowChooseIvtId = nNowIvtId;
            NowChooseIvtPosId = nNowId;
        }
    }

    //卖物品响应
    public void SellThisItemCallBack()
    {
        // Needs a valid selection; the selected row's own array supplies the id, position and
        // count.
        if (NowChooseIvtPosId >= 0 && ItemList.Count > 0)
        {
            lgInfoItem LI_NowIvtInfo = ItemList[NowChooseIvtPosId].GetComponent<lgInfoItem>();
            int[] NowChooseIvt = LI_NowIvtInfo.ItemId;
            // 1 means sell.
            OperatingItem(1, NowChooseIvt);
        }
    }

    //根据物品Id更新物品描述
    private void ShowThisIvtInfo(int ItemId)
    {
        // Ids above 0 show the first pack entry with that id, and 0 or -1 clear the pane; an id
        // that isn't in the pack leaves the pane unchanged.
        if (ItemId > 0)
        {
            for(int i = 0; PackIvtList != null && i < PackIvtList.Count; i++)
            {
                itemPackObj<itemBase> ivtItem = PackIvtList[i];
                if (ItemId == ivtItem.item_data.itemRef.id)
                {
                    //先清空物品信息
                    for (int i_info = 0; Ivt_Info_list != null && i_info < Ivt_Info_list.Count; i_info++)
                    {
                        // Detached before destruction so that the grid's Reposition no longer
                        // counts these lines while Destroy is pending.
                        Ivt_Info_list[i_info].transform.parent = null;
                        Ivt_Info_list[i_info].SetActive(false);
                        DestroyObject(Ivt_Info_list[i_info], 0);
                    }
                    if (Ivt_Info_list != null)
                    {
                        Ivt_Info_list.Clear();
                    }

                    string IvtName = ivtItem.item_data.itemRef.name;
                    string IvtIcon_atlas = ivtItem.item_data.itemRef.icon_atlas;
                    string IvtIcon_spriteName = ivtItem.item_data.itemRef.icon_spriteName;
                    int IvtIconid = ivtItem.item_data.itemRef.id;
                    int IvtIconquailty = ivtItem.item_data.itemRef.quality;
                    string IvtDescribe = ivtItem.item_data.itemRef.describe;
                    
                    // Same clamp as for the list rows, because quality indexes the sprite table.
                    IvtIconquailty = IvtIconquailty <= 0 ? 1 : IvtIconquailty;

                    //设置物品名称、图标、底板
                    string IvtquailtyAtlas = equipDefine.InventoryQuality_Head_Bottom[0];
                    string IvtquailtySprite = equipDefine.InventoryQuality_Head_Bottom[IvtIconquailty];
                    
                    if (Ivt_Name)
                    {
                        Ivt_Name.text = IvtName;
                    }
                    if (Ivt_Icon)
                    {
                        Ivt_Icon.atlas = lgAtlasMag.inst.GetThisAtlas(IvtIcon_atlas);
                        Ivt_Icon.spriteName = IvtIcon_spriteName;
                    }
                    if (Ivt_Quality)
                    {
                        Ivt_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(IvtquailtyAtlas);
                        Ivt_Quality.spriteName = IvtquailtySprite;
                    }

                    //物品描述分块
                    string str_info = IvtDescribe;
                    // Remove(12) keeps the first 12 characters and Remove(0, 12) drops them, so 30
                    // characters make lines of 12, 12 and 6; text of exactly 12 characters stays
                    // one line, and empty text makes none.
                    int TempInfoLength = str_info.Length;
                    string str_singleinfo = string.Empty;
                    int TempLimit = 0;
                    while (TempInfoLength > 0)
                    {
                        if (TempInfoLength > LimitNumOnce)
                        {
                            TempLimit = LimitNumOnce;
                        }
                        else
                        {
                            TempLimit = 0;
                        }

                        if (TempLimit > 0)
                        {
                            str_singleinfo = str_info.Remove(TempLimit);
                            str_info = str_info.Remove(0, TempLimit);
                        }
                        else
                        {
                            str_singleinfo = str_info;
                            str_info = string.Empty;
                        }

                        //生成物体
                        GameObject IvtInfoItem = (GameObject)GameObject.Instantiate(Ivt_info_prab);
                        IvtInfoItem.transform.parent = Ivt_Info_root.transform;
                        IvtInfoItem.transform.localPosition = Vector3.zero;
                        IvtInfoItem.transform.localScale = Vector3.one;
                        lgInfoItem LI_IvtInfo = IvtInfoItem.GetComponent<lgInfoItem>();
                        if (LI_IvtInfo)
                        {
                            LI_IvtInfo.SetShow(str_singleinfo);
                            Ivt_Info_list.Add(IvtInfoItem);
                        }
                        else
                        {
                            Debug.Log("ShowThisIvtInfo() Ivt_info_prab has null");
                        }
                        
                        TempInfoLength = str_info.Length;
                    }
                    
                    // A last line always shows the unit price after the label
                    // InventoryDefine.UseString[0].
                    GameObject IvtSellInfoItem = (GameObject)GameObject.Instantiate(Ivt_info_prab);
                    IvtSellInfoItem.transform.parent = Ivt_Info_root.transform;
                    IvtSellInfoItem.transform.localPosition = Vector3.zero;
                    IvtSellInfoItem.transform.localScale = Vector3.one;
                    lgInfoItem TempIvtInfo = IvtSellInfoItem.GetComponent<lgInfoItem>();
                    if (TempIvtInfo)
                    {
                        //物品出售价格 倍率
                        string TempIvtPrice = InventoryDefine.UseString[0] + ": " + ivtItem.item_data.itemRef.price;
                        TempIvtInfo.SetShow(TempIvtPrice);
                        Ivt_Info_list.Add(IvtSellInfoItem);
                    }
                    else
                    {
                        Debug.Log("ShowThisIvtInfo() Ivt_info_prab has null");
                    }
                    
                    //更新位置
                    if (Ivt_Info_uigrid)
                    {
                        Ivt_Info_uigrid.Reposition();
                    }

                    break;
                }
            }
        }
        else
        {
            //清空物品描述
            if (Ivt_Name)
            {
                Ivt_Name.text = string.Empty;
            }
            if (Ivt_Icon)
            {
                Ivt_Icon.atlas = null;
                Ivt_Icon.spriteName = string.Empty;
            }
            if (Ivt_Quality)
            {
                Ivt_Quality.atlas = null;
                Ivt_Quality.spriteName = string.Empty;
            }
           
            if (Ivt_Info_uigrid)
            {
                Ivt_Info_uigrid.Reposition();
            }

            for (int i_info = 0; Ivt_Info_list != null && i_info < Ivt_Info_list.Count; i_info++)
            {
                Ivt_Info_list[i_info].transform.parent = null;
                Ivt_Info_list[i_info].SetActive(false);
                DestroyObject(Ivt_Info_list[i_info], 0);
            }
            if (Ivt_Info_list != null)
            {
                Ivt_Info_list.Clear();
            }
        }
    }
}
