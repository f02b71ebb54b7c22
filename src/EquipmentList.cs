/*
 * Builds and refreshes a row of equipment slots for the hero that Panel_Equipment currently shows,
 * and routes slot clicks to the chooser or the detail view. UpdateList creates one slot and one
 * notice badge per equip position on its first run. On every run it fills each slot from the
 * hero's NormalEquipList, and it copies a double-handed weapon from slot 0 into a greyed,
 * unclickable slot 1. OnItemClick stores the clicked slot in mClickPosition, which EquipOn later
 * passes to the hero and HideSelectedEffect uses to clear the highlight. The upgrade button shows
 * a priced confirmation first, and only after it is confirmed does UpLvlCallBack snapshot the
 * hero's properties and upgrade all gear.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装备列表
/// </summary>
public class EquipmentList : BaseItem {

    /// <summary>
    /// Slide animation on this object, fetched in Start, so MoveIn and MoveOut rely on Start having
    /// run first.
    /// </summary>
    private TweenPosition tweenPosition;
    /// <summary>
    /// 装备Grid
    /// </summary>
    public GameObject UIGrid;
    /// <summary>
    /// 装备Item
    /// </summary>
    public GameObject EquipmentRight_Item0;

    /// <summary>
    /// 一键升顶
    /// </summary>
    public GameObject BT_Upgrade;


    /// <summary>
    /// 当前孩子信息
    /// </summary>
    normalRoleBase mCurrentBabyInfo;

    /// <summary>
    /// Parallel lists indexed by slot: index i is equip position i + 1 and holds that slot's view
    /// and its notice badge. Both are filled once, by the first UpdateList.
    /// </summary>
    List<Equipment> mEquipmentList = new List<Equipment>();
    List<GameObject> mEquipmentNotice = new List<GameObject>();
    /// <summary>
    /// Index of the selected slot, or -1 when none is selected.
    /// </summary>
    int mClickPosition = -1;

    /// <summary>
    /// Set by EquipOn and read by EquipOnSuccess to decide whether slot 1 must show the
    /// double-handed weapon.
    /// </summary>
    NormalEquipBase lastEquippedInfo; //刚刚装备的

    protected override void Start()
    {
        base.Start();
        tweenPosition = this.GetComponent<TweenPosition>();
        // The template stays hidden; only its clones in the grid are shown.
        EquipmentRight_Item0.SetActive(false);
    }

    public void MoveIn()
    {
        // The data is refreshed before the slide starts, so the panel moves in already showing the
        // current hero.
        UpdateList();
        tweenPosition.Play(true);
    }

    public void MoveOut()
    {
        tweenPosition.Play(false);
    }

    public void Refresh()
    {
        UpdateList();
    }

    void UpdateList()
    {
        // Read again on every call because the panel's hero can change between calls.
        mCurrentBabyInfo = Panel_Equipment.Ins.CurrentBabyInfo;
        if (mCurrentBabyInfo == null)
        {
            Debug.LogError("无法显示英雄装备列表，没有英雄信息！");
            return;
        }

        //初始化装备列表
        if (mEquipmentList.Count == 0)
        {
            // Slots are built only when the list is empty, so later calls only refresh contents.
            // With a MaxNumEquip of 6, six clones are named "1" to "6".
            for (int i = 0; i < NormalEquipSys.Ins.MaxNumEquip; i++)
            {
                GameObject tmpgo = NGUITools.AddChild(UIGrid, EquipmentRight_Item0);
                // The 1-based name is what OnItemClick compares against to find the clicked slot.
                tmpgo.name = (i + 1).ToString();
                tmpgo.SetActive(true);

                Equipment tmpe = Equipment.CreateEquipment(tmpgo, new NormalEquipBase());
                // Registers the icon so that clicking it reaches OnItemClick.
                AddEventListener(tmpe.icon);
                mEquipmentList.Add(tmpe);

                //新增装备提示
                GameObject tmpNoticeObj = NGUITools.AddChild(tmpgo, AssetWarehouse.Ins.Equipment_Notice);
                NoticeNumber tmpNoticeNum = tmpNoticeObj.GetComponent<NoticeNumber>();
                tmpNoticeNum.SetNoticePos(tmpgo, 16);
                tmpNoticeObj.SetActive(false);
                mEquipmentNotice.Add(tmpNoticeObj);
            }
            // Laid out once, after all the clones exist.
            UIGrid.GetComponent<UIGrid>().Reposition();
        }

        //初始化装备内容
        for (int i = 0; i < NormalEquipSys.Ins.MaxNumEquip; i++)
        {
            // A null entry means nothing is worn at position i + 1.
            NormalEquipBase tmpInfo = mCurrentBabyInfo.NormalEquipList[i];

            //远程武器当前开放状态
            if (i == 1)
            {
                // Slot 1's collider is re-enabled at the start of each pass, so an earlier
                // mirrored state does not carry over; the branch below may disable it again.
                BoxCollider tmpBox = mEquipmentList[1].icon.GetComponent<BoxCollider>();
                tmpBox.enabled = true;
            }


			//装备刷新
            if (tmpInfo != null) //已装备
            {
                mEquipmentNotice[i].SetActive(false);
                // The target slot comes from the item's 1-based EquipPosition rather than from i.
                // For example, EquipPosition 3 writes mEquipmentList[2].
                mEquipmentList[tmpInfo.EquipPosition - 1].equipBase = tmpInfo;
                mEquipmentList[tmpInfo.EquipPosition - 1].SetEquipmentInfo();
            }
            else  // 未装备
            {
                //初始化远程武器
                if(i == 1){
                    //双持武器同步
                    if(mEquipmentList[0].equipBase.EquipType == EquipType.doublehandwepon){
                        // Slot 1 is empty and slot 0 holds a double-handed weapon, so slot 1 shows
                        // the same item with the arrow hidden, a greyed icon and quality frame, no
                        // collider and no badge. This depends on slot 0 already having been
                        // processed earlier in this same loop.
                        mEquipmentList[1].equipBase = mEquipmentList[0].equipBase;
                        mEquipmentList[1].SetEquipmentInfo();
                        mEquipmentList[1].UpArrow.SetActive(false);  //不能穿装备
                        UIAtlas atlas = lgAtlasMag.transGrayAtlas(lgAtlasMag.inst.GetThisAtlas(mEquipmentList[0].equipBase.Edate.icon_atlas));
						if(atlas != null){
							mEquipmentList[1].iconInfo.EqupItem.GetComponent<UISprite>().atlas = atlas;
							atlas = lgAtlasMag.transGrayAtlas(mEquipmentList[0].iconInfo.Skin_Quality.atlas);
							mEquipmentList[1].iconInfo.Skin_Quality.atlas = atlas;
						}

                        //点击防备打开装备列表
                        BoxCollider tmpBox = mEquipmentList[1].icon.GetComponent<BoxCollider>();
                        tmpBox.enabled = false;
                        mEquipmentNotice[i].SetActive(false);
                        // Skips the empty-slot reset below, which would otherwise overwrite the
                        // mirrored weapon.
                        continue;
                    }else{
                        BoxCollider tmpBox = mEquipmentList[1].icon.GetComponent<BoxCollider>();
                        tmpBox.enabled = true;
                    }
                }
                // A blank item replaces whatever the slot showed before, for example an item from
                // a previously shown hero.
                mEquipmentList[i].equipBase = new NormalEquipBase(); //刷新成空对象
                mEquipmentList[i].SetEquipmentInfo();

                //没有相应的装备，特殊处理
                if (NormalEquipSys.Ins.OneType_Equip(i + 1, Panel_Equipment.Ins.CurrentBabyInfo.prop.hero_career).Count > 0) //可以装备
                {
                    mEquipmentNotice[i].SetActive(true);
                }
                else
                {
                    mEquipmentNotice[i].SetActive(false);
                }
            }
        }

    }
		
    /// <summary>
    /// 点击item
    /// </summary>
    public override void OnItemClick(GameObject go, string pathInHierarchy)
    {
        SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);
        mCurrentBabyInfo = Panel_Equipment.Ins.CurrentBabyInfo;

        //之前选择的位置
        if (mClickPosition != -1)  
        {
            // The old highlight is cleared before the new slot is looked up.
            mEquipmentList[mClickPosition].iconInfo.Select.SetActive(false);
        }
        mClickPosition = -1;

        //当前选择的位置
        for (int i = 0; i < mEquipmentList.Count; i++)
        {
            // The clicked object's grandparent is expected to be the slot root, whose name is its
            // position.
            if (go.transform.parent.parent.name == mEquipmentList[i].go.name)
            {
                mClickPosition = i;
                break;
            }
        }
        
        // A click that matches no slot, such as BT_Upgrade, leaves -1 and skips the slot handling.
        if (mClickPosition != -1)
        {
            // An empty slot opens the chooser and hides the detail view; a filled slot does the
            // reverse and also highlights itself.
            if (!mEquipmentList[mClickPosition].isEquiped) //未装备
            {
                SendRFC("EquipmentChose", "Show", mEquipmentList[mClickPosition]);
                SendRFC("EquipmentInfo", "Hide", null);
                ////英雄界面移动
                SendRFC2("lgHeroMag","ShowLeft");
            }
            else //已装备
            {
                SendRFC("EquipmentInfo", "Show", mEquipmentList[mClickPosition]);
                SendRFC("EquipmentChose", "Hide", null);
                //英雄界面移动
                SendRFC2("lgHeroMag","HideLeft");
                mEquipmentList[mClickPosition].iconInfo.Select.SetActive(true);
            }
        }

        //一键升顶
        if (go == BT_Upgrade)
        {
			//先判断是否有装备
			for(int i = 0; i < Panel_Equipment.Ins.CurrentBabyInfo.NormalEquipList.Count; i++){
				// The loop stops at the first worn item. If it reaches the last index with every
				// entry null, it shows a notice and returns. With an empty list the loop does not
				// run and the price check follows.
				if(Panel_Equipment.Ins.CurrentBabyInfo.NormalEquipList[i] != null){
					break;
				}
				if(i == Panel_Equipment.Ins.CurrentBabyInfo.NormalEquipList.Count - 1){
					NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NENoNEOneTop,0);
					return;
				}
			}

            int tmpPrice = Panel_Equipment.Ins.CurrentBabyInfo.UpLvlToTopPrice();
            // A price of 0 shows an error notice; any other price is formatted into a confirmation
            // dialog that calls back UpLvlCallBack.
            if (tmpPrice != 0)
            {
                string tmpMsg = string.Format(UIStringMag.inst.UpTopNELvlPrice, tmpPrice);
                NoticeMsg.Ins.CallNoticeMsg(tmpMsg, UpLvlCallBack);
            }
            else
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NEOneError, 0);
            }
        }
    }

    /// <summary>
    /// 一键升顶 确认回调
    /// </summary>
    /// <param name="IsConfrom"></param>
    void UpLvlCallBack(bool IsConfrom)
    {
        if (IsConfrom)
        {
            // The properties from before the change are kept in Panel_Equipment before the upgrade
            // alters them.
            Panel_Equipment.Ins.preBabyProperty = Panel_Equipment.Ins.CurrentBabyInfo.prop.clone();
            Panel_Equipment.Ins.CurrentBabyInfo.UpLvlToTop();
        }
    }

    protected override void OnRFCHandler(BaseItem fromItem, string type, object parameters)
    {
        //来自装备详细信息的远程调用
        if (fromItem is EquipmentInfo)
        {
            // Only "RemoveEquipment" from EquipmentInfo is handled; other senders and types are
            // ignored.
            switch (type)
            {
                case "RemoveEquipment":
                    Debug.Log("RemoveEquipment");
                    Equipment tmpEquipment = parameters as Equipment;
                    //卸下装备可能影响属性
                    Panel_Equipment.Ins.preBabyProperty = Panel_Equipment.Ins.CurrentBabyInfo.prop.clone();
                    // Uses mCurrentBabyInfo as last set by UpdateList or OnItemClick.
                    mCurrentBabyInfo.OffNormalEquip_Baby(tmpEquipment.equipBase);

                    //隐藏选中特效
                    HideSelectedEffect();
                    break;
            }
        }
    }

    //隐藏选中特效
    public void HideSelectedEffect()
    {
        if (mClickPosition != -1)
        {
            mEquipmentList[mClickPosition].iconInfo.Select.SetActive(false);
        }
    }

	/// <summary>
	/// 装备一件装备
	/// </summary>
	[RFC]
    public void EquipOn(NormalEquipBase equipBase)
    {
        lastEquippedInfo = equipBase;
        // The item goes into the slot selected by the last OnItemClick.
        Panel_Equipment.Ins.CurrentBabyInfo.OnNormalEquip_Baby(equipBase, mClickPosition);
    }

    //装备穿戴成功 切换左右武器开启状态 刷新武器
    public void EquipOnSuccess()
    {
        // A double-handed weapon is also shown greyed and unclickable in slot 1; any other item
        // re-opens slot 1 for clicks.
        if (lastEquippedInfo.EquipType == EquipType.doublehandwepon)
        {
            mEquipmentList[1].equipBase = lastEquippedInfo;

            mEquipmentList[1].SetEquipmentInfo();
            UIAtlas atlas = lgAtlasMag.transGrayAtlas(lgAtlasMag.inst.GetThisAtlas(lastEquippedInfo.Edate.icon_atlas));
            if(atlas != null){
                mEquipmentList[1].iconInfo.EqupItem.GetComponent<UISprite>().atlas = atlas;
            }

            BoxCollider tmpBox = mEquipmentList[1].icon.GetComponent<BoxCollider>();
            tmpBox.enabled = false;
        }
        else
        {
            BoxCollider tmpBox = mEquipmentList[1].icon.GetComponent<BoxCollider>();
            tmpBox.enabled = true;
        }
    }

}
