/*
 * Drives the client side of a search-and-encounter loop: server replies arrive through the static
 * handle_* callbacks, which forward to the singleton's do_* methods. Those methods parse reply
 * dictionaries into an SoEvent, a comboEvent and SoLog entries, then pass the event to MapExplorer
 * to show a fight, an item find or another event. The chosen area lives in playerSel and
 * refNetLast, and the stamina cost reads them in that order. A power fight scales the hero's stats
 * in do_battleStart and restores them from a saved copy in ask_battleOver. curState becomes 1
 * after init, 2 after next, 3 on a win and 4 on a loss.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SoSys
{
	private powerFightCfg theCfg;
	private powerFightUnit fightUnit;
	
	public  int  mapFightTime = 180;// 180秒
	
	public  bool isPowerFight;
	public  int againFightNeed = 10;
	public  int maxComboCount = 5;
	public  int minLvlNeed = 11;
	/// <summary>
	/// Replaced wholesale by createComboEvent on every combo update and null until the first
	/// setComboInfo call with a code above 1; ask_So_escape and do_fight_over expect it to be set.
	/// </summary>
	public  comboEvent thisComboInfo;

	/// <summary>
	/// Area config looked up from the server's map id in do_So_init; parseNetEvent copies it into
	/// playerSel during init.
	/// </summary>
	public  SoAreaDate refNetLast;
	/// <summary>
	/// Area the player picked; it takes priority over refNetLast for the stamina cost.
	/// </summary>
	public  SoAreaDate playerSel;
	public	SoEvent thisEvent;
	public int curState;

	public GameObject QS_PK_OBJ;
	public string QS_Fun = string.Empty;

	/// <summary>
	/// Grows with each found item, meeting, other event, fight and combo payout.
	/// </summary>
	public List<SoLog> list_SoLog = new List<SoLog>();

	private static SoSys _ins = null;

	/// <summary>
	/// Creates the instance on first access and runs intiConfig, so theCfg and fightUnit exist
	/// before any power fight.
	/// </summary>
	public static SoSys Ins {
		get { 
			if (_ins == null) {
				_ins = new SoSys ();
				_ins.intiConfig();
			}
			return _ins;
		}
	}
	/// <summary>
	/// Returns the picked area's stamina, falls back to the server area's stamina, and returns 0
	/// when neither area is set.
	/// </summary>
	public int get_quanli_fight_sta()
	{
		if (playerSel != null)
			return playerSel.sta;
		if (refNetLast != null)
			return refNetLast.sta;
		return 0;
	}
	public void intiConfig()
	{
		theCfg = new powerFightCfg ();
		fightUnit = new powerFightUnit ();
	}
	public void setState(int s)
	{
		curState = s;
	}
	/// <summary>
	/// Only clears the flag and leaves the stats alone, so a later do_last_power_param skips the
	/// restore.
	/// </summary>
	public bool do_normal_fight()
	{
		isPowerFight = false;
		return true;
	}
	/// <summary>
	/// Restores stats only while a power fight is active, then clears the flag so a second call
	/// does nothing.
	/// </summary>
	public  void do_last_power_param()
	{
		if (isPowerFight) {
			undo_full_fight();
			isPowerFight = false;
		}
	}
	/// <summary>
	/// Saves the hero's four current stats into fightUnit, then multiplies the live values by the
	/// config factors. Example: life 1000 with a factor of 2 becomes 2000, and 1000 is kept for
	/// undo_full_fight. fightUnit holds only the latest saved values, so the undo has to run before
	/// the next scaling.
	/// </summary>
	public bool  do_full_fight()
	{
		heroBase hb = dotaClient.Ins.theMe;
		fightUnit.life = hb.prop.life;
		fightUnit.phyDefense = hb.prop.phyDefense;
		fightUnit.magicDefense = hb.prop.magicDefense;
		fightUnit.normalAttack = hb.prop.normalAttack;

		hb.prop.life *= theCfg.lifeModify;
		hb.prop.phyDefense *= theCfg.normaiDefanseModify;
		hb.prop.magicDefense *= theCfg.magicDefanseModify;
		hb.prop.normalAttack *= theCfg.normaiDefanseModify;

		isPowerFight = true;
		
		return true;
	}
	/// <summary>
	/// Copies back the values saved by do_full_fight; isPowerFight is left for the caller to clear.
	/// </summary>
	public bool undo_full_fight()
	{
		heroBase hb = dotaClient.Ins.theMe;
		hb.prop.life = fightUnit.life;
		hb.prop.phyDefense = fightUnit.phyDefense;
		hb.prop.magicDefense = fightUnit.magicDefense;
		hb.prop.normalAttack = fightUnit.normalAttack;
		return true;
	}

	/* so  main */
	public  void setSoEvent(SoEvent so)
	{
		// The previous event is released before the new one replaces it, and doCurSoEvent then
		// dispatches the new event immediately.
		if (thisEvent != null) {
			thisEvent.Release();
		}
		thisEvent = null;
		thisEvent = so;
		Debug.Log("遇见事件："+so.eventType);
		doCurSoEvent();
	}
	public  void setPlayerSel(SoAreaDate area)
	{ 
		// When an earlier pick exists and differs, the combo and event state are cleared and the
		// server is asked to switch. With no earlier pick, a switch is requested only when the id
		// differs from the server area. Picking the same area again sends nothing.
		if (playerSel != null) {
			if(playerSel != area)
			{
				if (thisComboInfo != null)
					thisComboInfo.clear();
				if (thisEvent != null)
					thisEvent.clear();
				ask_So_area_change(area.id);
			}
		} else {
			if(refNetLast != null)
			{
				if(refNetLast.id != area.id)
				{
					ask_So_area_change(area.id);
				}
			}
		}
		playerSel = area;
		// The combo cap follows the picked area and is what UpdateWinCount shows as the maximum.
		maxComboCount = playerSel.combo;
	}

	/* need call after so area change succ */
	public void garbSoEvevt(SoEvent so)
	{
		// Only type-1 events grant rewards here. Both resource kinds go to the hero; cards go to
		// the pack and trigger PACK_UPDATE; any other gettype grants nothing.
		if (so.eventType == 1) {
			heroBase heroData = dotaClient.Ins.theMe;
			if(so.gettype == (int)outputType.OUTPUT_RES_LITTLE_T)
			{
				heroData.do_add_resource_by_id(so.item_id,so.qtt);
			}else if(so.gettype == (int)outputType.OUTPUT_CARD_T)
			{
				itemPackMgr.Ins.addItem(so.item_id,so.qtt);
				gameEventCenter.Broadcast(gameEventCenter.PACK_UPDATE);
			}else if(so.gettype == (int)outputType.OUTPUT_RESOURCE_T)
			{
				heroData.do_add_resource_by_id(so.item_id,so.qtt);
			}
		}
	}

	/// <summary>
	/// Pays out the current combo reward with the same routing as garbSoEvevt, using com.id as the
	/// item id, then records an output log. Does nothing when no combo is set.
	/// </summary>
	public void garbCombo()
	{
		if(thisComboInfo != null)
		{
			comboEvent com = thisComboInfo;
			heroBase heroData = dotaClient.Ins.theMe;
			if(com.gettype == (int)outputType.OUTPUT_RES_LITTLE_T)
			{
				heroData.do_add_resource_by_id(com.id,com.qtt);
			}else if(com.gettype == (int)outputType.OUTPUT_CARD_T)
			{
				itemPackMgr.Ins.addItem(com.id,com.qtt);
				gameEventCenter.Broadcast(gameEventCenter.PACK_UPDATE);
			}else if(com.gettype == (int)outputType.OUTPUT_RESOURCE_T)
			{
				heroData.do_add_resource_by_id(com.id,com.qtt);
			}

			SoLog log  = new SoLog();
			log.logtype = (int)outputLogType.OUPUT;
			log.gain.getType = com.gettype;
			log.gain.item_id = com.id;
			log.gain.count = com.qtt;
			list_SoLog.Add(log);
		}
	}
	/// <summary>
	/// Type 1 with a map ID above 0 opens a monster fight. Type 1 with map ID 0, which
	/// parseNetEvent sets for direct finds, shows the item and grants it at once. Type 2 opens a
	/// fight against the parsed player's team, and type 3 opens the other-event view. thisEvent
	/// must be set.
	/// </summary>
	public void doCurSoEvent()
	{
		if (thisEvent.eventType == 1)  {
			if(thisEvent.theMap.ID >0)
			{
			MapExplorer.Ins.EventFight(thisEvent.list_theMonster,false,null,
			                           thisEvent.item_id,
			                           thisEvent.gettype,
			                           thisEvent.eventReward,-1);
			}else
			{
				MapExplorer.Ins.EventItem(thisEvent.item_id,thisEvent.gettype,thisEvent.eventReward);
				garbSoEvevt(thisEvent);
			}
		}else
		if(thisEvent.eventType == 2)
		{
			MapExplorer.Ins.EventFight(thisEvent.player.list_baby,true,thisEvent.player.player,0,0,null,
			                           thisEvent.player.world_uuid);

		} else if(thisEvent.eventType == 3)
		{
			MapExplorer.Ins.EventOther();
		}else
		{
			Debug.Log("so evnen error");
		}
	}
	/* ask server func*/
	public void ask_init_So()
	{
	}

	public void ask_So_area_change(int areaID)
	{
		gameEventCenter.Broadcast(gameEventCenter.SO_EVENT_CLEAR);
		gameModule.ask_So_area_change (areaID);
	}
	public void ask_so_next(int id)
	{
		gameModule.ask_So_next(id);
	}
	
	public void ask_battleStart(int fightType,int isPower,int isRefight)
	{
		gameModule.ask_So_battleStart (fightType, isPower, isRefight);
	}
	/// <summary>
	/// Power-fight stats are restored before the result is sent, so the reply is handled with
	/// normal stats in place.
	/// </summary>
	public void ask_battleOver(int fightType,int vic)
	{
		do_last_power_param();
		gameModule.ask_So_battleOver (fightType,vic);
	}
	/// <summary>
	/// Resets the streak and refreshes the win counter locally without sending any request;
	/// thisComboInfo must be set.
	/// </summary>
	public void ask_So_escape()
	{
		thisComboInfo.comboCount = 0;
		MapExplorer.Ins.UpdateWinCount (0, maxComboCount);
	}

	/// <summary>
	/// For OUTPUT_RES_LITTLE_T the id selects one currency field: 1 coin, 2 repute, 3 merit, 4
	/// diamand; other ids leave the reward empty. Example: id 3 with qtt 50 gives merit 50. Cards
	/// and resources become a single list entry with count qtt.
	/// </summary>
	private rewardContent builderReward(int type,int id,int qtt)
	{
		rewardContent rd = new rewardContent ();
		if (type == (int)outputType.OUTPUT_RES_LITTLE_T) {   // souce
			if(id == 1)
			{
				rd.coin = qtt;
			}  else if(id == 4)
			{
				rd.diamand = qtt;
			} else if(id == 3)
			{
				rd.merit = qtt;
			}else if(id == 2)
			{
				rd.repute = qtt;
				
			}
		} else if (type == (int)outputType.OUTPUT_CARD_T) { // item
			itemPackObj<itemBase> item = new itemPackObj<itemBase>();
			item.count = qtt;
			item.uuID = id;
			
			itemBase itd = new itemBase();
			itd.itemRef = itemDataDB.Ins.getItem(id);
			item.item_data =itd;
			rd.itemList.Add(item);
		} else if (type == (int)outputType.OUTPUT_RESOURCE_T) {
			itemPackObj<itemResourcesData> item = new itemPackObj<itemResourcesData>();
			item.count = qtt;
			item.uuID = id;
			item.item_data = itemDataDB.Ins.getItemResource(id);
			rd.itemResourceList.Add(item);
		}

		return rd;
	}
	/// <summary>
	/// Turns one server event dictionary into an SoEvent and dispatches it through setSoEvent. et 0
	/// returns with nothing logged. The early returns below drop the event before setSoEvent, so
	/// thisEvent keeps its previous value.
	/// </summary>
	private void parseNetEvent(IDictionary netEvent,int area_id)
	{
		int eventType = Convert.ToInt32(netEvent["et"]);
		if(eventType == 0)
			return;
		
		SoEvent soData = new SoEvent ();
		
		soData.eventType = eventType;
		
		if (eventType == 1) {// ("怪物 物品/资源/部队");
			object reobj =  netEvent["rwd"];
			// An empty reward string drops the event.
			if(reobj.ToString() == string.Empty)
				return;
			
			IDictionary rwdnet =  (IDictionary)reobj;
			
			int type = Convert.ToInt32(rwdnet["type"]);
			int thisId = Convert.ToInt32(rwdnet["id"]);
			int qtt = Convert.ToInt32(rwdnet["qtt"]);
			int map_id = Convert.ToInt32(rwdnet["map_id"]);
			
			soData.eventReward = builderReward(type,thisId,qtt);
			soData.createEvent(eventType,type,thisId,qtt);
			// map_id 0 marks a direct find: it is logged as FOUND, and the map ID 0 makes
			// doCurSoEvent grant the reward without a fight.
			if(map_id == 0)
			{
				SoLog log  = new SoLog();
				log.logtype = (int)outputLogType.FOUND;
				log.gain.getType = type;
				log.gain.item_id = thisId;
				log.gain.count = qtt;
				list_SoLog.Add(log);
				
				SoMapInfo mp1 = new SoMapInfo();
				mp1.ID = 0;
				soData.theMap = mp1;
				
			}else
			{
				SoMapInfo mp = SoAreaDB.Ins.getMonstrMap(map_id);
				if(mp== null)
				{
					Debug.LogError("网络搜索怪物地图错误： " + map_id);
					return;
				}
				soData.theMap = mp;
				
				// Runs after theMap is set and before the log reads the target name and level.
				soData.initShowMonster();

				SoLog log  = new SoLog();
				log.logtype = (int)outputLogType.MEET;
				log.meetInfo.fighttarget = soData.eventType;
				log.meetInfo.Name = soData.getFightTargetName();
				log.meetInfo.Level = soData.getLvl();
				list_SoLog.Add(log);
			}
		}
		if (eventType == 2) { // ("玩家");
			IDictionary rwdnet =  (IDictionary)netEvent["p"];
			int idx = Convert.ToInt32(rwdnet["id"]);
			string nm = Convert.ToString(rwdnet["n"]);
			int lvl = Convert.ToInt32(rwdnet["l"]);
			int roleID = Convert.ToInt32(rwdnet["r"]);
			int rank = Convert.ToInt32(rwdnet["rk"]);
			
			IDictionary equip = (IDictionary)rwdnet["e"];//object
			IDictionary skill = (IDictionary)rwdnet["s"];//object
			
			List<object> ilsBaby = (List<object>)rwdnet["h"];
			
			object hallow = rwdnet["hallow"];
			
			// The default is overwritten at once by the server's q value, which feeds the role-id
			// mapping.
			int doublePush = 2; // 1:single 2:帮派
			doublePush = Convert.ToInt32(rwdnet["q"]);
			
			pkPlayer uiData = new pkPlayer();
			uiData.world_uuid = idx;
			uiData.fightRank = rank;
			
			int roleType = helpFunction.net_id_to_role_id(roleID,doublePush);
			normalRoleBase nrb = helpFunction.createRole(roleType,1,lvl);
			uiData.player = nrb;
			uiData.player.nickName = nm;
			
			
			// Skills and the team are built first, then hallow equipment props are applied to the
			// whole team returned by get_team.
			uiData.player._init_skillList(skill);
			uiData.init_baby(ilsBaby);
			
			List<godEquipBase> list_godequip = helpFunction.param_hallow_form_net_msg(hallow);
			List<normalRoleBase> list_team = uiData.get_team();
			godEquipSys.Ins.apply_godEquip_prop_to_team(list_godequip,list_team);
			SoMapInfo map = null;
			// During init (area_id is a map id) the server area replaces the player's pick;
			// do_So_next passes -1, which keeps the pick. With no area at all, the event is
			// dropped with an error.
			if(area_id != -1)
			{
				playerSel = refNetLast;
			}
		
			if(playerSel == null)
			{
				Debug.LogError("战场配置错误 战场ID:　" + area_id);
				return;
			}
			// The fight map comes from the area's pkMapID, not from the message.
			map = SoAreaDB.Ins.getMonstrMap(playerSel.pkMapID);
			
			soData.theMap = map;
			soData.player = uiData;
			SoLog log  = new SoLog();
			log.logtype = (int)outputLogType.MEET;
			log.meetInfo.fighttarget = soData.eventType;
			log.meetInfo.Name = nm;
			log.meetInfo.Level = lvl;
			list_SoLog.Add(log);
		}
		
		// The content is chosen on the client by randomOtherEvent, and the log copies the chosen
		// event.
		if (eventType == 3) { // ("事件");
			soData.randomOtherEvent();
			SoLog log  = new SoLog();
			log.logtype = (int)outputLogType.OTHER;
			log.other = soData.otherEvent;
			list_SoLog.Add(log);
		}


		setSoEvent (soData);
	}

	private void initNetSoArea(int mapid)
	{
		refNetLast = SoAreaDB.Ins.getMapCfg(mapid);
	}
	/// <summary>
	/// On success with a positive map id, this sets refNetLast, builds the combo with code 4
	/// (rebuilt, no payout), sets state 1, parses the pending event and broadcasts SO_INIT_EVENT.
	/// refNetLast must be set before parseNetEvent copies it into playerSel. A map id of 0 or less
	/// stops after the loading screen closes.
	/// </summary>
	public void do_So_init(int succ,IDictionary netMsg,packItem pack)
	{
		Loading.Ins.StopLoading();
		if (succ == 0) {
			
			IList<object> il = (IList<object>)netMsg["rpt"];
			
			int mapid = Convert.ToInt32(netMsg["id"]);
			
			if(mapid <= 0)
				return;
			
			IDictionary ccb = (IDictionary)netMsg["cb"];
			IDictionary evt = (IDictionary)netMsg["i"];
			
			initNetSoArea(mapid);
			
			setComboInfo(4,ccb);
			
			setState(1);
			
			parseNetEvent(evt,mapid);
			
			
			gameEventCenter.Broadcast(gameEventCenter.SO_INIT_EVENT);
			
		} else {
			
			Debug.LogError("搜索通讯失败...");
			
			switch (succ) {
				//1_没有玩家进入该地图
			case 1:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("QC1",0);
				break;
			}
		}
	}
	public void do_So_area_change(int succ,IDictionary netMsg,packItem pack)
	{
		switch (succ) {
			//1_没有玩家进入该地图
			case 1:
				//窗口
				NoticeMsg.Ins.CallNoticeMsg1Prefab("QC2",0);
				break;
			}
	}
	/// <summary>
	/// Parses the next event with area -1 so the player's pick stays, then charges stamina and sets
	/// state 2. A failure stops the explorer and shows a notice for codes 1 to 3; other codes are
	/// only logged.
	/// </summary>
	public void do_So_next(int succ,IDictionary netMsg,packItem pack)
	{
		if (succ == 0) {
			parseNetEvent(netMsg,-1);
			
			// Stamina is taken after the event is parsed; the player's pick is used, else the
			// server area.
			int reduceSta = get_quanli_fight_sta();
			heroBase heroData = dotaClient.Ins.theMe;
			heroData.do_reduce_resouce_count_by_id(5,reduceSta);
			gameEventCenter.Broadcast(gameEventCenter.SO_NEXT);	
			setState(2);		
		} else {
			
			Debug.LogError("so next 错误 :" + succ);
			MapExplorer.Ins.ErrorStop();
			switch (succ) {
				//1_没有玩家进入该地图
			case 1:
				//窗口
				NoticeMsg.Ins.CallNoticeMsg1Prefab("QC2",0);
				break;
				//2_没有玩家比你等级高
			case 2:
				//窗口
				NoticeMsg.Ins.CallNoticeMsg1Prefab("QC3",0);
				break;
				//3_体力不足
			case 3:
				//窗口
				NoticeMsg.Ins.CallNoticeMsg1Prefab("QC4",0);
				break;
			}
		}
	}
	/// <summary>
	/// Reads the comma-separated request text in pack.P, taking field 1 as isPower and field 2 as
	/// doubleFight. Example: "x,1,0" scales the stats and enters the fight scene. A nonzero
	/// doubleFight skips both and passes the reply code to the registered QS_PK_OBJ method when one
	/// is set.
	/// </summary>
	public void do_battleStart(int succ,IDictionary netMsg,packItem pack)
	{
		Loading.Ins.StopLoading();
		if (succ == 0) {
			string[] fs = pack.P.Split(',');
			int doubleFight = int.Parse(fs[2]);
			int isPower = int.Parse(fs[1]);
			if(doubleFight == 0 && isPower == 1)
			{
				do_full_fight();
			}
			if(doubleFight == 0)
			{
				MapExplorer.Ins.EnterFightScene();
			}else
			{
				if(QS_PK_OBJ != null && QS_Fun != string.Empty)
				{
					QS_PK_OBJ.SendMessage(QS_Fun,succ);
				}
			}
		} else {
			
			switch (succ) {
			case 1:
				//窗口
				NoticeMsg.Ins.CallNoticeMsg1Prefab("QC3",0);
				break;
			case 2:
				//窗口
				NoticeMsg.Ins.CallNoticeMsg1Prefab("QC4",0);
				break;
			case 3:
				//窗口
				NoticeMsg.Ins.CallNoticeMsg1Prefab("QC4",0);
				break;
			}
		}
	}
	public void do_So_escape(int succ,IDictionary netMsg,packItem pack)
	{
	}
	private void buliderSoLog()
	{
		
		SoLog log = thisEvent.copyEventLog();
		if (log != null)
			list_SoLog.Add(log);
	}
	/// <summary>
	/// Logs the fight with the current event's target and reward. For fightType 2, a win grants the
	/// reward and adds one to the streak, and a loss resets the streak to 0. For fightType 1, only
	/// a win grants the reward. State becomes 3 when isVic is 1, otherwise 4.
	/// </summary>
	public void do_fight_over(int fightType,int isVic)
	{
		SoLog log  = new SoLog();
		log.logtype = (int)outputLogType.FIGHT;
		log.result.fighttarget = fightType;
		log.result.fightResult = isVic;
		log.result.Name = thisEvent.getFightTargetName();
		
		log.gain.getType = thisEvent.gettype;
		log.gain.count = thisEvent.qtt;
		log.gain.item_id = thisEvent.item_id;
		
		list_SoLog.Add(log);

		if(fightType == 2)
		{
			if(isVic == 1)
			{
				garbSoEvevt(thisEvent);
				thisComboInfo.comboCount ++;
			}else
			{
				thisComboInfo.comboCount = 0;
			}

		}
		if(fightType == 1)
		{
			if(isVic == 1)
			{
				garbSoEvevt(thisEvent);
			}
		}
		

		if(isVic == 1)
		{
			setState(3);
		}else
		{
			setState(4);
		}
		
	}
	/// <summary>
	/// Builds the battle-over view data: player info, currency rewards, one detail row for the hero
	/// and one per battle hero found by uuid. It then updates the client's player data, notifies
	/// QS_PK_OBJ, records the fight and refreshes the combo.
	/// </summary>
	public void do_battleOver(int succ,IDictionary netMsg,packItem pack)
	{

		if (succ == 0) {

			js_map_over mapData;
			
			mapData = new js_map_over();
			mapData.r = succ;
			
			js_game_user_login_data player;
			player = new js_game_user_login_data();
			js_map_gain gain;
			gain = new js_map_gain();
			gain.initList();
			
			IDictionary ilres = (IDictionary)netMsg["result"];
			IDictionary reward = (IDictionary)netMsg["reward"];
			
			IDictionary ils = (IDictionary)ilres["info"];
			int cmbCount = Convert.ToInt32(ilres["cbs"]);
			object cmbInfo = ilres["cb"];
			
			helpFunction.initPlyerInfo(ref player,ils);
			
			int thisExp = Convert.ToInt32(ils["expAdded"]);
			
			gain.coin = Convert.ToInt32(reward["coin"]);
			gain.merit = Convert.ToInt32(reward["merit"]);
			gain.star = Convert.ToInt32(reward["star"]);
			gain.repute = Convert.ToInt32(reward["repute"]);
			
			
			List<js_map_over_role_detail> ilsdetail = new List<js_map_over_role_detail>();
			js_map_over_role_detail jm_rd;
			jm_rd = new js_map_over_role_detail();
			// Read before update_me_net_data below, so lvFrom is the level before this battle and
			// lvTo is the server's new level.
			jm_rd.lvFrom = dotaClient.Ins.theMe.lvl;
			jm_rd.lvTo = int.Parse(player.level);
			jm_rd.isMe = true;
			jm_rd.roleData = dotaClient.Ins.theMe;
			jm_rd.exp = int.Parse(player.exp);
			jm_rd.thisExp = thisExp;
			ilsdetail.Add(jm_rd);
			
			
			object ilsmx = ilres["hero"];
			IList<object> il = ilsmx as IList<object>;
			
			int ilCnt = il.Count;
			for (int i = 0; i < ilCnt; i++) {
				IDictionary ils2 = (IDictionary)il[i];
				// id;level;exp;expAdded
				int heroId = Convert.ToInt32(ils2["id"]);
				int level = Convert.ToInt32(ils2["level"]);
				int exp = Convert.ToInt32(ils2["exp"]);
				int thatExp = Convert.ToInt32(ils2["expAdded"]);
				string uuid = Convert.ToString(ils2["uuid"]);
				
				
				
				normalRoleBase baby = babyPackMgr.Ins.findFightBaby(uuid);
				if(baby == null)
				{
					Debug.LogError("该宝宝未参加战斗id：  "+heroId);
					continue;
				}
				js_map_over_role_detail obBaby;
				obBaby = new js_map_over_role_detail();
				obBaby.exp = exp;
				// A hero that is not found is only logged and gets no entry.
				obBaby.lvFrom = baby.lvl;
				obBaby.lvTo = level;
				obBaby.roleData = baby;
				obBaby.thisExp = thatExp;
				
				ilsdetail.Add(obBaby);
				
			}
			
			gain.battleHeroList = ilsdetail;
			mapData.data.gain = gain;
			mapData.data.player = player;
			
			dotaClient.Ins.update_me_net_data(player);
			dotaClient.Ins.theMe.handle_mission_vic(ref gain);
			
			if(QS_PK_OBJ != null && QS_Fun != string.Empty)
			{
				QS_PK_OBJ.SendMessage(QS_Fun,mapData);
			}

			string[] fs = pack.P.Split(',');
			int isVic = int.Parse(fs[1]);
			int ftt = int.Parse(fs[0]);
			// Field 0 of pack.P is the fight type and field 1 the victory flag. do_fight_over runs
			// first, so its streak change lands on the old combo object, which setComboInfo then
			// replaces with the server's count.
			do_fight_over(ftt,isVic);
			setComboInfo(cmbCount,cmbInfo);

		} else {
			Debug.LogError("搜索战斗汇报失败");
			//窗口
			NoticeMsg.Ins.CallNoticeMsg1Prefab("QC6",0);
		}
	}

	/// <summary>
	/// Codes 0 and 1 leave the combo untouched. Code 2 broadcasts SO_COMBO_GET and pays out the
	/// current combo before it is replaced. Any other code (init passes 4) only rebuilds it.
	/// MapExplorer's counters, icon and quality are refreshed only when it exists.
	/// </summary>
	public void setComboInfo(int cbs, object info)
	{
		if (cbs == 0 || cbs == 1)
			return;
		if(cbs == 2){
			gameEventCenter.Broadcast(gameEventCenter.SO_COMBO_GET);
			garbCombo();

		}
		
		
		IDictionary ccb = (IDictionary)info;
		
		createComboEvent(ccb);
		
		if (MapExplorer.Ins != null) {
			MapExplorer.Ins.UpdateWinCount(thisComboInfo.comboCount,maxComboCount);
			
			MapExplorer.Ins.SetAwardCountFight(thisComboInfo.qtt);
		}
		
		
		string atlString = string.Empty;
		string icon_name = string.Empty;
		int quality = 1;
		// Every gettype other than a card, including OUTPUT_RES_LITTLE_T, is looked up in the
		// resource table.
		if (thisComboInfo.gettype == (int)outputType.OUTPUT_CARD_T) {// item
			itemData itd = itemDataDB.Ins.getItem(thisComboInfo.id);
			atlString = itd.icon_atlas;
			icon_name = itd.icon_spriteName;
			quality = itd.quality;
		} else { // resource	
			itemResourcesData itrd = itemDataDB.Ins.getItemResource(thisComboInfo.id);
			atlString = itrd.icon_atlas;
			icon_name = itrd.icon_spriteName;
			quality = itrd.quality;
		}

		if (MapExplorer.Ins != null) {
			MapExplorer.Ins.SetAwardIconFight(atlString,icon_name);
			
			MapExplorer.Ins.SetAwardQualityFight(quality);
		}
	}

	/// <summary>
	/// Builds a fresh comboEvent from the type, id, qtt and t entries, with t becoming the streak
	/// count.
	/// </summary>
	private void createComboEvent(IDictionary ccb)
	{
		int te = Convert.ToInt32(ccb["type"]);
		int id = Convert.ToInt32(ccb["id"]);
		int qtt = Convert.ToInt32(ccb["qtt"]);
		int count = Convert.ToInt32(ccb["t"]);
		thisComboInfo = new comboEvent();
		thisComboInfo.gettype = te;
		thisComboInfo.id = id;
		thisComboInfo.qtt = qtt;
		thisComboInfo.comboCount = count;
	}

	//------cb
	
	
	public static void handle_so_init(int returnCode,IDictionary d,packItem pack)
	{
		// Network callbacks: each forwards to the singleton, which is created on first use.
		Ins.do_So_init(returnCode,d,pack);
	}
	
	public static void handle_So_area_change(int returnCode,IDictionary d,packItem pack)
	{
		Ins.do_So_area_change(returnCode,d,pack);
	}
	
	public static void handle_so_next(int returnCode,IDictionary d,packItem pack)
	{
		Ins.do_So_next(returnCode,d,pack);
	}

	public static void handle_battleStart(int returnCode,IDictionary d,packItem pack)
	{
		Ins.do_battleStart(returnCode,d,pack);
	}
	public static void handle_battleOver(int returnCode,IDictionary d,packItem pack)
	{
		Ins.do_battleOver(returnCode,d,pack);
	}

	public static void handle_So_escape(int returnCode,IDictionary d,packItem pack)
	{
		Ins.do_So_escape(returnCode,d,pack);
	}
}
