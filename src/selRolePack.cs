/*
 * Runs the role-selection preview through a scene singleton that is set in Awake and cleared in
 * OnDestroy. doSelRole is the main path: it reads the job's entry from createRoleConfig, fills the
 * text labels, restores all button captions before colouring the chosen one, then calls
 * createModel and _doRoleType. createModel owns the single preview instance and its bundle name,
 * and releases both before loading a new model. It sends explorer setup messages to the model's
 * lbi child, including one of three action queues built in Awake.
 */
using UnityEngine;

using xdRolePropSpc;
using SimpleJson;

public class selRolePack : MonoBehaviour
{
    public GameObject role_fighter;

    /// <summary>
    /// The one preview instance on show. createModel and destroySel release it, and selRoleEvent
    /// rotates it while dragging.
    /// </summary>
    public GameObject obj_curObj;
    public UIInput avatar_name;
    public GameObject label_role_type;
    public GameObject label_role_detail_1;
    public GameObject label_role_detail_2;

    public GameObject bt_fighter;
    public GameObject bt_wizard;
    public GameObject bt_shooter;


    public UISprite sprite_role_type;
    /// <summary>
    /// Job currently shown. doSelRole ignores a request for the same job, and re_login_game sets
    /// JI_none so the next selection always rebuilds.
    /// </summary>
    public job_ID curJob;


    /// <summary>
    /// Indexed by the numeric job value. _doRoleType disables every non-null entry, then enables
    /// the one at that index.
    /// </summary>
    public GameObject[] active_fighter;

    private UILabel fighterLabel;
    private UILabel wizardLabel;
    private UILabel shooterLabel;

    /// <summary>
    /// Button captions captured in Start. doSelRole restores all three before colouring the chosen
    /// one, so only one caption is highlighted at a time.
    /// </summary>
    private string OldfighterText = string.Empty;
    private string OldwizardText = string.Empty;
    private string OldshooterText = string.Empty;

    /// <summary>
    /// Bundle name of the current preview model, passed back to removeBundle when that model is
    /// released.
    /// </summary>
    private string thisModuleName = string.Empty;

    /// <summary>
    /// Indexed by the numeric job value; entry 0 is empty, so a job value of 0 clears the sprite
    /// name.
    /// </summary>
    public static string[] hero_type_spirite = {
        string.Empty,
        "UI_Icon_Character_Str",
        "UI_Icon_Character_Int",
        "UI_Icon_Character_Arc",
        "UI_Icon_Character_Ass",
        "UI_Icon_Character_Def",
        "UI_Icon_Character_Sup",
    };
#region role11
    /// <summary>
    /// Action lists that Awake turns into queues; createModel picks one of the three by model name.
    /// </summary>
    public string[] playInfo = new string[20];
    public string[] playInfo2 = new string[20];
    public string[] playInfo3 = new string[20];
#endregion
    public static selRolePack Ins = null;

    public exmodeSetActQunTyp satQun;
    public exmodeSetActQunTyp satQun2;
    public exmodeSetActQunTyp satQun3;
    /// <summary>
    /// Each queue gets minTime and maxTime both set to the same value, 4.
    /// </summary>
    void Awake()
    {
        Ins = this;

        satQun = exmodeSetActQunTyp.setSatQun(playInfo);
        satQun.minTime = satQun.maxTime = 4;
        satQun2 = exmodeSetActQunTyp.setSatQun(playInfo2);
        satQun2.minTime = satQun2.maxTime = 4;
        satQun3 = exmodeSetActQunTyp.setSatQun(playInfo3);
        satQun3.minTime = satQun3.maxTime = 4;
    }

    void Start()
    {

        // Captions are cached only when all three buttons have a Label child. Otherwise the label
        // fields stay null and doSelRole skips highlighting.
        if (bt_fighter.transform.FindChild("Label") != null && bt_wizard.transform.FindChild("Label") != null
            && bt_shooter.transform.FindChild("Label") != null)
        {

            fighterLabel = bt_fighter.transform.FindChild("Label").GetComponent<UILabel>();
            wizardLabel = bt_wizard.transform.FindChild("Label").GetComponent<UILabel>();
            shooterLabel = bt_shooter.transform.FindChild("Label").GetComponent<UILabel>();
            OldfighterText = fighterLabel.text;
            OldwizardText = wizardLabel.text;
            OldshooterText = shooterLabel.text;
        }

    }

    void OnDestroy()
    {
        Ins = null;

    }
    public void re_login_game()
    {
        curJob = job_ID.JI_none;

    }
    /// <summary>
    /// The job's int value indexes both hero_type_spirite and active_fighter, so it must lie within
    /// both arrays. For example, a value of 2 picks sprite entry 2 and enables active_fighter[2].
    /// </summary>
    void _doRoleType(job_ID job)
    {
        int type = (int)job;
        string spriteName = hero_type_spirite[type];
        sprite_role_type.spriteName = spriteName;
        for (int i = 0; i < active_fighter.Length; i++)
        {
            if (active_fighter[i] != null)
            {
                active_fighter[i].SetActive(false);
            }
        }
        active_fighter[type].SetActive(true);
    }

    public void initSel()
    {
        role_fighter.SetActive(true);
    }

    /// <summary>
    /// Only modelname and parent are used here. An existing preview is reactivated, sent
    /// DestroySelf through its lbi child and has its bundle released before loading, so a failed
    /// load leaves no model shown and returns null.
    /// </summary>
    GameObject createModel(string modelname, string wqName, GameObject parent)
    {
		if (obj_curObj != null)
        {
			obj_curObj.SetActive(true);
            obj_curObj.transform.FindChild("lbi").SendMessage("DestroySelf");
            resourceBundleMgr.myInst.removeBundle(thisModuleName, obj_curObj);
            obj_curObj = null;
            thisModuleName = null;
        }
        GameObject res = resourceBundleMgr.myInst.createObjectFromAssetBundle(@"/ResourcesBundles/Role/", modelname, false);
        if (res == null)
        {
            return null;
        }
        // g_Explorer is true only while the new model is instantiated and initialised, and goes
        // back to false before returning.
        xdRoleExplorer.g_Explorer = true;
        obj_curObj = (GameObject)Instantiate(res);
        resourceBundleMgr.myInst.addAssetBundle(modelname);
        thisModuleName = modelname;

        exmodeInputTyp _typ;
        _typ.weaponName = string.Empty;
        _typ.objParent = parent;
        _typ.yangShi = 0;   //0:fix_yangShi  1:weal_yangShi
        _typ.zeroPos = false;
        GameObject g = obj_curObj.transform.Find("lbi").gameObject;
        // Only a model whose lbi child has a component named xdBaseRoleLogic is initialised. For
        // any other model, the bundle is released, the fields are cleared and null is returned.
        if (g.GetComponent("xdBaseRoleLogic"))
        {
            // Each of the three known model names gets its own action queue. Any other name skips
            // this step but is still initialised.
            switch (modelname)
            {
                case "Hero0_M_t4":
                    g.SendMessage("explorerModeSetAct", satQun);
                    break;
                    case "Hero1_M_t4":
                        g.SendMessage("explorerModeSetAct", satQun2);
                    break;
                    case "Hero2_F_t4":
                        g.SendMessage("explorerModeSetAct", satQun3);
                    break;
            }
            g.SendMessage("initForExplorer", _typ);
            g.SendMessage("explorerModeSetActive");
        }else
        {
            resourceBundleMgr.myInst.removeBundle(thisModuleName, obj_curObj);
            obj_curObj = null;
            thisModuleName = null;
        }
        xdRoleExplorer.g_Explorer = false;
        return obj_curObj;
    }
    /// <summary>
    /// Releases the preview the same way createModel does, then hides the role_fighter parent,
    /// which initSel shows again.
    /// </summary>
    public void destroySel()
    {
        if (obj_curObj)
        {
            obj_curObj.transform.FindChild("lbi").SendMessage("DestroySelf");
            resourceBundleMgr.myInst.removeBundle(thisModuleName, obj_curObj);
            obj_curObj = null;
            thisModuleName = null;
        }
        role_fighter.SetActive(false);

    }


    /// <summary>
    /// Example: switching from fighter to wizard does the following. It fills the three labels from
    /// the wizard's config, restores the plain fighter caption and wraps the wizard caption in
    /// LabelColor and UI_ColorEnd. It then replaces the preview under role_fighter and shows the
    /// wizard type icon. A job with no config entry logs an error and changes nothing.
    /// </summary>
    public void doSelRole(job_ID job)
    {
        if (job == curJob) return;
        _roleConf cfg = createRoleConfig.Ins.getConfig((int)job);
        if (cfg == null)
        {
            Debug.LogError("创建不合法玩家职业");
            return;
        }

        string role_fbx = cfg.fbx;
        string role_wuqi = cfg.wuqiFbx;

        label_role_type.GetComponent<UILabel>().text = cfg.name;
        label_role_detail_1.GetComponent<UILabel>().text = cfg.detail1;
        label_role_detail_2.GetComponent<UILabel>().text = cfg.detail2;
        if (fighterLabel != null && wizardLabel != null && shooterLabel != null)
        {
            fighterLabel.text = OldfighterText;
            wizardLabel.text = OldwizardText;
            shooterLabel.text = OldshooterText;
        }



        // All three jobs load under the same role_fighter parent. A job outside these three still
        // updates labels, curJob and the type icon but keeps the old model.
        if (job == job_ID.JI_fighter)
        {
            if (fighterLabel != null)
                fighterLabel.text = UIIndexPanelLogic.Ins.LabelColor + OldfighterText + UIStringMag.inst.UI_ColorEnd;
            createModel(role_fbx, role_wuqi, role_fighter);

        }
        else if (job == job_ID.JI_shooter)
        {
            if (shooterLabel != null)
                shooterLabel.text = UIIndexPanelLogic.Ins.LabelColor + OldshooterText + UIStringMag.inst.UI_ColorEnd;
            createModel(role_fbx, role_wuqi, role_fighter);
        }
        else if (job == job_ID.JI_wizard)
        {
            if (wizardLabel != null)
                wizardLabel.text = UIIndexPanelLogic.Ins.LabelColor + OldwizardText + UIStringMag.inst.UI_ColorEnd;
            createModel(role_fbx, role_wuqi, role_fighter);
        }
        // curJob is recorded even when createModel returned null, so choosing the same job again
        // will not retry the load.
        curJob = job;
        _doRoleType(curJob);
    }
    /// <summary>
    /// Sends OnClick to the matching job button so the same handler as a real click runs, sounds
    /// included; other jobs do nothing.
    /// </summary>
    public void initSelUI(job_ID job)
    {
        if (job == job_ID.JI_fighter)
        {
            bt_fighter.SendMessage("OnClick");
        }
        else if (job == job_ID.JI_shooter)
        { 
            bt_shooter.SendMessage("OnClick");
        }
        else if (job == job_ID.JI_wizard)
        {
            bt_wizard.SendMessage("OnClick");
        }
    }
}
