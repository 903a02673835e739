using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEquipmentSell_Confirmation : MainUIPopUp {
    public RectTransform slotIconsContainer_RT;
    public Text cost_Label;

    List<SlotIcon> slotIcons = new List<SlotIcon>();

    public void SetupAndShow(List<UIEquipmentData> equipments, Action onConfirmed) {
        int total = 0;
        foreach (UIEquipmentData equipmentData in equipments) {
            total += equipmentData.sellPrice;
        }
        cost_Label.text = total.ToNumberString();

        foreach (UIEquipmentData equipmentData in equipments) {
            SlotIcon slotIcon = SlotIcon.Load(slotIconsContainer_RT);
            slotIcon.Setup(new SlotIconData(equipmentData, false, false).SetIsAutoLongTapAction(false, false));
            slotIcons.Add(slotIcon);
        }

        var cancelData = new MainUIGeneralPopup_ButtonData("CANCEL", () => {
            Unregister();
        }, true).SetBackAction(true).SetButtonStyle(MainUIGeneralPopup_ButtonData.Style.DARK);

        var submitData = new MainUIGeneralPopup_ButtonData("OK", () => {
            onAfterDismiss += () => {
                onConfirmed();
            };
            Unregister();
        }, true);

        SetupButton(cancelData, submitData);

        this.Register();
    }

    private void OnDestroy() {
        if (slotIcons != null) {
            slotIcons.UnloadAll();
        }
    }
}
