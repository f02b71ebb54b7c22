/*
 * Keeps the client-side state of the player's companion roles: fixed fight slots, a list of owned
 * roles where State marks fighting or resting, a server-synced list (list_baby_SB), and pack
 * capacity that grows with each purchase. Requests leave through the ask_* methods, which call
 * gameModule and usually start the loading indicator. Server replies arrive at the static handle_*
 * methods, which forward to the singleton's do_* methods. Those stop loading, update the lists,
 * broadcast gameEventCenter events or SendMessage to a GameObject and method name that the caller
 * must set on this instance before sending the request.
 */
using UnityEngine;

public class babyPackMgr : gameModulebase {
    //最大可征召宝宝的个数
    public static int last_max_baby = 4;
    /// <summary>
    /// Number of fight slots currently usable; set_cur_can_leader_count caps it at last_max_baby.
    /// </summary>
    public int max_fight_baby = 1;
    private static babyPackMgr _ins;

    /// <summary>
    /// Creates the instance on first read, so the constructor's null-filled fight slots exist
    /// before any slot index is used.
    /// </summary>
    public static babyPackMgr Ins {
        get {
            if (_ins == null) {
                _ins = new babyPackMgr();
            }
            return _ins;
        }
    }

    //正在出战的宝宝
    public System.Collections.Generic.List<normalRoleBase> list_fightBabys;
    //休息中的宝宝
    public System.Collections.Generic.List<normalRoleBase> list_rest_babys = new System.Collections.Generic.List<normalRoleBase>();
    //知道自己宝宝包上限,服务器配置
    public int max_baby_count;
    //已经购买的次数,每次购买的个数配置
    public int thisBuyTimes;
    //当前默认持有的个数
    public int cur_baby_count = 50;
    //每次购买的个数
    public int onceBuyCount = 5;
    //酒馆中的伙伴
    public System.Collections.Generic.List<babyInTavern> list_can_employ = new System.Collections.Generic.List<babyInTavern>();

    #region 新包
    /// <summary>
    /// Keyed by prop.real_id; sysn_baby_SB adds new entries or updates existing ones, and
    /// re_login_game empties it. Most loops over it dereference entries without a null check, so it
    /// should hold no nulls.
    /// </summary>
    public System.Collections.Generic.List<normalRoleBase> list_baby_SB = new System.Collections.Generic.List<normalRoleBase>();
    //yz血量
    public bool baby_yz_blood_init;
    //yz血量加成比例
    public float yz_blood_beilv;

    public babyPackMgr() {
        // Fills last_max_baby null entries so list_fightBabys[pos] can be assigned for pos
        // 0..last_max_baby-1 at once. An empty slot is a null entry, and readers such as
        // get_fight_babys skip nulls.
        list_fightBabys = new System.Collections.Generic.List<normalRoleBase>(last_max_baby);
        for (int i = 0; i < last_max_baby; i++) {
            list_fightBabys.Add(null);
        }
    }

    public override void re_login_game() {
        // Only the synced list is reset; list_rest_babys and list_fightBabys keep their contents
        // across a re-login.
        list_baby_SB.Clear();
    }

    //增加宝宝品质的回调
    public GameObject UpQuality_FunObj;
    /// <summary>
    /// Method name sent to UpQuality_FunObj when the single-step quality upgrade succeeds
    /// (do_baby_quality_up_SB).
    /// </summary>
    public string UpQuality_FunName = string.Empty;
    //增加宝宝星级的回调
    public GameObject UpStar_Obj;
    /// <summary>
    /// do_role_up_star calls this only when both UpStar_Obj is non-null and the name is non-empty.
    /// </summary>
    public string UpStar_Fun;
    //对换的回调
    public GameObject Duihuan_Obj;
    /// <summary>
    /// do_baby_duihuan sends this to Duihuan_Obj on success, without checking for null.
    /// </summary>
    public string Duihuan_Fun;
    //出战/休息的回调
    public GameObject BabyObj;
    /// <summary>
    /// do_baby_fight and do_baby_rest send BabyFun to BabyObj with Baby_realId as the argument; for
    /// fight, a second call carries Baby_NeedSpId unless it is -1.
    /// </summary>
    public string BabyFun;
    public int Baby_realId;
    public int Baby_NeedSpId;

    /// <summary>
    /// set 当前战斗宝宝的个数
    /// </summary>
    /// <param name="c"></param>
    public void set_cur_can_leader_count( int c ) {
        // Example: c = 6 with last_max_baby = 4 leaves 4 and logs an error. There is no lower
        // bound, so 0 or negative values are stored unchanged.
        max_fight_baby = c;
        if (max_fight_baby > last_max_baby) {
            max_fight_baby = last_max_baby;
            Debug.LogError( "宝宝数量不能大于最终数量" );
        }
    }

    public void apply_godequip_prop() {
        // Reapplies the god-equipment list to each synced role; null entries are skipped.
        int count = list_baby_SB.Count;
        for ( int i = 0; i < count; i++ ) {
            normalRoleBase role = list_baby_SB[i];
            if ( role != null ) {
                role.refreshData( godEquipSys.Ins.list_equips );
            }
        }
    }

    public void clear_baby_fight_state( bool captain ) {
        // Resets every synced role to resting and, when captain is true, also strips its captain
        // flag. Entries are not null-checked here, so a null entry throws.
        int count = list_baby_SB.Count;
        for ( int i = 0; i < count; i++ ) {
            normalRoleBase role = list_baby_SB[i];
            role.State = babyState.baby_rest;
            if ( captain ) {
                role.un_Captain();
            }
        }
    }

    /// <summary>
    /// 宝宝包请求的信息等级商店获取
    /// </summary>
    public void init_baby_pack_cfg() {
        // The `as` cast yields null if the stored config is not a buyCfg, and the next line would
        // then throw.
        buyCfg config = configDB.Ins.getConfig((int)cfgType.CFG_BUY) as buyCfg;
        max_baby_count = config.heroPackCfg.maxCount;
    }

    public int get_baby_pack_count() {
        // Capacity = base count + purchases × size per purchase; e.g. 50 + 2 × 5 = 60.
        return ( cur_baby_count + thisBuyTimes * onceBuyCount );
    }


    /// <summary>
    /// 返回剩下的位置
    /// </summary>
    /// <returns></returns>
    public int get_pack_left_count() {
        // Free pack space, floored at zero; e.g. capacity 60 with 62 resting entries gives 0, not
        // -2.
        int cur_pack_count = get_baby_pack_count();
        int rest_babys = list_rest_babys.Count;
        int left = cur_pack_count - rest_babys;
        if ( left <= 0 ) {
            left = 0;
        }
        return left;
    }

    public int get_baby_list_max() {
        // Purchases still possible: e.g. max 100, 2 buys of 5 each gives (100 - 10) / 5 = 18;
        // integer division drops any remainder. A zero onceBuyCount would divide by zero.
        int can_list = ( max_baby_count - thisBuyTimes * onceBuyCount ) / onceBuyCount;
        return can_list;
    }

    /// <summary>
    /// 宝宝包是否已经满了
    /// </summary>
    /// <returns></returns>
    public bool is_pack_full() {
        // Full when the owned count reaches or passes capacity, matching get_pack_left_count
        // returning 0.
        int cur_pack_count = get_baby_pack_count();
        int rest_babys = list_rest_babys.Count;
        if ( cur_pack_count <= rest_babys ) {
            return true;
        }
        return false;
    }
    //配置中获取下次购买的价格
    public int get_cur_buy_baby_pack_price() {
        buyCfg config = configDB.Ins.getConfig((int)cfgType.CFG_BUY) as buyCfg;
        // Price grows linearly with the number of the next purchase; e.g. base 100, delta 20,
        // after 2 buys: 100 + 20 × 3 = 160.
        int price = config.heroPackCfg.buyPrice.baseValue + config.heroPackCfg.buyPrice.delta * ( thisBuyTimes + 1 );
        return price;
    }

    /// <summary>
    /// 获取休息中的宝宝
    /// </summary>
    /// <returns></returns>
    public System.Collections.Generic.List<normalRoleBase> get_rest_babys() {
        // Takes only called, resting roles from the synced list, then always appends the player
        // (theMe) as the last entry, so the result is never empty.
        System.Collections.Generic.List<normalRoleBase> list_rest = new System.Collections.Generic.List<normalRoleBase>();
        for ( int i = 0; i < list_baby_SB.Count; i++ ) {
            normalRoleBase role = list_baby_SB[i];
            if ( role != null && role.is_call && role.State == babyState.baby_rest ) {
                list_rest.Add( role );
            }
        }
        //增加我自己
        list_rest.Add( dotaClient.Ins.theMe );
        return list_rest;
    }

    /// <summary>
    /// 获取出战中的宝宝
    /// </summary>
    /// <returns></returns>
    public System.Collections.Generic.List<normalRoleBase> get_fight_babys() {
        // Compacts the slot array by dropping empty (null) slots; slot positions are lost in the
        // result.
        System.Collections.Generic.List<normalRoleBase> list_rest = new System.Collections.Generic.List<normalRoleBase>();
        int count = list_fightBabys.Count;
        for ( int i = 0; i < count; i++ ) {
            if ( list_fightBabys[i] != null ) {
                list_rest.Add( list_fightBabys[i] );
            }
        }
        return list_rest;
    }

    public System.Collections.Generic.List<normalRoleBase> get_all_fight_role() {
        // Fight roles are read from teamMgr, not from this class's slot list.
        System.Collections.Generic.List<normalRoleBase> list_fights = teamMgr.Ins.get_fight_babys();
        return list_fights;
    }
    #endregion


    #region
    /// <summary>
    /// 获取宝宝技能最大升级需要的数量  返回最大等级
    /// </summary>
    /// <param name="skill"></param>
    /// <param name="list"></param>
    /// <returns></returns>
    public int get_role_skill_max_upgrade_need( normalRoleBase role, skillData skill, out System.Collections.Generic.List<item_up_need> list ) {
        // Spends the player's balance of item 1 greedily, one skill level at a time from skill.lvl
        // up to the role's level, and returns the highest level reachable. It returns -1 when the
        // skill already equals the role level, when a level config is missing, or when not even
        // one level is affordable; in those cases the out list stays empty. Example: skill 3, role
        // 6, balance 250, costs 100/120/150: 3→4 leaves 150, 4→5 leaves 30, 5→6 fails, so it
        // returns 5 and lists 220 of item 1.
        System.Collections.Generic.List<item_up_need> upgradeList = new System.Collections.Generic.List<item_up_need>();
        list = upgradeList;
        int last_lvl = skill.lvl;
        int role_lvl = role.lvl;
        int can_max_level = last_lvl;
        // Balance of item id 1 is the budget; it is decremented locally only, and nothing is
        // deducted from the player here.
        int me_exp = dotaClient.Ins.theMe.ask_item_count_by_id(1);
        //大师级技能
        if ( last_lvl == role_lvl ) {
            return -1;
        }
        int need_count = 0;
        int type = 0;
        // mustKill skills use type 2 and the rest use type 1; getTypeModify is indexed with type -
        // 1, so 1 or 0.
        if ( skill.type == skillType.mustKill ) {
            type = 2;
        }
        else {
            type = 1;
        }
        item_up_need itemNeed = new item_up_need();
        // The upper bound is the role's level, so a skill can never be planned above its owner.
        for ( int i = last_lvl; i < role_lvl; i++ ) {
            skillLvlUpCfg skillCfg = skillConfig.Ins.getCfg( i );
            if ( skillCfg == null ) {
                Debug.LogError( "没有该技能升级配置" );
                return -1;
            }
            // Cost = round(base merit for level i × type modifier × quality modifier).
            int cost = Mathf.RoundToInt( skillCfg.baseMerit * skillConfig.Ins.getTypeModify( type - 1 ) * skillConfig.Ins.getQuaModify( skill.quality ) );
            //技能升级需要基础功勋*品质系数
            if ( me_exp >= cost ) {
                need_count += cost;
                me_exp -= cost;
                can_max_level = ( i + 1 );
            }
            else {
                // Stops at the first level that cannot be paid for; a cheaper later level is never
                // reached.
                break;
            }
        }
        if ( last_lvl == can_max_level ) {
            return -1;
        }
        // The single entry holds the summed cost of all levels counted above.
        itemNeed.itemCount = need_count;
        itemNeed.itemID = 1;
        upgradeList.Add( itemNeed );
        return can_max_level;
    }
    #endregion


    #region module
    /// <summary>
    /// Builds roles from server dictionaries, initialises their skills, and stores resting ones in
    /// the owned list, which rejects duplicate uuids. A role is still appended to the optional list
    /// even if addRestBaby rejected it as a duplicate. Roles arriving in fight state are only
    /// logged, not stored anywhere.
    /// </summary>
    public void net_baby_to_packet( System.Collections.Generic.List<object> heros, System.Collections.Generic.List<normalRoleBase> list ) {
        int count = heros.Count;
        for ( int i = 0; i < count; i++ ) {
            System.Collections.IDictionary theSoul = (System.Collections.IDictionary) heros[i];
            object sk = theSoul["skill"];
            // The `as` cast yields null when "skill" is not a list of objects; init_role_skills
            // receives that null.
            System.Collections.Generic.IList<object> skills = sk as System.Collections.Generic.IList<object>;
            normalRoleBase role = helpFunction.create_baby_form_net_msg( theSoul );
            helpFunction.init_role_skills( role, skills );
            role.judge_baby_skills();
            if ( role.State == babyState.baby_rest ) {
                addRestBaby( role );
                if ( list != null ) {
                    list.Add( role );
                }
            }
            if ( role.State == babyState.baby_fight ) {
                Debug.LogError( "不能直接召唤和诞生战斗的宝宝" );
            }
        }
    }
    #endregion

    #region data
    /// <summary>
    /// 增加宝宝入口
    /// </summary>
    /// <param name="baby"></param>
    public void addBaby( normalRoleBase baby ) {
        // Roles in any state other than rest or fight are ignored.
        if ( baby.State == babyState.baby_rest ) {
            addRestBaby( baby );
        }
        if ( baby.State == babyState.baby_fight ) {
            addFightBaby( baby );
        }
    }

    /// <summary>
    /// 增加正在休息的宝宝
    /// </summary>
    /// <param name="baby"></param>
    /// <returns></returns>
    public int addRestBaby( normalRoleBase baby ) {
        // Returns -1 and leaves the list unchanged for a duplicate uuid; otherwise returns the new
        // count.
        if ( getRestBaby( baby.uuid ) != null ) {
            return -1;
        }
        list_rest_babys.Add( baby );
        return list_rest_babys.Count;
    }
    /// <summary>
    ///  获取休息中的宝宝
    /// </summary>
    /// <param name="uuid"></param>
    /// <returns></returns>
    public normalRoleBase getRestBaby( string uuid ) {
        // Linear scan; the first entry with an equal uuid wins, and entries must be non-null.
        for ( int i = 0; i < list_rest_babys.Count; i++ ) {
            normalRoleBase baby = list_rest_babys[i];
            if ( baby.uuid == uuid ) {
                return baby;
            }
        }
        return null;
    }
    /// <summary>
    /// 增加出战的宝宝
    /// </summary>
    /// <param name="baby"></param>
    /// <returns></returns>
    public int addFightBaby( normalRoleBase baby ) {
        // Appends instead of filling a slot, so the list grows past last_max_baby, and the role
        // lands at an index the slot-based methods treat as an extra slot. No duplicate check is
        // made.
        list_fightBabys.Add( baby );
        return list_fightBabys.Count;
    }
    /// <summary>
    /// 休息和战斗宝宝
    /// </summary>
    /// <param name="uuid"></param>
    /// <returns></returns>
    public normalRoleBase findBabyInPackOrFight( string uuid ) {
        // Only list_rest_babys is searched; installed roles remain in that list (installBaby does
        // not remove them), so fighting roles added that way are found too.
        normalRoleBase baby1 = getRestBaby( uuid );
        return baby1;
    }

    /// <summary>
    /// 通过id获取宝宝
    /// </summary>
    public normalRoleBase FindBaby( int id ) {
        for ( int i = 0; i < list_baby_SB.Count; i++ ) {
            // Matches on prop.real_id in the synced list; a null entry would throw.
            if ( list_baby_SB[i].prop.real_id == id ) {
                return list_baby_SB[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 查看休息宝宝和战斗的宝宝
    /// </summary>
    public void dump_baby_info() {
        // Reports each owned role and its quality through the error log, using State to tell
        // fighting from resting.
        int count = list_rest_babys.Count;
        for ( int i = 0; i < count; i++ ) {
            normalRoleBase role = list_rest_babys[i];
            if ( role.State == babyState.baby_fight ) {
                Debug.LogError( "该宝宝出战： " + role.uuid + " 品质： " + role.prop.quality );
            }
            else if ( role.State == babyState.baby_rest ) {
                Debug.LogError( "该宝宝休息 ： " + role.uuid + " 品质： " + role.prop.quality );
            }
        }
    }
    /// <summary>
    /// 替换已经品质进阶的宝宝,包括出战
    /// </summary>
    /// <param name="baby_uuid"></param>
    /// <param name="new_baby"></param>
    public void replaceBabyByQualityUp( string baby_uuid, normalRoleBase new_baby ) {
        // Swaps the role with the given uuid for new_baby in place, copying its State. If it was
        // fighting, the matching fight slot is swapped too, so both lists point to the new object.
        // Only the first uuid match is handled.
        int len = list_rest_babys.Count;
        for ( int i = 0; i < len; i++ ) {
            normalRoleBase old_baby = list_rest_babys[i];
            if ( old_baby.uuid == baby_uuid ) {
                new_baby.State = old_baby.State;
                list_rest_babys[i] = new_baby;
                if ( new_baby.State == babyState.baby_fight ) {
                    for ( int j = 0; j < list_fightBabys.Count; j++ ) {
                        if ( list_fightBabys[j] != null && list_fightBabys[j].uuid == baby_uuid ) {
                            list_fightBabys[j] = new_baby;
                            return;
                        }
                    }
                }
                return;
            }
        }
    }

    /// <summary>
    /// 获取转职的信息需求
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public System.Collections.Generic.List<item_up_need> findEmployBabyNeed( int id ) {
        System.Collections.Generic.List<item_up_need> upgradeList = new System.Collections.Generic.List<item_up_need>();
        item_up_need itemNeed = new item_up_need();
        // The requirement is the tavern entry's repute, listed under item id 2; a missing tavern
        // entry would throw on baby.repute.
        babyInTavern baby = roleDataDB.Ins.getTavernBaby(id);
        itemNeed.itemCount = baby.repute;
        itemNeed.itemID = 2;
        upgradeList.Add( itemNeed );
        return upgradeList;
    }
    /// <summary>
    /// 获取出战宝宝
    /// </summary>
    /// <param name="uuid"></param>
    /// <returns></returns>
    public normalRoleBase findFightBaby( string uuid ) {
        // Empty slots are skipped, so an empty list or all-null slots return null.
        foreach ( normalRoleBase fight_role in list_fightBabys ) {
            if ( fight_role == null ) {
                continue;
            }
            if ( fight_role.uuid == uuid ) {
                return fight_role;
            }
        }
        // no result.
        return null;
    }
    /// <summary>
    /// Same result as get_fight_babys: the non-null slots in slot order.
    /// </summary>
    public System.Collections.Generic.List<normalRoleBase> getFightBabys() {
        System.Collections.Generic.List<normalRoleBase> list = new System.Collections.Generic.List<normalRoleBase>();
        for ( int i = 0; i < list_fightBabys.Count; i++ ) {
            if ( list_fightBabys[i] != null ) {
                list.Add( list_fightBabys[i] );
            }
        }
        return list;
    }
    /// <summary>
    /// 移除宝宝
    /// </summary>
    /// <param name="uuid"></param>
    /// <returns></returns>
    public bool removeBaby( string uuid ) {
        // Removes the role from the owned list and clears its fight slot, broadcasting
        // BABY_PACK_UPDATE after each, so a role found in both lists triggers two broadcasts.
        // Returns false on every path.
        normalRoleBase baby = getRestBaby( uuid );
        if ( baby != null ) {
            list_rest_babys.Remove( baby );
            gameEventCenter.Broadcast( gameEventCenter.BABY_PACK_UPDATE );
        }
        baby = findFightBaby( uuid );
        if ( baby != null ) {
            // get_fight_baby_pos cannot give -1 here because findFightBaby just found the same
            // uuid in the slots.
            list_fightBabys[get_fight_baby_pos( uuid )] = null;
            if ( baby.isCaptain == true ) {
                // A removed captain hands the captain role back to the player before its flag is
                // cleared.
                teamMgr.Ins.ask_set_captain( dotaClient.Ins.theMe );
                baby.isCaptain = false;
            }
            gameEventCenter.Broadcast( gameEventCenter.BABY_PACK_UPDATE );
        }
        return false;
    }
    /// <summary>
    /// 获取宝宝的出战位置
    /// </summary>
    /// <param name="uuid"></param>
    /// <returns></returns>
    public int get_fight_baby_pos( string uuid ) {
        int len = list_fightBabys.Count;
        // The counter rises once per slot, empty or not, so it always equals i; -1 means the uuid
        // is in no slot.
        int baby_uuid_pos = 0;
        for ( int i = 0; i < len; i++ ) {
            normalRoleBase fight_role = list_fightBabys[i];
            if ( fight_role == null ) {
                baby_uuid_pos++;
                continue;
            }
            if ( fight_role.uuid == uuid ) {
                return baby_uuid_pos;
            }
            baby_uuid_pos++;
        }
        return -1;
    }
    /// <summary>
    /// 是否可以安装宝宝
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="uuid"></param>
    /// <returns></returns>
    public int is_can_install_baby( int pos, string uuid ) {
        // Return codes: -5 role not owned, -4 already fighting, -6 material-type role, -3 another
        // fighting role with the same real_id, 0 allowed. pos must be a valid slot index or the
        // list indexer throws.
        normalRoleBase new_baby = Ins.getRestBaby( uuid );
        if ( new_baby == null ) {
            Debug.LogError( "根本没这个宝宝,出战错误" );
            return -5;
        }
        if ( new_baby.State == babyState.baby_fight ) {
            Debug.LogError( "该宝宝已经出战,出战错误: " + new_baby.nickName );
            return -4;
        }
        //蛋是不能放在宝宝栏位上的
        if ( new_baby.prop.role_type == roleType.RT_CAILIAO ) {
            return -6;
        }


        normalRoleBase can_replace = list_fightBabys[pos];

        //已经存在位置上 是否是可以替换的
        if ( can_replace != null && ( can_replace.prop.real_id == new_baby.prop.real_id ) ) {
            return 0;
        }

        // 是否有相同id 宝宝
        System.Collections.Generic.List<normalRoleBase> add_fight_role = get_fight_babys();
        int add_fight_role_count = add_fight_role.Count;
        for ( int i = 0; i < add_fight_role_count; i++ ) {
            normalRoleBase role1 = add_fight_role[i];
            // The uuid test excludes the role itself; a different copy with the same real_id
            // already in any slot blocks the install.
            if ( ( role1 != null ) && ( role1.prop.real_id == new_baby.prop.real_id ) && ( uuid != role1.uuid ) ) {
                return -3;
            }
        }
        return 0;
    }
    /// <summary>
    /// 安装宝宝
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="uuid"></param>
    public void installBaby( int pos, string uuid ) {
        // An unknown uuid yields null, and the overload then throws at get_skill_count after any
        // occupant has already been uninstalled.
        normalRoleBase baby = Ins.getRestBaby( uuid );
        installBaby( pos, baby );
        dotaClient.Ins.theMe.calcFightValue();
    }

    /// <summary>
    /// 安装出战宝宝
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="baby"></param>
    public void installBaby( int pos, normalRoleBase baby ) {
        // The current occupant is uninstalled first, so it returns to rest and passes any
        // captaincy back to the player before being overwritten.
        if ( Ins.list_fightBabys[pos] != null ) {
            unInstallBaby( list_fightBabys[pos].uuid );
        }
        int count = baby.get_skill_count();
        Ins.list_fightBabys[pos] = baby;
        // The role stays in list_rest_babys; only State and the slot entry mark it as fighting.
        baby.State = babyState.baby_fight;
        dotaClient.Ins.theMe.calcFightValue();

        //衍生特效宝宝的ID需要一起发送给服务器
        EatExpProxy.Ins.is_baby_change = true;
    }

    /// <summary>
    /// 卸载出战宝宝
    /// </summary>
    /// <param name="uuid"></param>
    public void unInstallBaby( string uuid ) {
        // Uninstall requires the role to be owned and in fight state; otherwise it logs and
        // changes nothing.
        normalRoleBase baby = getRestBaby( uuid );
        if ( baby == null || baby.State != babyState.baby_fight ) {
            Debug.LogError( "出战宝宝错误" + uuid );
            return;
        }

        int baby_pos = get_fight_baby_pos( uuid );
        if ( baby_pos == -1 ) {
            Debug.LogError( "出战宝宝错误" + uuid );
            return;
        }
        // The slot is nulled rather than removed, so other slots keep their indexes.
        list_fightBabys[baby_pos] = null;
        baby.State = babyState.baby_rest;
        //衍生特效宝宝的ID需要一起发送给服务器
        EatExpProxy.Ins.is_baby_change = true;
        dotaClient.Ins.theMe.calcFightValue();
        // If the removed role was captain, captaincy goes back to the player.
        if ( baby.isCaptain == true ) {
            teamMgr.Ins.ask_set_captain( dotaClient.Ins.theMe );
            baby.isCaptain = false;
        }
    }

    /// <summary>
    /// 获取献宝宝后级别
    /// </summary>
    /// <param name="baby"></param>
    /// <returns></returns>
    public rewardContent find_immo_resoult( normalRoleBase baby ) {
        // Returns an empty reward regardless of the role passed.
        rewardContent rc = new rewardContent();
        return rc;
    }

    public normalRoleBase bulder_next_quality_baby( normalRoleBase old_baby ) {
        int count = 0;
        // The count filled by get_next_quality through ref is discarded; only the built role is
        // returned.
        normalRoleBase new_role = helpFunction.get_next_quality( old_baby, ref count );
        return new_role;
    }

    /// <summary>
    /// 通过id arr 获取该id 所有宝宝  按照等级排序 数量不能超过 id_arr长度
    /// </summary>
    /// <param name="ids"></param>
    /// <returns></returns>
    public System.Collections.Generic.List<normalRoleBase> findBabysInIDs( System.Collections.Generic.List<int> ids ) {
        // Collects resting owned roles whose prop.ID appears in ids, each role at most once, then
        // sorts them by ascending qualityLvl. Several roles sharing one ID are all included.
        // Example: ids [101, 102] with A(101, q3), B(101, q1), C(102, q2) gives [B, C, A].
        System.Collections.Generic.List<normalRoleBase> list = new System.Collections.Generic.List<normalRoleBase>();
        int count = list_rest_babys.Count;
        int id_count = ids.Count;
        for ( int i = 0; i < count; i++ ) {
            normalRoleBase role = list_rest_babys[i];
            if ( role.State != babyState.baby_rest ) {
                continue;
            }
            for ( int ii = 0; ii < ids.Count; ii++ ) {
                int roleid = ids[ii];
                if ( role.prop.ID == roleid ) {
                    // 这个uid 重复了
                    if ( is_have_baby( list, role.uuid ) == true ) {
                        continue;
                    }
                    list.Add( role );
                    // break stops scanning ids once the role is added, so one role is matched only
                    // once even if ids repeats its ID.
                    break;
                }
            }
        }
        if ( list.Count == 0 ) {
            return list;
        }
        // Subtraction comparator: a negative result puts the lower qualityLvl first; List.Sort is
        // not stable, so equal qualities may reorder.
        list.Sort( delegate ( normalRoleBase left, normalRoleBase right ) {
            return left.qualityLvl - right.qualityLvl;
        } );
        return list;
    }
    /// <summary>
    /// 是否该uuid 重复了
    /// </summary>
    /// <param name="list"></param>
    /// <param name="uuid"></param>
    /// <returns></returns>
    private bool is_have_baby( System.Collections.Generic.List<normalRoleBase> list, string uuid ) {
        // Linear uuid scan; entries must be non-null.
        int count = list.Count;
        for ( int i = 0; i < count; i++ ) {
            normalRoleBase have = list[i];
            if ( have.uuid == uuid ) {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region 新包
    static System.Comparison<normalRoleBase> fq;

    //广播强化变化
    public void broadcast_sm_event( normalRoleBase b ) {
        // First increments sm_refCount on every synced role, then refreshes all of them, so each
        // refreshData call runs after every counter has been bumped. The argument b is not read.
        int count = list_baby_SB.Count;
        for ( int i = 0; i < count; i++ ) {
            normalRoleBase role = list_baby_SB[i];
            role.sm_refCount++;
        }
        for ( int i = 0; i < count; i++ ) {
            normalRoleBase role = list_baby_SB[i];
            role.refreshData( godEquipSys.Ins.list_equips );
        }
    }


    public void ask_save_baby_SM( normalRoleBase role ) {
        // Forwards straight to gameModule, without starting the loading indicator.
        gameModule.ask_save_baby_SM( role );
    }

    #region 请求哪些功能
    public void ask_baby_immo( string uuid ) {
        gameModule.ask_baby_immo( uuid );
    }
    public void ask_baby_quality_up( string mainUUID, System.Collections.Generic.List<string> uuids ) {
        gameModule.ask_baby_quality_up( mainUUID, uuids );
    }

    //新包  宝宝升品 1次扣除
    public void ask_baby_quality_up_SB( normalRoleBase role ) {
        // Loading is stopped again in do_baby_quality_up_SB when the reply arrives.
        Loading.Ins.StartLoading();
        gameModule.ask_baby_quality_up_SB( role );
    }

    /// <summary>
    /// 宝宝或自己强化吞噬一个 1次添加 单一类型
    /// </summary>
    /// <param name="role"></param>
    public void One_UpmaterialsEquip( normalRoleBase role, System.Collections.Generic.List<int> MaterialsEquip ) {
        // MaterialsEquip must hold alternating item id and count values, the layout that
        // Handle_UpmaterialsEquip encodes.
        string UpMaterials = Handle_UpmaterialsEquip( role, MaterialsEquip );
        ask_baby_UpMaterialsEquip( UpMaterials );
    }

    /// <summary>
    /// 强化转生一键添加
    /// </summary>
    /// <param name="role"></param>
    public void All_UpmaterialsEquip( normalRoleBase role ) {
        // For each required item other than id 1, adds the pair (id, min(owned, still needed)),
        // where still needed = required minus what the role has already consumed. Example: need
        // 10, consumed 4, own 3 gives (id, 3); own 8 gives (id, 6). Items the player lacks, or
        // that are already fully supplied, are skipped.
        System.Collections.Generic.List<item_up_need> items = role.get_quality_up_need_SB();
        System.Collections.Generic.List<int> MaterialsEquip = new System.Collections.Generic.List<int>();
        for ( int i = 0; i < items.Count; i++ ) {
            if ( items[i].itemID != 1 ) {
                int item_count = dotaClient.Ins.theMe.ask_item_count_by_id( items[i].itemID );
                int need_count = items[i].itemCount;
                int role_already_up_count = role.GetMaterialsEquipNum( items[i].itemID );
                int need_up_count = need_count - role_already_up_count;
                if ( item_count > 0 && need_up_count > 0 ) {
                    MaterialsEquip.Add( items[i].itemID );
                    if ( item_count >= need_up_count ) {
                        MaterialsEquip.Add( need_up_count );
                    }
                    else {
                        MaterialsEquip.Add( item_count );
                    }
                }
            }
        }
        string UpMaterials = Handle_UpmaterialsEquip( role, MaterialsEquip );
        ask_baby_UpMaterialsEquip( UpMaterials );
    }

    /// <summary>
    /// 处理强化的字符拼接
    /// </summary>
    /// <param name="role"></param>
    /// <param name="MaterialsEquip"></param>
    /// <returns></returns>
    string Handle_UpmaterialsEquip( normalRoleBase role, System.Collections.Generic.List<int> MaterialsEquip ) {
        // Encodes "realId," then id_count pairs separated by ';'. Example: real id 7 with [301, 3,
        // 302, 6] gives "7,301_3;302_6". An empty list gives "7,".
        string UpMaterials = string.Empty;
        UpMaterials = role.get_real_id().ToString() + ",";
        for ( int i = 0; i < MaterialsEquip.Count; i++ ) {
            if ( ( i % 2 != 0 ) && ( i != MaterialsEquip.Count - 1 ) ) {
                UpMaterials = UpMaterials + MaterialsEquip[i] + ";";
            }
            else if ( i != MaterialsEquip.Count - 1 ) {
                UpMaterials = UpMaterials + MaterialsEquip[i] + "_";
            }
            else if ( i == MaterialsEquip.Count - 1 ) {
                UpMaterials += MaterialsEquip[i];
            }
        }
        return UpMaterials;
    }

    public void ask_baby_UpMaterialsEquip( string UpMaterials ) {
        // Loading is stopped in do_baby_upMaterialsEquip.
        Loading.Ins.StartLoading();
        gameModule.ask_baby_upMaterialsEquip( UpMaterials );
    }

    public void ask_baby_pack_count( int count ) {
        gameModule.ask_baby_pack_count();
    }

    public void ask_role_up_star( normalRoleBase role ) {
        Loading.Ins.StartLoading();
        gameModule.ask_role_up_star( role );
    }

    public void ask_baby_duihuan( normalRoleBase role ) {
        Loading.Ins.StartLoading();
        gameModule.ask_baby_duihuan( role );
    }

    public int ask_baby_fight( normalRoleBase role, int team_id, int pos ) {
        // A non-zero code from teamMgr's local check is returned without sending anything or
        // showing loading; 0 means the request was sent.
        int can_fight = teamMgr.Ins.c_baby_fight( role, team_id, pos );
        if ( can_fight != 0 ) {
            return can_fight;
        }

        Loading.Ins.StartLoading();
        gameModule.ask_baby_fight( role, team_id );
        return can_fight;
    }

    public int ask_baby_rest( normalRoleBase role, int team_id ) {
        // Same pattern as ask_baby_fight: the local check must return 0 before the rest request is
        // sent.
        int can_rest = teamMgr.Ins.c_baby_rest( role, team_id );
        if ( can_rest != 0 ) {
            return can_rest;
        }

        Loading.Ins.StartLoading();
        gameModule.ask_baby_rest( role, team_id );
        return can_rest;
    }
    #endregion

    #region 处理哪些功能
    public void do_baby_immo( int succ, System.Collections.IDictionary netMsg, packItem pack ) {
        // On success, builds a reward from "fragments": the soul amount, every item id/qtt pair,
        // and the first specialSoul entry. It then grants the reward, removes the sacrificed role
        // and shows one notice per reward kind. Failure code 1 shows a notice, while other failure
        // codes are only logged.
        Loading.Ins.StopLoading();
        if ( succ == 0 ) {
            rewardContent rc = new rewardContent();

            // Keys are read without checks, so a message lacking "fragments", "soul", "item" or
            // "specialSoul" throws.
            System.Collections.IDictionary dicSoul = (System.Collections.IDictionary) netMsg["fragments"];

            rc.soul = System.Convert.ToInt32( dicSoul["soul"] );

            object item = dicSoul["item"];
            System.Collections.Generic.IList<object> items = item as System.Collections.Generic.IList<object>;
            int item_count = items.Count;
            for ( int i = 0; i < item_count; i++ ) {
                System.Collections.IDictionary it = (System.Collections.IDictionary) items[i];
                int item_id = System.Convert.ToInt32( it["id"] );
                int item_count1 = System.Convert.ToInt32( it["qtt"] );
                itemPackObj<itemBase> ib = new itemPackObj<itemBase>();
                ib.count = item_count1;
                ib.uuID = item_id;

                itemBase item_data = new itemBase();
                item_data.itemRef = itemDataDB.Ins.getItem( item_id );

                ib.item_data = item_data;

                rc.itemList.Add( ib );
            }


            System.Collections.Generic.List<object> arr_list = dicSoul["specialSoul"] as System.Collections.Generic.List<object>;
            int len = arr_list.Count;
            if ( len > 0 ) {
                // Only index 0 of specialSoul is used, even if more entries are present.
                System.Collections.IDictionary arr = arr_list[0] as System.Collections.IDictionary;
                int item_id = System.Convert.ToInt32( arr["id"] );
                int item_count1 = System.Convert.ToInt32( arr["qtt"] );
                goddessData config = BabyCallConfig.Ins.getGoddess( item_id );
                itemPackObj<itemResourcesData> ib = new itemPackObj<itemResourcesData>();
                ib.count = item_count1;
                ib.item_data = config.refSoulData;
                rc.itemResourceList.Add( ib );
            }

            // Rewards are granted before the role is removed, and notices follow both steps.
            helpFunction.gainRewards( rc );

            // pack.P carries the uuid sent with the request, identifying the role that was
            // sacrificed.
            string uuid = pack.P;
            removeBaby( uuid );
            if ( rc.itemList.Count > 0 ) {
                SoundMag.Ins.Play( "IMMOLATION1", false, PlayType.PT_Effect );
                // Only the first item of each list is shown in the notice, with its count.
                NoticeMsg.Ins.CallNoticeMsg( UIStringMag.inst.server_err_7, "DT68", rc.itemList[0].item_data.itemRef.icon_atlas, rc.itemList[0].item_data.itemRef.icon_spriteName, rc.itemList[0].item_data.itemRef.quality, rc.itemList[0].count, string.Empty );
            }
            if ( rc.itemResourceList.Count > 0 ) {
                SoundMag.Ins.Play( "IMMOLATION1", false, PlayType.PT_Effect );
                NoticeMsg.Ins.CallNoticeMsg( UIStringMag.inst.server_err_7, "DT68", rc.itemResourceList[0].item_data.icon_atlas, rc.itemResourceList[0].item_data.icon_spriteName, rc.itemResourceList[0].item_data.quality, rc.itemResourceList[0].count, string.Empty );
            }
            if ( rc.soul != 0 ) {
                SoundMag.Ins.Play( "IMMOLATION1", false, PlayType.PT_Effect );
                itemResourcesData item_data = itemDataDB.Ins.getItemResource( itemPackMgr.Ins.com_soul_id );
                NoticeMsg.Ins.CallNoticeMsg( UIStringMag.inst.server_err_7, "DT68", item_data.icon_atlas, item_data.icon_spriteName, item_data.quality, rc.soul, string.Empty );
            }
            return;
        }

        Debug.LogError( "献祭失败  " + succ );

        switch ( succ ) {
            case 1:
                NoticeMsg.Ins.CallNoticeMsg1Prefab( "HE1", 0 );
                break;
        }
    }

    public void do_baby_quality_up( int succ, System.Collections.IDictionary netMsg, packItem pack ) {
        Loading.Ins.StopLoading();
        if ( succ == 0 ) {
            // pack.P has the form "mainId,uuid_uuid_...". A main id of "0" means the player's own
            // upgrade; e.g. "0,a_b" upgrades the player and removes a and b. A value without a
            // comma throws at arr[1].
            string[] arr = pack.P.Split( ',' );
            string baby_id = arr[0];
            if ( baby_id == "0" ) {
                dotaClient.Ins.theMe.do_me_quality_up();
            }
            else {
                // The old role is looked up by uuid in the owned list, replaced by a newly built
                // next-quality role, and keeps its State and fight slot.
                normalRoleBase old_baby = findBabyInPackOrFight( baby_id );

                normalRoleBase new_role = bulder_next_quality_baby( old_baby );
                int skill_count = new_role.get_skill_count();
                replaceBabyByQualityUp( old_baby.uuid, new_role );
            }
            string arr2 = arr[1];
            System.Collections.Generic.List<string> arr1 = new System.Collections.Generic.List<string>();

            // Each consumed uuid is removed; removeBaby does nothing for a uuid it cannot find.
            string[] arr3 = arr2.Split( '_' );
            for ( int i = 0; i < arr3.Length; i++ ) {
                removeBaby( arr3[i] );
            }

            // The success event depends on whether the player or a companion was upgraded; the
            // pack update and info refresh then run in both cases.
            if ( baby_id == "0" ) {
                gameEventCenter.Broadcast( gameEventCenter.QUA_UP_ME_SUCC );
            }
            else {
                gameEventCenter.Broadcast( gameEventCenter.QUA_UP_GODDESS_SUCC );
            }

            gameEventCenter.Broadcast( gameEventCenter.BABY_PACK_UPDATE );
            roleInfoMgr.Ins.updateAllInfo();
        }
        else {
            // Codes 1 to 5 each map to their own notice key; any other failure code shows nothing.
            switch ( succ ) {
                case 1:
                    NoticeMsg.Ins.CallNoticeMsg1Prefab( "HE1", 0 );
                    break;
                case 2:
                    NoticeMsg.Ins.CallNoticeMsg1Prefab( "HE2", 0 );
                    break;
                case 3:
                    NoticeMsg.Ins.CallNoticeMsg1Prefab( "HE3", 0 );
                    break;
                case 4:
                    NoticeMsg.Ins.CallNoticeMsg1Prefab( "HE4", 0 );
                    break;
                case 5:
                    NoticeMsg.Ins.CallNoticeMsg1Prefab( "HE5", 0 );
                    break;
            }
        }
    }

    public void do_baby_quality_up_SB( int succ, System.Collections.IDictionary netMsg, packItem pack ) {
        Loading.Ins.StopLoading();
        if ( succ == 0 ) {
            // UpQuality_FunObj must be set before the request; it is not null-checked here.
            UpQuality_FunObj.SendMessage( UpQuality_FunName );
            return;
        }
        // Failure codes 1, 2, 3 and 4 each show a notice; other codes show nothing.
        if ( succ == 1 ) {
            NoticeMsg.Ins.CallNoticeMsg1Prefab( "DT135", 0 );
        }
        else if ( succ == 2 ) {
            NoticeMsg.Ins.CallNoticeMsg1Prefab( "DT1", 0 );
        }
        else if ( succ == 3 ) {
            NoticeMsg.Ins.CallNoticeMsg1Prefab( "DT45", 0 );
        }
        else if ( succ == 4 ) {
            NoticeMsg.Ins.CallNoticeMsg1Prefab( "DT89", 0 );
        }
    }

    public void do_baby_upMaterialsEquip( int succ, System.Collections.IDictionary netMsg, packItem pack ) {
        // Only stops loading; the result code and message are not read.
        Loading.Ins.StopLoading();
    }

    public void do_baby_pack_count( int succ, System.Collections.IDictionary netMsg, packItem pack ) {
        Loading.Ins.StopLoading();
        if ( succ == 0 ) {
            // One more purchase raises capacity by onceBuyCount and the next price by delta; e.g.
            // thisBuyTimes 2 → 3 moves capacity from 60 to 65.
            thisBuyTimes++;
            gameEventCenter.Broadcast( gameEventCenter.BABY_PACK_BUY_SUCC );
        }
        else if ( succ == 1 ) {
            NoticeMsg.Ins.CallNoticeMsg1Prefab( "HE7", 0 );
        }
        else if ( succ == 2 ) {
            NoticeMsg.Ins.CallNoticeMsg1Prefab( "HE8", 0 );
        }
    }

    public void do_role_up_star( int succ, System.Collections.IDictionary netMsg, packItem pack ) {
        Loading.Ins.StopLoading();
        if ( succ == 0 ) {
            // Guarded so a missing target or empty method name skips the callback.
            if ( UpStar_Obj != null && UpStar_Fun != string.Empty ) {
                UpStar_Obj.SendMessage( UpStar_Fun );
            }
        }
        else if ( succ == 1 ) {
            NoticeMsg.Ins.CallNoticeMsg1Prefab( "DT135", 0 );
        }
        else if ( succ == 2 ) {
            NoticeMsg.Ins.CallNoticeMsg1Prefab( "DT136", 0 );
        }
        else if ( succ == 4 ) {
            NoticeMsg.Ins.CallNoticeMsg1Prefab( "DT134", 0 );
        }
    }

    public void do_baby_duihuan( int succ, System.Collections.IDictionary netMsg, packItem pack ) {
        Loading.Ins.StopLoading();
        if ( succ == 0 ) {
            // Duihuan_Obj must be set before the request; it is not null-checked here.
            Duihuan_Obj.SendMessage( Duihuan_Fun );
        }
    }

    public void do_baby_fight( int succ, System.Collections.IDictionary netMsg, packItem pack ) {
        Loading.Ins.StopLoading();
        if ( succ == 0 ) {
            // The target method gets the role's real id first; a second call with Baby_NeedSpId
            // follows unless it is -1.
            BabyObj.SendMessage( BabyFun, Baby_realId );
            if ( Baby_NeedSpId != -1 ) {
                BabyObj.SendMessage( BabyFun, Baby_NeedSpId );
            }
        }
    }

    public void do_baby_rest( int succ, System.Collections.IDictionary netMsg, packItem pack ) {
        Loading.Ins.StopLoading();
        if ( succ == 0 ) {
            // Only success is handled; failures just stop loading.
            BabyObj.SendMessage( BabyFun, Baby_realId );
        }
    }

    /// <summary>
    /// The reply to a save request is ignored.
    /// </summary>
    public void do_save_baby_SM( int succ, System.Collections.IDictionary netMsg, packItem pack ) {
    }

    /// <summary>
    /// The reply is ignored; yz blood data is applied by Yz_Baby_Blood instead.
    /// </summary>
    public void do_baby_zy_blood_init( int succ, System.Collections.IDictionary netMsg, packItem pack ) {
    }
    #endregion

    #region 回调
    public static void handle_baby_immo( int returnCode, System.Collections.IDictionary d, packItem pack ) {
        // Static entry points can be registered as network callbacks without an instance; each one
        // forwards to the singleton's do_* method.
        Ins.do_baby_immo( returnCode, d, pack );
    }
    public static void handle_baby_quality_up( int returnCode, System.Collections.IDictionary d, packItem pack ) {
        Ins.do_baby_quality_up( returnCode, d, pack );
    }
    /// <summary>
    /// 新包
    /// </summary>
    /// <param name="returnCode"></param>
    /// <param name="d"></param>
    /// <param name="pack"></param>
    public static void handle_baby_quality_up_SB( int returnCode, System.Collections.IDictionary d, packItem pack ) {
        Ins.do_baby_quality_up_SB( returnCode, d, pack );
    }
    /// <summary>
    /// 装备转生
    /// </summary>
    /// <param name="returnCode"></param>
    /// <param name="d"></param>
    /// <param name="pack"></param>
    public static void handel_baby_upMaterialsEquip( int returnCode, System.Collections.IDictionary d, packItem pack ) {
        Ins.do_baby_upMaterialsEquip( returnCode, d, pack );
    }
    public static void handle_baby_pack_count( int returnCode, System.Collections.IDictionary d, packItem pack ) {
        Ins.do_baby_pack_count( returnCode, d, pack );
    }
    public static void handle_role_up_star( int returnCode, System.Collections.IDictionary d, packItem pack ) {
        Ins.do_role_up_star( returnCode, d, pack );
    }
    public static void handle_baby_duihuan( int returnCode, System.Collections.IDictionary d, packItem pack ) {
        Ins.do_baby_duihuan( returnCode, d, pack );
    }
    public static void handle_baby_fight( int returnCode, System.Collections.IDictionary d, packItem pack ) {
        Ins.do_baby_fight( returnCode, d, pack );
    }
    public static void handle_baby_rest( int returnCode, System.Collections.IDictionary d, packItem pack ) {
        Ins.do_baby_rest( returnCode, d, pack );
    }
    public static void handle_save_baby_SM( int returnCode, System.Collections.IDictionary d, packItem pack ) {
        Ins.do_save_baby_SM( returnCode, d, pack );
    }
    public static void handle_baby_yz_blood( int returnCode, System.Collections.IDictionary d, packItem pack ) {
        Ins.do_baby_zy_blood_init( returnCode, d, pack );
    }
    #endregion


    /// <summary>
    /// 新包通过realid 获取宝宝
    /// </summary>
    public normalRoleBase get_baby_by_realid_SB( int role_id ) {
        // Real id 0 stands for the player, so theMe is returned without searching.
        if ( role_id == 0 ) {
            return dotaClient.Ins.theMe;
        }
        int len = list_baby_SB.Count;
        for ( int i = 0; i < len; i++ ) {
            normalRoleBase role = list_baby_SB[i];
            if ( role.prop.real_id == role_id ) {
                return role;
            }
        }
        return null;
    }

    /// <summary>
    /// 新包通过realid 获取宝宝
    /// </summary>
    public normalRoleBase get_baby_by_realid_SB( int role_id, ref int pos ) {
        // pos is written only when a synced role matches; for id 0 or no match it keeps the
        // caller's value.
        if ( role_id == 0 ) {
            return dotaClient.Ins.theMe;
        }
        int len = list_baby_SB.Count;
        for ( int i = 0; i < len; i++ ) {
            normalRoleBase role = list_baby_SB[i];
            if ( role.prop.real_id == role_id ) {
                pos = i;
                return role;
            }
        }
        return null;
    }

    /// <summary>
    /// 新包宝宝更新
    /// </summary>
    /// <param name="netMsg"></param>
    public void sysn_baby_SB( object netMsg ) {
        // Upserts by realId: an existing role is updated in place, otherwise a new role is created
        // and appended, and a failed creation is logged. After the loop, broadcast_sm_event bumps
        // and refreshes every synced role once. A message that is not a List<object> makes list
        // null and throws at Count.
        System.Collections.Generic.List<object> list = netMsg as System.Collections.Generic.List<object>;
        int list_count = list.Count;
        for ( int i = 0; i < list_count; i++ ) {
            System.Collections.IDictionary theSoul = list[i] as System.Collections.IDictionary;
            int real_id = System.Convert.ToInt32( theSoul["realId"] );
            int pos = 0;
            // pos is filled but not used afterwards; the lookup only decides between update and
            // create.
            normalRoleBase role = get_baby_by_realid_SB( real_id, ref pos );
            if ( role != null ) {
                // update_baby_form_net_msg_SB 会刷新role的sm_Ref
                normalRoleBase a = helpFunction.update_baby_form_net_msg_SB( theSoul, role );
            }
            else {
                normalRoleBase a = helpFunction.create_baby_form_net_msg_SB( theSoul );
                if ( a != null ) {
                    list_baby_SB.Add( a );
                }
                else {
                    Debug.LogError( "宝宝模块初始化错误： " + real_id );
                }
            }
        }
        broadcast_sm_event( null );
    }
    /// <summary>
    /// 物理胜宝宝血量加成及加血宝宝血量
    /// </summary>
    /// <param name="netMsg"></param>
    public void Yz_Baby_Blood( object netMsg ) {
        // Reads self_troop.self_blood_add as a whole percent and stores it as a ratio, e.g. 25
        // gives 0.25. Each troop entry then sets yz_blood on the matching called role, or on the
        // player for id 0. Unknown ids are logged, and the init flag is set even if some lookups
        // failed.
        System.Collections.IDictionary netTro = netMsg as System.Collections.IDictionary;
        object self_troop = netTro["self_troop"];
        System.Collections.IDictionary netMsg_Self_Troop = self_troop as System.Collections.IDictionary;
        //加血比例
        float beilv = System.Convert.ToInt32(netMsg_Self_Troop["self_blood_add"]);
        yz_blood_beilv = beilv / 100f;
        System.Collections.Generic.List<object> list = netMsg_Self_Troop["troop"] as System.Collections.Generic.List<object>;
        int list_count = list.Count;
        for ( int i = 0; i < list_count; i++ ) {
            System.Collections.IDictionary theSoul = list[i] as System.Collections.IDictionary;
            int real_id = System.Convert.ToInt32( theSoul["realid"] );
            //当前血量
            int hp = System.Convert.ToInt32(theSoul["hp"]);
            normalRoleBase baby_yz = Baby_yz_blood(real_id);
            if (baby_yz != null)
            {
                if (hp == -1)
                {
                    baby_yz.yz_blood = -1;
                }
                else
                {
                    baby_yz.yz_blood = hp;
                }
            }
            else
            {
                Debug.LogError("服务器发送的realid查询不到该宝宝");
            }
        }
        // Marks the yz blood data as received after all entries have been processed.
        baby_yz_blood_init = true;
    }


    /// <summary>
    /// 通过realid查找上阵宝宝
    /// </summary>
    /// <param name="realid"></param>
    /// <returns></returns>
    private normalRoleBase Baby_yz_blood(int realid)
    {
        // Id 0 is the player. Other ids match only synced roles whose is_call is true, so uncalled
        // roles return null.
        if (realid == 0)
        {
            return dotaClient.Ins.theMe;
        }
        for (int i = 0; i < list_baby_SB.Count; i++)
        {
            if (realid == list_baby_SB[i].get_real_id() && list_baby_SB[i].is_call)
            {
                return list_baby_SB[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 强化转生加载当前强化已吞噬的材料
    /// </summary>
    public void GetMaterials( object netMsg ) {
        // For each entry, finds the role through Baby_yz_blood, so only the player or called roles
        // resolve; an unresolved role is null and the next access throws. An empty materials list
        // clears the role's record. A non-empty list overwrites or adds counts per item id and
        // leaves item ids not in the message untouched.
        System.Collections.Generic.List<object> list = netMsg as System.Collections.Generic.List<object>;
        int list_count = list.Count;
        for ( int i = 0; i < list_count; i++ ) {
            System.Collections.IDictionary theSoul = (System.Collections.IDictionary) list[i];
            int real_id = System.Convert.ToInt32( theSoul["realId"] );
            normalRoleBase role = null;
            role = Baby_yz_blood(real_id);
            System.Collections.Generic.List<object> arr_list = theSoul["materials"] as System.Collections.Generic.List<object>;
            //当吞噬数据为空时
            int len = arr_list.Count;
            if ( len == 0 ) {
                role.MaterialsEquip.Clear();
            }
            for ( int j = 0; j < len; j++ ) {
                System.Collections.IDictionary arr = (System.Collections.IDictionary) arr_list[j];
                int item_id = System.Convert.ToInt32( arr["id"] );
                int item_count1 = System.Convert.ToInt32( arr["qtt"] );
                // Counts are assigned, not added, so the server's value is treated as the total
                // already consumed.
                if ( role.MaterialsEquip.ContainsKey( item_id ) ) {
                    role.MaterialsEquip[item_id] = item_count1;
                }
                else {
                    role.MaterialsEquip.Add( item_id, item_count1 );
                }
            }
        }
    }
    #endregion
}
