/*
 * Drives the mail centre controller inside the engine host against the fake game server.
 * OpenMailCenter builds the map header and the mail centre by hand, assigning every field the
 * controller reads, then activates it and steps the engine until the first tab's panel has rows.
 * The tests then click rows, tabs and buttons, wait on requests recorded by GameServerHost or on
 * changes to the PlayerClass globals, and check labels and flags. Each test calls LoggedIn before
 * OpenMailCenter, and the second test registers its replies with Serve before opening, so even the
 * first list request gets them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 11: the mail centre lists the player's mail under three tabs, marks a mail read, claims an award mail
// (then deletes it) and accepts a friend invite.
public class Job11MailTests : GameTest
{
	/// <summary>
	/// The controller under test, set by OpenMailCenter; Mail and the assertions read its assigned
	/// fields afterwards.
	/// </summary>
	UIMailCenterController mail;

	// The main map with its header (UIPanelUser) and the mail centre prefab opened on it.
	void OpenMailCenter()
	{
		InitDataScene.Prefabs();
		SystemPopUp();
		// Registering the row prefab with its widgets already assigned means every row the
		// controller instantiates carries a ready UIMailDetail.
		Prefab("Prefabs/nornetro/MailCenter/MailDetail", item => {
			UIMailDetail d = item.AddComponent<UIMailDetail>();
			d.Title = Widget<UILabel>(item, "Title");
			d.Date = Widget<UILabel>(item, "Date");
			d.ReadIndex = Widget<UISprite>(item, "ReadIndex");
			d.Frame = Widget<UISprite>(item, "Frame");
			d.SelectedFrame = Child(item, "SelectedFrame");
			d.SelectedFrame.SetActive(false);
			d.ShowDetail = UIEventListener.Get(item);
		});
		IconPrefabs("item");
		AwardEffectsPrefab();

		GameObject root = new GameObject("UI Root");
		GameObject map = Child(root, "Mainmap");
		// The map stays inactive so the components added to it don't run Awake or Start during the
		// test.
		map.SetActive(false);
		UIMain.instance = map.AddComponent<UIMain>();
		map.AddComponent<InitMian2D>();
		UIClass.VipLevel = PlayerClass.Global_UserVipLevel;
		UserInfo(root);

		GameObject go = Child(root, "MailCenter");
		// The centre is built inactive and switched on only once every field below is assigned, so
		// its start-up code never sees a half-wired controller.
		go.SetActive(false);
		mail = go.AddComponent<UIMailCenterController>();
		mail.MailMarksSprite = new List<UISprite>();
		mail.MailMarks = new List<UIEventListener>();
		mail.EventHandlePanel = new List<GameObject>();
		mail.MailNumValue = new UILabel[3];
		mail.MailNumPop = new GameObject[3];
		// One pass per tab: index i gets a tab sprite and listener, an unread pop and count label,
		// and the panel Clip i/Panel i that receives that tab's rows.
		for (int i = 0; i < 3; i++)
		{
			GameObject tab = Child(go, i.ToString());
			mail.MailMarksSprite.Add(tab.AddComponent<UISprite>());
			mail.MailMarks.Add(UIEventListener.Get(tab));
			mail.MailNumPop[i] = Child(tab, "Pop");
			mail.MailNumValue[i] = Widget<UILabel>(tab, "Num");
			mail.EventHandlePanel.Add(Child(Child(go, "Clip" + i), "Panel" + i));
		}
		mail.CurrentPageInfo = Widget<UILabel>(go, "Page");
		mail.LeftIndex = Button(go, "Left", go, "LeftButtonClick", "Sprite");
		mail.RightIndex = Button(go, "Right", go, "RightButtonClick", "Sprite");
		mail.AcceptButton = Button(go, "Accept", go, "AcceptButtonClick", "Sprite");
		mail.RefuseButton = Button(go, "Refuse", go, "RefuseButtonClick", "Sprite");
		mail.DeleteButton = Button(go, "Delete", go, "DeleteButtonClick", "Sprite");
		mail.AwardButton = Button(go, "Award", go, "AcceptCurrentAward", "Sprite");
		mail.CurrentMailTitle = Widget<UILabel>(go, "MailTitle");
		mail.CurrentMailDetail = Widget<UILabel>(go, "MailDetail");
		mail.TipsObj = Child(go, "Tips");
		// Created only so the award tip label can be found by name when an award mail is shown.
		Widget<UILabel>(mail.TipsObj, "tips1v");
		mail.AwardObjInfo = Child(go, "AwardInfo");
		mail.AwardObjName = Widget<UILabel>(mail.AwardObjInfo, "Name");
		mail.Value = Widget<UILabel>(mail.AwardObjInfo, "Value");
		mail.Loading = Child(go, "Loading");
		go.SetActive(true);
		// Waits until the first tab has at least one row, stopping early on any engine error so
		// NoErrors reports it instead of a hang.
		EngineHost.RunUntil(() => mail.EventHandlePanel[0].transform.childCount > 0 || EngineHost.Errors.Count > 0);
		EngineHost.Step();
		NoErrors();
		// Requests made while opening are cleared, so the tests can index the first request caused
		// by their own clicks.
		GameServerHost.Requests.Clear();
	}

	/// <summary>
	/// The row-th child of the tab's panel; GetChild throws if that row doesn't exist.
	/// </summary>
	UIMailDetail Mail(int tab, int row)
	{
		return mail.EventHandlePanel[tab].transform.GetChild(row).GetComponent<UIMailDetail>();
	}

	/// <summary>
	/// Advances the engine until game time has moved on by the given number of seconds.
	/// </summary>
	void Wait(float seconds)
	{
		float end = Time.time + seconds;
		EngineHost.RunUntil(() => Time.time >= end);
	}

	[Fact]
	public void ListsReadsClaimsAndAccepts()
	{
		LoggedIn();
		OpenMailCenter();
		// With the default list each tab's count label reads 1.
		Assert.Equal(new[] { "1", "1", "1" }, new[] { mail.MailNumValue[0].text, mail.MailNumValue[1].text, mail.MailNumValue[2].text });
		Assert.Equal("\u6b22\u8fce", Mail(0, 0).Title.text);
		Assert.Equal("1/1", mail.CurrentPageInfo.text);

		// Opening the first mail sends a view request carrying its msgid and hides the first tab's
		// unread pop.
		Click(Mail(0, 0).gameObject);
		EngineHost.RunUntil(() => GameServerHost.Requests.Count > 0);
		Assert.Contains("/user/mail/act/view", GameServerHost.Requests.ToArray()[0]);
		Assert.Contains("msgid=1", GameServerHost.Requests.ToArray()[0]);
		Assert.Equal("\u6b22\u8fce\u6765\u5230\u6e38\u620f", mail.CurrentMailDetail.text);
		Assert.False(mail.MailNumPop[0].activeSelf);

		Click(mail.MailMarks[1].gameObject);
		UIMailDetail award = Mail(1, 1);
		Click(award.gameObject);
		// The tip shows the award amount after an X; the bag check below expects the same amount
		// of 3.
		Assert.Equal("X3", mail.TipsObj.transform.FindChild("tips1v").GetComponent<UILabel>().text);
		Assert.True(mail.AwardButton.activeSelf);
		Wait(0.6f);
		Click(mail.AwardButton);
		// A successful claim destroys the award row, and Unity's bool conversion of a destroyed
		// object is false, which ends the wait.
		EngineHost.RunUntil(() => !award || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Contains(PlayerClass.Global_ItemList.Cast<StructPlayerItemList>(), i => i.item_id == "11010" && i.item_amount == "3");
		// The claimed mail is deleted, leaving three mails in the global list and one row in the
		// second tab.
		Assert.Equal(3, PlayerClass.Global_MailList.Count);
		Assert.Single(mail.EventHandlePanel[1].transform.GetComponentsInChildren<UIMailDetail>());

		Click(mail.MailMarks[2].gameObject);
		Click(Mail(2, 0).gameObject);
		Assert.True(mail.RefuseButton.activeSelf);
		Wait(0.6f);
		Click(mail.AcceptButton);
		// Accepting the invite grows the friend list to three; the row's flag becomes 2 and refuse
		// hides.
		EngineHost.RunUntil(() => PlayerClass.Global_FriendList.Count == 3 || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("2", Mail(2, 0).flag);
		Assert.False(mail.RefuseButton.activeSelf);
		Assert.Equal(ChineseConfig.MailVar[0], mail.AcceptButton.transform.FindChild("Label").GetComponent<UILabel>().text);
	}

	[Fact]
	public void FullBagAndServerRefusalKeepTheAward()
	{
		LoggedIn();
		// The default list reply is kept, while the gift request is answered with an error.
		string list = DefaultBody("user/mail/act/list");
		Serve("user/mail/act/list", list, "user/mail/act/view", "{\"error\":0}",
			"user/mail/act/gift", "{\"error\":1,\"msg\":\"claimed\"}");
		OpenMailCenter();
		Click(mail.MailMarks[1].gameObject);
		UIMailDetail award = Mail(1, 1);
		Click(award.gameObject);
		int append = PlayerClass.Global_Bag_Append;
		// Lowering Global_Bag_Append by the current free space makes the first claim stop at the
		// full-bag popup checked next; the old value is restored right after.
		PlayerClass.Global_Bag_Append -= PlayerFunctionClass.GetBagSpaceCount();
		Wait(0.6f);
		Click(mail.AwardButton);
		Assert.Equal(ChineseConfig.SaoDangVar[13], mail.transform.parent.FindChild("PopInfo").GetComponent<UISystemPopUp>().Content.text);
		PlayerClass.Global_Bag_Append = append;
		Wait(0.6f);
		Click(mail.AwardButton);
		// The server's refusal arrives as a second popup beside the full-bag one.
		EngineHost.RunUntil(() => mail.transform.parent.GetComponentsInChildren<UISystemPopUp>().Length == 2 || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("claimed", mail.transform.parent.GetComponentsInChildren<UISystemPopUp>()[1].Content.text);
		// A refused claim leaves the mail flag at 1, sends no delete request and adds no item.
		Assert.Equal("1", award.flag);
		Assert.DoesNotContain(GameServerHost.Requests, r => r.Contains("mail/act/del"));
		Assert.DoesNotContain(PlayerClass.Global_ItemList.Cast<StructPlayerItemList>(), i => i.item_id == "11010");
	}
}
