// Stand-in for the Unity player (host program): starts the game at its first scene, `InitData-iphone`, against the
// server stand-in, runs the frame loop until the scene settles, and prints what happened.
// Usage: dotnet run --project stubs/Player [-- --data DIR]
using System;
using System.Collections;
using System.Net;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using UnityEngine;

public static class Program
{
	// Points WWW and HttpClient.GetHtml at the server stand-in through the standard proxy setting.
	public static WebApplication StartServer(string dataDir)
	{
		WebApplication app = GameServerHost.Start(dataDir, 0);
		WebProxy proxy = new WebProxy("http://127.0.0.1:" + GameServerHost.Port(app));
		System.Net.Http.HttpClient.DefaultProxy = proxy;
		WebRequest.DefaultWebProxy = proxy;
		return app;
	}

	// Runs the first scene until it shows its button set, shows an error, or asks for another scene.
	public static UIGameLoadingController RunInitData()
	{
		InitDataScene.Prefabs();
		return Settle(InitDataScene.Build());
	}

	public static UIGameLoadingController Settle(UIGameLoadingController scene)
	{
		while (EngineHost.RunUntil(() => scene.ButtonSets.activeSelf || UIClass.ErrorPanle != null
			|| EngineHost.RequestedLevel != null || EngineHost.QuitRequested || EngineHost.Errors.Count > 0))
		{
			HttpErrorTwoBtn prompt = UIClass.ErrorPanle == null ? null : UIClass.ErrorPanle.GetComponent<HttpErrorTwoBtn>();
			if (prompt == null) break;
			// The download prompt: answered yes, as the person at the screen would.
			Console.WriteLine("prompt answered yes: " + prompt.content_text);
			prompt.btn_confirm.SendMessage("OnClick");
			EngineHost.Step();
		}
		return scene;
	}

	public static int Main(string[] args)
	{
		string data = args.Length == 2 && args[0] == "--data" ? args[1] : null;
		EngineHost.Quiet = true;
		WebApplication server = StartServer(data ?? GameServerHost.DefaultData());
		Console.WriteLine("server stand-in: " + GameServerHost.DataDir);
		UIGameLoadingController scene = RunInitData();
		foreach (FieldInfo f in typeof(SysConfigClass).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			ICollection list = f.GetValue(null) as ICollection;
			if (list != null && list.Count > 0) Console.WriteLine("config " + f.Name + ": " + list.Count);
		}
		Console.WriteLine("progress: " + scene.ProgressValue.text);
		Console.WriteLine("button set shown: " + scene.ButtonSets.activeSelf);
		Console.WriteLine("error popup: " + (UIClass.ErrorPanle != null));
		Console.WriteLine("scene asked for next: " + (EngineHost.RequestedLevel ?? "none"));
		foreach (Exception e in EngineHost.Errors) Console.WriteLine("error: " + e);
		server.StopAsync().Wait();
		return scene.ButtonSets.activeSelf && EngineHost.Errors.Count == 0 ? 0 : 1;
	}
}
