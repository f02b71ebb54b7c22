/*
 * Captain-selection panel. On the first OpenUI it builds five slots in a row, then every UpdataUI
 * fills them: slot 0 gets the player's own role and later slots get the combat hero list. Unused
 * slots are cleared. A slot's button calls SetThisCaption, which asks teamMgr to set the captain
 * and refreshes through CB_ask_set_captain on success. Head cards are tracked in HeadList and
 * destroyed on every refresh. Closing goes through UIIndexPanelLogic and notifies the owning
 * UIDungeonMag once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class lgSetCaptionUiMag : MonoBehaviour
{
    /// <summary>
    /// Guards IniSome, so the click wiring and slots are built only once.
    /// </summary>
    private bool hasIni = false;
    public GameObject OneRolePrab;
    public UIGrid showitemroot;
    public GameObject HeadInfoPrefb;
    public UIButtonMessage CloseBt;
    /// <summary>
    /// Slots are indexed directly by combat-list position, so at most five combat entries can be
    /// shown.
    /// </summary>
    int showroleNum = 5;
    List<lgInfoItem> showitemlist = new List<lgInfoItem>();
    public UITweener UITweenerCS;
    public UIDungeonMag thisMag;
    List<GameObject> HeadList = new List<GameObject>();
    public string emptyAtlas = string.Empty;
    public string emptySpriteName = string.Empty;
    List<normalRoleBase> HeroCombatList = new List<normalRoleBase>();

    void IniSome()
    {
        hasIni = true;

        // A click on the panel's own object also closes it.
        gameObject.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        gameObject.GetComponent<UIButtonMessage>().functionName = "CloseUI";
        gameObject.GetComponent<UIButtonMessage>().target = gameObject;

        if (CloseBt != null)
        {
            CloseBt.target = gameObject;
            CloseBt.functionName = "CloseUI";
            CloseBt.trigger = UIButtonMessage.Trigger.OnClick;
        }
        
        #region 滚动子物体的生成
        for (int i = 0; i < showroleNum; i++)
        {
            if (OneRolePrab != null)
            {
                GameObject itemroot = Instantiate(OneRolePrab) as GameObject;
                itemroot.transform.parent = showitemroot.transform;
                itemroot.transform.localScale = OneRolePrab.transform.localScale;
                Vector3 temppos = OneRolePrab.transform.localPosition;
                // Slots are spaced by the grid's cell width. With a cellWidth of 120, slot 3 sits
                // at x = 360, taking y and z from the prefab.
                temppos.x = showitemroot.cellWidth * i;
                itemroot.transform.localPosition = temppos;

                lgInfoItem thisitem = itemroot.GetComponent<lgInfoItem>();
                showitemlist.Add(thisitem);
                thisitem.SetItemPosId(i);

                // Names are unique per slot, for example the prefab name followed by "3".
                itemroot.name = OneRolePrab.name + i.ToString();
            }
        }
        #endregion
    }
    
    public void OpenUI()
    {
        if (!hasIni)
        {
            IniSome();
        }
        if (UITweenerCS != null)
        {
            // Drops any earlier close callback, so the end of the opening animation doesn't hide
            // the panel.
            UITweenerCS.onFinished = null;
            UITweenerCS.Play(true);
            UITweenerCS.Reset();
        }

        UpdataUI();
    }
    public void CloseUI()
    {
        SoundMag.Ins.Play("EUI29", false, PlayType.PT_Effect);
        UIIndexPanelLogic.Ins.ClosePanelCallBack(UITweenerCS, new UITweener.OnFinished(ClosePanelCallback));
    }
    void ClosePanelCallback(UITweener tween)
    {
        gameObject.SetActive(false);
        // The owner is notified once and then forgotten; a later close notifies no one unless
        // thisMag is set again.
        if (thisMag != null)
        {
            thisMag.CB_CloseCaptionUI();
            thisMag = null;
        }
    }
    
    public void UpdataUI()
    {

        // SetInfo creates new head cards on every call, so the old ones must be destroyed first.
        ClearHeadInfoList();

        // Slot 0 always shows theMe. The loop below starts at 1, so entry 0 of the combat list
        // isn't drawn.
        SetInfo(dotaClient.Ins.theMe, showitemlist[0]);
        showitemlist[0].SetMaskPanelShow(false);
        HeroCombatList = lgHeroDefine.inst.GetHeroCombatList();
        if (HeroCombatList != null && HeroCombatList.Count > 0)
        {
            for (int i = 1; i < HeroCombatList.Count; i++)
            {
                SetInfo(HeroCombatList[i], showitemlist[i]);
                // Slots at or beyond max_fight_baby get the mask. With a maximum of 3, slots 1 and
                // 2 stay clear and slots 3 and 4 are masked.
                if (i < babyPackMgr.Ins.max_fight_baby)
                {
                    showitemlist[i].SetMaskPanelShow(false);
                }
                else
                {
                    showitemlist[i].SetMaskPanelShow(true);
                }
            }
        }
        // Clears every slot past the filled ones. With 3 heroes, slots 3 and 4 are cleared; with a
        // null or empty list, slots 1 to 4 are.
        int filledCount = (HeroCombatList != null && HeroCombatList.Count > 0) ? HeroCombatList.Count : 1;
        for (int i = filledCount; i < showitemlist.Count; i++)
        {
            SetInfo(null, showitemlist[i]);
        }
    }

    /// <summary>
    /// A role gets a head card under the slot's HeadPic child, with its collider off so the card
    /// takes no clicks, plus its real id and colored name. A null role gets id -1 and empty
    /// visuals.
    /// </summary>
    void SetInfo(normalRoleBase thisrole, lgInfoItem thisitem)
    {
        if (thisrole != null)
        {
            GameObject HeadInfoPrefabobj = Instantiate(HeadInfoPrefb) as GameObject;
            HeadInfoPrefabobj.transform.parent = thisitem.gameObject.transform.FindChild("Icon_SetLeader/HeadPic");
            HeadInfoPrefabobj.transform.localPosition = Vector3.zero;
            HeadInfoPrefabobj.transform.localScale = Vector3.one;
            if (HeadInfoPrefabobj.GetComponent<BoxCollider>() != null)
            { HeadInfoPrefabobj.GetComponent<BoxCollider>().enabled = false; }

            HeadInfoPrefabobj.GetComponent<lgHeroCardMag>().InitTouxiang(thisrole, true, true);
            HeadList.Add(HeadInfoPrefabobj);

            thisitem.SetItemId(thisrole.prop.real_id);

            string cap = "Lv.";
            string name = thisrole.NickName;
            string lvl_str = cap + thisrole.lvl.ToString();
            // The color array is indexed by quality - 1, so quality must be at least 1 and within
            // the array.
            thisitem.SetShow( UIStringMag.inst.UI_QualityFrontColor[thisrole.prop.quality - 1]+ name +  UIStringMag.inst.UI_ColorEnd, lvl_str);
            
            string atlasName = equipDefine.HeroQuality_Head_Edge[0];
            string spriteName = equipDefine.HeroQuality_Head_Edge[thisrole.prop.quality];

            atlasName = thisrole.prop.icon_atlas;
            spriteName = thisrole.prop.icon_spriteName;
            atlasName = equipDefine.HeroQuality_Head_Bottom[0];
            spriteName = equipDefine.HeroQuality_Head_Bottom[thisrole.prop.quality];
            
            //点击头像的按钮
            thisitem.SetUseItemButtonCallBack(gameObject, "SetThisCaption");

            // The current captain gets ItemButton2; every other role gets ItemButton.
            if (!thisrole.isCaptain)
            {
                thisitem.ItemButton.SetActive(true);
                thisitem.ItemButton2.SetActive(false);
            }
            else
            {
                thisitem.ItemButton.SetActive(false);
                thisitem.ItemButton2.SetActive(true);
            }
        }
        else
        {

            thisitem.SetItemId(-1);
            thisitem.SetShowIconActive(false);
            thisitem.SetShowIcon3Active(false);
            // The placeholder icon is set only when both the atlas and the sprite name are
            // configured.
            if (emptyAtlas != string.Empty && emptySpriteName != string.Empty)
            {
                thisitem.SetShowIcon2(emptyAtlas, emptySpriteName);
            }
            thisitem.SetShow(string.Empty, true);

            thisitem.ItemButton.SetActive(false);
            thisitem.ItemButton2.SetActive(false);
        }
    }

    /// <summary>
    /// Reads the slot index from ids[1], so the array needs at least two entries. Index 0, or any
    /// index past the combat list, falls back to theMe.
    /// </summary>
    public void SetThisCaption(int[] ids)
    {
        int index = ids[1];
        showitemlist[index].setItemCanUse(true, 1);
        normalRoleBase thishero = dotaClient.Ins.theMe;
        if (index > 0 && index < HeroCombatList.Count)
        { thishero = HeroCombatList[index]; }

        if (thishero != null)
        {
            teamMgr.Ins.CB_obj = gameObject;
            teamMgr.Ins.CB_fun = "CB_ask_set_captain";
            teamMgr.Ins.ask_set_captain(thishero);
        }
    }
    public void CB_ask_set_captain(int succ)
    {
        // Clears the shared teamMgr callback first. Only a result of 0 shows the notice and
        // redraws the slots; any other value does nothing.
        teamMgr.Ins.CB_obj = null;
        teamMgr.Ins.CB_fun = string.Empty;
        if (succ == 0)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT106", 0);
            UpdataUI();
        }
    }

    /// <summary>
    /// Each card is detached before its deferred Destroy, so it leaves the slot at once.
    /// </summary>
    private void ClearHeadInfoList()
    {
        for (int i = 0; i < HeadList.Count; i++)
        {
            HeadList[i].transform.parent = null;
            Destroy(HeadList[i]);
            HeadList[i] = null;
        }
        HeadList.Clear();
    }
}
