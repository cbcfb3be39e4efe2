using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 8: the bag screen (UIBagController with its package panel, sell box and detail pop-ups) against the server stand-in.
public class Job08BagTests : GameTest
{
	static GameObject Icon(UIBagController bag, string name)
	{
		return bag.rightPackagePanel.GetComponent<UISmithyEquipmentController>().equipmentIconListens.Select(l => l.gameObject).First(g => g.name == name);
	}

	// The form of the last request, without the version and check code that Http.FilterPostData appends.
	internal static string LastPost()
	{
		string last = GameServerHost.Requests.Last();
		return Uri.UnescapeDataString(last.Substring(0, last.IndexOf("&v=")));
	}

	static T Opened<T>(UIBagController bag) where T : Component
	{
		return bag.GetComponentsInChildren<T>().Last();
	}

	[Fact]
	public void WearThenSellEquipmentAndItems()
	{
		LoggedIn();
		UIBagController bag = BagScene();
		Assert.Equal(501, bag.CurWeaponID);
		Click(Icon(bag, "equipment_505"));
		EngineHost.Step();
		Click(Opened<equipItemBox>(bag).ButtonUse);
		EngineHost.RunUntil(() => !bag.Load_Obj.activeSelf);
		NoErrors();
		Assert.Equal("POST /change/change userid=10001&roleid=1&id=505", LastPost());
		Assert.Equal(505, bag.CurWeaponID);
		Assert.Equal("0", PlayerClass.Global_EquipmentList.Cast<StructPlayerEquipmentList>().First(e => e.id == "501").used_status);

		Click(bag.rightPackagePanel.FindChild("AllSellButton(Clone)").gameObject); // into sell mode
		Click(Icon(bag, "equipment_501"));
		Click(Icon(bag, "item_11009"));
		ChooseNumbox count = Opened<ChooseNumbox>(bag);
		count.slider.value = 2f / count.maxNum;
		count.NowNum();
		Click(count.transform.FindChild("Confirm").gameObject);
		Assert.Equal(ChineseConfig.BagSellText[0] + "[F7FF00]120", bag.csb.allCoin.text);
		Click(bag.csb.sellButton);
		EngineHost.RunUntil(() => !bag.Load_Obj.activeSelf);
		NoErrors();
		Assert.Equal("POST /shop/sell userid=10001&id=501&item=11009|2", LastPost());
		Assert.Equal("2120", BasicUIController.instat.CoinLabel.text);
		Assert.DoesNotContain(PlayerClass.Global_EquipmentList.Cast<StructPlayerEquipmentList>(), e => e.id == "501");
		Assert.Equal("1", PlayerClass.Global_ItemList.Cast<StructPlayerItemList>().First(i => i.item_id == "11009").item_amount);
		Assert.Equal("1/1", bag.csb.num.text);
	}

	[Fact]
	public void UseItemThenBuyBagSpace()
	{
		LoggedIn();
		UIBagController bag = BagScene();
		Click(Icon(bag, "item_19003"));
		UIItemDetailInfo info = Opened<UIItemDetailInfo>(bag);
		Assert.True(info.useButton.activeSelf);
		Click(info.useButton);
		EngineHost.RunUntil(() => info == null);
		NoErrors();
		Assert.Equal("POST /shop/itemuse userid=10001&id=19003", LastPost());
		Assert.Equal("\u4f7f\u7528\u6210\u529f", Opened<UISystemPopUp>(bag).Content.text);
		Assert.DoesNotContain(PlayerClass.Global_ItemList.Cast<StructPlayerItemList>(), i => i.item_id == "19003");

		UISmithyEquipmentController list = bag.rightPackagePanel.GetComponent<UISmithyEquipmentController>();
		while (!list.lockPanelClick.gameObject.activeInHierarchy) Click(list.RightButton);
		string pages = list.CurrentPageNum.text.Split('/')[1];
		PlayerClass.Global_RedCoins = 600;
		Click(list.lockPanelClick.gameObject);
		Click(Opened<UISystemPopUp>(bag).ActionButton[0]);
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
		Serve("shop/sell", "{\"error\":1,\"msg\":\"busy\"}");
		Click(bag.rightPackagePanel.FindChild("AllSellButton(Clone)").gameObject); // into sell mode
		Click(Icon(bag, "equipment_505"));
		Click(bag.csb.sellButton);
		EngineHost.RunUntil(() => !bag.Load_Obj.activeSelf);
		NoErrors();
		Assert.Equal("busy", Opened<UISystemPopUp>(bag).Content.text);
		Assert.Contains(PlayerClass.Global_EquipmentList, e => e.id == "505");
		Assert.Equal(ChineseConfig.BagSellText[0] + "[F7FF00]100", bag.csb.allCoin.text);

		PlayerClass.Global_RedCoins = 100;
		bag.BuyBagFunction();
		UISystemPopUp pop = Opened<UISystemPopUp>(bag);
		Click(pop.ActionButton[0]);
		Assert.Equal(ChineseConfig.BuyBag[1], pop.Content.text);
		Assert.Equal(34, pop.ActionType);
		Assert.DoesNotContain(GameServerHost.Requests, r => r.Contains("/shop/buff"));
	}

	[Fact]
	public void RetryAfterANetworkErrorBuysTheBagSpaceAgain()
	{
		LoggedIn();
		UIBagController bag = BagScene();
		P("Prefabs/zhanghao/NewPrefab/error9");
		Serve(); // no route answers
		while (GameServerHost.Requests.TryDequeue(out string _)) { }
		UIClass.ErrorPanle = null;
		PlayerClass.Global_RedCoins = 600;
		bag.BuyBagFunction();
		Click(Opened<UISystemPopUp>(bag).ActionButton[0]);
		EngineHost.RunUntil(() => UIClass.ErrorPanle != null || EngineHost.Errors.Count > 0);
		Click(UIClass.ErrorPanle);
		EngineHost.RunUntil(() => GameServerHost.Requests.Count >= 2 || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.All(GameServerHost.Requests, r => Assert.Contains("/shop/buff userid=10001&bagid=21&", r));
	}

	// A prefab as the project has it: built inactive, then handed to Resources (Awake runs only in its copies).
	internal static GameObject P(string path, Action<GameObject> build = null)
	{
		GameObject go = new GameObject(System.IO.Path.GetFileName(path));
		go.SetActive(false);
		if (build != null) build(go);
		EngineHost.AddResource(path, go);
		go.SetActive(true);
		return go;
	}

	internal static T C<T>(GameObject parent, string name) where T : Component
	{
		return InitDataScene.Child(parent, name).AddComponent<T>();
	}

	static GameObject Button(GameObject parent, string name, GameObject target, string function)
	{
		GameObject b = InitDataScene.Child(parent, name);
		b.AddComponent<BoxCollider>();
		C<UISprite>(b, "back");
		C<UILabel>(b, "Label");
		UIButtonMessage m = b.AddComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = function;
		return b;
	}

	// The prefabs that the bag and the smithy share: the system pop-up, the package panel and its icons.
	internal static void SharedPrefabs()
	{
		InitDataScene.Prefabs();
		P("Prefabs/nornetro/Common/SystemPopUp", go => {
			UISystemPopUp pop = go.AddComponent<UISystemPopUp>();
			pop.Content = C<UILabel>(go, "Content");
			pop.ActionButton = new[] { Button(go, "Confirm", go, "ConfirmAction"), Button(go, "Cancel", go, "CancleAction") };
		});
		foreach (string icon in new[] { "weapon1", "weapon2", "weapon3", "weapon4", "ring", "cloth", "item" })
			P("Prefabs/IconPrefabs/" + icon, go => go.AddComponent<UISprite>());
		P("Prefabs/nornetro/SmithyCenter/SmithyEquip", go => {
			go.AddComponent<BoxCollider>();
			go.AddComponent<UIEventListener>();
			UISmithyEquip e = go.AddComponent<UISmithyEquip>();
			e.BGFrame = C<UISprite>(go, "BGFrame");
			e.CoverIcon = C<UISprite>(go, "Cover");
			e.AmountBg = C<UISprite>(go, "AmountBg");
			e.AmountLabel = C<UILabel>(go, "Amount");
			e.InUseSprite = InitDataScene.Child(go, "InUse");
			e.MaxPanel = InitDataScene.Child(go, "MaxPanel");
			e.MaxLevel = C<UILabel>(e.MaxPanel, "MaxLevel");
			e.MaxIcon = C<UISprite>(go, "MaxIcon");
			e.CoverIcon.gameObject.SetActive(false);
		});
		P("Prefabs/nornetro/ActivityCenter/BonusLiBao", go => {
			go.AddComponent<UIEventListener>();
			go.AddComponent<UIBonusLibaoController>().LibaoIcon = C<UISprite>(go, "Icon");
		});
		P("Prefabs/nornetro/SmithyCenter/PackagePanel", go => PackagePanel(go, false));
	}

	// The package panel: paging buttons, the grid, the five tab sprites and the locked last page.
	internal static UISmithyEquipmentController PackagePanel(GameObject go, bool smithy)
	{
		UISmithyEquipmentController c = go.AddComponent<UISmithyEquipmentController>();
		c.UISmithy = smithy;
		c.LeftButton = InitDataScene.Child(go, "Left");
		c.RightButton = InitDataScene.Child(go, "Right");
		C<UISprite>(c.LeftButton, "Background");
		C<UISprite>(c.RightButton, "Background");
		foreach (GameObject b in new[] { c.LeftButton, c.RightButton })
		{
			UIButtonMessage m = b.AddComponent<UIButtonMessage>();
			m.target = go;
			m.functionName = b == c.LeftButton ? "ButtonLeftClick" : "ButtonRightClick";
		}
		c.CurrentPageNum = C<UILabel>(go, "Page");
		c.UIGrid = InitDataScene.Child(go, "UIGrid");
		c.equipmentIconListens = new System.Collections.Generic.List<UIEventListener>();
		c.LeftTypeButtonsSprite = Enumerable.Range(0, 5).Select(i => C<UISprite>(go, "Tab" + i)).ToArray();
		GameObject locked = InitDataScene.Child(go, "LockPanel");
		locked.AddComponent<UIPanel>();
		InitDataScene.Child(locked, "lockIcon");
		c.lockPanelClick = C<UIEventListener>(locked, "Click");
		locked.SetActive(false);
		return c;
	}

	// The scene "Bag-iphone": UI root, camera, anchor with the coin bar and the bag screen with its fields.
	internal static UIBagController BagScene()
	{
		SharedPrefabs();
		P("Prefabs/Mainmap2D/BG_Morning");
		P("AssetBundle/99001"); // the dress model in its bundle
		P("Prefabs/BagScenePrefab/roleIcon", go => { go.AddComponent<UISprite>(); go.AddComponent<UIEventListener>(); });
		P("Prefabs/BagScenePrefab/XuanZhong");
		P("Prefabs/BagScenePrefab/LingDui_Icon");
		foreach (string m in new[] { "1001_l", "1001", "1002", "1003" }) P("Prefabs/UIModel/" + m, go => go.AddComponent<modelselfItem>());
		P("Prefabs/BagScenePrefab/AllSellButton", go => { go.AddComponent<BoxCollider>(); C<UILabel>(go, "Label"); });
		P("Prefabs/BagScenePrefab/Sell_Show", go => {
			ShowBox s = go.AddComponent<ShowBox>();
			s.bg = C<UISprite>(go, "bg");
			s.name = C<UILabel>(go, "name");
			s.money = C<UILabel>(go, "money");
			s.equip = C<UISprite>(go, "equip");
		});
		P("Prefabs/BagScenePrefab/SellBox", go => {
			CheckSellBox b = go.AddComponent<CheckSellBox>();
			b.line = InitDataScene.Child(go, "Line");
			b.allCoin = C<UILabel>(go, "AllCoin");
			b.num = C<UILabel>(go, "Num");
			b.leftBtn = C<UISprite>(InitDataScene.Child(go, "LBtn"), "Background");
			b.rightBtn = C<UISprite>(InitDataScene.Child(go, "RBtn"), "Background");
			b.leftBtn.transform.parent.gameObject.AddComponent<BoxCollider>();
			b.rightBtn.transform.parent.gameObject.AddComponent<BoxCollider>();
			b.sellButton = InitDataScene.Child(go, "Sell");
			b.sellButton.AddComponent<BoxCollider>();
			b.sellButton.AddComponent<UISprite>();
			C<UILabel>(b.sellButton, "Label");
		});
		P("Prefabs/BagScenePrefab/PopInfo", go => {
			ChooseNumbox n = go.AddComponent<ChooseNumbox>();
			n.showNum = C<UILabel>(go, "Num");
			n.slider = C<UISlider>(go, "Slider");
			n.ball = InitDataScene.Child(go, "Ball");
			Button(go, "Confirm", go, "ConfirmAction");
		});
		P("Prefabs/renbenex/NewPrefab/equipItemBox", go => {
			equipItemBox b = go.AddComponent<equipItemBox>();
			foreach (string f in new[] { "nameLabel", "qhdengjiLabel", "jinyanLabel", "explabel", "gongjiShowLabel", "gongjiLabel", "zhiyeLabel", "ptValue", "useButtonLabel", "saleButtonLabel", "ButtonStrongLabel", "price", "kuohao" })
				typeof(equipItemBox).GetField(f).SetValue(b, C<UILabel>(go, f));
			b.jinyanSprite = C<UISprite>(go, "jinyan");
			b.ptSprite = C<UISprite>(go, "pt");
			b.BackGround = C<UISprite>(go, "BackGround");
			b.icon = C<equipIcon>(InitDataScene.Child(go, "IconSlot"), "Icon");
			b.icon.icon_bk = C<UISprite>(go, "IconBk");
			b.starList = Enumerable.Range(0, 5).Select(i => InitDataScene.Child(go, "Star" + i)).ToArray();
			GameObject sale = Button(go, "ButtonSale", go, "saleButtonOnClick");
			GameObject strong = Button(go, "ButtonStrong", go, "strongButtonOnClick");
			b.ButtonUse = Button(go, "ButtonUse", go, "useButtonOnClick");
			b.saleButtonSprite = sale.transform.FindChild("back").GetComponent<UISprite>();
			b.ButtonStrongSprite = strong.transform.FindChild("back").GetComponent<UISprite>();
			b.useButtonSprite = b.ButtonUse.transform.FindChild("back").GetComponent<UISprite>();
			b.ButtonList = new System.Collections.Generic.List<GameObject> { sale, strong, b.ButtonUse };
		});
		P("Prefabs/nornetro/Enhance/ItemDetailInfo", go => {
			UIItemDetailInfo d = go.AddComponent<UIItemDetailInfo>();
			d.nameLabel = C<UILabel>(go, "Name");
			d.Description = C<UILabel>(go, "Description");
			d.amountLabel = C<UILabel>(go, "Amount");
			d.PTValue = C<UILabel>(InitDataScene.Child(go, "PTRow"), "PTValue");
			d.IconBG = C<UISprite>(InitDataScene.Child(go, "Icon"), "IconBG");
			d.starList = Enumerable.Range(0, 5).Select(i => InitDataScene.Child(go, "Star" + i)).ToArray();
			d.EventHandle = C<UIEventListener>(go, "Close");
			d.useButton = Button(go, "Use", go, "UseStaminaBottle");
			d.useButton.SetActive(false);
		});

		GameObject root = new GameObject("UI Root");
		GameObject cam = InitDataScene.Child(root, "Camera");
		GameObject anchor = InitDataScene.Child(cam, "Anchor");
		GameObject bar = InitDataScene.Child(anchor, "BasicUI");
		bar.SetActive(false);
		BasicUIController basic = bar.AddComponent<BasicUIController>();
		basic.redCardLabel = C<UILabel>(bar, "Red");
		basic.blueStonLabel = C<UILabel>(bar, "Blue");
		basic.CoinLabel = C<UILabel>(bar, "Coin");
		bar.SetActive(true);
		GameObject go = InitDataScene.Child(InitDataScene.Child(anchor, "Panel"), "Bag");
		go.SetActive(false);
		UIBagController bag = go.AddComponent<UIBagController>();
		bag.panelLeft = InitDataScene.Child(go, "PanelLeft").transform;
		bag.roleListPanel = InitDataScene.Child(go, "RoleList").transform;
		bag.roleListShowHideBtn = C<UIEventListener>(go, "RoleListBtn");
		bag.roleListShowHideBtn.gameObject.AddComponent<UISprite>();
		bag.roleListShowHideBtn.gameObject.AddComponent<BoxCollider>();
		InitDataScene.Child(bag.roleListShowHideBtn.gameObject, "Label");
		bag.equipmentButtons = new[] { "CurWeapon", "CurEquip", "CurDress" }.Select(n => C<UIEventListener>(go, n)).ToArray();
		bag.equipmentLevelLabels = Enumerable.Range(0, 3).Select(i => C<UILabel>(InitDataScene.Child(go, "LevelBg" + i), "Level")).ToArray();
		bag.equipmentIconItems = Enumerable.Range(0, 3).Select(i => C<equipIcon>(InitDataScene.Child(go, "Slot" + i), "Icon")).ToArray();
		foreach (equipIcon e in bag.equipmentIconItems) e.icon_bk = C<UISprite>(e.gameObject, "bk");
		bag.rolePropertyLabels = Enumerable.Range(0, 5).Select(i => C<UILabel>(go, "Property" + i)).ToArray();
		bag.zhiyeLabel = C<UILabel>(go, "Job");
		bag.roleProfessionProperty = C<UISprite>(go, "Profession");
		bag.modelsParentPanel = InitDataScene.Child(go, "Models").transform;
		bag.princessModel = C<UIprincessDress>(bag.modelsParentPanel.gameObject, "Princess");
		bag.soldierModelPanel = InitDataScene.Child(bag.modelsParentPanel.gameObject, "Soldier");
		bag.modelClick = InitDataScene.Child(go, "ModelClick");
		bag.Load_Obj = InitDataScene.Child(go, "Loading");
		bag.newGuide = InitDataScene.Child(go, "NewGuide");
		bag.changeIcon = C<UISprite>(go, "ChangeIcon");
		foreach (string h in new[] { "H16", "H17", "H18", "H27" }) PlayerPrefs.SetInt(PlayerClass.Global_UserId + h, 1);
		go.SetActive(true);
		EngineHost.RunUntil(() => Time.frameCount > 10 && bag.princessModel.Dress != null);
		return bag;
	}
}
