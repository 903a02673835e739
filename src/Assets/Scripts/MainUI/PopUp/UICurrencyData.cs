using UnityEngine;

/// <summary>
/// A price: the currency (a kind of user asset) and how much of it
/// </summary>
public class UICurrencyData
{
    public UserAsset.Type type;
    public int cost;

    public UICurrencyData(UserAsset.Type type, int cost)
    {
        this.type = type;
        this.cost = cost;
    }

    public Sprite sprite
    {
        get { return MainUIConfig.GetInstance().GetWalletData(type).userAssetSprite; }
    }

    //the sound of paying
    public string audioRes
    {
        get { return "Sounds/SFX Master/ogg/UI/General/UI_buy_sell_button"; }
    }
}
