/*
 * Click handler that opens the recharge shop. On any object not named "1BT_RechargeGem", a player
 * for whom isBuyPlayer is false is sent to FirstChongzhi.OpenDayMag instead when it is set. ut_bx
 * users see notice DT123. All others get the shop with closeState 0, so the close button calls
 * showShop(false).
 */
using UnityEngine;

public class xdShopOpenEvent : MonoBehaviour
{
    public uiChongzhijiangliClick FirstChongzhi;

    public static xdShopOpenEvent inst;
    // Use this for initialization
    void Start()
    {
		inst = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
        if (gameObject.name != "1BT_RechargeGem")
        {
            if (!ShopSys.Ins.isBuyPlayer)
            {
                if (FirstChongzhi != null)
                {
                    FirstChongzhi.OpenDayMag();
                    return;
                }
            }
        }
        if (platformSys.Ins.cur_users == users_type.ut_bx)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT123", 0);
        }
        else
        {
            xdShopMgr.inst.closeBtn.closeState = 0;
            xdShopMgr.inst.showShop(true);
            SoundMag.Ins.Play("BUI3", false, PlayType.PT_Effect);
        }
    }

}
