// The friends, chat and union jobs as the client runs them against the game server stand-in
// (stubs/GameServer, in this process): the client's own ask_ methods and panels, the packs answered by
// Packs.Social.cs, the handlers and sync entries applied by packMgr, and the chat through speakSys.
using System;
using System.Threading;
using UnityEngine;
using Xunit;
using GPlayer = GameServer.Player;

public class SocialTests : IDisposable
{
	const int Sid = 10001;
	readonly GameServer.GameHost host;
	readonly stateCenter states = dotaClient.Ins.mainState;
	readonly int vipLevel = Vip_Msg.ins.VipLevel;
	readonly DbAccess db = dotaClient.Ins.theDB;

	public SocialTests()
	{
		host = TestKit.StartHost();
		UnityHost.Reset();
		UnityHost.Quiet = true;
		// the config DB as the client loads it once fetched (roles, the union rules and emblems ...)
		dotaClient.Ins.theDB = new DbAccess("URI=file:" + host.Db.DbPath);
		dotaClient.Ins.client_load_all_cfg();
		// the quality-up rules as loaded (another test may have put its own there)
		qualityUpRuleCfg.Ins.list_role.Clear();
		qualityUpRuleCfg.Ins.list_heraldry.Clear();
		qualityUpRuleCfg.Ins.loadConfig(dotaClient.Ins.theDB);
		// the VIP tiers (nothing in the client loads them yet): the friend places of tier 0
		if (VIP_pcfg.ins.Vip_Messages.Count == 0)
			VIP_pcfg.ins.AddMeesage(new VipMessage { Vip_Level = 0, friend_amount = 20 });
		Vip_Msg.ins.VipLevel = 0;
		// as the server list and login left them
		gameModule.gameUrl = host.BaseUrl + "game/" + Sid + "/index.php/Request/unpack/";
		serverListMgr.Ins.dic_servers[Sid] = new serverInfo { id = Sid, name = "S1" };
		serverListMgr.Ins.curServerID = Sid;
		configVerifyMgr.pomelo = host.Host;
		configVerifyMgr.pomeloPort = host.ChatPort;
		// the client on its main screen
		TestKit.MainScreen();
		// the prefabs and arrays of the scene
		Player.Program.SceneData();
	}

	public void Dispose()
	{
		Logout();
		dotaClient.Ins.theMe = null;
		dotaClient.Ins.mainState = states;
		dotaClient.Ins.theDB.CloseSqlConnection();
		dotaClient.Ins.theDB = db;
		Vip_Msg.ins.VipLevel = vipLevel;
		UnityHost.Reset();
		host.Stop();
	}

	// A player with a role on the server, made as sign-up, login and role creation leave it.
	GPlayer NewPlayer(string name, int level = 20, int diamond = 500)
	{
		return TestKit.NewPlayer(host, Sid, p =>
		{
			p.Name = name;
			p.Role = 1;
			p.Level = level;
			p.Diamond = diamond;
			p.Skills = GameServer.State.StartSkills[1];
		}, false);
	}

	// What login and init set on the client for this player.
	void Login(GPlayer p)
	{
		Logout();
		dotaClient.Ins.AccInfo.token = host.State.Locked(() => host.State.AccountById(p.AccountId.ToString()).Token);
		dotaClient.Ins.AccInfo.player_id = p.PlayerId.ToString();
		heroBase me = new heroBase();
		me.world_id = p.WorldId;
		me.nickName = p.Name;
		me.lvl = p.Level;
		me.diamond = p.Diamond;
		me.status = 1;
		me.prop = new roleBaseData();
		me.prop.real_id = p.Role;
		dotaClient.Ins.theMe = me;
	}

	// What re_login_game clears when another player logs in on this client (and the invitations sent
	// and the chat gate's last ask, so that the next login starts afresh).
	static void Logout()
	{
		packMgr.Ins.clear();
		friendMgr.Ins.re_login_game();
		friendMgr.Ins.list_add_ask.Clear();
		unionSys.Ins.re_login_game();
		speakSys.Ins.re_login_game();
		speakSys.Ins.last_ask_gate_time = 0;
		ChatControl.Ins.re_login_game();
	}

	// Frames as dotaClient.Update runs them (requests and packs), until done or 10 s.
	static void Run(Func<bool> done)
	{
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!done() && DateTime.Now < end)
		{
			UnityHost.Tick();
			WebRequestManager.GetInstance().Update();
			packMgr.Ins.Update();
			Thread.Sleep(5);
		}
		Assert.True(done());
	}

	// The main screen's panel, as the other panels reach it (UIIndexPanelLogic.Ins, set in its Awake;
	// its own Start, the whole main screen, is not run), and the sounds its root holds.
	static UIIndexPanelLogic Index()
	{
		GameObject.Find("UI Root (2D)").AddComponent<SoundMag>();
		UIIndexPanelLogic index = GameObject.Find("UI Root (2D)/UI_Panle_Index").AddComponent<UIIndexPanelLogic>();
		index.enabled = false;
		return index;
	}

	// A panel of the main screen as the scene holds it, its script started.
	static T Panel<T>(string path) where T : Component
	{
		T t = GameObject.Find("UI Root (2D)/" + path).GetComponent<T>();
		UnityHost.Tick();
		return t;
	}

	[Fact]
	public void A_friend_invite_typed_in_the_panel_and_accepted_on_the_other_login_makes_both_friends()
	{
		GPlayer ann = NewPlayer("Ann"), bob = NewPlayer("Bob", 33);

		Login(ann);
		Index();
		UIFriendMag panel = Panel<UIFriendMag>("UI_Friend");
		panel.NoticeInputCallback(true, bob.WorldId.ToString());
		Run(() => friendMgr.Ins.list_add_ask.Contains(bob.WorldId));
		Assert.Equal(2, friendMgr.Ins.is_ask_add_friend(bob.WorldId));

		Login(bob);
		panel.OpenUI();
		Run(() => friendMgr.Ins.is_init);
		worldPlayer asker = friendMgr.Ins.getWorldPlayer(ann.WorldId);
		Assert.Equal("Ann", asker.player.nickName);
		friendMgr.Ins.ask_receiveInvitation(ann.WorldId, 1);
		Run(() => friendMgr.Ins.is_friend(ann.WorldId));
		Assert.Empty(friendMgr.Ins.dic_request_friend);

		// Ann's panel: opening it fetches the list, the friends tab shows it
		Login(ann);
		panel.OpenUI();
		Run(() => friendMgr.Ins.is_init);
		panel.CallFunc(4);
		UnityHost.Tick();
		Assert.Equal("好友：1 / 20", panel.FriendCount.text);
		friend f = friendMgr.Ins.getFriend(bob.WorldId);
		Assert.Equal("Bob", f.player.nickName);
		Assert.Equal(33, f.player.lvl);
	}

	// A click as NGUI passes it to the object under the touch.
	static void Click(GameObject button)
	{
		button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	[Fact]
	public void A_union_created_from_the_main_screen_costs_its_diamonds_and_makes_the_player_its_leader()
	{
		GPlayer ann = NewPlayer("Ann", 20, 500);
		Login(ann);
		Index();
		Panel<PopInformationWindow>("PopInformationWindow");
		Panel<NewNoticeMsg>("NewNotice");

		UIIndexPanelLogic.Ins.CB_OpenUnion();
		Run(() => unionSys.Ins.is_init);
		lgUnionMsg join = PopInformationWindow.ins.UnionJoinMsg.GetComponent<lgUnionMsg>();
		UnityHost.Tick();
		Click(join.CreateUnionButton);
		join.UnionName.text = "Bears";
		Click(join.ConfirmCreateButton);
		Click(NewNoticeMsg.Ins.Notice8ConfirmButton);
		Run(() => unionSys.Ins.theUinion.is_join);

		Assert.Equal(400, host.State.Locked(() => ann.Diamond));
		Assert.Equal("Bears", unionSys.Ins.theUinion.union.name);
		unionMember leader = Assert.Single(unionSys.Ins.theUinion.list_member);
		Assert.Equal(ann.WorldId, leader.world_id);
		Assert.Equal(3, leader.member_job);
	}

	// A union made by another player through the client, as its creation sends it.
	void UnionOf(GPlayer leader, string name, int minLv)
	{
		Login(leader);
		unionBase u = new unionBase();
		u.name = name;
		u.icon_id = 1;
		u.condition.condition = 1;
		u.condition.param = minLv;
		u.declaration = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("We hunt at night"));
		unionSys.Ins.ask_create_union(u);
		Run(() => unionSys.Ins.theUinion.is_join);
	}

	[Fact]
	public void The_union_panel_lists_the_unions_to_join_and_its_join_button_makes_the_player_a_member()
	{
		GPlayer bob = NewPlayer("Bob"), ann = NewPlayer("Ann", 12);
		UnionOf(bob, "Wolves", 10);

		Login(ann);
		Index();
		Panel<PopInformationWindow>("PopInformationWindow");
		UIIndexPanelLogic.Ins.CB_OpenUnion();
		Run(() => unionSys.Ins.is_init);
		UnityHost.Tick();
		lgUnionMsg join = PopInformationWindow.ins.UnionJoinMsg.GetComponent<lgUnionMsg>();
		Assert.True(join.JoinUnionPanel.activeSelf);
		lgunionItem row = join.UnionItemsGrid.transform.GetChild(0).GetComponent<lgunionItem>();
		Assert.Equal("Wolves", row.UnionName.text);
		Assert.Equal("（1/50）", row.UnionMemberNum.text);
		Assert.False(join.UnionItemsGrid.transform.GetChild(1).gameObject.activeSelf);

		Click(row.JoinButton);
		Run(() => unionSys.Ins.theUinion.is_join);
		Assert.Equal("Wolves", unionSys.Ins.theUinion.union.name);
		Assert.Equal(2, unionSys.Ins.theUinion.list_member.Count);
		Assert.Equal(2, host.State.Locked(() => host.State.Unions[ann.UnionId].Members.Count));
	}

	[Fact]
	public void A_union_chat_message_sent_from_the_chat_panel_shows_in_its_union_channel()
	{
		GPlayer ann = NewPlayer("Ann");
		UnionOf(ann, "Owls", 10);
		UIChatMag chat = OpenChat();
		Run(() => speakSys.Ins.union_state == 2);
		Click(chat.UnionTip);
		Say(chat, "Meet at the gate");
		Run(() => ChatControl.Ins.UnionMessageList.Count == 1);

		Assert.Empty(ChatControl.Ins.PublicMessageList);
		lgChatListItem row = chat.MsgGrid.transform.GetChild(0).GetComponent<lgChatListItem>();
		Assert.Equal("Ann", row.Name.text);
		Assert.Equal("Meet at the gate", row.Content.text);
	}

	[Fact]
	public void Leaving_from_the_union_panel_closes_a_union_left_empty()
	{
		GPlayer ann = NewPlayer("Ann");
		UnionOf(ann, "Foxes", 10);
		int id = unionSys.Ins.theUinion.union.ID;
		Index();
		Panel<PopInformationWindow>("PopInformationWindow");
		Panel<NewNoticeMsg>("NewNotice");
		UIIndexPanelLogic.Ins.CB_OpenUnion();
		lgHaveUnionMsg mine = PopInformationWindow.ins.HaveUnionMsg.GetComponent<lgHaveUnionMsg>();
		UnityHost.Tick();

		Click(mine.QuitUnionButton);
		Click(NewNoticeMsg.Ins.Notice8ConfirmButton);
		Run(() => !unionSys.Ins.theUinion.is_join);

		Assert.False(unionSys.Ins.is_init);
		Assert.Equal(0, host.State.Locked(() => ann.UnionId));
		Assert.False(host.State.Locked(() => host.State.Unions.ContainsKey(id)));
	}

	[Fact]
	public void Deleting_a_friend_updates_the_panel_count_and_parts_both_players()
	{
		GPlayer ann = NewPlayer("Ann"), bob = NewPlayer("Bob");
		host.State.Locked(() => { ann.Friends.Add(bob.PlayerId); bob.Friends.Add(ann.PlayerId); return 0; });
		Login(ann);
		Index();
		UIFriendMag panel = Panel<UIFriendMag>("UI_Friend");
		panel.OpenUI();
		Run(() => friendMgr.Ins.is_friend(bob.WorldId));

		friendMgr.Ins.ask_deleteFirend(bob.WorldId);
		Run(() => !friendMgr.Ins.is_friend(bob.WorldId));
		Assert.Equal("好友：0 / 20", panel.FriendCount.text);

		Login(bob);
		friendMgr.Ins.ask_friend_list();
		Run(() => friendMgr.Ins.is_init);
		Assert.Empty(friendMgr.Ins.dic_friends);
	}

	[Fact]
	public void Buying_a_friend_place_from_the_panel_spends_its_price_and_raises_the_count()
	{
		GPlayer ann = NewPlayer("Ann", 20, 100);
		Login(ann);
		Index();
		UIFriendMag panel = Panel<UIFriendMag>("UI_Friend");
		panel.OpenUI();
		Run(() => friendMgr.Ins.is_init);

		panel.CallFunc(6);              // the price dialog ...
		panel.NoticeCallback(true);     // ... confirmed
		Run(() => friendMgr.Ins.thisExtendTimes == 1);

		Assert.Equal(85, host.State.Locked(() => ann.Diamond));   // 10 + 5 x 1
		Assert.Equal("好友：0 / 21", panel.FriendCount.text);
		Assert.Equal(20, friendMgr.Ins.getExtendFriendCost());    // the next one
	}

	// The chat panel opened from the main screen, connected to the chat server.
	UIChatMag OpenChat()
	{
		Index();
		Panel<UIMOMOMag>("UI_MOMO");
		UIChatMag chat = Panel<UIChatMag>("UI_Chat");
		Click(chat.BT_ChatRoom);
		Run(() => speakSys.Ins.world_state == 2);
		return chat;
	}

	void Say(UIChatMag chat, string text)
	{
		Run(() => chat.SendMessageButton.GetComponent<BoxCollider>().enabled);
		chat.editInput.text = text;
		Click(chat.SendMessageButton);
	}

	[Fact]
	public void World_chat_from_the_chat_panel_is_free_while_free_messages_last_then_costs_diamonds()
	{
		GPlayer ann = NewPlayer("Ann", 20, 12);
		host.State.Locked(() => ann.SpeakFree = 1);
		Login(ann);
		UIChatMag chat = OpenChat();

		Say(chat, "Hello all");
		Run(() => ChatControl.Ins.PublicMessageList.Count == 1 && TestKit.Idle());
		Assert.Equal(12, host.State.Locked(() => ann.Diamond));
		Assert.Equal(0, dailyLog.Ins.today_speak_times);

		Say(chat, "Anyone for the gate?");
		Run(() => ChatControl.Ins.PublicMessageList.Count == 2 && TestKit.Idle());
		Assert.Equal(7, host.State.Locked(() => ann.Diamond));
		Assert.Equal(7, dotaClient.Ins.theMe.diamond);
		lgChatListItem newest = chat.MsgGrid.transform.GetChild(0).GetComponent<lgChatListItem>();
		Assert.Equal("Anyone for the gate?", newest.Content.text);
	}

	// The server's refusals reach the handlers' error branches and change nothing on either side.
	[Fact]
	public void Refused_requests_leave_friends_unions_and_diamonds_as_they_were()
	{
		GPlayer bob = NewPlayer("Bob"), ann = NewPlayer("Ann", 12, 50);
		UnionOf(bob, "Elders", 30);

		Login(ann);
		friendMgr.Ins.ask_inviteFriend(999999);   // nobody has that id
		unionSys.Ins.ask_join_union(host.State.Locked(() => bob.UnionId));   // level 12, the union asks 30
		unionBase mine = new unionBase();
		mine.name = "Poor";
		mine.declaration = "";
		unionSys.Ins.ask_create_union(mine);   // 50 diamonds, a union costs 100
		Run(() => TestKit.Idle());

		Assert.Empty(friendMgr.Ins.list_add_ask);
		Assert.False(unionSys.Ins.theUinion.is_join);
		Assert.Equal(50, host.State.Locked(() => ann.Diamond));
		Assert.Equal(0, host.State.Locked(() => ann.UnionId));
		Assert.Single(host.State.Locked(() => host.State.Unions));
	}
}
