/*
 * Runs a timed retry prompt. Awake looks through the panel's children by name, gives the two
 * answer buttons a back-reference to this component, and keeps the retry button's collider,
 * sprite, original atlas and cost icon. showResult fills the cost and balance labels, enables or
 * dims the retry button, stores the callback and starts the countdown. Update then lowers the
 * remaining time each frame and rewrites the number label when its whole-second value changes. At
 * zero it hides the panel and calls the callback with 0.
 */
using UnityEngine;

public class xd_ui_reborn : MonoBehaviour
{
    public float autoChooseTime = 10.0f;
    public delegate void notifyUiRebornResult(int result);
    /// <summary>
    /// Set by showResult. If it is null when time runs out, the panel is only hidden.
    /// </summary>
    public notifyUiRebornResult funcNotifyRs = null;
    public float autoChooseAge = 0;
    public UILabel labNeedZuan;
    public UILabel labTimeCount;
    public UILabel labMeZuan;
    public UISprite zuanshiIcon;
    private UILabel bk;
    private UILabel labTimeMits, labTimeSec;
    private UISprite btn_Repeat;
    private UIAtlas btn_Repeat_orgAtlas;
    private BoxCollider btn_Repeat_box;
    private bool flagDaojishi = false;
    /// <summary>
    /// Last whole second written to labTimeCount, so the label is only reassigned when the floored
    /// time changes.
    /// </summary>
    private int curAnimIdx = 0;
    private UIAtlas grayAtlas;
    public static xd_ui_reborn getLogic(GameObject obj)
    {
        return obj.GetComponent<xd_ui_reborn>();
    }
    void Awake()
    {
        var listObj = gameObject;
        // Without includeInactive, GetComponentsInChildren returns only active objects (the root
        // included), so a named child that is inactive here is not wired.
        Transform[] trans = listObj.transform.GetComponentsInChildren<Transform>();
        foreach (Transform var in trans)
        {
            GameObject thisObj = var.gameObject;
            switch (thisObj.name)
            {
                case "1BT_RebornY":
                    xd_ui_aswRebornBtn pSBHT = thisObj.GetComponent<xd_ui_aswRebornBtn>();
                    pSBHT.lg_asw = this;
                    this.btn_Repeat_box = thisObj.GetComponent<BoxCollider>();
                    btn_Repeat_box.gameObject.SetActive(true);
                    Transform _Repeatf = thisObj.transform.FindChild("BG_OK");
                    this.btn_Repeat = _Repeatf.gameObject.GetComponent<UISprite>();
                    // Kept so that enableTryAgainBtn(true) can restore the normal look after a
                    // grayed state.
                    this.btn_Repeat_orgAtlas = this.btn_Repeat.atlas;
                    this.zuanshiIcon = thisObj.transform.FindChild("Cost/IMG_Gem").GetComponent<UISprite>();
                    break;
                case "2BT_Cancel":
                    xd_ui_aswRebornBtn pSBHT1 = thisObj.GetComponent<xd_ui_aswRebornBtn>();
                    pSBHT1.lg_asw = this;
                    break;
                case "LeftTime":
                    Transform _ExpNumf = thisObj.transform.FindChild("Panel_Time");
                    labTimeMits = _ExpNumf.FindChild("Label_Minutes").GetComponent<UILabel>();
                    labTimeSec = _ExpNumf.FindChild("Label_Seconds").GetComponent<UILabel>();
                    break;
                case "BG_DarklayerPanel":
                    break;
            }
        }
    }
    void Start()
    {
    }
    void Update()
    {
        if (!flagDaojishi)
        {
            return;
        }
        this.autoChooseAge -= Time.deltaTime;
        if (this.autoChooseAge <= 0)
        {
            flagDaojishi = false;
            this.gameObject.SetActive(false);
            if (this.funcNotifyRs != null)
            {
                funcNotifyRs(0);
            }
        }
        else
        {
            // Example: autoChooseAge 7.3 floors to 7. If the label showed 8 it becomes 7, and
            // later frames at 7.x leave it alone.
            int curShort = Mathf.FloorToInt(autoChooseAge);
            if (curShort != curAnimIdx)
            {
                curAnimIdx = curShort;
                labTimeCount.text = "" + curAnimIdx;
            }
        }
    }
    public void enableTryAgainBtn(bool open)
    {
        btn_Repeat_box.enabled = open;
        if (!open)
        {
            // Unity's bool test is false for a null or destroyed atlas, so the gray atlas is built
            // once from the button's current atlas and then reused.
            if (!grayAtlas)
            {
                grayAtlas = lgAtlasMag.transGrayAtlas(btn_Repeat.atlas);
            }
            btn_Repeat.atlas = grayAtlas;
        }
        else
        {
            btn_Repeat.atlas = btn_Repeat_orgAtlas;
        }
    }
    public void showResult(notifyUiRebornResult _funcNotifyRs, string mtTime, string secTime)
    {
        int needZuan = ShopSys.Ins.get_cur_relife_need();
        labNeedZuan.text = "" + needZuan;
        int qkl_count = itemPackMgr.Ins.get_qkl_count();
        int byNum=itemPackMgr.Ins.get_cur_relife_qkl_count();
        bool use_qkl=false;
        // Example: qkl_count 3 and byNum 2 give use_qkl true, so the retry button is enabled even
        // when the diamond balance is below needZuan.
        if (qkl_count >= byNum)
        {
            use_qkl = true;
        }
        if (dotaClient.Ins.theMe.diamond >= needZuan || use_qkl)
        {
            this.enableTryAgainBtn(true);
        }
        else
        {
            this.enableTryAgainBtn(false);
        }
        this.funcNotifyRs = _funcNotifyRs;
        this.autoChooseAge = autoChooseTime;
        this.flagDaojishi = true;
        // With autoChooseTime 10, the first frame leaves about 9.98 seconds, which floors to 9.
        // Update therefore leaves this label alone until the value drops to 8.
        this.curAnimIdx = 9;
        this.labTimeCount.text = "" + this.curAnimIdx;
        // The balance shown is the qkl count when it covers byNum, and otherwise the diamond
        // count.
        this.labMeZuan.text = "" + (use_qkl?qkl_count:dotaClient.Ins.theMe.diamond);
        this.zuanshiIcon.spriteName = equipDefine.CurrencyItem_Icon[use_qkl?6:2];
    }
}
