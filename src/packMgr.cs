using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Queues the packed game requests and posts them, a batch at a time, to gameModule.gameUrl.
/// Request form: token, player_id, data = JSON list of {"id","M","A","P","E"}.
/// Reply: JSON {"r": code, "s": [sync {"t","i"}], "d": [{"id","r","d"}], "e": [sync {"t","i"}]};
/// "s" is applied before the packs' callbacks, "e" after them. A failed post is resent while the
/// packs have sendTimes left.
/// </summary>
public class packMgr
{
	private static packMgr _ins = null;
	public static packMgr Ins
	{
		get
		{
			if (_ins == null)
			{
				_ins = new packMgr();
			}
			return _ins;
		}
	}

	public int max_send_times = 3;

	int cur_pack_id = 0;
	List<packItem> list_wait = new List<packItem>();
	List<packItem> list_sending = new List<packItem>();
	bool is_sending = false;
	int send_serial = 0;

	public int applyPackID()
	{
		cur_pack_id++;
		return cur_pack_id;
	}

	public void addPack(packItem pack)
	{
		list_wait.Add(pack);
	}

	/// <summary>
	/// Queues the pack unless the same request (M and A) is already waiting or on its way.
	/// </summary>
	public void limitSendPack(packItem pack)
	{
		if (is_pending(list_wait, pack) || is_pending(list_sending, pack))
		{
			Debug.Log("pack is waiting: " + pack.M + "/" + pack.A);
			return;
		}
		addPack(pack);
	}

	bool is_pending(List<packItem> list, packItem pack)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].M == pack.M && list[i].A == pack.A)
			{
				return true;
			}
		}
		return false;
	}

	public void ask_limit_sync()
	{
		packItem pack = new packItem();
		pack.id = applyPackID();
		pack.M = "player";
		pack.A = "sync";
		pack.P = string.Empty;
		pack.setCallBack(netSyncMgr.handle_send_sync_info);
		limitSendPack(pack);
	}

	public void clear()
	{
		list_wait.Clear();
		list_sending.Clear();
		is_sending = false;
		send_serial++;
	}

	public void Update()
	{
		if (is_sending || list_wait.Count == 0)
		{
			return;
		}

		list_sending.AddRange(list_wait);
		list_wait.Clear();
		post();
	}

	void post()
	{
		List<object> data = new List<object>();
		for (int i = 0; i < list_sending.Count; i++)
		{
			packItem p = list_sending[i];
			Dictionary<string, object> one = new Dictionary<string, object>();
			one["id"] = p.id;
			one["M"] = p.M;
			one["A"] = p.A;
			one["P"] = p.P;
			one["E"] = p.E;
			data.Add(one);
		}

		WWWForm form = new WWWForm();
		form.AddField("token", dotaClient.Ins.AccInfo.token == null ? string.Empty : dotaClient.Ins.AccInfo.token);
		form.AddField("player_id", dotaClient.Ins.AccInfo.player_id == null ? string.Empty : dotaClient.Ins.AccInfo.player_id);
		form.AddField("data", Json.Serialize(data));

		is_sending = true;
		int serial = send_serial;
		WebRequestManager.GetInstance().SendRequest(gameModule.gameUrl, form, delegate(string str, int returnID, string error)
		{
			if (serial == send_serial)
			{
				handle_reply(str, returnID, error);
			}
		});
		netSyncMgr.Ins.report_pack_send_time();
	}

	void handle_reply(string str, int returnID, string error)
	{
		IDictionary reply = null;
		if (returnID == net_msg_id_define.NM_OK)
		{
			reply = Json.Deserialize(str) as IDictionary;
		}

		if (reply == null)
		{
			resend(returnID, error);
			return;
		}

		List<packItem> packs = new List<packItem>(list_sending);
		list_sending.Clear();
		is_sending = false;

		int r = Convert.ToInt32(reply["r"]);
		if (r != 0)
		{
			packCallBack.handle_net_code_msg(r, str);
		}

		if (reply.Contains("s"))
		{
			helpFunction.sysc_data_from_net(reply["s"]);
		}

		List<object> results = reply["d"] as List<object>;
		if (results != null)
		{
			for (int i = 0; i < results.Count; i++)
			{
				IDictionary one = results[i] as IDictionary;
				int id = Convert.ToInt32(one["id"]);
				packItem pack = packs.Find(delegate(packItem p) { return p.id == id; });
				if (pack == null)
				{
					Debug.LogError("pack reply without request id: " + id);
					continue;
				}
				pack.Execute(Convert.ToInt32(one["r"]), one["d"] as IDictionary, pack);
			}
		}

		if (reply.Contains("e"))
		{
			helpFunction.sysc_data_from_net_end(reply["e"]);
		}
	}

	/// <summary>
	/// A pack with sendTimes left is sent again (one fewer left); one with none (battle results
	/// are queued with 0) is dropped and the waiting indicator stopped.
	/// </summary>
	void resend(int returnID, string error)
	{
		Debug.LogError("pack send error: " + returnID + " " + error);
		List<packItem> again = new List<packItem>();
		bool dropped = false;
		for (int i = 0; i < list_sending.Count; i++)
		{
			packItem p = list_sending[i];
			if (p.sendTimes > 0)
			{
				p.sendTimes--;
				again.Add(p);
			}
			else
			{
				dropped = true;
			}
		}

		list_sending.Clear();
		list_sending.AddRange(again);
		if (list_sending.Count > 0)
		{
			post();
		}
		else
		{
			is_sending = false;
		}

		if (dropped)
		{
			Debug.LogError("pack dropped after its sends ran out");
			if (Loading.Ins != null)
			{
				Loading.Ins.StopLoading();
			}
		}
	}
}
