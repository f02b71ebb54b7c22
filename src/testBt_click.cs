/*
 * Test component that queues a request on each click. Every request_delay_time seconds it
 * serialises the whole queue to JSON in a form field named "pack". The web request manager is
 * ticked every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class request
{
	public int id;
	
	public string A;
	public string M;
	public string P;
	
	public request()
	{
		// The static counter is pre-incremented, so after Start resets it to 0 the first request
		// gets id 1.
		id = ++testBt_click.s_request_id;
	}
}

public class testBt_click : MonoBehaviour {
	public List<request> list_request;
	
	public static int s_request_id = 0;
	public float request_last_time = 0f;
	public float request_delay_time = 10f;
	
	public static string url = "http://localhost/Server/dota/game/index.php/Request/unpack/";
	
	// Use this for initialization
	void Start () 
	{
		list_request = new List<request>();
		s_request_id = 0;
		request_last_time = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		WebRequestManager.GetInstance().Update();
		float curr_time = Time.time;
		
		// With the default 10 second delay, a frame at 12.3s after one at 2.0s passes the check
		// and resets the timer.
		if (curr_time - request_last_time >= request_delay_time)
		{
			request_last_time = curr_time;
			
			if(list_request.Count <= 0)
				return;
			
			WWWForm normalData = new WWWForm();
			
			string sjson = string.Empty;
			sjson = JsonMapper.ToJson (list_request);
			
			normalData.AddField("pack", sjson);
		}
	}
	
	void OnClick () {
		request temp = new request();
		temp.M = "Equip";
		temp.A = "lvlup";
		temp.P = "1";
		list_request.Add (temp);
	}
	
	void callback_request(string str , int returnID , string error)
	{
	}
}
