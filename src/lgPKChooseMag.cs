/*
 * Builds the arena opponent chooser. Up to PKRoleNumLimit opponents from
 * arenaSys.Ins.list_pkPlayer each get a model, name, rank, fight value and fight button. IniPKUI
 * is called by UIPVPMag once the list arrives, and again after a re-roll. It sets up buttons once,
 * releases old models, then fills the slots. A fight button runs CB_PK, which stores the chosen
 * opponent and opens camp setup with CampGrid pointing back here. CB_PKAllow then either starts
 * the fight through the MainGameLogic object or drops the choice.
 */
using System.Collections.Generic;
using UnityEngine;

public class lgPKChooseMag : MonoBehaviour
{
    public GameObject[] objrolelist;
    public UILabel[] PKRoleName;
    public UILabel[] PKRoleRank;
    public UILabel[] PKRoleLv;
    public UILabel[] PKRoleFight;
    public GameObject[] objFightBT;    
    private lgInfoItem[] BTInfo;

    private List<pkPlayer> PKRoleList = new List<pkPlayer>();
    private bool IniBTCS = false;
    public int PKRoleNumLimit = 5;

    private pkPlayer NowPKRoleInfo = null;
    private GameObject zoneMgr = null;

    private List<GameObject> roleObjList = new List<GameObject>();
    private List<string> roleFbxList = new List<string>();
    private lgShowPlayerInfoEve[] ShowPlayerInfoEveList;

    public GameObject[] PKRoleObject;

    /// <summary>
    /// Runs once, guarded by IniBTCS. Each fight button gets an lgInfoItem with id i that calls
    /// CB_PK by name. Each name label's parent gets an lgShowPlayerInfoEve, and zoneMgr is looked
    /// up by object name.
    /// </summary>
    void IniBT()
    {

        BTInfo = new lgInfoItem[objFightBT.Length];
        if (ShowPlayerInfoEveList == null)
        {
            ShowPlayerInfoEveList = new lgShowPlayerInfoEve[PKRoleName.Length];
        }
        int i = 0;
        for (i = 0; objFightBT != null && i < objFightBT.Length; i++)
        {
            BTInfo[i] = objFightBT[i].GetComponent<lgInfoItem>();
            if (BTInfo[i] == null)
            {
                BTInfo[i] = objFightBT[i].AddComponent<lgInfoItem>();
            }
            BTInfo[i].SetItemId(i);
            BTInfo[i].ItemButton = BTInfo[i].gameObject;
            BTInfo[i].SetUseItemButtonCallBack(this.gameObject, "CB_PK");

        }

        for (i = 0; PKRoleName != null && i < PKRoleName.Length; i++)
        {

            ShowPlayerInfoEveList[i] = PKRoleName[i].transform.parent.gameObject.GetComponent<lgShowPlayerInfoEve>();
            if (ShowPlayerInfoEveList[i] == null)
            {
                ShowPlayerInfoEveList[i] = PKRoleName[i].transform.parent.gameObject.AddComponent<lgShowPlayerInfoEve>();
            }
            ShowPlayerInfoEveList[i].isShowTeam = true;
            ShowPlayerInfoEveList[i].isShowAddDelBt = false;

        }

        if (zoneMgr == null)
        {
            zoneMgr = GameObject.Find("MainGameLogic");
        }

        if (UIChangePkList != null)
        {
            UIChangePkList.target = this.gameObject;
            UIChangePkList.functionName = "CB_ChangePkList";
            UIChangePkList.trigger = UIButtonMessage.Trigger.OnClick;
        }

    }

    /// <summary>
    /// ItemId[0] is the slot index set in IniBT. PKRoleList must still hold the list from IniPKUI,
    /// since ClearUI sets it to null.
    /// </summary>
    public void CB_PK(int[] ItemId)
    {
        CampInfoList.Ins.formation = CampInfoList.Formation.kJJC;
        CampInfoList.Ins.GetCampList();
        PopInformationWindow.ins.ShowInitCamp();
        int ItemIndex = ItemId[0];
        CampGrid.Ins.PKChooseMagid = ItemIndex;
        CampGrid.Ins.PKChooseMagObj = this;
        NowPKRoleInfo = PKRoleList[ItemIndex];
        BTInfo[ItemIndex].setItemCanUse(true);
    }

    /// <summary>
    /// The pending request fields on arenaSys are cleared for any result code.
    /// </summary>
    public void CB_PKAllow(int result)
    {
        //进行PK 0为可以PK
        arenaSys.Ins.QS_PK_OBJ = null;
        arenaSys.Ins.QS_Fun = string.Empty;

        if (result == 0)
        {
            dotaClient.Ins.ComeFrom = 2;
            dotaClient.Ins.From2Menu = (int)DungeonType.PVP;

            dotaClient.Ins.mainState.changeState("fightState");

            mapBaseInfo info = mapBaseDB.Ins.getMapBaseInfo(arenaSys.Ins.mapID);
            if (zoneMgr)
            {
                // DontRequireReceiver means a missing handler on MainGameLogic is skipped without
                // an error. The opponent and battle type are sent before the scene load request.
                zoneMgr.SendMessage("SetDuType", 2, SendMessageOptions.DontRequireReceiver);
                zoneMgr.SendMessage("SetPKRole", NowPKRoleInfo, SendMessageOptions.DontRequireReceiver);
                zoneMgr.SendMessage("loadBattleScene", info, SendMessageOptions.DontRequireReceiver);
            }

        }
        else
        {
            NowPKRoleInfo = null;
        }

    }

    /// <summary>
    /// ClearUI must run before GetPKRoleInfo. The caption button hidden here is shown again by
    /// QuitPKUI.
    /// </summary>
    public void IniPKUI()
    {
        if (!IniBTCS)
        {
            IniBTCS = true;
            IniBT();
        }
        ClearData();
        ClearUI();
        GetPKRoleInfo();
        IniPKRoleList();
        UIDungeonMag.Ins.SetShowCaptionBt(false);
    }

    public void QuitPKUI()
    {
        ClearData();
        ClearUI();
        UIIndexPanelLogic.Ins.OpenCome_HomeBt();
        UIDungeonMag.Ins.SetShowCaptionBt(true);
    }

    private void ClearData()
    {
        NowPKRoleInfo = null;
    }
    /// <summary>
    /// Returns early until IniBT has run, because BTInfo is still null then.
    /// </summary>
    private void ClearUI()
    {
        if (!IniBTCS)
        {
            return;
        }
        int i = 0;
        for (i = 0; i < BTInfo.Length; i++)
        {
            BTInfo[i].setItemCanUse(false);
            objFightBT[i].SetActive(false);
        }

        for (i = 0; i < PKRoleName.Length; i++)
        {
            PKRoleName[i].text = string.Empty;
            PKRoleName[i].gameObject.SetActive(false);
        }
        for (i = 0; i < PKRoleRank.Length; i++)
        {
            PKRoleRank[i].text = string.Empty;
            PKRoleRank[i].gameObject.SetActive(false);
        }
        for (i = 0; i < PKRoleLv.Length; i++)
        {
            PKRoleLv[i].text = string.Empty;
            PKRoleLv[i].gameObject.SetActive(false);
        }


        // roleFbxList[i] holds the model name of roleObjList[i], used to release the bundle.
        // PKRoleList is set to null afterwards, so
        // this must run before GetPKRoleInfo.
        for (i = 0; i < roleObjList.Count; i++)
        {
            roleObjList[i].transform.Find("lbi").SendMessage("DestroySelf");
            roleObjList[i].SetActive(false);
            roleObjList[i].transform.parent = null;
            resourceBundleMgr.myInst.removeBundle(roleFbxList[i], roleObjList[i]);
        }
        roleObjList.Clear();
        roleFbxList.Clear();
        PKRoleList = null;


    }


    private void GetPKRoleInfo()
    {
        PKRoleList = arenaSys.Ins.list_pkPlayer;
    }


    /// <summary>
    /// The loop stops at the smallest of the list count, the slot count and PKRoleNumLimit. A null
    /// slot, a null player or a failed creatrole leaves that slot cleared and its button hidden.
    /// </summary>
    public void IniPKRoleList()
    {
        if (PKRoleList != null && objrolelist != null)
        {

            for (int i = 0; i < PKRoleList.Count && i < objrolelist.Length && i < PKRoleNumLimit; i++)
            {
                if (objrolelist[i] != null)
                {
                    if (PKRoleList[i] != null)
                    {
                        GameObject role = lgAtlasMag.inst.creatrole(PKRoleList[i].player, objrolelist[i], false, 2);


                        if (role != null)
                        {
                            {
                                PKRoleName[i].gameObject.SetActive(true);
                                PKRoleRank[i].gameObject.SetActive(true);
                                // The level label is filled but kept hidden.
                                PKRoleLv[i].gameObject.SetActive(false);
                                BTInfo[i].gameObject.SetActive(true);
                                PKRoleName[i].text = PKRoleList[i].player.NickName;
                                PKRoleRank[i].text = PKRoleList[i].fightRank.ToString();
                                PKRoleLv[i].text = UIStringMag.inst.UI_DU_NeedLv + PKRoleList[i].player.lvl.ToString();
                                BTInfo[i].setItemCanUse(true);
								PKRoleObject[i].GetComponent<lgShowPlayerInfoEve>().playerData = PKRoleList[i];
                                PKRoleFight[i].text = PKRoleList[i].GetFightValue().ToString();
                                // roleObjList and roleFbxList are appended together so their
                                // indices stay paired for release in ClearUI.
                                roleObjList.Add(role);
                                roleFbxList.Add(PKRoleList[i].player.prop.fbxName);
                                ShowPlayerInfoEveList[i].SetRoleInfo(PKRoleList[i]);
                            }

                        }
                    }

                }
            }
        }

    }

    public List<pkPlayer> GetRoleList()
    {
        return PKRoleList;
    }
    public pkPlayer GetRole()
    {
        return NowPKRoleInfo;
    }

	public UIButtonMessage UIChangePkList;
	/// <summary>
	/// Re-rolls opponents. The listener is added before the request, and CB_GetPKRoleInfo removes
	/// it and rebuilds the slots through IniPKUI.
	/// </summary>
	public void CB_ChangePkList()
	{
		Loading.Ins.StartLoading();
		gameEventCenter.AddListener(gameEventCenter.PK_LIST_UPDATE, CB_GetPKRoleInfo);
		arenaSys.Ins.ask_reflash_pk_man_list();
	}
	
	public void CB_GetPKRoleInfo()
	{
		Loading.Ins.StopLoading();
		gameEventCenter.RemoveListener(gameEventCenter.PK_LIST_UPDATE, CB_GetPKRoleInfo);
		IniPKUI();
	}

}
