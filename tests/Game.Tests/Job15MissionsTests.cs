/*
 * Tests the mission list, the achievement list and the older mission screen against the fake
 * server and the config tables. Root builds the shared parent: popup, icon and award-effect
 * prefabs, a UIPanelUser header and an Anchor for each screen to hang under. MissionCenter and
 * AchievementCenter register their row prefabs, wire a screen while it is inactive, activate it
 * and pump frames until its page label fills. They then step once more so the rows run Start.
 * Claims are made by clicks and checked through server requests, PlayerClass totals and the rows
 * left in the grids. The older screen reads SysConfigClass.Global_TaskList1, which its fact fills
 * with Task before opening.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 15: the mission screens (user/task/act/list, task/award) and the achievement screen (user/achievement,
// user/achievementaward).
public class Job15MissionsTests : GameTest
{
	/// <summary>
	/// Returns the Anchor, not the root, so a screen sits beside UIPanelUser. Popups raised by a
	/// screen are later searched from the screen's parent, which is this Anchor.
	/// </summary>
	static GameObject Root()
	{
		SystemPopUp();
		IconPrefabs("weapon1", "item");
		AwardEffectsPrefab();
		GameObject root = new GameObject("UI Root");
		Child(root, "UIPanelUser"); // the main map's header, told to refresh after a claim
		return Child(root, "Anchor");
	}

	/// <summary>
	/// Builds the mission screen with three groups, the claim buttons, paging and a detail panel,
	/// and returns it only after the list is laid out and the rows have started.
	/// </summary>
	static UIMissionController MissionCenter()
	{
		GameObject anchor = Root();
		Prefab("Prefabs/nornetro/MissionCenter/MissionDetail", row => {
			UIMissionDetail d = row.AddComponent<UIMissionDetail>();
			d.EventHandleActoin = row.AddComponent<UIEventListener>();
			d.MissionTitle = Widget<UILabel>(row, "Title");
			d.ShineeFrame = Child(row, "Frame");
			d.TagIndex = Child(row, "Tag");
			// Rows start with the tag hidden, so a shown tag later means the screen turned it on.
			d.TagIndex.SetActive(false);
		});
		Prefab("Prefabs/nornetro/MissionCenter/AwardItem", award => {
			UIMissionAwardItem a = award.AddComponent<UIMissionAwardItem>();
			a.EventHandle = award.AddComponent<UIEventListener>();
			a.ItemAmount = Widget<UILabel>(award, "Amount");
		});

		GameObject go = Child(anchor, "MissionCenter");
		go.SetActive(false);
		UIMissionController c = go.AddComponent<UIMissionController>();
		c.UIsetPanel = Child(go, "SetPanel");
		c.MissionSetPanel = Widget<UIPanel>(c.UIsetPanel, "Clip");
		// Three groups, each with a grid under the clipped panel, a count label inside a Badge
		// object, and a tab listener named 0, 1 or 2. The badge object is what gets hidden when
		// its count is 0.
		c.UIMissionSetsGrid = new GameObject[3];
		c.SpecialMissonNum = new UILabel[3];
		c.EventHandleAction = new UIEventListener[3];
		for (int i = 0; i < 3; i++)
		{
			c.UIMissionSetsGrid[i] = Child(c.MissionSetPanel.gameObject, "Grid" + i);
			c.SpecialMissonNum[i] = Widget<UILabel>(Child(go, "Badge" + i), "Num");
			c.EventHandleAction[i] = UIEventListener.Get(Child(go, i.ToString()));
		}
		c.MissionTitle = Widget<UILabel>(go, "Title");
		c.MissonDetail = Widget<UILabel>(go, "Detail");
		c.MissonTarget = Widget<UILabel>(go, "Target");
		c.MissonAwardTp = Child(go, "AwardTp");
		// Index 0 is the claim button wired to AwardButtonClick. Index 1 has no target. The fact
		// expects index 0 to be shown for a finished mission.
		c.AwardButton = new[] { Button(go, "Award", go, "AwardButtonClick", "Sprite"), Button(go, "NoAward", sprite: "Sprite") };
		c.CurrentPageNum = Widget<UILabel>(go, "Page");
		c.PageButton = new[] { Button(go, "Left", go, "LeftButtonClick", "Sprite"), Button(go, "Right", go, "RightButtonClick", "Sprite") };
		c.LoadingOBJ = Child(go, "Loading");
		c.MissionDetailPanel = Child(go, "DetailPanel");
		c.hand = Child(go, "Hand");
		c.buttonOff = Button(go, "Close", go, "ButtonOffOnClick", "Sprite");
		go.SetActive(true);
		// The page label must be non-empty as well as loading hidden, so the wait ends only once
		// paging was computed.
		EngineHost.RunUntil(() => !c.LoadingOBJ.activeSelf && c.CurrentPageNum.text != "" || EngineHost.Errors.Count > 0);
		EngineHost.Step(); // the rows' Start
		NoErrors();
		return c;
	}

	[Fact]
	public void MissionsSortIntoGroupsAndClaimRemovesRow()
	{
		LoggedIn();
		int equipment = PlayerClass.Global_EquipmentList.Count;
		UIMissionController c = MissionCenter();
		// The three groups count 2, 1 and 0, and group 2's badge is hidden because its count is
		// zero.
		Assert.Equal(new[] { "2", "1", "0" }, c.SpecialMissonNum.Select(l => l.text));
		Assert.False(c.SpecialMissonNum[2].transform.parent.gameObject.activeSelf);
		Assert.Equal("1/1", c.CurrentPageNum.text);

		// The first row of group 0 is tagged. Clicking it fills the detail with its title and a
		// 1/1 target, and shows the claim button.
		UIMissionDetail first = c.UIMissionSetsGrid[0].GetComponentsInChildren<UIMissionDetail>()[0];
		Assert.True(first.TagIndex.activeSelf);
		Click(first.gameObject);
		Assert.Equal("\u4e3b\u7ebf\u4efb\u52a1", c.MissionTitle.text);
		Assert.Equal("\u901a\u8fc7\u7b2c\u4e00\u5173 (1/1)", c.MissonTarget.text);
		Assert.True(c.AwardButton[0].activeSelf);

		// The claim of task 102 is over when group 0's count drops from 2 to 1, and one more step
		// lets the row removal finish. The award adds one piece of equipment, and gold reads 2100
		// afterwards.
		Click(c.AwardButton[0]);
		EngineHost.RunUntil(() => c.SpecialMissonNum[0].text == "1" || EngineHost.Errors.Count > 0);
		EngineHost.Step();
		NoErrors();
		Assert.Contains(GameServerHost.Requests, q => q.StartsWith("POST /task/award") && q.Contains("taskid=102"));
		Assert.Equal(equipment + 1, PlayerClass.Global_EquipmentList.Count);
		Assert.Equal(2100, PlayerClass.Global_Gold);
		Assert.Equal("\u4e3b\u7ebf\u4efb\u52a1\u4e8c", c.MissionTitle.text); // the next row moved up and is shown
		// Only one row is left in group 0 once the claimed one is gone.
		Assert.Single(c.UIMissionSetsGrid[0].GetComponentsInChildren<UIMissionDetail>());
	}

	[Fact]
	public void AwardErrorKeepsMissionAndShowsMessage()
	{
		LoggedIn();
		// The list body is served as usual, so only task/award fails, with error 3 and its own
		// message.
		Serve("user/task/act/list", DefaultBody("user/task/act/list"),
			"task/award", "{\"error\":3,\"msg\":\"done already\"}");
		UIMissionController c = MissionCenter();
		Click(c.UIMissionSetsGrid[0].GetComponentsInChildren<UIMissionDetail>()[0].gameObject);
		Click(c.AwardButton[0]);
		// The popup is searched under the Anchor. The count must stay 2, since the refused claim
		// removes no row.
		EngineHost.RunUntil(() => c.transform.parent.GetComponentsInChildren<UISystemPopUp>().Length > 0 || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("done already", LastPopUp(c.transform.parent.gameObject).Content.text);
		Assert.Equal("2", c.SpecialMissonNum[0].text);
	}

	/// <summary>
	/// Five categories, each with a grid, a tab listener that has a Frame child, and a progress
	/// slider. The wait ends when the page label fills, and one step more lets the rows start.
	/// </summary>
	static UIAchievementController AchievementCenter()
	{
		GameObject anchor = Root();
		Prefab("Prefabs/nornetro/ChengjiuCenter/AchievementDetail", row => {
			UIAchievementDetail d = row.AddComponent<UIAchievementDetail>();
			d.Flag = Child(row, "Flag");
			d.Detail = Widget<UILabel>(row, "Detail");
			d.Icon = Widget<UISprite>(row, "Icon");
			d.BG = Widget<UISprite>(row, "BG");
			d.IconBG = Widget<UISprite>(row, "IconBG");
			// The share button holds an Award child whose Label shows the award amount before
			// claiming. That Award child is hidden once the claim succeeds.
			d.ShareEvent = UIEventListener.Get(Button(row, "Share"));
			Button(d.ShareEvent.gameObject, "Award");
		});

		GameObject go = Child(anchor, "ChengjiuCenter");
		go.SetActive(false);
		UIAchievementController c = go.AddComponent<UIAchievementController>();
		c.UIGridPanelSets = Enumerable.Range(0, 5).Select(i => Child(go, "Grid" + i)).ToList();
		c.UIEventHandleSets = Enumerable.Range(0, 5).Select(i => UIEventListener.Get(Child(go, i.ToString()))).ToList();
		foreach (UIEventListener tab in c.UIEventHandleSets) Child(tab.gameObject, "Frame");
		c.EventPanelProgress = Enumerable.Range(0, 5).Select(i => Widget<UISlider>(go, "Bar" + i)).ToArray();
		c.LeftIndex = Button(go, "Left", go, "LeftButtonClick");
		c.RightIndex = Button(go, "Right", go, "RightButtonClick");
		c.TotalAchievementNum = Widget<UILabel>(go, "Total");
		c.CurrentPageInfo = Widget<UILabel>(go, "Page");
		c.Loading = Child(go, "Loading");
		c.ChengjiuPanel = Child(go, "Panel");
		c.ChengjiuSoftPanel = Widget<UIPanel>(c.ChengjiuPanel, "Soft");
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
		// Three achievements in total, two of them not done. Only category 0's bar is full, and
		// the grown and social lists hold one entry each.
		Assert.Equal("3", c.TotalAchievementNum.text);
		Assert.Equal(2, AchievementCenterClass.AchivementUnDoNum);
		Assert.Equal(new[] { 1f, 0f, 0f, 0f, 0f }, c.EventPanelProgress.Select(s => s.value));
		Assert.Single(AchievementCenterClass.GrownAchivement);
		Assert.Single(AchievementCenterClass.SocialAchivement);
		UIAchievementDetail done = c.UIGridPanelSets[0].GetComponentsInChildren<UIAchievementDetail>().Single();
		Assert.True(done.Flag.activeSelf);
		Assert.Equal("1", done.ShareEvent.transform.Find("Award/Label").GetComponent<UILabel>().text);

		// Claiming the award: the answer's basic is loaded and the row turns to its share state.
		Prefab("Prefabs/nornetro/PromptionCenter/AchiveShareController", pop => {
			UIShareController share = pop.AddComponent<UIShareController>();
			share.AchiveShare = true;
			share.AchiveIcon = Widget<UISprite>(pop, "Icon");
			share.AchiveLabel = Widget<UILabel>(pop, "Label");
			share.AwardObj = Child(pop, "Award");
			share.SharePanel = Child(pop, "Panel");
			share.ExitEvent = UIEventListener.Get(Child(pop, "Exit"));
			share.ShareEvent = UIEventListener.Get(Child(pop, "Share"));
		});
		PlayerClass.Global_RedCoins = 0;
		// The claim posts aid=1 and is over when the row's Award child hides. The share popup then
		// shows the achievement text, and CurrentShareID becomes 1.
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
		// Every task has the same bonus (type 2, id 31001, amount 1), open dates and no level
		// range. The target strings feed the progress labels checked later: B with 0,3 shows
		// B(0/3), and A with 1 shows A(1/1).
		return new StructTaskList { task_id = id, type_id = "1", sys_task_target_value = target, before_task = "0", level_min = "0",
			level_max = "0", date_start = "0000-00-00", date_end = "0000-00-00", time_start = "00:00:00", time_end = "00:00:00",
			task_name = name, task_description = name, bonus_type = "2", bonus_id = "31001", bonus_amount = "1", task_target_description = name };
	}

	[Fact]
	public void OlderMissionScreenMarksDoneTaskAndClaims()
	{
		LoggedIn();
		// Task ids 9 and 2 are listed in that order before the screen opens.
		SysConfigClass.Global_TaskList1 = new System.Collections.Generic.List<StructTaskList> { Task("9", "B", "0,3"), Task("2", "A", "1") };
		GameObject anchor = Root();
		Prefab("Prefabs/Loading/loading");
		Prefab("Prefabs/zhanghao/NewPrefab/MissionItem", item => {
			MissionItem mi = item.AddComponent<MissionItem>();
			mi.backSprite = Widget<UISprite>(item, "Back");
			mi.labeltitle = Widget<UILabel>(item, "Title");
			mi.OkSprite = Child(item, "Ok");
			mi.ChooseSprite = Child(item, "Choose");
		});
		// The award rows and equipment icons get only the label and back sprite that the screen
		// writes to.
		Prefab("Prefabs/zhanghao/NewPrefab/MissionAward", award => award.AddComponent<MissionAwardItem>().labelinfo = Widget<UILabel>(award, "Label"));
		Prefab("Prefabs/zhanghao/NewPrefab/equipicon", icon => icon.AddComponent<equipIcon>().icon_bk = Widget<UISprite>(icon, "Bk"));

		GameObject go = Child(anchor, "Mission");
		go.SetActive(false);
		MissionUIController c = go.AddComponent<MissionUIController>();
		c.awardInfoLabel = Enumerable.Range(0, 3).Select(i => Widget<UILabel>(go, "Info" + i)).ToArray();
		c.awardParent = Child(go, "Award").transform;
		c.ButtonNoGet = Child(go, "NoGet");
		// Three pops, each with a Num label; pop 0's label carries the count checked after
		// opening.
		c.popObject = Enumerable.Range(0, 3).Select(i => Child(go, "Pop" + i)).ToArray();
		foreach (GameObject pop in c.popObject) Widget<UILabel>(pop, "Num");
		c.TitleButtonParent = Child(go, "Titles").transform;
		c.FYLabel = Widget<UILabel>(go, "Page");
		c.FYleftSprite = Widget<UISprite>(go, "Left");
		c.FYrightSprite = Widget<UISprite>(go, "Right");
		// Both pop parents point at the same transform.
		c.popTransParent = c.popTransParent2 = Child(go, "PopParent").transform;
		go.SetActive(true);
		// Waits until the first award info label is filled, then steps once so the rows run Start.
		EngineHost.RunUntil(() => c.awardInfoLabel[0].text != "" || EngineHost.Errors.Count > 0);
		EngineHost.Step();
		NoErrors();
		// Pop 0 shows 1 and pop 1 is hidden, matching Global_TaskNum of 1 for the single finished
		// task.
		Assert.Equal("1", c.popObject[0].GetComponentInChildren<UILabel>().text);
		Assert.False(c.popObject[1].activeSelf);
		Assert.Equal(1, PlayerClass.Global_TaskNum);
		Assert.Equal("1/1", c.FYLabel.text);
		MissionItem[] rows = c.TitleButtonParent.GetComponentsInChildren<MissionItem>();
		Assert.Equal(new[] { "A", "B" }, rows.Select(r => r.labeltitle.text)); // the done task comes first
		Assert.True(rows[0].OkSprite.activeSelf);
		Assert.Equal("A(1/1)", c.awardInfoLabel[2].text);
		Assert.False(c.ButtonNoGet.activeSelf);

		// Selecting B shows 0/3 and the not-claimable button. Selecting A again before the claim
		// makes it the task that ButtonGetOnClick claims.
		Click(rows[1].gameObject);
		EngineHost.Step();
		Assert.Equal("B(0/3)", c.awardInfoLabel[2].text);
		Assert.True(c.ButtonNoGet.activeSelf);
		Click(rows[0].gameObject);
		EngineHost.Step();
		// C is added only now, after the screen has opened, so it can only appear once the list is
		// rebuilt.
		StructTaskList next = Task("3", "C", "5");
		next.before_task = "2"; // follows A, which the player has done
		SysConfigClass.Global_TaskList1.Add(next);
		go.SendMessage("ButtonGetOnClick");
		// The claim posts taskid=2, and the screen then asks for user/task a second time. Within
		// 200 steps the list grows to A, B and C.
		EngineHost.RunUntil(() => GameServerHost.Requests.Count(q => q.StartsWith("GET /user/task")) == 2 || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Contains(GameServerHost.Requests, q => q.StartsWith("POST /task/award") && q.Contains("taskid=2"));
		EngineHost.RunUntil(() => c.TitleButtonParent.GetComponentsInChildren<MissionItem>().Length == 3 || EngineHost.Errors.Count > 0, 200);
		NoErrors();
		Assert.Equal(new[] { "A", "B", "C" }, c.TitleButtonParent.GetComponentsInChildren<MissionItem>().Select(r => r.labeltitle.text));
	}
}
