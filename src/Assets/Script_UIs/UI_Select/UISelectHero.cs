/*
 * Drives the hero list page used for level-up selection, evolution selection and the hero
 * inventory. Show records the controller's current page, wires the shared hero scroll view to
 * OnClickListIcon, refreshes it, and starts the tutorial on every page except the inventory. A
 * click routes the hero by page: to level-up, to evolution, or to the favourite popup. Back saves
 * a pending favourite change first and navigates only after the SET_FAV reply; otherwise it
 * returns to the remembered menu page, or HERO when none is remembered.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISelectHero : MainUI
{
	private UIHeroScrollView uIHeroScrollView;

	private MainUIController.MainUIPage currentPage;

	public UISelectHero()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		if (this.currentPage == MainUIController.MainUIPage.HEROLEVELUPSELECT)
		{
			this.titleString = StringDefine.TITLE_SELECTLEVELUPHERO;
		}
		else if (this.currentPage == MainUIController.MainUIPage.EVOLUTIONSELECT)
		{
			this.titleString = StringDefine.TITLE_SELECTEVOHERO;
		}
		else
		{
			this.titleString = StringDefine.TITLE_SELECT_HERO;
		}
		this.uIHeroScrollView = this.uIController.uIHeroScrollView;
	}

	public override void Show()
	{
		// The title count shows owned heroes over hero slots, for example '48/50'.
		this.uIController.showTitle(this.titleString, new UITitle.ClickedSortingCallback(this.OnClickOrder), ServerConnection.GetInstance().NumberOfHeroes() + "/" + GlobalData.GetInstance().playerProfile.heroSlot);
		// Read after the title is set and before the scroll view is wired, so OnClickListIcon and
		// UpdateScroll branch on the page this view was opened for.
		this.currentPage = this.uIController.currentPage;
		this.uIHeroScrollView.SetUp(new ScrollHeroCallback(this.OnClickListIcon), 230f, 473f, 690f, -42.618f);
		this.UpdateScroll(false);
		this.uIHeroScrollView.gameObject.SetActive(true);
		this.uIHeroScrollView.Show();
		if (this.currentPage != MainUIController.MainUIPage.INVENTORYHERO)
		{
			this.uIController.playTutorial();
		}
	}

	public override void Hide()
	{
		this.uIHeroScrollView.Hide();
		this.uIHeroScrollView.gameObject.SetActive(false);
		base.Hide();
	}

	public override void onClickBack()
	{
		// favChange and favBagId live on the shared scroll view. Back clears the flag and sends
		// favBagId to the server, leaving navigation to SetFavEventHandler.
		if (this.uIController.uIHeroScrollView.favChange)
		{
			this.uIController.uIHeroScrollView.favChange = false;
			EventManager.GetInstance().addEventListener(ServerEvent.SET_FAV.ToString(), base.gameObject, "SetFavEventHandler", EventManager.Priority.NORMAL);
			ServerConnection.GetInstance().SetFavourite(this.uIController.uIHeroScrollView.favBagId);
		}
		else if (this.uIController.clickedMenuButton == MainUIController.MainUIPage.NONE)
		{
			this.uIController.PageShow(MainUIController.MainUIPage.HERO, true);
		}
		else
		{
			this.uIController.PageShow(this.uIController.clickedMenuButton, true);
			this.uIController.clickedMenuButton = MainUIController.MainUIPage.NONE;
		}
	}

	private void SetFavEventHandler(ServerEvent e)
	{
		// Success navigates the same way Back does, to the remembered page or HERO; failure keeps
		// the page and shows the error popup.
		if (e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			if (this.uIController.clickedMenuButton == MainUIController.MainUIPage.NONE)
			{
				this.uIController.PageShow(MainUIController.MainUIPage.HERO, true);
			}
			else
			{
				this.uIController.PageShow(this.uIController.clickedMenuButton, true);
				this.uIController.clickedMenuButton = MainUIController.MainUIPage.NONE;
			}
		}
		else
		{
			this.uIController.showErrorPopup(e.error, null, null);
		}
	}

	public void OnClickListIcon(HeroSlot heroSlot, BagHeroes bagHero)
	{
		switch (this.currentPage)
		{
		case MainUIController.MainUIPage.HEROLEVELUPSELECT:
			// Heroes with maxLevel 1 are ignored on the level-up page, so no level-up screen opens
			// for them.
			if (bagHero.maxLevel == 1)
			{
				return;
			}
			this.uIController.playTutorial();
			this.uIController.uIHeroLevelUp.SetUp(bagHero);
			this.uIController.PageShow(MainUIController.MainUIPage.HEROLEVELUP, true);
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_select", 0f);
			break;
		case MainUIController.MainUIPage.EVOLUTIONSELECT:
			this.uIController.uIEvolution.setup(bagHero);
			this.uIController.PageShow(MainUIController.MainUIPage.EVOLUTION, true);
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_select", 0f);
			break;
		// Inventory clicks open the favourite popup for the slot instead of changing page; clicks
		// on any other page are ignored.
		case MainUIController.MainUIPage.INVENTORYHERO:
			this.uIController.uIHeroFav.setup(heroSlot, bagHero);
			this.uIController.ShowHeroFav();
			break;
		}
	}

	public void OnClickOrder()
	{
		this.uIController.showSortingPopup(UISortingPopup.SortingType.HERO, new UISortingPopup.SortingUpdateCallback(this.UpdateScroll));
	}

	public void updateOrderLabel(UIDefine.ListOrder listOrder)
	{
		this.uIController.uITitle.setSortingButtonText(listOrder);
	}

	/// <summary>
	/// The slot status refresh depends on the page: level-up and evolution selection each have
	/// their own, while the inventory only re-sorts (when updateList is true) and refreshes icons.
	/// The order setting string must parse as an int.
	/// </summary>
	public void UpdateScroll(bool updateList = false)
	{
		this.updateOrderLabel((UIDefine.ListOrder)int.Parse(GlobalData.GetInstance().gameSetting.heroOrder));
		if (updateList)
		{
			this.uIHeroScrollView.UpdateBagHeroesByOrder();
		}
		switch (this.currentPage)
		{
		case MainUIController.MainUIPage.HEROLEVELUPSELECT:
			this.uIHeroScrollView.UpdateSlotStatus_HEROLEVELUPSELECT();
			break;
		case MainUIController.MainUIPage.EVOLUTIONSELECT:
			this.uIHeroScrollView.UpdateSlotStatus_EVOLUTIONSELECT();
			break;
		}
		this.uIHeroScrollView.UpdateAllIcon(false);
	}
}
