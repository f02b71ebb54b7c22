/*
 * Runs the client's chat link over Pomelo in two hops. ask_speak_gate is throttled to one attempt
 * per 10 seconds of real time; it connects to the gate address from configVerifyMgr and asks
 * queryEntry. OnQuery drops that connection, connects to the returned host and port, and sends the
 * enter request with the player's world id, server id and token. OnEnter_world subscribes to
 * onChat and sends enterUnion if a union chat login was asked for earlier. Incoming chat becomes
 * speakMsg entries in a capped queue, and speakState, world_state and union_state decide what the
 * send methods may do.
 */
using System;
using SocketIOClient;
using System.Collections.Generic;
using UnityEngine;

using Pomelo.DotNetClient;
using SimpleJson;

public class speakSys : gameModulebase {
    /// <summary>
    /// 0 after _clear_pomelo and 5 as soon as the connector's enter request has been sent;
    /// ask_speak_public and ask_login_union_speak act only when it is 5.
    /// </summary>
    public volatile int speakState;
    /// <summary>
    /// World channel progress: 0 when cleared, 1 once the enter request is out, 2 after
    /// OnEnter_world; world chat is refused with -2 below 2.
    /// </summary>
    public volatile int world_state;
    /// <summary>
    /// 2 after OnEnter_union, back to 0 on logout or _clear_pomelo; union chat and union logout
    /// both need 2.
    /// </summary>
    public volatile int union_state;

    public PomeloClient pomelo;
    
    public Dictionary<int, Queue<string>> dic_records = new Dictionary<int, Queue<string>>();
    /// <summary>
    /// Received messages, oldest first, never longer than max_len because add_msg trims before each
    /// enqueue.
    /// </summary>
    public Queue<speakMsg> list_msg = new Queue<speakMsg>();
    /// <summary>
    /// Set whenever add_msg queues a message; in this class only re_login_game clears it.
    /// </summary>
    public volatile bool have_speak;
    public volatile int talk_id = 0;
    public bool is_init = false;
    /// <summary>
    /// Remembers a union chat login asked for before speakState reached 5, so OnEnter_world can
    /// send it; only re_login_game clears it.
    /// </summary>
    public bool is_union_wait_speak = false;
    public volatile int re_login_times = 0;

    public int max_len = 20;


    // 通讯地址。 
    public string speakUrl = string.Empty;

    /// <summary>
    /// Real time of the last gate attempt; 0 means none yet, which lets the first ask_speak_gate
    /// through.
    /// </summary>
    public float last_ask_gate_time = 0;

    /// <summary>
    /// Taken by onChat so two chat pushes never run other_speak and the queue update at the same
    /// time.
    /// </summary>
    public object privateObjectLock = new object();

    public volatile bool is_first_enter_world = false;

    //节点名
    public string world_channel_id = string.Empty;
    /// <summary>
    /// Server id, "_" and union ID, e.g. "7_10000"; an incoming rid equal to it is filed as union
    /// chat.
    /// </summary>
    public string union_channel_id = string.Empty;

    static speakSys _ins = null;
    
    /// <summary>
    /// The finalizer resets all three states and disconnects any remaining client.
    /// </summary>
    ~speakSys() {
        _clear_pomelo();
    }

    /// <summary>
    /// Lazily creates the single instance on first access; there is no lock around the check.
    /// </summary>
    public static speakSys Ins {
        get {
            if (_ins == null) {
                _ins = new speakSys();
            }
            return _ins;
        }
    }

    /// <summary>
    /// Resets session flags, clears both queues and disconnects. last_ask_gate_time is kept, so the
    /// 10-second throttle still counts from the previous attempt.
    /// </summary>
    public override void re_login_game() {
        is_first_enter_world = false;
        is_init = false;
        have_speak = false;
        is_union_wait_speak = false;
        talk_id = 0;
        dic_records.Clear();
        list_msg.Clear();
        _clear_pomelo();
    }

    public override void init() {
    }

    //关闭连接.
    public void _clear_pomelo() {
        // The states drop to 0 before the disconnect, so senders that check them stop using the
        // client first.
        set_pomelo_state(0);
        this.set_channel_world(0);
        this.set_union_state(0);
        destroy_pomelo();
    }

    public void set_pomelo_state(int s) {
        speakState = s;
    }
    public void set_channel_world(int s) {
        world_state = s;
    }
    public void set_union_state(int s) {
        this.union_state = s;
    }

    /// <summary>
    /// Nulling the field after disconnect keeps a repeated call from disconnecting the same client
    /// twice.
    /// </summary>
    void destroy_pomelo() {
        if (pomelo!=null) {
            pomelo.disconnect();
            pomelo = null;
        }
    }

    /// <summary>
    /// Reply to queryEntry from the gate. Only code 200 acts; any other code leaves the gate client
    /// as it is. On 200 the gate client is disconnected and replaced, and speakUrl records the
    /// target, e.g. port 3050 gives host + ":3050".
    /// </summary>
    public void OnQuery(JsonObject result)
    {
        if (System.Convert.ToInt32(result["code"]) == 200)
        {
            Debug.LogError("OnQuery" + result);
            pomelo.disconnect();
            string host = (string)result["host"];
            int port = System.Convert.ToInt32(result["port"]);
            string url = host + ":" + port.ToString();
            speakUrl = url;
            pomelo = new PomeloClient();
            pomelo.initClient(host, port, () =>
            {
                // Once the connector link is up, the enter request carries the player's world id
                // as username, the server id as rid and the account token.
                pomelo.connect(null, (data) =>
                {
                    JsonObject msg = new JsonObject();
                    msg["username"] = dotaClient.Ins.theMe.world_id.ToString();
                    msg["rid"] = serverListMgr.Ins.getCurServer().id.ToString();  // 服务器id
                    msg["token"] = dotaClient.Ins.AccInfo.token;
                    pomelo.request("connector.entryHandler.enter", msg, OnEnter_world);

                    // Both states are raised right after sending, before any reply.
                    // ask_speak_public therefore passes its first check but still returns -2 until
                    // OnEnter_world sets world_state to 2.
                    set_pomelo_state(5);
                    set_channel_world(1);
                });
            });
        }

    }
    public void OnEnter_world(JsonObject result)
    {
        // Once this is set, ask_speak_gate does nothing until re_login_game or
        // re_ask_login_speak_server clears it.
        is_first_enter_world = true;
        set_channel_world(2);
        Debug.LogError("OnEnter_world" + result);
        pomelo.on("onChat", onChat);
        world_channel_id = serverListMgr.Ins.getCurServer().id.ToString();
                

        // Sends the union login that ask_login_union_speak deferred; the flag itself stays set.
        if (is_union_wait_speak) {
            JsonObject msg = new JsonObject();
            msg["username"] = dotaClient.Ins.theMe.world_id.ToString();
            msg["rid"] = serverListMgr.Ins.getCurServer().id.ToString();  // 服务器id
            msg["unionId"] = unionSys.Ins.theUinion.union.ID.ToString();
            pomelo.request("connector.entryHandler.enterUnion", msg, OnEnter_union);
            Debug.LogError("请求加入工会聊天");
        }
    }

    /// <summary>
    /// Marks the union channel as entered whatever the reply says, and rebuilds union_channel_id
    /// from the current server and union ID.
    /// </summary>
    public void OnEnter_union(JsonObject result) {
        set_union_state(2);
        union_channel_id = serverListMgr.Ins.getCurServer().id.ToString() + "_" + unionSys.Ins.theUinion.union.ID.ToString();
        Debug.LogError("OnEnter_union" + result);
    }

    /// <summary>
    /// Any exception while parsing a push is swallowed, so a malformed message is dropped without
    /// stopping later ones.
    /// </summary>
    public void onChat(JsonObject result)
    {
        lock (privateObjectLock)
        {
            try
            {
                other_speak(result);
            }
            catch { }
        }
    }
    /// <summary>
    /// Replaces any existing client with one connected to the gate from configVerifyMgr. On connect
    /// it sends queryEntry with a constant uid, and the reply goes to OnQuery.
    /// </summary>
    private void thread_create_speak_net()
    {
        destroy_pomelo();
        pomelo = new PomeloClient();
        pomelo.initClient(configVerifyMgr.pomelo, configVerifyMgr.pomeloPort, () =>
        {
            pomelo.connect(null, (data) =>
            {
                Debug.Log("pomelo connected");
                JsonObject msg = new JsonObject();
                msg["uid"] = "1";
                pomelo.request("gate.gateHandler.queryEntry", msg, OnQuery);
            });

        });
        
    }

    /// <summary>
    /// Clears the entered flag and the connection, so the next ask_speak_gate starts over, subject
    /// to its 10-second throttle.
    /// </summary>
    public void re_ask_login_speak_server() {
        is_first_enter_world = false;
        _clear_pomelo();
    }

    public void ask_speak_gate() {
        if (is_first_enter_world) {
            return;
        }
        float cur_t = Time.realtimeSinceStartup;
        // Passes on the first call or after at least 10 seconds. With a last attempt at 100.0, a
        // call at 105.0 does nothing and one at 110.0 reconnects; the time is stored only when an
        // attempt is made.
        if (object.Equals(last_ask_gate_time, 0f) || cur_t - last_ask_gate_time >= 10f) {
            thread_create_speak_net();
            last_ask_gate_time = cur_t;
        }
    }

    public void ask_login_union_speak() {
        // When the connector is ready the union login goes out now; otherwise is_union_wait_speak
        // defers it to OnEnter_world.
        if (this.speakState == 5) {
            union_channel_id = serverListMgr.Ins.getCurServer().id.ToString()+ "_" + unionSys.Ins.theUinion.union.ID.ToString();
            JsonObject msg = new JsonObject();
            msg["username"] = dotaClient.Ins.theMe.world_id.ToString();
            msg["rid"] = serverListMgr.Ins.getCurServer().id.ToString();  // 服务器id
            msg["unionId"] = unionSys.Ins.theUinion.union.ID.ToString();
            pomelo.request("connector.entryHandler.enterUnion", msg, OnEnter_union);
            Debug.LogError("请求加入工会聊天");
        }
        else {
            is_union_wait_speak = true;
        }
    }
    public void ask_logout_union_speak() {
        // Acts only when the union channel was entered; the state drops to 0 at once, with no
        // reply handler.
        if (this.union_state == 2)
        {
            JsonObject msg = new JsonObject();
            msg["username"] = dotaClient.Ins.theMe.world_id.ToString();
            msg["rid"] = serverListMgr.Ins.getCurServer().id.ToString();  // 服务器id
            msg["unionId"] = unionSys.Ins.theUinion.union.ID.ToString();
            pomelo.request("connector.entryHandler.leaveUnion", msg, null);
            union_state = 0;
            Debug.LogError("请求退出工会聊天");
        }
    }

    /// <summary>
    /// Returns -1 when not connected, -2 for world chat before entry, -3 for union chat before
    /// entry and 0 once sent. Any other pd skips both channel checks.
    /// </summary>
    public int ask_speak_public(pd_type pd, string msg) {
        string channel = string.Empty;
        if (speakState != 5) {
            return -1;
        }
        if (pd == pd_type.pd_world) {
            channel = serverListMgr.Ins.getCurServer().id.ToString();
            if (this.world_state != 2) {
                
                return -2;
            }
        }
        else if (pd==pd_type.pd_gonghui) {
            channel = serverListMgr.Ins.getCurServer().id.ToString() + "_" + unionSys.Ins.theUinion.union.ID.ToString();
            if (this.union_state != 2) {
                return -3;
            }
        }

        JsonObject pomelo_msg = new JsonObject();
        pomelo_msg["rid"] = channel;
        pomelo_msg["content"] = msg;
        pomelo_msg["nickName"] = dotaClient.Ins.theMe.nickName;
        pomelo_msg["target"] = "*";
        pomelo_msg["lvl"] = dotaClient.Ins.theMe.lvl.ToString();
        pomelo_msg["job"] = dotaClient.Ins.theMe.prop.real_id.ToString();
        // notify expects no reply, so 0 means the message was handed to the client, not that the
        // server accepted it.
        pomelo.notify("chat.chatHandler.send", pomelo_msg);

        if (pd == pd_type.pd_world) {
            report_speak_to_master_svr();
        }
       

        return 0;
    }

    /// <summary>
    /// Builds a pack with a fresh id from packMgr and the "chat"/"mail" pair. It then sends the
    /// pack through limitSendPack with handle_report_speak as the callback.
    /// </summary>
    public void report_speak_to_master_svr() {
        int _id = packMgr.Ins.applyPackID();
        packItem pack = new packItem();
        pack.id = _id;
        pack.A = "chat";
        pack.M = "mail";
        pack.setCallBack(new packItemCallback(handle_report_speak));
        packMgr.Ins.limitSendPack(pack);
    }
    public static void handle_report_speak(int returnCode, System.Collections.IDictionary d, packItem pack) {
        if (returnCode != 0) {
            return;
        }
    }

    public void ask_speak_private(pd_type pd, string msg, long target_id)
    {
    }

    /// <summary>
    /// Reads nickName, content, rid, lvl and job from the push body and files the message by its
    /// rid. Conversion failures surface as exceptions caught in onChat.
    /// </summary>
    public void other_speak(JsonObject result) {
        speakMsg temp = new speakMsg();
        JsonObject body = result["body"] as JsonObject;
        temp.speak_host = Convert.ToString(body["nickName"]);
        temp.msg = Convert.ToString(body["content"]);
        string rid = Convert.ToString(body["rid"]);
        temp.host_lvl = Convert.ToInt32(body["lvl"]);
        temp.host_job = Convert.ToInt32(body["job"]);
        temp.pd = _get_channel_id(rid);
        add_msg(temp);
    }
    private pd_type _get_channel_id(string srv_id)
    {
            
        // The world id is compared first, so if both ids were equal the message would count as
        // world chat; unmatched rids become pd_lb_normal.
        if (srv_id == this.world_channel_id)
        {
            return pd_type.pd_world;
        }
        else if (srv_id == this.union_channel_id)
        {
            return pd_type.pd_gonghui;
        }
        return pd_type.pd_lb_normal;
    }

    /// <summary>
    /// Trimming runs before the enqueue, so with max_len 20 a full queue of 20 drops to 19 and
    /// returns to 20.
    /// </summary>
    void add_msg(speakMsg msg) {
        apply_msg();
        list_msg.Enqueue(msg);
        have_speak = true;
        Debug.Log(msg.msg);
    }
    void apply_msg() {
        int len = list_msg.Count;
        // The >= bound leaves max_len - 1 entries, room for the message about to be added.
        while (list_msg.Count >= max_len) {
            list_msg.Dequeue();
        }
    }

    private void SocketOpened_gate(object sender, EventArgs e) {
        Debug.LogError("================SocketOpened_gate===================");
    }

    private void SocketConnectionClosed_gate(object sender, EventArgs e) {
        Debug.LogError("=================SocketConnectionClosed_gate=================");
    }

    

    private void SocketError_gate(object sender, ErrorEventArgs e) {
        Debug.LogError("=================SocketError_gate=================");
    }

    private void SocketOpened_world(object sender, EventArgs e) {
        Debug.LogError("================SocketOpened_world===================");
    }

    /// <summary>
    /// Losing the world connection clears the states and the entered flag, so the next
    /// ask_speak_gate can reconnect.
    /// </summary>
    private void SocketConnectionClosed_world(object sender, EventArgs e) {
        Debug.LogError("=================SocketConnectionClosed_world=================");
        Ins.re_ask_login_speak_server();
    }

    private void SocketError_world(object sender, ErrorEventArgs e) {
        Debug.LogError("=================SocketError_world=================");
    }

    private void SocketOpened_union(object sender, EventArgs e)
    {
        Debug.LogError("================SocketOpened_union===================");
    }

    private void SocketConnectionClosed_union(object sender, EventArgs e)
    {
        Debug.LogError("=================SocketConnectionClosed_union=================");
    }

    private void SocketError_union(object sender, ErrorEventArgs e)
    {
        Debug.LogError("=================SocketError_union=================");
    }
}

/// <summary>
/// One received chat line; other_speak fills speak_host, msg, host_lvl, host_job and pd.
/// </summary>
public class speakMsg {
    public int ID;
    public pd_type pd;
    public string speak_host;
    public string speak_target;
    public string msg;
    public int host_world_id;
    public int host_lvl;
    public int host_job;
};
