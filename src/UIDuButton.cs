/*
 * Relays a button click to a dungeon manager, to a named callback on another object, or to both.
 * It also lets its owner switch the button's chosen look, its clear markers and its name label.
 * The owner or the inspector sets the fields before any click arrives; UIDuEmployMag, for one,
 * adds this component at run time and sets RecObj, CallBackFun and SomeData.
 */
using UnityEngine;

public class UIDuButton : MonoBehaviour
{

    public DungeonType thisDuType;
    public int BigDuId = 0;
    public int SmallDuId = 0;
    public UIDungeonMag thisUIDungeonMag = null;
    public string SomeData;


    [HideInInspector]
    public string CallBackFun = string.Empty;
    public GameObject RecObj = null;

    /// <summary>
    /// 用於副本數據時 
    /// </summary> 
    public UISprite BTBG = null;

    public GameObject yitongguan = null;
    public GameObject wanmeitongguan = null;

    //文字手动设置颜色
    bool Init = false;
    public UILabel Lbname = null;
    private string OldName = string.Empty;


    /// <summary>
    /// Each receiver is tried on its own, so a button wired to both is handled by both. The
    /// callback runs only when a receiver object and a non-empty method name are both set, and it
    /// gets SomeData as its one argument.
    /// </summary>
    void OnClick()
    {
        if (thisUIDungeonMag)
        {
            thisUIDungeonMag.ButtonOnClick(thisDuType, BigDuId, SmallDuId, SomeData);
        }
        if (RecObj && CallBackFun != string.Empty)
        {
            RecObj.SendMessage(CallBackFun, SomeData);
        }
    }

    /// <summary>
    /// 供外部調用，用於設置按鈕的選擇
    /// </summary>
    /// <param name="isChoose"></param>
    public void SetChoose(bool isChoose)
    {
        // The first call stores the child Label's plain text in OldName, so later calls can wrap
        // or restore it. A child named Label must exist at that first call.
        if (!Init)
        {
            OldName = gameObject.transform.FindChild("Label").GetComponent<UILabel>().text;
            Init = true;
        }
        if (isChoose)
        {
            if (BTBG)
            {
                BTBG.atlas = lgAtlasMag.inst.GetThisAtlas(lgAtlasMag.inst.UI_DU_Choose_Atlas);
                BTBG.spriteName = lgAtlasMag.inst.UI_DU_Choose_spriteName;
                // Turning off the collider keeps a chosen button from being clicked again. The
                // collider is turned back on when the button is deselected, and either change
                // happens only when a background sprite is assigned.
                this.gameObject.collider.enabled = false;
            }
            if (gameObject.transform.FindChild("Label") != null)
            {
                // The cached name is wrapped between the panel's label color and the closing color
                // tag, so deselecting can restore the plain text.
                gameObject.transform.FindChild("Label").GetComponent<UILabel>().text = UIIndexPanelLogic.Ins.LabelColor + OldName + UIStringMag.inst.UI_ColorEnd;
            }
        }
        else
        {
            if (BTBG)
            {
                BTBG.atlas = lgAtlasMag.inst.GetThisAtlas(lgAtlasMag.inst.UI_DU_NoChoose_Atlas);
                BTBG.spriteName = lgAtlasMag.inst.UI_DU_NoChoose_spriteName;
                this.gameObject.collider.enabled = true;
            }
            if (gameObject.transform.FindChild("Label") != null)
            {
                gameObject.transform.FindChild("Label").GetComponent<UILabel>().text = OldName;
            }
        }
    }


    public void SetTonguan(int id)
    {
        if (yitongguan != null)
        {
            yitongguan.SetActive(false);
        }
        if (wanmeitongguan != null)
        {
            wanmeitongguan.SetActive(false);
        }
        // Both markers are hidden first, so at most one shows: 2 shows yitongguan, 3 shows
        // wanmeitongguan, and 0, 1 or any other id leaves both hidden.
        switch (id)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                if (yitongguan != null)
                {
                    yitongguan.SetActive(true);
                }
                break;
            case 3:
                if (wanmeitongguan != null)
                {
                    wanmeitongguan.SetActive(true);
                }
                break;
        }
    }

    public void SetName(string name)
    {
        if(Lbname != null)
        {
            Lbname.text = name;
        }
    }

}
