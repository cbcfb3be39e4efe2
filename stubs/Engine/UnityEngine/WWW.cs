// Stand-in for UnityEngine.WWW and WWWForm (Unity engine): real HTTP through one shared System.Net.Http.HttpClient
// (default proxy, so http_proxy applies). A GET, or a form-urlencoded POST when the form has fields; started at once.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static System.Net.Http.HttpClient client;
		internal static int pending;
		volatile bool done;
		byte[] body;
		string err;
		AssetBundle bundle;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			Interlocked.Increment(ref pending);
			Task.Run(() => Fetch(url, form));
		}

		async Task Fetch(string url, WWWForm form)
		{
			try
			{
				if (client == null) Interlocked.CompareExchange(ref client, new System.Net.Http.HttpClient(), null);
				HttpResponseMessage r = form != null && form.fields.Count > 0
					? await client.PostAsync(url, new FormUrlEncodedContent(form.fields))
					: await client.GetAsync(url);
				body = await r.Content.ReadAsByteArrayAsync();
				if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { err = e.Message; }
			finally
			{
				if (body == null) body = new byte[0];
				done = true;
				Interlocked.Decrement(ref pending);
			}
		}

		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? err : null; } }
		public string text { get { return done ? Encoding.UTF8.GetString(body).TrimStart('\uFEFF') : ""; } }

		// Nothing is in a downloaded bundle here: a plain empty AssetBundle when the download worked.
		public AssetBundle assetBundle { get { if (done && err == null && bundle == null) bundle = new AssetBundle(); return bundle; } }

		public AudioClip GetAudioClip(bool threeD) { return new AudioClip(); }

		// Nothing is cached here: every call downloads.
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}

	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}
}
