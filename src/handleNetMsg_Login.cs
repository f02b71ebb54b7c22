/*
 * Static callbacks for account network requests, each taking the response body, a transport status
 * id and an error string. Each handler first branches on returnID against net_msg_id_define's OK,
 * timeout and HTTP-error values. On OK it parses the body with MiniJSON and reads the result code
 * "r"; "0" means success and, where used, the payload sits under "d". Successful signups, logins
 * and password changes write into dotaClient.Ins.AccInfo. Failures show a NoticeMsg prompt chosen
 * by a string key. Login and guest signup then call gameModule.ask_me_enter_gameServer, and each
 * handler stops the Loading indicator at its own point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class handleNetMsg_Login
{
	public handleNetMsg_Login(){}
	/// <summary>
	/// Stops the loading indicator before any branch, so it is cleared whatever the outcome. On r
	/// "0" the returned id and token become an email-type account, which is copied and backed up.
	/// The UI text is then refreshed, the account button tween is played backwards, and the AT2
	/// prompt and AUI9 sound follow.
	/// </summary>
	public static void handle_user_signup(string str,int returnID,string error)
	{
        Loading.Ins.StopLoading();
		Debug.Log("handle_user_signup");
		if (returnID == net_msg_id_define.NM_OK)
		{
			// The body must be a JSON object, since the deserialized value is cast to IDictionary.
			// "r" is compared as text after ToString, so each branch matches the printed form of
			// the code.
			IDictionary p1 = (IDictionary)Json.Deserialize(str);
			string r = p1["r"].ToString();
			if(r == "0")
			{
				IDictionary d = (IDictionary)p1["d"];
				string id = d["id"].ToString();
				string token = d["token"].ToString();

				// The id, token and account type are set before copyAcc and backupAccount, so both
				// calls run on the new values.
				dotaClient.Ins.AccInfo.strAccount = id;
				dotaClient.Ins.AccInfo.token = token;
				dotaClient.Ins.AccInfo.userAccType = userInfo.accType.ct_email;
				dotaClient.Ins.AccInfo.copyAcc();
				dotaClient.Ins.AccInfo.backupAccount();
                UIMgr.Ins.initUIText();
                // An active object named BT_Account must exist in the scene; if Find returns null,
                // the GetComponent call below throws and the success prompt and sound are never
                // reached.
                GameObject obj = GameObject.Find("BT_Account");
                UIButtonTween b2t = obj.GetComponent<UIButtonTween>();
                b2t.Play(false);
                //创建账号成功的提示
                NoticeMsg.Ins.CallNoticeMsg1Prefab("AT2", 0);
                SoundMag.Ins.Play("AUI9",false,PlayType.PT_Effect);
			}
			else if(r == "1")
			{
                NoticeMsg.Ins.CallNoticeMsg1Prefab("AF21", 0);
			}
            else if (r == "2")
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("AF22", 0);
            }
			else if(r == "3")
			{
                NoticeMsg.Ins.CallNoticeMsg1Prefab("AF23", 0);
			}
			else
			{
                NoticeMsg.Ins.CallNoticeMsg1Prefab("AF11", 0);
			}
            // Runs for every OK response, including success, so each signup result code is written
            // to the error log.
            UnityEngine.Debug.LogError("handle_user_signup r: " + r);
		}
		else if(returnID == net_msg_id_define.NM_TIMEOUT)
		{
		}
		else if(returnID == net_msg_id_define.NM_HTTP_ERROR)
		{
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF28",0);
		}
		else
		{
		}
	}
	
	/// <summary>
	/// Unlike signup, the loading indicator is stopped only on failure paths, so on success it
	/// stays up while ask_me_enter_gameServer runs. On success the id, token and last server are
	/// wrapped in a json_login for initNetAcc. The account is then marked as email type and copied
	/// and backed up before the server entry request.
	/// </summary>
	public static void handle_user_login(string str,int returnID,string error)
	{	
		Debug.Log("handle_user_login");
		if (returnID == net_msg_id_define.NM_OK)
		{
			IDictionary p1 = (IDictionary)Json.Deserialize(str);
			string r = p1["r"].ToString();
			if(r == "0")
			{
				IDictionary d = (IDictionary)p1["d"];
				string id = d["id"].ToString();
				string lastsrv = d["lastsrv"].ToString();
				string token = d["token"].ToString();

				// login.d is assigned into without being created here, so this relies on
				// json_login's constructor creating d; otherwise the next line throws.
				json_login login = new json_login();
				login.d.id = id;
				login.d.token = token;
				login.d.lastsrv = lastsrv;
				
				dotaClient.Ins.AccInfo.initNetAcc(login);
				
				dotaClient.Ins.AccInfo.userAccType = userInfo.accType.ct_email;
				dotaClient.Ins.AccInfo.copyAcc();
				dotaClient.Ins.AccInfo.backupAccount();
				
				gameModule.ask_me_enter_gameServer();		
			}
			else
			{
                Loading.Ins.StopLoading();
                // Codes 1 and 5 both show AF24, while code 4 and any unlisted code both show AF17.
                if (r == "1")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF24", 0);
                }
                else if (r == "2")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF25", 0);
                }
                else if (r == "3")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF26", 0);
                }
                else if (r == "4")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF17", 0);
                }
                else if (r == "5")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF24", 0);
                }
                else
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF17", 0);
                }
                UnityEngine.Debug.LogError("handle_user_default_login r : " + r);
			}	
		}
		else if(returnID == net_msg_id_define.NM_TIMEOUT)
		{
           Loading.Ins.StopLoading();
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF27",0);
			UnityEngine.Debug.LogError("登陆超时");
		}
		else if(returnID == net_msg_id_define.NM_HTTP_ERROR)
		{
            Loading.Ins.StopLoading();
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF28",0);
			UnityEngine.Debug.LogError("登陆HTTP错误");
		}
		else
		{
            Loading.Ins.StopLoading();
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF29", 0);
			UnityEngine.Debug.LogError("登陆其他错误");
		}
	}

	/// <summary>
	/// Parses the same id, lastsrv and token as handle_user_login and passes them to initNetAcc. On
	/// success it only plays AUI1: it sets no account type, makes no backup, sends no server entry
	/// request and does not stop loading. Its failure codes mirror handle_user_login except code 3,
	/// which shows AF20 instead of AF26.
	/// </summary>
	public static void handle_user_default_login(string str,int returnID,string error)
	{
		Debug.Log("handle_user_default_login");
		if (returnID == net_msg_id_define.NM_OK)
		{
			IDictionary p1  = (IDictionary)Json.Deserialize(str);
			string r = p1["r"].ToString();
			if(r == "0")
			{
				IDictionary d = (IDictionary)p1["d"];
				string id = d["id"].ToString();
				string lastsrv = d["lastsrv"].ToString();
				string token = d["token"].ToString();
				
				json_login login = new json_login();
				login.d.id = id;
				login.d.token = token;
				login.d.lastsrv = lastsrv;

                dotaClient.Ins.AccInfo.initNetAcc(login);

                SoundMag.Ins.Play("AUI1", false, PlayType.PT_Effect);
			}
			else
			{
                Loading.Ins.StopLoading();
                if (r == "1")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF24", 0);
                }
                else if (r == "2")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF25", 0);
                }
                else if (r == "3")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF20", 0);
                }
                else if (r == "4")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF17", 0);
                }
                else if (r == "5")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF24", 0);
                }
                else
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF17", 0);
                }
                UnityEngine.Debug.LogError("handle_user_default_login r : " + r);
			}
		}
		else if(returnID == net_msg_id_define.NM_TIMEOUT)
		{
           // Each non-OK transport outcome here also plays the AUI2 sound along with its prompt.
           Loading.Ins.StopLoading();
			UnityEngine.Debug.LogError("登陆超时");
            SoundMag.Ins.Play("AUI2", false, PlayType.PT_Effect);
            Loading.Ins.StopLoading();
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF27", 0);
		}
		else if(returnID == net_msg_id_define.NM_HTTP_ERROR)
		{
            Loading.Ins.StopLoading();
            SoundMag.Ins.Play("AUI2", false, PlayType.PT_Effect);
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF28", 0);
            Loading.Ins.StopLoading();
			UnityEngine.Debug.LogError("登陆HTTP错误");
		}
		else
		{
            Loading.Ins.StopLoading();
            SoundMag.Ins.Play("AUI2", false, PlayType.PT_Effect);
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF29", 0);
            Loading.Ins.StopLoading();
			UnityEngine.Debug.LogError("登陆其他错误");
		}
	}

	/// <summary>
	/// No branch of this handler touches the loading indicator. On success the returned id, key and
	/// token are stored as a guest account, and a game server entry request follows.
	/// </summary>
	public static void handle_guest_signup(string str,int returnID,string error)
	{
		Debug.Log("handle_guest_signup");
		if (returnID == net_msg_id_define.NM_OK)
		{
			IDictionary p1  = (IDictionary)Json.Deserialize(str);
			string r = p1["r"].ToString();
			if(r == "0")
			{
				IDictionary d = (IDictionary)p1["d"];
				string id= d["id"].ToString();
				string key = d["key"].ToString();
				string token = d["token"].ToString();
	
				// The guest type is set before initNetAcc runs. Unlike the email paths, no copyAcc
				// or backupAccount follows.
				dotaClient.Ins.AccInfo.userAccType = userInfo.accType.ct_guest;
				
				json_guest guk = new json_guest();
				// json_guest's d is created and attached explicitly before its fields are filled.
				json_guest_data guk_data = new json_guest_data();
				guk.d = guk_data;
				
				guk.d.id = id;
				guk.d.key = key;
				guk.d.token = token;
				// r receives the transport status, which on this path equals
				// net_msg_id_define.NM_OK, not the JSON result code.
				guk.r = returnID;

				dotaClient.Ins.AccInfo.initNetAcc(guk);

                UIMgr.Ins.initUIText();
				
				gameModule.ask_me_enter_gameServer();
			}
			else
			{
                // Only code 1 gets a prompt; every other non-zero code is written to the log only.
                if (r == "1")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF30", 0);
                }
                
				UnityEngine.Debug.LogError("handle_guest_signup  r: " + r);
			}
		}
		else if(returnID == net_msg_id_define.NM_TIMEOUT)
		{
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF27", 0);
		}
		else if(returnID == net_msg_id_define.NM_HTTP_ERROR)
		{
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF28", 0);
		}
		else
		{
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF29", 0);
		}
	}
    /// <summary>
    /// Stops loading first. A success response is not read for a "d" payload: the account is marked
    /// as email type, copied, backed up, the UI text refreshed and AT3 shown. Failure codes 1 to 4
    /// each map to their own prompt, and any other code shows AT5.
    /// </summary>
    public static void handle_modify_password(string str, int returnID, string error)
    {
        Loading.Ins.StopLoading();
        Debug.Log(str + "   handle_modify_password");
        if (returnID == net_msg_id_define.NM_OK)
        {
            IDictionary p1 = (IDictionary)Json.Deserialize(str);
            string r = p1["r"].ToString();
            if (r == "0")
            {
                dotaClient.Ins.AccInfo.userAccType = userInfo.accType.ct_email;
                dotaClient.Ins.AccInfo.copyAcc();
                dotaClient.Ins.AccInfo.backupAccount();
                UIMgr.Ins.initUIText();

                UnityEngine.Debug.LogError("修改密码成功");
                NoticeMsg.Ins.CallNoticeMsg1Prefab("AT3", 0);
            }
            else
            {
                if (r == "1")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF23", 0);
                }
                else if (r == "2")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF15", 0);
                }
                else if (r == "3")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF12", 0);
                }
                else if (r == "4")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF16", 0);
                }
                else
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AT5", 0);
                }
				UnityEngine.Debug.LogError("修改密码不成功");
            }
        }
        else if (returnID == net_msg_id_define.NM_TIMEOUT)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF27", 0);
        }
        else if (returnID == net_msg_id_define.NM_HTTP_ERROR)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF28", 0);
        }
        else
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF29", 0);
        }
    }

    /// <summary>
    /// On success, reads "user_id" rather than "id", plus a new token, and hands both to
    /// backupBand. It then switches the account type to email, refreshes the UI text and shows AT1.
    /// </summary>
    public static void handle_guest_band(string str, int returnID, string error)
    {
        Loading.Ins.StopLoading();
        Debug.Log("handle_guest_band");
        if (returnID == net_msg_id_define.NM_OK)
        {
            IDictionary p1 = (IDictionary)Json.Deserialize(str);
            string r = p1["r"].ToString();
            if (r == "0")
            {
                IDictionary d = (IDictionary)p1["d"];
                string newid = d["user_id"].ToString();
                string newtoken = d["token"].ToString();
                // backupBand receives the new id and token before userAccType changes from guest
                // to email.
                dotaClient.Ins.AccInfo.backupBand(newid, newtoken);
                dotaClient.Ins.AccInfo.userAccType = userInfo.accType.ct_email;
                UIMgr.Ins.initUIText();
                //创建账户成功的提示
                NoticeMsg.Ins.CallNoticeMsg1Prefab("AT1", 0);

            }
            else
            {
                // Codes 4 and 5 both show AF24, and a non-zero code outside 1 to 5 shows no
                // prompt, only the log line.
                if (r == "1")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF21", 0);
                }
                else if (r == "2")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF16", 0);
                }
                else if (r == "3")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF20", 0);
                }
                else if (r == "4")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF24",  0);
                }
                else if (r == "5")
                {
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("AF24", 0);
                }
                UnityEngine.Debug.LogError("handle_guest_band r: " + r);
            }
        }
        else if (returnID == net_msg_id_define.NM_TIMEOUT)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF27", 0);
        }
        else if (returnID == net_msg_id_define.NM_HTTP_ERROR)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF28", 0);
        }
        else
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF29", 0);
        }
    }
	
	/// <summary>
	/// Parses the body and logs non-zero codes. No branch shows a prompt, changes account data or
	/// touches the loading indicator.
	/// </summary>
	public static void handle_reset_password(string str,int returnID,string error)
	{
		UnityEngine.Debug.Log(str+"   handle_reset_password");
		if (returnID == net_msg_id_define.NM_OK)
		{
			IDictionary p1  = (IDictionary)Json.Deserialize(str);
			string r = p1["r"].ToString();
			if(r == "0")
			{
			}
			else
			{
                UnityEngine.Debug.LogError("handle_guest_band r: " + r);
			}	
		}
		else if(returnID == net_msg_id_define.NM_TIMEOUT)
		{
		}
		else if(returnID == net_msg_id_define.NM_HTTP_ERROR)
		{
		}
		else
		{
		}
	}


}
