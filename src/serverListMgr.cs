/*
 * Keeps the server list, picks the current server and builds the login and game request URLs from
 * it. Servers are added by id from the network, init picks the saved, a fallback or the default
 * id, and setCurServerID stores the choice, rebuilds the module URLs and refreshes the server name
 * in the UI. serverInfo turns its numeric status text into a colored label through the two static
 * tables.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class serverListMgr {
	public Dictionary<int,serverInfo> dic_servers=new Dictionary<int, serverInfo>();
	public int curServerID;
    public bool isInitToUI = false;

	private static serverListMgr _ins=null;

    public UIGrid grid;

    /// <summary>
    /// Indexed by the parsed status string, so valid statuses are 0 to 6.
    /// </summary>
    public static string[] state_to_describe = new string[] { "关闭", "新区", "火爆", "火爆", "维护","推荐","爆满" };
    public static string[] state_to_color = new string[] { "[00000]", "[6dcc3d]", "[e61717]", "[e61717]", "[9C9C9C]","[6dcc3d]","[e61717]" };

    public static  serverListMgr Ins
    {
        get {
            if (_ins == null) {
                _ins = new serverListMgr();
            }
            return _ins;
        }
    }

	public void add_server_form_net(serverInfo info)
	{
		if (!dic_servers.ContainsKey(info.id))
		{
            // Every registered server gets the login address overwritten, and for a duplicate id
            // the first entry is kept and an error is logged.
            info.ip = configVerifyMgr.LOGIN_IP;
            dic_servers.Add(info.id, info);
		}
		else
		{
			Debug.LogError("重复注册服务器列表");
		}
	}

	public void initServerList()
	{
        init();
	}

    /// <summary>
    /// An unknown id is logged and ignored, leaving the current server unchanged. Otherwise the id
    /// is saved to PlayerPrefs before the URLs are rebuilt.
    /// </summary>
    public void setCurServerID(int id)
    {
        UnityEngine.Debug.Log("setCurServerID" + id);
        serverInfo info = null;
        dic_servers.TryGetValue(id, out info);

        if (info == null)
        {
            UnityEngine.Debug.LogError("根本不存在这个服务器");
            return;
        }
        
        curServerID = id;
        PlayerPrefs.SetInt("server_id", curServerID);
        initServerInfo();
        if (UIMgr.Ins != null)
        {
            UIMgr.Ins.refresh_server_name();
        }
        UnityEngine.Debug.Log("本次设置的登陆的服务器地址为： " + info.ip);
    }

    public void initServerInfo()
    {
        serverInfo info=null;
        dic_servers.TryGetValue(curServerID, out info);

        if (info != null)
        {
            string ip=info.ip;

            string gameip=info.gameIP;

            // The login URL always uses the configured login address, and the game URLs are built
            // from the server's gameIP.
            loginModule.Useurl = configVerifyMgr.LOGIN_IP + "index.php/User/";

            gameModule.GAME_IP = gameip;
            gameModule.gameUrl = gameModule.GAME_IP + "index.php/Request/unpack/";

            gameModule.gameUrl_player = gameModule.GAME_IP + "index.php/Player/";
            gameModule.gameUrl_user = gameModule.GAME_IP + "index.php/User/";
            gameModule.gameUrl_map = gameModule.GAME_IP + "index.php/Map";
            
        }
        else
        {
            Debug.LogError("不能初始化服务器信息");
        }
    }

    public void init()
    {
        // GetInt returns 0 when nothing was saved.
        int sid=PlayerPrefs.GetInt("server_id");
        if (!dic_servers.ContainsKey(sid))
        {
            // If the saved id is not registered, sid becomes whichever key the enumeration yields
            // last. An empty list leaves the saved value in place.
            foreach (KeyValuePair<int, serverInfo> item in dic_servers)
            {
                sid = item.Key;
            }
        }
        // With nothing saved and no servers registered, sid stays 0 and 10001 is tried, which
        // setCurServerID rejects unless it is registered.
        if (sid == 0)
        {
            setCurServerID(10001);
        }
        else
        {
            setCurServerID(sid);
        }
    }
    
	public serverInfo getCurServer()
	{
        serverInfo info = null;
        dic_servers.TryGetValue(curServerID, out info);
	
		return info;
	}
}

public class serverInfo
{
	public int id;
	public string ip;
    public string gameIP;
    public string gonggao_IP;
	public string name;
    public string describe;
    public string status;
    public string config_version;
    public string port;
    
    public string getName()
    {
        return name;
    }

    public string getStatusColor()
    {
        // status must parse to an index from 0 to 6, or this throws. For example, "2" gives
        // "[e61717]".
        int status_int = int.Parse(status);
        string text = serverListMgr.state_to_color[status_int];
        return text;
    }

    public string getStatusName()
    {
        int status_int=int.Parse(status);
        string text = serverListMgr.state_to_describe[status_int];
        string color = getStatusColor();
        return color + "(" + text + ")";
    }
}
