/*
 * Carries one piece to a fuse-selection cell, together with a getter for the current
 * UIEquipFuseData, read at each redraw, and the callback used when the cell is tapped.
 */
using UnityEngine;
using System;

public class UIEquipFuseSelection_GridViewData : GridViewData 
{
	public UIEquipmentData equipmentData { get; private set; }
	
	public Func<UIEquipFuseData> GetCurrentFuseData { get; private set; }
	public Action<UIEquipmentData> onEquipmentSelect { get; private set; }
	
	public UIEquipFuseSelection_GridViewData( UIEquipmentData equipmentData, Func<UIEquipFuseData> GetCurrentFuseData, Action<UIEquipmentData> onEquipmentSelect )
	{
		this.equipmentData = equipmentData;
		this.GetCurrentFuseData = GetCurrentFuseData;
		this.onEquipmentSelect = onEquipmentSelect;
	}
}
