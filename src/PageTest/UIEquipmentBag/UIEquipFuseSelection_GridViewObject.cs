/*
 * Draws one fuse-selection cell. On every redraw it reads the current plan from the cell data to
 * choose the icon's look and to decide whether taps reach onEquipmentSelect. The slot icon is
 * loaded into slotIconContainer_RT on the first refresh, reused afterwards and unloaded on
 * destroy.
 */
using UnityEngine;

public class UIEquipFuseSelection_GridViewObject : GridViewObject
{
	private SlotIcon slotIcon;
	public RectTransform slotIconContainer_RT;

	protected override void Refresh (GridViewData gridViewData)
	{
		UIEquipFuseSelection_GridViewData data = (UIEquipFuseSelection_GridViewData)gridViewData;
		
		if( this.slotIcon == null )
		{
			this.slotIcon = SlotIcon.Load( slotIconContainer_RT );
		}
		
		UIEquipFuseData fuseData = data.GetCurrentFuseData();
		
		bool isInteractable = false;
		
		SlotIconData slotIconData = new SlotIconData( data.equipmentData, true, true )
			.SetIsAutoLongTapAction( true );
		
		
		if( fuseData.haveCurrentHistory )
		{
			UIEquipFuseHistory history = fuseData.currentHistory;
			
			// The first pick shows as selection 1 and stays tappable, so tapping it again
			// deselects it.
			if( history.equipA.bagID == data.equipmentData.bagID )
			{
				slotIconData.SetSelection( 1 ).SetVisibleType( SlotIcon.VisibleType.DARK );
				isInteractable = true;
			}
			else if( history.canFusion )
			{
				// With a pair complete, the second pick shows as selection 2 and every other cell
				// is dimmed; none of them is tappable.
				if( history.equipB.bagID == data.equipmentData.bagID )
				{
					slotIconData.SetSelection( 2 ).SetVisibleType( SlotIcon.VisibleType.DARK );
				}
				else
				{
					slotIconData.SetVisibleType( SlotIcon.VisibleType.DIM );
				}
			}
			else if( ( !data.equipmentData.isWildCard && history.equipA.equipmentID != data.equipmentData.equipmentID ) ||
					 ( history.equipA.level != data.equipmentData.level || history.equipA.maxLevel == history.equipA.level ) ||
			         ( ( history.equipA.isFavourited || history.equipA.isEquipped ) && ( data.equipmentData.isFavourited || data.equipmentData.isEquipped ) ) ||
			         ( ( data.equipmentData.level >= 10 && !data.equipmentData.isWildCard ) ) ||
			         ( ( data.equipmentData.isEquipped || data.equipmentData.isFavourited ) && data.equipmentData.isWildCard )
			       )
			{
				slotIconData.SetVisibleType( SlotIcon.VisibleType.DIM );
			}
			else
			{
				slotIconData.SetVisibleType( SlotIcon.VisibleType.NORMAL );
				isInteractable = true;
			}
		}
		else
		{
			// With nothing picked, wild cards are dimmed and not tappable because Select refuses
			// them as a first pick.
			if( data.equipmentData.isWildCard )
			{
				slotIconData.SetVisibleType( SlotIcon.VisibleType.DIM );
			}
			else
			{
				slotIconData.SetVisibleType( SlotIcon.VisibleType.NORMAL );
				isInteractable = true;
			}
		}

		this.slotIcon.Setup( slotIconData );
			
		if ( isInteractable)
		{
			this.slotIcon.SetOnClick( () => {data.onEquipmentSelect( data.equipmentData );} );
		}
	}
	
	public void OnDestroy()
	{
		if (this.slotIcon != null)
		{
			this.slotIcon.Unload();
		}
	}
}
