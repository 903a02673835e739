using System;

/// <summary>
/// A kind of gacha draw the gacha page offers: its banner, and the price of one draw in its currency.
/// </summary>
[Serializable]
public class GachaCategory
{
	public int drawCatID;
	public UserDefine.CurrencyType currency;
	public int amount;
	public string banner;
}
