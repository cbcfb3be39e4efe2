/*
 * Exercises the VIP page, the recharge panel and the first-charge bonus, with each controller
 * wired while inactive and started by one engine step. Both the VIP page's and the first-charge
 * panel's recharge buttons instantiate the Recharge prefab registered by RechargePrefab under
 * their parent, and Panel finds its controller after one further step. A purchase goes through
 * order/addorder, then through ChargeSuccess, which checks the order with pay/check, then through
 * buyRedcardFinish, which counts the charge and requests user/basic. Server errors appear as a
 * "PopInfo" system pop-up beside the recharge panel or the first-charge panel.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 19: VIP page (UIVIPController), recharge (UIRechargeController: order/addorder, the store's pay call,
// pay/check/o/, shop/redcard) and the first-charge bonus (UIRechargeFirstController: activity/award).
// The store is a billing service: its stand-in answers unpaid, and only the test's own SendMessage plays the
// store's native callback on "RedcardChargePanel".
public class Job19RechargeTests : GameTest
{
	// The Recharge prefab: a root that the panel scales and closes, holding the panel with its two red-card slots,
	// named as the store's product numbers ("iap_0" + (8 - name)) of the cards they show.
	static void RechargePrefab()
	{
		// Registers the system pop-up prefab that carries every message checked in these tests.
		SystemPopUp();
		Prefab("Prefabs/nornetro/MainMap/Recharge", prefab => {
			GameObject panel = Child(prefab, "Panel");
			UIRechargeController r = panel.AddComponent<UIRechargeController>();
			// By the naming rule above, the button named "7" requests iap_01 and the one named "6"
			// requests iap_02; the tests click index 1 for the first and index 0 for the second.
			r.EventHandle = new[] { UIEventListener.Get(Button(panel, "6")), UIEventListener.Get(Button(panel, "7")) };
			r.RedDimondNum = new[] { Widget<UILabel>(panel, "Num0"), Widget<UILabel>(panel, "Num1") };
			r.OldMoneyValue = new[] { Widget<UILabel>(panel, "Old0"), Widget<UILabel>(panel, "Old1") };
			r.CurrentTitle = new[] { Widget<UILabel>(panel, "Title0"), Widget<UILabel>(panel, "Title1") };
			r.OldMoneyLine = new[] { Child(panel, "Line0"), Child(panel, "Line1") };
			// Buy sends ButtonBuyClick to the panel; with no store purchase behind it, it ends in
			// the server's "unpaid" message.
			Button(panel, "Buy", panel, "ButtonBuyClick");
		});
	}

	static UIVIPController Vip(GameObject parent)
	{
		GameObject go = Child(parent, "VIP");
		go.SetActive(false);
		UIVIPController v = go.AddComponent<UIVIPController>();
		v.PageButton = new[] { Button(go, "LeftButton"), Button(go, "RightButton") };
		// Find returns the page buttons made just above, so their listeners sit on the same
		// objects, and only CloseButton and RechargeButton are created here.
		v.EventHandle = new[] { "LeftButton", "RightButton", "CloseButton", "RechargeButton" }
			.Select(n => UIEventListener.Get(go.transform.Find(n) ? go.transform.Find(n).gameObject : Button(go, n))).ToArray();
		v.VIPTitleIndex = Widget<UILabel>(go, "TitleIndex");
		v.VIPValue = Widget<UILabel>(go, "Value");
		v.VIPProgress = Widget<UILabel>(go, "Progress");
		v.VIPProgressValue = Widget<UISprite>(go, "ProgressValue");
		v.CurrentVIPTitle = Widget<UILabel>(go, "Title");
		v.CurrentVIPInfoPanel = Widget<UIPanel>(go, "InfoPanel");
		v.CurrentVIPInfo = Widget<UILabel>(v.CurrentVIPInfoPanel.gameObject, "Info");
		v.CurrentVIPInfo.gameObject.AddComponent<BoxCollider>();
		v.CurrentPageValue = Widget<UILabel>(go, "Page");
		go.SetActive(true);
		EngineHost.Step();
		return v;
	}

	static UIRechargeFirstController FirstCharge(GameObject parent)
	{
		GameObject go = Child(parent, "FirstCharge");
		go.SetActive(false);
		UIRechargeFirstController f = go.AddComponent<UIRechargeFirstController>();
		f.EventHandle = new[] { UIEventListener.Get(Button(go, "CloseButton")), UIEventListener.Get(Button(go, "RechargeButton")) };
		f.AwardFrame = new[] { Widget<UISprite>(Child(go, "Award0"), "Frame"),
			Widget<UISprite>(Child(go, "Award1"), "Frame") };
		go.SetActive(true);
		EngineHost.Step();
		return f;
	}

	/// <summary>
	/// One step lets the newly instantiated recharge panel start, after which its controller is
	/// found anywhere under the parent.
	/// </summary>
	static UIRechargeController Panel(GameObject parent)
	{
		EngineHost.Step();
		return parent.GetComponentInChildren<UIRechargeController>();
	}

	[Fact]
	public void VipPageOpensRechargeOrderStaysUnpaidUntilStoreCallsBack()
	{
		LoggedIn();
		new GameObject("Music").AddComponent<MusicManage>();
		RechargePrefab();
		GameObject root = new GameObject("UI Root");
		UIVIPController v = Vip(Child(root, "Panel"));
		// The root is moved off the origin after the VIP page is built; the recharge root is then
		// expected at local zero.
		root.transform.localPosition = new Vector3(0, 40, 0);
		Assert.Equal("VIP 1", v.VIPValue.text);
		Assert.Equal("0/100", v.VIPProgress.text);
		Assert.Equal(string.Format(ChineseConfig.VipDesc[15], "100", "2"), v.VIPTitleIndex.text);
		Assert.Equal("2/3", v.CurrentPageValue.text);
		Assert.StartsWith("1." + string.Format(ChineseConfig.VipDesc[3], "2") + "\n2." + string.Format(ChineseConfig.VipDesc[4], "1") + "\n", v.CurrentVIPInfo.text);
		Click(v.transform.Find("RechargeButton").gameObject);

		UIRechargeController r = Panel(root);
		Assert.Equal("RedcardChargePanel", r.name);
		Assert.Equal(Vector3.zero, r.transform.parent.localPosition);
		// VIP 1's progress of 0/100 and page 2/3 come from the logged-in player; the two cards
		// show 30 and 1 red diamonds.
		Assert.Equal(new[] { "30", "1" }, r.RedDimondNum.Select(l => l.text));
		// The label of card "7" carries a price of 10, which is the charge amount counted once its
		// purchase is reported.
		Assert.Equal(ChineseConfig.BuffSelectVar[7] + "10    " + ChineseConfig.BuffSelectVar[0], r.EventHandle[1].transform.Find("Label").GetComponent<UILabel>().text);
		Click(r.EventHandle[1].gameObject);
		EngineHost.RunUntil(() => GameServerHost.Requests.Any(q => q.Contains("/order/addorder")));
		// One more step after the order request appears lets its answer be handled before the
		// request is checked.
		EngineHost.Step();
		NoErrors();
		Assert.Contains("userid=10001&productid=com.online.xiaohuoban.iap_01&amount=1", GameServerHost.Requests.Single(q => q.Contains("/order/addorder")));

		// Checking the order: the pay server answers unpaid, and nothing is granted.
		r.SendMessage("ChargeSuccess", "O100011");
		EngineHost.RunUntil(() => GameServerHost.Requests.Any(q => q.Contains("/pay/check/o/O100011")));
		EngineHost.Step();
		// An unpaid check leaves the 100 red coins and a charge amount of 0 untouched.
		Assert.Equal(100, PlayerClass.Global_RedCoins);
		Assert.Equal(0, PlayerClass.Global_ChargeAmount);

		// The store's native side reporting the purchase: the charge is counted and the coins downloaded again.
		GameObject.Find("RedcardChargePanel").SendMessage("buyRedcardFinish", "com.online.xiaohuoban.iap_01");
		EngineHost.RunUntil(() => GameServerHost.Requests.Any(q => q.Contains("/user/basic")));
		NoErrors();
		// Reporting iap_01 adds the card's price of 10 to the charge amount, and the tip pop-up
		// appears under the recharge root.
		Assert.Equal(10, PlayerClass.Global_ChargeAmount);
		Assert.Equal(ChineseConfig.Tips[1], r.transform.parent.Find("PopInfo").GetComponent<UISystemPopUp>().Content.text);
	}

	[Fact]
	public void FirstChargeBonusOpensRechargeUntilChargedThenIsClaimed()
	{
		LoggedIn();
		RechargePrefab();
		IconPrefabs("item", "weapon1");
		AwardEffectsPrefab();
		GameObject parent = Child(new GameObject("UI Root"), "Panel");
		parent.transform.parent.localPosition = new Vector3(0, 40, 0);
		new GameObject("UIPanelUser");
		UIRechargeFirstController f = FirstCharge(parent);
		Assert.Equal(new[] { "huodong029", "huodong028" }, f.AwardFrame.Select(s => s.spriteName));
		Click(f.transform.Find("RechargeButton").gameObject);
		// With a charge amount of 0, the bonus button opens the recharge panel instead of
		// claiming, so no award request is posted.
		Assert.Equal(Vector3.zero, Panel(parent).transform.parent.localPosition);
		Assert.DoesNotContain(GameServerHost.Requests, q => q.Contains("/activity/award"));

		PlayerClass.Global_ChargeAmount = 10;
		int bags = PlayerClass.Global_BonusList.Count;
		// A new panel is built after the charge amount is set, so it reads a charge of 10; its
		// button then claims aid=1 with condition=0, marks the bonus as taken and adds one bag.
		f = FirstCharge(parent);
		Click(f.transform.Find("RechargeButton").gameObject);
		EngineHost.RunUntil(() => parent.GetComponentsInChildren<UIAwardItemEffects>().Length == 2);
		NoErrors();
		Assert.Contains("userid=10001&aid=1&condition=0", GameServerHost.Requests.Single(q => q.Contains("/activity/award")));
		Assert.Equal(1, PlayerClass.Global_VIP_First_Charge_Get);
		Assert.Equal(bags + 1, PlayerClass.Global_BonusList.Count);
		// The two award effects show counts of 5 and 1.
		Assert.Equal(new[] { "X5", "X1" }, parent.GetComponentsInChildren<UIAwardItemEffects>().Select(e => e.ItemNum.text));
	}

	[Fact]
	public void RefusedOrderUnpaidReceiptAndRefusedBonusShowMessages()
	{
		LoggedIn();
		RechargePrefab();
		GameObject parent = Child(new GameObject("UI Root"), "Panel");
		((GameObject)Object.Instantiate(Resources.Load("Prefabs/nornetro/MainMap/Recharge"))).transform.parent = parent.transform;
		UIRechargeController r = Panel(parent);
		Click(r.transform.Find("Buy").gameObject);
		EngineHost.RunUntil(() => r.GetComponentInChildren<UISystemPopUp>() != null);
		Assert.Equal("unpaid", r.GetComponentInChildren<UISystemPopUp>().Content.text);

		// Only these two routes answer, each with an error whose message is expected in the
		// pop-up.
		Serve("order/addorder", "{\"error\":1,\"msg\":\"closed\"}", "activity/award", "{\"error\":1,\"msg\":\"taken\"}");
		Click(r.EventHandle[0].gameObject);
		EngineHost.RunUntil(() => r.transform.parent.Find("PopInfo") != null);
		Assert.Equal("closed", r.transform.parent.Find("PopInfo").GetComponent<UISystemPopUp>().Content.text);
		// The order request is sent before the refusal; card "6" is iap_02.
		Assert.Contains(GameServerHost.Requests, q => q.Contains("productid=com.online.xiaohuoban.iap_02"));

		IconPrefabs("item", "weapon1");
		AwardEffectsPrefab();
		PlayerClass.Global_ChargeAmount = 10;
		// A charge of 10 with the bonus not yet taken sends the button to the award request, whose
		// refusal is shown while coins and charge stay unchanged.
		PlayerClass.Global_VIP_First_Charge_Get = 0;
		UIRechargeFirstController f = FirstCharge(parent);
		Click(f.transform.Find("RechargeButton").gameObject);
		EngineHost.RunUntil(() => parent.transform.Find("PopInfo") != null);
		Assert.Equal("taken", parent.transform.Find("PopInfo").GetComponent<UISystemPopUp>().Content.text);
		Assert.Equal(100, PlayerClass.Global_RedCoins);
		Assert.Equal(10, PlayerClass.Global_ChargeAmount);
	}
}
