// Stand-in for the Unity engine: the UI InputField, holding the text typed in.
namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		string m_Text = "";

		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}
}
