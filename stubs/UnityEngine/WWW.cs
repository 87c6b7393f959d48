// Stand-in for Unity's WWW, WWWForm and AssetBundle: GET or form POST over HTTP (HttpClient) and file reads,
// finished before the next frame so runs are repeatable; a bundle is a prefab file (DESIGN.md) whose root is mainAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		AssetBundle bundle;

		readonly string url;
		public byte[] bytes { get; private set; } = new byte[0];
		public string error { get; private set; }
		/// <summary>
		/// Always 1 because the transfer has already finished in the constructor, whereas Unity's
		/// WWW reports a value that rises while the download runs.
		/// </summary>
		public float progress { get { return 1f; } }
		public string text
		{
			get
			{
				var s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			// The whole transfer runs here and blocks the caller, whereas Unity's WWW constructor
			// returns at once and downloads in the background.
			try
			{
				if (url.StartsWith("http://") || url.StartsWith("https://")) Fetch(form);
				else ReadFile();
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is HttpRequestException || e is TaskCanceledException || e is UriFormatException)
			{
				error = e is HttpRequestException || e is TaskCanceledException ? "Couldn't connect to host" : e.Message;
			}
		}

		void ReadFile()
		{
			string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
			if (!File.Exists(path)) { error = "Couldn't open file " + path; return; }
			bytes = File.ReadAllBytes(path);
		}

		void Fetch(WWWForm form)
		{
			var uri = new Uri(url);
			// this machine reaches loopback only: any other host fails at once, as without a network
			if (!uri.IsLoopback) { error = "Couldn't resolve host '" + uri.Host + "'"; return; }
			var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, uri);
			if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
			using (var response = client.Send(request))
			{
				using (var ms = new MemoryStream())
				{
					response.Content.ReadAsStream().CopyTo(ms);
					bytes = ms.ToArray();
				}
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle is null && error == null)
					try { bundle = new AssetBundle { mainAsset = Prefab.Parse(text) }; }
					catch (Exception e) when (e is System.Text.Json.JsonException || e is FormatException || e is InvalidOperationException)
					{
						Debug.LogError("The asset bundle '" + url + "' can't be loaded: " + e.Message);
					}
				return bundle;
			}
		}

		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
	}

	public sealed class AssetBundle : Object
	{
		public Object mainAsset { get; internal set; }

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) Object.DestroyImmediate(mainAsset);
			m_Destroyed = true;
		}
	}
}
