// Stands in for the Pomelo chat servers of speakSys: gate (gate.gateHandler.queryEntry) and connector
// (connector.entryHandler.enter/enterUnion/leaveUnion, chat.chatHandler.send pushed as onChat), on one
// TCP port. Package and message types are those of Pomelo.DotNetClient in src/xdSkillNpc/defines.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public class ChatServer
    {
        // PackageType / MessageType of src/xdSkillNpc/defines.cs
        const byte PKG_HANDSHAKE = 1, PKG_HANDSHAKE_ACK = 2, PKG_HEARTBEAT = 3, PKG_DATA = 4, PKG_KICK = 5;
        const byte MSG_REQUEST = 0, MSG_NOTIFY = 1, MSG_RESPONSE = 2, MSG_PUSH = 3;

        readonly GameHost host;
        TcpListener listener;
        readonly List<Session> sessions = new List<Session>();

        class Session
        {
            public TcpClient Tcp;
            public NetworkStream Stream;
            public string User = "";
            public readonly HashSet<string> Channels = new HashSet<string>();
            public readonly object WriteLock = new object();
        }

        public ChatServer(GameHost host) { this.host = host; }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Parse(host.Host), host.ChatPort);
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "chat" }.Start();
        }

        public void Stop()
        {
            try { listener.Stop(); } catch { }
            lock (sessions) foreach (Session s in sessions) try { s.Tcp.Close(); } catch { }
        }

        void Accept()
        {
            while (true)
            {
                TcpClient c;
                try { c = listener.AcceptTcpClient(); }
                catch { return; }
                Session s = new Session { Tcp = c, Stream = c.GetStream() };
                lock (sessions) sessions.Add(s);
                new Thread(() => Run(s)) { IsBackground = true }.Start();
            }
        }

        void Run(Session s)
        {
            try
            {
                while (true)
                {
                    byte[] head = ReadExact(s.Stream, 4);
                    if (head == null) break;
                    int len = (head[1] << 16) | (head[2] << 8) | head[3];
                    byte[] body = len == 0 ? new byte[0] : ReadExact(s.Stream, len);
                    if (body == null) break;
                    byte type = head[0];
                    // The handshake reply gives heartbeat 0, and this stub never sends heartbeats
                    // or drops a silent client, while a Pomelo connector set up with heartbeats
                    // sends its interval here, answers each heartbeat and disconnects a client
                    // that stops sending them.
                    if (type == PKG_HANDSHAKE)
                        Send(s, PKG_HANDSHAKE, Encoding.UTF8.GetBytes("{\"code\":200,\"sys\":{\"heartbeat\":0}}"));
                    else if (type == PKG_DATA)
                        OnMessage(s, body);
                    else if (type == PKG_KICK)
                        break;
                    // PKG_HANDSHAKE_ACK and PKG_HEARTBEAT need no answer
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            lock (sessions) sessions.Remove(s);
            try { s.Tcp.Close(); } catch { }
        }

        static byte[] ReadExact(Stream st, int n)
        {
            byte[] b = new byte[n];
            int got = 0;
            while (got < n)
            {
                int r = st.Read(b, got, n - got);
                if (r <= 0) return null;
                got += r;
            }
            return b;
        }

        void Send(Session s, byte type, byte[] body)
        {
            byte[] pkg = new byte[4 + body.Length];
            pkg[0] = type;
            pkg[1] = (byte)(body.Length >> 16);
            pkg[2] = (byte)(body.Length >> 8);
            pkg[3] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, pkg, 4, body.Length);
            lock (s.WriteLock) s.Stream.Write(pkg, 0, pkg.Length);
        }

        void OnMessage(Session s, byte[] b)
        {
            int i = 0;
            byte mtype = b[i++];
            uint id = 0;
            if (mtype == MSG_REQUEST)
            {
                id = (uint)((b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]);
                i += 4;
            }
            int rlen = b[i++];
            string route = Encoding.UTF8.GetString(b, i, rlen);
            i += rlen;
            JsonObject msg = (i < b.Length ? JsonNode.Parse(Encoding.UTF8.GetString(b, i, b.Length - i)) : null) as JsonObject ?? new JsonObject();
            Console.WriteLine("chat " + route + " " + msg.ToJsonString());

            JsonObject reply = Handle(s, route, msg);
            if (mtype == MSG_REQUEST)
            {
                byte[] json = Encoding.UTF8.GetBytes((reply ?? new JsonObject { ["code"] = 500 }).ToJsonString());
                byte[] body = new byte[5 + json.Length];
                body[0] = MSG_RESPONSE;
                body[1] = (byte)(id >> 24); body[2] = (byte)(id >> 16); body[3] = (byte)(id >> 8); body[4] = (byte)id;
                Buffer.BlockCopy(json, 0, body, 5, json.Length);
                Send(s, PKG_DATA, body);
            }
        }

        static string S(JsonObject m, string k) { JsonNode n = m[k]; return n == null ? "" : n.ToString(); }

        JsonObject Handle(Session s, string route, JsonObject msg)
        {
            switch (route)
            {
                case "gate.gateHandler.queryEntry":
                    if (S(msg, "uid") == "") return new JsonObject { ["code"] = 500 };
                    return new JsonObject { ["code"] = 200, ["host"] = host.Host, ["port"] = host.ChatPort };
                case "connector.entryHandler.enter":
                    {
                        string token = S(msg, "token");
                        bool known = host.State.Locked(() => host.State.AccountByToken(token) != null);
                        if (!known || S(msg, "username") == "" || S(msg, "rid") == "") return new JsonObject { ["code"] = 500 };
                        s.User = S(msg, "username");
                        s.Channels.Add(S(msg, "rid"));
                        return new JsonObject { ["code"] = 200, ["users"] = Members(S(msg, "rid")) };
                    }
                case "connector.entryHandler.enterUnion":
                    {
                        if (s.User == "" || s.User != S(msg, "username")) return new JsonObject { ["code"] = 500 };
                        // only a member of that union (Packs.Social.cs) joins its channel
                        int sid, wid;
                        bool member = int.TryParse(S(msg, "rid"), out sid) && int.TryParse(s.User, out wid) && host.State.Locked(() =>
                        {
                            Player p = host.State.PlayerByWorld(sid, wid);
                            return p != null && p.UnionId != 0 && p.UnionId.ToString() == S(msg, "unionId");
                        });
                        if (!member) return new JsonObject { ["code"] = 500 };
                        string ch = S(msg, "rid") + "_" + S(msg, "unionId");
                        s.Channels.Add(ch);
                        return new JsonObject { ["code"] = 200, ["users"] = Members(ch) };
                    }
                case "connector.entryHandler.leaveUnion":
                    {
                        bool left = s.Channels.Remove(S(msg, "rid") + "_" + S(msg, "unionId"));
                        return new JsonObject { ["code"] = left ? 200 : 500 };
                    }
                case "chat.chatHandler.send":
                    {
                        string rid = S(msg, "rid");
                        if (s.User == "" || !s.Channels.Contains(rid)) return null;
                        JsonObject body = new JsonObject
                        {
                            ["rid"] = rid,
                            ["content"] = S(msg, "content"),
                            ["nickName"] = S(msg, "nickName"),
                            ["lvl"] = S(msg, "lvl"),
                            ["job"] = S(msg, "job"),
                            ["from"] = s.User,
                            ["target"] = S(msg, "target"),
                        };
                        Push(rid, "onChat", new JsonObject { ["route"] = "onChat", ["body"] = body });
                        return null;
                    }
            }
            return new JsonObject { ["code"] = 404 };
        }

        JsonArray Members(string channel)
        {
            JsonArray a = new JsonArray();
            lock (sessions) foreach (Session x in sessions) if (x.Channels.Contains(channel)) a.Add(x.User);
            return a;
        }

        void Push(string channel, string route, JsonObject msg)
        {
            byte[] r = Encoding.UTF8.GetBytes(route);
            byte[] json = Encoding.UTF8.GetBytes(msg.ToJsonString());
            byte[] body = new byte[2 + r.Length + json.Length];
            body[0] = MSG_PUSH;
            body[1] = (byte)r.Length;
            Buffer.BlockCopy(r, 0, body, 2, r.Length);
            Buffer.BlockCopy(json, 0, body, 2 + r.Length, json.Length);
            List<Session> to = new List<Session>();
            lock (sessions) foreach (Session x in sessions) if (x.Channels.Contains(channel)) to.Add(x);
            foreach (Session x in to) try { Send(x, PKG_DATA, body); } catch (IOException) { }
        }
    }
}
