/*
 * Material selection panel for the hero upgrade screen. It fills a grid with one entry per
 * inventory hero. Each entry gets callbacks to look up its selection index, to check whether it
 * can still be picked, and to report a pick to the control. RefreshUI then updates the cost, the
 * selection counter and which buttons are shown. Button callbacks forward to the control or the
 * main canvas, and OnPlayResult dims the panel while a result plays.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UIHeroUpgrade_SelectSection : UIHeroUpgrade_Base {
	public GameObject gridViewObjectPrefab;
	public GridView<UIHeroUpgrade_GridViewData, UIHeroUpgrade_GridViewObject> gridView;

	public RectTransform heroListContainer_RT;
	private HeroListContainer heroListContainer;

	public Text cost_Label;
	public Button resetButton;
	public Button actionButton;
	public Button smartSelectButton;
	public GameObject actionButtonMask;
	public GameObject actionButtonHighlightGO;
	public GameObject actionPanelSection;

	protected override void SetupUI() {
		heroListContainer = HeroListContainer.Get(heroListContainer_RT);

		heroListContainer.Setup(SortAndFilter.Type.HERO_UPGRADE, () => {
			// The list container's callback reloads the control for the same target hero and
			// redraws the panel.
			this.control.Reload(this.control.targetHeroData.bagID, false);
			this.RefreshUI();
		});

		GridViewSetting gvs = GridViewPreset.GetPreset(GridViewPreset.Type.HERO_BASIC, gridViewObjectPrefab, heroListContainer.container);
		gvs.SetOnPositionUpdate((newPosition, anchorPosition) => {
			this.mainUICanvas.storedScrollPosition = newPosition;
		});
		gvs.emptyText = "HEROUPGRADE_LIST_EMPTY";
		gridView = new GridView<UIHeroUpgrade_GridViewData, UIHeroUpgrade_GridViewObject>(gvs);
	}

	public override void RefreshUI() {
		SetActive(true);
		actionPanelSection.SetActive(true);
		// Restores full opacity after OnPlayResult dimmed the panel to 0.5.
		canvasGroup.alpha = 1f;
		cost_Label.text = control.cost.cost.ToNumberString();

		List<UIHeroUpgrade_GridViewData> datas = new List<UIHeroUpgrade_GridViewData>();
		foreach(UIHeroData heroData in control.inventoryHeros) {
			datas.Add(new UIHeroUpgrade_GridViewData(heroData,
			                                         GetSelectedIndex,
			                                         IsMaxSelection,
			                                         OnSelectedHero));
		}
		gridView.Refresh(datas.ToArray(), true);
		heroListContainer.SetCount(control.selectLimit, control.selectedBagIds.Count);
		// The action button needs at least one selection; its highlight also requires the cost to
		// be affordable.
		actionButton.interactable = control.selectedBagIds.Count > 0;
		actionButtonMask.SetActive(!actionButton.interactable);
		actionButtonHighlightGO.SetActive(actionButton.interactable == true && control.cost.isEnough);
		resetButton.gameObject.SetActive(control.selectedBagIds.Count > 0);
		// Smart select is offered only when it has suggestions that differ from the current
		// selection.
		smartSelectButton.gameObject.SetActive(control.smartSelectionBagIDs.Count > 0 && control.isCurrentSelectionMatchSmartSelection() == false);
	}

	private int GetSelectedIndex(int bagID) {
		return control.selectedBagIds.IndexOf(bagID);
	}

	/// <summary>
	/// Returning true marks a hero as unselectable. This happens when the limit is reached; in
	/// power-up mode, for non-EXP heroes or once the preview hits max level; and in boost-up mode,
	/// for non-materials or materials whose stat is already maxed.
	/// </summary>
	private bool IsMaxSelection(UIHeroData heroData) {
		if(control.selectedBagIds.Count >= control.selectLimit) {
			return true;
		}

		if(control.isPowerUp) {
			return heroData.race != Coins.Race.EXP || control.expPreviewData.isLevelMax;
		}

		if(control.isBoostUp) {
			if(heroData.isBoostUpMaterial == false) {
				return true;
			} else {
				if(heroData.isBoostUpHp) {
					return control.boost.isBoostHpMax;
				} else if(heroData.isBoostUpAtk) {
					return control.boost.isBoostAtkMax;
				} else if(heroData.isBoostUpDef) {
					return control.boost.isBoostDefMax;
				} else if(heroData.isBoostUpRcv) {
					return control.boost.isBoostRcvMax;
				}
			}
		}
		// A boost material matching none of the four stats stays selectable, as does any hero when
		// neither mode is active.
		return false;
	}

	private void OnSelectedHero(UIHeroData heroData) {
		control.SelectHero(heroData);
	}

	#region UI Callback
	public void OnClicked_Clear() {
		control.ClearAll();
	}

	public void OnClicked_SmartSelect() {
		control.SmartSelect();
	}

	public void OnClicked_Confirmed() {
		mainUICanvas.OnClicked_Confirmed();
	}
	#endregion

	#region Base
	public override void OnPlayResult() {
		canvasGroup.alpha = 0.5f;
		smartSelectButton.gameObject.SetActive(false);
		actionPanelSection.SetActive(false);
	}
	#endregion
}
