/*
 * Static handlers for game-server responses. The handlers taking (str, returnID, error) first
 * check the transport result against net_msg_id_define, then deserialize the body with MiniJSON
 * and branch on its "r" code read as text; the handlers taking (returnCode, d, pack) receive an
 * already decoded payload. On success they write player data into dotaClient.Ins (player_id,
 * theMe, equipment, skills), move dotaClient.Ins.mainState to the next state and report the role
 * to yj_sdk; on failure they log or show a NoticeMsg key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class handleNatMsg_game
{
	public handleNatMsg_game ()
	{
	}
	/** 
     * 玩家进入游戏服务器
     * **/
	public static void handle_me_enter_gameserver (string str, int returnID, string error)
	{
		//json解析
		Loading.Ins.StopLoading ();
		Debug.Log ("handle_me_enter_gameserver   " + str);
		// Loading is stopped before this status check, so it ends for timeouts and HTTP errors as
		// well as for decoded replies.
		if (returnID == net_msg_id_define.NM_OK) {
			IDictionary jd = (IDictionary)MiniJSON.Json.Deserialize (str);
			//省略异常处理
			string r = jd ["r"].ToString ();

			// r "0" carries the player record in d; "1" carries only player_id and goes straight
			// to selAvatar; "9006" passes d's text directly to CallNoticeMsg1Prefab.
			if (r == "0") {
				IDictionary info = (IDictionary)jd ["d"];
				//做网络返回消息的过滤，和标记处理结果
				string player_id = info ["player_id"].ToString ();
				string name = info ["name"].ToString ();     
				string userName = info ["num"].ToString ();   
				string role = info ["role"].ToString ();  
				string level = info ["level"].ToString ();    
				string exp = info ["exp"].ToString ();    
				string coin = info ["coin"].ToString ();          
				string sta = info ["sta"].ToString ();            
				string diamond = info ["diamond"].ToString ();        
				string soul = info ["soul"].ToString ();           
				string vip_level = info ["vip_level"].ToString ();

				dotaClient.Ins.AccInfo.player_id = player_id;

				// role "0" sends the player to the selAvatar state; any other value fills a
				// js_game_user_login_data from info, hands it to dotaClient, sets the main scene
				// index to Dungeon and calls gameModule.ask_me_info.
				if (role == "0") {
					dotaClient.Ins.mainState.changeState ("selAvatar");
				} else {
					js_game_user_login_data m;    
					m = new js_game_user_login_data ();       
					helpFunction.initPlyerInfo (ref m, info);
					dotaClient.Ins.init_me_net_data (m);
					UIMgr.Ins.cur_mainScene_index = (int)ButtonFuncList_.Dungeon;	
					gameModule.ask_me_info ();
                    yj_sdk.Instance.SetData("enterServer");
				}

                // Runs for both role branches, so a record with role "0" is also reported to
                // yj_sdk, using the level string from the record.
                serverInfo curSer = serverListMgr.Ins.getCurServer();
                yj_sdk.Instance.SetRoleData(player_id, name, level, curSer.id.ToString(), curSer.name);

			} else if (r == "1") {
				IDictionary info = (IDictionary)jd ["d"];
				string player_id = info ["player_id"].ToString ();
				dotaClient.Ins.AccInfo.player_id = player_id;
				dotaClient.Ins.mainState.changeState ("selAvatar");
			} else if (r == "9006") {
				string Msg = jd ["d"].ToString ();
				NoticeMsg.Ins.CallNoticeMsg1Prefab (Msg);
			}

			// These steps run for every r value, not only "0". r must be numeric text or
			// Convert.ToInt32 throws FormatException; for example, r "9006" shows its notice above
			// and then calls handle_net_code_msg(9006, str).
			IDictionary conf = jd ["config"] as IDictionary;
			dailyLog.Ins.init_net_from_login (conf);

			int cd = Convert.ToInt32 (r);
			packCallBack.handle_net_code_msg (cd, str);
		} else if (returnID == net_msg_id_define.NM_TIMEOUT) {
			// Transport failures show a notice key without parsing anything; NM_EXCEPTION takes no
			// action.
			NoticeMsg.Ins.CallNoticeMsg1Prefab ("AF27");
		} else if (returnID == net_msg_id_define.NM_HTTP_ERROR) {
			NoticeMsg.Ins.CallNoticeMsg1Prefab ("AF28");
		} else if (returnID == net_msg_id_define.NM_EXCEPTION) {
		}
	}

	/** 
     * 玩家装备信息
     * **/
	public static void handle_me_equip_info (string str, int returnID, string error)
	{
		//json解析
		Debug.Log (str + "handle_me_equip_info");
		if (returnID == net_msg_id_define.NM_OK) {
			IDictionary jd = (IDictionary)MiniJSON.Json.Deserialize (str);
			//省略异常处理
			string r = jd ["r"].ToString ();
			if (r == "0") {
				object info = jd ["d"];
				//做网络返回消息的过滤，和标记处理结果

				IList<object> instances = info as IList<object>;
				// If d is not a list, no equipment is set and isNetEquipInit keeps its previous
				// value; an empty list still marks equipment as initialized.
				if (instances != null) {
					int instancesCount = instances.Count;
					for (int i = 0; i < instancesCount; i++) {
						IDictionary sd = (IDictionary)instances [i];
						js_game_equip_info p;     
						// quality is parsed but only id and level reach setEquip; a non-numeric
						// value makes Convert.ToInt32 throw.
						p.id = Convert.ToInt32 (sd ["id"]);                
						p.quality = Convert.ToInt32 (sd ["quality"]);    
						p.level = Convert.ToInt32 (sd ["level"]);
						dotaClient.Ins.theMe.setEquip (p.id, p.level);
					}
					dotaClient.Ins.theMe.isNetEquipInit = true;
				}

			} else {
				Debug.LogError ("handle_me_equip_info r: " + r);
			}

		} else if (returnID == net_msg_id_define.NM_TIMEOUT) {	
		} else if (returnID == net_msg_id_define.NM_HTTP_ERROR) {
		} else if (returnID == net_msg_id_define.NM_EXCEPTION) {
		}


	}

	/** 
     * 玩家技能信息
     * **/
	public static void handle_me_skill_info (string str, int returnID, string error)
	{
		//json解析
		Debug.Log (str + "handle_me_skill_info");
		if (returnID == net_msg_id_define.NM_OK) {
			IDictionary jd = (IDictionary)MiniJSON.Json.Deserialize (str);
			//省略异常处理
			string r = jd ["r"].ToString ();
			if (r == "0") {
				object info = jd ["d"];
				//做网络返回消息的过滤，和标记处理结果
				IList<object> instances = info as IList<object>;
				if (instances != null) {
					int instancesCount = instances.Count;
					for (int i = 0; i < instancesCount; i++) {
						IDictionary sd = (IDictionary)instances [i];     
						js_game_skill_info p;     
						p.id = Convert.ToInt32 (sd ["id"]);                
						p.quality = Convert.ToInt32 (sd ["quality"]);    
						p.level = Convert.ToInt32 (sd ["level"]);        
						int index = 10000;
						// The list position i is passed as the first argument, so slot order
						// follows the server's array order, while index is 10000 for every entry.
						dotaClient.Ins.theMe.setSkill (i, index, p.id, p.quality, p.level);
						

					}
					// Set only when d is a list, including an empty one.
					dotaClient.Ins.theMe.isNetSkillInit = true;
				}
				
			} else {
				Debug.LogError ("handle_user_signup r: " + r);
			}
			
		} else if (returnID == net_msg_id_define.NM_TIMEOUT) {	
		} else if (returnID == net_msg_id_define.NM_HTTP_ERROR) {
		} else if (returnID == net_msg_id_define.NM_EXCEPTION) {
			
		}
	}

	/** 
     * 玩家地图信息
     * **/
	public static void handle_map_progress (string str, int returnID, string error)
	{
		//json解析
		Debug.Log (str + "handle_map_progress");
		if (returnID == net_msg_id_define.NM_OK) {
			IDictionary jd = (IDictionary)MiniJSON.Json.Deserialize (str);
			//省略异常处理
			string r = jd ["r"].ToString ();
			if (r == "0") {
				IDictionary info = (IDictionary)jd ["d"];
				
				//做网络返回消息的过滤，和标记处理结果
				IDictionary last = (IDictionary)info ["last"];
				// Fields come from the d.last object; if it is absent, the cast gives null and the
				// first field read throws.
				js_game_level_progress p;
				p = new js_game_level_progress ();
				p.area_id = Convert.ToInt32 (last ["area_id"]);
				p.map_type = Convert.ToInt32 (last ["map_type"]);
				p.map_pos = Convert.ToInt32 (last ["map_pos"]);

			} else {
				Debug.LogError ("handle_user_signup r: " + r);
			}
			
		} else if (returnID == net_msg_id_define.NM_TIMEOUT) {	
		} else if (returnID == net_msg_id_define.NM_HTTP_ERROR) {
		} else if (returnID == net_msg_id_define.NM_EXCEPTION) {
			
		}
	}

	public static void handle_create_avatar (int returnCode, IDictionary d, packItem pack)
	{
		Loading.Ins.StopLoading ();
		// returnCode 0 builds a fresh heroBase and replaces dotaClient.Ins.theMe before loading
		// it, so anything still holding the previous theMe keeps the old object.
		if (returnCode == 0) {
			IDictionary info = (IDictionary)d ["info"];
			IDictionary data = (IDictionary)d ["data"];
			IDictionary map = (IDictionary)d ["map"];  
			IDictionary hallow = (IDictionary)d ["hallow"];
			object hero = d ["hero"];
			object config = d ["config"];
			object heroStatus = d ["heroStatus"];
			IList<object> instances = hero as IList<object>;
            Debug.Log("handle_create_avatar_1");
            heroBase the_me = new heroBase();
			dotaClient.Ins.theMe = the_me;
			// Sections load in a fixed order (info, data, map, hero list, hallow, config, hero
			// status) before do_over_loadInfo receives the whole payload; instances is null when
			// d.hero is not a list.
			bool a = the_me.init_net_msg_info (info);
			bool b = the_me.init_net_msg_data (data);
			bool c = the_me.init_net_msg_map (map);
			bool dd = the_me.init_net_msg_hero (instances);
			the_me.init_net_msg_hallow (hallow);
			the_me.init_net_msg_config (config);
			the_me.init_baby_fight_Status (heroStatus);
			
			int aa = info.Count;
			int bb = data.Count;
			int cc = map.Count;
			the_me.do_over_loadInfo (d);
			UIMgr.Ins.cur_mainScene_index = (int)ButtonFuncList_.Dungeon;
			dotaClient.Ins.mainState.changeState ("newLeaderState");
			// With a fight team present it runs c_init_captain and then c_delay_add_me; with none,
			// this step is skipped.
			teamr _teamr = teamMgr.Ins.get_fight_teamr ();
			if (_teamr != null) {
				_teamr.c_init_captain ();
				_teamr.c_delay_add_me ();
			}
			string serverID = serverListMgr.Ins.curServerID.ToString ();
			string n_name = System.Convert.ToString (info ["name"]);
			string strr = System.Convert.ToString(info["world_id"]);
			serverInfo server = serverListMgr.Ins.getCurServer ();
			string serverName = string.Empty;
			if (server != null) {
				serverName = server.name;
			}
			helpFunction.bak_sysn_net_item_resources ();


            Debug.Log("handle_create_avatar_2");
            serverInfo curSer = serverListMgr.Ins.getCurServer();
            yj_sdk.Instance.SetData("createrole");
            // A newly created role is reported to yj_sdk with level "1" and the current server's
            // id and name.
            yj_sdk.Instance.SetRoleData(dotaClient.Ins.AccInfo.player_id, n_name, "1", curSer.id.ToString(), curSer.name);
        } else {
			Debug.LogError ("创建角色返回错误r: " + returnCode);
            // Codes 1 to 5 map to notice keys EF1 to EF5, 6 to EF13 and 403 to
            // UIStringMag.inst.ErrorName; any other non-zero code is only logged.
            if(returnCode ==1)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("EF1");
            }
            else if (returnCode ==2)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("EF2");
            }
            else if (returnCode == 3)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("EF3");
            }
            else if (returnCode == 4)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("EF4");
            }
            else if (returnCode == 5)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("EF5");
            }
            else if (returnCode == 6)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("EF13");
            }
            else if (returnCode == 403)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.ErrorName);
            }
		}
	}

	public static void handle_user_info (int returnCode, IDictionary d, packItem pack)
	{
		Loading.Ins.StopLoading ();
		if (returnCode == 0) {
			IDictionary info = (IDictionary)d ["info"];
			IDictionary data = (IDictionary)d ["data"];
			IDictionary map = (IDictionary)d ["map"];  
			IDictionary hallow = (IDictionary)d ["hallow"];
			object hero = d ["hero"];
			object config = d ["config"];
			object heroStatus = d ["heroStatus"];
			IList<object> instances = hero as IList<object>;
			// Unlike handle_create_avatar, this reuses the existing theMe, so a heroBase must
			// already be assigned; it also skips the team setup, scene index and yj_sdk report.
			heroBase the_me = dotaClient.Ins.theMe;
			bool a = the_me.init_net_msg_info (info);
			bool b = the_me.init_net_msg_data (data);
			bool c = the_me.init_net_msg_map (map);
			bool dd = the_me.init_net_msg_hero (instances);
			the_me.init_net_msg_hallow (hallow);
			the_me.init_net_msg_config (config);
			the_me.init_baby_fight_Status (heroStatus);
			the_me.do_over_loadInfo (d);
			dotaClient.Ins.mainState.changeState ("newLeaderState");
		} else {
			// 返回非0的时候
			Debug.LogError ("请求角色信息返回错误r: " + returnCode);
		}
	}


}
