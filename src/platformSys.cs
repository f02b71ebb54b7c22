using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The platform the client runs on: which user type and channel it reports, whether the login goes
/// through the platform's SDK, and paying through it.
/// </summary>
public class platformSys
{
	private static platformSys _ins = null;
	public static platformSys Ins
	{
		get
		{
			if (_ins == null)
			{
				_ins = new platformSys();
			}
			return _ins;
		}
	}

	public basePlatform curPlatform = null;
	public users_type cur_users = users_type.ut_app;
	public channel_sur cur_channel;

	/// <summary>
	/// A build without a platform SDK (not Android/iOS) logs in with the game's own accounts.
	/// </summary>
	public bool is_develop = true;
	public bool is_momo = false;

	/// <summary>
	/// Picks the platform after the bulletin and moves on to its login screen.
	/// </summary>
	public void init_platform()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			curPlatform = new jiuyaoPlatform();
			is_develop = false;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			curPlatform = new ppPlatform();
			is_develop = false;
		}
		else
		{
			curPlatform = new basePlatform();
			is_develop = true;
		}

		dotaClient.Ins.mainState.changeState(is_develop ? "login" : "platformLogin");
	}

	public channel_sur get_channel_sur()
	{
		return cur_channel;
	}

	/// <summary>
	/// A message from the native side: JSON with "result"; "0" means the platform user logged
	/// out, so the game goes back to login.
	/// </summary>
	public void handle_xcode_msg(string msg)
	{
		Debug.Log("handle_xcode_msg: " + msg);
		IDictionary d = MiniJSON.Json.Deserialize(msg) as IDictionary;
		if (d == null)
		{
			return;
		}
		if (Convert.ToString(d["result"]) == "0")
		{
			dotaClient.Ins.re_login_game(true);
		}
	}

	/// <summary>
	/// Pays for shop goods through the platform SDK; the order is confirmed by its pay callback.
	/// </summary>
	public void ask_buy_platform_goods(int goods_id, int count)
	{
		shopItemDb db = goodsDB.Ins.getRMBGoods(goods_id);
		if (db == null || yj_sdk.Instance == null)
		{
			Debug.LogError("ask_buy_platform_goods: no goods or sdk " + goods_id);
			return;
		}
		string order = db.goods_no + "_" + DateTime.Now.Ticks.ToString();
		yj_sdk.Instance.Pay((int)(db.renmingbi * 100), db.name, count, order);
	}
}
