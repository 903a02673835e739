/*
 * Shows the slot shop page, where diamonds raise the hero slot limit or the equipment slot limit.
 * Show and setupContent find the BAGSLOT and EQUIPSLOT items in the SLOT shop. updateContent shows
 * each current limit, the limit after buying and the cost. A buy button checks the server maximum
 * and then asks the controller to confirm. The confirm callback sends BuyShopItem with the shopId
 * captured in Show. The SHOP_BUY event result reaches buyCallback, which refreshes the displayed
 * limits.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class UIShopBuySlot : MainUI
{
    public Text heroFromLabel;
    public Text heroToLabel;
    public Text heroDiamondLabel;
    
    public Text equipFromLabel;
    public Text equipToLabel; 
    public Text equipDiamondLabel;

    /// <summary>
    /// Each button is given the controller's camera in Awake so its touches can be resolved.
    /// </summary>
    public List<tk2dButton> btn;
    public List<Text> desLabel;

    bool withDialogue = false;
    /// <summary>
    /// Assigned only in Show, so Show must run before either confirm callback sends a purchase.
    /// </summary>
    int shopId;

    ShopItemData heroSlotData;
    ShopItemData equipSlotData;

    /// <summary>
    /// Cached by updateContent and compared with the server maximums when a buy button is clicked.
    /// </summary>
    int currentBagSlot;
    int currentEquipSlot;

    protected override void Awake()
	{
		base.Awake();
        titleString = StringDefine.TITLE_BUY_SLOT;

        // The listener is bound by method name, so buyCallback must keep its name to receive
        // purchase results.
        EventManager.GetInstance().addEventListener(ServerEvent.SHOP_BUY.ToString(), gameObject, "buyCallback");

        foreach (tk2dButton i in btn)
        {
            i.viewCamera = uIController.mCamera;
        }
	}
	
	public override void Show()
	{
        base.Show();

        setupContent();

        ShopData shopData = ServerConnection.GetInstance().GetShopByType(ShopData.ShopType.SLOT);
        shopId = shopData.shopID;
        
        foreach(ShopItemData data in shopData.itemList)
        {
            if (data.itemType == ShopItemData.ShopItemType.BAGSLOT)
            {
                heroSlotData = data;
                desLabel[0].text = "擴充英雄欄位上限 + " + heroSlotData.value;
            }
            else if(data.itemType == ShopItemData.ShopItemType.EQUIPSLOT)
            {
                equipSlotData = data;
                desLabel[1].text = "擴充裝備欄位上限 + " + equipSlotData.value;
            }
        }
    }
	
	public override void Hide()
	{
        uIController.hideShopNpc();
        base.Hide();
	}

    public override void onClickBack()
    {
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
        ShopData shopData = ServerConnection.GetInstance().GetShopByType(ShopData.ShopType.SLOT);
        // Cleared before the scan, so an item missing from the SLOT shop stays null. updateContent
        // then throws, which means the shop must contain both slot types.
        heroSlotData = null;
        equipSlotData = null;

        foreach (ShopItemData data in shopData.itemList)
        {
            if (data.itemType == ShopItemData.ShopItemType.BAGSLOT)
            {
                heroSlotData = data;
                // The label shows a fixed prefix followed by the number of slots the item adds.
                desLabel[0].text = "擴充英雄欄位上限 + " + heroSlotData.value;
            }
            else if (data.itemType == ShopItemData.ShopItemType.EQUIPSLOT)
            {
                equipSlotData = data;
                desLabel[1].text = "擴充裝備欄位上限 + " + equipSlotData.value;
            }
        }

        updateContent();

        if (withDialogue)
        {
            //show dialogue
            List<string> contents = new List<string>();
            contents.Add(StringDefine.SHOP_BUY_SLOT_DIALOGUE1);
            contents.Add(StringDefine.SHOP_BUY_SLOT_DIALOGUE2);
            contents.Add(StringDefine.SHOP_BUY_SLOT_DIALOGUE3);
            uIController.showShopNpc(contents, 271, new Vector3(-140f, -174, 0));
        }
    }

    public void updateContent()
    {
        PlayerProfile profile = GlobalData.GetInstance().playerProfile;

        currentBagSlot = (int)profile.heroSlot;
        // Example: a profile heroSlot of 50 and an item value of 5 show 50 → 55, with the item's
        // amount shown as the diamond cost.
        int afterBagSlot = currentBagSlot + heroSlotData.value;
        int heroDiamond = heroSlotData.amount;

        currentEquipSlot = (int)profile.equipSlot;
        int afterEquipslot = currentEquipSlot + equipSlotData.value;
        int equipDiamond = equipSlotData.amount;

        heroFromLabel.text = currentBagSlot + "";
        heroToLabel.text = afterBagSlot + "";
        heroDiamondLabel.text = "x" + heroDiamond;

        equipFromLabel.text = currentEquipSlot + "";
        equipToLabel.text = afterEquipslot + "";
        equipDiamondLabel.text = "x" + equipDiamond;
    }

    public void setup(bool withDialogue)
    {
        this.withDialogue = withDialogue;
    }

    public void onClickExpand(int buttonTag)
    {

    }

    public void onClickBuyCardSlot(tk2dButton sender)
    {
        // Acts only on the release touch event, so a press does not trigger the purchase twice.
        if (sender.touchEvent == tk2dButton.TouchEvent.UP)
        {
            // Uses the slot count cached at the last updateContent. Once it reaches the server
            // maximum, an alert is shown and no purchase starts.
            if (currentBagSlot >= ServerConnection.GetInstance().maxBagSlot)
            {
                uIController.showAlertPopup(StringDefine.ALERT_BUY_HERO_SLOT_FULL, StringDefine.OK, (UIAlertPopup.AlertPopupButtonCallback)null);
            }
            else
            {
                uIController.Purchase(true, heroSlotData.itemType, heroSlotData.currency, heroSlotData.amount, heroSlotConfirmCallback);
            }
        }
    }

    public void onClickBuyEquipSlot(tk2dButton sender)
    {
        if (sender.touchEvent == tk2dButton.TouchEvent.UP)
        {
            if (currentEquipSlot >= ServerConnection.GetInstance().maxEquipSlot)
            {
                uIController.showAlertPopup(StringDefine.ALERT_BUY_EQUIP_SLOT_FULL, StringDefine.OK, (UIAlertPopup.AlertPopupButtonCallback)null);
            }
            else
            {
                uIController.Purchase(true, equipSlotData.itemType, equipSlotData.currency, equipSlotData.amount, eqSlotConfirmCallback);
            }
        }
    }

    public void heroSlotConfirmCallback()
    {
        ServerConnection.GetInstance().BuyShopItem(shopId, heroSlotData.shopItemID, 0);
    }

    public void eqSlotConfirmCallback()
    {
        ServerConnection.GetInstance().BuyShopItem(shopId, equipSlotData.shopItemID, 0);
    }

    /// <summary>
    /// On success it re-reads the profile limits through updateContent but does not rescan the shop
    /// items.
    /// </summary>
    public void buyCallback(ServerEvent e)
    {
        if (e.result == ServerEvent.ServerResultCode.SUCCESS)
        {
            uIController.setShopNpcText(StringDefine.SHOP_BUY_SLOT_BUY_SUCCESS_DIALOGUE);
            updateContent();
        }
        else
        {
            //show error popup
            uIController.showErrorPopup(e.error);
        }
    }
}
