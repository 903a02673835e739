/// <summary>
/// Which equipment the equipment bag lists (Game.runtimeData.equipmentBagMode): all, those that can be fused, those that can be merged
/// </summary>
public enum EquipmentBagMode
{
	NORMAL,
	CAN_FUSE,
	CAN_MERGE,
}
