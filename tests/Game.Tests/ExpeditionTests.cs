using System;
using Xunit;

// The expedition as a user reaches it: the player program run with typed commands, from the main screen's dungeon
// screen to the expedition, its first stage fought against another player's team, its reward taken, a refresh.
public class ExpeditionPlayTests : IClassFixture<StartTests.Server>
{
	readonly StartTests.Server server;
	public ExpeditionPlayTests(StartTests.Server s) { server = s; }

	const string Yz = "\"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/obj_Yuanzhen";

	[Fact]
	public void A_stage_is_fought_its_reward_taken_once_and_a_refresh_starts_the_run_over()
	{
		string mail = "e" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		GameServer.Player me = TestKit.Registered(server.Host, mail, "secret1", p =>
		{
			p.Name = "Rover"; p.Role = 2; p.Level = 40; p.Skills = GameServer.State.StartSkills[2];
			// a frost mage in her team and in the expedition's line-up (teamMgr.YZTeamId)
			p.Heroes.Add(new GameServer.Hero { RealId = 101, RoleId = 101, Level = 40 });
			p.Teams[1] = new[] { 0, 101, -1, -1, -1, 0 };
			p.Teams[10003] = new[] { 0, 101, -1, -1, -1, 0 };
			p.CurTeam = 1;
		});
		GameServer.Player foe = TestKit.Registered(server.Host, "f" + mail, "secret1", p =>
		{
			p.Name = "Nomad"; p.Role = 1; p.Level = 5; p.Skills = GameServer.State.StartSkills[1];
			p.Heroes.Add(new GameServer.Hero { RealId = 102, RoleId = 102, Level = 5 });
			p.Teams[1] = new[] { 0, 102, -1, -1, -1, 0 };
			p.CurTeam = 1;
		});
		string o = TestKit.Play(server.Assets, "frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 120\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList1\"\nframes 10\n" +
			"click \"UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/obj_DuType7\"\nframes 100\n" +
			"dump " + Yz + "/jinduRoot\"\n" +
			// a stage not reached has no action; the first one's challenge window, the team's fight button
			"click " + Yz + "/jinduRoot/jinduprfb(Clone)#3/dianjiBT\"\nframes 10\ndump " + Yz + "/Tzobj\"\n" +
			"click " + Yz + "/jinduRoot/jinduprfb(Clone)/dianjiBT\"\nframes 30\ndump " + Yz + "/TzName\"\ndump " + Yz + "/TzRoleRoot\"\n" +
			"click " + Yz + "/TiaozhanBT\"\nframes 10\nclick \"UI Root (2D)/PopInformationWindow/Panel_TeamSetting/btn_Fight\"\nframes 2500\n" +
			"dump " + Yz + "/jindu\"\nclick " + Yz + "/jinduRoot/jinduprfb(Clone)/dianjiBT\"\nframes 200\n" +
			"dump \"UI_Notice (2D)(Clone)/YZGoldMoney\"\ndump " + Yz + "/jinduRoot/jinduprfb(Clone)\"\n" +
			"click " + Yz + "/shuaxin\"\nframes 10\nclick \"UI_Notice (2D)(Clone)/MsgConfirmButton\"\nframes 100\n" +
			"dump " + Yz + "/jindu\"\nclick " + Yz + "/shuaxin\"\nframes 10\ndump \"UI_Notice (2D)(Clone)/MsgPrefabPoint\"\n", 240000);
		// the run of five stages, their foes the server's other players, each with its chest and coin
		Assert.Contains("jinduprfb(Clone)/jingbi label \"5000\"", o);
		Assert.Contains("jinduprfb(Clone)/Baoxiang sprite UI_JM_YuanZheng_Chest3", o);
		Assert.Contains("no active object UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/obj_Yuanzhen/Tzobj", o);
		Assert.Contains("obj_Yuanzhen/TzName label \"Lv.5 Nomad\"", o);
		Assert.Contains("TzRoleRoot/TzRoleItemprab(Clone)/Hero_Lv label \"Lv.5\"", o);
		// the fight won: back on the expedition at the second stage
		Assert.Contains("changeState:fightState", o);
		Assert.Contains("obj_Yuanzhen/jindu label \"2/5\"", o);
		// the first stage's chest opened: its coin paid once, the stage marked taken
		Assert.Contains("YZGoldMoney/Label_Num label \"x1000\"", o);
		Assert.Contains("jinduprfb(Clone)/Tzyilingqiobj label", o);
		Assert.Equal(1000, server.Host.State.Locked(() => me.Coin));
		// the day's refresh starts the run over; a second is refused
		string after = o.Substring(o.LastIndexOf("MsgConfirmButton"));
		Assert.Contains("obj_Yuanzhen/jindu label \"1/5\"", after);
		Assert.Contains("NoticeMsg label \"No refreshes left today.\"", after);
		Assert.Equal(1, server.Host.State.Locked(() => me.ExpProgress));
		Assert.Empty(server.Host.State.Locked(() => me.ExpGot.ToArray()));
		Assert.Equal(foe.WorldId, server.Host.State.Locked(() => me.ExpFoes[0]));
	}
}
