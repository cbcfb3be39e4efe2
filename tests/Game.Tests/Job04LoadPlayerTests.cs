using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 4: after log in, the Transition scene's UILoadingController adds InitUserData, which downloads the player's data
// (user/simplelogin and every download after it) into PlayerClass; then the scene asks for the main map.
public class Job04LoadPlayerTests : GameTest
{
	public Job04LoadPlayerTests()
	{
		Program.RunInitData(); // the game config, as the first scene downloads it
		PlayerPrefs.SetString("userid", "10001"); // as log in leaves it
		UIClass.BackToMeNum = "InitData-iphone";
		UIClass.NextSceneName = "Mainmap2D-iphone";
		UIClass.EntroyByLogin = true;
		Application.LoadLevelAsync("Transition");
		PlayerClass.Global_UserId = PlayerClass.Global_ClientKey = "";
		PlayerClass.Global_ItemList.Clear();
		PlayerClass.Global_RoleList.Clear();
		PlayerClass.Global_StageHistory.Clear();
		GameServerHost.Requests.Clear();
	}

	[Fact]
	public void LoadsThePlayerThenAsksForTheMainMap()
	{
		TransitionScene.Run();
		NoErrors();
		Assert.Equal("Mainmap2D-iphone", EngineHost.RequestedLevel);
		string[] got = GameServerHost.Requests.ToArray();
		Assert.StartsWith("GET /user/simplelogin/userid/10001/d/3/t", got[0]);
		Assert.StartsWith("GET /user/stage/act/history/userid/10001", got.Last());
		Assert.Equal("10001", PlayerClass.Global_UserId);
		Assert.Equal("k10001", PlayerClass.Global_ClientKey);
		Assert.Equal("\u52c7\u8005", PlayerClass.Global_Nickname);
		Assert.Equal(2000, PlayerClass.Global_Gold);
		Assert.Equal(0, PlayerClass.Global_BindState);
		Assert.NotEmpty(PlayerClass.Global_ItemList);
		Assert.NotEmpty(PlayerClass.Global_RoleList);
		Assert.NotEmpty(PlayerClass.Global_StageHistory);
		Assert.False(UIClass.EntroyByLogin);
	}

	[Fact]
	public void ServerErrorShowsItsMessageAndGoesBackToTheFirstScene()
	{
		Serve("user/simplelogin", "{\"error\":1,\"msg\":\"no such user\"}");
		EngineHost.Step();
		Transform root = TransitionScene.Build().transform.root;
		EngineHost.RunUntil(() => root.GetComponentsInChildren<UISystemPopUp>().Length > 0 || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("no such user", root.GetComponentsInChildren<UISystemPopUp>()[0].Content.text);
		Assert.False(PlayerPrefs.HasKey("userid"));
		EngineHost.RunUntil(() => EngineHost.RequestedLevel != "Transition");
		Assert.Equal("InitData-iphone", EngineHost.RequestedLevel);
	}
}
