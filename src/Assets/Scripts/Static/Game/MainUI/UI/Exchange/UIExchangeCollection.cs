using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The exchanges of the exchange shop, the tab shown, the exchange whose popup was open, and whether heroes are
/// left unselected for the player to pick (clean selection, kept in the player's settings).
/// </summary>
public class UIExchangeCollection {

	public ExchangeCatagory currentCatagory = ExchangeCatagory.NONE;
	public UIExchangeData currentExchangeData;

	private List<UIExchangeSimpleData> exchangeDataList;

	public UIExchangeCollection() {
		Refresh();
	}

	public bool isCleanSelection {
		get { return PlayerPrefs.GetInt(GlobalData.Key.PP_EXCHANGE_CLEAN_SELECT.ToString(), 0) == 1; }
		set { PlayerPrefs.SetInt(GlobalData.Key.PP_EXCHANGE_CLEAN_SELECT.ToString(), value ? 1 : 0); }
	}

	/// <summary>Reads the exchanges again (the expired ones left out).</summary>
	public void Refresh() {
		exchangeDataList = new List<UIExchangeSimpleData>();
		foreach (ExchangeSyncData serverData in ServerConnection.GetInstance().GetAllExchanges()) {
			if (!serverData.endDateTime.IsPast()) {
				exchangeDataList.Add(new UIExchangeSimpleData(serverData, isCleanSelection));
			}
		}
	}

	public List<UIExchangeSimpleData> GetExchangeDataList() {
		return exchangeDataList;
	}

	public List<UIExchangeSimpleData> GetExchangeDataList(ExchangeCatagory catagory) {
		return exchangeDataList.FindAll(x => x.catagory == catagory);
	}
}
