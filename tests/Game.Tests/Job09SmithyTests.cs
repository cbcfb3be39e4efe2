using System.Linq;
using UnityEngine;
using Xunit;
using static Job08BagTests;

// Job 9: the smithy (UISmithyController, its package panel and the charge branch) against the server stand-in.
public class Job09SmithyTests : GameTest
{
	// The scene "Smithy-iphone" entered from the bag's strengthen button for the sword 501 (the statics that
	// equipItemBox leaves), with the charge branch shown and the engulf and evolve branches hidden.
	static UISmithyRechargeController SmithyScene()
	{
		SharedPrefabs();
		P("Prefabs/nornetro/Effects/recharge", go => {
			go.AddComponent<UIRechargeEffects>();
			C<ParticleSystem>(go, "Effect_MidStar");
		});
		UISmithyEquip fromBag = new GameObject("equipment_501").AddComponent<UISmithyEquip>();
		fromBag.EquipID = 31001;
		fromBag.EquipLevel = 2;
		fromBag.SpecialID = 501;
		UIClass.CurrentSmithyEquip = fromBag;
		UIClass.SmithyEntryMiddle = true;
		UIClass.SmithyEntryMiddleType = 0;

		GameObject root = new GameObject("UI Root");
		GameObject go = InitDataScene.Child(InitDataScene.Child(root, "Camera"), "Smithy");
		go.SetActive(false);
		UISmithyController s = go.AddComponent<UISmithyController>();
		s.MainBranch = Enumerable.Range(0, 3).Select(i => C<UISprite>(go, "Branch" + i)).ToArray();
		s.MainBranchLabel = Enumerable.Range(0, 3).Select(i => C<UISprite>(go, "BranchLabel" + i)).ToArray();
		s.MainBranchFrame = new[] { "Recharge", "Engulf", "Evolution" }.Select(n => InitDataScene.Child(go, n)).ToArray();
		s.EventHandle = new[] { "RechargeButton", "TunshiButton", "IncreaseButton" }.Select(n => C<UIEventListener>(go, n)).ToArray();
		s.RedDimondNum = C<UILabel>(go, "Red");
		s.BlueDimondNum = C<UILabel>(go, "Blue");
		s.CoinsValue = C<UILabel>(go, "Coins");
		s.DragPanel = InitDataScene.Child(go, "DragPanel").transform;
		s.Loading = InitDataScene.Child(go, "Loading");
		s.Shield = Enumerable.Range(0, 5).Select(i => InitDataScene.Child(go, "Shield" + i)).ToArray();
		s.CloseButton = InitDataScene.Child(go, "Close");
		PackagePanel(InitDataScene.Child(go, "PackagePanel"), true);

		GameObject frame = s.MainBranchFrame[0];
		UISmithyRechargeController r = frame.AddComponent<UISmithyRechargeController>();
		r.ChargedCurrentValue = Enumerable.Range(0, 3).Select(i => C<UILabel>(frame, "Pool" + i)).ToArray();
		r.ChargedCurrentValueSlider = Enumerable.Range(0, 3).Select(i => C<UISprite>(frame, "PoolBar" + i)).ToArray();
		r.ChargedCurrentSliderTag = Enumerable.Range(0, 3).Select(i => C<UISprite>(frame, "PoolTag" + i)).ToArray();
		r.ChargeCurrentTagTab = Enumerable.Range(0, 3).Select(i => C<UILabel>(frame, "PoolTab" + i)).ToArray();
		r.CharegeDeritTrans = Enumerable.Range(0, 3).Select(i => InitDataScene.Child(frame, "From" + i).transform).ToArray();
		r.CurrentChargedEquipTransp = C<UISmithyDoor>(InitDataScene.Child(frame, "Altar"), "Door");
		r.CurrentChargedEquipTransp.LeaderBG = C<UISprite>(r.CurrentChargedEquipTransp.gameObject, "LeaderBG");
		r.CurrentChargedEquipTransp.PutIndex = InitDataScene.Child(r.CurrentChargedEquipTransp.gameObject, "PutIndex");
		r.CurrentEquipExpSprite = C<UISprite>(frame, "Exp");
		r.CurrentUsedExpSprite = C<UISprite>(frame, "UsedExp");
		r.CurrentEquipExpValue = C<UILabel>(frame, "ExpValue");
		r.ChargedButton = C<UISprite>(frame, "ChargeButton");
		r.ChargeEventAction = r.ChargedButton.gameObject;
		UIButtonMessage charge = r.ChargeEventAction.AddComponent<UIButtonMessage>();
		charge.target = frame;
		charge.functionName = "RechargedEventAction";
		r.MoFaZhen = C<UIMySpecialRotation>(frame, "MoFaZhen");
		r.MoFaZhen.gameObject.AddComponent<UISprite>();
		r.MoFaZhen.gameObject.AddComponent<TweenAlpha>();
		s.MainBranchFrame[1].SetActive(false);
		s.MainBranchFrame[2].SetActive(false);
		go.SetActive(true);
		EngineHost.RunUntil(() => r.CurrentChargedEquip != null || EngineHost.Errors.Count > 0);
		return r;
	}

	[Fact]
	public void ChargeTheSwordFromTheWeaponPool()
	{
		LoggedIn();
		PlayerClass.Global_Weapon_Debris = 50;
		UISmithyRechargeController r = SmithyScene();
		NoErrors();
		Assert.Equal(501, r.CurrentChargedEquip.SpecialID);
		Assert.Equal("50", r.ChargedCurrentValue[0].text);
		Assert.Equal("50/50", r.CurrentEquipExpValue.text);
		Click(r.ChargeEventAction);
		UISystemPopUp pop = LastPop();
		Assert.Equal(30, pop.ActionType);
		Click(pop.ActionButton[0]);
		EngineHost.RunUntil(() => r.ChargedCurrentValue[0].text == "40" || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("POST /Intensify/charged userid=10001&id=501", LastPost());
		Assert.Equal("40", PlayerClass.Global_EquipmentList.First(e => e.id == "501").current_equipment_exp);
		Assert.Equal(ChineseConfig.SmithyVar[20], LastPop().Content.text);
	}

	static UISystemPopUp LastPop()
	{
		return UISmithyController.UISmithyControllerInstant.GetComponentsInChildren<UISystemPopUp>().Last();
	}

	[Fact]
	public void ServerRefusalIsShownAndNothingChanges()
	{
		LoggedIn();
		PlayerClass.Global_Weapon_Debris = 50;
		UISmithyRechargeController r = SmithyScene();
		Serve("Intensify/charged", "{\"error\":1,\"msg\":\"no\"}");
		Click(r.ChargeEventAction);
		UISystemPopUp pop = LastPop();
		Click(pop.ActionButton[0]);
		EngineHost.RunUntil(() => pop.ActionType == 0);
		NoErrors();
		Assert.Equal("no", pop.Content.text);
		Assert.Equal("50", r.ChargedCurrentValue[0].text);
		Assert.Equal("30", PlayerClass.Global_EquipmentList.First(e => e.id == "501").current_equipment_exp);
	}

	[Fact]
	public void EmptyPoolAsksNoConfirmation()
	{
		LoggedIn();
		PlayerClass.Global_Weapon_Debris = 0;
		UISmithyRechargeController r = SmithyScene();
		Click(r.ChargeEventAction);
		Assert.Equal(ChineseConfig.SmithyVar[11], LastPop().Content.text);
		Assert.Equal(0, LastPop().ActionType);
	}
}
