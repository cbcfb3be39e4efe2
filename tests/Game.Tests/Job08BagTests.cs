/*
 * Tests the bag screen end to end: each test logs in, builds the bag scene, drives it with clicks
 * and engine steps, then checks the form posted to GameServerHost and the global PlayerClass state
 * the screen writes back. BagScene registers every prefab the screen loads, then wires a
 * UIBagController onto an inactive object before waking it. SharedPrefabs and PackagePanel are
 * reused by the smithy tests through a static import. LoggedIn must run before BagScene, because
 * BagScene builds its PlayerPrefs keys from Global_UserId. LastPost reduces the newest recorded
 * POST to a readable form for exact comparison.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 8: the bag screen (UIBagController with its package panel, sell box and detail pop-ups) against the server stand-in.
public class Job08BagTests : GameTest
{
	/// <summary>
	/// Picks an icon from the package panel's listener list by object name, such as "equipment_505"
	/// or "item_11009". First throws when no listed icon has that name, so a test stops at this
	/// lookup if the panel has not built the icon.
	/// </summary>
	static GameObject Icon(UIBagController bag, string name)
	{
		return bag.rightPackagePanel.GetComponent<UISmithyEquipmentController>().equipmentIconListens.Select(l => l.gameObject).First(g => g.name == name);
	}

	// The form of the last post, without the version and check code that Http.FilterPostData appends.
	internal static string LastPost()
	{
		// Last with a predicate throws when no POST has been recorded yet, so calling this before
		// any post fails the test at this line.
		string last = GameServerHost.Requests.Last(r => r.StartsWith("POST "));
		// Everything from the first "&v=" onward is cut, then percent-escapes are decoded, so
		// "item=11009%7C2" reads "item=11009|2". A request without "&v=" makes IndexOf return -1,
		// and Substring throws.
		return Uri.UnescapeDataString(last.Substring(0, last.IndexOf("&v=")));
	}

	[Fact]
	public void WearThenSellEquipmentAndItems()
	{
		LoggedIn();
		UIBagController bag = BagScene();
		// Sword 501 is worn after login, so the change below is a swap from 501 to 505.
		Assert.Equal(501, bag.CurWeaponID);
		Click(Icon(bag, "equipment_505"));
		// One step lets the detail box for 505 open before its Use button is looked up.
		EngineHost.Step();
		Click(Opened<equipItemBox>(bag.gameObject).ButtonUse);
		// Load_Obj is shown while a request is out, so waiting for it to hide means the answer has
		// been applied.
		EngineHost.RunUntil(() => !bag.Load_Obj.activeSelf);
		NoErrors();
		Assert.Equal("POST /change/change userid=10001&roleid=1&id=505", LastPost());
		Assert.Equal(505, bag.CurWeaponID);
		// Wearing 505 also clears the flag on the piece it replaced: 501's used_status becomes
		// "0".
		Assert.Equal("0", PlayerClass.Global_EquipmentList.Cast<StructPlayerEquipmentList>().First(e => e.id == "501").used_status);

		Click(bag.rightPackagePanel.FindChild("AllSellButton(Clone)").gameObject); // into sell mode
		Click(Icon(bag, "equipment_501"));
		Click(Icon(bag, "item_11009"));
		ChooseNumbox count = Opened<ChooseNumbox>(bag.gameObject);
		// The slider runs from 0 to 1 over maxNum, so 2f / maxNum asks for a count of 2. NowNum
		// copies the slider into the count before Confirm reads it.
		count.slider.value = 2f / count.maxNum;
		count.NowNum();
		Click(count.transform.FindChild("Confirm").gameObject);
		Click(Icon(bag, "item_21001")); // take 21001 x2, then set it back to 0
		count = Opened<ChooseNumbox>(bag.gameObject);
		count.slider.value = 2f / count.maxNum;
		count.NowNum();
		Click(count.transform.FindChild("Confirm").gameObject);
		// At this point the total covers 501, two of 11009 and two of 21001.
		Assert.Equal(ChineseConfig.BagSellText[0] + "[F7FF00]160", bag.csb.allCoin.text);
		Click(Icon(bag, "item_21001"));
		count = Opened<ChooseNumbox>(bag.gameObject);
		count.slider.value = 0f;
		count.NowNum();
		Click(count.transform.FindChild("Confirm").gameObject);
		Assert.Equal(2, bag.csb.GetSellNum(new ShowInfo { id = 11009 }));
		// Setting 21001 back to 0 takes the total from 160 to 120, so its two pieces had added 40.
		// The remaining 120 is 501 plus two of 11009.
		Assert.Equal(ChineseConfig.BagSellText[0] + "[F7FF00]120", bag.csb.allCoin.text);
		Click(bag.csb.sellButton);
		EngineHost.RunUntil(() => !bag.Load_Obj.activeSelf);
		NoErrors();
		// Equipment goes in id and items in item as id|count. The 21001 entry, whose count went to
		// 0, is left out of the form.
		Assert.Equal("POST /shop/sell userid=10001&id=501&item=11009|2", LastPost());
		// The coin bar ends 120 above the 2000 coins that a fresh login shows on the other
		// screens.
		Assert.Equal("2120", BasicUIController.instat.CoinLabel.text);
		Assert.DoesNotContain(PlayerClass.Global_EquipmentList.Cast<StructPlayerEquipmentList>(), e => e.id == "501");
		// Two of 11009 were sold and one is left, so login had given three.
		Assert.Equal("1", PlayerClass.Global_ItemList.Cast<StructPlayerItemList>().First(i => i.item_id == "11009").item_amount);
		Assert.Equal("1/1", bag.csb.num.text);
	}

	[Fact]
	public void UseItemThenBuyBagSpace()
	{
		LoggedIn();
		UIBagController bag = BagScene();
		Click(Icon(bag, "item_19003"));
		UIItemDetailInfo info = Opened<UIItemDetailInfo>(bag.gameObject);
		// The detail prefab hides its use button, so this checks that the screen turned it on for
		// item 19003.
		Assert.True(info.useButton.activeSelf);
		Click(info.useButton);
		// Unity's overloaded == makes a destroyed component compare equal to null, so this waits
		// for the detail pop-up to close itself.
		EngineHost.RunUntil(() => info == null);
		NoErrors();
		Assert.Equal("POST /shop/itemuse userid=10001&id=19003", LastPost());
		// The escaped text must match the pop-up content exactly.
		Assert.Equal("\u4f7f\u7528\u6210\u529f", LastPopUp(bag.gameObject).Content.text);
		Assert.DoesNotContain(PlayerClass.Global_ItemList.Cast<StructPlayerItemList>(), i => i.item_id == "19003");

		UISmithyEquipmentController list = bag.rightPackagePanel.GetComponent<UISmithyEquipmentController>();
		while (!list.lockPanelClick.gameObject.activeInHierarchy) Click(list.RightButton);
		// The page label reads "current/total"; the total is kept so the added page can be
		// detected.
		string pages = list.CurrentPageNum.text.Split('/')[1];
		// 600 red coins are enough for the purchase; the refusal test below shows that 100 is not.
		PlayerClass.Global_RedCoins = 600;
		Click(list.lockPanelClick.gameObject);
		Click(LastPopUp(bag.gameObject).ActionButton[0]);
		// The label stops reading "n/n" once a page has been added, for example "5/5" becoming
		// "5/6".
		EngineHost.RunUntil(() => list.CurrentPageNum.text != pages + "/" + pages);
		NoErrors();
		Assert.Equal("POST /shop/buff userid=10001&bagid=21", LastPost());
		Assert.Equal(20, PlayerClass.Global_Bag_Append);
		Assert.Equal(pages + "/" + (int.Parse(pages) + 1), list.CurrentPageNum.text);
		Assert.False(bag.Load_Obj.activeSelf);
	}

	[Fact]
	public void RefusedSaleKeepsSelectionAndTooFewJewelsAskToRecharge()
	{
		LoggedIn();
		UIBagController bag = BagScene();
		// The error body makes the sell route refuse, and its msg text is what the pop-up should
		// show.
		Serve("shop/sell", "{\"error\":1,\"msg\":\"busy\"}");
		Click(bag.rightPackagePanel.FindChild("AllSellButton(Clone)").gameObject); // into sell mode
		Click(Icon(bag, "equipment_505"));
		Click(bag.csb.sellButton);
		EngineHost.RunUntil(() => !bag.Load_Obj.activeSelf);
		NoErrors();
		Assert.Equal("busy", LastPopUp(bag.gameObject).Content.text);
		Assert.Contains(PlayerClass.Global_EquipmentList, e => e.id == "505");
		// The refused sale leaves 505 selected, and the total stays at its price of 100.
		Assert.Equal(ChineseConfig.BagSellText[0] + "[F7FF00]100", bag.csb.allCoin.text);

		PlayerClass.Global_RedCoins = 100;
		// Called directly, this bypasses the lock panel and opens the same confirm pop-up.
		bag.BuyBagFunction();
		UISystemPopUp pop = LastPopUp(bag.gameObject);
		Click(pop.ActionButton[0]);
		// Confirming with too few red coins rewrites the same pop-up in place, with the BuyBag[1]
		// text and action type 34, instead of sending a request.
		Assert.Equal(ChineseConfig.BuyBag[1], pop.Content.text);
		Assert.Equal(34, pop.ActionType);
		Assert.DoesNotContain(GameServerHost.Requests, r => r.Contains("/shop/buff"));
	}

	[Fact]
	public void RetryAfterANetworkErrorBuysTheBagSpaceAgain()
	{
		LoggedIn();
		UIBagController bag = BagScene();
		// With no route answering, the buy request fails at the network level rather than getting
		// an error body.
		Serve(); // no route answers
		// Clearing the log means the final check covers only the first attempt and its retry.
		GameServerHost.Requests.Clear();
		// Clearing the static error panel lets the wait below see the one this failure creates.
		UIClass.ErrorPanle = null;
		PlayerClass.Global_RedCoins = 600;
		bag.BuyBagFunction();
		Click(LastPopUp(bag.gameObject).ActionButton[0]);
		EngineHost.RunUntil(() => UIClass.ErrorPanle != null || EngineHost.Errors.Count > 0);
		// Clicking the error panel triggers the retry, which must post the same purchase again.
		Click(UIClass.ErrorPanle);
		EngineHost.RunUntil(() => GameServerHost.Requests.Count >= 2 || EngineHost.Errors.Count > 0);
		NoErrors();
		// The trailing "&" after bagid=21 shows that the version and check code were appended to
		// both attempts.
		Assert.All(GameServerHost.Requests, r => Assert.Contains("/shop/buff userid=10001&bagid=21&", r));
	}

	// The prefabs that the bag and the smithy share: the system pop-up, the package panel and its icons.
	internal static void SharedPrefabs()
	{
		// The shared prefabs are registered before any screen object exists, because the screens
		// load them when they wake.
		InitDataScene.Prefabs();
		SystemPopUp();
		IconPrefabs("weapon1", "weapon2", "weapon3", "weapon4", "ring", "cloth", "item");
		// Each Prefab call pairs a resource path with a callback that adds the components and
		// named children the game scripts look up on that prefab.
		Prefab("Prefabs/nornetro/SmithyCenter/SmithyEquip", go => {
			go.AddComponent<BoxCollider>();
			go.AddComponent<UIEventListener>();
			UISmithyEquip e = go.AddComponent<UISmithyEquip>();
			e.BGFrame = Widget<UISprite>(go, "BGFrame");
			e.CoverIcon = Widget<UISprite>(go, "Cover");
			e.AmountBg = Widget<UISprite>(go, "AmountBg");
			e.AmountLabel = Widget<UILabel>(go, "Amount");
			e.InUseSprite = Child(go, "InUse");
			e.MaxPanel = Child(go, "MaxPanel");
			e.MaxLevel = Widget<UILabel>(e.MaxPanel, "MaxLevel");
			e.MaxIcon = Widget<UISprite>(go, "MaxIcon");
			// The cover sprite starts hidden on every icon.
			e.CoverIcon.gameObject.SetActive(false);
		});
		Prefab("Prefabs/nornetro/ActivityCenter/BonusLiBao", go => {
			go.AddComponent<UIEventListener>();
			go.AddComponent<UIBonusLibaoController>().LibaoIcon = Widget<UISprite>(go, "Icon");
		});
		// The bag registers the package panel in non-smithy mode; the smithy builds its own panel
		// with the flag set.
		Prefab("Prefabs/nornetro/SmithyCenter/PackagePanel", go => PackagePanel(go, false));
	}

	// The package panel: paging buttons, the grid, the five tab sprites and the locked last page.
	internal static UISmithyEquipmentController PackagePanel(GameObject go, bool smithy)
	{
		// Builds the package panel's controller and its parts on an existing object and returns
		// the controller. UISmithy is the mode flag the two screens pass.
		UISmithyEquipmentController c = go.AddComponent<UISmithyEquipmentController>();
		c.UISmithy = smithy;
		c.LeftButton = Button(go, "Left", go, "ButtonLeftClick");
		c.RightButton = Button(go, "Right", go, "ButtonRightClick");
		c.CurrentPageNum = Widget<UILabel>(go, "Page");
		c.UIGrid = Child(go, "UIGrid");
		// The icon listener list starts empty; the panel fills it, and Icon searches it.
		c.equipmentIconListens = new System.Collections.Generic.List<UIEventListener>();
		// Tab0 to Tab4 fill the five tab sprites in order.
		c.LeftTypeButtonsSprite = Enumerable.Range(0, 5).Select(i => Widget<UISprite>(go, "Tab" + i)).ToArray();
		GameObject locked = Child(go, "LockPanel");
		locked.AddComponent<UIPanel>();
		Child(locked, "lockIcon");
		c.lockPanelClick = Widget<UIEventListener>(locked, "Click");
		// The lock panel starts hidden; UseItemThenBuyBagSpace pages forward until it shows.
		locked.SetActive(false);
		return c;
	}

	// The scene "Bag-iphone": UI root, camera, anchor with the coin bar and the bag screen with its fields.
	internal static UIBagController BagScene()
	{
		// The shared prefabs come first so that the bag-only registrations below can add to them.
		SharedPrefabs();
		Prefab("Prefabs/Mainmap2D/BG_Morning");
		Prefab("AssetBundle/99001", go => go.AddComponent<Animator>()); // the dress model in its bundle
		Prefab("Prefabs/BagScenePrefab/roleIcon", go => { go.AddComponent<UISprite>(); go.AddComponent<UIEventListener>(); });
		Prefab("Prefabs/BagScenePrefab/XuanZhong");
		Prefab("Prefabs/BagScenePrefab/LingDui_Icon");
		foreach (string m in new[] { "1001_l", "1001", "1002", "1003" }) Prefab("Prefabs/UIModel/" + m, go => go.AddComponent<modelselfItem>());
		Prefab("Prefabs/BagScenePrefab/AllSellButton", go => { go.AddComponent<BoxCollider>(); Widget<UILabel>(go, "Label"); });
		Prefab("Prefabs/BagScenePrefab/Sell_Show", go => {
			ShowBox s = go.AddComponent<ShowBox>();
			s.bg = Widget<UISprite>(go, "bg");
			s.name = Widget<UILabel>(go, "name");
			s.money = Widget<UILabel>(go, "money");
			s.equip = Widget<UISprite>(go, "equip");
		});
		Prefab("Prefabs/BagScenePrefab/SellBox", go => {
			CheckSellBox b = go.AddComponent<CheckSellBox>();
			b.line = Child(go, "Line");
			b.allCoin = Widget<UILabel>(go, "AllCoin");
			b.num = Widget<UILabel>(go, "Num");
			b.leftBtn = Widget<UISprite>(Child(go, "LBtn"), "Background");
			b.rightBtn = Widget<UISprite>(Child(go, "RBtn"), "Background");
			b.leftBtn.transform.parent.gameObject.AddComponent<BoxCollider>();
			b.rightBtn.transform.parent.gameObject.AddComponent<BoxCollider>();
			b.sellButton = Child(go, "Sell");
			b.sellButton.AddComponent<BoxCollider>();
			b.sellButton.AddComponent<UISprite>();
			Widget<UILabel>(b.sellButton, "Label");
		});
		Prefab("Prefabs/BagScenePrefab/PopInfo", go => {
			ChooseNumbox n = go.AddComponent<ChooseNumbox>();
			n.showNum = Widget<UILabel>(go, "Num");
			n.slider = Widget<UISlider>(go, "Slider");
			n.ball = Child(go, "Ball");
			Button(go, "Confirm", go, "ConfirmAction");
		});
		Prefab("Prefabs/renbenex/NewPrefab/equipItemBox", go => {
			equipItemBox b = go.AddComponent<equipItemBox>();
			foreach (string f in new[] { "nameLabel", "qhdengjiLabel", "jinyanLabel", "explabel", "gongjiShowLabel", "gongjiLabel", "zhiyeLabel", "ptValue", "useButtonLabel", "saleButtonLabel", "ButtonStrongLabel", "price", "kuohao" })
				typeof(equipItemBox).GetField(f).SetValue(b, Widget<UILabel>(go, f));
			b.jinyanSprite = Widget<UISprite>(go, "jinyan");
			b.ptSprite = Widget<UISprite>(go, "pt");
			b.BackGround = Widget<UISprite>(go, "BackGround");
			b.icon = Widget<equipIcon>(Child(go, "IconSlot"), "Icon");
			b.icon.icon_bk = Widget<UISprite>(go, "IconBk");
			b.starList = Enumerable.Range(0, 5).Select(i => Child(go, "Star" + i)).ToArray();
			GameObject sale = Button(go, "ButtonSale", go, "saleButtonOnClick");
			GameObject strong = Button(go, "ButtonStrong", go, "strongButtonOnClick");
			b.ButtonUse = Button(go, "ButtonUse", go, "useButtonOnClick");
			b.saleButtonSprite = sale.transform.FindChild("Background").GetComponent<UISprite>();
			b.ButtonStrongSprite = strong.transform.FindChild("Background").GetComponent<UISprite>();
			b.useButtonSprite = b.ButtonUse.transform.FindChild("Background").GetComponent<UISprite>();
			// Sale, strengthen and use are listed in that order.
			b.ButtonList = new System.Collections.Generic.List<GameObject> { sale, strong, b.ButtonUse };
		});
		Prefab("Prefabs/nornetro/Enhance/ItemDetailInfo", go => {
			UIItemDetailInfo d = go.AddComponent<UIItemDetailInfo>();
			d.nameLabel = Widget<UILabel>(go, "Name");
			d.Description = Widget<UILabel>(go, "Description");
			d.amountLabel = Widget<UILabel>(go, "Amount");
			d.PTValue = Widget<UILabel>(Child(go, "PTRow"), "PTValue");
			d.IconBG = Widget<UISprite>(Child(go, "Icon"), "IconBG");
			d.starList = Enumerable.Range(0, 5).Select(i => Child(go, "Star" + i)).ToArray();
			d.EventHandle = Widget<UIEventListener>(go, "Close");
			d.useButton = Button(go, "Use", go, "UseStaminaBottle");
			d.useButton.SetActive(false);
		});

		GameObject root = new GameObject("UI Root");
		GameObject cam = Child(root, "Camera");
		GameObject anchor = Child(cam, "Anchor");
		CoinBar(anchor, "BasicUI");
		GameObject go = Child(Child(anchor, "Panel"), "Bag");
		// The bag object is kept inactive so that UIBagController's Awake runs only at activation,
		// after every field below is set.
		go.SetActive(false);
		UIBagController bag = go.AddComponent<UIBagController>();
		bag.panelLeft = Child(go, "PanelLeft").transform;
		bag.roleListPanel = Child(go, "RoleList").transform;
		bag.roleListShowHideBtn = Widget<UIEventListener>(go, "RoleListBtn");
		bag.roleListShowHideBtn.gameObject.AddComponent<UISprite>();
		bag.roleListShowHideBtn.gameObject.AddComponent<BoxCollider>();
		Child(bag.roleListShowHideBtn.gameObject, "Label");
		// The three slots are wired in order: weapon, equipment, dress.
		bag.equipmentButtons = new[] { "CurWeapon", "CurEquip", "CurDress" }.Select(n => Widget<UIEventListener>(go, n)).ToArray();
		bag.equipmentLevelLabels = Enumerable.Range(0, 3).Select(i => Widget<UILabel>(Child(go, "LevelBg" + i), "Level")).ToArray();
		bag.equipmentIconItems = Enumerable.Range(0, 3).Select(i => Widget<equipIcon>(Child(go, "Slot" + i), "Icon")).ToArray();
		foreach (equipIcon e in bag.equipmentIconItems) e.icon_bk = Widget<UISprite>(e.gameObject, "bk");
		bag.rolePropertyLabels = Enumerable.Range(0, 5).Select(i => Widget<UILabel>(go, "Property" + i)).ToArray();
		bag.zhiyeLabel = Widget<UILabel>(go, "Job");
		bag.roleProfessionProperty = Widget<UISprite>(go, "Profession");
		bag.modelsParentPanel = Child(go, "Models").transform;
		bag.princessModel = Widget<UIprincessDress>(bag.modelsParentPanel.gameObject, "Princess");
		bag.soldierModelPanel = Child(bag.modelsParentPanel.gameObject, "Soldier");
		bag.modelClick = Child(go, "ModelClick");
		bag.Load_Obj = Child(go, "Loading");
		bag.newGuide = Child(go, "NewGuide");
		bag.changeIcon = Widget<UISprite>(go, "ChangeIcon");
		// The per-user PlayerPrefs flags the bag reads are set to 1 before it wakes, keyed as user
		// id plus flag name.
		foreach (string h in new[] { "H16", "H17", "H18", "H27" }) PlayerPrefs.SetInt(PlayerClass.Global_UserId + h, 1);
		go.SetActive(true);
		// The wait lasts more than ten frames and until the princess model has its dress loaded,
		// so the tests start with the screen fully built.
		EngineHost.RunUntil(() => Time.frameCount > 10 && bag.princessModel.Dress != null);
		return bag;
	}
}
