/*
 * Drives an equipment upgrade panel: given a record through SetEquipData, it lists the materials
 * the next level needs with owned and required counts, lists each property with its next-level
 * value, and shows either a current/next pair or a single final slot once the level limit is
 * reached. ShowUpgradePanel opens the panel and builds both lists. The button with id 0 reaches
 * CallFunc, which refetches the record, requests the upgrade and rebuilds the lists; id 1 closes
 * the panel and clears the materials. Each ShowMaterial call recomputes bCanUpgrade, which gates
 * the next upgrade request, and created rows are tracked in two lists so they can be destroyed
 * before each rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipUpgrade : MonoBehaviour
{
    public GameObject UpgradePanel;
    public GameObject CurrentEquip;
    public UISprite EquipBG;
    public UISprite EquipFG;
    public UISprite EquipIMG;
    public UILabel EquipLevel;
    public GameObject NextEquip;
    public UISprite EquipNextBG;
    public UISprite EquipNextFG;
    public UISprite EquipNextIMG;
    public UILabel EquipNextLevel;
    public GameObject FinalEquip;
    public UISprite EquipFinalBG;
    public UISprite EquipFinalFG;
    public UISprite EquipFinalIMG;
    public UILabel EquipFinalLevel;
    public UISprite Arrow;
    public GameObject EquipUpgradeButton;
    public GameObject EquipClose;
    public GameObject MaterialRoot;
    public GameObject MaterialPrefab;
    public UIGrid DetailRoot;
    public GameObject DetailPrefab;

    /// <summary>
    /// Material rows created by ShowMaterial. ShowMaterial only appends and ClearMaterial destroys
    /// and empties them, so a rebuild must clear first.
    /// </summary>
    List<GameObject> lsMaterial = new List<GameObject>();
    godEquipBase EquipData;
    /// <summary>
    /// Requirements for the next level, refreshed by each ShowMaterial call.
    /// </summary>
    List<god_equip_up_need> lsUpdataNeed;
    /// <summary>
    /// Property rows created by UpdateDetail and destroyed by ClearDetail.
    /// </summary>
    List<GameObject> lsItemProp = new List<GameObject>();

    /// <summary>
    /// Reset to true at the start of each ShowMaterial call and set false there by any requirement
    /// above the owned count, so it reflects the last material list built.
    /// </summary>
    bool bCanUpgrade = true;

    /// <summary>
    /// Set by UpdateDetail right before it calls FlashLevel, which applies the levels once and
    /// clears it again.
    /// </summary>
    bool bFlashLevel = false;
    int nCurrentLevel = 0;
    int nNextLevel = 0;
    /// <summary>
    /// nFinalLevel of -1 marks a level below the limit. Otherwise it holds the level shown in the
    /// final slot, and the other two are 0.
    /// </summary>
    int nFinalLevel = 0;

    /// <summary>
    /// Latest instance: set in Awake and again in Start, and cleared in OnDestroy, so Ins is null
    /// once the panel is destroyed.
    /// </summary>
    static EquipUpgrade _ins = null;
    public static EquipUpgrade Ins
    {
        get { return _ins; }
    }
    public void OnDestroy()
    {
        lsMaterial.Clear();
        lsItemProp.Clear();
        _ins = null;
    }


    void Awake()
    {
        _ins = this;
    }
    // Use this for initialization
    void Start()
    {
        _ins = this;
        // Ids 0 and 1 match CallFunc's upgrade and close branches; each added component holds a
        // back reference to this panel.
        btEquipUpgradeEvent tmp_component = EquipUpgradeButton.AddComponent<btEquipUpgradeEvent>();
        tmp_component.nClickId = 0;
        tmp_component.EquipUpgradeLogic = this;

        btEquipUpgradeEvent tmp_component1 = EquipClose.AddComponent<btEquipUpgradeEvent>();
        tmp_component1.nClickId = 1;
        tmp_component1.EquipUpgradeLogic = this;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 刷新装备成长面板
    /// </summary>
    void FlashLevel(int nCurrent, int nNext, int nFinal)
    {
        // Runs only while the flag is set, so repeated calls without a new UpdateDetail do
        // nothing.
        if (bFlashLevel)
        {
            //为正常等级
            if (nFinal < 0)
            {
                // Below the limit both pair labels are set; a level of 0 hides a label instead of
                // showing +0.
                this.SetCurrnetEquipLevel(nCurrent);
                this.SetNextEquipLevel(nNext);
            }
            //为满级
            else
            {
                // At the limit only the final label is set; UpdateDetail or CallFunc hide the
                // current and next slots themselves.
                this.SetFinalEquipLevel(nFinal);

            }

            bFlashLevel = false;
        }
    }
    /// <summary>
    /// 显示面板
    /// </summary>
    public void ShowUpgradePanel()
    {
        // EquipData must already be set by SetEquipData, because it is read below.
        UpgradePanel.SetActive(true);
        UpgradePanel.GetComponent<TweenScale>().Play(true);

        // Below the limit the material list is built; at the limit leftover rows are removed and
        // none are built. Because ShowMaterial appends, rows from an earlier opening must already
        // have been cleared, which HideUpgradePanel does.
        if (EquipData.lvl < EquipData.dataRef.lvl_limit)
        {
            //显示当前装备等级升级所需材料列表
            ShowMaterial();

            //更新装备ui效果
            UpdateDetail(EquipData);
        }
        else
        {
            ClearMaterial();

            //更新装备ui效果
            UpdateDetail(EquipData);
        }
    }
    /// <summary>
    /// 隐藏面板
    /// </summary>
    public void HideUpgradePanel()
    {

        // Resetting the tween before deactivating lets the next ShowUpgradePanel play the scale-in
        // from its start.
        UpgradePanel.GetComponent<TweenScale>().Reset();
        UpgradePanel.SetActive(false);

        ClearMaterial();
    }

    /// <summary>
    /// 回调函数
    /// </summary>
    /// <param name="nClickId">
    ///  0 装备升级
    ///  1 关闭面板 
    /// </param>
    public void CallFunc(int nClickId)
    {
        // The click sound plays for every id, including ids with no branch.
        SoundMag.Ins.Play("DUI2", false, PlayType.PT_Effect);

        //装备升级
        if (nClickId == 0)
        {
            //可升级
            if (bCanUpgrade)
            {
                // Refetches by uuid, so the level check and the request use the stored record
                // instead of the object captured when the panel was opened.
                EquipData = godEquipSys.Ins.getGodEquipByUuid(EquipData.uuid);
                if (EquipData.lvl < EquipData.dataRef.lvl_limit)
                {
                    //请求升级
                    godEquipSys.Ins.ask_upgrade_godEquip(EquipData);

                    //清理完材料
                    this.ClearMaterial();
                    //显示材料面板
                    this.ShowMaterial();
                    //更新装备ui效果
                    this.UpdateDetail(EquipData);

                    Loading.Ins.StartLoading();
                }
                else
                {
                    //隐藏当前等级装备
                    this.HideCurrentEquip();
                    //隐藏下一等级装备
                    this.HideNextEquip();
                    //显示终极等级装备
                    this.ShowFinalEquip();
                    //设置颜色
                    this.SetEquipFinalItemQuailty(EquipData.dataRef.quality);
                    //设置图标
                    this.SetEquipFinalItemIMG(EquipData.dataRef.icon_atlas, EquipData.dataRef.icon_spriteName);

                    //清理完材料
                    this.ClearMaterial();
                    //更新装备ui效果
                    this.UpdateDetail(EquipData);

                    //该装备满级
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT37", 0);
                }
            }
            //不可升级
            else
            {
                // Reached when the last ShowMaterial found a requirement above the owned count; no
                // request is sent.
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT38", 0);
            }
        }

        //关闭界面
        if (nClickId == 1)
        {
            this.HideUpgradePanel();
        }
    }

    /// <summary>
    /// 设置当前等级装备背景颜色
    /// </summary>
    public void SetEquipItemQuailty(int nQuality)
    {
        // Index 0 of each quality table names the atlas and index nQuality names the sprite in it,
        // so nQuality must be valid in both tables. For quality 2 the background uses atlas entry
        // [0] and sprite entry [2]. The Next and Final variants below repeat this for their own
        // sprites.
        string bottom = equipDefine.InventoryQuality_Head_Bottom[0];
        string bottom_sp = equipDefine.InventoryQuality_Head_Bottom[nQuality];

        string edge = equipDefine.InventoryQuality_Head_Edge[0];
        string edge_sp = equipDefine.InventoryQuality_Head_Edge[nQuality];
        EquipBG.atlas = lgAtlasMag.inst.GetThisAtlas(bottom);
        EquipBG.spriteName = bottom_sp;

        EquipFG.atlas = lgAtlasMag.inst.GetThisAtlas(edge);
        EquipFG.spriteName = edge_sp;
    }
    /// <summary>
    /// 设置当前等级装备图片
    /// </summary>
    public void SetEquipItemIMG(string icon_atlas, string icon_spriteName)
    {
        // An empty atlas or sprite name leaves the previous icon in place.
        if (icon_atlas != string.Empty && icon_spriteName != string.Empty)
        {
            EquipIMG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
            EquipIMG.spriteName = icon_spriteName;
        }
    }
    /// <summary>
    /// 设置当前等级
    /// </summary>
    public void SetCurrnetEquipLevel(int nLevel)
    {
        // Level 0 hides the label; any other value shows it with a plus sign, so 3 becomes "+3".
        // The Next and Final setters follow the same rule.
        if (nLevel == 0)
        {
            this.EquipLevel.gameObject.SetActive(false);
        }
        else
        {
            this.EquipLevel.gameObject.SetActive(true);
            EquipLevel.text = "+" + nLevel.ToString();
        }
    }
    /// <summary>
    /// 显示当前等级装备
    /// </summary>
    public void ShowCurrentEquip()
    {
        CurrentEquip.SetActive(true);
    }
    /// <summary>
    /// 隐藏当前等级装备
    /// </summary>
    public void HideCurrentEquip()
    {
        CurrentEquip.SetActive(false);
    }

    //////////////////////////////////////////////////////////////////////////
    //下一等级装备进阶状况显示
    /// <summary>
    /// 设置下一等级装备背景颜色
    /// </summary>
    public void SetEquipNextItemQuailty(int nQuality)
    {
        string bottom = equipDefine.InventoryQuality_Head_Bottom[0];
        string bottom_sp = equipDefine.InventoryQuality_Head_Bottom[nQuality];

        string edge = equipDefine.InventoryQuality_Head_Edge[0];
        string edge_sp = equipDefine.InventoryQuality_Head_Edge[nQuality];
        EquipNextBG.atlas = lgAtlasMag.inst.GetThisAtlas(bottom);
        EquipNextBG.spriteName = bottom_sp;

        EquipNextFG.atlas = lgAtlasMag.inst.GetThisAtlas(edge);
        EquipNextFG.spriteName = edge_sp;
    }
    /// <summary>
    /// 设置下一等级装备图片
    /// </summary>
    public void SetEquipNextItemIMG(string icon_atlas, string icon_spriteName)
    {
        if (icon_atlas != string.Empty && icon_spriteName != string.Empty)
        {
            EquipNextIMG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
            EquipNextIMG.spriteName = icon_spriteName;
        }
    }
    /// <summary>
    /// 设置下一等级
    /// </summary>
    public void SetNextEquipLevel(int nLevel)
    {
        if (nLevel == 0)
        {
            this.EquipNextLevel.gameObject.SetActive(false);
        }
        else
        {
            this.EquipNextLevel.gameObject.SetActive(true);
            EquipNextLevel.text = "+" + nLevel.ToString();
        }
    }
    /// <summary>
    /// 显示下一等级装备
    /// </summary>
    public void ShowNextEquip()
    {
        NextEquip.SetActive(true);
    }
    /// <summary>
    /// 隐藏下一等级装备
    /// </summary>
    public void HideNextEquip()
    {
        NextEquip.SetActive(false);
    }

    //////////////////////////////////////////////////////////////////////////
    //终极等级装备进阶状况显示
    /// <summary>
    /// 设置终极等级装备背景颜色
    /// </summary>
    public void SetEquipFinalItemQuailty(int nQuality)
    {
        string bottom = equipDefine.InventoryQuality_Head_Bottom[0];
        string bottom_sp = equipDefine.InventoryQuality_Head_Bottom[nQuality];

        string edge = equipDefine.InventoryQuality_Head_Edge[0];
        string edge_sp = equipDefine.InventoryQuality_Head_Edge[nQuality];
        EquipFinalBG.atlas = lgAtlasMag.inst.GetThisAtlas(bottom);
        EquipFinalBG.spriteName = bottom_sp;

        EquipFinalFG.atlas = lgAtlasMag.inst.GetThisAtlas(edge);
        EquipFinalFG.spriteName = edge_sp;
    }
    /// <summary>
    /// 设置终极等级装备图片
    /// </summary>
    public void SetEquipFinalItemIMG(string icon_atlas, string icon_spriteName)
    {
        if (icon_atlas != string.Empty && icon_spriteName != string.Empty)
        {
            EquipFinalIMG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
            EquipFinalIMG.spriteName = icon_spriteName;
        }
    }
    /// <summary>
    /// 设置终极等级等级
    /// </summary>
    public void SetFinalEquipLevel(int nLevel)
    {
        if (nLevel == 0)
        {
            this.EquipFinalLevel.gameObject.SetActive(false);
        }
        else
        {
            this.EquipFinalLevel.gameObject.SetActive(true);
            EquipFinalLevel.text = "+" + nLevel.ToString();
        }
    }
    /// <summary>
    /// 显示终极等级装备
    /// </summary>
    public void ShowFinalEquip()
    {
        // The final slot replaces the current-to-next pair, so the arrow between them is hidden;
        // HideFinalEquip shows it again.
        FinalEquip.SetActive(true);
        Arrow.gameObject.SetActive(false);
    }
    /// <summary>
    /// 隐藏终极等级装备
    /// </summary>
    public void HideFinalEquip()
    {
        FinalEquip.SetActive(false);
        Arrow.gameObject.SetActive(true);
    }


    //////////////////////////////////////////////////////////////////////////
    //升级材料
    /// <summary>
    /// 设置装备数据
    /// </summary>
    public void SetEquipData(godEquipBase Data)
    {
        // Must be called before ShowUpgradePanel or CallFunc, which both read EquipData.
        EquipData = Data;
    }
    /// <summary>
    /// 显示装备升级材料
    /// </summary>
    public void ShowMaterial()
    {
        // One entry per material, each carrying need_id and count.
        lsUpdataNeed = EquipData.getLvlUpNeed();

        // Reset here and cleared by any short requirement in the loop.
        bCanUpgrade = true;

        for (int i = 0; i < lsUpdataNeed.Count; i++)
        {
            GameObject go = Instantiate(MaterialPrefab) as GameObject;
            go.transform.parent = MaterialRoot.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            this.lsMaterial.Add(go);

            // The item's resource record supplies the icon, quality and name for this row.
            itemResourcesData itemData = itemDataDB.Ins.getItemResource(lsUpdataNeed[i].need_id);

            go.GetComponent<lgInfoItem>().SetShowIcon(itemData.icon_atlas, itemData.icon_spriteName);
            // Same lookup as SetEquipItemQuailty: index 0 is the atlas, and the item's quality is
            // the sprite index.
            string bottom = equipDefine.InventoryQuality_Head_Bottom[0];
            string bottom_sp = equipDefine.InventoryQuality_Head_Bottom[itemData.quality];

            string edge = equipDefine.InventoryQuality_Head_Edge[0];
            string edge_sp = equipDefine.InventoryQuality_Head_Edge[itemData.quality];

            go.GetComponent<lgInfoItem>().SetShowIcon2(bottom, bottom_sp);
            go.GetComponent<lgInfoItem>().SetShowIcon3(edge, edge_sp);

            go.GetComponent<lgInfoItem>().SetShowIconActive(true);
            go.GetComponent<lgInfoItem>().SetShowIcon2Active(true);
            go.GetComponent<lgInfoItem>().SetShowIcon3Active(true);


            int haveNum = dotaClient.Ins.theMe.ask_item_count_by_id(lsUpdataNeed[i].need_id);

            // When enough is owned, haveNum is clamped to the requirement, so the label never
            // shows more than required. Needing 3 with 7 owned shows 3 / 3; needing 3 with 1 owned
            // shows 1 / 3 and blocks the upgrade.
            if (lsUpdataNeed[i].count > haveNum)
            {
                bCanUpgrade = false;
            }
            else
            {
                haveNum = lsUpdataNeed[i].count;
            }

            // After the clamp this holds exactly when enough is owned, which selects the [6dcc3d]
            // tag; otherwise [e61717] is used. UI_QualityFrontColor is indexed by quality - 1, so
            // item qualities start at 1.
            if (haveNum >= lsUpdataNeed[i].count)
            {
                go.GetComponent<lgInfoItem>().SetShow(UIStringMag.inst.UI_QualityFrontColor[itemData.quality - 1] + itemData.name, "[6dcc3d]" + haveNum.ToString() + " / " + lsUpdataNeed[i].count.ToString(),
                    true);
            }
            else
            {
                go.GetComponent<lgInfoItem>().SetShow(UIStringMag.inst.UI_QualityFrontColor[itemData.quality - 1] + itemData.name, "[e61717]" + haveNum.ToString() + " / " + lsUpdataNeed[i].count.ToString(),
                    true);
            }


        }
        // Asks the grid to lay out the new rows on its next update instead of immediately.
        MaterialRoot.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// 清理装备升级材料
    /// </summary>
    public void ClearMaterial()
    {
        // Rows are hidden and detached before Destroy because Unity destroys objects only at the
        // end of the frame; detaching keeps a grid layout in the same frame from spacing them.
        for (int i = 0; i < lsMaterial.Count; i++)
        {
            lsMaterial[i].SetActive(false);
            lsMaterial[i].transform.parent = null;
            Destroy(lsMaterial[i]);
        }

        lsMaterial.Clear();
    }
    //属性
    /// <summary>
    /// 更新装备界面信息
    /// </summary>
    public void UpdateDetail(godEquipBase Equip)
    {
        // A null equipment leaves rows, levels and slots unchanged.
        if (Equip != null)
        {
            this.ClearDetail();

            List<roleProp> lsEquipProp = Equip.list_prop;
            // Null at the last level; the loop then shows current values instead of next-level
            // ones.
            godEquipBase equipNext = Equip.getNextLvlEquip();
            for (int i = 0; i < lsEquipProp.Count; i++)
            {
                GameObject go = Instantiate(DetailPrefab) as GameObject;
                go.transform.parent = DetailRoot.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                this.lsItemProp.Add(go);
                go.GetComponent<EvolutionLeftMag>().SetTitle(equipDefine.prop_descrip_cn[(int)lsEquipProp[i].prop_id]);
                if (equipNext != null)
                {
                    // Current and next property lists are matched by index, so both must list the
                    // same properties in the same order. The next-level value gets [6dcc3d] when
                    // it rises, [e61717] when it falls and [f2f2f2] when equal: 100 rising to 120
                    // shows 120 with [6dcc3d].
                    if (equipNext.list_prop[i].prop_value > lsEquipProp[i].prop_value)
                    {
                        go.GetComponent<EvolutionLeftMag>().SetValue(equipNext.list_prop[i].prop_value, "[6dcc3d]");
                    }
                    else if (equipNext.list_prop[i].prop_value < lsEquipProp[i].prop_value)
                    {
                        go.GetComponent<EvolutionLeftMag>().SetValue(equipNext.list_prop[i].prop_value, "[e61717]");
                    }
                    else
                    {
                        go.GetComponent<EvolutionLeftMag>().SetValue(equipNext.list_prop[i].prop_value, "[f2f2f2]");
                    }
                }
                else
                {
                    go.GetComponent<EvolutionLeftMag>().SetValue(lsEquipProp[i].prop_value, "[f2f2f2]");
                }
            }
            this.DetailRoot.repositionNow = true;

            // The limit is read from EquipData, not from the Equip argument, so both must describe
            // the same equipment. Below the limit, equipNext supplies the next level.
            if (Equip.lvl < EquipData.dataRef.lvl_limit)
            {
                //公共等级处理
                nCurrentLevel = Equip.lvl;
                nNextLevel = equipNext.lvl;
                // -1 tells FlashLevel to set the current and next labels instead of the final one.
                nFinalLevel = -1;
            }
            else
            {
                //公共等级处理
                nCurrentLevel = 0;
                // At the limit the pair labels get 0, which hides them, and the final slot shows
                // this equipment's quality and icon in place of the pair.
                nNextLevel = 0;
                nFinalLevel = Equip.lvl;

                //隐藏当前等级装备
                this.HideCurrentEquip();
                //隐藏下一等级装备
                this.HideNextEquip();
                //显示终极等级装备
                this.ShowFinalEquip();
                //设置颜色
                this.SetEquipFinalItemQuailty(EquipData.dataRef.quality);
                //设置图标
                this.SetEquipFinalItemIMG(EquipData.dataRef.icon_atlas, EquipData.dataRef.icon_spriteName);

                //清理完材料
                this.ClearMaterial();
            }

            //刷新装备进阶显示
            bFlashLevel = true;
            FlashLevel(nCurrentLevel, nNextLevel, nFinalLevel);
        }
    }
    /// <summary>
    /// 清理信息
    /// </summary>
    public void ClearDetail()
    {
        // Same hide-and-detach step as ClearMaterial, so a grid layout in this frame does not
        // count rows still waiting to be destroyed.
        for (int i = 0; i < lsItemProp.Count; i++)
        {
            lsItemProp[i].SetActive(false);
            lsItemProp[i].transform.parent = null;
            Destroy(lsItemProp[i], 0);
        }

        lsItemProp.Clear();
    }
}
