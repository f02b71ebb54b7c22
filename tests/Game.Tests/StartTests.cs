// The way in as a new user goes it: the player program (player/) run with typed commands against the
// game server stand-in (stubs/GameServer), one step of the start per test.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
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
			int port = FreePort(), chat = FreePort();
			Host = new GameServer.GameHost("127.0.0.1", port, chat, Path.Combine(AppContext.BaseDirectory, "dota_config.sql"));
			Host.Start();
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

		static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int p = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return p;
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
	string Play(string commands)
	{
		ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" --frame-ms 5")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		psi.Environment["UNITY_ASSETS_DIR"] = server.Assets;
		string data = Path.Combine(Path.GetTempPath(), "start-data-" + Guid.NewGuid().ToString("N"));
		psi.Environment["UNITY_STANDIN_DATA"] = data;
		try
		{
			using (Process p = Process.Start(psi))
			{
				System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
				System.Threading.Tasks.Task<string> errors = p.StandardError.ReadToEndAsync();
				p.StandardInput.Write(commands);
				p.StandardInput.Close();
				if (!p.WaitForExit(120000)) p.Kill(true);
				return output.Result + errors.Result;
			}
		}
		finally
		{
			if (Directory.Exists(data)) Directory.Delete(data, true);
		}
	}

	const string Launch = "frames 90\n";

	static string SignUp(string mail, string password)
	{
		return "type \"UI Root (2D)/signin_email\" " + mail + "\n" +
			"type \"UI Root (2D)/signin_password\" " + password + "\n" +
			"type \"UI Root (2D)/signin_confirmPassword\" " + password + "\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Signup\" btSignupEvent\nframes 30\n";
	}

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
	public void Sign_up_fills_the_login_form_and_the_same_mail_again_is_refused()
	{
		string mail = "u" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		string o = Play(Launch + SignUp(mail, "secret1") + "dump \"UI Root (2D)/login_email\"\n" + SignUp(mail, "other22"));
		Assert.Contains("UI Root (2D)/login_email label \"" + mail + "\"", o);
		Assert.Contains("handle_user_signup r: 1", o);
	}
}
