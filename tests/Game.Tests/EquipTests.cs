// The equipment: what the player wears as the client asks it of the game server stand-in (Equip/info), the
// equipment screen (lgEquipMag) raising a piece's level and quality (heroBase.ask_equip_lvl_up), priced from the
// config DB as the client's own loader reads it; and the rules they rest on.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EquipTests : IDisposable
{
	const int Sid = 10001;
	readonly GameServer.GameHost host;
	readonly GameServer.Player me;
	readonly stateCenter states;

	public EquipTests()
	{
		UnityHost.Reset();
		UnityHost.Quiet = true;
		host = TestKit.StartHost();
		gameModule.gameUrl = host.BaseUrl + "game/" + Sid + "/index.php/Request/unpack/";
		gameModule.Url = host.BaseUrl + "game/" + Sid + "/index.php/";
		packMgr.Ins.clear();
		states = dotaClient.Ins.mainState;
		TestKit.MainScreen();
		foreach (KeyValuePair<string, string> t in Texts)
			if (!Multiplex_Language_Control.Ins.Cells.ContainsKey(t.Key)) Multiplex_Language_Control.Ins.InitMultiLanguage(t.Key, t.Value);
		Player.Program.SceneData();

		// The config DB the server ships, read by the client's own loader.
		dotaClient.Ins.theDB = new DbAccess("URI=file:" + host.Db.DbPath);
		dotaClient.Ins.client_load_all_cfg();

		me = TestKit.NewPlayer(host, Sid, n => { n.Name = "Me"; n.Role = 1; n.Level = 3; n.Coin = 1000; n.Skills = GameServer.State.StartSkills[1]; });
	}

	static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
	{
		{ "BT2", "Level up!" }, { "BT3", "Quality up!" }, { "BF2", "Not enough coin." }, { "BF3", "Raise your level first." },
	};

	public void Dispose()
	{
		foreach (string k in Texts.Keys) Multiplex_Language_Control.Ins.Cells.Remove(k);
		packMgr.Ins.clear();
		itemPackMgr.Ins.re_login_game();
		lgHeroMag.Ins = null;
		dotaClient.Ins.theMe = null;
		dotaClient.Ins.mainState = states;
		host.Stop();
		UnityHost.Reset();
	}

	// The player signed in with the server's level and coin, wearing what the server says (Equip/info, as
	// test_equip_lvlup_click asks it).
	heroBase SignedIn()
	{
		heroBase h = new heroBase();
		host.State.Locked(() => { h.lvl = me.Level; h.coin = me.Coin; return 0; });
		h.prop = helpFunction.createRole(roleDataDB.Ins.net_id_to_role_id(me.Role, 1), 1, h.lvl).prop;
		dotaClient.Ins.theMe = h;
		gameModule.ask_me_equip_info(me.Name, 0);
		TestKit.RunUntil(() => h.isNetEquipInit);
		Assert.True(h.isNetEquipInit);
		return h;
	}

	// The equipment screen with its six slot tiles, opened.
	static lgEquipMag OpenScreen()
	{
		GameObject go = new GameObject("Equip");
		lgEquipMag screen = go.AddComponent<lgEquipMag>();
		screen.PlayerEqList = new GameObject[6];
		for (int i = 0; i < 6; i++) screen.PlayerEqList[i] = new GameObject("Eq" + i);
		screen.obj_Upgrade = new GameObject("Upgrade");
		screen.LowUpgrade_obj = new GameObject[0];
		screen.MaxUpgrade_obj = new GameObject[0];
		UnityHost.Tick();
		screen.OpenUI();
		return screen;
	}

	static List<string> Notices()
	{
		List<string> l = new List<string>();
		foreach (NoticeMsg1 n in UnityEngine.Object.FindObjectsOfType(typeof(NoticeMsg1))) l.Add(n.NoticeMsg.text);
		return l;
	}

	int ServerCoin() { return host.State.Locked(() => me.Coin); }

	[Fact]
	public void The_screen_raises_the_weapons_level_for_its_coin()
	{
		heroBase h = SignedIn();
		Assert.Equal("Iron sword", h.getEquip(equipDefine.equip_pos.ep_weapons).data.name);
		lgEquipMag screen = OpenScreen();

		screen.ReinforceEq();
		TestKit.Settle();

		// level 1 of a weapon (slot weight 1.5), white (1): 40 x 1.5 x 1 x 1 = 60 coin
		Assert.Equal(2, h.getEquip(equipDefine.equip_pos.ep_weapons).lvl);
		Assert.Equal(940, h.coin);
		Assert.Equal(940, ServerCoin());
		Assert.Equal(2, SignedIn().getEquip(equipDefine.equip_pos.ep_weapons).lvl);
	}

	[Fact]
	public void The_screen_raises_the_helmets_quality_for_its_materials()
	{
		heroBase h = SignedIn();
		lgEquipMag screen = OpenScreen();
		screen.ClickOneEq(equipDefine.equip_pos.ep_helmet, h.getEquip(equipDefine.equip_pos.ep_helmet).data.id);
		screen.ShowUpgradeUI();

		screen.UpgradeEq();
		TestKit.Settle();

		Assert.Equal("Fine helmet", h.getEquip(equipDefine.equip_pos.ep_helmet).data.name);
		Assert.Equal(800, ServerCoin());
		equipBase helmet = SignedIn().getEquip(equipDefine.equip_pos.ep_helmet);
		Assert.Equal(equipDefine.equip_quality_type.eqt_greed, helmet.data.quality);
		Assert.Equal(1, helmet.lvl);
	}

	[Fact]
	public void Short_of_coin_the_level_up_is_refused()
	{
		host.State.Locked(() => me.Coin = 50);
		heroBase h = SignedIn();
		lgEquipMag screen = OpenScreen();

		screen.ReinforceEq();
		TestKit.Settle();
		Assert.Contains("Not enough coin.", Notices());

		// the server refuses it too when asked
		gameModule.ask_equip_lvl_up((int)equipDefine.equip_pos.ep_weapons, 1);
		TestKit.Settle();
		Assert.Equal(50, ServerCoin());
		Assert.Equal(1, SignedIn().getEquip(equipDefine.equip_pos.ep_weapons).lvl);
	}

	[Fact]
	public void A_piece_stops_at_the_players_level_and_the_top_quality()
	{
		host.State.Locked(() => me.Level = 1);
		heroBase h = SignedIn();
		lgEquipMag screen = OpenScreen();

		screen.ReinforceEq();
		TestKit.Settle();
		Assert.Contains("Raise your level first.", Notices());

		gameModule.ask_equip_lvl_up((int)equipDefine.equip_pos.ep_weapons, 1);
		// the green ring goes no higher
		gameModule.ask_equip_lvl_up((int)equipDefine.equip_pos.ep_ring, 2);
		gameModule.ask_equip_lvl_up((int)equipDefine.equip_pos.ep_ring, 2);
		TestKit.Settle();
		equipBase[] worn = SignedIn().list_equip;
		Assert.Equal(1, worn[(int)equipDefine.equip_pos.ep_weapons].lvl);
		Assert.Equal("Fine ring", worn[(int)equipDefine.equip_pos.ep_ring].data.name);
		Assert.Equal(800, ServerCoin());
	}

	// The heroes' equipment (NormalEquipSys): the player signed in with the server's level, coin and ore, his pieces
	// in the bag as the login syncs fill it (equip_items, equip_table), the sword worn in slot 1 when asked; and
	// the equipment screen's panels of the scene with the hero screen beside them, which the replies refresh.
	heroBase WithPieces(bool swordWorn)
	{
		List<GameServer.NormalEquip> pieces = host.State.Locked(() => host.NormalEquips(me));
		if (swordWorn) { pieces[0].Owner = 0; pieces[0].Pos = 1; }
		heroBase h = new heroBase();
		host.State.Locked(() => { h.lvl = me.Level; h.coin = me.Coin; return 0; });
		h.prop = helpFunction.createRole(roleDataDB.Ins.net_id_to_role_id(me.Role, 1), 1, h.lvl).prop;
		dotaClient.Ins.theMe = h;
		itemPackMgr.Ins.re_login_game();
		List<object> items = new List<object>(), rows = new List<object>();
		foreach (GameServer.NormalEquip e in pieces)
		{
			items.Add(new Dictionary<string, object> { { "id", e.Id }, { "uuid", e.Uuid }, { "pos", e.Pos }, { "star", e.Star }, { "level", e.Level } });
			if (e.Owner == 0) rows.Add(new Dictionary<string, object> { { "pos", e.Pos }, { "uuid", e.Uuid } });
		}
		helpFunction.sysc_data_from_net_end(new List<object>
		{
			new Dictionary<string, object> { { "t", "equip_items" }, { "i", items } },
			new Dictionary<string, object> { { "t", "equip_table" }, { "i", new List<object> { new Dictionary<string, object> { { "id", 0 }, { "row", rows } } } } },
		});
		foreach (Player.Scene.Entry e in Player.Scene.Objects)
		{
			if (!e.Path.Contains("ActiveButtonControlObjList20") && !e.Path.Contains("Effect")) continue;
			string[] parts = e.Path.Split('/');
			GameObject go = GameObject.Find(parts[0]).transform.Find(e.Path.Substring(parts[0].Length + 1)).gameObject;
			go.SetActive(false);
			foreach (string script in e.Scripts) Player.Program.Wire(go.AddComponent(Player.Program.Script(script)));
			go.SetActive(e.Active);
		}
		lgHeroMag.Ins = new GameObject("Hero").AddComponent<lgHeroMag>();
		lgHeroMag.Ins.obj_HeroPlanLeft = new GameObject("Left");
		lgHeroMag.Ins.obj_HeroPlanLeft.AddComponent<theMeInfo>();
		UnityHost.Tick();
		Panel_Equipment.Ins.OpenUI();
		// the stats before a change, as the screen's buttons take them
		Panel_Equipment.Ins.preBabyProperty = h.prop.clone();
		return h;
	}

	int ServerOre() { return host.State.Locked(() => me.Resources.TryGetValue(5000, out int n) ? n : 0); }

	[Fact]
	public void A_bag_piece_is_sold_for_its_price()
	{
		heroBase h = WithPieces(false);
		NormalEquipBase shield = NormalEquipSys.Ins.All_NormalEquip().Find(e => e.name == "Bronze shield");

		itemPackMgr.Ins.ask_sell_normalEquip(shield.uuid);
		TestKit.Settle();

		// 40 coin at level 1; the sword stays
		Assert.Equal(1040, ServerCoin());
		Assert.Equal(1040, h.coin);
		Assert.Equal(new[] { "Bronze sword" }, NormalEquipSys.Ins.All_NormalEquip().ConvertAll(e => e.name));
	}

	[Fact]
	public void A_level_up_stops_at_the_wearers_level_and_needs_the_coin()
	{
		host.State.Locked(() => me.Level = 2);
		heroBase h = WithPieces(true);
		NormalEquipBase sword = h.NormalEquipList[0];

		h.UpEquipLvl(sword);
		TestKit.Settle();
		Assert.Equal(2, sword.lvl);
		Assert.Equal(900, ServerCoin());

		// at the wearer's level the screen refuses it, and so does the server when asked
		h.UpEquipLvl(sword);
		Assert.Contains(UIStringMag.inst.NELvlLimit, Notices());
		gameModule.ask_normal_equip_Up_Lvl("0," + sword.uuid + ",1");
		TestKit.Settle();
		Assert.Contains(UIStringMag.inst.NENoLvlUp, Notices());

		// a level higher, short of the 150 coin of level 2
		host.State.Locked(() => { me.Level = 3; me.Coin = 120; return 0; });
		h.lvl = 3;
		h.coin = 120;
		h.UpEquipLvl(sword);
		Assert.Contains(UIStringMag.inst.NENoCoin, Notices());
		gameModule.ask_normal_equip_Up_Lvl("0," + sword.uuid + ",1");
		TestKit.Settle();
		Assert.Contains(UIStringMag.inst.NENoGold, Notices());
		Assert.Equal(2, sword.lvl);
		Assert.Equal(120, ServerCoin());
	}

	// The equipment screen's one-key button, confirmed (EquipmentList.UpLvlCallBack -> normalRoleBase.UpLvlToTop):
	// every worn piece goes up as far as the coin and the wearer's level allow (equip/oneKeyLevelUp).
	[Fact]
	public void One_key_raises_the_worn_pieces_as_far_as_the_coin_allows()
	{
		host.State.Locked(() => { me.Level = 4; me.Coin = 400; return 0; });
		heroBase h = WithPieces(true);
		NormalEquipBase sword = h.NormalEquipList[0];

		h.UpLvlToTop();
		TestKit.Settle();
		// levels 2 and 3 for 100 and 150 coin; level 4's 200 is more than is left
		Assert.Equal(3, sword.lvl);
		Assert.Equal(150, ServerCoin());
		Assert.Equal(150, dotaClient.Ins.theMe.coin);

		// the screen refuses it short of the next level's coin, and so does the server when asked
		h.UpLvlToTop();
		Assert.Contains(UIStringMag.inst.NENoCoin, Notices());
		gameModule.ask_normale_equip_lvl_To_Top("0");
		TestKit.Settle();
		Assert.Contains(UIStringMag.inst.NEOneError, Notices());
		Assert.Equal(3, sword.lvl);
	}

	[Fact]
	public void A_star_up_takes_the_ore_of_its_star_and_stops_at_the_top()
	{
		heroBase h = WithPieces(true);
		NormalEquipBase sword = h.NormalEquipList[0];
		gameModule.ask_normale_equip_Up_Star("0," + sword.uuid + ",1");
		TestKit.Settle();
		Assert.Contains(UIStringMag.inst.NENoMaterial, Notices());

		// two ores for star 1, four for star 2, the top of white pieces
		host.State.Locked(() => me.Resources[5000] = 6);
		h.UpEquipStar(sword);
		TestKit.Settle();
		h.UpEquipStar(sword);
		TestKit.Settle();
		Assert.Equal(2, sword.Star);
		Assert.Equal(0, ServerOre());
		// star 2 scales the sword's level part of attack by 1.5: 20 + 4 x 1 x 1.5
		Assert.Equal(26, sword.list_prop_equip[0].real_value);

		h.UpEquipStar(sword);
		Assert.Contains(UIStringMag.inst.NETopStar, Notices());
		gameModule.ask_normale_equip_Up_Star("0," + sword.uuid + ",1");
		TestKit.Settle();
		Assert.Contains(UIStringMag.inst.NEtopStar, Notices());
	}

	[Fact]
	public void A_worn_piece_is_not_sold_and_a_shield_not_held_in_the_main_hand()
	{
		heroBase h = WithPieces(true);
		itemPackMgr.Ins.ask_sell_normalEquip(h.NormalEquipList[0].uuid);
		TestKit.Settle();
		Assert.Contains(UIStringMag.inst.NEhaveOn, Notices());

		NormalEquipBase shield = NormalEquipSys.Ins.All_NormalEquip()[0];
		gameModule.ask_normale_equip_Up("0," + shield.uuid + ",1,1");
		TestKit.Settle();
		Assert.Contains(UIStringMag.inst.NEErrorPosition, Notices());
		Assert.Equal(1000, ServerCoin());
		Assert.Equal(-1, host.State.Locked(() => host.NormalEquips(me)[1].Owner));
	}
}

// The heroes' equipment as a user handles it: the player program (player/) run with typed commands against the
// game server stand-in, from the main screen through the hero screen to the equipment screen (Panel_Equipment),
// where the bag's staff is worn, raised a level and a star.
public class EquipScreenTests : IClassFixture<StartTests.Server>
{
	readonly StartTests.Server server;
	public EquipScreenTests(StartTests.Server s) { server = s; }

	[Fact]
	public void The_bags_staff_is_worn_levelled_and_starred_on_the_equipment_screen()
	{
		string mail = "e" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		GameServer.Player me = TestKit.Registered(server.Host, mail, "secret1", p =>
		{
			p.Name = "Smith"; p.Role = 2; p.Level = 3; p.Coin = 1000; p.Skills = GameServer.State.StartSkills[2];
			p.Resources[5000] = 2;
		});
		const string eq = "\"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20";
		const string slot = eq + "/Panel_Right/UIGrid/1/Icon/EquipmentIcon(Clone)\"\nframes 20\n";
		string o = TestKit.Play(server.Assets, "frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList7\"\nframes 10\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList20\"\nframes 10\n" +
			"click " + slot + "dump " + eq + "/EquipmentChose/UIGrid/0/Label_Name\"\n" +
			"click " + eq + "/EquipmentChose/UIGrid/0/4BT_Equip\"\nframes 20\n" +
			"click " + slot + "click " + eq + "/Panel_Left/BT_LvUp\"\nframes 20\n" +
			"click " + eq + "/EquipmentUpLevel/BT_LvUp\"\nframes 20\n" +
			"click " + eq + "/Panel_Left/BT_UpStar\"\nframes 20\n" +
			"click " + eq + "/EquipmentUpStar/BT_UpStar\"\nframes 20\n" +
			"dump " + eq + "/Panel_Left/Label_Level\"\ndump " + eq + "/Panel_Right/UIGrid/1/Icon/EquipmentIcon(Clone)/IMG_Star0\"\n", 120000);
		// the slot offers the bag's staff; worn, raised to level 2 for 100 coin and to star 1 for two iron ores
		Assert.Contains("EquipmentChose/UIGrid/0/Label_Name label \"Oak staff\"", o);
		Assert.Contains("Panel_Left/Label_Level label \"Lv.2\"", o);
		Assert.DoesNotContain("no active object", o);
		server.Host.State.Locked(() =>
		{
			Assert.Equal(900, me.Coin);
			Assert.Equal(0, me.Resources[5000]);
			return 0;
		});
	}

	// The screen's one-key button asks for the price of all the levels, 250 coin; confirmed, the worn staff goes up
	// to the wearer's level 3 for 100 and 150 coin (equip/oneKeyLevelUp).
	[Fact]
	public void One_key_on_the_equipment_screen_raises_the_worn_staff()
	{
		string mail = "k" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		GameServer.Player me = TestKit.Registered(server.Host, mail, "secret1", p =>
		{
			p.Name = "Smith"; p.Role = 2; p.Level = 3; p.Coin = 1000; p.Skills = GameServer.State.StartSkills[2];
		});
		const string eq = "\"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20";
		const string slot = eq + "/Panel_Right/UIGrid/1/Icon/EquipmentIcon(Clone)\"\nframes 20\n";
		string o = TestKit.Play(server.Assets, "frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList7\"\nframes 10\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList20\"\nframes 10\n" +
			"click " + slot + "click " + eq + "/EquipmentChose/UIGrid/0/4BT_Equip\"\nframes 20\n" +
			"click " + eq + "/Panel_Right/BT_Upgrade\"\nframes 10\ndump \"UI_Notice (2D)(Clone)/PopMsgText\"\n" +
			"click \"UI_Notice (2D)(Clone)/MsgConfirmButton\"\nframes 30\n" +
			"click " + slot + "dump " + eq + "/Panel_Left/Label_Level\"\n", 120000);
		Assert.Contains("PopMsgText label \"Spend [d25900]250[-]", o);
		Assert.Contains("Panel_Left/Label_Level label \"Lv.3\"", o);
		Assert.Equal(750, server.Host.State.Locked(() => me.Coin));
	}
}
