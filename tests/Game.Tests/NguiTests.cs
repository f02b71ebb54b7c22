using UnityEngine;
using Xunit;

// Goes through first-commit classes that use the NGUI stand-in: a chat row that fills its labels and
// sizes its background from the wrapped text, a panel whose close button plays its tween back and
// hides the panel when the tween ends, and the role name check against the game's font.
public class NguiTests
{
	public NguiTests()
	{
		UnityHost.Reset();
		UnityHost.Quiet = true;
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	[Fact]
	public void ChatRowGrowsItsBackgroundWithTheWrappedContent()
	{
		GameObject row = new GameObject("ChatItem");
		lgChatListItem item = row.AddComponent<lgChatListItem>();
		item.Name = Child<UILabel>(row, "Name");
		item.Content = Child<UILabel>(row, "Content");
		item.Content.transform.localScale = new Vector3(24f, 24f, 1f);
		item.Content.lineWidth = 240;     // ten characters of 24 per line
		item.Bg = new GameObject("Bg");
		item.Bg.transform.parent = row.transform;

		item.SetName("Ann");
		item.SetContent("hello");
		Assert.Equal("Ann", item.Name.text);
		Assert.Equal("hello", item.Content.text);
		Assert.Equal(1, item.LineNum);
		Assert.Equal(90f + 24f - 28f, item.Bg.transform.localScale.y, 3);

		item.SetContent(new string('x', 25));   // wraps to three lines
		Assert.Equal(3, item.LineNum);
		Assert.Equal(90f + 72f - 28f, item.Bg.transform.localScale.y, 3);
	}

	[Fact]
	public void PvpLogCloseButtonPlaysTheTweenBackThenHidesThePanel()
	{
		GameObject panel = new GameObject("Panel_PVPLog");
		GameObject close = new GameObject("BT_Close");
		close.transform.parent = panel.transform;
		new GameObject("MailMainUI").transform.parent = panel.transform;
		TweenScale tween = Child<TweenScale>(panel, "Scale");
		tween.from = new Vector3(0.2f, 0.2f, 1f);
		tween.to = Vector3.one;
		tween.duration = 0.5f;
		lgPvpLog log = panel.AddComponent<lgPvpLog>();
		log.Tween = tween;
		log.CloseButton = close;

		UnityHost.RunFrames(30);              // Start wires the button; the opening tween plays out
		Assert.Equal(1f, tween.transform.localScale.x, 3);

		close.SendMessage("OnClick");
		UnityHost.RunFrames(5);
		Assert.True(panel.activeSelf);
		Assert.InRange(tween.transform.localScale.x, 0.21f, 0.99f);

		UnityHost.RunFrames(20);
		Assert.False(panel.activeSelf);
		Assert.Equal(0.2f, tween.transform.localScale.x, 3);
	}

	[Fact]
	public void RoleNameTypedInTheSelectPanelPassesTheFontCheck()
	{
		// the scene's select panel and MainGameLogic: their scripts come with the references the editor set
		selRolePack pack = GameObject.Find("UI Root (2D)/UI_Panle_SelAvatar").GetComponent<selRolePack>();
		Assert.Same(pack, selRolePack.Ins);
		pack.avatar_name.text = "Ann";

		Assert.Equal(0, createRoleMgr.Ins.judgeName());
		Assert.Equal("Ann", createRoleMgr.Ins.roleName);
	}
}
