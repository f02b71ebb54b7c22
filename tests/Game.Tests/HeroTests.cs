// The player's and the heroes' panels: the player's skills raised a level or a quality (the skill panel's
// do_skill_reinforce_click / do_skill_upgrade_click), the team changed (babyPackMgr.ask_baby_fight), a hero
// broken down (ask_baby_immo), the player's own stage raised (UpGradeMag for the player), through the
// client's requests against the game server stand-in in-process; and the rules they rest on.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HeroTests : IDisposable
{
	const int Sid = 10001;
	readonly GameServer.GameHost host;
	readonly GameServer.Player me;
	readonly stateCenter states;

	public HeroTests()
	{
		UnityHost.Reset();
		UnityHost.Quiet = true;
		host = TestKit.StartHost();
		gameModule.gameUrl = host.BaseUrl + "game/" + Sid + "/index.php/Request/unpack/";
		packMgr.Ins.clear();
		if (helpFunction.dic_sysc_handle.Count == 0) helpFunction.init_sysc_net_handle();
		states = dotaClient.Ins.mainState;
		TestKit.MainScreen();
		foreach (KeyValuePair<string, string> t in Texts)
			if (!Multiplex_Language_Control.Ins.Cells.ContainsKey(t.Key)) Multiplex_Language_Control.Ins.InitMultiLanguage(t.Key, t.Value);
		Player.Program.SceneData();
		GameObject.Find("UI Root (2D)").GetComponent<SoundMag>();

		// The config DB the server serves, read by the client's own loaders.
		dotaClient.Ins.theDB = new DbAccess("URI=file:" + host.Db.DbPath);
		dotaClient.Ins.client_load_all_cfg();

		// A fighter at level 3 with its four skills, signed in as the client holds it after login.
		me = TestKit.NewPlayer(host, Sid, n => { n.Name = "Me"; n.Role = 1; n.Level = 3; n.Coin = 1000; n.Diamond = 50; n.Skills = GameServer.State.StartSkills[1]; });
		heroBase hero = new heroBase();
		dotaClient.Ins.theMe = hero;
		hero.nickName = me.Name; hero.lvl = me.Level; hero.coin = me.Coin; hero.diamond = me.Diamond;
		hero.prop = helpFunction.createRole(1, 0, me.Level).prop;
		hero._init_skillList((System.Collections.IDictionary)MiniJSON.Json.Deserialize(
			"{\"1\":{\"id\":1101,\"level\":1,\"qlt\":1},\"2\":{\"id\":1102,\"level\":1,\"qlt\":1},\"3\":{\"id\":1103,\"level\":1,\"qlt\":1},\"4\":{\"id\":1104,\"level\":1,\"qlt\":1}}"));
	}

	static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
	{
		{ "SK1", "The skill cannot go higher now." }, { "SK2", "Not enough to pay for the skill." }, { "HE1", "This hero cannot be broken down." },
	};

	public void Dispose()
	{
		foreach (string k in Texts.Keys) Multiplex_Language_Control.Ins.Cells.Remove(k);
		packMgr.Ins.clear();
		babyPackMgr.Ins.list_baby_SB.Clear();
		teamMgr.Ins.re_login_game();
		dotaClient.Ins.theMe = null;
		dotaClient.Ins.mainState = states;
		host.Stop();
		UnityHost.Reset();
	}

	static void Settle() { UnityHost.Tick(); TestKit.Settle(); UnityHost.Tick(); }

	// The texts of the notices on screen.
	static IEnumerable<string> Notices()
	{
		foreach (NoticeMsg1 n in UnityEngine.Object.FindObjectsOfType(typeof(NoticeMsg1))) yield return n.NoticeMsg.text;
	}

	T Server<T>(Func<T> f) { return host.State.Locked(f); }

	// A skill of the player chosen on the skill panel (skill_ui_info) and one of its buttons clicked.
	static void Click<T>(int skillId) where T : MonoBehaviour
	{
		GameObject item = new GameObject("skillItem");
		item.AddComponent<skill_ui_info>().initInfo(skillId, 1, 1, 1);
		item.SendMessage("OnClick");
		new GameObject("button").AddComponent<T>().SendMessage("OnClick");
		Settle();
	}

	[Fact]
	public void Raising_a_skill_a_level_pays_its_coin()
	{
		Click<do_skill_reinforce_click>(1102);
		// level 1's merit 100 x the weight of a mustKill skill 1.5 x that of quality 1, 1
		Assert.Equal(2, dotaClient.Ins.theMe.getRoleSkill(1102).lvl);
		Assert.Equal(850, dotaClient.Ins.theMe.coin);
		Assert.Equal(new[] { 2, 850 }, Server(() => new[] { me.SkillLvl[1], me.Coin }));
	}

	[Fact]
	public void Raising_a_skill_a_quality_pays_its_row()
	{
		Server(() => me.SkillQlt[0] = 2);
		dotaClient.Ins.theMe.getRoleSkill(1101).initSkillLvlAndQuality(2, 1);
		Click<do_skill_upgrade_click>(1101);
		// quality 2's row: 1000 coin and 10 diamonds
		Assert.Equal(3, dotaClient.Ins.theMe.getRoleSkill(1101).quality);
		Assert.Equal(new[] { 0, 40 }, new[] { dotaClient.Ins.theMe.coin, dotaClient.Ins.theMe.diamond });
		Assert.Equal(new[] { 3, 0, 40 }, Server(() => new[] { me.SkillQlt[0], me.Coin, me.Diamond }));
	}

	// A skill goes no higher than the player's level, and is paid in full or not at all.
	[Fact]
	public void A_skill_is_refused_past_the_players_level_or_when_short()
	{
		Server(() => me.SkillLvl[0] = 3);
		Click<do_skill_reinforce_click>(1101);
		Assert.Contains("The skill cannot go higher now.", Notices());
		Server(() => me.Coin = 20);
		Click<do_skill_upgrade_click>(1102);          // 500 coin
		Assert.Contains("Not enough to pay for the skill.", Notices());
		Assert.Equal(new[] { 3, 1, 20 }, Server(() => new[] { me.SkillLvl[0], me.SkillQlt[1], me.Coin }));
	}

	// The stamina timer, once its 300 s have passed (the server's time since the last point, sent at login):
	// the frame's update gives the player one point.
	[Fact]
	public void Stamina_comes_back_when_its_time_has_passed()
	{
		heroBase hero = dotaClient.Ins.theMe;
		hero.sta = 10;
		hero.lastStaUpdateTime = hero.staUpdateTime;
		hero.update();
		Assert.Equal(11, hero.sta);
	}

	// A hero of the player (the wizard's role), synced to the client as the login sends its troops and
	// the teams (none set yet: the player alone).
	GameServer.Hero Hero(int realId, int star, int soul)
	{
		GameServer.Hero h = new GameServer.Hero { RealId = realId, RoleId = 2, Star = star, Soul = soul };
		Server(() => { me.Heroes.Add(h); return 0; });
		babyPackMgr.Ins.sysn_baby_SB(MiniJSON.Json.Deserialize("[" + GameServer.GameHost.TroopEntry(h).ToJsonString() + "]"));
		teamMgr.Ins.net_init_team_SB(MiniJSON.Json.Deserialize(GameServer.GameHost.TeamSync(me)["i"].ToJsonString()));
		return h;
	}

	// A hero sent to fight beside the player (the hero list's ChoosePos), kept by the server for the next login.
	[Fact]
	public void A_hero_joins_the_team_and_stays_there()
	{
		Hero(2, 1, 0);
		babyPackMgr.Ins.BabyObj = new GameObject("heroList");
		babyPackMgr.Ins.ask_baby_fight(babyPackMgr.Ins.get_baby_by_realid_SB(2), 1, 2);
		Settle();
		Assert.Equal(new[] { 0, 2, -1, -1, -1, 0 }, Server(() => me.Teams[1]));
		teamMgr.Ins.net_init_team_SB(MiniJSON.Json.Deserialize(Server(() => GameServer.GameHost.TeamSync(me))["i"].ToJsonString()));
		Assert.Equal(2, teamMgr.Ins.get_fight_babys()[1].prop.real_id);
	}

	// A team with a hero the player does not have is refused, and the server keeps the old one.
	[Fact]
	public void A_team_of_heroes_the_player_lacks_is_refused()
	{
		Hero(2, 1, 0);
		Server(() => { me.Heroes.Clear(); return 0; });
		babyPackMgr.Ins.ask_baby_fight(babyPackMgr.Ins.get_baby_by_realid_SB(2), 1, 2);
		Settle();
		Assert.Empty(Server(() => me.Teams));
	}

	// A resting hero broken down gives its souls and those of its stars, and is held as souls again, none.
	[Fact]
	public void Breaking_down_a_hero_gives_its_souls()
	{
		Hero(2, 2, 5);
		babyPackMgr.Ins.ask_baby_immo("2");
		Settle();
		Assert.Equal(5 + 2 * 10, dotaClient.Ins.theMe.fightSoul);
		Assert.Equal(new[] { 1, 0, 25 }, Server(() => new[] { me.Heroes[0].Inactive ? 1 : 0, me.Heroes[0].Soul, me.Soul }));
	}

	[Fact]
	public void A_hero_in_the_team_is_not_broken_down()
	{
		Hero(2, 1, 0);
		Server(() => { me.Teams[1] = new[] { 0, 2, 0 }; me.CurTeam = 1; return 0; });
		babyPackMgr.Ins.ask_baby_immo("2");
		Settle();
		Assert.Contains("This hero cannot be broken down.", Notices());
		Assert.Equal(1, Server(() => me.Heroes.Count));
	}

	// The player's own stage raised on its upgrade panel (UpGradeMag sends real id 0): its stage's coin
	// and ore go, and its info comes back with the new stage.
	[Fact]
	public void Upgrading_the_player_raises_its_stage()
	{
		Server(() => { me.Level = 5; me.QLevel = 1; me.Resources[5000] = 3; return 0; });
		dotaClient.Ins.theMe.lvl = 5;
		dotaClient.Ins.theMe.qualityLvl = 1;
		babyPackMgr.Ins.UpQuality_FunObj = new GameObject("upgrade");
		babyPackMgr.Ins.ask_baby_quality_up_SB(dotaClient.Ins.theMe);
		Settle();
		// stage 1 of quality 1: level 5, 1000 coin and the fighter's two iron ores
		Assert.Equal(2, dotaClient.Ins.theMe.qualityLvl);
		Assert.Equal(0, dotaClient.Ins.theMe.coin);
		Assert.Equal(new[] { 2, 0, 1 }, Server(() => new[] { me.QLevel, me.Coin, me.Resources[5000] }));
	}
}

// The team changed on the main screen's hero list and the player's exp cards used on its panel, as a user
// does it: the player program run with typed commands against the game server stand-in.
public class HeroListTests : IClassFixture<StartTests.Server>
{
	readonly StartTests.Server server;
	public HeroListTests(StartTests.Server s) { server = s; }

	const string Index = "\"UI Root (2D)/UI_Panle_Index/";
	const string Card = Index + "ActiveButtonControlObjList6/UpGrid/HeroInfo_prab(Clone)#2";

	// A fighter signed in on the main screen.
	string Enter(out GameServer.Player me, Action<GameServer.Player> set)
	{
		string mail = "t" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		me = TestKit.Registered(server.Host, mail, "secret1", p => { p.Name = "Lead"; p.Role = 1; p.Skills = GameServer.State.StartSkills[1]; set(p); });
		return "frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n";
	}

	// A card's fight button, then the team window's first open place (level 10: two), sends the hero to
	// fight; its rest button, once it fights, takes it back; the server keeps the team (troop/setTeam).
	[Fact]
	public void A_hero_joins_the_team_and_leaves_it_from_the_hero_list()
	{
		GameServer.Player me;
		string enter = Enter(out me, p => { p.Level = 10; p.Heroes.Add(new GameServer.Hero { RealId = 2, RoleId = 2 }); }) +
			"click " + Index + "ActiveButtonList6\"\nframes 30\n";
		string o = TestKit.Play(server.Assets, enter + "click " + Card + "/CombatButton\"\nframes 10\n" +
			"click " + Index + "ActiveButtonControlObjList6/CombatBabyMag/CombatbabysGrid/CombatbabyPrefeb(Clone)/BT_Exchange1\"\nframes 30\n" +
			"dump " + Index + "ActiveButtonControlObjList6/UpGrid\"\n", 120000);
		Assert.Equal(new[] { 0, 2, -1, -1, -1, 0 }, server.Host.State.Locked(() => me.Teams[1]));
		// its card redrawn with the rest button, as the player's
		Assert.Equal(2, o.Split("HeroInfo_prab(Clone)/SleepButton\n").Length - 1);
		TestKit.Play(server.Assets, enter + "click " + Card + "/SleepButton\"\nframes 30\n", 120000);
		Assert.Equal(new[] { 0, -1, -1, -1, -1, 0 }, server.Host.State.Locked(() => me.Teams[1]));
	}

	// The player's panel's train button lists the exp cards 1040-1044; the second used raises the player a
	// level: 180 of level 2's 200 exp and the card's 100, level 3 with 80.
	[Fact]
	public void An_exp_card_used_on_the_players_panel_raises_its_level()
	{
		GameServer.Player me;
		string o = TestKit.Play(server.Assets, Enter(out me, p => { p.Level = 2; p.Exp = 180; p.Items[1041] = 2; }) +
			"click " + Index + "ActiveButtonList4\"\nframes 20\nclick " + Index + "ActiveButtonList0\"\nframes 20\n" +
			"click " + Index + "ActiveButtonControlObjList0/obj_TrainBt\"\nframes 10\n" +
			"click " + Index + "ActiveButtonControlObjList0/myLvlUpMag/Obj_Train_root/Train_Item_prab(Clone)#2/ItemButton\"\nframes 30\n" +
			"dump \"UI_Notice (2D)(Clone)/MsgPrefabPoint\"\n", 120000);
		Assert.Contains("NoticeMsg label \"Exp card II x1\"", o);
		Assert.Equal(new[] { 3, 80, 1 }, server.Host.State.Locked(() => new[] { me.Level, me.Exp, me.Items[1041] }));
	}
}
