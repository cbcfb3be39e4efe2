using System.Linq;
using UnityEngine;
using Xunit;

// Job 15: the mission screens (user/task/act/list, task/award) and the achievement screen (user/achievement,
// user/achievementaward).
public class Job15MissionsTests : GameTest
{
	static GameObject Root()
	{
		Job14ArenaTests.PopUpPrefabs();
		foreach (string icon in new[] { "weapon1", "item" }) Prefab("Prefabs/IconPrefabs/" + icon, typeof(UISprite));
		GameObject fx = Prefab("Prefabs/nornetro/MissionCenter/AwardItemEffects", typeof(UIAwardItemEffects));
		fx.GetComponent<UIAwardItemEffects>().ItemNum = InitDataScene.Child(fx, "Num").AddComponent<UILabel>();
		GameObject root = new GameObject("UI Root");
		InitDataScene.Child(root, "UIPanelUser"); // the main map's header, told to refresh after a claim
		return InitDataScene.Child(root, "Anchor");
	}

	static GameObject Button(GameObject parent, string name, GameObject target, string function)
	{
		GameObject b = InitDataScene.Child(parent, name);
		b.AddComponent<BoxCollider>();
		InitDataScene.Child(b, "Sprite").AddComponent<UISprite>();
		InitDataScene.Child(b, "Background").AddComponent<UISprite>();
		UIButtonMessage m = b.AddComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = function;
		return b;
	}

	static UIMissionController MissionCenter()
	{
		GameObject anchor = Root();
		GameObject row = Prefab("Prefabs/nornetro/MissionCenter/MissionDetail", typeof(UIMissionDetail), typeof(UIEventListener));
		UIMissionDetail d = row.GetComponent<UIMissionDetail>();
		d.MissionTitle = InitDataScene.Child(row, "Title").AddComponent<UILabel>();
		d.ShineeFrame = InitDataScene.Child(row, "Frame");
		d.TagIndex = InitDataScene.Child(row, "Tag");
		d.TagIndex.SetActive(false);
		d.EventHandleActoin = row.GetComponent<UIEventListener>();
		GameObject award = Prefab("Prefabs/nornetro/MissionCenter/AwardItem", typeof(UIMissionAwardItem), typeof(UIEventListener));
		award.GetComponent<UIMissionAwardItem>().EventHandle = award.GetComponent<UIEventListener>();
		award.GetComponent<UIMissionAwardItem>().ItemAmount = InitDataScene.Child(award, "Amount").AddComponent<UILabel>();

		GameObject go = InitDataScene.Child(anchor, "MissionCenter");
		go.SetActive(false);
		UIMissionController c = go.AddComponent<UIMissionController>();
		c.UIsetPanel = InitDataScene.Child(go, "SetPanel");
		c.MissionSetPanel = InitDataScene.Child(c.UIsetPanel, "Clip").AddComponent<UIPanel>();
		c.UIMissionSetsGrid = new GameObject[3];
		c.SpecialMissonNum = new UILabel[3];
		c.EventHandleAction = new UIEventListener[3];
		for (int i = 0; i < 3; i++)
		{
			c.UIMissionSetsGrid[i] = InitDataScene.Child(c.MissionSetPanel.gameObject, "Grid" + i);
			c.SpecialMissonNum[i] = InitDataScene.Child(InitDataScene.Child(go, "Badge" + i), "Num").AddComponent<UILabel>();
			c.EventHandleAction[i] = UIEventListener.Get(InitDataScene.Child(go, i.ToString()));
		}
		c.MissionTitle = InitDataScene.Child(go, "Title").AddComponent<UILabel>();
		c.MissonDetail = InitDataScene.Child(go, "Detail").AddComponent<UILabel>();
		c.MissonTarget = InitDataScene.Child(go, "Target").AddComponent<UILabel>();
		c.MissonAwardTp = InitDataScene.Child(go, "AwardTp");
		c.AwardButton = new[] { Button(go, "Award", go, "AwardButtonClick"), Button(go, "NoAward", go, "") };
		c.CurrentPageNum = InitDataScene.Child(go, "Page").AddComponent<UILabel>();
		c.PageButton = new[] { Button(go, "Left", go, "LeftButtonClick"), Button(go, "Right", go, "RightButtonClick") };
		c.LoadingOBJ = InitDataScene.Child(go, "Loading");
		c.MissionDetailPanel = InitDataScene.Child(go, "DetailPanel");
		c.hand = InitDataScene.Child(go, "Hand");
		c.buttonOff = Button(go, "Close", go, "ButtonOffOnClick");
		go.SetActive(true);
		EngineHost.RunUntil(() => !c.LoadingOBJ.activeSelf || EngineHost.Errors.Count > 0);
		NoErrors();
		return c;
	}

	[Fact]
	public void MissionsSortIntoGroupsAndClaimRemovesRow()
	{
		LoggedIn();
		int equipment = PlayerClass.Global_EquipmentList.Count;
		UIMissionController c = MissionCenter();
		Assert.Equal(new[] { "2", "1", "0" }, c.SpecialMissonNum.Select(l => l.text));
		Assert.False(c.SpecialMissonNum[2].transform.parent.gameObject.activeSelf);
		Assert.Equal("1/1", c.CurrentPageNum.text);

		UIMissionDetail first = c.UIMissionSetsGrid[0].GetComponentsInChildren<UIMissionDetail>()[0];
		Assert.True(first.TagIndex.activeSelf);
		Click(first.gameObject);
		Assert.Equal("\u4e3b\u7ebf\u4efb\u52a1", c.MissionTitle.text);
		Assert.Equal("\u901a\u8fc7\u7b2c\u4e00\u5173 (1/1)", c.MissonTarget.text);
		Assert.True(c.AwardButton[0].activeSelf);

		Click(c.AwardButton[0]);
		EngineHost.RunUntil(() => c.SpecialMissonNum[0].text == "1" || EngineHost.Errors.Count > 0);
		EngineHost.Step();
		NoErrors();
		Assert.Contains(GameServerHost.Requests, q => q.StartsWith("POST /task/award") && q.Contains("taskid=102"));
		Assert.Equal(equipment + 1, PlayerClass.Global_EquipmentList.Count);
		Assert.Equal(2100, PlayerClass.Global_Gold);
		Assert.Equal("\u4e3b\u7ebf\u4efb\u52a1\u4e8c", c.MissionTitle.text); // the next row moved up and is shown
		Assert.Single(c.UIMissionSetsGrid[0].GetComponentsInChildren<UIMissionDetail>());
	}

	[Fact]
	public void AwardErrorKeepsMissionAndShowsMessage()
	{
		LoggedIn();
		Serve("user/task/act/list", System.IO.File.ReadAllText(System.IO.Path.Combine(DefaultData, "user/task/act/list.json")),
			"task/award", "{\"error\":3,\"msg\":\"done already\"}");
		UIMissionController c = MissionCenter();
		Click(c.UIMissionSetsGrid[0].GetComponentsInChildren<UIMissionDetail>()[0].gameObject);
		Click(c.AwardButton[0]);
		EngineHost.RunUntil(() => c.transform.parent.GetComponentsInChildren<UISystemPopUp>().Length > 0 || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("done already", Job14ArenaTests.LastPopUp(c.transform.parent.gameObject).Content.text);
		Assert.Equal("2", c.SpecialMissonNum[0].text);
	}

	static UIAchievementController AchievementCenter()
	{
		GameObject anchor = Root();
		GameObject row = Prefab("Prefabs/nornetro/ChengjiuCenter/AchievementDetail", typeof(UIAchievementDetail));
		UIAchievementDetail d = row.GetComponent<UIAchievementDetail>();
		d.Flag = InitDataScene.Child(row, "Flag");
		d.Detail = InitDataScene.Child(row, "Detail").AddComponent<UILabel>();
		d.Icon = InitDataScene.Child(row, "Icon").AddComponent<UISprite>();
		d.BG = InitDataScene.Child(row, "BG").AddComponent<UISprite>();
		d.IconBG = InitDataScene.Child(row, "IconBG").AddComponent<UISprite>();
		GameObject share = Button(row, "Share", null, "");
		d.ShareEvent = UIEventListener.Get(share);
		InitDataScene.Child(share, "Label").AddComponent<UILabel>();
		GameObject box = InitDataScene.Child(share, "Award");
		InitDataScene.Child(box, "Label").AddComponent<UILabel>();
		InitDataScene.Child(box, "Background").AddComponent<UISprite>();

		GameObject go = InitDataScene.Child(anchor, "ChengjiuCenter");
		go.SetActive(false);
		UIAchievementController c = go.AddComponent<UIAchievementController>();
		c.UIGridPanelSets = Enumerable.Range(0, 5).Select(i => InitDataScene.Child(go, "Grid" + i)).ToList();
		c.UIEventHandleSets = Enumerable.Range(0, 5).Select(i => UIEventListener.Get(InitDataScene.Child(go, i.ToString()))).ToList();
		foreach (UIEventListener tab in c.UIEventHandleSets) InitDataScene.Child(tab.gameObject, "Frame");
		c.EventPanelProgress = Enumerable.Range(0, 5).Select(i => InitDataScene.Child(go, "Bar" + i).AddComponent<UISlider>()).ToArray();
		c.LeftIndex = Button(go, "Left", go, "LeftButtonClick");
		c.RightIndex = Button(go, "Right", go, "RightButtonClick");
		c.TotalAchievementNum = InitDataScene.Child(go, "Total").AddComponent<UILabel>();
		c.CurrentPageInfo = InitDataScene.Child(go, "Page").AddComponent<UILabel>();
		c.Loading = InitDataScene.Child(go, "Loading");
		c.ChengjiuPanel = InitDataScene.Child(go, "Panel");
		c.ChengjiuSoftPanel = InitDataScene.Child(c.ChengjiuPanel, "Soft").AddComponent<UIPanel>();
		go.SetActive(true);
		EngineHost.RunUntil(() => c.CurrentPageInfo.text != "" || EngineHost.Errors.Count > 0);
		EngineHost.Step();
		NoErrors();
		return c;
	}

	[Fact]
	public void AchievementsSortIntoCategoriesAndClaimTurnsToShare()
	{
		LoggedIn();
		UIAchievementController c = AchievementCenter();
		Assert.Equal("3", c.TotalAchievementNum.text);
		Assert.Equal(2, AchievementCenterClass.AchivementUnDoNum);
		Assert.Equal(new[] { 1f, 0f, 0f, 0f, 0f }, c.EventPanelProgress.Select(s => s.value));
		Assert.Single(AchievementCenterClass.GrownAchivement);
		Assert.Single(AchievementCenterClass.SocialAchivement);
		UIAchievementDetail done = c.UIGridPanelSets[0].GetComponentsInChildren<UIAchievementDetail>().Single();
		Assert.True(done.Flag.activeSelf);
		Assert.Equal("1", done.ShareEvent.transform.Find("Award/Label").GetComponent<UILabel>().text);

		// Claiming the award: the answer's basic is loaded and the row turns to its share state.
		GameObject pop = Prefab("Prefabs/nornetro/PromptionCenter/AchiveShareController", typeof(UIShareController));
		UIShareController share = pop.GetComponent<UIShareController>();
		share.AchiveShare = true;
		share.AchiveIcon = InitDataScene.Child(pop, "Icon").AddComponent<UISprite>();
		share.AchiveLabel = InitDataScene.Child(pop, "Label").AddComponent<UILabel>();
		share.AwardObj = InitDataScene.Child(pop, "Award");
		share.SharePanel = InitDataScene.Child(pop, "Panel");
		share.ExitEvent = UIEventListener.Get(InitDataScene.Child(pop, "Exit"));
		share.ShareEvent = UIEventListener.Get(InitDataScene.Child(pop, "Share"));
		PlayerClass.Global_RedCoins = 0;
		Click(done.ShareEvent.gameObject);
		EngineHost.RunUntil(() => !done.ShareEvent.transform.Find("Award").gameObject.activeSelf || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("\u901a\u8fc7\u7b2c\u4e00\u5173", c.transform.parent.GetComponentInChildren<UIShareController>().AchiveLabel.text);
		Assert.Contains(GameServerHost.Requests, q => q.StartsWith("POST /user/achievementaward") && q.Contains("aid=1"));
		Assert.Equal(100, PlayerClass.Global_RedCoins);
		Assert.Equal("1", UIClass.CurrentShareID);
	}

	// The older mission screen reads the sys task tables, which no download in the project fills: set as the config
	// would hold them (one task the player has done, one not started).
	static StructTaskList Task(string id, string name, string target)
	{
		return new StructTaskList { task_id = id, type_id = "1", sys_task_target_value = target, before_task = "0", level_min = "0",
			level_max = "0", date_start = "0000-00-00", date_end = "0000-00-00", time_start = "00:00:00", time_end = "00:00:00",
			task_name = name, task_description = name, bonus_type = "2", bonus_id = "31001", bonus_amount = "1", task_target_description = name };
	}

	[Fact]
	public void OlderMissionScreenMarksDoneTaskAndClaims()
	{
		LoggedIn();
		SysConfigClass.Global_TaskList1 = new System.Collections.Generic.List<StructTaskList> { Task("9", "B", "0,3"), Task("2", "A", "1") };
		GameObject anchor = Root();
		Prefab("Prefabs/Loading/loading");
		GameObject item = Prefab("Prefabs/zhanghao/NewPrefab/MissionItem", typeof(MissionItem));
		MissionItem mi = item.GetComponent<MissionItem>();
		mi.backSprite = InitDataScene.Child(item, "Back").AddComponent<UISprite>();
		mi.labeltitle = InitDataScene.Child(item, "Title").AddComponent<UILabel>();
		mi.OkSprite = InitDataScene.Child(item, "Ok");
		mi.ChooseSprite = InitDataScene.Child(item, "Choose");
		GameObject award = Prefab("Prefabs/zhanghao/NewPrefab/MissionAward", typeof(MissionAwardItem));
		award.GetComponent<MissionAwardItem>().labelinfo = InitDataScene.Child(award, "Label").AddComponent<UILabel>();
		GameObject icon = Prefab("Prefabs/zhanghao/NewPrefab/equipicon", typeof(equipIcon));
		icon.GetComponent<equipIcon>().icon_bk = InitDataScene.Child(icon, "Bk").AddComponent<UISprite>();

		GameObject go = InitDataScene.Child(anchor, "Mission");
		go.SetActive(false);
		MissionUIController c = go.AddComponent<MissionUIController>();
		c.awardInfoLabel = Enumerable.Range(0, 3).Select(i => InitDataScene.Child(go, "Info" + i).AddComponent<UILabel>()).ToArray();
		c.awardParent = InitDataScene.Child(go, "Award").transform;
		c.ButtonNoGet = InitDataScene.Child(go, "NoGet");
		c.popObject = Enumerable.Range(0, 3).Select(i => InitDataScene.Child(go, "Pop" + i)).ToArray();
		foreach (GameObject pop in c.popObject) InitDataScene.Child(pop, "Num").AddComponent<UILabel>();
		c.TitleButtonParent = InitDataScene.Child(go, "Titles").transform;
		c.FYLabel = InitDataScene.Child(go, "Page").AddComponent<UILabel>();
		c.FYleftSprite = InitDataScene.Child(go, "Left").AddComponent<UISprite>();
		c.FYrightSprite = InitDataScene.Child(go, "Right").AddComponent<UISprite>();
		c.popTransParent = c.popTransParent2 = InitDataScene.Child(go, "PopParent").transform;
		go.SetActive(true);
		EngineHost.RunUntil(() => c.awardInfoLabel[0].text != "" || EngineHost.Errors.Count > 0);
		EngineHost.Step();
		NoErrors();
		Assert.Equal("1", c.popObject[0].GetComponentInChildren<UILabel>().text);
		Assert.False(c.popObject[1].activeSelf);
		Assert.Equal(1, PlayerClass.Global_TaskNum);
		Assert.Equal("1/1", c.FYLabel.text);
		MissionItem[] rows = c.TitleButtonParent.GetComponentsInChildren<MissionItem>();
		Assert.Equal(new[] { "A", "B" }, rows.Select(r => r.labeltitle.text)); // the done task comes first
		Assert.True(rows[0].OkSprite.activeSelf);
		Assert.Equal("A(1/1)", c.awardInfoLabel[2].text);
		Assert.False(c.ButtonNoGet.activeSelf);

		Click(rows[1].gameObject);
		EngineHost.Step();
		Assert.Equal("B(0/3)", c.awardInfoLabel[2].text);
		Assert.True(c.ButtonNoGet.activeSelf);
		Click(rows[0].gameObject);
		EngineHost.Step();
		go.SendMessage("ButtonGetOnClick");
		EngineHost.RunUntil(() => GameServerHost.Requests.Count(q => q.StartsWith("GET /user/task")) == 2 || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Contains(GameServerHost.Requests, q => q.StartsWith("POST /task/award") && q.Contains("taskid=2"));
	}
}
