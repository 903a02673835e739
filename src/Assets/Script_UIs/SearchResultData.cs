using System.Collections.Generic;

/// <summary>What an explorer brought back from an island.</summary>
public class SearchResultData
{
	/// <summary>
	/// Any of these lists may be null, since nothing here creates them.
	/// </summary>
	public List<BagHeroes> cards;
	public List<EquipmentsServerData> equipments;
	public int explorerKey;
	public int mysteryBag;
}
