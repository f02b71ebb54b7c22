/*
 * Builds a feeding panel that spends experience items on one role. OpenUI finds the role whose
 * real_id matches lgHeroDefine's ShowHeroMsg among the pets plus theMe. OpenTrainUI then picks
 * type 0 for theMe or 1 for a pet, points EatExpProxy at the role, builds one grid cell per
 * ExpCard entry with pack counts, and shows level, bar and remaining exp. A cell click reaches
 * UseThisItemCallBack, which sends the use, lowers the cell's count, tells the caller and redraws
 * the role info. CloseTrainUI lets the proxy finish pending uses before hiding.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Feeding screen that spends experience items on the main hero (useitemtype 0) or a pet (1) and
/// shows its level progress.
/// </summary>
public class lgLvlUpMag : MonoBehaviour
{

    public GameObject obj_CloseBt;

    /// <summary>
    /// Item IDs offered as food. OpenTrainUI fills this from UIStringMag, ExpCard for type 0 and
    /// HeroExpCard for type 1, and each index becomes one grid cell.
    /// </summary>
    public int[] ExpCard;

    public TweenPosition Levelup;
    public TweenAlpha Levelup2;
    UIButtonMessage TrainBt;
    UIButtonMessage CloseTrainBt;
    public GameObject Obj_Train_root;
    public UIGrid Train_root_UIGrid;


    /// <summary>
    /// Grid cells keyed by their index in ExpCard; UseThisItemCallBack finds the clicked cell
    /// through the position it gets back as ItemId[1].
    /// </summary>
    Dictionary<int, GameObject> ItemList = new Dictionary<int, GameObject>();

    //筛选出属于ME的物品队列
    List<itemPackObj<itemBase>> PackIvtList = new List<itemPackObj<itemBase>>();

    /// <summary>
    /// First usable pack stack for each item ID, rebuilt by GetAllAddExpCard; IDs missing here are
    /// shown greyed with a count of 0.
    /// </summary>
    Dictionary<int, itemPackObj<itemBase>> PackIvtDic = new Dictionary<int, itemPackObj<itemBase>>();

    /// <summary>
    /// Counts above this are shown as 99+.
    /// </summary>
    int MaxNumInOneHeap = 99;

    public GameObject Train_Item_prab;
    public UILabel RoleName;
    public UILabel RoleLv;
    float slider_exp;
    /// <summary>
    /// Last level seen; the level-up effect only plays when the role's level rises above it.
    /// </summary>
    int nLastLevel;
    public UISlider simple_exp_slider;
  
    public UILabel now_need_exp;


    normalRoleBase ShowRoledata;//英雄信息
    List<normalRoleBase> allbabylist = new List<normalRoleBase>();//所有宝宝信息

    /// <summary>
    /// Object and method that receive a SendMessage after each successful use, so the caller can
    /// refresh.
    /// </summary>
    GameObject callobj;
    string callfun;
    /// <summary>
    /// Guards IniSome so the close button is wired only once.
    /// </summary>
    bool hasIni;
    /// <summary>
    /// //0=英雄，1=宝宝。
    /// </summary>
    int useitemtype = 1;
	
	public UITweener TweenPosition;
	
    public lgLvlUpMag()
    {

    }

	public void OpenUI()
    {
        SetUpGradBaby();

        // theMe gets type 0 and a pet gets type 1. Either way, SetShowInfo on lgHeroMag is told
        // after each use.
        if (ShowRoledata.prop.real_id == dotaClient.Ins.theMe.prop.real_id)
        {
            OpenTrainUI(0, ShowRoledata, lgHeroMag.Ins.gameObject, "SetShowInfo");
        }
        else if (ShowRoledata.prop.real_id != dotaClient.Ins.theMe.prop.real_id)
        {
            OpenTrainUI(1, ShowRoledata, lgHeroMag.Ins.gameObject, "SetShowInfo");
        }
		TweenPosition.Play(true);
		
    }
	
	public void QuitUI()
	{
		TweenPosition.Play(false);
		
		// Hides the shown role model as the panel slides out.
		showRoleMgr.Ins.setVisible(false);
	}

    public void ReturnOnClick(GameObject fromObject)
    {
		TweenPosition.Play(false);
		fromObject.SendMessage("UIReturnBack");
    }

    /// <summary>
    /// 整理出当前的主将和宝宝数据。
    /// </summary>
    public void SetUpGradBaby()
    {
        // A copy of the pack's list with theMe added; babyPackMgr's own list is left as it is.
        allbabylist = new List<normalRoleBase>(babyPackMgr.Ins.list_baby_SB);
        allbabylist.Add(dotaClient.Ins.theMe);

        // The last entry whose real_id matches wins; with no match, ShowRoledata keeps its
        // previous value.
        for (int i = 0; i < allbabylist.Count; i++)
        {
            if (allbabylist[i].prop.real_id == lgHeroDefine.inst.ShowHeroMsg.real_Id)
            {
                ShowRoledata = allbabylist[i];
            }
        }
    }

    void IniSome()
    {
        hasIni = true;
        CloseTrainBt = obj_CloseBt.GetComponent<UIButtonMessage>();
        if (CloseTrainBt == null)
        {
            CloseTrainBt = obj_CloseBt.AddComponent<UIButtonMessage>();
        }
        CloseTrainBt.target = this.gameObject;
        CloseTrainBt.functionName = "CloseTrainUI";
        CloseTrainBt.trigger = UIButtonMessage.Trigger.OnClick;
    }
    //调用喂食界面
    public void OpenTrainUI(int thisuseitemtype, normalRoleBase thisShowRoledata, GameObject thiscallobj, string thiscallfun)
    {
        if (!hasIni)
        {
            IniSome();
        }
        useitemtype = thisuseitemtype;
        callobj = thiscallobj;
        callfun = thiscallfun;

        if (useitemtype == 0)
        {
            // A type other than 0 or 1 keeps the current ExpCard.
            ExpCard = UIStringMag.inst.ExpCard;
        }
        else if (useitemtype == 1)
        {
            ExpCard = UIStringMag.inst.HeroExpCard;
        }
		SoundMag.Ins.Play("CUI1", false, PlayType.PT_Effect);
		ShowRoledata = thisShowRoledata;
        // Material roles get notice DT99 and no grid; otherwise the proxy is pointed at this role
        // before the grid is built.
        if (ShowRoledata.prop.role_type != roleType.RT_CAILIAO)
        {
            EatExpProxy.Ins.set_proxy(ShowRoledata);
			UIIndexPanelLogic.Ins.GetUITweenersOfObj(gameObject);
            
            GetAllAddExpCard();
			
			// Seeding this with the current level means opening the panel never plays the level-up
			// effect.
			nLastLevel = ShowRoledata.lvl;
            //调整滚条 更新显示
            UpdataRoleInfo(ShowRoledata);
        }
        else
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT99", 0);

        }
    }

    void UpdataRoleInfo(normalRoleBase ShowRoledata)
    {
        if (RoleName)
        {
            // Quality indexes the colour table from 1, so quality 1 uses entry 0.
            RoleName.text = UIStringMag.inst.UI_QualityFrontColor[ShowRoledata.prop.quality - 1] + ShowRoledata.NickName;
        }
        if (RoleLv)
        {
            RoleLv.text = "Lv." + ShowRoledata.lvl;
            if (ShowRoledata.lvl > nLastLevel)
            {
				SoundMag.Ins.Play("ROLE1", false, PlayType.PT_Effect);
                nLastLevel = ShowRoledata.lvl;
                Levelup.Reset();
                Levelup.Play(true);
                Levelup2.Reset();
                Levelup2.Play(true);
                Levelup.gameObject.SetActive(true);
            }
            else 
            {
                Levelup.gameObject.SetActive(false);
            }
            
        }

        // Worked example with table values 100, 200, 300 and 400 for levels 0 to 3. A role at
        // level 2 with 30 exp gives my_all_exp 100+200+30=330. With theMe at level 3, my_need_exp
        // is 200+300+400=900, so 570 is shown.
        int need_exp = 0;
        int my_need_exp = 0;
        int my_all_exp = 0;
        //计算我的达人需要经验。
        for (int i = 0; i < ShowRoledata.lvl; i++)
        {
            my_all_exp += roleDataDB.Ins.getLvl_needExp(i);
        }
        my_all_exp += ShowRoledata.exp;

        for (int i = 1; i <= dotaClient.Ins.theMe.lvl; i++)
        {
            my_need_exp += roleDataDB.Ins.getLvl_needExp(i);
        }
        need_exp = my_need_exp - my_all_exp;
        int _lvl_need_max_exp = roleDataDB.Ins.getLvl_needExp(ShowRoledata.lvl);
        int _nEXP = ShowRoledata.exp;
        // A zero table entry gives an empty bar instead of dividing by zero; for example, 150 exp
        // out of 300 gives 0.5.
        if (_lvl_need_max_exp != 0)
        {
            slider_exp = (float)_nEXP / _lvl_need_max_exp;
        }
        else
        {
            slider_exp = 0;
        }
        simple_exp_slider.sliderValue = slider_exp;
        now_need_exp.text = need_exp.ToString();


    }

    //关闭训练界面
    public void CloseTrainUI()
    {
		SoundMag.Ins.Play("BUI4", false, PlayType.PT_Effect);
        // A result of -1 closes at once; any other result waits for the proxy to call
        // CB_NetCloseTrainUI before hiding.
        int _nNum = EatExpProxy.Ins.ask_all_eat_exp();
        if (_nNum == (-1))
        {
            gameObject.SetActive(false);
        }
        else
        {
            EatExpProxy.Ins.CB_Obj = this.gameObject;
            EatExpProxy.Ins.CB_Fun = "CB_NetCloseTrainUI";
        }
    }

    public void CB_NetCloseTrainUI()
    {
        // Unhooks the proxy so later replies no longer reach this closed panel.
        EatExpProxy.Ins.CB_Obj = null;
        EatExpProxy.Ins.CB_Fun = string.Empty;

        gameObject.SetActive(false);
    }

    //显示可用作经验的物品
    void GetAllAddExpCard()
    {


        GetTrainItem();
        //删除所有光标
        foreach (KeyValuePair<int, GameObject> item in ItemList)
        {
            item.Value.SetActive(false);
            Destroy(item.Value, 0);
        }

        // Clearing is needed before refilling, because Dictionary.Add throws on a key that is
        // already present.
        ItemList.Clear();
        PackIvtDic.Clear();

        //数据预备
        for (int i = 0; i < PackIvtList.Count; i++)
        {
            itemPackObj<itemBase> Temp = PackIvtList[i];
            // Stacks the role may not use, where jugde_item_user is non-zero, are skipped. When
            // several stacks share one ID, only the first is kept.
            if (itemUseHandle.Ins.jugde_item_user(Temp.item_data, ShowRoledata.uuid) != 0)
            {
                continue;
            }
            if (!PackIvtDic.ContainsKey(Temp.item_data.itemRef.id))
            {
                PackIvtDic.Add(Temp.item_data.itemRef.id, Temp);
            }
        }



        for (int i = 0; i < ExpCard.Length; i++)
        {
            // If the prefab, root, grid or list is missing, no cell is made for that index.
            if (Train_Item_prab && Obj_Train_root && Train_root_UIGrid && PackIvtList != null)
            {
                GameObject oneItem = Instantiate(Train_Item_prab) as GameObject;
                oneItem.transform.parent = Obj_Train_root.transform;
                oneItem.transform.localPosition = Vector3.zero;
                oneItem.transform.localScale = Vector3.one;
                itemData _itemdata = itemDataDB.Ins.getItem(ExpCard[i]);
                lgInfoItem infoItem = oneItem.GetComponent<lgInfoItem>();
                if (infoItem)
                {
                    infoItem.SetShowIcon(_itemdata.icon_atlas, _itemdata.icon_spriteName);

                    if (PackIvtDic.ContainsKey(ExpCard[i]))
                    {
                        int nquality = PackIvtDic[ExpCard[i]].item_data.itemRef.quality;
                        // A count over 99 shows 99+, a count of 0 greys the cell and leaves its
                        // text unchanged, and anything else shows the count. Only items found in
                        // the pack get an ID, a position and the use callback.
                        if (PackIvtDic[ExpCard[i]].count > MaxNumInOneHeap)
                        {
                            infoItem.SetOffGrayState();
                            infoItem.SetShow("99+", UIStringMag.inst.UI_QualityFrontColor[nquality-1] + _itemdata.name, _itemdata.describe);
                        }
                        else if (PackIvtDic[ExpCard[i]].count == 0)
                        {
                            infoItem.SetOnGrayState();
                        }
                        else
                        {
                            infoItem.SetOffGrayState();
                            infoItem.SetShow(PackIvtDic[ExpCard[i]].count.ToString(), UIStringMag.inst.UI_QualityFrontColor[nquality-1]+_itemdata.name, _itemdata.describe);
                        }
                        infoItem.SetItemId(PackIvtDic[ExpCard[i]].item_data.itemRef.id);
                        infoItem.SetItemPosId(i);
                        infoItem.SetItemNum(PackIvtDic[ExpCard[i]].count);
                        // Head frames pair entry 0 with the entry at the item's quality.
                        string head_icon_bottom1 = equipDefine.InventoryQuality_Head_Bottom[0];
                        string head_icon_bottom2 = equipDefine.InventoryQuality_Head_Bottom[nquality];
                        string head_icon_Edge1 = equipDefine.InventoryQuality_Head_Edge[0];
                        string head_icon_Edge2 = equipDefine.InventoryQuality_Head_Edge[nquality];

                        infoItem.SetShowIcon2(head_icon_bottom1, head_icon_bottom2);
                        infoItem.SetShowIcon3(head_icon_Edge1, head_icon_Edge2);
                        infoItem.SetUseItemButtonCallBack(this.gameObject, "UseThisItemCallBack");

                        infoItem.SetItemChoose(false);
                    }
                    else
                    {
                        // Items not in the pack use the catalogue quality, are greyed with a count
                        // of 0 and get no use callback.
                        int nquality = _itemdata.quality;
                        infoItem.SetOnGrayState();
                        infoItem.SetShow("0", UIStringMag.inst.UI_QualityFrontColor[nquality - 1] + _itemdata.name, _itemdata.describe);

                        string head_icon_bottom1 = equipDefine.InventoryQuality_Head_Bottom[0];
                        string head_icon_bottom2 = equipDefine.InventoryQuality_Head_Bottom[nquality];
                        string head_icon_Edge1 = equipDefine.InventoryQuality_Head_Edge[0];
                        string head_icon_Edge2 = equipDefine.InventoryQuality_Head_Edge[nquality];
                        infoItem.SetShowIcon2(head_icon_bottom1, head_icon_bottom2);
                        infoItem.SetShowIcon3(head_icon_Edge1, head_icon_Edge2);
                    }

                }
                ItemList.Add(i, oneItem);
            }

        }
        Train_root_UIGrid.Reposition();


    }

    /// <summary>
    /// Reloaded on every rebuild so the grid reflects the current pack.
    /// </summary>
    void GetTrainItem()
    {
        //自己身上的东西。
        PackIvtList = itemPackMgr.Ins.list_items;
    }

    public void UseThisItemCallBack(int[] ItemId)
    {

        //传进来的数据，第1个int 是物品id，第2个是列表序列id ，第3个是用了这东西后的剩余数，第4个是原有数量	。
        //传出去的数据，第1个int 是物品id ，第2给int 是列表序列id ， 第3个是用了这东西后的剩余数 。
        int ItemPos = ItemId[1];
        int ItemReaId = ItemId[0];  //物品ID

        // Only the first stack with the clicked ID is tried before the loop breaks; if none
        // matches, nothing happens.
        for (int i = 0; PackIvtList != null && i < PackIvtList.Count; i++)
        {
            itemPackObj<itemBase> Temp = PackIvtList[i];
            if (ItemId[0] == Temp.item_data.itemRef.id)
            {
                // Pets are checked with ask_Can_use_for_baby and the main hero with jugde_item_user;
                // 0 means allowed.
                if (((useitemtype == 1) && (itemUseHandle.Ins.ask_Can_use_for_baby(ShowRoledata, Temp.item_data, 1) == 0))
                    || ((useitemtype == 0) && (itemUseHandle.Ins.jugde_item_user(Temp.item_data, ShowRoledata.uuid) == 0)))

                {
                    // Each click uses one item, either on the pet by its real ID or on theMe.
                    if (useitemtype == 1)
                        dotaClient.Ins.theMe.useItemForBaby(ShowRoledata.get_real_id(), Temp.uuID, 1);
                    else if (useitemtype == 0)
                        dotaClient.Ins.theMe.useItemForMe(Temp.uuID, 1);
                    int WhatPos = ItemId[1];
                    if (ItemList[WhatPos] != null)
                    {
                        lgInfoItem _infoitem = ItemList[WhatPos].GetComponent<lgInfoItem>();
                        // The shown count comes from the count passed in, not from the pack. For
                        // example, 100 becomes 99 and shows 99, while 101 becomes 100 and shows
                        // 99+.
                        int nNum = ItemId[2] - 1;

                        _infoitem.SetItemNum(nNum);
                        if (nNum <= MaxNumInOneHeap)
                        {
                            _infoitem.SetShow(nNum.ToString(), false);
                        }
                        else
                        {
                            _infoitem.SetShow("99+", false);
                        }
                        if (nNum > 0)
                        {
                            _infoitem.setItemCanUse(true);
                        }
                        else
                        {
                            _infoitem.SetOnGrayState();
                        }
                    }
                    Train_root_UIGrid.Reposition();
                    if (callobj != null && callfun != string.Empty)
                    {
                        callobj.SendMessage(callfun, SendMessageOptions.DontRequireReceiver);
                    }
                    // Refreshing here plays the level-up effect if the item raised the level.
                    UpdataRoleInfo(ShowRoledata);
                }
                else
                {
                    // On refusal, notice BF8 appears and the cell is made usable again with its
                    // count unchanged.
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("BF8", 0);
                    int WhatPos = ItemId[1];
                    if (ItemList[WhatPos] != null)
                    {
                        lgInfoItem _infoitem = ItemList[WhatPos].GetComponent<lgInfoItem>();
                        _infoitem.setItemCanUse(true);
                    }
                }

                break;
            }

        }
    }
}
