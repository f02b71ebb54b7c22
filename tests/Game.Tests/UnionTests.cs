// The union window's jobs as a member plays them: the player program (player/) run with typed commands against
// the game server stand-in, from the main screen to the union window (lgHaveUnionMsg): a member worshipped and
// the worship coin taken, the union dungeon's fight and its tries, the union boss's window (lgClanDungeonMag)
// with its fight, spoils, auction and record.
using System;
using Xunit;

public class UnionTests : IClassFixture<StartTests.Server>
{
	readonly StartTests.Server server;
	public UnionTests(StartTests.Server s) { server = s; }

	const string Have = "\"UI Root (2D)/PopInformationWindow/HaveUnionMsg";
	const string Clan = "\"UI Root (2D)/PopInformationWindow/ClanDungeon";

	// A member signed up at the union fight's level, in a union led by him with a member of a higher level;
	// returns the two and the commands that sign him in and open the union window.
	string InUnion(out GameServer.Player me, out GameServer.Player bob)
	{
		string mail = "u" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		GameServer.GameHost host = server.Host;
		GameServer.Player b = TestKit.Registered(host, "b" + mail, "secret1", p =>
		{
			p.Name = "Bob" + mail.Substring(1, 3); p.Role = 1; p.Level = 30; p.Skills = GameServer.State.StartSkills[1];
		});
		GameServer.Player m = TestKit.Registered(host, mail, "secret1", p =>
		{
			p.Name = "Ann" + mail.Substring(1, 3); p.Role = 2; p.Level = 20; p.Sta = 100; p.Diamond = 100; p.Skills = GameServer.State.StartSkills[2];
		});
		host.State.Locked(() =>
		{
			GameServer.Union u = new GameServer.Union { Id = host.State.NextUnion++, ServerId = m.ServerId, Name = "Owls", Icon = 1, Leader = m.PlayerId };
			u.Members.Add(m.PlayerId);
			u.Members.Add(b.PlayerId);
			host.State.Unions[u.Id] = u;
			m.UnionId = b.UnionId = u.Id;
			return 0;
		});
		me = m;
		bob = b;
		return "frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n" +
			"click \"UI Root (2D)/UI_Panle_Index/BT_Union\"\nframes 30\n";
	}

	// What the player printed from the command starting with "from" on.
	static string After(string o, string from) { return o.Substring(o.IndexOf("> " + from)); }

	const string Toast = "dump \"UI_Notice (2D)(Clone)/MsgPrefabPoint\"\n";

	// A new player's union (its price his start diamonds), then another player joins one from the join tab's list;
	// the boss window shows each one's points from the start
	[Fact]
	public void A_new_player_makes_a_union_and_another_joins_it_from_the_join_tab()
	{
		string mail = "n" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com", name = "N" + mail.Substring(1, 5);
		Func<string, GameServer.Player> role = m => TestKit.Registered(server.Host, m, "secret1", p =>
		{
			p.Name = "R" + m.Substring(0, 5); p.Role = 2; p.Level = 15; p.Diamond = GameServer.State.StartDiamond; p.Skills = GameServer.State.StartSkills[2];
		});
		GameServer.Player ann = role(mail), bob = role("b" + mail);
		Func<string, string> enter = m => "frames 300\ntype \"UI Root (2D)/login_email\" " + m + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\nclick \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n" +
			"click \"UI Root (2D)/UI_Panle_Index/BT_Union\"\nframes 30\n";
		const string join = "\"UI Root (2D)/PopInformationWindow/UnionJoinMsg/";
		const string score = "click \"UI Root (2D)/UI_Panle_Index/BT_Union\"\nframes 30\nclick " + Have + "/UnionFuben\"\nframes 30\ndump " + Clan + "/Label_Score\"\n";
		string made = TestKit.Play(server.Assets, enter(mail) + "click " + join + "CreateUnionButton\"\ntype " + join + "UnionName\" " + name + "\n" +
			"click " + join + "ConfirmCreateButton\"\nclick \"UI Root (2D)/NewNotice/Notice8ConfirmButton\"\nframes 30\n" + score, 120000);
		string joined = TestKit.Play(server.Assets, enter("b" + mail) + "click " + join + "UnionItemsGrid/UnionItemPrefab(Clone)/JoinButton\"\nframes 30\n" + score, 120000);
		// the union boss window's points, bid and rank are the server's from the start (playerUnion), not unionSys's 1000
		Assert.Contains("Label_Score label \"0 0 0\"", made);
		Assert.Contains("Label_Score label \"0 0 0\"", joined);
		server.Host.State.Locked(() =>
		{
			Assert.Equal(0, ann.Diamond);
			Assert.Equal(name, server.Host.State.Unions[ann.UnionId].Name);
			Assert.Contains(bob.PlayerId, server.Host.State.Unions[bob.UnionId].Members);
			return 0;
		});
	}

	[Fact]
	public void A_member_of_higher_level_is_worshipped_once_a_day_and_the_worship_coin_is_taken()
	{
		GameServer.Player me, bob;
		string start = InUnion(out me, out bob);
		server.Host.State.Locked(() => me.WorshipCoin = 100);    // left by members who worshipped him
		const string worship = "click " + Have + "/MemberGrid/MemberPrefab(Clone)#2/Like_God_Button\"\nframes 30\n";
		string o = TestKit.Play(server.Assets, start + worship + Toast + worship + Toast +
			"click " + Have + "/Like_Big_God\"\nframes 10\ndump " + Have + "/Like_Big_GodGoldNum\"\n" +
			"click " + Have + "/GetLike_Big_GodGoldButton\"\nframes 30\ndump \"UI Root (2D)/UI_Panle_Index/obj_acc_coin\"\n", 180000);
		// Bob, of a higher level, is worshipped: the player's stamina rises, Bob's coin to take too
		Assert.Contains("NoticeMsg label \"Worshipped, stamina gained\"", o);
		Assert.Equal(102, server.Host.State.Locked(() => me.Sta));
		Assert.Equal(100, server.Host.State.Locked(() => bob.WorshipCoin));
		// the day's one worship is spent: the second is refused
		Assert.Contains("NoticeMsg label \"No worships left today.\"", o.Substring(o.LastIndexOf("> " + Toast)));
		// the coin the worshippers left shows in its window, and taking it adds it to the player's
		Assert.Contains("Like_Big_GodGoldNum label \"100\"", o);
		Assert.Contains("obj_acc_coin label \"100\"", o);
		Assert.Equal(100, server.Host.State.Locked(() => me.Coin));
		Assert.Equal(0, server.Host.State.Locked(() => me.WorshipCoin));
	}

	[Fact]
	public void The_union_dungeons_tries_are_bought_once_a_day_and_a_fight_in_it_gives_its_maps_reward()
	{
		GameServer.Player me, bob;
		string start = InUnion(out me, out bob);
		const string buy = "click " + Have + "/AddTimeButton\"\nframes 10\nclick \"UI Root (2D)/NewNotice/Notice9ConfirmButton\"\nframes 30\n";
		string o = TestKit.Play(server.Assets, start + buy + "dump " + Have + "/FubenLeftTime\"\n" + Toast + buy + Toast +
			"click " + Have + "/ChallengeButton\"\nframes 3000\ndump roleInfoGui/Panel_GameResult/sec_jingbiTiaoFath\n" +
			"click roleInfoGui/Panel_GameResult\nframes 300\n", 240000);
		// the tries bought: 50 diamonds (boss_refresh_price), one more try for each member than the day's 3
		Assert.Contains("FubenLeftTime label \"4 times\"", o);
		Assert.Equal(50, server.Host.State.Locked(() => me.Diamond));
		Assert.Equal(4, server.Host.State.Locked(() => bob.UnionTries));
		// once a day (boss_can_refresh_times)
		Assert.Contains("NoticeMsg label \"No more dungeon tries can be added today\"", After(o, "dump " + Have + "/FubenLeftTime"));
		// the challenge fights the dungeon's map to its result, which shows the map's reward
		Assert.Contains("startBattleScene()", o);
		Assert.Contains("prebResItem(Clone)/Label_Num label \"300\"", o);
		Assert.Contains("prebResItem(Clone)/Label_Name label \"Union points\"", o);
		Assert.Contains("changeState:mainScene", After(o, "click roleInfoGui/Panel_GameResult"));
		Assert.Equal(3, server.Host.State.Locked(() => me.UnionTries));
		Assert.Equal(300, server.Host.State.Locked(() => me.Coin));
		Assert.Equal(50, server.Host.State.Locked(() => me.UnionScore));
	}

	[Fact]
	public void The_union_boss_is_fought_and_its_spoils_are_bid_on_and_given_out()
	{
		GameServer.Player me, bob;
		string start = InUnion(out me, out bob);
		GameServer.GameHost host = server.Host;
		host.State.Locked(() =>
		{
			// one try left today; a spoil of an earlier kill whose auction Bob won
			me.UnionDay = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
			me.UnionTries = 1;
			bob.UnionScore = 40;
			GameServer.Spoil s = new GameServer.Spoil { BossId = 10006, EquipId = 180003 };
			s.Bids[bob.PlayerId] = 25;
			host.UnionWars[me.UnionId] = new GameServer.UnionWar();
			host.UnionWars[me.UnionId].Spoils.Add(s);
			return 0;
		});
		const string open = "click \"UI Root (2D)/UI_Panle_Index/BT_Union\"\nframes 30\nclick " + Have + "/UnionFuben\"\nframes 30\n";
		const string fight = "click " + Clan + "/FubenPanel/FightButton\"\nframes 30\nclick \"UI Root (2D)/PopInformationWindow/Panel_TeamSetting/btn_Fight\"\n";
		Func<int, string> bid = n => "click " + Clan + "/RewardPanel/AucButton\"\nframes 30\ntype " + Clan + "/AucPanel/BidInput\" " + n + "\n" +
			"click " + Clan + "/AucPanel/BidButton\"\nframes 30\ndump " + Clan + "\"\n";
		string o = TestKit.Play(server.Assets, start + "click " + Have + "/UnionFuben\"\nframes 30\ndump " + Clan + "/FubenPanel\"\n" +
			fight + "frames 3000\ndump roleInfoGui/Panel_GameResult/sec_jingbiTiaoFath\nclick roleInfoGui/Panel_GameResult\nframes 300\n" +
			open + "dump " + Clan + "/FubenPanel\"\n" + fight + "frames 30\n" + Toast +
			"click " + Clan + "/FubenPanel/RewardButton\"\nframes 30\ndump " + Clan + "/RewardPanel\"\n" +
			bid(30) + bid(500) +
			"click " + Have + "/UnionFuben\"\nframes 30\nclick " + Clan + "/FubenPanel/RecButton\"\nframes 30\ndump " + Clan + "/RecPanel\"\n", 240000);
		// the boss at its level and full life; the team setting's fight button fights it to its result, the blow
		// that killed it worth 100 union points
		Assert.Contains("> Boss 10006 Lv.1 HP 10000 \n", o.Replace("\r", ""));
		Assert.Contains("startBattleScene()", o);
		Assert.Contains("prebResItem(Clone)/Label_Num label \"100\"", o);
		Assert.Contains("> Boss 10006 Lv.2 HP 10000 " + me.Name, o);
		// the day's last try was spent: the next fight is refused
		Assert.Contains("NoticeMsg label \"No tries left for the boss today.\"", o);
		// its spoils (the config DB's pieces), one bid on: the highest bid, the player's points, bid and rank
		Assert.Contains("RewardPanel/Label label \"Bronze sword x1 0\nOak staff x1 0\nBronze shield x1 0\n\"", o.Replace("\r", ""));
		string first = After(o, "type " + Clan + "/AucPanel/BidInput\" 30");
		Assert.Contains("RewardPanel/Label label \"Bronze sword x1 30\n", first.Replace("\r", ""));
		Assert.Contains("Label_Score label \"100 30 1\"", first);
		// a bid above the player's points is refused: the bids stay as they were
		string second = After(o, "type " + Clan + "/AucPanel/BidInput\" 500");
		Assert.Contains("AucPanel/Label label \"" + me.Name + " Lv.20 30\n\"", second.Replace("\r", ""));
		Assert.Equal(30, host.State.Locked(() => host.UnionWars[me.UnionId].Spoils[0].Bids[me.PlayerId]));
		// the earlier kill's shield went to Bob for his bid
		Assert.Contains("RecPanel/Label label \"" + bob.Name + " Bronze shield 25\n\"", o.Replace("\r", ""));
		Assert.Equal(15, host.State.Locked(() => bob.UnionScore));
		Assert.Contains(host.State.Locked(() => host.NormalEquips(bob)), e => e.Id == 180003);
	}
}
