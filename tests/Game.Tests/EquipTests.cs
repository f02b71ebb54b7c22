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
}
