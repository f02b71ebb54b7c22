// The new player's guide as a user meets it: the player program (player/) run with typed commands against the
// game server stand-in, from a new role's first fight to the guide's first tips on the home screen, and a later
// login that goes on from the step the server kept.
using System;
using Xunit;

public class GuideTests : IClassFixture<StartTests.Server>
{
	readonly StartTests.Server server;
	public GuideTests(StartTests.Server s) { server = s; }

	string Play(string commands) { return TestKit.Play(server.Assets, commands, 180000); }

	const string Home = "click \"UI Root (2D)/UI_Panle_Index/ActiveButtonList12\"\nframes 20\ndump \"UI_Training (2D)(Clone)/AddAnchorS0\"\n";
	const string Tip = "\"UI_Training (2D)(Clone)/AddAnchorS0/lgTrain2";

	GameServer.Player Me(string mail)
	{
		return server.Host.State.Locked(() => server.Host.State.PlayerOf(server.Host.State.AccountByEmail(mail), GameServer.GameHost.ServerIds[1]));
	}

	[Fact]
	public void A_new_role_fights_its_first_fight_then_the_guide_leads_on_and_a_new_login_goes_on_from_its_step()
	{
		string mail = "g" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		string login = "frames 300\ntype \"UI Root (2D)/login_email\" " + mail + "\ntype \"UI Root (2D)/login_password\" secret1\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_Login\" btLoginEvent\nframes 30\n" +
			"click \"UI Root (2D)/UI_Panle_Login/BT_EnterGame\" btEnterGameEvent\nframes 60\n";
		TestKit.Registered(server.Host, mail, "secret1", p => { });
		string o = Play(login + "click \"UI Root (2D)/UI_Panle_SelAvatar/bt_fighter\"\n" +
			"click \"UI Root (2D)/UI_Panle_SelAvatar/bt_random\" btRandomNameClick\n" +
			"click \"UI Root (2D)/UI_Panle_SelAvatar/bt_commit\" btSelRoleCommitClick\nframes 900\n" +
			Home + "click " + Tip + "1(Clone)/TrainingBt\"\nframes 5\ndump \"UI_Training (2D)(Clone)/AddAnchorS0\"\n" +
			"click " + Tip + "2(Clone)/TrainingBt\"\nframes 30\n");
		// the new role goes from its creation into the first fight (config 8's map), and back to the main screen
		int fight = o.IndexOf("changeState:fightState");
		Assert.True(fight > o.IndexOf("changeState:newLeaderState") && fight > 0);
		Assert.Contains("startBattleScene()", o);
		Assert.Contains("changeState:mainScene", o.Substring(fight));
		// on the home screen the guide's step 2 shows its two tips, the second once the first is clicked
		Assert.Contains("AddAnchorS0/lgTrain21(Clone)/TrainingBt", o);
		Assert.Contains("AddAnchorS0/lgTrain22(Clone)/TrainingBt", o);
		// the server keeps the steps still to do
		Assert.Equal("3;4;5;6;7;8;9;10;11;12;13;14;15;16;17;18;19", server.Host.State.Locked(() => Me(mail).Guide));

		// a new login: no first fight again, and the home screen's guide is done
		o = Play(login + Home);
		Assert.Contains("changeState:mainScene", o);
		Assert.DoesNotContain("changeState:fightState", o);
		Assert.DoesNotContain("lgTrain21(Clone)", o);
	}
}
