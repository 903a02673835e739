using UnityEngine;

public class UIEquipmentSell_GridViewObject : GridViewObject {
    private SlotIcon slotIcon;
    public RectTransform slotIconContainer_RT;

    protected override void Refresh(GridViewData gridViewData) {
        var data = (UIEquipmentSell_GridViewData)gridViewData;

        if (slotIcon == null) {
            slotIcon = SlotIcon.Load(slotIconContainer_RT);
        }

        int selectedIndexValue = data.GetSelectedIndex(data.equipmentData.bagID);
        bool isSelected = selectedIndexValue >= 0;

        var visibleType = SlotIcon.VisibleType.NORMAL;
        if (isSelected || data.IsMaxSelection()) {
            visibleType = SlotIcon.VisibleType.DARK;
        }
        slotIcon.Setup(new SlotIconData(data.equipmentData, true, true)
            .SetEquipmentValueType(SortAndFilter.GetEquipmentIconValueType(SortAndFilter.Type.EQUIP_SELL))
            .SetSelection(selectedIndexValue + 1)
            .SetVisibleType(visibleType)
        );

        slotIcon.SetOnClick(() => {
            data.onSelected(data.equipmentData);
        });
        slotIcon.SetOnLongTapAsEquipmentIcon(UIEquipmentPopup.Mode.INVENTORY, false);
    }

    public void OnDestroy() {
        if (slotIcon != null) {
            slotIcon.Unload();
        }
    }
}
