// The hero screen's and the hero list's jobs as a user does them: the player program run with typed commands
// against the game server stand-in: a hero's star raised for its souls (troop/starUp), the hero sent to fight and
// to rest from its own screen (troop/setTeam), a hero made from its souls (troop/activate).
using System;
using Xunit;

public class HeroTeamTests : IClassFixture<StartTests.Server>
{
	readonly StartTests.Server server;
	public HeroTeamTests(StartTests.Server s) { server = s; }

	const string Index = "\"UI Root (2D)/UI_Panle_Index/";
	const string Card = Index + "ActiveButtonControlObjList6/UpGrid/HeroInfo_prab(Clone)#2";
	const string Screen = Index + "ActiveButtonControlObjList7/";

	// A fighter of level 10 with a hero (the wizard's role, real id 2) set as the test wants it, signed in on the
	// main screen, the hero list opened.
	string Enter(out GameServer.Player me, out GameServer.Hero hero, Action<GameServer.Hero> set)
	{
		string mail = "h" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		GameServer.Hero h = new GameServer.Hero { RealId = 2, RoleId = 2 };
		set(h);
		hero = h;
		me = TestKit.Registered(server.Host, mail, "secret1", p => { p.Name = "Lead"; p.Role = 1; p.Level = 10; p.Skills = GameServer.State.StartSkills[1]; p.Heroes.Add(h); });
		return Login(mail);
	}

	static string Login(string mail)
	{
		return "frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n" +
			"click " + Index + "ActiveButtonList6\"\nframes 30\n";
	}

	T Server<T>(Func<T> f) { return server.Host.State.Locked(f); }

	// The hero's screen from its card: the star button's window raises its star for its souls (star 1 to 2: 20 of
	// its 25); then its fight button leads back to the list's team window, whose first place takes it, and its
	// rest button, on its screen again, takes it out of the team.
	[Fact]
	public void A_heros_star_goes_up_and_it_fights_and_rests_from_its_screen()
	{
		GameServer.Player me;
		GameServer.Hero h;
		string o = TestKit.Play(server.Assets, Enter(out me, out h, x => x.Soul = 25) +
			"click " + Card + "/ShowHeroInfo\"\nframes 30\n" +
			"click " + Screen + "UpStar\"\nframes 10\nclick \"UI Root (2D)/Panel_UpStar/UpStarButton\"\nframes 60\n" +
			"dump " + Screen + "obj_HeroPlanLeft\"\n" +
			"click " + Screen + "ConbatButton\"\nframes 30\n" +
			"click " + Index + "ActiveButtonControlObjList6/CombatBabyMag/CombatbabysGrid/CombatbabyPrefeb(Clone)/BT_Exchange1\"\nframes 30\n" +
			"quit\n", 120000);
		Assert.Contains("obj_HeroPlanLeft/SoulNum label \"5/40\"", o);
		Assert.Contains("obj_HeroPlanLeft/Stars1 sprite UI_JM_Index_IMG_YellowStar", o);
		Assert.Equal(new[] { 2, 5 }, Server(() => new[] { h.Star, h.Soul }));
		Assert.Equal(new[] { 0, 2, -1, -1, -1, 0 }, Server(() => me.Teams[1]));
		o = TestKit.Play(server.Assets, Login(Server(() => server.Host.State.AccountById(me.AccountId.ToString()).Email)) +
			"click " + Card + "/ShowHeroInfo\"\nframes 30\nclick " + Screen + "SleepButton\"\nframes 30\n" +
			"dump " + Index + "ActiveButtonControlObjList7\"\n", 120000);
		Assert.Equal(new[] { 0, -1, -1, -1, -1, 0 }, Server(() => me.Teams[1]));
		// the screen then offers the fight button
		Assert.Contains("ActiveButtonControlObjList7/ConbatButton\n", o);
		Assert.DoesNotContain("ActiveButtonControlObjList7/SleepButton\n", o);
	}

	// Too few souls for the next star (10 of 20): the window refuses, and nothing goes to the server.
	[Fact]
	public void A_star_is_refused_short_of_souls()
	{
		GameServer.Player me;
		GameServer.Hero h;
		string o = TestKit.Play(server.Assets, Enter(out me, out h, x => x.Soul = 10) +
			"click " + Card + "/ShowHeroInfo\"\nframes 30\n" +
			"click " + Screen + "UpStar\"\nframes 10\nclick \"UI Root (2D)/Panel_UpStar/UpStarButton\"\nframes 10\n" +
			"dump \"UI_Notice (2D)(Clone)/MsgPrefabPoint\"\n", 120000);
		Assert.Contains("NoticeMsg label \"Not enough souls for the next star.\"", o);
		Assert.Equal(new[] { 1, 10 }, Server(() => new[] { h.Star, h.Soul }));
	}

	// A hero held as its souls alone shows on the list with its call button (greyed and after the player's card while
	// too few); with fewer souls than its star asks (10 at star 1) the list refuses.
	[Fact]
	public void A_hero_is_made_from_its_souls_on_the_hero_list()
	{
		const string Call = Index + "ActiveButtonControlObjList6/UpGrid/HeroInfo_prab(Clone)";
		GameServer.Player me;
		GameServer.Hero h;
		string o = TestKit.Play(server.Assets, Enter(out me, out h, x => { x.Soul = 8; x.Inactive = true; }) +
			"click " + Call + "#2/CallButton\"\nframes 30\ndump \"UI_Notice (2D)(Clone)/MsgPrefabPoint\"\n", 120000);
		Assert.Contains("NoticeMsg label \"Not enough souls to call this hero.\"", o);
		Assert.Equal(8, Server(() => h.Soul));
	}

	// Map 3's drops hold 10 of the frost mage's souls (item 6001): swept, they show in its log and put the hero on the
	// list as its souls; its call button makes it (troop/activate) and opens the summon's show of it.
	[Fact]
	public void A_hero_is_made_from_the_souls_a_stage_drops()
	{
		const string Du = Index + "ActiveButtonControlObjList1/";
		string mail = "s" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		GameServer.Player me = TestKit.Registered(server.Host, mail, "secret1", p => { p.Name = "Lead"; p.Role = 2; p.Level = 10; p.Sta = 120; p.Diamond = 50;
			p.Skills = GameServer.State.StartSkills[2]; p.Maps.Stars[1] = 3; p.Maps.Stars[3] = 3; });
		string o = TestKit.Play(server.Assets, Login(mail).Replace("ActiveButtonList6", "ActiveButtonList1") +
			"click " + Du + "BigDuButtonFather/prab_BigDuButton(Clone)#2\"\nframes 10\nclick " + Du + "obj_SmallDuRoot0/SmallDuPrefabNormal0/CS_UIDuButton\"\nframes 10\n" +
			"click " + Du + "NormalDuInfo/obj_Harvest\"\nframes 20\nclick " + Du + "UIDuHarvestMagCS/Tiaozhancishu0\"\nframes 400\n" +
			"dump " + Du + "UIDuHarvestMagCS/rizhiUIGrid\"\nclick " + Index + "ActiveButtonList6\"\nframes 30\n" +
			"click " + Index + "ActiveButtonControlObjList6/UpGrid/HeroInfo_prab(Clone)/CallButton\"\nframes 60\ndump \"UI Root (2D)/UI_Panle_Index\"\n", 120000);
		Assert.Contains("ItemPrefeb(Clone)/EqupItem sprite res_soul", o);
		Assert.Contains("ItemPrefeb(Clone)/Count label \"10\"", o);
		Assert.Equal(new[] { 101, 0, 0 }, Server(() => { GameServer.Hero h = me.Heroes.Find(x => x.RealId == 101); return new[] { h.RoleId, h.Inactive ? 1 : 0, h.Soul }; }));
		Assert.Contains("SummonPrefab(Clone)/Panel_SummonHeroAnimation", o);
	}

	// A resting hero broken down on the hero screen (hero/dismember) is held as its souls again, none: back on the
	// list, built again, its card offers its call button, no longer its fight button.
	[Fact]
	public void A_hero_broken_down_leaves_the_made_heroes()
	{
		GameServer.Player me;
		GameServer.Hero h;
		string o = TestKit.Play(server.Assets, Enter(out me, out h, x => { }) +
			"click " + Index + "ActiveButtonControlObjList6/UpGrid/HeroInfo_prab(Clone)/ShowHeroInfo\"\nframes 30\n" +
			"click " + Screen + "BabyGrid/babyitem1\"\nclick " + Screen + "DecomposeBt\"\nclick \"UI Root (2D)/Panel_HeroDecompose/DecomposeButton\"\nframes 60\n" +
			"click \"UI_Notice (2D)(Clone)/DecomposeCloseButton\"\nframes 60\n" +
			"click " + Index + "ActiveButtonList2\"\nframes 30\ndump " + Index + "ActiveButtonControlObjList6/UpGrid\"\n", 120000);
		Assert.Equal(new[] { 1, 0, 10 }, Server(() => new[] { h.Inactive ? 1 : 0, h.Soul, me.Soul }));
		Assert.Contains("HeroInfo_prab(Clone)/CallButton\n", o.Substring(o.LastIndexOf("> dump")));
		Assert.DoesNotContain("HeroInfo_prab(Clone)/CombatButton\n", o.Substring(o.LastIndexOf("> dump")));
	}

	// A resting hero in the team window's first helper place (config 11: open from level 10; the second, from 20,
	// stays locked) is kept by the server (troop/setPartner) and comes back at login, where its card's rest button
	// takes it out again.
	[Fact]
	public void A_hero_helps_the_team_from_the_hero_list()
	{
		const string Place = Index + "ActiveButtonControlObjList6/CombatBabyMag/FriendBabysGrid/FriendBabyPrefeb(Clone)";
		GameServer.Player me;
		GameServer.Hero h;
		string o = TestKit.Play(server.Assets, Enter(out me, out h, x => { }) + "click " + Card + "/CombatButton\"\nframes 10\n" +
			"click " + Place + "#2/BT_Exchange1\"\nframes 30\nclick " + Place + "/BT_Exchange1\"\nframes 30\n" +
			"dump " + Index + "ActiveButtonControlObjList6/UpGrid\"\n", 120000);
		Assert.Equal(new[] { 2, 0 }, Server(() => me.Partners));
		Assert.Contains("HeroInfo_prab(Clone)/JoinFlag/Label label \"伙 伴\"", o);
		TestKit.Play(server.Assets, Login(Server(() => server.Host.State.AccountById(me.AccountId.ToString()).Email)) +
			"click " + Card + "/SleepButton\"\nframes 30\n", 120000);
		Assert.Equal(new[] { 0, 0 }, Server(() => me.Partners));
	}
}
