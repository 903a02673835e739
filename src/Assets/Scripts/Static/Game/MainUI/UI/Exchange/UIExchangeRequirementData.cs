using System.Collections.Generic;

/// <summary>
/// One requirement of an exchange: heroes of a card and equipments of a kind are chosen from the bag among those
/// free to give (lowest level first; heroes only when the selection is not clean), the other assets are paid from
/// what the player holds.
/// </summary>
public class UIExchangeRequirementData {

	public UIExchangeRequirementData(UserAsset userAsset, bool isCleanSelection) {
		this.userAsset = userAsset;
		availableHeroes = new List<UIHeroData>();
		selectedHeroes = new List<UIHeroData>();
		availableEquipments = new List<UIEquipmentData>();
		selectedEquipments = new List<UIEquipmentData>();

		if (userAsset.type == UserAsset.Type.HERO) {
			availableHeroes = HeroManager.ListInventory(x => x.cardID == userAsset.hero.cardID && x.isAbleToDisolve);
			availableHeroes.Sort((a, b) => a.level.CompareTo(b.level));
			if (!isCleanSelection) {
				selectedHeroes = availableHeroes.GetRange(0, (int)System.Math.Min(requiredQuantity, availableHeroes.Count));
			}
		} else if (userAsset.type == UserAsset.Type.EQUIP) {
			availableEquipments = Game.runtimeData.db.equipmentBagTable.FindAll(x => x.equipmentID == userAsset.equip.equipmentID && x.canSell);
			availableEquipments.Sort((a, b) => a.level.CompareTo(b.level));
			selectedEquipments = availableEquipments.GetRange(0, (int)System.Math.Min(requiredQuantity, availableEquipments.Count));
		}
	}

	public UserAsset userAsset { get; private set; }
	public long requiredQuantity { get { return userAsset.quantity; } }

	public List<UIHeroData> availableHeroes { get; private set; }
	public List<UIHeroData> selectedHeroes { get; set; }
	public List<UIEquipmentData> availableEquipments { get; private set; }
	public List<UIEquipmentData> selectedEquipments { get; private set; }

	/// <summary>The player has enough of it (heroes and equipments: enough free to give).</summary>
	public bool isHoldingEnough {
		get {
			switch (userAsset.type) {
				case UserAsset.Type.HERO: return availableHeroes.Count >= requiredQuantity;
				case UserAsset.Type.EQUIP: return availableEquipments.Count >= requiredQuantity;
				default: return userAsset.userHoldingCount >= requiredQuantity;
			}
		}
	}

	/// <summary>Enough is chosen to give (heroes and equipments) or held (the others).</summary>
	public bool isFulfilled {
		get {
			switch (userAsset.type) {
				case UserAsset.Type.HERO: return selectedHeroes.Count >= requiredQuantity;
				case UserAsset.Type.EQUIP: return selectedEquipments.Count >= requiredQuantity;
				default: return isHoldingEnough;
			}
		}
	}
}
