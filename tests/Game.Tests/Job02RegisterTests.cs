using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 2: register an account from the first scene's button set: the quick start (UIButtonSets) and the register panel
// (UIRegisterPanelController) post user/register and go on through the Transition scene to the comic.
public class Job02RegisterTests : GameTest
{
	readonly UIButtonSets sets;

	public Job02RegisterTests()
	{
		// The ButtonSets object of the built scene carries the UIButtonSets whose events the tests
		// click.
		sets = Program.RunInitData().ButtonSets.GetComponent<UIButtonSets>();
		SystemPopUp();
		RegisterPanelPrefab();
		EngineHost.Step(); // the button set starts
		// Drops whatever the scene asked for while starting, so Requests.Single() later sees only
		// the register post.
		GameServerHost.Requests.Clear();
	}

	// Prefabs/nornetro/DengLuCenter/RegisterPanel: the agreement toggle (ticked), the four inputs and their hidden warning
	// sprites, the hidden agreement prompt, and the register button.
	static void RegisterPanelPrefab()
	{
		Prefab("Prefabs/nornetro/DengLuCenter/RegisterPanel", p => {
			UIRegisterPanelController c = p.AddComponent<UIRegisterPanelController>();
			c.CheckAgreement = Widget<UIToggle>(p, "Agreement");
			// The agreement starts ticked, so a valid form posts without touching the toggle;
			// FieldChecksKeepTheFormBack unticks it to bring up the prompt.
			c.CheckAgreement.startsActive = true;
			c.AccountInput = Widget<UIInput>(p, "Account");
			c.NickName = Widget<UIInput>(p, "NickName");
			c.PswInput = Widget<UIInput>(p, "Psw");
			c.PswRepeatInput = Widget<UIInput>(p, "PswRepeat");
			c.WarningSets = new UISprite[4];
			// Index 1 is the nickname's warning, as FieldChecksKeepTheFormBack reads it after the
			// nickname is fixed.
			for (int i = 0; i < 4; i++)
			{
				c.WarningSets[i] = Widget<UISprite>(p, "Warning" + i);
				c.WarningSets[i].gameObject.SetActive(false);
			}
			c.AgreePromption = Child(p, "AgreePromption");
			c.AgreePromption.SetActive(false);
			// The RegisterButton child passes its click to the panel's ButtonRegisterClick, so
			// Click on that child stands for a tap.
			Button(p, "RegisterButton", p, "ButtonRegisterClick");
		});
	}

	/// <summary>
	/// One frame after the click the panel exists beside the button set's parent, under its
	/// grandparent. Values are written straight into the inputs, with no typing events.
	/// </summary>
	UIRegisterPanelController OpenPanel(string account, string nickname, string psw, string repeat)
	{
		Click(sets.RegisterEvent.gameObject);
		EngineHost.Step();
		UIRegisterPanelController c = sets.transform.parent.parent.Find("RegisterPanel").GetComponent<UIRegisterPanelController>();
		c.AccountInput.value = account;
		c.NickName.value = nickname;
		c.PswInput.value = psw;
		c.PswRepeatInput.value = repeat;
		return c;
	}

	[Fact]
	public void RegisterPanelPostsTheFormAndGoesToTransition()
	{
		// The non-ASCII nickname shows the post percent-encodes it as UTF-8, three bytes per
		// character.
		UIRegisterPanelController c = OpenPanel("hero_01", "\u5c0f\u660e", "secret1", "secret1");
		Click(c.transform.Find("RegisterButton").gameObject);
		EngineHost.RunUntil(() => EngineHost.RequestedLevel != null || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("Transition", EngineHost.RequestedLevel);
		string post = GameServerHost.Requests.Single();
		// Only the prefix is pinned; the field order is nickname, username, pwd, v.
		Assert.StartsWith("POST /user/register nickname=%E5%B0%8F%E6%98%8E&username=hero_01&pwd=secret1&v=v1.0.1", post);
		Assert.Equal("10001", PlayerPrefs.GetString("userid"));
		Assert.Equal("\u5c0f\u660e", UIClass.PlayerName);
		Assert.Equal("Comic-iphone", UIClass.NextSceneName);
	}

	[Fact]
	public void QuickStartRegistersAndLoadsThePlayerBeforeTheComic()
	{
		// An empty user id means the 10001 asserted at the end can only come from the player load
		// that the Transition scene runs.
		PlayerClass.Global_UserId = "";
		UIClass.LoadOver = false; // a flag that only a running loading screen clears
		Click(sets.StartEvent.gameObject);
		EngineHost.RunUntil(() => EngineHost.RequestedLevel != null || EngineHost.Errors.Count > 0);
		Assert.Equal("Transition", EngineHost.RequestedLevel);
		Assert.StartsWith("POST /user/register plateform=3&", GameServerHost.Requests.Single());
		TransitionScene.Run();
		NoErrors();
		Assert.Equal("Comic-iphone", EngineHost.RequestedLevel);
		Assert.Equal(1001, FeedbackClass.CurrentStageID);
		Assert.Equal("10001", PlayerClass.Global_UserId);
	}

	[Fact]
	public void FieldChecksKeepTheFormBack()
	{
		// Each value fails its own check: non-ASCII characters in the account, a one-letter
		// nickname, a five-character password and a repeat that differs.
		UIRegisterPanelController c = OpenPanel("\u73a9\u5bb6one", "x", "12345", "12346");
		c.SendMessage("AccountInputWarnning");
		c.SendMessage("NickNameWarnning");
		c.SendMessage("PswInputWarnning");
		EngineHost.Step();
		Assert.Equal(ChineseConfig.LoginVariable[17], c.transform.parent.Find("PopInfo").GetComponent<UISystemPopUp>().Content.text);
		// Three messages light all four warnings, so the password check also judges the repeat.
		Assert.True(c.WarningSets.All(w => w.gameObject.activeSelf && w.spriteName == "denglu037"));
		c.CheckAgreement.value = false;
		c.AccountInput.value = "";
		Click(c.transform.Find("RegisterButton").gameObject);
		// With the agreement unticked, the click only shows the prompt.
		Assert.True(c.AgreePromption.activeSelf);
		c.CheckAgreement.value = true;
		c.AccountInput.value = "hero_01";
		c.NickName.value = "ab";
		Click(c.transform.Find("RegisterButton").gameObject); // password still short and not repeated
		c.SendMessage("NickNameWarnning");
		// A bounded run that gives any post time to appear; none must.
		EngineHost.RunUntil(() => EngineHost.RequestedLevel != null, 60);
		Assert.Empty(GameServerHost.Requests);
		Assert.Null(EngineHost.RequestedLevel);
		// "ab" passes the nickname check, so its warning hides again.
		Assert.False(c.WarningSets[1].gameObject.activeSelf);
	}

	[Fact]
	public void ServerErrorShowsItsMessageAndStays()
	{
		UIRegisterPanelController c = OpenPanel("hero_01", "hero", "secret1", "secret1");
		// Served after the panel is open, so only the register answer changes.
		Serve("user/register", "{\"error\":1,\"msg\":\"taken\"}");
		Click(c.transform.Find("RegisterButton").gameObject);
		EngineHost.RunUntil(() => c.transform.parent.Find("SystemPopUp(Clone)") != null || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("taken", c.transform.parent.Find("SystemPopUp(Clone)").GetComponent<UISystemPopUp>().Content.text);
		Assert.Null(EngineHost.RequestedLevel);
		Assert.False(PlayerPrefs.HasKey("userid"));
	}
}
