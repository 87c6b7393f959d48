// The host: dotnet run --project host -- --server URL [--server URL2] --data DIR
// Builds the main scene, then reads one command a line from standard input (see Commands).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class HostProgram
{
	public static int Main(string[] args)
	{
		var servers = new List<string>();
		string data = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--server") servers.Add(args[i + 1].EndsWith("/") ? args[i + 1] : args[i + 1] + "/");
			else if (args[i] == "--data") data = args[i + 1];
		}
		if (servers.Count == 0 || data == null)
		{
			Console.Error.WriteLine("usage: host --server URL [--server URL2 ...] --data DIR");
			return 1;
		}
		Directory.CreateDirectory(data);
		Application.persistentDataPath = Path.GetFullPath(data);
		Commands.Start(servers.ToArray());
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			if (!Commands.Execute(line)) break;
		return 0;
	}
}
