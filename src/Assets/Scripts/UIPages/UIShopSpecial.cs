/*
 * Runs the special shop page, whose stock refreshes on a timer and on request. Each updateScroll
 * reloads the SPECIAL shop data, restarts a TimerComponent that counts down to the next automatic
 * refresh into timerLabel, and rebuilds the shared scroll view. When the countdown ends, the page
 * subscribes to SYNC_SHOP and asks the server for the shops, and the sync result rebuilds the
 * list. Purchases use the same remember-then-confirm flow as the candy shop. A manual refresh
 * shows its cost in a confirm popup before asking the server to refresh this shop, and both
 * results return as events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIShopSpecial : MainUI {

    public Text timerLabel;

    private UIStoreScrollView uIShopScrollView;
    /// <summary>
    /// Set through setup before Show; when false, setupContent opens no NPC.
    /// </summary>
    private bool withDialogue;

    /// <summary>
    /// Stored only when Purchase returns true; confirmCallback sends this item's IDs.
    /// </summary>
    private ShopItemData buyShopItemData;
    /// <summary>
    /// Reloaded in updateScroll and onClickRefresh; refreshConfirmCallback reads shopID from the
    /// most recent load.
    /// </summary>
    private ShopData shopData;
    /// <summary>
    /// Cached by updateScroll, which must run before timerEnd can use it.
    /// </summary>
    private TimerComponent timer;

    protected override void Awake () {
        base.Awake ();
        titleString = StringDefine.TITLE_SPECIAL_SHOP;
        EventManager.GetInstance ().addEventListener (ServerEvent.SHOP_BUY.ToString (), gameObject, "buyCallback");
        EventManager.GetInstance ().addEventListener (ServerEvent.SHOP_REFRESH.ToString (), gameObject, "refreshCallback");

        uIShopScrollView = uIController.uIShopScrollView;
    }

    public override void Show() {
        base.Show ();
        setupContent ();

        updateScroll ();
        uIShopScrollView.Show ();
    }

    public override void Hide () {
        uIController.hideShopNpc ();
        uIShopScrollView.Hide ();
        base.Hide ();
    }
    
    public override void onClickBack() {
        if (uIController.clickedMenuButton == MainUIController.MainUIPage.NONE) {
            // Unlike the candy and lucky bag pages, back with no marker returns to the previous
            // page rather than the shop hub.
            uIController.LastPageShow ();
        }
        else {
            uIController.PageShow (uIController.clickedMenuButton);
            uIController.clickedMenuButton = MainUIController.MainUIPage.NONE;
        }
    }

    public void setTimerLabel(string text) {
        timerLabel.text = text;
    }

    private void updateScroll () {
        shopData = ServerConnection.GetInstance().GetShopByType(ShopData.ShopType.SPECIAL);

        // An existing component is reused and set disabled before the new countdown is added,
        // instead of adding a second component.
        timer = GetComponent<TimerComponent>();
        if (timer == null) {
            timer = gameObject.AddComponent<TimerComponent>();
        }
        else {
            timer.enable = false;
        }
        // setTimerLabel receives the HHMMSS text on each update, and timerEnd runs when
        // nextAutoRefreshDate is reached.
        timer.addTimer(setTimerLabel, shopData.nextAutoRefreshDate, TimerController.TimeStringType.HHMMSS, timerEnd);

        uIShopScrollView.SetUp (new ScrollShopCallback(OnClickListIcon), 0f, 318f, 712f, -30f, -128f);
        uIShopScrollView.UpdateAllIcon ();

        uIShopScrollView.gameObject.SetActive (true);
    }

    public void timerEnd() {
        timer.enable = false;
        // The listener is registered before the request is sent so the sync response is not
        // missed.
        EventManager.GetInstance().addEventListener(ServerEvent.SYNC_SHOP.ToString(), gameObject, "syncShopCallback");
        ServerConnection.GetInstance().GetShops();

    }

    public void syncShopCallback(ServerEvent e) {
        if (e.result == ServerEvent.ServerResultCode.SUCCESS) {
            // Rebuilding also restarts the countdown from the newly loaded nextAutoRefreshDate.
            updateScroll();
        } else {
            uIController.showErrorPopup(e.error);
        }
    }
    
    public void setupContent () {
        if (withDialogue == true) {
            List<string> textList = new List<string>();
            textList.Add (StringDefine.SHOP_SPECIAL_DIALOGUE1);
            textList.Add (StringDefine.SHOP_SPECIAL_DIALOGUE2);
            textList.Add (StringDefine.SHOP_SPECIAL_DIALOGUE3);

            uIController.showShopNpc (textList, 268, new Vector3(-169f, -124f, 0f));
        } 
    }
    
    public void setup(bool withDialogue) {
        this.withDialogue = withDialogue;
    }
    
    public void OnClickListIcon (ShopSlot shopSlot, ShopItemData shopItemData) {
        if (uIController.Purchase (shopItemData.hasStock, shopItemData.itemType, shopItemData.currency, shopItemData.amount, new UIAlertPopup.AlertPopupButtonCallback(confirmCallback))) {
            buyShopItemData = shopItemData;
        }
    }

    public void confirmCallback() {
        ServerConnection.GetInstance().BuyShopItem (buyShopItemData.shopID, buyShopItemData.shopItemID);
    }
    
    public void buyCallback(ServerEvent e) {
        if (e.result == ServerEvent.ServerResultCode.SUCCESS) {
            uIController.setShopNpcText (StringDefine.SHOP_SPECIAL_SOLD_OUT_DIALOGUE);
            // Rebuilding after a purchase reloads the shop data and restarts the timer as well as
            // refreshing the icons.
            updateScroll ();
            uIShopScrollView.OnScrollValueChanged ();
        } else {
            uIController.showErrorPopup (e.error);
        }
    }

    public void onClickRefresh () {
        AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_refresh_button");
        shopData = ServerConnection.GetInstance ().GetShopByType (ShopData.ShopType.SPECIAL);
        
        // The cost text is the amount followed by the currency's text; for an amount of 50 it
        // starts with "50" and is placed into the confirm message.
        string resource = shopData.amount + UIResource.getCurrencyText (shopData.currency);
        string displayMessage = string.Format (StringDefine.SHOP_REFRESH_CONFIRM, resource);
        
        // Cancel has no callback, so only YES sends the refresh request.
        uIController.showAlertPopup (displayMessage, StringDefine.CANCEL, StringDefine.YES, 
                             null, new UIAlertPopup.AlertPopupButtonCallback (refreshConfirmCallback));
    }
    
    public void refreshConfirmCallback() {
        ServerConnection.GetInstance ().RefreshShopItem (shopData.shopID);
    }
    
    public void refreshCallback(ServerEvent e) {
        if (e.result == ServerEvent.ServerResultCode.SUCCESS) {
            uIController.setShopNpcText (StringDefine.SHOP_SPECIAL_REFRESH_DIALOGUE);

            // A successful refresh rebuilds the list and restarts the countdown from the new shop
            // data.
            updateScroll ();
        } else {
            uIController.showErrorPopup (e.error);
        }
    }
}
