using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 14: the arena screen (arena/opponents), buying attempts (arena/buy), clearing the cooldown (arena/clearcd),
// challenging an opponent (arena/opponent) and settling the fight (arena/count).
public class Job14ArenaTests : GameTest
{
	// The confirm pop-up, as the prefab has it under both spellings of its folder that the code loads.
	internal static void PopUpPrefabs()
	{
		foreach (string path in new[] { "Prefabs/nornetro/common/SystemPopUp", "Prefabs/nornetro/Common/SystemPopUp" })
		{
			GameObject go = InitDataScene.Prefab(path);
			go.SetActive(false);
			UISystemPopUp pop = go.AddComponent<UISystemPopUp>();
			pop.Content = InitDataScene.Child(go, "Content").AddComponent<UILabel>();
			pop.ActionButton = new[] { InitDataScene.Child(go, "Confirm"), InitDataScene.Child(go, "Cancel") };
			UIButtonMessage confirm = pop.ActionButton[0].AddComponent<UIButtonMessage>();
			confirm.target = go;
			confirm.functionName = "ConfirmAction";
			go.SetActive(true);
		}
	}

	internal static UISystemPopUp LastPopUp(GameObject parent)
	{
		return parent.GetComponentsInChildren<UISystemPopUp>().Last();
	}

	static UIArenaCenterController ArenaScene()
	{
		PopUpPrefabs();
		InitDataScene.Prefab(UIClass.MainBG_Str);
		Prefab("Prefabs/UIModel/" + PlayerClass.Global_CaptainId + "_l", typeof(modelselfItem));
		GameObject help = Prefab("Prefabs/nornetro/ArenaCenter/ArenaHelpPanel", typeof(UIArenaHelpPanel));
		help.GetComponent<UIArenaHelpPanel>().ContentPanel = InitDataScene.Child(help, "Content");
		help.GetComponent<UIArenaHelpPanel>().Loading = InitDataScene.Child(help, "Loading");
		GameObject row = Prefab("Prefabs/nornetro/ArenaCenter/Competer", typeof(UIArenaOpponent), typeof(UIEventListener));
		UIArenaOpponent o = row.GetComponent<UIArenaOpponent>();
		o.Name = InitDataScene.Child(row, "Name").AddComponent<UILabel>();
		o.Level = InitDataScene.Child(row, "Level").AddComponent<UILabel>();
		o.Rank = InitDataScene.Child(row, "Rank").AddComponent<UILabel>();
		o.Icon = InitDataScene.Child(row, "Icon").AddComponent<UISprite>();
		GameObject res = Prefab("Prefabs/nornetro/ArenaCenter/Result", typeof(UIArenaResult));
		UIArenaResult r = res.GetComponent<UIArenaResult>();
		r.RevengeButton = InitDataScene.Child(res, "Revenge");
		r.ArenaResult = InitDataScene.Child(res, "Result").AddComponent<UILabel>();
		r.OpponentName = InitDataScene.Child(res, "OpponentName").AddComponent<UILabel>();
		r.UserName = InitDataScene.Child(res, "UserName").AddComponent<UILabel>();
		r.ArenaResultIcon = InitDataScene.Child(res, "Icon").AddComponent<UISprite>();

		GameObject go = InitDataScene.Child(new GameObject("UI Root"), "ArenaCenter");
		go.SetActive(false);
		UIArenaCenterController c = go.AddComponent<UIArenaCenterController>();
		c.LeaderPanel = InitDataScene.Child(go, "LeaderPanel");
		c.JiFenValue = InitDataScene.Child(go, "JiFen").AddComponent<UILabel>();
		c.RankValue = InitDataScene.Child(go, "Rank").AddComponent<UILabel>();
		c.RedDimond = InitDataScene.Child(go, "RedDimond").AddComponent<UILabel>();
		c.BingHun = InitDataScene.Child(go, "BingHun").AddComponent<UILabel>();
		c.ArenaRestTimes = InitDataScene.Child(go, "RestTimes").AddComponent<UILabel>();
		c.ArenaCountTime = InitDataScene.Child(go, "CountTime").AddComponent<UILabel>();
		c.CDCountOBJ = InitDataScene.Child(go, "CD");
		c.CDCountTime = InitDataScene.Child(c.CDCountOBJ, "CDTime").AddComponent<UILabel>();
		c.AwardSets = new List<UISprite>();
		c.AwardNumSets = new List<UILabel>();
		for (int i = 0; i < 3; i++)
		{
			c.AwardSets.Add(InitDataScene.Child(go, "Award" + i).AddComponent<UISprite>());
			c.AwardNumSets.Add(InitDataScene.Child(go, "AwardNum" + i).AddComponent<UILabel>());
		}
		c.ArenaOpponentController = InitDataScene.Child(go, "TeamPanel").AddComponent<UIArenaTeamPanel>();
		c.ArenaOpponentController.UIGrid = InitDataScene.Child(c.ArenaOpponentController.gameObject, "Grid");
		c.ArenaResultController = InitDataScene.Child(go, "ResultPanel").AddComponent<UIArenaResultPanel>();
		c.ArenaResultController.UIGrid = InitDataScene.Child(c.ArenaResultController.gameObject, "Grid");
		c.LoadingOBJ = InitDataScene.Child(go, "Loading");
		c.PlusChance = InitDataScene.Child(go, "PlusChance");
		c.PlusChance.AddComponent<BoxCollider>();
		InitDataScene.Child(c.PlusChance, "Background").AddComponent<UISprite>();
		UIButtonMessage plus = c.PlusChance.AddComponent<UIButtonMessage>();
		plus.target = go;
		plus.functionName = "PlusArenaEntryTime";
		go.SetActive(true);
		EngineHost.RunUntil(() => !c.LoadingOBJ.activeSelf || EngineHost.Errors.Count > 0);
		NoErrors();
		return c;
	}

	[Fact]
	public void ArenaShowsRankBuysAttemptsChallengesAndSettles()
	{
		LoggedIn();
		UIArenaCenterController c = ArenaScene();
		Assert.Equal("2", c.RankValue.text);
		Assert.Equal("3", c.ArenaRestTimes.text);
		Assert.Equal("3000", c.AwardNumSets[0].text);
		Assert.Equal("jingjichang027", c.AwardSets[2].spriteName);
		UIArenaOpponent[] rows = c.ArenaOpponentController.UIGrid.GetComponentsInChildren<UIArenaOpponent>();
		Assert.Equal(new[] { "\u6392\u540d\uff1a1", "\u6392\u540d\uff1a3" }, rows.Select(x => x.Rank.text));
		UIArenaResult[] history = c.ArenaResultController.UIGrid.GetComponentsInChildren<UIArenaResult>();
		Assert.False(history[0].RevengeButton.activeSelf); // the player attacked and won
		Assert.True(history[1].RevengeButton.activeSelf); // attacked and beaten: the attacker's win is a loss here
		Assert.EndsWith(ChineseConfig.ArenaVar[3], history[1].ArenaResult.text);

		Click(c.PlusChance);
		Assert.Equal(17, LastPopUp(c.gameObject).ActionType);
		Click(LastPopUp(c.gameObject).ActionButton[0]);
		EngineHost.RunUntil(() => c.RestArenaTime == 8 || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("8", c.ArenaRestTimes.text);
		Assert.Equal("70", c.RedDimond.text);
		Assert.Contains(GameServerHost.Requests, q => q.StartsWith("POST /arena/buy") && q.Contains("userid=10001"));

		Click(rows[0].gameObject);
		EngineHost.RunUntil(() => EngineHost.RequestedLevel != null || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("Transition", EngineHost.RequestedLevel);
		Assert.Equal("Main", UIClass.NextSceneName);
		Assert.Equal("10002", UIClass.ArenaOpponentID);
		Assert.Equal("\u597d\u53cb\u7532", PlayerClass.Global_Opponent.name);
		Assert.Equal("1002", PlayerClass.Global_OpponentTeamProperty[0].role_id);

		// After the fight: the settle panel posts the result and shows the soul won.
		EngineHost.Reset();
		GameObject panel = InitDataScene.Child(new GameObject("UI Root"), "Settle");
		panel.SetActive(false);
		UIArenaSettle settle = panel.AddComponent<UIArenaSettle>();
		settle.SoulValue = InitDataScene.Child(panel, "Soul").AddComponent<UILabel>();
		settle.Loading = InitDataScene.Child(panel, "Loading");
		panel.SetActive(true);
		EngineHost.RunUntil(() => !settle.Loading.activeSelf || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("20", settle.SoulValue.text);
		Assert.Contains(GameServerHost.Requests, q => q.StartsWith("POST /arena/count") && q.Contains("opponent=10002") && q.Contains("arenaid=501") && q.Contains("rlt=2"));
	}

	[Fact]
	public void CooldownBlocksChallengeAndClearErrorKeepsIt()
	{
		LoggedIn();
		string data = System.IO.File.ReadAllText(System.IO.Path.Combine(DefaultData, "arena/opponents.json"));
		Serve("arena/opponents", data.Replace("\"battle_cd_time\":\"0\"", "\"battle_cd_time\":\"125\""),
			"arena/clearcd", "{\"error\":1,\"msg\":\"no\"}");
		UIArenaCenterController c = ArenaScene();
		Assert.True(c.CDCountOBJ.activeSelf);
		Assert.StartsWith("02:0", c.CDCountTime.text);
		EngineHost.Step();

		Click(c.ArenaOpponentController.UIGrid.GetComponentsInChildren<UIArenaOpponent>()[0].gameObject);
		Assert.Equal(ChineseConfig.ArenaVar[5], LastPopUp(c.gameObject).Content.text);

		c.CDClearAction();
		Assert.Equal(16, LastPopUp(c.gameObject).ActionType);
		Click(LastPopUp(c.gameObject).ActionButton[0]);
		EngineHost.RunUntil(() => LastPopUp(c.gameObject).Content.text == "no" || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.True(c.CDCountOBJ.activeSelf);
		Assert.False(UIClass.ArenaAction);
		Assert.DoesNotContain(GameServerHost.Requests, q => q.StartsWith("POST /arena/opponent "));
	}
}
