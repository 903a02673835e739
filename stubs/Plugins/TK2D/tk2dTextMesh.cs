// Stands in for 2D Toolkit's tk2dTextMesh: holds the text and its color (nothing is drawn).
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	string m_Text = "";
	Color m_Color = Color.white;

	public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	public Color color { get { return m_Color; } set { m_Color = value; } }
}
