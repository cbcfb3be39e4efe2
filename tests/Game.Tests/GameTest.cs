using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of every test: one server stand-in for the run, reached through the proxy setting as the Player does;
// each test starts from an empty scene, no PlayerPrefs and the default data folder.
public abstract class GameTest : IDisposable
{
	static readonly object started = Program.StartServer(Path.Combine(Here(), "../../stubs/GameServer/data"));
	protected static readonly string DefaultData = GameServerHost.DataDir;

	static string Here([System.Runtime.CompilerServices.CallerFilePath] string file = "")
	{
		return Path.GetDirectoryName(file);
	}

	protected GameTest()
	{
		EngineHost.Reset();
		EngineHost.Quiet = true;
		PlayerPrefs.DeleteAll();
		GameServerHost.DataDir = DefaultData;
		GameServerHost.Requests.Clear();
		UIClass.BackToMeNum = string.Empty; // as at a fresh start of the program
		UIClass.LoadOver = false;
		UIClass.progressIndex = 0;
		FeedbackClass.Global_BuffIDList.Clear();
	}

	public void Dispose()
	{
		GameServerHost.DataDir = DefaultData;
	}

	// Serves the given routes only, from a fresh folder: every other route answers 404.
	protected static void Serve(params string[] routeAndBody)
	{
		string dir = Path.Combine(Path.GetTempPath(), "gamedata-" + Guid.NewGuid().ToString("N"));
		for (int i = 0; i + 1 < routeAndBody.Length; i += 2)
		{
			string file = Path.Combine(dir, routeAndBody[i] + ".json");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, routeAndBody[i + 1]);
		}
		Directory.CreateDirectory(dir);
		GameServerHost.DataDir = dir;
	}

	// What the default data folder answers for a route.
	protected static string DefaultBody(string route)
	{
		return File.ReadAllText(Path.Combine(DefaultData, route + ".json"));
	}

	// The player as after logging in: the game config that the first scene downloads, then the player's data that
	// InitUserData downloads (as the Transition scene runs it), on an empty scene.
	protected static void LoggedIn()
	{
		Program.RunInitData();
		EngineHost.Reset();
		PlayerPrefs.SetString("userid", "10001");
		UIClass.LoadOver = false;
		UiPrefabs.Widget<InitUserData>(new GameObject("UI Root"), "Loading");
		EngineHost.RunUntil(() => UIClass.LoadOver || EngineHost.Errors.Count > 0);
		NoErrors();
		EngineHost.Reset();
		UIClass.LoadOver = false;
		GameServerHost.Requests.Clear();
	}

	protected static void Click(GameObject go)
	{
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	protected static void NoErrors()
	{
		Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
	}
}
