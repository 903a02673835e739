/*
 * Toggles the hero story panel with a 0.3 second slide and fade, creating the panel on first open.
 * isShow flips only when a tween finishes, and an event-system hold is kept while the tween runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroProfilePopup_MoreInfoController : iMono
{
	public bool isShow = false;
	
	UIHeroProfilePopup heroProfile;

	public GameObject moreInfoPrefab;
	public RectTransform moreInfoContainer_RT;
	UIHeroProfilePopup_MoreInfo moreInfo;
	public CanvasGroup moreInfoCanvasGroup;
	
	public void Setup (UIHeroProfilePopup heroProfile)
	{
		this.heroProfile = heroProfile;
	}

	public void OnClicked_StoryButton ()
	{
		if (isShow) {
			PopOut ();
		} else {
			PopUp ();
		}
	}

	void SetupMoreInfo ()
	{
		// The panel is built and set up only once, so later opens show the result of its first
		// Refresh.
		if (moreInfo == null) {
			moreInfo = InstantiateAt<UIHeroProfilePopup_MoreInfo> (moreInfoPrefab, moreInfoContainer_RT, true);
			moreInfo.Setup (heroProfile);
		}
	}
	
	void PopUp ()
	{
		EventSystemManager.AddHold (this, "CardStoryPopup");

		SetupMoreInfo ();
		
		Tween.Add (gameObject, 0.3f,
		      		() => {
			PopInOut (0f);
			moreInfoContainer_RT.gameObject.SetActive (true);
		}, 
			(offset) => {
			PopInOut (offset);
		},
		    	() => {
			isShow = true;
			EventSystemManager.RemoveHold (this, "CardStoryPopup");
		}, EaseType.easeInOutCubic);
	}

	void PopOut ()
	{
		EventSystemManager.AddHold (this, "CardStoryPopout");
		
		Tween.Add (gameObject, 0.3f,
		    		(offset) => {
			PopInOut (1f - offset);
		},
		    		() => {
			isShow = false;
			moreInfoContainer_RT.gameObject.SetActive (false);

			EventSystemManager.RemoveHold (this, "CardStoryPopout");
		}, EaseType.easeInOutCubic);
	}

	void PopInOut (float offset)
	{
		// Offset 0 puts the panel at its height minus 100, for example 300 for a 400-high panel,
		// and offset 1 puts it at -100. Alpha equals the offset.
		moreInfoContainer_RT.anchoredPosition = new Vector2 (0f, Mathf.Lerp (-100f + moreInfoContainer_RT.rect.height, -100f, offset));
		moreInfoCanvasGroup.alpha = offset;
	}
}
