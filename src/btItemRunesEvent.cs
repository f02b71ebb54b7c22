/*
 * Passes this button's nClickId to RunesItemEvent.CallFunc on click, if ItemsLogic is set.
 */
using UnityEngine;

/// <summary>
/// 符文物品按钮绑定
/// </summary>
public class btItemRunesEvent : MonoBehaviour {
    public int nClickId;
    public RunesItemEvent ItemsLogic;

    void OnClick()
    {
        if (ItemsLogic)
        {
            ItemsLogic.CallFunc(nClickId);
        }
    }
}
