// The friends' stamina, sparring and stage helpers, the speaker and the leaderboard, run by the player program
// (player/) with typed commands from the main screen against the game server stand-in (stubs/GameServer, in
// this process, Packs.Social.cs): what the screen shows and what the server keeps.
using System;
using System.Linq;
using Xunit;
using GPlayer = GameServer.Player;

public class FriendTests : IClassFixture<StartTests.Server>
{
	readonly StartTests.Server server;
	public FriendTests(StartTests.Server s) { server = s; }

	const string Friends = "\"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList9/Panel_List5/";
	const string OpenFriends = "click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList9\"\nframes 10\n" +
		"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList9/Button_List5\"\nframes 60\nclick " + Friends + "ButtonFriendList\"\nframes 30\n";
	const string Du = "\"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/";

	// A wizard signed up with its mail (password secret1), set as the test wants it.
	GPlayer Role(string mail, string name, int level, Action<GPlayer> set = null)
	{
		return TestKit.Registered(server.Host, mail, "secret1", p =>
		{
			p.Name = name; p.Role = 2; p.Level = level; p.Skills = GameServer.State.StartSkills[2];
			if (set != null) set(p);
		});
	}

	static string Mail() { return "f" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com"; }

	void Befriend(GPlayer a, GPlayer b)
	{
		server.Host.State.Locked(() => { a.Friends.Add(b.PlayerId); b.Friends.Add(a.PlayerId); return 0; });
	}

	// The player signed in with the mail, on the main screen, then the commands; what it printed.
	string Play(string mail, string commands)
	{
		return TestKit.Play(server.Assets, "frames 600\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 60\nclick \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n" +
			commands, 180000).Replace("\r", "");
	}

	[Fact]
	public void A_friends_stamina_is_taken_and_one_sent_back_from_the_friends_list_once_a_day()
	{
		string mail = Mail();
		GPlayer bob = Role("b" + mail, "Bob", 30), dan = Role("d" + mail, "Dan", 31);
		GPlayer ann = Role(mail, "Ann", 20, p => p.Sta = 50);
		Befriend(ann, bob);
		Befriend(ann, dan);
		// Bob sent Ann stamina; Ann sent Dan hers today already
		server.Host.State.Locked(() => { ann.StaWaiting.Add(bob.PlayerId); ann.FriendDay = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400; ann.StaSentTo.Add(dan.PlayerId); return 0; });
		const string row = Friends + "FriendListGurid/FriendListPrefb(Clone)";
		string o = Play(mail, OpenFriends + "dump " + Friends + "FriendListGurid\"\n" +
			"click " + row + "/GetStrength\"\nframes 30\nclick " + row + "/SendStrength\"\nframes 30\ndump " + Friends + "FriendListGurid\"\n");

		// Bob's row (first, his gift waiting) offers to take it, Dan's nothing (sent today, nothing to take); once
		// Bob's gift is taken and one sent back, neither row offers more
		string[] lists = o.Split("FriendListGurid\"\n");
		Assert.Equal(2, lists[1].Split("Strength\n").Length);
		Assert.True(lists[1].IndexOf("Bob") < lists[1].IndexOf("/GetStrength") && lists[1].IndexOf("/GetStrength") < lists[1].IndexOf("Dan"));
		Assert.DoesNotContain("Strength\n", lists[2]);
		server.Host.State.Locked(() =>
		{
			Assert.Equal(51, ann.Sta);
			Assert.Empty(ann.StaWaiting);
			Assert.Contains(ann.PlayerId, bob.StaWaiting);
			Assert.DoesNotContain(ann.PlayerId, dan.StaWaiting);
			return 0;
		});
	}

	[Fact]
	public void Stamina_sent_to_a_new_friend_is_taken_by_him_at_his_next_login()
	{
		string mail = Mail();
		GPlayer bob = Role("b" + mail, "Bob", 30, p => p.Sta = 120);
		Role(mail, "Ann", 20, p => p.Inviters.Add(bob.PlayerId));
		const string row = Friends + "FriendListGurid/FriendListPrefb(Clone)";
		// Ann accepts Bob's invitation and sends him stamina; Bob, signing in later, takes it: his top bar shows it at once
		Play(mail, OpenFriends + "click " + Friends + "ButtonAddFriendList\"\nframes 10\nclick " + Friends + "AddFriendListGurid/AddFriendListPrefb(Clone)/Accept\"\nframes 30\n" +
			"click " + Friends + "ButtonFriendList\"\nframes 30\nclick " + row + "/SendStrength\"\nframes 30\n");
		string o = Play("b" + mail, OpenFriends + "click " + row + "/GetStrength\"\nframes 30\ndump \"UI Root (2D)/UI_Panle_Index/obj_me_sta\"\n");
		Assert.Contains("obj_me_sta label \"[ffdb6d]121\"", o);
		Assert.Equal(121, server.Host.State.Locked(() => bob.Sta));
	}

	[Fact]
	public void A_friend_is_sparred_with_from_the_role_watch_of_the_friends_list_and_a_non_friend_offers_no_fight()
	{
		string mail = Mail();
		GPlayer bob = Role("b" + mail, "Bob", 3), cid = Role("c" + mail, "Cid", 3);
		GPlayer ann = Role(mail, "Ann", 20, p => p.Inviters.Add(cid.PlayerId));
		Befriend(ann, bob);
		string o = Play(mail, OpenFriends +
			"click " + Friends + "ButtonAddFriendList\"\nframes 10\nclick " + Friends + "AddFriendListGurid/AddFriendListPrefb(Clone)/Headpic\"\nframes 10\ndump RoleWatch\n" +
			"click " + Friends + "ButtonFriendList\"\nframes 30\nclick " + Friends + "FriendListGurid/FriendListPrefb(Clone)/Headpic\"\nframes 30\ndump RoleWatch\n" +
			"click RoleWatch/FightFriendBtn\nframes 3000\ndump \"UI Root (2D)/UI_Panle_Index\"\n");

		// Cid, who asked to be a friend, may be added, not fought; Bob, a friend, is fought on the arena's map
		string[] watches = o.Split("> dump RoleWatch\n");
		Assert.Contains("RoleWatch/roleInfoList0/Name label \"[F1F1F1]Cid\"", watches[1]);
		Assert.Contains("RoleWatch/applyFriendBtn\n", watches[1]);
		Assert.DoesNotContain("RoleWatch/FightFriendBtn\n", watches[1]);
		Assert.Contains("RoleWatch/roleInfoList0/Name label \"[F1F1F1]Bob\"", watches[2]);
		Assert.Contains("RoleWatch/FightFriendBtn\n", watches[2]);
		// the fight's result went to the server (friend/fight), and the player is back on the main screen
		Assert.Equal(1, server.Host.State.Locked(() => ann.SparWins));
		Assert.Contains("UI_Panle_Index/ActiveButtonList9\n", watches[2].Substring(watches[2].IndexOf("> click RoleWatch/FightFriendBtn")));
	}

	[Fact]
	public void A_friends_hero_helps_in_a_stage_once_a_day_and_a_hired_player_wants_coin()
	{
		string mail = Mail();
		GPlayer bob = Role("b" + mail, "Bob", 30);
		GPlayer ann = Role(mail, "Ann", 20, p => p.Sta = 50);
		Role("c" + mail, "Cid", 25);
		Befriend(ann, bob);
		// the helpers' button opens once the first area is done: its stage won first
		const string stage = "click " + Du + "obj_SmallDuRoot0/SmallDuPrefabNormal0/CS_UIDuButton\"\nframes 10\n";
		const string rows = Du + "UIDuEmployMagCS/ShowRoot/Obj_showRolePrab(Clone)";
		string o = Play(mail, "click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList1\"\nframes 10\n" + stage +
			"click " + Du + "NormalDuInfo/obj_Challenge\"\nframes 3000\nclick roleInfoGui/Panel_GameResult\nframes 300\n" + stage +
			"click " + Du + "NormalDuInfo/obj_Employ\"\nframes 60\ndump " + Du + "UIDuEmployMagCS/ShowRoot\"\n" +
			"click " + rows + "#2/ItemButton2\"\nframes 10\ndump \"UI_Notice (2D)(Clone)/MsgPrefabPoint\"\n" +
			"click " + rows + "/ItemButton\"\nframes 10\ndump " + Du + "NormalDuInfo/CombatValue2\"\n" +
			"click " + Du + "NormalDuInfo/obj_Challenge\"\nframes 60\n");

		// the friend first (Bob, for nothing), then the strongest players of the server for coin: Ann has too little
		Assert.Contains("Obj_showRolePrab(Clone)/Name label \"[F1F1F1]Bob\"", o);
		Assert.Contains("Obj_showRolePrab(Clone)/UseBTlabel label \"Support\"", o);
		Assert.Matches("Obj_showRolePrab\\(Clone\\)/UseBTlabel2 label \"[1-9][0-9]*00\"", o);
		Assert.Contains("NoticeMsg label \"Not enough coin.\"", o);
		// Bob chosen adds his fight value to the stage's; the stage started with him, his help taken today
		Assert.Contains("NormalDuInfo/CombatValue2 label \"+", o);
		server.Host.State.Locked(() =>
		{
			Assert.Equal(new[] { bob.PlayerId }, ann.SupportedBy);
			return 0;
		});
	}

	[Fact]
	public void A_speaker_message_typed_in_the_chat_goes_to_every_player_and_one_without_speaker_or_diamonds_is_refused()
	{
		string mail = Mail();
		GPlayer bob = Role("b" + mail, "Bob", 30);
		GPlayer ann = Role(mail, "Ann", 20, p => { p.Items[1092] = 1; p.Diamond = 5; });
		const string chat = "\"UI Root (2D)/UI_Chat/";
		string o = Play(mail, "click " + chat + "BT_ChatRoom\"\nframes 60\nclick " + chat + "BT_Trumpet\"\n" +
			"type " + chat + "editInput\" Hello world\nclick " + chat + "SendMessageButton\"\nframes 120\ndump MainGameLogic/CurMsgLabel\ndump " + chat + "XiaolabaNum\"\n" +
			// the main screen's speaker button: the input box, its message paid with diamonds now that no speaker is left
			"click \"UI Root (2D)/UI_Panle_Index/BT_Speaker\"\nframes 10\ndump MainGameLogic/msgInputBoard/zuanNumber\ntype MainGameLogic/msgInputBoard/editInput Anyone?\n" +
			"click MainGameLogic/msgInputBoard/Panel/okBtn xiaoLaBaInputOk\nframes 60\n");

		// the speaker's banner shows the name and the message; the chat's count of speakers is down to none
		Assert.Contains("MainGameLogic/CurMsgLabel label \"[F1F1F1]【Ann】[ffc84b]：Hello world[ffc84b][ffffff]\"", o);
		Assert.Contains("UI_Chat/XiaolabaNum label \"[9c9c9c]0\"", o);
		// the box asks the config's 10 diamonds (xiaolaba 99001), the server refuses them (the client's "说话失败")
		Assert.Contains("msgInputBoard/zuanNumber label \"10\"", o);
		Assert.Contains("说话失败", o);
		server.Host.State.Locked(() =>
		{
			Assert.False(ann.Items.ContainsKey(1092));
			// Bob's next reply brings the broadcast entry (the second message refused: 5 diamonds, 10 wanted)
			Assert.Single(bob.Syncs, s => (string)s["t"] == "br");
			Assert.Equal("Hello world", (string)bob.Syncs.First(s => (string)s["t"] == "br")["i"]["v"][0]["2"]);
			Assert.Equal(5, ann.Diamond);
			return 0;
		});
	}

	[Fact]
	public void A_new_hero_called_up_is_announced_to_every_player_in_the_system_banner()
	{
		string mail = Mail();
		GPlayer bob = Role("b" + mail, "Bob", 30);
		Role(mail, "Ann", 20);
		const string summon = "\"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList13/";
		string o = Play(mail, "click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList13\"\nframes 30\n" +
			"click " + summon + "CardRoot/CardPrefb(Clone)/SummonButton\"\nclick \"UI Root (2D)/Panel_HeroCall/CallOneButton\"\nframes 300\n" +
			"click " + summon + "SummonPoint/SummonPrefab(Clone)/OKBt\"\nframes 60\ndump MainGameLogic/SysLabel\n");

		// the free call's hero, new to Ann, announced by the server (xiaolaba 99002) on her screen and in Bob's next reply
		Assert.Matches("MainGameLogic/SysLabel label \"\\[F1F1F1\\]【Ann】\\[ffc84b\\] called up \\[[0-9a-fA-F]{6}\\]\\[[A-Za-z ]+\\]\"", o);
		Assert.Single(server.Host.State.Locked(() => bob.Syncs.Where(s => (string)s["t"] == "br" && (int)s["i"]["v"][0]["id"] == 99002).ToList()));
	}

	[Fact]
	public void The_leaderboard_opens_from_the_main_screen_with_the_servers_players_by_level()
	{
		string mail = Mail();
		Role(mail, "Ann", 40);
		string o = Play(mail, "click \"UI Root (2D)/UI_Panle_Index/BT_Rank\"\nframes 60\ndump \"UI Root (2D)/rankList/UIGrid\"\n");
		Assert.Contains("UIGrid/0item_Btn_Level (UnityEngine.GameObject)/Name label \"Ann\"", o);
	}

	[Fact]
	public void An_invitation_to_a_world_id_of_nobody_or_to_ones_own_is_refused()
	{
		string mail = Mail();
		GPlayer ann = Role(mail, "Ann", 10);
		// each answer's toast watched for a while (the prompt closes, then the server answers)
		string invite = "click " + Friends + "ButtonAddFriend\"\ntype \"UI_Notice (2D)(Clone)/InputText\" ";
		string watch = "\nclick \"UI_Notice (2D)(Clone)/InputMsgConfirmButton\"\n" +
			string.Concat(Enumerable.Repeat("frames 10\ndump \"UI_Notice (2D)(Clone)/MsgPrefabPoint\"\n", 8));
		string o = Play(mail, OpenFriends + invite + "999999" + watch + invite + ann.WorldId + watch);
		Assert.Contains("NoticeMsg label \"There is no player with this world id.\"", o);
		Assert.Contains("NoticeMsg label \"That is your own world id.\"", o);
	}
}
