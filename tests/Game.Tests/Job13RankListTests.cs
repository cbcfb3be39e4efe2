using UnityEngine;
using Xunit;

// Job 13: the rank list downloads the four boards, lays out rows with medals or numbers, pages through them and
// switches between all/friends and level/arena.
public class Job13RankListTests : GameTest
{
	UIRankListController rank;
	GameObject go;

	static GameObject C(GameObject parent, string name) { return InitDataScene.Child(parent, name); }
	static UILabel Label(GameObject parent, string name) { return C(parent, name).AddComponent<UILabel>(); }

	GameObject Button(string name, string function)
	{
		GameObject b = C(go, name);
		b.AddComponent<BoxCollider>();
		C(b, "Background").AddComponent<UISprite>();
		UIButtonMessage m = b.AddComponent<UIButtonMessage>();
		m.target = go;
		m.functionName = function;
		return b;
	}

	void OpenRankList()
	{
		InitDataScene.Prefabs();
		GameObject row = Prefab("Prefabs/nornetro/RankListCenter/RankMember");
		row.SetActive(false);
		UIRankMember m = row.AddComponent<UIRankMember>();
		m.AwardIndexBG = C(row, "AwardIndexBG");
		m.RankListBG = C(row, "BG").AddComponent<UISprite>();
		m.AwardIndex = C(m.AwardIndexBG, "AwardIndex").AddComponent<UISprite>();
		m.RankNum = Label(row, "RankNum");
		m.Icon = C(row, "Icon").AddComponent<UISprite>();
		m.Name = Label(row, "Name");
		m.Level = Label(row, "Level");
		m.AtkValue = Label(row, "AtkValue");
		C(row, "AtkIndex");
		row.SetActive(true);

		go = C(new GameObject("UI Root"), "RankListCenter");
		go.SetActive(false);
		rank = go.AddComponent<UIRankListController>();
		rank.UIAllGridPanel = C(go, "AllGrid");
		rank.UIFriendGridPanel = C(go, "FriendGrid");
		rank.UIAllGridArenaPanel = C(go, "AllArenaGrid");
		rank.UIFriendGridArenaPanel = C(go, "FriendArenaGrid");
		rank.CurrentPageNum = Label(go, "Page");
		rank.LeftButton = Button("Left", "LeftButtonClick");
		rank.RightButton = Button("Right", "RightButtonClick");
		rank.AllButtonShow = Button("AllButton", "CheckListState").AddComponent<UISprite>();
		rank.FriendButtonShow = Button("FriendButton", "CheckListState").AddComponent<UISprite>();
		Button("LevelButton", "CheckListState");
		Button("ArenaButton", "CheckListState");
		rank.levelEffect = C(go, "LevelEffect");
		rank.arenaEffect = C(go, "ArenaEffect");
		rank.Loading = C(go, "Loading");
		rank.UISetsPanel = C(go, "Sets");
		rank.RankPanel = go.AddComponent<UIPanel>();
		go.SetActive(true);
		EngineHost.RunUntil(() => !rank.Loading.activeSelf || UIClass.ErrorPanle != null || EngineHost.Errors.Count > 0);
		NoErrors();
	}

	UIRankMember Row(GameObject grid, int i) { return grid.transform.GetChild(i).GetComponent<UIRankMember>(); }

	GameObject Find(string name) { return go.transform.FindChild(name).gameObject; }

	[Fact]
	public void BoardsPageAndSwitch()
	{
		LoggedIn();
		OpenRankList();
		Assert.Contains("userid=10001", GameServerHost.Requests.ToArray()[0]);
		Assert.Equal(6, rank.UIAllGridPanel.transform.childCount);
		Assert.Equal("\u597d\u53cb\u7532", Row(rank.UIAllGridPanel, 0).Name.text);
		Assert.Equal("4" + ChineseConfig.MissionTarget[22], Row(rank.UIAllGridPanel, 0).Level.text);
		Assert.Equal("1002", Row(rank.UIAllGridPanel, 0).Icon.spriteName);
		Assert.Equal("paihangbang 006", Row(rank.UIAllGridPanel, 1).AwardIndex.spriteName);
		Assert.False(Row(rank.UIAllGridPanel, 1).RankNum.gameObject.activeSelf);
		Assert.Equal("6", Row(rank.UIAllGridPanel, 5).RankNum.text);
		Assert.False(Row(rank.UIAllGridPanel, 5).AwardIndexBG.activeSelf);
		Assert.Equal("1/2", rank.CurrentPageNum.text);

		Click(rank.RightButton);
		Assert.Equal("2/2", rank.CurrentPageNum.text);
		Assert.Equal(385f, rank.UIAllGridPanel.transform.localPosition.y);
		Assert.False(rank.RightButton.GetComponent<BoxCollider>().enabled);
		Assert.True(rank.LeftButton.GetComponent<BoxCollider>().enabled);

		Click(Find("FriendButton"));
		Assert.True(rank.UIFriendGridPanel.activeSelf);
		Assert.False(rank.UIAllGridPanel.activeSelf);
		Assert.Equal(2, rank.UIFriendGridPanel.transform.childCount);
		Assert.Equal("1/1", rank.CurrentPageNum.text);

		Click(Find("ArenaButton"));
		Assert.True(rank.UIFriendGridArenaPanel.activeSelf);
		Assert.Equal("\u52c7\u8005", Row(rank.UIFriendGridArenaPanel, 1).Name.text);
		Assert.Equal(Quaternion.Euler(0, 90, 0), rank.levelEffect.transform.localRotation);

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
		Serve("user/ranklist/act/total", "{\"error\":1,\"msg\":\"closed\"}");
		OpenRankList();
		Assert.Equal(0, rank.UIAllGridPanel.transform.childCount);
		Assert.False(rank.RightButton.GetComponent<BoxCollider>().enabled);
		Click(rank.RightButton);
		Assert.Equal(Vector3.zero, rank.UIAllGridPanel.transform.localPosition);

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
