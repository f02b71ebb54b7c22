/*
 * Drives a summon panel: it opens with a tween, shows a cost from a config plus a daily counter,
 * and fills a grid with reward cells for the current weekday. InitSuperCall is the entry point; it
 * stores the config that UpdateCountUI reuses later. It builds the cells through SetItems and
 * ShowItems, and ShowItems reads the day index from NowDay. QuitPanel plays the tween backwards
 * and hides the object when the tween finishes, while re_login_game hides it at once. The static
 * Ins must be set by Start before InitSuperCall runs, because SetItems reads the day index through
 * Ins.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class lgSuperCall : UnityEngine.MonoBehaviour {

    public UITweener Tween;

    public UISprite SuperCallSprite;
    public UILabel SuperCallNum;

    public GameObject ItemPrefeb;
    public GameObject ItemGrid;

    public GameObject SuperCallButton;

    public GameObject CloseButton;

    /// <summary>
    /// Set to true by InitSuperCall and back to false by both close paths, so it tells whether the
    /// panel is meant to be shown.
    /// </summary>
    public bool Is_Open = false;

    /// <summary>
    /// Config from the last InitSuperCall, kept so UpdateCountUI can recompute the cost; it stays
    /// null until InitSuperCall has run once.
    /// </summary>
    private SuperCallCgfg tempCfg;

    public UILabel Descrip;//显示描述

    /// <summary>
    /// Owns the cells spawned into ItemGrid; ShowItems empties it before each refill so cells never
    /// pile up.
    /// </summary>
    List<GameObject> ItemList = new List<GameObject>();

    public static lgSuperCall Ins = null;
    /// <summary>
    /// Only the first instance claims Ins, so later copies keep working but are not reachable
    /// through it.
    /// </summary>
    void Start()
    {
        if (Ins == null)
        {
            Ins = this;
        }

        // The panel starts hidden; InitSuperCall is what makes it visible.
        gameObject.SetActive(false);

        if (CloseButton)
        {
            // Wires the close button so a click sends "QuitPanel" to this object; it adds a new
            // UIButtonMessage every time Start runs.
            CloseButton.AddComponent<UIButtonMessage>().target = gameObject;
            CloseButton.GetComponent<UIButtonMessage>().functionName = "QuitPanel";
            CloseButton.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        }
    }

   void OnDestroy()
   {
        Ins = null;
   }
   #region 重连游戏
    /// <summary>
    /// Used when the game reconnects: it skips the tween and hides the panel straight away.
    /// </summary>
    public void re_login_game()
    {
        ClosePanelCallBack(null);
    } 
   #endregion


    #region 关闭界面
    public void QuitPanel()
    {
        Is_Open = false;
        // The hide happens in the finish callback, so the panel stays visible while it animates
        // out.
        Tween.onFinished = new UITweener.OnFinished(ClosePanelCallBack);
        Tween.Play(false);
        Tween.Reset();
    }

    void ClosePanelCallBack(UITweener tween)
    {
        Is_Open = false;
        gameObject.SetActive(false);
    }
    #endregion

    public void InitSuperCall(SuperCallCgfg _cfg)
    {
        Is_Open = true;
        gameObject.SetActive(true);
        // Clears any close callback left by QuitPanel, or the forward play would hide the panel
        // again as soon as it ends.
        Tween.onFinished = null;
        Tween.Play(true);
        Tween.Reset();

        SetSuperCallSprite(_cfg.needtype);
        // Cost grows linearly with the daily count, e.g. BaseNum 100, delta 20 and a count of 3
        // show 160.
        SuperCallNum.text = (_cfg.BaseNum + _cfg.delta * dailyLog.Ins.SuperCallNum).ToString();

        Descrip.text = _cfg.descr;
        Descrip.text = configDB.Ins.SuperCallDes;
        SetItems(_cfg);
        tempCfg = _cfg;
    }



    private void SetItems(SuperCallCgfg _cfg)
    {
        // Picks the reward string for today's entry in SuperItems, so that array needs at least
        // seven entries for the index from NowDay.
        ShowItems(_cfg.SuperItems[Ins.NowDay()].RandomItemsReward, ItemGrid, ItemPrefeb, ItemList);
    }

    /// <summary>
    /// Adds the click handler only once; later calls with a different CallHero leave the first
    /// handler and its SummonHeroLogic in place.
    /// </summary>
    public void InitSuperCallButton(SummonHero CallHero)
    {
        if (SuperCallButton.GetComponent<btSummonHeroEvent>() == null)
        {
            btSummonHeroEvent newSuperCallButton = SuperCallButton.AddComponent<btSummonHeroEvent>();
            newSuperCallButton.nClickId = SummonHero.SummonClickID.Click_SacredOne;
            newSuperCallButton.SummonHeroLogic = CallHero;
        }

    }

    /// <summary>
    /// Maps the cost type to an icon index in CurrencyItem_Icon: 1→1, 2→3, 3→4, 4→2, 6→5. Type 5
    /// and any unknown value leave the sprite as it was before.
    /// </summary>
    void SetSuperCallSprite(int _Type)
    {
        //1=金币 2=魂晶 3=砖石(目前不开放) 4=荣誉
        
        switch (_Type)
        {
            case 1:
                SuperCallSprite.spriteName = equipDefine.CurrencyItem_Icon[1];
                break;
            case 2:
                SuperCallSprite.spriteName = equipDefine.CurrencyItem_Icon[3];
                break;
            case 3:
                SuperCallSprite.spriteName = equipDefine.CurrencyItem_Icon[4];
                break;
            case 4:
                SuperCallSprite.spriteName = equipDefine.CurrencyItem_Icon[2];
                break;
            case 6:
                SuperCallSprite.spriteName = equipDefine.CurrencyItem_Icon[5];
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Recomputes the cost shown on the panel with the same formula as InitSuperCall, e.g. after
    /// the daily count changes.
    /// </summary>
    public void UpdateCountUI()
    {
        SuperCallNum.text = (tempCfg.BaseNum + tempCfg.delta * dailyLog.Ins.SuperCallNum).ToString();
    }

    void ClearItemList(List<GameObject> _ItemList)
    {
        for (int i = 0; i < _ItemList.Count; i++)
        {
            // Destroy only takes effect at the end of the frame, so the cell is detached first;
            // otherwise the grid would still lay it out on reposition.
            _ItemList[i].transform.parent = null;
            Destroy(ItemList[i]);
        }
        _ItemList.Clear();
    }

    
    /// <summary>
    /// Parses the reward string with rewardContent and spawns one cell per entry, grouped in a
    /// fixed order: souls, babies, god equipment, random resources, then plain items.
    /// </summary>
    void ShowItems(string Reward, GameObject RewardGrid, GameObject RwardPrefab, List<GameObject> RewardList)
    {
        ClearItemList(RewardList);
        rewardContent rc = new rewardContent();
        rc.init(Reward);

        //显示元神
        if (rc.list_soul.Count != 0)
        {
            for (int i = 0; i < rc.list_soul.Count; i++)
            {
                var ins_object = Instantiate(RwardPrefab) as GameObject;
                var InventoryItemComponent = ins_object.GetComponent<InventoryItemEvent>();
                // Each quality table keeps the atlas source at element 0, while the sprite comes
                // from the element at the item's quality index.
                InventoryItemComponent.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
                InventoryItemComponent.Skin_Quality.spriteName = equipDefine.SoulQuality_Head_Edge[rc.list_soul[i].item_data.quality];

                //给背景色赋值
                InventoryItemComponent.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
                InventoryItemComponent.Skin_QualityBG.spriteName = equipDefine.SoulQuality_Head_Bottom[rc.list_soul[i].item_data.quality];

                InventoryItemComponent.EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(rc.list_soul[i].item_data.icon_atlas);
                InventoryItemComponent.EqupItem.GetComponent<UISprite>().spriteName = rc.list_soul[i].item_data.icon_spriteName;
                // Attaches the press handler that opens the item's detail popup for this cell.
                ins_object.AddComponent<UIOnPressEvent>().SetItem(ins_object, rc.list_soul[i].item_data);
                // Parenting to the grid and then resetting position and scale keeps the prefab's
                // world transform from carrying over; UIGrid places the cells later.
                ins_object.transform.parent = RewardGrid.transform;
                ins_object.transform.localPosition = Vector3.zero;
                ins_object.transform.localScale = Vector3.one;
                RewardList.Add(ins_object);
            }
        }
        //显示英雄宝宝
        if (rc.list_thisBaby.Count != 0)
        {
            for (int i = 0; i < rc.list_thisBaby.Count; i++)
            {
                var ins_object = Instantiate(RwardPrefab) as GameObject;
                var InventoryItemComponent = ins_object.GetComponent<InventoryItemEvent>();
                InventoryItemComponent.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Edge[0]);
                InventoryItemComponent.Skin_Quality.spriteName = equipDefine.HeroQuality_Head_Edge[rc.list_thisBaby[i].prop.quality];


                //给背景色赋值
                InventoryItemComponent.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Bottom[0]);
                InventoryItemComponent.Skin_QualityBG.spriteName = equipDefine.HeroQuality_Head_Bottom[rc.list_thisBaby[i].prop.quality];


                InventoryItemComponent.EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(rc.list_thisBaby[i].prop.icon_atlas);
                InventoryItemComponent.EqupItem.GetComponent<UISprite>().spriteName = rc.list_thisBaby[i].prop.icon_spriteName;
                ins_object.AddComponent<UIOnPressEvent>().SetItem(ins_object, rc.list_thisBaby[i]);
                ins_object.transform.parent = RewardGrid.transform;
                ins_object.transform.localPosition = Vector3.zero;
                ins_object.transform.localScale = Vector3.one;
                RewardList.Add(ins_object);
            }
        }
        //显示神装
        if (rc.list_thisGodEquip.Count != 0)
        {
            for (int i = 0; i < rc.list_thisGodEquip.Count; i++)
            {
                var ins_object = Instantiate(RwardPrefab) as GameObject;
                var InventoryItemComponent = ins_object.GetComponent<InventoryItemEvent>();
                InventoryItemComponent.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
                InventoryItemComponent.Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[rc.list_thisGodEquip[i].quality];

                //给背景色赋值
                InventoryItemComponent.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
                InventoryItemComponent.Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[rc.list_thisGodEquip[i].quality];


                InventoryItemComponent.EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(rc.list_thisGodEquip[i].icon_atlas);
                InventoryItemComponent.EqupItem.GetComponent<UISprite>().spriteName = rc.list_thisGodEquip[i].icon_spriteName;
                // God equipment is passed as itemData and its popup opens in the TOP position.
                ins_object.AddComponent<UIOnPressEvent>().SetItem(ins_object, (itemData)rc.list_thisGodEquip[i], UIOnPressPopPanel.DisplayPosition.TOP);
                ins_object.transform.parent = RewardGrid.transform;
                ins_object.transform.localPosition = Vector3.zero;
                ins_object.transform.localScale = Vector3.one;
                RewardList.Add(ins_object);
            }
        }
        //显示随机资源
        if (rc.itemResourceList.Count != 0)
        {
            for (int i = 0; i < rc.itemResourceList.Count; i++)
            {
                var ins_object = Instantiate(RwardPrefab) as GameObject;
                InventoryItemEvent InventoryItemComponent = ins_object.GetComponent<InventoryItemEvent>();
                // Random resources choose their frame set by type; the item's quality indexes
                // whichever table is picked.
                int Quality = rc.itemResourceList[i].item_data.quality;
                // 如果奖励里面包含碎片，显示碎片品质框
                if (rc.itemResourceList[i].item_data.type == 5)
                {
                    // Type 5 items use the soul frame tables instead of the equipment ones.
                    InventoryItemComponent.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
                    InventoryItemComponent.Skin_Quality.spriteName = equipDefine.SoulQuality_Head_Edge[Quality];
                    //给背景色赋值
                    InventoryItemComponent.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
                    InventoryItemComponent.Skin_QualityBG.spriteName = equipDefine.SoulQuality_Head_Bottom[Quality];
                }
                else // 否则显示装备品质框
                {
                    InventoryItemComponent.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
                    InventoryItemComponent.Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[Quality];
                    //给背景色赋值
                    InventoryItemComponent.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
                    InventoryItemComponent.Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[Quality];
                }
                InventoryItemComponent.EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(rc.itemResourceList[i].item_data.icon_atlas);
                InventoryItemComponent.EqupItem.GetComponent<UISprite>().spriteName = rc.itemResourceList[i].item_data.icon_spriteName;
                ins_object.AddComponent<UIOnPressEvent>().SetItem(ins_object, rc.itemResourceList[i].item_data);
                ins_object.transform.parent = RewardGrid.transform;
                ins_object.transform.localPosition = Vector3.zero;
                ins_object.transform.localScale = Vector3.one;
                RewardList.Add(ins_object);
            }
        }
        //显示物品
        if (rc.itemList.Count != 0)
        {
            for (int i = 0; i < rc.itemList.Count; i++)
            {
                var ins_object = Instantiate(RwardPrefab) as GameObject;
                var InventoryItemComponent = ins_object.GetComponent<InventoryItemEvent>();
                InventoryItemComponent.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
                InventoryItemComponent.Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[rc.itemList[i].item_data.itemRef.quality];

                //给背景色赋值
                InventoryItemComponent.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
                InventoryItemComponent.Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[rc.itemList[i].item_data.itemRef.quality];


                InventoryItemComponent.EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(rc.itemList[i].item_data.itemRef.icon_atlas);
                InventoryItemComponent.EqupItem.GetComponent<UISprite>().spriteName = rc.itemList[i].item_data.itemRef.icon_spriteName;
                // Plain items pass their itemRef to the popup, not the wrapper, also with the
                // popup in the TOP position.
                ins_object.AddComponent<UIOnPressEvent>().SetItem(ins_object, rc.itemList[i].item_data.itemRef, UIOnPressPopPanel.DisplayPosition.TOP);
                ins_object.transform.parent = RewardGrid.transform;
                ins_object.transform.localPosition = Vector3.zero;
                ins_object.transform.localScale = Vector3.one;
                RewardList.Add(ins_object);
            }
        }
        // Asks UIGrid to lay out all the new children on its next update instead of right now.
        RewardGrid.GetComponent<UIGrid>().repositionNow = true;
    }
   /// <summary>
   /// Returns a weekday index where Monday is 0 and Sunday is 6, taken from the server world time.
   /// </summary>
   public int NowDay()
    {
        string NumDate = dailyLog.Ins.WorldTime.ToString();
        DateTime timestampOrigin = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros multiplies the seconds by 10^7, turning them into 100-nanosecond
        // ticks, e.g. 86400 becomes 864000000000 ticks, which is one day.
        long ticks = long.Parse(NumDate + "0000000");
        TimeSpan ts = new TimeSpan(ticks);
        DateTime dt = timestampOrigin.Add(ts);
        // DayOfWeek puts Sunday at 0, so subtracting 1 gives -1 for Sunday, which is moved to 6;
        // Monday (1) becomes 0 and Saturday (6) becomes 5.
        if (((int)dt.DayOfWeek) - 1 <= -1)
        {
            return 6;
        }
        else
        {
            return ((int)dt.DayOfWeek) - 1;
        }
    }
}
