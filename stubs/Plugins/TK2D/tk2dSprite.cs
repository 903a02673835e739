// Stands in for 2D Toolkit's tk2dSprite: holds its color (nothing is drawn).
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	Color m_Color = Color.white;

	public Color color { get { return m_Color; } set { m_Color = value; } }
}
