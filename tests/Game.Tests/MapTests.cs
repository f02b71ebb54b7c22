// The maps as a user plays them: the player program (player/) run with typed commands against the game server
// stand-in, from the dungeon screen's stage to its sweep window (a stage won with three stars swept for its exp
// and drops, stamina paid; from VIP 2 the VIP sweep), and the elite stage's tries a day bought again.
using System;
using Xunit;

public class MapTests : IClassFixture<StartTests.Server>
{
	readonly StartTests.Server server;
	public MapTests(StartTests.Server s) { server = s; }

	const string Du = "\"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1";

	// A wizard of level 10 who won map 1 with the stars given; returns the typed commands that bring him to
	// the sweep window of map 1 (the stage's panel, its sweep button).
	string Sweep(int stars, int vip, out GameServer.Player me)
	{
		string mail = "m" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		me = TestKit.Registered(server.Host, mail, "secret1", p =>
		{
			p.Name = "Sweeper"; p.Role = 2; p.Level = 10; p.Sta = 120; p.Coin = 1000; p.Diamond = 50; p.Vip = vip;
			p.Skills = GameServer.State.StartSkills[2];
			p.Maps.Stars[1] = stars;
		});
		return "frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList1\"\nframes 10\n" +
			"click " + Du + "/obj_SmallDuRoot0/SmallDuPrefabNormal0/CS_UIDuButton\"\nframes 10\n" +
			"click " + Du + "/NormalDuInfo/obj_Harvest\"\nframes 20\n";
	}

	// One sweep below VIP 2 (map/hangingOver): VIP 0 has no free sweeps, so it costs the sweep config's 2 diamonds;
	// its log line shows the exp, the coin and the heraldry part dropped. A stage won with fewer stars is refused.
	[Fact]
	public void A_stage_won_with_three_stars_is_swept_for_its_exp_and_drops()
	{
		GameServer.Player me;
		string o = TestKit.Play(server.Assets, Sweep(3, 0, out me) + "click " + Du + "/UIDuHarvestMagCS/Tiaozhancishu0\"\nframes 150\n" +
			"dump " + Du + "/UIDuHarvestMagCS/rizhiUIGrid\"\n", 120000);
		Assert.Contains("rizhiPrefeb(Clone)/Exp_Label label \"+60\"", o);
		Assert.Contains("rizhiPrefeb(Clone)/Gold_Label label \"+50\"", o);
		Assert.Contains("ItemPrefeb(Clone)/EqupItem sprite hp_claw", o);
		server.Host.State.Locked(() =>
		{
			Assert.Equal(114, me.Sta);
			Assert.Equal(60, me.Exp);
			Assert.Equal(1050, me.Coin);
			Assert.Equal(48, me.Diamond);
			Assert.Equal(1011, me.Hallow.Items[0].Id);
			return 0;
		});
		o = TestKit.Play(server.Assets, Sweep(2, 0, out me) + "dump \"UI_Notice (2D)(Clone)/MsgPrefabPoint\"\n", 120000);
		Assert.Contains("Win this stage with three stars to sweep it.", o);
		Assert.Equal(120, server.Host.State.Locked(() => me.Sta));
	}

	// From VIP 2 the sweep is the VIP's (map/geiwojiagongzi), free up to the tier's sweeps a day (vip.saodangcishu).
	[Fact]
	public void A_VIP_2_player_sweeps_free()
	{
		GameServer.Player me;
		string o = TestKit.Play(server.Assets, Sweep(3, 2, out me) + "click " + Du + "/UIDuHarvestMagCS/Tiaozhancishu0\"\nframes 150\n" +
			"dump " + Du + "/UIDuHarvestMagCS/rizhiUIGrid\"\n", 120000);
		Assert.Contains("rizhiPrefeb(Clone)/Exp_Label label \"+60\"", o);
		server.Host.State.Locked(() =>
		{
			Assert.Equal(114, me.Sta);
			Assert.Equal(50, me.Diamond);
			Assert.Equal(1, me.Maps.Sweeps);
			return 0;
		});
	}
}
