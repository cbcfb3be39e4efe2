/*
 * Drives the robbery screen, the settlement after the robbery battle and the battle's stop box,
 * checking the snatch routes, the globals and the scene requested. Each test gets a fresh
 * instance, so the constructor logs in, registers the item and weapon1 icons and the pop-up
 * prefab, and makes the UI Root the panels hang under. Screen builds the controller inactive with
 * four buttons, three empty thief places, four award frames and the refresh and loading parts,
 * then waits for the snatch/info answer to fill the times label. Posted returns the latest POST to
 * a snatch route, or null if none was sent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 21: robbery. The Robbot-iphone screen (snatch/info, snatch/refresh, snatch/battle), the settlement shown after the
// robbery battle and the stop box of that battle (snatch/result).
public class Job21RobberyTests : GameTest
{
	/// <summary>
	/// A new UI Root per test, since xUnit builds the class again for each test.
	/// </summary>
	GameObject root;

	public Job21RobberyTests()
	{
		LoggedIn();
		IconPrefabs("item", "weapon1");
		SystemPopUp();
		root = new GameObject("UI Root");
	}

	static UIThiefDetail Thief(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		UIThiefDetail t = go.AddComponent<UIThiefDetail>();
		t.BG = go.AddComponent<UISprite>();
		t.Icon = Widget<UISprite>(go, "Icon");
		t.Name = Widget<UILabel>(go, "Name");
		t.Level = Widget<UILabel>(go, "Level");
		t.Cover = Child(go, "Cover");
		// Every place starts empty; the screen shows the parts of the places it has an opponent
		// for.
		foreach (GameObject g in new[] { t.Icon.gameObject, t.Name.gameObject, t.Level.gameObject, t.Cover }) g.SetActive(false); // an empty place
		return t;
	}

	UIRobbotController Screen()
	{
		GameObject go = Child(root, "RobbotCenter");
		go.SetActive(false);
		UIRobbotController c = go.AddComponent<UIRobbotController>();
		// The order fixes the indexes the tests use: 2 refreshes and 3 starts the robbery.
		c.EventAction = new[] { "HelpButton", "ClosButton", "RefreshButton", "RobbotButton" }
			.Select(n => UIEventListener.Get(Child(go, n))).ToArray();
		c.ThiefList = new[] { Thief(go, "Thief0"), Thief(go, "Thief1"), Thief(go, "Thief2") };
		c.CurrentRobbotTimes = Widget<UILabel>(go, "Times");
		c.RefreshRestTime = Widget<UILabel>(go, "RestTime");
		c.AwardFramSets = Enumerable.Range(0, 4).Select(i => Child(go, "Award" + i)).ToArray();
		c.Loading = Child(go, "Loading");
		c.FreeRefresh = Child(go, "FreeRefresh");
		c.PayRefresh = Child(go, "PayRefresh");
		c.MiddlePanel = Child(go, "MiddlePanel");
		go.SetActive(true);
		// Also stops on an engine error, so a failed load shows up at NoErrors.
		EngineHost.RunUntil(() => c.CurrentRobbotTimes.text != "" || EngineHost.Errors.Count > 0);
		return c;
	}

	static string Posted(string route)
	{
		return GameServerHost.Requests.LastOrDefault(r => r.StartsWith("POST /snatch/" + route));
	}

	[Fact]
	public void ScreenLoadsOpponentsRefreshesAndStartsTheBattle()
	{
		UIRobbotController c = Screen();
		NoErrors();
		Assert.Equal("2/6", c.CurrentRobbotTimes.text); // 5 a day and 1 more for VIP 1
		// Two opponents come from the server, so the third place stays hidden.
		Assert.Equal(new[] { "\u5c0f\u7ea2", "\u5c0f\u660e" }, UIClass.CurrentRobbotList.Select(t => t.Name));
		Assert.Equal("1002", c.ThiefList[0].Icon.spriteName);
		Assert.Equal("3", c.ThiefList[0].Level.text);
		Assert.False(c.ThiefList[2].Name.gameObject.activeSelf);
		// The second award frame holds an icon named after item 20038.
		Assert.Equal("20038", c.AwardFramSets[1].transform.GetChild(0).name);
		Assert.True(c.FreeRefresh.activeSelf);
		Assert.False(c.Loading.activeSelf);

		// The refresh fills all three places and switches the refresh button from free to paid.
		Click(c.EventAction[2].gameObject); // free refresh: the third of 3 free ones
		EngineHost.RunUntil(() => UIClass.CurrentRobbotList.Count == 3 || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Contains("userid=10001", Posted("refresh"));
		Assert.Equal("\u963f\u82b1", c.ThiefList[1].Name.text);
		Assert.True(c.ThiefList[2].Name.gameObject.activeSelf);
		Assert.Equal(80, PlayerClass.Global_RedCoins);
		Assert.True(c.PayRefresh.activeSelf);
		Assert.False(c.FreeRefresh.activeSelf);

		// After a click the controller schedules _activeEventAction with Invoke; the next click is
		// made only once that has run.
		EngineHost.RunUntil(() => !c.IsInvoking("_activeEventAction"), 60);
		// Paid now: the pop-up (ActionType 36) asks for 20 red diamonds through Robbot[0].
		Click(c.EventAction[2].gameObject); // now it asks to pay 20 red diamonds first
		UISystemPopUp ask = c.GetComponentInChildren<UISystemPopUp>();
		Assert.Equal(string.Format(ChineseConfig.Robbot[0], "20"), ask.Content.text);
		Assert.Equal(36, ask.ActionType);

		// Buff ids 11009 and 11010 are joined with "|", which the battle request carries encoded
		// as %7C.
		FeedbackClass.Global_BuffIDList = new List<int> { 11009, 11010 };
		c.BattleActionEvent(); // what the buff and mate selection calls when the player goes into battle
		EngineHost.RunUntil(() => EngineHost.RequestedLevel != null || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Contains("buff=11009%7C11010", Posted("battle"));
		Assert.Equal("Transition", EngineHost.RequestedLevel);
		Assert.Equal("Main", UIClass.NextSceneName);
		// The battle answer sets game mode 3, team S7001 and two opponent teams of three members
		// each.
		Assert.Equal(3, FeedbackClass.Global_GameMode);
		Assert.Equal("S7001", UIClass.RobbotTeamID);
		Assert.Equal(2, PlayerClass.Global_OpponentTeamPropertyList.Count);
		Assert.Equal(3, PlayerClass.Global_OpponentTeamPropertyList[0].Count); // the leader and two mates
		Assert.Equal(2, PlayerClass.Global_OpponentClothBuffQueue.Count);
	}

	[Fact]
	public void SettlementReportsCompletedStagesAndShowsTheBoxes()
	{
		// The team and the two opponents the settlement reports on.
		UIClass.RobbotTeamID = "S7001";
		UIClass.CurrentRobbotList = new List<thief> { new thief { Name = "A", Level = "4", RoleID = "1004" }, new thief { Name = "B", Level = "3", RoleID = "1001" } };
		// The drop boxes are built from RobbotItem, which needs an IconBG sprite.
		Prefab("Prefabs/nornetro/RobbotCenter/RobbotItem", p => Widget<UISprite>(p, "IconBG"));
		Prefab("Prefabs/nornetro/RobbotCenter/RobootSettleSuccess", p => {
			UIRobbotSettle s = p.AddComponent<UIRobbotSettle>();
			s.ThiefList = new[] { Thief(p, "Thief0"), Thief(p, "Thief1") };
			s.Loading = Child(p, "Loading");
			s.BottomPanel = Child(Child(p, "Panel"), "BottomPanel");
			Button(p, "ExitButton", p, "ExitRobbotSettle");
		});
		GameObject battle = new GameObject("GameManager");
		battle.SetActive(false); // the battle that has just ended, cleared one of the opponents
		GameManager.Instance = battle.AddComponent<GameManager>();
		// The private escortComplete count is set to 1 through reflection: one opponent cleared.
		typeof(GameManager).GetField("escortComplete", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GameManager.Instance, 1);

		// Game mode 3 opens the robbery settlement prefab under the root.
		UIGameSettleCenter.ShowCurrentSettle(3, 1, root.transform);
		UIRobbotSettle settle = root.GetComponentInChildren<UIRobbotSettle>();
		EngineHost.RunUntil(() => !settle.Loading.activeSelf || EngineHost.Errors.Count > 0);
		NoErrors();
		// The first opponent is covered as cleared; the second stays open with its name.
		Assert.True(settle.ThiefList[0].Cover.activeSelf);
		Assert.False(settle.ThiefList[1].Cover.activeSelf);
		Assert.Equal("B", settle.ThiefList[1].Name.text);
		// The result posted is rlt=1, and its answer sets the white coins and the two drops.
		Assert.Contains("sid=S7001&rlt=1", Posted("result"));
		Assert.Equal(5600, PlayerClass.Global_WhiteCoins);
		Assert.Equal(new[] { "21001", "31002" }, UIClass.DropEquipmentList.Select(d => d.EquipId));
		Assert.Equal("31002", UIClass.DropNewEquipmentList.Single().EquipId); // the item is held already
		Transform[] boxes = settle.BottomPanel.transform.Cast<Transform>().ToArray();
		// The second box shows the ICON_Two_D background and, as its last sprite, the item's id.
		Assert.Equal("ICON_Two_D", boxes[1].Find("IconBG").GetComponent<UISprite>().spriteName);
		Assert.Equal("31002", boxes[1].GetComponentsInChildren<UISprite>().Last().spriteName);

		Click(settle.transform.Find("ExitButton").gameObject);
		// Exit returns to the robbery screen.
		Assert.Equal("Robbot-iphone", EngineHost.RequestedLevel);
	}

	[Fact]
	public void StopBoxGivesUpTheRobbery()
	{
		UIClass.RobbotTeamID = "S7001";
		FeedbackClass.Global_GameMode = 3;
		GameObject box = Child(root, "RobbotStop");
		box.SetActive(false);
		UIRobbotStop stop = box.AddComponent<UIRobbotStop>();
		stop.EventAction = new[] { UIEventListener.Get(Child(box, "ConfirmButton")), UIEventListener.Get(Child(box, "CancleButton")) };
		box.SetActive(true);
		EngineHost.Step();

		// The stop box's second button gives up the robbery: it posts rlt=0 and returns to the
		// screen.
		Click(stop.EventAction[1].gameObject);
		EngineHost.RunUntil(() => EngineHost.RequestedLevel != null || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Contains("sid=S7001&rlt=0", Posted("result"));
		Assert.Equal("Robbot-iphone", EngineHost.RequestedLevel);
		Assert.Equal(5600, PlayerClass.Global_WhiteCoins);
	}

	[Fact]
	public void UsedUpTimesAndARefusedRefreshOnlyShowAMessage()
	{
		// Info reports 6 robberies used and no opponents; refresh is refused with "busy".
		Serve("snatch/info", "{\"error\":0,\"snatch_times\":\"6\",\"refresh_times\":\"0\",\"opponents\":[]}",
			"snatch/refresh", "{\"error\":1,\"msg\":\"busy\"}");
		UIRobbotController c = Screen();
		NoErrors();
		Assert.Equal("6/6", c.CurrentRobbotTimes.text);
		// At 6/6 the rob button only shows the Robbot[2] message.
		Click(c.EventAction[3].gameObject);
		Assert.Equal(ChineseConfig.Robbot[2], c.GetComponentInChildren<UISystemPopUp>().Content.text);

		EngineHost.RunUntil(() => !c.IsInvoking("_activeEventAction"), 60);
		Click(c.EventAction[2].gameObject);
		// The refusal opens a second pop-up beside the first.
		EngineHost.RunUntil(() => c.GetComponentsInChildren<UISystemPopUp>().Length == 2 || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("busy", c.GetComponentsInChildren<UISystemPopUp>()[1].Content.text);
		// The list stays empty and the red diamonds stay at 100.
		Assert.Empty(UIClass.CurrentRobbotList);
		Assert.Equal(100, PlayerClass.Global_RedCoins);
	}
}
