// The bag and the heroes: the inventory panel (UIInventoryMag, its detail panel UIInventoryLeftMag and
// the count prompt UISellInventoryMag) using and selling items, buying bag cells, feeding a hero exp
// scrolls (EatExpProxy) and raising its stage (UpGradeMag), through the client's requests against the
// game server stand-in in-process; and the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ItemTests : IDisposable
{
	const int Sid = 10001;
	readonly GameServer.GameHost host;
	readonly GameServer.Player me;
	readonly stateCenter states;

	public ItemTests()
	{
		UnityHost.Reset();
		UnityHost.Quiet = true;
		host = TestKit.StartHost();
		gameModule.gameUrl = host.BaseUrl + "game/" + Sid + "/index.php/Request/unpack/";
		packMgr.Ins.clear();
		itemPackMgr.Ins.re_login_game();
		// the client on its main screen
		states = dotaClient.Ins.mainState;
		TestKit.MainScreen();
		// the language table's lines of the bag's notices (the test's Resources have no table)
		foreach (KeyValuePair<string, string> t in Texts)
			if (!Multiplex_Language_Control.Ins.Cells.ContainsKey(t.Key)) Multiplex_Language_Control.Ins.InitMultiLanguage(t.Key, t.Value);
		// the prefabs and arrays of the scene
		Player.Program.SceneData();

		// The config DB the server ships, its item table read by the client's own reader.
		string path = Path.Combine(Path.GetTempPath(), "item_cfg_" + Guid.NewGuid().ToString("N") + ".db");
		using (var c = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + path))
		{
			c.Open();
			var cmd = c.CreateCommand();
			cmd.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "dota_config.sql"));
			cmd.ExecuteNonQuery();
		}
		dotaClient.Ins.theDB = new DbAccess("URI=file:" + path);
		dotaClient.Ins.client_load_all_cfg();

		// A created role at level 3 with a bag, signed in as the client holds it after login.
		me = TestKit.NewPlayer(host, Sid, n =>
		{
			n.Name = "Me"; n.Role = 1; n.Level = 3; n.Coin = 1000; n.Sta = 10; n.Skills = GameServer.State.StartSkills[1];
			n.Items[1001] = 4; n.Items[1002] = 2; n.Items[1004] = 1;
		});
		heroBase hero = new heroBase();
		hero.nickName = me.Name; hero.lvl = me.Level; hero.coin = me.Coin; hero.sta = me.Sta;
		dotaClient.Ins.theMe = hero;
		// The bag as the init reply fills it (heroBase._init_itemList).
		foreach (KeyValuePair<int, int> it in me.Items)
		{
			item_net_init_msg m = new item_net_init_msg();
			m.itemID = it.Key; m.uuid = it.Key; m.count = it.Value;
			itemPackMgr.Ins.createItemFormNet(m);
		}
	}

	static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
	{
		{ "PC5", "You have no such item." }, { "PC6", "This item cannot be sold." }, { "EF6", "Your level is too low." },
		{ "PC3", "Not enough diamonds." }, { "DT89", "Not enough materials." },
	};

	public void Dispose()
	{
		foreach (string k in Texts.Keys) Multiplex_Language_Control.Ins.Cells.Remove(k);
		packMgr.Ins.clear();
		itemPackMgr.Ins.re_login_game();
		babyPackMgr.Ins.list_baby_SB.Clear();
		EatExpProxy.Ins.clear();
		babyCallSys.Ins.re_login_game();
		dotaClient.Ins.theMe = null;
		dotaClient.Ins.mainState = states;
		host.Stop();
		UnityHost.Reset();
	}

	// Runs frames as the player does until the client has no request waiting or on its way.
	static void Settle()
	{
		UnityHost.Tick();
		TestKit.Settle();
		UnityHost.Tick();
	}

	// The inventory panel opened on the main screen, its first cell (the bag's first stack) chosen.
	static UIInventoryLeftMag OpenBag()
	{
		GameObject.Find("UI Root (2D)").GetComponent<SoundMag>();
		Player.Program.Wire(GameObject.Find("UI Root (2D)/UI_Panle_Index").GetComponent<UIIndexPanelLogic>());
		GameObject.Find("UI Root (2D)/Panel_SellInventory").GetComponent<UISellInventoryMag>();
		UIInventoryMag bag = GameObject.Find("UI Root (2D)/Panel_Inventory").GetComponent<UIInventoryMag>();
		UIInventoryLeftMag left = GameObject.Find("UI Root (2D)/Panel_Inventory/Panel_Left").GetComponent<UIInventoryLeftMag>();
		UnityHost.Tick();
		bag.OpenUI();
		UnityHost.Tick();
		return left;
	}

	static int Bag(int id) { return itemPackMgr.Ins.get_item_count_by_id(id); }

	// The texts of the notices on screen.
	static List<string> Notices()
	{
		List<string> l = new List<string>();
		foreach (NoticeMsg1 n in UnityEngine.Object.FindObjectsOfType(typeof(NoticeMsg1))) l.Add(n.NoticeMsg.text);
		return l;
	}

	int Server(Func<int> f) { return host.State.Locked(f); }

	[Fact]
	public void Using_coin_pouches_from_the_bag_pays_their_coin()
	{
		UIInventoryLeftMag left = OpenBag();
		Assert.Equal("Coin pouch", left.ItemName.text);
		left.CallFunc(0);                               // the use button: the count prompt opens at the stack
		UISellInventoryMag.Ins.CallFunc(3);             // one fewer
		UISellInventoryMag.Ins.CallFunc(1);             // confirm
		Settle();
		Assert.Equal(1000 + 3 * 500, dotaClient.Ins.theMe.coin);
		Assert.Equal(1, Bag(1001));
		Assert.Equal(1000 + 3 * 500, Server(() => me.Coin));
		Assert.Equal(1, Server(() => me.Items[1001]));
		Assert.Contains("Coin pouch x3", Notices());
	}

	[Fact]
	public void Selling_part_of_a_stack_from_the_bag_pays_its_price()
	{
		UIInventoryLeftMag left = OpenBag();
		left.CallFunc(1);                               // the sell button: the count prompt opens at the stack
		UISellInventoryMag.Ins.CallFunc(3);
		UISellInventoryMag.Ins.CallFunc(3);             // two fewer
		Assert.Equal("20", UISellInventoryMag.Ins.ShowSellTotalPrice.text);
		UISellInventoryMag.Ins.CallFunc(1);             // confirm
		Settle();
		Assert.Equal(1000 + 2 * 10, dotaClient.Ins.theMe.coin);
		Assert.Equal(2, Bag(1001));
		Assert.Equal(1000 + 2 * 10, Server(() => me.Coin));
		Assert.Equal(2, Server(() => me.Items[1001]));
	}

	// The bag's first cell, a coin pouch, can be used and sold: its buttons' labels are not greyed.
	[Fact]
	public void A_usable_and_sellable_items_buttons_are_not_greyed()
	{
		UIInventoryLeftMag left = OpenBag();
		Assert.Equal("Coin pouch", left.ItemName.text);
		Assert.DoesNotContain(UIStringMag.inst.UI_GrayColor, left.ButtonUse.transform.FindChild("Label").GetComponent<UILabel>().text);
		Assert.DoesNotContain(UIStringMag.inst.UI_GrayColor, left.ButtonSell.transform.FindChild("Label").GetComponent<UILabel>().text);
	}

	// The bag's equip page (its fourth tab) lists a crest part of the bag.
	[Fact]
	public void The_bags_equip_page_lists_its_crest_parts()
	{
		itemPackMgr.Ins.addGodEquip(godEquipSys.Ins.createEquip(1011, 0, "h1", 0));
		OpenBag();
		UIInventoryMag bag = GameObject.Find("UI Root (2D)/Panel_Inventory").GetComponent<UIInventoryMag>();
		bag.CallFunc(3);
		UnityHost.Tick();
		List<int> shown = new List<int>();
		foreach (Transform cell in bag.ItemGrid.transform)
			if (cell.gameObject.activeSelf) shown.Add(cell.GetComponent<InventoryItemEvent>().nType);
		Assert.Equal(new[] { 2 }, shown.ToArray());
	}

	// Buying cells for the bag: the bag's size from the server, five more bought at their page's price.
	[Fact]
	public void Buying_bag_cells_with_diamonds_enlarges_the_bag()
	{
		host.State.Locked(() => { me.Diamond = 150; return 0; });
		itemPackMgr.Ins.ask_package_init();
		Settle();
		Assert.Equal(50, itemPackMgr.Ins.curCellCount);
		itemPackMgr.Ins.ask_pack_ext(5);                // cells 51 to 55: the third page's, 20 diamonds each
		Settle();
		Assert.Equal(55, itemPackMgr.Ins.curCellCount);
		Assert.Equal(50, dotaClient.Ins.theMe.diamond);
		Assert.Equal(new[] { 55, 50 }, host.State.Locked(() => new[] { me.PackageCount, me.Diamond }));
	}

	// A hero raised a stage on its upgrade panel (UpGradeMag, opened for the hero chosen on the hero
	// screen): the stage's coin and ore go, the panel shows the new stage.
	[Fact]
	public void Upgrading_a_hero_on_its_panel_raises_its_stage_for_its_ore()
	{
		GameServer.Hero h = Hero(3);
		host.State.Locked(() => { me.Resources[5000] = 3; return 0; });
		helpFunction.sysn_net_ore(MiniJSON.Json.Deserialize("{\"5000\":3}"));   // the ore the init syncs
		normalRoleBase hero = babyPackMgr.Ins.get_baby_by_realid_SB(2);
		HeroCard_CBMsg chosen = new HeroCard_CBMsg(); chosen.real_Id = 2;
		lgHeroDefine.inst.ShowHeroMsg = chosen;
		GameObject.Find("UI Root (2D)").GetComponent<SoundMag>();
		GameObject.Find("UI Root (2D)/1Index_Model3D").GetComponent<showRoleMgr>();
		UpGradeMag panel = GameObject.Find("UI Root (2D)/Panel_HeroUpgrade").GetComponent<UpGradeMag>();
		UnityHost.Tick();
		panel.OpenUI();
		Assert.Equal("+1", panel.RightQualityLvl.text);
		panel.UpGrade();
		Settle();
		Assert.Equal(1, hero.qualityLvl);
		Assert.Equal("+1", panel.LetfQualityLvl.text);  // redrawn by UpdateInfo from the synced hero
		Assert.Equal(2, dotaClient.Ins.theMe.ask_item_count_by_id(5000));
		Assert.Equal(new[] { 1, 2 }, host.State.Locked(() => new[] { h.QLevel, me.Resources[5000] }));
	}

	// Summoning with the coin call of the summon panel (lgHeroCall): the day's free call first, then one
	// paid in coin; each drawn hero joins the client's heroes, or gives souls of one it has.
	[Fact]
	public void Summoning_heroes_takes_the_free_call_then_coin()
	{
		Roles();
		GameObject.Find("UI Root (2D)/Panel_SummonHero/Panel_HeroCall").GetComponent<lgHeroCall>();
		GameObject.Find("UI Root (2D)/Panel_SummonHero/Panel_SuperCall").GetComponent<lgSuperCall>();
		UnityHost.Tick();

		babyCallSys.Ins.ask_baby_call_SB(1);            // the free call is there
		Settle();
		Assert.Equal(1000, dotaClient.Ins.theMe.coin);
		normalRoleBase drawn = Assert.Single(babyCallSys.Ins.CallResult.list_thisBaby);
		GameServer.Hero got = host.State.Locked(() => Assert.Single(me.Heroes));
		Assert.Equal(got.RoleId, (int)drawn.prop.ID);
		Assert.Equal(got.RealId, Assert.Single(babyPackMgr.Ins.list_baby_SB).prop.real_id);
		Assert.Equal(1, babyCallSys.Ins.freeCall.state);   // cooling down

		babyCallSys.Ins.ask_baby_call_SB(1);            // paid: 1000 coin
		Settle();
		Assert.Equal(0, dotaClient.Ins.theMe.coin);
		Assert.Equal(0, Server(() => me.Coin));
		Assert.Equal(host.State.Locked(() => me.Heroes.Count), babyPackMgr.Ins.list_baby_SB.Count);
		Assert.Equal(host.State.Locked(() => me.Heroes.Count == 2 ? 0 : 10), babyPackMgr.Ins.list_baby_SB[0].soul);
	}

	// The quality rules of the config DB, as the client reads them (another test may have put its own there).
	void Roles()
	{
		qualityUpRuleCfg.Ins.list_role.Clear();
		qualityUpRuleCfg.Ins.list_heraldry.Clear();
		qualityUpRuleCfg.Ins.loadConfig(dotaClient.Ins.theDB);
		dotaClient.Ins.theMe.prop = helpFunction.createRole(1, 0, me.Level).prop;
	}

	// A hero of the player at a level (the wizard's role), synced to the client as the server sends its
	// troops.
	GameServer.Hero Hero(int level)
	{
		Roles();
		GameServer.Hero h = new GameServer.Hero { RealId = 2, RoleId = 2, Level = level };
		host.State.Locked(() => { me.Heroes.Add(h); return 0; });
		babyPackMgr.Ins.list_baby_SB.Clear();
		babyPackMgr.Ins.sysn_baby_SB(MiniJSON.Json.Deserialize("[" + GameServer.GameHost.TroopEntry(h).ToJsonString() + "]"));
		return h;
	}

	// A hero fed exp scrolls on its level-up panel (lgLvlUpMag: useItemForBaby per scroll, then
	// EatExpProxy's one request when the panel closes) takes the server's level and exp.
	[Fact]
	public void Feeding_exp_scrolls_to_a_hero_levels_it_up()
	{
		GameServer.Hero h = Hero(1);
		host.State.Locked(() => { me.Items[1005] = 5; return 0; });
		itemPackMgr.Ins.addItem(1005, 5);
		normalRoleBase hero = babyPackMgr.Ins.get_baby_by_realid_SB(2);

		EatExpProxy.Ins.set_proxy(hero);
		for (int i = 0; i < 3; i++) dotaClient.Ins.theMe.useItemForBaby(2, 1005, 1);
		Assert.Equal(3, hero.lvl);                      // shown at once: 450 exp = 100 + 200 to level 3, 150 over
		Assert.Equal(2, Bag(1005));
		EatExpProxy.Ins.ask_all_eat_exp();
		Settle();
		Assert.Equal(new[] { 3, 150 }, new[] { hero.lvl, hero.exp });
		Assert.Equal(new[] { 3, 150, 2 }, host.State.Locked(() => new[] { h.Level, h.Exp, me.Items[1005] }));
		Assert.Equal(2, Bag(1005));
		Assert.Equal(-1, EatExpProxy.Ins.ask_all_eat_exp());   // nothing left queued
	}

	// The server's checks, each answered with the code whose notice the client shows; nothing changes.
	[Fact]
	public void Refused_uses_and_sales_show_their_notice_and_change_nothing()
	{
		itemPackMgr.Ins.ask_sellItem(1004, 1);          // not for sale
		Settle();
		Assert.Contains("This item cannot be sold.", Notices());
		gameModule.ask_me_use_item("0", 1002, 1);       // needs level 5
		Settle();
		Assert.Contains("Your level is too low.", Notices());
		itemPackMgr.Ins.ask_sellItem(1001, 5);          // more than the bag holds
		Settle();
		Assert.Contains("You have no such item.", Notices());
		itemPackMgr.Ins.ask_package_init();
		Settle();
		itemPackMgr.Ins.ask_pack_ext(10);               // 10 more cells cost more than the player's 0 diamonds
		Settle();
		Assert.Contains("Not enough diamonds.", Notices());
		GameServer.Hero h = Hero(3);
		babyPackMgr.Ins.ask_baby_quality_up_SB(babyPackMgr.Ins.get_baby_by_realid_SB(2));   // no ore for the stage
		Settle();
		Assert.Contains("Not enough materials.", Notices());
		Assert.Equal(0, Server(() => h.QLevel));
		Assert.Equal(50, Server(() => me.PackageCount));
		Assert.Equal(1000, Server(() => me.Coin));
		Assert.Equal(10, Server(() => me.Sta));
		Assert.Equal(new[] { 4, 2, 1 }, new[] { Bag(1001), Bag(1002), Bag(1004) });
		Assert.Equal(new[] { 4, 2, 1 }, host.State.Locked(() => new[] { me.Items[1001], me.Items[1002], me.Items[1004] }));
	}
}
