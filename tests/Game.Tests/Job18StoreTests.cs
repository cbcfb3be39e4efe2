/*
 * Drives the store shelf, the energy offer and the out-of-energy panel through the host engine and
 * game server, then checks what they show and what they send to /shop/buff. Store builds the store
 * panel inactive, registers the Store cell prefab that the controller fills its grid with, and
 * activates and steps it. Cell finds a filled cell by name, and EngShow builds the out-of-energy
 * panel the same way. Each test clicks buttons, steps until a pop-up's ActionType falls to 0 or a
 * panel hides, and reads the recorded requests and the PlayerClass globals.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 18: the store (UIStoreCenterController lists the buff shelf as UIStoreItem cells; buying goes through the
// confirm pop-up to shop/buff), the energy offer (UIStoreEnergy) and the out-of-energy panel (UIEngShow, shop/buff).
public class Job18StoreTests : GameTest
{
	// The store scene's panel and the Store cell prefab; pop-ups open four levels above a cell, on the panel.
	static UIStoreCenterController Store()
	{
		// The buy confirmations open the SystemPopUp prefab, so it is registered before any cell
		// can be clicked.
		SystemPopUp();
		// The callback wires every cell the controller instantiates: the Icon child becomes the
		// press target carrying the cell's sprite, and Price, Title and Num take the good's data.
		Prefab("Prefabs/nornetro/StoreCenter/Store", cell => {
			UIStoreItem item = cell.AddComponent<UIStoreItem>();
			item.StoreDetail = UIEventListener.Get(Child(cell, "Icon"));
			item.StoreICon = item.StoreDetail.gameObject.AddComponent<UISprite>();
			item.DetailInfo = Child(cell, "DetailInfo");
			item.Detail = Widget<UILabel>(item.DetailInfo, "Detail");
			// DetailInfo starts hidden, so the test can see that pressing the icon is what shows
			// it.
			item.DetailInfo.SetActive(false);
			item.NeedRedDimondNum = Widget<UILabel>(cell, "Price");
			item.Title = Widget<UILabel>(cell, "Title");
			item.StoreNum = Widget<UILabel>(cell, "Num");
			Button(cell, "Buy", cell, "BuyButtonClick");
		});

		// The panel stays inactive until every field is set, so the controller's start-up finds
		// all its labels and the grid in place.
		GameObject go = Child(new GameObject("UI Root"), "StoreCenter");
		go.SetActive(false);
		UIStoreCenterController c = go.AddComponent<UIStoreCenterController>();
		c.UISets = Child(go, "UISets");
		c.StoreSetPanel = Widget<UIPanel>(c.UISets, "StorePanel");
		c.UIGridPanel = Child(c.StoreSetPanel.gameObject, "Grid");
		c.UIPanelBG = Child(Child(go, "BG"), "PanelBG");
		c.RedDimondNum = Widget<UILabel>(go, "Red");
		c.BlueDimondNum = Widget<UILabel>(go, "Blue");
		c.CoinsNum = Widget<UILabel>(go, "Coins");
		c.CurrentPageNum = Widget<UILabel>(go, "Page");
		c.ShouYinTai = new[] { Child(go, "ShouYinTai0"), Child(go, "ShouYinTai1") };
		// Index 0 is the left page button and 1 the right one; with a single page the right one's
		// collider is checked to be off.
		c.EventHandle = new[] { UIEventListener.Get(Button(go, "LeftButton")), UIEventListener.Get(Button(go, "RightButton")) };
		go.SetActive(true);
		// Two steps give the controller's start-up time to fill the labels and the grid before the
		// caller reads them.
		EngineHost.Step();
		EngineHost.Step();
		return c;
	}

	static UIStoreItem Cell(UIStoreCenterController c, string name)
	{
		// Cells are named by their place on the shelf, "0" for the first good, "1" for the next.
		return c.UIGridPanel.transform.Find(name).GetComponent<UIStoreItem>();
	}

	static UIEngShow EngShow()
	{
		GameObject go = Child(new GameObject("UI Root"), "EngShow");
		go.SetActive(false);
		UIEngShow e = go.AddComponent<UIEngShow>();
		e.font = Widget<UILabel>(go, "Font");
		e.theLabel = Child(go, "Label");
		// Confirm sends ConfirmAction to the panel object itself.
		Button(go, "Confirm", go, "ConfirmAction");
		go.SetActive(true);
		return e;
	}

	[Fact]
	public void BuffShelfListsAndBuysThroughPopUp()
	{
		LoggedIn();
		UIStoreCenterController c = Store();
		// The values the login fixture gave the player: 100 red, 5000 blue, 2000 coins, and a
		// single page.
		Assert.Equal(new[] { "100", "5000", "2000", "1/1" }, new[] { c.RedDimondNum.text, c.BlueDimondNum.text, c.CoinsNum.text, c.CurrentPageNum.text });
		Assert.False(c.EventHandle[1].GetComponent<BoxCollider>().enabled);
		UIStoreItem first = Cell(c, "0");
		Assert.Equal("\u653b\u51fb\u836f\u6c34", first.Title.text);
		Assert.Equal("20", first.NeedRedDimondNum.text);
		Assert.NotNull(Cell(c, "1"));
		// Pressing the icon opens DetailInfo and fills it with the good's description.
		first.StoreDetail.SendMessage("OnPress", true);
		Assert.True(first.DetailInfo.activeSelf);
		Assert.Equal("\u653b\u51fb\u63d0\u5347\n", first.Detail.text);

		// The first good costs 20 red diamonds; with 100 held, Buy opens the confirm pop-up
		// (ActionType 11) whose text wraps the price between EnergyRecharge entries.
		Click(first.transform.Find("Buy").gameObject);
		UISystemPopUp pop = c.GetComponentInChildren<UISystemPopUp>();
		Assert.Equal(11, pop.ActionType);
		Assert.Equal(ChineseConfig.EnergyRecharge[13] + "20" + ChineseConfig.EnergyRecharge[14] + ChineseConfig.EnergyRecharge[6], pop.Content.text);
		EngineHost.Step();
		Click(pop.ActionButton[0]);
		// The same pop-up turns into a plain message once the server answers: ActionType 0 and the
		// BuffSelectVar[3] text.
		EngineHost.RunUntil(() => pop.ActionType == 0);
		NoErrors();
		Assert.Equal(ChineseConfig.BuffSelectVar[3], pop.Content.text);
		// Exactly one purchase is sent, for bag 1, the first good.
		Assert.Contains("userid=10001&bagid=1&v=", GameServerHost.Requests.Single(r => r.Contains("/shop/buff")));
		// The server's answer is applied to the bag list: item 11009 now counts 4.
		Assert.Contains(PlayerClass.Global_ItemList.Cast<StructPlayerItemList>(), i => i.item_id == "11009" && i.item_amount == "4");

		// The energy cell of the store offers a refill to 120 through the energy pop-up.
		GameObject energy = Child(c.UIGridPanel, "Energy");
		energy.SetActive(false);
		UIStoreEnergy se = energy.AddComponent<UIStoreEnergy>();
		se.StoreDetail = UIEventListener.Get(Child(energy, "Icon"));
		se.DetailInfo = Child(energy, "DetailInfo");
		energy.SetActive(true);
		Click(Button(energy, "Buy", energy, "BuyButtonClick"));
		pop = c.UISets.GetComponentInChildren<UISystemPopUp>();
		Assert.Equal(2, pop.ActionType);
		// The energy offer opens a pop-up with ActionType 2 whose text shows 30 and the refill
		// target of 120.
		Assert.Equal(ChineseConfig.EnergyRecharge[0] + "30\n" + ChineseConfig.EnergyRecharge[1] + "120", pop.Content.text);
		// Clearing the log lets Single below see only the energy purchase.
		GameServerHost.Requests.Clear();
		EngineHost.Step();
		Click(pop.ActionButton[0]);
		EngineHost.RunUntil(() => pop.ActionType == 0);
		Assert.Contains("bagid=20&", GameServerHost.Requests.Single(r => r.Contains("/shop/buff"))); // the energy good, not the one bought before

		// The out-of-energy panel buys energy (bag 20) and closes.
		UIEngShow e = EngShow();
		Assert.Equal(ChineseConfig.ShowEngText[0], e.font.text);
		new GameObject("UIPanelUser");
		Click(e.transform.Find("Confirm").gameObject);
		// Confirm sends the energy purchase and the panel hides itself once it is done.
		EngineHost.RunUntil(() => !e.gameObject.activeSelf);
		NoErrors();
		Assert.Contains(GameServerHost.Requests, r => r.Contains("/shop/buff") && r.Contains("bagid=20"));
	}

	[Fact]
	public void ShortOfGemsOrRefusedPurchaseShowsWhy()
	{
		LoggedIn();
		UIStoreCenterController c = Store();
		// At 10 red diamonds the 20-diamond good can't be bought: Buy shows the BuffSelectVar[2]
		// message straight away, as a plain pop-up with ActionType 0.
		PlayerClass.Global_RedCoins = 10;
		Click(Cell(c, "0").transform.Find("Buy").gameObject);
		UISystemPopUp pop = c.GetComponentInChildren<UISystemPopUp>();
		Assert.Equal(ChineseConfig.BuffSelectVar[2], pop.Content.text);
		Assert.Equal(0, pop.ActionType);

		UIEngShow e = EngShow();
		Click(e.transform.Find("Confirm").gameObject);
		// With the energy held after login, Confirm shows ShowEngText[1] and leaves haveEng false.
		Assert.Equal(ChineseConfig.ShowEngText[1], e.font.text);
		Assert.False(e.haveEng);

		PlayerClass.Global_RedCoins = 100;
		// The purchase route now answers with an error, so the next confirm is refused.
		Serve("shop/buff", "{\"error\":1,\"msg\":\"sold out\"}");
		Click(Cell(c, "1").transform.Find("Buy").gameObject);
		// Last, because the earlier message pop-up is still under the panel.
		pop = c.GetComponentsInChildren<UISystemPopUp>().Last();
		Assert.Equal(11, pop.ActionType);
		EngineHost.Step();
		Click(pop.ActionButton[0]);
		EngineHost.RunUntil(() => pop.ActionType == 0);
		// The server's msg is shown as it came, the red diamonds stay at 100 and no energy bag is
		// asked for.
		Assert.Equal("sold out", pop.Content.text);
		Assert.Equal(100, PlayerClass.Global_RedCoins);
		Assert.DoesNotContain(GameServerHost.Requests, r => r.Contains("bagid=20"));
	}

	[Fact]
	public void RetryAfterANetworkErrorBuysEnergyAgain()
	{
		LoggedIn();
		InitDataScene.Prefabs();
		SystemPopUp();
		// With no route served, every request fails, which brings up the error panel.
		Serve(); // no route answers
		// Cleared so the wait below can see the panel being set.
		UIClass.ErrorPanle = null;
		UIClass.CurrentGoodId = 1; // the last good bought in the store
		GameObject go = (GameObject)Object.Instantiate(Resources.Load("Prefabs/nornetro/Common/SystemPopUp"));
		go.transform.parent = new GameObject("UI Root").transform;
		UISystemPopUp pop = go.GetComponent<UISystemPopUp>();
		pop.ActionType = 25; // the energy buy
		EngineHost.Step();
		Click(pop.ActionButton[0]);
		EngineHost.RunUntil(() => UIClass.ErrorPanle != null || EngineHost.Errors.Count > 0);
		Click(UIClass.ErrorPanle);
		// Clicking the error panel resends the purchase, so a second request is awaited.
		EngineHost.RunUntil(() => GameServerHost.Requests.Count >= 2 || EngineHost.Errors.Count > 0);
		NoErrors();
		// Both the first try and the retry buy bag 20, although CurrentGoodId holds 1.
		Assert.All(GameServerHost.Requests, r => Assert.Contains("/shop/buff userid=10001&bagid=20&", r));
	}
}
