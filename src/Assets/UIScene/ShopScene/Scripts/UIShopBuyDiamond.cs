/*
 * The diamond purchase screen, which runs either as a full page or as a popup. Show records the
 * mode and sets up the shared scroll view with layout numbers for that mode, then refreshes its
 * icons. Clicking an icon registers buyCallback for IAP server events and starts the purchase.
 * buyCallback closes the popup on success, consumes a pending store purchase for error code 3007,
 * and otherwise hides the loading view and shows the error. ConsumeIAPCallback unsubscribes itself
 * only after a consume succeeds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIShopBuyDiamond : MainUI
{
	protected UIController _uIController;
	public UIBuyDiamondScrollView uIShopScrollView;
	bool withDialogue;
	public List<UIIAPData> iapData;
	private bool isPopup;

	protected override void Awake()
	{
		base.Awake();
		titleString = StringDefine.TITLE_BUY_DIAMOND;
		_uIController = UIController.getInstance();
		if (uIShopScrollView == null)
		{
			// When no scroll view is assigned in the inspector, the controller's buy-diamond
			// scroll view is used.
			uIShopScrollView = uIController.uIBuyDiamondScrollView;
		}
	}

	public override void PlayBackgroundMusic()
	{

	}

	public override void Show()
	{
		Show(false);
	}

	public void Show(bool isPopup)
	{
		this.isPopup = isPopup;
		// Popup mode skips the base page Show, the content setup and the scroll view's Show, and
		// only refreshes the scroll.
		if(isPopup == false)
		{
			base.Show();
			setupContent();
		}
		updateScroll();
		if(isPopup == false)
		{
			uIShopScrollView.Show();
		}

		// When a purchase is still unfinished, buyCallback is registered so the pending result
		// reaches this screen.
		if(ServerConnection.GetInstance().CheckNotFinishPurchase()){
			EventManager.GetInstance().addEventListener(ServerEvent.IAP.ToString(), gameObject, "buyCallback");
		}
	}

	public override void Hide()
	{
		uIShopScrollView.Hide();
		base.Hide();
		
	}

	public override void onClickBack()
	{
		// A popup just closes. A page returns to the page stored in clickedMenuButton and clears
		// it, or goes to the shop menu when none is stored.
		if(isPopup)
		{
			Hide();
		}
		else if (uIController.clickedMenuButton == MainUIController.MainUIPage.NONE)
		{
			uIController.PageShow(MainUIController.MainUIPage.SHOP_MENU, true);
		}else{
			uIController.PageShow(uIController.clickedMenuButton, true);
			uIController.clickedMenuButton = MainUIController.MainUIPage.NONE;
		}
	}

	public void setIAPData(List<UIIAPData> iapDatas)
	{
		// Copies into a new list, so adding to or removing from the caller's list later does not
		// change iapData.
		iapData = new List<UIIAPData>();
		foreach (UIIAPData data in iapDatas) {
			iapData.Add(data);
		}
	}

	private void updateScroll()
	{
		if(isPopup)
		{
			// The two modes differ only in the second, third and fourth layout numbers passed to
			// SetUp.
			uIShopScrollView.SetUp(
				isPopup, 
				new ScrollBuyDiamondCallback(OnClickListIcon),
				0f,
				118f,
				504,
				3,
				-128);
		}else{
			uIShopScrollView.SetUp(
				isPopup, 
				new ScrollBuyDiamondCallback(OnClickListIcon),
				0f,
				318f,
				712,
				-30,
				-128);
		}

		uIShopScrollView.UpdateAllIcon();
		uIShopScrollView.gameObject.SetActive(true);

	}

	public void setupContent()
	{
		if(withDialogue)
		{
			List<string> value = new List<string>();
			value.Add(StringDefine.SHOP_BUY_DIAMOND_DIALOGUE1);
			value.Add(StringDefine.SHOP_BUY_DIAMOND_DIALOGUE2);
			value.Add(StringDefine.SHOP_BUY_DIAMOND_DIALOGUE3);
		}
	}

	public void setup(bool withDialogue)
	{
		this.withDialogue = withDialogue;
	}

	//ICON
	public void OnClickListIcon(BuyDiamondSlot shopSlot, IAPDataContent shopItemData)
	{
		EventManager.GetInstance().addEventListener(ServerEvent.IAP.ToString(), gameObject, "buyCallback");
		ServerConnection.GetInstance().MakeAPurchase(shopItemData.productID, shopItemData.origName, shopItemData.type, true);
	}

	public void buyCallback(ServerEvent e)
	{
		// A null event hides the loading view and shows a generic error popup.
		if(e == null)
		{
			_uIController.hideLoading();
			_uIController.showErrorPopup(null);
			return;
		}
		if (e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			if(isPopup)
			{
				_uIController.hideBuyDiamondPopup(true);
			}
			// Removes every listener on this object, including the IAP listener added on click.
			EventManager.RemoveAllEventListeners(gameObject);
		}
		else if (e.error != null && e.error.errorCode == 3007)
		{
			if (e.request != null)
			{
				ServerConnection.GetInstance ().DestroyRequest (e.request);	
			}
			_uIController.showLoading();
			// Subscribes before starting the consume so the consume result reaches
			// ConsumeIAPCallback. The first purchase in the store inventory is the one consumed.
			AndroidInAppPurchaseManager.ActionProductConsumed += ConsumeIAPCallback;
			SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases[0].SKU);
		} 
		else if (e.error != null && e.error.errorCode == 3995) 
		{
			if (e.request != null)
			{
				ServerConnection.GetInstance ().DestroyRequest (e.request);	
			}
			_uIController.hideLoading();
		}
		else
		{
			_uIController.hideLoading();
			_uIController.showErrorPopup(e.error);
		}
	}

	public void ConsumeIAPCallback(BillingResult result)
	{
		if(result != null && result.isSuccess)
		{
			AndroidInAppPurchaseManager.ActionProductConsumed -= ConsumeIAPCallback;
			_uIController.hideLoading();
		}
		else
		{
			// A failed consume is retried for that purchase's SKU, and the subscription stays
			// until a consume succeeds.
			SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(result.purchase.SKU);
		}
	}

	//POPUP Panel
	public void POPUP_onClickCancel(){
		_uIController.hideBuyDiamondPopup(false);
	}
	
}
