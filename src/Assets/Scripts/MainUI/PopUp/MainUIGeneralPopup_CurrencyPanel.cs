using UnityEngine.UI;

/// <summary>
/// The currency a popup's action costs: its icon and the amount
/// </summary>
public class MainUIGeneralPopup_CurrencyPanel : iMono
{
    public Image currency_Image;
    public Text cost_Label;

    public void Setup(UICurrencyData currencyData)
    {
        currency_Image.sprite = currencyData.sprite;
        cost_Label.text = currencyData.cost.ToNumberString();
    }
}
