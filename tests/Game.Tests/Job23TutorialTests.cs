/*
 * Drives the tutorial tip pop-ups, the pointing hand, the bag guide and the per-player tutorial
 * steps that login writes to PlayerPrefs. The constructor logs in, which writes those steps, and
 * makes the root. TutorialPrefab registers a tip pop-up with a given number of tips, starting at
 * index 1, whose Mask button sends ShowTutorialTips. Timing is driven by the engine's clock: steps
 * advance Time.time and the tests wait on given times.
 */
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 23: tutorials and guides: the tip pop-ups (UITutorialController, UITutorialShow), the pointing hand
// (UITutorialAncle), the bag guide (NewGuide_Bag) and the per-player steps kept in PlayerPrefs as "<userid>H<n>".
public class Job23TutorialTests : GameTest
{
	GameObject root;

	public Job23TutorialTests()
	{
		LoggedIn();
		root = new GameObject("UI Root");
	}

	static void TutorialPrefab(string name, int tips)
	{
		Prefab("Prefabs/nornetro/TutorialCenter/" + name, p => {
			UITutorialShow s = p.AddComponent<UITutorialShow>();
			s.Tips = Widget<UISprite>(p, "Tips");
			s.TipsTitle = Widget<UISprite>(p, "TipsTitle");
			s.TipsDetail = Widget<UISprite>(p, "TipsDetail");
			s.TutorialTotalTips = tips;
			s.StartTutorialIndex = 1;
			s.PanelChild = Child(p, "Panel");
			Button(s.PanelChild, "Mask", p, "ShowTutorialTips");
		});
	}

	[Fact]
	public void TipsStepOnAfterASecondAndThePanelSlidesAway()
	{
		// the steps that login marked done: 3 stages in the history
		Assert.Equal(1, PlayerPrefs.GetInt("10001H25"));
		Assert.False(PlayerPrefs.HasKey("10001H26"));

		TutorialPrefab("BagHelp4", 3);
		GameObject pop = UITutorialController.ShowCurrentTutorial("BagHelp4", root);
		UITutorialShow show = pop.GetComponent<UITutorialShow>();
		Assert.Equal("BagHelp4", pop.name);
		// An unknown name opens nothing and returns null.
		Assert.Null(UITutorialController.ShowCurrentTutorial("BagHelp9", root)); // no such tutorial
		GameObject mask = pop.transform.Find("Panel/Mask").gameObject;
		EngineHost.Step();
		// Clicks in the first second are ignored, so no tip sprite is set yet.
		Click(mask); // too early: ignored
		Assert.Null(show.Tips.spriteName);

		// Past one second each click moves on one tip: from start index 1, the first click shows
		// "02" and "02-1", the next "03-2".
		EngineHost.RunUntil(() => Time.time > 1.05f);
		Click(mask);
		Assert.Equal("02", show.Tips.spriteName);
		Assert.Equal("02-1", show.TipsTitle.spriteName);
		Click(mask);
		Assert.Equal("03-2", show.TipsDetail.spriteName);
		// The third click on a 3-tip pop-up moves the panel up to y 1536 and destroys the pop-up.
		Click(mask); // the last tip: the panel slides up and the pop-up leaves
		EngineHost.RunUntil(() => pop == null, 30);
		NoErrors();
		Assert.True(pop == null);
		Assert.Equal(new Vector3(0f, 1536f, 0f), show.PanelChild.transform.localPosition);
	}

	[Fact]
	public void HandPointsThenLoopsADragUntilTurnedBack()
	{
		Prefab("Prefabs/nornetro/TutorialCenter/TutorialAncle", p => {
			UITutorialAncle a = p.AddComponent<UITutorialAncle>();
			a.TypeAncle = new[] { Child(p, "Click"), Child(p, "Drag") };
			a.TypeDes = new[] { Widget<UILabel>(a.TypeAncle[0], "Des"), Widget<UILabel>(a.TypeAncle[1], "Des") };
			a.Hand = Child(p, "Hand");
			a.Hand.SetActive(false);
			a.Ancle = Child(p, "Ancle");
		});
		// GenerateTutorialAncle instantiates the hand prefab under the given parent.
		UITutorialAncle hand = UIGlobalEquipmentController.GenerateTutorialAncle(root.transform).GetComponent<UITutorialAncle>();
		// Type 0 shows the Click group, hides Drag and sets its label.
		hand.ActiveCurrentTypeAncle(0, "tap here");
		Assert.True(hand.TypeAncle[0].activeSelf);
		Assert.False(hand.TypeAncle[1].activeSelf);
		Assert.Equal("tap here", hand.TypeDes[0].text);

		Vector3 from = new Vector3(-100f, 0f, 0f), to = new Vector3(100f, 50f, 0f);
		// The drag shows the hand and hides the click group; the hand reaches to by about 1 s, is
		// back at from by about 2 s and sets off again.
		hand.ShowDragEffection(from, to);
		Assert.True(hand.Hand.activeSelf);
		Assert.False(hand.TypeAncle[0].activeSelf);
		EngineHost.RunUntil(() => Time.time > 1.1f);
		Assert.Equal(to, hand.transform.localPosition);
		EngineHost.RunUntil(() => Time.time > 2.1f);
		Assert.Equal(from, hand.transform.localPosition); // back to the start, to drag again
		EngineHost.RunUntil(() => Time.time > 3.6f);
		Assert.NotEqual(from, hand.transform.localPosition);

		// Switching to a type stops the drag loop: the hand hides and stays where it was.
		hand.ActiveCurrentTypeAncle(1, "drag");
		EngineHost.Step();
		Vector3 stopped = hand.transform.localPosition;
		EngineHost.RunUntil(() => Time.time > 6f);
		NoErrors();
		Assert.Equal(stopped, hand.transform.localPosition);
		Assert.False(hand.Hand.activeSelf);
		Assert.True(hand.TypeAncle[1].activeSelf);
	}

	[Fact]
	public void BagGuideWaitsForTheBonusBoxThenMarksItsStepAndLeadsToClose()
	{
		GameObject bar = Child(root, "Basic");
		bar.SetActive(false);
		BasicUIController basic = bar.AddComponent<BasicUIController>();
		// One label serves all three counters.
		basic.redCardLabel = basic.blueStonLabel = basic.CoinLabel = Widget<UILabel>(bar, "Label");
		Child(bar, "ClosButton").transform.localPosition = new Vector3(400f, 300f, 0f);
		bar.SetActive(true);
		GameObject guide = Child(root, "NewGuide");
		guide.SetActive(false);
		NewGuide_Bag bag = guide.AddComponent<NewGuide_Bag>();
		bag.bonus = Child(guide, "bonus");
		// The guide turns the bonus collider on and off, so it needs one.
		bag.bonus.AddComponent<BoxCollider>();
		UIEventListener.Get(bag.bonus);
		bag.hand = Child(guide, "hand");
		guide.SetActive(true);
		EngineHost.Step();

		guide.SendMessage("BonusOpen"); // the bonus box is not there yet: it looks again every 0.5 s
		EngineHost.RunUntil(() => Time.time > 1f);
		// With no bonus box yet, the guide leaves the bonus collider on.
		Assert.True(bag.bonus.GetComponent<BoxCollider>().enabled);
		Prefab("Prefabs/nornetro/BagCenter/BonusDetailInfo", p => {
			Widget<BoxCollider>(p, "Open").transform.localPosition = new Vector3(50f, -20f, 0f);
			Widget<BoxCollider>(p, "Close");
		});
		// Once the box is there, the guide turns off the bonus collider and the box's Close, keeps
		// Open and puts the hand 125 above Open: (50, -20) becomes (50, 105).
		GameObject box = Object.Instantiate(Resources.Load("Prefabs/nornetro/BagCenter/BonusDetailInfo")) as GameObject;
		box.transform.parent = root.transform;
		EngineHost.RunUntil(() => !bag.bonus.GetComponent<BoxCollider>().enabled, 30);
		Assert.False(box.transform.Find("Close").GetComponent<BoxCollider>().enabled);
		Assert.True(box.transform.Find("Open").GetComponent<BoxCollider>().enabled);
		Assert.True(bag.hand.activeSelf);
		Assert.Equal(new Vector3(50f, 105f, 0f), bag.hand.transform.localPosition);
		// Taking the bonus hides the hand.
		guide.SendMessage("GetBonus");
		Assert.False(bag.hand.activeSelf);

		PlayerPrefs.DeleteKey("10001H18"); // a player at this step (login marked it done for 3 stages)
		guide.SendMessage("EquipmentFinish"); // what the equipment box's use button sends at this step
		// EquipmentFinish marks step 18 done; the bonus click after it leads back to the main map.
		Assert.Equal(1, PlayerPrefs.GetInt("10001H18"));
		EngineHost.Step();
		Click(bag.bonus);
		NoErrors();
		Assert.Equal("Mainmap2D-iphone", EngineHost.RequestedLevel);
	}

	[Fact]
	public void LoginWithTwoStagesMarksTheSmithyStepsByTheWornWeapon()
	{
		// Keeps only the first two stages of the history.
		PlayerClass.Global_StageHistory.RemoveRange(2, PlayerClass.Global_StageHistory.Count - 2);
		PlayerClass.Global_allWeaponList.Clear();
		PlayerClass.Global_allWeaponList.Add(new StructPlayerEquipmentList { equipment_id = "34002", used_status = "1", equipment_level = "1", current_equipment_exp = "0" });
		// Clears every step, so only what SetPlayerTutorialState writes is left.
		PlayerPrefs.DeleteAll();
		PlayerFunctionClass.SetPlayerTutorialState();
		// A worn level 1 weapon with no experience marks step 18 but not 19.
		Assert.Equal(1, PlayerPrefs.GetInt("10001H18"));
		Assert.False(PlayerPrefs.HasKey("10001H19")); // worn, never fed nor upgraded
		// At level 2 the same weapon marks step 24 too.
		PlayerClass.Global_allWeaponList[0] = new StructPlayerEquipmentList { equipment_id = "34002", used_status = "1", equipment_level = "2", current_equipment_exp = "0" };
		PlayerFunctionClass.SetPlayerTutorialState();
		Assert.Equal(1, PlayerPrefs.GetInt("10001H24"));
	}
}
