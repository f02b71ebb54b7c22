/*
 * Shows one role's property panel. openRoleInfo fills the HeroInfo component fetched in Awake,
 * wires the close and drag callbacks, and plays the open tween. When that tween finishes,
 * onOpenRoleInfoFinished loads the role's 3D model from an asset bundle under module3DParent,
 * queues the rolePlayName animations on it, and fits the preview camera rect to the screen aspect.
 * Dragging rotates that model. closeRoleInfo releases the model and plays the tween backwards, and
 * the panel and its parent are hidden once the tween finishes.
 */
using UnityEngine;

public class uiRoleWatchInfo : MonoBehaviour {
    public uiRoleWatchMag parentMag;//从roleWatch那里动态获取

    public GameObject module3DParent;//从roleWatch那里动态获取
    public string[] rolePlayName;//从roleWatch那里动态获取
    HeroInfo info;
    normalRoleBase roleInfoDb = null;
    UISprite module3DSprite = null;
    Camera module3DCam;
    Camera module3DCam2;
    /// <summary>
    /// Viewport rects for the preview camera, picked in onOpenRoleInfoFinished from the main
    /// camera's aspect ratio.
    /// </summary>
    Rect module3DCamRc16_9 = new Rect(0.188f, 0.303f, 0.27f, 0.46f);
    Rect module3DCamRc4_3 = new Rect(0.086f, 0.306f, 0.359f, 0.457f);
    Rect module3DCamRc3_2 = new Rect(0.132f, 0.306f, 0.319f, 0.457f);

    GameObject viewModule;
    GameObject curModuleLbi;

	//打开角色属性界面 -- 只需要设置好数据，界面做预加载 
	
	public void openRoleInfo(normalRoleBase roleInfo, string[] names)
	{
        if (roleInfo == null)
        {
            return;
        }

        UIAtlas _tempAL = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Skill");
        if (_tempAL)
        {
            _tempAL.spriteMaterial.SetTexture("_MainTex2", null);
        }

        roleInfoDb = roleInfo;
        rolePlayName = names;

        // 把panel也改成取得一个按钮一样的函数
        UIButtonMessage uiButton = info.CloseButton.GetComponent<UIButtonMessage>();
        uiButton.functionName = "closeRoleInfo";
        uiButton.target = this.gameObject;

        info.SetRoleProp(roleInfoDb);
        info.SetHeroName("Lv." + roleInfoDb.lvl + " " + roleInfoDb.NickName
            , roleInfoDb.prop.quality - 1, roleInfoDb.qualityLvl);

        info.setDragEvent(OnDragModuleBox);

        info.SetButtonCallBack(closeBtnCallBack);

        // This object and its parent are both shown here, which mirrors ClosePanelCallback hiding
        // both.
        this.gameObject.SetActive(true);
        this.gameObject.transform.parent.gameObject.SetActive(true);

		TweenScale script = this.gameObject.GetComponent<TweenScale>();	
		if(script != null)
		{
			script.Play(true);
			script.Reset();
            // The model is loaded only when the open tween finishes, so without a TweenScale
            // nothing in this method starts the model load.
            script.onFinished = onOpenRoleInfoFinished;
		}

	}

    public void closeRoleInfo()
    {
        if (viewModule != null)
        {
            //有预加载的情况
            resourceBundleMgr.myInst.removeBundle(roleInfoDb.prop.fbxName, viewModule);
        }
        // Clearing roleInfoDb makes a later onOpenRoleInfoFinished skip loading, and viewModule
        // null stops drag rotation.
        roleInfoDb = null;
        viewModule = null;
        UITweener script = this.gameObject.GetComponent<TweenScale>();
        script.Play(false);
        script.Reset();
        script.onFinished = ClosePanelCallback;
	}

    private void ClosePanelCallback(UITweener tween)
    {
        this.gameObject.SetActive(false);
        this.gameObject.transform.parent.gameObject.SetActive(false);
    }

    public void onOpenRoleInfoFinished(UITweener tween)
    {
        if (roleInfoDb != null)
        {
            //创建3d角色
            GameObject rolePre = resourceBundleMgr.myInst.createObjectFromAssetBundle(
			    "/ResourcesBundles/Role/", roleInfoDb.prop.fbxName, false);

            if (rolePre != null)
            {
                // g_Explorer is set true while the model is instantiated and set up, and reset to
                // false at the end of this block.
                xdRolePropSpc.xdRoleExplorer.g_Explorer = true;
                GameObject roleObj = Instantiate(rolePre) as GameObject;
                resourceBundleMgr.myInst.addAssetBundle(roleInfoDb.prop.fbxName);

                // Equipment slot 1 supplies the weapon model name, so list_equip needs at least
                // two entries; a null slot leaves weaponName empty.
                equipBase weapon = roleInfoDb.list_equip[1];

                xdRolePropSpc.exmodeInputTyp ti;
                ti.weaponName = string.Empty;
                ti.objParent = module3DParent;
                ti.yangShi = 3;
                ti.zeroPos = true;
                if (weapon != null)
                {
                    ti.weaponName = weapon.data.fbxName;
                }

                GameObject moduleLbi = roleObj.transform.Find("lbi").gameObject;

                // If the lbi child lacks xdBaseRoleLogic, the instance is released and viewModule
                // becomes null, so dragging does nothing.
                if (moduleLbi.GetComponent("xdBaseRoleLogic") as xdBaseRoleLogic)
                {
                    curModuleLbi = moduleLbi;
                    if (curModuleLbi != null)
                    {
                        xdRolePropSpc.exmodeSetActQunTyp qt = new xdRolePropSpc.exmodeSetActQunTyp();
                        qt.useRoot3 = true;
                        // Each name in rolePlayName becomes one queue entry, in array order.
                        for (int i = 0; i < rolePlayName.Length; i++)
                        {
                            xdRolePropSpc.exmodeSetActTyp t = new xdRolePropSpc.exmodeSetActTyp();
                            t.playAnimName = rolePlayName[i];
                            t.playPotList = null;
                            t.playFxList = null;
                            qt.qun.Add(t);
                        }

                        curModuleLbi.SendMessage("explorerModeSetAct", qt);
                    }
                    moduleLbi.SendMessage("initForExplorer", ti);
                }
                else
                {
                    resourceBundleMgr.myInst.removeBundle(roleInfoDb.prop.fbxName, roleObj);
                    roleObj = null;
                    curModuleLbi = null;
                }

                viewModule = roleObj;
                xdRolePropSpc.xdRoleExplorer.g_Explorer = false; //加载完成后还原该g_Explorer
            }

            if (module3DCam == null)
            {
                // The cameras are looked up once and cached: the main camera sits three parents
                // above this object, and the preview camera is module3DParent's parent.
                module3DCam = transform.parent.parent.parent.GetComponent<Camera>();
                module3DCam2 = module3DParent.transform.parent.GetComponent<Camera>();
            }

            // Example: 1920x1080 has an aspect of about 1.78 and takes the 16:9 rect, 1440x960
            // (1.5) takes 3:2, and 1024x768 (about 1.33) falls through to 4:3.
            if (module3DCam.aspect > 1.7f)
            {
                // 16:9
                module3DCam2.rect = module3DCamRc16_9;
            }
            else if (module3DCam.aspect > 1.49f)
            {
                // 3:2
                module3DCam2.rect = module3DCamRc3_2;
            }
            else
            {
                // 4:3
                module3DCam2.rect = module3DCamRc4_3;
            }
        }
    }

    private void closeBtnCallBack(bool IsClose)
    {
        if (IsClose)
        {
            closeRoleInfo();
        }
    }

    /// <summary>
    /// 拖动3D model
    /// </summary>
    /// <param name="delta"></param>
    void OnDragModuleBox(Vector2 delta)
    {
        if( viewModule != null)
        {
            //发送消息角色3d模型转向处理
            viewModule.transform.Find("lbi").SendMessage("explorerModeRotRole", -delta.x);
        }
    }
    public void Awake()
    {
        info = GetComponent<HeroInfo>();
    }




	void Start () {
	
	}

	// Update is called once per frame
	void Update () {

	}
}
