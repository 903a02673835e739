/*
 * Shows the shared hero scroll view as a browsable list: Show gives it this page's click handler
 * and layout values, redraws its icons and then activates it, while Hide reverses those steps
 * before the base hide. Tapping an icon opens that hero's profile.
 */
using UnityEngine;

public class UIHeroGallery : MainUI
{
	private UIHeroScrollView uIHeroScrollView;

	protected override void Awake ()
	{
		base.Awake ();

		titleString = StringDefine.TITLE_HERO_GALLERY;
		uIHeroScrollView = uIController.uIHeroScrollView;
	}

	public override void Show ()
	{
		base.Show ();

		uIHeroScrollView.SetUp (OnClickListIcon, 230, 473, 690, -42.618f);
		UpdateScroll ();
		uIHeroScrollView.gameObject.SetActive (true);
		uIHeroScrollView.Show ();
	}

	public override void Hide ()
	{
		uIHeroScrollView.Hide ();
		uIHeroScrollView.gameObject.SetActive (false);
		base.Hide ();

	}

	public override void onClickBack ()
	{
		uIController.PageShow (MainUIController.MainUIPage.LOGBOOK, true);
	}

	public void OnClickListIcon (HeroSlot heroSlot, BagHeroes bagHero)
	{
		heroSlot.button.SetDisableOne ();

		uIController.ShowHeroProfile(bagHero, false, true, false, false);
	}

	public void UpdateScroll (bool updateList = false)
	{
		// The bag list is re-sorted only when asked; otherwise the icons are just redrawn in the
		// current order.
		if (updateList == true)
		{
			uIHeroScrollView.UpdateBagHeroesByOrder ();
		}
		uIHeroScrollView.UpdateAllIcon (false);
	}
}
