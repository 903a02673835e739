/*
 * Shows the candy shop page. On Show it refreshes the candy count, opens the shop NPC with three
 * lines if asked to, and sets up and shows the store scroll view held by the UI controller.
 * Tapping an item goes through uIController.Purchase with confirmCallback. The item is remembered
 * at that point so the confirm step can send its shop and item IDs to the server. The SHOP_BUY
 * result comes back through the event manager to buyCallback, which refreshes the label and then
 * either changes the NPC line and rebuilds the list or shows an error.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIShopCandy : MainUI {

    public tk2dTextMesh candyLabel;

    /// <summary>
    /// Taken from the controller in Awake rather than owned here; the special shop page takes the
    /// same view, so Show and Hide toggle a shared object.
    /// </summary>
    private UIStoreScrollView uIShopScrollView;
    /// <summary>
    /// Set through setup before Show; when false, setupContent opens no NPC.
    /// </summary>
    private bool withDialogue;

    /// <summary>
    /// Stored only when Purchase returns true, so confirmCallback sends the last item that passed
    /// the purchase check.
    /// </summary>
    private ShopItemData buyShopItemData;
    private ShopData shopData;

    protected override void Awake () {
        base.Awake ();
        titleString = StringDefine.TITLE_CANDY_SHOP;
        // The handler is given by name as a string, so it must keep matching the buyCallback
        // method.
        EventManager.GetInstance ().addEventListener (ServerEvent.SHOP_BUY.ToString (), gameObject, "buyCallback");

        uIShopScrollView = uIController.uIShopScrollView;
    }

    public override void Show() {
        base.Show ();
        updateCandyLabel ();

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
        // With no menu-button marker, back returns to the shop hub. Otherwise it returns to that
        // menu page and clears the marker so a later back does not reuse it.
        if (uIController.clickedMenuButton == MainUIController.MainUIPage.NONE) {
            uIController.PageShow (MainUIController.MainUIPage.SHOP);
        }
        else {
            uIController.PageShow (uIController.clickedMenuButton);
            uIController.clickedMenuButton = MainUIController.MainUIPage.NONE;
        }
    }

    private void updateScroll () {
        // Run again after each successful purchase so the icons show the new state.
        uIShopScrollView.SetUp (new ScrollShopCallback(OnClickListIcon), 0f, 318f, 712f, -30f, -128f);
        uIShopScrollView.UpdateAllIcon ();

        uIShopScrollView.gameObject.SetActive (true);
    }
    
    public void setupContent () {
        if (withDialogue == true) {
            List<string> textList = new List<string>();
            textList.Add (StringDefine.SHOP_CANDY_DIALOGUE1);
            textList.Add (StringDefine.SHOP_CANDY_DIALOGUE2);
            textList.Add (StringDefine.SHOP_CANDY_DIALOGUE3);

            uIController.showShopNpc (textList, 274, new Vector3(-201f, -160f, 0f));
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
        // Updated before the result check, so the label follows the profile on failure too.
        updateCandyLabel ();
        if (e.result == ServerEvent.ServerResultCode.SUCCESS) {

            uIController.setShopNpcText (StringDefine.SHOP_CANDY_BUY_SUCCESS_DIALOGUE);

            updateScroll ();
            uIShopScrollView.OnScrollValueChanged ();
        } else {
            uIController.showErrorPopup (e.error);
        }
    }

    public void updateCandyLabel () {
        candyLabel.text = "" + GlobalData.GetInstance().playerProfile.candy;
    }
}
