using System;
using System.Collections.Generic;

public class UIShopItemData
{
    public UIShopItemData(ShopItemData shopItemServerData)
    {
        this.shopItemServerData = shopItemServerData;
    }

    public ShopItemData shopItemServerData { get; private set; }

    public int shopItemID { get { return shopItemServerData.shopItemID; } }
    public int shopID { get { return shopItemServerData.shopID; } }
    public ShopItemData.ShopItemStatus status { get { return shopItemServerData.status; } }

    /// <summary>What the item gives.</summary>
    public UserAsset userAsset
    {
        get { return UserAsset.Parse(new RewardSyncData { type = shopItemServerData.rewardType, value = shopItemServerData.value, param = shopItemServerData.level.ToString() }); }
    }

    /// <summary>The item's name: what it gives.</summary>
    public string name
    {
        get { return userAsset.title; }
    }

    /// <summary>What the item gives, as a collection (as reward popups show it).</summary>
    public UserAssetCollection userAssetCollection
    {
        get { return new UserAssetCollection(new List<UserAsset> { userAsset }); }
    }

    /// <summary>
    /// Buys the item from the server with its currency (ServerConnection.BuyShopItem); the server takes the price and
    /// gives the item, and the profile takes the synced record. A refusal hands on the server's message.
    /// </summary>
    public void Purchase(Action onSuccess, Action<string> onFail)
    {
        new PurchaseApi(this, onSuccess, onFail);
    }

    class PurchaseApi : API.ApiBase
    {
        UIShopItemData shopItemData;
        Action onSuccess;
        Action<string> onFail;

        public PurchaseApi(UIShopItemData shopItemData, Action onSuccess, Action<string> onFail)
        {
            this.shopItemData = shopItemData;
            this.onSuccess = onSuccess;
            this.onFail = onFail;
            Request(true, shopItemData.userAssetCollection.userAssets);
        }

        public override void OnResponseSuccess(ServerEvent e)
        {
            serverConnection.LoadPlayerInfo();
            onSuccess();
        }

        public override bool OnResponseError(ErrorHandler.ErrorCode errorCode, ServerEvent e)
        {
            onFail(e.error.message);
            return true;
        }

        public override Action GetAPI()
        {
            return delegate
            {
                serverConnection.BuyShopItem(shopItemData.shopID, shopItemData.shopItemID);
            };
        }

        public override string GetServerEventType()
        {
            return ServerEvent.SHOP_BUY;
        }
    }

    /// <summary>The item's price.</summary>
    public UICurrencyData currencyData
    {
        get
        {
            MainUIConfig.WalletData walletData = MainUIConfig.GetInstance().GetWalletData(shopItemServerData.currency);
            return new UICurrencyData(walletData != null ? walletData.userAssetType : UserAsset.Type.UNKNOWN, shopItemServerData.amount);
        }
    }
}
