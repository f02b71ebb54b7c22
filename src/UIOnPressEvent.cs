/*
 * Shows an item tooltip through PopWindow while the widget is held down and closes it on release.
 * One of the SetItem overloads stores the parent object and the data. OnPress then opens the
 * window for the first non-null data field, checked in a fixed order.
 */
using UnityEngine;

public class UIOnPressEvent : MonoBehaviour
{
    itemResourcesData ItemResource;
    itemData Itemdata;
    normalRoleBase Itembaby;
    godEquipBase ItemEquip;
    NormalEquipBase ItemNormalEquip;
    /// <summary>
    /// Used only for itemData; the other overloads leave it at its default.
    /// </summary>
    UIOnPressPopPanel.DisplayPosition position;
    public GameObject Father;


    void OnPress(bool isDown)
    {
        if (isDown)
        {
            // The checks go in field order, so if several SetItem overloads were called, the
            // earliest type in this chain wins. With Father unset, nothing opens on press.
            if (ItemResource != null && Father != null)
            {
                PopWindow.Ins.open_window(Father, ItemResource, false);
            }
            else if (Itemdata != null && Father != null)
            {
                PopWindow.Ins.open_window(Father, Itemdata, false, position);
            }
            else if (Itembaby != null && Father != null)
            {
                PopWindow.Ins.open_window(Father, Itembaby, false);
            }
            else if (ItemEquip != null && Father != null)
            {
                PopWindow.Ins.open_window(Father, ItemEquip, false);
            }
            else if (ItemNormalEquip != null && Father != null)
            {
                // Only the NormalEquipBase case passes true as the third argument.
                PopWindow.Ins.open_window(Father, ItemNormalEquip, true);
                Debug.Log("PopWindow.Ins.open_window");
            }
        }
        else
        {
            // Release closes the window whether or not one was opened.
            PopWindow.Ins.close_window();
        }
    }

    /// <summary>
    /// 设置显示碎片
    /// </summary>
    /// <param name="item">Item.</param>
    public void SetItem(GameObject _father, itemResourcesData item)
    {
        Father = _father;
        ItemResource = item;
    }

    /// <summary>
    /// 设置显示神器
    /// </summary>
    /// <param name="item">Item.</param>
    public void SetItem(GameObject _father, itemData item, UIOnPressPopPanel.DisplayPosition _position)
    {
        position = _position;
        Father = _father;
        Itemdata = item;
    }
    /// <summary>
    /// 设置英雄
    /// </summary>
    /// <param name="_father">Father.</param>
    /// <param name="item">Item.</param>
    public void SetItem(GameObject _father, normalRoleBase item)
    {
        Father = _father;
        Itembaby = item;
    }
    /// <summary>
    /// 设置装备
    /// </summary>
    /// <param name="_father">Father.</param>
    /// <param name="item">Item.</param>
    public void SetItem(GameObject _father, godEquipBase item)
    {
        Father = _father;
        ItemEquip = item;
    }
    /// <summary>
    /// 设置强化石
    /// </summary>
    /// <param name="_father">Father.</param>
    /// <param name="item">Item.</param>
    public void SetItem(GameObject _father, NormalEquipBase item)
    {
        Father = _father;
        ItemNormalEquip = item;
    }
}
