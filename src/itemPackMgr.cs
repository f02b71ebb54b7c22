/*
 * Declares the item enumerations and a shared pack manager that mirrors the player's bag on the
 * client. Stacks of every kind (plain items, resources, normal equipment and god equipment) share
 * list_items and are told apart by the pack_type of each stack's item_data. Skill items and runes
 * have their own lists. Server replies enter through the static handle_* methods, which stop the
 * loading indicator and pass on to the instance's do_* methods, while ask_* methods send requests.
 * Most removals broadcast PACK_UPDATE, but addItem, sysn_item, addGodEquip, AddNormalEquip and the
 * remove-all methods do not broadcast themselves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Only a container for the enums below; it has no fields or methods of its own.
/// </summary>
public class itemDefine
{
    /// <summary>
    /// Ids below item_resource_begin_id are currencies and counters. Resource items start above
    /// 5000. Runes and souls use the ranges between their begin and end values, and the soul begin
    /// value 6000 equals com_soul_id in itemPackMgr.
    /// </summary>
    public enum item_type_id
    {
        ii_none = 0,
        ii_coin = 1,	//1 金币
        ii_repute = 2,	//2 声望
        ii_merit = 3,	//3 功勋
        ii_diamond = 4,	//4 钻石
        ii_sta = 5,	//5 精力
        ii_soul = 6,	//6 战魂
        ii_jnd = 7,	//7 酒GDP 
        ii_union_coin = 8,    // 联盟币  
        ii_yz_coin = 9,// 押镖币
        ii_unionScore = 10,
        item_resource_begin_id = 5000,
        ii_ore_2 = 5001,//强化石蓝色
        ii_ore_3 = 5002,//强化石绿色
        ii_ore_4 = 5003,//强化石橙色
        ii_ore_5 = 5004,//强化石金色
        ii_scroll_1 = 5005, //绿色技能书
        ii_scroll_2 = 5006,//蓝色技能书
        ii_scroll_3 = 5007,//橙色技能书
        ii_scroll_4 = 5008,//紫色技能书
        ii_scroll_5 = 5009,//紫色技能书

        ii_resource_rune_begin = 5010,//红色符文
        ii_resource_rune_end = 5100,
        ii_resource_soul_id_begin = 6000,
        ii_resource_soul_id_end = 6100,		//新战魂
    }


    public enum item_use_condition
    {
        iuc_none = 0,
        iuc_me_lvl = 1,		//自己等级
        iuc_me_baby_lvl = 2,	//目标宝宝等级
        iuc_skill_lvl = 3,		//所需要技能等级
        iuc_power = 4,
        iuc_renown = 5,
        iuc_exploit = 6,
        iuc_diamond = 7,
        iuc_job_ID = 8,
        iuc_user_type = 9,  //user's vip or no
        icu_baby_type =10,
    }

    public enum item_target_type
    {
        itt_none = 0,
        itt_theMe = 1,
        itt_baby = 2,
    }

    public enum item_using_type
    {
        iut_none = 0,	//初始时未使用任何
        iut_bigGift = 1,	//礼包
        iut_diamand = 2,	//钻石卡
        iut_coin = 3, //金币卡
        iut_power = 4,	//体力状
        iut_exp_card = 5, //经验卡
        iut_exp_ball = 6,	//经验球
        iut_hero_token = 7, //英雄令牌
        iut_merit = 8,	//技能卡完工
        iut_skill_book = 9,//技能书
        iut_scroll = 10,//粮草
        iut_ore = 11,	//材料
        iut_qkl = 12,
        iut_zdhj=13,
        /// <summary>
        /// Each value here is set explicitly, so listing 15 before 14 does not change either
        /// number.
        /// </summary>
        iut_jnd = 15,
        iut_zawu = 14,
        iut_zhd = 16,
        iut_xlb = 17,
    }

    public enum item_category
    {
        ic_ore = 1,			//材料
        ic_rune = 2,		//将印
        ic_scroll = 3,		//粮草
        ic_spirit = 5,		//战灵
        ic_essence = 6,		//炼丹
        ic_fushi = 7,
        ic_huizhang = 8,		//徽章
    }
}

public class itemPackMgr
{
    private static itemPackMgr _ins = null;

    /// <summary>
    /// Holds stacks of every pack_type. The lookups check pack_type before casting item_data to a
    /// subclass, so a stack must carry the pack_type that matches its real item_data type for those
    /// casts to work.
    /// </summary>
    public List<itemPackObj<itemBase>> list_items = new List<itemPackObj<itemBase>>();
    /// <summary>
    /// Filled from skill init messages, searched only by uuID, and cleared by re_login_game.
    /// </summary>
    public List<itemPackObj<skillData>> list_skills = new List<itemPackObj<skillData>>();
    /// <summary>
    /// Searched by the resource definition id in getRune.
    /// </summary>
    public List<itemPackObj<itemResourcesBase>> list_rune = new List<itemPackObj<itemResourcesBase>>();

	public int maxPageCount = 5;				//最大背包页数
	public int onePageCellCount = 20;		//一页最大格子数
	/// <summary>
	/// Replaced by the server's total in do_init and do_succ_extend; 31 holds only until the first
	/// reply. get_buy_pack_price counts new cells from this value.
	/// </summary>
	public int curCellCount = 31;			//总最大格子数 原来为 31   

    public int qkl_id = 1081; //奇快乐  
    public int com_soul_id = 6000;

    public int curPageCount;
    /// <summary>
    /// Becomes true only in do_init, after a successful package-init reply, and returns to false in
    /// re_login_game.
    /// </summary>
    public bool is_init = false;

    public int item_fight_cor = 1091; //战魂将官商城
    public int xlb_item_id = 1092; //悬赏榜
    public int zhd_item_id = 1101; //招贤道具

    /// <summary>
    /// When this and UseCard_Str are both set, a successful use reply sends UseCard_Str to this
    /// object as a Unity message. The manager never clears either field itself.
    /// </summary>
    public GameObject UseCard_Obj = null; //对应道具使用卡片的类型
    public string UseCard_Str = string.Empty;

    public itemPackMgr()
    {

    }
    /// <summary>
    /// Created on first access. The static handle_* callbacks reach the manager's state through
    /// this instance.
    /// </summary>
    public static itemPackMgr Ins
    {
        get
        {
            if (_ins == null)
                _ins = new itemPackMgr();
            return _ins;
        }
    }
    public void init_item_pack_cfg()
    {
    }

    public int getOpenCellNeed()
    {
        return 1;
    }

    /// <summary>
    /// list_items and list_skills are cleared here; list_rune keeps its entries after a
    /// re-login.
    /// </summary>
    public void re_login_game()
    {
        // With is_init false again, the pack counts as uninitialized until the next package-init
        // reply reaches do_init.
        is_init = false;
        list_items.Clear();
        list_skills.Clear();
    }

    /// <summary>
    /// Returns a fixed 100 without looking at list_items or curCellCount.
    /// </summary>
    public int get_empty_space()
    {
        return 100;
    }

    /// <summary>
    /// Collects every plain-item stack whose definition id equals qkl_id. Several stacks with
    /// different uuIDs can match, so a list is returned.
    /// </summary>
    public List<itemPackObj<itemBase>> get_qkl_list()
    {
        List<itemPackObj<itemBase>> list = new List<itemPackObj<itemBase>>();
        int i_count = list_items.Count;
        for (int i = 0; i < i_count; ++i)
        {
            itemPackObj<itemBase> itemPackObj = list_items[i];
            // Matches qkl_id, the same item that reduce_qkl_count deducts.
            if (itemPackObj.item_data.pack_type == item_type.it_item && itemPackObj.item_data.itemRef.id == qkl_id)
            {
                list.Add(itemPackObj);
            }
        }

        return list;
    }

    /// <summary>
    /// Adds the counts of all plain-item stacks of item_fight_cor, so split stacks are summed;
    /// stacks of 3 and 5 give 8.
    /// </summary>
    public int get_fight_cor_count()
    {
        int i_count = list_items.Count;
        int count = 0;

        for (int i = 0; i < i_count; ++i)
        {
            itemPackObj<itemBase> itemPackObj = list_items[i];
            if (itemPackObj.item_data.pack_type == item_type.it_item && itemPackObj.item_data.itemRef.id == item_fight_cor)
            {
                count += itemPackObj.count;
            }
        }

        return count;
    }

    //背包中 奇快乐的数量
    public int get_qkl_count()
    {
        // Sums the counts of the stacks from get_qkl_list; no stacks gives 0.
        int count = 0;
        List<itemPackObj<itemBase>> list = get_qkl_list();
        for (int i = 0; i < list.Count; ++i )
        {
            itemPackObj<itemBase> itemPack = list[i];
            count += itemPack.count;
        }

        return count;
    }

    /// <summary>
    /// Returns the count of the first stack whose definition id is xlb_item_id, not a total over
    /// several stacks, and 0 when none matches. Unlike the counters above, it does not check
    /// pack_type.
    /// </summary>
    public int get_xlb_count()
    {
        int count = 0;
        int i_count = list_items.Count;
        for (int i = 0; i < i_count; ++i)
        {
            itemPackObj<itemBase> itemPackObj = list_items[i];
            if (itemPackObj.item_data.itemRef.id == xlb_item_id)
            {
                return itemPackObj.count;
            }
        }

        return count;
    }

    public int get_soul_count_by_id(int soul_id)
    {
        int count = dotaClient.Ins.theMe.get_soul_by_real_id(soul_id);
        return count;
    }

    public int get_res_count_by_id(int res_id)
    {
        int count = dotaClient.Ins.theMe.ask_item_count_by_id(res_id);
        return count;
    }

    public int get_cur_relife_qkl_count()
    {
        return 1;
    }

    /// <summary>
    /// reduceItem finds stacks by uuID, so this acts on the stack whose uuID equals qkl_id.
    /// addItem(int, int) and sysn_item(int, int) build stacks of exactly that kind, with the item
    /// id as uuID.
    /// </summary>
    public void reduce_qkl_count(int count)
    {
        reduceItem(qkl_id, count);
    }

    //购买背包格子需要的金额
    public int get_buy_pack_price( int count )
    {
        // A count of zero or less logs and returns the value 99999999 instead of a computed price.
        if( count <= 0 )
        {
            UnityEngine.Debug.LogError("开背包格子数量错误：　" + count);
            return 99999999;                        
        }

        buyCfg cfg = (configDB.Ins.getConfig((int)cfgType.CFG_BUY)) as buyCfg;

        int price = 0;
        // Prices each new cell separately, from index curCellCount upward, using the grid config
        // of the page that cell falls on. With page_have 20, curCellCount 31 and count 3, cells
        // 31, 32 and 33 each give page 31/20+1 = 2, so the result is three times page 2's price. A
        // purchase that crosses into page 3 mixes the two prices.
        for (int i = curCellCount; i < (curCellCount + count); ++i)
        {
            int page = i / cfg.itemPackCfg.page_have + 1;
            buyGridCfg buydata = cfg.itemPackCfg.getGridCfg(page);

            // A single page without config ends the whole sum with 99999999, even if earlier cells
            // were already priced.
            if( buydata == null )
            {
                UnityEngine.Debug.LogError("背包页数错误：　" + page);
                return 99999999;
            }

            price += buydata.price;
        }

        return price;
    }

    //是否有婚纱
    public bool is_have_hallow()
    {
        // Returns true as soon as any stack has pack_type it_equip, the same type that the
        // god-equipment methods below work on.
        int i_count = list_items.Count;
        for (int i = 0; i < i_count; ++i)
        {
            itemPackObj<itemBase> itemPackObj = list_items[i];
            if (itemPackObj.item_data.pack_type == item_type.it_equip)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds a plain-item stack from an init message. An unknown item id logs and drops the
    /// message. A count of zero or less drops it after the definition lookup. Neither case adds to
    /// list_items. The stack keeps the server uuid, which findItem later matches.
    /// </summary>
    public void createItemFormNet(item_net_init_msg msg)
    {
        itemBase item = new itemBase();
        itemData item_data = itemDataDB.Ins.getItem(msg.itemID);
        if (item_data == null)
        {
            UnityEngine.Debug.LogError("初始化道具背包错误，道具ID： " + msg.itemID);
            return;
        }
        item.initItemData(item_data);
		itemPackObj<itemBase> packObj = new itemPackObj<itemBase>();
        packObj.count = msg.count;

        if( packObj.count <= 0 )
        {
            return;
        }

		packObj.uuID = msg.uuid;
		packObj.item_data = item;

		list_items.Add(packObj);


    }

    /// <summary>
    /// Copies the player's rune resource counts into list_items. A key with a count of zero or less
    /// removes its resource stack, an existing stack takes the new count, and any other key gets a
    /// new resource stack. PACK_UPDATE is broadcast once, after the whole pass.
    /// </summary>
    public void sysn_res_to_pack()
    {       
        Dictionary<int, int> dic_rune = dotaClient.Ins.theMe._Resource.dic_rune;

        foreach( KeyValuePair<int, int> item in dic_rune )
        {
            //这里要删除
            if( item.Value <= 0 )
            {
                itemPackObj<itemBase> itemPack = get_res_by_id(item.Key);
                if (itemPack != null)
                {
                    // Removing from list_items here is fine while looping, because the loop walks
                    // dic_rune, not list_items.
                    list_items.Remove(itemPack);
                }
                continue;
            }

            int item_id = item.Key;
            itemPackObj<itemBase> do_item = get_res_by_id(item_id);
            if (do_item != null)
            {
                do_item.count = item.Value;
            }
            else
            {
                // Resource stacks made here keep the default uuID, so they are found again through
                // get_res_by_id and the definition id, never through findItem.
                itemPackObj<itemBase> item_pack_obj = new itemPackObj<itemBase>();
                item_pack_obj.count = item.Value;
                itemResourcesBase item_resources = new itemResourcesBase();
                item_resources.itemRef = itemDataDB.Ins.getItemResource(item_id);
                item_pack_obj.item_data = item_resources;
                list_items.Add(item_pack_obj);
            }
        }

        gameEventCenter.Broadcast(gameEventCenter.PACK_UPDATE);
    }

    /// <summary>
    /// Checks only stacks tagged it_resource and returns the first whose definition id matches, or
    /// null.
    /// </summary>
    public itemPackObj<itemBase> get_res_by_id( int id )
    {
        int i_count = list_items.Count;
        for (int i = 0; i < i_count; ++i)
        {
            itemPackObj<itemBase> item_pack = list_items[i];
            if (item_pack.item_data.pack_type == item_type.it_resource)
            {
                itemResourcesBase item_resource = item_pack.item_data as itemResourcesBase;
                if (item_resource.itemRef.id == id)
                {
                    return item_pack;
                }   
            }
        }

        return null;
    }

    public itemPackObj<equipBase> findEquip(int uuid)
    {
        itemPackObj<equipBase> ret = null;
        return ret;
    }

    /// <summary>
    /// Looks only at plain-item stacks and skips null entries. It returns the first stack whose
    /// uuID equals the argument, or null.
    /// </summary>
    public itemPackObj<itemBase> findItem(int uuid)
    {
        itemPackObj<itemBase> ret = null;
        foreach (itemPackObj<itemBase> item in list_items)
        {
            if (item == null) continue;

            if (item.item_data.pack_type != item_type.it_item) continue;

            if (item.uuID == uuid)
            {
                ret = item;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// The id goes to findItem, which compares it with uuID. The result is the count of the stack
    /// whose uuID equals id, as in stacks built by addItem(int, int) or sysn_item(int, int), and 0
    /// when no stack matches.
    /// </summary>
    public int get_item_count_by_id(int id)
    {
        itemPackObj<itemBase> itemPack = findItem(id);

        if (itemPack != null)
        {
            return itemPack.count;
        }
        
        return 0;
    }

    /// <summary>
    /// An unknown soul id logs and returns 0. Otherwise the goddess's own id is used to fetch the
    /// role, and that role's soul value is returned.
    /// </summary>
    public int get_soul_count_by_id_SB(int id)
    {
        // Any id below 10, negative ids included, is turned into 0 before the goddess lookup.
        if (id < 10) id = 0;
        goddessData suitData = BabyCallConfig.Ins.getGoddessBySoulID(id);
        if (suitData != null)
        {
            int real_id = suitData.id;

            normalRoleBase role = babyPackMgr.Ins.get_baby_by_realid_SB(real_id);

            return role.soul;
        }
        else
        {
            UnityEngine.Debug.LogError("战魂ID 配置错误：　" + id);
            return 0;
        }
    }

    /// <summary>
    /// Subtracts count from the stack with this uuID and removes the stack at zero or below, so a
    /// stack of 5 reduced by 7 is removed. An unknown uuID changes nothing, but PACK_UPDATE is
    /// still broadcast.
    /// </summary>
    public void reduceItem(int uuid, int count)
    {
        itemPackObj<itemBase> itemPack = findItem(uuid);
        if (itemPack != null)
        {
            itemPack.count -= count;
            if (itemPack.count <= 0)
            {
                list_items.Remove(itemPack);
            }
        }

        gameEventCenter.Broadcast(gameEventCenter.PACK_UPDATE);
    }

    /// <summary>
    /// Each entry is looked up by its food's definition id against uuID, so only stacks whose uuID
    /// equals that id are reduced. Entries with no matching stack are logged and skipped. One
    /// PACK_UPDATE follows the whole list.
    /// </summary>
    public void reduceItemList(List<foodList> list)
    {
        int i_count = list.Count;
        for (int i = 0; i < i_count; ++i)
        {
            foodList food_list = list[i];

            itemPackObj<itemBase> itemPack = findItem(food_list.food.itemRef.id);
            int count = food_list.count;
            if (itemPack != null)
            {
                itemPack.count -= count;
                if (itemPack.count <= 0)
                {
                    list_items.Remove(itemPack);
                }
            }
            else
            {
                UnityEngine.Debug.LogError("使用道具错误： " + food_list.food.itemRef.id);
            }

            
        }

        gameEventCenter.Broadcast(gameEventCenter.PACK_UPDATE);
    }

    /// <summary>
    /// Undoes reduceItemList. A stack already removed is created again, with its item id as uuID.
    /// </summary>
    public void addItemList(List<foodList> list)
    {
        int i_count = list.Count;
        for (int i = 0; i < i_count; ++i)
        {
            foodList food_list = list[i];

            // Uses the same definition-id-as-uuID lookup as reduceItemList, so a stack reduced
            // there is found again here and gets its count back.
            itemPackObj<itemBase> itemPack = findItem(food_list.food.itemRef.id);
            int count = food_list.count;
            if (itemPack != null)
            {
                itemPack.count += count;
            }
            else
            {
                UnityEngine.Debug.LogError("恢复使用道具错误： " + food_list.food.itemRef.id);

                itemPackObj<itemBase> xxItem = new itemPackObj<itemBase>();
                xxItem.count = food_list.count;
                xxItem.uuID = food_list.food.itemRef.id;
                xxItem.item_data = food_list.food;

                list_items.Add(xxItem);
            }


        }

        gameEventCenter.Broadcast(gameEventCenter.PACK_UPDATE);
    }

    /// <summary>
    /// Merges by uuID. A matching plain-item stack gains the incoming count and the incoming object
    /// is not kept; otherwise the object itself is stored, so later changes to it show up in the
    /// bag.
    /// </summary>
    public void addItem(itemPackObj<itemBase> item)
    {
        itemPackObj<itemBase> itemPack = findItem(item.uuID);
        if (itemPack != null)
        {
            itemPack.count += item.count;
        }
        else
        {
            list_items.Add(item);
        }

    }

    /// <summary>
    /// Sets the count instead of adding to it. A count of exactly zero removes the stack with that
    /// uuID. Any other count, negative ones included, overwrites the matching stack's count, or
    /// stores the object when no stack matches.
    /// </summary>
    public void sysn_item(itemPackObj<itemBase> item)
    {
        //数量为0代表从背包中移除
        if (item.count == 0)
        {
            itemPackObj<itemBase> itemPack = findItem(item.uuID);
            if (itemPack != null)
            {
                list_items.Remove(itemPack);
            }
        }
        else
        {
            itemPackObj<itemBase> itemPack = findItem(item.uuID);
            if (itemPack != null)
            {
                itemPack.count = item.count;
            }
            else
            {
                list_items.Add(item);
            }
        }
    }

    /// <summary>
    /// Wraps an item id in a stack whose uuID is the item id itself, then syncs that stack. getItem
    /// logs when the id is unknown.
    /// </summary>
    public void sysn_item(int itemID, int count)
    {
        itemData item_data = itemDataDB.Ins.getItem(itemID);
        itemBase item_base = new itemBase();
        item_base.itemRef = item_data;

        itemPackObj<itemBase> packObj = new itemPackObj<itemBase>();
        packObj.count = count;
        packObj.uuID = itemID;
        packObj.item_data = item_base;

        sysn_item(packObj);
    }

    /// <summary>
    /// Builds the stack the same way as sysn_item(int, int), with the item id as uuID, but adds the
    /// count to an existing stack instead of replacing it.
    /// </summary>
    public void addItem(int itemID, int count)
    {

        itemData item_data = itemDataDB.Ins.getItem(itemID);
        itemBase item_base = new itemBase();
        item_base.itemRef = item_data;

        itemPackObj<itemBase> packObj = new itemPackObj<itemBase>();
        packObj.count = count;
        packObj.uuID = itemID;
        packObj.item_data = item_base;

        addItem(packObj);
    }

    /// <summary>
    /// Collects the matches first and removes them afterwards. Removing inside the index loop would
    /// shift later entries and leave the cached i_count beyond the shortened list.
    /// </summary>
    public void RemoveAllNormalEquip()
    {
        List<itemPackObj<itemBase>> del_list = new List<itemPackObj<itemBase>>();

        int i_count = list_items.Count;
        for (int i = 0; i < i_count; i++)
        {
            itemPackObj<itemBase> item = list_items[i];
            if (item.item_data.pack_type == item_type.it_normalEquip)
            {
                del_list.Add(item);
            }
        }

        int i_delCount = del_list.Count;
        for (int i = 0; i < i_delCount; i++)
        {
            list_items.Remove(del_list[i]);
        }

    }

    /// <summary>
    /// Removes any normal equipment stack whose uuid string is the same as e's, then appends a new
    /// stack holding e. The new stack's uuID and count stay at their defaults, so these stacks are
    /// found by the equipment's own uuid.
    /// </summary>
    public void AddNormalEquip( NormalEquipBase e)
    {
        NormalEquipBase normal = find_normalEquip_by_id(e.uuid);
            if (normal != null)
            {
                int i_count = list_items.Count;
                for (int i = 0; i < i_count; ++i)
                {
                    itemPackObj<itemBase> itemPack = list_items[i];
                    if (itemPack.item_data.pack_type == item_type.it_normalEquip)
                    {
                        NormalEquipBase godEquip = itemPack.item_data as NormalEquipBase;
                        if (godEquip.uuid == normal.uuid)
                        {
                            list_items.Remove(itemPack);
                            // Leaving the loop right after Remove keeps the cached i_count from
                            // running past the shortened list.
                            break;
                        }
                    }
                }
            }

            itemPackObj<itemBase> equip = new itemPackObj<itemBase>();

            equip.item_data = e;
            list_items.Add(equip);
    }

    public NormalEquipBase find_normalEquip_by_id( string _uuid )
    {
        int i_count = list_items.Count;
        for (int i = 0; i < i_count; ++i)
        {
            itemPackObj<itemBase> itemPack = list_items[i];
            if (itemPack.item_data.pack_type == item_type.it_normalEquip)
            {
                NormalEquipBase godEquip = itemPack.item_data as NormalEquipBase;
                if (godEquip.uuid == _uuid)
                {
                    return godEquip;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Counts matching normal equipment stacks one per stack; the stack count field is not read.
    /// </summary>
    public int Get_Equip_Num( int _ID )
    {
        int num = 0;

        int i_count = list_items.Count;
        for (int i = 0; i < i_count; ++i)
        {
            itemPackObj<itemBase> itemPack = list_items[i];
            if (itemPack.item_data.pack_type == item_type.it_normalEquip)
            {
                NormalEquipBase godEquip = itemPack.item_data as NormalEquipBase;
                if (godEquip.Edate.id == _ID )
                {
                    num++;
                }
            }
        }

        return num;
    }

    /// <summary>
    /// Removes at most the first stack whose uuid string matches, and broadcasts PACK_UPDATE even
    /// when none matched.
    /// </summary>
    public void removeNormalEquip(NormalEquipBase e)
    {
        int i_count = list_items.Count;
        for (int i = 0; i < i_count; ++i)
        {
            itemPackObj<itemBase> itemPack = list_items[i];
            if (itemPack.item_data.pack_type == item_type.it_normalEquip)
            {
                NormalEquipBase godEquip = itemPack.item_data as NormalEquipBase;
                if (godEquip.uuid == e.uuid)
                {
                    list_items.Remove(itemPack);
                    break;
                }
            }
        }

        gameEventCenter.Broadcast(gameEventCenter.PACK_UPDATE);
    }

    /// <summary>
    /// The old entry is found by uuid string. The stack holding that exact object is then removed
    /// by reference before e is appended, so at most one stack per uuid remains.
    /// </summary>
    public void addGodEquip(godEquipBase e)
    {
        godEquipBase godEquip = find_godEquip_by_uuid(e.uuid);
        if (godEquip != null)
        {
            int i_count = list_items.Count;
            for (int i = 0; i < i_count; ++i)
            {
                itemPackObj<itemBase> itemPack = list_items[i];
                if (itemPack.item_data == godEquip)
                {
                    list_items.Remove(itemPack);
                    break;
                }
            }
        }

        itemPackObj<itemBase> equip = new itemPackObj<itemBase>();

        equip.item_data = e;
        list_items.Add(equip);
    }

    /// <summary>
    /// Uses the same two-pass collect-then-remove pattern as RemoveAllNormalEquip, and broadcasts
    /// nothing.
    /// </summary>
    public void removeAllGodEquip()
    {
        List<itemPackObj<itemBase>> del_list = new List<itemPackObj<itemBase>>();

        int i_count = list_items.Count;
        for (int i = 0; i < i_count; ++i)
        {
            itemPackObj<itemBase> itemPack = list_items[i];
            if (itemPack.item_data.pack_type == item_type.it_equip)
            {
                del_list.Add(itemPack);
            }
        }

        int i_delCount = del_list.Count;
        for (int i = 0; i < i_delCount; ++i)
        {
            list_items.Remove(del_list[i]);
        }
    }

    /// <summary>
    /// Matches by reference to e, not by uuid, and removes at most one stack.
    /// </summary>
    public void removeGodEquip(godEquipBase e)
    {
        int i_count = list_items.Count;
        for (int i = 0; i < i_count; ++i)
        {
            itemPackObj<itemBase> itemPack = list_items[i];
            if (itemPack.item_data == e)
            {
                list_items.Remove(itemPack);
                break;
            }

        }

        gameEventCenter.Broadcast(gameEventCenter.PACK_UPDATE);
    }

    /// <summary>
    /// For each entry, removes at most one god equipment stack holding that same object, then
    /// broadcasts once for the whole list.
    /// </summary>
    public void removeGodEquip(List<godEquipBase> list)
    {
        int i_delCount = list.Count;
        for (int i = 0; i < i_delCount; ++i)
        {
            godEquipBase delGodEquip = list[i];
            // i_count is read again on each outer pass because earlier passes may have shortened
            // list_items.
            int i_count = list_items.Count;
            for (int j = 0; j < i_count; ++j)
            {
                itemPackObj<itemBase> itemPack = list_items[j];
                if (itemPack.item_data.pack_type == item_type.it_equip)
                {
                    godEquipBase godEquip = itemPack.item_data as godEquipBase;
                    if (godEquip == delGodEquip)
                    {
                        list_items.Remove(itemPack);
                        break;
                    }
                }

            }
        }

        gameEventCenter.Broadcast(gameEventCenter.PACK_UPDATE);
    }

    /// <summary>
    /// Returns the first god equipment with this uuid string, or null.
    /// </summary>
    public godEquipBase find_godEquip_by_uuid(string uuid)
    {
        int i_count = list_items.Count;
        for (int i = 0; i < i_count; ++i)
        {
            itemPackObj<itemBase> itemPack = list_items[i];
            if (itemPack.item_data.pack_type == item_type.it_equip)
            {
                godEquipBase godEquip = itemPack.item_data as godEquipBase;
                if (godEquip.uuid == uuid)
                    return godEquip;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns god equipment objects taken out of their stacks, so the stack uuID and count are not
    /// included.
    /// </summary>
    public List<godEquipBase> getGodEquipList()
    {
        List<godEquipBase> retList = new List<godEquipBase>();

        int i_count = list_items.Count;
        for (int i = 0; i < i_count; ++i)
        {
            itemPackObj<itemBase> itemPack = list_items[i];
            if (itemPack.item_data.pack_type == item_type.it_equip)
            {
                godEquipBase godEquip = itemPack.item_data as godEquipBase;
                retList.Add(godEquip);
            }
        }

        return retList;
    }
    //获得没有穿戴的装备，按数量检验
    public List<godEquipBase> getGodEquipListByFree()
    {
        // Keeps only god equipment whose is_on flag is false.
        List<godEquipBase> retList = new List<godEquipBase>();

        int i_count = list_items.Count;
        for (int i = 0; i < i_count; ++i)
        {
            itemPackObj<itemBase> itemPack = list_items[i];
            if (itemPack.item_data.pack_type == item_type.it_equip)
            {
                godEquipBase godEquip = itemPack.item_data as godEquipBase;
                if (godEquip.is_on == false)
                    {
                        retList.Add(godEquip);
                    }
                    
            }
        }

        return retList;
    }

    //获得所有所需材料的装备（注：用于铁匠铺合成）
    public List<godEquipBase> get_all_conform_godEquip(List<godEquipCailiao> list)
    {
        // Checks free god equipment against every required material id; only the id of each
        // requirement is read. is_have_in_list stops an item from being added twice when the same
        // id appears in several requirements: requirements 7 and 7 with one free item of id 7 give
        // that item once.
        List<godEquipBase> retList = new List<godEquipBase>();

        List<godEquipBase> my_equip = getGodEquipListByFree();

        int i_count = my_equip.Count;

        int i_conCount = list.Count;

        for( int i = 0; i < i_count; ++i )
        {
            godEquipBase equip = my_equip[i];
            for (int j = 0; j < i_conCount; ++j)
            {
                godEquipCailiao m_info = list[j];
                int con_id = m_info.cailiao.id;

                if (con_id == equip.dataRef.id && !is_have_in_list(retList, equip) )
                {
                    retList.Add(equip);
                }
            }
            
        }

        return retList;
    }

    //获得单个材料的装备（注：用于突破合成）
    public List<godEquipBase> get_all_conform_godEquip(godEquipCailiao cl)
    {
        // Each free item is visited once, so no check for duplicates is needed.
        List<godEquipBase> retList = new List<godEquipBase>();

        List<godEquipBase> my_equip = getGodEquipListByFree();

        int i_count = my_equip.Count;

        for (int i = 0; i < i_count; ++i)
        {
            godEquipBase equip = my_equip[i];

            if (equip.dataRef.id == cl.cailiao.id)
            {
                retList.Add(equip);
            }

        }
        return retList;
    }

    /// <summary>
    /// Replaces item_data in place on the stack that holds old_e, found by reference, so the
    /// stack's position, uuID and count stay. Nothing happens when old_e is absent, and no update
    /// is broadcast.
    /// </summary>
    public void replaceHeraldryByQualityUp(godEquipBase old_e, godEquipBase new_e)
    {
        int i_count = list_items.Count;
        for (int i = 0; i < i_count; ++i)
        {
            itemPackObj<itemBase> itemPack = list_items[i];
            if (itemPack.item_data.pack_type == item_type.it_equip)
            {
                godEquipBase godEquip = itemPack.item_data as godEquipBase;
                if (godEquip == old_e)
                {
                    itemPack.item_data = new_e;
                    break;
                }
            }
        }
    }

    //查找列表中是否已有，去重功能
    private bool is_have_in_list(List<godEquipBase> list, godEquipBase e)
    {
        int i_count = list.Count;

        for (int i = 0; i < i_count; ++i)
        {
            godEquipBase eq = list[i];
            if (eq == e)
            {
                return true;
            }

        }
        return false;
    }

    //突破某徽章材料
    public List<godEquipBase> getHeraldryListByID(heraldryBase heraldry)
    {
        // Collects god equipment whose definition real_id appears in the heraldry's list_parts.
        List<godEquipBase> retList = new List<godEquipBase>();
        heraldryData hData = heraldry.refData;

        List<int> parts = hData.list_parts;

        int i_count = list_items.Count;
        for (int i = 0; i < i_count; ++i)
        {
            itemPackObj<itemBase> itemPack = list_items[i];
            if (itemPack.item_data.pack_type == item_type.it_equip)
            {
                godEquipBase godEquip = itemPack.item_data as godEquipBase;

                int j_count = parts.Count;
                for (int j = 0; j < j_count; ++j)
                {
                    int needID = parts[j];
                    if (needID == godEquip.dataRef.real_id )
                    {
                        retList.Add(godEquip);
                        // Leaving here adds each item at most once, even if list_parts repeats the
                        // same part id.
                        break;
                    }
                }
            }
        }

        return retList;
    }

    /// <summary>
    /// Builds a skill from the definition through helpFunction.createSkill with both numeric
    /// arguments set to 1. The message uuid is stamped on both the skill and its stack. Unlike
    /// createItemFormNet, the count is not checked before the stack is added.
    /// </summary>
    public void createSkillItemFormNetMsg(item_skill_net_init_msg msg)
    {
        skillData skill = skillsDB.Ins.getSkill(msg.skillID);
        skill = helpFunction.createSkill(skill, 1, 1);
        skill.uuid = msg.uuid;

        itemPackObj<skillData> packObj = new itemPackObj<skillData>();
        packObj.count = msg.count;
        packObj.uuID = msg.uuid;
        packObj.item_data = skill;

        list_skills.Add(packObj);
    }

    public itemPackObj<skillData> findSkillItem(int uuid)
    {
        itemPackObj<skillData> ret = null;
        foreach (itemPackObj<skillData> item in list_skills)
        {
            if (item.uuID == uuid)
            {
                ret = item;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// For an unknown uuid, findSkillItem gives null, and List.Remove(null) returns false and
    /// leaves list_skills unchanged.
    /// </summary>
    public void deleteSkillItem(int uuid)
    {
        itemPackObj<skillData> item = findSkillItem(uuid);
        list_skills.Remove(item);
    }


    public void update_rune_pack()
    {

    }

    /// <summary>
    /// Matches on the definition id of each rune and returns the first hit, or null.
    /// </summary>
    public itemPackObj<itemResourcesBase> getRune(int id)
    {
        int rc = list_rune.Count;
        for (int i = 0; i < rc;++i )
        {
            itemPackObj<itemResourcesBase> item = list_rune[i];
            if (item.item_data.itemRef.id == id)
            {
                return item;
            }
        }

        return null;
    }

    public void ask_package_init()
    {
        gameModule.ask_package_init();
    }

    /// <summary>
    /// Sends the desired total cell count, not the increment: 31 cells now plus 5 more asks for 36.
    /// The loading indicator starts before the request goes out.
    /// </summary>
    public void ask_pack_ext(int cellCount)
    {
        Loading.Ins.StartLoading();
        gameModule.ask_package_ext(curCellCount + cellCount);
    }

    public void ask_sellItem(int id, int count)
    {
        gameModule.ask_sellItem(id, count);
    }

    public void ask_sell_hallow(string uid)
    {
        gameModule.ask_sell_hallow(uid);
    }

    public void ask_sell_resource(int id, int count)
    {
        gameModule.ask_sell_resource(id, count);
    }

    public void ask_sell_normalEquip(string uuid)
    {
        gameModule.ask_normale_equip_Sell(uuid);
    }

    //init
    public void do_init(int curCell)
    {
        // curCell is the total cell count from the server reply and replaces the default.
        curCellCount = curCell;
        is_init = true;
    }

    //扩充
    public void do_succ_extend(int count)
    {
        int ext = count - curCellCount;
        // count is the new total, in the same form as the total sent by ask_pack_ext, so
        // curCellCount is replaced rather than increased.
        curCellCount = count;
        gameEventCenter.Broadcast(gameEventCenter.PACK_UPDATE);
        gameEventCenter.Broadcast(gameEventCenter.ME_ACC_UPDATE);
    }

    //sell
    public void do_sellItem(int id, int count)
    {
        // The amount shown is the definition's unit price times count; 30 per item with 4 sold
        // shows 120. list_items is not changed here.
        itemData item_data = itemDataDB.Ins.getItem(id);
        int price = item_data.price;
        price *= count;
        gameEventCenter.Broadcast(gameEventCenter.ME_ACC_UPDATE);

        string[] val = new string[1] { string.Empty };
        val[0] = price.ToString();

        NoticeMsg.Ins.CallNoticeMsg2Prefab("DT62", val, 0);
        Loading.Ins.StopLoading();
    }

    //useitem
    public void do_me_useItem(int succ, System.Collections.IDictionary netMsg, packItem pack)
    {
        // On success, pack.P holds the used item as "id,count". It is parsed and shown, and then
        // the optional UseCard message is sent. Codes 1 to 4 show a notice; any other code only
        // logs.
        Loading.Ins.StopLoading();
        if (succ == 0)
        {
            // P must have at least two comma-separated parts, or the index into list_str throws.
            string[] list_str = pack.P.Split(new char[1] { ',' });
            int id = System.Convert.ToInt32(list_str[0]);
            int count = System.Convert.ToInt32(list_str[1]);

            itemUseHandle.Ins.show_use_item_info(id, count);
            // Both checks are needed because either field may be left unset while the other is
            // set.
            if (UseCard_Obj != null && UseCard_Str != string.Empty )
            {
                UseCard_Obj.SendMessage(UseCard_Str);
            }

        }
        else
        {

			UnityEngine.Debug.LogError("道具使用错误");
            switch (succ)
            {
                case 1://　等级不足
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("EF6", 0);
                    break;
                case 2://　声望值不足
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("EF7", 0);
                    break;
                case 3://　功勋不足
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("EF8", 0);
                    break;
                case 4://　钻石不足
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("EF9", 0);
                    break;
            }
        }
    }

    /// <summary>
    /// Does not stop the loading indicator itself; handle_me_useItem_zhd does that before calling
    /// it. On success the "rwd" entry of the reply dictionary is parsed and handed to
    /// itemUseHandle. Only code 1 has a notice.
    /// </summary>
    public void do_me_useItem_zhd(int succ, System.Collections.IDictionary netMsg, packItem pack)
    {
        if (succ == 0)
        {
            object rwd = netMsg["rwd"];
            rewardContent content = helpFunction.analyza_net_reward(rwd);

            itemUseHandle.Ins.show_zhd_use_info(content);

        }
        else
        {
            switch (succ)
            {
                case 1://　等级不足
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("EF6", 0);
                    break;
            }
        }
    }

    public void do_sellI_hallow(int succ, System.Collections.IDictionary netMsg, packItem pack)
    {
     
        Loading.Ins.StopLoading();
        if (succ == 0)
        {
            string uuid = pack.P;

            // The price is read before removeGodEquip takes the equipment out of the bag, because
            // a lookup after removal would return null.
            godEquipBase equip = find_godEquip_by_uuid(uuid);
            int price = equip.get_sell_price();

            removeGodEquip(equip);
            string[] val = new string[1] { string.Empty };
            val[0] = price.ToString();

            NoticeMsg.Ins.CallNoticeMsg2Prefab("DT62", val, 0);
            Loading.Ins.StopLoading();
        }
        else
        {
            switch (succ)
            {
                case 1://　等级不足
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("HC8", 0);
                    break;
                case 2://　声望值不足
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("HC9", 0);
                    break;
            }
        }
    }

    /// <summary>
    /// On success, pack.P holds "id,count" and the notice shows unit price times count, so 12 each
    /// for 3 shows " x36". The resource stack in list_items is not changed here; sysn_res_to_pack
    /// is where resource stacks follow the player's counts.
    /// </summary>
    public void do_sellI_resource(int succ, System.Collections.IDictionary netMsg, packItem pack)
    {
       
        Loading.Ins.StopLoading();
        if (succ == 0)
        {
            string[] val = pack.P.Split(new char[1] { ',' });
            
            int r_id = int.Parse(val[0]);
            int count = int.Parse(val[1]);

            itemResourcesData res_data = itemDataDB.Ins.getItemResource( r_id );
            int price = res_data.price*count;

            string[] str1 = new string[1] { string.Empty };
            str1[0] = " x" + price.ToString();
            NoticeMsg.Ins.CallNoticeMsg2Prefab("DT62", str1, 0);
        }
        else
        {
            switch (succ)
            {
                case 1://　材料卡不存在
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("PC5", 0);
                    break;
            }
        }
    }

    public static void handle_package_init(int returnCode, System.Collections.IDictionary d, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (returnCode == 0)
        {
            UnityEngine.Debug.Log("背包初始化成功");

			// packageCount in the reply dictionary is the total cell count; do_init stores it and
			// marks the pack initialized.
			int curCount = System.Convert.ToInt32(d["packageCount"]);
			Ins.do_init(curCount);
        }
        else
        {
            switch (returnCode)
            {
                case 1://　错误
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("PC1", 0);
                    break;
            }
        }
    }

    public static void handle_pack_ext(int returnCode, System.Collections.IDictionary d, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (returnCode == 0)
        {
            // P holds the new total cell count as text; int.Parse throws on anything that is not a
            // number.
            string value = pack.P;
            int curCount = int.Parse(value);

			Ins.do_succ_extend(curCount);
            UnityEngine.Debug.Log("背包格子增加成功");
        }
        else
        {
            switch (returnCode)
            {
                case 1://　已经开启了所有格子
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("PC2", 0);
                    break;
                case 2://　钻石不足
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("PC3", 0);
                    break;
                case 3://　钻石充足，扣费失败
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("PC4", 0);
                    break;
            }
        }

    }

    public static void handle_sellItem(int returnCode, System.Collections.IDictionary d, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (returnCode == 0)
        {
            string[] list_str = pack.P.Split(new char[1] { ',' });
            // Only a P with exactly two comma-separated parts reaches do_sellItem. Any other shape
            // still logs the success line but shows no notice.
            if (list_str.Length == 2)
            {
                int id = int.Parse(list_str[0]);
                int count = int.Parse(list_str[1]);

                Ins.do_sellItem(id, count);
            }

            UnityEngine.Debug.Log("出售成功");
        }
        else
        {
            switch (returnCode)
            {
                case 1://　没有物品
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("PC5", 0);
                    break;
                case 2://　不可出售
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("PC6", 0);
                    break;
            }
        }

    }

    /// <summary>
    /// These wrappers stop the loading indicator, then pass the code, dictionary and pack on to the
    /// matching instance method on Ins.
    /// </summary>
    public static void handle_sell_hallow(int returnCode, System.Collections.IDictionary d, packItem pack)
    {
        Loading.Ins.StopLoading();
        Ins.do_sellI_hallow(returnCode, d, pack);
    }

    public static void handle_sell_resource(int returnCode, System.Collections.IDictionary d, packItem pack)
    {
        Loading.Ins.StopLoading();
        Ins.do_sellI_resource(returnCode, d, pack);
    }

    public static void handle_me_useItem(int returnCode, System.Collections.IDictionary d, packItem pack)
    {
        Loading.Ins.StopLoading();
        Ins.do_me_useItem(returnCode, d, pack);
    }

    public static void handle_me_useItem_zhd(int returnCode, System.Collections.IDictionary d, packItem pack)
    {
        Loading.Ins.StopLoading();
        Ins.do_me_useItem_zhd(returnCode, d, pack);
    }
}
