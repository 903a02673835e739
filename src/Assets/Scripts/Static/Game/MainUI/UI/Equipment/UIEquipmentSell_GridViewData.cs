using System;

public class UIEquipmentSell_GridViewData : GridViewData {
    public UIEquipmentData equipmentData { get; private set; }

    public UIEquipmentSell_GridViewData(UIEquipmentData equipmentData, Func<int, int> GetSelectedIndex, Func<bool> IsMaxSelection, Action<UIEquipmentData> onSelected) {
        this.equipmentData = equipmentData;
        this.onSelected = onSelected;
        this.GetSelectedIndex = GetSelectedIndex;
        this.IsMaxSelection = IsMaxSelection;
    }

    public Action<UIEquipmentData> onSelected { get; private set; }
    public Func<int, int> GetSelectedIndex { get; private set; }
    public Func<bool> IsMaxSelection { get; private set; }
}
