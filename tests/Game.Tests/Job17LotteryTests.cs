/*
 * Tests the draw screen. Prefabs registers the star window, slot machine, reveal panel, icon cells
 * and simple pop. Scene sets the red-card flag, method 1 and the player's tutorial key, builds the
 * scene with a main camera and the cost pop, activates it and steps twice. The first fact fakes a
 * touch on the single-draw collider through Physics.touched and Input.clickFrame and waits for the
 * prize page label. The second calls PlayAnimation directly for the short-of-cards path and the
 * server-refused path. Results are read from awardList, the reel's texture offset, the laid-out
 * cells and PlayerClass red coins.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 17: the draw screen (LotteryController with the slot machine Lottery, the star window LotterUIWin and the
// prize reveal LotteryShowIcon): a red-card single draw asks drop/lottery, stops the reels and lays the prizes out.
public class Job17LotteryTests : GameTest
{
	// The prefabs the screen loads: the red star window, the slot machine, the reveal panel and its icons, the pop.
	static void Prefabs()
	{
		Prefab("Prefabs/renbenex/NewPrefab/LotteryUI_Red", win => {
			LotterUIWin w = win.AddComponent<LotterUIWin>();
			w.starOne = Child(win, "Star", typeof(starMoveOut));
			w.starParent = Child(win, "Stars").transform;
			// Ten star positions 40 units apart at height 200, with a 1 s cut time.
			w.starV3 = Enumerable.Range(0, 10).Select(i => new Vector3(i * 40, 200, 0)).ToArray();
			w.maxCutTime = 1f;
		});
		Prefab("Prefabs/renbenex/NewPrefab/startPrefab", star => {
			star.AddComponent<UISprite>();
			star.AddComponent<UIMyRotation>();
			star.AddComponent<starMoveOut>();
		});
		Prefab("Prefabs/Lottery/laohuji", machine => {
			Lottery l = machine.AddComponent<Lottery>();
			machine.AddComponent<Animator>();
			// The reel needs a Renderer, which is read later for its texture offset. The
			// single-draw button needs a BoxCollider so the faked touch can hit it.
			l.AnimationTarget = Child(machine, "Reel", typeof(Renderer));
			l.AnimationHandle = Child(machine, "Handle");
			l.LotteryOnce = Child(machine, "anniu_1", typeof(BoxCollider));
			l.LotteryTen = Child(machine, "anniu_2");
		});
		Prefab("Prefabs/renbenex/NewPrefab/LotteryUI_Award", award => award.AddComponent<LotteryShowIcon>().UIGrid = Child(award, "Grid"));
		Prefab("Prefabs/renbenex/NewPrefab/Light");
		Prefab("Prefabs/renbenex/NewPrefab/AwardIcon", icon => icon.AddComponent<AwardIcon>().backSprite = Widget<UISprite>(icon, "Back"));
		IconPrefabs("item", "weapon1");
		Prefab("Prefabs/nornetro/Choujiang/AwardEquip", cell => {
			cell.AddComponent<UILotteryAward>();
			cell.AddComponent<UIEventListener>();
			Widget<UISprite>(cell, "IconBG");
		});
		Prefab("Prefabs/renbenex/NewPrefab/simplePop", pop => pop.AddComponent<SimplePopController>().label = Widget<UILabel>(pop, "Label"));
	}

	// The Lottery-iphone scene, opened for the red-card machine (method 1) by a player past the draw tutorial.
	static LotteryController Scene()
	{
		UIClass.lotteryRedFlg = true;
		UIClass.LotteryMethod = 1;
		// The key is the user id followed by H36, set to 1 before the scene opens.
		PlayerPrefs.SetInt(PlayerClass.Global_UserId + "H36", 1);
		Prefabs();
		GameObject root = new GameObject("UI Root");
		// Tagged MainCamera so that Camera.main finds it.
		Child(root, "Camera", typeof(Camera)).tag = "MainCamera";
		GameObject go = Child(Child(root, "Lottery"), "LotteryScene");
		go.SetActive(false);
		LotteryController c = go.AddComponent<LotteryController>();
		// The single cost sprite and the popOne object become index 0 of their arrays.
		LotteryPopController p = Widget<LotteryPopController>(go, "Pop");
		p.StoreSprite = new[] { Widget<UISprite>(Child(p.gameObject, "Cost"), "Icon") };
		p.PopObj = new[] { Child(p.gameObject, "popOne") };
		p.labelOne = Widget<UILabel>(p.gameObject, "One");
		p.labelTen = Widget<UILabel>(p.gameObject, "Ten");
		CoinBar(go);
		c.TopParent = Child(go, "Top").transform;
		c.PageNum = Widget<UILabel>(go, "PageNum");
		c.LeftButton = Button(go, "LeftButton");
		c.RightButton = Button(go, "RightButton");
		c.AwardUGrid = Child(go, "AwardGrid");
		c.CloseButton = Child(go, "CloseButton");
		go.SetActive(true);
		EngineHost.Step();
		EngineHost.Step();
		return c;
	}

	[Fact]
	public void RedSingleDrawStopsReelsAndLaysOutPrizes()
	{
		LoggedIn();
		LotteryController c = Scene();
		// The pop shows a cost of 100 for one draw and 900 for ten.
		Assert.Equal(new[] { "100", "900" }, new[] { LotteryPopController.instance.labelOne.text, LotteryPopController.instance.labelTen.text });
		// A tap on the machine's single-draw button: the engine finds its collider under the finger.
		Physics.touched = Lottery.Instance.LotteryOnce.GetComponent<Collider>();
		// The click lands on the next stepped frame. The wait allows up to 2000 steps for PageNum
		// to show a slash.
		Input.clickFrame = Time.frameCount + 1;
		EngineHost.RunUntil(() => c.PageNum.text != null && c.PageNum.text.Contains("/") || EngineHost.Errors.Count > 0, 2000);
		NoErrors();
		// The draw request must carry user 10001, method 1, one draw and newer=1.
		Assert.Contains("userid=10001&method=1&times=1&newer=1&", GameServerHost.Requests.Single(r => r.Contains("/drop/lottery")));
		// Both the red coin count and the coin bar label read 0 after the draw.
		Assert.Equal(0, PlayerClass.Global_RedCoins);
		Assert.Equal("0", c.GetComponentInChildren<BasicUIController>().redCardLabel.text);
		Assert.Equal(new[] { "11010", "31001" }, c.awardList.Select(a => a.awardID));
		Assert.Equal(new[] { true, false }, c.awardList.Select(a => a.isNew));
		// The reel stops at texture offset y 0.68, checked to three decimals.
		Assert.Equal(0.68f, Lottery.Instance.AnimationTarget.renderer.material.mainTextureOffset.y, 3);
		// Prizes 11010 and 31001 are laid out in draw order on a single page, with the right arrow
		// disabled and a LotteryAward object under TopParent.
		Assert.Equal(new[] { 11010, 31001 }, c.AwardUGrid.GetComponentsInChildren<UILotteryAward>().Select(a => a.AwardID));
		Assert.Equal("1/1", c.PageNum.text);
		Assert.False(c.RightButton.GetComponent<BoxCollider>().enabled);
		Assert.NotNull(c.TopParent.Find("LotteryAward"));
	}

	[Fact]
	public void ShortOfCardsOrRefusedDrawGivesNothing()
	{
		LoggedIn();
		LotteryController c = Scene();
		// 99 red cards is one short of the single-draw cost of 100, so PopText[1] is shown and no
		// draw request is sent.
		PlayerClass.Global_RedCoins = 99;
		Lottery.Instance.PlayAnimation();
		EngineHost.RunUntil(() => false, 30);
		Assert.Equal(ChineseConfig.PopText[1], c.TopParent.GetComponentInChildren<SimplePopController>().label.text);
		Assert.Empty(GameServerHost.Requests.Where(r => r.Contains("/drop/lottery")));
		Assert.False(c.AwardShowProgerss); // the refused draw leaves the prize icons clickable

		// Waits for that pop to close, so the next pop found is the new one.
		EngineHost.RunUntil(() => c.TopParent.GetComponentInChildren<SimplePopController>() == null);
		PlayerClass.Global_RedCoins = 100;
		// With 100 cards but the draw refused with error 2, the server's message is shown and no
		// prizes are kept. The 100 cards stay, the cost pop is shown again, and the machine's
		// animator state returns to 0.
		Serve("drop/lottery", "{\"error\":2,\"msg\":\"closed\"}");
		Lottery.Instance.PlayAnimation();
		EngineHost.RunUntil(() => c.TopParent.GetComponentInChildren<SimplePopController>() != null);
		EngineHost.RunUntil(() => false, 30);
		NoErrors();
		Assert.Equal("closed", c.TopParent.GetComponentInChildren<SimplePopController>().label.text);
		Assert.Empty(c.awardList);
		Assert.Equal(100, PlayerClass.Global_RedCoins);
		Assert.False(c.AwardShowProgerss); // the server's refusal clears it too
		Assert.True(LotteryPopController.instance.PopObj[0].activeSelf);
		Assert.Equal(0, Lottery.Instance.GetComponent<Animator>().GetInteger("state"));
	}
}
