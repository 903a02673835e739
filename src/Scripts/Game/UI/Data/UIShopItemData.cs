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
