/*
 * Shows the coin shop page, where a fixed diamond cost buys a coin amount. updateShop reads the
 * first item of the MONEY shop and fills the labels. It also stores the shop and item IDs that
 * confirmCallback later sends to the server. onClickBuy asks the controller to confirm the
 * purchase. The server's reply comes back through the SHOP_BUY event to buyCallback, which updates
 * the NPC text and refreshes the shop.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;

public partial class UIShopBuyCoin : MainUI
{
    public List<Text> diamondLabel;
    public List<Text> coinLabel;
    
    /// <summary>
    /// Set through setup before Show. When true, setupContent opens the shop NPC with three
    /// dialogue lines.
    /// </summary>
    bool withDialogue = false;

    ShopItemData shopItemData;
    int shopId;
    int shopItemId;

    protected override void Awake()
	{
		base.Awake();
        titleString = StringDefine.TITLE_BUY_COIN;
        
        // The listener is bound by method name, so renaming buyCallback would stop purchase
        // results from reaching this page.
        EventManager.GetInstance().addEventListener(ServerEvent.SHOP_BUY.ToString(), gameObject, "buyCallback");
	}
	
	public override void Show()
	{
        base.Show();
        setupContent();
	}
	
	public override void Hide()
	{
        uIController.hideShopNpc();
        base.Hide();
	}

    public override void onClickBack()
    {
        // Returns to the page recorded in clickedMenuButton and clears it, or goes to the shop
        // page when nothing is recorded.
        if (uIController.clickedMenuButton == MainUIController.MainUIPage.NONE)
        {
            uIController.PageShow(MainUIController.MainUIPage.SHOP);
        }
        else
        {
            uIController.PageShow(uIController.clickedMenuButton);
            uIController.clickedMenuButton = MainUIController.MainUIPage.NONE;
        }
    }

    public void setupContent()
    {
        updateShop();
        if (withDialogue)
        {
            List<string> contents = new List<string>();
            contents.Add(StringDefine.SHOP_BUY_COIN_DIALOGUE1);
            contents.Add(StringDefine.SHOP_BUY_COIN_DIALOGUE2);
            contents.Add(StringDefine.SHOP_BUY_COIN_DIALOGUE3);
            uIController.showShopNpc(contents, 273, new Vector3(-201f, -172, 0));
        }
    }

    public void updateShop()
    {
        // Assumes the MONEY shop has at least one item, and only the first one is used.
        shopItemData = ServerConnection.GetInstance().GetShopItems(ShopData.ShopType.MONEY)[0];

        int diamondAmount = shopItemData.amount;
        int coinAmount = shopItemData.value;

        diamondLabel[1].text = diamondAmount + "";
        diamondLabel[0].text = diamondAmount + "";

        // The "#,#" format with invariant culture turns 1234567 into "$1,234,567". A value of 0
        // formats as an empty string, which shows only "$".
        coinLabel[1].text = "$" + coinAmount.ToString("#,#", CultureInfo.InvariantCulture);
        coinLabel[0].text = "$" + coinAmount.ToString("#,#", CultureInfo.InvariantCulture);

        shopId = shopItemData.shopID;
        shopItemId = shopItemData.shopItemID;
    }

    public void setup(bool withDialogue)
    {
        this.withDialogue = withDialogue;
    }

    public void onClickBuy()
    {
        if(uIController.Purchase(true, shopItemData.itemType, shopItemData.currency, shopItemData.amount, confirmCallback))
        {
        }
    }

    public void confirmCallback()
    {
        // Uses the IDs saved by the last updateShop. The result arrives asynchronously through
        // buyCallback.
        ServerConnection.GetInstance().BuyShopItem(shopId, shopItemId, 0);
    }

    public void buyCallback(ServerEvent e)
    {
        if (e.result == ServerEvent.ServerResultCode.SUCCESS)
        {
            //update shop
            uIController.setShopNpcText(StringDefine.SHOP_BUY_COIN_BUY_SUCCESS_DIALOGUE);
            updateShop();
            
        }
        else
        {
            //show error popup
            uIController.showErrorPopup(e.error);
        }
    }
}  
