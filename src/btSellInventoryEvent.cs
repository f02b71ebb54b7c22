/*
 * Forwards a click to UISellInventoryMag.CallFunc with nClickId, if SellLogic is set; the ids are
 * assigned in that class's Start.
 */
using UnityEngine;

/// <summary>
/// 丢弃框按钮绑定
/// </summary>
public class btSellInventoryEvent : MonoBehaviour {

    public int nClickId;
    public UISellInventoryMag SellLogic;
    
    void OnClick() 
    {

        if (SellLogic)
        {
            SellLogic.CallFunc(nClickId);
        }
    }
}
