// The friends, chat and union jobs as the client runs them against the game server stand-in
// (stubs/GameServer, in this process): the client's own ask_ methods and panels, the packs answered by
// Packs.Social.cs, the handlers and sync entries applied by packMgr, and the chat through speakSys; and the
// player program (player/) run with typed commands from the main screen to the three.
using System;
using System.Threading;
using UnityEngine;
using Xunit;
using GPlayer = GameServer.Player;

public class SocialTests : IDisposable, IClassFixture<StartTests.Server>
{
	const int Sid = 10001;
	readonly GameServer.GameHost host;
	readonly StartTests.Server server;
	readonly stateCenter states = dotaClient.Ins.mainState;
	readonly int vipLevel = Vip_Msg.ins.VipLevel;
	readonly DbAccess db = dotaClient.Ins.theDB;

	public SocialTests(StartTests.Server s)
	{
		server = s;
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
		// a player of VIP tier 0 (its friend places, from the config DB's vip table)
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
		Assert.EndsWith("：1 / 20", panel.FriendCount.text);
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

		Assert.Equal(450, host.State.Locked(() => ann.Diamond));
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
		Assert.EndsWith("：0 / 20", panel.FriendCount.text);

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
		Assert.EndsWith("：0 / 21", panel.FriendCount.text);
		Assert.Equal(20, friendMgr.Ins.getExtendFriendCost());    // the next one
	}

	// The union window of a player in a union, opened from the main screen.
	static lgHaveUnionMsg MyUnionWindow()
	{
		Index();
		Panel<PopInformationWindow>("PopInformationWindow");
		UIIndexPanelLogic.Ins.CB_OpenUnion();
		lgHaveUnionMsg mine = PopInformationWindow.ins.HaveUnionMsg.GetComponent<lgHaveUnionMsg>();
		UnityHost.Tick();
		Click(mine.UnionManage);
		return mine;
	}

	[Fact]
	public void A_notice_changed_in_the_union_window_is_the_one_its_members_get()
	{
		GPlayer ann = NewPlayer("Ann"), bob = NewPlayer("Bob");
		UnionOf(ann, "Larks", 10);
		int id = unionSys.Ins.theUinion.union.ID;
		host.State.Locked(() => { bob.UnionId = id; host.State.Unions[id].Members.Add(bob.PlayerId); return 0; });
		lgHaveUnionMsg mine = MyUnionWindow();

		Click(mine.ChangeWordButton);
		mine.WordLabel.text = "Gate at dusk";
		Click(mine.ConfirmChangeWordButton);
		Run(() => mine.UnionWord.text == "Gate at dusk");

		Login(bob);
		unionSys.Ins.ask_union_init();
		Run(() => unionSys.Ins.is_init);
		Assert.Equal("Gate at dusk", unionSys.Ins.theUinion.union.declaration);
	}

	[Fact]
	public void A_union_set_to_take_no_one_refuses_a_join()
	{
		GPlayer ann = NewPlayer("Ann"), bob = NewPlayer("Bob");
		UnionOf(ann, "Crows", 10);
		int id = unionSys.Ins.theUinion.union.ID;
		lgHaveUnionMsg mine = MyUnionWindow();

		Click(mine.UnionSetButton);
		Click(mine.CheckRightPageButton);   // condition 1 (a level) -> 2 (no one)
		Click(mine.ConfirmChangeSetButton);
		Run(() => unionSys.Ins.theUinion.union.condition.condition == 2);

		Login(bob);
		unionSys.Ins.ask_join_union(id);
		Run(() => TestKit.Idle());
		Assert.False(unionSys.Ins.theUinion.is_join);
		Assert.Single(host.State.Locked(() => host.State.Unions[id].Members));
	}

	// Rank rules of the server: at most zh_count_max (2) elders; a member puts no one out.
	[Fact]
	public void A_third_elder_is_refused_and_a_member_cannot_put_anyone_out()
	{
		GPlayer ann = NewPlayer("Ann");
		UnionOf(ann, "Hawks", 10);
		int id = unionSys.Ins.theUinion.union.ID;
		GPlayer[] m = { NewPlayer("Bob"), NewPlayer("Cid"), NewPlayer("Dan") };
		host.State.Locked(() => { foreach (GPlayer x in m) { x.UnionId = id; host.State.Unions[id].Members.Add(x.PlayerId); } return 0; });

		foreach (GPlayer x in m)
		{
			unionSys.Ins.ask_appoint_union_member(x.WorldId, 2);
			Run(() => TestKit.Idle());
		}
		Assert.Equal(new[] { m[0].PlayerId, m[1].PlayerId }, host.State.Locked(() => host.State.Unions[id].Elders.ToArray()));

		Login(m[2]);
		unionSys.Ins.ask_kick_union_member(m[0].WorldId);
		Run(() => TestKit.Idle());
		Assert.Equal(4, host.State.Locked(() => host.State.Unions[id].Members.Count));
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

	// A player signed in with no diamonds speaks free on the world channel: the login gives his free messages.
	[Fact]
	public void World_chat_right_after_the_sign_in_is_free_for_a_player_with_no_diamonds()
	{
		string mail = "w" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		GPlayer ann = TestKit.Registered(server.Host, mail, "secret1", p => { p.Name = "Ann"; p.Role = 2; p.Level = 20; p.Diamond = 0; p.Skills = GameServer.State.StartSkills[2]; });
		const string chat = "\"UI Root (2D)/UI_Chat/";
		string o = TestKit.Play(server.Assets, "frames 600\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 60\nclick \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n" +
			"click " + chat + "BT_ChatRoom\"\nframes 60\nclick " + chat + "WorldTip\"\ntype " + chat + "editInput\" Hello all\nclick " + chat + "SendMessageButton\"\nframes 60\ndump " + chat + "MsgGrid\"\n", 180000);
		Assert.Contains("MsgPrefab(Clone)/Content label \"Hello all\"", o);
		Assert.Equal(4, server.Host.State.Locked(() => ann.SpeakFree));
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
		unionSys.Ins.ask_create_union(mine);   // level 12, a union is made from 15
		Run(() => TestKit.Idle());

		Assert.Empty(friendMgr.Ins.list_add_ask);
		Assert.False(unionSys.Ins.theUinion.is_join);
		Assert.Equal(50, host.State.Locked(() => ann.Diamond));
		Assert.Equal(0, host.State.Locked(() => ann.UnionId));
		Assert.Single(host.State.Locked(() => host.State.Unions));
	}

	// The player program run with typed commands from the main screen: the camp's friends panel (an
	// invitation typed in, one received accepted), the union button's window (a member made elder, then put
	// out, the union left and a new one made) and the chat panel (a union and a world message).
	[Fact]
	public void Friends_union_and_chat_are_reached_from_the_main_screen_by_typed_clicks()
	{
		GameServer.GameHost h = server.Host;
		string mail = "s" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		GPlayer ann = TestKit.Registered(h, mail, "secret1", p => { p.Name = "Ann"; p.Role = 2; p.Level = 20; p.Diamond = 500; p.Skills = GameServer.State.StartSkills[2]; });
		GPlayer dan = TestKit.Registered(h, "d" + mail, "secret1", p => { p.Name = "Dan"; p.Role = 1; p.Level = 12; p.Skills = GameServer.State.StartSkills[1]; });
		GPlayer bob = TestKit.Registered(h, "b" + mail, "secret1", p => { p.Name = "Bob"; p.Role = 3; p.Level = 15; p.Skills = GameServer.State.StartSkills[3]; });
		int bears = h.State.Locked(() =>
		{
			ann.Inviters.Add(bob.PlayerId);
			GameServer.Union u = new GameServer.Union { Id = h.State.NextUnion++, ServerId = ann.ServerId, Name = "Bears", Icon = 1, MinLv = 10, Leader = ann.PlayerId };
			u.Members.AddRange(new[] { ann.PlayerId, dan.PlayerId });
			h.State.Unions[u.Id] = u;
			ann.UnionId = dan.UnionId = u.Id;
			return u.Id;
		});
		const string friends = "\"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList9/Panel_List5/", chat = "\"UI Root (2D)/UI_Chat/";
		const string have = "\"UI Root (2D)/PopInformationWindow/HaveUnionMsg/", join = "\"UI Root (2D)/PopInformationWindow/UnionJoinMsg/";
		const string union = "click \"UI Root (2D)/UI_Panle_Index/BT_Union\"\nframes 60\n", ok = "click \"UI Root (2D)/NewNotice/Notice8ConfirmButton\"\nframes 60\n";
		const string dan2 = "click " + have + "ManageMemberGrid/ManageMemberPrefab(Clone)#2\"\n";
		string o = TestKit.Play(server.Assets, "frames 600\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 60\nclick \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList9\"\nframes 10\nclick \"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList9/Button_List5\"\nframes 60\n" +
			"click " + friends + "ButtonAddFriend\"\ntype \"UI_Notice (2D)(Clone)/InputText\" " + dan.WorldId + "\nclick \"UI_Notice (2D)(Clone)/InputMsgConfirmButton\"\nframes 60\n" +
			"click " + friends + "ButtonAddFriendList\"\nframes 10\nclick " + friends + "AddFriendListGurid/AddFriendListPrefb(Clone)/Accept\"\nframes 60\n" +
			"click " + friends + "ButtonFriendList\"\nframes 30\ndump " + friends + "FriendListGurid\"\nclick " + friends + "FriendListGurid/FriendListPrefb(Clone)\"\n" +
			"click " + friends + "FriendInfoPanel(Clone)/DelButton\"\nclick \"UI_Notice (2D)(Clone)/MsgConfirmButton\"\nframes 60\n" +
			union + "click " + have + "UnionManage\"\nclick " + have + "MemberManageButton\"\nframes 60\n" +
			dan2 + "click " + have + "Set_OldMemberButton\"\nframes 60\ndump " + have + "MemberGrid\"\n" +
			dan2 + "click " + have + "Set_Member_LeaveButton\"\nframes 60\ndump " + have + "UnionNumber\"\n" +
			"click " + have + "QuitUnionButton\"\n" + ok + union +
			"click " + join + "CreateUnionButton\"\ntype " + join + "UnionName\" Owls\nclick " + join + "ConfirmCreateButton\"\n" + ok +
			"click \"UI_Notice (2D)(Clone)/MsgConfirmButton\"\nframes 10\ndump " + have + "UnionName\"\n" +
			"click " + chat + "BT_ChatRoom\"\nframes 60\nclick " + chat + "UnionTip\"\ntype " + chat + "editInput\" Meet at the gate\nclick " + chat + "SendMessageButton\"\n" +
			"frames 60\ndump " + chat + "MsgGrid\"\nframes 600\n" +
			"click " + chat + "WorldTip\"\ntype " + chat + "editInput\" Hello all\nclick " + chat + "SendMessageButton\"\nframes 60\ndump " + chat + "MsgGrid\"\n", 180000);

		// friends: the invitation typed in reached Dan, Bob's was accepted (listed), then Bob removed on both sides
		Assert.Contains("FriendListPrefb(Clone)/Name label \"[F1F1F1]Bob", o);
		h.State.Locked(() =>
		{
			Assert.Contains(ann.PlayerId, dan.Inviters);
			Assert.DoesNotContain(bob.PlayerId, ann.Friends);
			Assert.DoesNotContain(ann.PlayerId, bob.Friends);
			return 0;
		});
		// union: Dan shown as elder, then put out; Bears left (and closed, left empty); Owls made for 50 diamonds
		Assert.Contains("MemberName label \"Dan\"\nUI Root (2D)/PopInformationWindow/HaveUnionMsg/MemberGrid/MemberPrefab(Clone)/JobDescrip label \"Elder\"", o.Replace("\r", ""));
		Assert.Contains("HaveUnionMsg/UnionNumber label \"1/50\"", o);
		Assert.Contains("HaveUnionMsg/UnionName label \"Owls\"", o);
		h.State.Locked(() =>
		{
			Assert.Equal(0, dan.UnionId);
			Assert.False(h.State.Unions.ContainsKey(bears));
			Assert.Equal("Owls", h.State.Unions[ann.UnionId].Name);
			Assert.Equal(450, ann.Diamond);
			return 0;
		});
		// chat: each message shown in its channel's list
		Assert.Contains("MsgPrefab(Clone)/Content label \"Meet at the gate\"", o);
		Assert.Contains("MsgPrefab(Clone)/Content label \"Hello all\"", o);
	}
}
