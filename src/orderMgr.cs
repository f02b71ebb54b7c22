using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Orders paid through the platform SDK wait here until the game server reports them done; the
/// shop cell that asked (Fun_Obj, Fun_String) is then told to refresh.
/// </summary>
public class orderMgr
{
	static orderMgr _ins = null;
	public static orderMgr Ins
	{
		get
		{
			if (_ins == null)
			{
				_ins = new orderMgr();
			}
			return _ins;
		}
	}

	public GameObject Fun_Obj = null;
	public string Fun_String = string.Empty;

	public List<string> list_wait_order = new List<string>();

	/// <summary>
	/// The SDK took the payment for this order; the server has not confirmed it yet.
	/// </summary>
	public void enterOrder(string order)
	{
		if (!list_wait_order.Contains(order))
		{
			list_wait_order.Add(order);
		}
	}

	/// <summary>
	/// The server delivered the goods of this order.
	/// </summary>
	public void report_order(string order)
	{
		list_wait_order.Remove(order);
		if (Fun_Obj != null && Fun_String != string.Empty)
		{
			Fun_Obj.SendMessage(Fun_String, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void ask_app_goods_report(string msg)
	{
		Debug.Log("app goods report: " + msg);
		if (Loading.Ins != null)
		{
			Loading.Ins.StopLoading();
		}
	}
}
