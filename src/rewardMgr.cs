/*
 * Keeps the client-side state of daily, mainline, login and recharge rewards, fills it from server
 * messages, and sends claim requests through gameModule. The sync methods read network
 * dictionaries and match each entry to a list item by table id, creating one from rewardDB if none
 * exists. They then overwrite progress and claimed flags, and several broadcast REWARD_UPDATE.
 * Each claim request first stores its id, uuid and UI callback in the listUICB slot for its
 * rewrad_cb_type; the static handle_* callbacks read that slot back through Ins, apply the result
 * and call the stored UI callback. Each type has one slot, so a second request of the same type
 * sent before the reply overwrites the first one's data. The class also rebuilds the arena rank
 * list and stores a sync string for dailyLog.
 */
using UnityEngine;
using System.Collections;
using SimpleJson;
using System.Collections.Generic;
using System;

/// <summary>
/// Values index listUICB, and rct_max is only the slot count, so any new request kind must be added
/// before it.
/// </summary>
public enum rewrad_cb_type
{
	rct_get_daily_prize,
	rct_get_mainline_prize,
	rct_refresh_daily,
	rct_cost_daily_complete,
	rct_send_suggest,
	rct_max
}

/// <summary>
/// Pending data for one request kind: the id and uuid the reply handler matches list entries
/// against, and the UI delegate it calls afterwards.
/// </summary>
public class rewardUICallback
{
	public int complete_id;
	public int complete_uuid;
	public packItemCallback UICallback;

}

public class rewardMgr : gameModulebase
{
	/// <summary>
	/// Set from "dailyTimes" in initNetData and from "refresh_times" in update_daily_reward, and
	/// raised by one on each successful refresh.
	/// </summary>
	public int dailyTimes;
	public int max_dailyTimes = 2;

	public List<dailyRewardBase> list_daily = new List<dailyRewardBase>();

	/// <summary>
	/// Coins deducted locally, per matched entry, after a successful paid daily completion.
	/// </summary>
	public int cost_complete_coin = 10;


	/// <summary>
	/// Coins deducted locally after a successful daily refresh.
	/// </summary>
	public int cost_refresh_daily = 100;

	public int complete_id;
	public int complete_uuid;

	public packItemCallback UICallback;

	public List<mainlineRewardBase> list_mainline = new List<mainlineRewardBase>();
	/// <summary>
	/// Built by initUICB when Ins first creates the instance, with one entry per rewrad_cb_type
	/// before rct_max.
	/// </summary>
	public rewardUICallback[] listUICB;

	/// <summary>
	/// The recharge reward with this id goes to list_first_pays instead of list_pays, and
	/// _help_handle_first requests it automatically.
	/// </summary>
	private int first_pay_id = 1101;
	// login
 	public int login_days;
	public int buy_rmb;
	/// <summary>
	/// The default of 30 is replaced by the entry count of each login sync.
	/// </summary>
	public int login_days_total = 30;
	public List<speRewardBase> list_logins = new List<speRewardBase>();
	public List<speRewardBase> list_pays = new List<speRewardBase>();
	public List<speRewardBase> list_first_pays = new List<speRewardBase>();

	public string moduleName;
	public string[] moduleAction;
	private static rewardMgr _ins = null;
	/// <summary>
	/// Lazily creates the single instance and fills listUICB so getUICB can index it at once; there
	/// is no locking around the null check.
	/// </summary>
	public static rewardMgr Ins
	{
		get{
			if(_ins == null)
			{
				_ins = new rewardMgr();
				_ins.initUICB();
			}
			return _ins;
		}
	}

	/// <summary>
	/// Empties every reward list so the next syncs rebuild them; counters such as dailyTimes,
	/// login_days and buy_rmb keep their values.
	/// </summary>
	public override void re_login_game ()
	{
		list_daily.Clear ();
		list_mainline.Clear ();
		list_logins.Clear ();
		list_pays.Clear ();
		list_first_pays.Clear ();

	}
	/// <summary>
	/// Reads the month login count, real_id and action strings, then merges each "rwd" entry into
	/// list_logins by id.
	/// </summary>
	public void sysn_net_login_reward(object netData)
	{
		IDictionary dic_login = netData as IDictionary; 
		// id, progress, received, reward_id, required

		IList<object> rwd_list = dic_login["rwd"] as IList<object>;
		login_days = Convert.ToInt32(dic_login["monthLogin"]);
		moduleName = Convert.ToString(dic_login["real_id"]);
		// action

		IList<object> action = dic_login["action"] as IList<object>;
		// A fresh array sized to the action list replaces the previous one on every sync.
		moduleAction = new string[action.Count];
		for(int i = 0; i < action.Count; i++)
		{
			moduleAction[i] = Convert.ToString(action[i]);
		}

		int c = rwd_list.Count;
		// 因为这个值是动态画的
		login_days_total = c;
		for(int i = 0; i < c; i++)
		{
			// id, progress, received, reward_id, required
			IDictionary netMsg = rwd_list[i] as IDictionary;
			int id = Convert.ToInt32(netMsg["id"]);
			int progress = Convert.ToInt32(netMsg["progress"]);
			bool received = Convert.ToBoolean(netMsg["received"]);
			int reward_id = Convert.ToInt32(netMsg["reward_id"]);
			int required = Convert.ToInt32(netMsg["required"]);
			string d = Convert.ToString(netMsg["description"]);

			// An existing entry keeps the refData built when it was first seen, and only
			// zhongdian, progress and received are refreshed. A new entry takes its reward from
			// the rewardDB content for reward_id, and its uuid is the id.
			speRewardBase ret = get_login_reward(id);
			if(ret == null)
			{
				ret = new speRewardBase();
				rewordContentData content = rewardDB.Ins.getRewordContentData(reward_id);
				ret.uuid = id;
				ret.refData = new mainLineRewardData();
				ret.refData.id = id;
				ret.refData.reward_id = reward_id;
				ret.refData.reward = content.reward;
				ret.refData.required = required;
				ret.refData.description = d;
				list_logins.Add(ret);
			}
			// is_zhongdian
			ret.is_zhongdian = Convert.ToBoolean(netMsg["zhongdian"]);
			ret.curProgress = progress;
			ret.is_get = received;
		}
	}


	// 充值
	public void sysn_net_pay_reward(object netData)
	{
		IDictionary dic_login = netData as IDictionary; 
		// id, progress, received, reward_id, required

		buy_rmb = Convert.ToInt32(dic_login["totalRecharge"]);
		// 设置购买状态

		ShopSys.Ins.isBuyPlayer = Convert.ToBoolean(buy_rmb);
		// isBuyPlayer is true for any non-zero totalRecharge (0 gives false, 30 gives true), and
		// funcSetIsBuy, when registered, receives the new value.
		if (ShopSys.Ins.funcSetIsBuy != null)
		{
			ShopSys.Ins.funcSetIsBuy(ShopSys.Ins.isBuyPlayer);
		}
		IList<object> rwd_list = dic_login["rwd"] as IList<object>;
		int c = rwd_list.Count;
		for(int i = 0; i < c; i++)
		{
			// id, progress, received, reward_id, required
			IDictionary netMsg = rwd_list[i] as IDictionary;
			int id = Convert.ToInt32(netMsg["id"]);
			int progress = Convert.ToInt32(netMsg["progress"]);
			bool received = Convert.ToBoolean(netMsg["received"]);

			// The lookup list depends on the id: first_pay_id is searched in list_first_pays,
			// every other id in list_pays.
			speRewardBase ret = id == first_pay_id ? _get_rwd_by_id(list_first_pays, id) : get_pay_reward(id);
			if(ret == null)
			{
				ret = new speRewardBase();
				// Recharge entries take their description from the mainline table by id. When the
				// table has no row, the entry is logged and skipped, so its progress and flags are
				// not applied either.
				ret.refData = rewardDB.Ins.getMainlineReward(id);
				if(ret.refData == null)
				{
					Debug.LogError("充值奖励未找到描述：" + id);
					continue;
				}
				// The first-pay id goes only to list_first_pays and at most once. Later syncs find
				// it there and update the stored entry.
				if(id == first_pay_id)
				{

					if(list_first_pays.Count == 0)
						list_first_pays.Add(ret);
				}
				else
				{
					list_pays.Add(ret);
				}
			}
			// is_zhongdian
			ret.is_zhongdian = Convert.ToBoolean(netMsg["zhongdian"]);
			ret.curProgress = progress;
			ret.is_get = received;

			// Runs after each entry update, so an unclaimed first-pay entry that has reached its
			// requirement sends a claim request on every sync until the server reports it
			// received.
			_help_handle_first(ret);
		}
		// 让充值的界面。。来更新 状态
		if (xdShopMgr.inst != null && xdShopMgr.inst.NowOpen )
		{
			xdShopMgr.inst.SetVipInformation();
		}
	}
	// 竞技场排名。
	public void sysn_net_arena_rank(object netData)
	{

		IDictionary netMsg = netData as IDictionary; 
		IList<object> ranks = netMsg["ranks"] as IList<object>;
		// The rank list is rebuilt from scratch, and rank is list position plus one, so the
		// server's order alone decides ranks (first element is rank 1).
		arenaSys.Ins.list_playerRank.Clear();
		int c = ranks.Count;
		for(int i = 0; i < c; i++)
		{
			IDictionary rank = ranks[i] as IDictionary;
			playerRank pr = new playerRank();
			//n	string	player_name 玩家姓名
			//l	int	lvl 玩家等级
			//world_id	int	world_id 所在服
			//q	int	quality 玩家阵容质量
			//star 0-5星
			//role 职业
			pr.playerName = Convert.ToString(rank["n"]);
			pr.lvl = Convert.ToInt32(rank["l"]);
			pr.world_id = Convert.ToInt32(rank["world_id"]);
			pr.quality = Convert.ToInt32(rank["q"]);
			pr.rank = i+1;
			pr.star = Convert.ToInt32(rank["star"]);
			pr.job_type = Convert.ToInt32(rank["role"]);

			arenaSys.Ins.list_playerRank.Add(pr);
		}
	}

	// 王国之路排名
	public void sysn_net_bf_rank(object netData)
	{

	}

	// noobsdk
	public void sys_net_syncStr(object netData)
	{
		IDictionary netMsg = netData as IDictionary; 
		dailyLog.Ins.syncStr = Convert.ToString(netMsg["str"]);
	}

	private void _help_handle_first(speRewardBase rwd)
	{
		// Uses exact equality: with required 1, progress 1 and is_get false a claim is sent, but
		// progress 2 would not trigger it.
		if(rwd.refData.id == first_pay_id && rwd.curProgress == rwd.refData.required && rwd.is_get == false)
		{
			ask_lingqu_first_pay_reward(rwd);
		}
	}
	/// <summary>
	/// Linear search by table id that returns null when absent; get_pay_reward does the same over
	/// list_pays.
	/// </summary>
	public speRewardBase get_login_reward(int id)
	{
		int c = list_logins.Count;
		for (int i = 0; i < c; i++)
		{
			speRewardBase rwd = list_logins[i];
			if (rwd.refData.id == id)
			{
				return rwd;
			}
		}
		return null;
	}

	public speRewardBase get_pay_reward(int id)
	{
		int c = list_pays.Count;
		for (int i = 0; i < c; i++)
		{
			speRewardBase rwd = list_pays[i];
			if (rwd.refData.id == id)
			{
				return rwd;
			}
		}
		return null;
	}

	public void initUICB()
	{
		int c = (int) rewrad_cb_type.rct_max;
		listUICB = new rewardUICallback[c];
		for (int i = 0; i < c; i++) {
			listUICB[i] = new rewardUICallback();
		}
	}

	
	public rewardUICallback getUICB (rewrad_cb_type t)
	{
		int index = (int)t;
		return listUICB[index];
	}

	/// <summary>
	/// Counts mainline entries whose progress equals required exactly, without checking is_get. For
	/// example 3/3 counts but 4/3 does not, and daily entries are not counted.
	/// </summary>
	public int get_complete_reward_count()
	{
		int dcount = list_daily.Count;
		int mcount = list_mainline.Count;

		int ret = 0;
		for(int i = 0; i < mcount; i++)
		{
			mainlineRewardBase mr = list_mainline[i];
			if(mr.curProgress == mr.refData.required)
			{
				ret++;
			}
		}

		return ret;
	} 

	/// <summary>
	/// Returns when both lists are empty, before dailyTimes is read or REWARD_UPDATE is broadcast,
	/// so old lists stay. Each non-empty list fully replaces its own list, and entries are stored
	/// with batch as uuid. Ids missing from rewardDB are logged and dropped.
	/// </summary>
	public void initNetData(IDictionary msg)
	{
		IList<object> daily = (IList<object>)msg["daily"];
		IList<object> mainline = (IList<object>)msg["mainline"];
		if (daily.Count == 0 && mainline.Count == 0)
			return;

		dailyTimes = Convert.ToInt32(msg ["dailyTimes"]);

		if(daily.Count != 0)
		{
			list_daily.Clear();
	
			for (int i = 0; i < daily.Count; i++) {
				IDictionary rwd = (IDictionary)daily [i];
				//id	int	对应日常奖励描述表 ID
				//progress	int	完成度
				//received	bool	玩家是否已领取
				//batch	int	玩家领取的时间点
				int id = Convert.ToInt32(rwd ["id"]);
				int p = Convert.ToInt32(rwd ["progress"]);
				int b = Convert.ToInt32(rwd ["batch"]);

				dailyRewardBase dr = new dailyRewardBase();
				dr.uuid = b;
				dr.curProgress = p;
				dr.is_get = Convert.ToBoolean(rwd["received"]);
				dr.refData = rewardDB.Ins.getDailityReward(id);
				

				if(dr.refData == null)
				{
					Debug.LogError("初始化日常奖励错误");
				}
				else
				{
					list_daily.Add(dr);
				}
			}
		}
		
		if(mainline.Count != 0)
		{
			list_mainline.Clear();
		
			for (int i = 0; i < mainline.Count; i++) {
				IDictionary rwd = (IDictionary)mainline [i];
				//id	int	对应主线成就描述表 ID
				//progress	int	完成度
				//received	bool	玩家是否已领取
				//batch	int	玩家领取的时间点
				int id = Convert.ToInt32(rwd ["id"]);
				int p = Convert.ToInt32(rwd ["progress"]);
				int b = Convert.ToInt32(rwd ["batch"]);
				mainlineRewardBase mr = new mainlineRewardBase();
				mr.is_get = Convert.ToBoolean(rwd["received"]);
				mr.uuid = b;
				mr.curProgress = p;
				mr.refData = rewardDB.Ins.getMainlineReward(id);

				if(mr.refData == null)
				{
					Debug.LogError("初始化主线奖励错误");
				}
				else
				{
					list_mainline.Add(mr);
				}
			}
		}
		gameEventCenter.Broadcast(gameEventCenter.REWARD_UPDATE);
	}

	private dailyRewardBase get_dail_reward(int id)
	{
		int c = list_daily.Count;
		for (int i = 0; i < c; i++)
		{
			dailyRewardBase rwd = list_daily[i];
			if(rwd.refData.id == id) 
			{
				return rwd;
			}
		}
		return null;
	}
	/// <summary>
	/// Merges rather than replaces: entries matched by table id are updated in place, unknown ids
	/// are created, and entries absent from the message remain. refresh_times is read and
	/// REWARD_UPDATE broadcast even when "rwd" is empty.
	/// </summary>
	public void  update_daily_reward(object netData)
	{
	
		IDictionary dn = netData as IDictionary;
		object o = dn ["rwd"];
		IList<object> daily = o as IList<object>;
		if (daily.Count != 0) {
			// 目前是没有去掉 已领取奖励的
			for (int i = 0; i < daily.Count; i++) {
				IDictionary rwd = (IDictionary)daily [i];
				//id	int	对应日常奖励描述表 ID
				//progress	int	完成度
				//received	bool	玩家是否已领取
				//batch	int	玩家领取的时间点
				int id = Convert.ToInt32(rwd ["id"]);
				int p = Convert.ToInt32(rwd ["progress"]);
				int b = Convert.ToInt32(rwd ["batch"]);

				dailyRewardBase  dr = null;
				dailyRewardBase drabse = get_dail_reward(id);
				if(drabse == null)
				{
					dr = new dailyRewardBase();
					dr.refData = rewardDB.Ins.getDailityReward(id);
					
					
					if(dr.refData == null)
					{
						Debug.LogError("生成日常任务失败： " + id);
						continue;
					}
					else
					{
						list_daily.Add(dr);
					}
				}
				else
				{
					dr = drabse;
				}
				dr.is_get = Convert.ToBoolean(rwd["received"]);
				dr.uuid = b;
				dr.curProgress = p;
			}
		}

		dailyTimes = Convert.ToInt32(dn["refresh_times"]);


		gameEventCenter.Broadcast(gameEventCenter.REWARD_UPDATE);
	}
	private mainlineRewardBase get_mainline_reward(int id)
	{
		int c = list_mainline.Count;
		for (int i = 0; i < c; i++)
		{
			mainlineRewardBase rwd = list_mainline[i];
			if(rwd.refData.id == id) 
			{
				return rwd;
			}
		}
		return null;
	}
	/// <summary>
	/// Same merge as the daily update, but an empty list returns early without broadcasting
	/// REWARD_UPDATE.
	/// </summary>
	public void update_mainline_reward(object netData)
	{
		IList<object> mainline = netData as IList<object>;
		if(mainline.Count == 0)
			return;

		if (mainline.Count != 0) {
			// 只添加记录
			
			for (int i = 0; i < mainline.Count; i++) {
				IDictionary rwd = (IDictionary)mainline [i];
				//id	int	对应主线成就描述表 ID
				//progress	int	完成度
				//received	bool	玩家是否已领取
				//batch	int	玩家领取的时间点
				int id = Convert.ToInt32(rwd ["id"]);
				int p = Convert.ToInt32(rwd ["progress"]);
				int b = Convert.ToInt32(rwd ["batch"]);
				mainlineRewardBase mr = null;
				mainlineRewardBase drabse = get_mainline_reward(id);
				if(drabse == null)
				{
					mr = new mainlineRewardBase();
					mr.refData = rewardDB.Ins.getMainlineReward(id);
					
					if(mr.refData == null)
					{
						Debug.LogError("初始化主线奖励错误");
						continue;
					}
					else
					{
						list_mainline.Add(mr);
					}
				}else
				{
					mr = drabse;
				}

				mr.uuid = b;
				mr.curProgress = p;

				mr.is_get = Convert.ToBoolean(rwd["received"]);
			}
		}
		gameEventCenter.Broadcast(gameEventCenter.REWARD_UPDATE);
		
	}

	// 主动发送 领取日常的消息
	public void get_daily_prize(int id, int uuid, packItemCallback ck)
	{
		rewardUICallback cb = getUICB(rewrad_cb_type.rct_get_daily_prize);
		cb.complete_id = id;
		cb.complete_uuid = uuid;
		cb.UICallback = ck;

		gameModule.ask_complete_daily_reward (id, uuid, new packItemCallback (handle_complete_daily));
	}

	// 主动发送 领取主线
	public void get_mainline_prize(int id, int uuid, packItemCallback ck)
	{
		rewardUICallback cb = getUICB(rewrad_cb_type.rct_get_mainline_prize);
		cb.complete_id = id;
		cb.complete_uuid = uuid;
		cb.UICallback = ck;

		gameModule.ask_complete_mainline_reward (id, uuid, new packItemCallback (handle_complete_mainline));
	}
	/// <summary>
	/// Only the UI callback is stored, since the refresh reply is not matched to a list entry.
	/// </summary>
	public void refresh_daily_prize(packItemCallback ck)
	{
		rewardUICallback cb = getUICB(rewrad_cb_type.rct_refresh_daily);
		cb.UICallback = ck;
		gameModule.ask_daily_reward_times (new packItemCallback (handle_refresh_daily));
	}

	public void cost_complete_daily_reward(int id, int uuid, packItemCallback ck)
	{
		rewardUICallback cb = getUICB(rewrad_cb_type.rct_cost_daily_complete);
		cb.complete_id = id;
		cb.complete_uuid = uuid;
		cb.UICallback = ck;
		gameModule.ask_cost_coin_complete_daily_reward (id, uuid, new packItemCallback (handle_cost_complete_daily));

	}

	// 意见反馈
	public void ask_send_player_suggest(string suggest)
	{
		rewardUICallback cb = getUICB(rewrad_cb_type.rct_send_suggest);
		gameModule.ask_send_player_suggest(suggest);
	}

	// 完成日常奖励 回调
	public static void handle_complete_daily(int returnCode, IDictionary d, packItem pack)
	{
		rewardUICallback ocb = Ins.getUICB (rewrad_cb_type.rct_get_daily_prize);
		if (returnCode == 0) {
			for (int i = 0; i < Ins.list_daily.Count; i++) {
				dailyRewardBase t =  Ins.list_daily[i];
				if(t.uuid == ocb.complete_uuid  && t.refData.id == ocb.complete_id)
				{

					Ins.do_get_daily_reward(t);
					t.is_get = true;
				}
			}
		} else {
			UnityEngine.Debug.LogError("领取日常错误： " + returnCode);
		}

		ocb.UICallback(returnCode,null, pack);
	}
	// 完成主线奖励
	public static void handle_complete_mainline(int returnCode, IDictionary d, packItem pack)
	{
		rewardUICallback ocb = Ins.getUICB (rewrad_cb_type.rct_get_mainline_prize);
		if (returnCode == 0) {
			for (int i = 0; i < Ins.list_mainline.Count; i++) {
				mainlineRewardBase t =  Ins.list_mainline[i];
				if(t.uuid == ocb.complete_uuid  && t.refData.id == ocb.complete_id)
				{
					Ins.do_get_mainline_reward(t);
					Ins.list_mainline.Remove(t);
				}
			}
		}

		ocb.UICallback(returnCode,null, pack); 
	}

	/// <summary>
	/// On success the refresh price is deducted from local coins and dailyTimes goes up by one.
	/// </summary>
	public static void handle_refresh_daily(int returnCode, IDictionary d, packItem pack)
	{
		rewardUICallback ocb = Ins.getUICB (rewrad_cb_type.rct_refresh_daily);
		if (returnCode == 0) {
			dotaClient.Ins.theMe.do_reduce_resouce_count_by_id((int)ResourceType.rt_coin,Ins.cost_refresh_daily);
			Ins.dailyTimes++;
		} else {
			UnityEngine.Debug.LogError("刷新日常错误:" + returnCode);
		}
		
		ocb.UICallback(returnCode,null, pack);
	}

	// 花钱快速的完成日常
	public static void handle_cost_complete_daily(int returnCode, IDictionary d, packItem pack)
	{
		rewardUICallback ocb = Ins.getUICB (rewrad_cb_type.rct_cost_daily_complete);
		if (returnCode == 0) {
			for (int i = 0; i < Ins.list_daily.Count; i++) {
				dailyRewardBase t =  Ins.list_daily[i];
				if(t.uuid == ocb.complete_uuid  && t.refData.id == ocb.complete_id)
				{

					Ins.do_get_daily_reward(t);
					dotaClient.Ins.theMe.do_reduce_resouce_count_by_id((int)ResourceType.rt_coin,Ins.cost_complete_coin);
					Ins.list_daily.Remove(t);
				}
			}
		} else {
			UnityEngine.Debug.LogError("花钱完成任务错误 :" + returnCode);
		}

		ocb.UICallback(returnCode,null, pack);
	}

	/// <summary>
	/// Only broadcasts PACK_UPDATE so that pack views refresh.
	/// </summary>
	void do_get_daily_reward(dailyRewardBase daily)
	{
		gameEventCenter.Broadcast(gameEventCenter.PACK_UPDATE);

	}

	void do_get_mainline_reward(mainlineRewardBase mainline)
	{

	}

	// 测试方法
	public void test_create_reward()
	{
		dailyRewardBase drb = new dailyRewardBase();
		int id = 1;
		dailyRewardData content = rewardDB.Ins.getDailityReward(id);
		drb.curProgress = content.required;
		drb.refData = content;
		list_daily.Add(drb);
		
		drb = new dailyRewardBase();
		id = 2;
		content = rewardDB.Ins.getDailityReward(id);
		drb.curProgress = 1;
		drb.refData = content;
		list_daily.Add(drb);

		mainlineRewardBase d = new mainlineRewardBase();
		id = 1;
		mainLineRewardData mcontent = rewardDB.Ins.getMainlineReward(id);
		d.curProgress = 1;
		d.refData = mcontent;
		list_mainline.Add(d);
		
		d = new mainlineRewardBase();
		id = 2;
		mcontent = rewardDB.Ins.getMainlineReward(id);
		d.curProgress = 1;
		d.refData = mcontent;
		list_mainline.Add(d);
		
		d = new mainlineRewardBase();
		id = 3;
		mcontent = rewardDB.Ins.getMainlineReward(id);
		d.curProgress = 1;
		d.refData = mcontent;
		list_mainline.Add(d);
	}

	/// <summary>
	/// Linear search by table id over any reward list, returning null when absent.
	/// </summary>
	private speRewardBase _get_rwd_by_id(List<speRewardBase> list, int id)
	{
		for (int i = 0, l = list.Count; i < l; i++)
		{
			speRewardBase ret = list[i];
			if (ret.refData.id == id)
			{
				return ret;
			}
		}
		return null;
	}
	/// <summary>
	/// Matches reward_id instead of table id; login claim replies are resolved with it.
	/// </summary>
	private speRewardBase _get_rwd_by_rewardid(List<speRewardBase> list, int id)
	{
		for (int i = 0, l = list.Count; i < l; i++)
		{
			speRewardBase ret = list[i];
			if (ret.refData.reward_id == id)
			{
				return ret;
			}
		}
		return null;
	}
	// 发送领取登陆奖励
	public void ask_lingqu_login_reward(speRewardBase rwd)
	{
		Loading.Ins.StartLoading();
		gameModule.ask_lingqu_login_reward(rwd);
	}

	public void ask_lingqu_pay_reward(speRewardBase rwd)
	{
		Loading.Ins.StartLoading();
		gameModule.ask_lingqu_pay_reward(rwd);
	}
	public void ask_lingqu_first_pay_reward(speRewardBase rwd)
	{
		Loading.Ins.StartLoading();
		gameModule.ask_lingqu_first_pay_reward(rwd);
	}
	// 处理服务器的 领取登陆数据
	private void do_lingqu_login_reward(int succ, IDictionary netMsg, packItem pack)
	{
		Loading.Ins.StopLoading();
		if(succ == 0)
		{
			string[] ar = pack.P.Split(',');
			int id = int.Parse(ar[0]);
			speRewardBase rewd = _get_rwd_by_rewardid(list_logins, id);
			if(rewd != null)
			{
				rewd.is_get = true;

			}else
			{
				Debug.LogError("领取登陆错误。。。");
			}
		}
		else
		{
		}
		gameEventCenter<int>.Broadcast(gameEventCenter.REWARD_LOGIN_SUCC, succ);
	}

	/// <summary>
	/// Same parsing as the login reply, but the value is matched against table ids in list_pays;
	/// REWARD_PAY_SUCC is broadcast with the code.
	/// </summary>
	private void do_lingqu_pay_reward(int succ, IDictionary netMsg, packItem pack)
	{
		Loading.Ins.StopLoading();
		if(succ == 0)
		{
			string[] ar = pack.P.Split(',');
			int id = int.Parse(ar[0]);
			speRewardBase rewd = _get_rwd_by_id(list_pays, id);
			if(rewd != null)
			{
				rewd.is_get = true;
				
			}else
			{
				Debug.LogError("领取登陆错误。。。");
			}
		}
		else
		{
		}
		gameEventCenter<int>.Broadcast(gameEventCenter.REWARD_PAY_SUCC, succ);
	}

	/// <summary>
	/// Matches table ids in list_first_pays and broadcasts no event.
	/// </summary>
	private void do_lingqu_first_pay_reward(int succ, IDictionary netMsg, packItem pack)
	{
		Loading.Ins.StopLoading();
		if(succ == 0)
		{
			string[] ar = pack.P.Split(',');
			int id = int.Parse(ar[0]);
			speRewardBase rewd = _get_rwd_by_id(list_first_pays, id);
			if(rewd != null)
			{
				rewd.is_get = true;
				
			}else
			{
				Debug.LogError("领取登陆错误。。。");
			}
		}
		else
		{
		}
	}

	/// <summary>
	/// Static reply entry points: each stops the loading overlay and passes the reply to the
	/// matching instance method through Ins.
	/// </summary>
	public static void handle_lingqu_login_reward(int returnCode, IDictionary d, packItem pack)
	{
		Loading.Ins.StopLoading();
		Ins.do_lingqu_login_reward(returnCode, d, pack);
	}
	public static void handle_lingqu_pay_reward(int returnCode, IDictionary d, packItem pack)
	{
		Loading.Ins.StopLoading();
		Ins.do_lingqu_pay_reward(returnCode, d, pack);
	}
	public static void handle_lingqu_first_pay_reward(int returnCode, IDictionary d, packItem pack)
	{
		Loading.Ins.StopLoading();
		Ins.do_lingqu_first_pay_reward(returnCode, d, pack);
	}
}
