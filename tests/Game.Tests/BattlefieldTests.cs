using System;
using Xunit;

// The battlefield as a user reaches it: the player program run with typed commands, from the main screen's dungeon
// screen to the battlefield, a foe of the bracket matched, the fight to its result and back, the quick start, the
// bracket's rank board.
public class BattlefieldPlayTests : IClassFixture<StartTests.Server>
{
	readonly StartTests.Server server;
	public BattlefieldPlayTests(StartTests.Server s) { server = s; }

	const string Field = "\"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/obj_BattleField";
	const string Match = "\"UI_BattleField (2D)_1";

	// A player of level 30 with a fighter in the team, signed in, on the dungeon screen's battlefield.
	GameServer.Player Enter(string mail, Action<GameServer.Player> set, out string commands)
	{
		GameServer.Player me = TestKit.Registered(server.Host, mail, "secret1", p =>
		{
			p.Name = "Warden"; p.Role = 2; p.Level = 30; p.Skills = GameServer.State.StartSkills[2];
			p.Heroes.Add(new GameServer.Hero { RealId = 1, RoleId = 1, Level = 30 });
			p.Teams[1] = new[] { 0, 1, -1, -1, -1, 0 };
			p.CurTeam = 1;
			set(p);
		});
		commands = "frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList1\"\nframes 10\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/obj_DuType0\"\nframes 60\n";
		return me;
	}

	static string Mail() { return "b" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com"; }

	[Fact]
	public void A_foe_of_the_bracket_is_matched_fought_and_the_wins_counted_on_the_rank_board()
	{
		string mail = Mail(), enter;
		// six wins yesterday: three fights may be skipped today (uiBattleFieldPipeiMag.SplitFight)
		GameServer.Player me = Enter(mail, p => { p.Diamond = 100; p.BfDay = GameServer.GameHost.Today() - 1; p.BfWinsToday = 6; }, out enter);
		GameServer.Player foe = TestKit.Registered(server.Host, "f" + mail, "secret1", p =>
		{
			// (a foe of the bracket whose hero is weak: the fight, of random hits, is won)
			p.Name = "Raider"; p.Role = 1; p.Level = 30; p.Skills = GameServer.State.StartSkills[1];
			p.Heroes.Add(new GameServer.Hero { RealId = 101, RoleId = 101, Level = 1 });
			p.Teams[1] = new[] { 0, 101, -1, -1, -1, 0 };
			p.CurTeam = 1;
		});
		string o = TestKit.Play(server.Assets, enter + "dump " + Field + "\"\n" +
			"click " + Field + "/jinruzhanchangBtn\"\nframes 60\nclick " + Match + "/xunzhaoduishouBtn\"\nframes 400\n" +
			"dump " + Match + "/playerNameLab1\"\nclick " + Match + "/tiaozhanBtn\"\nframes 10\n" +
			"click \"UI Root (2D)/PopInformationWindow/Panel_TeamSetting/btn_Fight\"\nframes 6000\n" +
			"dump roleInfoGui/Panel_GameResult/sec_jingbiTiaoFath\nclick roleInfoGui/Panel_GameResult\nframes 300\n" +
			"dump " + Match + "/shengyucishu\"\nclick " + Match + "/splitFightBtn\"\nframes 10\n" +
			"click \"UI_Notice (2D)(Clone)/PopMsgPicCostButton\"\nframes 100\ndump " + Match + "/Split1\"\n" +
			"click " + Match + "/likaiBtn\"\nframes 60\ndump " + Field + "/paihangBaba\"\n", 240000);
		// the battlefield: the free tries of the day, the player's bracket
		Assert.Contains("obj_BattleField/shengyucishuLbl label \"5/5\"", o);
		Assert.Contains("obj_BattleField/quyuxianshi label \"（Lv.30~Lv.44）\"", o);
		// the foe of the bracket matched, its team shown; the fight won pays the win's coin and repute
		Assert.Contains("playerNameLab1 label \"[F1F1F1]Frost mage\"", o);
		Assert.Contains("changeState:fightState", o);
		Assert.Contains("prebResItem(Clone)/Label_Num label \"300\"", o);
		Assert.Contains("prebResItem(Clone)/Label_Num label \"150\"", o);
		// back on the match window, a try less
		Assert.Contains("shengyucishu label \"4/5\"", o);
		// the quick start: two fights skipped (6 / 2 less today's streak of 1) for two diamonds, their wins paid,
		// the streak of three reaching the reward of two wins in a row (config 14: 1000 coin)
		Assert.Contains("Split1/Label_Num label \"600\"", o);
		Assert.Equal(3, server.Host.State.Locked(() => me.BfCombo));
		Assert.Equal(300 + 600 + 1000, server.Host.State.Locked(() => me.Coin));
		Assert.Equal(98, server.Host.State.Locked(() => me.Diamond));
		Assert.Equal(2, server.Host.State.Locked(() => me.BfTries));
		// leaving, the battlefield again with the bracket's rank board (battlefield/exchange): the player first, three wins
		string board = o.Substring(o.LastIndexOf("dump " + Field));
		Assert.Contains("paihangPreb(Clone)/Label_Name label \"[F1F1F1]Warden\"", board);
		Assert.Contains("paihangPreb(Clone)/Label_Combo label \"3 wins\"", board);
		Assert.Equal(0, server.Host.State.Locked(() => foe.BfCombo));
	}

	[Fact]
	public void With_no_tries_left_and_no_token_no_foe_is_matched()
	{
		string enter;
		// (a level further from the other test's foe, whom its match finds first)
		GameServer.Player me = Enter(Mail(), p => { p.Level = 44; p.BfDay = GameServer.GameHost.Today(); p.BfTries = 0; }, out enter);
		string o = TestKit.Play(server.Assets, enter + "dump " + Field + "/shengyuTimeLbl\"\n" +
			"click " + Field + "/jinruzhanchangBtn\"\nframes 30\ndump \"UI_Notice (2D)(Clone)/MsgPrefabPoint\"\n", 120000);
		// the tries come back at the day's reset, counted down; a fight token is asked for, no foe of the server
		Assert.Matches("obj_BattleField/shengyuTimeLbl label \"\\d\\d:\\d\\d:\\d\\d\"", o);
		Assert.Contains("NoticeMsg label \"Not enough fight tokens.\"", o);
		Assert.Equal(0, server.Host.State.Locked(() => me.BfFoe));
	}

	[Fact]
	public void With_no_wins_yesterday_the_quick_start_is_refused()
	{
		string mail = Mail(), enter;
		// (the top of the bracket, a foe of that level to match)
		GameServer.Player me = Enter(mail, p => { p.Level = 44; p.Diamond = 100; }, out enter);
		TestKit.Registered(server.Host, "f" + mail, "secret1", p => { p.Name = "Scout"; p.Role = 1; p.Level = 44; p.Skills = GameServer.State.StartSkills[1]; });
		string o = TestKit.Play(server.Assets, enter + "click " + Field + "/jinruzhanchangBtn\"\nframes 60\n" +
			"click " + Match + "/splitFightBtn\"\nframes 10\ndump \"UI_Notice (2D)(Clone)/MsgPrefabPoint\"\n", 120000);
		Assert.Contains("NoticeMsg label \"No fights to skip: half of yesterday's wins are used up.\"", o);
		Assert.Equal(100, server.Host.State.Locked(() => me.Diamond));
	}
}
