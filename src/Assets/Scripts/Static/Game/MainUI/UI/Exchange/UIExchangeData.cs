using System;
using System.Collections.Generic;

/// <summary>
/// An exchange being traded: its requirements with the heroes and equipments given for them.
/// </summary>
public class UIExchangeData {

	public UIExchangeData(UIExchangeSimpleData simpleData, bool isCleanSelection) {
		this.simpleData = simpleData;
		requirements = new List<UIExchangeRequirementData>();
		foreach (UserAsset requirement in simpleData.requirementUserAssets) {
			requirements.Add(new UIExchangeRequirementData(requirement, isCleanSelection));
		}
	}

	public UIExchangeSimpleData simpleData { get; private set; }
	public List<UIExchangeRequirementData> requirements { get; private set; }

	public int exchangeID { get { return simpleData.exchangeID; } }
	public ExchangeCatagory catagory { get { return simpleData.catagory; } }
	public UserAsset userAsset { get { return simpleData.userAsset; } }
	public DateTime endTime { get { return simpleData.endTime; } }
	public bool isAvailable { get { return simpleData.isAvailable; } }

	/// <summary>Every requirement is met by what is chosen for it.</summary>
	public bool isReachRequirement {
		get { return requirements.TrueForAll(x => x.isFulfilled); }
	}

	public List<int> selectedHeroBagIDs {
		get {
			var bagIDs = new List<int>();
			foreach (UIExchangeRequirementData requirement in requirements) {
				bagIDs.AddRange(requirement.selectedHeroes.ConvertAll(x => x.bagID));
			}
			return bagIDs;
		}
	}

	public List<int> selectedEquipmentBagIDs {
		get {
			var bagIDs = new List<int>();
			foreach (UIExchangeRequirementData requirement in requirements) {
				bagIDs.AddRange(requirement.selectedEquipments.ConvertAll(x => x.bagID));
			}
			return bagIDs;
		}
	}

	/// <summary>The heroes chosen for the requirement of this hero card.</summary>
	public void UpdateHeroSelection(int cardID, List<int> bagIDs) {
		UIExchangeRequirementData requirement = requirements.Find(x => x.userAsset.type == UserAsset.Type.HERO && x.userAsset.hero.cardID == cardID);
		if (requirement != null) {
			requirement.selectedHeroes = requirement.availableHeroes.FindAll(x => bagIDs.Contains(x.bagID));
		}
	}
}
