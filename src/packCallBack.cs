/*
 * Handles server responses and keeps a snapshot of fighting-baby levels. Most handlers take a
 * return code, the parsed JSON dictionary and the request pack. On code 0 they update client state
 * (the player, skills, the map logic) and on other codes they show a notice by message key. The
 * singleton's list_bak is filled by bak_baby_lvl before a battle, and handle_mission_over_SB reads
 * it afterwards to report each baby's starting level. handle_net_code_msg stores an update address
 * in web_update, and handle_goto_update_web opens it when the notice calls back.
 * handle_first_board forwards bulletin text to whatever object and method bulletinobj and cb_fun
 * name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class packCallBack
{
	/// <summary>
	/// Created lazily by Ins; its only instance state is list_bak.
	/// </summary>
	static packCallBack _ins = null;

	/// <summary>
	/// Receiver and method name used by handle_first_board; they have to be assigned before the
	/// bulletin response arrives, otherwise handle_first_board sends nothing.
	/// </summary>
	public static GameObject bulletinobj = null;
	public static string cb_fun = null;

	/// <summary>
	/// Filled from the "d" field of a 9002 net code payload and read later by
	/// handle_goto_update_web, so the payload must arrive before the notice's callback fires.
	/// </summary>
	public static string web_update = string.Empty;
	/// <summary>
	/// Built on first access, so every caller shares one instance and one level snapshot.
	/// </summary>
	public static packCallBack Ins
	{
		get
		{
			if (_ins == null)
			{
				_ins = new packCallBack();
			}
			return _ins;
		}
	}

	public List<babyLvlBak> list_bak = new List<babyLvlBak>();
	/// <summary>
	/// Clears the snapshot and rebuilds it from the current fighting babies, skipping null slots,
	/// so the list can be shorter than the team. Call it before the battle ends:
	/// handle_mission_over_SB uses these levels as lvFrom and falls back to the server level for
	/// any baby not found here.
	/// </summary>
	public void bak_baby_lvl()
	{
		list_bak.Clear();

		List<normalRoleBase> list = teamMgr.Ins.get_fight_babys();
		for (int i = 0; i < list.Count; i++)
		{
			normalRoleBase b = list[i];
			if (b == null)
			{
				continue;
			}

			babyLvlBak bak = new babyLvlBak();
			bak.real_id = b.get_real_id();
			bak.lvl = b.lvl;
			list_bak.Add(bak);
		}
	}

	/// <summary>
	/// Linear scan that returns the first entry with a matching real id, or null when the baby was
	/// not captured by bak_baby_lvl.
	/// </summary>
	public babyLvlBak get_bak_by_real_id(int id)
	{
		for(int i=list_bak.Count,j=0;j<i;j++)
		{
			babyLvlBak bak = list_bak[j];
			if (bak.real_id == id)
			{
				return bak;
			}
		}
		return null;
	}

	//装备升级的网络返回
	public static void equip_lvlup(int returnCode, IDictionary d, packItem pack)
	{
	}

	/// <summary>
	/// Stops the loading indicator before branching, so it clears on every return code. On success
	/// it refreshes the skill quality UI only if that screen exists. Codes 1 to 3 show SK1 to SK3
	/// and any other failure code shows nothing.
	/// </summary>
	public static void skill_lvlup(int returnCode, IDictionary d, packItem pack)
	{
		Loading.Ins.StopLoading();
		if (returnCode == 0)
		{
			int pos = Convert.ToInt32(d["pos"]);
			int qlt = Convert.ToInt32(d["qlt"]);

			if (dotaClient.Ins.theMe != null)
			{
				skillData sk = dotaClient.Ins.theMe.list_skill[pos - 1];
				
			}

			if (lgSkillMag.ins != null)
			{
				lgSkillMag.ins.UpQualityUIupdate();
			}
		}

		switch (returnCode)
		{
			case 1:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("SK1");
				break;
			case 2:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("SK2");
				break;
			case 3:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("SK3");
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// pos is 1-based and qlt is applied only up to 6, keeping the skill's current level. For
	/// example, pos 2 and qlt 4 give list_skill[1] quality 4 at its existing lvl, while qlt 7
	/// leaves the skill unchanged but still refreshes the UI.
	/// </summary>
	public static void skill_qltup(int returnCode, IDictionary d, packItem pack)
	{
		Loading.Ins.StopLoading();
		if (returnCode == 0)
		{
			int pos=Convert.ToInt32(d["pos"]);
			int qlt=Convert.ToInt32(d["qlt"]);

			if (dotaClient.Ins.theMe != null)
			{
				skillData sk=dotaClient.Ins.theMe.list_skill[pos-1];
				if (sk != null&&qlt<=6) {
					sk.initSkillLvlAndQuality(qlt,sk.lvl);
				}
			}

			if (lgSkillMag.ins != null)
			{
				lgSkillMag.ins.UpQualityUIupdate();
			}
		}

		switch (returnCode)
		{
			case 1:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("SK1");
				break;
			case 2:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("SK2");
				break;
			case 3:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("SK3");
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Only reports failures with SK4 to SK6; it neither stops the loading indicator nor touches
	/// skill data.
	/// </summary>
	public static void skill_qua_up(int returnCode, IDictionary d, packItem pack){
		switch (returnCode)
		{
			case 1:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("SK4");
				break;
			case 2:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("SK5");
				break;
			case 3:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("SK6");
				break;
			default:
				break;
		}
	}

	public static void test_player_exp_add(int returnCode, IDictionary d, packItem pack)
	{
	}

	//游戏逻辑部分 副本相关的网络接收
	//副本开始响应
	public static void handle_mission_start(int returnCode, IDictionary d, packItem pack)
	{
		// The map logic gets the result code before anything else, on success and failure alike.
		js_map_start ret=new js_map_start();
		ret.r = returnCode;

		mapLogic.Ins.handleMapStart(ret);
		if(returnCode==0)
		{
			// The request's P string is comma separated and needs at least five fields. For
			// "a,b,c,123,1" the fifth field is "1", so 123 is parsed as a uuid and that friend's
			// support count is updated; any other fifth field skips this step.
			string[] valStringLi=(pack.P).Split(',');

			if(valStringLi[4]=="1")
			{
				int uuid=int.Parse(valStringLi[3]);
				friendMgr.Ins.update_friend_support_times(uuid);
			}
		}
		else
		{
			// Failure codes 1 to 9 map to notices MC1 to MC9, and other codes are only logged.
			Debug.LogError("开始副本失败： "+returnCode);
			switch (returnCode)
			{
				case 1:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC1");
					break;
				case 2:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC2");
					break;
				case 3:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC3");
					break;
				case 4:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC4");
					break;
				case 5:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC5");
					break;
				case 6:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC6");
					break;
				case 7:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC7");
					break;
				case 8:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC8");
					break;
				case 9:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC9");
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// Sends an empty js_map_over to the battle scene manager's registered callback method, and
	/// only when that object exists and a callback name is set.
	/// </summary>
	public static void handle_newLeader_map_over()
	{
		if (mapLogic.Ins.Obj_BattleSceneMag && mapLogic.Ins.MapOverCallFun != string.Empty)
		{
			mapLogic.Ins.Obj_BattleSceneMag.SendMessage(mapLogic.Ins.MapOverCallFun, new js_map_over());
		}
	}

	//副本结束响应
	public static void handle_mission_over(int returnCode, IDictionary d, packItem pack)
	{
		// On success this builds a js_map_gain by hand from the reward lists, attaches the
		// player's and each baby's experience changes, updates the player and passes the result to
		// the map logic. On failure it logs and shows MC1 to MC5.
		if (returnCode == 0)
		{
			// The response needs result, reward and result.info to be dictionaries, otherwise
			// these casts throw.
			IDictionary resultData = (IDictionary)d["result"];
			IDictionary rewardData = (IDictionary)d["reward"];
			IDictionary playerData = (IDictionary)resultData["info"];

			js_game_user_login_data playerInfo = new js_game_user_login_data();

			js_map_gain gain = new js_map_gain();
			helpFunction.initPlyerInfo(ref playerInfo, playerData);

			//玩家经验
			int playerExpAdd = Convert.ToInt32(playerData["expAdded"]);
			//玩家金钱
			gain.coin = Convert.ToInt32(rewardData["coin"]);
			//玩家荣誉
			gain.merit = Convert.ToInt32(rewardData["merit"]);
			//玩家星级
			gain.star = Convert.ToInt32(resultData["star"]);
			//玩家穿越币
			gain.repute = Convert.ToInt32(rewardData["repute"]);

			List<itemPackObj<itemResourcesData>> gainItemResList = new List<itemPackObj<itemResourcesData>>();
			List<itemPackObj<itemBase>> gainItemList = new List<itemPackObj<itemBase>>();

			//战斗角色信息列表
			List<js_map_over_role_detail> heroList = new List<js_map_over_role_detail>();

			//特殊宝宝
			IDictionary sb_baby = rewardData["hero"] as IDictionary;
			// An id of 0 means no special baby was awarded, and list_baby_get then stays
			// unassigned.
			int sb_id = Convert.ToInt32(sb_baby["id"]);
			if (sb_id != 0)
			{
				gain.list_baby_get = new List<normalRoleBase>();
				int sb_lvl = Convert.ToInt32(sb_baby["level"]);
				normalRoleBase sb_role_data = helpFunction.createRole(sb_id, 0, sb_lvl);
				gain.list_baby_get.Add(sb_role_data);
			}
			// The scroll, rune and ore lists all become resource entries through the same helper.
			// These keys must hold lists, because only essence below is checked for absence.
			object wq_id;
			wq_id = rewardData["scroll"];
			IList<object> wq_list = wq_id as IList<object>;
			for (int i = 0; i < wq_list.Count; i++)
			{
				IDictionary m = (IDictionary)wq_list[i];
				itemPackObj<itemResourcesData> resObj = helpFunction.create_res_from_net_msg(m);
				gainItemResList.Add(resObj);
			}

			wq_id = rewardData["rune"];
			wq_list = wq_id as IList<object>;
			for(int i=0;i<wq_list.Count;i++)
			{
				IDictionary m=(IDictionary)wq_list[i];
				itemPackObj<itemResourcesData> resObj=helpFunction.create_res_from_net_msg(m);
				gainItemResList.Add(resObj);
			}

			wq_id = rewardData["ore"];
			wq_list = wq_id as IList<object>;
			for (int i = 0; i < wq_list.Count; i++)
			{
				IDictionary m = (IDictionary)wq_list[i];
				itemPackObj<itemResourcesData> resObj = helpFunction.create_res_from_net_msg(m);
				gainItemResList.Add(resObj);
			}

			wq_id = rewardData["essence"];
			wq_list = wq_id as IList<object>;
			// Essence is the one optional reward list, and a missing key simply adds nothing.
			if(wq_list!=null)
			{
				for (int i = 0; i < wq_list.Count; i++) {
					IDictionary m = (IDictionary)wq_list [i];
					itemPackObj<itemResourcesData> resObj = helpFunction.create_res_from_net_msg (m);
					gainItemResList.Add (resObj);
				}
			}

			//item
			wq_id = rewardData["item"];
			// Plain items become itemBase entries whose uuID holds the item's config id and whose
			// count is its quantity.
			wq_list = wq_id as IList<object>;
			for (int i = 0; i < wq_list.Count; i++)
			{
				IDictionary m = (IDictionary)wq_list[i];
				int item_id = Convert.ToInt32(m["id"]);
				int item_qtt = Convert.ToInt32(m["qtt"]);

				itemPackObj<itemBase> resObj = new itemPackObj<itemBase>();
				resObj.count = item_qtt;
				resObj.uuID = item_id;


				itemBase b1 = new itemBase();
				itemData dta = itemDataDB.Ins.getItem(item_id);
				b1.initItemData(dta);

				// An unknown item id is only logged; the entry is still added to the gain list.
				if (dta == null)
				{
					Debug.LogError("副本掉符文源错误 id： "+item_id);
				}
				resObj.item_data = b1;

				gainItemList.Add(resObj);
			}
			//圣器碎片
			wq_id = rewardData["hallow"];
			// Holy equipment fragments copy icon, name and quality from the god equipment config
			// into a fresh resource record.
			wq_list = wq_id as IList<object>;
			for (int i = 0; i < wq_list.Count; i++)
			{
				IDictionary m = (IDictionary)wq_list[i];
				int item_id = Convert.ToInt32(m["id"]);
				int item_qtt = Convert.ToInt32(m["qtt"]);

				itemPackObj<itemResourcesData> resObj = new itemPackObj<itemResourcesData>();
				resObj.count = item_qtt;

				itemResourcesData res = new itemResourcesData();
				godEquipData dta = equipDB.Ins.getGodEquipData(item_id);
				res.icon_atlas = dta.icon_atlas;
				res.icon_spriteName = dta.icon_spriteName;
				res.name = dta.name;
				res.quality = dta.quality;

				resObj.item_data = res;
				gainItemResList.Add(resObj);
			}
			//装备碎片
			wq_id = rewardData["equip"];
			// Equipment fragments are built the same way from the normal equipment config.
			wq_list = wq_id as IList<object>;
			for (int i = 0; i < wq_list.Count; i++)
			{
				IDictionary m = (IDictionary)wq_list[i];
				int item_id = Convert.ToInt32(m["id"]);
				int item_qtt = Convert.ToInt32(m["qtt"]);

				itemPackObj<itemResourcesData> resObj = new itemPackObj<itemResourcesData>();
				resObj.count = item_qtt;

				itemResourcesData res = new itemResourcesData();
				NormalEquipDate dta = equipDB.Ins.GetNormalEquipDate(item_id);
				res.icon_atlas = dta.icon_atlas;
				res.icon_spriteName = dta.icon_spriteName;
				res.name = dta.name;
				res.quality = dta.quality;

				resObj.item_data = res;
				gainItemResList.Add(resObj);
			}

			//特殊灵魂碎片
			wq_id = rewardData["specialSoul"];
			// Special soul fragments reuse the goddess config's soul resource as their item data.
			wq_list = wq_id as IList<object>;
			for (int i = 0; i < wq_list.Count; i++)
			{
				IDictionary m = (IDictionary)wq_list[i];
				int item_id = Convert.ToInt32(m["id"]);
				int item_qtt = Convert.ToInt32(m["qtt"]);
				goddessData goddess = BabyCallConfig.Ins.getGoddess(item_id);

				itemPackObj<itemResourcesData> resObj = new itemPackObj<itemResourcesData>();
				resObj.count = item_qtt;
				resObj.item_data = goddess.refSoulData;
				gainItemResList.Add(resObj);
			}


			//玩家收获的灵魂
			gain.list_soul = new List<itemPackObj<itemResourcesData>>();
			// The spirit value must be a List<object>, which is what MiniJSON produces for arrays.
			// A null here would throw on Count.
			List<object> li_remote = rewardData["spirit"] as List<object>;
			for (int i = 0, j = li_remote.Count; i < j; i++)
			{
				IDictionary url = li_remote[i] as IDictionary;
				int refSoulMd = Convert.ToInt32(url["id"]);
				int soulMd = Convert.ToInt32(url["qtt"]);
				itemPackObj<itemResourcesData> soulPack = new itemPackObj<itemResourcesData>();

				soulPack.count = soulMd;

				itemResourcesData sData = itemDataDB.Ins.getItemResource(refSoulMd);
				soulPack.item_data = sData;
				gain.list_soul.Add(soulPack);
			}

			js_map_over_role_detail rd;
			rd = new js_map_over_role_detail();
			// The player's old level is read before update_me_net_data runs below, so lvFrom and
			// lvTo show the change. Reversing that order would make both equal.
			rd.lvFrom = dotaClient.Ins.theMe.lvl;
			rd.lvTo = int.Parse(playerInfo.level);
			rd.isMe = true;
			rd.roleData = dotaClient.Ins.theMe;
			rd.exp = int.Parse(playerInfo.exp);
			rd.thisExp = playerExpAdd;
			heroList.Add(rd);

			object hero = resultData["hero"];
			IList<object> heroSeven = hero as IList<object>;
			// Babies not found in the pack are logged and left out. Here lvFrom is the local level
			// and lvTo the server's level, unlike handle_mission_over_SB.
			for (int i = heroSeven.Count, j = 0; j < i; j++)
			{
				IDictionary heroInfo = (IDictionary)heroSeven[j];
				int heroID = Convert.ToInt32(heroInfo["id"]);
				int lvl = Convert.ToInt32(heroInfo["level"]);
				int expMd = Convert.ToInt32(heroInfo["exp"]);
				int expAdd = Convert.ToInt32(heroInfo["expAdded"]);
				string uuid = Convert.ToString(heroInfo["uuid"]);
				int real_id = Convert.ToInt32(heroInfo["realId"]);

				normalRoleBase roleData = babyPackMgr.Ins.get_baby_by_realid_SB(real_id);

				if (roleData == null)
				{
					Debug.LogError("该宝宝未参加战斗id：  " + heroID);
				}
				else
				{

					rd = new js_map_over_role_detail();
					rd.exp = expMd;
					rd.lvFrom = roleData.lvl;
					rd.lvTo = lvl;
					rd.roleData = roleData;
					rd.thisExp = expAdd;
					heroList.Add(rd);
				}
			}

			gain.itemList = gainItemList;
			gain.itemResourceList = gainItemResList;
			gain.battleHeroList = heroList;

			//更新宝宝数据  用新的宝的数据
			dotaClient.Ins.update_me_net_data(playerInfo);
			
			dotaClient.Ins.theMe.handle_mission_vic(ref gain);

			js_map_over result;
			result = new js_map_over();
			result.r = returnCode;
			result.data.player = playerInfo;
			result.data.gain = gain;

			mapLogic.Ins.handleMapOver(result);
		}
		else
		{
			Debug.LogError("副本结束错误处理.");
			switch (returnCode)
			{
				case 1:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC1");
					break;
				case 2:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC2");
					break;
				case 3:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC3");
					break;
				case 4:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC4");
					break;
				case 5:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC5");
					break;
				default:
					break;
			}
		}
	}

	//副本结束响应
	public static void handle_mission_over_SB(int returnCode, IDictionary d, packItem pack)
	{
		// Rewards are parsed and converted by helper functions instead of by hand, and the player
		// is not updated here; only the hero list, star and local sort are filled in afterwards.
		Loading.Ins.StopLoading();
		if (returnCode == 0)
		{
			IDictionary resultData = (IDictionary)d["result"];
			IDictionary rewardData = (IDictionary)d["reward"];
			IDictionary playerData = (IDictionary)resultData["info"];

			int starValue = Convert.ToInt32(resultData["star"]);

			rewardContent rc = helpFunction.analyza_net_reward(rewardData);

			js_map_over result = new js_map_over();
			result.r = returnCode;
			//转换参与宝宝可能升级处理
			helpFunction.convert_reward_to_result(ref result, rc, returnCode);
			result.data.gain.fightLocalSort = 0;
			List<js_map_over_role_detail> heroList = new List<js_map_over_role_detail>();

			js_game_user_login_data playerInfo = new js_game_user_login_data();

			helpFunction.initPlyerInfo(ref playerInfo, playerData);
			int playerExpAdd = Convert.ToInt32(playerData["expAdded"]);

			js_map_over_role_detail rd = new js_map_over_role_detail();
			rd.lvFrom = dotaClient.Ins.theMe.lvl;
			rd.lvTo = int.Parse(playerInfo.level);
			rd.isMe = true;
			rd.roleData = dotaClient.Ins.theMe;
			rd.exp = int.Parse(playerInfo.exp);
			rd.thisExp = playerExpAdd;
			heroList.Add(rd);

			object hero = resultData["hero"];
			IList<object> heroSeven = hero as IList<object>;
			for (int i = heroSeven.Count, j = 0; j < i; j++)
			{
				IDictionary heroInfo = (IDictionary)heroSeven[j];
				int heroID = Convert.ToInt32(heroInfo["id"]);
				int lvl = Convert.ToInt32(heroInfo["level"]);
				int expMd = Convert.ToInt32(heroInfo["exp"]);
				int expAdd = Convert.ToInt32(heroInfo["expAdded"]);
				int real_id = Convert.ToInt32(heroInfo["realId"]);

				normalRoleBase roleData = babyPackMgr.Ins.get_baby_by_realid_SB(real_id);

				if (roleData == null)
				{
					Debug.LogError("该宝宝未参加战斗id：  " + heroID);
				}
				else
				{
					// lvFrom comes from the pre-battle snapshot and lvTo from the locally held
					// level. Example: snapshot 10, server 12, local 12 gives 10 to 12, and without
					// a snapshot entry it would be 12 to 12.
					int read_lvl = lvl;
					babyLvlBak bk = packCallBack.Ins.get_bak_by_real_id(real_id);
					if (bk != null)
					{
						read_lvl = bk.lvl;
					}

					rd = new js_map_over_role_detail();
					rd.exp = expMd;
					rd.lvFrom = read_lvl;
					rd.lvTo = roleData.lvl;
					rd.roleData = roleData;
					rd.thisExp = expAdd;
					heroList.Add(rd);
				}
			}

			result.data.gain.battleHeroList = heroList;
			result.data.gain.star = starValue;

			dotaClient.Ins.theMe.handle_mission_vic(ref result.data.gain);

			mapLogic.Ins.handleMapOver(result);
		}
		else
		{
			Debug.LogError("副本结束错误处理.");
			switch (returnCode)
			{
				case 1:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC1");
					break;
				case 2:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC2");
					break;
				case 3:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC3");
					break;
				case 4:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC4");
					break;
				case 5:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC5");
					break;
				// Code 6 is accepted silently, with no notice.
				case 6:
					break;
				case 7:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("MC7");
					break;
				default:
					break;
			}
		}
	}

	//召唤宝宝
	public static void handle_employ_baby(int returnCode, IDictionary d, packItem pack)
	{
	}

	//宝宝上阵,从阵容中移除
	public static void handle_fight_baby(int returnCode, IDictionary d, packItem pack)
	{
		// Codes 1 and 2 show HE1 and HE6; success shows nothing and changes no state here.
		switch (returnCode)
		{
			case 1:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("HE1");
				break;
			case 2:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("HE6");
				break;
			default:
				break;
		}
	}

	//宝宝落阵
	public static void handle_rest_baby(int returnCode, IDictionary d, packItem pack)
	{
		switch (returnCode)
		{
			case 1:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("HE1");
				break;
			case 2:
				NoticeMsg.Ins.CallNoticeMsg1Prefab("HE6");
				break;
			default:
				break;
		}
	}

	//宝宝品质升级
	public static void handle_baby_quality_up(int returnCode, IDictionary d, packItem pack)
	{
	}

	//宝宝技能升级
	public static void handle_baby_skill_lvl_up(int returnCode, IDictionary d, packItem pack)
	{
		// Only failures are handled: codes 1 to 4 show SK7, SK8, SK4 and SK5 after logging.
		if (returnCode != 0 )
		{
			Debug.LogError("宝宝技能升级错误");
			switch (returnCode)
			{
				case 1:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("SK7");
					break;
				case 2:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("SK8");
					break;
				case 3:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("SK4");
					break;
				case 4:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("SK5");
					break;
			}
		}
	}


	//宝宝技能进阶
	public static void handle_baby_skill_quality_up(int returnCode, IDictionary d, packItem pack)
	{
		// The loading indicator is stopped first. Success only refreshes the skill UI if it
		// exists, and failures show SK7, SK8, SK9 or SK10.
		Loading.Ins.StopLoading();
		if (returnCode == 0)
		{
			
			//技能标志
			if (lgSkillMag.ins != null)
			{
				lgSkillMag.ins.UpQualityUIupdate();
			}
		}
		if (returnCode != 0 )
		{
			Debug.LogError("宝宝技能升级错误");
			switch (returnCode)
			{
				case 1:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("SK7");
					break;
				case 2:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("SK8");
					break;
				case 3:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("SK9");
					break;
				case 4:
					NoticeMsg.Ins.CallNoticeMsg1Prefab("SK10");
					break;
			}
		}
	}

	/// <summary>
	/// Only a failure has an effect, and that is a log entry.
	/// </summary>
	public static void handle_auto_map(int returnCode, IDictionary d, packItem pack)
	{
		if (returnCode == 0)
		{
			
		}
		else
		{
			Debug.LogError("自动挂机返回错误");
		}
	}


	/// <summary>
	/// Any non-OK result replaces the text with "-1" before forwarding, so the receiver can tell
	/// failure from content. DontRequireReceiver keeps a missing method from raising an error.
	/// </summary>
	public static void handle_first_board(string str, int returnID, string error)
	{
		if (returnID != net_msg_id_define.NM_OK)
		{
			str = "-1";
		}
		if (bulletinobj != null && cb_fun != string.Empty)
			bulletinobj.SendMessage(cb_fun, str, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// 处理网络代码消息
	/// </summary>
	/// <param name="net_code"></param>
	/// <param name="str"></param>
	public static void handle_net_code_msg(int net_code, string str)
	{
        // Without a notice manager no code is handled at all, including storing the update
        // address.
        if (NoticeMsg.Ins == null)
        {
            return;
        }
        switch (net_code)
        {
            case 9001:
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT120");
                break;
            case 9002:
                // The payload is JSON whose "d" value is kept in web_update, and the DT121 notice
                // is given handle_goto_update_web as its callback.
                IDictionary d = (IDictionary)Json.Deserialize(str);
                web_update = Convert.ToString(d["d"]);
                if (NoticeMsg.Ins != null)
                {
                    NoticeMsg.Ins.CallNoticeMsg("DT121", handle_goto_update_web);
                }
                break;
            case 9003:
                //重要错误也提示给客户
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT93");
                break;
        }
	}

	/// <summary>
	/// Opens the address stored by handle_net_code_msg for code 9002.
	/// </summary>
	public static void handle_goto_update_web(bool is_go)
	{
		Application.OpenURL(web_update);
	}
}

/// <summary>
/// One snapshot entry pairing a baby's real id with its level before the battle.
/// </summary>
public class babyLvlBak
{
	public int real_id;
	public int lvl;
}
