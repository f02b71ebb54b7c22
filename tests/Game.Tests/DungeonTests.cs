// The dungeon as a user plays it: the player program (player/) run with typed commands against the game
// server stand-in, from the main screen to the dungeon screen, map 1 and its fight to the result window and
// back to the main screen.
using System;
using Xunit;

public class DungeonTests : IClassFixture<StartTests.Server>
{
	readonly StartTests.Server server;
	public DungeonTests(StartTests.Server s) { server = s; }

	// Runs the player, a fresh install, with the commands typed in; returns what it printed.
	string Play(string commands) { return TestKit.Play(server.Assets, commands, 180000); }

	[Fact]
	public void Map_1_is_started_from_the_dungeon_screen_and_won()
	{
		string mail = "d" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		TestKit.Registered(server.Host, mail, "secret1", p =>
		{
			p.Name = "Dunmer";
			p.Role = 2;
			p.Sta = 120;
			p.Skills = GameServer.State.StartSkills[2];
		});
		const string du = "\"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1";
		string o = Play("frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList1\"\nframes 10\n" +
			"click " + du + "/obj_SmallDuRoot0/SmallDuPrefabNormal0/CS_UIDuButton\"\nframes 10\n" +
			"dump " + du + "/NormalDuInfo/NameLabel\"\n" +
			"click " + du + "/NormalDuInfo/obj_Challenge\"\nframes 3000\n" +
			"dump roleInfoGui/Panel_GameResult/sec_jingbiTiaoFath\nclick roleInfoGui/Panel_GameResult\nframes 300\n" +
			"dump " + du + "/obj_SmallDuRoot0/SmallDuPrefabNormal0/Name\"\n");
		// the stage panel shows map 1 of area 1; its start loads the battle scene
		Assert.Contains("NormalDuInfo/NameLabel label \"Border(Village gate)\"", o);
		Assert.Contains("changeState:fightState", o);
		Assert.Contains("startBattleScene()", o);
		// the fight was won: the client moved its progress on, and the server counted the map's exp
		Assert.Contains("通关过副本开下一个副本", o);
		GameServer.Player me = server.Host.State.Locked(() => server.Host.State.PlayerOf(server.Host.State.AccountByEmail(mail), GameServer.GameHost.ServerIds[1]));
		Assert.Equal(60, me.Exp);
		// the result window shows the exp won; a click on it leads back to the main scene's dungeon screen
		Assert.Contains("prebResItem(Clone)/Label_Num label \"60\"", o);
		Assert.Contains("changeState:mainScene", o.Substring(o.IndexOf("click roleInfoGui/Panel_GameResult")));
		Assert.Contains("SmallDuPrefabNormal0/Name label \"1\"", o.Substring(o.IndexOf("click roleInfoGui/Panel_GameResult")));
	}

	// The dungeon screen's third mode button leads nowhere yet: it says so.
	[Fact]
	public void The_dungeon_screens_closed_mode_says_it_is_not_open()
	{
		string mail = "d" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		TestKit.Registered(server.Host, mail, "secret1", p =>
		{
			p.Name = "Dunmer";
			p.Role = 2;
			p.Skills = GameServer.State.StartSkills[2];
		});
		string o = Play("frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList1\"\nframes 10\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/obj_DuType2\"\nframes 5\n" +
			"dump \"UI_Notice (2D)(Clone)\"\n");
		Assert.Contains("label \"This feature is not open yet. Stay tuned!\"", o);
	}
}
