/*
 * Connects the game to a native Android account and payment library through P/Invoke, passing the
 * current Unity activity as the context of each native call. Awake obtains the activity through
 * UnityPlayer.currentActivity and keeps it in the static javaO; without it, the methods that check
 * javaO do nothing. Native calls name the GameObject sdk_fs and a method of this class as the
 * listener, and the replies arrive as JSON strings parsed with SFJSONObject. A successful init
 * registers the login listener and logs in, onLogin stores the user and starts email sign-in, Pay
 * remembers the order that onPay later confirms or reports as cancelled, and exit hands off to
 * on_exit.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class yj_sdk:MonoBehaviour
{
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void exit(IntPtr context, string gameObject, string listener);
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void onCreate_listener(IntPtr context, string gameObject, string listener);
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void login(IntPtr context, string customParams);
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void logout(IntPtr context, string customParams);
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void charge(IntPtr context, string gameObject, string itemName, int unitPrice, int count, string callBackInfo, string callBackUrl, string payResultListener);
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void pay(IntPtr context, string gameObject, int unitPrice, string unitName, int count, string callBackInfo, string callBackUrl, string payResultListener);
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void payExtend(IntPtr context, string gameObject, int unitPrice, string unitName, string itemCode, string remain, int count, string callBackInfo, string callBackUrl, string payResultListener);
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void setRoleData(IntPtr context, string roleId, string roleName, string roleLevel, string zoneId, string zoneName);
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void setData(IntPtr context, string key, string value);
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void setLoginListener(IntPtr context, string gameObject, string listener);
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void extend(IntPtr context, string data, string gameObject, string listener);
    [DllImport("gangaOnlineUnityHelper")]
    private static extern bool isMusicEnabled(IntPtr context);

    private static AndroidJavaObject fs = null;
    /// <summary>
    /// Order id from the latest Pay call, which onPay confirms. A second Pay before the first reply
    /// replaces it.
    /// </summary>
    string _preOrder;

    /// <summary>
    /// Set in Awake to the most recently awoken component.
    /// </summary>
    public static yj_sdk Instance = null;
    /// <summary>
    /// Filled by onLogin from the userinfo part of a login reply.
    /// </summary>
    public static SFOnlineUser user;

    /// <summary>
    /// Activity obtained in Awake; its raw object is the context handed to each native call.
    /// </summary>
    static AndroidJavaObject javaO=null;
    /// <summary>
    /// Init callback. Like Login, it passes the activity handle as the context.
    /// </summary>
    void InitResponse(string result)
    {
        Debug.Log("------------InitResponse=" + result);

        SFJSONObject json = new SFJSONObject(result);

        String tag = (String)json.get("tag");
        String value = (String)json.get("value");
        Debug.Log("tag:" + tag + " value:" + value);

        // On success the login listener is registered before login is called, so the login reply
        // has a target.
        if (tag.Equals("success"))
        {
            Debug.Log("init 成功");
            setLoginListener(javaO.GetRawObject(), "sdk_fs", "onLogin");
            // 调用登录方法
            login(javaO.GetRawObject(), "Login");
        }
        else
        {
            Debug.Log("init 失败");
        }
    }

    /// <summary>
    /// 登录
    /// </summary>
    public void Login()
    {
        Debug.Log("sdk login");
        // Stops here when Awake could not obtain the activity.
        if (javaO == null)
        {
            Debug.LogError("javaO == null");
            return;
        }

        setLoginListener(javaO.GetRawObject(), "sdk_fs", "onLogin");
        login(javaO.GetRawObject(), "Login");
    }

    /// <summary>
    /// 充值
    /// </summary>
    /// <param name="unitPrice">价格(分)</param>
    /// <param name="unitName">物品名</param>
    /// <param name="count">物品数量</param>
    /// <param name="order"></param>
    public void Pay(int unitPrice, string unitName, int count, string order)
    {
        Debug.Log("sdk Pay");

        serverInfo curserver = serverListMgr.Ins.getCurServer();
        if (curserver == null)
        {
            Debug.LogError("Pay info == null");
            return;
        }

        // Stored before the native call so onPay can confirm it.
        _preOrder = order;

        Debug.Log("sdk Pay_1");
        // callBackInfo joins order, server id and player id with underscores; order A1, server 3
        // and player 42 give A1_3_42.
        string str_doubles = order + "_" + curserver.id.ToString();
        Debug.Log("sdk Pay_2");
        Debug.Log("sdk Pay_3");
        str_doubles += "_" + dotaClient.Ins.AccInfo.player_id.ToString();

        Debug.Log("Pay:arg@" + str_doubles);

        // An empty callback URL is passed, and the result comes back to onPay.
        pay(javaO.GetRawObject(), "sdk_fs", unitPrice, unitName, count, str_doubles, string.Empty, "onPay");
    }

    /// <summary>
    /// 设置用户信息
    /// </summary>
    /// <param name="key"></param>
    public void SetData(string key)
    {
        SFJSONObject json = new SFJSONObject();

        heroBase data = dotaClient.Ins.theMe;
        userInfo AccInfo = dotaClient.Ins.AccInfo;
        json.put("roleId", AccInfo.player_id);
        json.put("roleName", data.NickName);
        json.put("roleLevel", data.lvl.ToString());

        serverInfo server = serverListMgr.Ins.getCurServer();
        json.put("zoneId", server.id.ToString());
        json.put("zoneName", server.name);
        json.put("balance", data.diamond.ToString());
        json.put("vip", data.VipLevel.ToString());
        json.put("partyName", "无帮派");
        json.put("roleCTime", data.createTime);

        // roleLevelMTime stays 0 except for key levelup. In that case it is the current Unix time
        // in seconds, computed as UTC now minus 1970-01-01.
        long roleLevelMTime = 0;
        if (key == "levelup")
        {
            DateTime CurrDt = DateTime.UtcNow;
            DateTime beginDt = new DateTime(1970, 1, 1);
            TimeSpan RcdSpan = CurrDt.Subtract(beginDt);

            roleLevelMTime = (long)RcdSpan.TotalSeconds;
        }

        json.put("roleLevelMTime", roleLevelMTime);

        Debug.Log("fsSetData" + json.toString());

        // The JSON is built and logged even without an activity; only the native call is skipped.
        if (javaO == null)
        {
            return;
        }

        setData(javaO.GetRawObject(), key, json.toString());
    }

    /// <summary>
    /// 设置角色信息
    /// </summary>
    /// <param name="roleID"></param>
    /// <param name="roleName"></param>
    /// <param name="roleLevel"></param>
    /// <param name="zoneId"></param>
    /// <param name="zoneName"></param>
    public void SetRoleData(string roleID, string roleName, string roleLevel, string zoneId, string zoneName)
    {
        Debug.Log("SetRoleData:" + roleID + roleName + roleLevel + zoneId + zoneName);

        if (javaO == null)
        {
            return;
        }

        setRoleData(javaO.GetRawObject(), roleID, roleName, roleLevel, zoneId, zoneName);
    }

    /// <summary>
    /// 充值返回
    /// </summary>
    void onPay(String result)
    {
        Debug.Log("onPay:" + result);
        SFJSONObject json = new SFJSONObject(result);

        String pType = (String)json.get("result");
        String customParams = (String)json.get("customParams");

        // Result 0 confirms the stored order with orderMgr; any other result is reported as a
        // cancelled order.
        if ("0" == pType)
        {
            Debug.Log("onPay:PAY_SUCCESS");
            orderMgr.Ins.enterOrder(_preOrder);
        }
        else
        {
            Debug.Log("canceled order");
            orderMgr.Ins.ask_app_goods_report("canceled order");
        }
    }

    void Awake()
    {
        // If either lookup below fails, the method returns before DontDestroyOnLoad. The object is
        // then not kept across scene loads and javaO stays null.
        Instance = this;

        {
            AndroidJavaClass javaC = null;

            try
            {
                javaC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            }
            catch (System.Exception e)
            {
                Debug.LogError("AndroidJavaClass error" + e.ToString());
                return;
            }

            if (javaC != null)
            {
                Debug.Log("javaC ok");

                javaO = javaC.GetStatic<AndroidJavaObject>("currentActivity");
                if (javaO != null)
                {
                    Debug.Log("javaO ok");
                }
                else
                {
                    Debug.LogError("javaO error");
                    return;
                }
            }
            else
            {
                Debug.LogError("javaC error");
                return;
            }

            DontDestroyOnLoad(gameObject);
        }
    }

    // 退出游戏
    public void exit()
    {
        //登出游戏直接调用SDK的exit()
        //如果SDK提供登出功能的,必须保证其能执行成功
        exit(javaO.GetRawObject(), "sdk_fs", "on_exit");
    }
    // 退出游戏的监听
    void on_exit(string msg)
    {
        Debug.Log("on_exit: " + msg);
        SFJSONObject json = new SFJSONObject(msg);
        String type = (String)json.get("result");
        String data = (String)json.get("data");
        Debug.Log("on_exittype: " + type + ", data: " + data);
        // Result 1 shows the game's own quit prompt with Quit_game as its answer. Result 0 quits
        // only when data is the string true, and other results do nothing.
        if (type == "1")
        {
            Debug.Log("on_exitAPaymentHelper.ExitResult.SDKEXIT_NO_PROVIDE ");
            NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.QuitTip, Quit_game);
        }
        else if (type == "0")
        {
            Debug.Log("on_exitAPaymentHelper.ExitResult.SDKEXIT ");
            if (data == "true")
            {
                // 调用关闭游戏及SDK方法
                Application.Quit();
                Debug.Log("on_exitApplication.Quit() ");
            }
        }
    }

    /// <summary>
    /// Marks dotaClient as quitting before Application.Quit; a false answer keeps the game running.
    /// </summary>
    public void Quit_game(bool isQuit)
    {
        if (isQuit)
        {
            if (dotaClient.Ins != null)
            {
                dotaClient.Ins.is_quitGame = true;
            }

            Application.Quit();
        }
    }

    /// <summary>
    /// Drops every brace and hyphen and keeps other characters in order; for example, {ab-12}
    /// becomes ab12.
    /// </summary>
    static string _fixstr(string str)
    {
        string retstr = string.Empty;
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i] != '{' && str[i] != '}' && str[i] != '-')
                retstr += str[i];
        }

        return retstr;
    }

    // 登陆回调
    void onLogin(String result)
    {
        Debug.Log("onLogin:" + result);
        SFJSONObject json = new SFJSONObject(result);
        String pType = (String)json.get("result");
        String customParams = (String)json.get("customParams");

        // Result 0 restarts the client login through re_login_game, 1 carries userinfo, and 2
        // calls login again.
        if ("0" == pType)
        {
            dotaClient.Ins.re_login_game(true);
        }
        else if ("1" == pType)
        {
            SFJSONObject json2 = (SFJSONObject)json.get("userinfo");
            if (json2 != null)
            {
                long id = 0;
                // An id that does not parse as a long is logged and stored as 0.
                if (!long.TryParse((string)json2.get("id"), out id))
                {
                    Debug.LogError("long.TryParse((string)userinfo.get, out id): " + (string)json2.get("id"));
                    id = 0;
                }
                String channelId = (String)json2.get("channelid");
                channelId = _fixstr(channelId);
                String ChannelUserId = (String)json2.get("channeluserid");
                ChannelUserId = _fixstr(ChannelUserId);
                String UserName = (String)json2.get("username");
                UserName = _fixstr(UserName);
                // The token is stored without _fixstr, unlike the ids and names around it.
                String Token = (String)json2.get("token");
                String ProductCode = (String)json2.get("productcode");
                ProductCode = _fixstr(ProductCode);

                user = new SFOnlineUser(id, channelId, ChannelUserId, UserName, Token, ProductCode);
                Debug.Log("## id:" + id + " channelId:" + channelId + " ChannelUserId:" + ChannelUserId + " UserName:" + UserName + " ProductCode:" + ProductCode);

                // Email sign-in starts only after user has been set.
                loginModule.ask_email_signin();
            }
        }
        else if ("2" == pType)
        {
            login(javaO.GetRawObject(), "Login");
        }
    }
}
