/*
 * Wires a click on this object to OpenDayMag, except on the object named BT_Shop. For one user
 * type the click only shows a notice; otherwise it starts a half-second fade whose end calls
 * recEvent by name. recEvent opens ui7DayMag with moduleName, moduleAction and openSort, and
 * registers recEvent2 as its return. recEvent2 closes the fade and shows either FirstRecharge or
 * RechargeGem, depending on the ShopSys buy flag.
 */
using UnityEngine;

//充值领奖界面用到的界面

public class uiChongzhijiangliClick : MonoBehaviour {

    public int openSort;

    public GameObject FirstRecharge;
    public GameObject RechargeGem;

    //第一次要有的数据 moduleName和moduleAction
    public string moduleName = "";
    public string[] moduleAction = new string[20];

    public void OpenDayMag()
    {
        if (platformSys.Ins.cur_users == users_type.ut_bx)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT123", 0);
        }
        else
        {
            SoundMag.Ins.Play("EUI1", false, PlayType.PT_Effect);
            // recEvent is reached by this exact name through SendMessage when the fade ends, so
            // the string must match the method name.
            uiScreenGuoChang.inst.diaoyong("recEvent", this.gameObject, 0.5f, false);
        }
    }
    void recEvent()
    {
        ui7DayMag.inst.open7Day(moduleName, moduleAction, openSort);
        ui7DayMag.inst.returnReciv = this.gameObject;
        ui7DayMag.inst.returnRecivFuncName = "recEvent2";
    }
    void recEvent2()
    {
        uiScreenGuoChang.inst.closeDiaoyong();
        if (ShopSys.Ins.isBuyPlayer)
        {
            FirstRecharge.SetActive(false);
            RechargeGem.SetActive(true);
        }
        else
        {
            FirstRecharge.SetActive(true);
            RechargeGem.SetActive(false);
        }
    }
    // Use this for initialization
    void Start()
    {
        if (this.gameObject.name != "BT_Shop")
        {
            this.gameObject.AddComponent<UIButtonMessage>().trigger
                = UIButtonMessage.Trigger.OnClick;
            this.gameObject.GetComponent<UIButtonMessage>().functionName = "OpenDayMag";
            this.gameObject.GetComponent<UIButtonMessage>().target = this.gameObject;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
