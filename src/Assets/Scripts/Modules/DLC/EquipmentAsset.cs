namespace DLC
{
    /// <summary>
    /// The picture of an equipment.
    /// </summary>
    public class EquipmentAsset : Asset
    {
        int equipmentID;

        public EquipmentAsset(int equipmentID)
        {
            this.equipmentID = equipmentID;
        }

        public override string fileName
        {
            get { return "equipment_icon_" + equipmentID; }
        }
    }
}
