/*
 * Static helpers that build form posts for the login server and pass each one to
 * WebRequestManager, along with the handler that processes its reply. setup must run first. It
 * creates the account record in dotaClient.Ins.AccInfo, which the sign-in, bind and password
 * requests read credentials from. It then starts the login event listener and config verification.
 * Every URL except the notice-board one is Useurl plus a route name.
 */
using System.Text.RegularExpressions;
using System;
using UnityEngine;

/// <summary>
/// 登入模块 clientLogin 的模块管理器
/// </summary>
/// 
public class loginModule
{

    public static Regex regexEmail;
    public static void setup()
    {
        // Accepts an email with optional surrounding whitespace. The local part is letters,
        // digits, underscore or hyphen with optional dot-separated word parts. It is followed by
        // dotted domain labels and a final label of 2 to 5 word characters.
        loginModule.regexEmail = new Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@(\w+\.)+\w{2,5})\s*$");
        dotaClient.Ins.AccInfo = new userInfo();
        dotaClient.Ins.AccInfo.setup();
        //event
        loginEventListener.Ins.setup();

        test_init_cfg();

        //其他
        configVerifyMgr.Ins.init();

    }

    /// <summary>
    /// Static initializer, evaluated once when the class is initialized, so it keeps whatever
    /// LOGIN_IP held at that moment.
    /// </summary>
    public static string Useurl = configVerifyMgr.LOGIN_IP + "index.php/";

    public static void test_init_cfg()
    {

    }

    public static void ask_guest_signup()
    {
        WWWForm form = new WWWForm();
        form.AddField("token", "testt");
        string url = Useurl + "guest/";
        WebRequestManager.GetInstance().SendRequest(url, form, handleNetMsg_Login.handle_guest_signup);
    }

    public static void ask_guest_signin()
    {
        WWWForm form = new WWWForm();
        form.AddField("guest_id", dotaClient.Ins.AccInfo.strAccount);
        // The guest's key lives in AccInfo.password, so that field is sent as key here and again
        // when binding an email.
        form.AddField("key", dotaClient.Ins.AccInfo.password);
        string url = Useurl + "signin/";
        WebRequestManager.GetInstance().SendRequest(url, form, handleNetMsg_Login.handle_user_default_login);
    }



    public static void ask_email_signin()
    {
        WWWForm form = new WWWForm();
        form.AddField("email", dotaClient.Ins.AccInfo.email);
        form.AddField("password", dotaClient.Ins.AccInfo.password);
        form.AddField("key", "yijie");
        //SDK提供的参数不得做任何修改，请务必按照接口原有数据结构返回
        SFOnlineUser user = yj_sdk.user;
        form.AddField("productcode", user.getProductCode());
        form.AddField("channelid", user.getChannelId());
        form.AddField("channeluserid", user.getChannelUserId() + "");
        form.AddField("token", user.getToken());
        string url = Useurl + "signin/";
        //取样玩家信息暂存
        dotaClient.Ins.AccInfo.uiCopy_email = dotaClient.Ins.AccInfo.email;
        dotaClient.Ins.AccInfo.uiCopy_password = dotaClient.Ins.AccInfo.password;
        WebRequestManager.GetInstance().SendRequest(url, form, handleNetMsg_Login.handle_user_default_login);
    }


    public static void ask_band_guest_email(string mail, string pw, string guest_id)
    {
        WWWForm form = new WWWForm();
        form.AddField("email", mail);
        form.AddField("guest_id", guest_id);
        form.AddField("password", pw);
        // Binding authenticates with the stored guest key, which is separate from pw, the new
        // email password.
        form.AddField("key", dotaClient.Ins.AccInfo.password);

        string url = Useurl + "band/";
        WebRequestManager.GetInstance().SendRequest(url, form, handleNetMsg_Login.handle_guest_band);
    }


    public static void ask_modify_password(string pw, string new_pw)
    {
        WWWForm form = new WWWForm();
        form.AddField("id", dotaClient.Ins.AccInfo.strAccount);
        form.AddField("password", pw);
        form.AddField("newPassword", new_pw);

        string url = Useurl + "resetPwd/";
        WebRequestManager.GetInstance().SendRequest(url, form, handleNetMsg_Login.handle_modify_password);
    }

    public static void ask_reset_password(string mail)
    {
        WWWForm form = new WWWForm();
        form.AddField("email", mail);

        string url = Useurl + "forgetPwd/";
        WebRequestManager.GetInstance().SendRequest(url, form, handleNetMsg_Login.handle_reset_password);
    }

    public static void ask_first_board(string ms)
    {
        WWWForm form = new WWWForm();
        // Range with int bounds excludes the upper bound, so j is 1 to 999999. Appended as a query
        // string, it makes the URL vary between calls.
        string j = UnityEngine.Random.Range(1, 1000000).ToString();
        string url = configVerifyMgr.gg_IP + "?" + j;
        WebRequestManager.GetInstance().SendRequest(url, packCallBack.handle_first_board);
    }
}
