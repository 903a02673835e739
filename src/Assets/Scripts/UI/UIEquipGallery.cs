/*
 * A logbook page that lists all equipment in the controller's shared scroll view. Tapping an icon
 * opens the equipment detail popup. Show points the shared view at this page's callback and layout
 * before refreshing it, and Hide deactivates the view again.
 */
using UnityEngine;

public class UIEquipGallery : MainUI
{  
	UIEQScrollView uIEQScrollView; 

	protected override void Awake()
	{
		base.Awake();
		this.titleString = StringDefine.TITLE_EQUIP_GALLERY;
		uIEQScrollView = this.uIController.uIEQScrollView;
	}

	public override void Show()
	{ 
		base.Show();
		uIEQScrollView.SetUp(OnClickListIcon,230,473,690,-42.618f);
		UpdateScroll();
		uIEQScrollView.gameObject.SetActive(true);
		uIEQScrollView.Show();
	}

	public override void Hide()
	{
		uIEQScrollView.Hide();
		uIEQScrollView.gameObject.SetActive(false);
		base.Hide();
	}

	public override void onClickBack()
	{
		uIController.PageShow(MainUIController.MainUIPage.LOGBOOK);
	}

	public void OnClickListIcon(EQSlot eqSlot, EquipmentsServerData eqData )
	{
		// setup has to run before ShowEquipFav, because the popup draws from the data passed here.
		uIController.uIEquipFav.setup(eqSlot, eqData);
		uIController.ShowEquipFav();
	}
	
	public void UpdateScroll(bool updateList = false)
	{ 
		// remenber to setup ordered item list  
		if(updateList)
		{ 
			// Reordering happens only on request; the default call just redraws the icons in their
			// current order.
			uIEQScrollView.UpdateEquipByOrder();
		}
		
		uIEQScrollView.UpdateAllIcon(); 

		
	}
}
