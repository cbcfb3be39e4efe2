/*
 * Drives the gold mountain screen and its settlement panel, checking entries left, fees, the scene
 * change and the stage/coinmountain report. Mountain and Settle each build their panel inactive,
 * wire labels and buttons (EntryGameCenter0 to 2, ExitGoldEvent), then activate and step once. The
 * first test takes a paid entry through its confirm pop-up into the run and then settles it; the
 * second shows that a used-up day blocks entry and that a refused settlement keeps the gold
 * unchanged.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 20: the gold mountain screen (entries left, fee per difficulty, entering a run) and its settlement
// (UIGoldSettle: stage/coinmountain).
public class Job20GoldMountainTests : GameTest
{
	// The GoldMountain prefab: the rest label, one fee label and one entry button per difficulty.
	static UIGoldMountainController Mountain()
	{
		SystemPopUp();
		GameObject go = Child(new GameObject("UI Root"), "GoldMountain");
		go.SetActive(false);
		UIGoldMountainController c = go.AddComponent<UIGoldMountainController>();
		c.RestTime = Widget<UILabel>(go, "RestTime");
		c.CostRedDimond = new UILabel[3];
		// One fee label and one entry button per difficulty; button i sends EntryGameCenter plus
		// i, so Entry1 is difficulty 2.
		for (int i = 0; i < 3; i++)
		{
			c.CostRedDimond[i] = Widget<UILabel>(go, "Cost" + i);
			Button(go, "Entry" + i, go, "EntryGameCenter" + i);
		}
		go.SetActive(true);
		EngineHost.Step();
		return c;
	}

	// The settlement panel of the gold mountain run, with its exit button.
	static UIGoldSettle Settle()
	{
		GameObject go = Child(new GameObject("UI Root"), "GoldSettle");
		go.SetActive(false);
		UIGoldSettle s = go.AddComponent<UIGoldSettle>();
		s.GoldAmount = Widget<UILabel>(go, "GoldAmount");
		Button(go, "Exit", go, "ExitGoldEvent");
		go.SetActive(true);
		EngineHost.Step();
		return s;
	}

	[Fact]
	public void PaidEntryConfirmsThenRunIsSettled()
	{
		LoggedIn();
		UIGoldMountainController c = Mountain();
		// 3 entries a day + 1 for VIP 1, two used (difficulties 1 and 2): difficulty 2 costs its second fee.
		Assert.Equal("2", c.RestTime.text);
		Assert.Equal("10", c.CostRedDimond[0].text); // difficulty 1's second fee too
		Assert.Equal("20", c.CostRedDimond[1].text);
		// The third difficulty shows the EnergyRecharge[15] text instead of a fee.
		Assert.Equal(ChineseConfig.EnergyRecharge[15], c.CostRedDimond[2].text);
		Click(c.transform.Find("Entry1").gameObject);
		UISystemPopUp pop = c.GetComponentInChildren<UISystemPopUp>();
		// The paid entry asks first, with ActionType 21 and the 20 fee in its text.
		Assert.Equal(21, pop.ActionType);
		Assert.Equal(ChineseConfig.EnergyRecharge[13] + "20" + ChineseConfig.GoldMountain[0], pop.Content.text);
		EngineHost.Step();
		Click(pop.ActionButton[0]);
		// Confirming loads Transition on to Main, sets game mode 2 and level 2, and picks a stage
		// between 4004 and 4006.
		Assert.Equal("Transition", EngineHost.RequestedLevel);
		Assert.Equal("Main", UIClass.NextSceneName);
		Assert.Equal(2, FeedbackClass.Global_GameMode);
		Assert.Equal(2, UIClass.MountaiLevel);
		Assert.InRange(FeedbackClass.CurrentStageID, 4004, 4006);

		// Clears the recorded level request, so the wait below sees only the one the exit makes.
		EngineHost.Reset();
		FeedbackClass.Global_Coin = 50;
		FeedbackClass.Global_CrownToCoinProportion = 10;
		UIGoldSettle s = Settle();
		// 50 crowns at a proportion of 10 show as 500 gold.
		Assert.Equal("500", s.GoldAmount.text);
		Click(s.transform.Find("Exit").gameObject);
		EngineHost.RunUntil(() => EngineHost.RequestedLevel != null);
		NoErrors();
		Assert.Equal("Mainmap2D-iphone", EngineHost.RequestedLevel);
		// The exit adds the 500 to the 2000 held: 2500.
		Assert.Equal(2500, PlayerClass.Global_Gold);
		string sent = GameServerHost.Requests.Single(r => r.Contains("/stage/coinmountain"));
		// The report carries the stage picked on entry, the 50 crowns and the run's hid.
		Assert.Contains("stage=" + FeedbackClass.CurrentStageID + "&crown=50&hid=" + UIClass.MountainHID, sent);
	}

	[Fact]
	public void NoEntryLeftOrRefusedSettlementShowMessage()
	{
		LoggedIn();
		// Two more plays make four, the 3 a day plus 1 for VIP 1, so none are left.
		PlayerClass.Global_Mountain_History.AddRange(new[] { 3, 3 });
		UIGoldMountainController c = Mountain();
		Assert.Equal("0", c.RestTime.text);
		Click(c.transform.Find("Entry0").gameObject);
		// The entry is refused with the PopText[8] message and no scene is requested.
		Assert.Equal(ChineseConfig.PopText[8], c.GetComponentInChildren<UISystemPopUp>().Content.text);
		Assert.Null(EngineHost.RequestedLevel);

		EngineHost.Reset();
		// Registered again so the refusal message can open after the reset.
		SystemPopUp();
		Serve("stage/coinmountain", "{\"error\":1,\"msg\":\"late\"}");
		UIGoldSettle s = Settle();
		Click(s.transform.Find("Exit").gameObject);
		EngineHost.RunUntil(() => s.GetComponentInChildren<UISystemPopUp>() != null);
		Assert.Equal("late", s.GetComponentInChildren<UISystemPopUp>().Content.text);
		Assert.Null(EngineHost.RequestedLevel);
		// The refused settlement leaves the gold at 2000 and stays on the panel.
		Assert.Equal(2000, PlayerClass.Global_Gold);
	}
}
