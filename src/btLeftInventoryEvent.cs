/*
 * Forwards a click to UIInventoryLeftMag.CallFunc with nClickId, if ButtonLogic is set.
 */
using UnityEngine;

/// <summary>
/// 物品和符文面板切换
/// </summary>
public class btLeftInventoryEvent : MonoBehaviour {
    public int nClickId;
    public UIInventoryLeftMag ButtonLogic;

    void OnClick()
    {
        if (ButtonLogic)
        {
            ButtonLogic.CallFunc(nClickId);
        }
    }
}
