using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 6: the battle (scene Main) entered through the Transition scene for stage 1001: RankManager builds the wave
// of the level XML from the stage's bundles, the team's soldiers and the monsters; the win posts stage/count, a loss
// offers the relive (stage/relive), and the pause's exit posts stage/failure.
public class Job06BattleTests : GameTest
{
	// Level 1-1 of world 1: one wave, the army's place and the two monsters of stage 1001.
	const string Level = "<map width=\"32\" height=\"24\" tilewidth=\"64\" tileheight=\"64\">"
		+ "<objectgroup name=\"army\"><object x=\"300\" y=\"1000\"/></objectgroup>"
		+ "<objectgroup name=\"monster\"><object name=\"2001\" x=\"1300\" y=\"1000\"/><object name=\"2002\" x=\"1600\" y=\"900\"/></objectgroup></map>";

	[Fact]
	public void WaveSetsUpFromLevelAndWinPostsCount()
	{
		GameManager game = Battle();
		// Soldiers: the team's numbers with the princess's HP buffs, times the HP buff; enemies: the monster table's.
		Assert.Equal(PlayerClass.Global_TeamProperty.Count, game.SoldiersQueue.QueueList.Count);
		Soldiers lead = game.SoldiersQueue.QueueList[0].GetComponent<Soldiers>();
		StructPlayerTeamMember m = PlayerClass.Global_TeamProperty[0];
		float clothHp = PlayerClass.Global_ClothBuffQueue.Take(2).Where(b => b.buffType == 2).Sum(b => b.num);
		Assert.Equal((float.Parse(m.hp) + clothHp) * PlayerClass.Global_Buff[1], lead.HP);
		Enemy[] enemies = game.EnemyQueue.QueueList.Select(e => e.GetComponent<Enemy>()).ToArray();
		Assert.Equal(new[] { 2001, 2002 }, enemies.Select(e => e.ID));
		Assert.Equal(new[] { 500f, 500f }, enemies.Select(e => e.HP));
		Assert.Equal(1, game.Rank.maxMap);
		// The soldiers' strikes kill both monsters; the stage is passed and settled.
		Win(game);
		Assert.True(game.Pass);
		// The form: the rounds, the crowns, the drops the monsters rolled (fragments, boxes by their ids) summed up.
		FeedbackInformation[] drops = FeedbackClass.Global_Feedback.ToArray();
		string boxes(Func<FeedbackInformation, int> n, Func<FeedbackInformation, int> id) =>
			string.Join("|", drops.SelectMany(f => Enumerable.Repeat(id(f), n(f))));
		string form = "POST /stage/count userid=10001&stage=1001&round=0&crown=0&material="
			+ drops.Sum(f => f.MaterialWeapon) + "|" + drops.Sum(f => f.MaterialAccessories) + "|" + drops.Sum(f => f.MaterialCloth)
			+ "&monster=2001|2002&woodbox=" + boxes(f => f.WoodBoxNum, f => f.WoodBoxID) + "&redbox=" + boxes(f => f.RedBoxNum, f => f.RedBoxID)
			+ "&goldbox=" + boxes(f => f.GoldBoxNum, f => f.GoldBoxID) + "&hide=0&goldmonster=0&";
		Assert.True(GameServerHost.Requests.Any(r => r.StartsWith(form.Replace("|", "%7C"))), form + "\n" + string.Join("\n", GameServerHost.Requests));
		Assert.InRange(drops.Sum(f => f.MaterialWeapon + f.MaterialAccessories + f.MaterialCloth), 2, 4);
		// The answer: the player's data, the stages (1004 opens) and the boxes' contents for the settlement.
		Assert.Equal(135, PlayerClass.Global_Exp);
		Assert.Equal(1004, PlayerClass.Global_CurrentStage);
		Assert.Equal(new[] { "11009", "31002" }, UIClass.DropEquipmentList.Select(d => d.EquipId));
		Assert.Equal(120, UIClass.updateBefore[3]);
		Assert.Equal("2" + ChineseConfig.GameOverVar[0], UIGameOverController.instanceGameOver.KillBossIndex.text);
	}

	[Fact]
	public void PauseExitPostsFailureAndShowsItsError()
	{
		Battle();
		Serve("stage/failure", "{\"error\":1,\"msg\":\"stage closed\"}");
		GameUIController.instant.SendMessage("ButtonStopOnClick");
		EngineHost.Step();
		UIPause pause = GameObject.Find("StopUI(Clone)").GetComponent<UIPause>();
		Assert.Equal("1/" + FeedbackClass.Global_FieldNum, pause.curmapnameLabel.text.Substring(pause.curmapnameLabel.text.Length - 3));
		Click(pause.buttonExit.gameObject);
		UISystemPopUp pop = pause.GetComponentInChildren<UISystemPopUp>();
		Click(pop.ActionButton[0]);
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || pop.Content.text == "stage closed");
		NoErrors();
		Assert.Contains(GameServerHost.Requests, r => r.StartsWith("POST /stage/failure userid=10001&buff=&fid=") && r.Contains("&stage=1001&"));
		Assert.Null(EngineHost.RequestedLevel);
	}

	[Fact]
	public void ThrowsTakeTurnsUntilLossAndReliveRevives()
	{
		GameManager game = Battle();
		Controller control = game.Controller;
		PrincessMono princess = control.princess;
		SoldiersQueueClass queue = game.SoldiersQueue;
		Soldiers first = queue.CurrentSoldiers();
		Vector3 kickPlace = princess.OriginPos + Vector3.right * PrincessMono.KICKGAP;
		Assert.Equal(kickPlace, first.transform.position);
		// The first throw: the soldier flies off with the pull's force (the full force along the drag) and the next one
		// becomes current.
		Throw(game);
		Assert.Equal(new Vector3(1f, 1f, 0f).normalized * 45f, princess.Force);
		Assert.True(first.ReadyToAttack() && !first.Invincible());
		Assert.Equal(princess.Force, first.rigidbody.velocity);
		Assert.Equal(1, queue.CurSoldiers);
		Land(game, first);
		Assert.False(first.ReadyToAttack());
		Soldiers second = queue.CurrentSoldiers();
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || second.transform.position == kickPlace && control.ControlPower, 600);
		NoErrors();
		// The other throws: after each landing the enemies take their turn on the soldiers out of the line; with none
		// left to throw and the enemies alive, the stage is lost.
		PlayerClass.Global_VIP_ResurrectionViews = 0; // the VIP's free relive not used yet
		UICheckpointsFail fail = Lose(game);
		Assert.True(first.HP < first.MaxHP);
		Assert.Equal(ChineseConfig.EnergyRecharge[17], fail.RedNumLabel.text);
		// The free relive: posted, its answer applied, the team back in line for the same wave.
		Click(fail.EventHandle[2].gameObject);
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || UICheckpointsFail.CheckFailInstant == null, 600);
		NoErrors();
		Assert.Contains(GameServerHost.Requests, r => r.StartsWith("POST /stage/relive userid=10001&stage=1001&hide=0&goldmonster=0&cleartime="));
		Assert.Equal(98, PlayerClass.Global_RedCoins);
		Assert.Equal(1, PlayerClass.Global_VIP_ResurrectionViews);
		Assert.Equal(0, queue.CurSoldiers);
		Assert.All(queue.QueueList.Select(o => o.GetComponent<Soldiers>()), s => Assert.True(s.Invincible() && s.HP == s.MaxHP));
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || first.transform.position == kickPlace, 600);
		NoErrors();
		Assert.True(control.ControlPower);
	}

	[Fact]
	public void PaidReliveShowsItsErrorAndQuitPostsFailure()
	{
		GameManager game = Battle();
		PlayerClass.Global_VIP_ResurrectionViews = 1; // as the login answer has it: the VIP's free relive used
		UIClass.RelifeTimes = 0;
		UICheckpointsFail fail = Lose(game);
		Assert.Equal("x" + PlayerClass.Global_Config_Relive_Price, fail.RedNumLabel.text);
		Serve("stage/relive", "{\"error\":1,\"msg\":\"no relive\"}", "stage/failure", DefaultBody("stage/failure"));
		Click(fail.EventHandle[2].gameObject);
		UISystemPopUp pop = fail.transform.Find("PopInfo").GetComponent<UISystemPopUp>();
		Click(pop.ActionButton[0]);
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || pop.Content.text == "no relive");
		NoErrors();
		Assert.Same(fail, UICheckpointsFail.CheckFailInstant);
		// Quit: confirmed, the failure is posted and the game goes back to the map.
		Click(fail.EventHandle[0].gameObject);
		pop = fail.GetComponentsInChildren<UISystemPopUp>().Last();
		Click(pop.ActionButton[0]);
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || EngineHost.RequestedLevel != null);
		NoErrors();
		Assert.Contains(GameServerHost.Requests, r => r.StartsWith("POST /stage/failure userid=10001&buff=&fid=") && r.Contains("&stage=1001&"));
		Assert.Equal("Transition", EngineHost.RequestedLevel);
		Assert.Equal("Mainmap2D-iphone", UIClass.NextSceneName);
	}

	[Fact]
	public void DraggedMemberFollowsTheHeldMouseAndSwapsOnDrop()
	{
		GameManager game = Battle();
		GameUItoMoveSoldier bar = GameUItoMoveSoldier.instant;
		GameObject second = game.SoldiersQueue.QueueList[1], third = game.SoldiersQueue.QueueList[2];
		// The mouse goes down on slot 1 and drags it: the portrait follows while the button is held.
		Input.clickFrame = Time.frameCount + 1;
		Input.upFrame = int.MaxValue;
		EngineHost.Step();
		bar.soldierIconList[1].SendMessage("OnDrag", new Vector2(5f, 5f));
		EngineHost.Step();
		EngineHost.Step();
		NoErrors();
		Assert.True(bar.MoveItem.gameObject.activeSelf);
		// Let go over slot 2: the two members swap places in the queue.
		Physics.touched = bar.soldierIconList[2].collider;
		Input.upFrame = Time.frameCount + 1;
		EngineHost.Step();
		NoErrors();
		Assert.False(bar.MoveItem.gameObject.activeSelf);
		Assert.Same(third, game.SoldiersQueue.QueueList[1]);
		Assert.Same(second, game.SoldiersQueue.QueueList[2]);
	}

	// Throws every soldier left, each after the one before has landed and the turns have gone round.
	static UICheckpointsFail Lose(GameManager game)
	{
		while (game.SoldiersQueue.CurrentSoldiers() != null)
		{
			Soldiers s = game.SoldiersQueue.CurrentSoldiers();
			Throw(game);
			Land(game, s);
		}
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || UICheckpointsFail.CheckFailInstant != null, 3000);
		NoErrors();
		return UICheckpointsFail.CheckFailInstant;
	}

	// A finger on the current soldier (the ray cast hits its collider) pulls it back down-left at 45 degrees, farther
	// than the full pull (100 pixels), and lets go: the Controller's touch handler kicks it off with that force.
	static void Throw(GameManager game)
	{
		Soldiers s = game.SoldiersQueue.CurrentSoldiers();
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || game.Controller.ControlPower && s.SwapComplete && game.Controller.princess.ReadyKick(), 600);
		NoErrors();
		Physics.touched = s.collider;
		for (int i = 0; i <= 4; i++) Touches(i == 0 ? TouchPhase.Began : TouchPhase.Moved, 30f * i);
		Touches(TouchPhase.Stationary, 120f);
		Physics.touched = null;
		Input.touches = new Touch[0];
		EngineHost.Step();
		NoErrors();
	}

	static void Touches(TouchPhase phase, float back)
	{
		Input.touches = new[] { new Touch { phase = phase, position = new Vector2(480f - back, 320f - back) } };
		EngineHost.Step();
	}

	// The engine's part: the flying soldier touches the road; the Controller sees it on the floor and hands control
	// to the GameManager.
	static void Land(GameManager game, Soldiers s)
	{
		GameObject road = new GameObject("Road");
		road.tag = "Road";
		s.SendMessage("OnCollisionEnter", new Collision { transform = road.transform });
		Assert.True(EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || game.ControlPower, 600));
		NoErrors();
	}

	[Fact]
	public void ContinueSettlesTheDropsAndAClickGoesToTheMap()
	{
		GameManager game = Battle();
		// The count answer of the default data, its dropped equipment one that the player has (no award pop-up).
		Serve("stage/count", DefaultBody("stage/count").Replace("31002", "31001"));
		Win(game);
		PlayerPrefs.SetInt("10001H4", 1); // the settlement's tutorial was seen before
		GameObject next = UIGameOverController.instanceGameOver.EventHandle[0].gameObject;
		EngineHost.RunUntil(() => { Click(next); return EngineHost.Errors.Count > 0 || SettlementController.SettlementControllerInstant != null; }, 3000);
		NoErrors();
		SettlementController settle = SettlementController.SettlementControllerInstant;
		// The materials the monsters dropped, each with the VIP's bonus (5%, rounded up), count up as the exp gained.
		int[] got = new Func<FeedbackInformation, int>[] { f => f.MaterialWeapon, f => f.MaterialAccessories, f => f.MaterialCloth }
			.Select(m => FeedbackClass.Global_Feedback.Sum(m)).Select(n => n + (n > 0 ? 1 : 0)).ToArray();
		UIDropItemBoxController[] boxes = null;
		EngineHost.RunUntil(() => {
			boxes = settle.UIGrid.GetComponentsInChildren<UIDropItemBoxController>();
			return EngineHost.Errors.Count > 0 || boxes.Length == 2 && boxes.All(b => !b.BoxIcon.gameObject.activeSelf);
		}, 3000);
		NoErrors();
		Assert.Equal(got.Select(n => n > 0 ? "+" + n : ""), new[] { settle.LeftExpValue, settle.MiddleExpValue, settle.RightExpValue }.Select(l => l.text));
		Assert.Equal(120 + got.Sum() + "/300", settle.PlayerExp.text);
		Assert.Equal("0", settle.CoinsValue.text);
		// The boxes of the answer, the higher chest type first, each opened on its drop.
		Assert.Equal(new[] { "31001", "11009" }, boxes.Select(b => b.IconParent.GetComponentInChildren<UISprite>().spriteName));
		Assert.Null(EngineHost.RequestedLevel);
		// A click on the finished settlement goes back to the map.
		EngineHost.RunUntil(() => { Input.clickFrame = Time.frameCount + 1; return EngineHost.RequestedLevel != null; }, 600);
		Input.clickFrame = -1;
		Assert.Equal("Mainmap2D-iphone", EngineHost.RequestedLevel);
	}

	static void Win(GameManager game)
	{
		UnitAbstract lead = game.SoldiersQueue.QueueList[0].GetComponent<UnitAbstract>();
		foreach (Enemy e in game.EnemyQueue.QueueList.Select(o => o.GetComponent<Enemy>()).ToArray())
			while (!e.Die()) AttackCollision.Strike(e.transform, lead.information, 1f, e.transform.position);
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || UIGameOverController.instanceGameOver != null, 3000);
		NoErrors();
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || PlayerClass.Global_WhiteCoins == 5600, 3000);
		NoErrors();
	}

	static GameManager Battle()
	{
		LoggedIn();
		StructPlayerHistoryStage first = PlayerClass.Global_StageHistory[0];
		first.stage_star = "7";
		PlayerClass.Global_StageHistory[0] = first;
		FeedbackClass.Global_GameMode = 0;
		FeedbackClass.CurrentStageID = 1001;
		UIClass.NextSceneName = "Main";
		Job05MainmapTests.Loaded("Main");
		NoErrors();
		EngineHost.Step();
		EngineHost.RequestedLevel = null;
		Prefabs();
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.SetActive(false);
		cam.AddComponent<CameraFollow>().MaskMat = Child(cam, "Mask", typeof(Renderer));
		cam.SetActive(true);
		cam.AddComponent<Controller>();
		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		RankManager.SetupComplete = false; // static: as at a fresh start
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0 || RankManager.SetupComplete);
		NoErrors();
		return game;
	}

	// What the scene's scripts load: the soldiers, the princess, the monsters in their bundle, the level XML in the
	// world's bundle, the HP bar and numbers, the touch arrow and the battle UI with its pop-ups.
	static void Prefabs()
	{
		EngineHost.AddResource("AssetBundle/1-1", new TextAsset { text = Level });
		for (int i = 1001; i <= 1008; i++)
		{
			Unit("Prefabs/Dorlerex/Soldiers/" + i + "/" + i, typeof(Soldiers), "Soldiers");
			Unit("Prefabs/Dorlerex/Soldiers/" + i + "/" + i + "_L", typeof(Soldiers), "Soldiers");
		}
		Unit("AssetBundle/2001", typeof(Enemy), "Enemy");
		Unit("AssetBundle/2002", typeof(Enemy), "Enemy");
		Prefab("Prefabs/Dorlerex/princess/Princess", go => {
			go.tag = "Princess";
			go.AddComponent<Animator>();
			go.AddComponent<Rigidbody>();
			go.AddComponent<BoxCollider>();
			go.AddComponent<PrincessMono>();
		});
		Prefab("Prefabs/Dorlerex/Stage/SpriteInformation/Blood", go => {
			go.AddComponent<Blood>();
			Child(go, "Front");
			Child(go, "Back");
		});
		Prefab("Prefabs/Dorlerex/Stage/SpriteInformation/NumberSet", go => {
			go.AddComponent<Number>();
			for (int d = 0; d < 10; d++) Child(go, d.ToString());
		});
		Prefab("Prefabs/Dorlerex/Stage/Arrow", go => {
			UIArrow arrow = go.AddComponent<UIArrow>();
			arrow.Direction = Child(go, "Direction", typeof(Renderer));
		});
		Prefab("Prefabs/renbenex/NewPrefab/NewGameUI", go => {
			Child(go, "Camera", typeof(Camera));
			GameUIController ui = go.AddComponent<GameUIController>();
			ui.GameUI = new GameObject[0];
			ui.PKUI = new GameObject[0];
			ui.Shield = Child(go, "Shield");
			ui.PauseButton = new[] { Child(go, "Pause0"), Child(go, "Pause1") };
			ui.TopLeftTrans = Child(go, "TopLeft").transform;
			ui.TopRightTrans = Child(go, "TopRight").transform;
			ui.BottomRightTrans = Child(go, "BottomRight").transform;
			ui.BottomTrans = Child(go, "Bottom").transform;
			ui.TopTrans = Child(go, "Top").transform;
			ui.LeftTrans = Child(go, "Left").transform;
			ui.myChooseRole = Child(go, "ChooseRole").transform;
			ui.myStopbutton = Child(go, "Stop").transform;
			ui.myBuffParent = Child(go, "Buffs").transform;
			ui.boxParent = Child(go, "Boxes").transform;
			ui.AllChildParent = Child(go, "All").transform;
			ui.buttomAnimation = Child(go, "Bottom Animation", typeof(Animation)).GetComponent<Animation>();
			for (int i = 0; i < 6; i++)
			{
				UIDropMaterialController drop = Widget<UIDropMaterialController>(go, "Drop" + i);
				drop.NumLabel = Widget<UILabel>(drop.gameObject, "Num");
				drop.NumLabel.text = "0";
				ui.DropMaterialNumList.Add(drop);
			}
			GameUItoMoveSoldier bar = Widget<GameUItoMoveSoldier>(go, "SoldierBar");
			bar.MoveItem = Widget<G_ItemToMove>(bar.gameObject, "MoveItem");
			bar.MoveItem.icon = Widget<UISprite>(bar.MoveItem.gameObject, "Icon");
			bar.MoveItem.TeammaterIcon = Child(bar.MoveItem.gameObject, "Teammater");
			bar.MoveItem.UIcamera = go.transform.Find("Camera").GetComponent<Camera>();
			bar.UIMiddlePanel = Child(go, "Arean");
			bar.CurrentAreanIndex = Widget<UILabel>(bar.UIMiddlePanel, "Cur");
			bar.AllAreanIndex = Widget<UILabel>(bar.UIMiddlePanel, "All");
			for (int i = 0; i < 4; i++)
			{
				G_ItemSoldier slot = Widget<G_ItemSoldier>(bar.gameObject, "backupIcon" + i);
				slot.gameObject.AddComponent<BoxCollider>();
				slot.icon = Widget<UISprite>(slot.gameObject, "Icon");
				slot.type = Widget<UISprite>(slot.gameObject, "Type");
				slot.topbox = Child(slot.gameObject, "TopBox");
				slot.clock = Child(slot.gameObject, "Clock");
				slot.TeammaterIcon = Child(slot.gameObject, "Teammater");
				bar.soldierIconList.Add(slot);
			}
		});
		Prefab("Prefabs/renbenex/NewPrefab/StopUI", go => {
			UIPause pause = go.AddComponent<UIPause>();
			pause.buttonBack = Widget<UIEventListener>(go, "ButtonGoOn");
			pause.buttonRestart = Widget<UIEventListener>(go, "ButtonRestart");
			pause.buttonExit = Widget<UIEventListener>(go, "ButtonExit");
			pause.starList = Enumerable.Range(0, 3).Select(i => Widget<UISprite>(go, "Star" + i)).ToArray();
			pause.starLabelList = Enumerable.Range(0, 2).Select(i => Widget<UILabel>(go, "StarLabel" + i)).ToArray();
			pause.mapnameLabel = Widget<UILabel>(go, "MapName");
			pause.curmapnameLabel = Widget<UILabel>(go, "CurMap");
		});
		Prefab("Prefabs/renbenex/NewPrefab/LoseUI", go => {
			UICheckpointsFail fail = go.AddComponent<UICheckpointsFail>();
			fail.EventHandle = new[] { "ButtonExit", "ButtonGoOn", "ButtonRestart" }.Select(n => Widget<UIEventListener>(go, n)).ToArray();
			fail.CenterBG = Enumerable.Range(0, 3).Select(i => Widget<UISprite>(go, "Center" + i)).ToArray();
			fail.RedNumLabel = Widget<UILabel>(go, "RedNum");
		});
		Prefab("Prefabs/nornetro/Settlement/SettleCenter", go => {
			SettlementController settle = go.AddComponent<SettlementController>();
			settle.PlayerExpFrontSprite = Widget<UISprite>(go, "ExpFront");
			settle.PlayerExp = Widget<UILabel>(go, "Exp");
			settle.ExpPanel = Child(go, "ExpPanel");
			Child(settle.ExpPanel, "expicon");
			Child(settle.ExpPanel, "LevelUpData");
			settle.CoinsPanel = Child(go, "CoinsPanel");
			Child(settle.CoinsPanel, "CoinsIcon");
			settle.CoinsValue = Widget<UILabel>(settle.CoinsPanel, "Coins");
			UISprite[] bars = new[] { "Left", "Middle", "Right" }.Select(n => Widget<UISprite>(Child(go, n), "Slider")).ToArray();
			foreach (UISprite bar in bars) Widget<UISprite>(bar.transform.parent.gameObject, "Tag0");
			settle.LeftSlider = bars[0];
			settle.MiddleSlider = bars[1];
			settle.RightSlider = bars[2];
			settle.LeftExpValue = Widget<UILabel>(go, "LeftExp");
			settle.MiddleExpValue = Widget<UILabel>(go, "MiddleExp");
			settle.RightExpValue = Widget<UILabel>(go, "RightExp");
			settle.ClickContinue = Widget<UIEventListener>(go, "Continue");
			settle.UIGrid = Child(go, "Grid");
			settle.BoxTemple = Child(go, "Box");
			UIDropItemBoxController box = settle.BoxTemple.AddComponent<UIDropItemBoxController>();
			box.IconParent = Child(settle.BoxTemple, "Icon");
			box.IconBG = Widget<UISprite>(settle.BoxTemple, "IconBG");
			box.BoxIcon = Widget<UISprite>(settle.BoxTemple, "BoxIcon");
		});
		IconPrefabs("weapon1", "item");
		Prefab("Prefabs/nornetro/GameOver/PassedGame", go => {
			UIGameOverController over = go.AddComponent<UIGameOverController>();
			over.EventHandle = new[] { Widget<UIEventListener>(go, "Continue") };
			over.StarDesInfo = Enumerable.Range(0, 3).Select(i => Widget<UILabel>(go, "StarDes" + i)).ToArray();
			over.KillBossIndex = Widget<UILabel>(go, "KillBoss");
			over.CrownNumIndex = Widget<UILabel>(go, "CrownNum");
			over.StarTag = Enumerable.Range(0, 3).Select(i => Child(go, "StarTag" + i)).ToArray();
			over.AwardSets = Child(go, "AwardSets");
			over.AwardNum = Widget<UILabel>(over.AwardSets, "AwardNum");
			over.AwardIcon = Widget<UISprite>(over.AwardSets, "AwardIcon");
			over.AwardIndex = Widget<UILabel>(go, "AwardIndex");
			over.AwardProp = Widget<UILabel>(go, "AwardProp");
			over.Stars = Enumerable.Range(0, 3).Select(i => Widget<UISprite>(go, "BG0Star" + i)).ToArray();
			over.StartEffectsObj = new GameObject[0];
			over.MiddleOBJ = Child(go, "Middle");
		});
	}

	static void Unit(string path, Type unit, string tag)
	{
		Prefab(path, go => {
			go.tag = tag;
			go.AddComponent<Animator>();
			go.AddComponent<Rigidbody>();
			go.AddComponent<BoxCollider>();
			GameObject box = Child(go, "AtkBox", typeof(BoxCollider));
			box.tag = "AtkBox";
			go.AddComponent(unit);
		});
	}
}
