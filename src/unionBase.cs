/*
 * Client-side model of a union. unionBase holds public facts and resolves its icon through
 * unionCfgDB. clientUnion holds the player's own union with its members, dungeon, boss, auction,
 * loot and distribution lists, plus the player's auction state; unionSys fills it from server
 * data. The two member parsers read comma-separated strings into unionMember and sort the list by
 * post, then by level, both descending. The remaining classes are plain records, except TotalBlood
 * and GetEquipInfo, which look values up in config tables.
 */
using System.Collections.Generic;
using UnityEngine;
public class unionBase {
    /// <summary>
    /// ID starts at 10000 until a server value is written.
    /// </summary>
    public int ID = 10000;//工会id
    public string name;//工会名
    public int icon_id;//工会图标
    public string declaration;//工会宣言
    public int lvl;//工会等级
    public int maxCount;//人数上限
    public int curCount;//当前人数
    public unionCondition condition = new unionCondition();//入会条件
    public unionIconData Icon;
    /// <summary>
    /// Keeps icon_id and the resolved Icon in step; setting icon_id directly leaves Icon unchanged.
    /// </summary>
    public void set_icon(int ic) {
        icon_id = ic;
        this.Icon = unionCfgDB.Ins.get_icon(icon_id);
    }
}
public class clientUnion {
    public bool is_join;
    public unionBase union = new unionBase();
    public List<unionMember> list_member = new List<unionMember>();
    public unionFB fb = new unionFB();  //工会副本
    public int total_mb;
    public int mb_times;
    public List<UnionBoss> UnionBossList = new List<UnionBoss>();           //工会boss
    public List<AucData> UnionAucDatalist = new List<AucData>();            //竞拍列表
    public List<BossEquipInfo> UnionBossEquipList = new List<BossEquipInfo>();   //战利品列表
    public List<DistrRecInfo> UnionDistrRecList = new List<DistrRecInfo>();    //分配记录 
    public int Union_Score = 1000;                                      //工会积分
    public int Auc_BossID;                                              //当前拍卖的BossId
    public int Auc_EquipID;                                             //当前拍卖的装备ID
    public int Auc_Score;                                               //拍卖前的Score
    public int Auc_Rank;                                                //当前拍卖Rank
    public int GetEquipId;                                              //获得的装备Id
    public bool GetEquipPopInfo = false;                                //弹出获得装备信息

    /// <summary>
    /// Resets only the join flag, the dungeon data and the worship totals; union details, members,
    /// lists and auction fields keep their values.
    /// </summary>
    public void clear() {
        is_join = false;
        fb.clear();
        total_mb = 0;
        mb_times = 0;
    }
    public void set_union_icon(int icon_id) {
        this.union.set_icon(icon_id);
    }
    public void set_union_lvl(int lvl) {
        union.lvl = lvl;
    }
    public void set_union_condition(int con) {
        union.condition.condition = con;
    }
    public void set_union_con_lvl(int con_lvl) {
        union.condition.param = con_lvl;
    }
    public void set_union_max_count(int max) {
        union.maxCount = max;
    }
    public void set_union_cur_count(int cur) {
        union.curCount = cur;
    }
    public void set_union_reflash_playername(string p)
    {
        fb.boss_reflash_name = p;
    }
    public void set_union_notice(string notice) {
        union.declaration = notice;
    }

    public void set_union_id(int id) {
        union.ID = id;
    }
    public void set_union_name(string n) {
        union.name = n;
    }
    /// <summary>
    /// Each entry is "name,world_id,lvl,quality,job,member_job,unionpoints", e.g.
    /// "Ann,501,30,2,1,3,120". An entry with fewer than 7 fields is logged and skipped, and extra
    /// fields are ignored. A non-numeric field throws and leaves the list partly filled.
    /// </summary>
    public void update_member(object m) {
        list_member.Clear();
        List<object> l = m as List<object>;
        for (int i = 0; i < l.Count; ++i) {
            string str = System.Convert.ToString(l[i]);
            string[] fs = str.Split(',');
            if (fs.Length < 7) {
                Debug.LogError("工会成员解析错误:  " + str);
                continue;
            }
            unionMember um = new unionMember();
            um.name = System.Convert.ToString(fs[0]);
            um.world_id = System.Convert.ToInt32(fs[1]);
            um.lvl = System.Convert.ToInt32(fs[2]);
            um.quality = System.Convert.ToInt32(fs[3]);
            um.job = System.Convert.ToInt32(fs[4]);
            um.member_job = System.Convert.ToInt32(fs[5]);
            um.unionpoints = System.Convert.ToInt32(fs[6]);
            this.list_member.Add(um);
        }
        //成员排序
        SortUnionMember(list_member);
    }
    /// <summary>
    /// Same layout as update_member, except the seventh field is kept as last_login text and
    /// unionpoints stays 0.
    /// </summary>
    public void update_member_last_login(object m) {
        list_member.Clear();
        List<object> l = m as List<object>;
        for (int i = 0; i < l.Count; ++i) {
            string str = System.Convert.ToString(l[i]);
            string[] fs = str.Split(',');
            if (fs.Length < 7) {
                Debug.LogError("工会成员解析错误:  " + str);
                continue;
            }
            unionMember um = new unionMember();
            um.name = System.Convert.ToString(fs[0]);
            um.world_id = System.Convert.ToInt32(fs[1]);
            um.lvl = System.Convert.ToInt32(fs[2]);
            um.quality = System.Convert.ToInt32(fs[3]);
            um.job = System.Convert.ToInt32(fs[4]);
            um.member_job = System.Convert.ToInt32(fs[5]);
            um.last_login = System.Convert.ToString(fs[6]);
            this.list_member.Add(um);
        }
        //成员排序
        SortUnionMember(list_member);
    }

    /// <summary>
    /// The key is member_job * 100000 + lvl * 100, compared as r2 minus r1 for descending order.
    /// Post 2 at level 40 gives 204000 and outranks post 1 at level 90 with 109000, so levels only
    /// decide within the same post.
    /// </summary>
    void SortUnionMember(List<unionMember> ListMember)
    {
        ListMember.Sort(delegate(unionMember r1, unionMember r2)
        {
            int len = 0;
            return (len = ((r2.member_job * 100000 + r2.lvl * 100) - (r1.member_job * 100000 + r1.lvl * 100)));//降序
        });
    }
    /// <summary>
    /// Does nothing while GetEquipId is 0. After the notice it clears the flag and id on
    /// unionSys.Ins.theUinion, the instance that sync_union_equip_Get_PopInfo set.
    /// </summary>
    public void PopGetEquipInfo()
    {
        if (GetEquipId != 0)
        {
            NormalEquipDate nEquip = equipDB.Ins.GetNormalEquipDate(GetEquipId);
            NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.UnionGetEquip, string.Empty, nEquip.icon_atlas, nEquip.icon_spriteName, nEquip.quality, 1, nEquip.name);
            unionSys.Ins.theUinion.GetEquipPopInfo = false;
            unionSys.Ins.theUinion.GetEquipId = 0;
        }
    }
}

public class unionFB {
    public int id = 1;//工会副本id
    public int boss_lvl = 20;//boss等级
    public int map_id = 10004;//地图id
    public int boss_refresh_times;
    public int boss_refresh_world_id;//boss刷新世界id(会长者)
    public string boss_reflash_name;//boss刷新名字(会长者)
    public int today_boss_attack_times;
    public string fb_des;
    public rewardContent rwd = new rewardContent();
    public normalRoleBase boss;
    public void clear() {
        // Resets the boss level to 1, not the initial 20; id, map_id, rwd and the refresher's name
        // are kept.
        boss_lvl = 1;
        boss_refresh_times = 0;
        boss_refresh_world_id = 0;
        today_boss_attack_times = 0;
        fb_des = string.Empty;
        boss = null;
    }
}
public class unionCondition {
    public int condition;//入会条件
    public int param;//入会参数
}
public class unionMember {
    public int world_id;//玩家世界id
    public int job;//职业
    public int lvl;
    public int quality;//头像品质
    public int star;
    public int member_job;//职位权限
    public string last_login;//上次登录时间
    public string name;//名字
    public int unionpoints;
}
public class unionIconData {
    public int icon_id;
    public string icon;
    public string icon_atlas;
    public string icon_sprite;
    public void init() {
        // icon must be "atlas,sprite". Any other field count logs the id and leaves both parts
        // unchanged.
        string[] fs = icon.Split(new char[]{','});
        if (fs.Length == 2) {
            icon_atlas = fs[0];
            icon_sprite = fs[1];
        }
        else {
            Debug.LogError("工会图标错误...:  " + this.icon_id);
        }
    }
}

public class UnionBoss {
    public int Union_Id;
    public int Boss_Id;
    public int Map_Id;
    public double Boss_Blood;        //Boss血量
    public string Last_Key_Player;   //上一次击杀Boss玩家
    public int Boss_Lvl;             //boss等级
    public int drop_times;
    public int Dead_Time;
    public double TotalBlood
    {
        get
        {
            // Computed on every read as base plus per-level growth times level, e.g. base 10000,
            // growth 500 and level 3 give 11500.
            UnionBossInfo Info = UnionBossCfg.Ins.GetCfg(this.Boss_Id);
            return (Info.BloodBase + Info.BloodDetal * this.Boss_Lvl);
        }
    }
}

public class AucData {
    public int Union_Id;
    public int Boss_Id;
    public int Equip_Id;
    public string Player_name;
    public int Score;               //竞拍出价积分
    public int Player_Id;           //玩家WorldId
    public int Player_Lvl;          //玩家等级
    public int Player_Job;          //玩家职业
}

public class BossEquipInfo {
    public int Boss_id;             //BossId
    public int Equip_Id;            //装备Id
    public int Count;               //装备数量
    public int Max_score;
    public NormalEquipDate GetEquipInfo()
    {
        // Returns whatever equipDB finds for the id, null included.
        NormalEquipDate EquipInfo = equipDB.Ins.GetNormalEquipDate(this.Equip_Id);
        if (EquipInfo != null)
            return EquipInfo;
        else
            return null;
    }
}

public class DistrRecInfo {
    public int Boss_id;             //BossId
    public int Equip_id;            //装备Id
    public string PlayerName;       //玩家名字
    public int DistrTime;           //分配时间
    public int Score;               //分配价格
    public bool UnionCreater;
    public NormalEquipDate GetEquipInfo()
    {
        NormalEquipDate EquipInfo = equipDB.Ins.GetNormalEquipDate(this.Equip_id);
        if (EquipInfo != null)
            return EquipInfo;
        else
            return null;
    }
}
