using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 3: log in from the first scene's button set (UILoginPanelController, user/checkuser, the saved account and
// auto-login settings), and bind a guest account (UIBindPanelController: user/binduser from the first scene's bind
// prompt, user/androidbind from the settings' bind panel).
public class Job03LoginTests : GameTest
{
	readonly UIButtonSets sets;

	public Job03LoginTests()
	{
		// These flags are static and GameTest does not reset them, so one test's bind or login
		// would leak into the next.
		UIClass.BindUserMiddle = UIClass.BindUserMiddleDone = UIClass.EntroyByLogin = false;
		sets = Program.RunInitData().ButtonSets.GetComponent<UIButtonSets>();
		SystemPopUp();
		LoginPanelPrefab();
		// Both bind panels come from one builder; AndroidBind decides between user/binduser and
		// user/androidbind, as the bind tests show.
		BindPanelPrefab("Prefabs/nornetro/DengLuCenter/BindPanel", false);
		BindPanelPrefab("Prefabs/nornetro/DengLuCenter/AndroidBindPanel", true);
		EngineHost.Step(); // the button set starts
		GameServerHost.Requests.Clear();
	}

	// Prefabs/nornetro/DengLuCenter/LoginPanel: the two toggles, the labels of the account and password inputs, the button.
	static void LoginPanelPrefab()
	{
		Prefab("Prefabs/nornetro/DengLuCenter/LoginPanel", p => {
			UILoginPanelController c = p.AddComponent<UILoginPanelController>();
			c.SaveAccount = Widget<UIToggle>(p, "SaveAccount");
			c.AutoLogin = Widget<UIToggle>(p, "AutoLogin");
			// Account and password are labels here, so tests set their text, not an input value.
			c.AccountName = Widget<UILabel>(p, "AccountName");
			c.AccountPsw = Widget<UILabel>(p, "AccountPsw");
			Button(p, "LoginButton", p, "ButtonLoginClick");
		});
	}

	// The bind panels: agreement toggle (ticked), four inputs with hidden warnings, the account hint label, the button.
	static void BindPanelPrefab(string path, bool android)
	{
		Prefab(path, p => {
			UIBindPanelController c = p.AddComponent<UIBindPanelController>();
			c.AndroidBind = android;
			c.CheckAgreement = Widget<UIToggle>(p, "Agreement");
			c.CheckAgreement.startsActive = true;
			c.AccountInput = Widget<UIInput>(p, "Account");
			c.NickName = Widget<UIInput>(p, "NickName");
			c.PswInput = Widget<UIInput>(p, "Psw");
			c.PswRepeatInput = Widget<UIInput>(p, "PswRepeat");
			c.WarningSets = Enumerable.Range(0, 4).Select(i => Widget<UISprite>(p, "Warning" + i)).ToArray();
			foreach (UISprite w in c.WarningSets) w.gameObject.SetActive(false);
			// The hint label starts hidden; the Android test reads BindVar[0] from it after a
			// short account.
			Widget<UILabel>(p, "LabelIndex").gameObject.SetActive(false);
			c.AgreePromption = Child(p, "AgreePromption");
			c.AgreePromption.SetActive(false);
			Button(p, "BindButton", p, "ButtonBindClick");
		});
	}

	// Clicks the panel's button and runs until the answer is handled: a scene asked for or a pop-up shown.
	static void Send(Component c, string button)
	{
		Click(c.transform.Find(button).gameObject);
		// The pop-up may open anywhere under the root, not only beside the panel, so the whole
		// tree is searched.
		Transform root = c.transform.root;
		EngineHost.RunUntil(() => EngineHost.RequestedLevel != null || root.GetComponentsInChildren<UISystemPopUp>().Length > 0
			|| UIClass.ErrorPanle != null || EngineHost.Errors.Count > 0);
		// A stop on an engine error fails here with the logged messages.
		NoErrors();
	}

	[Fact]
	public void LoginSavesTheAccountAndGoesToTransition()
	{
		Click(sets.LoginEvent.gameObject);
		EngineHost.Step();
		UILoginPanelController c = Opened<UILoginPanelController>(sets.transform.parent.parent.gameObject);
		c.AccountName.text = "player01";
		c.AccountPsw.text = "secret1";
		// One click each ticks both toggles, which the login saves as SaveInfo 1 and AutoLogin 1.
		Click(c.SaveAccount.gameObject);
		Click(c.AutoLogin.gameObject);
		Send(c, "LoginButton");
		Assert.Equal("Transition", EngineHost.RequestedLevel);
		// Whatever follows code= is not pinned.
		Assert.StartsWith("POST /user/checkuser username=player01&pwd=secret1&v=v1.0.1&code=", GameServerHost.Requests.Single());
		Assert.Equal("10001", PlayerPrefs.GetString("userid"));
		Assert.Equal(1, PlayerPrefs.GetInt("SaveInfo"));
		Assert.Equal("player01", PlayerPrefs.GetString("SaveAccount"));
		Assert.Equal(1, PlayerPrefs.GetInt("AutoLogin"));
		// These are the same values the Job 4 tests start from when they run the Transition scene.
		Assert.Equal("InitData-iphone", UIClass.BackToMeNum);
		Assert.Equal("Mainmap2D-iphone", UIClass.NextSceneName);
		Assert.True(UIClass.EntroyByLogin);
	}

	[Fact]
	public void SavedAccountIsShownAndALoginErrorShowsTheServerMessage()
	{
		// With SaveInfo 1 the panel opens with the saved account filled in and SaveAccount ticked.
		PlayerPrefs.SetInt("SaveInfo", 1);
		PlayerPrefs.SetString("SaveAccount", "player01");
		Serve("user/checkuser", "{\"error\":1,\"msg\":\"wrong password\"}");
		Click(sets.LoginEvent.gameObject);
		EngineHost.Step();
		UILoginPanelController c = Opened<UILoginPanelController>(sets.transform.parent.parent.gameObject);
		Assert.Equal("player01", c.AccountName.text);
		Assert.True(c.SaveAccount.value);
		Send(c, "LoginButton");
		// One more frame before the pop-up beside the panel is read.
		EngineHost.Step();
		Assert.Equal("wrong password", Opened<UISystemPopUp>(c.transform.parent.gameObject).Content.text);
		Assert.Null(EngineHost.RequestedLevel);
		// A failed login writes no userid.
		Assert.False(PlayerPrefs.HasKey("userid"));
	}

	[Fact]
	public void GuestBindsFromTheBindPromptAndEntersTheGame()
	{
		// A held userid makes the register event open the bind prompt instead of the register
		// panel.
		PlayerPrefs.SetString("userid", "10001");
		Click(sets.RegisterEvent.gameObject);
		GameObject cam = sets.transform.parent.parent.parent.gameObject;
		EngineHost.Step();
		UISystemPopUp prompt = Opened<UISystemPopUp>(cam);
		Assert.Equal(ChineseConfig.LoginVariable[15], prompt.Content.text);
		// The prompt's first button opens the bind panel.
		Click(prompt.ActionButton[0]);
		EngineHost.Step();
		UIBindPanelController c = Opened<UIBindPanelController>(cam);
		c.AccountInput.value = "player01";
		c.NickName.value = "hero";
		c.PswInput.value = c.PswRepeatInput.value = "secret1";
		Send(c, "BindButton");
		// The userid in the body comes from PlayerPrefs.
		Assert.StartsWith("POST /user/binduser username=player01&pwd=secret1&userid=10001&nickname=hero&", GameServerHost.Requests.Single());
		// A successful bind records the state both in PlayerPrefs and in PlayerClass.
		Assert.Equal(1, PlayerPrefs.GetInt("bind_Station"));
		Assert.Equal(1, PlayerClass.Global_BindState);
		EngineHost.Step();
		UISystemPopUp done = Opened<UISystemPopUp>(cam);
		Assert.Equal(ChineseConfig.LoginVariable[16], done.Content.text);
		// The bind panel has closed by the time the done pop-up shows.
		Assert.Null(cam.GetComponentsInChildren<UIBindPanelController>().FirstOrDefault());
		// Confirming the done pop-up enters the game through Transition, headed for the main map.
		Click(done.ActionButton[0]);
		Assert.Equal("Transition", EngineHost.RequestedLevel);
		Assert.Equal("Mainmap2D-iphone", UIClass.NextSceneName);
	}

	[Fact]
	public void AndroidBindKeepsAShortNameBackThenBinds()
	{
		PlayerPrefs.SetString("userid", "10001");
		UIClass.BindUserMiddle = true; // as the settings' bind button opens the panel
		GameObject cam = sets.transform.parent.parent.parent.gameObject;
		// The prefab is created by hand under the camera, as the settings' bind button would do.
		GameObject panel = Object.Instantiate(Resources.Load("Prefabs/nornetro/DengLuCenter/AndroidBindPanel")) as GameObject;
		panel.transform.parent = cam.transform;
		EngineHost.Step();
		UIBindPanelController c = Opened<UIBindPanelController>(cam);
		c.AccountInput.value = "x";
		c.SendMessage("AccountInputWarnning");
		// A one-letter account shows the BindVar[0] hint.
		Assert.Equal(ChineseConfig.BindVar[0], c.transform.Find("LabelIndex").GetComponent<UILabel>().text);
		Click(c.transform.Find("BindButton").gameObject);
		// The condition never holds, so this runs only until its bound and gives a post time to
		// appear; none must.
		EngineHost.RunUntil(() => false, 30);
		Assert.Empty(GameServerHost.Requests);
		c.AccountInput.value = "hero01";
		// The check is run again so that the longer name clears the hint before sending.
		c.SendMessage("AccountInputWarnning");
		Send(c, "BindButton");
		// The Android bind sends the account input as nickname, with an empty mobile.
		Assert.StartsWith("POST /user/androidbind nickname=hero01&mobile=&userid=10001&", GameServerHost.Requests.Single());
		Assert.True(UIClass.BindUserMiddleDone);
		EngineHost.Step();
		Assert.Equal(ChineseConfig.LoginVariable[18], Opened<UISystemPopUp>(cam).Content.text);
		Assert.Equal(1, PlayerPrefs.GetInt("bind_Station"));
	}
}
