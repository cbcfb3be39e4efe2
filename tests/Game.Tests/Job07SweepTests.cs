using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;
using static Job05MainmapTests;

// Job 7: sweep a cleared stage from the stage page (UISelectLevelN's clean button, UISaoDangController, UISaoDangResult,
// UISaoDangClass): stage/raids.
public class Job07SweepTests : GameTest
{
	// The player as after login with stage 1001 cleared with three stars and stage 1018 cleared (which opens the sweep),
	// on the map with world 1's stage page open; the sweep panel opened from stage 1's clean button.
	static UISaoDangController SweepPanel()
	{
		LoggedIn();
		StructPlayerHistoryStage first = PlayerClass.Global_StageHistory[0];
		first.stage_star = "7";
		PlayerClass.Global_StageHistory[0] = first;
		PlayerClass.Global_StageHistory.Add(new StructPlayerHistoryStage { stage_id = "1018", stage_star = "1", top_score = "900", is_current_stage = "0" });
		SweepPrefabs();
		InitMian2D map = MainmapScene();
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || Time.time > 1.5f);
		NoErrors();
		Assert.True(UIField.openSaoDang);
		Assert.Equal(ChineseConfig.FieldShowCN[9], map.GetComponentInChildren<UISystemPopUp>().Content.text);
		UISelectLevelN page = GameObject.Find("selectlevel(Clone)").GetComponent<UISelectLevelN>();
		GameObject clean = Level(page, 1).transform.Find("btnClean").gameObject;
		Assert.True(clean.activeSelf);
		Assert.False(Level(page, 2).transform.Find("btnClean").gameObject.activeSelf);
		Click(clean);
		EngineHost.Step();
		return page.GetComponentInChildren<UISaoDangController>();
	}

	[Fact]
	public void OneSweepPostsRaidsAndShowsItsCard()
	{
		UISaoDangController panel = SweepPanel();
		Assert.Equal(1001, FeedbackClass.CurrentStageID);
		Click(panel.transform.Find("OneRound").gameObject);
		Click(panel.transform.Find("Raids").gameObject);
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || Time.time > 4f && !panel.LoadingGm.activeSelf);
		NoErrors();
		Assert.Contains(GameServerHost.Requests, r => r.StartsWith("POST /stage/raids userid=10001&stage=1001&"));
		UISaoDangResult[] cards = panel.UIGrid.GetComponentsInChildren<UISaoDangResult>();
		Assert.Single(cards);
		Assert.Equal("\u7b2c1\u6b21\u626b\u8361", cards[0].Title.text);
		Assert.Equal("120", cards[0].CoinsValue.text);
		Assert.Equal("\u6b66\u5668\u788e\u7247\uff1a1 \u9970\u54c1\u788e\u7247\uff1a0 \u6218\u888d\u788e\u7247\uff1a2 ", cards[0].MaterialValue.text);
		Assert.Equal(25, PlayerClass.Global_Stamina);
		Assert.Equal("25/120", GameObject.Find("UIPanelUser").GetComponent<UIUserinfo>().user_eng.text);
		Assert.False(panel.LoadingGm.activeSelf);
	}

	// Sweep on: the first run fills the weapon pool and the "stop when the weapon pool is full" condition stops the
	// ten runs with its message; then the server's error answer is shown as it came.
	[Fact]
	public void FullPoolStopsTheRunsAndServerErrorIsShown()
	{
		UISaoDangController panel = SweepPanel();
		Serve("stage/raids", DefaultBody("stage/raids")
			.Replace("\"full_material_pools\":\"0\"", "\"full_material_pools\":\"1\""));
		panel.RaidsStopCondition[0].value = true;
		Click(panel.transform.Find("TenRound").gameObject);
		Click(panel.transform.Find("Raids").gameObject);
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || Time.time > 6f && !panel.LoadingGm.activeSelf);
		NoErrors();
		Assert.Single(panel.UIGrid.GetComponentsInChildren<UISaoDangResult>());
		Assert.Equal(ChineseConfig.SaoDangVar[6], panel.transform.parent.Find("PopInfo").GetComponent<UISystemPopUp>().Content.text);
		Serve("stage/raids", "{\"error\":1,\"msg\":\"bag full\"}");
		Object.Destroy(panel.transform.parent.Find("PopInfo").gameObject);
		panel.RaidsStopCondition[0].value = false;
		EngineHost.Step();
		Click(panel.transform.Find("Raids").gameObject);
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || panel.transform.parent.Find("PopInfo") != null);
		NoErrors();
		Assert.Equal("bag full", panel.transform.parent.Find("PopInfo").GetComponent<UISystemPopUp>().Content.text);
		Assert.Single(panel.UIGrid.GetComponentsInChildren<UISaoDangResult>());
	}

	// UISaoDangClass's own request (HttpClient.GetHtml): the full-pool flags by the equipment type of each id.
	[Fact]
	public void RaidsClassSetsFlagsFromFullEquipment()
	{
		LoggedIn();
		FeedbackClass.CurrentStageID = 1001;
		Serve("stage/raids", DefaultBody("stage/raids")
			.Replace("\"fullExpEquipment\":[]", "\"fullExpEquipment\":[\"98001\",\"99001\"]"));
		UISaoDangClass raids = new GameObject("SaoDang").AddComponent<UISaoDangClass>();
		raids.StartCoroutine(UISaoDangClass.DownRaidsRsult());
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || UISaoDangClass.CurrentRaidsResult.CoinsValue != null);
		NoErrors();
		Assert.Equal("120", UISaoDangClass.CurrentRaidsResult.CoinsValue);
		Assert.Equal("2", UISaoDangClass.CurrentRaidsResult.ClothNum);
		Assert.False(UISaoDangClass.Max1);
		Assert.True(UISaoDangClass.Max2);
		Assert.True(UISaoDangClass.Max3);
	}

	// The sweep panel and its result card as the prefabs have them: the three amount choices with their sprites, the
	// stop conditions, the start button with its spinner, and the buttons sending their events to the panel.
	static void SweepPrefabs()
	{
		Prefab("Prefabs/nornetro/SaoDangCenter/SaoDangPanel", go => {
			UISaoDangController c = go.AddComponent<UISaoDangController>();
			c.SaoDangUIPanel = Child(go, "Panel");
			c.SaoDangResultPanel = Widget<UIPanel>(go, "ResultPanel");
			c.UIGrid = Child(c.SaoDangResultPanel.gameObject, "Grid");
			c.RaidsStopCondition = Enumerable.Range(0, 3).Select(i => Widget<UIToggle>(go, "Stop" + i)).ToList();
			c.Shinee = Enumerable.Range(0, 3).Select(i => Child(go, "Shinee" + i)).ToList();
			c.Circle = Enumerable.Range(0, 3).Select(i => Child(go, "Circle" + i)).ToList();
			c.CircleBG = Enumerable.Range(0, 3).Select(i => Widget<UISprite>(go, "CircleBG" + i)).ToList();
			c.EventBG = Enumerable.Range(0, 3).Select(i => Widget<UISprite>(go, "EventBG" + i)).ToList();
			c.LoadingGm = Child(go, "Loading");
			c.RaidsButtonBG = Widget<UISprite>(go, "RaidsBG");
			c.RaidsButtonLabel = Widget<UILabel>(go, "RaidsLabel");
			foreach (string[] b in new[] { new[] { "OneRound", "OneRoundEvent" }, new[] { "TenRound", "TenRoundEvent" },
				new[] { "ClearEnergy", "ClearEnergyEvent" }, new[] { "Raids", "RaidsEvent" }, new[] { "Close", "CloseEventHandle" } })
				Button(go, b[0], go, b[1]);
		});
		Prefab("Prefabs/nornetro/SaoDangCenter/SaoDangResult", go => {
			UISaoDangResult r = go.AddComponent<UISaoDangResult>();
			r.Title = Widget<UILabel>(go, "Title");
			r.CoinsValue = Widget<UILabel>(go, "Coins");
			r.MaterialValue = Widget<UILabel>(go, "Material");
			r.EquipValue = Widget<UILabel>(go, "Equip");
		});
	}
}
