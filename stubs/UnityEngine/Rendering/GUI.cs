// Stand-in for the Unity engine: the immediate-mode GUI; nothing is drawn, the controls return what they were given.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool enabled { get; set; } = true;
		public static string TextArea(Rect position, string text) { return text; }
	}
}
