/*
 * Shows the team screen, with the player's own 3D model in slot 0 and combat heroes in later
 * slots. Each slot has an info card whose clicks come back to CB_RoleBT with the slot index.
 * OpenUI sets up the cards and union widgets once, then reloads the combat list, removes old
 * models and card contents, and rebuilds both. It also sets the recharge buttons, the union
 * button's gray state and the momo panel. A slot index means the same slot in HeroCombatList,
 * Role3DFather, Role3DFatherEmpFx, RoleBTCS and RoleLock.
 */
using System.Collections.Generic;
using UnityEngine;

public class lgMainTeamMag : MonoBehaviour
{
    /// <summary>
    /// Creat3DRole places the model for slot i under element i, so this needs at least as many
    /// entries as HeroCombatList.
    /// </summary>
    public GameObject[] Role3DFather; //父物体

    public GameObject[] Role3DFatherFx;//火焰父物体

    /// <summary>
    /// UpdataUIInfo turns slot i's effect on only when that slot's hero is null, and always turns
    /// off slot 0's effect.
    /// </summary>
    public GameObject[] Role3DFatherEmpFx;//火焰父物体

    /// <summary>
    /// Lock overlays, indexed 0 to RoleNum - 1 by close_all_lock and calc_open_lock.
    /// </summary>
    public GameObject[] RoleLock;

    /// <summary>
    /// Card i gets item id i in IniBTCS, and that id comes back as id[0] in CB_RoleBT.
    /// </summary>
    public lgInfoItem[] RoleBTCS;
    /// <summary>
    /// Bounds only the lock loops, so it must not exceed RoleLock.Length.
    /// </summary>
    public int RoleNum = 5;

    /// <summary>
    /// Spawned models: the player's first if created, then heroes in slot order. Null slots and
    /// failed creations add nothing, so a list position need not equal a slot index.
    /// </summary>
    List<GameObject> RoleList = new List<GameObject>(0);    //3d 人物的容器
    /// <summary>
    /// Taken from lgHeroDefine, indexed by slot; a null entry is an empty slot. The hero loops here
    /// start at index 1.
    /// </summary>
    List<normalRoleBase> HeroCombatList = new List<normalRoleBase>();

    UIAtlas CommonUnionAtlas;
    /// <summary>
    /// Gray copy of the union sprite's atlas, built once in IniBTCS and used by CheckOpenUnion when
    /// the level is too low.
    /// </summary>
    UIAtlas GrayUnionAtlas;

    UISprite UnionSprite;

    UILabel UnionLabel;
    string UnionString;

    /// <summary>
    /// Set by IniBTCS so OpenUI runs it only on the first open.
    /// </summary>
    bool hasIniCS = false;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Besides wiring the cards, caches the union label, its localized text, the sprite and both
    /// atlases, which CheckOpenUnion needs to have been set.
    /// </summary>
    void IniBTCS()
    {
        for (int i = 0; i < RoleBTCS.Length; i++)
        {
            RoleBTCS[i].SetItemId(i);
            RoleBTCS[i].SetUseItemButtonCallBack(gameObject, "CB_RoleBT");

            RoleBTCS[i].setItemCanUse(true);
        }

        hasIniCS = true;

        UnionLabel = transform.FindChild("Anchor_TopRight").FindChild("UIGrid").FindChild("4BT_Clan").FindChild("Label_Clan").GetComponent<UILabel>();

        UnionString = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Team11");

        UnionSprite = transform.FindChild("Anchor_TopRight").FindChild("UIGrid").FindChild("4BT_Clan").FindChild("Sprite").GetComponent<UISprite>();

        CommonUnionAtlas = UnionSprite.atlas;
        GrayUnionAtlas = lgAtlasMag.transGrayAtlas(UnionSprite.atlas);

    }

    /// <summary>
    /// id[0] is the clicked slot. Slot 0 opens the player's detail view (state 7). Slots above
    /// max_fight_baby show the unlock level. A filled slot opens that hero's detail view and plays
    /// its voice. An empty open slot is booked and the hero home opens.
    /// </summary>
    public void CB_RoleBT(int[] id)
    {


        if (id[0] == 0)
        {
            // This branch is reached only for slot 0, so Posid is -1 and real_id is the player's
            // own.
            int ThisId = id[0] - 1;

            lgHeroDefine.inst.WriteMark = true;
            lgHeroDefine.inst.OpenByHeroList = false;
            HeroCard_CBMsg msg = new HeroCard_CBMsg();
            msg.Posid = ThisId;
            msg.real_Id = dotaClient.Ins.theMe.prop.real_id;
            msg.thisState = HeroState_.Combat;

            lgHeroDefine.inst.ShowHeroMsg = msg;

            lgHeroMag.Ins.NeedChangePostiton = true;
            UIIndexPanelLogic.Ins.SetCurState(7, true);

        }
        else
        {
            //检查开放数量

            int maxBaby = babyPackMgr.Ins.max_fight_baby;

            // With max_fight_baby 2, slots 3 and 4 take this branch and slot 2 does not;
            // calc_open_lock shows locks on the same slots.
            if (id[0] > maxBaby)
            {
                RoleBTCS[id[0]].setItemCanUse(true);


                Debug.LogError("该位置锁住 不开发");
                // The level that opens this slot fills the tip's format string.
                int LvlNum = dotaClient.Ins.theMe.get_babyOpen_Me_lvl(id[0]);
                string tip  = string.Format(UIStringMag.inst.baby_open_me_lvl, LvlNum);
                NoticeMsg.Ins.CallNoticeMsg1Prefab(tip);
                return;
            }


            int ThisId = id[0];

            // A slot past the end of the fetched list does nothing.
            if (ThisId >= this.HeroCombatList.Count)
            {

                return;
            }

            //是宝宝的话
            if (HeroCombatList[ThisId] != null)
            {

                lgHeroDefine.inst.WriteMark = true;
                lgHeroDefine.inst.OpenByHeroList = false;
                HeroCard_CBMsg msg = new HeroCard_CBMsg();
                msg.Posid = ThisId;
                msg.real_Id = HeroCombatList[ThisId].prop.real_id;
                msg.thisState = HeroState_.Combat;

                lgHeroDefine.inst.ShowHeroMsg = msg;

                lgHeroMag.Ins.NeedChangePostiton = true;
                UIIndexPanelLogic.Ins.SetCurState(7, true);

                //播放WAV
                lgMusicPlayMag.inst.PlayThisBabyMusic(HeroCombatList[ThisId].prop.s_hujiao);

            }
            else//不是宝宝
            {

                //设置将要上阵的位置
                lgHeroListPlanMag.Ins.Book_CombatPosId = ThisId;
                //进入宝宝列表界面
                UIIndexPanelLogic.Ins.OpenFunc(ButtonFuncList_.HeroHome);

            }

        }

    }

    //刷新显示
    public void OpenUI()
    {
        // The card and union setup runs only on the first open.
        if (!hasIniCS)
        {
            IniBTCS();
        }

        Update3DRole();

        // The callback is registered only while none is set; QuitUI resets it to null, so the next
        // open registers again.
        if (ShopSys.Ins.funcSetIsBuy == null)
            ShopSys.Ins.funcSetIsBuy = onSetIsBuy;

        GameObject ButtonFirstRecharge = transform.Find("Anchor_TopLeft/UIGrid/1BT_FirstRecharge").gameObject;
        GameObject ButtonRechargeGem = transform.Find("Anchor_TopLeft/UIGrid/1BT_RechargeGem").gameObject;

        // Same mapping as onSetIsBuy: buyers see the gem recharge button, others see the first
        // recharge button.
        if (ShopSys.Ins.isBuyPlayer)
        {
            ButtonFirstRecharge.SetActive(false);
            ButtonRechargeGem.SetActive(true);
        }
        else
        {
            ButtonFirstRecharge.SetActive(true);
            ButtonRechargeGem.SetActive(false);
        }

        UIIndexPanelLogic.Ins.CheckBaby();

        CheckOpenUnion();

        if (platformSys.Ins.is_momo)
        {
            if (UIMOMOMag.Ins != null)
            {
                UIMOMOMag.Ins.gameObject.SetActive(true);
            }
        }
        else
        {
            if (UIMOMOMag.Ins != null)
            {
                UIMOMOMag.Ins.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called through ShopSys.Ins.funcSetIsBuy; true hides first recharge and shows gem recharge.
    /// </summary>
    public void onSetIsBuy(bool _value)
    {
        GameObject ButtonFirstRecharge = transform.Find("Anchor_TopLeft/UIGrid/1BT_FirstRecharge").gameObject;
        GameObject ButtonRechargeGem = transform.Find("Anchor_TopLeft/UIGrid/1BT_RechargeGem").gameObject;

        if (_value)
        {
            ButtonFirstRecharge.SetActive(false);
            ButtonRechargeGem.SetActive(true);
        }
        else
        {
            ButtonFirstRecharge.SetActive(true);
            ButtonRechargeGem.SetActive(false);
        }
    }

    /// <summary>
    /// Removes models and card contents and hides the panel before sending UIReturnBack to the
    /// caller.
    /// </summary>
    public void ReturnOnClick(GameObject fromObject)
    {
        Clear3DRole();
        ClearUIInfo();
        this.gameObject.SetActive(false);

        fromObject.SendMessage("UIReturnBack");
    }
    //退出
    public void QuitUI()
    {
        Clear3DRole();
        ClearUIInfo();
        this.gameObject.SetActive(false);

        // Clearing the callback here lets the next OpenUI register it again.
        ShopSys.Ins.funcSetIsBuy = null;
        UIChatMag.Ins.QuitUI();
        UIMOMOMag.Ins.SetMomoCloseNoAnimation();
    }

    //刷新 重新生成3d角色
    public void Update3DRole()
    {

        // The list is reloaded before Clear3DRole, so bundle release matches old models against
        // the new list's fbxName values.
        UpdateHeroInfo();

        Clear3DRole();
        ClearUIInfo();

        Creat3DRole();

        UpdataUIInfo();

    }

    //刷新英雄列表
    void UpdateHeroInfo()
    {
        HeroCombatList = lgHeroDefine.inst.GetHeroCombatList();
    }

    /// <summary>
    /// The player's model goes under Role3DFather[0] and heroes from index 1 under their own slots.
    /// A null result from creatrole is left out of RoleList.
    /// </summary>
    void Creat3DRole()
    {

        //自己的
        GameObject TheMeRoleObj = lgAtlasMag.inst.creatrole(dotaClient.Ins.theMe, Role3DFather[0]);

        if (TheMeRoleObj != null)
        {
            RoleList.Add(TheMeRoleObj);
        }

        for (int i = 1; i < HeroCombatList.Count; i++)
        {
            if (HeroCombatList[i] == null)
                continue;

            GameObject obj = lgAtlasMag.inst.creatrole(HeroCombatList[i], Role3DFather[i]);

            if (obj != null)
            {
                RoleList.Add(obj);
            }

        }

    }

    /// <summary>
    /// For each model it sends DestroySelf to the "lbi" child, deactivates and detaches the model,
    /// then releases bundles whose fbxName is in its name. The loop ends at the first null entry.
    /// </summary>
    void Clear3DRole()
    {


        for (int i = 0; i < RoleList.Count && RoleList[i] != null; i++)
        {
            //删除光圈

            RoleList[i].transform.Find("lbi").SendMessage("DestroySelf");

            RoleList[i].SetActive(false);

            RoleList[i].transform.parent = null;

            //资源管理器

            if (RoleList[i].name.Contains(dotaClient.Ins.theMe.prop.fbxName) == true)
            {
                // The player's model is matched first, and continue skips the hero search. A hero
                // model is released once for every hero fbxName its name contains.
                resourceBundleMgr.myInst.removeBundle(dotaClient.Ins.theMe.prop.fbxName, RoleList[i]);
                continue;
            }

            for (int j = 0; j < HeroCombatList.Count; j++)
            {
                if (HeroCombatList[j] != null)
                {
                    if (RoleList[i].name.Contains(HeroCombatList[j].prop.fbxName) == true)
                    {
                        resourceBundleMgr.myInst.removeBundle(HeroCombatList[j].prop.fbxName, RoleList[i]);
                    }

                }

            }

        }


        // Emptied whatever the loop reached.
        RoleList.Clear();
    }

    /// <summary>
    /// Every card ends blank, usable, without mask and with its icon hidden, whatever it showed
    /// before.
    /// </summary>
    void ClearUIInfo()
    {
        for (int i = 0; i < RoleBTCS.Length; i++)
        {
            RoleBTCS[i].SetShow(string.Empty, string.Empty);
            RoleBTCS[i].setItemCanUse(true);
            RoleBTCS[i].SetMaskPanelShow(false);
            RoleBTCS[i].SetShowIconActive(false);
        }
    }

    void close_all_lock()
    {
        for (int i = 0; i < RoleNum; i++)
        {
            RoleLock[i].SetActive(false);
        }
    }
    /// <summary>
    /// With RoleNum 5 and max_fight_baby 2, locks 3 and 4 are shown. With max_fight_baby 4 or more,
    /// none are shown.
    /// </summary>
    void calc_open_lock()
    {
        close_all_lock();

        int maxS = babyPackMgr.Ins.max_fight_baby;

        for (int i = maxS + 1; i < RoleNum; i++)
        {
            RoleLock[i].SetActive(true);
        }
    }

    void UpdataUIInfo()
    {
        calc_open_lock();
        // quality is 1-based, and the color array is 0-based: quality 1 uses element 0.
        int RoleQuality = dotaClient.Ins.theMe.prop.quality - 1;

        string TColor = UIStringMag.inst.UI_QualityFrontColor[RoleQuality];

        // "[-]" ends the quality color; the second text is the level label followed by the level.
        RoleBTCS[0].SetShow(TColor + dotaClient.Ins.theMe.NickName + "[-]", UIStringMag.inst.UI_DU_NeedLv + dotaClient.Ins.theMe.lvl.ToString());
        RoleBTCS[0].setItemCanUse(true);
        RoleBTCS[0].SetMaskPanelShow(false);
        RoleBTCS[0].SetShowIconActive(true);
        RoleBTCS[0].SetStars(dotaClient.Ins.theMe.star, dotaClient.Ins.theMe.lvl);
        Role3DFatherEmpFx[0].SetActive(false);

        // Empty slots only get the empty effect and zero stars, because ClearUIInfo already
        // blanked their text.
        for (int i = 1; i < HeroCombatList.Count; i++)
        {

            if (HeroCombatList[i] == null)
            {

                Role3DFatherEmpFx[i].SetActive(true);

                RoleBTCS[i].SetStars(0, 0);

                continue;
            }

            RoleQuality = HeroCombatList[i].prop.quality - 1;

            TColor = UIStringMag.inst.UI_QualityFrontColor[RoleQuality];
            RoleBTCS[i].SetShow(TColor + HeroCombatList[i].NickName + "[-]", UIStringMag.inst.UI_DU_NeedLv + HeroCombatList[i].lvl.ToString());
            RoleBTCS[i].setItemCanUse(true);
            RoleBTCS[i].SetShowIconActive(true);
            RoleBTCS[i].SetStars(HeroCombatList[i].star, HeroCombatList[i].lvl);

            // Only baby-type heroes get the mask panel; both branches turn off the empty effect.
            if (HeroCombatList[i].prop.role_type == roleType.RT_BABY)
            {
                RoleBTCS[i].SetMaskPanelShow(true);
                Role3DFatherEmpFx[i].SetActive(false);
            }
            else
            {
                RoleBTCS[i].SetMaskPanelShow(false);
                Role3DFatherEmpFx[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Refreshes only card 0's name color, name and level, without rebuilding models.
    /// </summary>
    public void UpdateTheMeName()
    {
        int theMeQualityNow = dotaClient.Ins.theMe.prop.quality - 1;
        string TColorNow = UIStringMag.inst.UI_QualityFrontColor[theMeQualityNow];

        RoleBTCS[0].SetShow(TColorNow + dotaClient.Ins.theMe.NickName + "[-]", UIStringMag.inst.UI_DU_NeedLv + dotaClient.Ins.theMe.lvl.ToString());
    }

    /// <summary>
    /// Example: player level 10 and join_lvl 15 give the gray atlas and a label with a fixed color
    /// prefix. Level 15 or more gives the normal atlas and plain text.
    /// </summary>
    void CheckOpenUnion()
    {

        unionCfg cfg = configDB.Ins.getConfig((int)cfgMainType.CFG_UNION) as unionCfg;

        if (dotaClient.Ins.theMe.lvl >= cfg.join_lvl)
        {
            UnionLabel.text = UnionString;

            UnionSprite.atlas = CommonUnionAtlas;
        }
        else
        {

            UnionLabel.text = "[9c9c9c]" + UnionString;
            UnionSprite.atlas = GrayUnionAtlas;
        }
    }


}
