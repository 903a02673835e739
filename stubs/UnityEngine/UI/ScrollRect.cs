// Stand-in for the Unity engine: the UI ScrollRect, holding whether it scrolls vertically and its vertical position.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		bool m_Vertical = true;
		float m_VerticalNormalizedPosition;

		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public float verticalNormalizedPosition { get { return m_VerticalNormalizedPosition; } set { m_VerticalNormalizedPosition = value; } }
	}
}
