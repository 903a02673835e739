/*
 * Drives the equipment list page shared by the inventory and fuse flows. Show sets the title with
 * owned/slot counts, records the controller's current page, points the shared equipment scroll
 * view at OnClickListIcon and refreshes it. Clicks act by page: the inventory page opens the
 * favourite popup for the item, the fuse page opens the fuse confirmation, and any other page does
 * nothing. Back either saves a pending favourite change first, navigating only once SET_FAV
 * succeeds, or returns straight to the remembered menu page.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISelectEQ : MainUI
{
	private UIEQScrollView uIEQScrollView;

	private MainUIController.MainUIPage currentPage;

	public UISelectEQ()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		if (this.currentPage == MainUIController.MainUIPage.INVENTORYEQ)
		{
			this.titleString = StringDefine.TITLE_EQUIP_BAG;
		}
		else if (this.currentPage == MainUIController.MainUIPage.FUSEEQUIP)
		{
			this.titleString = StringDefine.TITLE_EQUIP_FUSE;
		}
		else
		{
			this.titleString = StringDefine.TITLE_SELECT_EQUIP;
		}
		this.uIEQScrollView = this.uIController.uIEQScrollView;
	}

	public override void Show()
	{
		this.uIController.showTitle(this.titleString, new UITitle.ClickedSortingCallback(this.OnClickOrder), ServerConnection.GetInstance().NumberOfEquips() + "/" + GlobalData.GetInstance().playerProfile.equipSlot);
		// Recorded on every Show, so later clicks and refreshes follow the page this view was
		// opened for.
		this.currentPage = this.uIController.currentPage;
		this.uIEQScrollView.SetUp(new ScrollEquipCallback(this.OnClickListIcon), 230f, 473f, 690f, -42.618f);
		this.UpdateScroll(false);
		this.uIEQScrollView.gameObject.SetActive(true);
		this.uIEQScrollView.Show();
	}

	public override void Hide()
	{
		this.uIEQScrollView.Hide();
		this.uIEQScrollView.gameObject.SetActive(false);
		base.Hide();
	}

	public override void onClickBack()
	{
		// favChange and favBagId live on the shared scroll view. The flag is cleared before the
		// request, and navigation is left to SetFavEventHandler.
		if (this.uIController.uIEQScrollView.favChange)
		{
			this.uIController.uIEQScrollView.favChange = false;
			EventManager.GetInstance().addEventListener(ServerEvent.SET_FAV.ToString(), base.gameObject, "SetFavEventHandler", EventManager.Priority.NORMAL);
			ServerConnection.GetInstance().SetEquipFavourite(this.uIController.uIEQScrollView.favBagId);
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

	public void OnClickListIcon(EQSlot eqSlot, EquipmentsServerData eqData)
	{
		MainUIController.MainUIPage mainUIPage = this.currentPage;
		if (mainUIPage != MainUIController.MainUIPage.INVENTORYEQ)
		{
			if (mainUIPage == MainUIController.MainUIPage.FUSEEQUIP)
			{
				this.uIController.ShowFuseEquipConfirm(1, null, null, null);
				AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_select", 0f);
			}
		}
		else
		{
			this.uIController.uIEquipFav.setup(eqSlot, eqData);
			this.uIController.ShowEquipFav();
		}
	}

	public void OnClickOrder()
	{
		this.uIController.showSortingPopup(UISortingPopup.SortingType.EQUIP, new UISortingPopup.SortingUpdateCallback(this.UpdateScroll));
	}

	public void updateOrderLabel(UIDefine.ListOrder listOrder)
	{
		this.uIController.uITitle.setSortingButtonText(listOrder);
	}

	/// <summary>
	/// Reads the saved order setting, a numeric string parsed into ListOrder (int.Parse throws if
	/// it isn't numeric), and updates the title button. It re-sorts only when updateList is true,
	/// then refreshes slot states and icons.
	/// </summary>
	public void UpdateScroll(bool updateList = false)
	{
		this.updateOrderLabel((UIDefine.ListOrder)int.Parse(GlobalData.GetInstance().gameSetting.equipOrder));
		if (updateList)
		{
			this.uIEQScrollView.UpdateEquipByOrder();
		}
		this.uIEQScrollView.UpdateSlotStatus_SELECTEQUIP();
		this.uIEQScrollView.UpdateAllIcon(false);
	}

	/// <summary>
	/// Runs on the SET_FAV reply. Success navigates the same way Back does; failure keeps the page
	/// and shows the error popup.
	/// </summary>
	private void SetFavEventHandler(ServerEvent e)
	{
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
}
