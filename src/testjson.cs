/*
 * Holds a sign-in test harness and the VIP tables. The testjson MonoBehaviour starts a form post
 * on Start and sends a sign-in request through WebRequestManager. On every Update it maps a
 * constant JSON text into ValueTypesTest, builds a small JsonData, and pumps WebRequestManager so
 * queued requests progress. VIP_pcfg is a lazily created holder of level rows and price rows,
 * appended in load order. Vip_Msg reads those rows, indexing level rows by VipLevel and price rows
 * by a count passed in.
 */
using UnityEngine;
using Mono.Data.Sqlite;
using System.Collections.Generic;
using LitJson;

public class testjson : MonoBehaviour {
    public WWW www;
    /// <summary>
    /// Base path that each test method extends with an endpoint segment such as "signin/".
    /// </summary>
    public string Useurl = "192.168.1.117/serverDev/dota/login/index.php/User/";
    class json_guest
    {
        public int r;
        public int data;
    }
    class json_signup
    {
        public int r;
        public int data;
    }
    public class ValueTypesTest
    {
        public byte TestByte;
        public char TestChar;
        public System.DateTime TestDateTime;
        public decimal TestDecimal;
        public sbyte TestSByte;
        public short TestShort;
        public ushort TestUShort;
        public uint TestUInt;
        public ulong TestULong;
    }
    class json_returnCode
    {
        public int r;
    };
	// Use this for initialization
	void Start () {
        // The post started here is kept in www, which Update checks each frame.
        WWWForm _form = new WWWForm();
        _form.AddField("guest", "testgues");
        _form.AddField("df", "jhk");
        www = new WWW("http://192.168.1.117/dota/login/index.php/User/guest/", _form);
        
        test_signin();
	}
	
	// Update is called once per frame
	void Update () {
        string json_text = @"
{
  ""TestByte"":     200,
  ""TestChar"":     'P',
  ""TestDateTime"": ""12/22/2012 00:00:00"",
  ""TestDecimal"":  10.333,
  ""TestSByte"":    -5,
  ""TestShort"":    1024,
  ""TestUShort"":   30000,
  ""TestUInt"":     90000000,
  ""TestULong"":    1
}";
        // LitJson matches JSON property names to the public fields of ValueTypesTest.
        ValueTypesTest obj = JsonMapper.ToObject<ValueTypesTest>(json_text);
        JsonData jd = new JsonData();
        jd["name"] = "tester";
        jd["age"] = 29;
        jd["sex"] = "male";
        JsonWriter jw = new JsonWriter();
        jw.WriteObjectStart();
        jw.WriteObjectEnd();
        if (www.isDone)
        {

        }

        // This must run each frame for requests sent through WebRequestManager, such as the one
        // from test_signin, to be processed.
        WebRequestManager.GetInstance().Update();
    }

    void test_guest()
    {
        WWWForm _form = new WWWForm();
        _form.AddField("1111", "232");
        string strurl = Useurl + "guest/";
    }
    void test_signup()
    {
        WWWForm _form = new WWWForm();
        _form.AddField("email", "signup.user@example.com");
        _form.AddField("account", "asdasdasdas");
        _form.AddField("password", "PASSWORD_PLACEHOLDER");
        string strurl = Useurl + "signup/";
    }
    /// <summary>
    /// Its response goes to handleNetMsg_Login.handle_user_login, not to the test callbacks in this
    /// class.
    /// </summary>
    void test_signin()
    {
        WWWForm _form = new WWWForm();
        _form.AddField("email", "signin.user@example.com");
        _form.AddField("password", "PASSWORD_PLACEHOLDER");
        string strurl = Useurl + "signin/";
        WebRequestManager.GetInstance().SendRequest(strurl, _form, new RequestCallback(handleNetMsg_Login.handle_user_login));
    }
    void test_callback_guest(string str, LitJson.JsonData data, string error)
    {
        // The data is turned back into JSON text and mapped into json_guest, which reads r and
        // data.
        json_guest test = LitJson.JsonMapper.ToObject<json_guest>(data.ToJson());
        Debug.Log(test.data);
    }
    void test_cb_signup(string str, LitJson.JsonData data, string error)
    {
        // The r field is the result code. int.Parse throws if it isn't numeric, and only 0 maps
        // the raw text into json_signup.
        string strurl = data["r"].ToString();
        int id = int.Parse(strurl);
        if (id == 0)
        {
            json_signup _login_ret = LitJson.JsonMapper.ToObject<json_signup>(str);
            Debug.Log(_login_ret.data);
            
        }
        else
        {
            Debug.Log("error id : " + strurl);
           
        }
    }
    void test_ck_signin(string str, LitJson.JsonData data, string error)
    {
        string strurl = data["r"].ToString();
        int id = int.Parse(strurl);
        if (id == 0)
        {
           
        }
        else
        {
            Debug.Log("error id : " + strurl);
        }
    }
};

public partial class VIP_pcfg {
    public List<VipMessage> Vip_Messages = new List<VipMessage>();
    public List<VipPrice> Vip_Prices = new List<VipPrice>();
    static VIP_pcfg _ins = null;
    public static VIP_pcfg ins {
        get {
            if (_ins == null) {
                _ins = new VIP_pcfg();
            }
            return _ins;
        }
    }
    public void AddMeesage(VipMessage _VipMeg) {
        Vip_Messages.Add(_VipMeg);
    }
    public void AddPrice(VipPrice _VipPrice) {
        Vip_Prices.Add(_VipPrice);
    }
}

public class VipMessage {
    public int Vip_Level;
    public string Title;
    public int NeedDiamond;
    public int sta_times;
    public int coin_times;
    public int friend_amount;
    public int refresh_epic;
    public int refresh_JJC;
    public string description;
    public int saodangcishu;
    public int maxRefreshTime;
}

public class Vip_Msg {
    static Vip_Msg _ins = null;
    public static Vip_Msg ins {
        get {
            if (_ins == null) {
                _ins = new Vip_Msg();
            }
            return _ins;
        }
    }
    public int VipLevel = 2;   //VIP等级
    public int HaveSaodang;    //已扫荡次数
    public int GetVip_NeedDiamond() {
        // Reads the cost of the next level, e.g. VipLevel 2 reads index 3. The value 16 is folded
        // back to 15, so at VipLevel 15 this returns level 15's own cost.
        int nowVip = VipLevel + 1;
        if (nowVip == 16) {
            nowVip = 15;
        }
        return VIP_pcfg.ins.Vip_Messages[nowVip].NeedDiamond;
    }
    public int GetNowVip_NeedDiamond() {
        return VIP_pcfg.ins.Vip_Messages[VipLevel].NeedDiamond;
    }

    public int GetMax_StaTime() {
        return VIP_pcfg.ins.Vip_Messages[VipLevel].sta_times;
    }
    public int GetMax_PriceTime() {
        return VIP_pcfg.ins.Vip_Messages[VipLevel].coin_times;
    }
    public int GetMax_Friendnum() {
        return VIP_pcfg.ins.Vip_Messages[VipLevel].friend_amount;
    }
    public int GetMax_JJCTime() {
        return VIP_pcfg.ins.Vip_Messages[VipLevel].refresh_JJC;
    }
    public int GetMax_ReflashTime() {
        return VIP_pcfg.ins.Vip_Messages[VipLevel].refresh_epic;
    }
    public int GetMax_SaodangTimes() {
        return VIP_pcfg.ins.Vip_Messages[VipLevel].saodangcishu;
    }


    public int Get_StaDiamond(int nowtime) {
        // nowtime indexes Vip_Prices directly. A value at or past the list's length throws
        // ArgumentOutOfRangeException, as does a VipLevel past the level list in the getters
        // above.
        return VIP_pcfg.ins.Vip_Prices[nowtime].sta_price;
    }
    public int Get_PriceAcount(int nowtime) {
        return VIP_pcfg.ins.Vip_Prices[nowtime].coin_amount;
    }
    public int Get_PriceDiamond(int nowtime) {
        return VIP_pcfg.ins.Vip_Prices[nowtime].coin_price;
    }
    public int Get_FuhuoDiamond(int nowtime) {
        return VIP_pcfg.ins.Vip_Prices[nowtime].revice_price;
    }
    public int Get_ReflashDiamond(int nowtime) {
        return VIP_pcfg.ins.Vip_Prices[nowtime].epic_price;
    }
    public int Get_JndDiamond(int nowtime) {
        return VIP_pcfg.ins.Vip_Prices[nowtime].skill_price;
    }
    public int Get_JJCrefreshCd(int nowtime) {
        return VIP_pcfg.ins.Vip_Prices[nowtime].jjcRefresh_price;
    }
    public int Get_ShopDiamond(int nowtime) {
        return VIP_pcfg.ins.Vip_Prices[nowtime].shop_price;
    }
}
