// The app sent to the background and back, and its quit, as a user does it in the player (player/): the stamina
// reminders (lgPushNotice) handed to the phone's notifications on a pause, cancelled on the return, which also asks
// the server for a sync (dotaClient.on_pause), and handed on again at the quit.
using System;
using Xunit;

public class PauseTests : IClassFixture<StartTests.Server>
{
	readonly StartTests.Server server;
	public PauseTests(StartTests.Server s) { server = s; }

	[Fact]
	public void A_pause_schedules_the_reminders_a_return_cancels_them_and_syncs_and_the_quit_schedules_them()
	{
		string mail = "p" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		TestKit.Registered(server.Host, mail, "secret1", p => { p.Name = "Sleeper"; p.Role = 1; p.Level = 3; p.Skills = GameServer.State.StartSkills[1]; });
		string o = TestKit.Play(server.Assets, "frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\npause\nresume\nframes 30\nquit\n", 120000);
		string[] part = o.Split(new[] { "> pause\n", "> resume\n", "> quit\n" }, StringSplitOptions.None);
		Assert.Equal(4, part.Length);
		// today's two reminders, once each (the code gives them no daily repeat)
		string day = DateTime.Today.ToString("yyyy-MM-dd");
		string two = " " + day + " 12:00 once 每天12点可以领体力了。\n[Notification] {0} " + day + " 18:00 once 每天18点可以领体力了。\n";
		Assert.Equal("[Notification] scheduled" + string.Format(two, "scheduled"), part[1]);
		Assert.StartsWith("[Notification] cancelled" + string.Format(two, "cancelled"), part[2]);
		// the return's sync (player/sync), its reply logged by netSyncMgr
		Assert.DoesNotContain("同步", part[0] + part[1]);
		Assert.Contains("[Log] 完成一次网络同步请求", part[2]);
		Assert.StartsWith("[Notification] scheduled" + string.Format(two, "scheduled"), part[3]);
	}
}
