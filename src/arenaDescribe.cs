/*
 * Defines three pieces: a battle report record with placeholder defaults, a lazily created store
 * for arena and tower reward configs, and the reward entries themselves. Configs go into one flat
 * arena list or into tower dictionaries keyed by area. The getters return the list for a key, or
 * null when that key was never added.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 竞技场/斗神塔战报描述
/// </summary>
public class arenaDescribe
{
	public int pkType;  // 0:失败 /1:胜利/2:直接胜利/3:超时胜利
	public string playerName;
	public int rankType;// 0:阿雷那 1:斗神塔
	public int curRank;
	public bool win;
	public int World_Id;
	public int quality = 1;

	/// <summary>
	/// Fills a placeholder name, rank type 0 and rank 998.
	/// </summary>
	public arenaDescribe()
	{
		playerName = UIStringMag.inst.TestPlayer + "1";
		rankType = 0;
		curRank = 998;
	}
}
/// <summary>
/// 竞技场的奖励配置
/// </summary>
public class arenaRewoardDescribDB : gameCfgDB
{
	/// <summary>
	/// Created on first access to Ins and reused afterwards.
	/// </summary>
	private static arenaRewoardDescribDB _ins = null;
	public static arenaRewoardDescribDB Ins
	{
		get
		{
			if (_ins == null)
			{
				_ins = new arenaRewoardDescribDB();
			}
			return _ins;
		}
	}

	public List<arenaRewoardDescrib> list_arena = new List<arenaRewoardDescrib>();		  // 斗神塔 - 竞技场 
	public Dictionary<int, List<arenaRewoardDescrib>> list_SoBattle = new Dictionary<int, List<arenaRewoardDescrib>>();			  // 斗神塔 - 历史星级排名奖励列表
	public Dictionary<int, List<arenaRewoardDescrib>> list_SoBattle_rank = new Dictionary<int, List<arenaRewoardDescrib>>();		  //斗神塔 - 胜场奖励列表

	/// <summary>
	/// 切换账号初始化
	/// </summary>
	public override void re_login_game()
	{
		base.re_login_game();
	}

	public void addArenaRewardCfg(arenaRewoardDescrib cfg)
	{
		cfg.type = 0;
		list_arena.Add(cfg);
	}

	/// <summary>
	/// Goes into list_SoBattle_rank. A list is created the first time an area appears, and entries
	/// keep the order they were added in.
	/// </summary>
	public void addSoBattleRewardCfg(arenaRewoardDescrib cfg)
	{
		cfg.type = 1;
		if (list_SoBattle_rank.ContainsKey(cfg.area))
		{ }
		else
		{
			List<arenaRewoardDescrib> temp = new List<arenaRewoardDescrib>();
			list_SoBattle_rank.Add(cfg.area, temp);
		}

		List<arenaRewoardDescrib> rewordList = list_SoBattle_rank[cfg.area];
		rewordList.Add(cfg);
	}

	/// <summary>
	/// Goes into list_SoBattle, keyed by area in the same way.
	/// </summary>
	public void addSoBattleLSRewardCfg(arenaRewoardDescrib cfg)
	{
		cfg.type = 1;
		if (list_SoBattle.ContainsKey(cfg.area))
		{ }
		else
		{
			List<arenaRewoardDescrib> temp = new List<arenaRewoardDescrib>();
			list_SoBattle.Add(cfg.area, temp);
		}
		List<arenaRewoardDescrib> rewordList = list_SoBattle[cfg.area];
		rewordList.Add(cfg);
	}


	public void addCfg(arenaRewoardDescrib cfg)
	{
	}

	/// <summary>
	/// 根据战斗种类取得奖励内容
	/// </summary>
	/// <param name="battle_id"> 战斗种类 </param>
	/// <returns></returns>
	public List<arenaRewoardDescrib> get_arena_rewoard_des(int battle_id)
	{
		// battle_id is ignored, and the same arena list is always returned.
		return list_arena;
	}

	/// <summary>
	/// 根据战斗种类取得新斗神塔历史最高星级奖励列表
	/// </summary>
	/// <param name="battle_id"> 战斗种类 </param>
	/// <returns></returns>
	public List<arenaRewoardDescrib> get_SoBattle_LS_rewoard_des(int battle_id)
	{
		// Returns null when no config was added for that area, so callers must check.
		if (list_SoBattle.ContainsKey(battle_id))
		{
			return list_SoBattle[battle_id];
		}
		return null;
	}

	/// <summary>
	/// 根据战斗种类取得新斗神塔成功胜利次数奖励列表
	/// </summary>
	/// <param name="battle_id"> 战斗种类 </param>
	/// <returns></returns>
	public List<arenaRewoardDescrib> get_SoBattle_rank_rewoard_des(int battle_id)
	{
		if (list_SoBattle_rank.ContainsKey(battle_id))
		{
			return list_SoBattle_rank[battle_id];
		}
		return null;
	}
}
//---------------------------------------------------------------
/// <summary>
/// 竞技场的奖励描述
/// </summary>
public class arenaRewoardDescrib
{
	public int ID;
	public int so_id;//斗神塔之战ID
	public int reward_id;		  //奖励ID
	public int min_rank;			  //起始排名
	public int max_rank;		  //结束排名
	public string name;
	public int times;

	private rewardContent reward;

	public int type;//0:竞技场; 1:斗神塔之战

	/// <summary>
	/// Built on first read from rewardDB using reward_id and then cached. It logs and returns null
	/// when no reward data is found.
	/// </summary>
	public rewardContent RWD
	{
		get
		{
			if (reward == null)
			{
				reward = new rewardContent();
				rewordContentData ret_rd = rewardDB.Ins.getRewordContentData(reward_id);
				if (ret_rd == null)
				{
					Debug.LogError("排名奖励配置错误 奖励ID: " + reward_id);
					return null;
				}
				reward.init(ret_rd.reward);
			}

			return reward;
		}
	}

	public string icon;
	public int area;
	public string icon_atlas;
	public string icon_spirit;

	/// <summary>
	/// Splits icon as "atlas,sprite". Example: "a,b" sets atlas a and sprite b, while any other
	/// part count leaves both fields unchanged.
	/// </summary>
	public void initTable()
	{
		string[] icons = icon.Split(',');
		if (icons.Length == 2)
		{
			icon_atlas = icons[0];
			icon_spirit = icons[1];
		}
	}

}
