using System;
using System.Collections.Generic;

/// <summary>
/// A row of the exchange shop: what the trade gives and takes, the trades left (-1: unlimited) and its end.
/// </summary>
public class UIExchangeSimpleData {

	private bool isCleanSelection;

	public UIExchangeSimpleData(ExchangeSyncData exchangeServerData, bool isCleanSelection) {
		this.exchangeServerData = exchangeServerData;
		this.isCleanSelection = isCleanSelection;

		userAsset = new UserAsset(exchangeServerData.reward.type, exchangeServerData.reward.values);
		requirementUserAssets = new List<UserAsset>();
		if (exchangeServerData.requirements != null) {
			foreach (ExchangeSyncData.Asset requirement in exchangeServerData.requirements) {
				requirementUserAssets.Add(new UserAsset(requirement.type, requirement.values));
			}
		}
	}

	public ExchangeSyncData exchangeServerData { get; private set; }
	public UserAsset userAsset { get; private set; }
	public List<UserAsset> requirementUserAssets { get; private set; }

	public int exchangeID { get { return exchangeServerData.exchangeID; } }
	public ExchangeCatagory catagory { get { return exchangeServerData.catagory; } }
	public int stock { get { return exchangeServerData.stock; } }
	public DateTime endTime { get { return exchangeServerData.endDateTime; } }

	/// <summary>Not expired and trades left.</summary>
	public bool isAvailable { get { return !endTime.IsPast() && stock != 0; } }

	/// <summary>The player holds enough of every requirement.</summary>
	public bool isReachRequirement {
		get {
			foreach (UserAsset requirement in requirementUserAssets) {
				if (!new UIExchangeRequirementData(requirement, true).isHoldingEnough) {
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>The exchange with its requirements and the heroes and equipments chosen for them.</summary>
	public UIExchangeData GetExchangeData() {
		return new UIExchangeData(this, isCleanSelection);
	}
}
