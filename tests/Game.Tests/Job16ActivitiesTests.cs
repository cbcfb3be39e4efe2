using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 16: daily sign-in and month boxes (activity/dailyinfo, activity/daily, activity/monthaward), the seven-day
// panel (MainActivityClass), activities (activity/list, activity/award), gift bags (activity/openbag), news.
public class Job16ActivitiesTests : GameTest
{
	static GameObject C(GameObject parent, string name) { return InitDataScene.Child(parent, name); }
	static T W<T>(GameObject parent, string name) where T : Component { return C(parent, name).AddComponent<T>(); }

	// A button as the prefabs have it: collider, background sprite and label.
	static GameObject Button(GameObject parent, string name, GameObject target, string function)
	{
		GameObject b = C(parent, name);
		b.AddComponent<BoxCollider>();
		W<UISprite>(b, "Background");
		W<UILabel>(b, "Label");
		UIButtonMessage m = b.AddComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = function;
		return b;
	}

	static GameObject Anchor()
	{
		Job14ArenaTests.PopUpPrefabs();
		foreach (string p in new[] { "Prefabs/IconPrefabs/item", "Prefabs/IconPrefabs/weapon1", "Prefabs/EquipmentIcon/libao" }) Prefab(p, typeof(UISprite));
		GameObject fx = Prefab("Prefabs/nornetro/MissionCenter/AwardItemEffects", typeof(UIAwardItemEffects));
		fx.GetComponent<UIAwardItemEffects>().ItemNum = W<UILabel>(fx, "Num");
		GameObject root = new GameObject("UI Root");
		C(root, "UIPanelUser");
		return C(root, "Anchor");
	}

	static UIDailyActivityController DailyScene()
	{
		GameObject anchor = Anchor();
		GameObject day = Prefab("Prefabs/nornetro/ActivityCenter/Day");
		C(day, "Cover");
		W<UISprite>(day, "bg");
		W<UILabel>(day, "Label");
		GameObject box = Prefab("Prefabs/nornetro/ActivityCenter/AwardBox", typeof(UIAwardBox));
		UIAwardBox b = box.GetComponent<UIAwardBox>();
		b.Icon = W<UISprite>(box, "Icon");
		b.Times = W<UILabel>(box, "Times");
		b.AwardButton = Button(box, "Button", null, "");
		b.EventAction = UIEventListener.Get(b.AwardButton);

		GameObject go = C(anchor, "DailyActivity");
		go.SetActive(false);
		UIDailyActivityController c = go.AddComponent<UIDailyActivityController>();
		c.AwardIcon = new UISprite[7];
		c.AwardValue = new UILabel[7];
		c.EventHandle = new UIEventListener[7];
		for (int i = 0; i < 7; i++)
		{
			GameObject slot = C(go, "Day" + i);
			C(slot, "Cover").SetActive(false);
			W<UISprite>(slot, "DayBG");
			c.AwardIcon[i] = W<UISprite>(slot, "Icon");
			c.AwardValue[i] = W<UILabel>(slot, "Value");
			c.EventHandle[i] = UIEventListener.Get(C(slot, "Receive"));
			c.EventHandle[i].gameObject.SetActive(false);
		}
		c.CloseAction = UIEventListener.Get(C(go, "Close"));
		c.DailySinController = W<UIGenerateDaily>(go, "Calendar");
		c.DailySinController.SignTimes = W<UILabel>(go, "SignTimes");
		c.AwardBoxController = W<UIGenerateAwardBox>(go, "Boxes");
		c.AwardBoxController.PageButtonEvent = new[] { "LeftButton", "RightButton" }
			.Select(n => UIEventListener.Get(Button(c.AwardBoxController.gameObject, n, null, ""))).ToArray();
		c.AwardBoxRecieved = new List<string>();
		go.SetActive(true);
		EngineHost.RunUntil(() => c.DailySinController.SignTimes.text != "" || EngineHost.Errors.Count > 0);
		EngineHost.Step();
		NoErrors();
		return c;
	}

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

		Click(c.EventHandle[1].gameObject);
		EngineHost.RunUntil(() => !c.EventHandle[1].gameObject.activeSelf || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("4", c.DailySinController.SignTimes.text);
		Assert.Equal(1, UIClass.TodayMainActivityReceivedStatus);
		Assert.Equal(2050, PlayerClass.Global_Gold);

		EngineHost.Step();
		Click(Box(c, "3").AwardButton);
		EngineHost.RunUntil(() => c.AwardBoxRecieved.Count > 0 || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Contains(GameServerHost.Requests, q => q.StartsWith("POST /activity/monthaward") && q.Contains("award=3"));
		Assert.Equal(bags + 1, PlayerClass.Global_BonusList.Count);
		// Paging away and back redraws the boxes: the claimed one stays claimed.
		Click(c.AwardBoxController.PageButtonEvent[1].gameObject);
		float t = Time.time;
		EngineHost.RunUntil(() => Time.time > t + 0.6f);
		Click(c.AwardBoxController.PageButtonEvent[0].gameObject);
		EngineHost.Step();
		Assert.False(Box(c, "3").AwardButton.GetComponent<BoxCollider>().enabled);
		Assert.Equal(ChineseConfig.MailVar[1], Box(c, "3").AwardButton.transform.Find("Label").GetComponent<UILabel>().text);
	}

	[Fact]
	public void SignInErrorShowsMessageAndKeepsDay()
	{
		LoggedIn();
		Serve("activity/dailyinfo", System.IO.File.ReadAllText(System.IO.Path.Combine(DefaultData, "activity/dailyinfo.json")),
			"activity/daily", "{\"error\":2,\"msg\":\"signed today\"}");
		UIDailyActivityController c = DailyScene();
		Click(c.EventHandle[1].gameObject);
		EngineHost.RunUntil(() => c.transform.parent.GetComponentsInChildren<UISystemPopUp>().Length > 0 || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("signed today", Job14ArenaTests.LastPopUp(c.transform.parent.gameObject).Content.text);
		Assert.Equal("3", c.DailySinController.SignTimes.text);
		Assert.True(c.EventHandle[1].gameObject.activeSelf);
	}

	[Fact]
	public void SevenDayPanelShowsTodayFromDailyInfoAndClaims()
	{
		LoggedIn();
		MainActivityClass info = new GameObject("Main").AddComponent<MainActivityClass>();
		EngineHost.RunUntil(() => info.DataLoadDone || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal(2, UIClass.TodayMainActivityCurrentCondition);

		GameObject anchor = Anchor();
		GameObject go = C(anchor, "MainActivity");
		go.SetActive(false);
		UIMainActivityController c = go.AddComponent<UIMainActivityController>();
		c.ActivityStationIcon = new UISprite[7];
		c.ActivityReceived = new GameObject[7];
		c.ActivityWait = new GameObject[7];
		c.ActivityBGStation = new UISprite[7];
		c.AcitivityAwardValue = new UILabel[7];
		for (int i = 0; i < 7; i++)
		{
			c.ActivityStationIcon[i] = W<UISprite>(go, "Station" + i);
			c.ActivityReceived[i] = C(go, "Received" + i);
			c.ActivityWait[i] = C(go, "Wait" + i);
			c.ActivityBGStation[i] = W<UISprite>(go, "BG" + i);
			c.AcitivityAwardValue[i] = W<UILabel>(go, "Value" + i);
			c.AcitivityAwardValue[i].text = (i + 1).ToString();
		}
		GameObject button = Button(go, "Button", go, "ReceiveCurrentActivityAward");
		c.ButtonBG = button.transform.Find("Background").GetComponent<UISprite>();
		c.ButtonLabel = button.transform.Find("Label").GetComponent<UILabel>();
		go.SetActive(true);
		EngineHost.Step();
		Assert.Equal("huodong008", c.ActivityStationIcon[0].spriteName); // day 1 is behind
		Assert.Equal("huodong007", c.ActivityStationIcon[1].spriteName); // day 2 is today, not yet taken
		Assert.True(c.ActivityWait[1].activeSelf);

		Click(button);
		EngineHost.RunUntil(() => go == null || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal(1, UIClass.TodayMainActivityReceivedStatus);
		Assert.Equal(4, PlayerClass.Global_ItemList.Count);
		Assert.Equal("X2", anchor.transform.Find("effection").GetComponent<UIAwardItemEffects>().ItemNum.text);
	}

	[Fact]
	public void ActivityListShowsTiersAndClaimsOne()
	{
		LoggedIn();
		int bags = PlayerClass.Global_BonusList.Count;
		GameObject anchor = Anchor();
		GameObject row = Prefab("Prefabs/nornetro/ActivityCenter/UpgradeActivity", typeof(UIUpgradeActivityDetail));
		row.GetComponent<UIUpgradeActivityDetail>().Title = W<UILabel>(row, "Title");
		row.GetComponent<UIUpgradeActivityDetail>().ShineeFrame = C(row, "Frame");
		GameObject info1 = Prefab("Prefabs/nornetro/ActivityCenter/UpgraderActivityInfo1");
		W<UILabel>(info1, "Title");
		W<UILabel>(info1, "content");
		GameObject tier = Prefab("Prefabs/nornetro/ActivityCenter/UpgraderActivityInfo2", typeof(UIUpgradeActivityBonusInfo));
		UIUpgradeActivityBonusInfo t = tier.GetComponent<UIUpgradeActivityBonusInfo>();
		t.BonusCondition = W<UILabel>(tier, "Condition");
		GameObject receive = Button(tier, "Button", tier, "ReceiveCurrentAward");
		t.awardButtonBG = receive.transform.Find("Background").GetComponent<UISprite>();
		t.awardButtonLabel = receive.transform.Find("Label").GetComponent<UILabel>();
		t.bouseHand = C(tier, "Hand");

		GameObject go = C(anchor, "UpgradeActivityPanel(Clone)");
		go.SetActive(false);
		UIUpgradeActivityController c = go.AddComponent<UIUpgradeActivityController>();
		c.UIGrid = C(go, "Grid");
		c.UpgradeInfoUIGrid = C(go, "InfoGrid");
		c.UISetsPanel = C(go, "Sets");
		c.UpgradeActivityPanel = W<UIPanel>(go, "ListPanel");
		c.UpgradeActivityInfoPanel = W<UIPanel>(go, "InfoPanel");
		c.Title = W<UILabel>(go, "Title");
		c.Loading = C(go, "Loading");
		c.CurrentPageNum = W<UILabel>(go, "Page");
		c.PageButton = new[] { Button(go, "Left", go, "LeftButtonClick"), Button(go, "Right", go, "RightButtonClick") };
		c.closeHand = C(go, "CloseHand");
		go.SetActive(true);
		EngineHost.RunUntil(() => !c.Loading.activeSelf || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal(2, c.UIGrid.GetComponentsInChildren<UIUpgradeActivityDetail>().Length);
		Assert.Equal("1/1", c.CurrentPageNum.text);
		UIUpgradeActivityBonusInfo[] tiers = c.UpgradeInfoUIGrid.GetComponentsInChildren<UIUpgradeActivityBonusInfo>();
		Assert.Equal("\u7b49\u7ea7\u8fbe\u52303\u7ea7", tiers[0].BonusCondition.text);
		Assert.Equal(ChineseConfig.MailVar[2], tiers[1].awardButtonLabel.text); // not reached yet

		Click(tiers[0].awardButtonBG.transform.parent.gameObject);
		EngineHost.RunUntil(() => tiers[0].awardButtonLabel.text == ChineseConfig.MailVar[1] || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Contains(GameServerHost.Requests, q => q.StartsWith("POST /activity/award") && q.Contains("aid=1") && q.Contains("condition=3"));
		Assert.Equal(bags + 1, PlayerClass.Global_BonusList.Count);
		Assert.True(PlayerPrefs.HasKey("10001H15"));
	}

	[Fact]
	public void GiftBagListsContentsAndOpens()
	{
		LoggedIn();
		PlayerPrefs.SetInt("10001H17", 1); // the bag guide is done
		GameObject anchor = Anchor();
		BasicUIController header = W<BasicUIController>(anchor, "Basic");
		header.redCardLabel = W<UILabel>(anchor, "Red");
		header.blueStonLabel = W<UILabel>(anchor, "Blue");
		header.CoinLabel = W<UILabel>(anchor, "Coin");
		PlayerClass.Global_RedCoins = 0;
		GameObject go = C(anchor, "BonusDetailInfo");
		go.SetActive(false);
		UIBonusDetailInfo d = go.AddComponent<UIBonusDetailInfo>();
		d.Name = W<UILabel>(go, "Name");
		d.Icon = W<UISprite>(go, "Icon");
		d.Content = W<UILabel>(go, "Content");
		d.BonusItemEffection = C(go, "Effection");
		d.BonusItemEffection.AddComponent<UIAwardItemEffects>().ItemNum = W<UILabel>(d.BonusItemEffection, "Num");
		d.BonusItemEffection.SetActive(false);
		go.SetActive(true);
		ActivityBonusStruct bag = PlayerClass.Global_BonusList[0];
		d.SetCurrentLibao(bag);
		Assert.Equal("\u653b\u51fb\u836f\u6c34X2\u3001\u957f\u5251X1", d.Content.text);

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
		GameObject row = Prefab("Prefabs/nornetro/ActivityCenter/AnounceMent", typeof(UIAnnounceMentDetail));
		row.GetComponent<UIAnnounceMentDetail>().Title = W<UILabel>(row, "Title");
		row.GetComponent<UIAnnounceMentDetail>().ShineeFrame = C(row, "Frame");
		GameObject info = Prefab("Prefabs/nornetro/ActivityCenter/AnnounceInfo", typeof(BoxCollider));
		W<UILabel>(info, "content");
		GameObject go = C(anchor, "Announcement");
		go.SetActive(false);
		UIAnnouncementController c = go.AddComponent<UIAnnouncementController>();
		c.AnnounceMentTitle = W<UILabel>(go, "Title");
		c.UIGrid = C(go, "Grid");
		c.AnnounceInfoUIGrid = C(go, "InfoGrid");
		c.CurrentPageNum = W<UILabel>(go, "Page");
		c.PageButton = new[] { Button(go, "Left", go, "LeftButtonClick"), Button(go, "Right", go, "RightButtonClick") };
		c.UISetsPanel = C(go, "Sets");
		c.AnnounceMentPanel = W<UIPanel>(go, "ListPanel");
		c.AnnounceMentInfoPanel = W<UIPanel>(go, "InfoPanel");
		c.Loading = C(go, "Loading");
		c.CurrentAnnouceTitle = W<UILabel>(go, "NewsTitle");
		go.SetActive(true);
		EngineHost.Step();
		NoErrors();
		Assert.False(c.Loading.activeSelf);
		Assert.Equal(new[] { "\u5f00\u670d\u516c\u544a", "\u6d3b\u52a8\u516c\u544a" }, c.UIGrid.GetComponentsInChildren<UIAnnounceMentDetail>().Select(r => r.Title.text));
		Assert.Equal("\u5f00\u670d\u516c\u544a", c.CurrentAnnouceTitle.text);
		Assert.Equal("\u6b22\u8fce\u6765\u5230\u6e38\u620f", c.AnnounceInfoUIGrid.transform.GetChild(0).Find("content").GetComponent<UILabel>().text);
		Assert.Equal("1/1", c.CurrentPageNum.text);
	}
}
