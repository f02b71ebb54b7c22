// The way in as a new user goes it: the player program (player/) run with typed commands against the
// game server stand-in (stubs/GameServer), one step of the start per test.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

public class StartTests : IClassFixture<StartTests.Server>
{
	// The game server stand-in on free ports, and an Assets folder whose settings point at it.
	public sealed class Server : IDisposable
	{
		public readonly GameServer.GameHost Host;
		public readonly string Assets;

		public Server()
		{
			Host = TestKit.StartHost();
			int port = Host.Port;
			string from = Path.Combine(Repo(), "Assets");
			Assets = Path.Combine(Path.GetTempPath(), "start-assets-" + port);
			foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			{
				string to = Path.Combine(Assets, Path.GetRelativePath(from, f));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.WriteAllText(to, File.ReadAllText(f).Replace("127.0.0.1:8090", "127.0.0.1:" + port));
			}
		}

		static string Repo([CallerFilePath] string file = "")
		{
			return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));
		}

		public void Dispose()
		{
			Host.Stop();
			Directory.Delete(Assets, true);
		}
	}

	readonly Server server;
	public StartTests(Server s) { server = s; }

	// Runs the player, a fresh install (new player prefs and cache), with the commands typed in; returns
	// what it printed.
	string Play(string commands) { return TestKit.Play(server.Assets, commands, 120000); }

	// The login SDK's stand-in answers its init a second after the player starts; its signed-in user is
	// what the client's login sends along (yj_sdk.user).
	const string Launch = "frames 300\n";
	const string Login = "click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n";
	const string Enter = "click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 60\n";

	static string NewMail() { return "u" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com"; }

	// The account button opens the sign-up window; the form is filled in and sent.
	static string SignUp(string mail, string password)
	{
		return "click \"UI Root (2D)/UI_Panle_Login/BT_Account\" UIButtonTween\n" +
			"type \"UI Root (2D)/signin_email\" " + mail + "\n" +
			"type \"UI Root (2D)/signin_password\" " + password + "\n" +
			"type \"UI Root (2D)/signin_confirmPassword\" " + password + "\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Signup\" btSignupEvent\nframes 30\n";
	}

	const string Notices = "dump \"UI_Notice (2D)(Clone)/MsgPrefabPoint\"\n";

	[Fact]
	public void Launch_reaches_the_login_screen_with_the_server_list()
	{
		string o = Play(Launch + "dump \"UI Root (2D)\"\n");
		Assert.Contains("changeState:firstBoardState", o);
		Assert.Contains("changeState:login", o);
		Assert.Contains("UI Root (2D)/UI_Panle_Login\n", o.Replace("\r", ""));
		// serverListMgr chose the last server of the list the stand-in sent
		Assert.Contains("UI Root (2D)/lab_server_name label \"S2\"", o);
	}

	[Fact]
	public void Sign_up_then_login()
	{
		string mail = NewMail();
		string o = Play(Launch + SignUp(mail, "secret1") + Notices + "dump \"UI Root (2D)/login_email\"\n" + Login);
		Assert.Contains("NoticeMsg label \"Account created.\"", o);
		// the login form holds the new account, and the server lets it in
		Assert.Contains("UI Root (2D)/login_email label \"" + mail + "\"", o);
		Assert.Contains("handle_user_default_login", o);
		Assert.DoesNotContain("handle_user_default_login r", o);
	}

	[Fact]
	public void A_wrong_password_is_refused_with_the_clients_message()
	{
		string o = Play(Launch + SignUp(NewMail(), "secret1") + "type \"UI Root (2D)/login_password\" secret2\n" + Login + Notices);
		Assert.Contains("handle_user_default_login r : 2", o);
		Assert.Contains("NoticeMsg label \"Wrong password.\"", o);
	}

	[Fact]
	public void A_new_account_creates_a_role()
	{
		string mail = NewMail();
		string o = Play(Launch + SignUp(mail, "secret1") + Login + Enter +
			"click \"UI Root (2D)/UI_Panle_SelAvatar/bt_wizard\" btWizardSelClick\n" +
			"click \"UI Root (2D)/UI_Panle_SelAvatar/bt_random\" btRandomNameClick\n" +
			"dump \"UI Root (2D)/UI_Panle_SelAvatar/avatar_name\"\n" +
			"click \"UI Root (2D)/UI_Panle_SelAvatar/bt_commit\" btSelRoleCommitClick\nframes 900\n");
		Assert.Contains("changeState:selAvatar", o);
		Assert.Contains("changeState:mainScene", o);
		// the server keeps the wizard under the name the client drew
		GameServer.Player p = server.Host.State.Locked(() => server.Host.State.PlayerOf(server.Host.State.AccountByEmail(mail), GameServer.GameHost.ServerIds[1]));
		Assert.Equal(2, p.Role);
		Assert.Contains("input \"" + p.Name + "\"", o);
	}

	[Fact]
	public void Login_reaches_the_main_screen_with_the_servers_player_data()
	{
		string mail = NewMail();
		TestKit.Registered(server.Host, mail, "secret1", p =>
		{
			p.Name = "Rowan";
			p.Role = 1;
			p.Level = 7;
			p.Coin = 4321;
			p.Diamond = 65;
			p.Skills = GameServer.State.StartSkills[1];
		});
		string o = Play(Launch + "type \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			Login + Enter + "frames 60\ndump \"UI Root (2D)/UI_Panle_Index\"\n");
		Assert.Contains("changeState:mainScene", o);
		Assert.Contains("UI Root (2D)/UI_Panle_Index/obj_acc_coin label \"4321\"", o);
		Assert.Contains("UI Root (2D)/UI_Panle_Index/obj_acc_diamond label \"65\"", o);
		Assert.Contains("UI Root (2D)/UI_Panle_Index/obj_me_lvl label \"Lv.7\"", o);
	}
}
