// The shop and the mail box: the client's ShopSys and mailMgr requests (label.neo.cs) against the game
// server stand-in in-process, their replies and the syncs that come with them handled by the client as
// the main screen does; and the rules they rest on.
using System;
using UnityEngine;
using Xunit;

public class ShopTests : IDisposable
{
	const int Sid = 10001;
	readonly GameServer.GameHost host;
	readonly stateCenter states = dotaClient.Ins.mainState;
	readonly DbAccess db = dotaClient.Ins.theDB;
	readonly int vipLevel = Vip_Msg.ins.VipLevel;

	public ShopTests()
	{
		UnityHost.Reset();
		UnityHost.Quiet = true;
		host = TestKit.StartHost();
		gameModule.gameUrl = host.BaseUrl + "game/" + Sid + "/index.php/Request/unpack/";
		packMgr.Ins.clear();
		ShopSys.Ins.re_login_game();
		ShopSys.Ins.buyStaTimes = 0;
		ShopSys.Ins.butCoinTImes = 0;
		mailMgr.Ins.re_login_game();
		PlayerPrefs.DeleteAll();   // a fresh install: no mail read yet
		// the config DB as the client loads it once fetched (the VIP tiers and prices, the top-up goods ...)
		dotaClient.Ins.theDB = new DbAccess("URI=file:" + host.Db.DbPath);
		dotaClient.Ins.client_load_all_cfg();
		// the client on its main screen
		TestKit.MainScreen();
		// the prefabs and arrays of the scene
		Player.Program.SceneData();
	}

	public void Dispose()
	{
		packMgr.Ins.clear();
		ShopSys.Ins.re_login_game();
		mailMgr.Ins.re_login_game();
		dotaClient.Ins.theMe = null;
		dotaClient.Ins.mainState = states;
		dotaClient.Ins.theDB.CloseSqlConnection();
		dotaClient.Ins.theDB = db;
		Vip_Msg.ins.VipLevel = vipLevel;
		host.Stop();
		UnityHost.Reset();
	}

	// A created role of the server, signed in as the client holds it after login (its coin, diamonds
	// and stamina as the login reply gave them).
	GameServer.Player Me(int diamond, int vip = 0)
	{
		GameServer.Player p = TestKit.NewPlayer(host, Sid, n =>
		{
			n.Name = "Me"; n.Role = 1; n.Level = 10; n.Coin = 1000; n.Diamond = diamond; n.Sta = 30; n.Vip = vip;
		});
		heroBase hero = new heroBase();
		hero.nickName = p.Name; hero.lvl = p.Level; hero.coin = p.Coin; hero.diamond = p.Diamond; hero.sta = p.Sta;
		dotaClient.Ins.theMe = hero;
		Vip_Msg.ins.VipLevel = p.Vip;
		return p;
	}

	// Runs frames until the client has no request waiting or on its way.
	static void Settle()
	{
		UnityHost.Tick();
		TestKit.Settle();
	}

	T Server<T>(Func<T> f) { return host.State.Locked(f); }

	// A script of the main screen, its references set as the scene holds them.
	static T OnScreen<T>(string name) where T : Component
	{
		T c = GameObject.Find("UI Root (2D)/" + name).GetComponent<T>();
		Player.Program.Wire(c);
		return c;
	}

	// The main screen: its sounds, its panel (Start and Update left out) showing the team, and its
	// mail loading line and mail window, as the mail box and the coin buy use them.
	static UIIndexPanelLogic MainScreen()
	{
		Player.Program.Wire(GameObject.Find("UI Root (2D)").GetComponent<SoundMag>());
		UIIndexPanelLogic index = OnScreen<UIIndexPanelLogic>("UI_Panle_Index");
		index.enabled = false;
		index.OpenFunList.Add(ButtonFuncList_.MainTeam);
		OnScreen<loadInfo>("loadInfo");
		return index;
	}

	[Fact]
	public void Buying_stamina_on_the_top_bar_spends_diamonds_and_fills_stamina()
	{
		GameServer.Player p = Me(100);
		MainScreen();
		OnScreen<accInfoMgr>("accInfo").BuyStaConfirm(true);
		Settle();
		Assert.Equal(80, Server(() => p.Diamond));
		Assert.Equal(80, dotaClient.Ins.theMe.diamond);
		Assert.Equal(150, dotaClient.Ins.theMe.sta);
		Assert.Equal(1, ShopSys.Ins.buyStaTimes);
	}

	[Fact]
	public void Buying_coin_on_the_top_bar_spends_diamonds_and_shows_the_coin_gained()
	{
		GameServer.Player p = Me(100);
		MainScreen();
		PopInformationWindow pop = OnScreen<PopInformationWindow>("PopInformationWindow");
		accInfoMgr bar = OnScreen<accInfoMgr>("accInfo");
		UnityHost.Tick();
		bar.BuyCoinConfirm(true);
		Settle();
		Assert.Equal(90, Server(() => p.Diamond));
		Assert.Equal(90, dotaClient.Ins.theMe.diamond);
		int gained = dotaClient.Ins.theMe.coin - 1000;
		Assert.True(gained == 1000 || gained == 3000);
		Assert.Equal("+" + gained, (gained == 1000 ? pop.NormalNumLabel : pop.CriticalNumLabel).text);
		Assert.Equal(1, ShopSys.Ins.butCoinTImes);
	}

	[Fact]
	public void A_higher_VIP_tier_buys_coin_more_times_a_day_at_the_days_rising_price()
	{
		GameServer.Player p = Me(100, 1);
		// five buys made today, as the login's info told the client (vip_buy_coin): all a VIP 0 player has
		Server(() => { p.BuyDay = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400; p.BuyCoinTimes = 5; return 0; });
		ShopSys.Ins.butCoinTImes = 5;
		MainScreen();
		PopInformationWindow pop = OnScreen<PopInformationWindow>("PopInformationWindow");
		accInfoMgr bar = OnScreen<accInfoMgr>("accInfo");
		UnityHost.Tick();
		bar.CallFunc(0);   // the top bar's coin button: the sixth buy of vip_price (row 5), two of VIP 1's seven left
		Assert.Equal("35", pop.GemNum.text);
		Assert.Equal("1500", pop.GoldNum.text);
		Assert.Contains("2/7", pop.LimitNum.text);
		bar.BuyCoinConfirm(true);
		Settle();
		Assert.Equal(65, Server(() => p.Diamond));
		Assert.Equal(65, dotaClient.Ins.theMe.diamond);
		int gained = dotaClient.Ins.theMe.coin - 1000;
		Assert.True(gained == 1500 || gained == 4500);
		Assert.Equal(6, ShopSys.Ins.butCoinTImes);
	}

	[Fact]
	public void The_big_mall_refreshes_as_often_a_day_as_the_VIP_tier_allows()
	{
		GameServer.Player p = Me(100);
		ShopSys.Ins.ask_reflash_shop((int)MallType_.BigMall);   // 10 diamonds, then 20
		Settle();
		ShopSys.Ins.ask_reflash_shop((int)MallType_.BigMall);
		Settle();
		MainScreen();
		// the language table's line of the refusal (the test's Resources have no table)
		if (!Multiplex_Language_Control.Ins.Cells.ContainsKey("maxRefreshTime"))
			Multiplex_Language_Control.Ins.InitMultiLanguage("maxRefreshTime", "No more refreshes of this shop today.");
		lgMallMag mall = OnScreen<lgMallMag>("UI_Panle_Index/ActiveButtonControlObjList15");
		mall.OpenUI(MallType_.BigMall);
		mall.CB_ReflashMall();   // VIP 0: two a day, both used
		Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(NoticeMsg1)), n => ((NoticeMsg1)n).NoticeMsg.text == "No more refreshes of this shop today.");
		ShopSys.Ins.ask_reflash_shop((int)MallType_.BigMall);   // nor does the server take a third
		Settle();
		Assert.Equal(70, Server(() => p.Diamond));
		Assert.Equal(70, dotaClient.Ins.theMe.diamond);
	}

	[Fact]
	public void The_top_up_page_lists_the_goods_and_a_purchase_ends_unpaid()
	{
		using (StartTests.Server s = new StartTests.Server())
		{
			string mail = "u" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
			GameServer.Player p = TestKit.Registered(s.Host, mail, "secret1", n =>
			{
				n.Name = "Rowan"; n.Role = 1; n.Level = 7; n.Diamond = 65; n.Skills = GameServer.State.StartSkills[1];
			});
			// signed in, the shop opened from its button and the cheapest goods (60 diamonds, last by index_in_app) bought
			string o = TestKit.Play(s.Assets, "frames 300\ntype \"UI Root (2D)/login_email\" " + mail +
				"\ntype \"UI Root (2D)/login_password\" secret1\nclick \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
				"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n" +
				"click \"UI Root (2D)/UI_Panle_Index/1BT_RechargeGem\" xdShopOpenEvent\nframes 30\n" +
				"dump \"UI Root (2D)/Panel_Shop/shopBoard\"\n" +
				"click \"UI Root (2D)/Panel_Shop/shopBoard/shopItemModule4/BuyGem/Shop_Cost\"\nframes 30\n" +
				"dump \"UI Root (2D)/UI_Panle_Index/obj_acc_diamond\"\n", 120000);
			Assert.Contains("shopItemModule4/BuyGem/IMG_Gem sprite gem_01", o);
			Assert.Contains("shopItemModule4/BuyGem/Shop_Cost/Label_num label \"$ 6\"", o);
			// the pay SDK answered unpaid: the order is dropped and no diamonds come
			Assert.Contains("canceled order", o);
			Assert.Contains("obj_acc_diamond label \"65\"", o);
			Assert.Equal(65, s.Host.State.Locked(() => p.Diamond));
		}
	}

	[Fact]
	public void The_mail_box_lists_a_reward_mail_and_taking_it_adds_the_reward()
	{
		GameServer.Player p = Me(100);
		GameServer.Mail gift = Server(() => host.State.SendMail(p, new GameServer.Mail
		{
			Type = 1, Title = "Gift", SendHost = "Keeper", Describe = "For you",
			Reward = new System.Text.Json.Nodes.JsonObject { ["diamond"] = 30, ["coin"] = 500 },
		}));
		UIIndexPanelLogic index = MainScreen();
		mailMgr.Ins.ask_first_enter();
		Settle();
		Assert.True(mailMgr.Ins.is_init);
		mailReward listed = (mailReward)Assert.Single(mailMgr.Ins.list_reward);
		Assert.Equal(gift.Id, listed.id);
		Assert.Equal(30, listed.exReward.diamand);
		// the mail window opens on the unread reward mails, the gift's sender on its first line
		lgMailUiMag window = index.MyMailMag.MyMailUiMag;
		window.OpenUI();
		Assert.Equal(ShowMailType_.t_award, window.NowShowType);
		Assert.Equal("Keeper", window.MailList[0].UpData.text);

		mailMgr.Ins.ask_mail_receiveReward(listed.id);
		Settle();
		Assert.Equal(130, dotaClient.Ins.theMe.diamond);
		Assert.Equal(1500, dotaClient.Ins.theMe.coin);
		Assert.True(Server(() => gift.Taken));
	}

	[Fact]
	public void A_mail_sent_to_a_player_reaches_their_box_and_reads_as_written()
	{
		GameServer.Player p = Me(100);
		UIIndexPanelLogic index = MainScreen();
		mailMgr.Ins.ask_mail_send_player_msg(p.WorldId, "Hello, me");
		Settle();
		mailMgr.Ins.ask_first_enter();
		Settle();
		mailPlayer got = (mailPlayer)Assert.Single(mailMgr.Ins.list_player);
		Assert.Equal(p.WorldId, got.world_id);
		// the mail window opens on the unread player mail; its line opens the mail
		lgMailUiMag window = index.MyMailMag.MyMailUiMag;
		window.OpenUI();
		Assert.Equal(ShowMailType_.t_LeaveMsg, window.NowShowType);
		window.CB_ShowOneMail(new[] { got.id, 0, 3 });
		Assert.Equal("Me", window.MyOneMailInfo.SenderName.text);
		Assert.Equal("Hello, me", window.MyOneMailInfo.InfoRoot.transform.GetChild(0).GetComponent<lgInfoItem>().Name.text);
	}

	[Fact]
	public void Buys_need_diamonds_and_buys_left_and_a_reward_is_taken_once()
	{
		GameServer.Player p = Me(15);
		ShopSys.Ins.ask_buy_sta();      // 20 diamonds: refused
		Settle();
		Server(() => { p.BuyDay = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400; p.BuyCoinTimes = 5; return 0; });
		ShopSys.Ins.ask_buy_coin();     // the day's five buys are used: refused
		Settle();
		Assert.Equal(15, Server(() => p.Diamond));
		Assert.Equal(30, Server(() => p.Sta));
		Assert.Equal(15, dotaClient.Ins.theMe.diamond);
		Assert.Equal(0, ShopSys.Ins.buyStaTimes);

		GameServer.Mail gift = Server(() => host.State.SendMail(p, new GameServer.Mail
		{
			Type = 1, Reward = new System.Text.Json.Nodes.JsonObject { ["diamond"] = 30 },
		}));
		mailMgr.Ins.ask_mail_receiveReward(gift.Id);
		Settle();
		mailMgr.Ins.ask_mail_receiveReward(gift.Id);
		Settle();
		Assert.Equal(45, Server(() => p.Diamond));
		Assert.Equal(45, dotaClient.Ins.theMe.diamond);
	}

	[Fact]
	public void Buying_in_the_mall_pays_in_its_resource_and_puts_the_goods_in_the_bag()
	{
		GameServer.Player p = Me(100);
		ShopSys.Ins.ask_reflash_shop((int)MallType_.SmallMall);   // the grocery's refresh: 10 diamonds
		Settle();
		SGoodsMallInfo_ grocery;
		goodsDB.Ins.GetGoodsMall((int)MallType_.SmallMall, out grocery);
		localGoods potion = grocery.selGoods.Find(g => g.content_id == 1002);
		Assert.Equal(0, potion.HasBuyNum);
		Assert.Equal(90, dotaClient.Ins.theMe.diamond);

		int had = itemPackMgr.Ins.get_item_count_by_id(1002);
		ShopSys.Ins.ask_buy_goods_new((int)MallType_.SmallMall, potion.id);
		Settle();
		Assert.Equal(1000 - potion.neet_qtt, dotaClient.Ins.theMe.coin);
		Assert.Equal(1000 - potion.neet_qtt, Server(() => p.Coin));
		Assert.Equal(had + 1, itemPackMgr.Ins.get_item_count_by_id(1002));
		goodsDB.Ins.GetGoodsMall((int)MallType_.SmallMall, out grocery);
		Assert.Equal(1, grocery.selGoods.Find(g => g.id == potion.id).HasBuyNum);
	}

	[Fact]
	public void A_name_change_is_free_once_then_paid_in_diamonds()
	{
		GameServer.Player p = Me(100);
		ShopSys.Ins.ask_changeName("Neo");
		Settle();
		Assert.Equal("Neo", dotaClient.Ins.theMe.nickName);
		Assert.Equal(1, ShopSys.Ins.gmz_times);
		Assert.Equal(100, dotaClient.Ins.theMe.diamond);
		ShopSys.Ins.ask_changeName("Trin");
		Settle();
		Assert.Equal("Trin", Server(() => p.Name));
		Assert.Equal(85, dotaClient.Ins.theMe.diamond);   // battlefieldSuperAtk: 10 + 5 x 1
		Assert.Equal(2, ShopSys.Ins.gmz_times);
	}

	[Fact]
	public void A_paid_name_change_from_the_profiles_rename_window_is_sent_at_its_price()
	{
		GameServer.Player p = Me(100);
		ShopSys.Ins.ask_changeName("Neo");
		Settle();
		MainScreen();
		UIAvatarInfo profile = OnScreen<PopInformationWindow>("PopInformationWindow").AvatarInfo;
		profile.ChangeNameText.text = "Trin";
		profile.SendMessage("ChongeNameEvent");
		Settle();
		// 15 diamonds (battlefieldSuperAtk: 10 + 5 x 1) are enough, though fewer than 1000
		Assert.Equal("Trin", Server(() => p.Name));
		Assert.Equal(85, Server(() => p.Diamond));
	}
}
