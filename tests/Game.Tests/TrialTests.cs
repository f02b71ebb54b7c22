// The trial as a user plays it: the player program (player/) run with typed commands against the game server
// stand-in, from the dungeon screen's trial button to a campaign, its trial and the team setting's fight button
// (the camp's trial, trial/startSB), its waves in the battle scene to the result window and back.
using System;
using Xunit;

public class TrialTests : IClassFixture<StartTests.Server>
{
	readonly StartTests.Server server;
	public TrialTests(StartTests.Server s) { server = s; }

	const string Exam = "\"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/obj_Exam";

	// A wizard of the trial's level (20) with 120 stamina, signed up with a new mail.
	GameServer.Player Tria(out string mail)
	{
		mail = "t" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		return TestKit.Registered(server.Host, mail, "secret1", p =>
		{
			p.Name = "Tria";
			p.Role = 2;
			p.Level = 20;
			p.Sta = 120;
			p.Skills = GameServer.State.StartSkills[2];
		});
	}

	// Signs in and presses the dungeon screen's trial button.
	static string Trial(string mail)
	{
		return "frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList1\"\nframes 10\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/obj_DuType6\"\nframes 5\n";
	}

	// Signs in, opens the dungeon screen's trial panel, its first campaign and that one's first trial, then the
	// commands.
	string Play(string mail, string commands)
	{
		return TestKit.Play(server.Assets, Trial(mail) + "frames 25\n" +
			"click " + Exam + "/UI1ItemRoot/ExamModItem0/ItemButton\"\nframes 30\ndump " + Exam + "\"\n" +
			"click " + Exam + "/ItemRoot/ExamItem0/ItemButton\"\nframes 30\n" + commands, 240000);
	}

	[Fact]
	public void A_trial_is_fought_wave_by_wave_to_its_reward()
	{
		string mail;
		GameServer.Player me = Tria(out mail);
		string o = Play(mail, "dump \"UI Root (2D)/PopInformationWindow/Panel_TeamSetting/btn_Fight\"\n" +
			"click \"UI Root (2D)/PopInformationWindow/Panel_TeamSetting/btn_Fight\"\nframes 3000\n" +
			"dump roleInfoGui\nclick roleInfoGui/Panel_GameResult\nframes 300\n");
		// the campaign open today, its trial with its stamina and the day's tries (the config DB's rows)
		Assert.Contains("ExamModItem0/Name label \"Misty Woods\"", o);
		Assert.Contains("ExamModItem0/Data label \"Open daily\"", o);
		Assert.Contains("ExamItem0/Name label \"Woods edge\"", o);
		Assert.Contains("ExamItem0/NeedTili label \"6\"", o);
		Assert.Contains("obj_Exam/showcishu label \"Tries left today: 2\"", o);
		// the trial's team window, its fight button starting the trial's battle scene
		Assert.Contains("Panel_TeamSetting/btn_Fight label \"Start fight\"", o);
		Assert.Contains("changeState:fightState", o);
		// both waves fought, the first's reward and the end's (the campaign's reward_content, 300 coin) taken
		Assert.Contains("Panel_LeftWave/Panel_Num/Label label \"2/2\"", o);
		Assert.Contains("sec_jingbiTiaoFath/prebResItem(Clone)/Label_Num label \"300\"", o);
		Assert.Contains("changeState:mainScene", o.Substring(o.IndexOf("click roleInfoGui/Panel_GameResult")));
		server.Host.State.Locked(() =>
		{
			Assert.Equal(100 + 300, me.Coin);
			Assert.Equal(120 - 6, me.Sta);
			Assert.Equal(1, server.Host.TrialTriesLeft(me, 1));
			return 0;
		});
	}

	[Fact]
	public void A_resting_campaign_is_refused()
	{
		string mail;
		GameServer.Player me = Tria(out mail);
		server.Host.State.Locked(() => { server.Host.SetTrialCooldown(me, 1, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 600); return 0; });
		string o = Play(mail, "dump \"UI_Notice (2D)(Clone)/MsgPrefabPoint\"\n");
		// the rest's countdown shows, the trial is refused on the client and no try is used
		Assert.Contains("obj_Exam/LeftTimes3 label \"9\"", o);
		Assert.Contains("label \"The campaign is cooling down\"", o.Substring(o.IndexOf("MsgPrefabPoint")));
		Assert.DoesNotContain("changeState:fightState", o);
		server.Host.State.Locked(() => { Assert.Equal(2, server.Host.TrialTriesLeft(me, 1)); return 0; });
	}

	[Fact]
	public void Below_its_level_the_trial_button_tells_the_level()
	{
		string mail;
		GameServer.Player me = Tria(out mail);
		server.Host.State.Locked(() => me.Level = 19);
		string o = TestKit.Play(server.Assets, Trial(mail) + "dump \"UI_Notice (2D)(Clone)/MsgPrefabPoint\"\n", 120000);
		Assert.Contains("NoticeMsg label \"The trial opens at level 20.\"", o);
	}
}
