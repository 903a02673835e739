using System;

/// <summary>
/// One hero a gacha draw gave: the hero as it is now in the bag, and whether it is a card the player never had.
/// </summary>
[Serializable]
public class GachaData
{
	public BagHeroes heroInfo;
	public bool isNew;
}
