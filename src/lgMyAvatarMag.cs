/*
 * Runs the player's own avatar panel. OpenUI plays the side tweens forward, loads the player's 3D
 * model, refreshes thisme and hides the training view. Return and quit play the tweens back, send
 * OnClick to the active info button and hide the model. Evolution button clicks arrive as
 * CallFunc(0), which creates an evolution panel under EvolutionRoot unless the player is at top
 * quality. That panel calls back to close and to refresh after evolving. The train button, wired
 * on first open, shows TrainObj and gets refreshes back through SetShowInfo.
 */
using UnityEngine;

public class lgMyAvatarMag : MonoBehaviour {

    public GameObject EvolutionRoot;
    public GameObject EvolutionPrefab;
    public GameObject EvolutionButton;

    public UIButtonTween LeftPlane;
    public UIButtonTween RightPlane;
    public GameObject infoBT;
    normalRoleBase RoleInfo;

    GameObject EvolutionObj;

    public theMeInfo thisme;

	// Use this for initialization
	void Start ()
    {
        // The added btEvolutionEvent holds click id 0 and this instance, and passes clicks to
        // CallFunc.
        btEvolutionEvent btBase = EvolutionButton.AddComponent<btEvolutionEvent>();
        btBase.nClickId = 0;
        btBase.lgMyAvatarMagLogic = this;
    }

    UIButtonMessage TrainBt;
    bool hasIni = false;
    /// <summary>
    /// True while an evolution panel exists; QuitUI destroys the panel only then.
    /// </summary>
    bool OpenEvolution = false;
    void IniSome()
    {
        hasIni = true;

        // Reuses an existing UIButtonMessage on the train button and adds one only if none exists.
        TrainBt = obj_TrainBt.GetComponent<UIButtonMessage>();

        if (TrainBt == null)
        {
            TrainBt = obj_TrainBt.AddComponent<UIButtonMessage>();
        }

        TrainBt.target = this.gameObject;
        TrainBt.functionName = "OpenTrainUI";
        TrainBt.trigger = UIButtonMessage.Trigger.OnClick;
    }

    //刷新显示
    public void OpenUI()
    {
        if (!hasIni)
        {
            IniSome();
        }

        if (LeftPlane)
        {
           LeftPlane.Play(true);
        }

        if (RightPlane)
        {
            RightPlane.Play(true);
        }

       showRoleMgr.Ins.load3DModel(dotaClient.Ins.theMe, false);


        if (thisme != null)
        {
            thisme.updateInfo();
        }

        CloseTrainUI();
    }

    public void ReturnOnClick(GameObject fromObject)
    {
        if (LeftPlane)
        {
            LeftPlane.Play(false);
        }

        if (RightPlane)
        {
            RightPlane.Play(false);
        }

        if (infoBT && infoBT.activeSelf)
        {
            infoBT.SendMessage("OnClick");
        }

        showRoleMgr.Ins.setVisible(false);
        fromObject.SendMessage("UIReturnBack");

    }
    //退出
    public void QuitUI()
    {
        if (LeftPlane)
        {
            LeftPlane.Play(false);
        }

        if(infoBT && infoBT.activeSelf)
        {
            infoBT.SendMessage("OnClick");
        }

        if (RightPlane)
        {
            RightPlane.Play(false);
        }

        if (OpenEvolution)
        {
            DestoryEvolution();
        }

        showRoleMgr.Ins.setVisible(false);
        CloseTrainUI();
    }


   
    public void CallFunc(int nClickId)
    {
        Debug.Log("Current ClickId" + nClickId);
        SoundMag.Ins.Play("BUI4", false, PlayType.PT_Effect);
        if (nClickId == 0)
        {
            if (dotaClient.Ins.theMe.is_top_quality())
            {
                // At top quality a notice is shown and no panel is created.
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT39");
                return;
            }
            OpenEvolution = true;

            EvolutionObj = GameObject.Instantiate(EvolutionPrefab) as GameObject;
            EvolutionObj.transform.parent = EvolutionRoot.transform;
            // The new panel fills its root at unit scale and zero offset.
            EvolutionObj.transform.localScale = Vector3.one;
            EvolutionObj.transform.localPosition = Vector3.zero;
           
            EvolutionObj.GetComponent<EvolutionMag>().SetRoleInfo(dotaClient.Ins.theMe);
            EvolutionObj.GetComponent<EvolutionMag>().SetCloseCallback(this.DestoryEvolution);
            EvolutionObj.GetComponent<EvolutionMag>().SetEvolutionUpdate(this.UpdateRoleInfo);
        }
    }
    //关闭UI
    public void DestoryEvolution()
    {

        // Only starts the close through the panel's TweenScale. The object is destroyed later in
        // ClosePanelCallback, when UIIndexPanelLogic calls it back.
        UITweener TheTween = EvolutionObj.transform.FindChild("Panel_RoleUpgrade").GetComponent<TweenScale>();

        UIIndexPanelLogic.Ins.ClosePanelCallBack(TheTween, ClosePanelCallback);
    }

    void ClosePanelCallback(UITweener tween)
    {
        OpenEvolution = false;
        EvolutionObj.SetActive(false);
        // Detached and deactivated before Destroy, which takes effect at frame end.
        EvolutionObj.transform.parent = null;
        GameObject.Destroy(EvolutionObj);
    }

    public void UpdateRoleInfo()
    {
        EvolutionObj.GetComponent<EvolutionMag>().SetRoleInfo(dotaClient.Ins.theMe);
        // Called by the evolution panel after an evolution; the player's model is reloaded with
        // the flag true, where OpenUI passes false.
        showRoleMgr.Ins.load3DModel(dotaClient.Ins.theMe, true);
    }

    public lgLvlUpMag myLvlUpMag;

    public GameObject obj_TrainBt;
    public GameObject TrainObj;

    public void OpenTrainUI()
    {
        TrainObj.SetActive(true);

        if (myLvlUpMag != null)
        {
            // lgLvlUpMag is given this object and "SetShowInfo" so it can message back after
            // training.
            myLvlUpMag.OpenTrainUI(0, dotaClient.Ins.theMe, gameObject, "SetShowInfo");
        }
    }

    public void CloseTrainUI()
    {
        TrainObj.SetActive(false);
    }

    public void SetShowInfo()
    {
        if(thisme != null)
        {
            thisme.updateInfo();
        }
    }

}
