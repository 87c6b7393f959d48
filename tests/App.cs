// Test harness: one run of the app as the host starts it, against the content server stand-in
// (started once, in this process, on a loopback port), with a fresh data folder and fresh statics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public sealed class App : IDisposable
{
	public static readonly string ContentDir = Path.Combine(Path.GetTempPath(), "ar-tests-" + Environment.ProcessId, "content");
	public static readonly string ServerUrl = StartServer();
	public readonly string DataDir;
	static int runs;
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	static string StartServer()
	{
		Directory.CreateDirectory(Path.Combine(ContentDir, "files"));
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		string url = "http://127.0.0.1:" + port + "/";
		var entry = Assembly.Load("Server").EntryPoint;
		Exception failed = null;
		var args = new[] { "--urls", url, "--data", ContentDir }; // no App static inside the thread: App is still initialising
		new Thread(() =>
		{
			try { entry.Invoke(null, new object[] { args }); }
			catch (Exception e) { failed = e; }
		}) { IsBackground = true }.Start();
		for (int i = 0; i < 200 && failed == null; i++)
		{
			try { using (var c = new TcpClient("127.0.0.1", port)) return url; }
			catch (SocketException) { Thread.Sleep(50); }
		}
		throw new InvalidOperationException("content server did not start", failed);
	}

	/// <summary>Writes the server's data file and files (paths under files/), then starts the app:
	/// servers are versionContorl's list (default: the stand-in server); dataDir a phone's data folder to reuse.</summary>
	public App(string data = null, Dictionary<string, string> files = null, string[] servers = null, string dataDir = null)
	{
		File.WriteAllText(Path.Combine(ContentDir, "data.json"), data ?? Content.Data());
		foreach (var f in files ?? Content.Files())
		{
			var p = Path.Combine(ContentDir, "files", f.Key);
			Directory.CreateDirectory(Path.GetDirectoryName(p));
			File.WriteAllText(p, f.Value);
		}
		DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "ar-tests-" + Environment.ProcessId, Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataDir);
		Engine.Reset();
		UnityEngine.Random.InitState(++runs); // each run its own device id (LoadingManager draws part of it)
		ARCameraFeed.ShowPicture(null);
		ResetStatics();
		Application.persistentDataPath = DataDir;
		Console.SetOut(log);
		Commands.Start(servers ?? new[] { ServerUrl });
	}

	// The first value of every static of the app's own classes, taken before any of its code runs.
	static readonly List<(FieldInfo field, object value)> firstStatics = typeof(publicvirable).Assembly.GetTypes()
		.Where(t => !t.IsGenericTypeDefinition && !t.Name.StartsWith("<"))
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.Select(f => (f, f.GetValue(null))).ToList();

	// A new app process: every static back to its first value (collections start empty again).
	static void ResetStatics()
	{
		foreach (var (field, value) in firstStatics)
			field.SetValue(null, value is System.Collections.ICollection ? Activator.CreateInstance(value.GetType()) : value);
	}

	/// <summary>Runs each line as the host would read it from standard input.</summary>
	public App Do(params string[] lines)
	{
		foreach (var l in lines) Commands.Execute(l);
		return this;
	}

	public string Log => log.ToString();

	/// <summary>The log written since the mark (Log.Length at that time).</summary>
	public string LogSince(int mark) => Log.Substring(mark);

	public static GameObject Find(string path) => GameObject.Find(path);

	public static mPublicActions PA => (mPublicActions)UnityEngine.Object.FindObjectOfType(typeof(mPublicActions));

	public void Dispose()
	{
		Console.SetOut(console);
		Engine.Reset();
	}
}
