/*
 * Lets the player pick sellable equipment from the bag, up to a configured limit, and sell the
 * picked items after a confirmation popup. Setup reads the limit, fills equipmentDatas from the
 * bag table, and builds the sort container and the grid view. Every later change goes through
 * RefreshUI, which rebuilds the grid cells and recomputes the gold total, the button states and
 * the auto-select candidates from selectedBagIds. Grid cells receive delegates back into this
 * class, so they read the current selection when they draw and report taps to OnSelectedEquipment.
 * After a confirmed sale the selection is cleared and the list is rebuilt from the bag table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEquipmentSell_MainUICanvas : MainUICanvas {

    public GameObject gridViewObjectPrefab;
    public GridView<UIEquipmentSell_GridViewData, UIEquipmentSell_GridViewObject> gridView;
    public RectTransform equipmentListContainer_RT;
    private EquipmentListContainer equipmentListContainer;
    public GameObject confirmation_Prefab;

    public Text cost_Label;
    public Button resetButton;
    public Button actionButton;
    public GameObject resetButtonMask;
    public GameObject actionButtonMask;
    public GameObject autoSelectButtonGO;

    private List<UIEquipmentData> equipmentDatas = new List<UIEquipmentData>();
    /// <summary>
    /// Kept in tap order; cells show the index, and the last entry is the template for auto-select.
    /// </summary>
    private List<int> selectedBagIds = new List<int>();
    /// <summary>
    /// Rebuilt on every RefreshUI call as the current selection followed by unselected copies of
    /// the last picked item.
    /// </summary>
    private List<int> autoSelectBagIds = new List<int>();

    /// <summary>
    /// Setup overwrites this with the "equipSell" config value, which also falls back to 10.
    /// </summary>
    private int sellLimit = 10;// default value

    #region mainUICanvas implementations

    public override MainUITitleBar.Setting SetupTitleBar() {
        return new MainUITitleBar.Setting("TITLE_SELL_EQUIP");
    }

    public override void OnClickBack() {
        Game.mainUIController.PageShow(MainUIController.MainUIPage.EQUIPMENT_BAG);
    }

    public override void Setup () {

        sellLimit = Game.GetConfigValue<int>("equipSell", 10);

        // The list must be filled before RefreshUI, which only sorts and displays equipmentDatas.
        UpdateList();

        // container
        equipmentListContainer = EquipmentListContainer.Get(equipmentListContainer_RT);
        // A sort or filter change in the container re-sorts by the saved ordering and redraws.
        equipmentListContainer.Setup(SortAndFilter.Type.EQUIP_SELL, () => {
            RefreshUI(true);
        });

        // grid view
        var gridSetting = GridViewPreset.GetPreset(GridViewPreset.Type.EQUIPMENT_BASIC, gridViewObjectPrefab, equipmentListContainer.container);
        // The stored position is passed to every gridView.Setup in RefreshUI, so a redraw keeps
        // the scroll spot.
        gridSetting.SetOnPositionUpdate((float np, float ap) => {
            storedScrollPosition = np;
        });
        gridSetting.emptyText = "EQUIPMENT_SELL_LIST_EMPTY";
        gridSetting.objectsPaddingY = 20f;
        gridView = new GridView<UIEquipmentSell_GridViewData, UIEquipmentSell_GridViewObject>(gridSetting);

        // The grid view must exist before this call because RefreshUI calls gridView.Setup.
        RefreshUI(true);

        base.Setup();
    }

    #endregion

    /// <summary>
    /// Replaces the list object with only the entries flagged canSell.
    /// </summary>
    private void UpdateList() {
        equipmentDatas = new List<UIEquipmentData>();

        foreach (UIEquipmentData equipmentData in Game.runtimeData.db.equipmentBagTable.dataList) {
            if (equipmentData.canSell) {
                equipmentDatas.Add(equipmentData);
            }
        }
    }

    /// <summary>
    /// Gives the item's position in tap order, or -1 when it is not selected, as List.IndexOf does.
    /// </summary>
    private int GetSelectedIndex(int bagID) {
        return selectedBagIds.IndexOf(bagID);
    }

    /// <summary>
    /// Becomes true once the selection reaches sellLimit; cells call it to learn that nothing more
    /// can be added.
    /// </summary>
    private bool IsMaxSelection() {
        return selectedBagIds.Count >= sellLimit;
    }

    private void RefreshUI(bool isRefreshSorting = false) {

        // refresh order
        if (isRefreshSorting) {
            // Sorting only when asked keeps the order still while the player toggles selections.
            equipmentDatas = SortAndFilter.GetSortedEquipments(equipmentDatas, SortAndFilter.GetSavedOrdering(SortAndFilter.Type.EQUIP_SELL));
        }

        // update grid view
        var gridViewDatas = new List<UIEquipmentSell_GridViewData>();

        foreach (UIEquipmentData equipmentData in equipmentDatas) {
            // Each cell gets delegates instead of values, so it reads the live selection.
            gridViewDatas.Add(new UIEquipmentSell_GridViewData(equipmentData, GetSelectedIndex, IsMaxSelection, OnSelectedEquipment));
        }

        gridView.Setup(gridViewDatas.ToArray(), storedScrollPosition);

        // selected equipment value
        equipmentListContainer.SetCount(sellLimit, selectedBagIds.Count);

        int totalGold = 0;

        // Only selected ids still found in equipmentDatas add their price; for example, two picks
        // priced 120 and 80 show 200.
        foreach (int bagID in selectedBagIds) {

            var targetEquipmentData = equipmentDatas.Find(x => x.bagID == bagID);
            if (targetEquipmentData != null) {
                totalGold += targetEquipmentData.sellPrice;
            }
        }

        // price label
        cost_Label.text = totalGold.ToNumberString();

        // touchable status
        resetButton.interactable = selectedBagIds.Count > 0;
        // Both buttons are enabled only with at least one pick, and each mask covers its button
        // while it is disabled.
        actionButton.interactable = selectedBagIds.Count > 0;
        resetButtonMask.SetActive(!resetButton.interactable);
        actionButtonMask.SetActive(!actionButton.interactable);

        // auto select and status
        autoSelectBagIds = new List<int>();

        if (selectedBagIds.Count >= 1) {

            // The most recently picked item is the template for auto-select.
            var selectedEquipment = equipmentDatas.Find(x => x.bagID == selectedBagIds[selectedBagIds.Count - 1]);
            if (selectedEquipment != null) {

                foreach (int bagID in selectedBagIds) {
                    autoSelectBagIds.Add(bagID);
                }

                // Candidates share the template's equipmentID and level, are not yet picked, and
                // follow the current display order.
                foreach (UIEquipmentData equipmentData in equipmentDatas.FindAll(x => x.equipmentID == selectedEquipment.equipmentID && x.level == selectedEquipment.level && !selectedBagIds.Contains(x.bagID))) {
                    
                    // The loop never changes selectedBagIds, so at the limit no candidate is
                    // added; otherwise every match is appended and OnClicked_AutoSelect trims to
                    // the limit. The button shows only when this list is longer than the
                    // selection.
                    if (selectedBagIds.Count >= sellLimit) {
                        break;
                    }

                    autoSelectBagIds.Add(equipmentData.bagID);
                }
            }
        }

        // show auto select if it can select more
        autoSelectButtonGO.SetActive(autoSelectBagIds.Count > selectedBagIds.Count);
    }

    #region call backs

    public void OnClicked_AutoSelect() {

        // With one entry or none there is nothing to add.
        if (autoSelectBagIds.Count <= 1) {
            // do nothing
            // this should not happen but just to be safe
            return;
        }

        // Example: limit 10, 3 picked and 12 matches give 15 entries; the new selection keeps the
        // first 10, the 3 picks and then 7 matches.
        selectedBagIds = new List<int>();

        foreach (int bagID in autoSelectBagIds) {
            if (selectedBagIds.Count >= sellLimit) {
                break;
            }

            selectedBagIds.Add(bagID);
        }

        AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_select");

        RefreshUI();
    }

	/// <summary>
	/// Tapping a picked item removes it; an unpicked item is added only below the limit, and at the
	/// limit the tap is ignored with no sound or redraw.
	/// </summary>
	private void OnSelectedEquipment(UIEquipmentData equipmentData) {
        if (selectedBagIds.Contains(equipmentData.bagID)) {
            selectedBagIds.Remove(equipmentData.bagID);
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_deselect");

            RefreshUI();
        } else {
            if (selectedBagIds.Count >= sellLimit) {
                // do nothing
                return;
            }

            selectedBagIds.Add(equipmentData.bagID);
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_select");

            RefreshUI();

        }
	}

	public void OnClicked_ClearAll() {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_deselect");
		selectedBagIds = new List<int>();
        RefreshUI();
	}

	public void OnClicked_Submit() {

        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");

		// The items are taken in list order, not tap order, and the same list goes to the popup
		// and to the sell request.
		var _equipmentDatas = equipmentDatas.FindAll(r => selectedBagIds.Contains(r.bagID));
		UIEquipmentSell_Confirmation confirmation = this.Instantiate<UIEquipmentSell_Confirmation>(confirmation_Prefab);

		confirmation.SetupAndShow(_equipmentDatas, () => {
			// The sell request is sent only when the popup's confirm callback runs.
			new API.Equipment.Sell(_equipmentDatas, () => {

				// The selection is cleared before the list is rebuilt, so no id refers to a sold
				// item.
				selectedBagIds = new List<int>();

                UpdateList();
                RefreshUI(true);

                AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_buy_sell_button");
			});

		});
    }

	#endregion
}
