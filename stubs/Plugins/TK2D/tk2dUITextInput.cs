// Stands in for 2D Toolkit's tk2dUITextInput: holds the text typed in.
using UnityEngine;

public class tk2dUITextInput : MonoBehaviour
{
	string m_Text = "";

	public string Text { get { return m_Text; } set { m_Text = value ?? ""; } }
}
