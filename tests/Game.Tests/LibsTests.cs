// The outside libraries through the code that uses them: a config reader over a SQLite file (the
// Mono.Data.Sqlite adapter), chat through speakSys to a Pomelo server on 127.0.0.1 (the Pomelo client
// and SimpleJson), and a server reply read by its handler (MiniJSON).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// Each test drives client code against a real library: a SQLite file read through DbAccess, a
/// loopback Pomelo server over TCP, and a packed JSON reply parsed by MiniJSON.
/// </summary>
public class LibsTests
{
	[Fact]
	public void The_role_creation_config_is_read_from_a_sqlite_file_keeping_the_first_row_of_a_job()
	{
		// A fresh file name per run, so runs don't share a database.
		string path = Path.Combine(Path.GetTempPath(), "libs_" + Guid.NewGuid().ToString("N") + ".db");
		using (Microsoft.Data.Sqlite.SqliteConnection c = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + path))
		{
			c.Open();
			Microsoft.Data.Sqlite.SqliteCommand cmd = c.CreateCommand();
			// Job 2 has two rows, and the test expects the first (Wizard) to be kept; job 1 has no
			// row, so getConfig(1) should give null.
			cmd.CommandText =
				"CREATE TABLE role_create_config (role_job INTEGER, fbx TEXT, wuqiFbx TEXT, name TEXT, detail1 TEXT, detail2 TEXT);" +
				"INSERT INTO role_create_config VALUES (2, 'Role_Wizard', 'Weapon_Staff', 'Wizard', 'Spells', 'Area')," +
				" (2, 'Role_Other', 'Weapon_Other', 'Other', 'x', 'y'), (3, 'Role_Shooter', 'Weapon_Bow', 'Shooter', 'Afar', 'Fast');";
			cmd.ExecuteNonQuery();
		}

		DbAccess db = new DbAccess("URI=file:" + path);
		createRoleConfig cfg = new createRoleConfig();
		cfg.loadConfig(db);
		db.CloseSqlConnection();

		// Two entries for three rows: the second job 2 row adds no entry.
		Assert.Equal(2, cfg.dic_config.Count);
		Assert.Equal("Wizard", cfg.getConfig(2).name);
		Assert.Equal("Role_Wizard", cfg.getConfig(2).fbx);
		Assert.Equal("Weapon_Bow", cfg.getConfig(3).wuqiFbx);
		Assert.Equal("Fast", cfg.getConfig(3).detail2);
		Assert.Null(cfg.getConfig(1));
	}

	// A Pomelo gate and connector on one port: the gate sends the client on to this same port, the
	// connector answers enter, and a chat notify comes back as an onChat push.
	sealed class ChatServer : IDisposable
	{
		/// <summary>
		/// Port 0 lets the OS pick a free port, which is read back below so the gate reply can
		/// point at it.
		/// </summary>
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		public readonly int Port;
		public readonly List<string> requests = new List<string>();

		public ChatServer()
		{
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			// The accept loop ends when Dispose stops the listener and AcceptTcpClient throws.
			// Each connection gets its own background thread, so the gate and connector sockets
			// are served at the same time.
			new Thread(() =>
			{
				while (true)
				{
					TcpClient c;
					try { c = listener.AcceptTcpClient(); } catch { return; }
					new Thread(() => Serve(c.GetStream())) { IsBackground = true }.Start();
				}
			}) { IsBackground = true }.Start();
		}

		/// <summary>
		/// Loops because NetworkStream.Read may return fewer bytes than asked for; null means the
		/// peer closed before n bytes arrived.
		/// </summary>
		static byte[] Read(NetworkStream s, int n)
		{
			byte[] b = new byte[n];
			for (int got = 0; got < n; )
			{
				int k = s.Read(b, got, n - got);
				if (k <= 0) return null;
				got += k;
			}
			return b;
		}

		static void Send(NetworkStream s, byte type, byte[] body)
		{
			// The header is one type byte and a 24-bit big-endian body length; for example, a
			// 300-byte body gives 0, 1, 44.
			s.Write(new byte[] { type, (byte)(body.Length >> 16), (byte)(body.Length >> 8), (byte)body.Length }, 0, 4);
			s.Write(body, 0, body.Length);
		}

		void Serve(NetworkStream s)
		{
			while (true)
			{
				byte[] head = Read(s, 4);
				if (head == null) return;
				byte[] body = Read(s, (head[1] << 16) | (head[2] << 8) | head[3]);
				// A type 1 handshake is answered with code 200 and heartbeat 0. Any package other
				// than type 4 data is then skipped.
				if (head[0] == 1)
					Send(s, 1, Encoding.UTF8.GetBytes("{\"code\":200,\"sys\":{\"heartbeat\":0}}"));
				if (head[0] != 4) continue;
				// A request (flag 0) carries four id bytes after the flag, so its route length
				// sits at offset 5; other messages have it at offset 1. The route bytes follow the
				// length byte, and the JSON takes the rest of the body.
				int at = body[0] == 0 ? 5 : 1;
				string route = Encoding.UTF8.GetString(body, at + 1, body[at]);
				string json = Encoding.UTF8.GetString(body, at + 1 + body[at], body.Length - at - 1 - body[at]);
				// Locked because each connection's thread appends while the test thread reads the
				// list afterwards.
				lock (requests) requests.Add(route + " " + json);
				if (body[0] == 0)
				{
					// The gate query is answered with this same port, so the client's connector
					// connection comes back to this listener.
					string reply = route == "gate.gateHandler.queryEntry"
						? "{\"code\":200,\"host\":\"127.0.0.1\",\"port\":" + Port + "}" : "{\"code\":200}";
					byte[] r = Encoding.UTF8.GetBytes(reply);
					byte[] m = new byte[5 + r.Length];
					// Response flag 2, with the request's four id bytes copied back so the client
					// can match the reply to its request.
					m[0] = 2;
					Buffer.BlockCopy(body, 1, m, 1, 4);
					Buffer.BlockCopy(r, 0, m, 5, r.Length);
					Send(s, 4, m);
				}
				else if (route == "chat.chatHandler.send")
				{
					byte[] r = Encoding.UTF8.GetBytes("onChat");
					byte[] p = Encoding.UTF8.GetBytes("{\"route\":\"onChat\",\"body\":" + json + "}");
					byte[] m = new byte[2 + r.Length + p.Length];
					// Push flag 3, then the route length, the route, and the sent chat body
					// wrapped under route onChat, echoing what the client sent.
					m[0] = 3;
					m[1] = (byte)r.Length;
					Buffer.BlockCopy(r, 0, m, 2, r.Length);
					Buffer.BlockCopy(p, 0, m, 2 + r.Length, p.Length);
					Send(s, 4, m);
				}
			}
		}

		public void Dispose() { listener.Stop(); }
	}

	static void WaitFor(Func<bool> done)
	{
		// Polls for up to five seconds. The callers assert afterwards, so a timeout shows up as a
		// failed assert rather than a hang.
		DateTime end = DateTime.Now.AddSeconds(5);
		while (!done() && DateTime.Now < end) Thread.Sleep(5);
	}

	[Fact]
	public void A_world_chat_message_goes_through_the_gate_and_connector_and_comes_back_into_the_chat_queue()
	{
		using (ChatServer server = new ChatServer())
		{
			configVerifyMgr.pomelo = "127.0.0.1";
			configVerifyMgr.pomeloPort = server.Port;
			serverListMgr.Ins.dic_servers[7] = new serverInfo { id = 7, name = "s7" };
			serverListMgr.Ins.curServerID = 7;
			dotaClient.Ins.AccInfo.token = "tok-chat";
			heroBase me = new heroBase();
			me.world_id = 4242;
			me.nickName = "Neo";
			me.lvl = 12;
			me.prop = new roleBaseData();
			me.prop.real_id = 3;
			dotaClient.Ins.theMe = me;
			speakSys chat = speakSys.Ins;
			chat.re_login_game();
			chat.last_ask_gate_time = 0;

			chat.ask_speak_gate();
			WaitFor(() => chat.world_state == 2);

			Assert.Equal(5, chat.speakState);
			Assert.Equal(2, chat.world_state);
			Assert.Equal(0, chat.ask_speak_public(pd_type.pd_world, "hello world"));
			WaitFor(() => chat.have_speak);
			packMgr.Ins.clear();

			// The enter request must carry the token set above, and the world id as its username.
			string enter = server.requests.Find(r => r.StartsWith("connector.entryHandler.enter "));
			Assert.Contains("\"token\":\"tok-chat\"", enter);
			Assert.Contains("\"username\":\"4242\"", enter);
			Assert.Single(chat.list_msg);
			// The server only echoes the sent body, so the name, level and job checked here come
			// from what the client built from theMe; the job comes from prop.real_id.
			speakMsg msg = chat.list_msg.Dequeue();
			Assert.Equal("hello world", msg.msg);
			Assert.Equal("Neo", msg.speak_host);
			Assert.Equal(12, msg.host_lvl);
			Assert.Equal(3, msg.host_job);
			Assert.Equal(pd_type.pd_world, msg.pd);
			chat.re_login_game();
		}
	}

	[Fact]
	public void The_sync_entries_of_a_packed_reply_reach_their_handlers()
	{
		string reply = "{\"r\":0,\"s\":[{\"t\":\"mapLastPos\",\"i\":{\"area_id\":3,\"map_pos\":17,\"area_id2\":2,\"map_pos2\":5}}," +
			"{\"t\":\"myArenaRank\",\"i\":{\"cd\":90,\"topRank\":4,\"currentRank\":11,\"wt\":2,\"battleCount\":5," +
			"\"battleReport\":[{\"t\":1,\"n\":\"Ann\",\"res\":1,\"r\":9,\"rs\":1,\"world_id\":77}]}}],\"d\":[]}";
		// Handlers are registered into a shared static table only when it is still empty.
		if (helpFunction.dic_sysc_handle.Count == 0)
			helpFunction.init_sysc_net_handle();

		System.Collections.IDictionary packed = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(reply);
		// Only the s array is passed in. Each entry's t selects its handler and i is that
		// handler's data: mapLastPos sets the map positions, and myArenaRank sets the ranks and
		// the fight report.
		helpFunction.sysc_data_from_net(packed["s"]);

		Assert.Equal(3, mapLogic.Ins.curAreaID);
		Assert.Equal(17, mapLogic.Ins.curNormalLevelID);
		Assert.Equal(2, mapLogic.Ins.curepicAreaID);
		Assert.Equal(5, mapLogic.Ins.curepicLevelID);
		Assert.Equal(4, arenaSys.Ins.topRank);
		Assert.Equal(11, arenaSys.Ins.curRank);
		Assert.Equal(5, arenaSys.Ins.curFightTimes);
		Assert.Equal("Ann", arenaSys.Ins.list_fight_describe[0].playerName);
		// The report entry has res 1, and the test expects it to be read as a win.
		Assert.True(arenaSys.Ins.list_fight_describe[0].win);
		Assert.Equal(77, arenaSys.Ins.list_fight_describe[0].World_Id);
	}
}
