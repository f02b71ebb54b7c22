/*
 * Builds a vertical list of support characters that can be employed for a dungeon, under two
 * titles: supports from friends, then supports from world players. OpenUI wires the close button
 * once, rebuilds the list from supportSys, then fires the panel's tweeners; CloseUI tears the rows
 * down and hides the object. Each row's use button calls back CB_BT_UseThisFriend or
 * CB_BT_UseThisworldPlayer with the player's world_uuid. That id is looked up in the dictionaries
 * filled during the rebuild, and the match is handed to UIDungeonMagCS. Every spawned row is
 * tracked in obj_List, so the next rebuild or close can destroy it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDuEmployMag : MonoBehaviour
{
    public UIDungeonMag UIDungeonMagCS= null;  //是副本界面的
    public GameObject obj_Close = null;     //关闭按钮

    private bool b_iniCs = false;

    public GameObject ShowRoot = null;
    public GameObject Obj_showRolePrab = null;
    public GameObject Obj_showTipPrab = null;
    public GameObject Obj_showTitlePrab = null;
    public GameObject HeadInfoPrefeb = null;

    /// <summary>
    /// Vertical space each kind of row takes. UpdataShow advances NowHigh by the matching height
    /// after placing a row.
    /// </summary>
    public float showRolePrabH;
    public float showTipPrabH;
    public float showTitlePrabH;

    /// <summary>
    /// Local y for the next row under ShowRoot; it is reset to 0 at the start of each rebuild.
    /// </summary>
    private float NowHigh = 0f;	
		
    /// <summary>
    /// Direction multiplier for NowHigh: with -1, each row is placed below the one before.
    /// </summary>
    private int fangxiang = -1;

    /// <summary>
    /// UpdataShow fills both by reference from supportSys and ClearUI sets them to null. The
    /// use-button callbacks look up ids here.
    /// </summary>
    public Dictionary<int, friend> dic_supports = new Dictionary<int, friend>();
    public Dictionary<int, worldPlayer> dic_world_supports = new Dictionary<int, worldPlayer>();

    public int MaxFriendNum = 5;
    public int MaxworldPlayerNum = 5;

    /// <summary>
    /// Every title, tip and role row that UpdataShow spawns; ClearUI destroys them all and empties
    /// the list.
    /// </summary>
    private List<GameObject> obj_List = new List<GameObject>();
    //----------------
    void IniCS()
    {
        // Adds a UIDuButton to the close button, so its click sends ButtonOnClick("Close") to this
        // object through SendMessage. b_iniCs keeps this from running more than once.
        if (obj_Close)
        {
            UIDuButton temp = obj_Close.AddComponent<UIDuButton>();
            temp.RecObj = this.gameObject;
            temp.CallBackFun = "ButtonOnClick";
            temp.SomeData = "Close";
        }
        b_iniCs = true;
    }

    public void ButtonOnClick(string somedata)
    {
        switch (somedata)
        {
            case "Close":
                CloseUI();
                break;
        }
    }

    //这个UI是统一管理的  所以这样写
    public void OpenUI()
    {
        if (!b_iniCs)
        {
            IniCS();
        }
        UpdataOnceUI();
        // After the rebuild, the panel's tweeners and an optional training callback are fired.
        // DontRequireReceiver keeps a missing method on the target from logging an error.
        UIIndexPanelLogic.Ins.GetUITweeners(null, this.gameObject.GetComponentsInChildren<UITweener>());
        if (UIIndexPanelLogic.Ins != null)
        {
            if(UIIndexPanelLogic.Ins.CB_Trainobj != null && UIIndexPanelLogic.Ins.CB_Trainfun != string.Empty)
                UIIndexPanelLogic.Ins.CB_Trainobj.SendMessage(UIIndexPanelLogic.Ins.CB_Trainfun, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void CloseUI()
    {
        ClearUI();
        this.gameObject.SetActive(false);
    }

    public void ClearUI()
    {
        if(obj_List!= null)
        {
            for (int i = 0; i < obj_List.Count; i++)
            {
                // Unity destroys objects at the end of the frame, so rows are detached and
                // deactivated first to leave the layout and the view at once. Head icons parented
                // under a row are destroyed with it.
                obj_List[i].transform.parent = null;
                obj_List[i].SetActive(false);
                Object.Destroy(obj_List[i], 0);
            }
        }
        obj_List.Clear();
        // UpdataShow assigns both again from supportSys on the next rebuild.
        dic_supports = null;
        dic_world_supports = null;
    }

    public void UpdataOnceUI()
    {
        // Clearing first keeps repeated opens from stacking copies of the rows.
        ClearUI();
        UpdataShow();
    }


    public void UpdataShow()
    {
        dic_supports = supportSys.Ins.dic_supports;
        dic_world_supports = supportSys.Ins.dic_world_supports;

        // Example with showTitlePrabH 40 and showRolePrabH 100: the title sits at y 0 and NowHigh
        // becomes -40. The first friend goes at -40, the second at -140, and NowHigh ends at -240
        // for the next block.
        NowHigh = 0f;

        GameObject tempobj = NewGameObj(Obj_showTitlePrab, ShowRoot, NowHigh);
        obj_List.Add(tempobj);
        SetTip(tempobj, UIStringMag.inst.UI_Employ_F);
        NowHigh += showTitlePrabH * fangxiang;

        // The branch depends on whether the player has any friends, not on dic_supports. With
        // friends but no friend supports, the loop adds nothing and the NoUseFriend tip follows;
        // with no friends, only the NoFriend tip shows.
        if(friendMgr.Ins.dic_friends.Count >0)      //優先是友勤支援
        {
            foreach (KeyValuePair<int, friend> kvp in dic_supports)
            {
                friend thisfriend = kvp.Value;

                GameObject roleinfoobj = NewGameObj(Obj_showRolePrab, ShowRoot, NowHigh);
                //绘制图标
                GameObject headobj = Object.Instantiate(HeadInfoPrefeb) as GameObject;
                headobj.transform.parent = roleinfoobj.transform.FindChild("Headpic");
                headobj.transform.localPosition = Vector3.zero;
                headobj.transform.localScale = Vector3.one;
                if (headobj.GetComponent<BoxCollider>() != null)
                {
                    headobj.GetComponent<BoxCollider>().enabled = false;
                }
                headobj.GetComponent<lgHeroCardMag>().InitTouxiang(kvp.Value.player,false,true);
                obj_List.Add(roleinfoobj);

                // The component added to Headpic gets the friend record, with team display and the
                // add/delete buttons turned off.
                lgShowPlayerInfoEve Touxiangshowcs = roleinfoobj.transform.FindChild("Headpic").gameObject.AddComponent<lgShowPlayerInfoEve>();
                Touxiangshowcs.SetRoleInfo(kvp.Value);
                Touxiangshowcs.isShowTeam = false;
                Touxiangshowcs.isShowAddDelBt = false;

                // Friend rows keep the add-friend button hidden.
                lgAddFriendEve tempAddFriendScript = roleinfoobj.GetComponent<lgAddFriendEve>();
                if (tempAddFriendScript != null)
                {
                    tempAddFriendScript.NoShowAddFriend();
                }

                SetFriend(roleinfoobj,thisfriend);

                NowHigh += showRolePrabH * fangxiang;
            }

            if (dic_supports.Count == 0)
            {
                GameObject temptipobj = NewGameObj(Obj_showTipPrab, ShowRoot, NowHigh);
                obj_List.Add(temptipobj);
                SetTip(temptipobj, UIStringMag.inst.UI_Employ_NoUseFriend);
                NowHigh += showTipPrabH * fangxiang;
            }



        }

        else
        {           //顯示沒有朋友支援，且提示線申請
            GameObject temptipobj = NewGameObj(Obj_showTipPrab, ShowRoot, NowHigh);
            obj_List.Add(temptipobj);
            SetTip(temptipobj, UIStringMag.inst.UI_Employ_NoFriend);
            NowHigh += showTipPrabH * fangxiang;
        }


        


        tempobj = NewGameObj(Obj_showTitlePrab, ShowRoot, NowHigh);
        obj_List.Add(tempobj);
        SetTip(tempobj, UIStringMag.inst.UI_Employ_E);
        NowHigh += showTitlePrabH * fangxiang;

        // World players are listed with no friend-count check. When there are none, this block
        // stays empty but its title still shows.
        foreach (KeyValuePair<int, worldPlayer> kvp in dic_world_supports)      //显示路人玩家支援
        {
            worldPlayer thisfriend = kvp.Value;

            GameObject roleinfoobj = NewGameObj(Obj_showRolePrab, ShowRoot, NowHigh);
            //绘制图标
            GameObject headobj = Object.Instantiate(HeadInfoPrefeb) as GameObject;
            headobj.transform.parent = roleinfoobj.transform.FindChild("Headpic");
            headobj.transform.localPosition = Vector3.zero;
            headobj.transform.localScale = Vector3.one;
            if (headobj.GetComponent<BoxCollider>() != null)
            {
                headobj.GetComponent<BoxCollider>().enabled = false;
            }
            headobj.GetComponent<lgHeroCardMag>().InitTouxiang(kvp.Value.player,false,true);
            obj_List.Add(roleinfoobj);
            SetworldPlayer(roleinfoobj,thisfriend);

            // Unlike friend rows, the head info component here is keyed by world_uuid instead of
            // being given a record.
            lgShowPlayerInfoEve Touxiangshowcs = roleinfoobj.transform.FindChild("Headpic").gameObject.AddComponent<lgShowPlayerInfoEve>();
            Touxiangshowcs.SetWorldId(thisfriend.world_uuid);
            Touxiangshowcs.isShowTeam = false;
            Touxiangshowcs.isShowAddDelBt = false;

            lgAddFriendEve tempAddFriendScript = roleinfoobj.GetComponent<lgAddFriendEve>();
            if (tempAddFriendScript != null)
            {
                tempAddFriendScript.NoShowAddFriend();
                // The add-friend button is hidden, then shown again only when is_ask_add_friend
                // returns 0 for this player.
                if (friendMgr.Ins.is_ask_add_friend(thisfriend.world_uuid) == 0)
                {
                    tempAddFriendScript.ShowAddFriend(thisfriend.world_uuid);
                }
                
            }
            NowHigh += showRolePrabH * fangxiang;
        }
    }

    /// <summary>
    /// Spawns the prefab under parent at local (0, high, 0) with unit scale. Adding the result to
    /// obj_List is left to the caller.
    /// </summary>
    private GameObject NewGameObj(GameObject prab,GameObject parent ,float high)
    {
        GameObject tempobj = Object.Instantiate(prab) as GameObject;
        tempobj.transform.parent = parent.transform;
        tempobj.transform.localPosition = new Vector3(0, high, 0);
        tempobj.transform.localScale = Vector3.one;
        return tempobj;
    }

    private void SetTip(GameObject thisobj, string tip)
    {
        lgInfoItem tempinfo = thisobj.GetComponent<lgInfoItem>();
        if (tempinfo != null)
        {
            tempinfo.SetShow(tip);
        }
        else
        {
            Debug.Log("SetTip() ERROR--- No lgInfoItem tip = " + tip);
        }
    }

    private void SetFriend(GameObject thisobj, friend thisfriend)
    {
        lgInfoItem tempinfo = thisobj.GetComponent<lgInfoItem>();
        if (tempinfo != null)
        {
            string str1 = string.Empty, str2 = string.Empty, str3 = string.Empty;
            // Quality indexes the color list with quality - 1 but the frame arrays with quality
            // itself, and index 0 gives the shared base. For quality 3: color index 2, bottoms [0]
            // and [3].
            str1 = UIStringMag.inst.UI_QualityFrontColor[thisfriend.player.prop.quality - 1] + thisfriend.player.NickName;
            str2 = UIStringMag.inst.UI_DU_NeedLv + thisfriend.player.lvl.ToString();
            int value = thisfriend.player.getFight();
            str3 = value.ToString();

            tempinfo.SetShow(str1, str2, str3);
            tempinfo.SetItemId(thisfriend.world_uuid);
            tempinfo.SetShowIcon(thisfriend.player.prop.icon_atlas, thisfriend.player.prop.icon_spriteName);

            string bg1 = equipDefine.HeroQuality_Head_Bottom[0];
            string bg2 = equipDefine.HeroQuality_Head_Bottom[thisfriend.player.prop.quality];
            string btbg1 = equipDefine.HeroQuality_Head_Edge[0];
            string btbg2 = equipDefine.HeroQuality_Head_Edge[thisfriend.player.prop.quality];

            tempinfo.SetShowIcon2(bg1, bg2);
            tempinfo.SetShowIcon3(btbg1, btbg2);

            // The use button shows the support text and calls back CB_BT_UseThisFriend on this
            // object. The last argument is 0 here and 1 on world-player rows.
            tempinfo.SetUseBTLabel(UIStringMag.inst.UI_Employ_zhiyuan, 0);
            tempinfo.SetUseItemButtonCallBack(this.gameObject, "CB_BT_UseThisFriend", 0);
        }
        else
        {
            Debug.Log("SetFriend() ERROR--- No lgInfoItem");
        }
        
		
    }

    private void SetworldPlayer(GameObject thisobj, worldPlayer thisfriend)
    {
        lgInfoItem tempinfo = thisobj.GetComponent<lgInfoItem>();
        if (tempinfo != null)
        {
            string str1 = string.Empty, str2 = string.Empty, str3 = string.Empty;

            // A positive qualityLvl is appended as "+n", so qualityLvl 2 gives the name followed
            // by +2. A value of 0 or less shows the bare name.
            if (thisfriend.player.qualityLvl > 0)
            {
                str1 = UIStringMag.inst.UI_QualityFrontColor[thisfriend.player.prop.quality - 1] + thisfriend.player.nickName + "+" + thisfriend.player.qualityLvl.ToString();
            }
            else
            {
                str1 = UIStringMag.inst.UI_QualityFrontColor[thisfriend.player.prop.quality - 1] + thisfriend.player.nickName;
            }

            str2 = UIStringMag.inst.UI_DU_NeedLv + thisfriend.player.lvl.ToString();
            int fightValue = thisfriend.player.getFight();
            str3 = fightValue.ToString();
            string tempStr = thisfriend.employPrice.ToString();

            tempinfo.SetShow(str1, str2, str3);
            tempinfo.SetItemId(thisfriend.world_uuid);
            tempinfo.SetShowIcon(thisfriend.player.prop.icon_atlas, thisfriend.player.prop.icon_spriteName);

            string bg1 = equipDefine.HeroQuality_Head_Bottom[0];
            string bg2 = equipDefine.HeroQuality_Head_Bottom[thisfriend.player.prop.quality];
            string btbg1 = equipDefine.HeroQuality_Head_Edge[0];
            string btbg2 = equipDefine.HeroQuality_Head_Edge[thisfriend.player.prop.quality];

            tempinfo.SetShowIcon2(bg1, bg2);
            tempinfo.SetShowIcon3(btbg1, btbg2);

            // The use button shows the employ price instead of a fixed label, and its click goes
            // to CB_BT_UseThisworldPlayer.
            tempinfo.SetUseBTLabel(tempStr, 1);
            tempinfo.SetUseItemButtonCallBack(this.gameObject, "CB_BT_UseThisworldPlayer", 1);
        }
        else
        {
            Debug.Log("SetworldPlayer() ERROR--- No lgInfoItem");
        } 
    }

    public void CB_BT_UseThisFriend(int[] ids)
    {

        if (UIDungeonMagCS)
        {
            // ids[0] is the world_uuid given to SetItemId. If no dungeon manager is set, or the id
            // is no longer in dic_supports, the click does nothing.
            int theid = ids[0];//此为world_uuid
            if (dic_supports.ContainsKey(theid))
            {
                UIDungeonMagCS.CB_BT_ChooseEmploy(dic_supports[theid]);
            }
        }
    }

    public void CB_BT_UseThisworldPlayer(int[] ids)
    {

        if (UIDungeonMagCS)
        {
            int theid = ids[0];//此为world_uuid
            if (dic_world_supports.ContainsKey(theid))
            {
                // The check is strict: a price equal to the player's coin still goes through. A
                // higher price shows a notice message and chooses nothing.
                if (dic_world_supports[theid].employPrice > dotaClient.Ins.theMe.coin)
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT45", 0);
                }
                else
                {
                    UIDungeonMagCS.CB_BT_ChooseEmploy(dic_world_supports[theid]);
                }
            }
        }
    }
}
