/*
 * Shows a pop-up for raising an equipment's star rank: current and next star counts on two icons,
 * the growth rate as percentages, property rows comparing current and next-star values, and the
 * needed material with its owned and required counts. A "Show" RFC sets mEquipment and runs
 * GetEquipmentInfo; its last step, SetNeedMaterial, sets canAfford, buyId and buyCount. When
 * materials suffice, the star button calls UpEquipStar and closes. When they fall short, it opens
 * a purchase dialog for the missing amount. Confirming that dialog sends a ShopSys request whose
 * callback redraws the material line. Opening and closing are scale tweens, with the visible state
 * tracked by mInScreen.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 装备升星
/// </summary>
public class EquipmentUpStar : BaseItem {

    public GameObject BT_Close;
    public GameObject BT_UpStar;
    public GameObject LHeadpic;
    public GameObject RHeadpic;

    Equipment mEquipment;
    GameObject LeftIcon;
    GameObject RightIcon;
    TweenScale mTweenScale;
    public UILabel Lab_Lnum;
    public UILabel Lab_Rnum;
    /// <summary>
    /// Holder of the material's name label, item icon and count label.
    /// </summary>
    public GameObject NeedItem;
    
    GameObject PropertyGrid;

    /// <summary>
    /// 材料是否足够
    /// </summary>
    bool canAfford;
    /// <summary>
    /// Id of the missing material and the shortfall; both are set only when materials are short.
    /// </summary>
    int buyId;
    int buyCount;

    List<GameObject> mPropertyChanges = new List<GameObject>();

    protected override void Start()
    {
        base.Start();
        mTweenScale = MyTools.Tools.FindChild("Panel_Scale", transform).GetComponent<TweenScale>();
        // Added at runtime so that SetNeedMaterial can retitle the button through ButtonName.
        BT_UpStar.AddComponent<lgUIButtonExpand>();
        PropertyGrid = MyTools.Tools.FindChild("UIGrid", MyTools.Tools.FindChild("Content", transform)).gameObject;
        for (int i = 0; i < 5; i++)
        {
            GameObject go = NGUITools.AddChild(PropertyGrid, AssetWarehouse.Ins.Equipment_PropertyChange);
            go.SetActive(false);
            mPropertyChanges.Add(go);
        }
        PropertyGrid.GetComponent<UIGrid>().Reposition();


        // The pop-up is hidden only after its rows are built, and mInScreen false matches that
        // hidden state.
        gameObject.SetActive(false);
        mInScreen = false;
        
    }

    public void ScaleIn()
    {
        PropertyGrid.GetComponent<UIGrid>().Reposition();
        gameObject.SetActive(true);
        mTweenScale.Play(true);
    }

    public void ScaleOut()
    {
        mTweenScale.Play(false);
    }

    public void Refresh()
    {
        // Redraws every part, including the material line and canAfford.
        GetEquipmentInfo();
    }

    protected override void TweenFinish(UITweener tweener)
    {
        if (tweener.gameObject.name == "Panel_Scale")
        {
            // Toggles on each finish of Panel_Scale, so scale-in and scale-out must alternate; it
            // hides the object once it is out.
            mInScreen = !mInScreen;

            if (!mInScreen)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void UpStarSuccess()
    {
        lgUpWordEffect.Ins.InitWordEffect("UI_JM_EffectChar_UpStar", 0f, 0f);
    }

    public override void OnItemClick(GameObject go, string pathInHierarchy)
    {
        SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);
        if (go == BT_Close)
        {
            ScaleOut();
        }
        else if (go == BT_UpStar)
        {
            // Reflects the last SetNeedMaterial; before any "Show" it is false.
            if (canAfford) //材料足够
            {
                Panel_Equipment.Ins.preBabyProperty = Panel_Equipment.Ins.CurrentBabyInfo.prop.clone();
                // The pre-upgrade properties are saved first, then the pop-up closes right after
                // the request.
                Panel_Equipment.Ins.CurrentBabyInfo.UpEquipStar(mEquipment.equipBase);
                ScaleOut();
            }
            else //材料不够，购买材料
            {
                SoundMag.Ins.Play("BUI3", false, PlayType.PT_Effect);
                NormalEquipMaterial tmpMaterial = mEquipment.equipBase.GetUpStarMaterial(); //需要的材料
                itemResourcesData tmpItem = itemDataDB.Ins.getItemResource(tmpMaterial.MaterialId);
                // The total price is priceInDiamond × buyCount. For example, needing 5 while
                // owning 2 gives buyCount 3, and at 10 each the total is 30.
                NoticeMsg.Ins.CallNoticeMsg("购买材料", buyCount, tmpItem.priceInDiamond * buyCount, string.Empty, string.Empty, string.Empty, buyOre);
            }
        }
    }

    /// <summary>
    /// 购买材料 确认回调
    /// </summary>
    void buyOre(bool IsConfirm)
    {
        if (IsConfirm)
        {
            // Without enough diamonds only a notice is shown and nothing is requested.
            if (dotaClient.Ins.theMe.diamond >= ShopSys.Ins.get_buy_jnd_price())
            {
                // The callback is set before the request so that, once the purchase completes,
                // SetNeedMaterial recounts owned items and updates canAfford and the button text.
                ShopSys.Ins.buy_ore_cb = new ShopSys.ore_cb(() =>
                {
                    SetNeedMaterial();
                });
                ShopSys.Ins.ask_buy_ore(buyId, buyCount);
            }
            else
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT21", 0);
            }
        }
    }

    protected override void OnRFCHandler(BaseItem fromItem, string type, object parameters)
    {
        switch (type)
        {
            case "Show":
                mEquipment = parameters as Equipment;
                GetEquipmentInfo();
                ScaleIn();
                break;
        }
    }

    void GetEquipmentInfo()
    {
        SetIcon(1);
        SetIcon(2);
        SetPropertyChange();
        SetGrowRate();
        SetNeedMaterial();
    }

    /// <summary>
    /// 设置升星需要材料
    /// </summary>
    void SetNeedMaterial()
    {
        // At maximum star nothing is redrawn, so the previous material text, canAfford and button
        // title remain.
        if (mEquipment.equipBase.IsMaxStar())
        {
            return;
        }

        NormalEquipMaterial tmp = mEquipment.equipBase.GetUpStarMaterial();
        itemResourcesData tmpMaterial = itemDataDB.Ins.getItemResource(tmp.MaterialId);
        MyTools.Tools.FindChild("Label_Name_Hero0", NeedItem).GetComponent<UILabel>().text = tmpMaterial.name;
        GameObject tmpGO = MyTools.Tools.FindChild("InventoryItem0", NeedItem).gameObject;
        tmpGO.SetActive(true);
        tmpGO.GetComponent<InventoryItemEvent>().SetEqupItem(tmpMaterial.icon_atlas, tmpMaterial.icon_spriteName);
        tmpGO.GetComponent<InventoryItemEvent>().SetSkinQuality(tmpMaterial.quality);

        // Shows owned over required, for example "2/5".
        MyTools.Tools.FindChild("Label_Number", NeedItem).GetComponent<UILabel>().text = dotaClient.Ins.theMe.ask_item_count_by_id(tmp.MaterialId) + "/" + tmp.Count;

        lgUIButtonExpand tmpButton = BT_UpStar.GetComponent<lgUIButtonExpand>();
        if (dotaClient.Ins.theMe.ask_item_count_by_id(tmp.MaterialId) < tmp.Count) //材料不够
        {
            canAfford = false;
            tmpButton.ButtonName.text = "购买";
            buyId = tmp.MaterialId;
            // The shortfall: needing 5 while owning 2 stores 3.
            buyCount = tmp.Count - dotaClient.Ins.theMe.ask_item_count_by_id(tmp.MaterialId);
        }
        else //材料足够
        {
            tmpButton.ButtonName.text = "升级";
            canAfford = true;
        }
    }

    /// <summary>
    /// 设置装备升星成长率
    /// </summary>
    void SetGrowRate()
    {
        // Growth factors are shown as percentages; 0.15 becomes "15%".
        Lab_Lnum.text = (mEquipment.equipBase.StarMofy() * 100).ToString() + "%";
        Lab_Rnum.text = (mEquipment.equipBase.NextStarMofy() * 100).ToString() + "%";
    }

    void SetIcon(int side)
    {
        GameObject icon;
        if (side == 1)
        {
            if (LeftIcon == null)
            {
                LeftIcon = NGUITools.AddChild(LHeadpic, AssetWarehouse.Ins.EquipmentIcon);
            }
            icon = LeftIcon;
        }
        else if (side == 2)
        {
            if (RightIcon == null)
            {
                RightIcon = NGUITools.AddChild(RHeadpic, AssetWarehouse.Ins.EquipmentIcon);
            }
            icon = RightIcon;
        }
        else
        {
            icon = new GameObject();
        }
        
        InventoryItemEvent item = icon.GetComponent<InventoryItemEvent>();
        item.SetEqupItem(mEquipment.equipBase.Edate.icon_atlas,mEquipment.equipBase.Edate.icon_spriteName);
        item.SetSkinQuality(mEquipment.equipBase.quality);

        MyTools.Tools.FindChild("Star", icon.transform).gameObject.SetActive(true);
        GameObject[] tmpobj = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            tmpobj[i] = MyTools.Tools.FindChild("IMG_Star" + i, icon.transform).gameObject;
            tmpobj[i].SetActive(false);
        }

        // The left icon shows the current star count and the right icon one more; Star 2 lights
        // three sprites on the right.
        if (side == 1)
        {
            for (int i = 0; i < 5; i++)
            {
                if (i < mEquipment.equipBase.Star)
                {
                    tmpobj[i].SetActive(true);
                }
                else
                {
                    tmpobj[i].SetActive(false);
                }
            }
        }
        else if (side == 2)
        {
            for (int i = 0; i < 5; i++)
            {
                if (i < mEquipment.equipBase.Star + 1)
                {
                    tmpobj[i].SetActive(true);
                }
                else
                {
                    tmpobj[i].SetActive(false);
                }
            }
        }
    }

    void SetPropertyChange()
    {
        // At maximum star the method returns before touching the rows.
        if (mEquipment.equipBase.IsMaxStar())
        {
            return;
        }

        for (int i = 0; i < mPropertyChanges.Count; i++)
        {
            mPropertyChanges[i].SetActive(false);
        }

        List<NormalEquipProp> tmp1 = mEquipment.equipBase.list_prop_equip;
        // The right-hand values come from the equipment at the next star rank.
        List<NormalEquipProp> tmp2 = mEquipment.equipBase.NextStarEquipBase().list_prop_equip;

        // When the counts differ, an error is logged and every row stays hidden.
        if (tmp1.Count != tmp2.Count)
        {
            Debug.LogError("升级前后属性数量不一致！");
            return;
        }

        //重置
        for (int i = 0; i < mPropertyChanges.Count; i++)
        {
            mPropertyChanges[i].SetActive(false);
        }

        for (int i = 0;i< tmp1.Count; i++)
        {
            MyTools.Tools.FindChild("Lab_tit", mPropertyChanges[i].transform).GetComponent<UILabel>().text = strSkillDefine.des_effect_impact_type_cn[(int)mEquipment.equipBase.list_prop_equip[i].prop_id];
            MyTools.Tools.FindChild("Lab_Lnum", mPropertyChanges[i].transform).GetComponent<UILabel>().text = tmp1[i].real_value.ToString();
            MyTools.Tools.FindChild("Lab_Rnum", mPropertyChanges[i].transform).GetComponent<UILabel>().text = tmp2[i].real_value.ToString();
            mPropertyChanges[i].SetActive(true);

            // Odd rows hide their BG_Line to alternate the backgrounds.
            if (i % 2 == 1)//取消背景
            {
                MyTools.Tools.FindChild("BG_Line", mPropertyChanges[i].transform).gameObject.SetActive(false);
            }
        }
        PropertyGrid.GetComponent<UIGrid>().Reposition();
    }

}
