/*
 * Keeps the client side of the battlefield mode: requests go out through gameModule, and the
 * static handle_ methods take the server's replies on the shared singleton. A reply with return
 * code 0 is copied into its fields by read_battle_info (arena state and area list), read_rank,
 * read_match (the opponent) or read_skip (streak rewards). All handlers except
 * handle_skip_liansheng then broadcast the return code on gameEventCenter, success or not. Two
 * GameObject and method-name pairs let scenes be called back by SendMessage: Fun_Gob/Fun_String
 * for streak-skip rewards, QS_PK_OBJ/QS_Fun for the result of a battle over. The area lookups need
 * read_battle_info to have filled dengjiList first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///   战场的刷新时间 (服务器时间, 秒)
/// </summary>
public class SoBattleTime_
{
	/// <summary>
	/// Both are filled through toInt, so they only ever hold whole seconds.
	/// </summary>
	public float reOpenTime;
	public float curTime;
}

/// <summary>
///   跳过连胜的奖励: rwd 非空表示本次轮空; 否则 combos/liansheng 是领到的连胜奖励和连胜数
/// </summary>
public class SoBattleSkipRwds_
{
	/// <summary>
	/// Set only when the skip reply carries a non-null "rwd"; ask_liansheng_combo clears it.
	/// </summary>
	public rewardContent rwd;
	public List<rewardContent> combos = new List<rewardContent>();
	public List<object> liansheng = new List<object>();
}

/// <summary>
/// 战歌乱斗 (battlefield): asks the game server and keeps its answers (arena state, the matched
/// opponent, streak rewards), tells the UI through gameEventCenter, and reports explore battles.
/// </summary>
public class SoBattleSys
{
	private static SoBattleSys _ins = null;
	public static SoBattleSys Ins
	{
		get
		{
			if (_ins == null)
			{
				_ins = new SoBattleSys();
			}
			return _ins;
		}
	}

	public battleFieldDb battleInfo = new battleFieldDb();
	public SoBattleTime_ timeInfo = new SoBattleTime_();
	public battleFieldPipeiDb pipeiBattleInfo = new battleFieldPipeiDb();
	public battleResult fightResult = new battleResult();
	public SoBattleSkipRwds_ SkipRwds = new SoBattleSkipRwds_();
	/// <summary>
	/// Kept as it is when a reply has no "need_cor"; enemyModify is kept the same way.
	/// </summary>
	public int one_times_need_cor = 1;		// 没有免费次数时一次要几个挑战符
	public int is_full_fight = 0;			// 这次是不是全力挑战
	/// <summary>
	/// handle_battle_start resets it to 0 on success; nothing in this class sets it to 1.
	/// </summary>
	public int battleRs = 0;				// 1: 已经发了探索战斗的结果
	public int curWinTimes = 0;				// 当前连胜
	public float enemyModify = 1f;			// 对手属性系数 (乘连胜数)
	public float battle_modify = 1f;
	public GameObject QS_PK_OBJ;			// 战斗结束回调
	public string QS_Fun = string.Empty;
	public GameObject Fun_Gob;				// 跳过连胜回调
	public string Fun_String = string.Empty;

	/// <summary>
	/// -1 means no area was chosen, and get_cur_area then matches by the player's level.
	/// </summary>
	int cur_area_id = -1;

	public void ask_battle_init()
	{
		gameModule.ask_battle_init();
	}

	public void ask_reflash_battle()
	{
		gameModule.ask_battle_reflash();
	}

	public void ask_battle_So()
	{
		gameModule.ask_battle_So();
	}

	public void ask_battle_So_2()
	{
		gameModule.ask_battle_So_2();
	}

	public void ask_skip_liansheng()
	{
		gameModule.ask_skip_liansheng();
	}

	// 领完跳过连胜的奖励 (奖励在跳过连胜的回复里已经给了)
	public void ask_receive_combo()
	{
		// Clearing both lists and the callback pair ends the reward sequence; no request is sent.
		SkipRwds.combos.Clear();
		SkipRwds.liansheng.Clear();
		Fun_Gob = null;
		Fun_String = string.Empty;
	}

	// 看下一个连胜奖励: 去掉刚显示的那个, 再让界面显示 (没有了界面就收起)
	public void ask_liansheng_combo()
	{
		SkipRwds.rwd = null;
		if (SkipRwds.combos.Count > 0)
		{
			// Both lists drop their head together, so entry 0 of each is the pair shown next:
			// combos [A,B] and liansheng [3,5] become [B] and [5].
			SkipRwds.combos.RemoveAt(0);
		}
		if (SkipRwds.liansheng.Count > 0)
		{
			SkipRwds.liansheng.RemoveAt(0);
		}
		if (Fun_Gob != null && Fun_String != string.Empty)
		{
			Fun_Gob.SendMessage(Fun_String);
		}
	}

	public void ask_battle_start(int target_id, int is_full)
	{
		// Stored before the request goes out, so it holds the choice even if the start fails.
		is_full_fight = is_full;
		gameModule.ask_battle_start(target_id, is_full);
	}

	public void ask_battle_over(int target_id, int is_vic)
	{
		gameModule.ask_battle_over(target_id, is_vic);
	}

	// 看某个等级段的排行
	public void set_cur_area_rank(int id)
	{
		cur_area_id = id;
		gameModule.ask_battlt_rank(id, 0);
	}

	battleFieldInfoLv get_cur_area()
	{
		List<battleFieldInfoLv> list = battleInfo.dengjiList;
		// Without a player object the level counts as 1.
		int lv = (dotaClient.Ins.theMe != null) ? dotaClient.Ins.theMe.lvl : 1;
		for (int i = 0; i < list.Count; i++)
		{
			// With an area set by set_cur_area_rank, the id must match; otherwise the first area
			// whose inclusive band holds the level wins, so level 25 with bands 1-20 and 21-40
			// picks the second.
			if (cur_area_id == -1 ? (lv >= list[i].startLv && lv <= list[i].endLv) : (list[i].id == cur_area_id))
			{
				return list[i];
			}
		}
		// No match falls back to the first area; an empty list gives null.
		return (list.Count > 0) ? list[0] : null;
	}

	// 全力挑战要花的钻石
	public int get_cur_full_fight_need()
	{
		battleFieldInfoLv area = get_cur_area();
		// 0 when no area is known.
		return (area != null) ? area.super_atk_price : 0;
	}

	// 战场用的地图
	public mapBaseInfo get_cur_battle_map()
	{
		battleFieldInfoLv area = get_cur_area();
		// Needs at least one area loaded; the map id is the area's pk_scene_id.
		return mapBaseDB.Ins.getMapBaseInfo(area.pk_scene_id);
	}

	static int toInt(IDictionary d, string key)
	{
		// A missing key or a null dictionary reads as 0.
		return (d != null && d.Contains(key)) ? Convert.ToInt32(d[key]) : 0;
	}

	void read_battle_info(IDictionary d)
	{
		battleFieldDb db = battleInfo;
		// Fields read by toInt become 0 when the reply lacks their key; only the name, need_cor,
		// enemy_modify and the area list keep their old values.
		db.wanjiaPingzhi    = toInt(d, "quality");
		db.wanjiaMingzi     = d.Contains("name") ? Convert.ToString(d["name"]) : db.wanjiaMingzi;
		db.zuorishenglishu  = toInt(d, "yesterday_win");
		db.lianshengshuDay  = toInt(d, "combo_day");
		db.lianshengshuHist = toInt(d, "combo_max");
		db.lianshengshuNow  = toInt(d, "combo_now");
		db.shengyucishu     = toInt(d, "times_left");
		db.zuidacishu       = toInt(d, "times_max");
		db.dangqianpaiming  = toInt(d, "rank");
		// Only the value 1 counts as true; any other value or a missing key gives false.
		db.jixuzhanchang    = toInt(d, "continue") == 1;
		curWinTimes         = db.lianshengshuNow;
		if (d.Contains("need_cor"))
		{
			one_times_need_cor = toInt(d, "need_cor");
		}
		if (d.Contains("enemy_modify"))
		{
			enemyModify = Convert.ToSingle(d["enemy_modify"]);
		}
		timeInfo.reOpenTime = toInt(d, "reopen_time");
		timeInfo.curTime    = toInt(d, "cur_time");
		if (d.Contains("areas"))
		{
			// The area list is replaced whole, and only when the reply carries "areas".
			db.dengjiList.Clear();
			foreach (object o in (IList)d["areas"])
			{
				IDictionary a = (IDictionary)o;
				battleFieldInfoLv lv = new battleFieldInfoLv();
				lv.id              = toInt(a, "id");
				lv.startLv         = toInt(a, "start_lv");
				lv.endLv           = toInt(a, "end_lv");
				lv.pk_scene_id     = toInt(a, "map_id");
				lv.super_atk_price = toInt(a, "super_price");
				db.dengjiList.Add(lv);
			}
		}
	}

	void read_rank(IDictionary d)
	{
		// Cleared before the key check, so a reply without rank_list leaves the ranking empty.
		battleInfo.dengjiPaiHangList.Clear();
		if (!d.Contains("rank_list"))
		{
			return;
		}
		foreach (object o in (IList)d["rank_list"])
		{
			IDictionary r = (IDictionary)o;
			battleFieldPlayDb p = new battleFieldPlayDb();
			p.mingci         = toInt(r, "rank");
			p.pingzhi        = toInt(r, "quality");
			p.dengji         = toInt(r, "level");
			p.lianshengcishu = toInt(r, "combo");
			p.wanjiaMing     = Convert.ToString(r["name"]);
			p.world_uuid     = toInt(r, "world_id");
			battleInfo.dengjiPaiHangList.Add(p);
		}
	}

	void read_match(IDictionary d)
	{
		// A new object replaces pipeiBattleInfo instead of editing it, and the fight result is
		// reset for the new opponent.
		battleFieldPipeiDb db = new battleFieldPipeiDb();
		db.thisFightPlayer       = helpFunction.create_world_player_form_msg(d["player"]);
		db.zhanci                = toInt(d, "combo_now");
		db.shenyuzhanJiangli     = toInt(d, "next_reward");
		db.quanlitiaozhanXiaohao = toInt(d, "super_price");
		pipeiBattleInfo = db;
		fightResult = new battleResult();
	}

	void read_skip(IDictionary d)
	{
		// A fresh holder for each reply, so rewards left from an earlier skip are dropped.
		SkipRwds = new SoBattleSkipRwds_();
		if (d.Contains("rwd") && d["rwd"] != null)
		{
			SkipRwds.rwd = helpFunction.analyza_net_reward(d["rwd"]);
		}
		if (d.Contains("combos"))
		{
			foreach (object o in (IList)d["combos"])
			{
				SkipRwds.combos.Add(helpFunction.analyza_net_reward(o));
			}
		}
		if (d.Contains("liansheng"))
		{
			foreach (object o in (IList)d["liansheng"])
			{
				SkipRwds.liansheng.Add(o);
			}
		}
	}

	public static void handle_battle_init(int returnCode, IDictionary d, packItem pack)
	{
		// Only code 0 changes state; the broadcast carries the code either way, so listeners also
		// see failures.
		if (returnCode == 0)
		{
			Ins.read_battle_info(d);
		}
		gameEventCenter<int>.Broadcast(gameEventCenter.BATTLE_INIT, returnCode);
	}

	public static void handle_reflash_battle(int returnCode, IDictionary d, packItem pack)
	{
		if (returnCode == 0)
		{
			Ins.read_battle_info(d);
		}
		gameEventCenter<int>.Broadcast(gameEventCenter.BATTLE_REFLASH, returnCode);
	}

	public static void handle_battle_rank(int returnCode, IDictionary d, packItem pack)
	{
		if (returnCode == 0)
		{
			Ins.read_rank(d);
		}
		gameEventCenter<int>.Broadcast(gameEventCenter.BATTLE_RANK_REFLAH, returnCode);
	}

	public static void handle_battle_So(int returnCode, IDictionary d, packItem pack)
	{
		if (returnCode == 0)
		{
			Ins.read_match(d);
		}
		gameEventCenter<int>.Broadcast(gameEventCenter.BATTLE_SO_NEXT, returnCode);
	}

	public static void handle_battle_So_2(int returnCode, IDictionary d, packItem pack)
	{
		if (returnCode == 0)
		{
			Ins.read_match(d);
		}
		gameEventCenter<int>.Broadcast(gameEventCenter.BATTLE_SO_NEXT_2, returnCode);
	}

	public static void handle_skip_liansheng(int returnCode, IDictionary d, packItem pack)
	{
		if (returnCode == 0)
		{
			Ins.read_skip(d);
			// No broadcast here: the screen learns of the skip only through the SendMessage pair,
			// and only on success.
			if (Ins.Fun_Gob != null && Ins.Fun_String != string.Empty)
			{
				Ins.Fun_Gob.SendMessage(Ins.Fun_String);
			}
		}
	}

	public static void handle_battle_start(int returnCode, IDictionary d, packItem pack)
	{
		if (returnCode == 0)
		{
			Ins.battleRs = 0;
		}
		gameEventCenter<int>.Broadcast(gameEventCenter.BATTLE_START, returnCode);
	}

	public static void handle_battle_over(int returnCode, IDictionary d, packItem pack)
	{
		if (returnCode == 0)
		{
			// The reply may carry refreshed arena info under "info", read like an init reply.
			if (d.Contains("info"))
			{
				Ins.read_battle_info((IDictionary)d["info"]);
			}
		}
		// 探索战斗的结果回给战斗场景 (失败时 r 非0)
		if (Ins.QS_PK_OBJ != null && Ins.QS_Fun != string.Empty)
		{
			// The scene gets a result even on failure, with r holding the nonzero code and no
			// reward filled in.
			js_map_over result = new js_map_over();
			result.r = returnCode;
			if (returnCode == 0 && d.Contains("reward"))
			{
				rewardContent rc = helpFunction.analyza_net_reward(d["reward"]);
				helpFunction.convert_reward_to_result(ref result, rc, returnCode);
			}
			Ins.QS_PK_OBJ.SendMessage(Ins.QS_Fun, result);
		}
		gameEventCenter<int>.Broadcast(gameEventCenter.BATTLE_OVER, returnCode);
	}
}
