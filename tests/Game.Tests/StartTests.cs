/*
 * Tests the first scene's config download two ways: with the default data it reaches the buttons
 * with the config tables filled, and after a bare Serve() it stops at the equipment download with
 * an error pop-up, then recovers once data is back and the pop-up is clicked.
 */
using UnityEngine;
using Xunit;

// Job 1: the first scene downloads the game config and shows the login and register buttons.
public class StartTests : GameTest
{
	[Fact]
	public void FirstSceneLoadsConfigAndShowsButtons()
	{
		UIGameLoadingController scene = Program.RunInitData();
		NoErrors();
		Assert.True(scene.ButtonSets.activeSelf);
		Assert.True(UIClass.ErrorPanle == null);
		Assert.Equal("100%", scene.ProgressValue.text);
		Assert.Equal(7, SysConfigClass.Global_Equipment.Count);
		Assert.Equal(4, SysConfigClass.Global_Role.Count);
		// The cast is needed because Global_Role holds untyped entries.
		StructRoleListStruct archer = (StructRoleListStruct)SysConfigClass.Global_Role[1];
		Assert.Equal("1002", archer.role_id);
		Assert.Equal("\u5f13\u624b", archer.name);
		Assert.True(SysConfigClass.Global_ItemList.Count >= 2);
		Assert.True(SysConfigClass.Global_DailyAwardList.Count >= 2);
	}

	[Fact]
	public void MissingRouteShowsErrorPopUpAndRetryGoesOn()
	{
		Serve();
		UIGameLoadingController scene = Program.RunInitData();
		Assert.True(UIClass.ErrorPanle != null);
		Assert.False(scene.ButtonSets.activeSelf);
		Assert.Equal("DownSystemEquipment", UIClass.CurrentNetworkConnection);
		// The data must be back before the click, so the retry finds it.
		GameServerHost.DataDir = DefaultData;
		Click(UIClass.ErrorPanle);
		EngineHost.Step();
		Program.Settle(scene);
		NoErrors();
		Assert.True(scene.ButtonSets.activeSelf);
		Assert.Equal(7, SysConfigClass.Global_Equipment.Count);
	}
}
