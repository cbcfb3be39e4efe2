/*
 * Exercises the daily sign-in panel, the seven-day panel, the activity list with its reward tiers,
 * gift-bag opening and the news list, each against the game server's scripted answers. Every test
 * builds its controller under the anchor that Anchor returns, keeping the object inactive while
 * its fields are wired and then activating it, so the controller starts with every reference in
 * place. Failures are staged with Serve or an empty route table, recovered by restoring
 * DefaultData and clicking the error panel, and posted requests are checked through
 * GameServerHost.Requests. LoggedIn must run first, since the assertions read the logged-in
 * player's state for user 10001.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 16: daily sign-in and month boxes (activity/dailyinfo, activity/daily, activity/monthaward), the seven-day
// panel (MainActivityClass), activities (activity/list, activity/award), gift bags (activity/openbag), news.
public class Job16ActivitiesTests : GameTest
{
	/// <summary>
	/// Registers the prefabs that every panel here can instantiate: the system pop-up, the item and
	/// weapon icons, the gift-bag icon and the award effects. It then builds a "UI Root" holding an
	/// empty "UIPanelUser" and the "Anchor" it returns.
	/// </summary>
	static GameObject Anchor()
	{
		SystemPopUp();
		IconPrefabs("item", "weapon1");
		Prefab("Prefabs/EquipmentIcon/libao", go => go.AddComponent<UISprite>());
		AwardEffectsPrefab();
		GameObject root = new GameObject("UI Root");
		Child(root, "UIPanelUser");
		return Child(root, "Anchor");
	}

	/// <summary>
	/// Builds the sign-in panel: seven day slots, the month calendar and the box strip with its two
	/// paging buttons, plus the Day and AwardBox prefabs that the calendar and strip fill
	/// themselves from. It returns once the sign count has been drawn.
	/// </summary>
	static UIDailyActivityController DailyScene()
	{
		GameObject anchor = Anchor();
		Prefab("Prefabs/nornetro/ActivityCenter/Day", day => {
			Child(day, "Cover");
			Widget<UISprite>(day, "bg");
			Widget<UILabel>(day, "Label");
		});
		Prefab("Prefabs/nornetro/ActivityCenter/AwardBox", box => {
			UIAwardBox b = box.AddComponent<UIAwardBox>();
			b.Icon = Widget<UISprite>(box, "Icon");
			b.Times = Widget<UILabel>(box, "Times");
			b.AwardButton = Button(box, "Button");
			b.EventAction = UIEventListener.Get(b.AwardButton);
		});

		GameObject go = Child(anchor, "DailyActivity");
		// A component added to an inactive object starts only on activation, so every field set
		// below is present when the controller first runs.
		go.SetActive(false);
		UIDailyActivityController c = go.AddComponent<UIDailyActivityController>();
		c.AwardIcon = new UISprite[7];
		c.AwardValue = new UILabel[7];
		c.EventHandle = new UIEventListener[7];
		for (int i = 0; i < 7; i++)
		{
			GameObject slot = Child(go, "Day" + i);
			// Each slot's cover and receive button start hidden; the controller shows the receive
			// button of the day that can be claimed, which is slot 1 with the default data.
			Child(slot, "Cover").SetActive(false);
			Widget<UISprite>(slot, "DayBG");
			c.AwardIcon[i] = Widget<UISprite>(slot, "Icon");
			c.AwardValue[i] = Widget<UILabel>(slot, "Value");
			c.EventHandle[i] = UIEventListener.Get(Child(slot, "Receive"));
			c.EventHandle[i].gameObject.SetActive(false);
		}
		c.CloseAction = UIEventListener.Get(Child(go, "Close"));
		c.DailySinController = Widget<UIGenerateDaily>(go, "Calendar");
		c.DailySinController.SignTimes = Widget<UILabel>(go, "SignTimes");
		c.AwardBoxController = Widget<UIGenerateAwardBox>(go, "Boxes");
		c.AwardBoxController.PageButtonEvent = new[] { "LeftButton", "RightButton" }
			.Select(n => UIEventListener.Get(Button(c.AwardBoxController.gameObject, n))).ToArray();
		// Starts empty, so the test can wait for its first entry as the sign that a month-box
		// claim has come back.
		c.AwardBoxRecieved = new List<string>();
		go.SetActive(true);
		// The sign count label gets text only after the dailyinfo answer is shown, so this waits
		// for the server round trip; an engine error also ends the wait and is reported by
		// NoErrors.
		EngineHost.RunUntil(() => c.DailySinController.SignTimes.text != "" || EngineHost.Errors.Count > 0);
		EngineHost.Step();
		NoErrors();
		return c;
	}

	/// <summary>
	/// Single throws when no box, or more than one, carries the value, so a strip drawn with a box
	/// missing or duplicated fails here.
	/// </summary>
	static UIAwardBox Box(UIDailyActivityController c, string value)
	{
		return c.AwardBoxController.GetComponentsInChildren<UIAwardBox>().Single(x => x.AwardBoxValue == value);
	}

	[Fact]
	public void DailySignInClaimsTodayAndMonthBox()
	{
		LoggedIn();
		int bags = PlayerClass.Global_BonusList.Count;
		UIDailyActivityController c = DailyScene();
		Assert.Equal("11010", c.AwardIcon[1].spriteName);
		Assert.Equal("2", c.AwardValue[1].text); // 1 with the VIP 1 sign-in bonus of 10%, rounded up
		Assert.Equal("3", c.DailySinController.SignTimes.text);
		Assert.True(c.EventHandle[1].gameObject.activeSelf);
		Assert.Equal(DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month), c.DailySinController.transform.childCount);
		Assert.False(Box(c, "7").AwardButton.GetComponent<BoxCollider>().enabled); // 3 signed days reach only box 3

		// Claiming today raises the sign count from 3 to 4 and marks today's seven-day reward as
		// received (status 1).
		Click(c.EventHandle[1].gameObject);
		EngineHost.RunUntil(() => !c.EventHandle[1].gameObject.activeSelf || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("4", c.DailySinController.SignTimes.text);
		Assert.Equal(1, UIClass.TodayMainActivityReceivedStatus);
		Assert.Equal(2050, PlayerClass.Global_Gold);

		EngineHost.Step();
		// With 4 signed days, box 3 is within reach; its claim posts award=3 and adds one gift bag
		// to the player's list.
		Click(Box(c, "3").AwardButton);
		EngineHost.RunUntil(() => c.AwardBoxRecieved.Count > 0 || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Contains(GameServerHost.Requests, q => q.StartsWith("POST /activity/monthaward") && q.Contains("award=3"));
		Assert.Equal(bags + 1, PlayerClass.Global_BonusList.Count);
		// Paging away and back redraws the boxes: the claimed one stays claimed.
		Click(c.AwardBoxController.PageButtonEvent[1].gameObject);
		// The time is taken before the wait so that 0.6 seconds of game time pass between paging
		// right and paging back.
		float t = Time.time;
		EngineHost.RunUntil(() => Time.time > t + 0.6f);
		Click(c.AwardBoxController.PageButtonEvent[0].gameObject);
		EngineHost.Step();
		// After the redraw, box 3 stays disabled and shows the claimed label, so the claim is
		// remembered beyond the button's own state.
		Assert.False(Box(c, "3").AwardButton.GetComponent<BoxCollider>().enabled);
		Assert.Equal(ChineseConfig.MailVar[1], Box(c, "3").AwardButton.transform.Find("Label").GetComponent<UILabel>().text);
	}

	[Fact]
	public void SignInErrorShowsMessageAndKeepsDay()
	{
		LoggedIn();
		// Serve takes route and body pairs and answers only those routes, so dailyinfo keeps its
		// default body and the panel opens as before; only the claim itself is refused.
		Serve("activity/dailyinfo", DefaultBody("activity/dailyinfo"),
			"activity/daily", "{\"error\":2,\"msg\":\"signed today\"}");
		UIDailyActivityController c = DailyScene();
		Click(c.EventHandle[1].gameObject);
		EngineHost.RunUntil(() => c.transform.parent.GetComponentsInChildren<UISystemPopUp>().Length > 0 || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("signed today", LastPopUp(c.transform.parent.gameObject).Content.text);
		// The refused claim leaves the count at 3 and today's receive button showing.
		Assert.Equal("3", c.DailySinController.SignTimes.text);
		Assert.True(c.EventHandle[1].gameObject.activeSelf);
	}

	[Fact]
	public void SevenDayPanelShowsTodayFromDailyInfoAndClaims()
	{
		LoggedIn();
		InitDataScene.Prefabs();
		// With no route answering, MainActivityClass raises the error panel; clearing
		// UIClass.ErrorPanle beforehand lets the wait see a new panel rather than a leftover one.
		Serve(); // no route answers: the error pop-up's retry loads the info
		UIClass.ErrorPanle = null;
		MainActivityClass info = Child(new GameObject("Map"), "Main").AddComponent<MainActivityClass>();
		EngineHost.RunUntil(() => UIClass.ErrorPanle != null || EngineHost.Errors.Count > 0);
		NoErrors();
		// The routes answer again from the default data before the error panel is clicked, so its
		// retry loads the info and the panel is cleared.
		GameServerHost.DataDir = DefaultData;
		Click(UIClass.ErrorPanle);
		EngineHost.RunUntil(() => info.DataLoadDone || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.True(UIClass.ErrorPanle == null);
		// Condition 2 makes day 2 today, which fixes the station icons checked below: index 0
		// behind, index 1 waiting.
		Assert.Equal(2, UIClass.TodayMainActivityCurrentCondition);

		GameObject anchor = Anchor();
		GameObject go = Child(anchor, "MainActivity");
		go.SetActive(false);
		UIMainActivityController c = go.AddComponent<UIMainActivityController>();
		c.ActivityStationIcon = new UISprite[7];
		c.ActivityReceived = new GameObject[7];
		c.ActivityWait = new GameObject[7];
		c.ActivityBGStation = new UISprite[7];
		c.AcitivityAwardValue = new UILabel[7];
		for (int i = 0; i < 7; i++)
		{
			c.ActivityStationIcon[i] = Widget<UISprite>(go, "Station" + i);
			c.ActivityReceived[i] = Child(go, "Received" + i);
			c.ActivityWait[i] = Child(go, "Wait" + i);
			c.ActivityBGStation[i] = Widget<UISprite>(go, "BG" + i);
			c.AcitivityAwardValue[i] = Widget<UILabel>(go, "Value" + i);
			// Each value label reads its own day number, 1 to 7; the effect checked at the end
			// reads X2, the value of today's slot, day 2.
			c.AcitivityAwardValue[i].text = (i + 1).ToString();
		}
		// The button sends ReceiveCurrentActivityAward to the panel's own object when clicked.
		GameObject button = Button(go, "Button", go, "ReceiveCurrentActivityAward");
		c.ButtonBG = button.transform.Find("Background").GetComponent<UISprite>();
		c.ButtonLabel = button.transform.Find("Label").GetComponent<UILabel>();
		go.SetActive(true);
		EngineHost.Step();
		Assert.Equal("huodong008", c.ActivityStationIcon[0].spriteName); // day 1 is behind
		Assert.Equal("huodong007", c.ActivityStationIcon[1].spriteName); // day 2 is today, not yet taken
		Assert.True(c.ActivityWait[1].activeSelf);

		Click(button);
		// Unity reports a destroyed object as equal to null, so this waits for the panel to close
		// itself after the claim.
		EngineHost.RunUntil(() => go == null || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal(1, UIClass.TodayMainActivityReceivedStatus);
		Assert.Equal(4, PlayerClass.Global_ItemList.Count);
		Assert.Equal("X2", anchor.transform.Find("effection").GetComponent<UIAwardItemEffects>().ItemNum.text);
	}

	/// <summary>
	/// Builds the activity list panel together with its row, info and tier prefabs. The first list
	/// request fails, and the error panel's retry is the one that loads the list.
	/// </summary>
	[Fact]
	public void ActivityListShowsTiersAndClaimsOne()
	{
		LoggedIn();
		int bags = PlayerClass.Global_BonusList.Count;
		GameObject anchor = Anchor();
		Prefab("Prefabs/nornetro/ActivityCenter/UpgradeActivity", row => {
			UIUpgradeActivityDetail d = row.AddComponent<UIUpgradeActivityDetail>();
			d.Title = Widget<UILabel>(row, "Title");
			d.ShineeFrame = Child(row, "Frame");
		});
		Prefab("Prefabs/nornetro/ActivityCenter/UpgraderActivityInfo1", info => {
			Widget<UILabel>(info, "Title");
			Widget<UILabel>(info, "content");
		});
		Prefab("Prefabs/nornetro/ActivityCenter/UpgraderActivityInfo2", tier => {
			UIUpgradeActivityBonusInfo t = tier.AddComponent<UIUpgradeActivityBonusInfo>();
			t.BonusCondition = Widget<UILabel>(tier, "Condition");
			GameObject receive = Button(tier, "Button", tier, "ReceiveCurrentAward");
			t.awardButtonBG = receive.transform.Find("Background").GetComponent<UISprite>();
			t.awardButtonLabel = receive.transform.Find("Label").GetComponent<UILabel>();
			t.bouseHand = Child(tier, "Hand");
		});

		GameObject go = Child(anchor, "UpgradeActivityPanel(Clone)");
		go.SetActive(false);
		UIUpgradeActivityController c = go.AddComponent<UIUpgradeActivityController>();
		c.UIGrid = Child(go, "Grid");
		c.UpgradeInfoUIGrid = Child(go, "InfoGrid");
		c.UISetsPanel = Child(go, "Sets");
		c.UpgradeActivityPanel = Widget<UIPanel>(go, "ListPanel");
		c.UpgradeActivityInfoPanel = Widget<UIPanel>(go, "InfoPanel");
		c.Title = Widget<UILabel>(go, "Title");
		c.Loading = Child(go, "Loading");
		c.CurrentPageNum = Widget<UILabel>(go, "Page");
		c.PageButton = new[] { Button(go, "Left", go, "LeftButtonClick"), Button(go, "Right", go, "RightButtonClick") };
		c.closeHand = Child(go, "CloseHand");
		InitDataScene.Prefabs();
		// Serve with no pairs leaves no route answering, so activation raises the error panel; the
		// default data is restored only after it appears.
		Serve(); // the list fails first: the error pop-up's button asks again
		UIClass.ErrorPanle = null;
		go.SetActive(true);
		EngineHost.RunUntil(() => UIClass.ErrorPanle != null || EngineHost.Errors.Count > 0);
		NoErrors();
		GameServerHost.DataDir = DefaultData;
		Click(UIClass.ErrorPanle);
		// The loading object hides once the list is drawn, which gives two rows on one page.
		EngineHost.RunUntil(() => !c.Loading.activeSelf || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal(2, c.UIGrid.GetComponentsInChildren<UIUpgradeActivityDetail>().Length);
		Assert.Equal("1/1", c.CurrentPageNum.text);
		// One claimable tier across both activities gives a gift count of 1.
		Assert.Equal(1, PlayerClass.Global_UserActivityGiftCount); // activity 1 has one claimable tier, activity 2 none
		UIUpgradeActivityBonusInfo[] tiers = c.UpgradeInfoUIGrid.GetComponentsInChildren<UIUpgradeActivityBonusInfo>();
		Assert.Equal("\u7b49\u7ea7\u8fbe\u52303\u7ea7", tiers[0].BonusCondition.text);
		Assert.Equal(ChineseConfig.MailVar[2], tiers[1].awardButtonLabel.text); // not reached yet

		// The parent of awardButtonBG is the receive button made in the tier prefab, so this
		// clicks tier 0's claim.
		Click(tiers[0].awardButtonBG.transform.parent.gameObject);
		// The label switching to the claimed text marks the end of the round trip; the request
		// carries aid=1 and condition=3, the level that tier 0 asks for.
		EngineHost.RunUntil(() => tiers[0].awardButtonLabel.text == ChineseConfig.MailVar[1] || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Contains(GameServerHost.Requests, q => q.StartsWith("POST /activity/award") && q.Contains("aid=1") && q.Contains("condition=3"));
		Assert.Equal(bags + 1, PlayerClass.Global_BonusList.Count);
		// The claim also writes the player-prefs key for user 10001 with suffix H15.
		Assert.True(PlayerPrefs.HasKey("10001H15"));
	}

	[Fact]
	public void GiftBagListsContentsAndOpens()
	{
		LoggedIn();
		PlayerPrefs.SetInt("10001H17", 1); // the bag guide is done
		GameObject anchor = Anchor();
		BasicUIController header = CoinBar(anchor);
		// The red coins are zeroed here, so the 100 the header shows after opening is not a value
		// the test set.
		PlayerClass.Global_RedCoins = 0;
		GameObject go = Child(anchor, "BonusDetailInfo");
		go.SetActive(false);
		UIBonusDetailInfo d = go.AddComponent<UIBonusDetailInfo>();
		d.Name = Widget<UILabel>(go, "Name");
		d.Icon = Widget<UISprite>(go, "Icon");
		d.Content = Widget<UILabel>(go, "Content");
		d.BonusItemEffection = Child(go, "Effection");
		// The effect object gets a count label and stays hidden until an opening shows it.
		d.BonusItemEffection.AddComponent<UIAwardItemEffects>().ItemNum = Widget<UILabel>(d.BonusItemEffection, "Num");
		d.BonusItemEffection.SetActive(false);
		go.SetActive(true);
		ActivityBonusStruct bag = PlayerClass.Global_BonusList[0];
		// Loads the first bag of the player's list; its contents are listed in one line in the
		// content label.
		d.SetCurrentLibao(bag);
		Assert.Equal("\u653b\u51fb\u836f\u6c34X2\u3001\u957f\u5251X1", d.Content.text);

		// Opening posts the bag's id (1), removes the bag from the list, sets the first item's
		// amount to 5 and closes the panel.
		d.OpenCurrentBones();
		EngineHost.RunUntil(() => go == null || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Contains(GameServerHost.Requests, q => q.StartsWith("POST /activity/openbag") && q.Contains("id=1"));
		Assert.DoesNotContain(bag, PlayerClass.Global_BonusList);
		Assert.Equal("100", header.redCardLabel.text);
		Assert.Equal("5", ((StructPlayerItemList)PlayerClass.Global_ItemList[0]).item_amount);
	}

	[Fact]
	public void NewsListShowsFirstNewsContent()
	{
		LoggedIn();
		GameObject anchor = Anchor();
		Prefab("Prefabs/nornetro/ActivityCenter/AnounceMent", row => {
			UIAnnounceMentDetail d = row.AddComponent<UIAnnounceMentDetail>();
			d.Title = Widget<UILabel>(row, "Title");
			d.ShineeFrame = Child(row, "Frame");
		});
		Prefab("Prefabs/nornetro/ActivityCenter/AnnounceInfo", info => {
			info.AddComponent<BoxCollider>();
			Widget<UILabel>(info, "content");
		});
		GameObject go = Child(anchor, "Announcement");
		go.SetActive(false);
		UIAnnouncementController c = go.AddComponent<UIAnnouncementController>();
		c.AnnounceMentTitle = Widget<UILabel>(go, "Title");
		c.UIGrid = Child(go, "Grid");
		c.AnnounceInfoUIGrid = Child(go, "InfoGrid");
		c.CurrentPageNum = Widget<UILabel>(go, "Page");
		c.PageButton = new[] { Button(go, "Left", go, "LeftButtonClick"), Button(go, "Right", go, "RightButtonClick") };
		c.UISetsPanel = Child(go, "Sets");
		c.AnnounceMentPanel = Widget<UIPanel>(go, "ListPanel");
		c.AnnounceMentInfoPanel = Widget<UIPanel>(go, "InfoPanel");
		c.Loading = Child(go, "Loading");
		c.CurrentAnnouceTitle = Widget<UILabel>(go, "NewsTitle");
		go.SetActive(true);
		// A single frame is enough for the news rows and the first item's content to be filled; no
		// wait loop is needed.
		EngineHost.Step();
		NoErrors();
		Assert.False(c.Loading.activeSelf);
		Assert.Equal(new[] { "\u5f00\u670d\u516c\u544a", "\u6d3b\u52a8\u516c\u544a" }, c.UIGrid.GetComponentsInChildren<UIAnnounceMentDetail>().Select(r => r.Title.text));
		Assert.Equal("\u5f00\u670d\u516c\u544a", c.CurrentAnnouceTitle.text);
		Assert.Equal("\u6b22\u8fce\u6765\u5230\u6e38\u620f", c.AnnounceInfoUIGrid.transform.GetChild(0).Find("content").GetComponent<UILabel>().text);
		Assert.Equal("1/1", c.CurrentPageNum.text);
	}
}
