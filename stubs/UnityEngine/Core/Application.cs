// Stand-in for the Unity engine: the application's paths, platform, log callbacks and the old level-loading calls.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public static class Application
	{
		/// <summary>The game's data folder (the project's src/Assets); the host points it at the checkout.</summary>
		public static string dataPath { get; set; } = Path.GetFullPath("src/Assets");
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-player");
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string version { get; set; } = "1.0";

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;
		internal static void Report(string text, string stack, LogType type)
		{
			logMessageReceived?.Invoke(text, stack, type);
			logMessageReceivedThreaded?.Invoke(text, stack, type);
		}

		/// <summary>Set when the game asked to quit; the host ends then.</summary>
		public static bool quitRequested { get; private set; }
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		public static void LoadLevel(string name) { Engine.LoadScene(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.LoadScene(name, true); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadScene(name, false); }
		/// <summary>The scene at that place in the build's scene list (the host's table).</summary>
		public static void LoadLevel(int index) { Engine.LoadScene(Engine.SceneNameAt(index), false); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadScene(Engine.SceneNameAt(index), false); }
	}
}
