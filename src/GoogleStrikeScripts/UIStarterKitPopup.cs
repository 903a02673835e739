/*
 * Shows a starter-kit offer with its price and starts the purchase through ServerConnection. Awake
 * registers buyCallback for IAP server events, and this handler reacts to the purchase result. On
 * success the popup closes and a confirmation alert appears. Error code 3007 drops the request,
 * shows loading and consumes the first Android inventory purchase, which ends in
 * ConsumeIAPCallback. Error 3995 drops the request and clears loading, and any other error shows
 * the error popup.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIStarterKitPopup : UIPopup
{
	public Text priceLabel;

	private MainUIController mainUIController;
	private IAPDataContent data;

	protected override void Awake () {
		base.Awake();

		mainUIController = uIController as MainUIController;
		
		// The handler is given here as a string, so it must stay in step with the buyCallback
		// method name.
		EventManager.GetInstance().addEventListener(ServerEvent.IAP.ToString(), this.gameObject, "buyCallback");
	}
	/// <summary>
	/// Show must run before onClickBuy, because onClickBuy reads data.productID.
	/// </summary>
	public void Show(IAPDataContent data) {
		this.data = data;

		priceLabel.text = data.actualPrice;
	}
	public override void Hide() {

	}
	public override void onClickBack() {
		mainUIController.HideStarterKitPopup(false);

		AudioController.Play(SFXConst.UI_BACK_BUTTON);
	}
	public void onClickBuy() {
		ServerConnection.GetInstance().MakeAPurchase(data.productID);
	}
	public void buyCallback(ServerEvent e) {
		if (e.result == ServerEvent.ServerResultCode.SUCCESS) {
			(uIController as MainUIController).HideStarterKitPopup(true);

			uIController.showAlertPopup(StringDefine.ALERT_BUY_STARTER_KIT_SUCCRSS, StringDefine.OK, (UIAlertPopup.AlertPopupButtonCallback)null);
		} else {
			if (e.error != null && e.error.errorCode == 3007) { //android already buy item
					if (e.request != null) {
					ServerConnection.GetInstance().DestroyRequest(e.request);
				}
				uIController.showLoading();

				// The handler is removed only on a successful consume, so after a failure it stays
				// attached for the retry.
				AndroidInAppPurchaseManager.ActionProductConsumed += ConsumeIAPCallback;
				AndroidInAppPurchaseManager.instance.consume(AndroidInAppPurchaseManager.instance.inventory.purchases[0].SKU);
			}
			else if (e.error != null && e.error.errorCode == 3995) {
				if (e.request != null) {
					ServerConnection.GetInstance().DestroyRequest(e.request);
				}
				uIController.hideLoading();
			}
			else {
				uIController.hideLoading();
				uIController.showErrorPopup(e.error, null, null);
			}
		}
	}

	public void ConsumeIAPCallback(BillingResult result) {
		if (result.isSuccess) {
			AndroidInAppPurchaseManager.ActionProductConsumed -= ConsumeIAPCallback;
			uIController.hideLoading();
			(uIController as MainUIController).HideStarterKitPopup(false);
		} else {
			// The same SKU is consumed again with no retry limit, so this repeats until a consume
			// succeeds.
			AndroidInAppPurchaseManager.instance.consume(result.purchase.SKU);
		}
	}
}
