/*
 * Fetches the server list and the config database's address over HTTP, falling back to a backup
 * list that maps domains to IPs. Ins builds the single instance, reads the local updateSrvIP
 * settings into the URLs and version, and may switch svr_url to the development list.
 * ask_net_config requests svr_url; the static handler stops the loading screen, and do_net_config
 * parses the JSON reply. init_net_cfg then fills serverListMgr, the validity flag and list_cfg
 * through handle_msg_srvList, and tells verifyConfigState to go on. A failed request goes through
 * do_svr_error, which asks the backup list and rewrites svr_url's domain to an IP, until the
 * shared ask_svr_times counter reaches 3.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System.IO;
using Convert = System.Convert;


/// <summary>
/// 校验配置文件是否更新
/// </summary>
public class configVerifyMgr : gameModulebase
{
    private static configVerifyMgr _ins = null;



    /// <summary>
    /// These are static, so values read by the updateSrvIP parsers replace them for every caller;
    /// the keys LOGIN_IP, gg_IP and pomelo set these three, and pomeloPort is never read from the
    /// file.
    /// </summary>
    public static string LOGIN_IP = "http://203.0.113.10:8888/dotatest/login/";
    public static string gg_IP = "http://203.0.113.11:1sdfs0500/dotatest/goddess/index.php/notice/index/";
    public static string LOGIN_IP_DEV = "http://203.0.113.10:8888/dotatest/login/";
    public static string pomelo = "172.16.1.30:3014";//正服
    public static int pomeloPort = 3014;
    



	/// <summary>
	/// Replaced by the server_list key, by svr_url_Dev in Ins when the version contains "2.0.0",
	/// and by do_bak_net_config when it swaps the domain for a backup IP.
	/// </summary>
	public string svr_url = "http://203.0.113.10:8888/dotatest/goddess/index.php/srvManage/index/";
    /// <summary>
    /// Set from the "file" field of a srvList reply; the parsers match a DB_URL key but leave this
    /// field as it is.
    /// </summary>
    public string DB_URL = "http://203.0.113.10:8888/dotatest/goddess/configFiles/";

    //备份服务器列表地址
    public string bak_svr_url = "http://203.0.113.12:81/localdns.txt";

    //开发/测试服务器列表地址
    public string svr_url_Dev = "http://203.0.113.11:10500/dotatest/goddess/srvList_";

    // 跑马灯
    public string huodong_url = "http://www.sina.com";

    // 客户端版本号
    public string clienVersion = "2.0.0";

    //检查和法性
    public int is_hefa = 0;
    //客户端下载连接
    public string client_url = string.Empty;

    //第三方商店
    public string store_briteno = "https://store.example/app/game-client";

    //服务器配置
    public string svr_ver = string.Empty;

    /// <summary>
    /// Each srvList reply appends one entry, and dotaClient takes the zipMd5 of the last entry as
    /// the database's MD5.
    /// </summary>
    public List<configInfo> list_cfg = new List<configInfo>();
    /// <summary>
    /// Counts list requests, both main and backup; do_svr_error stops retrying once it reaches 3.
    /// </summary>
    public int ask_svr_times = 0;
    public static configVerifyMgr Ins
    {
        get
        {

            if (_ins == null)
            {
                _ins = new configVerifyMgr();
				_ins.init_update_srv_ip();

                // This runs after the file is read, so with the default "2.0.0", or a ver_ss value
                // containing it, the development list URL overrides any server_list from the file.
                if (_ins.clienVersion.Contains("2.0.0"))
                {
                    _ins.svr_url = _ins.svr_url_Dev;
                }

            }

           return _ins;

        }

    }

    public override void re_login_game()
    {
        // A new login gets the full three requests again before the error notice appears.
        ask_svr_times = 0;
    }




    #region 配置文件获取


    public void init_config()
    {

    }

    /// <summary>
    /// Throws if the Settings/updateSrvIP resource is missing, because o is then null when ToString
    /// is called.
    /// </summary>
    public void init_update_srv_ip()
    {
        Object o = Resources.Load("Settings/updateSrvIP");

        string strAllLine = o.ToString();



        // Splitting on both '\r' and '\n' leaves empty entries between CRLF pairs. Those entries
        // split to one part and are skipped.
        string[] StrAryLine = strAllLine.Split(new char[] { '\r', '\n' });


        for (int i = 0; i < StrAryLine.Length; i++)
        {
            string[] str_line = StrAryLine[i].Split('=');
            if (str_line.Length == 2)
            {
                if (str_line[0] == "server_list")
                {
                    svr_url = (str_line[1]);
                }
                else if (str_line[0] == "DB_URL")
                {
                }
                else if (str_line[0] == "ver_ss")
                {
                    clienVersion = str_line[1];
                }
                else if (str_line[0] == "LOGIN_IP")
                {
                    LOGIN_IP = str_line[1];
                }
                else if (str_line[0] == "gg_IP")
                {
                    gg_IP = str_line[1];
                }
                else if (str_line[0] == "pomelo")
                {
                    pomelo = str_line[1];
                }
            }
        }
    }

	/// <summary>
	/// Applies the same keys as init_update_srv_ip to text passed in. Because it splits only on
	/// '\n', a value from a CRLF file keeps its trailing '\r', e.g. "ver_ss=2.0.0\r" gives
	/// clienVersion "2.0.0\r".
	/// </summary>
	public void cb_readfile(string result)
	{

		Debug.Log("init_update_srv_ip_33333---"+result);
		
		string strAllLine =  result;

		
		
		
		string[] StrAryLine = strAllLine.Split(new char[] { '\n' });
		
		
		for (int i = 0; i < StrAryLine.Length; i++)
		{
			string[] str_line = StrAryLine[i].Split('=');
			if (str_line.Length == 2)
			{
				if (str_line[0] == "server_list")
				{
					svr_url = (str_line[1]);
				}
				else if (str_line[0] == "DB_URL")
				{
				}
				else if (str_line[0] == "ver_ss")
				{
					clienVersion = str_line[1];
				}

				else if (str_line[0] == "LOGIN_IP")
				{
					LOGIN_IP = str_line[1];
				}
				else if (str_line[0] == "gg_IP")
				{
					gg_IP = str_line[1];
				}
				else if (str_line[0] == "pomelo")
				{
					pomelo = str_line[1];
				}
			}
		}
	}
    /// <summary>
    /// File.ReadAllLines does the line splitting itself, so CRLF endings leave no '\r' in the
    /// values. A missing file throws.
    /// </summary>
    public void init_update_srv_ip_2()
    {

        string file_path = Application.streamingAssetsPath + "//updateSrvIP.txt";

        string[] strAllLine = File.ReadAllLines(file_path);

        for (int i = 0; i < strAllLine.Length; i++ )
        {
            string[] str_line = strAllLine[i].Split('=');
            if (str_line.Length == 2 )
            {
                if (str_line[0] == "server_list")
                {
                    svr_url = ( str_line[1]);
                }
                else if (str_line[0] == "DB_URL")
                {
                }
                else if (str_line[0] == "ver_ss")
                {
                    clienVersion = str_line[1];
                }

                else if (str_line[0] == "LOGIN_IP")
                {
                    LOGIN_IP = str_line[1];
                }
                else if (str_line[0] == "gg_IP")
                {
                    gg_IP = str_line[1];
                }
                else if (str_line[0] == "pomelo")
                {
                    pomelo = str_line[1];
                }
            }

        }



    }



	private void LoadIPConfig()
	{
		WWW jsonReader = new WWW(Application.streamingAssetsPath + "//updateSrvIP.txt");
		while (!jsonReader.isDone) { }
		string strAllLine = jsonReader.text;
		Debug.LogError(strAllLine);
	}

    /// <summary>
    /// 得到本地数据库
    /// </summary>
    /// <returns></returns>
    public string get_cur_db_name()
    {
        string db_version = string.Empty;

        serverInfo curInfo = serverListMgr.Ins.getCurServer();

        // With no server chosen the result is an empty string.
        if (curInfo == null)
        {
            return db_version;
        }

        db_version = "dota_config_" + curInfo.config_version;
        return "dota_config";
    }


    //请求配置文件
    public void init_net_cfg(System.Collections.IDictionary cfg)
    {

        // The reply holds a "msg" list of entries, each with a name "i" and a body "d"; only the
        // entry named "srvList" is used, and any others are skipped.
        List<System.Object> list = cfg["msg"] as List<System.Object>;
        int nCount = list.Count;

        for (int i = 0; i < nCount; i++)
        {
            System.Collections.IDictionary dTemp = list[i] as System.Collections.IDictionary;

            string key = Convert.ToString(dTemp["i"]);
            System.Collections.IDictionary value = dTemp["d"] as System.Collections.IDictionary;


            if (key == "srvList")
            {
                handle_msg_srvList(value);

            }
        }

        // Only while the state machine is in verifyConfigState does the reply move verification
        // on. In any other state it is just logged.
        verifyConfigState state = dotaClient.Ins.mainState.GetCurState() as verifyConfigState;
        if ( state != null )
        {
            state.verify_cfg_form_net();
        }
        else
        {
            Debug.LogError("当前状态错误：　");
        }
    }


    //net:获取配置文件
    public string getConfigFullName(string cfg_no)
    {
        // cfg_no is not used, so every version maps to the same file name; dotaClient adds ".zip"
        // for the download in the cache folder.
        string full_name = "dota_config" + ".db";

        return full_name;
    }

    public int addCfg(configInfo cfg)
    {
        list_cfg.Add(cfg);
        // Returns the new count, i.e. 1 for the first entry added.
        return list_cfg.Count;
    }

    public void ask_net_config()
    {
        string s = Random.Range(1, 1000000).ToString();
        string url = svr_url;
        // The callback is the static handle_net_config, which reaches this instance through Ins.
        WebRequestManager.GetInstance().SendRequest(url, handle_net_config);

        if (dotaClient.Ins.isTestMod)
        {
            Debug.LogError("网络同步配置文件： " + url);
        }
        

        // handle_net_config stops this loading screen when the reply arrives.
        Loading.Ins.StartLoading();
        ask_svr_times++;
    }

    /// <summary>
    /// 请求备份服务器列表
    /// </summary>
    public void ask_bak_net_config()
    {
        string s = Random.Range(1, 1000000).ToString();
        // The random query string makes each backup request's URL differ.
        string url = bak_svr_url + "?" + s;
        WebRequestManager.GetInstance().SendRequest(url, handle_bak_net_config);

        Debug.LogError("请求备份服务器列表： " + url);
        Loading.Ins.StartLoading();
        ask_svr_times++;
    }
   
    /// <summary>
    /// 解析配置文件
    /// </summary>
    /// <param name="msg"></param>
    public void handle_msg_srvList(System.Collections.IDictionary msg)
    {
        //配置文件ID
        string no = Convert.ToString(msg["ver"]);
        //最新版本号
        svr_ver = no;
        string zipMd5 = Convert.ToString(msg["md5zip"]);
        string db_url = Convert.ToString(msg["file"]);
        DB_URL = db_url;
        // Throws if "srv" is missing or is not a list, since list is then null.
        List<System.Object> list = msg["srv"] as List<System.Object>;
        int nCount = list.Count;

        //服务器初始化状态,(开发阶段)
        if (ServerList.ins != null && ServerList.ins.isBeginCallBack)
        {
            serverListMgr.Ins.dic_servers.Clear();
        }

        for (int i = 0; i < nCount; i++)
        {
            System.Collections.IDictionary lblAccList = list[i] as System.Collections.IDictionary;

            int id = Convert.ToInt32(lblAccList["server_id"]);
            string name = Convert.ToString(lblAccList["name"]);
            string url = Convert.ToString(lblAccList["url"]);
            // Every server gets the reply's single "ver" as its config version.
            string version = no;
            string status = Convert.ToString(lblAccList["status"]);

            serverInfo newServerInfo = new serverInfo();
            newServerInfo.id = id;
            newServerInfo.name = name;
            newServerInfo.gameIP = url;
            newServerInfo.config_version = version;
            newServerInfo.status = status;

            serverListMgr.Ins.add_server_form_net(newServerInfo);

        }


        //init 服务器

        serverListMgr.Ins.init();

        //刷新和发性 客户端
        handle_client_hefaxing(msg);

        configInfo newCfg = new configInfo();

        newCfg.no = no;
        newCfg.zipMd5 = zipMd5;
        list_cfg.Add(newCfg);

        // Clearing isBeginCallBack makes later replies add to the server list instead of clearing
        // it.
        if (ServerList.ins != null)
        {
            ServerList.ins.setData();
            ServerList.ins.isBeginCallBack = false;
        }

    }


    public void handle_client_hefaxing(System.Collections.IDictionary msg)
    {
         // A value of 0 makes is_hefaxing_juge show the update notice.
         is_hefa = Convert.ToInt32(msg["isValid"]);

         client_url = Convert.ToString(msg["clientUrl"]);

    }

    /// <summary>
    /// 更新安装包
    /// </summary>
    /// <param name="isUpdate"></param>
    public void do_update_client(bool isUpdate)
    {
        // Opens the client download link and quits whatever isUpdate is.
        Application.OpenURL(client_url);
        Application.Quit();
    }

    /// <summary>
    /// 和法性判断
    /// </summary>
    /// <returns></returns>
    public int is_hefaxing_juge()
    {
        if ( is_hefa == 0 )
        {
			// The notice's callback is do_update_client, so confirming it opens client_url and
			// quits; the gray panel covers the screen behind it.
			NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.server_err_2, Ins.do_update_client);
            NoticeMsg.Ins.GrayPanel.SetActive(true);
        }

        return is_hefa;
    }


    /// <summary>
    /// 请求服务器配置文件->请求备份服务器->
    /// </summary>
    public void do_svr_error()
    {
        // Example: the first request sets the count to 1; a failure asks the backup list (2); its
        // success asks svr_url again (3); a further failure lands here with 3 and shows the retry
        // notice.
        if (ask_svr_times >= 3)
        {
            if (NoticeMsg.Ins != null) {
                NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.server_err_5, Ins.re_ask_svrList);
            }
            return;
        }


        ask_bak_net_config();
    }


    public void re_ask_svrList(bool isRelogin)
    {
        if (isRelogin)
        {
            // The counter is not reset here, so if this retry fails as well, the count is already
            // past 3 and do_svr_error goes straight back to the notice.
            ask_net_config();
        }
        else
        {
            Application.Quit();
        }
    }


    public void do_net_config(string str,int returnID,string error)
    {

        if (returnID == net_msg_id_define.NM_OK)
        {
            if (dotaClient.Ins.isTestMod)
            {
                Debug.LogError("网络同步配置文件成功" + str);

            }
            

            System.Collections.IDictionary sCfg = (System.Collections.IDictionary)Json.Deserialize(str);
            init_net_cfg(sCfg);
        }
        else
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF28", 0);
            Debug.LogError("网络同步配置文件错误 正在请求备份服务器:  " + returnID + error);
            do_svr_error();
        }

    }

    /// <summary>
    /// 备份服务器
    /// </summary>
    /// <param name="str"></param>
    /// <param name="returnID"></param>
    /// <param name="error"></param>
    public void do_bak_net_config(string str, int returnID, string error)
    {

        if (returnID == net_msg_id_define.NM_OK)
        {
            List<ym_ip> l_ym_ip = new List<ym_ip>();

            System.Collections.IDictionary sCfg = MiniJSON.Json.Deserialize(str) as System.Collections.IDictionary;

            System.Collections.IDictionary data = sCfg["data"] as System.Collections.IDictionary;



            // Each key of "data" is a domain and each value is its IP.
            foreach (System.Collections.DictionaryEntry entry in data)
            {
                string v_ip = Convert.ToString(entry.Value);
                string v_ym = Convert.ToString(entry.Key);
                ym_ip pam = new ym_ip();
                pam.ym = v_ym;
                pam.ip = v_ip;

                l_ym_ip.Add(pam);
            }

            string cur_ym = get_ym_by_url(svr_url);

            ym_ip cur_ym_info =  get_ym_cfg(l_ym_ip, cur_ym);

            if (cur_ym_info != null)
            {
                string cur_ip = cur_ym_info.ip;
                cur_ip = "http://" + cur_ip;
                svr_url = svr_url.Replace(cur_ym, cur_ip);
                ask_net_config();
            }
            else
            {
                Debug.LogError("服务端无域名配置");
                NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.server_err_8, 0);
            }
        }
        else
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("AF28", 0);
            Debug.LogError("备份服务器错误:  " + returnID + error);
        }

    }

    /// <summary>
    /// Returns the URL up to and including the first ".com", or an empty string when the URL has
    /// none.
    /// </summary>
    public string get_ym_by_url(string url)
    {
        string cur_ym = string.Empty;
        int index = url.IndexOf(".com");
        int lastIndex = index + 4;
        if (index < 0 || lastIndex > url.Length)
        {
            return cur_ym;
        }
        cur_ym = url.Substring(0, index + 4);
        return cur_ym;
    }


    private ym_ip get_ym_cfg(List<ym_ip> list, string ym)
    {
        string temp_ym = ym;
        if (temp_ym.Contains("http://"))
        {
            int length = temp_ym.Length;
            temp_ym = temp_ym.Substring(7, length - 7);
        }
        int nCount = list.Count;
        for (int i = 0; i < nCount; i++)
        {
            ym_ip cfg = list[i];
            // The first entry whose domain equals the stripped one wins; with no match the result
            // is null.
            if (cfg.ym == temp_ym)
            {
                return cfg; ;
            }
        }
        return null;
    }


    #endregion



    /// <summary>
    /// Web request callbacks are static, so both handlers route through Ins after the loading
    /// screen is closed.
    /// </summary>
    public static void handle_net_config(string str, int returnID, string error)
    {
        Loading.Ins.StopLoading();
        Ins.do_net_config(str, returnID, error);
    }

    //备份服务器列表
    public static void handle_bak_net_config(string str, int returnID, string error)
    {
        Loading.Ins.StopLoading();
        Ins.do_bak_net_config(str, returnID, error);
    }

    
}

/// <summary>
/// One received srvList version: its id ("ver") and the MD5 of its zipped database ("md5zip").
/// </summary>
public class configInfo
{
    public string no;
    public string zipMd5;
}


public class ym_ip
{
    public string ym = string.Empty;
    public string ip = string.Empty;
}
