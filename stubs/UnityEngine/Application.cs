// Stand-in for Unity's Application, PlayerPrefs and SystemInfo: an Android phone whose data folder the host
// chooses; OpenURL and Quit are logged, LoadLevel asks the host (Engine.LevelLoader) after the frame;
// PlayerPrefs live in a JSON file in persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		/// <summary>
		/// Settable here; read-only in Unity.
		/// </summary>
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-persistent");
		/// <summary>
		/// Fixed to Android and no editor here; Unity reports where the player runs.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		/// <summary>
		/// Only logged here, unlike Unity, which opens the URL.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[openurl] " + url); }
		public static void Quit()
		{
			Debug.Log("[quit]");
			Engine.QuitRequested = true;
		}
		public static void LoadLevel(int index) { Engine.pendingLevel = index.ToString(); }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, JsonElement> Prefs
		{
			get
			{
				return prefs ?? (prefs = File.Exists(FilePath)
					? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
					: new Dictionary<string, JsonElement>());
			}
		}

		static void Set(string key, object value)
		{
			Prefs[key] = JsonSerializer.SerializeToElement(value);
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : 0; }
		public static float GetFloat(string key) { return Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : 0f; }
		public static string GetString(string key) { return Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : ""; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		// the prefs are read again from the (maybe new) persistentDataPath
		internal static void Reset() { prefs = null; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Always true here; Unity asks the device.
		/// </summary>
		public static bool supportsGyroscope { get { return true; } }
	}
}
