/*
 * Runs client-side equipment logic from one lazily created singleton: it builds NormalEquipBase
 * items from config rows and server dictionaries, filters and sorts pack items for a slot and job,
 * answers star-rule and level-cost lookups, and sends upgrade and equip requests. Request methods
 * start the loading overlay and the handleX callbacks stop it; on success a callback applies the
 * server's confirmation to the matching item on the player or a partner, rebuilds its stats and
 * refreshes the role and panels, and on failure it shows a notice chosen by the return code. The
 * static DoX methods forward these callbacks to the singleton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;


/// <summary>
/// Values from 1 follow in order, mainhand 1 through trousers 8; OneType_Equip compares slot
/// numbers against these integers.
/// </summary>
public enum EquipType
{
	none = 0,
	mainhand = 1,//主手
	offhand,//副手
	doublehandwepon,//双手
	onehandweapon,//单手
	helmet,//头部
	gloves,//手套
	armour,//铠甲
	trousers,//裤子
}

public class NormalEquipSys : gameModulebase
{
	/// <summary>
	/// Created on first access to Ins; nothing here clears it.
	/// </summary>
	private static NormalEquipSys _Ins;
    
	public int MaxNumEquip = 6;//最拖装备个数
    
	public string Up_LvlCoin;
    /// <summary>
    /// Coin cost keyed by the level being upgraded from; GetUplvlCoin reads it.
    /// </summary>
    public Dictionary<int, int> LvlCoin = new Dictionary<int, int>();

	public NormalEquipSys() { }

	public static NormalEquipSys Ins
	{
		get
		{
			if (_Ins == null)
			{
				_Ins = new NormalEquipSys();
			}
			return _Ins;
		}
	}
	/// <summary>
	/// 返回所有的NormalEquip
	/// </summary>
	/// <returns></returns>
	public List<NormalEquipBase> All_NormalEquip()
	{
		// Collects pack entries tagged as normal equipment in pack order, casting each with as.
		List<NormalEquipBase> Resultlst = new List<NormalEquipBase>();
		for (int i = 0; i < itemPackMgr.Ins.list_items.Count; i++)
		{
			itemPackObj<itemBase> temp=itemPackMgr.Ins.list_items[i];
			if (temp.item_data.pack_type == item_type.it_normalEquip)
			{
				NormalEquipBase normalEquip = temp.item_data as NormalEquipBase;
				Resultlst.Add(normalEquip);
			}
		}
		return Resultlst;
	}

	/// <summary>
	//_Pos 位置 0-11
	//_jobtype  0-5
	/// </summary>
    public List<NormalEquipBase> OneType_Equip(int _Pos, int _jobtype)
	{
		List<NormalEquipBase> Resultlst = new List<NormalEquipBase>();

		for (int i = 0; i < itemPackMgr.Ins.list_items.Count; i++)
		{
			itemPackObj<itemBase> temp = itemPackMgr.Ins.list_items[i];
			if (temp.item_data.pack_type == item_type.it_normalEquip)
			{
                NormalEquipBase normalEquip = temp.item_data as NormalEquipBase;
                // Slots 1 and 2 both accept one- and two-handed weapons; slot 1 also accepts
                // mainhand and slot 2 offhand.
                if (_Pos == 1)//单手武器是特殊的
                {
                    if (normalEquip.EquipType == EquipType.onehandweapon || normalEquip.EquipType == EquipType.doublehandwepon || normalEquip.EquipType == EquipType.mainhand)//单手、双手、主手
                    {
                        // Adds the item once when any of its job ids equals _jobtype; the break
                        // keeps a repeated job id from adding it twice.
                        for (int j = 0; j < normalEquip.JobTypes.Count; j++)
                        {
                            if (normalEquip.JobTypes[j] == _jobtype)
                            {
                                Resultlst.Add(normalEquip);
                                break;
                            }
                        }
                    }
                }
                else if (_Pos == 2)//单手武器是特殊的
                {
                    if (normalEquip.EquipType == EquipType.onehandweapon || normalEquip.EquipType == EquipType.doublehandwepon || normalEquip.EquipType == EquipType.offhand)
                    {
                        for (int j = 0; j < normalEquip.JobTypes.Count; j++)
                        {
                            if (normalEquip.JobTypes[j] == _jobtype)
                            {
                                Resultlst.Add(normalEquip);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Other slots match by the enum's integer value, so _Pos 5 selects helmet.
                    if ((int)normalEquip.EquipType == _Pos)
                    {
                        for (int j = 0; j < normalEquip.JobTypes.Count; j++)
                        {
                            if (normalEquip.JobTypes[j] == _jobtype)
                            {
                                Resultlst.Add(normalEquip);
                                break;
                            }
                        }
                    }            
                }
			}
		}
		// Puts the best items first, as ordered by ListSort.
		Resultlst.Sort(ListSort);
		return Resultlst;
	}

	/// <summary>
	/// Descending order by quality, then lvl, then Star: returns 1 when left is lower on the first
	/// differing key, -1 when higher, and 0 only when all three match. Quality 3 at lvl 10 sorts
	/// before quality 3 at lvl 8.
	/// </summary>
	private int ListSort(NormalEquipBase left, NormalEquipBase right)
	{
		int nResult = -1;
		//装备的品质比较，大的装备优先显示
		if (left.quality < right.quality)
		{
			nResult = 1;
			return nResult;
		}
		else if (left.quality == right.quality)
		{
			//比较等级，高级的优先显示
			if (left.lvl < right.lvl)
			{
				nResult = 1;
				return nResult;
			}
			else if (left.lvl == right.lvl)
			{
				if (left.Star < right.Star)//星级
				{
					nResult = 1;
					return nResult;
				}
				else if (left.Star == right.Star)
				{
					nResult = 0;
					return nResult;
				}
			}
		}
		return nResult;
	}

	//初始化NormalEquip
	public void init_net_msg_NormalEquip(object _msg)
	{
		// _msg must be a list of dictionaries; each becomes an item through CreateNormalEquip_Net
		// and is added to the pack in list order.
		IList ls_equip_sys = _msg as IList;
		int count = ls_equip_sys.Count;

		for (int i = 0; i < count; i++)
		{
			IDictionary d = ls_equip_sys[i] as IDictionary;
			NormalEquipBase NormalE = CreateNormalEquip_Net(d);
			itemPackMgr.Ins.AddNormalEquip(NormalE);
		}
	}

	/// <summary>
	/// 加载伙伴自身带有的装备
	/// </summary>
	/// <param name="_msg"></param>
	public void init_net_msg_babyEquip(object _msg)
	{
		List<NormalEquipBase> removeList = new List<NormalEquipBase>();
		IList ls_equip_sys = _msg as IList;
		int count = ls_equip_sys.Count;
		
		for (int i = 0; i < count; i++)
		{
			IDictionary baby = ls_equip_sys[i] as IDictionary;
			// Each entry names a role by real id; the local player is checked first, then partners
			// in list_baby_SB, and an id matching neither skips the entry.
			int babyRealID= System.Convert.ToInt32(baby["id"]);
			normalRoleBase Role = null;

			if (dotaClient.Ins.theMe != null&&babyRealID ==dotaClient.Ins.theMe.get_real_id())
			{
				Role =dotaClient.Ins.theMe;
			}
			else
			{
				for (int j = 0; j < babyPackMgr.Ins.list_baby_SB.Count;j++)
			    {
					if (babyPackMgr.Ins.list_baby_SB[j].get_real_id() == babyRealID)
					{
						Role = babyPackMgr.Ins.list_baby_SB[j];
						break;
					}
			    }
			}

		    if (Role != null)
		    {
		        var row = baby["row"]; // 列表
		        if (row != null)
		        {
		            IList childList = row as IList;
		            var cd_count = childList.Count; // cd数量
		            for (int k = 0; k < cd_count; k++)
		            {
		                IDictionary d = childList[k] as IDictionary;
		                // Server positions are 1-based while NormalEquipList is 0-based, so pos 1
		                // goes to index 0; the item comes from the pack by uuid and is marked worn
		                // at pos.
		                int pos = System.Convert.ToInt32(d["pos"]);// 装备位置
		                string uuid = System.Convert.ToString(d["uuid"]); // id
		                NormalEquipBase tmp = itemPackMgr.Ins.find_normalEquip_by_id(uuid);
						Role.NormalEquipList[pos - 1] = tmp;
						tmp.OnEquip(pos);
						removeList.Add(tmp);
		            }
		        }
		    }
		}
		// Pack removal waits until every role has been processed, then takes each worn item out of
		// the bag list.
		for (int i = 0; i < removeList.Count; i++)
		{
			itemPackMgr.Ins.removeNormalEquip(removeList[i]);
		} 
	}

	/// <summary>
	/// 转换数据结构
	/// </summary>
	/// <param name="_NormalESys"></param>
	/// <returns></returns>
	public NormalEquipBase CreateNormalEquip_Net(IDictionary _NormalESys)
	{
		// Expects id, uuid, pos, star and level keys; the id selects the config row from equipDB.
		int id = System.Convert.ToInt32(_NormalESys["id"]);
		NormalEquipDate EDate = equipDB.Ins.GetNormalEquipDate(id);

		string uuid = System.Convert.ToString(_NormalESys["uuid"]);
		int pos = System.Convert.ToInt32(_NormalESys["pos"]);
		int star = System.Convert.ToInt32(_NormalESys["star"]);
		int lvl = System.Convert.ToInt32(_NormalESys["level"]);

		NormalEquipBase NormalE = CreateNormalEquip(EDate, uuid, pos, star, lvl);
		return NormalE;
	}

	public NormalEquipBase CreateNormalEquip(NormalEquipDate _NEdate,string _Uuid,int _Pos,int _Star,int _Lvl)
	{
		// The constructor copies job list, type and quality; pack fields, identity and progress
		// follow, and SetPropety runs last because it reads lvl and Star.
		NormalEquipBase NormalE = new NormalEquipBase(_NEdate);
		NormalE.itemRef = _NEdate;
		NormalE.pack_type = item_type.it_normalEquip;
		NormalE.uuid = _Uuid;
		NormalE.EquipPosition = _Pos;
		NormalE.Star = _Star;
		NormalE.lvl = _Lvl;
		NormalE.SetPropety();
		return NormalE;
	}
    
    public int GetUplvlCoin(int _lvl)
    {
        // Levels without an entry cost 0.
        if (LvlCoin.ContainsKey(_lvl))
        {
            return LvlCoin[_lvl];
        }
        return 0;
    }

	/// <summary>
	/// True only when both the current (quality, star) rule and its successor exist; either one
	/// missing logs an error and gives false.
	/// </summary>
	public bool IsGetNextUpRule(int _quality,int _star)
	{
		NormalEquipUpStar neupCfg = qualityUpRuleCfg.Ins.getNormalEquipCfg(_quality, _star);
		if (neupCfg == null)
		{
			Debug.LogError("当前星级无配置");
			return false;
		}
		NormalEquipUpStar neupCfg2 = neupCfg.get_next_cfg_for_normalequip();
		if (neupCfg2 == null)
		{
			Debug.LogError("下级星级无配置");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Unlike the other two rule lookups, a missing rule here returns null without logging.
	/// </summary>
	public NormalEquipUpStar GetNowRule(int _quality, int _star)
	{
		NormalEquipUpStar neupCfg = qualityUpRuleCfg.Ins.getNormalEquipCfg(_quality, _star);
		if (neupCfg == null)
		{
		    return null;
		}
		return neupCfg;
	}

	/// <summary>
	/// Returns the rule after the current one, or null with a logged error when either rule is
	/// missing.
	/// </summary>
	public NormalEquipUpStar GetNextRule(int _quality, int _star)
	{
		NormalEquipUpStar neupCfg = qualityUpRuleCfg.Ins.getNormalEquipCfg(_quality, _star);
		if (neupCfg == null)
		{
			Debug.LogError("当前星级无配置");
			return null;	
		}
		NormalEquipUpStar neupCfg2 = neupCfg.get_next_cfg_for_normalequip();
		if (neupCfg2 == null)
		{
			Debug.LogError("下级星级无配置");
			return null;
		}
		return neupCfg2;
	}

    #region 请求

	//升级装备
	public void Up_Normal_Equip_Lvl(string equipinfo)
	{
		// Each request shows the loading overlay before sending; the handle methods below stop it
		// when the reply arrives.
		Loading.Ins.StartLoading();
		gameModule.ask_normal_equip_Up_Lvl(equipinfo);
	}


	public void Up_Normal_Equip_Star(string equipinfo)
	{
		Loading.Ins.StartLoading();
		gameModule.ask_normale_equip_Up_Star(equipinfo);
	}

	public void Normal_Equip_Up(string equipInfo)
	{
		Loading.Ins.StartLoading();
		gameModule.ask_normale_equip_Up(equipInfo);
	}

	public void Normal_Equip_Down(string equipInfo)
	{   
		Loading.Ins.StartLoading();
		gameModule.ask_normale_equip_Down(equipInfo);
	}

	public void Normal_Equip_Lvl_ToTop(string equipinfo)
	{
		Loading.Ins.StartLoading();
		gameModule.ask_normale_equip_lvl_To_Top(equipinfo);
	}
	#endregion


	#region 回调

	/// <summary>
	/// succ 0 means success; codes 1 to 4 each show a notice, and any other code only stops
	/// loading.
	/// </summary>
	public void handleEquipUpLvl(int succ, IDictionary netMsg, packItem pack)
	{
		Loading.Ins.StopLoading();
		if (succ == 0)
		{
			
			//返回升级装备的信息
			int realid = System.Convert.ToInt32(netMsg["realid"]);
			int pos = System.Convert.ToInt32(netMsg["pos"]);
			string uuid = System.Convert.ToString(netMsg["uuid"]);
            // The reply carries owner real id, slot and uuid but not the new level, so the level
            // is raised here by one.
            if (realid == dotaClient.Ins.theMe.get_real_id())
			{
			    for (int i = 0; i < dotaClient.Ins.theMe.NormalEquipList.Count; i++)
			    {
			        if (dotaClient.Ins.theMe.NormalEquipList[i] != null)
			        {
			            if (dotaClient.Ins.theMe.NormalEquipList[i].uuid == uuid)
			            {
			                dotaClient.Ins.theMe.NormalEquipList[i].lvl++;
			                // Stats are rebuilt before refreshData so the role reads the new
			                // values.
			                dotaClient.Ins.theMe.NormalEquipList[i].SetPropety();
			                dotaClient.Ins.theMe.refreshData(godEquipSys.Ins.list_equips);
			                // A slot mismatch is only logged; the local position is left as it
			                // was.
			                if (pos != dotaClient.Ins.theMe.NormalEquipList[i].EquipPosition)
			                {
			                    Debug.LogError("位置与服务器不同步");
			                }
			                break;
			            }
			        }
			    }
			}
            //更改伙伴身上装备
			for (int i = 0; i < babyPackMgr.Ins.list_baby_SB.Count;i++ )
			{
                //判断伙伴
			    if (babyPackMgr.Ins.list_baby_SB[i].get_real_id() == realid)
			    {
			        // Partners are searched even after the player matched, but only a partner with
			        // the same real id is touched, and the outer break stops at the first one.
			        for (int j = 0; j < babyPackMgr.Ins.list_baby_SB[i].NormalEquipList.Count; j++)
			        {
			            if (babyPackMgr.Ins.list_baby_SB[i].NormalEquipList[j] != null)
			            {
			                if (babyPackMgr.Ins.list_baby_SB[i].NormalEquipList[j].uuid == uuid)
			                {
			                    babyPackMgr.Ins.list_baby_SB[i].NormalEquipList[j].lvl++;
			                    babyPackMgr.Ins.list_baby_SB[i].NormalEquipList[j].SetPropety();
			                    babyPackMgr.Ins.list_baby_SB[i].refreshData(godEquipSys.Ins.list_equips);
			                    if (pos != babyPackMgr.Ins.list_baby_SB[i].NormalEquipList[j].EquipPosition)
			                    {
			                        Debug.LogError("位置与服务器不同步");
			                    }
			                    break;
			                }
			            }
			        }
			        break;
			    }
			}
			// Panels refresh whether or not any role matched the reply.
			Panel_Equipment.Ins.Refresh();
			Panel_Equipment.Ins.ShowPropertyChange();
		}
		else if (succ == 1)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NEEmpty, 0);
		}
		else if (succ == 2)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NENoOn, 0);
		}
		else if (succ == 3)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NENoLvlUp, 0);
		}
		else if (succ == 4)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NENoGold, 0);
		}
	}

	public void handleEquipUpStar(int succ, IDictionary netMsg, packItem pack)
	{
		// Same flow as handleEquipUpLvl but raises Star, with its own notice strings for codes 3
		// and 4.
		Loading.Ins.StopLoading();
		if (succ == 0)
		{
		    //返回升级装备的信息
		    int realid = System.Convert.ToInt32(netMsg["realid"]);
		    int pos = System.Convert.ToInt32(netMsg["pos"]);
		    string uuid = System.Convert.ToString(netMsg["uuid"]);
		    if (realid == dotaClient.Ins.theMe.get_real_id())
		    {
		        for (int i = 0; i < dotaClient.Ins.theMe.NormalEquipList.Count; i++)
		        {
		            if (dotaClient.Ins.theMe.NormalEquipList[i] != null)
		            {
		                if (dotaClient.Ins.theMe.NormalEquipList[i].uuid == uuid)
		                {
		                    // SetPropety after the increment picks up the new star's modifier
		                    // through StarMofy.
		                    dotaClient.Ins.theMe.NormalEquipList[i].Star++;
		                    dotaClient.Ins.theMe.NormalEquipList[i].SetPropety();
		                    dotaClient.Ins.theMe.refreshData(godEquipSys.Ins.list_equips);
		                    if (pos != dotaClient.Ins.theMe.NormalEquipList[i].EquipPosition)
		                    {
		                        Debug.LogError("位置与服务器不同步");
		                    }
		                    break;
		                }
		            }
		        }
		    }
		    //更改伙伴身上装备
		    for (int i = 0; i < babyPackMgr.Ins.list_baby_SB.Count; i++)
		    {
		        //判断伙伴
		        if (babyPackMgr.Ins.list_baby_SB[i].get_real_id() == realid)
		        {
		            for (int j = 0; j < babyPackMgr.Ins.list_baby_SB[i].NormalEquipList.Count; j++)
		            {
		                if (babyPackMgr.Ins.list_baby_SB[i].NormalEquipList[j] != null)
		                {
		                    if (babyPackMgr.Ins.list_baby_SB[i].NormalEquipList[j].uuid == uuid)
		                    {
		                        babyPackMgr.Ins.list_baby_SB[i].NormalEquipList[j].Star++;
		                        babyPackMgr.Ins.list_baby_SB[i].NormalEquipList[j].SetPropety();
		                        babyPackMgr.Ins.list_baby_SB[i].refreshData(godEquipSys.Ins.list_equips);
		                        if (pos != babyPackMgr.Ins.list_baby_SB[i].NormalEquipList[j].EquipPosition)
		                        {
		                            Debug.LogError("位置与服务器不同步");
		                        }
		                        break;
		                    }
		                }
		            }
		            break;
		        }
		    }
            // Unlike the level-up reply, the hero info panel is also updated, and UpStarSuccess
            // runs before the panel refresh.
            lgHeroMag.Ins.obj_HeroPlanLeft.GetComponent<theMeInfo>().updateInfo();
			Panel_Equipment.Ins.UpStarSuccess();
			Panel_Equipment.Ins.Refresh();
			Panel_Equipment.Ins.ShowPropertyChange();
		}
		else if (succ == 1)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NEEmpty, 0);
		}
		else if (succ == 2)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NENoOn, 0);
		}
		else if (succ == 3)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NEtopStar, 0);
		}
		else if (succ == 4)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NENoMaterial, 0);
		}
	}

	public void handleEquipUp(int succ, IDictionary netMsg, packItem pack)
	{ 
		// On success no item is changed here; only the hero info and equipment panels are
		// refreshed.
		Loading.Ins.StopLoading();
		if (succ == 0)
		{
			lgHeroMag.Ins.obj_HeroPlanLeft.GetComponent<theMeInfo>().updateInfo();
            Panel_Equipment.Ins.ShowPropertyChange();
            Panel_Equipment.Ins.Refresh();
		}
		else if (succ == 1)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NEEmpty, 0);
		}
		else if (succ == 2)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NEhaveOn, 0);
		}
		else if (succ == 3)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NEErrorJob, 0);
		}
		else if (succ == 4)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NEErrorPosition, 0);
		}
	}

	public void handleEquipDown(int succ, IDictionary netMsg, packItem pack)
	{
		// Same handling as handleEquipUp, including the same notice for each failure code.
		Loading.Ins.StopLoading();
		if (succ == 0)
		{
            lgHeroMag.Ins.obj_HeroPlanLeft.GetComponent<theMeInfo>().updateInfo();
			Panel_Equipment.Ins.ShowPropertyChange();
			Panel_Equipment.Ins.Refresh();
		}
		else if (succ == 1)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NEEmpty, 0);
		}
		else if (succ == 2)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NEhaveOn, 0);
		}
		else if (succ == 3)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NEErrorJob, 0);
		}
		else if (succ == 4)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NEErrorPosition, 0);
		}
	}

	public void handleSellEquip(int succ, IDictionary netMsg, packItem pack)
	{
		Loading.Ins.StopLoading();
		if (succ == 0)
		{
			// The uuid comes from the sent packet's P field, not the reply; that item is found in
			// the pack and removed.
			string uuid = pack.P;
			NormalEquipBase normaleqipui = itemPackMgr.Ins.find_normalEquip_by_id(uuid);
			int price = normaleqipui.GetSellPrice();
		
			itemPackMgr.Ins.removeNormalEquip(normaleqipui);
		}
		else if (succ == 1)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NEEmpty, 0);
		}
		else if (succ == 2)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NEhaveOn, 0);
		}
	}

	public void handleLvlTotop(int succ, IDictionary netMsg, packItem pack)
	{
		Loading.Ins.StopLoading();
		if (succ == 0)
		{
			//返回升级装备的信息
			int realid = System.Convert.ToInt32(netMsg["realid"]);
			// change holds uuid and lv pairs; each listed item's level is set to lv rather than
			// incremented, so one reply can move several items.
			IList list = netMsg["change"] as IList;
			if (realid == dotaClient.Ins.theMe.get_real_id())
			{
				for (int i = 0; i < dotaClient.Ins.theMe.NormalEquipList.Count; i++)
				{
					// For each slot every change entry is scanned; the first uuid match sets the
					// level and ends that scan, and refreshData runs once per matched item.
					for (int j = 0; j < list.Count; j++)
					{
						IDictionary dic = list[j] as IDictionary;
						string uuid = System.Convert.ToString(dic["uuid"]);
						int lv = System.Convert.ToInt32(dic["lv"]);
                        if (dotaClient.Ins.theMe.NormalEquipList[i] != null)
						{
                            if (dotaClient.Ins.theMe.NormalEquipList[i].uuid == uuid)
							{
                                dotaClient.Ins.theMe.NormalEquipList[i].lvl = lv;
                                dotaClient.Ins.theMe.NormalEquipList[i].SetPropety();
                                dotaClient.Ins.theMe.refreshData(godEquipSys.Ins.list_equips);
								break;
							}

						}
					}
				}
			}
			//更改伙伴装备
			for (int i = 0; i < babyPackMgr.Ins.list_baby_SB.Count; i++)
			{
				//判断伙伴
				if (babyPackMgr.Ins.list_baby_SB[i].get_real_id() == realid)
				{
					for (int j = 0; j < babyPackMgr.Ins.list_baby_SB[i].NormalEquipList.Count; j++)
					{
						for (int k = 0; k < list.Count; k++)
						{
							IDictionary dic = list[k] as IDictionary;
							string uuid = System.Convert.ToString(dic["uuid"]);
							int lv = System.Convert.ToInt32(dic["lv"]);
							
                            if (babyPackMgr.Ins.list_baby_SB[i].NormalEquipList[j] != null && babyPackMgr.Ins.list_baby_SB[i].NormalEquipList[j].uuid == uuid)
                            {
                                babyPackMgr.Ins.list_baby_SB[i].NormalEquipList[j].lvl = lv;
                                babyPackMgr.Ins.list_baby_SB[i].NormalEquipList[j].SetPropety();
                                babyPackMgr.Ins.list_baby_SB[i].refreshData(godEquipSys.Ins.list_equips);
                                break;
                            }
						}						
					}
					break;
				}
			}
			lgHeroMag.Ins.obj_HeroPlanLeft.GetComponent<theMeInfo>().updateInfo();
			Panel_Equipment.Ins.Refresh();
			Panel_Equipment.Ins.ShowPropertyChange();
		}
		else if (succ == 1)
		{
			// This reply has its own notice strings for codes 1 and 2; other codes only stop
			// loading.
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NEOneError, 0);
		}
		else if (succ == 2)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NENoNEOneTop, 0);
		}
	}
	#endregion

	/// <summary>
	/// Static entry points with the (code, message, packet) signature, each forwarding to the
	/// singleton's matching handler.
	/// </summary>
	static public void DoEquipUpLvl(int returnCode, IDictionary d, packItem pack)
	{
		Ins.handleEquipUpLvl(returnCode, d, pack);
	} 

	static public void DoEquipUpStar(int returnCode, IDictionary d, packItem pack)
	{
		Ins.handleEquipUpStar(returnCode, d, pack);
	}

	static public void DoEquipUp(int returnCode, IDictionary d, packItem pack)
	{
		Ins.handleEquipUp(returnCode, d, pack);
	}

	static public void DoEquipDown(int returnCode, IDictionary d, packItem pack)
	{
		Ins.handleEquipDown(returnCode, d, pack);
	}
    
	static public void DoSellEquip(int returnCode, IDictionary d, packItem pack)
	{
		Ins.handleSellEquip(returnCode, d, pack);
	}

	static public void DoLvlTotop(int returnCode, IDictionary d, packItem pack)
	{
		Ins.handleLvlTotop(returnCode, d, pack);
	}
}
