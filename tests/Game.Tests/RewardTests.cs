// The rewards of the main screen and a summon's show as a user gets them: the player program (player/) run
// with typed commands against the game server stand-in (the login days' window and a day's reward taken, the
// activities' page, a summoned hero shown); and the sign-in rules the window rests on, through the client's
// rewardMgr in-process.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RewardTests : IClassFixture<StartTests.Server>, IDisposable
{
	readonly StartTests.Server server;
	public RewardTests(StartTests.Server s) { server = s; }

	public void Dispose()
	{
		packMgr.Ins.clear();
		rewardMgr.Ins.re_login_game();
	}

	// Runs the player, a fresh install, with the commands typed in; returns what it printed.
	string Play(string commands) { return TestKit.Play(server.Assets, commands, 120000); }

	// A wizard of the server with 500 coin, logged in to the main screen.
	string LoggedIn(out GameServer.Player me)
	{
		string mail = "r" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		me = TestKit.Registered(server.Host, mail, "secret1", p =>
		{
			p.Name = "Signer"; p.Role = 2; p.Coin = 500; p.Skills = GameServer.State.StartSkills[2];
		});
		return "frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n";
	}

	[Fact]
	public void The_first_login_days_reward_is_taken_from_the_main_screens_window()
	{
		GameServer.Player me;
		string o = Play(LoggedIn(out me) + "click \"UI Root (2D)/UI_Panle_Index/Login_RewardBtn\"\nframes 60\n" +
			"dump \"UI Root (2D)/Panel_7Day\"\nclick \"UI Root (2D)/Panel_7Day/lingquBtn\"\nframes 200\n" +
			"dump \"UI Root (2D)/Panel_7Day/descripTol\"\ndump \"UI Root (2D)/UI_Panle_Index/obj_acc_coin\"\n");
		// the window: the month's login days out of its seven rewards, the first day's shown
		Assert.Contains("Panel_7Day/biaoti2 label \"1/7\"", o);
		Assert.Contains("Panel_7Day/descripTol label \"Day 1: coin.\"", o);
		// taken: the server paid its coin, the top bar shows it, the window went on to the second day
		Assert.Equal(1500, server.Host.State.Locked(() => me.Coin));
		Assert.Contains("obj_acc_coin label \"1500\"", o);
		Assert.Contains("Panel_7Day/descripTol label \"Day 2: diamonds.\"", o);
	}

	[Fact]
	public void The_activities_button_opens_the_event_page_the_login_named()
	{
		GameServer.Player me;
		string o = Play(LoggedIn(out me) + "click \"UI Root (2D)/UI_Panle_Index/BT_Huodong\"\nframes 10\ndump \"UI Root (2D)/WebView\"\n");
		Assert.Contains("OpenURL@" + server.Host.BaseUrl + "notice", o);
		Assert.Contains("UI Root (2D)/WebView/Btn_Close", o);
	}

	[Fact]
	public void A_summoned_hero_is_shown_then_closed()
	{
		GameServer.Player me;
		const string summon = "\"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList13";
		string o = Play(LoggedIn(out me) + "click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList13\"\nframes 30\n" +
			"click " + summon + "/CardRoot/CardPrefb(Clone)/SummonButton\"\nclick \"UI Root (2D)/Panel_HeroCall/CallOneButton\"\nframes 300\n" +
			"dump " + summon + "/SummonPoint\"\nclick " + summon + "/SummonPoint/SummonPrefab(Clone)/OKBt\"\nframes 60\n" +
			"dump " + summon + "/SummonPoint\"\n");
		// the show names the hero the server drew, and its stars
		int drawn = server.Host.State.Locked(() => me.Heroes[0].RoleId);
		Assert.Contains("SummonPrefab(Clone)/NamePanel/showHeroName label \"[F1F1F1]" + (drawn == 101 ? "Frost mage" : "Ranger") + "[-]\"", o);
		Assert.Contains("SummonPrefab(Clone)/mystaranimaMag/OneStarRoot0/StarAnimaItem(Clone)", o);
		// its OK button closes it
		string after = o.Substring(o.IndexOf("OKBt\""));
		Assert.DoesNotContain("SummonPrefab(Clone)", after.Substring(after.IndexOf("> dump")));
	}

	[Fact]
	public void A_login_days_reward_is_refused_before_its_day_and_once_taken()
	{
		UnityHost.Reset();
		UnityHost.Quiet = true;
		GameServer.GameHost host = TestKit.StartHost();
		DbAccess db = dotaClient.Ins.theDB;
		stateCenter states = dotaClient.Ins.mainState;
		List<int> codes = new List<int>();
		Callback<int> told = r => codes.Add(r);
		gameEventCenter<int>.AddListener(gameEventCenter.REWARD_LOGIN_SUCC, told);
		try
		{
			gameModule.gameUrl = host.BaseUrl + "game/10001/index.php/Request/unpack/";
			dotaClient.Ins.theDB = new DbAccess("URI=file:" + host.Db.DbPath);
			dotaClient.Ins.client_load_all_cfg();
			global::Player.Program.SceneData();
			if (helpFunction.dic_sysc_handle.Count == 0) helpFunction.init_sysc_net_handle();
			TestKit.MainScreen();
			heroBase hero = new heroBase();
			hero.coin = 500;
			dotaClient.Ins.theMe = hero;
			// a player come in today: its login's syncs wait for the client's next request
			GameServer.Player p = TestKit.NewPlayer(host, 10001, n => { n.Name = "Signer"; n.Role = 2; n.Coin = 500; });
			host.State.Locked(() => { p.SyncsEnd.Add(host.SignState(p)); return 0; });

			// the second day's reward on the first login day: refused
			speRewardBase second = new speRewardBase();
			second.refData = new mainLineRewardData();
			second.refData.reward_id = 102;
			rewardMgr.Ins.ask_lingqu_login_reward(second);
			TestKit.Settle();
			Assert.Equal(new[] { 1 }, codes.ToArray());
			Assert.Equal(7, rewardMgr.Ins.list_logins.Count);
			Assert.False(rewardMgr.Ins.get_login_reward(2).is_get);

			// the first day's: taken once, then refused
			rewardMgr.Ins.ask_lingqu_login_reward(rewardMgr.Ins.get_login_reward(1));
			TestKit.Settle();
			rewardMgr.Ins.ask_lingqu_login_reward(rewardMgr.Ins.get_login_reward(1));
			TestKit.Settle();
			Assert.Equal(new[] { 1, 0, 2 }, codes.ToArray());
			Assert.True(rewardMgr.Ins.get_login_reward(1).is_get);
			Assert.Equal(1500, host.State.Locked(() => p.Coin));
		}
		finally
		{
			gameEventCenter<int>.RemoveListener(gameEventCenter.REWARD_LOGIN_SUCC, told);
			dotaClient.Ins.theMe = null;
			dotaClient.Ins.theDB = db;
			dotaClient.Ins.mainState = states;
			host.Stop();
			UnityHost.Reset();
		}
	}
}
