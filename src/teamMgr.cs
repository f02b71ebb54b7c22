/*
 * Keeps the client's copy of the player's teams. It holds a list of fixed-size slot teams, tracks
 * which one is the current fight team, and offers helpers that change slots and captains and turn
 * everything into one string for the server. net_init_team_SB rebuilds the list from a server
 * dictionary, and _apple_team_to_roles then marks the fight team's roles as fighting and refreshes
 * captain flags. Edits to the side teams go through the c_* methods, which change the local teamr
 * and then send the whole team list built by get_team_net_info. Replies come back through static
 * handlers that stop the loading screen and notify CB_obj. The same source also holds buff and
 * area-buff data classes that parse comma-separated table fields into numbers and scale them by
 * quality and level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton module reached through Ins. The teamr constructor also reads teamMgr.Ins, so building
/// the first teamr also creates the manager.
/// </summary>
public class teamMgr : gameModulebase
{
    /// <summary>
    /// Holds the role last passed to set_Captain. is_Captain compares against it by reference, and
    /// it is kept apart from captain_id and the isCaptain flags.
    /// </summary>
    private normalRoleBase theCaptain;
    /// <summary>
    /// Id of the current fight team that get_fight_teamr looks up. 0 means no team is loaded yet,
    /// and get_team_net_info turns it into 1 before sending.
    /// </summary>
    public int cur_team_id = 0;
    /// <summary>
    /// Target of SendMessage in do_set_captain and do_set_Up_Baby. A reply is forwarded only when
    /// both CB_obj and CB_fun are set.
    /// </summary>
    public GameObject CB_obj;
    /// <summary>
    /// All teams the client knows, searched linearly by teamID. The order is the server table's
    /// order plus any teams appended by the ask_update_* methods, and get_team_net_info sends them
    /// in this order.
    /// </summary>
    public List<teamr> list_team = new List<teamr>();
    /// <summary>
    /// Added to a zone id to get the team id, so zone 2 maps to team 102.
    /// </summary>
    public int ZY_ID_offset = 100;
    /// <summary>
    /// Number of slots per team. teamr fills this many nulls when constructed, and addTeamr rejects
    /// a 1-based pos above it.
    /// </summary>
    public int baby_max = 5;
    /// <summary>
    /// Fixed team ids for special lineups. These are looked up directly, not through ZY_ID_offset.
    /// </summary>
    public int JJCTeamId = 10001;
    public int JDCTeamId = 10002;
    public int YZTeamId = 10003;
    public int JJCDefenceTeamId = 10004;
    public int UnionBossId = 10005;
    /// <summary>
    /// False when _apple_team_to_roles ran before dotaClient.Ins.theMe existed; bak_captain_info
    /// then applies the team again.
    /// </summary>
    public bool is_init_captain = true;

    /// <summary>
    /// Name of the method invoked on CB_obj; an empty string turns the callback off.
    /// </summary>
    public string CB_fun = string.Empty;

    private static teamMgr _ins = null;
    /// <summary>
    /// Created on first read. re_login_game clears its data but keeps the same instance.
    /// </summary>
    public static teamMgr Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new teamMgr();
            }
            return _ins;
        }
    }

    /// <summary>
    /// Runs on re-login so that teams from the previous session are not reused.
    /// </summary>
    public override void re_login_game()
    {
        _clear_team();
    }

    /// <summary>
    /// Resets to the no-team state. is_init_captain goes back to true, so bak_captain_info does
    /// nothing until the next apply.
    /// </summary>
    private void _clear_team()
    {
        cur_team_id = 0;
        list_team.Clear();
        is_init_captain = true;
    }

    /// <summary>
    /// Linear search for the team whose id equals cur_team_id. Returns null when none matches, for
    /// example before net_init_team_SB has run.
    /// </summary>
    public teamr get_fight_teamr()
    {
        int a = list_team.Count;
        for (int i = 0; i < a; i++)
        {
            teamr t = list_team[i];
            if (t.teamID == cur_team_id)
            {
                return t;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns only the first team with this id, or null when there is none.
    /// </summary>
    public teamr get_teamr(int id)
    {
        int a = list_team.Count;
        for (int i = 0; i < a; i++)
        {
            teamr t = list_team[i];
            if (t.teamID == id)
            {
                return t;
            }
        }
        return null;
    }



    public bool is_Captain(normalRoleBase role)
    {
        if (role == theCaptain)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns a new list with one entry per slot of the fight team, keeping empty slots as null,
    /// so index i is slot i+1. With no fight team the list is empty.
    /// </summary>
    public List<normalRoleBase> get_fight_babys()
    {
        List<normalRoleBase> alive_rs = new List<normalRoleBase>();
        teamr fight_team = get_fight_teamr();
        if (fight_team == null)
        {
            return alive_rs;
        }
        // Rewrites the isCaptain flags of the player and every member first. This dereferences
        // dotaClient.Ins.theMe, so the player object must exist.
        fight_team.c_init_captain();
        int a = fight_team.roles.Count;
        for (int i = 0; i < a; i++)
        {
            normalRoleBase hr = fight_team.roles[i];
            if (hr == null)
            {
                alive_rs.Add(hr);
                continue;
            }
            if (hr.get_real_id() == 0)
            {
                //this is me    
                alive_rs.Add(hr);
            }
            else
            {
                alive_rs.Add(hr);
            }
        }
        return alive_rs;
    }


    /// <summary>
    /// Searches only the current fight team, going through get_fight_babys, so captain flags are
    /// refreshed as a side effect. Returns null when no slot holds that real id.
    /// </summary>
    public normalRoleBase get_role_by_real_id(int real_id)
    {
        List<normalRoleBase> all_babys = get_fight_babys();
        int a = all_babys.Count;
        for (int i = 0; i < a; i++)
        {
            normalRoleBase hr = all_babys[i];
            if ((hr != null) && hr.get_real_id() == real_id)
            {
                return hr;
            }
        }
        return null;
    }

    /// <summary>
    /// Hands the lookup entirely to SMSys; the teams here are not searched.
    /// </summary>
    public normalRoleBase get_role_or_xhb_by_real_id(int real_id)
    {
        return SMSys.Ins.get_xhb_by_real_id(real_id);
    }

    //获取当前出战所有存活的人
    public List<normalRoleBase> get_fight_babys_all_active()
    {
        // Same slots as get_fight_babys with the empty ones dropped, so indexes no longer match
        // slot positions.
        List<normalRoleBase> all_babys = get_fight_babys();
        List<normalRoleBase> active_list = new List<normalRoleBase>();
        int a = all_babys.Count;
        for (int i = 0; i < a; i++)
        {
            normalRoleBase hr = all_babys[i];
            if (hr != null)
            {
                active_list.Add(hr);
            }
        }
        return active_list;
    }

    public void set_Captain(normalRoleBase role)
    {
        theCaptain = role;
    }

    /// <summary>
    /// Fallback for when the server reports current team 0. It builds team 1 holding only the
    /// player in slot 1, with captain_id 0 meaning the player, makes it current and applies it.
    /// </summary>
    private void _init_zero_team()
    {
        cur_team_id = 1;
        teamr t = new teamr();
        t.teamID = 1;
        t.captain_id = 0;
        t.addTeamr(dotaClient.Ins.theMe, 1);
        list_team.Add(t);
        _apple_team_to_roles();

        return;

    }

    /// <summary>
    /// Expects a dictionary with "current" (the fight team id) and "table" (a list of teams, each
    /// with "id", "captain" and "row"). All teams are cleared first, so a parse that throws part
    /// way leaves only the teams added before it.
    /// </summary>
    public void net_init_team_SB(object team)
    {
        _clear_team();
        //一开始同步阵型信息
        IDictionary dic = team as IDictionary;       //解析所有宝宝信息
        // This local shadows the field, which is set only after the zero check. A value of 0 here
        // ignores "table" and skips the SMSys sync.
        int cur_team_id = Convert.ToInt32(dic["current"]);
        if (cur_team_id == 0)
        {
            _init_zero_team();
            return;
        }
        this.cur_team_id = cur_team_id;
        List<object> list_t = dic["table"] as List<object>;
        int a = list_t.Count;
        for (int j = 0; j < a; j++)
        {
            IDictionary team_dic = list_t[j] as IDictionary;
            teamr t = new teamr();
            t.teamID = Convert.ToInt32(team_dic["id"]);
            t.captain_id = Convert.ToInt32(team_dic["captain"]);
            // Row index i becomes slot i+1 because addTeamr counts positions from 1.
            List<object> list_row = team_dic["row"] as List<object>;
            int c = list_row.Count;
            for (int i = 0; i < c; i++)
            {
                // Row values: 0 places the player, -1 leaves the slot null, and any other value is
                // a baby real id.
                int real_id = Convert.ToInt32(list_row[i]);
                if (real_id == 0)
                {
                    //this is me
                    t.addTeamr(dotaClient.Ins.theMe, i + 1);
                    continue;
                }
                else if (real_id == -1)
                {
                    //this pos is emppty
                    continue;
                }
                int pos = 0;
                // A baby must be in the pack and summoned. Otherwise the error is logged and the
                // slot stays empty rather than failing the whole team.
                normalRoleBase hr = babyPackMgr.Ins.get_baby_by_realid_SB(real_id, ref pos);
                if (hr == null)
                {
                    Debug.LogError("宝宝列表中无队伍的人" + real_id);
                    continue;
                }
                if (!hr.is_call)
                {
                    Debug.LogError("出战队伍中有未召唤的英雄 错误" + real_id);
                    continue;
                }
                t.addTeamr(hr, i + 1);
            }//for(int i =0;i<c;i++)
            list_team.Add(t);
            // For team 1, CheckMainTeamInfo forces slot 0 to the player. Every other team gets its
            // isCaptain flags set from captain_id by InitCaptain.
            if (t.teamID == 1)
            {
                //主队伍信- main team
                CheckMainTeamInfo();
            }
            if (t.teamID != 1)
            {
                InitCaptain(t.teamID);
            }
        }//for(int j=0;j<a;j++)
        // Runs after every team is in list_team so that get_fight_teamr can find the current one.
        _apple_team_to_roles();

        // Gets the same raw dictionary so that SMSys reads its own part of the data.
        SMSys.Ins.sync_xhb_info(team);
    }

    /// <summary>
    /// Clears the fight state of all babies, then marks each role in the current fight team as
    /// baby_fight. Captain flags need dotaClient.Ins.theMe, so when the player does not exist yet
    /// it records is_init_captain = false for bak_captain_info to retry.
    /// </summary>
    private void _apple_team_to_roles()
    {
        teamr fight_t = get_fight_teamr();
        if (fight_t == null)
        {
            return;
        }
        babyPackMgr.Ins.clear_baby_fight_state(true);
        int a = fight_t.roles.Count;
        for (int i = 0; i < a; i++)
        {
            normalRoleBase role = fight_t.roles[i];
            if (role != null)
            {
                role.State = babyState.baby_fight;
            }
        }
        if (dotaClient.Ins.theMe != null)
        {
            fight_t.c_init_captain();
            is_init_captain = true;
        }
        else
        {
            is_init_captain = false;
        }

    }

    /// <summary>
    /// 初始化除主队伍的其他队伍队长
    /// </summary>
    /// <param name="teamid"></param>
    private void InitCaptain(int teamid)
    {
        teamr t = teamMgr.Ins.get_teamr(teamid);
        if (t == null)
        {
            return;
        }
        // Two passes: every flag is cleared before any is set, so only members whose real id
        // equals captain_id end up flagged. Unlike teamr.c_init_captain, this leaves the player's
        // flag alone.
        int a = t.roles.Count;
        for (int i = 0; i < a; i++)
        {
            normalRoleBase role = t.roles[i];
            if (role != null)
            {
                role.isCaptain = false;
            }
        }
        for (int i = 0; i < a; i++)
        {
            normalRoleBase role = t.roles[i];
            if (role != null)
            {
                if (role.get_real_id() == t.captain_id)
                {
                    role.isCaptain = true;
                }
            }
        }
    }

    /// <summary>
    /// Applies the fight team again if the last apply ran without the player object; otherwise it
    /// does nothing.
    /// </summary>
    public void bak_captain_info()
    {
        if (!is_init_captain)
        {
            _apple_team_to_roles();
        }
    }

    /// <summary>
    /// 同步队形给后台
    /// </summary>
    /// <returns></returns>
    public string get_team_net_info()
    {
        // Turning 0 into 1 changes the stored field as well as the output.
        if (cur_team_id == 0)
        {
            cur_team_id = 1;
        }
        // Output is "current," followed by teams separated by ";", each written as
        // "id_slot1_..._slotN:captain" with -1 for an empty slot. For example, current team 1 and
        // a single team 1 whose slots hold real ids 0 and 37 then three empties, captain 0, gives
        // "1,1_0_37_-1_-1_-1:0".
        string current_team = cur_team_id.ToString();
        current_team = current_team + ",";
        int a = list_team.Count;
        for (int i = 0; i < a; i++)
        {
            string temp = string.Empty;
            if (i != 0)
            {
                temp += ";";
            }
            string temp1;
            teamr t = list_team[i];
            temp1 = t.teamID.ToString();
            int r = t.roles.Count;
            // Team 1 is normalized before its slots are written, so what is sent can differ from
            // the slot order held before the call.
            if (t.teamID == 1)
            {
                CheckMainTeamInfo();
            }
            for (int j = 0; j < r; j++)
            {
                temp1 += "_";
                normalRoleBase hr = t.roles[j];
                if (hr != null)
                {
                    int real_id = hr.get_real_id();
                    temp1 += real_id
                        .ToString();
                }
                else
                {
                    temp1 += "-1";
                }
            }
            temp1 += ":";
            temp1 += t.captain_id.ToString();
            temp += temp1;
            current_team += temp;
        }//for(int i=0;i<a;i++)

        return current_team;
    }

    /// <summary>
    /// 获取阵灵信息  _id_uppos
    /// </summary>
    /// <returns></returns>
    public string get_team_net_info_SM()
    {
        // Joins c_get_SM_info of each non-empty fight slot with ";". The list has no nulls, so the
        // i > 0 test places the separators correctly.
        string ret = string.Empty;
        List<normalRoleBase> list_t = teamMgr.Ins.get_fight_babys_all_active();
        int a = list_t.Count;
        for (int i = 0; i < a; i++)
        {
            normalRoleBase p = list_t[i];
            if (p == null)
            {
                continue;
            }
            if (i > 0)
            {
                ret += ";";
            }
            ret += p.c_get_SM_info();
        }
        return ret;
    }

    /// <summary>
    /// 队形变更
    /// </summary>
    /// <returns></returns>

    public int c_baby_fight(normalRoleBase role, int team_id, int pos)
    {
        // Changes only the current fight team and sends nothing. Returns -1 when there is no fight
        // team, -2 when a member already has the role's real id, and 0 otherwise.
        teamr t = teamMgr.Ins.get_fight_teamr();
        if (t == null)
        {
            return -1;
        }
        if (t.is_have(role))
        {
            return -2;
        }
        t.addTeamr(role, pos);
        return 0;
    }
    public int c_baby_rest(normalRoleBase role, int team_id)
    {
        // Removal counterpart, local only. Returns -1 with no fight team, -2 when no member has
        // the role's real id, and 0 otherwise.
        teamr t = teamMgr.Ins.get_fight_teamr();
        if (t == null)
        {
            return -1;
        }
        if (t.is_have(role) == false)
        {
            return -2;
        }
        t.removeTeamr(role);
        return 0;
    }

    /// <summary>
    /// 主城队伍变更
    /// </summary>
    /// <param name="role"></param>
    /// <param name="team_id"></param>
    /// <returns></returns>
    public int c_zy_baby_fight(normalRoleBase role, int team_id, int pos)
    {
        // The zone team id is ZY_ID_offset + team_id, so zone 3 is team 103. Uses the same -1/-2/0
        // codes as c_baby_fight, but on success it shows the loading screen and sends the full
        // team list; do_set_Up_Baby stops the loading screen when the reply arrives.
        int near_teamid = ZY_ID_offset + team_id;
        teamr t = teamMgr.Ins.get_teamr(near_teamid);
        if (t == null)
        {
            return -1;
        }
        if (t.is_have(role))
        {
            return -2;
        }
        t.addTeamr(role, pos);
        Loading.Ins.StartLoading();
        ask_save_up_baby();
        return 0;
    }
    public int c_zy_baby_rest(normalRoleBase role, int team_id)
    {
        // Removal counterpart with the same id mapping, codes and save.
        int near_teamid = ZY_ID_offset + team_id;
        teamr t = teamMgr.Ins.get_teamr(near_teamid);
        if (t == null)
        {
            return -1;
        }
        if (t.is_have(role) == false)
        {
            return -2;
        }
        t.removeTeamr(role);
        Loading.Ins.StartLoading();
        ask_save_up_baby();
        return 0;
    }

    /// <summary>
    /// 江湖擂台阵型布置
    /// </summary>
    /// <param name="role"></param>
    /// <returns></returns>
    public int c_jjc_baby_fight(normalRoleBase role, int pos)
    {
        // Same add-and-save pattern on the fixed JJCTeamId team. It returns -1 until
        // ask_update_JJC_team has created that team.
        teamr t = teamMgr.Ins.get_teamr(JJCTeamId);
        if (t == null)
        {
            return -1;
        }
        if (t.is_have(role))
        {
            return -2;
        }
        t.addTeamr(role, pos);
        Loading.Ins.StartLoading();
        ask_save_up_baby();
        return 0;
    }
    public int c_jjc_baby_rest(normalRoleBase role)
    {
        teamr t = teamMgr.Ins.get_teamr(JJCTeamId);
        if (t == null)
        {
            return -1;
        }
        if (t.is_have(role) == false)
        {
            return -2;
        }
        t.removeTeamr(role);
        Loading.Ins.StartLoading();
        ask_save_up_baby();
        return 0;
    }

    /// <summary>
    /// 日常 --祭灯 
    /// </summary>
    /// <param name="role"></param>
    /// <returns></returns>
    public int c_jdc_baby_fight(normalRoleBase role, int pos)
    {
        // Same add-and-save pattern on JDCTeamId; the matching rest method differs only in calling
        // removeTeamr.
        teamr t = teamMgr.Ins.get_teamr(JDCTeamId);
        if (t == null)
        {
            return -1;
        }
        if (t.is_have(role))
        {
            return -2;
        }
        t.addTeamr(role, pos);
        Loading.Ins.StartLoading();
        ask_save_up_baby();
        return 0;
    }
    public int c_jdc_baby_rest(normalRoleBase role)
    {
        teamr t = teamMgr.Ins.get_teamr(JDCTeamId);
        if (t == null)
        {
            return -1;
        }
        if (t.is_have(role) == false)
        {
            return -2;
        }
        t.removeTeamr(role);
        Loading.Ins.StartLoading();
        ask_save_up_baby();
        return 0;
    }

    /// <summary>
    /// 押镖镖船
    /// </summary>
    /// <param name="role"></param>
    /// <returns></returns>
    public int c_yz_baby_fight(normalRoleBase role, int pos)
    {
        // Same pattern on YZTeamId, whose team ask_update_YZ_team creates.
        teamr t = teamMgr.Ins.get_teamr(YZTeamId);
        if (t == null)
        {
            return -1;
        }
        if (t.is_have(role))
        {
            return -2;
        }
        t.addTeamr(role, pos);
        Loading.Ins.StartLoading();
        ask_save_up_baby();
        return 0;
    }
    public int c_yz_baby_rest(normalRoleBase role)
    {
        teamr t = teamMgr.Ins.get_teamr(YZTeamId);
        if (t == null)
        {
            return -1;
        }
        if (t.is_have(role) == false)
        {
            return -2;
        }
        t.removeTeamr(role);
        Loading.Ins.StartLoading();
        ask_save_up_baby();
        return 0;
    }

    /// <summary>
    /// 江湖擂台防守
    /// </summary>
    /// <param name="role"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public int c_JJC_Defence(normalRoleBase role, int pos)
    {
        // Same pattern on JJCDefenceTeamId.
        teamr t = teamMgr.Ins.get_teamr(JJCDefenceTeamId);
        if (t == null)
        {
            return -1;
        }
        if (t.is_have(role))
        {
            return -2;
        }
        t.addTeamr(role, pos);
        Loading.Ins.StartLoading();
        ask_save_up_baby();
        return 0;
    }
    public int c_JJC_Defence_rest(normalRoleBase role)
    {
        teamr t = teamMgr.Ins.get_teamr(JJCDefenceTeamId);
        if (t == null)
        {
            return -1;
        }
        if (t.is_have(role) == false)
        {
            return -2;
        }
        t.removeTeamr(role);
        Loading.Ins.StartLoading();
        ask_save_up_baby();
        return 0;
    }

    public int c_Unionboss_fight(normalRoleBase role, int pos)
    {
        // Same pattern on UnionBossId.
        teamr t = teamMgr.Ins.get_teamr(UnionBossId);
        if (t == null)
        {
            return -1;
        }
        if (t.is_have(role))
        {
            return -2;
        }
        t.addTeamr(role, pos);
        Loading.Ins.StartLoading();
        ask_save_up_baby();
        return 0;

    }
    public int c_Unionboss_rest(normalRoleBase role)
    {
        teamr t = teamMgr.Ins.get_teamr(UnionBossId);
        if (t == null)
        {
            return -1;
        }
        if (t.is_have(role) == false)
        {
            return -2;
        }
        t.removeTeamr(role);
        Loading.Ins.StartLoading();
        ask_save_up_baby();
        return 0;
    }

    /// <summary>
    /// 当前队伍信息 角色信息变更 宝宝被打死了
    /// </summary>
    /// <param name="role"></param>
    /// <returns></returns>
    public int c_update_role_fight(normalRoleBase role)
    {
        // Puts a new object into the fight-team slot that holds the same real id. It first copies
        // the old object's isCaptain and State onto the new one so the flags survive the swap.
        // Returns -1 with no fight team and -2 when no slot matches; only the first match is
        // replaced.
        teamr t = teamMgr.Ins.get_fight_teamr();
        if (t == null)
        {
            return -1;
        }
        int a = t.roles.Count;
        for (int i = 0; i < a; i++)
        {
            normalRoleBase hr = t.roles[i];
            if (hr == null)
            {
                continue;
            }
            if (hr.get_real_id() == role.get_real_id())
            {
                role.isCaptain = hr.isCaptain;
                role.State = hr.State;
                t.roles[i] = role;
                return 0;
            }
        }
        return -2;
    }



    public int c_set_captain(normalRoleBase role)
    {

        // Changes captain_id of the fight team only; the isCaptain flags change on the next
        // c_init_captain call. Real id 0 is accepted without a membership check, while any other
        // role must be in the team or -2 is returned.
        teamr t = teamMgr.Ins.get_fight_teamr();

        if (t == null)
        {
            Debug.LogError("未有出战列表。。。");
            return -1;
        }
        if (role.get_real_id() == 0)
        {
            //set me 
            t.captain_id = 0;
            return 0;
        }
        if (t.is_have(role))
        {
            t.captain_id = role.get_real_id();
        }
        else
        {
            return -2;
        }
        return 0;
    }

    public int c_set_another_captain(normalRoleBase role, int teamid)
    {

        // Same rules as c_set_captain, applied to any team id.
        teamr t = teamMgr.Ins.get_teamr(teamid);

        if (t == null)
        {
            Debug.LogError("未有出战列表。。。");
            return -1;
        }
        if (role.get_real_id() == 0)
        {
            //set me 
            t.captain_id = 0;
            return 0;
        }
        if (t.is_have(role))
        {
            t.captain_id = role.get_real_id();
        }
        else
        {
            return -2;
        }
        return 0;
    }

    public teamr get_team_by_ZY_ID(int zy_id)
    {
        // Returns the zone team with its captain flags refreshed. c_init_captain clears only the
        // player and this team's members before flagging one of them.
        int near_teamid = ZY_ID_offset + zy_id;
        teamr t = teamMgr.Ins.get_teamr(near_teamid);
        if (t == null)
        {
            return null;
        }
        t.c_init_captain();
        return t;
    }

    public teamr get_team_by_JJC()
    {
        // Same lookup-and-refresh pattern for the fixed team ids below; each returns null when its
        // team is missing.
        teamr t = teamMgr.Ins.get_teamr(JJCTeamId);
        if (t == null)
        {
            return null;
        }
        t.c_init_captain();
        return t;
    }

    public teamr get_team_by_JDC()
    {
        teamr t = teamMgr.Ins.get_teamr(JDCTeamId);
        if (t == null)
        {
            return null;
        }
        t.c_init_captain();
        return t;
    }

    public teamr get_team_by_YZ()
    {
        teamr t = teamMgr.Ins.get_teamr(YZTeamId);
        if (t == null)
        {
            return null;
        }
        t.c_init_captain();
        return t;
    }

    public teamr get_team_by_JJCDefence()
    {
        teamr t = teamMgr.Ins.get_teamr(JJCDefenceTeamId);
        if (t == null)
        {
            return null;
        }
        t.c_init_captain();
        return t;
    }

    public teamr get_team_by_Unionboss()
    {
        teamr t = teamMgr.Ins.get_teamr(UnionBossId);
        if (t == null)
        {
            return null;
        }
        t.c_init_captain();
        return t;
    }

    public void c_ask_on_member(int zy_id, normalRoleBase role, int pos)
    {

    }

    public void c_ask_off_member(int zy_id, normalRoleBase role, int pos)
    {

    }

    /// <summary>
    /// Creates the zone team as a copy of the current fight team if it is missing, then sends all
    /// teams. copy_team also copies captain_id, and the copied teamID is overwritten with the zone
    /// id. An existing zone team keeps its slots. Returns -1 when there is no fight team.
    /// </summary>
    public int ask_update_ZY_team(int zy_id)
    {
        int id = ZY_ID_offset + zy_id;
        teamr cur_team = teamMgr.Ins.get_fight_teamr();
        if (cur_team == null)
        {
            return -1;
        }

        teamr ar_team = teamMgr.Ins.get_teamr(id);
        if (ar_team == null)
        {
            ar_team = new teamr();
            list_team.Add(ar_team);
            ar_team.copy_team(cur_team);
        }
        ar_team.teamID = id;

        Ins.ask_save_ZY_team(zy_id);
        return 0;
    }

    public int ask_update_JJC_team()
    {
        int id = JJCTeamId;
        // Same create-if-missing copy and save for the JJC team; the JDC and defence versions
        // below follow the same steps.
        teamr cur_team = teamMgr.Ins.get_fight_teamr();
        if (cur_team == null)
        {
            return -1;
        }


        teamr ar_team = teamMgr.Ins.get_teamr(id);
        if (ar_team == null)
        {
            ar_team = new teamr();
            list_team.Add(ar_team);
            ar_team.copy_team(cur_team);
        }
        ar_team.teamID = id;

        Ins.ask_save_ZY_team(id);
        return 0;
    }

    public int ask_update_JDC_team()
    {
        int id = JDCTeamId;
        teamr cur_team = teamMgr.Ins.get_fight_teamr();
        if (cur_team == null)
        {
            return -1;
        }


        teamr ar_team = teamMgr.Ins.get_teamr(id);
        if (ar_team == null)
        {
            ar_team = new teamr();
            list_team.Add(ar_team);
            ar_team.copy_team(cur_team);
        }
        ar_team.teamID = id;

        Ins.ask_save_ZY_team(id);
        return 0;
    }

    /// <summary>
    /// Like ask_update_JJC_team, except the new team drops roles below level 20: fight slots with
    /// levels 25, 12 and 30 become 25, empty and 30. captain_id is not copied and stays 0.
    /// </summary>
    public int ask_update_YZ_team()
    {
        int id = YZTeamId;
        teamr cur_team = teamMgr.Ins.get_fight_teamr();
        if (cur_team == null)
        {
            return -1;
        }


        teamr ar_team = teamMgr.Ins.get_teamr(id);
        if (ar_team == null)
        {
            ar_team = new teamr();
            list_team.Add(ar_team);
            List<normalRoleBase> new_roles = new List<normalRoleBase>();
            // The new team gets its own list, while the role objects stay shared with the fight
            // team.
            new_roles.AddRange(cur_team.roles.ToArray());
            for (int i = 0; i < new_roles.Count; i++)
            {
                if (new_roles[i] != null && new_roles[i].lvl < 20)
                {
                    new_roles[i] = null;
                }
            }
            ar_team.roles = new_roles;
        }
        ar_team.teamID = id;

        Ins.ask_save_ZY_team(id);
        return 0;
    }

    public int ask_update_JJC_Defence_team()
    {
        int id = JJCDefenceTeamId;
        teamr cur_team = teamMgr.Ins.get_fight_teamr();
        if (cur_team == null)
        {
            return -1;
        }


        teamr ar_team = teamMgr.Ins.get_teamr(id);
        if (ar_team == null)
        {
            ar_team = new teamr();
            list_team.Add(ar_team);
            ar_team.copy_team(cur_team);
        }
        ar_team.teamID = id;

        Ins.ask_save_ZY_team(id);
        return 0;
    }
    /// <summary>
    /// Same level-20 filter as ask_update_YZ_team, for the union boss team.
    /// </summary>
    public int ask_update_UnionBoss_team()
    {
        int id = UnionBossId;
        teamr cur_team = teamMgr.Ins.get_fight_teamr();
        if (cur_team == null)
        {
            return -1;
        }


        teamr ar_team = teamMgr.Ins.get_teamr(id);
        if (ar_team == null)
        {
            ar_team = new teamr();
            list_team.Add(ar_team);
            List<normalRoleBase> new_roles = new List<normalRoleBase>();
            new_roles.AddRange(cur_team.roles.ToArray());
            for (int i = 0; i < new_roles.Count; i++)
            {
                if (new_roles[i] != null && new_roles[i].lvl < 20)
                {
                    new_roles[i] = null;
                }
            }
            ar_team.roles = new_roles;
        }
        ar_team.teamID = id;

        Ins.ask_save_ZY_team(id);
        return 0;
        
    }


    /// <summary>
    /// Sends the whole team list from get_team_net_info as troop/setTeam. The reply goes to
    /// handle_save_ZY_team, whose body is empty.
    /// </summary>
    public void ask_save_ZY_team(int zy_id)
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "troop";
        p.A = "setTeam";
        string teamstr = Ins.get_team_net_info();
        p.P = teamstr;
        p.setCallBack(handle_save_ZY_team);
        packMgr.Ins.limitSendPack(p);
    }

    /// <summary>
    /// Same packet as ask_save_ZY_team, but the reply goes to do_set_Up_Baby, which stops the
    /// loading screen that the c_*_fight and c_*_rest methods started.
    /// </summary>
    public void ask_save_up_baby()
    {
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "troop";
        p.A = "setTeam";
        string teamstr = Ins.get_team_net_info();
        p.P = teamstr;
        p.setCallBack(handle_save_up_baby_team);
        packMgr.Ins.limitSendPack(p);
    }

    /// <summary>
    /// 保存队伍阵灵更改信息
    /// </summary>
    public void ask_save_team_SM()
    {
        // Sends troop/setSuming with the fight members' SM info, and the reply is handled by
        // babyPackMgr.handle_save_baby_SM. It is queued with addPack, while the setTeam requests
        // use limitSendPack.
        string teamstr = get_team_net_info_SM();
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "troop";
        p.A = "setSuming";
        p.P = teamstr;
        p.setCallBack(babyPackMgr.handle_save_baby_SM);
        packMgr.Ins.addPack(p);
    }

    public int ask_set_captain(normalRoleBase role)
    {
        // Applies the change locally first. On -1 or -2 it logs and returns without sending
        // anything.
        int r = c_set_captain(role);
        if (r != 0)
        {
            Debug.LogError("设置队长错误：  " + r);
            return r;
        }
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "troop";
        p.A = "setTeam";
        string teamstr = Ins.get_team_net_info();
        p.P = teamstr;
        p.setCallBack(handle_set_captain);
        packMgr.Ins.limitSendPack(p);
        // Started only after the packet is queued; do_set_captain stops it when the reply comes
        // back through handle_set_captain.
        Loading.Ins.StartLoading();
        return 0;
    }

    public int ask_set_another_captain(normalRoleBase role, int teamid)
    {
        // Same local-then-send order as ask_set_captain, for the team given by teamid.
        int r = c_set_another_captain(role, teamid);
        if (r != 0)
        {
            Debug.LogError("设置队长错误：  " + r);
            return r;
        }
        packItem p = new packItem();
        p.id = packMgr.Ins.applyPackID();
        p.M = "troop";
        p.A = "setTeam";
        string teamstr = Ins.get_team_net_info();
        p.P = teamstr;
        p.setCallBack(handle_set_captain);
        packMgr.Ins.limitSendPack(p);
        Loading.Ins.StartLoading();
        return 0;
    }

    public void do_set_captain(int succ, IDictionary netMsg, packItem pack)
    {
        // Always stops the loading screen and forwards the result code to CB_fun, whether it
        // succeeded or not. Non-zero codes are also logged.
        Loading.Ins.StopLoading();
        if (succ == 0)
        {
        }
        else
        {
            Debug.LogError("设置队长错误：   " + succ);
        }
        if ((CB_obj != null) && (CB_fun != string.Empty))
        {
            CB_obj.SendMessage(CB_fun, succ, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void do_set_Up_Baby(int succ, IDictionary netMsg, packItem pack)
    {
        // Stops loading in every case but notifies CB_obj only when succ is 0.
        Loading.Ins.StopLoading();
        if (succ == 0)
        {
            if ((CB_obj != null) && (CB_fun != string.Empty))
            {
                CB_obj.SendMessage(CB_fun, succ, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Static adapters passed to packItem.setCallBack; they route to the singleton instance.
    /// </summary>
    public static void handle_set_captain(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_set_captain(returnCode, d, pack);
    }

    public static void handle_save_ZY_team(int returnCode, IDictionary d, packItem pack)
    { }


    public static void handle_save_up_baby_team(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_set_Up_Baby(returnCode, d, pack);
    }

    /// <summary>
    /// Makes slot 0 of team 1 hold the player. An empty slot 0 is filled with the player when the
    /// player exists. A different role in slot 0 is moved to the first empty slot from index 1
    /// onward, then replaced by the player; if no later slot is empty, that role is no longer in
    /// the team.
    /// </summary>
    private void CheckMainTeamInfo()
    {
        // The main team is team 1; this throws if there is no team 1 or its roles list is empty.
        teamr myteam = get_teamr(1);
        if (myteam.roles[0] == null)
        {
            if (dotaClient.Ins.theMe != null)
            {
                myteam.roles[0] = dotaClient.Ins.theMe;
                return;
            }
        }
        else
        {
            if (myteam.roles[0] != dotaClient.Ins.theMe)
            {
                for (int i = 1; i < myteam.roles.Count; i++)
                {
                    if (myteam.roles[i] == null)
                    {
                        myteam.roles[i] = myteam.roles[0];
                        break;
                    }
                }
                myteam.roles[0] = dotaClient.Ins.theMe;
            }
        }
    }
}

/// <summary>
/// One lineup: a fixed list of baby_max slots that addTeamr addresses from 1. captain_id holds the
/// captain's real id, with 0 meaning the player.
/// </summary>
public class teamr
{
    public int teamID;
    public int captain_id;
    public List<normalRoleBase> roles = new List<normalRoleBase>();

    /// <summary>
    /// Pre-fills nulls so that every slot index exists before addTeamr writes by index.
    /// </summary>
    public teamr()
    {
        for (int i = 0; i < teamMgr.Ins.baby_max; i++)
        {
            roles.Add(null);
        }

    }

    /// <summary>
    /// Replaces this team's slots, id and captain with those of right. The list is rebuilt but the
    /// role objects are shared, so later changes to a role show in both teams.
    /// </summary>
    public void copy_team(teamr right)
    {
        roles.Clear();
        this.teamID = right.teamID;
        this.captain_id = right.captain_id;
        int a = right.roles.Count;
        for (int i = 0; i < a; i++)
        {
            roles.Add(right.roles[i]);
        }
    }

    /// <summary>
    /// Checks membership by real id, skipping empty slots; role itself must not be null because its
    /// real id is read.
    /// </summary>
    public bool is_have(normalRoleBase role)
    {
        int a = roles.Count;
        for (int i = 0; i < a; i++)
        {
            normalRoleBase hr = roles[i];
            if (hr == null)
            {
                continue;
            }
            if (roles[i].get_real_id() == role.get_real_id())
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// pos counts from 1, so pos 1 writes roles[0]. Returns -1 when pos exceeds baby_max or a
    /// member already has the role's real id; otherwise it overwrites whatever was in that slot.
    /// </summary>
    public int addTeamr(normalRoleBase role, int pos)
    {
        if (pos > teamMgr.Ins.baby_max)
        {
            return -1;
        }

        if (is_have(role))
        {
            Debug.LogError("队伍增加人错误");
            return -1;
        }

        roles[pos - 1] = role;
        return 0;
    }

    /// <summary>
    /// Matches by reference, unlike is_have, which matches by real id. Returns -1 when the object
    /// is in no slot.
    /// </summary>
    public int removeTeamr(normalRoleBase role)
    {
        int a = roles.Count;
        for (int i = 0; i < a; i++)
        {
            if (role == roles[i])
            {
                roles[i] = null;
                return 0;
            }
        }
        return -1;
    }

    /// <summary>
    /// Also clears the player's flag, since the player may be captain without sitting in roles.
    /// dotaClient.Ins.theMe must exist.
    /// </summary>
    public int clear_captain_state()
    {
        dotaClient.Ins.theMe.isCaptain = false;
        int a = roles.Count;
        for (int i = 0; i < a; i++)
        {
            normalRoleBase hr = roles[i];
            if (hr != null)
            {
                hr.isCaptain = false;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the first non-empty slot with that real id, or null.
    /// </summary>
    public normalRoleBase get_member(int real_id)
    {

        int a = roles.Count;
        for (int i = 0; i < a; i++)
        {
            normalRoleBase hr = roles[i];
            if (hr != null)
            {
                if (hr.get_real_id() == real_id)
                {
                    return hr;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Leaves one captain flag set among the player and this team's members. captain_id 0 flags the
    /// player; otherwise the matching member is flagged, and if that real id is not in the team the
    /// player is flagged instead and -1 is returned.
    /// </summary>
    public int c_init_captain()
    {
        clear_captain_state();
        if (captain_id == 0)
        {
            dotaClient.Ins.theMe.isCaptain = true;
            return 0;
        }

        normalRoleBase hr = get_member(captain_id);
        if (hr != null)
        {
            hr.isCaptain = true;
            return 0;
        }
        dotaClient.Ins.theMe.isCaptain = true;
        return -1;

    }

    /// <summary>
    /// Puts the player in slot 1 through addTeamr, so it only logs and returns when the player's
    /// real id is already present.
    /// </summary>
    public void c_delay_add_me()
    {
        this.addTeamr(dotaClient.Ins.theMe, 1);
    }
}

////////////////////////////////////////////
//区域 buff 数据结构
////////////////////////////////////////////

public class areaBuffBase
{

    /// <summary>
    /// The areaBuffDB record this instance was built from, set by initData.
    /// </summary>
    public areaBuffData refData;
    /*************基本信息***********/
    public int id;			//ID
    public string name;		//名字
    public string art_effect;//区域特效名字
    public int area_type;	//区域类型

    /// <summary>
    /// Computed in initData from sustain_time as the base value plus the per-quality value times
    /// quality.
    /// </summary>
    public float sustainTime;//持续时间
    public float dotTime;//dot时间

    /**************参数****************/
    public System.Collections.Generic.List<float> list_param = new System.Collections.Generic.List<float>();		//参数 0 radius  半径
    public System.Collections.Generic.List<skillEffectData> list_skill_effect = new System.Collections.Generic.List<skillEffectData>();

    /******动态参数*********/
    public int lvl;
    public int quality;

    /// <summary>
    /// Rebuilds the instance from the areaBuffDB row with this id. The lists are cleared first, so
    /// calling it again does not pile up entries. Returns false when the row is missing or when
    /// sustain_time does not have exactly two fields; in that second case the earlier fields and
    /// lists are already filled.
    /// </summary>
    public bool initData(int id, int q, int l)
    {
        list_param.Clear();
        list_skill_effect.Clear();
        areaBuffData r = areaBuffDB.Ins.getAreaBuff(id);
        if (r == null)
        {
            Debug.LogError("未找到这个区域buff   id:  " + id);
            return false;
        }
        this.refData = r;
        this.id = this.refData.id;
        name = this.refData.name;
        art_effect = this.refData.art_effect;
        area_type = this.refData.area_type;
        this.dotTime = this.refData.dotTime;

        lvl = l;
        this.quality = q;

        // param is a list of comma-separated floats; float.Parse throws on a malformed entry.
        string[] strParam = this.refData.param.Split(',');
        foreach (string s in strParam)
        {
            float f = float.Parse(s);
            list_param.Add(f);
        }

        string[] str_seid =this.refData.str_effect_id.Split(',');
        int count = str_seid.Length;
        foreach (string s in str_seid)
        {
            // Each effect id is looked up and scaled by this buff's quality and level. An id of 0
            // that finds nothing is skipped without a log; any other missing id is logged and
            // skipped.
            skillEffectData data = skillEffectDB.Ins.findEffect(int.Parse(s));
            if (data != null)
            {
                data.initSkillLvlAndQuality(this.quality, lvl);
                list_skill_effect.Add(data);
            }
            else if (int.Parse(s) != 0)
            {
                Debug.LogError("创建区域buff实例错误");
            }
        }

        string[] sustain_t = this.refData.sustain_time.Split(',');
        if (sustain_t.Length != 2)
        {
            Debug.LogError("区域buff加载错误");
            return false;
        }
        float sp1 = float.Parse(sustain_t[0]);
        float sp2 = float.Parse(sustain_t[1]);
        // Example: sustain_time "3,0.5" with quality 4 gives 3 + 0.5 * 4 = 5.
        sustainTime = sp1 + sp2 * this.quality;
        return true;
    }
}//areaBuffBase

/// <summary>
/// Raw table row. param, sustain_time and str_effect_id are comma-separated strings that
/// areaBuffBase.initData parses.
/// </summary>
public class areaBuffData
{
    public int id;
    public string name;
    public string art_effect;
    public int area_type;
    public string param;
    public string sustain_time;
    public float dotTime;
    public string str_effect_id;
    public string music_born;
	
}

///*************************************/

public class buffData
{

    /************BUFF基类***********/
    /************基本类型
                 1.ID类型
                 2.控制类（各种控制和属性改变）***********/
    public int ID;			//ID
    public string name;		//名字
    /// <summary>
    /// Comma-separated art effect names; initBuff keeps the entries other than "0" in
    /// list_art_effect_name.
    /// </summary>
    public string effectNo;	//效果编号
    public contorlType cType;//控制类型
    public float dotSpaceTime;//dot时间间隔
    public buffType bType;//buff类型
    public List<DOTParam> list_dot;//dot效果列表
    public List<artEffect> list_artEffect;//效果列表
    public List<string> list_art_effect_name;//效果名字列表
    public List<buffProp> list_prop;
    public hotOrDotType hodType;//是dot还是hot

    //属性改变 --最多3条模式 buffprop
    public buffProp prop1;
    public buffProp prop2;
    public buffProp prop3;

    /*控制---------------------*/
    public string str_restraint;//抗性
    public int buff_zk;//控制抗性 默认能控制 0 免疫控制或者眩晕类
    public List<int> list_restraint = new List<int>();

    /*控制参数---------------------*/
    public string control_param_str;
    /// <summary>
    /// "0" means none; otherwise initBuff parses the comma-separated floats into
    /// list_control_param.
    /// </summary>
    public string control_param_float;
    public List<float> list_control_param = new List<float>();

    /*等级与品级********/
    public int qua;
    public int lvl;

    /// <summary>
    /// Creates the remaining lists and three empty props, so initBuff and Clone can read each
    /// prop's type straight away.
    /// </summary>
    public  buffData()
    {
        list_artEffect = new List<artEffect>();
        list_dot = new List<DOTParam>();
        list_prop = new List<buffProp>();
        list_art_effect_name = new List<string>();
        prop1 = new buffProp();
        prop2 = new buffProp();
        prop3 = new buffProp();
    }

    /// <summary>
    /// Copies only ID and name; every list and prop comes fresh from the parameterless constructor.
    /// </summary>
    public  buffData(buffData sur) : this()
    {
        ID = sur.ID;
        name = sur.name;

    }

    public void Release()
    {
    }

    ~buffData()
    {
        list_dot.Clear();
        list_artEffect.Clear();
        list_art_effect_name.Clear();
        list_prop.Clear();
        list_control_param.Clear();
    }

    /// <summary>
    /// Rebuilds list_prop from this instance's own prop1 to prop3: it clears the list, then parses
    /// and adds each prop whose type is not bp_none.
    /// </summary>
    public void Clone(buffData bf)
    {
        //clear first
        list_prop.Clear();
        if (prop1.type != xdRolePropSpc.enuXdRoleProp.bp_none)
        {
            prop1.initProp();
            list_prop.Add(prop1);
        }
        if (prop2.type != xdRolePropSpc.enuXdRoleProp.bp_none)
        {
            prop2.initProp();
            list_prop.Add(prop2);
        }
        if (prop3.type != xdRolePropSpc.enuXdRoleProp.bp_none)
        {
            prop3.initProp();
            list_prop.Add(prop3);
        }
    }

    /// <summary>
    /// Parses the raw string fields into lists. Nothing is cleared first, so a second call adds the
    /// same entries again. "0" entries in effectNo are skipped, and a whole restraint or control
    /// field of "0" leaves that list empty; any other entry must parse as an int or a float.
    /// </summary>
    public void initBuff()
    {
        string[] str_ = effectNo.Split(',');
        foreach (string s in str_)
        {
            if (s == "0")
            {
                continue;
            }
            list_art_effect_name.Add(s);
        }
        if (str_restraint == "0")
        {
        }
        else
        {
            string[] str_r = str_restraint.Split(',');
            foreach (string s in str_r)
            {
                list_restraint.Add(int.Parse(s));
            }
        }
        /*control param*/
        if (control_param_float == "0")
        {
        }
        else
        {
            string[] str_cpf = control_param_float.Split(',');
            foreach (string s in str_cpf)
            {
                list_control_param.Add(float.Parse(s));
            }
        }

        // Up to three props become active, in prop1 to prop3 order, and only when their type is
        // set.
        if (prop1.type != xdRolePropSpc.enuXdRoleProp.bp_none)
        {
            prop1.initProp();
            list_prop.Add(prop1);
        }
        if (prop2.type != xdRolePropSpc.enuXdRoleProp.bp_none)
        {
            prop2.initProp();
            list_prop.Add(prop2);
        }
        if (prop3.type != xdRolePropSpc.enuXdRoleProp.bp_none)
        {
            prop3.initProp();
            list_prop.Add(prop3);
        }
    }

    public void initSkillLvlAndQuality(int q, int l)
    {
        foreach (buffProp bp in list_prop)
        {
            // calcValue = baseValue + qModify * q + lvlModify * l, so changeValue "10,2,1.5" with
            // q 3 and l 4 gives 10 + 6 + 6 = 22. Only props already in list_prop are scaled, so
            // initBuff or Clone has to run first.
            bp.calcValue = bp.baseValue + bp.qModify * q + bp.lvlModify * l;
            if (bp.paramType == buffParamType.bpat_percentAdd)
            {
            }
            else if (bp.paramType == buffParamType.bpat_percentSub)
            {
            }
        }
        qua = q;
        lvl = l;
    }
}


//属性与描述
public class buffProp
{
    public xdRolePropSpc.enuXdRoleProp type;//的属性
    public buffParamType paramType;//参数类型
    /// <summary>
    /// Comma-separated "base,perQuality,perLevel" string that initProp parses.
    /// </summary>
    public string changeValue;//改变量
    public float calcValue; //计算来的值
    public float qModify;
    public float baseValue;
    public float lvlModify;

    public buffProp()
    {
    }

    /// <summary>
    /// Needs at least three fields and ignores any extra ones; with fewer it logs and leaves the
    /// values unchanged. The first calcValue equals quality 1 and level 1, so "10,2,1.5" gives 13.5
    /// until initSkillLvlAndQuality scales it again.
    /// </summary>
    public void initProp()
    {
        string[] strs = changeValue.Split(',');
        if (strs.Length < 3)
        {
            Debug.LogError("buffProp.initProp error....." + strs);
            return;
        }
        baseValue = float.Parse(strs[0]);
        qModify = float.Parse(strs[1]);
        lvlModify = float.Parse(strs[2]);

        calcValue = baseValue + qModify + lvlModify;
    }
}
//特效
public class artEffect
{
    public int ID;
    public artEffectType artType;
    public string strName;
    public string strParamFloat;
    public string strParamString;
    public List<string> list_name;
    public List<float> list_param;

    public artEffect()
    {
    }

    ~artEffect()
    {
        list_name.Clear();
        list_param.Clear();
    }
}

public class bufffData_table
{
    public bufffData_table()
    {
    }
}

public class skillAiConfig
{
    public int id;
    public int spell_condition;
    public int param_type;
    public float param;
    public float spell_prob;

    public skillAiConfig()
    {
    }
}

public class aiLevelConfig
{
    public int lvl;
    public float thinkTime;

    public aiLevelConfig()
    {
    }
}
