using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 5: the main map (scene Mainmap2D-iphone): the worlds and stages open by the stage history and the player's level;
// a stage chosen goes through the Transition scene, whose UILoadingController posts stage/entry.
public class Job05MainmapTests : GameTest
{
	[Fact]
	public void GuideOpensFirstWorldAndStageGoesThroughTransition()
	{
		LoggedIn();
		InitMian2D map = MainmapScene();
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || Time.time > 1.5f && GameObject.Find("DailyActivityPanel(Clone)") != null);
		NoErrors();
		// Three stages cleared and no guide step done: the guide opens world 1's stage page at once.
		UISelectLevelN page = GameObject.Find("selectlevel(Clone)").GetComponent<UISelectLevelN>();
		Assert.Equal(new[] { true, true, true, true, false }, Enumerable.Range(1, 5).Select(i => Level(page, i).font.gameObject.activeSelf));
		Assert.Equal("level4", page.nowEffect.transform.parent.name);
		Assert.Equal(new[] { 1, 2, 0 }, Level(page, 1).starLight);
		Assert.NotNull(GameObject.Find("DailyActivityPanel(Clone)"));
		Assert.False(UIMainButtons.instance.transform.Find("btnMail").GetComponent<BoxCollider>().enabled);
		Click(Level(page, 5).gameObject);
		Assert.Null(EngineHost.RequestedLevel);
		Click(Level(page, 1).gameObject);
		Assert.Equal("Transition", EngineHost.RequestedLevel);
		Assert.Equal(1001, FeedbackClass.CurrentStageID);
		Assert.Equal("Main", UIClass.NextSceneName);
		UILoadingController loading = Loaded("Main");
		NoErrors();
		Assert.Contains(GameServerHost.Requests, r => r.StartsWith("POST /stage/entry userid=10001&stage=1001&buff=&"));
		Assert.Equal("1-1", SysFunctionClass.GetStageById("1001").stage_bg_type);
		Assert.Equal(1f, loading.process);
	}

	[Fact]
	public void IslandOpensWorldListAndOnlyClearedWorldsOpen()
	{
		LoggedIn();
		PastTheFirstGuide();
		InitMian2D map = MainmapScene();
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || Time.time > 1f);
		NoErrors();
		Assert.Equal(-1, map.nowHFN);
		Assert.False(map.noodObj.activeSelf);
		Assert.Null(GameObject.Find("selectlevel(Clone)"));
		Click(map.GetComponent<UIField>().allMainField[6]);
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || UIMain.currentMode == 1);
		NoErrors();
		GameObject list = GameObject.Find("fieldlist");
		Assert.Equal(4, list.transform.childCount);
		Click(list.transform.GetChild(1).gameObject);
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || Time.time > 3f);
		Assert.Null(GameObject.Find("selectlevel(Clone)"));
		Click(list.transform.GetChild(0).gameObject);
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || Time.time > 5f);
		NoErrors();
		UISelectLevelN page = GameObject.Find("selectlevel(Clone)").GetComponent<UISelectLevelN>();
		Assert.True(Level(page, 4).font.gameObject.activeSelf);
		Assert.False(Level(page, 5).font.gameObject.activeSelf);
		Assert.Equal(new[] { 1, 2, 4 }, Level(page, 3).starLight);
		Click(page.back);
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || Time.time > 7f);
		Click(UIMainButtons.instance.btn_back);
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || Time.time > 9f);
		NoErrors();
		Assert.Equal(0, UIMain.currentMode);
		Assert.Equal(0, list.transform.childCount);
		Assert.True(UIMainButtons.instance.transform.Find("btnBag").GetComponent<BoxCollider>().enabled);
	}

	// Back from stage 1140, the gate stage of the last world, now cleared: the map stays on world 4, there is no world 5.
	[Fact]
	public void ReturnFromLastWorldsGateStageKeepsLastWorld()
	{
		LoggedIn();
		PlayerPrefs.SetInt("10001H8", 1);
		PlayerPrefs.SetInt("10001H11", 1);
		foreach (string id in new[] { "1003", "1035", "1070", "1105", "1140" })
			PlayerClass.Global_StageHistory.Add(new StructPlayerHistoryStage { stage_id = id, stage_star = "7" });
		UIClass.willShowMission = new[] { 3, 35 };
		UIClass.needShowInfo = new[] { 1, 2 };
		InitMian2D map = MainmapScene();
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || Time.time > 1.5f);
		Assert.Equal(4, map.GetComponent<UIField>().currentNumber);
		NoErrors();
		UIClass.willShowMission = new[] { -1, -1 }; // static: as the other tests start
		UIClass.needShowInfo = new[] { -1, -1 };
	}

	// Level 30 reaches the last land stage: coming from level 20, the globe turns to island 1, which grows in.
	[Fact]
	public void LastLandStageOpensTheLastIsland()
	{
		LoggedIn();
		PastTheFirstGuide();
		PlayerPrefs.SetInt("10001level", 20);
		PlayerClass.Global_Level = 30;
		UIField field = MainmapScene().GetComponent<UIField>();
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || Time.time > 2f);
		NoErrors();
		Assert.True(field.allMainField.All(l => l.activeSelf));
		Assert.Equal(0f, field.uiBall.transform.localRotation.eulerAngles.z, 3);
		Assert.Equal(30, PlayerPrefs.GetInt("10001level"));
	}

	[Fact]
	public void LevelOpensIslandsAndAreaNoticeEntersArena()
	{
		LoggedIn();
		PlayerClass.Global_Level = 10;
		PlayerClass.Global_TheSixList.Clear();
		UIClass.refreshTeamFriendState = true;
		InitMian2D map = MainmapScene();
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || !UIClass.refreshTeamFriendState);
		NoErrors();
		Assert.Equal(2, PlayerClass.Global_TheSixList.Count);
		Assert.Equal("10003", PlayerClass.Global_TheSixList[1].user_id);
		// Asked again, an answer with an error still clears the flag that the stage page waits on, and loads no list.
		Serve("user/teamfriend/act/list", "{\"error\":1,\"msg\":\"busy\"}", "activity/dailyinfo", DefaultBody("activity/dailyinfo"));
		UIClass.refreshTeamFriendState = true;
		map.StartCoroutine("loadTeamFriend");
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || !UIClass.refreshTeamFriendState, 100);
		NoErrors();
		Assert.False(UIClass.refreshTeamFriendState);
		Assert.Equal(2, PlayerClass.Global_TheSixList.Count);
		GameObject[] lands = map.GetComponent<UIField>().allMainField;
		// Level 10 (config model_open 5, 10, 15) shows islands 3 and 4 beside 5, 6 and 7; the stages' island hides
		// under the stage page that the guide opened.
		Assert.Equal(new[] { false, false, true, true, true, true, false }, lands.Select(l => l.activeSelf));
		FieldShowPopup notice = map.GetComponentInChildren<FieldShowPopup>();
		Assert.Equal("14", notice.isLand.spriteName);
		Click(notice.enterButton);
		Assert.Equal("Transition", EngineHost.RequestedLevel);
		Assert.Equal("Arena-iphone", UIClass.NextSceneName);
		Assert.True(UIClass.LoadArenaData);
	}

	[Fact]
	public void StageEntryErrorShowsMessageAndStays()
	{
		LoggedIn();
		FeedbackClass.Global_GameMode = 0;
		FeedbackClass.CurrentStageID = 1001;
		UIClass.NextSceneName = "Main";
		Serve("stage/entry", "{\"error\":1,\"msg\":\"no stamina\"}");
		UILoadingController loading = TransitionScene.Run();
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || loading.GetComponentInChildren<UISystemPopUp>() != null);
		NoErrors();
		Assert.Equal("no stamina", loading.transform.parent.GetComponentInChildren<UISystemPopUp>().Content.text);
		Assert.Null(EngineHost.RequestedLevel);
	}

	// The 3D world map (UIMainmap, UISelectWorld): a tap on a normal world brings the five normal worlds forward, the
	// others back; once they are there a tap on one of them asks for the map of its field.
	[Fact]
	public void TapOnWorldBringsItsKindForwardAndSecondTapOpensItsField()
	{
		UIMainmap map = WorldMap();
		UISelectWorld.currentFieldNum = 0;
		Tap("world0");
		UISelectWorld select = map.GetComponent<UISelectWorld>();
		Assert.Equal(new[] { "world0", "world2", "world4", "world5", "world6" }, select.worldObjectArray.Cast<GameObject>().Select(w => w.name));
		Assert.Equal("Mainmap", GameObject.Find("world4").transform.parent.name);
		Assert.NotNull(GameObject.Find("cover"));
		EngineHost.RunUntil(() => Time.time > 1f);
		NoErrors();
		Assert.Equal(UIMainmap.MODESelectWorld, map.currentMode);
		Assert.Equal(new Vector3(1, -24, -63), GameObject.Find("world0").transform.localPosition);
		Assert.Equal(new Vector3(105, -39, 150), GameObject.Find("world1").transform.localPosition);
		Assert.True(map.panelBack.transform.Find("btnBack/Background").gameObject.activeSelf);
		Tap("world4");
		NoErrors();
		Assert.Equal(3, UISelectWorld.currentFieldNum);
		Assert.Equal("Mainmap2D", EngineHost.RequestedLevel);
		UISelectWorld.currentFieldNum = 1; // static: the field the other jobs' tests start from
	}

	[Fact]
	public void SwipeChoosesNoWorldAndBackReturnsAll()
	{
		UIMainmap map = WorldMap();
		Tap("world1");
		Assert.Equal(new[] { "world1" }, map.GetComponent<UISelectWorld>().worldObjectArray.Cast<GameObject>().Select(w => w.name));
		Assert.Null(GameObject.Find("world1").transform.parent);
		EngineHost.RunUntil(() => Time.time > 1f);
		Input.mousePosition = new Vector3(480, 320, 0);
		Tap("world1", 400);
		Assert.Null(EngineHost.RequestedLevel);
		Click(map.panelBack.transform.Find("btnBack").gameObject);
		EngineHost.RunUntil(() => Time.time > 2f);
		NoErrors();
		Assert.Equal(UIMainmap.MODESelectMode, map.currentMode);
		Assert.Null(GameObject.Find("cover"));
		Assert.Null(GameObject.Find("world0").transform.parent);
		Assert.Equal(new Vector3(-8, -62, 0), GameObject.Find("world0").transform.localPosition);
		Assert.False(map.panelBack.transform.Find("btnBack/Background").gameObject.activeSelf);
	}

	// A finger on the named object: the engine's part (its collider under the touch) and the device's (down, then up a
	// frame later, at x upX if given: a swipe).
	static void Tap(string name, float upX = -1)
	{
		Physics.touched = GameObject.Find(name).GetComponent<Collider>();
		Input.clickFrame = Time.frameCount + 1;
		Input.upFrame = Time.frameCount + 2;
		EngineHost.Step();
		if (upX >= 0) Input.mousePosition = new Vector3(upX, Input.mousePosition.y, 0);
		EngineHost.Step();
	}

	// The 3D map: the "Mainmap" root, the camera, the map's object with its back-button panel, and the world prefabs
	// and cover that it loads from Prefabs/Garrorio/Mainmap (a world has a collider to be tapped).
	static UIMainmap WorldMap()
	{
		foreach (string w in new[] { "forest", "glacier", "coinMountain", "goldMine", "volcano" })
			Prefab("Prefabs/Garrorio/Mainmap/" + w, go => go.AddComponent<BoxCollider>());
		Prefab("Prefabs/Garrorio/Mainmap/cover");
		new GameObject("Mainmap");
		GameObject cam = new GameObject("Camera");
		cam.tag = "MainCamera";
		UICamera.mainCamera = cam.AddComponent<Camera>();
		GameObject go = new GameObject("UIMainmap");
		go.SetActive(false);
		UIMainmap map = go.AddComponent<UIMainmap>();
		go.AddComponent<UISelectWorld>();
		map.panelBack = Child(go, "PanelBack");
		GameObject back = Button(map.panelBack, "btnBack");
		map.panelBack.AddComponent<UIBackButton>().buttonArray = new[] { back.AddComponent<UIEventListener>() };
		go.SetActive(true);
		EngineHost.Step();
		return map;
	}

	// Runs the Transition scene until it asks for the scene, answering the download prompt with yes as a person would.
	internal static UILoadingController Loaded(string scene)
	{
		UIClass.ErrorPanle = null;
		UILoadingController c = TransitionScene.Run();
		while (UIClass.ErrorPanle != null && UIClass.ErrorPanle.GetComponent<HttpErrorTwoBtn>() != null)
		{
			Click(UIClass.ErrorPanle.GetComponent<HttpErrorTwoBtn>().btn_confirm);
			UIClass.ErrorPanle = null;
			EngineHost.RunUntil(() => EngineHost.RequestedLevel == scene || UIClass.ErrorPanle != null || EngineHost.Errors.Count > 0);
		}
		return c;
	}

	internal static MissionUIShow Level(UISelectLevelN page, int n)
	{
		return page.showFather[(n - 1) / 10].Find("level" + n).GetComponent<MissionUIShow>();
	}

	// The prefabs the map loads: the four world lands, the stage page with its 35 stages, the tower card, the pop-ups.
	static void MainmapPrefabs()
	{
		SystemPopUp();
		// Other jobs' pop-ups that the map opens on its own: only that they open counts here.
		Prefab("Prefabs/nornetro/ActivityCenter/DailyActivityPanel");
		Prefab("Prefabs/nornetro/PromptionCenter/VIPShareController");
		for (int i = 7; i <= 10; i++)
			Prefab("Prefabs/Mainmap2D/island" + i, go => {
				go.AddComponent<UISprite>();
				go.AddComponent<BoxCollider>();
				FieldSize size = go.AddComponent<FieldSize>();
				size.font = Widget<UILabel>(go, "Label").gameObject;
				Child(go, "lock", typeof(UISprite));
				size.star = Child(go, "StarShow", typeof(UISprite));
				Widget<UILabel>(size.star, "starLabel");
				size.effect_1 = Child(go, "Effect_1", typeof(UISprite));
				size.effect_2 = Child(go, "Effect_2", typeof(UISprite));
			});
		Prefab("Prefabs/Mainmap2D/FieldShowPopup", go => {
			FieldShowPopup notice = go.AddComponent<FieldShowPopup>();
			notice.isLand = Widget<UISprite>(go, "isLand");
			notice.isLand_Name = Widget<UISprite>(go, "isLandName");
			notice.mask = Child(go, "Mask", typeof(BoxCollider));
			notice.enterButton = Child(go, "Enter", typeof(BoxCollider));
		});
		Prefab("Prefabs/Mainmap2D/selectlevel", go => {
			UISelectLevelN page = go.AddComponent<UISelectLevelN>();
			page.pageList = Child(go, "PageLiest");
			LeveLMouse mouse = page.pageList.AddComponent<LeveLMouse>();
			mouse.parent = page.pageList;
			mouse.point = Enumerable.Range(0, 4).Select(i => Child(go, "point" + i, typeof(UISprite))).ToArray();
			page.showFather = new Transform[4];
			for (int s = 0; s < 4; s++)
			{
				page.showFather[s] = Child(page.pageList, "page" + s).transform;
				for (int n = s * 10 + 1; n <= Math.Min(s * 10 + 10, 35); n++)
				{
					GameObject level = Child(page.showFather[s].gameObject, "level" + n, typeof(BoxCollider));
					GameObject stars = Child(level, "stars");
					for (int k = 1; k <= 3; k++) Child(stars, "star" + k, typeof(UISprite));
					Child(level, "btnClean", typeof(BoxCollider), typeof(UIImageButton));
					Widget<UILabel>(level, "font").text = n.ToString();
					Child(level, "tex", typeof(UISprite));
					level.AddComponent<MissionUIShow>();
				}
			}
			page.next = Child(page.pageList, "btnNext", typeof(BoxCollider));
			page.previous = Child(page.pageList, "btnPrevious", typeof(BoxCollider));
			page.back = Child(go, "btnBack", typeof(BoxCollider));
			page.nowEffect = Child(go, "nowEffect");
			Child(page.nowEffect, "Light");
			page.nowEffect.SetActive(false);
			page.noEngWindows = Child(go, "NoEng");
		});
	}

	// Stage 3 starred and the first guide steps taken: the map opens with no guide step and no stage page.
	static void PastTheFirstGuide()
	{
		UIClass.willShowMission = new[] { -1, -1 };
		StructPlayerHistoryStage third = PlayerClass.Global_StageHistory[2];
		third.stage_star = "7";
		PlayerClass.Global_StageHistory[2] = third;
		PlayerPrefs.SetInt("10001H8", 1);
		PlayerPrefs.SetInt("10001H11", 1);
	}

	// The scene Mainmap2D-iphone as its file has it: the camera, the button bar "UIPanel", and the "Anchor" with the
	// map's scripts, the globe with its seven islands, the world list, the cover, the clouds and the guide's mask.
	internal static InitMian2D MainmapScene()
	{
		MainmapPrefabs();
		if (MusicManage.Instance == null) new GameObject("MusicManage").AddComponent<MusicManage>();
		GameObject root = new GameObject("UI Root");
		GameObject cam = Child(root, "Camera");
		cam.tag = "MainCamera";
		UICamera.mainCamera = UICamera.currentCamera = cam.AddComponent<Camera>();
		GameObject bar = Child(cam, "UIPanel");
		bar.SetActive(false);
		UIMainButtons buttons = bar.AddComponent<UIMainButtons>();
		foreach (string b in new[] { "btnTeam", "btnSmith", "btnBag", "btnQianghua", "btnMail", "btnChoujiang", "btnTask", "btnHuodong" })
			Child(bar, b, typeof(BoxCollider), typeof(UISprite));
		buttons.btn_back = Child(bar, "btn_back", typeof(BoxCollider), typeof(UISprite), typeof(UIButton));
		bar.SetActive(true);

		GameObject anchor = Child(cam, "Anchor");
		anchor.SetActive(false);
		UIMain main = anchor.AddComponent<UIMain>();
		UIField field = anchor.AddComponent<UIField>();
		InitMian2D map = anchor.AddComponent<InitMian2D>();
		MainMouse mouse = anchor.AddComponent<MainMouse>();
		map.uiButton = bar;
		map.noodObj = Child(anchor, "NoodObj");
		map.level = Child(map.noodObj, "level").transform;
		Widget<UILabel>(map.level.gameObject, "font");
		map.hand = Child(map.noodObj, "hand").transform;
		Transform[] marks = new[] { "duiwu", "qianghua", "youjian", "bao", "choujiang", "tiejiangpu", "renwu", "huodong" }
			.Select(n => Child(map.noodObj, n).transform).ToArray();
		map.duiwu = marks[0]; map.qianghua = marks[1]; map.youjian = marks[2]; map.bao = marks[3];
		map.choujiang = marks[4]; map.tiejiangpu = marks[5]; map.renwu = marks[6]; map.huodong = marks[7];

		mouse.uiBall = field.uiBall = Child(anchor, "uiBall");
		mouse.ball = field.ball = Child(anchor, "ball");
		mouse.CloseArray = new GameObject[0];
		GameObject islands = Child(field.uiBall, "islands");
		float[] eluer = { 0, 180, 30, 150, 120, 60, 90 };
		for (int i = 0; i < 7; i++)
		{
			field.allMainField[i] = Child(islands, "island" + (i + 1), typeof(BoxCollider), typeof(UISprite));
			field.allMainField[i].AddComponent<LandSize>().eluer = eluer[i];
		}
		for (int j = 0; j < 4; j++) Child(field.allMainField[6], "world" + (j + 1), typeof(UISprite));
		field.ShowLandOpen = Child(anchor, "ShowLandOpen");
		field.uiMainButtons = buttons;
		field.fieldObj = Child(anchor, "fieldlist");
		main.uiField = field;
		main.needBigUI = new Transform[0];
		main.cover = Child(anchor, "cover");
		Child(main.cover, "coverBg", typeof(UISprite));
		GameObject clouds = Child(anchor, "Clouds", typeof(UIPanel));
		main.leftCloud = Child(clouds, "leftCloud", typeof(UISprite));
		main.rightCloud = Child(clouds, "rightCloud", typeof(UISprite));
		main.mailMsg = Child(anchor, "mailMsg", typeof(UILabel));
		main.missionMsg = Child(anchor, "missionMsg", typeof(UILabel));
		main.towerParent = Child(anchor, "towerParent").transform;
		main.towerHead = Widget<UISprite>(anchor, "towerHead");
		main.towerSide = Widget<UISprite>(anchor, "towerSide");
		main.towerlab = Widget<UISprite>(anchor, "towerlab");
		UserInfo(cam);
		anchor.SetActive(true);
		return map;
	}
}
