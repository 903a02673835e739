// Stand-in for the Unity engine: the UI Text component, with its font size, alignment and an estimated preferred size.
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
}

namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		static readonly Regex s_RichTextTag = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");
		const float LineHeight = 1.15f;

		string m_Text = "";
		int m_FontSize = 14;
		TextAnchor m_Alignment = TextAnchor.UpperLeft;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }

		// No font is rasterized, so the preferred size is an estimate: a glyph is half the font size wide
		// (the full size for wide scripts such as CJK), a line 1.15 times the font size high, and lines wrap at the rect's width.
		public virtual float preferredWidth
		{
			get
			{
				float width = 0f;
				foreach (string line in Paragraphs()) width = Mathf.Max(width, Width(line));
				return width;
			}
		}
		public virtual float preferredHeight
		{
			get
			{
				float wrap = rectTransform != null ? rectTransform.rect.width : 0f;
				int lines = 0;
				foreach (string line in Paragraphs())
					lines += wrap > 0f ? Mathf.Max(1, Mathf.CeilToInt(Width(line) / wrap)) : 1;
				return lines * m_FontSize * LineHeight;
			}
		}

		string[] Paragraphs() { return s_RichTextTag.Replace(m_Text, "").Split('\n'); }

		float Width(string line)
		{
			float width = 0f;
			foreach (char c in line) width += c >= '\u1100' ? m_FontSize : m_FontSize * 0.5f;
			return width;
		}
	}
}
