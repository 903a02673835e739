// Stand-in for the Unity engine: the screen (a portrait phone by default; the host may change it) and the device's info.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static float dpi { get; set; } = 480f;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get; set; } = "Stand-in Phone";
		public static string deviceName { get; set; } = "stand-in";
		public static string operatingSystem { get; set; } = "Android OS 9 / API-28";
	}
}
