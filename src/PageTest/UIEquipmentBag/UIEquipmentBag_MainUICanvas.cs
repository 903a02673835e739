/*
 * Equipment bag page. It builds the owned equipment for the current bag mode, sorts it with the
 * saved order and shows it in a grid, with an action panel for one selected piece. selectedBagID,
 * -1 for none, is shared by the cells, the panel and the list container; every change is followed
 * by RefreshActionPanel and a grid redraw. Pending favourite changes are sent before leaving or
 * selling, and the list is rebuilt when each request returns.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UIEquipmentBag_MainUICanvas : MainUICanvas 
{
	public GameObject gridViewObjectPrefab;
	
	public GridView< UIEquipmentBag_GridViewData, UIEquipmentBag_GridViewObject > gridView;
	public RectTransform equipmentListContainer_RT;
	private EquipmentListContainer equipmentListContainer;
	
	public UIEquipmentBag_ActionPanel actionPanel;
	public UnityEngine.UI.Button sellMoreButton;
	
	public GameObject sellConfirmation_Prefab;
	
	private List<UIEquipmentData> equipments = new List<UIEquipmentData>();
	private int selectedBagID = -1;
	
	public override MainUITitleBar.Setting SetupTitleBar ()
	{
		MainUITitleBar.Setting setting = new MainUITitleBar.Setting ("TITLE_EQUIP_BAG");

		return setting;
	}
	
	public override void OnClickBack ()
	{
		// With a selection, Back only clears it; otherwise it goes to the main page.
		if( selectedBagID > 0 )
		{
			selectedBagID = -1;
			RefreshActionPanel();
			gridView.UpdateAll();
		}
		else
		{
			Game.mainUIController.PageShow (MainUIController.MainUIPage.MAIN);
		}
	}
	
	public override void Setup ()
	{
		// setup parameter
		int paramBagID = this.GetParameter<int> (0);
		// A positive bag ID passed to the page starts out selected.
		if (paramBagID > 0) 
		{
			selectedBagID = paramBagID;
		}

		
		this.equipmentListContainer = EquipmentListContainer.Get( equipmentListContainer_RT );
		// The callbacks are, in order: re-sort and redraw; clear the selection, rebuild the list
		// and redraw; open the sell confirmation for a bag ID; redraw only the cell holding a
		// given bag ID, when a grid object exists for it.
		this.equipmentListContainer.Setup( SortAndFilter.Type.EQUIP, () => {RefreshUI();}, () => {selectedBagID = -1; UpdateList(); RefreshUI();}, x => OnClicked_SellSingle( x ), bagID => {var foundData = gridView.GetCurrentDatas().ToList().Find( x => x.equipmentData.bagID == bagID ); if(foundData != null ){var obj = gridView.GetCurrentObjectByIndex( foundData.gridViewIndex ); if( obj != null ){obj.UpdateContent();}}} );
		


		GridViewSetting gridViewSetting = GridViewPreset.GetPreset ( GridViewPreset.Type.EQUIPMENT_BASIC, this.gridViewObjectPrefab, this.equipmentListContainer.container );
		// Keeping the scroll position lets RefreshUI restore it when it rebuilds the grid.
		gridViewSetting.SetOnPositionUpdate( (float np, float ap) => {storedScrollPosition = np;} );
		gridViewSetting.objectsPaddingY = 10f;
		
		this.gridView = new GridView< UIEquipmentBag_GridViewData, UIEquipmentBag_GridViewObject >( gridViewSetting );
		// UpdateList only fills equipments. RefreshUI needs both the grid and the list container,
		// and RefreshActionPanel needs the panel to be set up.
		UpdateList();
		
		
		this.actionPanel.Setup();
		
		this.RefreshUI();
		this.RefreshActionPanel();
		
		base.Setup ();
	}

	#region Update
	
	private void OnSelectedEquipment( UIEquipmentData equipmentData )
	{
		if( this.selectedBagID == equipmentData.bagID )
		{
			AudioController.Play( "Sounds/SFX Master/ogg/UI/General/character_weapon_deselect" );
			selectedBagID = -1;
			RefreshActionPanel();
		}
		else
		{
			AudioController.Play( "Sounds/SFX Master/ogg/UI/General/character_weapon_select" );
			selectedBagID = equipmentData.bagID;
			RefreshActionPanel();
		}
		
		this.gridView.UpdateAll();
	}
	
	private void UpdateList()
	{
		equipments = new List<UIEquipmentData>();
		
		// NORMAL lists every piece. CAN_FUSE lists non-wild cards that can fuse with some bag
		// piece, with wild cards counted as partners. CAN_MERGE lists pieces that have a merge.
		if( Game.runtimeData.equipmentBagMode == EquipmentBagMode.NORMAL )
		{
			foreach( UIEquipmentData equipData in Game.runtimeData.db.equipmentBagTable.dataList )
			{
				equipments.Add( equipData );
			}
		}
		else if( Game.runtimeData.equipmentBagMode == EquipmentBagMode.CAN_FUSE )
		{
			List<UIEquipmentData> all = new List<UIEquipmentData>();
			List<UIEquipmentData> possibleTargets = new List<UIEquipmentData>();
			
			foreach( UIEquipmentData equipData in Game.runtimeData.db.equipmentBagTable.dataList )
			{
				if( !equipData.isWildCard )
				{
					all.Add ( equipData );
				}
				possibleTargets.Add( equipData );
			}
			
			foreach( UIEquipmentData equipData in all )
			{
				if( equipData.CanFuseWith( possibleTargets ) )
				{
					equipments.Add( equipData );
				}
			}
		}
		else if( Game.runtimeData.equipmentBagMode == EquipmentBagMode.CAN_MERGE )
		{
			foreach( UIEquipmentData equipData in Game.runtimeData.db.equipmentBagTable.dataList )
			{
				if( equipData.haveMerge )
				{
					equipments.Add( equipData );
				}
			}
		}
	}
	
	private void RefreshActionPanel()
	{
		// When selectedBagID matches no piece, including -1, the panel shows its description and
		// the sell-more button appears.
		UIEquipmentData currentEquipmentData = equipments.Find( x => x.bagID == selectedBagID );
		equipmentListContainer.SelectEquipment( currentEquipmentData );
		this.actionPanel.Refresh( currentEquipmentData );
		sellMoreButton.gameObject.SetActive( currentEquipmentData == null );
	}
	
	private void RefreshUI()
	{
		equipments = SortAndFilter.GetSortedEquipments( equipments, SortAndFilter.GetSavedOrdering( SortAndFilter.Type.EQUIP ) );
		
		List< UIEquipmentBag_GridViewData > list = new List<UIEquipmentBag_GridViewData>();
		foreach( UIEquipmentData equipmentData in this.equipments )
		{
			// Each cell reads selectedBagID through a closure, so UpdateAll reflects later
			// selection changes without rebuilding the data.
			list.Add( new UIEquipmentBag_GridViewData( equipmentData, OnSelectedEquipment, () => {return this.selectedBagID;} ) );
		}
		
		this.gridView.Setup(list.ToArray(), this.storedScrollPosition);
		this.equipmentListContainer.SetCount((int)GlobalData.GetInstance().playerProfile.equipSlot, ServerConnection.GetInstance().NumberOfEquips ());
	}
	
	#endregion
	
	#region Override
	
	public override bool ShouldDismiss (MainUIController.MainUIPage nextCanvasId, params object[] parameters)
	{
		// When favourite changes are pending, they are sent first and the same PageShow is
		// repeated once the request returns; returning false keeps this page until then.
		bool needSortUpdate = UpdateFavourite( () => {Game.mainUIController.PageShow (nextCanvasId, true, parameters);} );
		
		if( needSortUpdate )
		{
			return false;
		}
		
		return base.ShouldDismiss (nextCanvasId, parameters);
	}
	
	#endregion
	
	
	#region Callbacks
	
	public void OnClicked_Sell()
	{
		AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		
		Game.mainUIController.PageShow (MainUIController.MainUIPage.EQUIPMENT_SELL);
	}
	
	private void OnClicked_SellSingle( int bagID )
	{
		// The confirmation opens only after pending favourites are sent and the grid is re-sorted.
		UpdateFavourite( () => 
		{
			RefreshUI();
			UIEquipmentData ed = Game.runtimeData.db.equipmentBagTable.FindByKey( bagID );
			UIEquipmentSell_Confirmation page = this.Instantiate<UIEquipmentSell_Confirmation>( this.sellConfirmation_Prefab );
			page.SetupAndShow( new List<UIEquipmentData>{ed}, () => 
			{
				// UpdateList runs before RefreshActionPanel, so the panel searches a list without
				// the sold piece.
				new API.Equipment.Sell( new List<UIEquipmentData>{ed}, () => {AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_buy_sell_button"); selectedBagID = -1; UpdateList(); RefreshActionPanel(); RefreshUI();} );
			} );
		}	);
	}
	
	#endregion

	#region livClassroom
	public override int GetLivClassroomGroupID()
	{
		return (int)LogicEventGroupID.GROUP_ID.EQUIP;
	}
	#endregion

	/// <summary>
	/// Returns true when a request was sent; onUpdated then runs after the list is rebuilt. With no
	/// changes, onUpdated runs at once and the method returns false. The request receives the whole
	/// list, not only the changed pieces.
	/// </summary>
	private bool UpdateFavourite( System.Action onUpdated)
	{
		List<UIEquipmentData> changed = this.equipments.FindAll( x => x.isModifiedFavourited );
		
		if( changed != null && changed.Count > 0 )
		{
			new API.Equipment.Favourite( equipments, () => {UpdateList(); onUpdated();} );
			return true;
		}
		
		onUpdated();
		
		return false;
	}
}
