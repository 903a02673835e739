public delegate void ScrollShopCallback(ShopSlot shopSlot, ShopItemData shopItemData);
