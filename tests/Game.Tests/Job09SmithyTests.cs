/*
 * Tests the smithy's three stations against GameServerHost: recharge, engulf and evolve. Smithy
 * sets the static entry state that the bag's strengthen button would leave in UIClass, builds the
 * scene inactive with all three station controllers wired, then activates it. SmithyScene and
 * Settle wait for the asynchronous entry work to finish. Each test then checks the confirm pop-ups
 * by action type and content, the posted form, and the updated PlayerClass globals. SharedPrefabs
 * and PackagePanel come from the bag tests through a static import, and LoggedIn must run first.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;
using static Job08BagTests;

// Job 9: the smithy (UISmithyController, its package panel and the charge branch) against the server stand-in.
public class Job09SmithyTests : GameTest
{
	// The scene "Smithy-iphone" entered from the bag's strengthen button for the sword 501 (the statics that
	// equipItemBox leaves), with the charge branch shown.
	static UISmithyRechargeController SmithyScene()
	{
		// Entry type 0 opens the recharge station, whose controller sits on frame 0.
		UISmithyRechargeController r = Smithy(0, 501, 2).MainBranchFrame[0].GetComponent<UISmithyRechargeController>();
		// The wait also stops on an engine error, so a failed entry surfaces in NoErrors instead
		// of waiting forever.
		EngineHost.RunUntil(() => r.CurrentChargedEquip != null || EngineHost.Errors.Count > 0);
		return r;
	}

	// The smithy for the piece sid (31001 at the given level), entered at the station of the given type, the
	// tutorial done: the three station buttons and frames, the package panel and the three station controllers.
	static UISmithyController Smithy(int entryType, int sid, int level)
	{
		SharedPrefabs();
		Prefab("Prefabs/nornetro/Effects/recharge", go => {
			go.AddComponent<UIRechargeEffects>();
			Widget<ParticleSystem>(go, "Effect_MidStar");
		});
		foreach (string fx in new[] { "engul_effect", "evolution_effect" })
			Prefab("Prefabs/nornetro/Effects/" + fx, go => { go.AddComponent<UIEngulfEffects>(); go.AddComponent<ParticleSystem>(); });
		Prefab("Prefabs/nornetro/Settlement/ExplosionProfab");
		Prefab("Prefabs/nornetro/PromptionCenter/PromptionPop", go => {
			UIPromptionPopController p = go.AddComponent<UIPromptionPopController>();
			Widgets(p, go, "EqupInfoPanle", "PromptionTitle", "PromptionConfrim", "SingleProperty", "AddIndex", "AddIndexDes", "AddValue", "DoubleAddProperty", "DesProperty", "Name", "AddLevel", "MaxIndex");
			p.BG = Widget<UISprite>(Child(go, "Icon"), "BG");
			p.StarsController = Stars(go);
		});
		Prefab("Prefabs/nornetro/Enhance/StrengtheingComplete", go => {
			UIStrengtheingComplete c = go.AddComponent<UIStrengtheingComplete>();
			Widgets(c, go, "EquipName", "NextLevel", "Value1", "Value2", "ValueIndex", "PromptionConfrim", "ClothEffects", "AddIndexDes");
			c.EquipBG = Widget<UISprite>(Child(go, "Icon"), "BG");
			c.StarController = Stars(go);
		});
		// The piece handed over from the bag is a loose object outside the scene. Its EquipID is
		// always 31001, its SpecialID is sid, and its level is the one given.
		UISmithyEquip fromBag = new GameObject("equipment_" + sid).AddComponent<UISmithyEquip>();
		fromBag.EquipID = 31001;
		fromBag.EquipLevel = level;
		fromBag.SpecialID = sid;
		// These statics are read when the smithy wakes, so they must be set before activation.
		UIClass.CurrentSmithyEquip = fromBag;
		UIClass.SmithyEntryMiddle = true;
		UIClass.SmithyEntryMiddleType = entryType;
		// The bag's static instance is left null, so the smithy runs with no bag screen present.
		UIBagController.instant = null;
		foreach (string h in new[] { "H10", "H11", "H21", "H22", "H23", "H24" }) PlayerPrefs.SetInt(PlayerClass.Global_UserId + h, 1);

		GameObject root = new GameObject("UI Root");
		GameObject go = Child(Child(root, "Camera"), "Smithy");
		// As with the bag, the smithy object stays inactive until every station field is wired.
		go.SetActive(false);
		UISmithyController s = go.AddComponent<UISmithyController>();
		s.MainBranch = Enumerable.Range(0, 3).Select(i => Widget<UISprite>(go, "Branch" + i)).ToArray();
		s.MainBranchLabel = Enumerable.Range(0, 3).Select(i => Widget<UISprite>(go, "BranchLabel" + i)).ToArray();
		s.MainBranchFrame = new[] { "Recharge", "Engulf", "Evolution" }.Select(n => Child(go, n)).ToArray();
		s.EventHandle = new[] { "RechargeButton", "TunshiButton", "IncreaseButton" }.Select(n => Widget<UIEventListener>(go, n)).ToArray();
		s.RedDimondNum = Widget<UILabel>(go, "Red");
		s.BlueDimondNum = Widget<UILabel>(go, "Blue");
		s.CoinsValue = Widget<UILabel>(go, "Coins");
		s.DragPanel = Child(go, "DragPanel").transform;
		s.Loading = Child(go, "Loading");
		s.Shield = Enumerable.Range(0, 5).Select(i => Child(go, "Shield" + i)).ToArray();
		s.CloseButton = Button(go, "Close", go, "CloseAction");
		// The smithy builds its package panel with the smithy flag set, unlike the bag.
		PackagePanel(Child(go, "PackagePanel"), true);

		GameObject frame = s.MainBranchFrame[0];
		UISmithyRechargeController r = frame.AddComponent<UISmithyRechargeController>();
		r.ChargedCurrentValue = Enumerable.Range(0, 3).Select(i => Widget<UILabel>(frame, "Pool" + i)).ToArray();
		r.ChargedCurrentValueSlider = Enumerable.Range(0, 3).Select(i => Widget<UISprite>(frame, "PoolBar" + i)).ToArray();
		r.ChargedCurrentSliderTag = Enumerable.Range(0, 3).Select(i => Widget<UISprite>(frame, "PoolTag" + i)).ToArray();
		r.ChargeCurrentTagTab = Enumerable.Range(0, 3).Select(i => Widget<UILabel>(frame, "PoolTab" + i)).ToArray();
		r.CharegeDeritTrans = Enumerable.Range(0, 3).Select(i => Child(frame, "From" + i).transform).ToArray();
		r.CurrentChargedEquipTransp = Door(Child(frame, "Altar"), "Door");
		r.CurrentEquipExpSprite = Widget<UISprite>(frame, "Exp");
		r.CurrentUsedExpSprite = Widget<UISprite>(frame, "UsedExp");
		r.CurrentEquipExpValue = Widget<UILabel>(frame, "ExpValue");
		r.ChargedButton = Widget<UISprite>(frame, "ChargeButton");
		// The charge button's own object is the click target. UIButtonMessage sends
		// RechargedEventAction to the frame's controller.
		r.ChargeEventAction = r.ChargedButton.gameObject;
		UIButtonMessage charge = r.ChargeEventAction.AddComponent<UIButtonMessage>();
		charge.target = frame;
		charge.functionName = "RechargedEventAction";
		r.MoFaZhen = MoFaZhen<UIMySpecialRotation>(frame);

		// The engulf and evolve controllers stay active (they keep their instances); their frames start hidden.
		frame = s.MainBranchFrame[1];
		// The engulf controller lives on its own child, EngulfStation, while its widgets sit under
		// frame 1, so hiding the frame leaves the controller running.
		UISmithyEngulfController e = Widget<UISmithyEngulfController>(go, "EngulfStation");
		Widgets(e, frame, "CostCoinsValue", "CurrentEngulfEquipTrans", "CurrentEquipExpValue", "CurrentEquipExpSprite", "CurrentEquipExpIncreaseSprite");
		e.EngulfMaterialDoor = Enumerable.Range(0, 6).Select(i => Door(frame, "Material" + i)).ToArray();
		e.EngulfEquipDoor = Door(frame, "EquipDoor");
		// The tests rely on this order: index 0 is the best-pick button and index 1 is the engulf
		// button.
		e.EngulfEventButton = new[] { Button(frame, "BestButton", e.gameObject, "BestSelectEventAction"), Button(frame, "EngulfButton", e.gameObject, "EngulfEventAction") };
		e.MoFaZhen = MoFaZhen<UIMyRotation>(frame);

		frame = s.MainBranchFrame[2];
		UISmithyEvolutionController v = Widget<UISmithyEvolutionController>(go, "EvolutionStation");
		Widgets(v, frame, "InitialAtkValue", "InitialValueIndex", "InitialValueIcon", "InitalLevel", "TargetEquipTrans", "TargetAtkValue", "TargetValueIndex", "TargetValueIcon", "NeedCoinsValue", "NextTargetLevel");
		v.InitialEquipTrans = Door(frame, "Initial").transform;
		// The evolve controller looks up the SigleInfo and BGFrame children by name under its
		// equipment slots.
		Child(v.InitialEquipTrans.gameObject, "SigleInfo");
		Child(v.TargetEquipTrans.gameObject, "SigleInfo");
		Child(v.TargetEquipTrans.gameObject, "BGFrame");
		v.NeedEquipmentTransSets = Enumerable.Range(0, 3).Select(i => {
			GameObject n = Child(frame, "Need" + i);
			// Each need slot's Icon, Fill, MaxLevel and num children start hidden.
			// EvolvingWithoutASpareCopyIsRefused expects the screen to show Fill when there is no
			// spare copy.
			foreach (string c in new[] { "Icon", "Fill", "MaxLevel", "num" }) Child(n, c).SetActive(false);
			Child(n, "IconBG");
			Widget<UISprite>(n.transform.FindChild("Icon").gameObject, "IconBG");
			Widget<UILabel>(n.transform.FindChild("MaxLevel").gameObject, "Level");
			n.transform.FindChild("num").gameObject.AddComponent<UILabel>();
			return n.transform;
		}).ToArray();
		v.EngulfEventButton = Button(frame, "EvolveButton", v.gameObject, "EvolutionAction");
		// Frames 1 and 2 are hidden before activation, so only the station chosen by the entry
		// type is shown.
		s.MainBranchFrame[1].SetActive(false);
		s.MainBranchFrame[2].SetActive(false);
		go.SetActive(true);
		return s;
	}

	/// <summary>
	/// A smithy door carries its sprite on itself, plus a LeaderBG sprite and a PutIndex child.
	/// </summary>
	static UISmithyDoor Door(GameObject parent, string name)
	{
		UISmithyDoor d = Widget<UISmithyDoor>(parent, name);
		d.Door = d.gameObject.AddComponent<UISprite>();
		d.LeaderBG = Widget<UISprite>(d.gameObject, "LeaderBG");
		d.PutIndex = Child(d.gameObject, "PutIndex");
		return d;
	}

	/// <summary>
	/// Recharge passes UIMySpecialRotation and engulf passes UIMyRotation; both get a sprite and a
	/// TweenAlpha on the same object.
	/// </summary>
	static T MoFaZhen<T>(GameObject frame) where T : Component
	{
		T m = Widget<T>(frame, "MoFaZhen");
		m.gameObject.AddComponent<UISprite>();
		m.gameObject.AddComponent<TweenAlpha>();
		return m;
	}

	/// <summary>
	/// Both pop-ups get a star controller with five children, Star0 to Star4.
	/// </summary>
	static UIStarController Stars(GameObject parent)
	{
		UIStarController s = Widget<UIStarController>(parent, "Stars");
		s.StarList = Enumerable.Range(0, 5).Select(i => Child(s.gameObject, "Star" + i)).ToArray();
		return s;
	}

	[Fact]
	public void ChargeTheSwordFromTheWeaponPool()
	{
		LoggedIn();
		// A weapon pool of 50 is what the first pool label shows.
		PlayerClass.Global_Weapon_Debris = 50;
		UISmithyRechargeController r = SmithyScene();
		NoErrors();
		Assert.Equal(501, r.CurrentChargedEquip.SpecialID);
		Assert.Equal("50", r.ChargedCurrentValue[0].text);
		Assert.Equal("50/50", r.CurrentEquipExpValue.text);
		Click(r.ChargeEventAction);
		UISystemPopUp pop = LastPopUp(UISmithyController.UISmithyControllerInstant.gameObject);
		// Action type 30 marks the charge confirmation; clicking its first button sends the
		// request.
		Assert.Equal(30, pop.ActionType);
		Click(pop.ActionButton[0]);
		EngineHost.RunUntil(() => r.ChargedCurrentValue[0].text == "40" || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("POST /Intensify/charged userid=10001&id=501", LastPost());
		// The piece held 30 exp before the charge (see the refusal test), and the pool fell from
		// 50 to 40. One charge therefore moved 10 points: 30 + 10 = 40.
		Assert.Equal("40", PlayerClass.Global_EquipmentList.First(e => e.id == "501").current_equipment_exp);
		Assert.Equal(ChineseConfig.SmithyVar[20], LastPopUp(UISmithyController.UISmithyControllerInstant.gameObject).Content.text);
	}

	// Past the one-second Invoke that the recharge panel's Start, on the next frame, schedules.
	static void Settle()
	{
		// The 1.5 seconds of game time clear the one-second Invoke with margin, and the wait ends
		// early on an engine error.
		float end = Time.time + 1.5f;
		EngineHost.RunUntil(() => Time.time >= end || EngineHost.Errors.Count > 0);
	}

	static StructPlayerEquipmentList Piece(string sid)
	{
		// First throws if the piece is no longer in the equipment list, so look up only pieces the
		// test expects to exist.
		return PlayerClass.Global_EquipmentList.First(e => e.id == sid);
	}

	[Fact]
	public void EngulfTheSwordToFullThenEvolveIt()
	{
		LoggedIn();
		// Entry type 1 opens the engulf station for sword 501 at level 2.
		UISmithyController s = Smithy(1, 501, 2);
		UISmithyEngulfController e = s.GetComponentInChildren<UISmithyEngulfController>();
		Settle(); // the entry and the list refreshes it starts are done
		NoErrors();
		Assert.Equal("30/50", e.CurrentEquipExpValue.text);
		Click(e.EngulfEventButton[0]); // best pick: one sword stone (100 pt) covers the 20 missing
		EngineHost.RunUntil(() => e.SelectedEngulfItem.Count > 0 || EngineHost.Errors.Count > 0);
		Assert.Equal("50/50", e.CurrentEquipExpValue.text);
		Assert.Equal("190", e.CostCoinsValue.text); // 200 a piece, less 5% for VIP 1
		int gold = PlayerClass.Global_Gold;
		PlayerClass.Global_Gold = 189; // one short of the price shown: no confirm
		Click(e.EngulfEventButton[1]);
		Assert.Equal(ChineseConfig.SmithyVar[15], LastPopUp(UISmithyController.UISmithyControllerInstant.gameObject).Content.text);
		// Action type 0 means the pop-up only informs; no confirm step follows.
		Assert.Equal(0, LastPopUp(UISmithyController.UISmithyControllerInstant.gameObject).ActionType);
		PlayerClass.Global_Gold = gold;
		Click(e.EngulfEventButton[1]);
		UISystemPopUp pop = LastPopUp(UISmithyController.UISmithyControllerInstant.gameObject);
		// Action type 31 marks the engulf confirmation.
		Assert.Equal(31, pop.ActionType);
		Click(pop.ActionButton[0]);
		// The station clears CurrentEngulfEquip once the engulf answer is handled.
		EngineHost.RunUntil(() => e.CurrentEngulfEquip == null || EngineHost.Errors.Count > 0);
		NoErrors();
		// method=1 with an empty mat list means only items were consumed: one 21001.
		Assert.Equal("POST /Intensify/engulf userid=10001&method=1&id=501&mat=&item=21001|1", LastPost());
		Assert.Equal("50", Piece("501").current_equipment_exp);
		// One 21001 used leaves 4, so login had given 5.
		Assert.Equal("4", PlayerClass.Global_ItemList.Cast<StructPlayerItemList>().First(i => i.item_id == "21001").item_amount);
		Assert.Equal("+15", s.GetComponentInChildren<UIPromptionPopController>().AddValue.text);
		// The coin label is 2000 less the 190 shown as the cost: 1810.
		Assert.Equal("1810", s.CoinsValue.text);

		Click(s.CloseButton);
		EngineHost.Step(); // the scene ends
		Assert.Equal("Mainmap2D-iphone", EngineHost.RequestedLevel);
		// The smithy is rebuilt from scratch, with entry type 2 opening the evolve station for the
		// same sword, now at full exp.
		s = Smithy(2, 501, 2); // the bag's strengthen button opens the evolve station for a full piece
		UISmithyEvolutionController v = s.GetComponentInChildren<UISmithyEvolutionController>();
		Settle();
		NoErrors();
		// NGUI colour markup wraps the owned count: one spare copy against one needed.
		Assert.Equal("[00ff00]1[-]/1", v.NeedEquipmentTransSets[0].FindChild("num").GetComponent<UILabel>().text);
		Assert.Equal("190", v.NeedCoinsValue.text);
		// The next level is shown as +3, one above the sword's level 2.
		Assert.Equal("+3", v.NextTargetLevel.text);
		Click(v.EngulfEventButton);
		pop = LastPopUp(UISmithyController.UISmithyControllerInstant.gameObject);
		Assert.Equal(ChineseConfig.SmithyVar[22], pop.Content.text); // the spare sword 505 is itself levelled
		Click(pop.ActionButton[0]);
		EngineHost.RunUntil(() => v.CurrentEvolutionEquip == null || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("POST /Intensify/evolution userid=10001&id=501", LastPost());
		Assert.Equal("3", Piece("501").equipment_level);
		// Evolving consumed the spare sword 505.
		Assert.DoesNotContain(PlayerClass.Global_EquipmentList, p => p.id == "505");
		UIStrengtheingComplete done = s.GetComponentInChildren<UIStrengtheingComplete>();
		Assert.Equal("+3", done.NextLevel.text);
		Assert.Equal("15", done.Value1.text);
		Assert.Equal("20", done.Value2.text);
	}

	[Fact]
	public void BestPickWithoutStonesTakesTheSpareSwordAtItsLevel()
	{
		LoggedIn();
		PlayerClass.Global_SwordEnhanceTreasure.Clear(); // no sword stones left
		UISmithyController s = Smithy(1, 501, 2);
		UISmithyEngulfController e = s.GetComponentInChildren<UISmithyEngulfController>();
		Settle();
		Click(e.EngulfEventButton[0]);
		EngineHost.RunUntil(() => e.SelectedEngulfMaterial.Count > 0 || EngineHost.Errors.Count > 0);
		NoErrors();
		// Single throws unless exactly one equipment material was picked.
		Assert.Equal(505, e.SelectedEngulfMaterial.Single().SpecialID);
		Assert.Equal("40/50", e.CurrentEquipExpValue.text); // the +1 sword is worth 10
		Click(e.EngulfEventButton[1]);
		Assert.Equal(ChineseConfig.SmithyVar[21], LastPopUp(UISmithyController.UISmithyControllerInstant.gameObject).Content.text); // a levelled piece would be used up
	}

	[Fact]
	public void EvolvingWithoutASpareCopyIsRefused()
	{
		LoggedIn();
		UISmithyController s = Smithy(2, 505, 1); // the only other long sword, 501, is worn
		UISmithyEvolutionController v = s.GetComponentInChildren<UISmithyEvolutionController>();
		Settle();
		NoErrors();
		Transform need = v.NeedEquipmentTransSets[0];
		// With no spare copy the owned count reads 0 against 1 needed, and the Fill mark is shown.
		Assert.Equal("[00ff00]0[-]/1", need.FindChild("num").GetComponent<UILabel>().text);
		Assert.True(need.FindChild("Fill").gameObject.activeSelf);
		Click(v.EngulfEventButton);
		Assert.Equal(ChineseConfig.SmithyVar[17], LastPopUp(UISmithyController.UISmithyControllerInstant.gameObject).Content.text);
		Assert.Equal(0, LastPopUp(UISmithyController.UISmithyControllerInstant.gameObject).ActionType);
		// The refusal is decided on the client; nothing at all is sent.
		Assert.Empty(GameServerHost.Requests);
	}

	[Fact]
	public void ServerRefusalIsShownAndNothingChanges()
	{
		LoggedIn();
		PlayerClass.Global_Weapon_Debris = 50;
		UISmithyRechargeController r = SmithyScene();
		Serve("Intensify/charged", "{\"error\":1,\"msg\":\"no\"}");
		Click(r.ChargeEventAction);
		UISystemPopUp pop = LastPopUp(UISmithyController.UISmithyControllerInstant.gameObject);
		Click(pop.ActionButton[0]);
		// A refusal turns the same confirm pop-up into a plain message, so its action type
		// returning to 0 marks the answer as handled.
		EngineHost.RunUntil(() => pop.ActionType == 0);
		NoErrors();
		Assert.Equal("no", pop.Content.text);
		// Both the pool label and the piece's exp keep their values from before the attempt.
		Assert.Equal("50", r.ChargedCurrentValue[0].text);
		Assert.Equal("30", PlayerClass.Global_EquipmentList.First(e => e.id == "501").current_equipment_exp);
	}

	[Fact]
	public void EmptyPoolAsksNoConfirmation()
	{
		LoggedIn();
		// With the pool at 0, a click gives the SmithyVar[11] message straight away instead of a
		// confirm.
		PlayerClass.Global_Weapon_Debris = 0;
		UISmithyRechargeController r = SmithyScene();
		Click(r.ChargeEventAction);
		Assert.Equal(ChineseConfig.SmithyVar[11], LastPopUp(UISmithyController.UISmithyControllerInstant.gameObject).Content.text);
		Assert.Equal(0, LastPopUp(UISmithyController.UISmithyControllerInstant.gameObject).ActionType);
	}
}
