/*
 * Tests the arena screen against the fake server. ArenaScene registers the popup, background,
 * captain model, help, opponent and result prefabs, builds the screen inactive with three award
 * slots and two grids, activates it and waits for loading to hide. The main fact walks one session
 * in order: it reads rank and history, buys attempts through the confirmation pop, and challenges
 * the first opponent. It then resets the engine and opens a separate settle panel that posts the
 * fight result. The other facts use Serve to change answers, covering a refused opponents download
 * and a cooldown whose clearing is refused.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 14: the arena screen (arena/opponents), buying attempts (arena/buy), clearing the cooldown (arena/clearcd),
// challenging an opponent (arena/opponent) and settling the fight (arena/count).
public class Job14ArenaTests : GameTest
{
	static UIArenaCenterController ArenaScene()
	{
		SystemPopUp();
		Prefab(UIClass.MainBG_Str);
		// The model path depends on PlayerClass.Global_CaptainId, and every fact calls ArenaScene
		// after LoggedIn.
		Prefab("Prefabs/UIModel/" + PlayerClass.Global_CaptainId + "_l", go => go.AddComponent<modelselfItem>());
		Prefab("Prefabs/nornetro/ArenaCenter/ArenaHelpPanel", go => {
			UIArenaHelpPanel help = go.AddComponent<UIArenaHelpPanel>();
			help.ContentPanel = Child(go, "Content");
			help.Loading = Child(go, "Loading");
		});
		Prefab("Prefabs/nornetro/ArenaCenter/Competer", go => {
			UIArenaOpponent o = go.AddComponent<UIArenaOpponent>();
			go.AddComponent<UIEventListener>();
			o.Name = Widget<UILabel>(go, "Name");
			o.Level = Widget<UILabel>(go, "Level");
			o.Rank = Widget<UILabel>(go, "Rank");
			o.Icon = Widget<UISprite>(go, "Icon");
		});
		Prefab("Prefabs/nornetro/ArenaCenter/Result", go => {
			UIArenaResult r = go.AddComponent<UIArenaResult>();
			r.RevengeButton = Child(go, "Revenge");
			r.ArenaResult = Widget<UILabel>(go, "Result");
			r.OpponentName = Widget<UILabel>(go, "OpponentName");
			r.UserName = Widget<UILabel>(go, "UserName");
			r.ArenaResultIcon = Widget<UISprite>(go, "Icon");
		});

		GameObject go = Child(new GameObject("UI Root"), "ArenaCenter");
		go.SetActive(false);
		UIArenaCenterController c = go.AddComponent<UIArenaCenterController>();
		c.LeaderPanel = Child(go, "LeaderPanel");
		c.JiFenValue = Widget<UILabel>(go, "JiFen");
		c.RankValue = Widget<UILabel>(go, "Rank");
		c.RedDimond = Widget<UILabel>(go, "RedDimond");
		c.BingHun = Widget<UILabel>(go, "BingHun");
		c.ArenaRestTimes = Widget<UILabel>(go, "RestTimes");
		c.ArenaCountTime = Widget<UILabel>(go, "CountTime");
		c.CDCountOBJ = Child(go, "CD");
		c.CDCountTime = Widget<UILabel>(c.CDCountOBJ, "CDTime");
		c.AwardSets = new List<UISprite>();
		c.AwardNumSets = new List<UILabel>();
		// Three award slots, each a sprite AwardN and a count label AwardNumN; the main fact
		// checks slot 0's count and slot 2's sprite.
		for (int i = 0; i < 3; i++)
		{
			c.AwardSets.Add(Widget<UISprite>(go, "Award" + i));
			c.AwardNumSets.Add(Widget<UILabel>(go, "AwardNum" + i));
		}
		// Each panel needs its Grid child set before activation, because opponent rows and history
		// rows are read back from these grids.
		c.ArenaOpponentController = Widget<UIArenaTeamPanel>(go, "TeamPanel");
		c.ArenaOpponentController.UIGrid = Child(c.ArenaOpponentController.gameObject, "Grid");
		c.ArenaResultController = Widget<UIArenaResultPanel>(go, "ResultPanel");
		c.ArenaResultController.UIGrid = Child(c.ArenaResultController.gameObject, "Grid");
		c.LoadingOBJ = Child(go, "Loading");
		// PlusChance sends PlusArenaEntryTime, which opens the purchase confirmation checked in
		// the main fact.
		c.PlusChance = Button(go, "PlusChance", go, "PlusArenaEntryTime");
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
		// The player's rank is 2, and the opponents shown are ranked 1 and 3, in that grid order.
		Assert.Equal(new[] { "\u6392\u540d\uff1a1", "\u6392\u540d\uff1a3" }, rows.Select(x => x.Rank.text));
		UIArenaResult[] history = c.ArenaResultController.UIGrid.GetComponentsInChildren<UIArenaResult>();
		Assert.False(history[0].RevengeButton.activeSelf); // the player attacked and won
		Assert.True(history[1].RevengeButton.activeSelf); // attacked and beaten: the attacker's win is a loss here
		Assert.EndsWith(ChineseConfig.ArenaVar[3], history[1].ArenaResult.text);

		// The buy confirmation has action type 17, and its first button confirms. Afterwards the
		// screen should show 8 attempts and 70 red diamonds, with the purchase posted for user
		// 10001.
		Click(c.PlusChance);
		Assert.Equal(17, LastPopUp(c.gameObject).ActionType);
		Click(LastPopUp(c.gameObject).ActionButton[0]);
		EngineHost.RunUntil(() => c.RestArenaTime == 8 || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("8", c.ArenaRestTimes.text);
		Assert.Equal("70", c.RedDimond.text);
		Assert.Contains(GameServerHost.Requests, q => q.StartsWith("POST /arena/buy") && q.Contains("userid=10001"));

		// Challenging the first opponent requests the Transition level with Main as the next
		// scene. It stores opponent 10002's id, name and team for the fight.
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
		// After the reset, the settle panel is built on its own. Its post carries opponent 10002,
		// the id stored by the challenge, along with arena 501 and result code 2, and it shows the
		// answer's soul value of 20.
		GameObject panel = Child(new GameObject("UI Root"), "Settle");
		panel.SetActive(false);
		UIArenaSettle settle = panel.AddComponent<UIArenaSettle>();
		settle.SoulValue = Widget<UILabel>(panel, "Soul");
		settle.Loading = Child(panel, "Loading");
		panel.SetActive(true);
		EngineHost.RunUntil(() => !settle.Loading.activeSelf || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("20", settle.SoulValue.text);
		Assert.Contains(GameServerHost.Requests, q => q.StartsWith("POST /arena/count") && q.Contains("opponent=10002") && q.Contains("arenaid=501") && q.Contains("rlt=2"));
	}

	[Fact]
	public void RefusedDownloadKeepsTheLoadingShown()
	{
		LoggedIn();
		// With opponents refused, the screen must stay on loading after the wait.
		Serve("arena/opponents", "{\"error\":1,\"msg\":\"closed\"}");
		Assert.True(ArenaScene().LoadingOBJ.activeSelf); // and no throw reading the missing station
	}

	[Fact]
	public void CooldownBlocksChallengeAndClearErrorKeepsIt()
	{
		LoggedIn();
		// Only battle_cd_time changes, from 0 to 125. Read as seconds that is 02:05, so the label
		// starts with 02:0 even after a second has ticked.
		string data = DefaultBody("arena/opponents");
		Serve("arena/opponents", data.Replace("\"battle_cd_time\":\"0\"", "\"battle_cd_time\":\"125\""),
			"arena/clearcd", "{\"error\":1,\"msg\":\"no\"}");
		UIArenaCenterController c = ArenaScene();
		Assert.True(c.CDCountOBJ.activeSelf);
		Assert.StartsWith("02:0", c.CDCountTime.text);
		EngineHost.Step();

		// A tap during cooldown shows ArenaVar[5] instead of challenging. The final check makes
		// sure no challenge was posted; its trailing space keeps /arena/opponents from matching.
		Click(c.ArenaOpponentController.UIGrid.GetComponentsInChildren<UIArenaOpponent>()[0].gameObject);
		Assert.Equal(ChineseConfig.ArenaVar[5], LastPopUp(c.gameObject).Content.text);

		// CDClearAction opens confirmation 16. Confirming posts arena/clearcd, and its refusal
		// text no replaces the popup text. The cooldown stays shown and ArenaAction stays false.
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
