// The arena: the client's arenaSys requests (label.neo.cs) against the game server stand-in in-process,
// their replies handled by arenaSys and shown by the arena panel (UIPVPMag), and the daily quests its
// fights count for; the leaderboard (RankList); and the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ArenaTests : IDisposable
{
	const int Sid = 10001;
	readonly GameServer.GameHost host;
	readonly UIPVPMag panel;
	readonly stateCenter states = dotaClient.Ins.mainState;
	readonly int comeFrom = dotaClient.Ins.ComeFrom;
	readonly DbAccess db = dotaClient.Ins.theDB;

	public ArenaTests()
	{
		UnityHost.Reset();
		UnityHost.Quiet = true;
		host = TestKit.StartHost();
		gameModule.gameUrl = host.BaseUrl + "game/" + Sid + "/index.php/Request/unpack/";
		packMgr.Ins.clear();
		arenaSys.Ins.re_login_game();
		rewardMgr.Ins.re_login_game();
		OpenConfigDb();
		// the client on its main screen
		TestKit.MainScreen();
		// The arena panel of the scene, as the dungeon screen opens it, and the main screen's pop-ups
		// (its fight log).
		panel = GameObject.Find("UI Root (2D)/Panel_PVP").GetComponent<UIPVPMag>();
		GameObject.Find("UI Root (2D)/PopInformationWindow").GetComponent<PopInformationWindow>();
		UnityHost.Tick();
	}

	public void Dispose()
	{
		packMgr.Ins.clear();
		arenaSys.Ins.re_login_game();
		rewardMgr.Ins.re_login_game();
		rewardMgr.Ins.dailyTimes = 0;
		dotaClient.Ins.theMe = null;
		dotaClient.Ins.mainState = states;
		dotaClient.Ins.ComeFrom = comeFrom;
		dotaClient.Ins.theDB = db;
		dotaClient.Ins.JJCReflashTime = 0;
		arenaSys.Ins.NextOpenTime = 0;
		dailyLog.Ins.WorldTime = 0;
		host.Stop();
	}

	// The config DB as the client loads it once fetched (the roles and skills opponents are built
	// from, their quality-up rules, the prices, the daily quests), and the scene's data.
	void OpenConfigDb()
	{
		dotaClient.Ins.theDB = new DbAccess("URI=file:" + host.Db.DbPath);
		dotaClient.Ins.client_load_all_cfg();
		// the prefabs and arrays of the scene
		global::Player.Program.SceneData();
	}

	// A created role of the server at the arena's opening level; the first is the client's player,
	// signed in as the client holds it after login.
	GameServer.Player NewPlayer(string name, bool me)
	{
		GameServer.Player p = TestKit.NewPlayer(host, Sid, n =>
		{
			n.Name = name; n.Role = 1; n.Level = 15; n.Diamond = 100; n.Skills = GameServer.State.StartSkills[1];
		}, me);
		if (me)
		{
			heroBase hero = new heroBase();
			hero.prop = helpFunction.createRole(roleDataDB.Ins.net_id_to_role_id(1, 1), 1, 15).prop;
			hero.nickName = name;
			dotaClient.Ins.theMe = hero;
		}
		return p;
	}

	// The ladder's rows the panel shows.
	List<PVPRankListItem> Rows()
	{
		List<PVPRankListItem> rows = new List<PVPRankListItem>();
		foreach (Transform t in panel.RankList.transform) rows.Add(t.GetComponent<PVPRankListItem>());
		return rows;
	}

	// The rank the panel shows in digit sprites, most significant first.
	string ShownRank()
	{
		string s = "";
		foreach (Transform t in panel.CurrentRank.transform)
			s = t.GetComponent<UISprite>().spriteName.Replace("UI_JM_IMGNumber_Num", "") + s;
		return s;
	}

	// Both join the ladder: the foe first (rank 1), then the client's player (rank 2) asking for
	// the arena as the panel's OpenUI does.
	GameServer.Player Ladder()
	{
		GameServer.Player foe = NewPlayer("Foe", false);
		host.State.Locked(() => { foe.ArenaRank = 1; return 0; });
		NewPlayer("Me", true);
		arenaSys.Ins.ask_arena_init();
		TestKit.RunUntil(() => arenaSys.Ins.is_init_net);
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
		Assert.Equal(new[] { "Foe", "Me" }, Rows().ConvertAll(r => r.Name.text));
	}

	[Fact]
	public void The_leaderboard_lists_the_servers_players_by_level()
	{
		GameServer.Player foe = NewPlayer("Foe", false);
		host.State.Locked(() => { foe.Level = 20; return 0; });
		NewPlayer("Me", true);
		// the leaderboard window of the UI root (UIMgr.rankList), opened as UIMgr.openRankList opens it
		RankList board = GameObject.Find("UI Root (2D)/rankList").GetComponent<RankList>();
		UnityHost.Tick();

		board.Initialize();
		TestKit.RunUntil(() => board.UIGrid.transform.childCount > 0);

		List<string> rows = new List<string>();
		foreach (Transform t in board.UIGrid.transform) rows.Add(t.GetComponent<RankListItem>().Name.text);
		Assert.Equal(new[] { "Foe", "Me" }, rows);
		Assert.Equal(2, RankList.dicRankInofs["wealthRank"].Count);
	}

	[Fact]
	public void A_leaderboard_row_is_worshipped_three_times_a_day()
	{
		NewPlayer("Foe", false);
		GameServer.Player me = NewPlayer("Me", true);
		RankList board = GameObject.Find("UI Root (2D)/rankList").GetComponent<RankList>();
		UnityHost.Tick();
		board.Initialize();
		TestKit.RunUntil(() => board.UIGrid.transform.childCount > 0);
		UnityHost.Tick();
		GameObject worship = board.UIGrid.transform.GetChild(0).GetComponent<RankListItem>().Btn_worship;

		worship.SendMessage("OnClick");
		TestKit.Settle();
		Assert.Equal(2, RankList.leftTimesWorship);
		for (int i = 0; i < 3; i++)
		{
			worship.SendMessage("OnClick");
			TestKit.Settle();
		}

		// three taken, the fourth refused
		Assert.Equal(0, RankList.leftTimesWorship);
		Assert.Equal(3, me.Worships);
	}

	[Fact]
	public void A_ladder_rows_head_opens_that_players_arena_card()
	{
		GameServer.Player foe = Ladder();
		host.State.Locked(() => { foe.ArenaStreak = 3; return 0; });
		GameObject head = Rows()[0].headpicParent.transform.GetChild(0).gameObject;
		UnityHost.Tick();

		head.SendMessage("OnClick");
		JJCMemberInfoPanel card = panel.panel_JJCMember.GetComponent<JJCMemberInfoPanel>();
		TestKit.RunUntil(() => card.lbl_playName.text != "");

		Assert.True(panel.panel_JJCMember.activeSelf);
		Assert.Equal("Foe", card.lbl_playName.text);
		Assert.Equal("3", card.successCount.text);
		Assert.Equal(0f, card.panelContent.transform.position.y);
	}

	[Fact]
	public void The_challenge_list_holds_the_players_ranked_above()
	{
		GameServer.Player foe = Ladder();
		arenaSys.Ins.ask_pk_man_list();
		TestKit.RunUntil(() => arenaSys.Ins.list_pkPlayer.Count > 0);

		pkPlayer p = Assert.Single(arenaSys.Ins.list_pkPlayer);
		Assert.Equal(foe.WorldId, p.world_uuid);
		Assert.Equal(1, p.fightRank);
		Assert.Equal("Foe", p.player.nickName);
	}

	[Fact]
	public void A_won_fight_takes_the_foes_rank_and_pays_its_reward()
	{
		GameServer.Player foe = Ladder();
		arenaSys.Ins.ask_pk_man_list();
		TestKit.RunUntil(() => arenaSys.Ins.list_pkPlayer.Count > 0);
		arenaSys.Ins.ask_pk_with_player(foe.WorldId);
		TestKit.RunUntil(() => arenaSys.Ins.curFightTimes == 4);
		Assert.Equal(4, arenaSys.Ins.curFightTimes);

		arenaSys.Ins.ask_arena_over(foe.WorldId, 1, 40);
		TestKit.RunUntil(() => arenaSys.Ins.list_fight_describe.Count > 0);

		Assert.Equal(1, arenaSys.Ins.curRank);
		Assert.Equal("1", ShownRank());
		// the ladder's rows, best first, the first crowned
		List<PVPRankListItem> rows = Rows();
		Assert.Equal(new[] { "Me", "Foe" }, rows.ConvertAll(r => r.Name.text));
		Assert.Equal(rows[0].CrownSprite[0], rows[0].Crown.spriteName);
		Assert.Equal("1", panel.WinCount.text);
		arenaDescribe report = Assert.Single(arenaSys.Ins.list_fight_describe);
		Assert.True(report.win);
		Assert.Equal("Foe", report.playerName);
		Assert.Equal(2, foe.ArenaRank);
		Assert.Equal(20 * 15, host.State.PlayerById(dotaClient.Ins.AccInfo.player_id).Coin);
		Assert.Equal(20 * 15, dotaClient.Ins.theMe.coin);
	}

	[Fact]
	public void Revenge_from_the_fight_log_starts_a_fight_with_the_attacker()
	{
		GameServer.Player foe = NewPlayer("Foe", false);
		GameServer.Player me = NewPlayer("Me", true);
		// The foe took rank 1 from the player earlier, as its won fight left the player's log.
		host.State.Locked(() => { foe.ArenaRank = 1; me.ArenaRank = 2; GameServer.GameHost.ArenaReport(me, foe, 2, false); return 0; });
		arenaSys.Ins.ask_arena_init();
		TestKit.RunUntil(() => arenaSys.Ins.is_init_net);
		Assert.Equal(foe.WorldId, Assert.Single(arenaSys.Ins.list_fight_describe).World_Id);

		// the log row's revenge button
		dotaClient.Ins.ComeFrom = 0;
		PopInformationWindow.ins.PvpLog.gameObject.SendMessage("Fight_revenge", foe.WorldId);
		TestKit.RunUntil(() => dotaClient.Ins.ComeFrom == 2);

		Assert.Equal(foe.WorldId, me.ArenaFoe);
		Assert.Equal(4, me.ArenaFights);
		Assert.Equal(4, arenaSys.Ins.curFightTimes);
		Assert.Null(arenaSys.Ins.PKPlayer);     // taken by the fight (lgPvpLog.Enter_JJC)
	}

	// The sounds of the UI root the reward panels play.
	static void Rewards()
	{
		global::Player.Program.Wire(GameObject.Find("UI Root (2D)").AddComponent<SoundMag>());
	}

	// The player's fight in the arena with the foe above: the list, the start, the result.
	static void Fight(GameServer.Player foe, int win)
	{
		arenaSys.Ins.ask_pk_man_list();
		TestKit.RunUntil(() => arenaSys.Ins.list_pkPlayer.Count > 0);
		arenaSys.Ins.ask_pk_with_player(foe.WorldId);
		TestKit.RunUntil(() => arenaSys.Ins.curFightTimes == 4);
		arenaSys.Ins.ask_arena_over(foe.WorldId, win, 40);
	}

	// The main screen's daily quest panel.
	static UITaskMag DailyPanel()
	{
		Rewards();
		return GameObject.Find("UI Root (2D)/Panel_DailyQuest").GetComponent<UITaskMag>();
	}

	[Fact]
	public void A_fight_in_the_arena_completes_a_daily_quest_taken_from_the_quest_panel()
	{
		UITaskMag tasks = DailyPanel();
		GameServer.Player foe = Ladder();
		GameServer.Player me = host.State.PlayerById(dotaClient.Ins.AccInfo.player_id);
		Fight(foe, 0);    // a lost fight counts too
		TestKit.RunUntil(() => rewardMgr.Ins.list_daily.Count == 2);

		tasks.OpenUI();
		UnityHost.Tick();
		List<TaskEvent> rows = new List<TaskEvent>();
		foreach (Transform t in tasks.TaskList.transform) rows.Add(t.GetComponent<TaskEvent>());
		Assert.Equal(new[] { "Arena challenger", "Arena regular" }, rows.ConvertAll(r => r.LabelTitle.text));
		Assert.Equal(new[] { "1 / 1", "1 / 3" }, rows.ConvertAll(r => r.ProcessbarTextCur.text));
		Assert.True(rows[0].Button[0].activeSelf);

		rows[0].Button[0].SendMessage("OnClick");
		TestKit.RunUntil(() => rewardMgr.Ins.list_daily[0].is_get);
		UnityHost.Tick();

		Assert.True(rewardMgr.Ins.list_daily[0].is_get);
		Assert.True(rows[0].GetRewardButton.activeSelf);
		Assert.Equal(10 * 15 + 500, me.Coin);
		Assert.Equal(10 * 15 + 500, dotaClient.Ins.theMe.coin);
	}

	[Fact]
	public void A_reached_achievement_is_taken_from_the_awards_panel_once()
	{
		DailyPanel();   // beside the awards panel: both redraw when the rewards change (theMeEventListener)
		GameServer.Player foe = Ladder();
		GameServer.Player me = host.State.PlayerById(dotaClient.Ins.AccInfo.player_id);
		host.State.Locked(() => { me.Level = 20; return 0; });
		Fight(foe, 1);
		TestKit.RunUntil(() => rewardMgr.Ins.list_mainline.Count == 2);

		// the main screen's awards panel: the level reached first, the fights to come after
		UIAwardMag awards = GameObject.Find("UI Root (2D)/Panel_Award").GetComponent<UIAwardMag>();
		awards.OpenUI();
		UnityHost.Tick();
		List<AwardEvent> rows = new List<AwardEvent>();
		foreach (Transform t in awards.AwardList.transform) rows.Add(t.GetComponent<AwardEvent>());
		Assert.Equal(new[] { "Reach level 20.", "Fight five times in the arena." }, rows.ConvertAll(r => r.LabelTitle.text));
		Assert.True(rows[0].GetCompleteState());
		Assert.False(rows[1].GetCompleteState());

		rows[0].Button.SendMessage("OnClick");
		TestKit.RunUntil(() => rewardMgr.Ins.list_mainline.Count == 1);

		Assert.Equal(20 * 20 + 2000, me.Coin);
		Assert.Equal(20 * 20 + 2000, dotaClient.Ins.theMe.coin);
		Assert.Equal(1, awards.AwardList.transform.childCount);
		// taken once: asked again, it is refused
		int got = me.Coin;
		rewardMgr.Ins.get_mainline_prize(1, 1, awards.GetAwardCallBack);
		TestKit.Settle();
		Assert.Equal(got, me.Coin);
	}

	[Fact]
	public void Buying_the_days_quests_again_starts_them_over_for_coin()
	{
		UITaskMag tasks = DailyPanel();
		GameServer.Player me = NewPlayer("Me", true);
		long day = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
		// Three fights today, the first quest's reward taken: the coin and gems as login left them.
		host.State.Locked(() => { me.Coin = 1000; me.DailyDay = day; me.DailyCounts[1] = 3; me.DailyGot.Add(1); return 0; });
		dotaClient.Ins.theMe.coin = 1000;
		dotaClient.Ins.theMe.diamond = 100;
		UITaskRefresh refresh = GameObject.Find("UI Root (2D)/Panel_DailyQuest/Panel_Refresh").GetComponent<UITaskRefresh>();
		refresh.Panel_Task = tasks.gameObject;
		UnityHost.Tick();

		refresh.RefreshButton.SendMessage("OnClick");
		TestKit.RunUntil(() => rewardMgr.Ins.list_daily.Count == 2);
		UnityHost.Tick();

		// the tasks of the day again, from nothing done
		Assert.Equal(new[] { 0, 0 }, rewardMgr.Ins.list_daily.ConvertAll(t => t.curProgress));
		Assert.False(rewardMgr.Ins.list_daily[0].is_get);
		Assert.Equal(1, rewardMgr.Ins.dailyTimes);
		Assert.Equal("1", refresh.MaxCount.text);
		Assert.Equal(900, me.Coin);
		Assert.Equal(900, dotaClient.Ins.theMe.coin);
	}

	[Fact]
	public void Buying_challenges_refills_them_for_gems()
	{
		Ladder();
		GameServer.Player me = host.State.PlayerById(dotaClient.Ins.AccInfo.player_id);
		host.State.Locked(() => { me.ArenaFights = 0; return 0; });
		arenaSys.Ins.curFightTimes = 0;

		arenaSys.Ins.ask_reflashArena();
		TestKit.RunUntil(() => arenaSys.Ins.curFightTimes > 0);

		Assert.Equal(5, arenaSys.Ins.curFightTimes);
		Assert.Equal(100 - 15, me.Diamond);
		Assert.Equal(100 - 15, dotaClient.Ins.theMe.diamond);
		Assert.Equal(1, arenaSys.Ins.curReflashTimes);
	}

	[Fact]
	public void Ending_the_cooldown_for_gems_brings_back_the_challenge_button()
	{
		Ladder();
		GameServer.Player me = host.State.PlayerById(dotaClient.Ins.AccInfo.player_id);
		// Ten minutes after a fight, as the server's clock and the arena's sync left them.
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		host.State.Locked(() => { me.ArenaOpenAt = now + 600; return 0; });
		dailyLog.Ins.WorldTime = (int)now;
		arenaSys.Ins.NextOpenTime = (int)now + 600;
		dotaClient.Ins.SetJJCreflashtTime();
		UnityHost.Tick();
		Assert.False(panel.EnterButton.activeSelf);
		Assert.Equal("10", panel.LeftTimes[2].text + panel.LeftTimes[3].text);

		arenaSys.Ins.ask_reflashJJC();
		TestKit.RunUntil(() => panel.EnterButton.activeSelf);

		Assert.True(panel.EnterButton.activeSelf);
		Assert.False(panel.LeftTimesGameObject.activeSelf);
		Assert.Equal(0, me.ArenaOpenAt);
		Assert.Equal(100 - 50, me.Diamond);
		Assert.Equal(100 - 50, dotaClient.Ins.theMe.diamond);
	}

	[Fact]
	public void Arena_requests_are_refused_without_an_offered_foe_an_empty_count_or_gems()
	{
		GameServer.Player foe = Ladder();
		GameServer.Player me = host.State.PlayerById(dotaClient.Ins.AccInfo.player_id);

		// A foe the challenge list did not offer: no challenge is spent, no fight is begun.
		arenaSys.Ins.ask_pk_with_player(foe.WorldId);
		TestKit.Settle();
		Assert.Equal(5, me.ArenaFights);
		Assert.Equal(0, me.ArenaFoe);

		// Buying while challenges are left, then with too few gems: nothing is bought or spent.
		arenaSys.Ins.ask_reflashArena();
		TestKit.Settle();
		Assert.Equal(100, me.Diamond);
		host.State.Locked(() => { me.ArenaFights = 0; me.Diamond = 10; return 0; });
		arenaSys.Ins.curFightTimes = 0;
		arenaSys.Ins.ask_reflashArena();
		TestKit.Settle();
		Assert.Equal(0, arenaSys.Ins.curFightTimes);
		Assert.Equal(0, me.ArenaFights);
		Assert.Equal(10, me.Diamond);
	}
}

// The arena as a user reaches it: the player program run with typed commands, from the main screen to the
// dungeon screen's arena, a foe of the challenge list, the line-up, the fight to its result and back.
public class ArenaPlayTests : IClassFixture<StartTests.Server>
{
	readonly StartTests.Server server;
	public ArenaPlayTests(StartTests.Server s) { server = s; }

	// The commands that sign the account in and open the main screen's dungeon screen.
	static string Enter(string mail)
	{
		return "frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList1\"\nframes 10\n";
	}

	[Fact]
	public void A_player_of_level_15_fights_the_foe_above_from_the_dungeon_screens_arena()
	{
		string mail = "a" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		GameServer.Player me = TestKit.Registered(server.Host, mail, "secret1", p =>
		{
			p.Name = "Gladia"; p.Role = 2; p.Level = 15; p.Skills = GameServer.State.StartSkills[2];
			// with a fighter of hers in her team: two against one
			p.Heroes.Add(new GameServer.Hero { RealId = 1, RoleId = 1, Level = 15 });
			p.Teams[1] = new[] { 0, 1, -1, -1, -1, 0 };
			p.CurTeam = 1;
		});
		GameServer.Player foe = TestKit.Registered(server.Host, "f" + mail, "secret1", p =>
		{
			p.Name = "Foe"; p.Role = 1; p.Level = 15; p.Skills = GameServer.State.StartSkills[1]; p.ArenaRank = 1;
		});
		const string du = "\"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1";
		string o = TestKit.Play(server.Assets, Enter(mail) +
			"click " + du + "/obj_DuType4\"\nframes 30\ndump " + du + "/obj_PVP/MyInfoPanel\"\n" +
			"click " + du + "/obj_PVP/EnterButton\"\nframes 30\n" +
			"dump " + du + "/obj_PVP/ChooseMag/PKRoleName0\"\n" +
			"click " + du + "/obj_PVP/ChooseMag/objFightBT0\"\nframes 10\n" +
			"click \"UI Root (2D)/PopInformationWindow/Panel_TeamSetting/btn_Fight\"\nframes 6000\n" +
			"dump roleInfoGui/Panel_GameResult/sec_jingbiTiaoFath\nclick roleInfoGui/Panel_GameResult\nframes 300\n" +
			"dump " + du + "/obj_PVP\"\n", 240000);
		// the arena shows the player's defence line-up, the player's own team; the foe above is offered; the
		// fight's line-up is kept by the server
		Assert.Contains("MyInfoPanel/headPosList0/heroHeadPic0Prefab(Clone)/Hero_Lv label \"Lv.15\"", o);
		Assert.Contains("ChooseMag/PKRoleName0 label \"Foe\"", o);
		Assert.Equal(0, server.Host.State.Locked(() => me.Teams[10001][0]));
		// the fight was fought and won: the result went to the server, which swapped the ranks and paid
		Assert.Contains("changeState:fightState", o);
		Assert.Equal(1, server.Host.State.Locked(() => me.ArenaRank));
		Assert.Equal(2, server.Host.State.Locked(() => foe.ArenaRank));
		Assert.Contains("prebResItem(Clone)/Label_Num label \"300\"", o);
		// a click on the result window leads back to the arena, which shows the rank taken
		Assert.Contains("obj_PVP/CurrentRank/PicPrefab(Clone) sprite UI_JM_IMGNumber_Num1", o.Substring(o.IndexOf("click roleInfoGui/Panel_GameResult")));
		// its next challenge waits the arena's ten minutes, counted from the server's time (not from 1970)
		Assert.Matches("LeftTimes0 label \"0\"\n.*LeftTimes1 label \"0\"\n.*LeftTimes2 label \"[01]\"\n", o);
	}

	[Fact]
	public void Below_level_15_the_arena_button_only_tells_its_level()
	{
		string mail = "n" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		GameServer.Player me = TestKit.Registered(server.Host, mail, "secret1", p =>
		{
			p.Name = "Novice"; p.Role = 2; p.Level = 14; p.Skills = GameServer.State.StartSkills[2];
		});
		string o = TestKit.Play(server.Assets, Enter(mail) +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/obj_DuType4\"\nframes 30\ndump\n", 120000);
		Assert.Contains("label \"The arena opens at level 15.\"", o);
		// the arena was not asked for: the player is not on the ladder
		Assert.Equal(0, server.Host.State.Locked(() => me.ArenaRank));
	}

	[Fact]
	public void The_line_ups_set_before_come_back_at_login()
	{
		// a defence line-up left without the player (troop/setTeam kept it)
		string mail = "s" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		TestKit.Registered(server.Host, mail, "secret1", p =>
		{
			p.Name = "Keeper"; p.Role = 2; p.Level = 15; p.Skills = GameServer.State.StartSkills[2];
			p.Teams[1] = new[] { 0, -1, -1, -1, -1, 0 };
			p.Teams[10004] = new[] { -1, -1, -1, -1, -1, 0 };
			p.CurTeam = 1;
		});
		string o = TestKit.Play(server.Assets, Enter(mail) +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/obj_DuType4\"\nframes 30\n" +
			"dump \"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/obj_PVP/MyInfoPanel\"\n", 120000);
		// the arena's defence shows no one, as set (a new line-up would hold the player)
		Assert.Contains("MyInfoPanel/label_Num label \"0\"", o);
		Assert.DoesNotContain("MyInfoPanel/headPosList0/heroHeadPic0Prefab(Clone)", o);
	}
}
