/*
 * Opens the role-watch view for a player when clicked. Start picks the click source: the
 * bt_PlayerInfo button of a PVPRankListItem on the same object, or the object itself. If a
 * pkPlayer is already cached, whether set directly or from an earlier reply, the view opens at
 * once. Otherwise the player is requested by world id through worldPlayerMgr, and the named reply
 * callback caches the result and opens the view.
 */
using UnityEngine;

public class lgShowPlayerInfoEve : MonoBehaviour {

    /// <summary>
    /// Set by SetWorldId and 0 until then.
    /// </summary>
    int Roleworld_id = 0;
    pkPlayer RoleInfo;
    public bool isjjc = false;
    public pkPlayer playerData=null;
    public bool isShowTeam=true;
    public bool isShowAddDelBt = true;


    void Start()
    {
        PVPRankListItem altem=gameObject.GetComponent<PVPRankListItem>();
        if(altem!=null)
        {
            UIEventListener.Get(altem.bt_PlayerInfo).onClick = CllickFunc;
        }
        else
        {
            UIEventListener.Get(gameObject).onClick = ClickFunJJcTiaoZhan;
        }
    }

    public void CllickFunc(GameObject go)
    {
        SoundMag.Ins.Play("EUI34", false, PlayType.PT_Effect);
        if (RoleInfo != null)
        {
            uiRoleWatchMag.inst.openRoleWatch(RoleInfo, isShowTeam, isShowAddDelBt, false);
        }
        else
        {
            // Only ids above 0 are requested here, while ClickFunJJcTiaoZhan requests even with 0.
            if (Roleworld_id > 0)
            {
                worldPlayerMgr.Ins.CB_Obj = gameObject;
                worldPlayerMgr.Ins.CB_Fun = "CB_ask_world_player_info";
                // isjjc picks the arena query instead of the general one.
                if(isjjc)
                    worldPlayerMgr.Ins.ask_world_player_info_for_jjc(Roleworld_id);
                else
                    worldPlayerMgr.Ins.ask_world_player_info(Roleworld_id);
            }
        }
    }

    public void SetRoleInfo(pkPlayer thisRoleInfo)
    {
        RoleInfo = thisRoleInfo;
    }

    public void SetWorldId(int worldid)
    {
        Roleworld_id = worldid;
    }

    public void CB_ask_world_player_info(pkPlayer thisRole)
    {
        // Clears the shared registration first. A null reply leaves RoleInfo unset, so the next
        // click asks again.
        worldPlayerMgr.Ins.CB_Obj = null;
        worldPlayerMgr.Ins.CB_Fun = string.Empty;
        if (thisRole != null)
        {
            RoleInfo = thisRole;
            uiRoleWatchMag.inst.openRoleWatch(RoleInfo, isShowTeam, isShowAddDelBt, false);
        }
    }

    void ClickFunJJcTiaoZhan(GameObject go)
    {
        if (RoleInfo != null)
        {
            uiRoleWatchMag.inst.openRoleWatch(RoleInfo, isShowTeam, isShowAddDelBt, false);
        }
        else
        {
            worldPlayerMgr.Ins.CB_Obj = gameObject;
            worldPlayerMgr.Ins.CB_Fun = "ShowJJc";
            if (isjjc)
                worldPlayerMgr.Ins.ask_world_player_info_for_jjc(Roleworld_id);
            else
                worldPlayerMgr.Ins.ask_world_player_info(Roleworld_id);
        }
    }

    void ShowJJc(pkPlayer thisRole)
    {
        // Same as CB_ask_world_player_info: caches a non-null reply and opens the view.
        worldPlayerMgr.Ins.CB_Obj = null;
        worldPlayerMgr.Ins.CB_Fun = string.Empty;
        if (thisRole != null)
        {
            RoleInfo = thisRole;
            uiRoleWatchMag.inst.openRoleWatch(RoleInfo, isShowTeam, isShowAddDelBt, false);
        }
    }
}
