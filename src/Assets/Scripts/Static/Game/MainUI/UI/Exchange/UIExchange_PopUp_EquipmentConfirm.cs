using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the equipments an equipment requirement of an exchange will give away.
/// </summary>
public class UIExchange_PopUp_EquipmentConfirm : MainUIPopUp {
	public RectTransform slotIconsContainer_RT;

	List<SlotIcon> slotIcons = new List<SlotIcon>();

	public void SetupAndShow(UIExchangeRequirementData requirement) {
		foreach (UIEquipmentData equipmentData in requirement.selectedEquipments) {
			SlotIcon slotIcon = SlotIcon.Load(slotIconsContainer_RT);
			slotIcon.Setup(new SlotIconData(equipmentData, false, false).SetIsAutoLongTapAction(true, true));
			slotIcons.Add(slotIcon);
		}

		var okData = new MainUIGeneralPopup_ButtonData("OK", () => {
			Unregister();
		}, true).SetBackAction(true);

		SetupButton(okData, null);

		this.Register();
	}

	private void OnDestroy() {
		if (slotIcons != null) {
			slotIcons.UnloadAll();
		}
	}
}
