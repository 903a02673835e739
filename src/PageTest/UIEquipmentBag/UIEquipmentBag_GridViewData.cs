/*
 * Grid cell data for the equipment bag: the piece, its tap callback, and a getter for the selected
 * bag ID read at each redraw. The icon data is built once, using the value type from the saved
 * EQUIP sort settings.
 */
using System;

public class UIEquipmentBag_GridViewData : GridViewData
{
	public UIEquipmentData equipmentData { get; private set; }
	
	public Action<UIEquipmentData> onSelected { get; private set; }
	public Func<int> GetSelectedBagID { get; private set; }
	
	public SlotIconData slotIconData;
	
	public UIEquipmentBag_GridViewData( UIEquipmentData equipmentData, Action <UIEquipmentData> onSelected, Func<int> GetSelectedBagID )
	{
		this.equipmentData = equipmentData;
		this.onSelected = onSelected;
		this.GetSelectedBagID = GetSelectedBagID;
		
		slotIconData = new SlotIconData(equipmentData)
			.SetEquipmentValueType(SortAndFilter.GetEquipmentIconValueType(SortAndFilter.Type.EQUIP));
	}
}
