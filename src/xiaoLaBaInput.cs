/*
 * Drives the popup for sending a paid broadcast message. showBox opens the panel, reads the cost
 * from xiaoLaBaCfg entry 99001, and continues a send cooldown from timestamps kept on
 * xiaoLaBaMgr.inst, so the wait persists across closes. Update counts the cooldown down each frame
 * and switches the panel from the timer back to the cost display when it ends. OnOk checks the
 * text, sends it through ShopSys, and restarts the cooldown on success.
 */
using UnityEngine;

public class xiaoLaBaInput : MonoBehaviour
{

    public GameObject okBtn;
    public UILabel zuanNumber;
    public UISprite zuanIcon;
    public UISprite okBtnSprite;
    public UIPanel grayLayer;
    public UILabel emptyMsgLbl;
    public UILabel editInput;
    public xiaoLaBaInputEvent inputEvent;
    public GameObject sendmyidBtn;
    public UILabel timeNumber;
    /// <summary>
    /// Seconds accumulated since the last send. Sending is allowed once this reaches
    /// stopMsgJiangeTime, which showBox reloads from dailyLog.Ins.XiaolabaTime.
    /// </summary>
    public float stopMsgJiangeAge = 0f;
    public float stopMsgJiangeTime = 10f;
    /// <summary>
    /// Seconds the empty-text warning stays visible; Update decrements it while the warning is
    /// shown.
    /// </summary>
    private float ageEmptyWarning = 1f;
    /// <summary>
    /// The OK button is shown as unusable by swapping to the gray atlas and disabling its
    /// BoxCollider.
    /// </summary>
    UIAtlas grayAtlas = null;
    UIAtlas orgAtlas = null;

    public void showBox()
    {
        stopMsgJiangeTime = dailyLog.Ins.XiaolabaTime;

        // Both atlases are captured on the first open only: the original from the sprite, and the
        // gray one built from it.
        if (orgAtlas == null)
        {
            orgAtlas = okBtnSprite.atlas;
            grayAtlas = lgAtlasMag.transGrayAtlas(orgAtlas);
        }

       

        this.gameObject.SetActive(true);
        TweenScale ts1 = this.transform.FindChild("Panel").GetComponent<TweenScale>();
        // Clearing onFinished stops a callback left by closeBox from deactivating the panel when
        // the opening tween ends.
        ts1.onFinished = null;
        ts1.Play(true);
        ts1.Reset();

        grayLayer.gameObject.SetActive(true);
        emptyMsgLbl.gameObject.SetActive(false);
        ageEmptyWarning = 0;  //点击 确定请输入信息 函数 tween 的时间

        // have_count is the player's stock of item id 4, compared with the configured cost. The
        // cooldown check further down can override the button state set here.
        int have_count = dotaClient.Ins.theMe.ask_item_count_by_id(4);
        xiaoLaBaDB cfg = xiaoLaBaCfg.Ins.getCfg(99001);
        int zuan_count = cfg.required;

        zuanIcon.gameObject.SetActive(true);
        zuanNumber.gameObject.SetActive(true);
        timeNumber.gameObject.SetActive(false);

        editInput.text = "请输入消息(30字以内)";
        editInput.color = Color.gray;
        inputEvent.firstInput = false;

        if (have_count < zuan_count)
        {
            okBtnSprite.atlas = grayAtlas;
            BoxCollider c = okBtn.gameObject.GetComponent<BoxCollider>();
            c.enabled = false;
        }
        else
        {
            okBtnSprite.atlas = orgAtlas;
            BoxCollider c = okBtn.gameObject.GetComponent<BoxCollider>();
            c.enabled = true;
        }

        // A zero timestamp means nothing has been opened or sent yet this session. Both stamps are
        // set to now and the age starts full, so the first open has no wait.
        if (xiaoLaBaMgr.inst.uiUserInputMsgSysTime == 0)
        {
            xiaoLaBaMgr.inst.uiUserInputMsgSysPrevTime = Time.realtimeSinceStartup;
            xiaoLaBaMgr.inst.uiUserInputMsgSysTime = Time.realtimeSinceStartup;
            stopMsgJiangeAge = stopMsgJiangeTime;
        }
        else
        {
            xiaoLaBaMgr.inst.uiUserInputMsgSysPrevTime = xiaoLaBaMgr.inst.uiUserInputMsgSysTime;
            xiaoLaBaMgr.inst.uiUserInputMsgSysTime = Time.realtimeSinceStartup;
        }

        // Example: with a cooldown of 10, a send stamped at 100 s, and the box opened at 104 s,
        // the age grows from 0 to 4. The button is grayed and the label shows 6 seconds.
        stopMsgJiangeAge += (xiaoLaBaMgr.inst.uiUserInputMsgSysTime - xiaoLaBaMgr.inst.uiUserInputMsgSysPrevTime);


        if (stopMsgJiangeAge >= stopMsgJiangeTime)
        {
            zuanIcon.gameObject.SetActive(true);
            zuanNumber.gameObject.SetActive(true);
            timeNumber.gameObject.SetActive(false);
            //字体文字不变灰
            okBtnSprite.atlas = orgAtlas;
            BoxCollider c = okBtn.gameObject.GetComponent<BoxCollider>();
            c.enabled = true;

            // When xlb items exist the cost shows as one item; otherwise it shows the configured
            // gem price.
            if (itemPackMgr.Ins.get_xlb_count() > 0)
            {
                zuanIcon.GetComponent<UISprite>().spriteName = "UI_Icon_Currency_LotOfTrumpet_Alpha";
                zuanNumber.text = "x 1";
            }
            else
            {
                zuanIcon.GetComponent<UISprite>().spriteName = "UI_Icon_Currency_Gem";
                zuanNumber.text = string.Empty + zuan_count;
            }

        }
        else
        {
            okBtnSprite.atlas = grayAtlas;
            BoxCollider c = okBtn.gameObject.GetComponent<BoxCollider>();
            zuanIcon.gameObject.SetActive(false);
            zuanNumber.gameObject.SetActive(false);
            timeNumber.gameObject.SetActive(true);
            c.enabled = false;

            setTimeText(Mathf.Max(Mathf.CeilToInt(stopMsgJiangeTime - stopMsgJiangeAge), 0));
        }
    }

    /// <summary>
    /// Formats whole seconds as two-digit minutes and seconds, so 75 gives "01:15".
    /// </summary>
    void setTimeText(int sec)
    {
        if (sec < 0)
            sec = 0;

        int miao = (sec / 60);
        int fen = sec % 60;

        timeNumber.text = miao.ToString( "00") + ":" + fen.ToString("00");
    }

    /// <summary>
    /// Plays the scale tween backwards; the panel and backdrop are deactivated only in
    /// CloseBoxCallBack after the tween finishes.
    /// </summary>
    public void closeBox()
    {
        TweenScale ts1 = this.transform.FindChild("Panel").GetComponent<TweenScale>();
        ts1.onFinished = CloseBoxCallBack;
        ts1.Play(false);
        ts1.Reset();
    }

    void CloseBoxCallBack(UITweener tween)
    {
        this.gameObject.SetActive(false);
        grayLayer.gameObject.SetActive(false);
    }

    public void OnOk()
    {
        // This placeholder must match the one set in showBox, or an untouched box would be sent.
        if (editInput.text == string.Empty || editInput.text == "请输入消息(30字以内)")
        {
            emptyMsgLbl.gameObject.SetActive(true);
            ageEmptyWarning = 1f;
        }
        else
        {
            // The text passes through randomName.CheckBanName2Hao, and the returned text is what
            // gets sent.
            editInput.text = randomName.CheckBanName2Hao(editInput.text);

            // Mode 1 is used when xlb items exist and mode 2 otherwise. A return of 0 counts as
            // success and restarts the cooldown from now.
            if (itemPackMgr.Ins.get_xlb_count() > 0)
            {
                int ok2 = ShopSys.Ins.ask_player_speak(1, editInput.text);
                if (ok2 == 0)
                {
                    xiaoLaBaMgr.inst.uiUserInputMsgSysPrevTime = Time.realtimeSinceStartup;
                    xiaoLaBaMgr.inst.uiUserInputMsgSysTime = Time.realtimeSinceStartup;
                    stopMsgJiangeAge = 0;
                }
            }
            else
            {
                int ok = ShopSys.Ins.ask_player_speak(2, editInput.text);

                if (ok == 0)
                {
                    xiaoLaBaMgr.inst.uiUserInputMsgSysPrevTime = Time.realtimeSinceStartup;
                    xiaoLaBaMgr.inst.uiUserInputMsgSysTime = Time.realtimeSinceStartup;
                    stopMsgJiangeAge = 0;
                }
            }

            // The box closes at once, without the tween, whether or not the send succeeded.
            this.gameObject.SetActive(false);
            grayLayer.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        grayAtlas = null;
        orgAtlas = null;
    }


    // Use this for initialization
    void Awake()
    {
        this.gameObject.SetActive(false);

        editInput.text = string.Empty;
        stopMsgJiangeAge = 0;

        // Code after the SetActive(false) above still runs, so these click handlers exist before
        // the first showBox.
        grayLayer.gameObject.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        grayLayer.gameObject.GetComponent<UIButtonMessage>().functionName = "closeBox";
        grayLayer.gameObject.GetComponent<UIButtonMessage>().target = this.gameObject;

        sendmyidBtn.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        sendmyidBtn.gameObject.GetComponent<UIButtonMessage>().functionName = "SendMyId";
        sendmyidBtn.gameObject.GetComponent<UIButtonMessage>().target = this.gameObject;
    }
    // Use this for initialization
    void Start()
    {

    }

    public void SendMyId()
    {
        editInput.GetComponent<UILabel>().color = Color.white;
        editInput.text = string.Empty;
        editInput.text = "求好友，ID:" + dotaClient.Ins.theMe.world_id.ToString();
    }
    // Update is called once per frame
    void Update()
    {
        if (emptyMsgLbl.gameObject.activeInHierarchy)
        {
            ageEmptyWarning -= Time.deltaTime;
            if (ageEmptyWarning <= 0)
            {
                emptyMsgLbl.gameObject.SetActive(false);
                ageEmptyWarning = 1f;  //点击 确定请输入信息 函数 tween 的时间
            }
        }



        // While the cooldown runs, the age grows by the real time between frames, so it keeps
        // counting even when timeScale changes.
        if (stopMsgJiangeTime > stopMsgJiangeAge)
        {
            

            xiaoLaBaMgr.inst.uiUserInputMsgSysPrevTime = xiaoLaBaMgr.inst.uiUserInputMsgSysTime;
            xiaoLaBaMgr.inst.uiUserInputMsgSysTime = Time.realtimeSinceStartup;

            stopMsgJiangeAge += (xiaoLaBaMgr.inst.uiUserInputMsgSysTime - xiaoLaBaMgr.inst.uiUserInputMsgSysPrevTime);

            setTimeText(Mathf.Max(Mathf.CeilToInt(stopMsgJiangeTime - stopMsgJiangeAge), 0));
            
        }
        else
        {
            // The age is clamped so it stops growing. The block below runs once per cooldown end,
            // detected by the timer label still being visible, and restores the cost display with
            // a fresh currency check.
            stopMsgJiangeAge = stopMsgJiangeTime;
            if (timeNumber.gameObject.activeInHierarchy)
            {
                int have_count = dotaClient.Ins.theMe.ask_item_count_by_id(4);
                xiaoLaBaDB cfg = xiaoLaBaCfg.Ins.getCfg(99001);
                int zuan_count = cfg.required;

                if (have_count < zuan_count)
                {
                    okBtnSprite.atlas = grayAtlas;
                    BoxCollider c = okBtn.gameObject.GetComponent<BoxCollider>();
                    c.enabled = false;
                }
                else
                {
                    okBtnSprite.atlas = orgAtlas;
                    BoxCollider c = okBtn.gameObject.GetComponent<BoxCollider>();
                    c.enabled = true;
                }

                zuanIcon.gameObject.SetActive(true);
                zuanNumber.gameObject.SetActive(true);
                timeNumber.gameObject.SetActive(false);

                if (itemPackMgr.Ins.get_xlb_count() > 0)
                {
                    zuanIcon.GetComponent<UISprite>().spriteName = "UI_Icon_Currency_LotOfTrumpet_Alpha";
                    zuanNumber.text = "x 1";
                }
                else
                {
                    zuanIcon.GetComponent<UISprite>().spriteName = "UI_Icon_Currency_Gem";
                    zuanNumber.text = string.Empty + zuan_count;
                }
            }
        }
    }
}
