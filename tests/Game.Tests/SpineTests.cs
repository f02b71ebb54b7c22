// The client's spine: the start of the state machine, the packed requests to the game server and
// their resending, each against an HTTP listener on 127.0.0.1.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class SpineTests
{
	// Answers every request with reply(path, form fields) and a status code; records the paths.
	sealed class Listener : IDisposable
	{
		readonly HttpListener http = new HttpListener();
		readonly Func<string, Dictionary<string, string>, KeyValuePair<int, string>> reply;
		public readonly List<string> paths = new List<string>();
		public readonly List<Dictionary<string, string>> forms = new List<Dictionary<string, string>>();
		public readonly string Url;

		public Listener(Func<string, Dictionary<string, string>, KeyValuePair<int, string>> reply)
		{
			// Binding to port 0 makes the OS choose a free loopback port; the probe is stopped
			// right away so the HttpListener below can take that port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port + "/";
			this.reply = reply;
			http.Prefixes.Add(Url);
			http.Start();
			// Serving runs on a background thread so the test thread stays free to pump client
			// frames, and it does not keep the test process alive.
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve()
		{
			while (http.IsListening)
			{
				HttpListenerContext ctx;
				// GetContext throws once Dispose stops the listener, and returning here ends the
				// thread.
				try { ctx = http.GetContext(); } catch { return; }
				string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
				Dictionary<string, string> form = new Dictionary<string, string>();
				// The body is read as form fields: "token=tok-1&data=%5B%5D" gives token = "tok-1"
				// and data = "[]"; a field with no '=' maps to "", and a repeated key keeps its
				// last value.
				foreach (string kv in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
				{
					string[] p = kv.Split('=');
					form[WebUtility.UrlDecode(p[0])] = p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "";
				}
				KeyValuePair<int, string> r = reply(ctx.Request.Url.AbsolutePath, form);
				// The path is recorded after reply returns but before the response is written, so
				// Count can rise before the client has the answer; the lock is shared with Count
				// because tests read it from another thread.
				lock (paths) { paths.Add(ctx.Request.Url.AbsolutePath); forms.Add(form); }
				byte[] bytes = System.Text.Encoding.UTF8.GetBytes(r.Value);
				ctx.Response.StatusCode = r.Key;
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			}
		}

		public int Count { get { lock (paths) return paths.Count; } }

		public void Dispose() { http.Stop(); http.Close(); }
	}

	// Runs the request path as the client's frame does, until done() or a few seconds pass.
	static void Pump(Func<bool> done)
	{
		// Pump does not fail on timeout; each caller asserts afterwards what it needs.
		DateTime end = DateTime.Now.AddSeconds(5);
		while (!done() && DateTime.Now < end)
		{
			packMgr.Ins.Update();
			WebRequestManager.GetInstance().Update();
			Thread.Sleep(5);
		}
	}

	[Fact]
	public void Start_registers_the_states_and_the_first_frames_enter_verifyConfigState_and_ask_for_the_server_list()
	{
		UnityHost.Reset();
		// a fresh client: no state yet, no messages loaded (other tests load some by hand)
		dotaClient.Ins.mainState = new stateCenter();
		Multiplex_Language_Control.Ins.Cells.Clear();
		using (Listener server = new Listener((path, form) => new KeyValuePair<int, string>(200, "{}")))
		{
			configVerifyMgr.Ins.svr_url = server.Url + "srvList/";
			GameObject logic = new GameObject("MainGameLogic");
			clientTest client = logic.AddComponent<clientTest>();
			client.verDes1 = new GameObject("ver").AddComponent<versionDes>();

			UnityHost.RunFrames(2);

			Assert.IsType<verifyConfigState>(dotaClient.Ins.mainState.GetCurState());
			foreach (string name in new[] { "firstBoardState", "login", "selAvatar", "newLeaderState", "mainScene", "fightState" })
				Assert.NotNull(dotaClient.Ins.mainState.getStateByName(name));
			Assert.Contains("firstBoardState", dotaClient.Ins.mainState.dic_changeMap["verifyConfigState"]);

			DateTime end = DateTime.Now.AddSeconds(5);
			while (server.Count == 0 && DateTime.Now < end) Thread.Sleep(5);
			Assert.Equal("/srvList/", server.paths[0]);

			// The reply is handed over on the next frames, so that no request outlives this test.
			Thread.Sleep(200);
			UnityHost.RunFrames(2);
		}
	}

	[Fact]
	public void A_packed_request_reaches_the_server_and_its_reply_reaches_the_packs_callback()
	{
		using (Listener server = new Listener((path, form) =>
		{
			// Echoes each pack's id with a value made from its payload.
			List<object> packs = (List<object>)MiniJSON.Json.Deserialize(form["data"]);
			List<object> d = new List<object>();
			foreach (IDictionary p in packs)
				d.Add(new Dictionary<string, object> { { "id", p["id"] }, { "r", 0 }, { "d", new Dictionary<string, object> { { "echo", p["M"] + "/" + p["A"] + ":" + p["P"] } } } });
			return new KeyValuePair<int, string>(200, MiniJSON.Json.Serialize(new Dictionary<string, object> { { "r", 0 }, { "d", d } }));
		}))
		{
			gameModule.gameUrl = server.Url + "game/index.php/Request/unpack/";
			dotaClient.Ins.AccInfo.token = "tok-1";
			int code = -1;
			IDictionary got = null;
			packItem back = null;
			packItem pack = new packItem();
			// The id from applyPackID is what the reply entry echoes back to match it to this
			// pack.
			pack.id = packMgr.Ins.applyPackID();
			pack.M = "Player";
			pack.A = "init";
			pack.P = "pc";
			pack.setCallBack((c, d, p) => { code = c; got = d; back = p; });
			packMgr.Ins.limitSendPack(pack);

			Pump(() => back != null);

			Assert.Equal("/game/index.php/Request/unpack/", server.paths[0]);
			Assert.Equal("tok-1", server.forms[0]["token"]);
			Assert.Same(pack, back);
			Assert.Equal(0, code);
			Assert.Equal("Player/init:pc", got["echo"]);
		}
	}

	[Fact]
	public void A_failed_post_is_resent_no_more_than_max_send_times()
	{
		using (Listener server = new Listener((path, form) => new KeyValuePair<int, string>(500, "down")))
		{
			gameModule.gameUrl = server.Url + "game/index.php/Request/unpack/";
			bool called = false;
			packItem pack = new packItem();
			pack.id = packMgr.Ins.applyPackID();
			pack.M = "friend";
			pack.A = "init";
			pack.setCallBack((c, d, p) => { called = true; });
			packMgr.Ins.addPack(pack);

			// One first post plus max_send_times resends: if max_send_times were 3, the listener
			// should see 4 posts.
			int expected = 1 + packMgr.Ins.max_send_times;
			Pump(() => server.Count >= expected);
			// Pumping 300 ms longer gives any post beyond the limit time to arrive, so the
			// equality below also checks that no further resend happens.
			DateTime end = DateTime.Now.AddMilliseconds(300);
			while (DateTime.Now < end) { packMgr.Ins.Update(); WebRequestManager.GetInstance().Update(); Thread.Sleep(5); }

			Assert.Equal(expected, server.Count);
			Assert.False(called);
		}
	}
}
