/*
 * Drives the rank list screen against a scripted engine host and a fake game server. OpenRankList
 * registers the row prefab, builds the screen inactive, wires its fields, then activates it and
 * pumps frames until loading hides, an error panel appears or an error is logged. Each fact calls
 * LoggedIn before OpenRankList, so the first download is made for the logged-in player. The error
 * fact changes the server's answers with Serve before each open, to reach the refused-board path
 * and the network-failure-and-retry path. Row and Find only read children of the objects built
 * here.
 */
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 13: the rank list downloads the four boards, lays out rows with medals or numbers, pages through them and
// switches between all/friends and level/arena.
public class Job13RankListTests : GameTest
{
	/// <summary>
	/// Reassigned by every OpenRankList call, so the second open in the error fact works on a new
	/// screen, not the first one.
	/// </summary>
	UIRankListController rank;
	GameObject go;

	void OpenRankList()
	{
		InitDataScene.Prefabs();
		// Registered before activation so rows built for the first download find it. AtkIndex is
		// created only as a child, with no field pointing at it.
		Prefab("Prefabs/nornetro/RankListCenter/RankMember", row => {
			UIRankMember m = row.AddComponent<UIRankMember>();
			m.AwardIndexBG = Child(row, "AwardIndexBG");
			m.RankListBG = Widget<UISprite>(row, "BG");
			m.AwardIndex = Widget<UISprite>(m.AwardIndexBG, "AwardIndex");
			m.RankNum = Widget<UILabel>(row, "RankNum");
			m.Icon = Widget<UISprite>(row, "Icon");
			m.Name = Widget<UILabel>(row, "Name");
			m.Level = Widget<UILabel>(row, "Level");
			m.AtkValue = Widget<UILabel>(row, "AtkValue");
			Child(row, "AtkIndex");
		});

		// Kept inactive while fields are assigned, so the controller only starts once
		// SetActive(true) runs with everything wired.
		go = Child(new GameObject("UI Root"), "RankListCenter");
		go.SetActive(false);
		rank = go.AddComponent<UIRankListController>();
		rank.UIAllGridPanel = Child(go, "AllGrid");
		rank.UIFriendGridPanel = Child(go, "FriendGrid");
		rank.UIAllGridArenaPanel = Child(go, "AllArenaGrid");
		rank.UIFriendGridArenaPanel = Child(go, "FriendArenaGrid");
		rank.CurrentPageNum = Widget<UILabel>(go, "Page");
		rank.LeftButton = Button(go, "Left", go, "LeftButtonClick");
		rank.RightButton = Button(go, "Right", go, "RightButtonClick");
		rank.AllButtonShow = Button(go, "AllButton", go, "CheckListState").AddComponent<UISprite>();
		rank.FriendButtonShow = Button(go, "FriendButton", go, "CheckListState").AddComponent<UISprite>();
		// All four tab buttons send the same CheckListState message to the screen.
		Button(go, "LevelButton", go, "CheckListState");
		Button(go, "ArenaButton", go, "CheckListState");
		rank.levelEffect = Child(go, "LevelEffect");
		rank.arenaEffect = Child(go, "ArenaEffect");
		rank.Loading = Child(go, "Loading");
		rank.UISetsPanel = Child(go, "Sets");
		rank.RankPanel = go.AddComponent<UIPanel>();
		go.SetActive(true);
		// A failed download ends the wait through the error panel or a logged error instead of
		// leaving loading shown; NoErrors then fails on anything logged.
		EngineHost.RunUntil(() => !rank.Loading.activeSelf || UIClass.ErrorPanle != null || EngineHost.Errors.Count > 0);
		NoErrors();
	}

	/// <summary>
	/// Children are read in grid order, so Row(grid, 0) is the top entry shown.
	/// </summary>
	UIRankMember Row(GameObject grid, int i) { return grid.transform.GetChild(i).GetComponent<UIRankMember>(); }

	GameObject Find(string name) { return go.transform.FindChild(name).gameObject; }

	[Fact]
	public void BoardsPageAndSwitch()
	{
		LoggedIn();
		OpenRankList();
		// The first request sent must carry the logged-in player's id.
		Assert.Contains("userid=10001", GameServerHost.Requests.ToArray()[0]);
		Assert.Equal(6, rank.UIAllGridPanel.transform.childCount);
		Assert.Equal("\u597d\u53cb\u7532", Row(rank.UIAllGridPanel, 0).Name.text);
		Assert.Equal("4" + ChineseConfig.MissionTarget[22], Row(rank.UIAllGridPanel, 0).Level.text);
		Assert.Equal("1002", Row(rank.UIAllGridPanel, 0).Icon.spriteName);
		// Second place shows a medal sprite and hides its number, while sixth place shows 6 and
		// hides the medal background.
		Assert.Equal("paihangbang 006", Row(rank.UIAllGridPanel, 1).AwardIndex.spriteName);
		Assert.False(Row(rank.UIAllGridPanel, 1).RankNum.gameObject.activeSelf);
		Assert.Equal("6", Row(rank.UIAllGridPanel, 5).RankNum.text);
		Assert.False(Row(rank.UIAllGridPanel, 5).AwardIndexBG.activeSelf);
		Assert.Equal("1/2", rank.CurrentPageNum.text);

		// Paging to the last page moves the grid up to y 385 and disables the right arrow's
		// collider while enabling the left one.
		Click(rank.RightButton);
		Assert.Equal("2/2", rank.CurrentPageNum.text);
		Assert.Equal(385f, rank.UIAllGridPanel.transform.localPosition.y);
		Assert.False(rank.RightButton.GetComponent<BoxCollider>().enabled);
		Assert.True(rank.LeftButton.GetComponent<BoxCollider>().enabled);

		// Switching to friends hides the all grid, and the page label is recomputed from the
		// friend grid's two rows, giving 1/1.
		Click(Find("FriendButton"));
		Assert.True(rank.UIFriendGridPanel.activeSelf);
		Assert.False(rank.UIAllGridPanel.activeSelf);
		Assert.Equal(2, rank.UIFriendGridPanel.transform.childCount);
		Assert.Equal("1/1", rank.CurrentPageNum.text);

		// Arena keeps the friends choice, so the friend arena grid is shown, and the level effect
		// turns 90 degrees about y.
		Click(Find("ArenaButton"));
		Assert.True(rank.UIFriendGridArenaPanel.activeSelf);
		Assert.Equal("\u52c7\u8005", Row(rank.UIFriendGridArenaPanel, 1).Name.text);
		Assert.Equal(Quaternion.Euler(0, 90, 0), rank.levelEffect.transform.localRotation);

		// Going back to all resets the grid to its origin and the page to 1/2, even though it was
		// left on page 2.
		Click(Find("AllButton"));
		Assert.True(rank.UIAllGridPanel.activeSelf);
		Assert.Equal(Vector3.zero, rank.UIAllGridPanel.transform.localPosition);
		Assert.Equal("1/2", rank.CurrentPageNum.text);
		NoErrors();
	}

	[Fact]
	public void ServerErrorLocksArrowsAndNetworkErrorRetries()
	{
		LoggedIn();
		// A refused total board leaves the all grid empty and the right arrow disabled; clicking
		// it anyway must not move the grid.
		Serve("user/ranklist/act/total", "{\"error\":1,\"msg\":\"closed\"}");
		OpenRankList();
		Assert.Equal(0, rank.UIAllGridPanel.transform.childCount);
		Assert.False(rank.RightButton.GetComponent<BoxCollider>().enabled);
		Click(rank.RightButton);
		Assert.Equal(Vector3.zero, rank.UIAllGridPanel.transform.localPosition);

		// After Serve() with no arguments, the open ends on the error panel with
		// DownPlayerRankList recorded. Restoring DataDir and clicking the panel repeats that
		// download, which then fills six rows on two pages.
		Serve();
		OpenRankList();
		Assert.True(UIClass.ErrorPanle != null);
		Assert.Equal("DownPlayerRankList", UIClass.CurrentNetworkConnection);
		GameServerHost.DataDir = DefaultData;
		Click(UIClass.ErrorPanle);
		EngineHost.RunUntil(() => !rank.Loading.activeSelf || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal(6, rank.UIAllGridPanel.transform.childCount);
		Assert.Equal("1/2", rank.CurrentPageNum.text);
	}
}
