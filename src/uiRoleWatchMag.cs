using UnityEngine;

/// <summary>
/// Runs the role-watch screen for a player. openRoleWatch stores the pkPlayer and arranges up to
/// five of its roles into playerListDB, captain first. It then either shows the five-slot 3D lineup
/// with friend buttons, or goes straight to the single-role info panel. That panel is a
/// uiRoleWatchInfo instantiated from infoWatcherPreb in Start, and clicking a lineup slot opens it
/// for the slot's role. closeRoleWatch releases the loaded models and clears the stored data.
/// FightFriend and the friend actions read the stored playerDB, so they depend on openRoleWatch
/// having run first.
/// </summary>
public class uiRoleWatchMag : MonoBehaviour {
    public static uiRoleWatchMag inst = null;
    public GameObject module3DParent;
    /// <summary>
    /// Per-slot arrays indexed 0 to 4, in step with playerListDB and roleModule; the slot loops run
    /// exactly five times, so each array needs five filled entries.
    /// </summary>
    public GameObject[] roleModuleDir = new GameObject[5];
    public ParticleSystem[] roleModuleStaticFx = new ParticleSystem[5];
    public ParticleSystem[] roleModuleEmptyFx = new ParticleSystem[5];

    /// <summary>
    /// Animation names handed to the info panel, which queues them in order on its preview model.
    /// </summary>
    public string[] rolePlayName = new string[6];

    public lgInfoItem[] roleInfoList = new lgInfoItem[5];

    public GameObject infoWatcherPreb;

    //角色属性界面
    uiRoleWatchInfo infoWatcher = null;

    /// <summary>
    /// Preview model instances per slot, kept so that closeRoleWatch can release their bundles.
    /// </summary>
    GameObject[] roleModule = new GameObject[5];
    public normalRoleBase[] playerListDB = new normalRoleBase[5]
	{null,null,null,null,null};
    /// <summary>
    /// Player being shown; set by openRoleWatch and cleared by closeRoleWatch.
    /// </summary>
    pkPlayer playerDB = null;
    public GameObject roleCamera;
    public GameObject roleModuleDirParent;
    public GameObject applyFriendBtn;
    public GameObject deleteFriendBtn;
    public GameObject FightFriendBtn;
    public UILabel labZhandouli;
    bool IsFriendUI = false;

    public UILabel DeleteFirendLabel;
    public UILabel AddFriendLabel;
    public UILabel FightFriendLabel;

    public void Awake()
    {
        inst = this;
    }

    void OnDestroy()
    {
        playerDB = null;
        infoWatcherPreb = null;
        inst = null;
    }

    void InitLanguage()
    {
        DeleteFirendLabel.text = UIStringMag.inst.DeleteFriend;
        AddFriendLabel.text = UIStringMag.inst.AddFriend;
        FightFriendLabel.text = UIStringMag.inst.FightFriend;
    }

    void Start()
    {
        if (infoWatcher == null)
        {
            //这个是角色属性界面
            Transform pnlTransform = transform.FindChild("50Camera_HeroInfo(2D)/Anchor_Center/Panel_HeroInfo");
            // The info panel is placed at local z -2000 under Panel_HeroInfo and starts hidden
            // together with its parent, because openRoleInfo shows both.
            GameObject obj = (GameObject)Instantiate(infoWatcherPreb);
            obj.transform.parent = pnlTransform;
            obj.transform.localPosition = new Vector3(0, 0, -2000);
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
            infoWatcher = obj.GetComponent<uiRoleWatchInfo>();

            if (infoWatcher == null)
            {
                // A prefab without uiRoleWatchInfo still works, because the component is added
                // here.
                infoWatcher = obj.AddComponent<uiRoleWatchInfo>();
            }

            infoWatcher.module3DParent = module3DParent;
            infoWatcher.gameObject.SetActive(false);

            infoWatcher.gameObject.transform.parent.gameObject.SetActive(false);

        }

        // Clicking FightFriendBtn sends FightFriend to this object.
        FightFriendBtn.AddComponent<UIButtonMessage>().trigger
            = UIButtonMessage.Trigger.OnClick;
        FightFriendBtn.GetComponent<UIButtonMessage>().functionName = "FightFriend";
        FightFriendBtn.GetComponent<UIButtonMessage>().target = this.gameObject;

        // Start ends by hiding this object, so the screen stays hidden until openRoleWatch
        // activates it.
        this.gameObject.SetActive(false);
    }






	//关闭角色观察时的操作处理
	
	public void closeRoleWatch()
    {
		for(int i=0; i<5; i++)
        {
			normalRoleBase t_role = playerListDB[i];
			
			if( roleModule[i] != null )
            {
				// The bundle name comes from the slot's stored role, so models are released before
				// playerListDB[i] is cleared; roleModule[i] is only filled for a slot that held a
				// role.
				resourceBundleMgr.myInst.removeBundle(t_role.prop.fbxName, roleModule[i]);
                roleModule[i] = null;
			}
            playerListDB[i] = null;
            roleModuleStaticFx[i].gameObject.SetActive(false);
            roleModuleEmptyFx[i].gameObject.SetActive(false);
		}
        playerDB = null;

        this.gameObject.SetActive(false);
        SoundMag.Ins.Play("EUI27", false, PlayType.PT_Effect);
    }




    /// <summary>
    /// 和朋友战斗
    /// </summary>
    public void FightFriend()
    {
        Debug.Log("需要和朋友战斗接口");
        dotaClient.Ins.ComeFrom = 9;
        // The state change comes first. MainGameLogic is then given the during type, the opponent
        // playerDB and the map, in that order, and a missing receiver is ignored.
        dotaClient.Ins.mainState.changeState("fightState");
        mapBaseInfo map = mapBaseDB.Ins.getMapBaseInfo(arenaSys.Ins.FightFriendmapID);
        GameObject mainlogic = GameObject.Find("MainGameLogic");
        if (mainlogic)
        {
            mainlogic.SendMessage("SetDuType", duringType.DT_ArenaFriend,SendMessageOptions.DontRequireReceiver);
            mainlogic.SendMessage("SetPKRole",playerDB,SendMessageOptions.DontRequireReceiver);
            mainlogic.SendMessage("loadBattleScene", map,SendMessageOptions.DontRequireReceiver);
        }
    }
    public void applyAddFriend()
    {
        // The is_ask_add_friend result decides the outcome: 0 continues to the invite, 1 and 2
        // show different warnings, and any other value stops without a message.
        int temp = friendMgr.Ins.is_ask_add_friend(playerDB.world_uuid);
        switch(temp)
        {
            case 0:
                break;
            case 1:
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT51", MSG_TYPE.MT_WARN);
                return ;
            case 2:
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT101", MSG_TYPE.MT_WARN);
                return;
            default:
                return;
        }
        if (playerDB != null)
        {
            friendMgr.Ins.ask_inviteFriend(playerDB.world_uuid);
        }
    }
    public void applyDeleteFriend()
    {
        SoundMag.Ins.Play("EUI28", false, PlayType.PT_Effect);
        // Deletion waits for the confirm dialog, which calls confirmApplyDeleteFriend with the
        // user's choice.
        NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.IsDeleteFriend, confirmApplyDeleteFriend);
    }

    /// <summary>
    /// 询问是否删除好友接口
    /// </summary>
    void confirmApplyDeleteFriend(bool IsConfirm)
    {
        if(IsConfirm == false)
            return;
        if (playerDB != null)
        {
            friendMgr.Ins.ask_deleteFirend(playerDB.world_uuid);
            // After a delete request, the add button takes the place of the delete button.
            applyFriendBtn.SetActive(true);
            deleteFriendBtn.SetActive(false);
        }
    }



    //传入数据进行处理，动态角色加载控制

    //playerBag:
    //  传入玩家数据
    //isShowModulePrview:
    //  是否显示角色模型预览
    //isAddFriend:
    //  是否有添加好友功能
    //isFightFriend:
    //  是否切磋


	
	public void openRoleWatch(pkPlayer playerBag, bool isShowModulePrview = false, bool isAddFriend = false, bool isFightFriend = false)
    {
        InitLanguage();

        bool IsCaptainInList = false;
        // All five slots are cleared first, so no role from a previous player remains.
        for(int j=0; j<5; j++)
        {
			playerListDB[j] = null;
		}

		//for pkPlayer structure
		playerDB = playerBag;

        // IsCaptainInList ends true only when the loop reaches the last role without finding a
        // captain. It stays false when a captain is found, and also when the list is empty.
        for (int k = 0; k < playerDB.list_baby.Count; k++)
        {

            if (playerDB.list_baby[k].isCaptain)
            {
                playerListDB[0] = playerDB.list_baby[k];
                break;
            }

            if (k == playerDB.list_baby.Count - 1)
            {
                IsCaptainInList = true;
            }
        }

        // Example: roles [A, B(captain), C] give slot 0 = B, slot 1 = A, slot 2 = C. With no
        // captain, [A, B] are copied by index to slots 0 and 1. Either way list_baby must hold at
        // most five roles, or the slot index passes 4.
        if (IsCaptainInList == false)
        {
            int placeID = 1;

            for (int n = 0; n < playerDB.list_baby.Count; n++)
            {
                if (playerDB.list_baby[n] != null && !playerDB.list_baby[n].isCaptain)
                {
                    playerListDB[placeID] = playerDB.list_baby[n];
                    placeID = placeID + 1;

                }
            }
        }
        else
        {
            for (int m = 0; m < playerDB.list_baby.Count; m++)
            {
                if (playerDB.list_baby[m] != null)
                {
                    playerListDB[m] = playerDB.list_baby[m];
                }
            }
        }
        // An empty role list puts the player itself in slot 0, and the captain pass above adds
        // nothing.
        if (playerDB.list_baby.Count == 0)
        {
            playerListDB[0] = playerDB.player;
        }


		  GameObject _modlePanel = transform.FindChild("30Camera_BG(2D)").gameObject;
		  GameObject _heroInfo = transform.FindChild("40Camera_RoleMode(3D)").gameObject;

        // Preview mode shows the background panel, the 3D panel and the lineup. The friend buttons
        // start hidden. A friend can then get delete and fight, and anyone else can get add, each
        // gated by its flag.
        if (isShowModulePrview == true)
        {
            _modlePanel.SetActive(true);
            _heroInfo.SetActive(true);
            openRoleWatchInner();
            deleteFriendBtn.SetActive(false);
            applyFriendBtn.SetActive(false);
            FightFriendBtn.SetActive(false);
            if(friendMgr.Ins.is_friend(playerDB.world_uuid))
            {
                deleteFriendBtn.SetActive(isAddFriend);
                FightFriendBtn.SetActive(isFightFriend);
            }
            else
            {
                applyFriendBtn.SetActive(isAddFriend);
            }
        }
        else
        {
            this.gameObject.SetActive(true);
            _modlePanel.SetActive(false);
            _heroInfo.SetActive(false);
            // Without preview, the lineup panels stay hidden and only the player's own role opens
            // in the info panel.
            infoWatcher.openRoleInfo(playerBag.player, rolePlayName);
        }
	}


    /// <summary>
    /// 控制角色信息内部方法
    /// </summary>
    void openRoleWatchInner() {

        this.gameObject.SetActive(true);
        //刷新角色容器
        for (int i = 0; i< 5; i++) {
            // Stop, Simulate(0) and Play restart the slot effect from its beginning on each open.
            roleModuleStaticFx[i].gameObject.SetActive(true);
            roleModuleStaticFx[i].Stop();
            roleModuleStaticFx[i].Simulate(0);
            roleModuleStaticFx[i].Play();
            if (playerListDB[i] != null)
            {
                normalRoleBase t_role = playerListDB[i];
                //角色名称
                string roleName = string.Empty;
                // The owner's slot shows the player's nickname and other roles show their own.
                // Each name is prefixed with a colour string indexed by quality-1, so quality
                // starts at 1.
                if (playerDB.player.get_real_id() == t_role.get_real_id()) {
                    roleName = UIStringMag.inst.UI_QualityFrontColor[t_role.prop.quality - 1] +
                        playerDB.player.nickName;
                } else {
                    roleName = UIStringMag.inst.UI_QualityFrontColor[t_role.prop.quality - 1] +
                    t_role.nickName;
                }


                //角色等级
                string roleLvl = "Lv." + t_role.lvl;

                //等级
                roleInfoList[i].SetShow(roleName, roleLvl);

                roleInfoList[i].SetMaskPanelShow(t_role.prop.role_type == roleType.RT_BABY);
                // Clicks on the slot item are routed by name to onRoleObjectClick on this object,
                // and the slot index is set as the item id.
                roleInfoList[i].SetUseItemButtonCallBack(this.gameObject, "onRoleObjectClick");

                roleInfoList[i].SetItemId(i);

                roleInfoList[i].SetStars(t_role.star,t_role.lvl);
                

                roleInfoList[i].gameObject.SetActive(true);

                roleModuleEmptyFx[i].gameObject.SetActive(false);

                //创建3d角色
                GameObject rolePre = resourceBundleMgr.myInst.createObjectFromAssetBundle(
                    "/ResourcesBundles/Role/",
                    t_role.prop.fbxName, false);

                if (rolePre == null)
                {
                    roleModule[i] = null;
                }
                else
                {
                    xdRolePropSpc.xdRoleExplorer.g_Explorer = true;
                    GameObject roleObj = Instantiate(rolePre) as GameObject;
                    resourceBundleMgr.myInst.addAssetBundle(t_role.prop.fbxName);


                    //加载武器第1个插槽
                    equipBase weapon = t_role.list_equip[1];

                    xdRolePropSpc.exmodeInputTyp ti;
                    ti.weaponName = string.Empty;
                    // The model is parented to this slot's roleModuleDir entry.
                    ti.objParent = roleModuleDir[i];
                    ti.yangShi = 1;
                    ti.zeroPos = true;
                    if (weapon != null)
                    {
                        ti.weaponName = weapon.data.fbxName;
                    }

                    // "lbi"对象挂的组件为xdBaseRoleLogic
                    GameObject moduleLbi = roleObj.transform.Find("lbi").gameObject;

                    // If the lbi child lacks xdBaseRoleLogic, the instance is released and the
                    // slot's roleModule is left null.
                    if (moduleLbi.GetComponent("xdBaseRoleLogic") as xdBaseRoleLogic)
                    {
                        moduleLbi.SendMessage("initForExplorer", ti);
                    }
                    else
                    {
                        resourceBundleMgr.myInst.removeBundle(t_role.prop.fbxName, roleObj);
                        roleObj = null;
                    }
                    roleModule[i] = roleObj;
                    xdRolePropSpc.xdRoleExplorer.g_Explorer = false; //加载完成后还原该g_Explorer



                }

            }
            else
            {
                //找不到role这样，界面用空位置展示
                roleInfoList[i].gameObject.SetActive(false);
                // An empty slot hides its info item and restarts the empty-slot effect instead of
                // loading a model.
                roleModuleEmptyFx[i].gameObject.SetActive(true);
                roleModuleEmptyFx[i].Stop();
                roleModuleEmptyFx[i].Simulate(0);
                roleModuleEmptyFx[i].Play();
            }
        }

        labZhandouli.text = "" + playerDB.SumFightValue();
    }
    //角色UI界面被点击的回调
    void onRoleObjectClick(int[] posid)
    {
        // posid[0] is used as the slot index into playerListDB and roleInfoList, so it must be
        // between 0 and 4.
        int placeID = posid[0];
        //判断该对象是否存在
        if (playerListDB[placeID] != null)
        {
            infoWatcher.parentMag = this;
            infoWatcher.openRoleInfo(playerListDB[placeID], rolePlayName);
        }

        // The slot item is made usable again whether or not a role was opened.
        roleInfoList[placeID].setItemCanUse(true);
    }

}
