using System.Linq;
using UnityEngine;
using Xunit;

// Job 17: the draw screen (LotteryController with the slot machine Lottery, the star window LotterUIWin and the
// prize reveal LotteryShowIcon): a red-card single draw asks drop/lottery, stops the reels and lays the prizes out.
public class Job17LotteryTests : GameTest
{
	static GameObject Asset(string path, GameObject go)
	{
		EngineHost.AddResource(path, go);
		return go;
	}

	static GameObject Arrow(GameObject parent, string name)
	{
		GameObject b = InitDataScene.Child(parent, name);
		b.AddComponent<BoxCollider>();
		InitDataScene.Child(b, "Background").AddComponent<UISprite>();
		return b;
	}

	// The prefabs the screen loads: the red star window, the slot machine, the reveal panel and its icons, the pop.
	static void Prefabs()
	{
		GameObject win = new GameObject("LotteryUI_Red");
		LotterUIWin w = win.AddComponent<LotterUIWin>();
		w.starOne = InitDataScene.Child(win, "Star");
		w.starOne.AddComponent<starMoveOut>();
		w.starParent = InitDataScene.Child(win, "Stars").transform;
		w.starV3 = Enumerable.Range(0, 10).Select(i => new Vector3(i * 40, 200, 0)).ToArray();
		w.maxCutTime = 1f;
		Asset("Prefabs/renbenex/NewPrefab/LotteryUI_Red", win);
		GameObject star = new GameObject("startPrefab");
		star.AddComponent<UISprite>();
		star.AddComponent<UIMyRotation>();
		star.AddComponent<starMoveOut>();
		Asset("Prefabs/renbenex/NewPrefab/startPrefab", star);

		GameObject machine = new GameObject("laohuji");
		Lottery l = machine.AddComponent<Lottery>();
		machine.AddComponent<Animator>();
		l.AnimationTarget = InitDataScene.Child(machine, "Reel");
		l.AnimationTarget.AddComponent<Renderer>();
		l.AnimationHandle = InitDataScene.Child(machine, "Handle");
		l.LotteryOnce = InitDataScene.Child(machine, "anniu_1");
		l.LotteryTen = InitDataScene.Child(machine, "anniu_2");
		Asset("Prefabs/Lottery/laohuji", machine);

		GameObject award = new GameObject("LotteryUI_Award");
		award.AddComponent<LotteryShowIcon>().UIGrid = InitDataScene.Child(award, "Grid");
		Asset("Prefabs/renbenex/NewPrefab/LotteryUI_Award", award);
		Asset("Prefabs/renbenex/NewPrefab/Light", new GameObject("Light"));
		GameObject icon = new GameObject("AwardIcon");
		icon.AddComponent<AwardIcon>().backSprite = InitDataScene.Child(icon, "Back").AddComponent<UISprite>();
		Asset("Prefabs/renbenex/NewPrefab/AwardIcon", icon);
		foreach (string kind in new[] { "item", "weapon1" })
			Asset("Prefabs/IconPrefabs/" + kind, new GameObject(kind)).AddComponent<UISprite>();
		GameObject cell = new GameObject("AwardEquip");
		cell.AddComponent<UILotteryAward>();
		cell.AddComponent<UIEventListener>();
		InitDataScene.Child(cell, "IconBG").AddComponent<UISprite>();
		Asset("Prefabs/nornetro/Choujiang/AwardEquip", cell);
		GameObject pop = new GameObject("simplePop");
		pop.AddComponent<SimplePopController>().label = InitDataScene.Child(pop, "Label").AddComponent<UILabel>();
		Asset("Prefabs/renbenex/NewPrefab/simplePop", pop);
	}

	// The Lottery-iphone scene, opened for the red-card machine (method 1) by a player past the draw tutorial.
	static LotteryController Scene()
	{
		UIClass.lotteryRedFlg = true;
		UIClass.LotteryMethod = 1;
		PlayerPrefs.SetInt(PlayerClass.Global_UserId + "H36", 1);
		Prefabs();
		GameObject go = InitDataScene.Child(InitDataScene.Child(new GameObject("UI Root"), "Lottery"), "LotteryScene");
		go.SetActive(false);
		LotteryController c = go.AddComponent<LotteryController>();
		LotteryPopController p = InitDataScene.Child(go, "Pop").AddComponent<LotteryPopController>();
		p.StoreSprite = new[] { InitDataScene.Child(InitDataScene.Child(p.gameObject, "Cost"), "Icon").AddComponent<UISprite>() };
		p.PopObj = new[] { InitDataScene.Child(p.gameObject, "popOne") };
		p.labelOne = InitDataScene.Child(p.gameObject, "One").AddComponent<UILabel>();
		p.labelTen = InitDataScene.Child(p.gameObject, "Ten").AddComponent<UILabel>();
		BasicUIController b = InitDataScene.Child(go, "Basic").AddComponent<BasicUIController>();
		b.redCardLabel = InitDataScene.Child(b.gameObject, "Red").AddComponent<UILabel>();
		b.blueStonLabel = InitDataScene.Child(b.gameObject, "Blue").AddComponent<UILabel>();
		b.CoinLabel = InitDataScene.Child(b.gameObject, "Coin").AddComponent<UILabel>();
		c.TopParent = InitDataScene.Child(go, "Top").transform;
		c.PageNum = InitDataScene.Child(go, "PageNum").AddComponent<UILabel>();
		c.LeftButton = Arrow(go, "LeftButton");
		c.RightButton = Arrow(go, "RightButton");
		c.AwardUGrid = InitDataScene.Child(go, "AwardGrid");
		c.CloseButton = InitDataScene.Child(go, "CloseButton");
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
		Assert.Equal(new[] { "100", "900" }, new[] { LotteryPopController.instance.labelOne.text, LotteryPopController.instance.labelTen.text });
		Lottery.Instance.PlayAnimation();
		EngineHost.RunUntil(() => c.PageNum.text != null && c.PageNum.text.Contains("/") || EngineHost.Errors.Count > 0, 2000);
		NoErrors();
		Assert.Contains("userid=10001&method=1&times=1&newer=1&", GameServerHost.Requests.Single(r => r.Contains("/drop/lottery")));
		Assert.Equal(0, PlayerClass.Global_RedCoins);
		Assert.Equal("0", c.GetComponentInChildren<BasicUIController>().redCardLabel.text);
		Assert.Equal(new[] { "11010", "31001" }, c.awardList.Select(a => a.awardID));
		Assert.Equal(new[] { true, false }, c.awardList.Select(a => a.isNew));
		Assert.Equal(0.68f, Lottery.Instance.AnimationTarget.renderer.material.mainTextureOffset.y, 3);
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
		PlayerClass.Global_RedCoins = 99;
		Lottery.Instance.PlayAnimation();
		EngineHost.RunUntil(() => false, 30);
		Assert.Equal(ChineseConfig.PopText[1], c.TopParent.GetComponentInChildren<SimplePopController>().label.text);
		Assert.Empty(GameServerHost.Requests.Where(r => r.Contains("/drop/lottery")));

		EngineHost.RunUntil(() => c.TopParent.GetComponentInChildren<SimplePopController>() == null);
		PlayerClass.Global_RedCoins = 100;
		Serve("drop/lottery", "{\"error\":2,\"msg\":\"closed\"}");
		Lottery.Instance.PlayAnimation();
		EngineHost.RunUntil(() => c.TopParent.GetComponentInChildren<SimplePopController>() != null);
		EngineHost.RunUntil(() => false, 30);
		NoErrors();
		Assert.Equal("closed", c.TopParent.GetComponentInChildren<SimplePopController>().label.text);
		Assert.Empty(c.awardList);
		Assert.Equal(100, PlayerClass.Global_RedCoins);
		Assert.True(LotteryPopController.instance.PopObj[0].activeSelf);
		Assert.Equal(0, Lottery.Instance.GetComponent<Animator>().GetInteger("state"));
	}
}
