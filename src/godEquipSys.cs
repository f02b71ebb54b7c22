/*
 * Keeps the player's god-equipment slots and the heraldries (sets of equipment parts), moves items
 * between them and the pack manager, and pushes the merged props onto the player and baby roles. A
 * lazily created singleton owns list_equips, which holds max_equips entries with null for an empty
 * slot, and dic_heraldrys, which is built from equipDB by init_heraldrySys. Login data flows
 * through init_from_net: every item goes into the pack, then analyze_heraldry moves parts into
 * heraldries and copies the current heraldry's parts into the slots. Equip on, off and exchange
 * change local state before the request is sent. heraldryBase rebuilds its skill once it holds
 * max_wenzhang_count parts.
 */
using System;
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

//神器系统
public class godEquipSys :gameModulebase
{
	public int curUseHeraldryID = 0;			//当前使用的纹章ID
	/// <summary>
	/// The heraldry whose parts update_heraldry_to_equip_list copies into list_equips; when it is
	/// null, that update leaves every slot empty.
	/// </summary>
	public heraldryBase curHeraldryBase = null;//当前使用的纹章

	/// <summary>
	/// Optional Unity receiver; after a successful quality-up reply, CB_fun is sent to it with
	/// is_big_success as the argument, and only when CB_Obj is non-null and CB_fun is not empty.
	/// </summary>
	public GameObject  CB_Obj;
	public string      CB_fun;

	/// <summary>
	/// Slot list indexed by position minus one. It must already hold max_equips entries, which
	/// init_godEquip adds as nulls, before any indexed access.
	/// </summary>
	public List<godEquipBase> list_equips = new List<godEquipBase>();

	/// <summary>
	/// Keyed by heraldryData.id; get_heraldry returns null for ids that are not present.
	/// </summary>
	public Dictionary<int, heraldryBase> dic_heraldrys = new Dictionary<int, heraldryBase>();
	/// <summary>
	/// Valid slot positions run from 1 to max_equips.
	/// </summary>
	public int max_equips = 6;
	/// <summary>
	/// A heraldry counts as full only when its part count equals this value exactly.
	/// </summary>
	public int max_wenzhang_count = 4;


	//============== 开始：静态函数 ==============

	private static godEquipSys _ins = null;
	/// <summary>
	/// The instance is created on first access and init_godEquip runs once here, so the six null
	/// slots exist before any caller indexes them.
	/// </summary>
	public static godEquipSys Ins
	{
		get
		{
			if(_ins == null)
			{
				_ins = new godEquipSys();
				_ins.init_godEquip();
			}
			return _ins;
		}
	}
	public override void re_login_game ()
	{
		// Only the slot entries are reset to null; the list keeps its length, and the heraldries
		// stay as they are until the next init_from_net.
		clear_godEquip_list();
	}

	/// <summary>
	/// 清空装备列表
	/// </summary>
	private void clear_godEquip_list()
	{
		// Loops to max_equips rather than removing entries, so the slots are nulled in place and
		// the list length is preserved.
		for(int i = 0; i < max_equips; ++i)
		{
			list_equips[i] = null;
		}
	}
	/// <summary>
	/// 将当前纹章的内容更新到装备列表中
	/// </summary>
	public void update_heraldry_to_equip_list()
	{
		// Clears first so that slots left over from a previously used heraldry do not linger; part
		// i then goes into slot i. This relies on the heraldry holding no more than max_equips
		// parts.
		clear_godEquip_list();
		if(curHeraldryBase != null)
		{
			int count = curHeraldryBase.list_equip.Count;
			for(int i = 0; i < count; ++i)
			{
				list_equips[i] = curHeraldryBase.list_equip[i];
			}
		}
		// Props are reapplied even when curHeraldryBase is null, so cancelling a heraldry also
		// removes its props from the roles.
		apply_godEquip_prop_to_mes();
	}

	public void init_heraldrySys()
	{
		dic_heraldrys.Clear();

		// Builds a fresh heraldryBase for each config entry. Add throws on a duplicate data.id,
		// and initHeraldry reads theMe's level, so the player must already exist.
		Dictionary<int, heraldryData> list = equipDB.Ins.dic_heraldrys;
		foreach(KeyValuePair<int, heraldryData> pair in list)
		{
			heraldryData data = pair.Value;
			heraldryBase h = new heraldryBase();
			h.refData = data;
			h.initHeraldry();
			dic_heraldrys.Add(data.id, h);
		}
	}
	/// <summary>
	/// Returns the index of the part's real_id in list_parts, or -1 when the heraldry has no config
	/// or the part does not belong to it; pos is not read. For example, list_parts [301, 302, 303,
	/// 304] with real_id 303 gives 2.
	/// </summary>
	public int is_can_use_in_heraldry(heraldryBase heraldry, godEquipBase e, int pos)
	{
		heraldryData data = heraldry.refData;
		if(data == null)
		{
			return - 1;
		}
		
		int pos_id = e.dataRef.real_id;
		int count = data.list_parts.Count;
		for(int i = 0; i < count; ++i)
		{
			int equip_real_id = data.list_parts[i];
			if(equip_real_id == e.dataRef.real_id)
			{
				return i;
			}
		}

		return -1;
	}
	/// <summary>
	/// 查找装备所属的纹章
	/// </summary>
	/// <returns>The equip owe heraldry.</returns>
	/// <param name="equip">Equip.</param>
	public heraldryData query_equip_owe_heraldry(godEquipBase equip)
	{
		// Scans every heraldry config and returns the first one whose pos1 to pos4 equals the
		// part's real_id, or null when none match. If two configs share a real_id, dictionary
		// enumeration order decides which is returned.
		Dictionary<int, heraldryData> list = equipDB.Ins.dic_heraldrys;
		foreach(KeyValuePair<int, heraldryData> pair in list)
		{
			heraldryData data = pair.Value;
			if(data.pos1 == equip.dataRef.real_id
			   || data.pos2 == equip.dataRef.real_id
			   || data.pos3 == equip.dataRef.real_id
			   || data.pos4 == equip.dataRef.real_id)
			{
				return data;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Same lookup as the godEquipBase overload, for callers that hold only the config data.
	/// </summary>
	public heraldryData query_equip_owe_heraldry(godEquipData equip)
	{
		Dictionary<int, heraldryData> list = equipDB.Ins.dic_heraldrys;
		foreach(KeyValuePair<int, heraldryData> pair in list)
		{
			heraldryData data = pair.Value;
			if(data.pos1 == equip.real_id 
			   || data.pos2 == equip.real_id 
			   || data.pos3 == equip.real_id 
			   || data.pos4 == equip.real_id)
			{
				return data;
			}
		}
		
		return null;
	}
	/// <summary>
	/// 构建装备列表
	/// </summary>
	/// <returns>The god equip list.</returns>
	public List<godEquipBase> getGodEquipList()
	{
		// Compacts the slots into a new list without the empty ones. For example, [A, null, B,
		// null, null, null] gives [A, B], which loses the positions.
		List<godEquipBase> list = new List<godEquipBase>();
		for(int i = 0; i < max_equips; ++i)
		{
			if(list_equips[i] != null)
			{
				list.Add(list_equips[i]);
			}
		}
		
		return list;
	}
	/// <summary>
	/// 从服务器获取数据初始化
	/// </summary>
	/// <param name="list_equip">List_equip.</param>
	public void init_from_net(object list_equip)
	{
		//首先清空装备
		clear_godEquip_list();
		
		//首先清空包裹
		itemPackMgr.Ins.removeAllGodEquip();
		
		//解包
		IDictionary info_root = (IDictionary)list_equip;
		
		//解补items
		object obj_list_item = info_root["items"];
		// The payload must carry an "items" list; otherwise objs is null and reading Count throws.
		List<object> objs = obj_list_item as List<object>;
		
		//创建神器列表
		int total = objs.Count;
		List<godEquipBase> plist = new List<godEquipBase>();
		for(int i = 0; i < total; ++i)
		{
			IDictionary item = (IDictionary)objs[i];
			godEquipBase me = helpFunction.create_godEquip_from_net_msg(item);
			plist.Add(me);
		}
		
		//第一步，首先按到包裹中
		int total2 = plist.Count;
		// Every item must be in the pack first, because analyze_heraldry finds parts by uuid in
		// the pack and on_parts then takes them back out.
		for(int i =  0;  i < total2; ++i)
		{
			itemPackMgr.Ins.addGodEquip(plist[i]);
		}
		
		//第二步  安装纹章
		analyze_heraldry(list_equip);
		
		// Broadcast once after both steps, so listeners see the parts already moved into their
		// heraldries.
		gameEventCenter.Broadcast(gameEventCenter.PACK_UPDATE);



		//清空列表
		plist.Clear();
	}
	public heraldryBase get_heraldry(int id)
	{
		heraldryBase heraldry = null;
		dic_heraldrys.TryGetValue(id, out heraldry);

		return heraldry;
	}
	/// <summary>
	/// 解析heraldry数据并设置纹章
	/// </summary>
	/// <param name="heraldry">Heraldry.</param>
	public void analyze_heraldry(object heraldry)
	{
		// Expects "current" (the id of the heraldry in use) and "table" (rows, each with an "id"
		// and a "row" list of part uuids). curHeraldryBase is set before the loop, so when its row
		// is processed the slots are rebuilt; an unknown id leaves it null.
		IDictionary json_row = heraldry as IDictionary;
		int is_use = Convert.ToInt32(json_row["current"]);			//当前装备的

		//设置当前装备的纹章
		curHeraldryBase = get_heraldry(is_use);

		//遍历所有纹章
		object objs = json_row["table"];
		List<object> objs_list = objs as List<object>;
		int total = objs_list.Count;
		for(int i =  0;  i < total;  ++ i)
		{
			IDictionary item_row = objs_list[i] as IDictionary;
			int _id = Convert.ToInt32(item_row["id"]);
			List<object> parts = item_row["row"] as List<object> ;
			
			heraldryBase heraldry_me = get_heraldry(_id);
			if(heraldry_me != null)
			{
				//遍历所有part并设置
				int count = parts.Count;

				for(int j = 0; j < count; ++j)
				{
					// Parts are found in the pack; on_parts attaches each one, removes it from the
					// pack, and opens the full-heraldry skill path once enough parts are attached.
					// A uuid that is not found is only logged.
					godEquipBase ge_me = itemPackMgr.Ins.find_godEquip_by_uuid(parts[j].ToString());
					if(ge_me != null)
					{
						heraldry_me.on_parts(ge_me, 1);
					}
					else
					{
						Debug.LogError("找不到该纹章碎片： " + parts[j].ToString());
					}
				}

				//如果是当前使用的则设置
				if(heraldry_me == curHeraldryBase)
				{
					// Runs after all of this row's parts are attached, so the slots show the
					// complete heraldry.
					update_heraldry_to_equip_list();
				}
			}
		}
	}
	/// <summary>
	/// 解析服务器数据，添加装备到包包
	/// </summary>
	/// <returns>The godequip from net message.</returns>
	/// <param name="list_equip">List_equip.</param>
	public void add_godequip_from_net_msg(object list_equip)
	{
		// Unlike init_from_net, the argument is the item list itself, and items are only added to
		// the pack; no slot or heraldry changes.
		List<object> objs = list_equip as List<object>;
		int total = objs.Count;
		for(int i = 0; i < total; ++i)
		{
			IDictionary desq_net = (IDictionary)objs[i];
			godEquipBase me = helpFunction.create_godEquip_from_net_msg(desq_net);
			itemPackMgr.Ins.addGodEquip(me);
		}

		gameEventCenter.Broadcast(gameEventCenter.PACK_UPDATE);
	}

	/// <summary>
	/// The uid "0" yields null. On a match the item is removed from the caller's list, so that list
	/// shrinks by one.
	/// </summary>
	private godEquipBase _getListGodEquip(string uid, List<godEquipBase> list)
	{
		if(uid == "0")
		{
			return null;
		}

		int total = list.Count;
		for(int i = 0; i < total; ++i)
		{
			godEquipBase ge = list[i];
			if(ge.uuid == uid)
			{
				list.Remove(ge);
				return ge;
			}
		}
		return null;
	}
	//============== 结束：辅助函数 ==============

	//************************* 直接调用函数 *************************
	public void init_godEquip()
	{
		// Appends rather than sets, so it must run exactly once; the Ins getter does that.
		for(int i = 0; i < max_equips; ++i)
		{
			list_equips.Add(null);
		}
	}


	/// <summary>
	/// Returns 0 when the same config id already sits at pos, -1 when it sits in any other slot,
	/// and 0 otherwise. Example: id 7 at position 2 gives 0 for position 2 and -1 for position 4.
	/// An out-of-range pos is logged and treated as an empty slot.
	/// </summary>
	public int is_can_wear_godEquip(int pos, godEquipBase e)
	{
		int count = list_equips.Count;
		int id1 = e.dataRef.id;
		bool is_can = true;

		//检测是不是同一个部位的
		godEquipBase tempge = getGodEquipByPos(pos);
		if(tempge != null)
		{
			if(tempge.dataRef.id == id1)
			{
				return 0;	//已经装备
			}
		}

		//如果装备列表中有已经同样部位的神器则不能装备到该格子
		for(int i = 0; i < count; ++i)
		{
			godEquipBase ge = list_equips[i];
			if(ge == null)
			{
				continue;
			}
			int id2 = ge.dataRef.id;
			if(ge.dataRef.id == id1)
			{
				is_can = false;
				return -1;
			}
		}

		return 0;
	}

	/// <summary>
	/// 应用神器属性到玩家及宝宝身上
	/// </summary>
	public void apply_godEquip_prop_to_mes()
	{
		// The targets are the player followed by every non-null role in list_baby_SB. Each target
		// receives the whole slot list, nulls included, through refreshData.
		List<normalRoleBase> _temp = new List<normalRoleBase>();
		_temp.Add(dotaClient.Ins.theMe);
		List<normalRoleBase> teamTotol =babyPackMgr.Ins.list_baby_SB;   //神兽玩家集合
		int babyTotol = teamTotol.Count;
		for(int i =0;i<babyTotol;i++)
		{
			normalRoleBase me = teamTotol[i];
			if (me ==null)
				continue;
			_temp.Add(me);
			
		}
		apply_godEquip_prop_to_team(list_equips,_temp);
	}

	/// <summary>
	/// 应用神器属性到多个玩家身上
	/// </summary>
	/// <param name="list_equip">List_equip.</param>
	/// <param name="list_team">List_team.</param>
	public void apply_godEquip_prop_to_team(List<godEquipBase> list_equip, List<normalRoleBase> list_team)
	{
		// Every role gets the same list instance, so the props are computed from one shared
		// source.
		int count = list_team.Count;
		for(int i = 0; i < count; ++i)
		{
			apply_prop_to_role(list_equip, list_team[i]);
		}
	}
	/// <summary>
	/// 应用神器属性列表到某人
	/// </summary>
	/// <param name="props">Props.</param>
	/// <param name="role">Role.</param>
	public void apply_prop_to_role(List<godEquipBase> props, normalRoleBase role)
	{
		role.refreshData(props);
	}

	/// <summary>
	/// 获取某位置的神器
	/// </summary>
	/// <returns>The god equip by position.</returns>
	/// <param name="pos">Position.</param>
	public godEquipBase getGodEquipByPos(int pos)
	{
		// Positions are 1-based: pos 1 maps to index 0 and pos 6 to index 5. Out of range is
		// logged and returns null, which looks the same as an empty slot.
		if(pos <1 || pos > max_equips)
		{
			Debug.LogError("查询装备，位置错误： " + pos);
			return null;
		}

		return list_equips[pos - 1];
	}
	/// <summary>
	/// 根据UUID找装备
	/// </summary>
	/// <returns>The god equip by uuid.</returns>
	/// <param name="uid">Uid.</param>
	public godEquipBase getGodEquipByUuid(string uid)
	{
		// Searches the slots before the pack. Heraldry parts leave the pack through on_parts, so
		// here they are found only if they are also in the slots.
		int begin = list_equips.Count;
		for(int i = 0; i < begin; ++i)
		{
			godEquipBase ge = list_equips[i];
			if(ge != null)
			{
				if(ge.uuid == uid)
				{
					return ge;
				}
			}
		}

		//查找包裹
		List<godEquipBase> p_list = itemPackMgr.Ins.getGodEquipList();
		int count = p_list.Count;
		for(int i = 0; i < count; ++i)
		{
			godEquipBase ge = p_list[i];
			if(ge.uuid == uid)
			{
				return ge;
			}
		}

		return null;
	}
	/// <summary>
	/// 为某位置设置神器
	/// </summary>
	/// <returns><c>true</c>, if god equip was set, <c>false</c> otherwise.</returns>
	/// <param name="pos">Position.</param>
	/// <param name="e">E.</param>
	public bool setGodEquipByPos(int pos, godEquipBase e)
	{
		// The previous occupant is overwritten without being returned to the pack; _do_equip_on
		// handles that. Props are reapplied on every successful set.
		if(pos <1 || pos > max_equips)
		{
			Debug.LogError("装备，位置错误： " + pos);
			return false;
		}

		list_equips[pos - 1] = e;

		apply_godEquip_prop_to_mes();

		return true;
	}

	private void _do_equip_on(int pos, godEquipBase e)
	{
		// The old occupant is read before the overwrite so it can go back to the pack, and e is
		// removed from the pack afterwards. An invalid pos returns before any pack change.
		godEquipBase tempe = getGodEquipByPos(pos);
		if(!setGodEquipByPos(pos, e))
		{
			return;
		}

		if(tempe != null)
		{
			itemPackMgr.Ins.addGodEquip(tempe);
		}
		dotaClient.Ins.theMe.calcFightValue();
		itemPackMgr.Ins.removeGodEquip(e);
		gameEventCenter.Broadcast(gameEventCenter.PACK_UPDATE);
	}

	private void _do_equip_off(int pos, godEquipBase e)
	{
		// The e argument is not used; whatever sits at pos goes back to the pack. Props are
		// reapplied before the fight value is recalculated.
		if(pos <1 || pos > max_equips)
		{
			Debug.LogError("装备，位置错误： " + pos);
			return;
		}
		
		godEquipBase tempe = list_equips[pos - 1];
		list_equips[pos - 1] = null;
		
		if(tempe != null)
		{
			itemPackMgr.Ins.addGodEquip(tempe);
		}
		gameEventCenter.Broadcast(gameEventCenter.PACK_UPDATE);
		apply_godEquip_prop_to_mes();
		dotaClient.Ins.theMe.calcFightValue();
	}

	public int is_can_upgrade_godequip(godEquipBase e)
	{
		// Returns 2 at the level cap, 3 as soon as any required item falls short in theMe's
		// inventory, and 0 otherwise. Example: needing 5 of an item while holding 3 gives 3.
		if(e.lvl >= e.dataRef.lvl_limit)
		{
			return 2;	//已经达到上限
		}
		List<god_equip_up_need> l = e.getLvlUpNeed();
		for(int i =0; i < l.Count; ++i)
		{
			god_equip_up_need t = l[i];
			int res_have = dotaClient.Ins.theMe.ask_item_count_by_id(t.need_id);
			if(res_have < t.count)
			{
				return 3;	//资源不足
			}
		}
		return 0;
	}

	private void _do_equip_upgrade_godEquip(godEquipBase e)
	{
		List<god_equip_up_need> l = e.getLvlUpNeed();
		for(int i =0; i < l.Count; ++i)
		{
			god_equip_up_need t = l[i];
		}
		// Levels e up; slot props are reapplied only when e currently sits in a slot.
		e.do_lvl_up();
		if(is_godequip_in_equips(e))
		{
			apply_godEquip_prop_to_mes();
		}
	}

	public bool is_godequip_in_equips(godEquipBase e)
	{
		for(int i = 0; i <max_equips; ++i)
		{
			// Compares references, so a different instance with the same uuid does not match.
			if(list_equips[i] == e)
			{
				return true;
			}
		}
		return false;
	}
	private void _do_exchange_godequip(int p1, int p2)
	{
		// Both positions go through range-checked reads, but the writes index directly, so p1 and
		// p2 must both be from 1 to max_equips. Props are not reapplied because the slots still
		// hold the same set of items.
		godEquipBase ge1 = getGodEquipByPos(p1);
		godEquipBase ge2 = getGodEquipByPos(p2);

		list_equips[p2 - 1] = ge1;
		list_equips[p1 - 1] = ge2;
	}
	/// <summary>
	/// 设置某纹章为当前使用
	/// </summary>
	/// <param name="heraldry">Heraldry.</param>
	public int ask_use_cur_heraldry(heraldryBase heraldry)
	{
		// Local only: sets the heraldry as current and rebuilds the slots from its parts.
		curHeraldryBase = heraldry;

		update_heraldry_to_equip_list();
		return 0;
	}
	/// <summary>
	/// 取消某纹章为当前使用
	/// </summary>
	/// <returns>The cancel cur heraldry.</returns>
	/// <param name="heraldry">Heraldry.</param>
	public int ask_cancel_cur_heraldry(heraldryBase heraldry)
	{
		// The heraldry argument is not read; whichever heraldry is current gets cleared.
		curHeraldryBase = null;
		
		update_heraldry_to_equip_list();
		return 0;
	}
	/// <summary>
	/// 放置碎片到纹章
	/// </summary>
	/// <returns>The on heraldry parts.</returns>
	/// <param name="heraldry">Heraldry.</param>
	/// <param name="e">E.</param>
	public int ask_on_heraldry_parts(heraldryBase heraldry, godEquipBase e, int pos)
	{
		//是否可以放置到该位置
		int res = is_can_use_in_heraldry(heraldry, e, pos);
		// A negative result from is_can_use_in_heraldry is passed back unchanged.
		if(res < 0)
		{
			return res;
		}

		//判断该位置是否有装备
		godEquipBase epart = heraldry.get_part_by_real_id(e.dataRef.real_id);
		// A part with the same real_id is returned to the pack first, so this path does not leave
		// two parts with one real_id. on_parts with pos 0 then attaches e and removes it from the
		// pack.
		if(epart != null)
		{
			heraldry.off_parts(epart);
		}

		//放置碎片
		heraldry.on_parts(e, 0);

		//如果是当前装备的纹章则更新装备列表
		if(heraldry == curHeraldryBase)
		{
			update_heraldry_to_equip_list();
		}

		return 0;
	}
	/// <summary>
	/// 摘掉纹章碎片
	/// </summary>
	/// <returns>The off heraldry parts.</returns>
	/// <param name="heraldry">Heraldry.</param>
	/// <param name="e">E.</param>
	public int ask_off_heraldry_parts(heraldryBase heraldry, godEquipBase e, int pos)
	{
		//判断包裹是否已满
		int space = itemPackMgr.Ins.get_empty_space();
		// off_parts puts the part back into the pack, so at least one free pack space is required;
		// otherwise it returns -1.
		if(space < 1)
		{
			return -1;
		}
		
		heraldry.off_parts(e);
		
		//如果是当前装备的纹章则更新装备列表
		if(heraldry == curHeraldryBase)
		{
			update_heraldry_to_equip_list();
		}
		
		return 0;
	}


	public int ask_heraldry_parts_quality_up(godEquipBase e, List<godEquipBase> list)
	{
		packItem packi = new packItem();
		packi.id = packMgr.Ins.applyPackID();
		packi.M = "hallow";
		packi.A = "qltUp";
		// The reply handler splits P on ',' to get the target uuid and the material string, and
		// splits the materials on '_', so uuids must contain neither character.
		packi.P = e.uuid + "," + _get_cailiao_param(list);  //进阶品质的神器  材料  
		packi.setCallBack(handle_heraldry_parts_quality_up);
		packMgr.Ins.limitSendPack(packi);
		Loading.Ins.StartLoading();
		return 0;
	}
	public int ask_resolve_godEquip(godEquipBase e)
	{
		packItem packi = new packItem();
		packi.id = packMgr.Ins.applyPackID();
		packi.M = "hallow";
		packi.A = "melt";
		// do_resolve_godEquip reads P back as the uuid of the item to remove.
		packi.P = e.uuid;  
		packi.setCallBack(handle_resolve_godEquip);
		packMgr.Ins.limitSendPack(packi);
		Loading.Ins.StartLoading();
		return 0;	
	}
	/// <summary>
	/// 获取材料id列表
	/// </summary>
	/// <returns>The cailiao parameter.</returns>
	/// <param name="list">List.</param>
	public string _get_cailiao_param(List<godEquipBase> list)
	{
		int count = list.Count;
		string param = string.Empty;
		if(count == 0)
		{
			// An empty material list is sent as "0". Otherwise uuids are joined with '_', for
			// example [a1, b2, c3] gives "a1_b2_c3".
			return "0";
		}
		for(int i= 0; i < count; ++i)
		{
			godEquipBase e = list[i];
			if(i > 0)
			{
				param += "_";
			}
			param += e.uuid;
		}

		return param;
	}
	/// <summary>
	/// 转换参数到godEquip列表，假如为0截获为null
	/// </summary>
	/// <returns>The cailiao from string.</returns>
	/// <param name="s">S.</param>
	public List<godEquipBase> get_cailiao_from_string(string s)
	{
		List<godEquipBase> list = new List<godEquipBase>();
		// Each piece's lookup result is added as it is, so the list length equals the number of
		// pieces; "0" yields a one-element list.
		string[] pp = s.Split('_');
		int count = pp.Length;
		for(int i = 0;i < count; ++ i)
		{
			godEquipBase ge = itemPackMgr.Ins.find_godEquip_by_uuid(pp[i]);
			list.Add(ge);
		}
		return list;
	}

	//************************* 发送请求部分 *************************
	public int ask_equip_on(int pos, godEquipBase e)
	{
		// Local state changes before the request; do_equip_on only shows a notice for codes 1 to
		// 4.
		_do_equip_on(pos, e);
		gameModule.ask_equip_on(pos, e);
		return 0;
	}

	public int ask_equip_off(int pos, godEquipBase e)
	{
		_do_equip_off(pos, e);
		gameModule.ask_equip_off(pos, e);
		return 0;
	}

	public int ask_exchange_godEquip(int pos1, int pos2)
	{
		_do_exchange_godequip(pos1, pos2);
		gameModule.ask_exchange_godEquip(pos1, pos2);
		return 0;
	}

	public int ask_upgrade_godEquip(godEquipBase e)
	{
		// Nothing changes locally until do_upgrade_godEquip handles a successful reply.
		gameModule.ask_upgrade_godEquip(e);
		return 0;
	}

	public godEquipBase createEquip(int god_id, int l, string uid, int btime)
	{
		// Returns null when god_id is not in equipDB.
		godEquipData data = equipDB.Ins.getGodEquipData(god_id);
		if(data != null)
		{
			return createEquip(data, l, uid, btime);
		}
		return null;
	}

	public godEquipBase createEquip(godEquipData data, int l, string uid, int btime)
	{
		// lvl and dataRef are set before initItemData and initEquip; uuid and bornTime are set
		// after initEquip.
		godEquipBase be = new godEquipBase();
		be.lvl = l;
		be.dataRef = data;
		be.initItemData(data);
		be.initEquip();
		be.uuid = uid;
		be.bornTime = btime;

		return be;
	}

	public godEquipBase createEquip_by_qLvl(int god_id, int q_lvl, string uid, int btime)
	{
		godEquipData data = equipDB.Ins.getGodEquipData(god_id);
		if(data != null)
		{
			return createEquip_by_qLvl(data, q_lvl, uid, btime);
		}
		return null;
	}
	
	public godEquipBase createEquip_by_qLvl(godEquipData data, int q_lvl, string uid, int btime)
	{
		godEquipBase be = new godEquipBase();
		// Sets qualityLvl instead of lvl, and sets uuid and bornTime before initEquip, which is
		// the reverse of the level-based overload.
		be.qualityLvl = q_lvl;
		be.dataRef = data;
		be.initItemData(data);
		be.uuid = uid;
		be.bornTime = btime;
		be.initEquip();
		return be;
	}

	public List<roleProp> get_god_equips_prop(List<godEquipBase> list_godEquip)
	{
		List<roleProp> list = new List<roleProp>();

		// A null list gives an empty list, and null entries are skipped, so the slot list can be
		// passed in directly.
		if(list_godEquip == null)
		{
			return list;
		}

		int count = list_godEquip.Count;
		for(int i = 0; i < count; ++i)
		{
			godEquipBase ge = list_godEquip[i];
			if(ge == null)
			{
				continue;
			}
			List<roleProp> l = ge.list_prop;
			merge_prop(list, l);
		}


		return list;
	}

	
	/// <summary>
	/// Sums values by prop_id into total and appends new ids as fresh copies. Example: total
	/// [(atk,10)] and new [(atk,5),(hp,20)] give [(atk,15),(hp,20)]. c_total is read once, so an id
	/// that appears twice in new_list but not in total is appended twice.
	/// </summary>
	private void merge_prop(List<roleProp> total, List<roleProp> new_list)
	{
		int c_new = new_list.Count;
		int c_total = total.Count;
		for(int i = 0; i < c_new; ++ i)
		{
			roleProp r_new = new_list[i];
			bool is_exist = false;
			for(int j = 0; j < c_total; ++ j)
			{
				roleProp r_total = total[j];
				if(r_total.prop_id == r_new.prop_id)
				{
					r_total.prop_value += r_new.prop_value;
					is_exist = true;
					break;
				}
			}
			if(!is_exist)
			{
				roleProp prop = new roleProp();
				prop.prop_id = r_new.prop_id;
				prop.prop_value = r_new.prop_value;
				total.Add( prop );
			}
		}
	}




	//************************* 接收服务器返回部分部分 *************************
	//装备上
	public void do_equip_on(int succ, IDictionary netMsg, packItem pack)
	{
		// Codes 1 to 4 map to notice keys; any other code, including 0, shows nothing.
		switch(succ)
		{
		case 1:
			NoticeMsg.Ins.CallNoticeMsg1Prefab("HC1", 0);
			break;
		case 2:
			NoticeMsg.Ins.CallNoticeMsg1Prefab("HC2", 0);
			break;
		case 3:
			NoticeMsg.Ins.CallNoticeMsg1Prefab("HC3", 0);
			break;
		case 4:
			NoticeMsg.Ins.CallNoticeMsg1Prefab("HC4", 0);
			break;
		}
	}
	//卸下
	public void do_equip_off(int succ, IDictionary netMsg, packItem pack)
	{
		switch(succ)
		{
		case 1:
			NoticeMsg.Ins.CallNoticeMsg1Prefab("HC1", 0);
			break;
		}
	}
	
	public void do_upgrade_godEquip(int succ, IDictionary netMsg, packItem pack)
	{
		// Loading stops whatever the outcome. On succ 0, a lvlup_result of 1 means the level-up
		// took effect; pack.P is used as the uuid, and the item may be in a slot or in the pack.
		Loading.Ins.StopLoading();
		if(succ == 0)
		{
			int lvlup_result = Convert.ToInt32(netMsg["lvlup_result"]);
			if(lvlup_result == 1)
			{
				string godEquip_id = pack.P;
				godEquipBase e = getGodEquipByUuid(godEquip_id);
				if(e != null)
				{
					_do_equip_upgrade_godEquip(e);
					e.relash_host_prop();

				}
				
				gameEventCenter.Broadcast(gameEventCenter.SHEN_QI_UPGRADE_SUCC);
			}
			else
			{
				gameEventCenter.Broadcast(gameEventCenter.SHEN_QI_UPGRADE_FAIL);
			}

		}
		else
		{
			// Failure codes map to notices, and every non-zero code is also logged.
			switch(succ)
			{
			case 1:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("HC2", 0);
				break;
			case 2:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("HC5", 0);
				break;
			case 3:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("HC6", 0);
				break;
			case 4:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("HC7", 0);
				break;
			}
			Debug.LogError("升级神器错误: " + succ);
		}
	}

	public void do_exchange_godEquip(int succ, IDictionary netMsg, packItem pack)
	{
		switch(succ)
		{
		case 1:
			NoticeMsg.Ins.CallNoticeMsg1Prefab("HC1", 0);
			break;
		}
	}

	public void do_sync_heraldry(int succ, IDictionary netMsg, packItem pack)
	{
	}
	/// <summary>
	/// Shared across melt replies; each successful reply overwrites is_baoji and refills rew.
	/// </summary>
	public resolveResult curResolve = new resolveResult(); 
	public void do_resolve_godEquip(int succ, IDictionary netMsg, packItem pack)
	{
		Loading.Ins.StopLoading();
		if(succ == 0)
		{
			// Logs the value from the previous reply, because is_baoji is overwritten only
			// afterwards.
			Debug.Log(curResolve.is_baoji);
			godEquipBase ge_remove = itemPackMgr.Ins.find_godEquip_by_uuid(pack.P);
			if(ge_remove != null)
			{
				itemPackMgr.Ins.removeGodEquip(ge_remove);
			}
			//分解成功
			curResolve.is_baoji = Convert.ToBoolean(netMsg["big"]);
			
			string nn = Convert.ToString(netMsg["reward"]);
			// "reward" must be a dictionary for rew.init.
			IDictionary all_info = netMsg["reward"] as IDictionary;
			curResolve.rew.init(all_info);
			string godequip_uid = pack.P;

			itemPackMgr.Ins.removeGodEquip(itemPackMgr.Ins.find_godEquip_by_uuid(godequip_uid));

			// The notice is built from the first reward entry only; a critical result also plays a
			// particle effect on DecomposePanel. An empty reward list shows nothing.
			if(curResolve.rew.itemResourceList.Count>0&&!curResolve.is_baoji)
			{
				NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.fenjieSuccess, "DT68", curResolve.rew.itemResourceList[0].item_data.icon_atlas , curResolve.rew.itemResourceList[0].item_data.icon_spriteName , curResolve.rew.itemResourceList[0].item_data.quality, curResolve.rew.itemResourceList[0].count, curResolve.rew.itemResourceList[0].item_data.name);
                SoundMag.Ins.Play("IMMOLATION1", false, PlayType.PT_Effect);
            }
			else if(curResolve.rew.itemResourceList.Count>0&&curResolve.is_baoji)
			{	
				NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.fenjieSuccess, "DT68", curResolve.rew.itemResourceList[0].item_data.icon_atlas , curResolve.rew.itemResourceList[0].item_data.icon_spriteName , curResolve.rew.itemResourceList[0].item_data.quality, curResolve.rew.itemResourceList[0].count, curResolve.rew.itemResourceList[0].item_data.name);
                SoundMag.Ins.Play("IMMOLATION1", false, PlayType.PT_Effect);
                NoticeMsg.Ins.PlayParticleEffect(NoticeMsg.Ins.DecomposePanel);
            }
        }
		else
		{
			switch(succ)
			{
			case 1:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT112", 0);
				break;
			}
		}
	}

	/// <summary>
	/// 计算进阶所需要的精华量
	/// </summary>
	/// <param name="e">E.</param>
	private void _c_calc_jinghua(godEquipBase e)
	{
		List<item_up_need> list = e.get_quality_up_res_need();
		int count = list.Count;
		for(int i = 0; i < count; ++i)
		{
			item_up_need item = list[i];
			if(item.itemID == 1)
			{
				continue;
			}
			int need_id = item.itemID;
		}
	}
	public void do_heraldry_parts_quality_up(int succ, IDictionary netMsg, packItem pack)
	{
		Loading.Ins.StopLoading();
		switch(succ)
		{
		case 0:
			//解析消息
			int is_big_success = 0;
			// A value of 1 selects getNextBigQualityEquip; any other value selects
			// getNextQualityEquip.
			is_big_success = Convert.ToInt32(netMsg["isqltUp"]);

			//从包裹中移除进阶所需要的材料
			string[] p_list = pack.P.Split(',');
			// The materials are removed from the pack before the target is handled.
			List<godEquipBase> list = get_cailiao_from_string(p_list[1]);
			itemPackMgr.Ins.removeGodEquip(list);

			//在包裹中寻找该id神器并移除 且  添加对应的升品后神器品到背包
			string equip_uid = p_list[0];
			// A target that is not in the pack is looked for among the parts of each heraldry; the
			// outer check stops the search once it is found.
			godEquipBase ge = itemPackMgr.Ins.find_godEquip_by_uuid(p_list[0]);
			if(ge == null)
			{
				foreach(KeyValuePair<int, heraldryBase> pair in dic_heraldrys)
				{
					if(ge != null)
					{
						break;
					}
					heraldryBase heraldry = pair.Value;// 查找纹章碎片
					int count = heraldry.list_equip.Count;
					for(int i = 0; i < count; ++i)
					{
						godEquipBase temp_ge = heraldry.list_equip[i];		// 查找 id 的纹章碎片
						if(temp_ge.uuid == equip_uid)
						{
							ge = temp_ge;
							// When a higher quality exists, the new item replaces the old one at
							// the same index, takes over its host, and refreshes that host's
							// props.
							if(ge.is_quality_top() != 0)		// 判断是否有上一级
							{
								//神器品质发生变化
								godEquipBase ge2 = null;
								if(is_big_success == 1)
								{
									ge2 = ge.getNextBigQualityEquip();
								}
								else
								{
                                    ge2 = ge.getNextQualityEquip();
								}
								heraldry.list_equip[i] = ge2;
								ge2.setHost(ge.host);
								ge2.relash_host_prop();
							}
							// If the part belongs to the current heraldry, the slots are rebuilt
							// so they point at the replacement.
							if(heraldry == curHeraldryBase)
							{
								update_heraldry_to_equip_list();
							}
							break;
						}
					}
				}
			}
			else if(ge.is_quality_top() != 0)   // 处理不是在纹章碎片中升级的逻辑
			{
				//神器品质升品成功
				godEquipBase ge2 = null;
				if(is_big_success == 1)
				{
					ge2 = ge.getNextBigQualityEquip();
				}
				else
				{
                    ge2 = ge.getNextQualityEquip();
				}
				// A target found in the pack is swapped for its upgraded item by the pack manager.
				itemPackMgr.Ins.replaceHeraldryByQualityUp(ge, ge2);
			}

			if(CB_Obj != null && CB_fun != string.Empty)
			{
				CB_Obj.SendMessage(CB_fun, is_big_success,SendMessageOptions.DontRequireReceiver);
			}

			break;
		// Code 1 only stops the loading indicator.
		case 1:
			break;
		}
	}


	//************************* 发送服务器数据回调 *************************
	//装备
	public static void handle_equip_on(int returnCode, IDictionary d, packItem pack)
	{
		// The static handlers are registered through setCallBack and route each reply to the
		// singleton instance.
		godEquipSys.Ins.do_equip_on(returnCode, d, pack);
	}
	//卸下
	public static void handle_equip_off(int returnCode, IDictionary d, packItem pack)
	{
		godEquipSys.Ins.do_equip_off(returnCode, d, pack);
	}
	//升级装备
	public static void handle_upgrade_godEquip(int returnCode, IDictionary d, packItem pack)
	{
		godEquipSys.Ins.do_upgrade_godEquip(returnCode, d, pack);
	}
	//交换装备
	public static void handle_exchange_godEquip(int returnCode, IDictionary d, packItem pack)
	{
		godEquipSys.Ins.do_exchange_godEquip(returnCode, d, pack);
	}
	//纹章碎片升品
	public static void handle_heraldry_parts_quality_up(int returnCode, IDictionary d, packItem pack)
	{
		godEquipSys.Ins.do_heraldry_parts_quality_up(returnCode, d, pack);
	}
	//收集纹章
	public static void handle_sync_heraldry(int returnCode, IDictionary d, packItem pack)
	{
		godEquipSys.Ins.do_sync_heraldry(returnCode, d, pack);
	}

	//神器分解
	public static void handle_resolve_godEquip(int returnCode, IDictionary d, packItem pack)
	{
		godEquipSys.Ins.do_resolve_godEquip(returnCode, d, pack);
	}

}

/// <summary>
/// Holds the latest melt outcome: whether it was a critical result and the reward content.
/// </summary>
public class resolveResult
{
	public bool is_baoji = false;
	public rewardContent rew = new rewardContent();
}

/// <summary>
/// 纹章类
/// </summary>
public class heraldryBase : itemBase
{
	public int quality = 0;
	public int Lvl = 0;
	public skillData skill;
	public heraldryData refData;
	/// <summary>
	/// Attached parts in attachment order; when this heraldry is current they are copied slot by
	/// slot into list_equips.
	/// </summary>
	public List<godEquipBase> list_equip = new List<godEquipBase>();
	/// <summary>
	/// Merged props of the parts, rebuilt by _reflesh_prop.
	/// </summary>
	public List<roleProp> list_prop = new List<roleProp>();

	public heraldryBase()
	{
	}
	public void initHeraldry()
	{
		// Creates the skill at quality 1 with the player's level and closes it until the heraldry
		// is full. Lvl stays unchanged, unlike the overload below.
		int lvl = dotaClient.Ins.theMe.lvl;
		skill = helpFunction.createSkill(refData.skill_id, 1, lvl);
		skill.isOpen = false;
	}

	public void initHeraldry(int lvl)
	{
		// Stores the given level in Lvl, which on_parts_world_palyer later uses for the skill.
		Lvl = lvl;
		skill = helpFunction.createSkill(refData.skill_id, 1, lvl);
		skill.isOpen = false;
	}

	public godEquipBase get_part_by_pos()
	{
		return null;
	}
	//根据全局配ID获取纹章碎片
	public godEquipBase get_part_by_real_id(int id)
	{
		// Returns the first part with a matching real_id, or null.
		int count = list_equip.Count;

		for(int i = 0; i < count; ++i)
		{
			godEquipBase ge = list_equip[i];
			if(ge.dataRef.real_id == id)
			{
				return ge;
			}
		}

		return null;
	}
	/// <summary>
	/// 装备上纹章碎片
	/// </summary>
	/// <returns>The parts.</returns>
	/// <param name="e">E.</param>
	/// <param name="pos">碎片的位置</param>
	public int on_parts(godEquipBase e, int pos)
	{
		// pos is not read. The part is told its host, removed from the pack and merged into the
		// props; once the count reaches max_wenzhang_count the skill is rebuilt at the heraldry
		// quality.
		list_equip.Add(e);
		e.onEquipOn(this);

		itemPackMgr.Ins.removeGodEquip(e);

		_reflesh_prop();

		//是不是配满了
		if(is_full_parts())
		{
			do_full_parts();
		}
		return 0;
	}

	public void reflash_prop()
	{
		//从新计算纹章属性
		_reflesh_prop();

		//是不是配满了
		if(is_full_parts())
		{
			do_full_parts();
		}
	}

	public int on_parts_world_palyer(godEquipBase e)
	{
		// Variant for another player's heraldry: the part is not removed from the pack and no host
		// is set, and the skill uses this.Lvl instead of theMe's level.
		list_equip.Add(e);
		//计算属性
		_reflesh_prop();
		
		//是不是配满了
		if(is_full_parts())
		{
			int temp = get_heraldry_quality();
			skill = helpFunction.createSkill(refData.skill_id, temp, this.Lvl);
			_reflesh_prop();
		}
		return 0;
	}

	
	public int off_parts(int pos)
	{
		return 0;
	}
	public int off_parts(godEquipBase e)
	{
		// The part goes back to the pack. Below full the skill is only closed, not rebuilt, so it
		// keeps its quality until the next fill.
		list_equip.Remove(e);
		e.onEquipOff();
		itemPackMgr.Ins.addGodEquip(e);

		_reflesh_prop();

		//未配满时关闭技能
		if(! is_full_parts() && skill !=null)
		{
			skill.isOpen = false;
		}
		return 0;
	}

	/// <summary>
	/// 计算当前阶段的最高品质
	/// </summary>
	/// <returns>The quality.</returns>
	public int get_heraldry_quality()
	{
		// Returns the lowest part quality, starting from 6, and 1 when there are no parts.
		// Example: qualities 5, 3, 4, 5 give 3; if every part is above 6 the result is 6.
		int count = list_equip.Count;
		if(count == 0)
		{
			return 1;
		}
		int temp = 6;
		for(int i = 0; i < count; ++i)
		{
			godEquipBase ge = list_equip[i];
			int q = ge.dataRef.quality;
			if(q <= temp)
			{
				temp = q;
			}
		}
		return temp;
	}
	
	/// <summary>
	/// 重新计算神器属性
	/// </summary>
	public void _reflesh_prop()
	{
		list_prop = godEquipSys.Ins.get_god_equips_prop(list_equip);
	}
	/// <summary>
	/// 当纹理满的时候处理
	/// </summary>
	/// <returns>The full parts.</returns>
	public int do_full_parts()
	{
		// The skill is recreated from refData.skill_id with the lowest part quality and the
		// player's current level, then the props are recomputed.
		int lvl = dotaClient.Ins.theMe.lvl;
		int q = get_heraldry_quality();
		skill = helpFunction.createSkill(refData.skill_id, q, lvl);
		_reflesh_prop();
		return 0;
	}
	public bool is_full_parts()
	{
		int count = list_equip.Count;
		// Uses equality, so a count above max_wenzhang_count is not treated as full.
		if(count == godEquipSys.Ins.max_wenzhang_count)
		{
			return true;
		}
		return false;
	}
}
