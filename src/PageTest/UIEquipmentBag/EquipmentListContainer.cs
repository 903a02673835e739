using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// The frame of an equipment list page (made from MainUIConfig.equipmentListContainer_GO): the list's container, the
/// sorting button, the count panel and, on the equipment bag, the mode tabs (Game.runtimeData.equipmentBagMode)
/// and the selected equipment's favourite and sell buttons
/// </summary>
public class EquipmentListContainer : iMono
{
	public RectTransform container;
	public Button sortButton;
	public Text sortLabel;
	public MainUICountPanel countPanel;

	public GameObject modePanel_GO;
	public Button normalModeButton;
	public Button fuseModeButton;
	public Button mergeModeButton;

	public GameObject selectedPanel_GO;
	public Button favouriteButton;
	public GameObject favouriteMark_GO;
	public Button sellButton;

	private SortAndFilter.Type sortingType;
	private Action onSort;
	private Action onModeChange;
	private Action<int> onSellSingle;
	private Action<int> onRefresh;
	private UIEquipmentData selectedEquipment;

	public static EquipmentListContainer Get(RectTransform parent_RT)
	{
		return InstantiateAt<EquipmentListContainer>(MainUIConfig.GetInstance().equipmentListContainer_GO, parent_RT, true);
	}

	public void Setup(SortAndFilter.Type sortingType, Action onSort)
	{
		Setup(sortingType, onSort, null, null, null);
	}

	public void Setup(SortAndFilter.Type sortingType, Action onSort, Action onModeChange, Action<int> onSellSingle, Action<int> onRefresh)
	{
		this.sortingType = sortingType;
		this.onSort = onSort;
		this.onModeChange = onModeChange;
		this.onSellSingle = onSellSingle;
		this.onRefresh = onRefresh;

		sortLabel.text = SortAndFilter.GetOrderingText(SortAndFilter.GetSavedOrdering(sortingType));
		sortButton.onClick.AddListener(OnClicked_Sort);

		modePanel_GO.SetActive(onModeChange != null);
		normalModeButton.onClick.AddListener(() => OnClicked_Mode(EquipmentBagMode.NORMAL));
		fuseModeButton.onClick.AddListener(() => OnClicked_Mode(EquipmentBagMode.CAN_FUSE));
		mergeModeButton.onClick.AddListener(() => OnClicked_Mode(EquipmentBagMode.CAN_MERGE));
		RefreshModeButtons();

		favouriteButton.onClick.AddListener(OnClicked_Favourite);
		sellButton.onClick.AddListener(OnClicked_Sell);
		SelectEquipment(null);
	}

	public void SetCount(int max, int current)
	{
		countPanel.Setup(current, max);
	}

	/// <summary>Shows the favourite and sell buttons of the equipment selected on the bag (none: hidden).</summary>
	public void SelectEquipment(UIEquipmentData equipmentData)
	{
		selectedEquipment = equipmentData;
		selectedPanel_GO.SetActive(equipmentData != null && onSellSingle != null);
		if (equipmentData != null)
		{
			favouriteMark_GO.SetActive(equipmentData.isFavourited);
			sellButton.interactable = equipmentData.canSell;
		}
	}

	void RefreshModeButtons()
	{
		normalModeButton.interactable = Game.runtimeData.equipmentBagMode != EquipmentBagMode.NORMAL;
		fuseModeButton.interactable = Game.runtimeData.equipmentBagMode != EquipmentBagMode.CAN_FUSE;
		mergeModeButton.interactable = Game.runtimeData.equipmentBagMode != EquipmentBagMode.CAN_MERGE;
	}

	void OnClicked_Sort()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		MainUIConfig.GetInstance().GetSortingPopup().SetupAndShow(new MainUISortingPopup.Setting(sortingType, (haveUpdate, order, filter) => {
			sortLabel.text = SortAndFilter.GetOrderingText(order);
			if (haveUpdate)
			{
				onSort();
			}
		}));
	}

	void OnClicked_Mode(EquipmentBagMode mode)
	{
		if (onModeChange != null && Game.runtimeData.equipmentBagMode != mode)
		{
			Game.runtimeData.equipmentBagMode = mode;
			RefreshModeButtons();
			onModeChange();
		}
	}

	void OnClicked_Favourite()
	{
		if (selectedEquipment != null)
		{
			selectedEquipment.SetFavourite(!selectedEquipment.isFavourited);
			SelectEquipment(selectedEquipment);
			onRefresh(selectedEquipment.bagID);
		}
	}

	void OnClicked_Sell()
	{
		if (selectedEquipment != null && selectedEquipment.canSell)
		{
			onSellSingle(selectedEquipment.bagID);
		}
	}
}
