/// <summary>
/// Wraps one exchange entry as a list row of fixed height, turning its server data, user asset and
/// stock into the row's strings and flags.
/// </summary>
public class UIExchangeOption_ListViewData : ListViewData {

    public UIExchangeSimpleData exchangeSimpleData { get; private set;}


    public UIExchangeOption_ListViewData(UIExchangeSimpleData exchangeData) {
		this.exchangeSimpleData = exchangeData;
    }

    public override float GetHeight() {
        return 155f;
    }

	public string titleText {
		get {
			
			if (string.IsNullOrEmpty(exchangeSimpleData.exchangeServerData.translatedName) ) {
				return  exchangeSimpleData.userAsset.title;
			}
			return exchangeSimpleData.exchangeServerData.translatedName;
		}
	}

	public string quantityText {
		get {
			// Diamond amounts show the full number, and every other asset type goes through kilo
			// formatting.
			if (exchangeSimpleData.userAsset.type == UserAsset.Type.DIAMOND) {
				return "X" + exchangeSimpleData.userAsset.quantity.ToString();
			} else {
                return "X" + exchangeSimpleData.userAsset.quantity.ToKiloNumberString();
			}
		}
	}

	public string tradeCounterText {
		get {
			return exchangeSimpleData.stock.ToString() + StringDefine.QUANTIFIER5;
		}
	}
	public bool isShowStock {
		get {
			// Only a negative stock hides the counter, so a stock of 0 is still shown.
			return exchangeSimpleData.stock >= 0;
		}
	}

	public bool isHighlighted {
		get { 
						 return !(this.exchangeSimpleData.exchangeServerData.status == ShopItemData.ShopItemStatus.NO);
		}

	}

	public bool canExchange {
		get {
						// A negative stock passes the != 0 test, so exchange stays allowed until
						// the end time passes.
						return !this.exchangeSimpleData.exchangeServerData.endDateTime.IsPast () && this.exchangeSimpleData.stock != 0;
				}

	}

}
