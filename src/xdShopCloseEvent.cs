using UnityEngine;

/// <summary>
/// Close button for the shop: closeState 0 closes the shop, 1 sends funcCallBack to callObj.
/// </summary>
public class xdShopCloseEvent : MonoBehaviour
{
    /// <summary>
    /// 0为直接关闭商店，1为调用方法
    /// </summary>
    public int closeState = 0;

    public GameObject callObj;
    public string funcCallBack = string.Empty;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update() 
    {

    }

    void OnClick()
    {
        if (closeState == 0)
        {
            xdShopMgr.inst.showShop(false);
            SoundMag.Ins.Play("BUI3", false, PlayType.PT_Effect);
        }
        else if (closeState == 1)
        {
            // Needs callObj set and funcCallBack naming a method on it when closeState is 1.
            callObj.SendMessage(funcCallBack);
        }
    }
}
