// Stands in for the game's HTTP servers: server list, config DB files, notice board, login server
// (index.php/User/guest|signup|signin|band|resetPwd|forgetPwd) and game server (index.php/User/login,
// index.php/Request/unpack). Replies carry the fields the client's handlers read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;

namespace GameServer
{
    public partial class GameHost
    {
        public readonly string Host;
        public readonly int Port;
        public readonly int ChatPort;
        public readonly ConfigDb Db;
        public readonly State State = new State();
        public readonly ChatServer Chat;
        HttpListener listener;

        // The servers of the list: id, name, status (serverListMgr.state_to_describe index).
        public static readonly int[] ServerIds = { 10001, 10002 };
        static readonly string[] ServerNames = { "S1", "S2" };
        static readonly string[] ServerStatus = { "1", "5" };

        // The notice board (lgBulletinMag's BulletinData_): id, title, text.
        public readonly List<JsonObject> Notices = new List<JsonObject>();

        public GameHost(string host, int port, int chatPort, string sqlPath)
        {
            Host = host;
            Port = port;
            ChatPort = chatPort;
            Db = new ConfigDb(sqlPath, Path.Combine(Path.GetTempPath(), "gameserver-" + port));
            Chat = new ChatServer(this);
            Notices.Add(new JsonObject { ["Id"] = 1, ["biaoti"] = "Welcome", ["neirong"] = "Servers " + ServerNames[0] + " and " + ServerNames[1] + " are open." });
        }

        public string BaseUrl { get { return "http://" + Host + ":" + Port + "/"; } }
        public string ServerListUrl { get { return BaseUrl + "srvList"; } }

        public void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            Chat.Start();
            Thread t = new Thread(Loop) { IsBackground = true, Name = "http" };
            t.Start();
        }

        public void Stop()
        {
            try { listener.Stop(); listener.Close(); } catch { }
            Chat.Stop();
            try { Directory.Delete(Path.GetDirectoryName(Db.DbPath), true); } catch (IOException) { }
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch { return; }
                Task.Run(() => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            byte[] body;
            int status = 200;
            string type = "application/json; charset=utf-8";
            try
            {
                Dictionary<string, string> form = ReadForm(ctx.Request);
                object reply = Route(path, form, ctx.Request.Url.Query);
                if (reply == null) { status = 404; body = Encoding.UTF8.GetBytes("not found"); type = "text/plain"; }
                else if (reply is byte[]) { body = (byte[])reply; type = "application/zip"; }
                else body = Encoding.UTF8.GetBytes(reply is JsonNode ? ((JsonNode)reply).ToJsonString() : reply.ToString());
                Console.WriteLine(ctx.Request.HttpMethod + " " + path + " " + Describe(form) + " -> " + (reply is byte[] ? ((byte[])reply).Length + " bytes" : status == 200 ? Trim(Encoding.UTF8.GetString(body)) : "404"));
            }
            catch (Exception e)
            {
                status = 500;
                body = Encoding.UTF8.GetBytes(e.Message);
                type = "text/plain";
                Console.WriteLine(path + " failed: " + e);
            }
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type;
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
            catch { }
        }

        static string Trim(string s) { return s.Length > 300 ? s.Substring(0, 300) + "…" : s; }

        static string Describe(Dictionary<string, string> form)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in form)
                sb.Append(kv.Key).Append('=').Append(kv.Key.Contains("password") || kv.Key == "account" || kv.Key == "key" ? "***" : Trim(kv.Value)).Append(' ');
            return sb.ToString().TrimEnd();
        }

        // Fields of a WWWForm: url-encoded or multipart, plus the query string.
        static Dictionary<string, string> ReadForm(HttpListenerRequest req)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            string q = req.Url.Query;
            if (q.Length > 1)
                foreach (string part in q.Substring(1).Split('&'))
                {
                    int eq = part.IndexOf('=');
                    if (eq > 0) form[WebUtility.UrlDecode(part.Substring(0, eq))] = WebUtility.UrlDecode(part.Substring(eq + 1));
                }
            if (!req.HasEntityBody) return form;
            string text;
            using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8)) text = r.ReadToEnd();
            string ct = req.ContentType ?? "";
            int b = ct.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (ct.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && b >= 0)
            {
                string boundary = "--" + ct.Substring(b + 9).Trim('"');
                foreach (string section in text.Split(boundary))
                {
                    int n = section.IndexOf("name=\"", StringComparison.Ordinal);
                    int head = section.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    if (n < 0 || head < 0) continue;
                    string name = section.Substring(n + 6, section.IndexOf('"', n + 6) - n - 6);
                    string value = section.Substring(head + 4);
                    if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
                    form[name] = value;
                }
            }
            else
            {
                foreach (string part in text.Split('&'))
                {
                    int eq = part.IndexOf('=');
                    if (eq > 0) form[WebUtility.UrlDecode(part.Substring(0, eq))] = WebUtility.UrlDecode(part.Substring(eq + 1));
                }
            }
            return form;
        }

        static string F(Dictionary<string, string> form, string key)
        {
            string v;
            return form.TryGetValue(key, out v) ? v : "";
        }

        object Route(string path, Dictionary<string, string> form, string query)
        {
            string p = path.Trim('/');
            string[] seg = p.Split('/');
            if (p.Equals("srvList", StringComparison.OrdinalIgnoreCase)) return ServerList();
            if (p.Equals("notice", StringComparison.OrdinalIgnoreCase)) return Board();
            // configFiles/<ver>/dota_config.db.zip
            if (seg.Length == 3 && seg[0] == "configFiles")
                return seg[1] == Db.Version && seg[2] == "dota_config.db.zip" ? Db.Zip : null;
            // login/index.php/[User/]<op>
            if (seg.Length >= 3 && seg[0] == "login" && seg[1] == "index.php")
                return Login(seg[seg.Length - 1], form);
            // game/<server id>/index.php/<Module>/<action>
            int sid;
            if (seg.Length == 5 && seg[0] == "game" && int.TryParse(seg[1], out sid) && Array.IndexOf(ServerIds, sid) >= 0 && seg[2] == "index.php")
                return Game(sid, seg[3], seg[4], form);
            return null;
        }

        // configVerifyMgr.init_net_cfg / handle_msg_srvList / handle_client_hefaxing
        JsonObject ServerList()
        {
            JsonArray srv = new JsonArray();
            for (int i = 0; i < ServerIds.Length; i++)
                srv.Add(new JsonObject
                {
                    ["server_id"] = ServerIds[i],
                    ["name"] = ServerNames[i],
                    ["url"] = BaseUrl + "game/" + ServerIds[i] + "/",
                    ["status"] = ServerStatus[i],
                });
            JsonObject d = new JsonObject
            {
                ["ver"] = Db.Version,
                ["md5zip"] = Db.ZipMd5,
                ["file"] = BaseUrl + "configFiles/",
                ["srv"] = srv,
                ["isValid"] = 1,
                ["clientUrl"] = BaseUrl + "client/",
            };
            return new JsonObject { ["msg"] = new JsonArray(new JsonObject { ["i"] = "srvList", ["d"] = d }) };
        }

        // lgBulletinMag.CB_GetServerShowBullet: a JSON list of BulletinData_.
        JsonArray Board()
        {
            JsonArray a = new JsonArray();
            lock (Notices) foreach (JsonObject n in Notices) a.Add(n.DeepClone());
            return a;
        }

        static JsonObject R(int r) { return new JsonObject { ["r"] = r }; }
        static JsonObject R(int r, JsonObject d) { return new JsonObject { ["r"] = r, ["d"] = d }; }

        // loginModule / btSignupEvent requests, answered for handleNetMsg_Login.
        JsonObject Login(string op, Dictionary<string, string> form)
        {
            return State.Locked(() =>
            {
                switch (op)
                {
                    case "guest":
                        {
                            if (F(form, "token") == "") return R(1);
                            Account a = State.NewAccount();
                            a.GuestKey = State.NewToken().Substring(0, 12);
                            a.Token = State.NewToken();
                            return R(0, new JsonObject { ["id"] = a.Id.ToString(), ["key"] = a.GuestKey, ["token"] = a.Token });
                        }
                    case "signup":
                        {
                            string mail = F(form, "email").Trim(), pw = F(form, "account"), pw2 = F(form, "password");
                            if (!State.IsEmail(mail)) return R(2);
                            if (State.AccountByEmail(mail) != null) return R(1);
                            if (pw == "" || pw != pw2) return R(3);
                            Account a = State.NewAccount();
                            a.Email = mail.ToLowerInvariant();
                            a.Password = pw;
                            a.Token = State.NewToken();
                            return R(0, new JsonObject { ["id"] = a.Id.ToString(), ["token"] = a.Token });
                        }
                    case "signin":
                        {
                            Account a;
                            if (form.ContainsKey("guest_id"))
                            {
                                a = State.AccountById(F(form, "guest_id"));
                                if (a == null) return R(1);
                                if (a.GuestKey == "" || a.GuestKey != F(form, "key")) return R(2);
                            }
                            else if (F(form, "email") == "" && F(form, "channeluserid") != "" && F(form, "token") != "")
                            {
                                // the SDK's signed-in user (ask_email_signin from yj_sdk.onLogin): an account per channel user
                                string channel = F(form, "channelid") + "/" + F(form, "channeluserid");
                                a = State.AccountByChannel(channel);
                                if (a == null) { a = State.NewAccount(); a.Channel = channel; }
                            }
                            else
                            {
                                string mail = F(form, "email"), pw = F(form, "password");
                                if (mail == "" || pw == "") return R(3);
                                a = State.AccountByEmail(mail);
                                if (a == null) return R(1);
                                if (a.Password != pw) return R(2);
                            }
                            a.Token = State.NewToken();
                            return R(0, new JsonObject { ["id"] = a.Id.ToString(), ["lastsrv"] = a.LastSrv.ToString(), ["token"] = a.Token });
                        }
                    case "band":
                        {
                            Account g = State.AccountById(F(form, "guest_id"));
                            if (g == null || g.Email != "") return R(4);
                            if (g.GuestKey != F(form, "key")) return R(5);
                            string mail = F(form, "email").Trim();
                            if (!State.IsEmail(mail)) return R(2);
                            if (State.AccountByEmail(mail) != null) return R(1);
                            if (F(form, "password") == "") return R(3);
                            g.Email = mail.ToLowerInvariant();
                            g.Password = F(form, "password");
                            g.GuestKey = "";
                            g.Token = State.NewToken();
                            return R(0, new JsonObject { ["user_id"] = g.Id.ToString(), ["token"] = g.Token });
                        }
                    case "resetPwd":
                        {
                            Account a = State.AccountById(F(form, "id"));
                            if (a == null || a.Email == "") return R(4);
                            if (a.Password != F(form, "password")) return R(2);
                            string np = F(form, "newPassword");
                            if (np == "") return R(1);
                            if (np == a.Password) return R(3);
                            a.Password = np;
                            return R(0);
                        }
                    case "forgetPwd":   // loginModule.ask_reset_password: no mail server here, the mail it would send is logged
                        {
                            Account a = State.AccountByEmail(F(form, "email"));
                            if (a == null) return R(1);
                            Console.WriteLine("reset mail to " + a.Email + " for account " + a.Id);
                            return R(0);
                        }
                }
                return R(404);
            });
        }

        // A config row of the config DB the client reads too (configDB: 1 callCfg, 7 buyCfg, 17, 19 unionCfg,
        // 20 storeCfg), null if there is none of that id.
        JsonNode Config(int id)
        {
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Db.DbPath + ";Mode=ReadOnly;Pooling=False"))
            {
                c.Open();
                using (SqliteCommand cmd = c.CreateCommand())
                {
                    cmd.CommandText = "SELECT config FROM config WHERE id = $id";
                    cmd.Parameters.AddWithValue("$id", id);
                    string json = cmd.ExecuteScalar() as string;
                    return json == null ? null : JsonNode.Parse(json);
                }
            }
        }

        // The "config" of the enter reply: dailyLog.init_net_from_login reads it.
        JsonObject LoginConfig()
        {
            return new JsonObject
            {
                ["coupon"] = false,
                ["forum"] = false,
                ["forumUrl"] = "",
                ["jifenqiang"] = false,
                ["eventUrl"] = BaseUrl + "notice",
                ["chatSvrIP"] = Host,
                ["chatSvrPort"] = ChatPort,
            };
        }

        object Game(int sid, string module, string action, Dictionary<string, string> form)
        {
            if (module == "User" && action == "login") return EnterGame(sid, form);
            if (module == "Request" && action == "unpack") return Unpack(sid, form);
            if (module == "Equip" && action == "info") return EquipInfo(sid, form);   // Packs.Equip.cs
            return null;
        }

        // gameModule.ask_me_enter_gameServer -> handleNatMsg_game.handle_me_enter_gameserver
        JsonObject EnterGame(int sid, Dictionary<string, string> form)
        {
            return State.Locked(() =>
            {
                Account a = State.AccountById(F(form, "user_id"));
                if (a == null || a.Token == "" || a.Token != F(form, "token"))
                {
                    JsonObject bad = R(9003);
                    bad["config"] = LoginConfig();
                    return bad;
                }
                a.LastSrv = sid;
                Player p = State.PlayerOf(a, sid);
                JsonObject reply;
                if (p.Role == 0)
                    reply = R(1, new JsonObject { ["player_id"] = p.PlayerId.ToString() });
                else
                {
                    JsonObject d = Info(p);
                    d["player_id"] = p.PlayerId.ToString();
                    reply = R(0, d);
                }
                reply["config"] = LoginConfig();
                return reply;
            });
        }
    }
}
