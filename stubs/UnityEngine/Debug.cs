// Stand-in for Unity's Debug and Time: log lines go to standard output ("WARNING: ", "ERROR: "),
// game time advances by the host's frames.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Console.Out.WriteLine("WARNING: " + Text(message)); }
		public static void LogError(object message) { Console.Out.WriteLine("ERROR: " + Text(message)); }
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt;
			time += dt;
		}
		internal static void Reset()
		{
			time = deltaTime = 0f;
			frameCount = 0;
		}
	}
}
