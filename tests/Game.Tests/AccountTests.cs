// The account jobs of the login screen (binding the signed-in account to an e-mail, changing its password,
// the password reset by mail), the server choice and the main screen's settings with their feedback form, run
// through the player (player/) against the game server stand-in, as StartTests does.
using System;
using System.IO;
using Xunit;

/// <summary>
/// Every test in the class shares one StartTests.Server through the xunit class fixture, so
/// accounts, suggestions and StartLevel outlive a single test; this is why each test makes a fresh
/// e-mail and the level test puts StartLevel back.
/// </summary>
public class AccountTests : IClassFixture<StartTests.Server>
{
	readonly StartTests.Server server;
	public AccountTests(StartTests.Server s) { server = s; }

	/// <summary>
	/// Runs one player session on the fixture's assets with a limit of 120000; when keep is given,
	/// it is handed on as the folder whose player data a later run reuses.
	/// </summary>
	string Play(string commands, string keep = null) { return TestKit.Play(server.Assets, commands, 120000, keep); }

	/// <summary>
	/// Every script begins by letting the player run 300 frames before its first command.
	/// </summary>
	const string Launch = "frames 300\n";
	/// <summary>
	/// Dumps the notice point, so the label of each notice shown so far appears in the output and
	/// can be matched as "NoticeMsg label".
	/// </summary>
	const string Notices = "dump \"UI_Notice (2D)(Clone)/MsgPrefabPoint\"\n";
	const string Bind = "\"UI Root (2D)/UI_Panle_Login/BT_Bind";
	const string Modify = "\"UI Root (2D)/UI_Panle_Login/BT_Modify";

	/// <summary>
	/// Eight hex characters of a new GUID after "a", so each call gives an address no earlier test
	/// on the shared server has registered.
	/// </summary>
	static string NewMail() { return "a" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com"; }

	// The SDK's signed-in user, an account of its own on the server (User/signin with its channel user).
	GameServer.Account SdkAccount()
	{
		// The lookup goes through State.Locked, as every other read of host state in these tests
		// does.
		return server.Host.State.Locked(() => server.Host.State.AccountByChannel("local/player"));
	}

	[Fact]
	public void The_signed_in_account_is_bound_to_an_email_and_its_password_changed()
	{
		string mail = NewMail();
		// The script binds with mismatched passwords (secret1, secret2) and then matching ones,
		// tries a change with only the old password typed, then changes it to secret3 and logs in
		// with secret3.
		string o = Play(Launch +
			"click \"UI Root (2D)/BT_BindAcc\" btGoBandClick\ndump \"UI Root (2D)/BT_BindAcc\"\n" +
			"type " + Bind + "/obj_email\" " + mail + "\ntype " + Bind + "/obj_password\" secret1\ntype " + Bind + "/obj_rePassword\" secret2\n" +
			"click " + Bind + "\" btClickBind\n" + Notices + "frames 30\n" +
			"type " + Bind + "/obj_rePassword\" secret1\nclick " + Bind + "\" btClickBind\nframes 30\n" + Notices +
			"click \"UI Root (2D)/UI_Panle_Login/BT_ModifyPW\" btGoModifyPW\n" +
			"type " + Modify + "/obj_oldPw\" secret1\nclick " + Modify + "\" btModifyPasswordEvent\n" + Notices + "frames 30\n" +
			"type " + Modify + "/obj_password\" secret3\ntype " + Modify + "/obj_rePassword\" secret3\n" +
			"click " + Modify + "\" btModifyPasswordEvent\nframes 30\n" + Notices +
			"type \"UI Root (2D)/login_password\" secret3\nclick \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n");
		// Read after the session, so Email and Password hold what the server stored during it.
		GameServer.Account a = SdkAccount();
		// The bind panel's guest label must carry the id of the SDK's own account.
		Assert.Contains("UI Root (2D)/BT_BindAcc/obj_guest_id label \"游客" + a.Id + "\"", o);
		// the two passwords differ: refused by the client; the new password empty: refused too
		Assert.Contains("NoticeMsg label \"The two passwords are not the same.\"", o);
		Assert.Contains("NoticeMsg label \"Please enter e-mail and password.\"", o);
		// bound (User/band), then changed (User/resetPwd), and the new password lets the e-mail in
		Assert.Contains("NoticeMsg label \"The account is bound to the e-mail address.\"", o);
		Assert.Contains("NoticeMsg label \"Password changed.\"", o);
		Assert.Equal(mail, a.Email);
		Assert.Equal("secret3", a.Password);
		// The session output must hold no line from the default login handler.
		Assert.DoesNotContain("handle_user_default_login r", o);
	}

	[Fact]
	public void A_password_reset_is_asked_for_an_address_with_an_account()
	{
		string mail = NewMail();
		// The setup action is empty: only an account with this address and password secret1 is
		// created.
		TestKit.Registered(server.Host, mail, "secret1", p => { });
		const string Reset = "\"UI Root (2D)/UI_Panle_Login/BT_ResetPW";
		// Three tries in turn: a malformed address with no wait, a fresh address with no account,
		// then the registered one.
		string o = Play(Launch + "type " + Reset + "/obj_email\" me@example\nclick " + Reset + "\"\n" +
			"type " + Reset + "/obj_email\" " + NewMail() + "\nclick " + Reset + "\"\nframes 30\n" +
			"type " + Reset + "/obj_email\" " + mail + "\nclick " + Reset + "\"\nframes 30\n");
		// a malformed address refused by the client, one that holds no account by the server (r 1), then the reset sent
		Assert.Contains("btResetPW email is error", o);
		// The handler's log line carries the server's JSON reply before the handler name, so r 1
		// and r 0 tell the two server answers apart.
		Assert.Contains("{\"r\":1}   handle_reset_password", o);
		Assert.Contains("{\"r\":0}   handle_reset_password", o);
	}

	[Fact]
	public void The_chosen_server_is_the_one_entered()
	{
		string o = Play(Launch + "click \"UI Root (2D)/UI_Panle_Login/BT_SelServer\"\nframes 5\ndump \"UI Root (2D)/Panel_SelServer\"\n" +
			"click \"UI Root (2D)/Panel_SelServer/grid/server_ui(Clone)#2\"\nframes 5\ndump \"UI Root (2D)\"\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 60\n");
		// the stand-in's two servers listed, the first chosen, the list closed
		Assert.Contains("server_ui(Clone)/name label \"S2\"", o);
		Assert.Contains("server_ui(Clone)/name label \"S1\"", o);
		Assert.Contains("UI Root (2D)/lab_server_name label \"S1\"", o);
		// Only the output after the last dump is searched, with carriage returns removed, so the
		// panel's own path ending a line must be gone from that final dump.
		Assert.DoesNotContain("UI Root (2D)/Panel_SelServer\n", o.Substring(o.LastIndexOf("> dump")).Replace("\r", ""));
		Assert.Contains("changeState:selAvatar", o);
		// The account's last server, read under the lock, must equal the first id in ServerIds.
		Assert.Equal(GameServer.GameHost.ServerIds[0], server.Host.State.Locked(() => SdkAccount().LastSrv));
	}

	[Fact]
	public void The_notice_board_shows_the_servers_notices_and_closes()
	{
		const string Board = "\"UI_Notice (2D)(Clone)/MyBulletinMag";
		// The board is dumped, its quit button clicked, and after 5 frames it is dumped again.
		string o = Play(Launch + "dump " + Board + "\"\nclick " + Board + "/QuitBt\"\nframes 5\ndump " + Board + "\"\n");
		Assert.Contains("bulletinOnePrab(Clone)/Name label \"Welcome\"", o);
		Assert.Contains("bulletinOnePrab(Clone)/Data label \"Servers S1 and S2 are open.\"", o);
		// The second dump finds no active board.
		Assert.Contains("no active object UI_Notice (2D)(Clone)/MyBulletinMag", o);
	}

	[Fact]
	public void Settings_toggles_are_kept_over_a_restart()
	{
		string mail = NewMail();
		// Name, role 2 and that role's start skills are set, so login and entering the game reach
		// the main screen rather than role creation.
		TestKit.Registered(server.Host, mail, "secret1", p => { p.Name = "Wren"; p.Role = 2; p.Skills = GameServer.State.StartSkills[2]; });
		string enter = Launch + "type \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\nclick \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 60\n" +
			"click \"UI Root (2D)/UI_Panle_Index/BT_Setting\"\nframes 5\ndump \"UI Root (2D)/Panel_Setting\"\n";
		// A unique temp folder that both sessions use as their kept player data; the finally block
		// deletes it even when an assertion fails.
		string keep = Path.Combine(Path.GetTempPath(), "player-data-" + Guid.NewGuid().ToString("N"));
		try
		{
			string first = Play(enter + "click \"UI Root (2D)/Panel_Setting/SoundBGButton\"\nclick \"UI Root (2D)/Panel_Setting/SoundEffectButton\"\n", keep);
			// The settings dump comes before the two clicks, so the first run shows the sound
			// button in its open state.
			Assert.Contains("UI Root (2D)/Panel_Setting/SoundBGButton\n", first.Replace("\r", ""));
			// no logout here: the code shows it on one platform only (UISettingMag.OpenUI)
			Assert.DoesNotContain("Panel_Setting/MomoLogOutButton", first);
			string second = Play(enter, keep);
			// The second run, sharing the kept folder, must show both close buttons: the two
			// toggles were saved and loaded back.
			Assert.Contains("UI Root (2D)/Panel_Setting/SoundBGCloseButton\n", second.Replace("\r", ""));
			Assert.Contains("UI Root (2D)/Panel_Setting/SoundEffectCloseButton\n", second.Replace("\r", ""));
		}
		finally
		{
			if (Directory.Exists(keep)) Directory.Delete(keep, true);
		}
	}

	[Fact]
	public void A_feedback_text_is_kept_for_the_player_and_an_empty_one_not_sent()
	{
		string mail = NewMail();
		GameServer.Player p = TestKit.Registered(server.Host, mail, "secret1", x => { x.Name = "Wren"; x.Role = 2; x.Skills = GameServer.State.StartSkills[2]; });
		const string Form = "\"UI Root (2D)/Panel_Feedback";
		// The text is sent with Buttons0 and the form dumped; then Buttons1 is clicked and
		// Buttons0 clicked again.
		string o = Play(Launch + "type \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\nclick \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 60\n" +
			"click \"UI Root (2D)/UI_Panle_Index/BT_Setting\"\nframes 5\nclick \"UI Root (2D)/Panel_Setting/FeedbackButton\"\nframes 5\n" +
			"type " + Form + "/InputFeedback\" More maps, please\nclick " + Form + "/Buttons0\"\nframes 30\ndump " + Form + "\"\n" +
			"click " + Form + "/Buttons1\"\nclick " + Form + "/Buttons0\"\nframes 30\n");
		// After sending, the dump shows this fixed label text on the input field.
		Assert.Contains("Panel_Feedback/InputFeedback label \"您的反馈已提交\"", o);
		// the cleared form sends nothing: the one text kept
		Assert.Equal(new[] { "More maps, please" }, server.Host.State.Locked(() => server.Host.Suggestions[p.PlayerId].ToArray()));
	}

	[Fact]
	public void A_feedback_sent_then_sent_again_is_kept_once()
	{
		string mail = NewMail();
		GameServer.Player p = TestKit.Registered(server.Host, mail, "secret1", x => { x.Name = "Wren"; x.Role = 2; x.Skills = GameServer.State.StartSkills[2]; });
		const string Form = "\"UI Root (2D)/Panel_Feedback";
		// Buttons0 is clicked a second time once the first send has had 30 frames.
		Play(Launch + "type \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\nclick \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 60\n" +
			"click \"UI Root (2D)/UI_Panle_Index/BT_Setting\"\nframes 5\nclick \"UI Root (2D)/Panel_Setting/FeedbackButton\"\nframes 5\n" +
			"type " + Form + "/InputFeedback\" More maps, please\nclick " + Form + "/Buttons0\"\nframes 30\nclick " + Form + "/Buttons0\"\nframes 30\n");
		// the form's confirmation is not sent as a second text
		Assert.Equal(new[] { "More maps, please" }, server.Host.State.Locked(() => server.Host.Suggestions[p.PlayerId].ToArray()));
	}

	[Fact]
	public void New_roles_start_at_the_servers_level()
	{
		// the server's command line sets it (GameServer startLevel); 15 opens the arena and unions
		server.Host.State.Locked(() => server.Host.State.StartLevel = 15);
		try
		{
			// The SDK account holds no role, so entering the game opens role selection; the script
			// picks the wizard, a random name, commits, and waits 900 frames before dumping the
			// main screen.
			string o = Play(Launch + "click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 60\n" +
				"click \"UI Root (2D)/UI_Panle_SelAvatar/bt_wizard\"\nclick \"UI Root (2D)/UI_Panle_SelAvatar/bt_random\" btRandomNameClick\n" +
				"click \"UI Root (2D)/UI_Panle_SelAvatar/bt_commit\" btSelRoleCommitClick\nframes 900\ndump \"UI Root (2D)/UI_Panle_Index\"\n");
			// The main screen's level label must read the server's start level.
			Assert.Contains("UI Root (2D)/UI_Panle_Index/obj_me_lvl label \"Lv.15\"", o);
		}
		finally
		{
			server.Host.State.Locked(() => server.Host.State.StartLevel = 1);
		}
	}
}
