// The heraldry's parts as the client's godEquipSys and itemPackMgr ask them of the game server stand-in
// (label.neo.cs's hallow packs): a part put in the crest in use, exchanged, taken out and levelled (the calls of
// EquipMag and EquipUpgrade), sold from the bag (UIInventoryLeftMag) and melted (lgOneHeraldryMag); their replies
// and syncs taken in as the client takes them.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HallowTests : IDisposable
{
	const int Sid = 10001;
	readonly GameServer.GameHost host;
	readonly GameServer.Player me;
	readonly stateCenter states = dotaClient.Ins.mainState;

	// A fighter of level 3 with 1000 coin whose lion crest, in use, holds its claw (h1) and mane (h2); its eye (h3)
	// and tail (h4) lie in the bag. The client holds them as the login gave them.
	public HallowTests()
	{
		UnityHost.Reset();
		UnityHost.Quiet = true;
		host = TestKit.StartHost();
		gameModule.gameUrl = host.BaseUrl + "game/" + Sid + "/index.php/Request/unpack/";
		packMgr.Ins.clear();
		TestKit.MainScreen();
		Player.Program.SceneData();
		Player.Program.Wire(GameObject.Find("UI Root (2D)").GetComponent<SoundMag>());   // the melt's sound
		dotaClient.Ins.theDB = new DbAccess("URI=file:" + host.Db.DbPath);
		dotaClient.Ins.client_load_all_cfg();
		me = TestKit.NewPlayer(host, Sid, n =>
		{
			n.Name = "Me"; n.Role = 1; n.Level = 3; n.Coin = 1000; n.Skills = GameServer.State.StartSkills[1];
			int[] ids = { 1011, 1021, 1031, 1041 };
			for (int i = 0; i < 4; i++) n.Hallow.Items.Add(new GameServer.HallowPart { Uuid = "h" + (i + 1), Id = ids[i] });
			n.Hallow.Table[1] = new List<string> { "h1", "h2" };
			n.Hallow.Current = 1;
		});
		heroBase h = new heroBase();
		h.lvl = 3; h.coin = 1000;
		h.prop = helpFunction.createRole(roleDataDB.Ins.net_id_to_role_id(1, 1), 1, h.lvl).prop;
		dotaClient.Ins.theMe = h;
		itemPackMgr.Ins.re_login_game();
		godEquipSys.Ins.init_heraldrySys();
		h.init_net_msg_hallow((IDictionary)MiniJSON.Json.Deserialize("{\"current\":1,\"items\":[" +
			"{\"uuid\":\"h1\",\"id\":1011,\"level\":0,\"create_time\":0},{\"uuid\":\"h2\",\"id\":1021,\"level\":0,\"create_time\":0}," +
			"{\"uuid\":\"h3\",\"id\":1031,\"level\":0,\"create_time\":0},{\"uuid\":\"h4\",\"id\":1041,\"level\":0,\"create_time\":0}]," +
			"\"table\":[{\"id\":1,\"row\":[\"h1\",\"h2\"]}]}"));
	}

	public void Dispose()
	{
		packMgr.Ins.clear();
		itemPackMgr.Ins.re_login_game();
		dotaClient.Ins.theMe = null;
		dotaClient.Ins.mainState = states;
		host.Stop();
		UnityHost.Reset();
	}

	List<string> Crest() { return host.State.Locked(() => new List<string>(me.Hallow.Table[1])); }

	[Fact]
	public void A_part_is_put_in_exchanged_taken_out_and_levelled()
	{
		godEquipBase claw = godEquipSys.Ins.list_equips[0], eye = itemPackMgr.Ins.find_godEquip_by_uuid("h3");
		godEquipSys.Ins.ask_equip_on(3, eye);
		TestKit.Settle();
		Assert.Equal(new List<string> { "h1", "h2", "h3" }, Crest());
		Assert.Same(eye, godEquipSys.Ins.list_equips[2]);

		godEquipSys.Ins.ask_exchange_godEquip(1, 3);
		TestKit.Settle();
		Assert.Equal(new List<string> { "h3", "h2", "h1" }, Crest());

		godEquipSys.Ins.ask_equip_off(3, claw);
		TestKit.Settle();
		Assert.Equal(new List<string> { "h3", "h2" }, Crest());
		Assert.NotNull(itemPackMgr.Ins.find_godEquip_by_uuid("h1"));

		// a level for its lvlup_coin: 100 at level 0, then short of the 120 of level 1
		godEquipSys.Ins.ask_upgrade_godEquip(eye);
		TestKit.Settle();
		Assert.Equal(1, eye.lvl);
		Assert.Equal(900, host.State.Locked(() => me.Coin));
		host.State.Locked(() => me.Coin = 100);
		godEquipSys.Ins.ask_upgrade_godEquip(eye);
		TestKit.Settle();
		Assert.Equal(1, eye.lvl);
		host.State.Locked(() =>
		{
			Assert.Equal(100, me.Coin);
			Assert.Equal(1, me.Hallow.Items.Find(x => x.Uuid == "h3").Lvl);
			return 0;
		});
	}

	[Fact]
	public void A_part_in_no_crest_is_sold_or_melted()
	{
		itemPackMgr.Ins.ask_sell_hallow("h3");
		TestKit.Settle();
		Assert.Null(itemPackMgr.Ins.find_godEquip_by_uuid("h3"));
		Assert.Equal(1050, dotaClient.Ins.theMe.coin);

		godEquipSys.Ins.ask_resolve_godEquip(itemPackMgr.Ins.find_godEquip_by_uuid("h4"));
		TestKit.Settle();
		Assert.Null(itemPackMgr.Ins.find_godEquip_by_uuid("h4"));
		Assert.Equal(5, godEquipSys.Ins.curResolve.rew.itemResourceList[0].count);

		// the crest's claw is not sold
		itemPackMgr.Ins.ask_sell_hallow("h1");
		TestKit.Settle();
		host.State.Locked(() =>
		{
			Assert.Equal(1050, me.Coin);
			Assert.Equal(5, me.Resources[5000]);
			Assert.Equal(new[] { "h1", "h2" }, me.Hallow.Items.ConvertAll(x => x.Uuid).ToArray());
			return 0;
		});
	}
}

// The same as a user handles it: the player program (player/) run with typed commands against the game server
// stand-in, a part of the bag melted from its crest's page (its melt button).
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
	// claw in the crest has the button greyed.
	[Fact]
	public void A_bag_part_is_melted_from_its_crests_page()
	{
		GameServer.Player me;
		string o = TestKit.Play(server.Assets, Enter(out me) + "click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList3\"\nframes 20\n" +
			"click " + Hd + "/HdRoot/HdPrab(Clone)/ItemButton\"\nframes 20\n" +
			"click " + Hd + "/MyHdMainUI/MidHdList0/Item0\"\nframes 10\ndump " + Hd + "/MyHdMainUI/DecomposeObj/Label\"\n" +
			"click " + Hd + "/MyHdMainUI/RightHdRoot/RightHdPrab(Clone)/Item0\"\nframes 10\n" +
			"click " + Hd + "/MyHdMainUI/DecomposeObj\"\nframes 20\nclick \"UI Root (2D)/Panel_HeroDecompose/DecomposeButton\"\nframes 30\n", 120000);
		Assert.Contains("DecomposeObj/Label label \"[C9C9C9]", o);
		server.Host.State.Locked(() =>
		{
			Assert.Equal(5, me.Resources[5000]);
			Assert.Equal(new[] { "h1" }, me.Hallow.Items.ConvertAll(x => x.Uuid).ToArray());
			return 0;
		});
	}
}
