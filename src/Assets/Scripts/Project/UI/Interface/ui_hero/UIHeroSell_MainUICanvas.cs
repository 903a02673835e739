/*
 * Multi-select screen for selling heroes, driven by the selectedBagIds list. Setup reads the limit
 * from the "cardSell" config and collects dissolvable inventory heroes. It wires sort and filter
 * changes and scroll tracking, builds the grid, and refreshes. Every selection change calls
 * RefreshUI, which rebuilds the grid and recomputes the count, the total price, the button states
 * and the auto-select candidates. Submit opens a confirmation popup, calls the sell API, and then
 * clears the selection and reloads the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIHeroSell_MainUICanvas:MainUICanvas {
	public GameObject gridViewObjectPrefab;
	public GridView<UIHeroSell_GridViewData, UIHeroSell_GridViewObject> gridView;
	public RectTransform heroListContainer_RT;
	private HeroListContainer heroListContainer;
	public GameObject confirmation_Prefab;
	public Text cost_Label;
	public Button resetButton;
	public Button actionButton;
	public GameObject resetButtonMask;
	public GameObject actionButtonMask;
	public GameObject autoSelectButtonGO;

	private List<UIHeroData> heroes = new List<UIHeroData>();
	private List<int> selectedBagIds = new List<int>();
	private List<int> autoSelectBagIds = new List<int>();
	/// <summary>
	/// The default of 10 is replaced in Setup by the config value. This value caps selectedBagIds.
	/// </summary>
	private int sellLimit = 10;

	public override MainUITitleBar.Setting SetupTitleBar () {
		return new MainUITitleBar.Setting("TITLE_SELL_HERO");
	}

	public override void Setup () {
		sellLimit = Game.GetConfigValue<int>("cardSell");

		UpdateList();

		heroListContainer = HeroListContainer.Get(heroListContainer_RT);
		heroListContainer.Setup(SortAndFilter.Type.HERO_SELL, () => {
			this.RefreshUI();
		});

		var setting = GridViewPreset.GetPreset(GridViewPreset.Type.HERO_BASIC, gridViewObjectPrefab, heroListContainer.container);

		// The first callback value is stored in storedScrollPosition, which RefreshUI passes back
		// to gridView.Setup, so the scroll position survives each rebuild.
		setting.SetOnPositionUpdate((np, ap) => {
			storedScrollPosition = np;
		});
		setting.emptyText = "HERO_SELL_LIST_EMPTY";
		
		gridView = new GridView<UIHeroSell_GridViewData, UIHeroSell_GridViewObject>(setting);
		RefreshUI();

		base.Setup();
	}

	private void UpdateList () {
		heroes = new List<UIHeroData>();
		foreach(var heroData in HeroManager.ListInventory()) {
			// Only heroes flagged isAbleToDisolve can be listed for sale.
			if(heroData.isAbleToDisolve) {
				heroes.Add(heroData);
			}
		}
	}

	private int GetSelectedIndex (int bagID) {
		// IndexOf returns -1 for a bag ID that is not selected; otherwise it returns the 0-based
		// order of selection.
		return selectedBagIds.IndexOf(bagID);
	}

	private bool IsMaxSelection () {
		return selectedBagIds.Count >= sellLimit;
	}

	private void RefreshUI () {
		heroes = SortAndFilter.GetSortedHeroes(heroes, SortAndFilter.GetSavedOrdering(SortAndFilter.Type.HERO_SELL), SortAndFilter.GetSavedFiltering(SortAndFilter.Type.HERO_SELL));

		var gridViewDatas = new List<UIHeroSell_GridViewData>();
		foreach(var heroData in heroes) {
			gridViewDatas.Add(new UIHeroSell_GridViewData(heroData, GetSelectedIndex, IsMaxSelection, OnSelectedHero));
		}
		gridView.Setup(gridViewDatas.ToArray(), storedScrollPosition);

		// The container shows the limit against the selected count, for example 10 and 3.
		heroListContainer.SetCount(sellLimit, selectedBagIds.Count);

		var value = 0;
		// Selected IDs that have no matching hero in the current list add nothing to the total.
		foreach(var bagId in selectedBagIds) {
			var heroData = heroes.Find(x => {return x.bagID == bagId;});
			if(heroData != null) {
				value += heroData.sellPrice;
			}
		}
		cost_Label.text = value.ToNumberString();

		resetButton.interactable = selectedBagIds.Count > 0;
		actionButton.interactable = selectedBagIds.Count > 0;
		resetButtonMask.SetActive(!resetButton.interactable);
		actionButtonMask.SetActive(!actionButton.interactable);

		// Auto-select candidates are recomputed on every refresh.
		autoSelectBagIds = new List<int>();
		// With nothing selected, every hero of race GOLD in the current list becomes a candidate.
		if(selectedBagIds.Count == 0) {
			foreach(var goldHero in heroes.FindAll(x => {return x.race == Coins.Race.GOLD;})) {
				if(selectedBagIds.Count < sellLimit) {
					autoSelectBagIds.Add(goldHero.bagID);
				}
			}
		}else if(selectedBagIds.Count >= 1) {
			// Otherwise the candidates are keyed on the most recently selected bag ID. They are
			// the whole current selection plus unselected heroes with the same cardID. If that
			// hero is not in the list, there are no candidates.
			var selectedHero = heroes.Find(x => {return x.bagID == selectedBagIds[selectedBagIds.Count - 1];});
			if(selectedHero != null) {
				foreach(var selectedBagId in selectedBagIds) {
					autoSelectBagIds.Add(selectedBagId);
				}
				foreach(var sameHero in heroes.FindAll(x => {return x.cardID == selectedHero.cardID && !selectedBagIds.Contains(x.bagID);})) {
					if(selectedBagIds.Count < sellLimit) {
						autoSelectBagIds.Add(sameHero.bagID);
					}
				}
			}
		}
		// For example, 2 selected and 5 candidates shows the auto-select button; with no extra
		// candidates it is hidden.
		autoSelectButtonGO.SetActive(autoSelectBagIds.Count > selectedBagIds.Count);
	}

	public void OnClicked_AutoSelect () {
		// One candidate or fewer does nothing. Otherwise the selection is replaced by the
		// candidates, cut at sellLimit, so 14 gold heroes with a limit of 10 keep the first 10.
		if(autoSelectBagIds.Count <= 1) {
			return;
		}
		selectedBagIds = new List<int>();
		foreach(var bagId in autoSelectBagIds) {
			if(selectedBagIds.Count < sellLimit) {
				selectedBagIds.Add(bagId);
			}
		}
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_select");
		RefreshUI();
	}

	private void OnSelectedHero (UIHeroData heroData) {
		// Tapping a selected hero deselects it. Tapping an unselected hero while at the limit is
		// ignored with no sound or refresh.
		if(selectedBagIds.Contains(heroData.bagID)) {
			selectedBagIds.Remove(heroData.bagID);
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_deselect");
			RefreshUI();
		}else if(selectedBagIds.Count < sellLimit) {
			selectedBagIds.Add(heroData.bagID);
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_select");
			RefreshUI();
		}
	}


	public override void OnClickBack () {
		Game.mainUIController.PageShow(MainUIController.MainUIPage.HERO_BAG, true);
	}

	public void OnClicked_ClearAll () {
		selectedBagIds = new List<int>();
		RefreshUI();
	}

	public void OnClicked_Submit () {
		// Only selected heroes present in the current list are sent to the confirmation.
		var heroDatas = heroes.FindAll(x => {return selectedBagIds.Contains(x.bagID);});

		var confirmation = this.Instantiate<UIHeroSell_Confirmation>(confirmation_Prefab);
		confirmation.SetupAndShow(heroDatas, () => {
			// When the sell call's callback runs, the selection is cleared and the inventory list
			// is rebuilt before the refresh.
			new API.Hero.Sell(heroDatas, () => {
				selectedBagIds = new List<int>();
				UpdateList();
				RefreshUI();
				AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_buy_sell_button");
			});
		});
	}
}
