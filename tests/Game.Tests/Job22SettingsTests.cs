/*
 * Drives the settings panel, the share box it opens and the exit box. The constructor logs in,
 * switches sound and music on, registers the pop-up and the share box prefab, and makes the root.
 * Settings builds nine buttons in a fixed order, each with a Background sprite and a Label, and
 * Sprite reads that sprite, which is how a switch shows its state. Shared opens the share box from
 * the settings, stands in for the share SDK's success message and waits for either the box to go
 * or a pop-up beside it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 22: the settings panel (sound and music switches, log out), the share box it opens (/user/share after the share
// SDK reports success) and the exit box.
public class Job22SettingsTests : GameTest
{
	GameObject root;

	public Job22SettingsTests()
	{
		LoggedIn();
		// Both flags start at 1, so both switches show as on.
		UIClass.AudionActive = UIClass.MusicActive = 1;
		SystemPopUp();
		Prefab("Prefabs/Garrorio/ShareToFriendsPop", p => {
			UIShareController s = p.AddComponent<UIShareController>();
			s.TitleIcon = Widget<UISprite>(p, "TitleIcon");
			s.AwardObj = Child(p, "Award");
			s.ExitEvent = UIEventListener.Get(Child(p, "ExitButton"));
			s.ShareEvent = UIEventListener.Get(Child(p, "ShareButton"));
			s.SharePanel = Child(p, "SharePanel");
		});
		root = new GameObject("UI Root");
	}

	UISettingController Settings()
	{
		GameObject go = Child(root, "SystemSetting");
		go.SetActive(false);
		UISettingController c = go.AddComponent<UISettingController>();
		// This order defines the EventHandle indexes: 0 sound, 1 bind, 3 log out, 5 music, 7
		// share, 8 push.
		string[] names = { "AudioButton", "BindButton", "AccountButton", "CancleButton", "CloseButton", "MusicButton", "HelpButton", "ShareButton", "PushButton" };
		GameObject buttons = Child(go, "SettingController");
		c.EventHandle = names.Select(n => {
			GameObject b = Child(buttons, n);
			Widget<UISprite>(b, "Background");
			Widget<UILabel>(b, "Label");
			return UIEventListener.Get(b);
		}).ToList();
		c.Content = Widget<UILabel>(go, "Content");
		c.PushLabel = Widget<UILabel>(go, "PushLabel");
		go.SetActive(true);
		EngineHost.Step();
		return c;
	}

	static string Sprite(UIEventListener button)
	{
		return button.transform.Find("Background").GetComponent<UISprite>().spriteName;
	}

	[Fact]
	public void SwitchesSoundAndMusicThenLogsOut()
	{
		// Music needs a MusicManage and the Music/BGM_0 clip, which plays again when music is
		// switched back on.
		GameObject music = new GameObject("MusicManage");
		music.AddComponent<MusicManage>();
		AudioClip bgm = new AudioClip();
		EngineHost.AddResource("Music/BGM_0", bgm);
		UISettingController c = Settings();
		NoErrors();
		Assert.Equal("xitong002", Sprite(c.EventHandle[0]));
		Assert.Equal("xitong004", Sprite(c.EventHandle[5]));
		Assert.Equal(ChineseConfig.BindVar[4], c.EventHandle[1].transform.Find("Label").GetComponent<UILabel>().text);
		Assert.False(c.EventHandle[8].gameObject.activeSelf); // push is not offered

		Click(c.EventHandle[0].gameObject);
		// A switch turned off changes its sprite (xitong002 to 003 for sound) and writes 0 to
		// PlayerPrefs and the UIClass flag.
		Assert.Equal("xitong003", Sprite(c.EventHandle[0]));
		Assert.Equal(0, PlayerPrefs.GetInt("Audio"));
		Assert.Equal(0, UIClass.AudionActive);
		Click(c.EventHandle[5].gameObject);
		Assert.Equal("xitong005", Sprite(c.EventHandle[5]));
		Assert.Equal(0, PlayerPrefs.GetInt("Music"));
		Click(c.EventHandle[5].gameObject);
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
		Assert.Same(bgm, music.GetComponent<AudioSource>().clip);

		// Set before logging out, to see it reset to 0.
		FeedbackClass.Global_GameMode = 3;
		// Log out loads Transition on to InitData-iphone and empties the player's equipment and
		// role lists.
		Click(c.EventHandle[3].gameObject);
		NoErrors();
		Assert.Equal("Transition", EngineHost.RequestedLevel);
		Assert.Equal("InitData-iphone", UIClass.NextSceneName);
		Assert.Equal("Mainmap2D-iphone", UIClass.BackToMeNum);
		Assert.Empty(PlayerClass.Global_EquipmentList);
		Assert.Empty(PlayerClass.Global_RoleList);
		Assert.Equal(0, FeedbackClass.Global_GameMode);
	}

	[Fact]
	public void BoundAccountShowsItsNameAndExitBoxLeavesOrStays()
	{
		// A bound account hides the bind button and shows the account name after AccountInfo[0].
		PlayerPrefs.SetInt("bind_Station", 1);
		UISettingController c = Settings();
		Assert.False(c.EventHandle[1].gameObject.activeSelf);
		Assert.Equal(ChineseConfig.AccountInfo[0] + "\u52c7\u8005", c.Content.text);

		UIExit no = ExitBox(), yes = ExitBox();
		// NO destroys its own box; Unity's Destroy takes effect after the frame, hence the step,
		// and == null uses Unity's own comparison.
		Click(no.buttonNO.gameObject);
		EngineHost.Step();
		Assert.True(no == null);
		Assert.Null(EngineHost.RequestedLevel);
		// YES requests the MainMap level.
		Click(yes.buttonYES.gameObject);
		Assert.Equal("MainMap", EngineHost.RequestedLevel);
	}

	UIExit ExitBox()
	{
		GameObject box = Child(root, "Exit");
		box.SetActive(false);
		UIExit exit = box.AddComponent<UIExit>();
		exit.buttonYES = UIEventListener.Get(Child(box, "btnYES"));
		exit.buttonNO = UIEventListener.Get(Child(box, "btnNO"));
		box.SetActive(true);
		EngineHost.Step();
		return exit;
	}

	// The share box from the settings panel; the share SDK (an Android call that does nothing here) answers success.
	UIShareController Shared()
	{
		UISettingController c = Settings();
		// Share hides every settings button and opens the share box under the root.
		Click(c.EventHandle[7].gameObject);
		Assert.All(c.transform.Find("SettingController").Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));
		UIShareController share = root.GetComponentInChildren<UIShareController>();
		EngineHost.Step();
		Click(share.ShareEvent.gameObject);
		share.SendMessage("UpdateShareSuccess");
		// Success destroys the box; a refusal leaves it with a pop-up beside it.
		EngineHost.RunUntil(() => share == null || share.transform.parent.GetComponentInChildren<UISystemPopUp>() != null || EngineHost.Errors.Count > 0);
		NoErrors();
		return share;
	}

	[Fact]
	public void ShareReportsTheVipShareAndReloadsThePlayer()
	{
		UIShareController share = Shared();
		Assert.True(share == null);
		string post = GameServerHost.Requests.Single(r => r.Contains("/user/share"));
		Assert.Contains("userid=10001&id=1&", post); // id: the VIP level shared
		// The code is Http.Encrypt of the user id, "user", "share" and the client key.
		Assert.Contains("code=" + Http.Encrypt("10001" + "user" + "share" + PlayerClass.Global_ClientKey), post);
		// The reloaded player now holds 120 red diamonds.
		Assert.Equal(120, PlayerClass.Global_RedCoins);
	}

	[Fact]
	public void RefusedShareShowsTheServerMessage()
	{
		Serve("user/share", "{\"error\":1,\"msg\":\"shared today\"}");
		UIShareController share = Shared();
		// A refused share leaves the box open, shows the server's msg and keeps 100 red diamonds.
		Assert.False(share == null);
		Assert.Equal("shared today", root.GetComponentInChildren<UISystemPopUp>().Content.text);
		Assert.Equal(100, PlayerClass.Global_RedCoins);
	}
}
