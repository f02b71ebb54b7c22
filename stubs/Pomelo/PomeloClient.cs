// Stand-in for Pomelo.DotNetClient.PomeloClient (the Pomelo chat-server client library): a small TCP client.
// Packages are [PackageType: 1 byte][body length: 3 bytes big-endian][body]; a PKG_DATA body is a message
// [MessageType: 1 byte][id: 4 bytes big-endian, request/response only][route length: 1 byte + UTF-8 route,
// request/notify/push only][UTF-8 JSON]. PackageType and MessageType are the enums of src/xdSkillNpc/defines.cs.
// It connects only to the host and port it is given. Callbacks run on the client's receive thread, as
// speakSys expects (it locks its own queue there).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SimpleJson;

namespace Pomelo.DotNetClient
{
    public class PomeloClient
    {
        TcpClient tcp;
        NetworkStream stream;
        readonly object sendLock = new object();
        volatile bool closed;

        uint reqId = 0;
        readonly Dictionary<uint, Action<JsonObject>> callbacks = new Dictionary<uint, Action<JsonObject>>();
        readonly Dictionary<string, List<Action<JsonObject>>> events = new Dictionary<string, List<Action<JsonObject>>>();
        Action<JsonObject> handshakeCallback;

        // Connects on a background thread; the callback runs once the socket is connected, then the
        // client starts reading.
        public void initClient(string host, int port, Action callback)
        {
            Thread t = new Thread(() =>
            {
                try
                {
                    tcp = new TcpClient();
                    tcp.Connect(host, port);
                    stream = tcp.GetStream();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError("pomelo connect failed: " + host + ":" + port + " " + e.Message);
                    closed = true;
                    return;
                }
                if (closed)
                {
                    tcp.Close();
                    return;
                }
                if (callback != null)
                {
                    deliver(() => callback());
                }
                receiveLoop();
            });
            t.IsBackground = true;
            t.Start();
        }

        // Sends the handshake; the callback gets the server's handshake reply after the ack is sent.
        public void connect(JsonObject user, Action<JsonObject> callback)
        {
            handshakeCallback = callback;
            JsonObject sys = new JsonObject();
            sys["version"] = "0.1";
            JsonObject msg = new JsonObject();
            msg["sys"] = sys;
            msg["user"] = user != null ? user : new JsonObject();
            sendPackage(PackageType.PKG_HANDSHAKE, Encoding.UTF8.GetBytes(msg.ToString()));
        }

        public void request(string route, JsonObject msg, Action<JsonObject> action)
        {
            uint id;
            lock (callbacks)
            {
                id = ++reqId;
                callbacks[id] = action;
            }
            sendMessage(MessageType.MSG_REQUEST, id, route, msg);
        }

        public void notify(string route, JsonObject msg)
        {
            sendMessage(MessageType.MSG_NOTIFY, 0, route, msg);
        }

        public void on(string eventName, Action<JsonObject> action)
        {
            lock (events)
            {
                List<Action<JsonObject>> list;
                if (!events.TryGetValue(eventName, out list))
                {
                    list = new List<Action<JsonObject>>();
                    events[eventName] = list;
                }
                list.Add(action);
            }
        }

        public void disconnect()
        {
            closed = true;
            if (tcp != null)
            {
                tcp.Close();
            }
        }

        void sendMessage(MessageType type, uint id, string route, JsonObject msg)
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteByte((byte)type);
            if (type == MessageType.MSG_REQUEST)
            {
                ms.WriteByte((byte)(id >> 24));
                ms.WriteByte((byte)(id >> 16));
                ms.WriteByte((byte)(id >> 8));
                ms.WriteByte((byte)id);
            }
            byte[] r = Encoding.UTF8.GetBytes(route);
            ms.WriteByte((byte)r.Length);
            ms.Write(r, 0, r.Length);
            byte[] body = Encoding.UTF8.GetBytes(msg.ToString());
            ms.Write(body, 0, body.Length);
            sendPackage(PackageType.PKG_DATA, ms.ToArray());
        }

        void sendPackage(PackageType type, byte[] body)
        {
            byte[] buf = new byte[4 + body.Length];
            buf[0] = (byte)type;
            buf[1] = (byte)(body.Length >> 16);
            buf[2] = (byte)(body.Length >> 8);
            buf[3] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, buf, 4, body.Length);
            lock (sendLock)
            {
                stream.Write(buf, 0, buf.Length);
            }
        }

        void receiveLoop()
        {
            byte[] head = new byte[4];
            try
            {
                while (!closed)
                {
                    readFull(head);
                    byte[] body = new byte[(head[1] << 16) | (head[2] << 8) | head[3]];
                    readFull(body);
                    // Any other package type is skipped, heartbeats among them. This stub never
                    // sends a heartbeat, unlike Pomelo's client, which sends them at the interval
                    // the server's handshake reply gives.
                    switch ((PackageType)head[0])
                    {
                        case PackageType.PKG_HANDSHAKE:
                            sendPackage(PackageType.PKG_HANDSHAKE_ACK, new byte[0]);
                            if (handshakeCallback != null)
                            {
                                JsonObject reply = JsonObject.Parse(Encoding.UTF8.GetString(body));
                                deliver(() => handshakeCallback(reply));
                            }
                            break;
                        case PackageType.PKG_DATA:
                            processMessage(body);
                            break;
                        case PackageType.PKG_KICK:
                            disconnect();
                            break;
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (SocketException)
            {
            }
            closed = true;
        }

        void processMessage(byte[] body)
        {
            MessageType type = (MessageType)body[0];
            int offset = 1;
            uint id = 0;
            string route = null;
            if (type == MessageType.MSG_RESPONSE)
            {
                id = ((uint)body[1] << 24) | ((uint)body[2] << 16) | ((uint)body[3] << 8) | body[4];
                offset = 5;
            }
            else
            {
                int len = body[offset];
                route = Encoding.UTF8.GetString(body, offset + 1, len);
                offset += 1 + len;
            }
            JsonObject msg = JsonObject.Parse(Encoding.UTF8.GetString(body, offset, body.Length - offset));

            if (type == MessageType.MSG_RESPONSE)
            {
                Action<JsonObject> cb;
                lock (callbacks)
                {
                    callbacks.TryGetValue(id, out cb);
                    callbacks.Remove(id);
                }
                if (cb != null)
                {
                    deliver(() => cb(msg));
                }
            }
            else if (type == MessageType.MSG_PUSH)
            {
                Action<JsonObject>[] list = null;
                lock (events)
                {
                    List<Action<JsonObject>> l;
                    if (events.TryGetValue(route, out l))
                    {
                        list = l.ToArray();
                    }
                }
                if (list != null)
                {
                    foreach (Action<JsonObject> a in list)
                    {
                        deliver(() => a(msg));
                    }
                }
            }
        }

        // An exception in a callback is logged and the client goes on reading, as in the Unity player,
        // where an exception on a worker thread does not end the program.
        static void deliver(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("pomelo callback: " + e);
            }
        }

        void readFull(byte[] buf)
        {
            int got = 0;
            while (got < buf.Length)
            {
                int n = stream.Read(buf, got, buf.Length - got);
                if (n <= 0)
                {
                    throw new IOException("closed");
                }
                got += n;
            }
        }
    }
}
