// What the tests share: the game server stand-in started in-process on free ports, a role of it signed in
// as the client holds it after login, the frames the player runs, and the player program (player/) run
// with typed commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class TestKit
{
	// A port of 127.0.0.1 nothing listens on.
	// A port no listener holds, and none handed out before in this run (two asked at once may get the same).
	static readonly System.Collections.Generic.HashSet<int> s_Given = new System.Collections.Generic.HashSet<int>();
	public static int FreePort()
	{
		while (true)
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int p = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			if (s_Given.Add(p)) return p;
		}
	}

	// The game server stand-in on free ports, started, its config DB made from the SQL it ships.
	public static GameServer.GameHost StartHost(string sql = null)
	{
		GameServer.GameHost host = new GameServer.GameHost("127.0.0.1", FreePort(), FreePort(), sql ?? Path.Combine(AppContext.BaseDirectory, "dota_config.sql"));
		host.Start();
		return host;
	}

	// A created role of the server, set as the test wants it; signed in, the client holds its token and
	// id as after login.
	public static GameServer.Player NewPlayer(GameServer.GameHost host, int sid, Action<GameServer.Player> set, bool signIn = true)
	{
		return host.State.Locked(() =>
		{
			GameServer.Account a = host.State.NewAccount();
			a.Token = GameServer.State.NewToken();
			GameServer.Player n = host.State.PlayerOf(a, sid);
			set(n);
			if (signIn)
			{
				dotaClient.Ins.AccInfo.token = a.Token;
				dotaClient.Ins.AccInfo.player_id = n.PlayerId.ToString();
			}
			return n;
		});
	}

	// An account signed up with its mail and password, its role on the second server made and set as the
	// test wants it.
	public static GameServer.Player Registered(GameServer.GameHost host, string mail, string password, Action<GameServer.Player> set)
	{
		return host.State.Locked(() =>
		{
			GameServer.Account a = host.State.NewAccount();
			a.Email = mail;
			a.Password = password;
			GameServer.Player p = host.State.PlayerOf(a, GameServer.GameHost.ServerIds[1]);
			set(p);
			return p;
		});
	}

	// The client on its main screen.
	public static void MainScreen()
	{
		dotaClient.Ins.mainState = new stateCenter();
		stateBase main = new stateBase("mainScene");
		dotaClient.Ins.mainState.registerState(main);
		dotaClient.Ins.mainState.initStateCenter(main);
	}

	// Runs frames as the player does until done; with the net, the client's requests go out each frame too.
	public static void RunUntil(Func<bool> done, int maxFrames = 3000, bool net = true)
	{
		for (int i = 0; i < maxFrames && !done(); i++)
		{
			UnityHost.Tick();
			if (net)
			{
				packMgr.Ins.Update();
				WebRequestManager.GetInstance().Update();
				Thread.Sleep(1);
			}
		}
	}

	// Whether the client has no request waiting or on its way.
	public static bool Idle()
	{
		BindingFlags f = BindingFlags.NonPublic | BindingFlags.Instance;
		return !(bool)typeof(packMgr).GetField("is_sending", f).GetValue(packMgr.Ins)
			&& ((List<packItem>)typeof(packMgr).GetField("list_wait", f).GetValue(packMgr.Ins)).Count == 0;
	}

	// Runs frames until the client has no request waiting or on its way.
	public static void Settle()
	{
		RunUntil(Idle);
	}

	// Runs the player, a fresh install (new player prefs and cache), with the commands typed in, the
	// Assets folder given; returns what it printed. With keep, the install of that folder is used and kept.
	public static string Play(string assets, string commands, int waitMs, string keep = null)
	{
		ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" --frame-ms 5")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		psi.Environment["UNITY_ASSETS_DIR"] = assets;
		string data = keep ?? Path.Combine(Path.GetTempPath(), "player-data-" + Guid.NewGuid().ToString("N"));
		psi.Environment["UNITY_STANDIN_DATA"] = data;
		try
		{
			using (Process p = Process.Start(psi))
			{
				System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
				System.Threading.Tasks.Task<string> errors = p.StandardError.ReadToEndAsync();
				p.StandardInput.Write(commands);
				p.StandardInput.Close();
				if (!p.WaitForExit(waitMs)) p.Kill(true);
				return output.Result + errors.Result;
			}
		}
		finally
		{
			if (keep == null && Directory.Exists(data)) Directory.Delete(data, true);
		}
	}
}
