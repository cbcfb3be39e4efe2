/*
 * Tests four team screens against GameServerHost: the member centre with its strengthen panel, the
 * team change screen, the buff picker before a stage, and the skill upgrade screen with its demo.
 * Each scene helper registers the prefabs its screen loads, builds the screen inactive with its
 * fields wired, activates it and steps until it has settled. The tests click through upgrades,
 * drags and purchases, then check the posted form, the labels, and the PlayerClass or UIClass
 * globals. Failure cases use Serve error bodies or lowered globals and expect a pop-up with no
 * state change. LoggedIn runs first, except where SeasonedMemberScene or BuffScene calls it
 * itself.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;
using static Job08BagTests;

// Job 10: the members screen (UIMemberCenterController with UIMemberStrengthening), the team screen
// (TeamChangeController, TeamManagerClass), the buffs before a stage (UIMemberBuffSelect) and the skill screen
// (SkillUpgradeController with SkillDemoManager) against the server stand-in.
public class Job10MembersTests : GameTest
{
	// The role models as the prefabs have them: the model, its weapon holder and its idle animator.
	static void Models()
	{
		// The dress bundle is registered bare; p001 carries the princess dress component.
		Prefab("AssetBundle/99001");
		Prefab("Prefabs/UIModel/p001", go => go.AddComponent<UIprincessDress>());
		foreach (string m in new[] { "1001_l", "1001", "1002", "1003", "1004" })
			Prefab("Prefabs/UIModel/" + m, go => {
				go.AddComponent<modelselfItem>();
				// Each role model's skill controller gets the Animator added to the same object.
				go.AddComponent<modelSkillController>().myAm = go.AddComponent<Animator>();
			});
	}

	// A member slot: the listener with its detail, icon, selection ring and "coming" marks.
	static UIEventListener Slot(GameObject parent, string name)
	{
		// The box collider lets a click or a drag hit the slot; UIMemberDetail receives the Icon,
		// Frame, Comming and CommingBG children.
		UIEventListener l = Widget<UIEventListener>(parent, name);
		l.gameObject.AddComponent<BoxCollider>();
		l.gameObject.AddComponent<UIButtonScale>();
		UIMemberDetail d = l.gameObject.AddComponent<UIMemberDetail>();
		Widgets(d, l.gameObject, "Icon", "Frame", "Comming", "CommingBG");
		Widget<UISprite>(l.gameObject, "shinee");
		return l;
	}

	// The scene "TeamCenter-iphone": the member slots, the reserve pages, the info panel and the strengthen panel.
	static UIMemberCenterController MemberScene()
	{
		SystemPopUp();
		Prefab("Prefabs/nornetro/GameOver/ExplosionProfab");
		Models();
		// The per-user flags the member screen reads are set to 1 before it wakes.
		foreach (string h in new[] { "H6", "H7", "H8", "H30", "H42" }) PlayerPrefs.SetInt(PlayerClass.Global_UserId + h, 1);

		GameObject anchor = Child(Child(new GameObject("UI Root"), "Camera"), "Anchor");
		GameObject go = Child(anchor, "MemberCenter");
		go.SetActive(false);
		UIMemberCenterController m = go.AddComponent<UIMemberCenterController>();
		Widgets(m, go, "SoldierSoulNum", "CoinsNum", "MemberLevelValue", "MemberCareenValue", "MemberPropertiesValue", "MemberPropertyIcon", "MemberATKValue", "MemberHPValue", "MemberAtkAddValue", "MemberHpAddValue", "MemberSkillValue", "MemberSkillLevel", "SwapPanel", "MemberInfoPanel", "ModleParent", "SoulUpgradePanel");
		m.EventHandle = new[] { "ClosButton", "Weapon", "Ring" }.Select(n => Widget<UIEventListener>(go, n)).ToArray();
		// Member slots are named Member1 to Member4 and reserve slots Wait0 to Wait7, so array
		// index i is member i + 1.
		m.MemberEventHandle = Enumerable.Range(1, 4).Select(i => Slot(go, "Member" + i)).ToArray();
		m.WaitEventHandle = Enumerable.Range(0, 8).Select(i => Slot(go, "Wait" + i)).ToArray();
		m.MemberBG = Enumerable.Range(0, 4).Select(i => Child(go, "MemberBG" + i)).ToArray();
		m.WaitBG = Enumerable.Range(0, 4).Select(i => Child(go, "WaitBG" + i)).ToArray();
		m.Shield = Enumerable.Range(0, 7).Select(i => Child(go, "Shield" + i)).ToArray();
		// The seven shields start hidden.
		foreach (GameObject s in m.Shield) s.SetActive(false);
		UIMemberPageController page = Widget<UIMemberPageController>(go, "WaitPages");
		// The reserve spreads over two grids, with left and right buttons to page between them.
		page.UIGridMember = new[] { Child(page.gameObject, "Grid0"), Child(page.gameObject, "Grid1") };
		page.ButtonHandle = new[] { "Left", "Right" }.Select(n => {
			GameObject b = Child(page.gameObject, n);
			b.AddComponent<BoxCollider>();
			return Widget<UISprite>(b, "Background");
		}).ToArray();
		m.WaitMemberPageController = page;

		UIMemberStrengthening st = Widget<UIMemberStrengthening>(Child(go, "Strengthen"), "Panel");
		// The panel's link back to the member screen is set before activation, as the panel uses
		// it when refreshing.
		st.MemberController = m;
		Widgets(st, st.gameObject, "levelUp_Effect", "LevelUpgradePrice", "PropertyUpgradePrice", "UnlockPrice");
		// The tests use this order: 0 levels up, 1 raises the soul, and 2 unlocks.
		st.UpgradeEventHandle = new[] { "UpgradeLevelButton", "UpgradePropertyButton", "UnclockButton" }.Select(n => {
			UIEventListener b = Widget<UIEventListener>(Child(st.gameObject, n + "Frame"), n);
			b.gameObject.AddComponent<BoxCollider>();
			Widget<UISprite>(b.gameObject, "1");
			Widget<UILabel>(b.gameObject, "LevelUpIndex");
			return b;
		}).ToArray();
		st.SoulIcon = Enumerable.Range(0, 10).Select(i => Widget<UISprite>(st.gameObject, "Soul" + i)).ToList();
		UISoldierUpgradePromption up = Widget<UISoldierUpgradePromption>(st.gameObject, "UpgradePromption");
		Widgets(up, up.gameObject, "Value", "Icon");
		// The promotion object is kept inactive as a template; the panel copies it when needed.
		up.gameObject.SetActive(false);
		st.SoldierUpgradePromptionTemple = up.gameObject;
		m.StrengtheningPanelController = st;
		go.SetActive(true);
		// One step lets the screen's Start run and show the first member.
		EngineHost.Step();
		return m;
	}

	[Fact]
	public void LevelUpTheSwordsman()
	{
		LoggedIn();
		UIMemberCenterController m = MemberScene();
		NoErrors();
		UIMemberStrengthening st = m.StrengtheningPanelController;
		Assert.Equal(1001, st.CurrentStrengtheningMember.RoldID);
		Assert.Equal("2" + ChineseConfig.MissionTarget[22], m.MemberLevelValue.text);
		// At level 2 the swordsman's next level costs 400.
		Assert.Equal("400", st.LevelUpgradePrice.text);
		Click(st.UpgradeEventHandle[0].gameObject);
		// The coin label reading 1600, that is 2000 less 400, marks the answer as applied.
		EngineHost.RunUntil(() => m.CoinsNum.text == "1600" || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Contains(GameServerHost.Requests, r => r.StartsWith("POST /Intensify/role userid=10001&roleid=1001&"));
		Assert.Equal("3", PlayerFunctionClass.GetRoleById("1001").role_level);
		Assert.Equal("3" + ChineseConfig.MissionTarget[22], m.MemberLevelValue.text);
		Assert.Equal("------", st.LevelUpgradePrice.text); // as high as the player now
		// The level button's collider is disabled, so further taps do nothing.
		Assert.False(st.UpgradeEventHandle[0].GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void TooFewCoinsAsksNothingAndARefusalIsShown()
	{
		LoggedIn();
		UIMemberCenterController m = MemberScene();
		UIMemberStrengthening st = m.StrengtheningPanelController;
		// 399 is one coin short of the 400 price, so the panel refuses before posting.
		PlayerClass.Global_Gold = 399;
		Click(st.UpgradeEventHandle[0].gameObject);
		// Pop-ups open as a child named "pop" of the member screen.
		UISystemPopUp pop = m.transform.FindChild("pop").GetComponent<UISystemPopUp>();
		Assert.Equal(ChineseConfig.Stengthening[9], pop.Content.text);
		Assert.DoesNotContain(GameServerHost.Requests, r => r.Contains("/Intensify/"));

		Click(pop.ActionButton[0]);
		PlayerClass.Global_Gold = 400;
		Serve("Intensify/role", "{\"error\":1,\"msg\":\"busy\"}");
		EngineHost.RunUntil(() => Time.time > 2f); // the button takes a tap a second
		Click(st.UpgradeEventHandle[0].gameObject);
		// The refused answer creates a new "pop" child.
		EngineHost.RunUntil(() => m.transform.FindChild("pop") != null || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("busy", m.transform.FindChild("pop").GetComponent<UISystemPopUp>().Content.text);
		// The refused upgrade leaves the swordsman at level 2.
		Assert.Equal("2", PlayerFunctionClass.GetRoleById("1001").role_level);
	}

	// A drag of the swordsman onto the second member's stand (NGUI's drag message, then the finger let go over that
	// stand) swaps their orders, which the screen saves on closing.
	[Fact]
	public void DragSwapsTwoMembersAndCloseSavesTheOrder()
	{
		LoggedIn();
		// Closing the screen returns to the scene named in BackToMeNum.
		UIClass.BackToMeNum = "Mainmap2D-iphone";
		Prefab("Prefabs/loading/loading");
		Prefab("Prefabs/loading/loading_label");
		UIMemberCenterController m = MemberScene();
		// The camera goes on the Camera object above the anchor. The MainCamera tag lets
		// Camera.main find it for the drop test.
		Camera cam = m.transform.parent.parent.gameObject.AddComponent<Camera>();
		cam.tag = "MainCamera";
		// The four stands sit one unit apart at x 0 to 3, so each has its own screen point.
		for (int i = 0; i < 4; i++) m.MemberEventHandle[i].transform.localPosition = new Vector3(i, 1, 0);
		m.MemberEventHandle[0].SendMessage("OnDrag", new Vector2(5, 0));
		Input.mousePosition = cam.WorldToScreenPoint(m.MemberEventHandle[1].transform.position);
		// The release is timed for the next frame, so the following step sees the finger let go
		// over stand 2.
		Input.upFrame = Time.frameCount + 1;
		EngineHost.Step();
		Assert.Equal(new[] { 2, 1 }, m.MemberEventHandle.Take(2).Select(e => e.GetComponent<UIMemberDetail>().MemberOrder));
		// The dragged slot ends up where the second stand was.
		Assert.Equal(new Vector3(1, 1, 0), m.MemberEventHandle[0].transform.position);
		Click(m.EventHandle[0].gameObject);
		EngineHost.RunUntil(() => EngineHost.RequestedLevel != null || EngineHost.Errors.Count > 0);
		NoErrors();
		// The queue is percent-encoded here: 1001|2;1002|1, that is, the swordsman at order 2 and
		// 1002 at order 1.
		Assert.Contains(GameServerHost.Requests, r => r.StartsWith("POST /change/role userid=10001&queue=1001%7C2%3B1002%7C1&"));
		Assert.Equal("Mainmap2D-iphone", EngineHost.RequestedLevel);
	}

	// With 5 stages the third stand is an empty seat: the swordsman dragged onto it takes its place, the seat stays
	// in the team and the reserve is left as it was.
	[Fact]
	public void DragOntoTheEmptySeatKeepsTheSeatAndTheReserve()
	{
		LoggedIn();
		while (PlayerClass.Global_StageHistory.Count < 5) PlayerClass.Global_StageHistory.Add(PlayerClass.Global_StageHistory[0]);
		UIMemberCenterController m = MemberScene();
		Camera cam = m.transform.parent.parent.gameObject.AddComponent<Camera>();
		cam.tag = "MainCamera";
		for (int i = 0; i < 4; i++) m.MemberEventHandle[i].transform.localPosition = new Vector3(i, 1, 0);
		UIMemberDetail seat = m.MemberEventHandle[2].GetComponent<UIMemberDetail>();
		Assert.True(seat.EmptySeat);
		m.MemberEventHandle[0].SendMessage("OnDrag", new Vector2(5, 0));
		Input.mousePosition = cam.WorldToScreenPoint(seat.transform.position);
		Input.upFrame = Time.frameCount + 1;
		EngineHost.Step();
		NoErrors();
		// The swordsman takes the seat's order 3, and the seat takes order 1.
		Assert.Equal(new[] { 3, 1 }, new[] { m.MemberEventHandle[0].GetComponent<UIMemberDetail>().MemberOrder, seat.MemberOrder });
		Assert.True(seat.enabled);
		// The first reserve slot still has order 0 and its background shown, so nothing moved out
		// of the reserve.
		Assert.Equal(0, m.WaitEventHandle[0].GetComponent<UIMemberDetail>().MemberOrder);
		Assert.True(m.WaitBG[0].activeSelf);
	}

	// A player of 17 stages (the mage shows locked in the reserve) at the given level and soldier souls.
	static UIMemberCenterController SeasonedMemberScene(int level, int souls)
	{
		// This helper logs in itself, so the tests that use it do not call LoggedIn.
		LoggedIn();
		while (PlayerClass.Global_StageHistory.Count < 17) PlayerClass.Global_StageHistory.Add(PlayerClass.Global_StageHistory[0]);
		PlayerClass.Global_Level = level;
		PlayerClass.Global_SoldierSoul = souls;
		Prefab("Prefabs/nornetro/Settlement/ExplosionProfab");
		// The promotion pop-up here carries the role info and share parts that the unlock shows.
		Prefab("Prefabs/nornetro/PromptionCenter/PromptionPop", go => {
			UIPromptionPopController p = go.AddComponent<UIPromptionPopController>();
			Widgets(p, go, "PromptionConfrim", "RoleInfoPanel", "RoleIcon", "RoleName");
			p.ShareController = Widget<UIShareController>(go, "Share");
			Widgets(p.ShareController, p.ShareController.gameObject, "TitleIcon", "AwardObj", "ShareEvent", "SharePanel");
		});
		return MemberScene();
	}

	[Fact]
	public void UnlockTheMageThenRaiseHerSoul()
	{
		UIMemberCenterController m = SeasonedMemberScene(22, 400);
		UIMemberStrengthening st = m.StrengtheningPanelController;
		UIMemberDetail mage = m.WaitEventHandle[1].GetComponent<UIMemberDetail>();
		Assert.True(mage.IsLock);
		Click(mage.gameObject);
		// Clicking the locked mage selects her, so the unlock price shown is hers.
		Assert.Equal("300", st.UnlockPrice.text); // the fourth member: army_unlock_soul[3]
		Click(st.UpgradeEventHandle[2].gameObject);
		EngineHost.RunUntil(() => !mage.IsLock || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Contains(GameServerHost.Requests, r => r.StartsWith("POST /Intensify/unlock userid=10001&roleid=1004&"));
		Assert.Equal(ChineseConfig.ChineseString_RoleName[3], m.transform.parent.GetComponentInChildren<UIPromptionPopController>().RoleName.text);
		// 400 souls less the 300 unlock price leaves 100.
		Assert.Equal("100", m.SoldierSoulNum.text);
		Assert.Equal("100", st.PropertyUpgradePrice.text);

		float t = Time.time;
		// More than a second is waited out, because the buttons take only one tap a second.
		EngineHost.RunUntil(() => Time.time > t + 1f);
		Click(st.UpgradeEventHandle[1].gameObject);
		// The property price rising from 100 to 200 marks the soul upgrade as done.
		EngineHost.RunUntil(() => st.PropertyUpgradePrice.text == "200" || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Contains(GameServerHost.Requests, r => r.StartsWith("POST /intensify/soul userid=10001&roleid=1004&"));
		Assert.Equal("1", PlayerFunctionClass.GetRoleById("1004").role_value_added_level);
		Assert.Equal(new[] { "duiwu006", "duiwu039" }, st.SoulIcon.Take(2).Select(i => i.spriteName));
		// The 100-soul upgrade spends the last 100 souls.
		Assert.Equal("0", m.SoldierSoulNum.text);
	}

	[Fact]
	public void SoulBelowLevel22AndUnlockShortOfSoulsAreRefused()
	{
		UIMemberCenterController m = SeasonedMemberScene(10, 50);
		UIMemberStrengthening st = m.StrengtheningPanelController;
		Click(st.UpgradeEventHandle[1].gameObject);
		UISystemPopUp pop = m.transform.FindChild("pop").GetComponent<UISystemPopUp>();
		// At level 10 the soul upgrade is refused with Stengthening[14], before any request.
		Assert.Equal(ChineseConfig.Stengthening[14], pop.Content.text);
		Click(pop.ActionButton[0]);
		EngineHost.RunUntil(() => Time.time > 1.5f); // the pop gone, the buttons open again
		Click(m.WaitEventHandle[1].gameObject);
		Click(st.UpgradeEventHandle[2].gameObject);
		// 50 souls are short of the 300 unlock price, so Stengthening[13] is shown.
		Assert.Equal(ChineseConfig.Stengthening[13], m.transform.FindChild("pop").GetComponent<UISystemPopUp>().Content.text);
		// Lower-casing the requests catches both "/Intensify/" and the "/intensify/soul" route.
		Assert.DoesNotContain(GameServerHost.Requests, r => r.ToLower().Contains("/intensify/"));
	}

	// The scene "TeamChange": the leader and the two members on their stands, the back button.
	static TeamChangeController TeamScene()
	{
		Models();
		Prefab("Prefabs/zhanghao/topBeChangeScreen", go => go.AddComponent<TweenColor>().duration = 0.3f);
		// TeamIDList is static, so it is cleared to drop any IDs left from an earlier test.
		UIClass.TeamIDList.Clear();
		GameObject go = Child(new GameObject("UI Root"), "TeamChange");
		go.SetActive(false);
		TeamChangeController t = go.AddComponent<TeamChangeController>();
		Widgets(t, go, "ButtonToClick", "BackButtonTrans", "BackgroundTrans");
		t.princessModel = Child(Child(go, "Princess"), "Model");
		// Items are listed in order: princess, leader, first line, second line. The test skips the
		// princess.
		t.TeamMemberList = new[] { "princess", "leader", "line01", "line02" }.Select(n => {
			TeamMemberInfoItem item = Widget<TeamMemberInfoItem>(go, n);
			Widgets(item, item.gameObject, "Name_sp", "Level_label");
			Widget<modelselfItem>(item.gameObject, "Model");
			return item.gameObject;
		}).ToList();
		// With an empty HallScrolls array there is nothing to scroll.
		t.moveGameObjs = new HallScrolls[0];
		Button(go, "Back", go, "ButtonBackClick");
		go.SetActive(true);
		EngineHost.Step();
		// The wait holds until the princess model has its dress, so the labels are filled.
		EngineHost.RunUntil(() => t.princessModel.GetComponent<UIprincessDress>().Dress != null || EngineHost.Errors.Count > 0);
		return t;
	}

	[Fact]
	public void TeamScreenShowsTheTeamAndSavesItsOrderOnTheWayBack()
	{
		LoggedIn();
		TeamChangeController t = TeamScene();
		NoErrors();
		Assert.Equal(new[] { "1001_l", "1001_l", "1002_l" }, t.TeamMemberList.Skip(1).Select(g => g.GetComponent<TeamMemberInfoItem>().Name_sp.spriteName));
		Assert.Equal(new[] { "3", "2", "1" }, t.TeamMemberList.Skip(1).Select(g => g.GetComponent<TeamMemberInfoItem>().Level_label.text));
		Click(t.transform.FindChild("Back").gameObject);
		EngineHost.RunUntil(() => EngineHost.RequestedLevel != null || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("MainMap", EngineHost.RequestedLevel);
		// This screen posts the queue unencoded, unlike the member screen: leader 1001 at order 1
		// and 1002 at order 2.
		Assert.Contains(GameServerHost.Requests, r => r.StartsWith("POST /change/role userid=10001&queue=1001|1;1002|2&"));
	}

	[Fact]
	public void RefusedTeamOrderKeepsTheScreen()
	{
		LoggedIn();
		TeamChangeController t = TeamScene();
		Serve("change/role", "{\"error\":1,\"msg\":\"busy\"}");
		Click(t.transform.FindChild("Back").gameObject);
		EngineHost.RunUntil(() => GameServerHost.Requests.Any(r => r.Contains("/change/role")) || EngineHost.Errors.Count > 0);
		// One more step lets the refused answer be handled after the request has gone out.
		EngineHost.Step();
		NoErrors();
		// The refusal keeps the screen open, so no scene is requested.
		Assert.Null(EngineHost.RequestedLevel);
	}

	// The buff selection before a stage as the level page opens it (the prefab "Prefabs/nornetro/MainMap/MemberBuffSelect"),
	// for a player of 12 stages (no helper yet) who has no energy potion left: the four buff slots (buy button with
	// its count, buy mark, icon, back and frame; the select listener "buff1"-"buff4"), the stage's labels and stars,
	// the helper grid with its paging buttons, the start button.
	static UIMemberBuffSelect BuffScene()
	{
		LoggedIn();
		PlayerClass.Global_ItemList.Remove(PlayerClass.Global_ItemList.Cast<StructPlayerItemList>().First(i => i.item_id == "11009"));
		while (PlayerClass.Global_StageHistory.Count < 12) PlayerClass.Global_StageHistory.Add(PlayerClass.Global_StageHistory[0]);
		SystemPopUp();
		new GameObject("UIPanelUser");
		GameObject go = Child(Child(new GameObject("UI Root"), "MemberBuffSelect"), "Select");
		go.SetActive(false);
		UIMemberBuffSelect b = go.AddComponent<UIMemberBuffSelect>();
		b.SelectBuffID = new List<int>();
		b.BuffButton = Enumerable.Range(1, 4).Select(i => {
			GameObject s = Button(go, "Buff" + i, go, "ButtonBuff" + i + "Click");
			Child(s, "Buy");
			Child(s, "Icon");
			Widget<UISprite>(s, "BG");
			Widget<UISprite>(s, "Frame");
			return s;
		}).ToArray();
		// The selected and summary arrays are the same listeners, buff1 to buff4.
		b.BuffSelected = b.BuffSummatry = b.BuffButton.Select((s, i) => Widget<UIEventListener>(s, "buff" + (i + 1))).ToArray();
		foreach (UIEventListener l in b.BuffSelected) l.gameObject.AddComponent<BoxCollider>();
		Widgets(b, go, "EnergyValue", "MapName", "MapNum", "UIGridPanel", "LeftButton", "RightButton", "BuffSummary", "ActiveFriendPromption", "missionName");
		b.Stars = Enumerable.Range(0, 3).Select(i => Widget<UISprite>(go, "Star" + i)).ToArray();
		Widget<UISprite>(b.LeftButton, "Background");
		Widget<UISprite>(b.RightButton, "Background");
		// The friend prompt and the start button start hidden; the screen is expected to show the
		// start button.
		b.ActiveFriendPromption.SetActive(false);
		b.ConfirmButton = Button(go, "Start", go, "ButtonConfrimClick");
		b.ConfirmButton.SetActive(false);
		go.SetActive(true);
		b.UpdateTeamateList();
		b.UpdateBuffInfo();
		// The stage id is set before UpdateMapInfo, so the map labels are filled for stage 1002.
		b.CurrentStageID = "1002";
		b.UpdateMapInfo();
		EngineHost.Step();
		return b;
	}

	/// <summary>
	/// Buys the first buff. The click opens a pop-up, a step lets it build, then the confirm is
	/// sent. The wait ends when the answer resets the action type to 0.
	/// </summary>
	static UISystemPopUp BuyFirstBuff(UIMemberBuffSelect b)
	{
		Click(b.BuffButton[0]);
		UISystemPopUp pop = b.GetComponentInChildren<UISystemPopUp>();
		EngineHost.Step();
		Click(pop.ActionButton[0]);
		EngineHost.RunUntil(() => pop.ActionType == 0 || EngineHost.Errors.Count > 0);
		NoErrors();
		return pop;
	}

	[Fact]
	public void BuyAnEnergyPotionPickItAndStartTheStage()
	{
		UIMemberBuffSelect b = BuffScene();
		NoErrors();
		Assert.True(b.ConfirmButton.activeSelf);
		Assert.Equal(StageClass.GetCurrentStageSimpleInfo("1002").stage_name, b.MapName.text);
		// With no potion owned, the first slot shows its buy mark.
		Assert.True(b.BuffButton[0].transform.Find("Buy").gameObject.activeSelf);
		UISystemPopUp pop = BuyFirstBuff(b);
		Assert.Equal(ChineseConfig.BuffSelectVar[3], pop.Content.text);
		// The energy potion is bought through bagid=1.
		Assert.Contains(GameServerHost.Requests, r => r.StartsWith("POST /shop/buff userid=10001&bagid=1&"));
		Click(pop.ActionButton[0]);
		EngineHost.Step();
		UILabel count = b.BuffButton[0].transform.Find("Label").GetComponent<UILabel>();
		// The slot's count reads 4 after the purchase, and picking the buff lowers it to 3.
		Assert.Equal("4", count.text);
		Click(b.BuffSelected[0].gameObject);
		b.UpdateBuffInfo(); // the picker opened again shows nothing picked
		Click(b.BuffSelected[0].gameObject);
		Assert.Equal("3", count.text);
		Click(b.ConfirmButton);
		EngineHost.Step();
		NoErrors();
		Assert.Equal(new[] { 1f, 1f, 0.1f, 0f }, PlayerClass.Global_Buff); // energy: item_value2 10 of 11009, as a share
		Assert.Equal(new[] { 11009 }, FeedbackClass.Global_BuffIDList);
		Assert.Equal(int.MinValue, PlayerClass.Global_ClothBuffQueue[1].buffType); // no helper's cloth
		// Starting the stage goes through the Transition scene, with Main named as the next scene.
		Assert.Equal("Main", UIClass.NextSceneName);
		Assert.Equal("Transition", EngineHost.RequestedLevel);
	}

	[Fact]
	public void RefusedBuffPurchaseLeavesTheSlotToBuy()
	{
		UIMemberBuffSelect b = BuffScene();
		Serve("shop/buff", "{\"error\":1,\"msg\":\"no gems\"}");
		UISystemPopUp pop = BuyFirstBuff(b);
		Assert.Equal("no gems", pop.Content.text);
		Click(pop.ActionButton[0]);
		EngineHost.Step();
		Click(b.BuffSelected[0].gameObject);
		// After a refused purchase, a pick on the slot leaves the buy mark shown and nothing
		// selected.
		Assert.True(b.BuffButton[0].transform.Find("Buy").gameObject.activeSelf);
		Assert.Empty(b.SelectBuffID);
	}

	// The scene "SkillUpgrade": the skill bar, the hero's labels, the demo's play button, the upgrade button (its
	// message skillUpgradeClick), the error board; the skill icon, the demo captains (a Soldiers unit with its attack
	// box, and the road) and the weapons in their bundles.
	static SkillUpgradeController SkillScene()
	{
		SystemPopUp();
		Prefab("Prefabs/nornetro/Settlement/ExplosionProfab");
		Prefab("Prefabs/IconPrefabs/skillicon", go => {
			SkillBtnObject i = go.AddComponent<SkillBtnObject>();
			Widgets(i, go, "skill_icon", "skill_level", "select_icon");
			i.select_icon.gameObject.SetActive(false);
		});
		// Each captain prefab holds a Soldier unit, tagged as the demo expects, with its attack
		// box and a Road object.
		foreach (string r in new[] { "1001", "1002" })
			Prefab("Prefabs/nornetro/SkillCaptain/" + r, go => {
				GameObject u = Child(go, "Soldier");
				u.tag = "Soldiers";
				u.AddComponent<Animator>();
				u.AddComponent<Rigidbody>();
				Widget<BoxCollider>(u, "AtkBox").gameObject.tag = "AtkBox";
				u.AddComponent<Soldiers>();
				Child(go, "Road").tag = "Road";
			});
		Prefab("AssetBundle/31001");
		Prefab("AssetBundle/32001");
		// Only the skill screen's H33 flag is set before it wakes.
		PlayerPrefs.SetInt(PlayerClass.Global_UserId + "H33", 1);
		GameObject go = Child(new GameObject("UI Root"), "SkillUpgrade");
		go.SetActive(false);
		SkillUpgradeController s = go.AddComponent<SkillUpgradeController>();
		Widgets(s, go, "CloseBTN", "ButtonBar", "TopLeft", "TopRight", "Leader_icon", "Soldier_icon", "Top_skill_icon", "Top_skill_name", "Top_skill_level", "Top_skill_desc", "Right_skill_desc", "Total_coins", "Upgrade_coins", "Upgrade_btn_sprite", "PlayButton", "ErrorBoard");
		s.StrengtheingEffectionController = Widget<UISpecialStrengtheingController>(go, "Strengtheing");
		s.StrengtheingEffectionController.Icon = Widget<UISprite>(s.StrengtheingEffectionController.gameObject, "Icon");
		s.UpgradeButton = Button(go, "UpgradeButton", go, "skillUpgradeClick");
		// The skill screen gets no shields.
		s.Shield = new GameObject[0];
		go.SetActive(true);
		// The scene is ready once the demo's soldier has been moved to the scene root.
		EngineHost.RunUntil(() => Demo() != null || EngineHost.Errors.Count > 0);
		return s;
	}

	// The demo's soldier, taken off its model to the scene's root.
	static Soldiers Demo()
	{
		// GameObject.Find sees active objects only. The parent check rejects a soldier still
		// inside its captain prefab.
		GameObject u = GameObject.Find("Soldier");
		return u != null && u.transform.parent == null ? u.GetComponent<Soldiers>() : null;
	}

	[Fact]
	public void PlayTheArchersSkillThenUpgradeIt()
	{
		LoggedIn();
		SkillUpgradeController s = SkillScene();
		NoErrors();
		// The screen opens on the swordsman's demo, 1001.
		Assert.Equal(1001, Demo().ID);
		Click(s.ButtonBar.transform.Find("1002_1").gameObject);
		// The null-conditional keeps the wait going while no soldier is at the root.
		EngineHost.RunUntil(() => Demo()?.ID == 1002 || EngineHost.Errors.Count > 0);
		NoErrors();
		// Before the upgrade the skill costs 600 of the 2000 coins.
		Assert.Equal(new[] { "\u8fde\u5c04", ChineseConfig.SkillLevel[0], "600", "2000" }, new[] { s.Top_skill_name.text, s.Top_skill_level.text, s.Upgrade_coins.text, s.Total_coins.text });
		Click(s.PlayButton);
		// The play button hides while a demo runs and shows again when it ends.
		Assert.False(s.PlayButton.activeSelf);
		Assert.IsType<ArcherStateClass<UnitAbstract>>(Demo().CurState);
		Assert.Equal(3.5f, Demo().SkillTime);
		EngineHost.RunUntil(() => s.PlayButton.activeSelf || EngineHost.Errors.Count > 0);
		NoErrors();

		Click(s.UpgradeButton);
		// Total coins falling to 1400, that is 2000 less 600, marks the upgrade as applied.
		EngineHost.RunUntil(() => s.Total_coins.text == "1400" || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Contains(GameServerHost.Requests, r => r.StartsWith("POST /Intensify/skill userid=10001&roleid=1002&"));
		// The next level costs 900, and the bar's icon shows the new level too.
		Assert.Equal(new[] { ChineseConfig.SkillLevel[1], "900" }, new[] { s.Top_skill_level.text, s.Upgrade_coins.text });
		Assert.Equal(ChineseConfig.SkillLevel[1], s.ButtonBar.transform.Find("1002_1").GetComponent<SkillBtnObject>().skill_level.text);

		// Left while a demo plays: on the next visit the bar still switches the hero.
		Click(s.PlayButton);
		Click(s.CloseBTN);
		Assert.Equal("Mainmap2D-iphone", EngineHost.RequestedLevel);
		// The engine host is reset, so the second visit starts from a fresh scene.
		EngineHost.Reset();
		s = SkillScene();
		Click(s.ButtonBar.transform.Find("1002_1").gameObject);
		EngineHost.RunUntil(() => Demo()?.ID == 1002 || EngineHost.Errors.Count > 0, 2000);
		NoErrors();
		Assert.Equal(1002, Demo().ID);
	}

	[Fact]
	public void SkillAboveThePlayersLevelOrARefusalIsShownOnTheBoard()
	{
		LoggedIn();
		SkillUpgradeController s = SkillScene();
		Click(s.UpgradeButton); // the swordsman's skill is at level 2: a player under level 10 may not raise it
		// The refusal names level 10 as the level required.
		Assert.Equal(string.Format(ChineseConfig.SkillDesc[4], "10"), s.ErrorBoard.GetComponentInChildren<UISystemPopUp>().Content.text);
		Assert.DoesNotContain(GameServerHost.Requests, r => r.Contains("/Intensify/"));

		PlayerClass.Global_Level = 10;
		Serve("Intensify/skill", "{\"error\":1,\"msg\":\"busy\"}");
		Click(s.UpgradeButton);
		// The refused answer adds a second pop-up to the error board, after the level message.
		EngineHost.RunUntil(() => s.ErrorBoard.childCount == 2 || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("busy", s.ErrorBoard.GetChild(1).GetComponent<UISystemPopUp>().Content.text);
		// The swordsman's skill stays at level 2.
		Assert.Equal("2", PlayerFunctionClass.GetRoleById("1001").current_skill_level);
	}
}
