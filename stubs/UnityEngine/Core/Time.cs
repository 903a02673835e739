// Stand-in for the Unity engine: simulated time; a frame advances it by a fixed step without sleeping.
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The unscaled length of one simulated frame.</summary>
		public const float FrameStep = 0.02f;
		static bool s_InFixed;
		static float s_DeltaTime;

		public static float time { get; private set; }
		public static float fixedTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return FrameStep; } }

		internal static void Reset() { time = fixedTime = unscaledTime = 0f; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
		internal static void BeginFrame()
		{
			frameCount++;
			unscaledTime += FrameStep;
			s_DeltaTime = FrameStep * timeScale;
			time += s_DeltaTime;
		}
		internal static void BeginFixed() { fixedTime += fixedDeltaTime; s_InFixed = true; }
		internal static void EndFixed() { s_InFixed = false; }
		internal static void EndFrame() { s_InFixed = false; }
	}
}
