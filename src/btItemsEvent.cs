/*
 * On click, calls InventoryItemEvent.CallFunc with true and nClickId, if ItemsLogic is set.
 */
using UnityEngine;

public class btItemsEvent : MonoBehaviour {
    public int nClickId;
    public InventoryItemEvent ItemsLogic;
    void OnClick()
    {
        if (ItemsLogic)
        {
            ItemsLogic.CallFunc(true, nClickId);
        }
    }
}
