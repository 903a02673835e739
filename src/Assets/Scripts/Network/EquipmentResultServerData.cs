using System;

/// <summary>An equipment a result gives.</summary>
[Serializable]
public class EquipmentResultServerData
{
	public int equipmentID;
	public int level;
}
