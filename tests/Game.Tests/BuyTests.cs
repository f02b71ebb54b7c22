// The summons, the bag's resources, the ore a star up lacks and a daily task finished at once: the player program
// (player/) run with typed commands against the game server stand-in, from the screens of the main screen.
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
		Assert.Contains("NoticeMsg label \"Done: Gold x500.\"", o);
		Assert.Equal(1490, Server(() => me.Coin));
		Assert.Contains(1, Server(() => me.DailyGot));
		o = TestKit.Play(server.Assets, Enter(out me, p => p.Coin = 5) + finish, 120000);
		Assert.Contains("NoticeMsg label \"Not enough coin to finish this task now.\"", o);
		Assert.Equal(5, Server(() => me.Coin));
	}

	// The bag's first cell holds the ores; its sell button, live by the ore's can_sale, and the count prompt sell the four
	// for their price (5 coin each).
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

	// The mall's grocery sells the exp card II (100 coin) and the speaker (5 diamonds): the exp card bought is used from the
	// player's panel's train list (player/useItem, level 2 from 100 exp), the speaker from the chat (broadcast/playerMsg).
	[Fact]
	public void The_exp_card_and_the_speaker_bought_in_the_mall_are_used()
	{
		const string mall = Index + "ActiveButtonControlObjList15/";
		const string chat = "\"UI Root (2D)/UI_Chat/";
		GameServer.Player me;
		string o = TestKit.Play(server.Assets, Enter(out me, p => { p.Level = 1; p.Coin = 1000; p.Diamond = 50; }) +
			"click " + Index + "ActiveButtonList15\"\nframes 20\n" +
			"click " + mall + "showitemroot/ShowItemprab2/ItemButton2\"\nclick " + mall + "BuyBt\"\nframes 30\n" +
			"click " + mall + "showitemroot/ShowItemprab3/ItemButton2\"\nclick " + mall + "BuyBt\"\nframes 30\n" +
			"click " + Index + "ActiveButtonList4\"\nframes 20\nclick " + Index + "ActiveButtonList0\"\nframes 20\n" +
			"click " + Index + "ActiveButtonControlObjList0/obj_TrainBt\"\nframes 10\n" +
			"click " + Index + "ActiveButtonControlObjList0/myLvlUpMag/Obj_Train_root/Train_Item_prab(Clone)#2/ItemButton\"\nframes 30\n" +
			"click " + chat + "BT_ChatRoom\"\nframes 60\nclick " + chat + "BT_Trumpet\"\ntype " + chat + "editInput\" Hello world\n" +
			"click " + chat + "SendMessageButton\"\nframes 120\ndump MainGameLogic/CurMsgLabel\n", 120000);
		Assert.Contains("Hello world", o);
		Assert.Equal(new[] { 2, 0, 900, 45, 0, 0 }, Server(() => new[] { me.Level, me.Exp, me.Coin, me.Diamond, me.Items.GetValueOrDefault(1041), me.Items.GetValueOrDefault(1092) }));
	}

	// The equipment screen's star up of the worn staff lacks two iron ores: the prompt buys them (2 diamonds each,
	// the config DB's price, which it shows), and the star up then takes them.
	[Fact]
	public void The_ore_a_star_up_lacks_is_bought_with_diamonds()
	{
		const string eq = Index + "ActiveButtonControlObjList20";
		GameServer.Player me;
		string o = TestKit.Play(server.Assets, Enter(out me, p => { p.Coin = 1000; p.Diamond = 50; }) +
			"click " + Index + "ActiveButtonList7\"\nframes 10\nclick " + Index + "ActiveButtonList20\"\nframes 10\n" +
			"click " + eq + "/Panel_Right/UIGrid/1/Icon/EquipmentIcon(Clone)\"\nframes 20\nclick " + eq + "/EquipmentChose/UIGrid/0/4BT_Equip\"\nframes 20\n" +
			"click " + eq + "/Panel_Right/UIGrid/1/Icon/EquipmentIcon(Clone)\"\nframes 20\nclick " + eq + "/Panel_Left/BT_UpStar\"\nframes 20\n" +
			"click " + eq + "/EquipmentUpStar/BT_UpStar\"\nframes 20\ndump \"UI_Notice (2D)(Clone)/PopMsgPicCountText\"\ndump \"UI_Notice (2D)(Clone)/PopMsgPicCostText\"\n" +
			"click \"UI_Notice (2D)(Clone)/MsgPicConfrimButton\"\nframes 200\nclick " + eq + "/EquipmentUpStar/BT_UpStar\"\nframes 20\n" +
			"dump " + eq + "/Panel_Right/UIGrid/1/Icon/EquipmentIcon(Clone)/IMG_Star0\"\n", 120000);
		Assert.Contains("PopMsgPicCountText label \"2\"", o);
		Assert.Contains("PopMsgPicCostText label \"4\"", o);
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
