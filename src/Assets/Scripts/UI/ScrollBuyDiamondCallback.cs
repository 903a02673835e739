public delegate void ScrollBuyDiamondCallback(BuyDiamondSlot buyDiamondSlot, IAPDataContent iapData);
