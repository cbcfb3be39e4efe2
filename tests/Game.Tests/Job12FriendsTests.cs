/*
 * Drives the friends panel controller and the add-friend popup inside the engine host against the
 * fake game server. OpenPanel registers the two card prefabs and icon prefabs, builds the panel,
 * its tabs, paging, search box and detail view by hand, activates it and waits until loading ends
 * with either recommended cards or a refusal popup. The tests then click cards and their action
 * buttons and wait on PlayerClass.Global_FriendList, Global_Recommend or the popup count, checking
 * the last request recorded by GameServerHost. Every test calls LoggedIn first, and
 * ServerRefusalsShowTheirMessage registers error replies with Serve before the panel opens.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 12: the friends panel lists friends and recommended players, shows a friend's detail, deletes a friend,
// adds a recommended player and searches by nickname; the add-friend popup posts the chosen teammate's name.
public class Job12FriendsTests : GameTest
{
	/// <summary>
	/// Set by OpenPanel; the tests read its card grids, labels and buttons.
	/// </summary>
	UIHaoyoupanelController panel;
	/// <summary>
	/// Root of the built UI, searched for popups and for the search button by path.
	/// </summary>
	GameObject root;

	// A friend card of the prefab: labels, icon, and an action panel whose buttons message the card.
	static void Card(string name, string action)
	{
		// The action name doubles as the second button's name and the message it sends to the
		// card, so one helper builds both the delete card and the add card.
		Prefab("Prefabs/yululu/HaoYouCenter/" + name, card => {
			UIEventListener.Get(card);
			UIFriendDetail d = card.AddComponent<UIFriendDetail>();
			d.lblLV = Widget<UILabel>(card, "LV");
			d.lblName = Widget<UILabel>(card, "Name");
			d.lblHP = Widget<UILabel>(card, "HP");
			d.lblATK = Widget<UILabel>(card, "ATK");
			d.EffectsValue = Widget<UILabel>(card, "Effects");
			d.Iconname = Widget<UISprite>(card, "Icon");
			d.SelectedFrame = Child(card, "SelectedFrame");
			d.SelectedFrame.SetActive(false);
			d.ActionPanel = Child(card, "ActionPanel");
			Button(d.ActionPanel, "Check", card, "CheckFriendDetail");
			Button(d.ActionPanel, action, card, action);
			// Hidden at first; clicking a card shows its action panel.
			d.ActionPanel.SetActive(false);
		});
	}

	void OpenPanel()
	{
		InitDataScene.Prefabs();
		SystemPopUp();
		Card("haoyou", "DeleteFriend");
		Card("Wangyou", "AddFriend");
		// Icons for the equipment and skill sprites of the detail view.
		IconPrefabs("weapon1", "weapon2", "weapon3", "weapon4", "ring", "cloth", "item");

		root = new GameObject("UI Root");
		GameObject go = Child(Child(root, "Anchor"), "HaoyouCenter");
		go.SetActive(false);
		go.AddComponent<UIPanel>();
		panel = go.AddComponent<UIHaoyoupanelController>();
		GameObject clip = Child(go, "Clip");
		panel.FriendPanel = Child(clip, "FriendPanel");
		panel.WangyouPanel = Child(clip, "WangyouPanel");
		// The tab buttons also carry the sprites the controller keeps as its tab indices.
		panel.FriendIndex = Button(go, "FriendTab", go, "FriendShow").AddComponent<UISprite>();
		panel.WangIndex = Button(go, "WangTab", go, "WangyouShow").AddComponent<UISprite>();
		panel.LeftIndex = Button(go, "Left", go, "LeftButtonClick");
		panel.RightIndex = Button(go, "Right", go, "RightButtonClick");
		panel.ResetButton = Button(go, "Reset", go, "ResetWangClick");
		// Kept in no field; the tests reach it by the path Anchor/HaoyouCenter/Search.
		Button(go, "Search", go, "SearchRelativeFriend");
		panel.SearchFriendInput = Widget<UILabel>(go, "SearchInput");
		panel.CurrentPageInfo = Widget<UILabel>(go, "Page");
		panel.Loading = Child(go, "Loading");
		GameObject detail = Child(go, "Detail");
		detail.SetActive(false);
		panel.DetailController = detail.AddComponent<UIDetailPanelController>();
		panel.DetailController.BG = Child(detail, "BG");
		panel.DetailController.BG.AddComponent<UISprite>();
		panel.DetailController.DetailPanel = Child(detail, "DetailPanel");
		panel.DetailController.EventHandle = UIEventListener.Get(panel.DetailController.BG);
		panel.Lv = Widget<UILabel>(detail, "Lv");
		panel.Careen = Widget<UILabel>(detail, "Careen");
		panel.PropertyIcon = Widget<UISprite>(detail, "Property");
		panel.Exp = Widget<UILabel>(detail, "Exp");
		panel.Life = Widget<UILabel>(detail, "Life");
		panel.Atk = Widget<UILabel>(detail, "Atk");
		panel.Skill = Widget<UISprite>(detail, "Skill");
		// Three equipment slots, each with a background sprite and a Max/Level label.
		panel.WeaponBG = new UISprite[3];
		panel.WeaponMaxLevel = new UILabel[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject slot = Child(detail, "Slot" + i);
			panel.WeaponBG[i] = Widget<UISprite>(slot, "BG");
			panel.WeaponMaxLevel[i] = Widget<UILabel>(Child(slot, "Max"), "Level");
		}
		go.SetActive(true);
		// Ends once loading hides and either recommended cards exist or a popup shows a refusal,
		// so both success and refusal tests can share this setup.
		EngineHost.RunUntil(() => !panel.Loading.activeSelf && (Cards(panel.WangyouPanel).Length > 0 || root.GetComponentsInChildren<UISystemPopUp>().Length > 0) || EngineHost.Errors.Count > 0);
		// This condition is met only by an error, so it is a bounded extra run that lets late
		// errors surface before NoErrors.
		EngineHost.RunUntil(() => EngineHost.Errors.Count > 0, 10);
		NoErrors();
	}

	UIFriendDetail[] Cards(GameObject grid) { return grid.GetComponentsInChildren<UIFriendDetail>(); }

	/// <summary>
	/// The newest request the fake server recorded.
	/// </summary>
	static string Last() { return GameServerHost.Requests.ToArray().Last(); }

	/// <summary>
	/// Advances the engine by 0.6 seconds of game time before an action button is pressed.
	/// </summary>
	void Wait() { float end = Time.time + 0.6f; EngineHost.RunUntil(() => Time.time >= end); }

	[Fact]
	public void ShowsDeletesAddsAndSearches()
	{
		LoggedIn();
		// Emptied so only the recommendations fed by the server appear.
		PlayerClass.Global_Recommend.Clear();
		OpenPanel();
		UIFriendDetail[] friends = Cards(panel.FriendPanel);
		Assert.Equal(2, friends.Length);
		Assert.Equal("\u597d\u53cb\u7532", friends[0].lblName.text);
		// Attack and HP are each a sum of two parts, 180 + 10 and 900 + 15; the detail view's life
		// label shows the same 915.
		Assert.Equal(180 + 10, friends[0].AtkValue);
		Assert.Equal(900 + 15, friends[0].HPValue);
		Assert.Equal("1/1", panel.CurrentPageInfo.text);
		Assert.Equal(2, Cards(panel.WangyouPanel).Length);

		Click(friends[0].gameObject);
		Assert.True(friends[0].ActionPanel.activeSelf);
		Click(friends[0].ActionPanel.transform.FindChild("Check").gameObject);
		Assert.True(panel.DetailController.gameObject.activeSelf);
		Assert.Equal(ChineseConfig.ChineseString_RoleName[1], panel.Careen.text);
		Assert.Equal("915", panel.Life.text);
		Assert.Equal("+1", panel.WeaponMaxLevel[1].text);

		Wait();
		Click(friends[0].ActionPanel.transform.FindChild("DeleteFriend").gameObject);
		// Deleting asks for confirmation in a single popup whose first action button confirms.
		GameObject confirm = root.GetComponentsInChildren<UISystemPopUp>().Single().ActionButton[0];
		Click(confirm);
		// The list falls from two friends to one, and one more Step lets the grid rebuild before
		// counting cards.
		EngineHost.RunUntil(() => PlayerClass.Global_FriendList.Count == 1 || EngineHost.Errors.Count > 0);
		EngineHost.Step();
		NoErrors();
		Assert.Contains("fid=10002", Last());
		Assert.Equal("10003", PlayerClass.Global_FriendList[0].user_id);
		Assert.Single(Cards(panel.FriendPanel));

		Click(panel.WangIndex.gameObject);
		UIFriendDetail second = Cards(panel.WangyouPanel)[1];
		Click(second.gameObject);
		Wait();
		Click(second.ActionPanel.transform.FindChild("AddFriend").gameObject);
		// Adding the second recommended player removes it from Global_Recommend, leaving one
		// entry.
		EngineHost.RunUntil(() => PlayerClass.Global_Recommend.Count == 1 || EngineHost.Errors.Count > 0);
		EngineHost.Step();
		NoErrors();
		Assert.Contains("/user/friends/act/add", Last());
		// The nickname is URL-encoded in the request, so it is unescaped before matching.
		Assert.Contains("nickname=\u597d\u53cb\u4e01", System.Uri.UnescapeDataString(Last()));
		Assert.Equal("10004", Cards(panel.WangyouPanel).Single().UserID);

		panel.SearchFriendInput.text = "\u597d\u53cb\u620a";
		Click(root.transform.FindChild("Anchor/HaoyouCenter/Search").gameObject);
		// The search result replaces the recommended cards with the single match.
		EngineHost.RunUntil(() => Cards(panel.WangyouPanel).Any(c => c.UserID == "10006") || EngineHost.Errors.Count > 0);
		EngineHost.Step();
		NoErrors();
		Assert.Equal("10006", Cards(panel.WangyouPanel).Single().UserID);
		Assert.Equal("1/1", panel.CurrentPageInfo.text);
	}

	[Fact]
	public void ServerRefusalsShowTheirMessage()
	{
		LoggedIn();
		PlayerClass.Global_Recommend.Clear();
		// Both the recommend list and the search are answered with errors carrying a message.
		Serve("user/teamfriend/act/recommendlist", "{\"error\":1,\"msg\":\"busy\"}",
			"user/friends/act/search", "{\"error\":1,\"msg\":\"no such player\"}");
		OpenPanel();
		Assert.Equal("busy", root.GetComponentsInChildren<UISystemPopUp>().Single().Content.text);
		Assert.Empty(Cards(panel.WangyouPanel));
		panel.SearchFriendInput.text = "nobody";
		Click(root.transform.FindChild("Anchor/HaoyouCenter/Search").gameObject);
		EngineHost.RunUntil(() => root.GetComponentsInChildren<UISystemPopUp>().Length == 2 || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("no such player", root.GetComponentsInChildren<UISystemPopUp>()[1].Content.text);
		Assert.Empty(Cards(panel.WangyouPanel));

		// A refused refresh leaves the refresh usable.
		for (int i = 2; i <= 3; i++)
		{
			Click(panel.ResetButton);
			EngineHost.RunUntil(() => root.GetComponentsInChildren<UISystemPopUp>().Length == i + 1 || EngineHost.Errors.Count > 0, 2000);
			NoErrors();
			Assert.Equal(i, GameServerHost.Requests.Count(q => q.Contains("/recommendlist")));
		}
	}

	[Fact]
	public void RequestPopupPostsTheSelectedTeammate()
	{
		LoggedIn();
		// The popup reads the selected teammate when it activates, so the teammate is set before
		// activation.
		TeamManagerClass.SelectedTeammater = new Teammater { UserID = "10004", lblName = "\u597d\u53cb\u4e19", lblLV = 3 };
		GameObject pop = new GameObject("AddNewFriend");
		pop.SetActive(false);
		UIFriendRequest request = pop.AddComponent<UIFriendRequest>();
		request.Name = Widget<UILabel>(pop, "Name");
		request.Level = Widget<UILabel>(pop, "Level");
		pop.SetActive(true);
		EngineHost.Step();
		Assert.Equal("[\u597d\u53cb\u4e19]", request.Name.text);
		Assert.Equal("Lv.3", request.Level.text);
		// The confirm message is sent directly; after posting, the popup destroys itself, which
		// ends the wait.
		pop.SendMessage("ConfirmAction");
		EngineHost.RunUntil(() => !pop || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Contains("nickname=\u597d\u53cb\u4e19", System.Uri.UnescapeDataString(Last()));
	}
}
