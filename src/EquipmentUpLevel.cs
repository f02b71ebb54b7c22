/*
 * Shows a pop-up that previews an equipment level-up: the current level on the left icon, the next
 * level on the right, property rows comparing current and next-level values, and the coin cost. A
 * "Show" RFC supplies the Equipment, fills the view through GetEquipmentInfo and scales the pop-up
 * in. The close button scales it out, and TweenFinish deactivates the object once the shrink ends.
 * The level-up button checks hero level and then coins before snapshotting the hero's properties
 * and calling UpEquipLvl. Refresh relabels an already opened pop-up and depends on the icons that
 * a "Show" created.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 装备升级
/// </summary>
public class EquipmentUpLevel : BaseItem {

    public GameObject BT_Close;
    public GameObject BT_LvUp;
    public GameObject LHeadpic;
    public GameObject RHeadpic;
    public UILabel Label_Cost;

    /// <summary>
    /// Scale tween on the child "Panel_Scale"; TweenFinish reacts only to tweens with that name.
    /// </summary>
    TweenScale mTweenScale;
    Equipment mEquipment;
    GameObject LeftIcon;
    GameObject RightIcon;
    GameObject PropertyGrid;

    /// <summary>
    /// A fixed pool of five rows, addressed by property index, so at most five properties can be
    /// displayed.
    /// </summary>
    List<GameObject> mPropertyChanges = new List<GameObject>();

    protected override void Start()
    {
        base.Start();
        mTweenScale = MyTools.Tools.FindChild("Panel_Scale", transform).GetComponent<TweenScale>();
        // Starts hidden with mInScreen false, so the first completed scale-in flips the flag to
        // true.
        gameObject.SetActive(false);
        mInScreen = false;
        PropertyGrid = MyTools.Tools.FindChild("UIGrid", MyTools.Tools.FindChild("Content", transform)).gameObject;

        for (int i = 0; i < 5; i++)
        {
            GameObject go = NGUITools.AddChild(PropertyGrid, AssetWarehouse.Ins.Equipment_PropertyChange);
            go.SetActive(false);
            mPropertyChanges.Add(go);
        }
        PropertyGrid.GetComponent<UIGrid>().Reposition();
    }

    public void ScaleIn()
    {
        // The grid is laid out again before the pop-up becomes visible.
        PropertyGrid.GetComponent<UIGrid>().Reposition();
        gameObject.SetActive(true);
        mTweenScale.Play(true);
    }

    public void ScaleOut()
    {
        mTweenScale.Play(false);
    }

    protected override void OnRFCHandler(BaseItem fromItem, string type, object parameters)
    {
        // Only "Show" is handled. mEquipment must be set before GetEquipmentInfo, because every
        // drawing step reads it.
        switch (type)
        {
            case "Show":
                mEquipment = parameters as Equipment;
                GetEquipmentInfo();
                ScaleIn();
                break;
        }
    }

    public override void OnItemClick(GameObject go, string pathInHierarchy)
    {
        SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);
        if (go == BT_Close)
        {
            ScaleOut();
        }
        else if (go == BT_LvUp)
        {
            //检查是否满足升级要求
            //等级不满足
            if (!mEquipment.equipBase.IsCanLvlUp_Lvl(Panel_Equipment.Ins.CurrentBabyInfo.lvl))
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NELvlLimit,0);
                return;
            }
            //金币不足
            if (!mEquipment.equipBase.IsCanLvlUp_Coin())
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NENoCoin, 0);
                return;
            }

            // The pre-upgrade properties are saved before UpEquipLvl changes them.
            Panel_Equipment.Ins.preBabyProperty = Panel_Equipment.Ins.CurrentBabyInfo.prop.clone();
            Panel_Equipment.Ins.CurrentBabyInfo.UpEquipLvl(mEquipment.equipBase);
        }
    }





    public void Refresh()
    {
        // LeftIcon and RightIcon are created by SetIcon, so this needs an earlier "Show". Only the
        // level labels, rows and cost are updated; stars and sprites are left as they are.
        UILabel Lab_ItemLevel = MyTools.Tools.FindChild("Label_Lv", LeftIcon).GetComponent<UILabel>();
        Lab_ItemLevel.text = "Lv." + mEquipment.equipBase.lvl;
        Lab_ItemLevel = MyTools.Tools.FindChild("Label_Lv", RightIcon).GetComponent<UILabel>();
        Lab_ItemLevel.text = "Lv." + (mEquipment.equipBase.lvl + 1);


        List<NormalEquipProp> tmp1 = mEquipment.equipBase.list_prop_equip; //当前属性
        List<NormalEquipProp> tmp2 = mEquipment.equipBase.NextLvlEquipBase();//下一级属性

        for (int i = 0; i < tmp1.Count; i++)
        {
            // The row title is found by using the property's prop_id, cast to int, as an index
            // into des_effect_impact_type_cn.
            MyTools.Tools.FindChild("Lab_tit", mPropertyChanges[i].transform).GetComponent<UILabel>().text = strSkillDefine.des_effect_impact_type_cn[(int)mEquipment.equipBase.list_prop_equip[i].prop_id];
            MyTools.Tools.FindChild("Lab_Lnum", mPropertyChanges[i].transform).GetComponent<UILabel>().text = tmp1[i].real_value.ToString();
            MyTools.Tools.FindChild("Lab_Rnum", mPropertyChanges[i].transform).GetComponent<UILabel>().text = tmp2[i].real_value.ToString();

            mPropertyChanges[i].SetActive(true);
        }

        Label_Cost.text = UIStringMag.inst.NEUpLevelGoldCost + ": " + mEquipment.equipBase.GetUpLvlPrice();
    }

    protected override void TweenFinish(UITweener tweener)
    {
        if (tweener.gameObject.name == "Panel_Scale")
        {
            // The flag toggles on every finish of the Panel_Scale tween, so scale-in and scale-out
            // must alternate. After a scale-out the flag is false and the object is deactivated.
            mInScreen = !mInScreen;

            if (!mInScreen)
            {
                gameObject.SetActive(false);
            }
        }
    }

    void GetEquipmentInfo()
    {
        SetIcon(1);
        SetIcon(2);
        SetPropertyChange();

        Label_Cost.text = UIStringMag.inst.NEUpLevelGoldCost + ": " + mEquipment.equipBase.GetUpLvlPrice();
    }

    /// <summary>
    /// Side 1 is the current-level icon and side 2 the next-level icon. Each is created under its
    /// holder on first use and then reused.
    /// </summary>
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
        item.SetEqupItem(mEquipment.equipBase.Edate.icon_atlas, mEquipment.equipBase.Edate.icon_spriteName);
        item.SetSkinQuality(mEquipment.equipBase.quality);

        MyTools.Tools.FindChild("Star", icon.transform).gameObject.SetActive(true);
        GameObject[] tmpobj = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            tmpobj[i] = MyTools.Tools.FindChild("IMG_Star" + i, icon.transform).gameObject;
            tmpobj[i].SetActive(false);
        }
        for (int i = 0; i < 5; i++)
        {
            // Lights the first Star sprites out of five; Star 3 activates IMG_Star0 through
            // IMG_Star2.
            if (i < mEquipment.equipBase.Star)
            {
                tmpobj[i].SetActive(true);
            }
            else
            {
                tmpobj[i].SetActive(false);
            }
        }

        UILabel Lab_ItemLevel = MyTools.Tools.FindChild("Label_Lv", icon).GetComponent<UILabel>();
        if (side == 1)
        {
            Lab_ItemLevel.text = "Lv." + mEquipment.equipBase.lvl;
        }
        else if (side == 2)
        {
            // The right label is one level ahead: lvl 4 shows "Lv.5".
            Lab_ItemLevel.text = "Lv." + (mEquipment.equipBase.lvl + 1);
        }
    }

    void SetPropertyChange()
    {
        for (int i = 0; i < mPropertyChanges.Count; i++)
        {
            mPropertyChanges[i].SetActive(false);
        }

        List<NormalEquipProp> tmp1 = mEquipment.equipBase.list_prop_equip; //当前属性
        List<NormalEquipProp> tmp2 = mEquipment.equipBase.NextLvlEquipBase();//下一级属性

        // When the counts differ, an error is logged and every row stays hidden.
        if (tmp1.Count != tmp2.Count)
        {
            Debug.LogError("升级前后属性数量不一致！");
            return;
        }

        for (int i = 0; i < mPropertyChanges.Count; i++)
        {
            mPropertyChanges[i].SetActive(false);
        }

        for (int i = 0; i < tmp1.Count; i++)
        {
            MyTools.Tools.FindChild("Lab_tit", mPropertyChanges[i].transform).GetComponent<UILabel>().text = strSkillDefine.des_effect_impact_type_cn[(int)mEquipment.equipBase.list_prop_equip[i].prop_id];
            MyTools.Tools.FindChild("Lab_Lnum", mPropertyChanges[i].transform).GetComponent<UILabel>().text = tmp1[i].real_value.ToString();
            MyTools.Tools.FindChild("Lab_Rnum", mPropertyChanges[i].transform).GetComponent<UILabel>().text = tmp2[i].real_value.ToString();
            // Odd rows hide their BG_Line, which makes the backgrounds alternate.
            if (i % 2 == 1)//取消背景
            {
                MyTools.Tools.FindChild("BG_Line", mPropertyChanges[i].transform).gameObject.SetActive(false);
            }
            mPropertyChanges[i].SetActive(true);
        }
        // Laid out again because the number of active rows may have changed.
        PropertyGrid.GetComponent<UIGrid>().Reposition();
    }
}
