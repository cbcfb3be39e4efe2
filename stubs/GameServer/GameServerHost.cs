// Plain stand-in of the game's HTTP server: reached as an HTTP proxy (http_proxy=http://127.0.0.1:PORT), host ignored.
// Data files: a request for /a/b/c/d is answered from data/a/b/c/d.json (or .txt), else data/a/b/c.json, ... (longest prefix of the path's segments); none = 404.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class GameServerHost
{
	public static ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
	public static bool Echo;
	public static string DataDir; // the folder answers come from; a test may point it at another while the server runs

	public static WebApplication Start(string dataDir, int port)
	{
		WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
		builder.Logging.ClearProviders();
		builder.WebHost.UseUrls("http://127.0.0.1:" + port);
		WebApplication app = builder.Build();
		DataDir = Path.GetFullPath(dataDir);
		app.Run(async ctx => {
			string body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
			string line = (ctx.Request.Method + " " + ctx.Request.Path + ctx.Request.QueryString + " " + body).TrimEnd();
			Requests.Enqueue(line);
			if (Echo) Console.WriteLine(line);
			string file = Find(DataDir, ctx.Request.Path.Value ?? "");
			if (file == null) { ctx.Response.StatusCode = 404; return; }
			ctx.Response.ContentType = file.EndsWith(".json") ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
			await ctx.Response.SendFileAsync(file);
		});
		app.StartAsync().GetAwaiter().GetResult();
		return app;
	}

	static string Find(string root, string path)
	{
		string[] seg = path.Split('/').Where(s => s.Length > 0 && s != "." && s != "..").ToArray();
		for (int n = seg.Length; n > 0; n--)
		{
			string stem = Path.Combine(root, Path.Combine(seg.Take(n).ToArray()));
			if (File.Exists(stem + ".json")) return stem + ".json";
			if (File.Exists(stem + ".txt")) return stem + ".txt";
		}
		return null;
	}

	public static int Port(WebApplication app)
	{
		return new Uri(app.Urls.First()).Port;
	}

	public static string DefaultData()
	{
		foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				foreach (string p in new[] { d.FullName, Path.Combine(d.FullName, "GameServer"), Path.Combine(d.FullName, "stubs", "GameServer") })
					if (File.Exists(Path.Combine(p, "GameServer.csproj")) && Directory.Exists(Path.Combine(p, "data"))) return Path.Combine(p, "data");
		return "data";
	}

	public static void Main(string[] args)
	{
		string data = null;
		int port = 8080;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--data") data = args[++i];
			else if (args[i] == "--port") port = int.Parse(args[++i]);
		}
		Echo = true;
		WebApplication app = Start(data ?? DefaultData(), port);
		Console.WriteLine("Game server stand-in on http://127.0.0.1:" + Port(app) + "/ (use it as http_proxy), data: " + Path.GetFullPath(data ?? DefaultData()));
		app.WaitForShutdown();
	}
}
