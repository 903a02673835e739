using System;
using System.Collections.Generic;

/// <summary>
/// The hero upgrade's state: the target hero, the heroes that can feed it, the selected ones (EXP heroes in power
/// up, boost materials in boost up), the EXP preview and the cost
/// </summary>
public class UIHeroUpgrade_Control {
	private const int MAX_SELECT = 5;

	public class Cost {
		public int cost;
		public bool isEnough;
	}

	private Action onChanged;

	public bool isBoostUp { get; private set; }
	public bool isPowerUp { get { return !isBoostUp; } }

	public UIHeroData targetHeroData { get; private set; }
	//the target's boosts, which decide the boost materials it still takes
	public UIHeroData boost { get { return targetHeroData; } }

	public List<UIHeroData> inventoryHeros { get; private set; }
	public List<int> selectedBagIds { get; private set; }
	public List<int> smartSelectionBagIDs { get; private set; }
	public int selectLimit { get { return MAX_SELECT; } }

	public UIHeroData.UpgradePreviewData expPreviewData { get; private set; }
	public Cost cost { get; private set; }

	public UIHeroUpgrade_Control(bool isBoostUp, Action onChanged) {
		this.isBoostUp = isBoostUp;
		this.onChanged = onChanged;
		selectedBagIds = new List<int>();
	}

	public void Reload(int bagID, bool isClearSelection) {
		targetHeroData = Game.runtimeData.db.heroBagTable.FindByKey(bagID);
		if(isClearSelection) {
			selectedBagIds = new List<int>();
		}

		inventoryHeros = SortAndFilter.GetSortedHeroes(HeroManager.ListInventory(x => x.bagID != bagID && x.isAbleToDisolve),
			SortAndFilter.GetSavedOrdering(SortAndFilter.Type.HERO_UPGRADE), SortAndFilter.GetSavedFiltering(SortAndFilter.Type.HERO_UPGRADE));
		selectedBagIds.RemoveAll(id => !inventoryHeros.Exists(x => x.bagID == id));
		Calculate();
	}

	public void SelectHero(UIHeroData heroData) {
		if(selectedBagIds.Contains(heroData.bagID)) {
			selectedBagIds.Remove(heroData.bagID);
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_deselect");
		} else if(CanSelect(heroData)) {
			selectedBagIds.Add(heroData.bagID);
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_select");
		} else {
			return;
		}
		Calculate();
		onChanged();
	}

	public void ClearAll() {
		selectedBagIds = new List<int>();
		Calculate();
		onChanged();
	}

	public void SmartSelect() {
		selectedBagIds = new List<int>(smartSelectionBagIDs);
		Calculate();
		onChanged();
	}

	public bool isCurrentSelectionMatchSmartSelection() {
		return selectedBagIds.Count == smartSelectionBagIDs.Count && selectedBagIds.TrueForAll(x => smartSelectionBagIDs.Contains(x));
	}

	private bool CanSelect(UIHeroData heroData) {
		if(selectedBagIds.Count >= selectLimit) {
			return false;
		}
		if(isPowerUp) {
			return heroData.race == Coins.Race.EXP && !expPreviewData.isLevelMax;
		}
		return heroData.isBoostUpMaterial && !IsBoostMax(heroData);
	}

	private bool IsBoostMax(UIHeroData material) {
		return (material.isBoostUpHp && boost.isBoostHpMax) || (material.isBoostUpAtk && boost.isBoostAtkMax)
			|| (material.isBoostUpDef && boost.isBoostDefMax) || (material.isBoostUpRcv && boost.isBoostRcvMax);
	}

	private List<UIHeroData> GetSelectedHeroes() {
		return inventoryHeros.FindAll(x => selectedBagIds.Contains(x.bagID));
	}

	private void Calculate() {
		List<UIHeroData> selectedHeroes = GetSelectedHeroes();
		expPreviewData = targetHeroData.GetUpgradePreviewData(selectedHeroes);

		cost = new Cost();
		cost.cost = targetHeroData.GetPowerUpPrice(selectedHeroes.Count);
		cost.isEnough = GlobalData.GetInstance().playerProfile.coin >= cost.cost;

		//the first materials of the list, up to the limit (in power up, until the hero would reach its max level)
		smartSelectionBagIDs = new List<int>();
		List<UIHeroData> smartHeroes = new List<UIHeroData>();
		foreach(UIHeroData heroData in inventoryHeros) {
			if(smartHeroes.Count >= selectLimit) {
				break;
			}
			if(isPowerUp) {
				if(heroData.race != Coins.Race.EXP || targetHeroData.GetUpgradePreviewData(smartHeroes).isLevelMax) {
					continue;
				}
			} else if(!heroData.isBoostUpMaterial || IsBoostMax(heroData)) {
				continue;
			}
			smartHeroes.Add(heroData);
			smartSelectionBagIDs.Add(heroData.bagID);
		}
	}
}
