// The summons, the shop's other buys, the bag's resources and a daily task finished at once: the player program
// (player/) run with typed commands against the game server stand-in where a screen of the main screen sends the
// request; the client's own modules (babyCallSys, ShopSys, itemPackMgr) against the stand-in in-process where no
// screen sends it.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BuyScreenTests : IClassFixture<StartTests.Server>
{
	readonly StartTests.Server server;
	public BuyScreenTests(StartTests.Server s) { server = s; }

	const string Index = "\"UI Root (2D)/UI_Panle_Index/";
	const string Notices = "dump \"UI_Notice (2D)(Clone)/MsgPrefabPoint\"\n";

	// A player of level 10 signed in on the main screen, set as the test wants it; the typed commands that bring him there.
	string Enter(out GameServer.Player me, Action<GameServer.Player> set)
	{
		string mail = "b" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		me = TestKit.Registered(server.Host, mail, "secret1", p => { p.Name = "Buyer"; p.Role = 2; p.Level = 10; p.Skills = GameServer.State.StartSkills[2]; set(p); });
		return "frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n";
	}

	T Server<T>(Func<T> f) { return server.Host.State.Locked(f); }

	// The daily quests' panel: an unfinished task's paid button (Button2) finishes it at once for its finish_need
	// coin (10) and gives its reward (500 coin); with too little coin the server refuses.
	[Fact]
	public void A_daily_task_is_finished_at_once_for_its_coin()
	{
		const string finish = "click " + Index + "ActiveButtonList18\"\nframes 30\n" +
			"click " + Index + "ActiveButtonControlObjList18/TaskList/TaskButtonPreb(Clone)/Button2\"\nframes 30\n" + Notices;
		GameServer.Player me;
		string o = TestKit.Play(server.Assets, Enter(out me, p => p.Coin = 1000) + finish, 120000);
		Assert.Contains("NoticeMsg label \"Done: 金币 x500.\"", o);
		Assert.Equal(1490, Server(() => me.Coin));
		Assert.Contains(1, Server(() => me.DailyGot));
		o = TestKit.Play(server.Assets, Enter(out me, p => p.Coin = 5) + finish, 120000);
		Assert.Contains("NoticeMsg label \"Not enough coin to finish this task now.\"", o);
		Assert.Equal(5, Server(() => me.Coin));
	}

	// The bag's first cell holds the ores; its sell button and the count prompt sell the four for their price (5 coin each).
	[Fact]
	public void A_resource_is_sold_from_the_bag()
	{
		GameServer.Player me;
		string o = TestKit.Play(server.Assets, Enter(out me, p => { p.Coin = 1000; p.Resources[5000] = 4; }) +
			"click " + Index + "ActiveButtonList4\"\nframes 20\nclick " + Index + "ActiveButtonControlObjList4/Panel_Left/ButtonSell\"\n" +
			"click \"UI Root (2D)/Panel_SellInventory/SellButton\"\nframes 30\n" + Notices, 120000);
		Assert.Contains("NoticeMsg label \"Sold for  x20 coin.\"", o);
		Assert.Equal(new[] { 1020, 0 }, Server(() => new[] { me.Coin, me.Resources[5000] }));
	}

	// The equipment screen's star up of the worn staff lacks two iron ores: the prompt buys them (2 diamonds each,
	// the stand-in's price), and the star up then takes them.
	[Fact]
	public void The_ore_a_star_up_lacks_is_bought_with_diamonds()
	{
		const string eq = Index + "ActiveButtonControlObjList20";
		GameServer.Player me;
		string o = TestKit.Play(server.Assets, Enter(out me, p => { p.Coin = 1000; p.Diamond = 50; }) +
			"click " + Index + "ActiveButtonList7\"\nframes 10\nclick " + Index + "ActiveButtonList20\"\nframes 10\n" +
			"click " + eq + "/Panel_Right/UIGrid/1/Icon/EquipmentIcon(Clone)\"\nframes 20\nclick " + eq + "/EquipmentChose/UIGrid/0/4BT_Equip\"\nframes 20\n" +
			"click " + eq + "/Panel_Right/UIGrid/1/Icon/EquipmentIcon(Clone)\"\nframes 20\nclick " + eq + "/Panel_Left/BT_UpStar\"\nframes 20\n" +
			"click " + eq + "/EquipmentUpStar/BT_UpStar\"\nframes 20\ndump \"UI_Notice (2D)(Clone)/PopMsgPicCountText\"\n" +
			"click \"UI_Notice (2D)(Clone)/MsgPicConfrimButton\"\nframes 200\nclick " + eq + "/EquipmentUpStar/BT_UpStar\"\nframes 20\n" +
			"dump " + eq + "/Panel_Right/UIGrid/1/Icon/EquipmentIcon(Clone)/IMG_Star0\"\n", 120000);
		Assert.Contains("PopMsgPicCountText label \"2\"", o);
		Assert.DoesNotContain("no active object", o);
		Assert.Equal(new[] { 46, 0 }, Server(() => new[] { me.Diamond, me.Resources[5000] }));
	}

	// The summon screen's hero card, its ten-call: ten heroes drawn for the goddess' 300 diamonds, the show's first
	// hero; with too few diamonds the free call left lets the request go, and the server refuses it.
	[Fact]
	public void The_summon_screens_ten_call_draws_ten_heroes()
	{
		const string ten = "click " + Index + "ActiveButtonList13\"\nframes 30\n" +
			"click " + Index + "ActiveButtonControlObjList13/CardRoot/CardPrefb(Clone)#2/SummonButton\"\nframes 20\n" +
			"click \"UI Root (2D)/Panel_HeroCall/CallTenButton\"\nframes 30\n";
		GameServer.Player me;
		string o = TestKit.Play(server.Assets, Enter(out me, p => p.Diamond = 500) + ten + "frames 570\n" +
			"dump " + Index + "ActiveButtonControlObjList13/SummonPoint/SummonPrefab(Clone)/RoleLevel\"\n", 120000);
		Assert.Contains("SummonPrefab(Clone)/RoleLevel label \"Lv.1\"", o);
		Assert.Equal(200, Server(() => me.Diamond));
		Assert.Equal(2, Server(() => me.Heroes.Count));    // every hero of the config DB's calls, the others souls
		o = TestKit.Play(server.Assets, Enter(out me, p => p.Diamond = 100) + ten + Notices, 120000);
		Assert.Contains("NoticeMsg label \"Not enough diamonds.\"", o);
		Assert.Equal(new[] { 100, 0 }, Server(() => new[] { me.Diamond, me.Heroes.Count }));
	}

	// The summon screen's sacred card, its call (lgSuperCall): the week's hero for the weekly price, 300 diamonds, then
	// 350 for the day's next (the "dailyLog" count the show's repeat button prices).
	[Fact]
	public void The_sacred_call_draws_a_hero_at_the_days_rising_price()
	{
		GameServer.Player me;
		string o = TestKit.Play(server.Assets, Enter(out me, p => p.Diamond = 500) + "click " + Index + "ActiveButtonList13\"\nframes 30\n" +
			"click " + Index + "ActiveButtonControlObjList13/CardRoot/CardPrefb(Clone)#3/SummonButton\"\nframes 20\n" +
			"click \"UI Root (2D)/Panel_SuperCall/SuperCallButton\"\nframes 600\n" +
			"dump " + Index + "ActiveButtonControlObjList13/SummonPoint/SummonPrefab(Clone)\"\n", 120000);
		Assert.Contains("SummonPrefab(Clone)/RoleLevel label \"Lv.1\"", o);
		Assert.Contains("SummonPrefab(Clone)/RepeatBTLb label \"350\"", o);
		Assert.Equal(new[] { 200, 1, 1 }, Server(() => new[] { me.Diamond, me.Heroes.Count, me.SuperCalls }));
	}
}

public class BuyTests : IDisposable
{
	const int Sid = 10001;
	readonly GameServer.GameHost host;
	readonly stateCenter states = dotaClient.Ins.mainState;
	readonly DbAccess db = dotaClient.Ins.theDB;

	// the language table's lines of the refusals (the test's Resources have no table)
	static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
	{
		{ "SC1", "This hero cannot be bought." }, { "SC4", "You cannot pay for this call." }, { "DT19", "Not enough diamonds." },
		{ "SH8", "Sold out for today." }, { "DT115", "The skill points are full." }, { "EF10", "Not enough diamonds." },
		{ "PC5", "You have no such item." },
	};

	public BuyTests()
	{
		UnityHost.Reset();
		UnityHost.Quiet = true;
		host = TestKit.StartHost();
		gameModule.gameUrl = host.BaseUrl + "game/" + Sid + "/index.php/Request/unpack/";
		packMgr.Ins.clear();
		babyCallSys.Ins.re_login_game();
		// the config DB as the client loads it once fetched, the client on its main screen, the scene's data
		dotaClient.Ins.theDB = new DbAccess("URI=file:" + host.Db.DbPath);
		dotaClient.Ins.client_load_all_cfg();
		TestKit.MainScreen();
		foreach (KeyValuePair<string, string> t in Texts)
			if (!Multiplex_Language_Control.Ins.Cells.ContainsKey(t.Key)) Multiplex_Language_Control.Ins.InitMultiLanguage(t.Key, t.Value);
		Player.Program.SceneData();
	}

	public void Dispose()
	{
		packMgr.Ins.clear();
		babyCallSys.Ins.re_login_game();
		dotaClient.Ins.theMe = null;
		dotaClient.Ins.mainState = states;
		dotaClient.Ins.theDB.CloseSqlConnection();
		dotaClient.Ins.theDB = db;
		foreach (string k in Texts.Keys) Multiplex_Language_Control.Ins.Cells.Remove(k);
		host.Stop();
		UnityHost.Reset();
	}

	// A created role of the server, signed in as the client holds it after login.
	GameServer.Player Me(int coin, int diamond)
	{
		GameServer.Player p = TestKit.NewPlayer(host, Sid, n => { n.Name = "Me"; n.Role = 1; n.Level = 10; n.Coin = coin; n.Diamond = diamond; });
		heroBase hero = new heroBase();
		hero.nickName = p.Name; hero.lvl = p.Level; hero.coin = p.Coin; hero.diamond = p.Diamond;
		dotaClient.Ins.theMe = hero;
		return p;
	}

	T Server<T>(Func<T> f) { return host.State.Locked(f); }

	static void Settle()
	{
		UnityHost.Tick();
		TestKit.Settle();
		UnityHost.Tick();
	}

	static bool Shown(string text)
	{
		return Array.Exists(UnityEngine.Object.FindObjectsOfType(typeof(NoticeMsg1)), n => ((NoticeMsg1)n).NoticeMsg.text == text);
	}

	// babyCallSys's call (shop/summonTroops): the coin call free the first time, a hero new to the player; paid
	// the second, refused with too little coin.
	[Fact]
	public void The_call_draws_a_hero_free_then_for_its_coin()
	{
		GameServer.Player p = Me(500, 0);
		babyCallSys.Ins.ask_babycall(1);
		Settle();
		Assert.Single(babyCallSys.Ins.list_thisCall);
		Assert.Equal(1, babyCallSys.Ins.freeCall.state);    // the free call cools down
		Assert.Equal(new[] { 1, 500 }, Server(() => new[] { p.Heroes.Count, p.Coin }));
		babyCallSys.Ins.ask_babycall(1);
		Settle();
		Assert.True(Shown("You cannot pay for this call."));
		Assert.Equal(1, Server(() => p.Heroes.Count));
	}

	// The ten-call result window's again button (uiTenSummonHero.onAgain, shop/summonTroops): ten heroes drawn for
	// the goddess' 300 diamonds, the window showing those new to the player; with too few left, refused by the window.
	[Fact]
	public void The_ten_call_windows_again_button_draws_ten_more()
	{
		GameServer.Player p = Me(0, 400);
		uiTenSummonHero window = uiTenSummonHero.inst;
		Player.Program.Wire(window);
		window.openTenSummonHero(new tenCallResult());
		window.onAgain();
		Settle();
		Assert.True(window.gameObject.activeSelf);
		Assert.Equal(Server(() => p.Heroes.Count), window.heroHeadGrid.transform.childCount);
		Assert.Equal(100, Server(() => p.Diamond));
		TestKit.RunUntil(() => window.btnParent.activeSelf, 3000, false);
		window.onAgain();
		Settle();
		Assert.True(Shown("Not enough diamonds."));
		Assert.Equal(100, Server(() => p.Diamond));
	}

	// The soul exchange's confirm window (callBabyConfirm, shop/buyTroops) for a hero of the call the hero list
	// offers (BabyCallConfig's goddess): bought for the souls of its first star (10), refused once held.
	[Fact]
	public void A_hero_is_bought_with_souls_once()
	{
		GameServer.Player p = Me(0, 0);
		Server(() => p.Soul = 15);
		dotaClient.Ins.theMe.fightSoul = 15;
		dotaClient.Ins.theMe._Resource.dic_fight_soul[6000] = 0;   // none of its own souls, as the login's souls hold it
		const int role = 101;   // the Frost mage, a hero of the call (role_type 2)
		goddessData g = new goddessData { id = role, soul = 10, soul_id = 6000, can_use_comSoul = 10, baby = helpFunction.createRole(role, 0, 1) };
		BabyCallConfig.Ins.addGoddessData(g);
		Player.Program.Wire(GameObject.Find("UI Root (2D)/UI_Panle_Index").GetComponent<UIIndexPanelLogic>());   // the main screen, which opens it
		callBabyConfirm confirm = GameObject.Find("UI Root (2D)/Panel_CallBabyConfirm").GetComponent<callBabyConfirm>();
		Player.Program.Wire(confirm);
		confirm.openWindow(g);
		confirm.bt_click_buy();
		Settle();
		Assert.Single(babyCallSys.Ins.list_thisBuy);
		Assert.Equal(5, dotaClient.Ins.theMe.fightSoul);
		Assert.Equal(new[] { 1, 5 }, Server(() => new[] { p.Heroes.Count, p.Soul }));
		confirm.bt_click_buy();
		Settle();
		Assert.True(Shown("This hero cannot be bought."));
		Assert.Equal(5, Server(() => p.Soul));
	}

	// ShopSys's buy of the store's goods (shop/buyGoods): two stamina potions for 200 coin each; a third is more
	// than the day's five.
	[Fact]
	public void Goods_are_bought_for_their_price_up_to_the_days_limit()
	{
		GameServer.Player p = Me(1000, 0);
		ShopSys.Ins.ask_buy_local_goods(new localGoods { id = 101 }, 2);
		Settle();
		Assert.Equal(new[] { 600, 2 }, Server(() => new[] { p.Coin, p.Items[1002] }));
		Assert.Equal(600, dotaClient.Ins.theMe.coin);
		ShopSys.Ins.ask_buy_local_goods(new localGoods { id = 101 }, 4);
		Settle();
		Assert.True(Shown("Sold out for today."));
		Assert.Equal(600, Server(() => p.Coin));
	}

	// ShopSys's skill points (shop/buySP): ten for the day's first skill_price (10 diamonds), then full.
	[Fact]
	public void Skill_points_are_bought_with_diamonds_until_full()
	{
		GameServer.Player p = Me(0, 100);
		ShopSys.Ins.ask_buy_jnd();
		Settle();
		Assert.Equal(new[] { 90, 10 }, Server(() => new[] { p.Diamond, p.Sp }));
		Assert.Equal(1, ShopSys.Ins.buyJndTimes);
		ShopSys.Ins.ask_buy_jnd();
		Settle();
		Assert.True(Shown("The skill points are full."));
		Assert.Equal(90, Server(() => p.Diamond));
	}

	// ShopSys's coupon code (shop/coupon): the stand-in's code gives its reward once; used again, or unknown, the
	// server's message shows.
	[Fact]
	public void A_coupon_code_is_redeemed_once()
	{
		GameServer.Player p = Me(0, 0);
		ShopSys.Ins.ask_duihuan_ma("welcome");
		Settle();
		Assert.Equal(new[] { 1000, 50 }, Server(() => new[] { p.Coin, p.Diamond }));
		Assert.Equal(50, dotaClient.Ins.theMe.diamond);
		ShopSys.Ins.ask_duihuan_ma("welcome");
		Settle();
		ShopSys.Ins.ask_duihuan_ma("nothing");
		Settle();
		Assert.True(Shown("This code was used."));
		Assert.True(Shown("No such code."));
		Assert.Equal(1000, Server(() => p.Coin));
	}

	// The refusals the star up's ore buy and the bag's resource sale meet on the server: too few diamonds for the
	// ore, more of a resource than held.
	[Fact]
	public void Ore_and_resources_are_refused_beyond_what_the_player_has()
	{
		GameServer.Player p = Me(0, 3);
		Server(() => p.Resources[5000] = 1);
		ShopSys.Ins.ask_buy_ore(5000, 2);
		itemPackMgr.Ins.ask_sell_resource(5000, 2);
		Settle();
		Assert.True(Shown("Not enough diamonds."));
		Assert.True(Shown("You have no such item."));
		Assert.Equal(new[] { 3, 1, 0 }, Server(() => new[] { p.Diamond, p.Resources[5000], p.Coin }));
	}
}
