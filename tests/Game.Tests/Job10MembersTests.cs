using System.Linq;
using UnityEngine;
using Xunit;
using static Job08BagTests;
using static Job09SmithyTests;

// Job 10: the members screen (UIMemberCenterController with UIMemberStrengthening) and the team screen
// (TeamChangeController, TeamManagerClass) against the server stand-in.
public class Job10MembersTests : GameTest
{
	// The role models as the prefabs have them: the model, its weapon holder and its idle animator.
	static void Models()
	{
		P("AssetBundle/99001");
		P("Prefabs/UIModel/p001", go => go.AddComponent<UIprincessDress>());
		foreach (string m in new[] { "1001_l", "1001", "1002", "1003" })
			P("Prefabs/UIModel/" + m, go => {
				go.AddComponent<modelselfItem>();
				go.AddComponent<modelSkillController>().myAm = go.AddComponent<Animator>();
			});
	}

	// A member slot: the listener with its detail, icon, selection ring and "coming" marks.
	static UIEventListener Slot(GameObject parent, string name)
	{
		UIEventListener l = C<UIEventListener>(parent, name);
		l.gameObject.AddComponent<BoxCollider>();
		l.gameObject.AddComponent<UIButtonScale>();
		UIMemberDetail d = l.gameObject.AddComponent<UIMemberDetail>();
		Widgets(d, l.gameObject, "Icon", "Frame", "Comming", "CommingBG");
		C<UISprite>(l.gameObject, "shinee");
		return l;
	}

	// The scene "TeamCenter-iphone": the member slots, the reserve pages, the info panel and the strengthen panel.
	static UIMemberCenterController MemberScene()
	{
		UiPrefabs.SystemPopUp();
		EngineHost.AddResource("Prefabs/nornetro/common/SystemPopUp", Resources.Load("Prefabs/nornetro/Common/SystemPopUp"));
		P("Prefabs/nornetro/GameOver/ExplosionProfab");
		Models();
		foreach (string h in new[] { "H6", "H7", "H8", "H30", "H42" }) PlayerPrefs.SetInt(PlayerClass.Global_UserId + h, 1);

		GameObject anchor = InitDataScene.Child(InitDataScene.Child(new GameObject("UI Root"), "Camera"), "Anchor");
		GameObject go = InitDataScene.Child(anchor, "MemberCenter");
		go.SetActive(false);
		UIMemberCenterController m = go.AddComponent<UIMemberCenterController>();
		Widgets(m, go, "SoldierSoulNum", "CoinsNum", "MemberLevelValue", "MemberCareenValue", "MemberPropertiesValue", "MemberPropertyIcon", "MemberATKValue", "MemberHPValue", "MemberAtkAddValue", "MemberHpAddValue", "MemberSkillValue", "MemberSkillLevel", "SwapPanel", "MemberInfoPanel", "ModleParent", "SoulUpgradePanel");
		m.EventHandle = new[] { "ClosButton", "Weapon", "Ring" }.Select(n => C<UIEventListener>(go, n)).ToArray();
		m.MemberEventHandle = Enumerable.Range(1, 4).Select(i => Slot(go, "Member" + i)).ToArray();
		m.WaitEventHandle = Enumerable.Range(0, 8).Select(i => Slot(go, "Wait" + i)).ToArray();
		m.MemberBG = Enumerable.Range(0, 4).Select(i => InitDataScene.Child(go, "MemberBG" + i)).ToArray();
		m.WaitBG = Enumerable.Range(0, 4).Select(i => InitDataScene.Child(go, "WaitBG" + i)).ToArray();
		m.Shield = Enumerable.Range(0, 7).Select(i => InitDataScene.Child(go, "Shield" + i)).ToArray();
		foreach (GameObject s in m.Shield) s.SetActive(false);
		UIMemberPageController page = C<UIMemberPageController>(go, "WaitPages");
		page.UIGridMember = new[] { InitDataScene.Child(page.gameObject, "Grid0"), InitDataScene.Child(page.gameObject, "Grid1") };
		page.ButtonHandle = new[] { "Left", "Right" }.Select(n => {
			GameObject b = InitDataScene.Child(page.gameObject, n);
			b.AddComponent<BoxCollider>();
			return C<UISprite>(b, "Background");
		}).ToArray();
		m.WaitMemberPageController = page;

		UIMemberStrengthening st = C<UIMemberStrengthening>(InitDataScene.Child(go, "Strengthen"), "Panel");
		st.MemberController = m;
		Widgets(st, st.gameObject, "levelUp_Effect", "LevelUpgradePrice", "PropertyUpgradePrice", "UnlockPrice");
		st.UpgradeEventHandle = new[] { "UpgradeLevelButton", "UpgradePropertyButton", "UnclockButton" }.Select(n => {
			UIEventListener b = C<UIEventListener>(InitDataScene.Child(st.gameObject, n + "Frame"), n);
			b.gameObject.AddComponent<BoxCollider>();
			C<UISprite>(b.gameObject, "1");
			C<UILabel>(b.gameObject, "LevelUpIndex");
			return b;
		}).ToArray();
		st.SoulIcon = Enumerable.Range(0, 10).Select(i => C<UISprite>(st.gameObject, "Soul" + i)).ToList();
		UISoldierUpgradePromption up = C<UISoldierUpgradePromption>(st.gameObject, "UpgradePromption");
		Widgets(up, up.gameObject, "Value", "Icon");
		up.gameObject.SetActive(false);
		st.SoldierUpgradePromptionTemple = up.gameObject;
		m.StrengtheningPanelController = st;
		go.SetActive(true);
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
		Assert.Equal("400", st.LevelUpgradePrice.text);
		Click(st.UpgradeEventHandle[0].gameObject);
		EngineHost.RunUntil(() => m.CoinsNum.text == "1600" || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Contains(GameServerHost.Requests, r => r.StartsWith("POST /Intensify/role userid=10001&roleid=1001&"));
		Assert.Equal("3", PlayerFunctionClass.GetRoleById("1001").role_level);
		Assert.Equal("3" + ChineseConfig.MissionTarget[22], m.MemberLevelValue.text);
		Assert.Equal("------", st.LevelUpgradePrice.text); // as high as the player now
		Assert.False(st.UpgradeEventHandle[0].GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void TooFewCoinsAsksNothingAndARefusalIsShown()
	{
		LoggedIn();
		UIMemberCenterController m = MemberScene();
		UIMemberStrengthening st = m.StrengtheningPanelController;
		PlayerClass.Global_Gold = 399;
		Click(st.UpgradeEventHandle[0].gameObject);
		UISystemPopUp pop = m.transform.FindChild("pop").GetComponent<UISystemPopUp>();
		Assert.Equal(ChineseConfig.Stengthening[9], pop.Content.text);
		Assert.DoesNotContain(GameServerHost.Requests, r => r.Contains("/Intensify/"));

		Click(pop.ActionButton[0]);
		PlayerClass.Global_Gold = 400;
		Serve("Intensify/role", "{\"error\":1,\"msg\":\"busy\"}");
		EngineHost.RunUntil(() => Time.time > 2f); // the button takes a tap a second
		Click(st.UpgradeEventHandle[0].gameObject);
		EngineHost.RunUntil(() => m.transform.FindChild("pop") != null || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("busy", m.transform.FindChild("pop").GetComponent<UISystemPopUp>().Content.text);
		Assert.Equal("2", PlayerFunctionClass.GetRoleById("1001").role_level);
	}

	// The scene "TeamChange": the leader and the two members on their stands, the back button.
	static TeamChangeController TeamScene()
	{
		Models();
		P("Prefabs/zhanghao/topBeChangeScreen", go => go.AddComponent<TweenColor>().duration = 0.3f);
		UIClass.TeamIDList.Clear();
		GameObject go = InitDataScene.Child(new GameObject("UI Root"), "TeamChange");
		go.SetActive(false);
		TeamChangeController t = go.AddComponent<TeamChangeController>();
		Widgets(t, go, "ButtonToClick", "BackButtonTrans", "BackgroundTrans");
		t.princessModel = InitDataScene.Child(InitDataScene.Child(go, "Princess"), "Model");
		t.TeamMemberList = new[] { "princess", "leader", "line01", "line02" }.Select(n => {
			TeamMemberInfoItem item = C<TeamMemberInfoItem>(go, n);
			Widgets(item, item.gameObject, "Name_sp", "Level_label");
			C<modelselfItem>(item.gameObject, "Model");
			return item.gameObject;
		}).ToList();
		t.moveGameObjs = new HallScrolls[0];
		UiPrefabs.Button(go, "Back", go, "ButtonBackClick");
		go.SetActive(true);
		EngineHost.Step();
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
		EngineHost.Step();
		NoErrors();
		Assert.Null(EngineHost.RequestedLevel);
	}
}
