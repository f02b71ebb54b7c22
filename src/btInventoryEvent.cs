/*
 * Forwards NGUI's OnClick on this object to UIInventoryMag.CallFunc with nClickId, if a logic
 * object is set.
 */
using UnityEngine;

/// <summary>
/// 游戏界面上按钮绑定类
/// </summary>
public class btInventoryEvent : MonoBehaviour
{
    public int nClickId;
    public UIInventoryMag InventoryLogic;

    /// <summary>
    /// 按钮响应
    /// </summary>
    void OnClick()
    {
        if (InventoryLogic)
        {
            InventoryLogic.CallFunc(nClickId);
        }
    }
}
