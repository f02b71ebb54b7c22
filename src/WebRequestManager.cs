using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Reply of a web request: the body, a net_msg_id_define code and the error text (null on NM_OK).
/// </summary>
public delegate void RequestCallback(string str, int returnID, string error);

/// <summary>
/// Runs the client's WWW requests; Update, called every frame, hands each finished reply to its
/// callback. A request still running after timeout seconds ends with NM_TIMEOUT.
/// </summary>
public class WebRequestManager
{
	class request
	{
		public WWW www;
		public RequestCallback callback;
		public float startTime;
	}

	private static WebRequestManager _ins = null;
	public static WebRequestManager GetInstance()
	{
		if (_ins == null)
		{
			_ins = new WebRequestManager();
		}
		return _ins;
	}

	public float timeout = 20.0f;

	List<request> list_request = new List<request>();

	public void SendRequest(string url, RequestCallback callback)
	{
		SendRequest(url, null, callback);
	}

	public void SendRequest(string url, WWWForm form, RequestCallback callback)
	{
		request req = new request();
		req.callback = callback;
		req.startTime = Time.realtimeSinceStartup;
		try
		{
			req.www = (form == null) ? new WWW(url) : new WWW(url, form);
		}
		catch (Exception e)
		{
			Debug.LogError("SendRequest " + url + " : " + e.Message);
			callback(string.Empty, net_msg_id_define.NM_EXCEPTION, e.Message);
			return;
		}
		list_request.Add(req);
	}

	public void Update()
	{
		if (list_request.Count == 0)
		{
			return;
		}

		// Callbacks may send new requests, so the finished ones are taken out first.
		List<request> done = new List<request>();
		float now = Time.realtimeSinceStartup;
		for (int i = list_request.Count - 1; i >= 0; i--)
		{
			request req = list_request[i];
			if (req.www.isDone || now - req.startTime >= timeout)
			{
				done.Insert(0, req);
				list_request.RemoveAt(i);
			}
		}

		for (int i = 0; i < done.Count; i++)
		{
			request req = done[i];
			if (!req.www.isDone)
			{
				req.www.Dispose();
				req.callback(string.Empty, net_msg_id_define.NM_TIMEOUT, "timeout");
			}
			else if (req.www.error != null)
			{
				string error = req.www.error;
				req.www.Dispose();
				req.callback(string.Empty, net_msg_id_define.NM_HTTP_ERROR, error);
			}
			else
			{
				string text = req.www.text;
				req.www.Dispose();
				req.callback(text, net_msg_id_define.NM_OK, null);
			}
		}
	}
}
