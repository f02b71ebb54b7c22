/*
 * Shows a single detail popup for an item, equipment or hero, reached through the lazily created
 * Ins. Each open_window overload builds quality frame names, icon, title, description, coin value
 * and level from its data type. It then instantiates UIIndexPanelLogic.Ins.Pop_Panel and hands
 * these values to UIOnPressPopPanel through CreateAtlas and then SetDescrip. Pop_PanelCreated
 * holds the one live popup: while it exists, any open_window call only reactivates it and ignores
 * the new data. close_window destroys it so the next call builds afresh.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 弹框类
/// </summary>
public class PopWindow
{
    //弹出框
    public GameObject Pop_PanelCreated;

    //单例
    private static PopWindow _ins = null;
    /// <summary>
    /// Created on first access; the same instance is returned afterwards.
    /// </summary>
    public static PopWindow Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new PopWindow();
            }
            return _ins;
        }
    }

    //打开弹窗
    public void open_window(GameObject parent, itemData data, bool Issetoffer, UIOnPressPopPanel.DisplayPosition _position)
    {
        // Frame names come from index 0 for the header and from data.quality for the body, so
        // quality must be a valid index in both tables.
        if (Pop_PanelCreated == null)
        {
            string Head_Bottom = equipDefine.InventoryQuality_Head_Bottom[0];
            string Bottom = equipDefine.InventoryQuality_Head_Bottom[data.quality];
            string Head_Edge = equipDefine.InventoryQuality_Head_Edge[0];
            string Edge = equipDefine.InventoryQuality_Head_Edge[data.quality];

            string Atlas = data.icon_atlas;
            string Icon = data.icon_spriteName;
            string Title = data.name;
            string Descrip = string.Empty;

            int EquipNeedCoin = 0;

            int EquipCurrentLvl = 0;

            // Equipment gets its upgrade coin for base_lvl and one "name: value" line per
            // property. Lines are joined by "\n\r" and the job type follows the last one; with
            // props A and B that is "A: a\n\rB: b\n\r" followed by the job type. With no
            // properties the description stays empty and no job type is added.
            if (data is NormalEquipDate)
            {
                NormalEquipDate tempTypeData = data as NormalEquipDate;
                EquipNeedCoin = NormalEquipSys.Ins.GetUplvlCoin(tempTypeData.base_lvl);
                EquipCurrentLvl = tempTypeData.base_lvl;
                for (int i = 0; i < tempTypeData.list_prop.Count; i++)
                {
                    if (i == tempTypeData.list_prop.Count - 1)
                    {
                        Descrip += equipDefine.prop_descrip_cn[(int)(tempTypeData.list_prop[i].prop_id)] + ": " + UIInventoryMag.Ins.SetValue((int)(tempTypeData.list_prop[i].prop_id), tempTypeData.list_prop[i].baseValue) + "\n\r" + tempTypeData.GetJobType();
                    }
                    else
                    {
                        Descrip += equipDefine.prop_descrip_cn[(int)(tempTypeData.list_prop[i].prop_id)] + ": " + UIInventoryMag.Ins.SetValue((int)(tempTypeData.list_prop[i].prop_id), tempTypeData.list_prop[i].baseValue) + "\n\r";
                    }

                }
            }
            else
            {
                // Other items show their plain price and description at level 0.
                EquipNeedCoin = data.price;
                EquipCurrentLvl = 0;
                Descrip = data.describe;
            }
            // A fresh copy of the shared prefab is made for each opening and is not parented here.
            Pop_PanelCreated = GameObject.Instantiate(UIIndexPanelLogic.Ins.Pop_Panel) as GameObject;


            Pop_PanelCreated.GetComponent<UIOnPressPopPanel>().CreateAtlas(Head_Bottom, Bottom, Head_Edge, Edge, Atlas, Icon);
            // Only equipment passes an equipment type. This overload passes false instead of
            // Issetoffer and uses the caller's position. The other overloads pass Issetoffer and a
            // fixed position.
            if (data is NormalEquipDate)
            {
                NormalEquipDate tempTypeData = data as NormalEquipDate;
                Pop_PanelCreated.GetComponent<UIOnPressPopPanel>().SetDescrip(parent, Title, Descrip, tempTypeData.GetEquipType(), EquipNeedCoin, EquipCurrentLvl, false, _position);
            }
            else
            {
                Pop_PanelCreated.GetComponent<UIOnPressPopPanel>().SetDescrip(parent, Title, Descrip, string.Empty, EquipNeedCoin, EquipCurrentLvl, false, _position);
            }
        }
        // Reached whether the popup was just built or already existed. In the second case it is
        // shown again unchanged.
        if (Pop_PanelCreated != null)
        {
            Pop_PanelCreated.SetActive(true);
        }
    }

    public void open_window(GameObject parent, itemResourcesData data, bool Issetoffer)
    {
        if (Pop_PanelCreated == null)
        {
            string Head_Bottom = string.Empty;
            string Bottom = string.Empty;
            string Head_Edge = string.Empty;
            string Edge = string.Empty;

            // Type 5 takes its frames from the soul quality tables; every other type uses the
            // inventory tables.
            if (data.type == 5)
            {
                Head_Bottom = equipDefine.SoulQuality_Head_Bottom[0];
                Bottom = equipDefine.SoulQuality_Head_Bottom[data.quality];
                Head_Edge = equipDefine.SoulQuality_Head_Edge[0];
                Edge = equipDefine.SoulQuality_Head_Edge[data.quality];
            }
            else
            {
                Head_Bottom = equipDefine.InventoryQuality_Head_Bottom[0];
                Bottom = equipDefine.InventoryQuality_Head_Bottom[data.quality];
                Head_Edge = equipDefine.InventoryQuality_Head_Edge[0];
                Edge = equipDefine.InventoryQuality_Head_Edge[data.quality];
            }

            string Atlas = data.icon_atlas;
            string Icon = data.icon_spriteName;
            string Title = data.name;
            string Descrip = data.describe;
            // Level is always 0 here and the position is fixed to TOP.
            int EquipNeedCoin = data.price;
            int EquipCurrentLvl = 0;

            Pop_PanelCreated = GameObject.Instantiate(UIIndexPanelLogic.Ins.Pop_Panel) as GameObject;

            Pop_PanelCreated.GetComponent<UIOnPressPopPanel>().CreateAtlas(Head_Bottom, Bottom, Head_Edge, Edge, Atlas, Icon);
            Pop_PanelCreated.GetComponent<UIOnPressPopPanel>().SetDescrip(parent, Title, Descrip, string.Empty, EquipNeedCoin, EquipCurrentLvl, Issetoffer, UIOnPressPopPanel.DisplayPosition.TOP);
        }
        if (Pop_PanelCreated != null)
        {
            Pop_PanelCreated.SetActive(true);
        }
    }

    /// <summary>
    /// Quality comes from dataRef, while icon, text and price come from itemRef. Level is the
    /// instance's own lvl.
    /// </summary>
    public void open_window(GameObject parent, godEquipBase data, bool Issetoffer)
    {
        if (Pop_PanelCreated == null)
        {
            string Head_Bottom = equipDefine.InventoryQuality_Head_Bottom[0];
            string Bottom = equipDefine.InventoryQuality_Head_Bottom[data.dataRef.quality];
            string Head_Edge = equipDefine.InventoryQuality_Head_Edge[0];
            string Edge = equipDefine.InventoryQuality_Head_Edge[data.dataRef.quality];

            string Atlas = data.itemRef.icon_atlas;
            string Icon = data.itemRef.icon_spriteName;
            string Title = data.itemRef.name;
            string Descrip = data.itemRef.describe;
            int EquipNeedCoin = data.itemRef.price;
            int EquipCurrentLvl = data.lvl;

            Pop_PanelCreated = GameObject.Instantiate(UIIndexPanelLogic.Ins.Pop_Panel) as GameObject;

            Pop_PanelCreated.GetComponent<UIOnPressPopPanel>().CreateAtlas(Head_Bottom, Bottom, Head_Edge, Edge, Atlas, Icon);
            Pop_PanelCreated.GetComponent<UIOnPressPopPanel>().SetDescrip(parent, Title, Descrip, string.Empty, EquipNeedCoin, EquipCurrentLvl, Issetoffer, UIOnPressPopPanel.DisplayPosition.TOP);
        }
        if (Pop_PanelCreated != null)
        {
            Pop_PanelCreated.SetActive(true);
        }
    }

    /// <summary>
    /// Heroes use the hero quality tables and show no coin value.
    /// </summary>
    public void open_window(GameObject parent, normalRoleBase data, bool Issetoffer)
    {
        if (Pop_PanelCreated == null)
        {
            string Head_Bottom = equipDefine.HeroQuality_Head_Bottom[0];
            string Bottom = equipDefine.HeroQuality_Head_Bottom[data.prop.quality];
            string Head_Edge = equipDefine.HeroQuality_Head_Edge[0];
            string Edge = equipDefine.HeroQuality_Head_Edge[data.prop.quality];

            string Atlas = data.prop.icon_atlas;
            string Icon = data.prop.icon_spriteName;
            string Title = data.prop.Name;
            string Descrip = data.prop.describe;
            int EquipNeedCoin = 0;
            int EquipCurrentLvl = data.lvl;

            Pop_PanelCreated = GameObject.Instantiate(UIIndexPanelLogic.Ins.Pop_Panel) as GameObject;

            Pop_PanelCreated.GetComponent<UIOnPressPopPanel>().CreateAtlas(Head_Bottom, Bottom, Head_Edge, Edge, Atlas, Icon);
            Pop_PanelCreated.GetComponent<UIOnPressPopPanel>().SetDescrip(parent, Title, Descrip, string.Empty, EquipNeedCoin, EquipCurrentLvl, Issetoffer, UIOnPressPopPanel.DisplayPosition.TOP);
        }
        if (Pop_PanelCreated != null)
        {
            Pop_PanelCreated.SetActive(true);
        }
    }

    //装备信息
    public void open_window(GameObject parent, NormalEquipBase data, bool Issetoffer)
    {
        //弹窗对象
        if (Pop_PanelCreated == null)
        {
            // Equipped items show the sell price and each property's real_value rather than base
            // values. The text uses the same "\n\r" joining with the job type after the last line,
            // and the popup opens to the RIGHT.
            string Head_Bottom = equipDefine.InventoryQuality_Head_Bottom[0];
            string Bottom = equipDefine.InventoryQuality_Head_Bottom[data.Edate.quality];
            string Head_Edge = equipDefine.InventoryQuality_Head_Edge[0];
            string Edge = equipDefine.InventoryQuality_Head_Edge[data.Edate.quality];

            string Atlas = data.itemRef.icon_atlas;
            string Icon = data.itemRef.icon_spriteName;
            string Title = data.name;
            string Descrip = string.Empty;

            int EquipNeedCoin = data.GetSellPrice();

            int EquipCurrentLvl = data.lvl;

            List<NormalEquipProp> list = data.list_prop_equip;
            for (int i = 0; i < list.Count; i++)
            {
                if (i == list.Count - 1)
                {
                    Descrip += equipDefine.prop_descrip_cn[(int)(list[i].prop_id)] + ": " + UIInventoryMag.Ins.SetValue((int)(list[i].prop_id), list[i].real_value) + "\n\r" + data.Edate.GetJobType();
                }
                else
                {
                    Descrip += equipDefine.prop_descrip_cn[(int)(list[i].prop_id)] + ": " + UIInventoryMag.Ins.SetValue((int)(list[i].prop_id), list[i].real_value) + "\n\r";
                }
            }

            Pop_PanelCreated = GameObject.Instantiate(UIIndexPanelLogic.Ins.Pop_Panel) as GameObject;


            Pop_PanelCreated.GetComponent<UIOnPressPopPanel>().CreateAtlas(Head_Bottom, Bottom, Head_Edge, Edge, Atlas, Icon);
            Pop_PanelCreated.GetComponent<UIOnPressPopPanel>().SetDescrip(parent, Title, Descrip, data.Edate.GetEquipType(), EquipNeedCoin, EquipCurrentLvl, Issetoffer, UIOnPressPopPanel.DisplayPosition.RIGHT);
        }
        if (Pop_PanelCreated != null)
        {
            Pop_PanelCreated.SetActive(true);
        }
    }

    //关闭弹窗
    public void close_window()
    {
        // Destroying and nulling the popup lets the next open_window build one for new data.
        // Calling this with no popup open does nothing.
        if (Pop_PanelCreated != null)
        {
            GameObject.Destroy(Pop_PanelCreated);
            Pop_PanelCreated = null;
        }
    }
}
