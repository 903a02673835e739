/*
 * Draws one equipment bag cell. The cell is dimmed when a different bag ID is selected, and shown
 * normally when none is selected (-1) or when it is the selection. Taps go to the cell data's
 * callback and long taps open the inventory equipment popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEquipmentBag_GridViewObject : GridViewObject
{
	private SlotIcon slotIcon;
	public RectTransform slotIconContainer_RT;
	
	protected override void Refresh (GridViewData gridViewData)
	{
		UIEquipmentBag_GridViewData data = (UIEquipmentBag_GridViewData)gridViewData;
		
		if( this.slotIcon == null )
		{
			this.slotIcon = SlotIcon.Load( slotIconContainer_RT );
		}
		
		SlotIcon.VisibleType visibleType = SlotIcon.VisibleType.NORMAL;
		
		int selectedBagID = data.GetSelectedBagID();
		if( selectedBagID >= 0 && selectedBagID != data.equipmentData.bagID )
		{
			visibleType = SlotIcon.VisibleType.DIM;
		}
		
		data.slotIconData.SetVisibleType( visibleType );
		this.slotIcon.Setup(data.slotIconData);
		this.slotIcon.SetOnClick( () => {data.onSelected(data.equipmentData);} );
		this.slotIcon.SetOnLongTapAsEquipmentIcon ( UIEquipmentPopup.Mode.INVENTORY, false );
	}
	
	public void OnDestroy()
	{
		if (this.slotIcon != null)
		{
			this.slotIcon.Unload();
		}
	}
}
