// The maps as a user plays them: the player program (player/) run with typed commands against the game server
// stand-in, from the dungeon screen's stage, played and won, to its sweep window (a stage won with three stars swept
// for its exp and drops, stamina paid; from VIP 2 the VIP sweep), the elite stage's tries a day bought again, and a
// lost battle revived for diamonds.
using System;
using UnityEngine;
using Xunit;

public class MapTests : IClassFixture<StartTests.Server>
{
	readonly StartTests.Server server;
	public MapTests(StartTests.Server s) { server = s; }

	const string Du = "\"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1";

	// A wizard of level 10 who won map 1 with three stars, set further as the test wants; returns the typed
	// commands that bring him to the dungeon screen.
	string Enter(Action<GameServer.Player> set, out GameServer.Player me)
	{
		string mail = "m" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		me = TestKit.Registered(server.Host, mail, "secret1", p =>
		{
			p.Name = "Mapper"; p.Role = 2; p.Level = 10; p.Sta = 120; p.Coin = 1000; p.Diamond = 50;
			p.Skills = GameServer.State.StartSkills[2];
			p.Maps.Stars[1] = 3;
			set(p);
		});
		return "frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList1\"\nframes 10\n";
	}

	// Map 3 (the second chapter's, whose drops are coin and a heraldry part) won with the stars given: the commands
	// bring him to its sweep window (the chapter chosen, the stage's panel, its sweep button).
	string Sweep(int stars, int vip, out GameServer.Player me)
	{
		return Enter(p => { p.Vip = vip; p.Maps.Stars[3] = stars; }, out me) +
			"click " + Du + "/BigDuButtonFather/prab_BigDuButton(Clone)#2\"\nframes 10\n" +
			"click " + Du + "/obj_SmallDuRoot0/SmallDuPrefabNormal0/CS_UIDuButton\"\nframes 10\ndump " + Du + "/NormalDuInfo/NameLabel\"\n" +
			"click " + Du + "/NormalDuInfo/obj_Harvest\"\nframes 20\n";
	}

	// Map 3 played from the dungeon screen (its chapter, its stage, the challenge) and won with three stars (its raiders
	// as weak as the first stage's); the result window's three clicks lead back, the top bar showing the coin won and
	// the level its exp reached (the over's info sync). Then one sweep below VIP 2 (map/hangingOver): VIP 0 has no
	// free sweeps, so it costs the sweep config's 2 diamonds; its log line shows the exp, the coin and the heraldry
	// part dropped. A stage won with fewer stars is refused.
	[Fact]
	public void The_second_chapters_stage_is_won_with_three_stars_and_swept_for_its_exp_and_drops()
	{
		GameServer.Player me;
		string o = TestKit.Play(server.Assets, Enter(p => { p.Exp = 950; }, out me) +
			"click " + Du + "/obj_SmallDuRoot0/SmallDuPrefabNormal0/CS_UIDuButton\"\nframes 10\nclick " + Du + "/NormalDuInfo/obj_Challenge\"\nframes 1500\n" +
			"click roleInfoGui/Panel_GameResult\nframes 100\nclick roleInfoGui/Panel_GameResult\nframes 100\nclick roleInfoGui/Panel_GameResult\nframes 300\n" +
			"dump \"UI Root (2D)/UI_Panle_Index\"\nclick \"UI Root (2D)/UI_Panle_Index/ActiveButtonList1\"\nframes 10\n" +
			"click " + Du + "/BigDuButtonFather/prab_BigDuButton(Clone)#2\"\nframes 10\n" +
			"click " + Du + "/obj_SmallDuRoot0/SmallDuPrefabNormal0/CS_UIDuButton\"\nframes 10\nclick " + Du + "/NormalDuInfo/obj_Harvest\"\nframes 20\n" +
			"click " + Du + "/UIDuHarvestMagCS/Tiaozhancishu0\"\nframes 400\ndump " + Du + "/UIDuHarvestMagCS/rizhiUIGrid\"\n", 180000);
		Assert.Contains("obj_acc_coin label \"1050\"", o);
		Assert.Contains("obj_me_lvl label \"Lv.11\"", o);
		Assert.Contains("rizhiPrefeb(Clone)/Exp_Label label \"+80\"", o);
		Assert.Contains("rizhiPrefeb(Clone)/Gold_Label label \"+50\"", o);
		Assert.Contains("ItemPrefeb(Clone)/EqupItem sprite hp_claw", o);
		server.Host.State.Locked(() =>
		{
			Assert.Equal(3, me.Maps.Stars[3]);
			Assert.Equal(108, me.Sta);
			Assert.Equal(11, me.Level);
			Assert.Equal(110, me.Exp);
			Assert.Equal(1100, me.Coin);
			Assert.Equal(48, me.Diamond);
			Assert.Equal(new[] { 1011, 1011 }, me.Hallow.Items.ConvertAll(h => h.Id));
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
		Assert.Contains("rizhiPrefeb(Clone)/Exp_Label label \"+80\"", o);
		server.Host.State.Locked(() =>
		{
			Assert.Equal(114, me.Sta);
			Assert.Equal(50, me.Diamond);
			Assert.Equal(1, me.Maps.Sweeps);
			return 0;
		});
	}

	// The elite tab opens from the third chapter: with the stages of the first two won, the elite stage's two tries
	// of the day used and the tries bought the given times, the commands bring him to its panel and to its challenge
	// button's offer to buy the tries again, taken.
	string Elite(int bought, out GameServer.Player me)
	{
		return Enter(p =>
		{
			p.Maps.Stars[3] = 3;
			p.Maps.Day = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400; p.Maps.EpicTimes[2] = 2; p.Maps.EpicBuys[2] = bought;
		}, out me) +
			"click " + Du + "/DuTypeBt1/ItemButton\"\nframes 30\n" +
			"click " + Du + "/obj_SmallDuRoot0/SmallDuPrefabNormal0/CS_UIDuButton\"\nframes 10\n" +
			"dump " + Du + "/NormalDuInfo/EliteNum\"\n" +
			"click " + Du + "/NormalDuInfo/obj_Challenge\"\nframes 20\nclick \"UI_Notice (2D)(Clone)/TimesOKButton\"\nframes 60\n";
	}

	// Bought again (map/refreshEpic) for vip_price's epic_price, 20 diamonds, the panel shows the two tries, and
	// the challenge then starts the stage, a try of the day taken; VIP 0 buys them once a day (vip.refresh_epic).
	[Fact]
	public void An_elite_stages_tries_are_bought_again_once_used()
	{
		GameServer.Player me;
		string o = TestKit.Play(server.Assets, Elite(0, out me) + "dump " + Du + "/NormalDuInfo/EliteNum\"\n" +
			"click " + Du + "/NormalDuInfo/obj_Challenge\"\nframes 30\n", 120000);
		Assert.Contains("EliteNum label \"Refresh\"", o);
		Assert.Contains("EliteNum label \"( 2 / 2 )\"", o);
		Assert.Contains("changeState:fightState", o);
		server.Host.State.Locked(() =>
		{
			Assert.Equal(30, me.Diamond);
			Assert.Equal(1, me.Maps.EpicBuys[2]);
			Assert.Equal(1, me.Maps.EpicTimes[2]);
			Assert.Equal(108, me.Sta);
			return 0;
		});
		o = TestKit.Play(server.Assets, Elite(1, out me) + "dump \"UI_Notice (2D)(Clone)/MsgPrefabPoint\"\n", 120000);
		Assert.Contains("No more buys today.", o);
		Assert.Equal(50, server.Host.State.Locked(() => me.Diamond));
	}

	// The third chapter's stage is too strong for a wizard of level 1: the lost battle offers to revive for
	// vip_price's revice_price, 20 diamonds, and the revive button pays them (shop/revive) and revives.
	[Fact]
	public void A_lost_battle_is_revived_for_diamonds()
	{
		GameServer.Player me;
		string o = TestKit.Play(server.Assets, Enter(p => { p.Level = 1; p.Maps.Stars[3] = 3; }, out me) +
			"click " + Du + "/obj_SmallDuRoot0/SmallDuPrefabNormal0/CS_UIDuButton\"\nframes 10\n" +
			"click " + Du + "/NormalDuInfo/obj_Challenge\"\nframes 400\ndump roleInfoGui/Panel_Reborn_New/labNeedZuan\n" +
			"click roleInfoGui/Panel_Reborn_New/1BT_RebornY\nframes 30\n", 120000);
		Assert.Contains("Panel_Reborn_New/labNeedZuan label \"20\"", o);
		Assert.DoesNotContain("未找到改buff", o);     // the revive's buff on the foes (xdBaseRoleLogic.rebornAction)
		server.Host.State.Locked(() =>
		{
			Assert.Equal(30, me.Diamond);
			Assert.Equal(1, me.Maps.Revives);
			return 0;
		});
	}

	// The day's second revive costs 30 diamonds: with 20 left it is refused (ShopSys.ask_re_life, the bag holding
	// no revive card).
	[Fact]
	public void A_revive_short_of_diamonds_is_refused()
	{
		UnityHost.Reset();
		UnityHost.Quiet = true;
		Player.Program.SceneData();     // the notice prefab its refusal shows
		TestKit.MainScreen();
		GameServer.GameHost host = TestKit.StartHost();
		try
		{
			GameServer.Player me = TestKit.NewPlayer(host, GameServer.GameHost.ServerIds[0], p => { p.Name = "me"; p.Role = 2; p.Diamond = 40; });
			gameModule.gameUrl = host.BaseUrl + "game/" + GameServer.GameHost.ServerIds[0] + "/index.php/Request/unpack/";
			packMgr.Ins.clear();
			ShopSys.Ins.ask_re_life();
			TestKit.Settle();
			Assert.Equal(20, host.State.Locked(() => me.Diamond));
			ShopSys.Ins.ask_re_life();
			TestKit.Settle();
			host.State.Locked(() =>
			{
				Assert.Equal(20, me.Diamond);
				Assert.Equal(1, me.Maps.Revives);
				return 0;
			});
		}
		finally
		{
			packMgr.Ins.clear();
			host.Stop();
			UnityHost.Reset();
		}
	}
}
