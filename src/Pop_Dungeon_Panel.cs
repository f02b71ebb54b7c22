/*
 * Shows a popup for one item or hero soul: its icon, name and owned count, plus entries for the
 * dungeon ids in its list_productin, or a description text in place of those entries. InitItem
 * fills the item part and calls SetDungeon, which builds one entry per id and hands each entry
 * this panel and the method name OpenBt_Robot. OpenBt_Robot takes a dungeon id and stores it in
 * Id. It then opens a selection sub-panel with the map name, the rewards built by Reward, and a
 * sweep button that is grayed unless the map has three stars. GoToGungeon and HarvestPanel both
 * act on that stored Id. Closing plays the scale tween backwards and ends in ClosePanelCallback,
 * which refreshes the upgrade panel, destroys the icon and entries and resets the shared state.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Pop_Dungeon_Panel : MonoBehaviour
{
    public GameObject itemPrefeb;   //装备预制件
    public GameObject DungeonPrefeb;    //副本入口预制件
    public UILabel itemName;    //物品名称
    public UILabel itemNumber;
    public UILabel itemDescrip;
    public GameObject itemPrefeb_Father;    //父预制件
    public UIGrid DungenonPrefeb_Father;    //副本预制父物体
    public UIScrollBar judgeBar;    //滚动条
    /// <summary>
    /// Icon created by InitItem; kept so ClosePanelCallback and re_login_game can destroy it.
    /// </summary>
    private GameObject TempItem;    //临时容器

    public GameObject temp; //存储副本预制临时父物体

    public GameObject QuitButton;
    public GameObject GrayPanel;
    public UITweener scaleTween;

    public GameObject SelBt;        //点击按钮         
    public GameObject CloseSelBt;   //关闭点击按钮面板  
    public UITweener SelBt_Panel_Tween;
    public GameObject Bt_Go;       //打副本
    public GameObject Bt_Robot;   //扫荡
    public UILabel FubenName;
    public UILabel MayGain;
    public GameObject RwardPrefab;
    public UIGrid Rwards_Father;

    /// <summary>
    /// Dungeon chosen in the selection sub-panel, -1 when none. OpenBt_Robot sets it, GoToGungeon
    /// and HarvestPanel read it, and CloseBt_RobotCallback resets it.
    /// </summary>
    private int Id = -1;      //存储副本id
    private itemResourcesData Item = null;    //存储装备数据
    /// <summary>
    /// When set, the count label shows Baby.soul instead of the inventory count, and
    /// UpdateUpStarPanel may refresh the upgrade panel.
    /// </summary>
    private normalRoleBase Baby = null;

    /// <summary>
    /// 扫荡按钮变灰图集
    /// </summary>
    UIAtlas RobotGrayAtlas = null;
    /// <summary>
    /// Filled once in Start; OpenBt_Robot swaps the sweep button background between the normal
    /// atlas and its gray copy.
    /// </summary>
    UIAtlas RobotNormalAtlas = null;


    /// <summary>
    /// Shared handle to the live panel, cleared in OnDestroy.
    /// </summary>
    public static Pop_Dungeon_Panel ins = null;


    void Awake()
    {
        // Only the first instance to wake registers itself; later ones leave ins unchanged.
        if (ins == null)
            ins = this;
    }


    void OnDestroy()
    {
        ins = null;
    }

    private List<GameObject> DungeonList = new List<GameObject>();

    void Start()
    {
        // Each button calls a method here by name on click. The quit button and the gray backdrop
        // both lead to QuitPanel; SelBt and CloseSelBt both lead to CloseBt_Robot.
        UIButtonMessage questBtn = QuitButton.AddComponent<UIButtonMessage>();
        questBtn.functionName = "QuitPanel";
        questBtn.target = this.gameObject;
        questBtn.trigger = UIButtonMessage.Trigger.OnClick;

        UIButtonMessage grayQuestBtn = GrayPanel.AddComponent<UIButtonMessage>();
        grayQuestBtn.functionName = "QuitPanel";
        grayQuestBtn.target = this.gameObject;
        grayQuestBtn.trigger = UIButtonMessage.Trigger.OnClick;

        UIButtonMessage bt_go = Bt_Go.AddComponent<UIButtonMessage>();
        bt_go.functionName = "GoToGungeon";
        bt_go.target = this.gameObject;
        bt_go.trigger = UIButtonMessage.Trigger.OnClick;

        UIButtonMessage bt_robot = Bt_Robot.AddComponent<UIButtonMessage>();
        bt_robot.functionName = "HarvestPanel";
        bt_robot.target = this.gameObject;
        bt_robot.trigger = UIButtonMessage.Trigger.OnClick;

        UIButtonMessage selBt = SelBt.AddComponent<UIButtonMessage>();
        selBt.functionName = "CloseBt_Robot";
        selBt.target = this.gameObject;
        selBt.trigger = UIButtonMessage.Trigger.OnClick;

        UIButtonMessage selClickBt = CloseSelBt.AddComponent<UIButtonMessage>();
        selClickBt.functionName = "CloseBt_Robot";
        selClickBt.target = this.gameObject;
        selClickBt.trigger = UIButtonMessage.Trigger.OnClick;

        // The gray atlas is derived through lgAtlasMag.transGrayAtlas from the sweep button
        // background's atlas; the null check keeps this to a single build.
        if (RobotGrayAtlas == null || RobotNormalAtlas == null)
        {
            RobotNormalAtlas = Bt_Robot.transform.FindChild("BG").GetComponent<UISprite>().atlas;
            RobotGrayAtlas = lgAtlasMag.transGrayAtlas(RobotNormalAtlas);
        }
        // The panel starts hidden; InitItem activates it.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 赋值方法
    /// </summary>
    public void InitItem(itemResourcesData _item, normalRoleBase baby)
    {
        // Fills the panel for one item and shows it. baby selects the count source: null reads the
        // player's inventory count for _item.id, otherwise baby.soul is shown. The icon is built
        // under itemPrefeb_Father and stored in TempItem, and SetDungeon rebuilds the dungeon list
        // at the end.
        MayGain.text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("MayGain");
        // Reset the scroll bar to its start position when one is assigned.
        if (judgeBar)
            judgeBar.scrollValue = 0;
        Baby = baby;
        this.Item = _item;
        this.gameObject.SetActive(true);
        GameObject temp = UnityEngine.Object.Instantiate(itemPrefeb) as GameObject;
        temp.transform.parent = itemPrefeb_Father.transform;
        temp.transform.localPosition = Vector3.zero;
        temp.transform.localScale = Vector3.one;
        string Icon_Bottom = string.Empty;
        string Quality_Bottom = string.Empty;
        string Icon_Edge = string.Empty;
        string Quality_Edge = string.Empty;
        // Type 5 uses the soul frame tables and any other type the inventory tables. Entry 0 of a
        // table names the atlas and the entry at the quality index names the sprite. For quality
        // 3, the atlas comes from entry 0 and the sprite name from entry 3.
        if (_item.type == 5)
        {
            Icon_Bottom = equipDefine.SoulQuality_Head_Bottom[0];
            Quality_Bottom = equipDefine.SoulQuality_Head_Bottom[_item.quality];
            Icon_Edge = equipDefine.SoulQuality_Head_Edge[0];
            Quality_Edge = equipDefine.SoulQuality_Head_Edge[_item.quality];
        }
        else
        {
            Icon_Bottom = equipDefine.InventoryQuality_Head_Bottom[0];
            Quality_Bottom = equipDefine.InventoryQuality_Head_Bottom[_item.quality];
            Icon_Edge = equipDefine.InventoryQuality_Head_Edge[0];
            Quality_Edge = equipDefine.InventoryQuality_Head_Edge[_item.quality];
        }
        temp.transform.FindChild("BG").GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(Icon_Bottom);
        temp.transform.FindChild("BG").GetComponent<UISprite>().spriteName = Quality_Bottom;
        temp.transform.FindChild("FG").GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(Icon_Edge);
        temp.transform.FindChild("FG").GetComponent<UISprite>().spriteName = Quality_Edge;

        temp.GetComponent<InventoryItemEvent>().SetEqupItem(_item.icon_atlas, _item.icon_spriteName);
        itemName.text = _item.name;

        if (baby == null)
            itemNumber.text = dotaClient.Ins.theMe.ask_item_count_by_id(_item.id).ToString();
        else
            itemNumber.text = baby.soul.ToString();

        TempItem = temp;

        // onFinished is cleared before playing forward because QuitPanel leaves it set to
        // ClosePanelCallback; without this, the opening animation would end by closing the panel
        // again.
        if (scaleTween != null)
        {
            scaleTween.onFinished = null;
            scaleTween.Play(true);
            scaleTween.Reset();
        }
        SetDungeon(_item);
    }


    /// <summary>
    /// 设置副本的方法
    /// </summary>
    public void SetDungeon(itemResourcesData _item)
    {
        // Rebuilds the dungeon area from _item.list_productin after sorting it ascending. An empty
        // list leaves both the description and the entry list empty. If the smallest value is 1,
        // only a description taken from the sorted element at index 2 is shown. Otherwise every
        // value becomes an entry, so {3021, 1012} yields entries for 1012 and then 3021.
        ClearDungeonList();
        itemDescrip.text = string.Empty;
        List<int> temp = _item.list_productin;
        temp.Sort((left, right) => left - right);
        if (temp.Count != 0)
        {
            int TempKey = temp[0];
            if (TempKey == 1)
            {
                itemDescrip.text = UIStringMag.inst.Get_Descrip(temp[2]);
            }
            else
            {
                for (int i = 0; i < temp.Count; i++)
                {
                    int ID = temp[i];
                    GameObject DungeonItem = UnityEngine.Object.Instantiate(DungeonPrefeb) as GameObject;
                    DungeonItem.transform.parent = DungenonPrefeb_Father.transform;
                    DungeonItem.transform.localPosition = Vector3.zero;
                    DungeonItem.transform.localScale = Vector3.one;
                    // The click message targets the entry itself, so OpenBRpanel is resolved on
                    // the entry's own components, not on this panel.
                    UIButtonMessage DungeonEvent = DungeonItem.AddComponent<UIButtonMessage>();
                    DungeonEvent.functionName = "OpenBRpanel";
                    DungeonEvent.target = DungeonItem;
                    DungeonEvent.trigger = UIButtonMessage.Trigger.OnClick;
                    BT_GoDungeon DungeonLink = DungeonItem.GetComponent<BT_GoDungeon>();
                    DungeonLink.SetName(ID);
                    DungeonLink.SetStar(ID);
                    DungeonLink.SetLeftTime(ID);
                    DungeonLink.SetUnable(ID);
                    // Gives the entry this panel and the callback name OpenBt_Robot, which takes
                    // the dungeon id.
                    DungeonLink.SetFunc(this.gameObject, "OpenBt_Robot");
                    DungeonList.Add(DungeonItem);
                }

                // Asks the grid to lay out the new entries on its next update.
                DungenonPrefeb_Father.repositionNow = true;
            }
        }


    }

    void GO_NoDungeon(int _Key)
    {
    }


    /// <summary>
    /// 副本进入事件
    /// </summary>
    public void GoToGungeon()
    {
        // Opens the dungeon stored in Id. On refusal the DT133 notice appears and the panel stays
        // open. On success the upgrade panel, if present, and this panel both close at once with
        // no tween.
        bool Success = UIIndexPanelLogic.Ins.OpenThisDuInfo(Id);
        if (!Success)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT133");
            return;
        }


        if (UpStarMag.Ins != null)
            UpStarMag.Ins.ClosePanelCallback(null);
        ClosePanelCallback(null);
    }


    /// <summary>
    /// 扫荡按钮
    /// </summary>
    public void HarvestPanel()
    {
        // Opens the sweep window for the stored Id. The sound plays on every click. The player's
        // level must reach gameEventMgr's open_saodang, or notice DT76 appears, and the map must
        // have exactly 3 stars, or DT77 appears.
        mapBaseInfo MapInfo = mapBaseDB.Ins.getMapBaseInfo(Id);
        int CurMapStar = mapLogic.Ins.getMapStar(Id);
        SoundMag.Ins.Play("DUI12");
        if (dotaClient.Ins.theMe.lvl >= gameEventMgr.Ins.open_saodang)
        {
            if (CurMapStar == 3)
            {
                // The selection sub-panel is hidden directly, bypassing its closing tween, so Id
                // keeps its value.
                SelBt.SetActive(false);
                PopInformationWindow.ins.HarvestMag.gameObject.SetActive(true);
                // The scale tween is restarted forward and its onFinished cleared, so finishing it
                // triggers no leftover callback.
                PopInformationWindow.ins.HarvestMag.gameObject.transform.FindChild("Scale").GetComponent<TweenScale>().Play(true);
                PopInformationWindow.ins.HarvestMag.gameObject.transform.FindChild("Scale").GetComponent<TweenScale>().Reset();
                PopInformationWindow.ins.HarvestMag.gameObject.transform.FindChild("Scale").GetComponent<TweenScale>().onFinished = null;
                PopInformationWindow.ins.HarvestMag.OpenUI(MapInfo);
            }
            else
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT77");
            }
        }
        else
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT76");
        }
    }

    /// <summary>
    /// 清除list中所有副本键
    /// </summary>
    private void ClearDungeonList()
    {

        // Destroy is deferred to the end of the frame, but the list is emptied now so a following
        // SetDungeon starts from zero entries.
        for (int i = 0; i < DungeonList.Count; i++)
        {
            UnityEngine.Object.Destroy(DungeonList[i]);
        }
        DungeonList.Clear();

    }


    private void QuitPanel()
    {
        // Closing is animated: the tween plays backwards and, when done, calls ClosePanelCallback,
        // which does the real teardown.
        SoundMag.Ins.Play("EUI14");
        scaleTween.onFinished = ClosePanelCallback;
        scaleTween.Play(false);
        scaleTween.Reset();
    }


    private void ClosePanelCallback(UITweener tween)
    {
        // UpdateUpStarPanel runs first because it reads Baby, which is cleared just below. The
        // tween argument only matches the onFinished signature; direct callers pass null.
        UpdateUpStarPanel();
        UnityEngine.Object.Destroy(TempItem);
        TempItem = null;
        Baby = null;
        Item = null;
        ClearDungeonList();
        // Also resets Id to -1 and hides the selection sub-panel without its tween.
        CloseBt_RobotCallback(null);
        this.gameObject.SetActive(false);
    }


    /// <summary>
    /// 打开副本选择按钮
    /// </summary>
    /// <param name="_id"></param>
    void OpenBt_Robot(int _id)
    {
        // Called with a dungeon id from an entry. If UIIndexPanelLogic refuses it, notice DT133
        // appears and Id is left unchanged; otherwise Id is stored and the sub-panel opens.
        bool Success = UIIndexPanelLogic.Ins.CheckOpenDuInfo(_id);
        if (Success)
        {
            Id = _id;
            SelBt.SetActive(true);
            SelBt_Panel_Tween.Play(true);
            SelBt_Panel_Tween.Reset();
            SelBt_Panel_Tween.onFinished = null;
            int result = mapLogic.Ins.getMapStar(_id);
            // Any star count other than 3 grays the sweep button, matching the 3-star test in
            // HarvestPanel, and the label gets an NGUI color tag prefix.
            if (result != 3)
            {
                Bt_Robot.transform.FindChild("BG").GetComponent<UISprite>().atlas = RobotGrayAtlas;
                Bt_Robot.transform.FindChild("Label").GetComponent<UILabel>().text = "[9c9c9c]" + UIStringMag.inst.Saodang;
            }
            else
            {
                Bt_Robot.transform.FindChild("BG").GetComponent<UISprite>().atlas = RobotNormalAtlas;
                Bt_Robot.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.Saodang;
            }
            mapBaseInfo InfoMap = mapBaseDB.Ins.getMapBaseInfo(_id);
            int AreaID = InfoMap.areaID;
            areaData AreaInfo = mapBaseDB.Ins.getAreaByPos(AreaID, mapDefine.areaType.at_main);
            // The title is the map name followed by UIStringMag's Guan text.
            string fuben_gay = InfoMap.Name + UIStringMag.inst.Guan;
            FubenName.text = fuben_gay;
            Reward(InfoMap);
        }
        else
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT133");
            return;
        }
    }


    void CloseBt_Robot()
    {
        // Plays the sub-panel tween backwards; when it ends, CloseBt_RobotCallback hides SelBt and
        // clears Id.
        SelBt_Panel_Tween.Play(false);
        SelBt_Panel_Tween.Reset();
        SelBt_Panel_Tween.onFinished = CloseBt_RobotCallback;
    }


    void CloseBt_RobotCallback(UITweener tween)
    {
        Id = -1;
        SelBt.SetActive(false);
    }


    public void re_login_game()
    {
        // Tears the panel down without any animation, ending in ClosePanelCallback.
        UnityEngine.Object.Destroy(TempItem);
        TempItem = null;
        ClearDungeonList();
        CloseBt_RobotCallback(null);
        ClosePanelCallback(null);
    }


    /// <summary>
    /// 通知刷新升星界面信息
    /// </summary>
    public void UpdateUpStarPanel()
    {
        // Refreshes the upgrade panel's soul count and button only when a hero soul is shown,
        // UpStarMag exists, and the first OpenFunList entry is not Dungeon.
        if (Baby != null && UpStarMag.Ins != null && UIIndexPanelLogic.Ins.OpenFunList[0] != ButtonFuncList_.Dungeon)
        {
            UpStarMag.Ins.SetSoul();
            UpStarMag.Ins.SetUpStarButton();
        }
    }

    public void UpdateTimes()
    {
        // Each entry's remaining time is refreshed using the id the entry reports through GetId.
        for (int i = 0; i < DungeonList.Count; i++)
        {
            DungeonList[i].GetComponent<BT_GoDungeon>().SetLeftTime(DungeonList[i].GetComponent<BT_GoDungeon>().GetId());
        }
        // The count follows the same source rule as InitItem; when Item is null, as after closing,
        // the label is left alone.
        if (Baby == null && Item != null)
        {
            itemNumber.text = dotaClient.Ins.theMe.ask_item_count_by_id(this.Item.id).ToString();
        }
        else if (Baby != null && Item != null)
        {
            itemNumber.text = Baby.soul.ToString();
        }
    }


    public normalRoleBase GetBaby()
    {
        if (Baby != null)
        {
            return Baby;
        }
        return null;
    }


    private void Reward(mapBaseInfo MapBaseInfo)
    {
        // Rebuilds the reward icons for a map; a null reward leaves the grid untouched. Old icons
        // are cleared and the reward is parsed by rewardContent.init. Icons are then added
        // category by category: list_soul, list_thisBaby, list_thisGodEquip, itemResourceList,
        // then itemList.
        if (MapBaseInfo.reward != null)
        {
            ClearPicsList();
            rewardContent content = new rewardContent();
            content.init(MapBaseInfo.reward);
            if (content.list_soul.Count != 0)
            {
                for (int i = 0; i < content.list_soul.Count; i++)
                {
                    GameObject tempPics = GameObject.Instantiate(RwardPrefab) as GameObject;
                    tempPics.GetComponent<InventoryItemEvent>().Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
                    tempPics.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = equipDefine.SoulQuality_Head_Edge[content.list_soul[i].item_data.quality];
                    tempPics.GetComponent<InventoryItemEvent>().Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
                    tempPics.GetComponent<InventoryItemEvent>().Skin_QualityBG.spriteName = equipDefine.SoulQuality_Head_Bottom[content.list_soul[i].item_data.quality];

                    tempPics.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(content.list_soul[i].item_data.icon_atlas);
                    tempPics.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().spriteName = content.list_soul[i].item_data.icon_spriteName;
                    tempPics.AddComponent<UIOnPressEvent>().SetItem(tempPics, content.list_soul[i].item_data);

                    tempPics.transform.parent = Rwards_Father.transform;
                    tempPics.transform.localPosition = Vector3.zero;
                    tempPics.transform.localScale = Vector3.one;
                    PicsList.Add(tempPics);
                }
            }

            if (content.list_thisBaby.Count != 0)
            {
                for (int i = 0; i < content.list_thisBaby.Count; i++)
                {
                    GameObject tempPics = GameObject.Instantiate(RwardPrefab) as GameObject;
                    // list_thisBaby entries take their frame from the hero quality tables and read
                    // quality and icon from prop.
                    tempPics.GetComponent<InventoryItemEvent>().Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Edge[0]);
                    tempPics.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = equipDefine.HeroQuality_Head_Edge[content.list_thisBaby[i].prop.quality];
                    tempPics.GetComponent<InventoryItemEvent>().Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Bottom[0]);
                    tempPics.GetComponent<InventoryItemEvent>().Skin_QualityBG.spriteName = equipDefine.HeroQuality_Head_Bottom[content.list_thisBaby[i].prop.quality];

                    tempPics.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(content.list_thisBaby[i].prop.icon_atlas);
                    tempPics.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().spriteName = content.list_thisBaby[i].prop.icon_spriteName;
                    tempPics.AddComponent<UIOnPressEvent>().SetItem(tempPics, content.list_thisBaby[i]);

                    tempPics.transform.parent = Rwards_Father.transform;
                    tempPics.transform.localPosition = Vector3.zero;
                    tempPics.transform.localScale = Vector3.one;
                    PicsList.Add(tempPics);
                }
            }

            if (content.list_thisGodEquip.Count != 0)
            {
                for (int i = 0; i < content.list_thisGodEquip.Count; i++)
                {
                    GameObject tempPics = GameObject.Instantiate(RwardPrefab) as GameObject;
                    tempPics.GetComponent<InventoryItemEvent>().Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
                    tempPics.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[content.list_thisGodEquip[i].quality];
                    tempPics.GetComponent<InventoryItemEvent>().Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
                    tempPics.GetComponent<InventoryItemEvent>().Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[content.list_thisGodEquip[i].quality];

                    tempPics.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(content.list_thisGodEquip[i].icon_atlas);
                    tempPics.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().spriteName = content.list_thisGodEquip[i].icon_spriteName;
                    // This category and itemList open their press popup with DisplayPosition.TOP;
                    // the others use SetItem's default.
                    tempPics.AddComponent<UIOnPressEvent>().SetItem(tempPics, content.list_thisGodEquip[i], UIOnPressPopPanel.DisplayPosition.TOP);

                    tempPics.transform.parent = Rwards_Father.transform;
                    tempPics.transform.localPosition = Vector3.zero;
                    tempPics.transform.localScale = Vector3.one;
                    PicsList.Add(tempPics);
                }
            }

            if (content.itemResourceList.Count != 0)
            {
                for (int i = 0; i < content.itemResourceList.Count; i++)
                {
                    GameObject tempPics = GameObject.Instantiate(RwardPrefab) as GameObject;
                    InventoryItemEvent tpcontent = tempPics.GetComponent<InventoryItemEvent>();
                    int Quality = content.itemResourceList[i].item_data.quality;
                    // Same rule as InitItem: type 5 takes the soul tables, anything else the
                    // inventory tables.
                    if (content.itemResourceList[i].item_data.type == 5)
                    {
                        tpcontent.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
                        tpcontent.Skin_Quality.spriteName = equipDefine.SoulQuality_Head_Edge[Quality];
                        tpcontent.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
                        tpcontent.Skin_QualityBG.spriteName = equipDefine.SoulQuality_Head_Bottom[Quality];
                    }
                    else
                    {
                        tpcontent.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
                        tpcontent.Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[Quality];
                        tpcontent.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
                        tpcontent.Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[Quality];
                    }

                    tpcontent.EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(content.itemResourceList[i].item_data.icon_atlas);
                    tpcontent.EqupItem.GetComponent<UISprite>().spriteName = content.itemResourceList[i].item_data.icon_spriteName;
                    tempPics.AddComponent<UIOnPressEvent>().SetItem(tempPics, content.itemResourceList[i].item_data);

                    tempPics.transform.parent = Rwards_Father.transform;
                    tempPics.transform.localPosition = Vector3.zero;
                    tempPics.transform.localScale = Vector3.one;
                    PicsList.Add(tempPics);

                }
            }

            if (content.itemList.Count != 0)
            {
                for (int i = 0; i < content.itemList.Count; i++)
                {
                    GameObject tempPics = GameObject.Instantiate(RwardPrefab) as GameObject;
                    tempPics.GetComponent<InventoryItemEvent>().Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
                    // itemList entries read quality and icon through item_data.itemRef.
                    tempPics.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[content.itemList[i].item_data.itemRef.quality];
                    tempPics.GetComponent<InventoryItemEvent>().Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
                    tempPics.GetComponent<InventoryItemEvent>().Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[content.itemList[i].item_data.itemRef.quality];

                    tempPics.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(content.itemList[i].item_data.itemRef.icon_atlas);
                    tempPics.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().spriteName = content.itemList[i].item_data.itemRef.icon_spriteName;
                    tempPics.AddComponent<UIOnPressEvent>().SetItem(tempPics, content.itemList[i].item_data.itemRef, UIOnPressPopPanel.DisplayPosition.TOP);

                    tempPics.transform.parent = Rwards_Father.transform;
                    tempPics.transform.localPosition = Vector3.zero;
                    tempPics.transform.localScale = Vector3.one;
                    PicsList.Add(tempPics);
                }
            }
            // One layout pass after all categories are added.
            Rwards_Father.repositionNow = true;
        }
    }

    /// <summary>
    /// Reward icons created by Reward, destroyed at the start of the next Reward call.
    /// </summary>
    private List<GameObject> PicsList = new List<GameObject>();
    private void ClearPicsList()
    {
        for (int i = 0; i < PicsList.Count; i++)
        {
            // Detaching first takes the icon out of the grid at once, since Destroy waits until
            // frame end and Reward repositions the grid in the same frame.
            PicsList[i].transform.parent = null;
            UnityEngine.Object.Destroy(PicsList[i]);
            PicsList[i] = null;
        }
        PicsList.Clear();
    }
}
