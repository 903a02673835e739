using UnityEngine;

/// <summary>
/// Zooms the hero's profile picture of the hero profile popup in (a tap on the zoom button) and out (a tap on the card)
/// </summary>
public class UIHeroProfilePopup_ZoomController : iMono
{
	const float ZOOM_SCALE = 2f;
	const float ZOOM_DURATION = 0.2f;

	public RectTransform zoomTarget_RT;

	public bool isZoomed { get; private set; }

	UIHeroProfilePopup heroProfilePopup;

	/// <summary>
	/// Resets to scale 1 without a tween, so a reused controller never starts out zoomed.
	/// </summary>
	public void Setup(UIHeroProfilePopup heroProfilePopup)
	{
		this.heroProfilePopup = heroProfilePopup;
		isZoomed = false;
		zoomTarget_RT.localScale = Vector3.one;
	}

	/// <summary>
	/// isZoomed guards against repeated taps: a second ZoomIn while zoomed starts no new tween.
	/// </summary>
	public void ZoomIn()
	{
		if (!isZoomed)
		{
			isZoomed = true;
			Zoom(1f, ZOOM_SCALE);
		}
	}

	public void ZoomOut()
	{
		if (isZoomed)
		{
			isZoomed = false;
			Zoom(ZOOM_SCALE, 1f);
		}
	}

	void Zoom(float from, float to)
	{
		// The tween runs linearly and easeOutCubic shapes the value, so over 0.2 s the scale moves
		// from 1 to 2 quickly at first, then slowly.
		Tween.Add(heroProfilePopup.gameObject, ZOOM_DURATION, (offset) => {
			float scale = Easing.easeOutCubic(from, to, offset);
			zoomTarget_RT.localScale = new Vector3(scale, scale, scale);
		}, EaseType.linear);
	}
}
