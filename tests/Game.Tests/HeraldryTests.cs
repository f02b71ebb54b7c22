// The heraldry as a user handles it: the player program (player/) run with typed commands against the game server
// stand-in, from the main screen's heraldry button (function 3, lgHeraldryMag) listing the config DB's crests with
// the parts the player's init gave them, to a crest put on and taken off, saved by the server when the screen closes.
using System;
using System.Collections.Generic;
using Xunit;

public class HeraldryScreenTests : IClassFixture<StartTests.Server>
{
	readonly StartTests.Server server;
	public HeraldryScreenTests(StartTests.Server s) { server = s; }

	const string Hd = "\"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList3";

	// A player of level 3 whose lion crest holds two of its parts, none in use; returns the typed commands that
	// bring him to the main screen.
	string Enter(out GameServer.Player me)
	{
		string mail = "h" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		me = TestKit.Registered(server.Host, mail, "secret1", p =>
		{
			p.Name = "Herald"; p.Role = 1; p.Level = 3; p.Coin = 1000; p.Skills = GameServer.State.StartSkills[1];
			p.Hallow.Items.Add(new GameServer.HallowPart { Uuid = "h1", Id = 1011 });
			p.Hallow.Items.Add(new GameServer.HallowPart { Uuid = "h2", Id = 1021 });
			p.Hallow.Table[1] = new List<string> { "h1", "h2" };
		});
		return "frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList3\"\nframes 20\n";
	}

	[Fact]
	public void The_heraldry_button_lists_the_crests_with_the_parts_they_hold()
	{
		GameServer.Player me;
		string o = TestKit.Play(server.Assets, Enter(out me) + "dump " + Hd + "/HdRoot\"\n", 120000);
		Assert.Contains("Name label \"Lion crest\n(2/4)\"", o);
		Assert.Contains("Name label \"Eagle crest\n(0/4)\"", o);
	}

	[Fact]
	public void A_crest_put_on_and_taken_off_is_saved_when_the_screen_closes()
	{
		GameServer.Player me;
		string enter = Enter(out me);
		string o = TestKit.Play(server.Assets, enter + "click " + Hd + "/QiyongBt\"\nframes 10\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList4\"\nframes 30\n", 120000);
		Assert.Equal(1, server.Host.State.Locked(() => me.Hallow.Current));
		o = TestKit.Play(server.Assets, enter + "click " + Hd + "/XiexiaBt\"\nframes 10\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList4\"\nframes 30\n", 120000);
		Assert.Equal(0, server.Host.State.Locked(() => me.Hallow.Current));
	}

	// The lion crest's page (the screen closed and opened again): its first part chosen, the upgrade window raises its
	// stage for its rule's coin.
	[Fact]
	public void A_crest_part_is_raised_a_stage_for_coin_from_the_crests_page()
	{
		GameServer.Player me;
		string o = TestKit.Play(server.Assets, Enter(out me) + "click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList4\"\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList3\"\nframes 20\nclick " + Hd + "/HdRoot/HdPrab(Clone)/ItemButton\"\nframes 20\n" +
			"click " + Hd + "/MyHdMainUI/MidHdList0/Item0\"\nframes 10\nclick " + Hd + "/MyHdMainUI/UpHdBt\"\nframes 20\n" +
			"click " + Hd + "/UpHdMagCS/upBt\"\nframes 30\ndump " + Hd + "/UpHdMagCS/nowhead/Name\"\n", 120000);
		Assert.Contains("nowhead/Name label \"[F1F1F1]Lion claw+1\"", o);
		server.Host.State.Locked(() =>
		{
			Assert.Equal(1, me.Hallow.Items[0].Level);
			Assert.Equal(800, me.Coin);
			return 0;
		});
	}
}
