using System;
using System.Collections.Generic;

public class UIEquipmentSell_Confirmation : UIHeroSell_Confirmation {
    public void SetupAndShow(List<UIEquipmentData> equipments, Action onConfirmed) {
        int total = 0;
        foreach (UIEquipmentData equipmentData in equipments) {
            total += equipmentData.sellPrice;
        }
        SetupAndShow(total, equipments.ConvertAll(equipmentData => new SlotIconData(equipmentData, false, false)), onConfirmed);
    }
}
