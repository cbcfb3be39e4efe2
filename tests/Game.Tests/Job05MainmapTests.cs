using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 5: the main map (scene Mainmap2D-iphone): the worlds and stages open by the stage history and the player's level;
// a stage chosen goes through the Transition scene, whose UILoadingController posts stage/entry.
public class Job05MainmapTests : GameTest
{
	[Fact]
	public void GuideOpensFirstWorldAndStageGoesThroughTransition()
	{
		LoggedIn();
		UIClass.LoadOver = false; // taken by the Transition scene that ran InitUserData
		InitMian2D map = MainmapScene();
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || Time.time > 1.5f);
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
		UIClass.LoadOver = false;
		UIClass.willShowMission = new[] { -1, -1 };
		StructPlayerHistoryStage third = PlayerClass.Global_StageHistory[2];
		third.stage_star = "7";
		PlayerClass.Global_StageHistory[2] = third;
		PlayerPrefs.SetInt("10001H8", 1);
		PlayerPrefs.SetInt("10001H11", 1);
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

	[Fact]
	public void LevelOpensIslandsAndAreaNoticeEntersArena()
	{
		LoggedIn();
		UIClass.LoadOver = false;
		PlayerClass.Global_Level = 10;
		PlayerClass.Global_TheSixList.Clear();
		UIClass.refreshTeamFriendState = true;
		InitMian2D map = MainmapScene();
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || !UIClass.refreshTeamFriendState);
		NoErrors();
		Assert.Equal(2, PlayerClass.Global_TheSixList.Count);
		Assert.Equal("10003", PlayerClass.Global_TheSixList[1].user_id);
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
		UIClass.LoadOver = false;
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

	internal static GameObject P(string path, Action<GameObject> build)
	{
		GameObject go = new GameObject(System.IO.Path.GetFileName(path));
		go.SetActive(false);
		build(go);
		EngineHost.AddResource(path, go);
		go.SetActive(true);
		return go;
	}

	internal static GameObject G(GameObject parent, string name, params Type[] components)
	{
		GameObject go = InitDataScene.Child(parent, name);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	internal static T C<T>(GameObject parent, string name) where T : Component
	{
		return G(parent, name).AddComponent<T>();
	}

	// The prefabs the map loads: the four world lands, the stage page with its 35 stages, the tower card, the pop-ups.
	static void MainmapPrefabs()
	{
		TransitionScene.PopUp();
		// Other jobs' pop-ups that the map opens on its own: only that they open counts here.
		P("Prefabs/nornetro/ActivityCenter/DailyActivityPanel", go => { });
		P("Prefabs/nornetro/PromptionCenter/VIPShareController", go => { });
		for (int i = 7; i <= 10; i++)
			P("Prefabs/Mainmap2D/island" + i, go => {
				go.AddComponent<UISprite>();
				go.AddComponent<BoxCollider>();
				FieldSize size = go.AddComponent<FieldSize>();
				size.font = C<UILabel>(go, "Label").gameObject;
				G(go, "lock", typeof(UISprite));
				size.star = G(go, "StarShow", typeof(UISprite));
				C<UILabel>(size.star, "starLabel");
				size.effect_1 = G(go, "Effect_1", typeof(UISprite));
				size.effect_2 = G(go, "Effect_2", typeof(UISprite));
			});
		P("Prefabs/Mainmap2D/FieldShowPopup", go => {
			FieldShowPopup notice = go.AddComponent<FieldShowPopup>();
			notice.isLand = C<UISprite>(go, "isLand");
			notice.isLand_Name = C<UISprite>(go, "isLandName");
			notice.mask = G(go, "Mask", typeof(BoxCollider));
			notice.enterButton = G(go, "Enter", typeof(BoxCollider));
		});
		P("Prefabs/Mainmap2D/selectlevel", go => {
			UISelectLevelN page = go.AddComponent<UISelectLevelN>();
			page.pageList = G(go, "PageLiest");
			LeveLMouse mouse = page.pageList.AddComponent<LeveLMouse>();
			mouse.parent = page.pageList;
			mouse.point = Enumerable.Range(0, 4).Select(i => G(go, "point" + i, typeof(UISprite))).ToArray();
			page.showFather = new Transform[4];
			for (int s = 0; s < 4; s++)
			{
				page.showFather[s] = G(page.pageList, "page" + s).transform;
				for (int n = s * 10 + 1; n <= Math.Min(s * 10 + 10, 35); n++)
				{
					GameObject level = G(page.showFather[s].gameObject, "level" + n, typeof(BoxCollider));
					GameObject stars = G(level, "stars");
					for (int k = 1; k <= 3; k++) G(stars, "star" + k, typeof(UISprite));
					G(level, "btnClean", typeof(BoxCollider), typeof(UIImageButton));
					C<UILabel>(level, "font").text = n.ToString();
					G(level, "tex", typeof(UISprite));
					level.AddComponent<MissionUIShow>();
				}
			}
			page.next = G(page.pageList, "btnNext", typeof(BoxCollider));
			page.previous = G(page.pageList, "btnPrevious", typeof(BoxCollider));
			page.back = G(go, "btnBack", typeof(BoxCollider));
			page.nowEffect = G(go, "nowEffect");
			G(page.nowEffect, "Light");
			page.nowEffect.SetActive(false);
			page.noEngWindows = G(go, "NoEng");
		});
	}

	// The scene Mainmap2D-iphone as its file has it: the camera, the button bar "UIPanel", and the "Anchor" with the
	// map's scripts, the globe with its seven islands, the world list, the cover, the clouds and the guide's mask.
	internal static InitMian2D MainmapScene()
	{
		MainmapPrefabs();
		if (MusicManage.Instance == null) new GameObject("MusicManage").AddComponent<MusicManage>();
		GameObject root = new GameObject("UI Root");
		GameObject cam = G(root, "Camera");
		cam.tag = "MainCamera";
		UICamera.mainCamera = UICamera.currentCamera = cam.AddComponent<Camera>();
		GameObject bar = G(cam, "UIPanel");
		bar.SetActive(false);
		UIMainButtons buttons = bar.AddComponent<UIMainButtons>();
		foreach (string b in new[] { "btnTeam", "btnSmith", "btnBag", "btnQianghua", "btnMail", "btnChoujiang", "btnTask", "btnHuodong" })
			G(bar, b, typeof(BoxCollider), typeof(UISprite));
		buttons.btn_back = G(bar, "btn_back", typeof(BoxCollider), typeof(UISprite), typeof(UIButton));
		bar.SetActive(true);

		GameObject anchor = G(cam, "Anchor");
		anchor.SetActive(false);
		UIMain main = anchor.AddComponent<UIMain>();
		UIField field = anchor.AddComponent<UIField>();
		InitMian2D map = anchor.AddComponent<InitMian2D>();
		MainMouse mouse = anchor.AddComponent<MainMouse>();
		map.uiButton = bar;
		map.noodObj = G(anchor, "NoodObj");
		map.level = G(map.noodObj, "level").transform;
		C<UILabel>(map.level.gameObject, "font");
		map.hand = G(map.noodObj, "hand").transform;
		Transform[] marks = new[] { "duiwu", "qianghua", "youjian", "bao", "choujiang", "tiejiangpu", "renwu", "huodong" }
			.Select(n => G(map.noodObj, n).transform).ToArray();
		map.duiwu = marks[0]; map.qianghua = marks[1]; map.youjian = marks[2]; map.bao = marks[3];
		map.choujiang = marks[4]; map.tiejiangpu = marks[5]; map.renwu = marks[6]; map.huodong = marks[7];

		mouse.uiBall = field.uiBall = G(anchor, "uiBall");
		mouse.ball = field.ball = G(anchor, "ball");
		mouse.CloseArray = new GameObject[0];
		GameObject islands = G(field.uiBall, "islands");
		float[] eluer = { 180, 180, 30, 150, 120, 60, 90 };
		for (int i = 0; i < 7; i++)
		{
			field.allMainField[i] = G(islands, "island" + (i + 1), typeof(BoxCollider), typeof(UISprite));
			field.allMainField[i].AddComponent<LandSize>().eluer = eluer[i];
		}
		for (int j = 0; j < 4; j++) G(field.allMainField[6], "world" + (j + 1), typeof(UISprite));
		field.ShowLandOpen = G(anchor, "ShowLandOpen");
		field.uiMainButtons = buttons;
		field.fieldObj = G(anchor, "fieldlist");
		main.uiField = field;
		main.needBigUI = new Transform[0];
		main.cover = G(anchor, "cover");
		G(main.cover, "coverBg", typeof(UISprite));
		GameObject clouds = G(anchor, "Clouds", typeof(UIPanel));
		main.leftCloud = G(clouds, "leftCloud", typeof(UISprite));
		main.rightCloud = G(clouds, "rightCloud", typeof(UISprite));
		main.mailMsg = G(anchor, "mailMsg", typeof(UILabel));
		main.missionMsg = G(anchor, "missionMsg", typeof(UILabel));
		main.towerParent = G(anchor, "towerParent").transform;
		main.towerHead = C<UISprite>(anchor, "towerHead");
		main.towerSide = C<UISprite>(anchor, "towerSide");
		main.towerlab = C<UISprite>(anchor, "towerlab");
		GameObject user = G(cam, "UIPanelUser");
		user.SetActive(false);
		UIUserinfo info = user.AddComponent<UIUserinfo>();
		info.user_exp = C<UILabel>(user, "exp");
		info.user_eng = C<UILabel>(user, "eng");
		G(info.user_exp.gameObject, "cover", typeof(UISprite));
		G(info.user_eng.gameObject, "cover", typeof(UISprite));
		info.user_red = C<UILabel>(user, "red");
		info.user_blue = C<UILabel>(user, "blue");
		info.user_coin = C<UILabel>(user, "coin");
		info.user_level = C<UILabel>(user, "level");
		info.user_name = C<UILabel>(user, "name");
		info.engCheckTime = C<UILabel>(user, "engTime");
		info.user_avatar = C<UISprite>(user, "avatar");
		info.vipBG = C<UISprite>(user, "vipBG");
		info.vipLabel = C<UILabel>(user, "vip");
		user.SetActive(true);
		anchor.SetActive(true);
		return map;
	}
}
