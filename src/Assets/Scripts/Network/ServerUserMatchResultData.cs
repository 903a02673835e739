using System;

/// <summary>The player's part of a stage result as the server answers it: level and experience before and after.</summary>
[Serializable]
public class ServerUserMatchResultData
{
	public int userID;
	public int fromLevel;
	public int toLevel;
	public int fromExp;
	public int toExp;
	// what the level up raised (0: nothing)
	public int newEnergy;
	public int newCost;
	public int newFriendSlot;
	public int newBagSlot;
	public int newEquipSlot;
}
