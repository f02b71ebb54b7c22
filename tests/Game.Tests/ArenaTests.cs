// The arena: the client's arenaSys requests (label.neo.cs) against the game server stand-in in-process,
// their replies handled by arenaSys and shown by the arena panel (UIPVPMag); and the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class ArenaTests : IDisposable
{
	const int Sid = 10001;
	readonly GameServer.GameHost host;
	readonly UIPVPMag panel;

	public ArenaTests()
	{
		UnityHost.Reset();
		UnityHost.Quiet = true;
		host = new GameServer.GameHost("127.0.0.1", FreePort(), FreePort(), Path.Combine(AppContext.BaseDirectory, "dota_config.sql"));
		host.Start();
		gameModule.gameUrl = host.BaseUrl + "game/" + Sid + "/index.php/Request/unpack/";
		packMgr.Ins.clear();
		arenaSys.Ins.re_login_game();
		OpenConfigDb();
		// The arena panel of the scene, as the dungeon screen opens it.
		panel = GameObject.Find("UI Root (2D)/Panel_PVP").GetComponent<UIPVPMag>();
		UnityHost.Tick();
	}

	public void Dispose()
	{
		packMgr.Ins.clear();
		arenaSys.Ins.re_login_game();
		host.Stop();
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int p = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return p;
	}

	// The config DB the server ships, opened as the client opens it; the roles read by roleDataDB's
	// own reader (opponents are built from them).
	static void OpenConfigDb()
	{
		string path = Path.Combine(Path.GetTempPath(), "arena_cfg_" + Guid.NewGuid().ToString("N") + ".db");
		using (var c = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + path))
		{
			c.Open();
			var cmd = c.CreateCommand();
			cmd.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "dota_config.sql"));
			cmd.ExecuteNonQuery();
		}
		dotaClient.Ins.theDB = new DbAccess("URI=file:" + path);
		MethodInfo init = typeof(roleDataDB).GetMethod("_init_roledata", BindingFlags.NonPublic | BindingFlags.Instance);
		Mono.Data.Sqlite.SqliteDataReader r = dotaClient.Ins.theDB.ReadFullTable("role");
		while (r.Read())
		{
			roleBaseData rd = (roleBaseData)init.Invoke(roleDataDB.Ins, new object[] { r });
			if (rd != null && roleDataDB.Ins.getRoleByID((int)rd.ID) == null) roleDataDB.Ins.addRole(rd);
		}
	}

	// A created role of the server at the arena's opening level; the first is the client's player,
	// signed in as the client holds it after login.
	GameServer.Player Player(string name, bool me)
	{
		GameServer.Player p = host.State.Locked(() =>
		{
			GameServer.Account a = host.State.NewAccount();
			a.Token = GameServer.State.NewToken();
			GameServer.Player n = host.State.PlayerOf(a, Sid);
			n.Name = name; n.Role = 1; n.Level = 15; n.Diamond = 100; n.Skills = GameServer.State.StartSkills[1];
			if (me)
			{
				dotaClient.Ins.AccInfo.token = a.Token;
				dotaClient.Ins.AccInfo.player_id = n.PlayerId.ToString();
			}
			return n;
		});
		if (me)
		{
			heroBase hero = new heroBase();
			hero.prop = helpFunction.createRole(roleDataDB.Ins.net_id_to_role_id(1, 1), 0, 15).prop;
			hero.nickName = name;
			dotaClient.Ins.theMe = hero;
		}
		return p;
	}

	// Runs frames as the player does, the client's requests going out each frame, until done.
	static void RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 3000 && !done(); i++)
		{
			UnityHost.Tick();
			packMgr.Ins.Update();
			WebRequestManager.GetInstance().Update();
			Thread.Sleep(1);
		}
	}

	// Runs frames until the client has no request waiting or on its way.
	static void Settle()
	{
		FieldInfo sending = typeof(packMgr).GetField("is_sending", BindingFlags.NonPublic | BindingFlags.Instance);
		FieldInfo wait = typeof(packMgr).GetField("list_wait", BindingFlags.NonPublic | BindingFlags.Instance);
		RunUntil(() => !(bool)sending.GetValue(packMgr.Ins) && ((List<packItem>)wait.GetValue(packMgr.Ins)).Count == 0);
	}

	// The rank the panel shows in digit sprites, most significant first.
	string ShownRank()
	{
		string s = "";
		foreach (Transform t in panel.CurrentRank.transform)
			s = t.GetComponent<UISprite>().spriteName.Replace("UI_JM_IMGNumber_Num", "") + s;
		return s;
	}

	// Both join the ladder: the foe first (rank 1), then the client's player (rank 2).
	GameServer.Player Ladder()
	{
		GameServer.Player foe = Player("Foe", false);
		host.State.Locked(() => { foe.ArenaRank = 1; return 0; });
		Player("Me", true);
		arenaSys.Ins.ask_arena_init();
		RunUntil(() => arenaSys.Ins.is_init_net);
		return foe;
	}

	[Fact]
	public void Opening_the_arena_shows_the_players_rank_and_challenges()
	{
		Ladder();

		Assert.Equal(2, arenaSys.Ins.curRank);
		Assert.Equal(5, arenaSys.Ins.curFightTimes);
		Assert.Equal("2", ShownRank());
		Assert.Equal("0", panel.WinCount.text);
		Assert.False(panel.PayMoneyButton.activeSelf);
	}

	[Fact]
	public void The_challenge_list_holds_the_players_ranked_above()
	{
		GameServer.Player foe = Ladder();
		arenaSys.Ins.ask_pk_man_list();
		RunUntil(() => arenaSys.Ins.list_pkPlayer.Count > 0);

		pkPlayer p = Assert.Single(arenaSys.Ins.list_pkPlayer);
		Assert.Equal(foe.WorldId, p.world_uuid);
		Assert.Equal(1, p.fightRank);
		Assert.Equal("Foe", p.player.NickName);
	}

	[Fact]
	public void A_won_fight_takes_the_foes_rank_and_pays_its_reward()
	{
		GameServer.Player foe = Ladder();
		arenaSys.Ins.ask_pk_man_list();
		RunUntil(() => arenaSys.Ins.list_pkPlayer.Count > 0);
		arenaSys.Ins.ask_pk_with_player(foe.WorldId);
		RunUntil(() => arenaSys.Ins.curFightTimes == 4);
		Assert.Equal(4, arenaSys.Ins.curFightTimes);

		arenaSys.Ins.ask_arena_over(foe.WorldId, 1, 40);
		RunUntil(() => arenaSys.Ins.list_playerRank.Count > 0);

		Assert.Equal(1, arenaSys.Ins.curRank);
		Assert.Equal("1", ShownRank());
		Assert.Equal(new[] { "Me", "Foe" }, arenaSys.Ins.list_playerRank.ConvertAll(r => r.playerName));
		Assert.Equal("1", panel.WinCount.text);
		arenaDescribe report = Assert.Single(arenaSys.Ins.list_fight_describe);
		Assert.True(report.win);
		Assert.Equal("Foe", report.playerName);
		Assert.Equal(2, foe.ArenaRank);
		Assert.Equal(20 * 15, host.State.PlayerById(dotaClient.Ins.AccInfo.player_id).Coin);
	}

	[Fact]
	public void Buying_challenges_refills_them_for_gems()
	{
		Ladder();
		GameServer.Player me = host.State.PlayerById(dotaClient.Ins.AccInfo.player_id);
		host.State.Locked(() => { me.ArenaFights = 0; return 0; });
		arenaSys.Ins.curFightTimes = 0;

		arenaSys.Ins.ask_reflashArena();
		RunUntil(() => arenaSys.Ins.curFightTimes > 0);

		Assert.Equal(5, arenaSys.Ins.curFightTimes);
		Assert.Equal(100 - 15, me.Diamond);
	}

	[Fact]
	public void Arena_requests_are_refused_without_an_offered_foe_an_empty_count_or_gems()
	{
		GameServer.Player foe = Ladder();
		GameServer.Player me = host.State.PlayerById(dotaClient.Ins.AccInfo.player_id);

		// A foe the challenge list did not offer: no challenge is spent, no fight is begun.
		arenaSys.Ins.ask_pk_with_player(foe.WorldId);
		Settle();
		Assert.Equal(5, me.ArenaFights);
		Assert.Equal(0, me.ArenaFoe);

		// Buying while challenges are left, then with too few gems: nothing is bought or spent.
		arenaSys.Ins.ask_reflashArena();
		Settle();
		Assert.Equal(100, me.Diamond);
		host.State.Locked(() => { me.ArenaFights = 0; me.Diamond = 10; return 0; });
		arenaSys.Ins.curFightTimes = 0;
		arenaSys.Ins.ask_reflashArena();
		Settle();
		Assert.Equal(0, arenaSys.Ins.curFightTimes);
		Assert.Equal(0, me.ArenaFights);
		Assert.Equal(10, me.Diamond);
	}
}
