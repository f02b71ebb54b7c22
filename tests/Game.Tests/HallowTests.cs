// The heraldry's parts as a user handles them: the player program (player/) run with typed commands against the game
// server stand-in, a part of the bag melted from its crest's page (its melt button).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HallowScreenTests : IClassFixture<StartTests.Server>
{
	readonly StartTests.Server server;
	public HallowScreenTests(StartTests.Server s) { server = s; }

	const string Hd = "\"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList3";

	// A fighter whose lion crest holds its claw (h1), the crest's eye (h3) in the bag; the commands bring him to
	// the main screen.
	string Enter(out GameServer.Player me)
	{
		string mail = "p" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		me = TestKit.Registered(server.Host, mail, "secret1", p =>
		{
			p.Name = "Herald"; p.Role = 1; p.Level = 3; p.Coin = 1000; p.Skills = GameServer.State.StartSkills[1];
			p.Hallow.Items.Add(new GameServer.HallowPart { Uuid = "h1", Id = 1011 });
			p.Hallow.Items.Add(new GameServer.HallowPart { Uuid = "h3", Id = 1031 });
			p.Hallow.Table[1] = new List<string> { "h1" };
		});
		return "frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n";
	}

	// The crest's page lists the bag's eye, whose melt button, confirmed, melts it into 5 iron ore (hallow/melt); the
	// claw in the crest has the button greyed, its collider off: a click there takes no touch.
	[Fact]
	public void A_bag_part_is_melted_from_its_crests_page()
	{
		GameServer.Player me;
		string o = TestKit.Play(server.Assets, Enter(out me) + "click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList3\"\nframes 20\n" +
			"click " + Hd + "/HdRoot/HdPrab(Clone)/ItemButton\"\nframes 20\n" +
			"click " + Hd + "/MyHdMainUI/MidHdList0/Item0\"\nframes 10\ndump " + Hd + "/MyHdMainUI/DecomposeObj/Label\"\n" +
			"click " + Hd + "/MyHdMainUI/DecomposeObj\"\nframes 20\n" +
			"click " + Hd + "/MyHdMainUI/RightHdRoot/RightHdPrab(Clone)/Item0\"\nframes 10\n" +
			"click " + Hd + "/MyHdMainUI/DecomposeObj\"\nframes 20\nclick \"UI Root (2D)/Panel_HeroDecompose/DecomposeButton\"\nframes 30\n", 120000);
		Assert.Contains("DecomposeObj/Label label \"[C9C9C9]", o);
		Assert.Contains("DecomposeObj takes no touch (its collider is off)", o);
		server.Host.State.Locked(() =>
		{
			Assert.Equal(5, me.Resources[5000]);
			Assert.Equal(new[] { "h1" }, me.Hallow.Items.ConvertAll(x => x.Uuid).ToArray());
			return 0;
		});
	}
}
