// Stand-in for the Unity engine: the UI Image (a sprite) and RawImage (a texture) components.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		Sprite m_Sprite;
		float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

		/// <summary>The sprite's width in canvas units (the canvas' 100 reference pixels per unit).</summary>
		public virtual float preferredWidth { get { return m_Sprite == null ? 0f : m_Sprite.rect.width * 100f / m_Sprite.pixelsPerUnit; } }

		/// <summary>Sizes the rect to the sprite's pixels (at the canvas' 100 reference pixels per unit).</summary>
		public void SetNativeSize()
		{
			if (m_Sprite == null || rectTransform == null) return;
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = new Vector2(preferredWidth, m_Sprite.rect.height * 100f / m_Sprite.pixelsPerUnit);
		}
	}

	public class RawImage : MaskableGraphic
	{
		Texture m_Texture;

		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }

		public void SetNativeSize()
		{
			if (m_Texture == null || rectTransform == null) return;
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = new Vector2(m_Texture.width, m_Texture.height);
		}
	}
}
