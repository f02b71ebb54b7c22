/*
 * Routes server sync messages to handler delegates and builds game objects from parsed JSON
 * dictionaries and config tables. A sync batch is a list of entries, each holding a type key "t"
 * and a payload "i". sysc_data_from_net and sysc_data_from_net_end look up each key in the static
 * dic_sysc_handle and call the matching handler in list order, so init_sysc_net_handle must run
 * before any batch arrives. Handlers either fill in state on their own or forward to manager
 * singletons. The creators (roles, skills, buffs, equipment, mails, world players, battle results)
 * look up a config record by ID, scale it through calcRoleAttribute or a skill or equipment
 * initializer, and then wrap it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using MiniJSON;


/// <summary>
/// Signature every sync handler shares; netData is the raw "i" value of one sync entry, and whether
/// it is an IDictionary or a List&lt;object&gt; depends on the key it was registered under.
/// </summary>
public delegate void handle_net_sysc_data( object netData );

/// <summary>
/// Holds static helpers, except createItem, which is the only instance member and needs a
/// helpFunction object.
/// </summary>
public class helpFunction
{
    /// <summary>
    /// Maps a sync key string to its handler; it is filled once by init_sysc_net_handle and read by
    /// both dispatch loops through get_net_sysc_handle.
    /// </summary>
    public static Dictionary<string, handle_net_sysc_data> dic_sysc_handle = new Dictionary<string, handle_net_sysc_data>();

    /// <summary>
    /// Registers every sync key. Dictionary.Add throws on a duplicate key, so a second call fails
    /// at "info". Handlers written as Something.Ins.method read Ins here, at registration time: the
    /// delegate stays bound to the instance that existed then, and a null Ins makes the delegate
    /// creation throw. Each manager singleton must therefore exist before this runs.
    /// </summary>
    public static void init_sysc_net_handle()
    {
        dic_sysc_handle.Add( "info", sysc_net_info );
        dic_sysc_handle.Add( "hero", sysc_net_hero_list );
        dic_sysc_handle.Add( "dailyLog",sysc_net_dailyLog );
        dic_sysc_handle.Add( "hallow",sysc_net_hallow );
        dic_sysc_handle.Add( "configs",sysn_net_configs );
        dic_sysc_handle.Add( "specialSoul",sysc_net_soul );
        dic_sysc_handle.Add( "spirit",sysc_net_soul_2 );
        dic_sysc_handle.Add( "daily",sysc_net_reward_daily );
        dic_sysc_handle.Add( "mainline",sysc_net_reward_mainline );
        dic_sysc_handle.Add( "ore",sysn_net_ore );
        dic_sysc_handle.Add( "scroll",sysn_net_scroll );
        dic_sysc_handle.Add( "essence",sysn_net_essence );
        dic_sysc_handle.Add( "resource",sysn_net_item_resources );
        dic_sysc_handle.Add("item",sysn_net_item);
        dic_sysc_handle.Add( "br", sysn_net_broadcast );
        dic_sysc_handle.Add( "rc",sysn_net_buy_goods);
        dic_sysc_handle.Add( "mail", sysn_mail_player );
        dic_sysc_handle.Add( "mailRwd", sysn_net_mailRwd );
        dic_sysc_handle.Add( "friendInvite", sysn_net_friendInvite );
        dic_sysc_handle.Add( "friendAdd", sysn_net_friendAdd );
        dic_sysc_handle.Add( "friendDelete", sysn_net_friendDelete );
        dic_sysc_handle.Add( "friendSta", sysn_net_friendSta );
        dic_sysc_handle.Add( "login",sysn_net_login_reward);
        dic_sysc_handle.Add( "recharge",sysn_net_pay_reward);
        dic_sysc_handle.Add( "arenaRank" ,sysn_net_arena_rank);
        dic_sysc_handle.Add( "bfRank" ,sysn_net_bf_rank);
        dic_sysc_handle.Add("syncStr" ,sysn_net_syncStr);
        dic_sysc_handle.Add("troop",sysn_baby_SB);
        // From here on most keys bind straight to instance methods on manager singletons rather
        // than to static wrappers in this class.
        dic_sysc_handle.Add("troopStatus", teamMgr.Ins.net_init_team_SB);
        dic_sysc_handle.Add("refreshEpic", mapLogic.Ins.sysn_JYMap_BuyInfo);
        dic_sysc_handle.Add("mapLastPos", mapLogic.Ins.sysn_mapLastPos);
        dic_sysc_handle.Add("freeTicket", babyCallSys.Ins.sysn_tick_info);
        dic_sysc_handle.Add("yk", ShopSys.Ins.handle_Updata_Yk);
        dic_sysc_handle.Add("rechargeItem", sysn_goods_buy);
        dic_sysc_handle.Add("myArenaRank", arenaSys.Ins.handle_Updata_rank);
        dic_sysc_handle.Add("playerUnion", unionSys.Ins.sync_playerUnion_data);
        dic_sysc_handle.Add("union", unionSys.Ins.sync_union_data);
        dic_sysc_handle.Add("worldUnion", unionSys.Ins.sync_worldUnion_data);
        dic_sysc_handle.Add("unionBoss", unionSys.Ins.sync_union_boss_info);
        dic_sysc_handle.Add("unionEquipAuc", unionSys.Ins.sync_union_equip_Auc_Data);
        dic_sysc_handle.Add("unionEquipList", unionSys.Ins.sync_union_Boss_Equip_Data);
        dic_sysc_handle.Add("unionSelfAuc", unionSys.Ins.sync_union_TheMe_Auc_Info);
        dic_sysc_handle.Add("unionDistrList", unionSys.Ins.sync_union_DistrRec_Data);
        dic_sysc_handle.Add("unionSelfTroop", unionSys.Ins.sync_union_Baby_blood);
        dic_sysc_handle.Add("unionGetEquip", unionSys.Ins.sync_union_equip_Get_PopInfo);
        dic_sysc_handle.Add("store", ShopSys.Ins.sysn_store_data);
        dic_sysc_handle.Add("trial", shilianSys.Ins.syna_shilian_data);
        dic_sysc_handle.Add("expeditionInfo",YZDataMag.Ins.UpdataMySYZInfo );
        dic_sysc_handle.Add("expeditionProg",YZDataMag.Ins.UpdataJindu);
        dic_sysc_handle.Add("expeditionSelf",babyPackMgr.Ins.Yz_Baby_Blood);
        dic_sysc_handle.Add("troopMaterials",babyPackMgr.Ins.GetMaterials);
        dic_sysc_handle.Add("equip_items",NormalEquipSys.Ins.init_net_msg_NormalEquip);
        dic_sysc_handle.Add("equip_table",NormalEquipSys.Ins.init_net_msg_babyEquip);

        dic_sysc_handle.Add("rankList", RankList.update_ranklist);
        dic_sysc_handle.Add("worship", RankList.update_worship);

    }

    /// <summary>
    /// TryGetValue leaves syscHandle null for an unknown key, so callers get null rather than an
    /// exception and must test for it. A null key still throws, from Dictionary itself.
    /// </summary>
    public static handle_net_sysc_data get_net_sysc_handle( string syscName )
    {
        handle_net_sysc_data syscHandle = null;
        dic_sysc_handle.TryGetValue( syscName, out syscHandle );
        return syscHandle;
    }

    /// <summary>
    /// Looks up the role config by ID, runs calcRoleAttribute for lvl, and wraps the config record
    /// as prop. It then refreshes with an empty god-equip list, so the stats include no equipment.
    /// It logs and returns null when the ID has no config.
    /// </summary>
    public static normalRoleBase createRole( int roleID, int qLvl, int lvl, int star )
    {
        roleBaseData refRole = roleDataDB.Ins.getRoleByID( roleID );
        if ( refRole == null )
        {
            Debug.LogError( "创建生物错误id： " + roleID );
            return null;
        }
        roleBaseData newRole = refRole;
        calcRoleAttribute( newRole, qLvl, lvl );

        normalRoleBase ret = new normalRoleBase();
        ret.prop       = newRole;
        ret.lvl        = lvl;
        ret.nickName   = newRole.Name;
        ret.qualityLvl = qLvl;
        ret.star       = star;

        // An empty list, not null, is passed here; create_monster_by_roleid and
        // create_new_leader_baby pass null instead.
        ret.refreshData( new List< godEquipBase >() );
        return ret;
    }

    /// <summary>
    /// Same as the four-argument overload with star fixed at 1; create_baby_form_net_msg_SB
    /// overwrites star afterwards.
    /// </summary>
    public static normalRoleBase createRole( int roleID, int qLvl, int lvl )
    {
        int star = 1;
        return createRole(roleID, qLvl, lvl, star);
    }
    /// <summary>
    /// Builds a role for another player's view. Unlike createRole, it never calls refreshData, so
    /// derived data stays unset until the caller (create_world_player_form_msg) adds skills and
    /// equipment and calls ReflashProp on the owner.
    /// </summary>
    public static normalRoleBase createRole_world_baby( int roleID, int qLvl, int lvl,int star )
    {

        roleBaseData refRole = roleDataDB.Ins.getRoleByID( roleID );
        if ( refRole == null )
        {
            Debug.LogError( "创建生物错误id： " + roleID );
            return null;
        }
        roleBaseData newRole = refRole;
        calcRoleAttribute( newRole, qLvl, lvl );

        normalRoleBase ret = new normalRoleBase();
        ret.lvl        = lvl;
        ret.nickName   = newRole.Name;
        ret.qualityLvl = qLvl;
        ret.star = star;
        ret.prop = newRole;
        return ret;
    }

    /// <summary>
    /// Monster variant: the config is chosen by both ID and quality through getRoleBy_ID_Quality,
    /// and q is passed to calcRoleAttribute as the quality level. qualityLvl and star are left at
    /// their defaults on the result.
    /// </summary>
    public static normalRoleBase create_monster_by_roleid( int role_id, int q, int lvl )
    {
        roleBaseData refRole = roleDataDB.Ins.getRoleBy_ID_Quality( role_id, q );
        if ( refRole == null )
        {
            Debug.LogError( "创建怪物错误" + role_id);
            return null;
        }

        roleBaseData newRole = refRole;
		calcRoleAttribute (newRole, q, lvl);

        normalRoleBase ret = new normalRoleBase();
        ret.prop     = newRole;
        ret.lvl      = lvl;
        ret.nickName = newRole.Name;

        ret.refreshData(null);

        // Debug log of the final attack, defense, life and magic defense, after refreshData has
        // run.
        Debug.Log("创建怪物名： " + ret.prop.Name + " 攻击： " + ret.prop.normalAttack + " 防御： " + ret.prop.phyDefense + " 生命: " + ret.prop.life + " 魔防" + ret.prop.magicDefense);

        return ret;
    }

    /// <summary>
    /// Applies server skill entries (dictionaries with "id", "level", "qlt") to slots by list
    /// position. An entry with id 0 is skipped, and the entries after it keep their positions: [{id
    /// 0}, {id 7}] leaves slot 0 untouched and puts 7 in slot 1. skill_list must be non-null, since
    /// Count is read first.
    /// </summary>
    public static void init_role_skills( normalRoleBase baby, IList<object> skill_list )
    {
        int count = skill_list.Count;
        for ( int i = 0; i < count; ++i )
        {
            IDictionary skill = (IDictionary)skill_list[i];
            int id  = Convert.ToInt32( skill["id"] );
            int lvl = Convert.ToInt32( skill["level"] );
            int q   = Convert.ToInt32( skill["qlt"] );

            if ( id == 0 )
            {
                continue;
            }
            // The skill ID goes into both ID parameters of setSkill.
            baby.setSkill( i, id, id, q, lvl );
        }
        // Runs once after all slots are written, so it sees the complete skill set.
        baby.judge_baby_skills();
    }

    /// <summary>
    /// Builds a newcomer baby from a NewLeadBaby: stats come from calcRoleAttribute at quality
    /// level 1, and skills come from the monster skill config for the same role ID.
    /// </summary>
    public static normalRoleBase create_new_leader_baby( NewLeadBaby nbay )
    {
        roleBaseData refRole = roleDataDB.Ins.getRoleByID( nbay.role_id );
        if ( refRole == null )
        {
            Debug.LogError( "创建生物错误id： " + nbay.role_id );
            return null;
        }
        roleBaseData newRole = refRole;
        calcRoleAttribute( newRole, 1, nbay.lvl);

        normalRoleBase ret = new normalRoleBase();
        ret.prop          = newRole;
        ret.lvl           = nbay.lvl;
        ret.nickName      = newRole.Name;
        ret.refreshData( null );

        // If no skill config exists, the method returns null even though the role was already
        // built, so callers get no partial baby.
        roleSkills skills = skillsDB.Ins.getMonsterSkills( nbay.role_id );
        if ( skills == null )
        {
            Debug.LogError( "该宝宝没技能配置 " + nbay.role_id );
            return null;
        }

        // The four configured skill IDs map to slots 0–3, and each one is set at quality 3 and the
        // baby's level. A zero ID leaves its slot empty.
        if( skills.skill_id1 != 0 )
            ret.setSkill( 0, skills.skill_id1, skills.skill_id1, 3, nbay.lvl);
        if( skills.skill_id2 != 0 )
            ret.setSkill( 1, skills.skill_id2, skills.skill_id2, 3, nbay.lvl);
        if( skills.skill_id3 != 0 )
            ret.setSkill( 2, skills.skill_id3, skills.skill_id3, 3, nbay.lvl);
        if( skills.skill_id4 != 0 )
            ret.setSkill( 3, skills.skill_id4, skills.skill_id4, 3, nbay.lvl);

        return ret;
    }

    /// <summary>
    /// Applies the stat modifiers for a monster mission type straight onto role.prop; nothing is
    /// reset first, so running it twice on the same role compounds. A missing config is logged and
    /// leaves the role unchanged.
    /// </summary>
    public static void calc_role_prop( normalRoleBase role, monster_mission_type type )
    {
        roleAddPropCfg propCfg = roleAddPropConfig.Ins.getCfg( type);
        if ( propCfg == null )
        {
            Debug.LogError( "创建怪物类型属性配置文件错误 " );
            return;
        }

        // Life is multiplied, but attack grows by attackParam × level × quality: attackParam 2,
        // lvl 10, quality 3 add 60 to normalAttack.
        role.prop.life *= propCfg.lifeParam;
        role.prop.normalAttack += propCfg.attackParam * role.lvl * role.prop.quality;

        float nowMoveSpeed = role.prop.moveSpeed;
        // Both the current speed and the parameter are cut to int before adding: 3.7 and 2.9 give
        // 3 + 2 = 5.
        int moveSpeed = ((int)(nowMoveSpeed)) + (int)propCfg.moveSpeedParam;
        role.prop.moveSpeed = moveSpeed;

        // Attack speed is scaled as a float, unlike move speed.
        float attSpeed = role.prop.attackSpeed;
        attSpeed *= propCfg.attSpeedParam;
        role.prop.attackSpeed = attSpeed;

        role.prop.ai_level += propCfg.aiParam;
    }

    /// <summary>
    /// Builds a role straight from the config record, with no calcRoleAttribute pass, so prop holds
    /// whatever the record currently holds. It then attaches the monster skill ID list when one
    /// exists.
    /// </summary>
    public static normalRoleBase createRole_and_createSkills( int roleID, int quality, int lvl)
    {
        roleBaseData refRole = roleDataDB.Ins.getRoleByID( roleID );
        if ( refRole == null ) {
            Debug.LogError( "创建怪物失败ID：　" + roleID );
            return null;
        }

        roleBaseData newRole = refRole;
        normalRoleBase ret = new normalRoleBase();
        ret.prop = newRole;
        ret.lvl  = lvl;
        ret.nickName = newRole.Name;

        ret.refreshData(null);
        // A null list (no skill config for this role) leaves the role with the skills it already
        // had after refreshData.
        List<int> skillIds = skillsDB.Ins.getMonsterSkillIDList(roleID);
        if ( skillIds != null )
        {
            ret.setSkillList(skillIds);
        }
        return ret;
    }

    // 根据品质和等级计算角色属性
    public static void calcRoleAttribute(roleBaseData r, int qLvl, int lvl)
    {
        // Rewrites level-scaled stats on the record that getRoleByID returns for r.ID, not on the
        // caller's variable: r is passed by value, so the reassignment below does not reach the
        // caller.
        float baseStamina  = r.fStamina;
        float baseStrength = r.fStrength;
        float baseAgile    = r.fAgile;
        float baseWit      = r.fWit;

        // From here on r and refData are the same object.
        roleBaseData refData = roleDataDB.Ins.getRoleByID( (int)(r.ID) );
        r = refData;
        
        int lvlAdd = lvl;
      
        // Because r and refData are one object, each primary attribute is raised from its own
        // current value: fStamina 10, staminaAdd 2, lvl 5 gives 20. Unlike the combat stats below,
        // it is not rebuilt from a fixed base.
        r.fStamina  = refData.fStamina  + refData.staminaAdd  * lvlAdd;
        r.fStrength = refData.fStrength + refData.strengthAdd * lvlAdd;
        r.fAgile    = refData.fAgile    + refData.agileAdd    * lvlAdd;
        r.fWit      = refData.fWit      + refData.witAdd      * lvlAdd;

        // The combat stats are rebuilt from base_ and lvl_ fields, so repeating the call with the
        // same lvl gives the same value: base_life 100, lvl_life 20, lvl 5 gives life 200.
        r.normalAttack   = refData.base_normalAttack + refData.lvl_normailAttack * lvl;
        r.life           = refData.base_life + refData.lvl_life * lvl ;
        r.phyDefense     = refData.base_phyDefense + refData.lvl_phyDefense * lvl ;
        r.magicDefense   = refData.base_magicDefense + refData.lvl_magicDefense * lvl;

        r.skillAttack = refData.base_magicattack + refData.lvl_magicattack * lvl;
    }
    /// <summary>
    /// Same arithmetic as calcRoleAttribute, but r is passed by ref, so the caller's variable ends
    /// up pointing at the record getRoleByID returned rather than the one it passed in.
    /// </summary>
    public static void calcRoleAttribute_only_lvl_q( ref roleBaseData r, int qLvl, int lvl )
    {
        float baseStamina = r.fStamina;
        float baseStrength = r.fStrength;
        float baseAgile = r.fAgile;
        float baseWit = r.fWit;

        roleBaseData refData = roleDataDB.Ins.getRoleByID( (int)(r.ID) );
        r = refData;
        int lvlAdd = lvl;

        r.fStamina = refData.fStamina + refData.staminaAdd * lvlAdd;
        r.fStrength = refData.fStrength + refData.strengthAdd * lvlAdd;
        r.fAgile = refData.fAgile + refData.agileAdd * lvlAdd;
        r.fWit = refData.fWit + refData.witAdd * lvlAdd;

        r.normalAttack   = refData.base_normalAttack + refData.lvl_normailAttack * lvl;
        r.life           = refData.base_life + refData.lvl_life * lvl ;
        r.phyDefense     = refData.base_phyDefense + refData.lvl_phyDefense * lvl ;
        r.magicDefense   = refData.base_magicDefense + refData.lvl_magicDefense * lvl;
        r.skillAttack = refData.base_magicattack + refData.lvl_magicattack * lvl;
    }

    /// <summary>
    /// Table-based variant. It rebinds the caller's variable to the config record, calls initTable
    /// on it, and raises the primary attributes by level. It then rebuilds the combat stats from
    /// the p_ tables scaled by quality level, not by level, and finally calls help_calc_prop.
    /// </summary>
    public static void calcRoleAttribute_only_lvl_q_SB(ref roleBaseData r, int qLvl, int lvl)
    {
        roleBaseData refData = roleDataDB.Ins.getRoleByID((int)(r.ID));
        r = refData;
        // initTable runs before the p_ tables are read below.
        r.initTable();
        int lvlAdd = lvl;

        r.fStamina = refData.fStamina + refData.staminaAdd * lvlAdd;
        r.fStrength = refData.fStrength + refData.strengthAdd * lvlAdd;
        r.fAgile = refData.fAgile + refData.agileAdd * lvlAdd;
        r.fWit = refData.fWit + refData.witAdd * lvlAdd;

        // Example: p_life.pBase 300, pQuaAdd 50, qLvl 4 gives life 500; lvl plays no part in these
        // five stats.
        r.life = refData.p_life.pBase + refData.p_life.pQuaAdd * qLvl;
        r.normalAttack = refData.p_attack.pBase + refData.p_attack.pQuaAdd * qLvl;
        r.skillAttack = refData.p_magicAttack.pBase + refData.p_magicAttack.pQuaAdd * qLvl;
        r.phyDefense = refData.p_phyDefance.pBase + refData.p_phyDefance.pQuaAdd * qLvl;
        r.magicDefense = refData.p_magicDefance.pBase + refData.p_magicDefance.pQuaAdd * qLvl;

        // Runs last, after the five base stats above are written.
        r.help_calc_prop(qLvl);
    }






    // 创建子物体
    public static areaBuffBase create_areabuff_Instance( int id, int quality, int lvl ) {
        // A new areaBuffBase is made on each call and initialized with id, quality and level
        // before it is returned.
        areaBuffBase areaBuff = new areaBuffBase();
        areaBuff.initData( id, quality, lvl );
        return areaBuff;
    }

    /// <summary>
    /// Draws a random skill ID, builds it at quality 1 and level 1, and appends it to the role's
    /// list without checking for duplicates or free slots.
    /// </summary>
    public static void randomSkill( normalRoleBase r )
    {
        int id = skillsDB.Ins.applyRandomSkillID();
        skillData skill       = skillsDB.Ins.getSkill( id );
        skillData skillResult = helpFunction.createSkill( skill, 1, 1 );
        r.list_skill.Add( skillResult );
    }

    // 创建技能
    public static skillData createSkill( skillData skill, int quality, int lvl )
    {
        // A null config yields a null skill, which callers then add to lists or dereference.
        if ( skill == null ) {
            return null;
        }
        // Fetches the record again by the skill's ID and initializes quality and level on the
        // object getSkill returns.
        skillData r = skillsDB.Ins.getSkill( skill.ID );
        r.initSkillLvlAndQuality( quality, lvl );
        return r;
    }

    /// <summary>
    /// ID-based overload; an ID with no config makes getSkill return null, and the inner overload
    /// then returns null.
    /// </summary>
    public static skillData createSkill( int id, int quality, int lvl )
    {

        skillData skill = skillsDB.Ins.getSkill( id );		
        skillData r = createSkill( skill, quality, lvl );
        return r;
    }

    // 创建buff
    public static buffData createBuff( int id, int q, int l )
    {
        // Returns the buff config record itself after calling initSkillLvlAndQuality on it; an
        // unknown ID is logged and returns null.
        buffData buffConfig = skillBuffDB.Ins.getBuff(id);
        if( buffConfig == null ) {
            Debug.LogError( "创建buff出错，未找到改buff： " + id);
            return null;
        }
        buffData buffResult = buffConfig;
        buffResult.initSkillLvlAndQuality( q, l );
        return buffResult;
    }
    /// <summary>
    /// Builds equipment at level l. Object.Instantiate clones the equipData asset, so init_lvl
    /// works on a copy and leaves the shared config untouched. It returns null when the ID has no
    /// config.
    /// </summary>
    public static equipBase createEquip_l(int equipID,int l)
    {
        equipData refEquipData = equipDB.Ins.getEquip( equipID );
        equipData realEquipData = equipDB.Ins.getEquip( equipID );
        if( realEquipData == null ) return null;

        equipData newData = UnityEngine.Object.Instantiate(realEquipData) as equipData;
        equipBase newEquip = new equipBase();
        newEquip.data = newData;
        newEquip.init_lvl( l ) ;
        return newEquip;
    }

    /// <summary>
    /// Adds random skills by monster type: type 2 adds one, type 3 adds two different ones, and
    /// other values add none. Skills are built at the monster's quality and level and appended
    /// without checking the skills already present.
    /// </summary>
    public static void cfgMonsterSkill( normalRoleBase monster, int type, int inteamtype )
    {
        if (type == 2)
        {
            // 添加怪物随机技能
            int skillId = skillsDB.Ins.applyRandomSkillID();
            skillData skl = skillsDB.Ins.getSkill(skillId);
            skillData sklObj = helpFunction.createSkill(skl, monster.prop.quality, monster.lvl);
            Debug.Log("增加怪物随机技能" + sklObj.name);
            monster.list_skill.Add(sklObj);
        }

        if ( type == 3 )
        {
            List<int> skillIds = new List<int>();
            int skillId  = skillsDB.Ins.applyRandomSkillID();
            skillIds.Add(skillId);
            int skillId2 = skillId;
            // Draws again until the second ID differs from the first, so the random pool must be
            // able to produce at least two distinct IDs.
            while (skillId2 == skillId) {
                skillId2 = skillsDB.Ins.applyRandomSkillID();
            }
            skillIds.Add(skillId2);

            for (int i = 0; i < skillIds.Count; i++) {
                int id = skillIds[i];
                skillData skillCfg = skillsDB.Ins.getSkill(id);
                skillData sklObj = helpFunction.createSkill(skillCfg, monster.prop.quality, monster.lvl);
                Debug.Log("增加怪物随机技能" + sklObj.name);
                monster.list_skill.Add(sklObj);
            }
        }
    }

    /// <summary>
    /// Fills monster skills from a template list: each non-zero ID is added as given, and each zero
    /// asks for one random skill. A null list returns without changes.
    /// </summary>
    public static void cfgMonsterSkill( normalRoleBase monster, int type, int inteamtype, List<int> list )
    {

        if ( list == null )
        {
            return;
        }

        // 判断哪些技能已经存在了
        List<int> skillIds = new List<int>();
        // Collects the IDs the monster already has (null slots skipped) so that the random draws
        // below avoid them.
        for ( int i =0; i < monster.list_skill.Count; ++ i )
        {
            skillData skill = monster.list_skill[i];
            if ( skill != null )
            {
                skillIds.Add( skill.ID);
            }
        }

        int num = 0;
        //  有多少个空槽　添加多少个技能
        for (int i = 0; i < list.Count; i++)
        {
            int id = list[i];
            if (id == 0 )
            {
                ++num;
            } else {
                skillData skl = skillsDB.Ins.getSkill(id);
                skillData sklObj = helpFunction.createSkill(skl, monster.prop.quality, monster.lvl);
                Debug.Log("增加怪物随机技能" + sklObj.name);
                monster.list_skill.Add(sklObj);
                skillIds.Add( sklObj.ID );
            }
        }

        // 添加随机技能
        for( int i = 0; i < num; ++ i )
        {
            int id = skillsDB.Ins.applyRandomSkillID();
            // Keeps drawing until the ID is new, so the pool needs more distinct IDs than skillIds
            // holds.
            while( _is_in_list( id, skillIds ) )
            {
                id = skillsDB.Ins.applyRandomSkillID();
            }
            skillData skl = skillsDB.Ins.getSkill(id);
            skillData sklObj = helpFunction.createSkill(skl, monster.prop.quality, monster.lvl);
            Debug.Log("增加怪物随机技能" + sklObj.name);
            monster.list_skill.Add(sklObj);
            skillIds.Add(sklObj.ID);
        }
    }
    /// <summary>
    /// Linear membership test over the small per-monster ID list.
    /// </summary>
    static bool _is_in_list( int id, List<int> list )
    {
        for( int i = 0, max = list.Count; i < max; ++ i )
        {
            if ( id == list[i] )
            {
                return true;
            }
        }
        return false;
    }



    /// <summary>
    /// 计算怪物的战斗力
    /// </summary>
    public static void calcMonsterPower(normalRoleBase monster,float pow_modify)
    {
        // Scales attack, both defenses and life by the same factor in place: pow_modify 1.5 takes
        // normalAttack from 100 to 150. Speeds and skill attack are left as they are.
        monster.prop.normalAttack *= pow_modify;
        monster.prop.phyDefense *= pow_modify;
        monster.prop.magicDefense *= pow_modify;
        monster.prop.life *= pow_modify;
    }

    /// <summary>
    /// Wraps the item config for id in a new itemBase.
    /// </summary>
    public itemBase createItem(int id)
    {
        itemBase ret = new itemBase();
        itemData data = itemDataDB.Ins.getItem(id);
        ret.initItemData(data);
       
        return ret;
    }


    /// <summary>
    /// The whole parse sits inside a catch that logs errors. If a key fails to convert, the fields
    /// after it keep their previous values and false is returned.
    /// </summary>
    public static bool initPlyerInfo( ref js_game_user_login_data data, IDictionary pin )
    {
    
        // String fields are read with ToString on the indexer result, so an absent key (indexer
        // yields null) or a null value throws and ends the parse here. Numeric fields use
        // Convert.ToInt32, which gives 0 for null.
        try {
            data.coin         = pin[ "coin" ].ToString();
            data.diamond      = pin[ "diamond" ].ToString();
            data.exp          = pin[ "exp" ].ToString();
            data.level        = pin[ "level" ].ToString();
            data.name         = pin[ "name" ].ToString();
            data.num          = pin[ "num" ].ToString();
            data.role         = pin[ "role" ].ToString();
            data.sta          = pin[ "sta" ].ToString();
            data.merit        = pin[ "merit" ].ToString();
            data.repute       = pin[ "repute" ].ToString();
            data.soul         = pin[ "soul" ].ToString();
            data.quality      = pin[ "quality" ].ToString();
            data.yzCoin       = Convert.ToInt32( pin[ "expe_coin" ] );
            data.unionScore   = Convert.ToInt32( pin[ "union_score" ] ); 
            data.guide_step   = pin[ "guide" ].ToString();
            data.vip_level    = pin[ "vip_level" ].ToString();
            data.sp           = Convert.ToString( pin[ "sp" ] );
            data.sp_update_time = Convert.ToInt32( pin[ "sp_update_time" ] );

            // Read and converted only, so malformed values still abort the parse.
            int hmin  = Convert.ToInt32( pin["hero_max_base"] );
            int hmadd = Convert.ToInt32( pin["hero_max_add"] );

            data.star = Convert.ToInt32( pin["star"] );
            data.quaLvl = Convert.ToInt32( pin["qlevel"] );

            data.lastStaUpdateTIme = pin[ "sta_update_time" ].ToString();

            // create_time is optional and is set only when the key is present.
            if ( pin.Contains( "create_time" ) ) {
                Debug.Log( "create_time:" + pin[ "create_time" ] );
                data.createTime = ( pin[ "create_time" ] ).ToString();
            }

            // Without "status", the client's current status is kept; if theMe is null that read
            // throws, and the catch below returns false.
            if ( pin.Contains( "status" ) ) {
                data.status = Convert.ToInt32( pin["status"] );
            } else {
                data.status = dotaClient.Ins.theMe.status;
            }
        } catch ( Exception e ) {
            Debug.LogError( "玩家信息解析错误: " + e );
            return false;
        }
        return true;

          

    }

    public static void gainRewards( rewardContent reward )
    {
        // Applies only coin, merit, repute, exp, pack items and item resources to the local
        // player; the other rewardContent fields (soul, union coin and so on) are not applied
        // here.
        heroBase me = dotaClient.Ins.theMe;
        me.do_add_resource_by_id( 1, reward.coin );        // 金币
        me.do_add_resource_by_id( 3, reward.merit );       // 功勋
        me.do_add_resource_by_id( 2, reward.repute );      // 威望
        me.addExp( reward.exp );
        int itemCount = reward.itemList.Count;
        for ( int i = 0; i < itemCount; ++ i )
        {
            itemPackObj<itemBase> item = reward.itemList[i];
            itemPackMgr.Ins.addItem( item );
        }

        int itemResourceCount = reward.itemResourceList.Count;
        for ( int i = 0; i < itemResourceCount; ++ i )
        {
            itemPackObj<itemResourcesData> itemRes = reward.itemResourceList[i];
            // Each resource entry is credited by its config ID and count through the same resource
            // call as coin above.
            int id = itemRes.item_data.id;
            int c = itemRes.count;
            me.do_add_resource_by_id(id,c);
        }
    }



    /// <summary>
    /// Converts a server role ID plus quality into a client role ID; quality 0 is treated as 1, so
    /// (id, 0) and (id, 1) map to the same role.
    /// </summary>
    public static int net_id_to_role_id(int net_id, int quality)
    {
        // 设置为白装
        if (quality == 0)
        {
            quality = 1;
        }

       return roleDataDB.Ins.net_id_to_role_id(net_id, quality);
    }

    //宝宝(英雄)从低品质进阶到高品质的基础功能，返回新的宝宝(英雄)
    public static normalRoleBase get_next_quality(normalRoleBase curRole, ref int code)
    {
        // Builds the role one quality step up. The code out-parameter is -1 with no current rule,
        // -2 with no next rule, -3 when the next role has no config, and 0 on success. curRole is
        // not modified.
        int real_id = curRole.prop.real_id;

        int curQua = curRole.prop.quality;
        int curQuaLv = curRole.qualityLvl;

        //根据品质 和 品级　获取到配置
        qualityUpRule qua_cfg = qualityUpRuleCfg.Ins.getRoleCfg(curRole);
        if (null == qua_cfg)
        {
            code = -1;
            Debug.LogError("角色配置等级配置错误： " + curRole.prop.quality + "_" + curQuaLv);
            return null;
        }

        qualityUpRule next_cfg = qua_cfg.get_next_cfg();
        if (null == next_cfg)
        {
            code = -2;
            Debug.LogError("角色配置等级配置错误： " + curRole.prop.quality + "_" + curQuaLv);
            return null;
        }

        int next_cfg_q = next_cfg.cur_quality;
        int next_cfg_qLv = next_cfg.qua_lvl;

        // real_id, not the current config ID, is mapped so that the same hero resolves at the new
        // quality.
        int next_id = net_id_to_role_id(real_id, next_cfg_q);

        // Keeps the level but takes the quality level from the next rule.
        normalRoleBase newRole = createRole(next_id, next_cfg_qLv, curRole.lvl);

        if (null == newRole)
        {
            code = -3;

            return newRole;
        }

        // Skills are rebuilt through clone_skills rather than shared, so the two roles do not hold
        // the same skill objects.
        newRole.list_skill = clone_skills(curRole.list_skill);
        // Player-type roles keep their custom nickname; any other role takes the new config's
        // name.
        if (newRole.prop.role_type == roleType.RT_ROLE)
        {
            newRole.nickName = curRole.nickName;
        }
        else
        {
            newRole.nickName = newRole.prop.Name;
        }

        newRole.exp = curRole.exp;
        newRole.lvl = curRole.lvl;
        newRole.star = curRole.star;
        newRole.qualityLvl = next_cfg_qLv;
        newRole.judge_baby_skills();

        // Copies the normal-equipment references into the new role's list before refreshData, so
        // the recomputed stats include them along with the player's god equipment.
        newRole.NormalEquipList.AddRange(curRole.NormalEquipList);
        newRole.refreshData(godEquipSys.Ins.list_equips);

        code = 0;

        return newRole;
    }

    /// <summary>
    /// Rebuilds each skill from config at its current quality and level. Null slots stay null so
    /// that slot indexes line up with the source list.
    /// </summary>
    public static List<skillData> clone_skills(List<skillData> skills)
    {
        List<skillData> ret = new List<skillData>();

        for(int i= 0, max= skills.Count; i < max; ++ i)
        {
            skillData cur_sk = skills[i];

            if (null != cur_sk)
            {
                skillData new_sk = createSkill(cur_sk.ID, cur_sk.quality, cur_sk.lvl);
                ret.Add(new_sk);
            }
            else
            {
                ret.Add(null);
            }
        }

        return ret;
    }


    // 创建宝宝
    public static normalRoleBase create_baby_form_net_msg( IDictionary baby )
    {
        // Creates a baby from a hero message. Stats come from createRole at the message's quality
        // level and level; skills are then applied by slot, and refreshData runs last with the
        // player's god equipment so that the skills and equipment are counted.
        int id      = Convert.ToInt32( baby["id"] );
        int lvl     = Convert.ToInt32( baby["level"] );
        int exp     = Convert.ToInt32( baby["exp"] );
        int qual    = Convert.ToInt32( baby["qlevel"] );
        string uuid = Convert.ToString( baby["uuid"] );
        int bornTime = Convert.ToInt32( baby["create_time"] );
        object skl  = baby["skill"];
        // The skill value must be an IList<object>; any other type gives null here.
        IList<object> sk = ( skl as IList<object> );
        normalRoleBase r = createRole( id, qual, lvl );
        if ( r == null ) {
            Debug.LogError( "创建宝宝出错"  );
            return null;
        }

        init_role_skills( r, sk);
        
        r.lvl       = lvl;
        r.exp       = exp;
        r.bornTime = bornTime;
        r.refreshData( godEquipSys.Ins.list_equips );
        return r;
    }

    // 创建宝宝 new表
    public static normalRoleBase create_baby_form_net_msg_SB(IDictionary baby)
    {
        // New-format variant: it also reads star, soul and isActivated, and expects the skill
        // value to be a List<object>.
        int real_id = Convert.ToInt32(baby["realId"]);
        int id = Convert.ToInt32(baby["id"]);
        int lvl = Convert.ToInt32(baby["level"]);
        int qual = Convert.ToInt32(baby["qlevel"]);
        int exp = Convert.ToInt32(baby["exp"]);
        int star = Convert.ToInt32(baby["star"]);
        int soul = Convert.ToInt32(baby["soul"]);

        bool is_call = Convert.ToBoolean(baby["isActivated"]);
        List<object> sk = (baby["skill"] as List<object>);
        normalRoleBase r = createRole(id, qual, lvl);
        if (r == null)
        {
            Debug.LogError("创建宝宝出错");
            return null;
        }

        init_role_skills(r, sk);

        // These overwrite what createRole set (star 1 among them), and the refreshData below
        // recomputes with the final values.
        r.lvl = lvl;
        r.exp = exp;
        r.soul = soul;
        r.star = star;
        r.is_call = is_call;
        r.refreshData(godEquipSys.Ins.list_equips);
        return r;
    }

    // 更新宝宝 new表
    public static normalRoleBase update_baby_form_net_msg_SB(IDictionary baby, normalRoleBase old)
    {
        // Updates an existing baby in place from the same message format and returns that same
        // object.
        int real_id = Convert.ToInt32(baby["realId"]);
        int id = Convert.ToInt32(baby["id"]);
        int lvl = Convert.ToInt32(baby["level"]);
        int qual = Convert.ToInt32(baby["qlevel"]);
        int exp = Convert.ToInt32(baby["exp"]);
        int star = Convert.ToInt32(baby["star"]);
        int soul = Convert.ToInt32(baby["soul"]);

        bool is_call = Convert.ToBoolean(baby["isActivated"]);
        List<object> sk = (baby["skill"] as List<object>);

        int old_id = Convert.ToInt32(old.prop.ID);
        // A changed role ID swaps prop for the new raw config record without running
        // calcRoleAttribute. An unknown ID logs and returns null before any field of old is
        // changed.
        if (old_id != id)
        {
            roleBaseData refRole = roleDataDB.Ins.getRoleByID(id);
            if (refRole == null)
            {
                Debug.LogError("创建生物错误id： " + id);
                return null;
            }
            roleBaseData newRole = refRole;
            old.prop = newRole;
        }
        old.qualityLvl = qual;
        old.lvl = lvl;
        old.exp = exp;
        old.soul = soul;
        old.star = star;
        old.is_call = is_call;

        // Skill entries with id 0 leave the old skill in that slot, because init_role_skills
        // writes only the non-zero slots.
        init_role_skills(old, sk);
        
        old.refreshData(godEquipSys.Ins.list_equips);
        return old;
    }

    /// <summary>
    /// For a plain object: a value that is not an IDictionary reaches init as null. An argument
    /// typed IDictionary picks the overload below instead.
    /// </summary>
    public static rewardContent analyza_net_reward( object msg )
    {
        rewardContent ret = new rewardContent();
        IDictionary rewards = msg as IDictionary;
        ret.init( rewards );
        return ret;
    }

    public static rewardContent analyza_net_reward( IDictionary msg )
    {
        rewardContent ret = new rewardContent();
        ret.init( msg );
        return ret;
    }

    /// <summary>
    /// Reads uuid, id, level and create_time from one god-equipment entry and lets godEquipSys
    /// build the object.
    /// </summary>
    public static godEquipBase create_godEquip_from_net_msg( IDictionary godEquip )
    {
        string uuid        = Convert.ToString( godEquip["uuid"] );
        int id          = Convert.ToInt32( godEquip["id"] );
        int lvl         = Convert.ToInt32( godEquip["level"] );
        int createTime = Convert.ToInt32( godEquip["create_time"] );
        godEquipBase newGodEquip = godEquipSys.Ins.createEquip_by_qLvl( id, lvl,uuid ,createTime);
        return newGodEquip;
    }

    /// <summary>
    /// Dispatches a batch: comData is a list of dictionaries with "t" (handler key) and "i"
    /// (payload). Handlers run one by one in list order; an unknown key is logged and skipped, and
    /// an exception from a handler ends the loop for the rest of the batch.
    /// </summary>
    public static void sysc_data_from_net(object comData )
    {
        List< object > datas = comData as List< object >;
        int count = datas.Count;
        for ( int i = 0; i < count; i ++ )
        {
            IDictionary indo = ( IDictionary )datas[i];
            string key = indo["t"].ToString();
            object data = indo["i"];
            handle_net_sysc_data handle = get_net_sysc_handle( key );
            if ( handle != null ) {
                handle(data);
            } else {
                Debug.LogError("找不到网络信息同步处理" + key );
            }
        }
    }

    /// <summary>
    /// Same dispatch as sysc_data_from_net, except that entries with an empty key are skipped
    /// without logging.
    /// </summary>
    public static void sysc_data_from_net_end(object comData)
    {
        List<object> datas = comData as List<object>;
        int count = datas.Count;
        for (int i = 0; i < count; i++)
        {
            IDictionary indo = (IDictionary)datas[i];
            string key = indo["t"].ToString();
            object data = indo["i"];
            
            if (key == string.Empty) continue;

            handle_net_sysc_data handle = get_net_sysc_handle(key);

			if (handle != null)
			{
				handle(data);
			}
            else
			{
				Debug.LogError("找不到网络信息同步处理" + key);
			}
        }
    }

    /// <summary>
    /// Builds a resource pack entry from "id" and "qtt". An unknown ID is logged and still
    /// returned, with count set and item_data null.
    /// </summary>
    public static itemPackObj<itemResourcesData> create_res_from_net_msg( IDictionary msg )
    {
        itemPackObj<itemResourcesData> ret = new itemPackObj<itemResourcesData>();
        int id    = Convert.ToInt32( msg["id"] );
        int count = Convert.ToInt32( msg["qtt"] );
        ret.count = count;
        
        itemResourcesData rd = itemDataDB.Ins.getItemResource( id );
        if ( rd == null ) {
            Debug.LogError("创建资源描述错误 id： " + id );
        }
        ret.item_data = rd;
        return ret;
    }

    public static void update_soul_form_net_msg( IDictionary msg )
    {
        // Walks the configured goddesses and reads each one's count under its ID as a string key.
        // Keys the message lacks give 0 where the indexer yields null, and goddesses not in config
        // are never read.
        Dictionary<int, goddessData> goddesses = BabyCallConfig.Ins.dic_goddess;
        foreach ( KeyValuePair<int, goddessData> pair in goddesses )
        {
            goddessData goddess = pair.Value;
            string key = goddess.id.ToString();
            int count  = Convert.ToInt32( msg[key] );
            // Counts are parsed even when there is no local player; they are only written when
            // theMe exists.
            if ( dotaClient.Ins.theMe != null )
            {
                dotaClient.Ins.theMe.sysc_soul_count( pair.Key, count );
            }
        }
    }

    /// <summary>
    /// List-format sync: all soul counts are cleared first and then each listed ID is set, so an ID
    /// missing from the list ends up cleared.
    /// </summary>
    public static void update_soul_form_net_msg_2( object msg )
    {
        List<object> souls = msg as List<object>;
        int count = souls.Count;
        if ( dotaClient.Ins.theMe != null )
        {
            dotaClient.Ins.theMe.clear_soul_count();
        }
        for ( int i = 0; i < count; ++ i )
        {
            IDictionary soul = souls[i] as IDictionary;
            int id  = Convert.ToInt32( soul["id"] );
            int qtt = Convert.ToInt32( soul["qtt"] );
            if ( dotaClient.Ins.theMe != null )
            {
                dotaClient.Ins.theMe.sysc_soul_count( id, qtt );
            }
        }
    }

    /// <summary>
    /// Converts each entry to god equipment in the order received.
    /// </summary>
    public static List<godEquipBase> param_hallow_form_net_msg( object msg )
    {
        List<godEquipBase> ret = new List<godEquipBase>();
        List<object> hallows = msg as List<object>;
        for ( int i = 0, max = hallows.Count; i < max; ++ i )
        {
            IDictionary hallow = hallows[i] as IDictionary;
            godEquipBase equip = create_godEquip_from_net_msg( hallow );
            ret.Add( equip );
        }
        return ret;
    }

    /// <summary>
    /// Returns null for a missing message or when "current" is 0. Otherwise it builds the heraldry
    /// from the config for that ID and attaches each listed part as god equipment.
    /// </summary>
    public static heraldryBase create_herldry_form_msg( object msg )
    {
        if ( msg == null )
        {
            return null;
        }
        IDictionary info = msg as IDictionary;
        int current = Convert.ToInt32( info["current"] );
        if ( current == 0 )
        {
            return null;
        }
        List<object> parts = info["items"] as List<object>;
        heraldryBase heraldry = new heraldryBase();
        heraldry.refData = equipDB.Ins.getHeraldryData( current );
        heraldry.initHeraldry();
        for ( int i = 0; i < parts.Count; ++ i )
        {
            IDictionary part = parts[i] as IDictionary;
            godEquipBase equip = create_godEquip_from_net_msg( part );
            heraldry.on_parts_world_palyer( equip );
        }
        return heraldry;
    }

    /// <summary>
    /// Builds another player's team from a world message. The main role's client ID comes from
    /// net_id_to_role_id with the message's quality. Heraldry (possibly null), partner, heroes,
    /// captain, materials and normal equipment are then attached, and ReflashProp runs last so it
    /// sees all of them.
    /// </summary>
    public static pkPlayer create_world_player_form_msg( object msg )
    {
        IDictionary info = msg as IDictionary;
        pkPlayer ret = new pkPlayer();
        int worldId     = Convert.ToInt32( info["world_id"] );
        string name     = Convert.ToString( info["name"] );
        int lvl         = Convert.ToInt32( info["level"] );
        int netRoleId   = Convert.ToInt32( info["role"] );
        int qLvl        = Convert.ToInt32( info["qlevel"] );
        int combatPoint = Convert.ToInt32( info["combat_point"] );
        int quality     = Convert.ToInt32( info["quality"] );
        int star        = Convert.ToInt32( info["star"] );
        ret.union_name  = Convert.ToString( info["union_name"] );
        IDictionary skills = (IDictionary)info["skill"];
        object hallow      = info["hallow"];

        int roleId = net_id_to_role_id( netRoleId, quality );
        // This creator skips refreshData, so the main role's derived data comes only from
        // ReflashProp below.
        normalRoleBase role = createRole_world_baby( roleId, qLvl, lvl, star );
        role.star = star;
        role.is_world_palyer = true;
        ret.player = role;
        ret.world_uuid = worldId;
        ret.win = Convert.ToInt32( info["win"] );
        ret.player.nickName = name;
        ret.player._init_skillList( skills );

        heraldryBase heraldry = create_herldry_form_msg( hallow );
        ret.init_heraldry( heraldry );

        object partner = info["partner"];
        ret._init_pkPlay_xhb( partner );

        List<object> heroes = (List<object>)info["hero"];
        ret.init_baby( heroes );

        int captain = Convert.ToInt32( info["captain"] );
        ret.SetCaptain( captain );

        object materials = info["troopMaterials"];
        ret.InitMaterials( materials );

        object equipTable = info["equip_table"];
        ret.InitNormalEquip( equipTable );

        ret.ReflashProp();
        return ret;
    }

    /// <summary>
    /// Fills a map-over result from a reward. data and gain are reset to defaults and their lists
    /// initialized before filling. The local player goes first, then each non-null fighting baby,
    /// with lvFrom equal to lvTo (the current level), so no level change is reported.
    /// </summary>
    public static void convert_reward_to_result( ref js_map_over result, rewardContent reward, int returnCode )
    {
        result.r = returnCode;
        result.data = default( js_map_over_response );
        result.data.gain = default( js_map_gain );
        result.data.gain.initList();

        List<js_map_over_role_detail> details = new List<js_map_over_role_detail>();
        js_map_over_role_detail meDetail = new js_map_over_role_detail();
        meDetail.isMe     = true;
        meDetail.roleData = dotaClient.Ins.theMe;
        meDetail.lvFrom   = meDetail.roleData.lvl;
        meDetail.lvTo     = meDetail.roleData.lvl;
        details.Add( meDetail );

        List<normalRoleBase> babys = teamMgr.Ins.get_fight_babys();
        for ( int i = 0; i < babys.Count; ++ i )
        {
            normalRoleBase baby = babys[i];
            if ( baby == null )
            {
                continue;
            }
            js_map_over_role_detail detail = new js_map_over_role_detail();
            detail.isMe     = false;
            detail.roleData = baby;
            detail.lvTo     = baby.lvl;
            detail.lvFrom   = baby.lvl;
            details.Add( detail );
        }

        // Set to 1 in every convert_reward_to_result variant.
        result.data.gain.fightLocalSort   = 1;
        result.data.gain.coin             = reward.coin;
        result.data.gain.merit            = reward.merit;
        result.data.gain.repute           = reward.repute;
        result.data.gain.soul             = reward.soul;
        result.data.gain.battleHeroList   = details;
        result.data.gain.itemList         = reward.itemList;
        result.data.gain.itemResourceList = reward.itemResourceList;
        result.data.gain.list_soul        = reward.list_soul;
        result.data.gain.unionCoin        = reward.unionCoin;
        result.data.gain.yzCoin           = reward.yzCoin;
        result.data.gain.list_GodEquip    = reward.list_thisGodEquip;
        result.data.gain.list_baby_get    = reward.list_thisBaby;
        result.data.gain.list_NormalEquip = reward.list_thisNormalEquip;
    }

    /// <summary>
    /// Same as convert_reward_to_result, but the roles come from the JDC team and no local-player
    /// entry is added. Normal equipment and union score are not copied.
    /// </summary>
    public static void convert_reward_to_result_JDC( ref js_map_over result, rewardContent reward, int returnCode )
    {
        result.r = returnCode;
        result.data = default( js_map_over_response );
        result.data.gain = default( js_map_gain );
        result.data.gain.initList();

        List<js_map_over_role_detail> details = new List<js_map_over_role_detail>();
        List<normalRoleBase> roles = teamMgr.Ins.get_team_by_JDC().roles;
        for ( int i = 0; i < roles.Count; ++ i )
        {
            normalRoleBase role = roles[i];
            if ( role == null )
            {
                continue;
            }
            js_map_over_role_detail detail = new js_map_over_role_detail();
            detail.isMe     = false;
            detail.roleData = role;
            detail.lvTo     = role.lvl;
            detail.lvFrom   = role.lvl;
            details.Add( detail );
        }

        result.data.gain.fightLocalSort   = 1;
        result.data.gain.coin             = reward.coin;
        result.data.gain.merit            = reward.merit;
        result.data.gain.repute           = reward.repute;
        result.data.gain.soul             = reward.soul;
        result.data.gain.battleHeroList   = details;
        result.data.gain.itemList         = reward.itemList;
        result.data.gain.itemResourceList = reward.itemResourceList;
        result.data.gain.list_soul        = reward.list_soul;
        result.data.gain.unionCoin        = reward.unionCoin;
        result.data.gain.yzCoin           = reward.yzCoin;
        result.data.gain.list_GodEquip    = reward.list_thisGodEquip;
        result.data.gain.list_baby_get    = reward.list_thisBaby;
    }

    /// <summary>
    /// Same as the JDC variant, but the team is the one with ID zy_id.
    /// </summary>
    public static void convert_reward_to_result_ZY_by_ID( ref js_map_over result, rewardContent reward, int returnCode, int zy_id )
    {
        result.r = returnCode;
        result.data = default( js_map_over_response );
        result.data.gain = default( js_map_gain );
        result.data.gain.initList();

        List<js_map_over_role_detail> details = new List<js_map_over_role_detail>();
        List<normalRoleBase> roles = teamMgr.Ins.get_team_by_ZY_ID( zy_id ).roles;
        for ( int i = 0; i < roles.Count; ++ i )
        {
            normalRoleBase role = roles[i];
            if ( role == null )
            {
                continue;
            }
            js_map_over_role_detail detail = new js_map_over_role_detail();
            detail.isMe     = false;
            detail.roleData = role;
            detail.lvTo     = role.lvl;
            detail.lvFrom   = role.lvl;
            details.Add( detail );
        }

        result.data.gain.fightLocalSort   = 1;
        result.data.gain.coin             = reward.coin;
        result.data.gain.merit            = reward.merit;
        result.data.gain.repute           = reward.repute;
        result.data.gain.soul             = reward.soul;
        result.data.gain.battleHeroList   = details;
        result.data.gain.itemList         = reward.itemList;
        result.data.gain.itemResourceList = reward.itemResourceList;
        result.data.gain.list_soul        = reward.list_soul;
        result.data.gain.unionCoin        = reward.unionCoin;
        result.data.gain.yzCoin           = reward.yzCoin;
        result.data.gain.list_GodEquip    = reward.list_thisGodEquip;
        result.data.gain.list_baby_get    = reward.list_thisBaby;
    }

    /// <summary>
    /// Union variant: it also copies unionScore and normal equipment.
    /// </summary>
    public static void convert_reward_to_result_union( ref js_map_over result, rewardContent reward, int returnCode )
    {
        result.r = returnCode;
        result.data = default( js_map_over_response );
        result.data.gain = default( js_map_gain );
        result.data.gain.initList();

        List<js_map_over_role_detail> details = new List<js_map_over_role_detail>();
        // the boss's team once its team setting made it; the union window's dungeon fights with the fight team
        List<normalRoleBase> roles = (teamMgr.Ins.get_team_by_Unionboss() ?? teamMgr.Ins.get_fight_teamr()).roles;
        for ( int i = 0; i < roles.Count; ++ i )
        {
            normalRoleBase role = roles[i];
            if ( role == null )
            {
                continue;
            }
            js_map_over_role_detail detail = new js_map_over_role_detail();
            detail.isMe     = false;
            detail.roleData = role;
            detail.lvTo     = role.lvl;
            detail.lvFrom   = role.lvl;
            details.Add( detail );
        }

        result.data.gain.fightLocalSort   = 1;
        result.data.gain.coin             = reward.coin;
        result.data.gain.merit            = reward.merit;
        result.data.gain.repute           = reward.repute;
        result.data.gain.soul             = reward.soul;
        result.data.gain.battleHeroList   = details;
        result.data.gain.itemList         = reward.itemList;
        result.data.gain.itemResourceList = reward.itemResourceList;
        result.data.gain.list_soul        = reward.list_soul;
        result.data.gain.unionCoin        = reward.unionCoin;
        result.data.gain.unionScore       = reward.unionScore;
        result.data.gain.yzCoin           = reward.yzCoin;
        result.data.gain.list_GodEquip    = reward.list_thisGodEquip;
        result.data.gain.list_baby_get    = reward.list_thisBaby;
        result.data.gain.list_NormalEquip = reward.list_thisNormalEquip;
    }

    /// <summary>
    /// System mails: every entry gets its ID. The remaining fields are read only when bornTime is
    /// non-empty, and Convert.ToString turns a missing or null bornTime into an empty string, which
    /// also leaves only the ID set.
    /// </summary>
    public static List<mailBase> analyze_mail_system( object msg )
    {
        List<mailBase> ret = new List<mailBase>();
        List<object> mails = msg as List<object>;
        for ( int i = 0, max = mails.Count; i < max; ++ i )
        {
            IDictionary one = mails[i] as IDictionary;
            mailSystem mail = new mailSystem();
            mail.id = Convert.ToInt32( one["id"] );
            string bornTime = Convert.ToString( one["bornTime"] );
            if ( bornTime != string.Empty )
            {
                mail.title     = Convert.ToString( one["title"] );
                mail.bornTime  = Convert.ToInt32( one["bornTime"] );
                mail.validTime = Convert.ToInt32( one["validTime"] );
                mail.describe  = Convert.ToString( one["describe"] );
                mail.sendHost  = Convert.ToString( one["sendHost"] );
                mail.quality   = Convert.ToInt32( one["quality"] );
            }
            ret.Add( mail );
        }
        return ret;
    }

    /// <summary>
    /// Reward mails: rewardContent holds JSON text, which is parsed again with MiniJSON and handed
    /// to the IDictionary overload of analyza_net_reward.
    /// </summary>
    public static List<mailBase> analyze_mail_reward( object msg )
    {
        List<mailBase> ret = new List<mailBase>();
        List<object> mails = msg as List<object>;
        for ( int i = 0, max = mails.Count; i < max; ++ i )
        {
            IDictionary one = mails[i] as IDictionary;
            mailReward mail = new mailReward();
            mail.id        = Convert.ToInt32( one["id"] );
            mail.title     = Convert.ToString( one["title"] );
            mail.bornTime  = Convert.ToInt32( one["bornTime"] );
            mail.validTime = Convert.ToInt32( one["validTime"] );
            mail.describe  = Convert.ToString( one["describe"] );
            mail.sendHost  = Convert.ToString( one["sendHost"] );
            mail.quality   = Convert.ToInt32( one["quality"] );
            mail.is_open   = Convert.ToBoolean( one["is_open"] );
            string rewardJson = Convert.ToString( one["rewardContent"] );
            // The cast throws if the text parses to something other than an object.
            IDictionary rewardMsg = (IDictionary)Json.Deserialize( rewardJson );
            mail.Icon      = Convert.ToInt32( one["icon"] );
            mail.exReward  = analyza_net_reward( rewardMsg );
            ret.Add( mail );
        }
        return ret;
    }

    /// <summary>
    /// Player mails: describe arrives as Base64 of UTF-8 text and is replaced by the decoded
    /// string. Invalid Base64 throws FormatException and stops the whole list.
    /// </summary>
    public static List<mailBase> analyze_mail_player( object msg )
    {
        List<mailBase> ret = new List<mailBase>();
        List<object> mails = msg as List<object>;
        for ( int i = 0, max = mails.Count; i < max; ++ i )
        {
            IDictionary one = mails[i] as IDictionary;
            mailPlayer mail = new mailPlayer();
            mail.id        = Convert.ToInt32( one["id"] );
            mail.title     = Convert.ToString( one["title"] );
            mail.bornTime  = Convert.ToInt32( one["bornTime"] );
            mail.validTime = Convert.ToInt32( one["validTime"] );
            mail.describe  = Convert.ToString( one["describe"] );
            mail.sendHost  = Convert.ToString( one["sendHost"] );
            mail.quality   = Convert.ToInt32( one["quality"] );
            mail.world_id  = Convert.ToInt32( one["world_id"] );
            byte[] describeBytes = Convert.FromBase64String( mail.describe );
            mail.describe  = Encoding.UTF8.GetString( describeBytes );
            ret.Add( mail );
        }
        return ret;
    }


    /// <summary>
    /// Handles the "info" sync. Player fields are parsed into a fresh struct and applied only when
    /// a local player exists and the parse succeeded. The VIP, shop, arena and chat counters below
    /// are applied in every case, and they are read outside any try, so a bad value throws to the
    /// dispatcher.
    /// </summary>
    public static void sysc_net_info( object netData )
    {
        IDictionary indo = netData as IDictionary;

        js_game_user_login_data loginData;
        loginData = new js_game_user_login_data();
        bool infoOk = initPlyerInfo( ref loginData, indo);
        // 同步玩家数据
        if (dotaClient.Ins.theMe != null && infoOk ) {
            dotaClient.Ins.update_me_net_data( loginData );
        }
        // 同步限购信息
        vipMgr.Ins.sync_dailylog_data_info(netData);

        int isOpen = Convert.ToInt32( indo[ "vip_map_over" ] );
        Vip_Msg.ins.HaveSaodang = isOpen;

        // vip 限购信息
        int boyStaTimes = Convert.ToInt32( indo["vip_buy_sta"] );
        int buyCoinTimes = Convert.ToInt32( indo["vip_buy_coin"] );
        int buyJndTimes = Convert.ToInt32( indo["vip_sp"] );

        ShopSys.Ins.buyStaTimes = boyStaTimes;
        ShopSys.Ins.butCoinTImes = buyCoinTimes;
        ShopSys.Ins.buyJndTimes = buyJndTimes;

        dailyLog.Ins.revive = Convert.ToInt32( indo[ "vip_reborn" ] );
        int curReflashTimes = Convert.ToInt32( indo[ "vip_refresh_arena" ] );
        arenaSys.Ins.curReflashTimes = curReflashTimes;

        dailyLog.Ins.today_speak_times = Convert.ToInt32(indo[ "chat" ] );
    }
    
	/// <summary>
	/// Adds heroes from the list whose uuid is not already in the pack or the fighting team; heroes
	/// already known are neither updated nor removed. BABY_PACK_UPDATE is broadcast once after the
	/// loop.
	/// </summary>
	public static void sysc_net_hero_list( object netData )
	{
		List<object> heroLst = netData as List<object>;
		int len = heroLst.Count;
		for ( int i = 0; i < len; i ++ )
		{
			IDictionary baby = ( IDictionary )heroLst[i];
            string uuid      = Convert.ToString( baby["uuid"] );
            normalRoleBase findOld = babyPackMgr.Ins.findBabyInPackOrFight( uuid );
            if ( findOld != null ) {
                continue;
            }
            normalRoleBase newBaby = create_baby_form_net_msg( baby );
			babyPackMgr.Ins.addBaby( newBaby );
		}
        gameEventCenter.Broadcast( gameEventCenter.BABY_PACK_UPDATE );
    }
    
    public static void sysc_net_dailyLog( object netData )
    {
        IDictionary indo = netData as IDictionary;

        // Both managers get the raw payload, in this order.
        dailyLog.Ins.sync_dailylog_data( netData );
        vipMgr.Ins.sync_dailylog_data( netData );
    }

	public static void sysc_net_hallow( object netData )
	{
		godEquipSys.Ins.add_godequip_from_net_msg( netData );
	}

    /// <summary>
    /// Stores the server world time and passes it to the trial system. babyCallSys.is_init is reset
    /// only when WordTimeSeconds is between 1 and 59: 30 resets it, while 0 or 60 leave it alone.
    /// </summary>
    public static void sysn_net_configs( object netData )
    {
        IDictionary indoConfigs = netData as IDictionary;
        int worldTime = Convert.ToInt32( indoConfigs[ "world_time" ] );//当前时间服务器时间
        dailyLog.Ins.WorldTime = worldTime;
        shilianSys.Ins.handle_world_time( worldTime );
         if ( UIStringMag.inst != null ) {
             if ( UIStringMag.inst.WordTimeSeconds() > 0 ) {
                 if ( UIStringMag.inst.WordTimeSeconds() < 60 ) {
                     babyCallSys.Ins.is_init = false;
                 }
             }
         }
    }

    /// <summary>
    /// Dictionary-format soul counts, keyed by configured goddess ID.
    /// </summary>
    public static void sysc_net_soul( object netData )
    {
        IDictionary indo = netData as IDictionary ;
        update_soul_form_net_msg( indo );
    }

    /// <summary>
    /// List-format soul counts; the hero list view refreshes its soul display only while it exists.
    /// </summary>
    public static void sysc_net_soul_2( object netData )
    {
        update_soul_form_net_msg_2( netData );
        //如果英雄界面存在，刷新一下界面上的碎片数据
        if (HeroListMag.Ins != null)
        {
            HeroListMag.Ins.update_spe_soul_info();
        }
    }

    public static void sysc_net_reward_mainline( object netData )
    {
        rewardMgr.Ins.update_mainline_reward( netData );
    }

    public static void sysc_net_reward_daily( object netData )
    {
        rewardMgr.Ins.update_daily_reward( netData );
    }
    /// <summary>
    /// Keeps the most recent resource payload that arrived before the local player existed; a later
    /// early payload replaces an earlier one.
    /// </summary>
    public static object bak_item_res =null;
    /// <summary>
    /// Sets each resource count from "id"/"qtt" entries and then resyncs the pack. Without a local
    /// player the payload is parked in bak_item_res.
    /// </summary>
    public static void sysn_net_item_resources( object netData )
    {
        heroBase me = dotaClient.Ins.theMe;
        if (me == null)
        {
            bak_item_res = netData;
            return;
        }
        List<object> items = netData as List<object>;
        int itemCount = items.Count;
        for (int i = 0; i < itemCount; ++i)
        {
            IDictionary item = (IDictionary)items[i];
            int id = Convert.ToInt32(item["id"]);
            int c = Convert.ToInt32(item["qtt"]);
            me._Resource.sysn_res_count(id,c);
        }
        itemPackMgr.Ins.sysn_res_to_pack();
    }

    /// <summary>
    /// Replays the parked payload once and clears it. This must run after theMe is set: otherwise
    /// the replay parks the payload again and the next line drops it.
    /// </summary>
    public static void bak_sysn_net_item_resources()
    {
        if ( bak_item_res != null )
        {
            sysn_net_item_resources(bak_item_res);
            bak_item_res = null;
        }
    }



    /// <summary>
    /// Sets dic_rune counts for IDs 5000 through 5004 (the loop stops before recv_start) plus 5085,
    /// read from string keys. theMe must be non-null, and a missing key gives 0 where the indexer
    /// yields null.
    /// </summary>
    public static void sysn_net_ore( object netData )
    {
        int recv_start = 5005;
        int recv_beg = 5000;
        int recv_end = 5010;
        heroBase themans = dotaClient.Ins.theMe;
        IDictionary ore_message = (IDictionary) netData;
        for (int idforrune = recv_beg; idforrune<recv_start; ++ idforrune )
        {
            string key_1 = idforrune.ToString();
            int value_1 = Convert.ToInt32( ore_message[key_1] );
            themans._Resource.dic_rune[idforrune] = value_1;
        }
        int temp = Convert.ToInt32( ore_message["5085"]);
        themans._Resource.dic_rune[5085] = temp;
        themans.updateInfoToUI();
        itemPackMgr.Ins.sysn_res_to_pack();
    }
	
    /// <summary>
    /// Sets dic_rune counts for IDs 5005 through 5009 (recv_start up to recv_end, exclusive), then
    /// updates the UI and the pack.
    /// </summary>
    public static void sysn_net_scroll( object netData )
    {
        int recv_start = 5005;
        int recv_beg = 5000;
        int recv_end = 5010;
        heroBase themans = dotaClient.Ins.theMe;
        IDictionary ore_message = (IDictionary) netData;
        for (int idforrune = recv_start; idforrune < recv_end; ++ idforrune)
        {
            string key_1 = idforrune.ToString();
            int value_1 = Convert.ToInt32( ore_message[key_1] );
            themans._Resource.dic_rune[idforrune] = value_1;
        }
        themans.updateInfoToUI();
        itemPackMgr.Ins.sysn_res_to_pack();
    }

    /// <summary>
    /// Sets dic_rune counts from an id/qtt list and resyncs the pack, without the updateInfoToUI
    /// call the ore and scroll handlers make.
    /// </summary>
    public static void sysn_net_essence( object netData )
    {
        heroBase me = dotaClient.Ins.theMe;
        List<object> ores = netData as List<object>;
        int count = ores.Count;
        for (int i = 0; i < count; ++i)
        {
            IDictionary ore = (IDictionary)ores[i];
            int id = Convert.ToInt32(ore["id"]);
            int c = Convert.ToInt32(ore["qtt"]);
            me._Resource.dic_rune[id]=c;
        }
        itemPackMgr.Ins.sysn_res_to_pack();
    }

    /// <summary>
    /// Syncs each item count into the pack and broadcasts PACK_UPDATE once after the loop.
    /// </summary>
    public static void sysn_net_item(object netData )
    {
        List<object> items = netData as List<object>;
        int count = items.Count;
        for ( int i = 0; i < count; ++i )
        {
            IDictionary item = (IDictionary)items[i];
            int id = Convert.ToInt32(item["id"]);
            int c = Convert.ToInt32(item["qtt"]);
            itemPackMgr.Ins.sysn_item(id, c);
        }
        gameEventCenter.Broadcast( gameEventCenter.PACK_UPDATE );
    }

    public static void sysn_net_broadcast( object netData )
    {
        xiaoLaBaSys.Ins.sysn_net_broadcast( netData );
    }
    
    /// <summary>
    /// For each purchase, the order number is reported whether or not the goods config exists. A
    /// configured purchase then shows DT81 with the amount, or DT130 for the shop's yk item, which
    /// also refreshes the resource display when that shop is open.
    /// </summary>
    public static void sysn_net_buy_goods( object netData )
    {
        List<object> goods = netData as List<object>;
        int count = goods.Count;
        for ( int i = 0; i < count; ++ i )
        {
            IDictionary item = (IDictionary)goods[i];
            int id   = Convert.ToInt32( item[ "id" ] );

            shopItemDb db = goodsDB.Ins.getRMBGoods( id );
            string order = Convert.ToString( item[ "order_num" ] );
            orderMgr.Ins.report_order( order  );

            if ( db != null ) {
                if ( id != ShopSys.Ins.yk_id ) {
                    int coin = Convert.ToInt32( item ["amount"] );

                    string[] keys = { coin.ToString() };
                    NoticeMsg.Ins.CallNoticeMsg2Prefab( "DT81", keys );
                } else {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab( "DT130" );

                    if ( xdShopMgr.Inst != null ) {
                        if(   xdShopMgr.inst.NowOpen )
                            xdShopMgr.inst.UpdataziyuanLb();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parses reward mails through mailMgr and passes them on only when the list is non-empty.
    /// </summary>
    public static void sysn_net_mailRwd( object netData )
    {
        List< mailBase > mails = mailMgr.Ins._analyze_mail_reward( netData );
        if ( mails.Count > 0) {
            mailMgr.Ins.bs_mail_reward(mails);
        }
    }
    /// <summary>
    /// Same as the reward-mail handler, for player mails.
    /// </summary>
    public static void sysn_mail_player( object netData )
    {
        List< mailBase > mails = mailMgr.Ins._analyze_mail_player( netData );
        if ( mails.Count > 0)
        {
            mailMgr.Ins.bs_mail_player( mails );
        }

    }

    public static void sysn_net_friendInvite( object netData )
    {
        friendMgr.Ins.sysn_net_friendInvite( netData );
    }
    public static void sysn_net_friendAdd( object netData )
    {
        friendMgr.Ins.sysn_net_friendAdd( netData );
    }
    /// <summary>
    /// Registered under "friendDelete", so such entries are dispatched without an error log and
    /// have no effect.
    /// </summary>
    public static void sysn_net_friendDelete( object netData )
	{

    }

    public static void sysn_net_friendSta( object netData )
    {
        friendMgr.Ins.sysn_net_friendSta( netData );
    }

    public static void sysn_net_login_reward( object netData )
    {
        rewardMgr.Ins.sysn_net_login_reward( netData );
    }

    public static void sysn_net_pay_reward( object netData )
    {
        rewardMgr.Ins.sysn_net_pay_reward( netData );
    }

    public static void sysn_net_arena_rank( object netData )
    {
        rewardMgr.Ins.sysn_net_arena_rank( netData );
    }

    public static void sysn_net_bf_rank( object netData )
    {
        rewardMgr.Ins.sysn_net_bf_rank( netData );
    }

    public static void sysn_net_syncStr(object netData)
    {
        rewardMgr.Ins.sys_net_syncStr( netData );
    }
    

    // 退出进程
    public static void app_quit(bool isRestart)
    {
        // Application.Quit has no effect in the Unity editor; isRestart is not read.
        Application.Quit();
    }

    /// <summary>
    /// Forwards new-format hero sync to babyPackMgr.
    /// </summary>
    public static void sysn_baby_SB(object netMsg)
    {
        babyPackMgr.Ins.sysn_baby_SB(netMsg);
    }

    /// <summary>
    /// Forwards purchased-goods sync to ShopSys.
    /// </summary>
    public static void sysn_goods_buy( object netMsg )
    {
        ShopSys.Ins.sysn_goods_buy( netMsg );
    }
}
