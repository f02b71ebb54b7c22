// The union window's jobs as a member plays them: the player program (player/) run with typed commands against
// the game server stand-in, from the main screen to the union window (lgHaveUnionMsg): a member worshipped and
// the worship coin taken, the union dungeon's fight and its tries, the union boss's window (lgClanDungeonMag)
// with its fight, spoils, auction and record.
using System;
using System.Collections.Generic;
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

	[Fact]
	public void Explore()
	{
		GameServer.Player me, bob;
		string start = InUnion(out me, out bob);
		server.Host.State.Locked(() => me.WorshipCoin = 100);
		string o = TestKit.Play(server.Assets, start +
			"click " + Have + "/Like_Big_God\"\nframes 10\ndump " + Have + "/Like_Big_GodGoldNum\"\n" +
			"click " + Have + "/GetLike_Big_GodGoldButton\"\nframes 30\ndump \"UI Root (2D)/UI_Panle_Index/obj_acc_coin\"\n" +
			"dump " + Have + "/FubenLeftTime\"\n" +
			"click " + Have + "/ChallengeButton\"\nframes 600\ndump\nframes 2400\n" +
			"dump roleInfoGui/Panel_GameResult/sec_jingbiTiaoFath\nclick roleInfoGui/Panel_GameResult\nframes 300\ndump " + Have + "\"\n", 240000);
		System.IO.File.WriteAllText("/tmp/hu/explore.txt", o);
	}
}
