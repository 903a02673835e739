/*
 * Popup that confirms a hero sale. It shows the summed sell price and one slot icon per hero, with
 * CANCEL and OK buttons. The confirmation callback is attached only when OK is pressed, so
 * cancelling never triggers the sale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIHeroSell_Confirmation:MainUIPopUp {
	const int rowItemsCount = 5;
	public RectTransform slotIconsContainer_RT;
	public Text cost_Label;

	List<SlotIcon> slotIcons = new List<SlotIcon>();

	public void SetupAndShow (List<UIHeroData> heroes, Action onConfirmed) {
		// The total is the sum of sellPrice over the heroes; prices 100 and 250 give 350.
		var total = 0;
		foreach(var heroData in heroes) {
			total += heroData.sellPrice;
		}
		SetupAndShow(total, heroes.ConvertAll(heroData => new SlotIconData(heroData, false, false)), onConfirmed);
	}

	protected void SetupAndShow (int total, List<SlotIconData> icons, Action onConfirmed) {
		cost_Label.text = total.ToNumberString();

		foreach(var iconData in icons) {
			var slotIcon = SlotIcon.Load(slotIconsContainer_RT);
			slotIcon.Setup(iconData.SetIsAutoLongTapAction(false, false));
			slotIcons.Add(slotIcon);
		}

		//action
		var cancelData = new MainUIGeneralPopup_ButtonData("CANCEL", () => {
			Unregister();
		}, true).SetBackAction(true).SetButtonStyle(MainUIGeneralPopup_ButtonData.Style.DARK);

		var submitData = new MainUIGeneralPopup_ButtonData("OK", () => {
			// The callback is added to onAfterDismiss before Unregister, so onConfirmed is chained
			// to the dismissal instead of running while the popup is still registered.
			onAfterDismiss += () => {
				onConfirmed();
			};
			Unregister();
		}, true);

		SetupButton(cancelData, submitData);

		this.Register();
	}

	private void OnDestroy() {
		// Each loaded icon is unloaded with the popup.
		if(slotIcons != null) {
			slotIcons.UnloadAll();
		}
	}
}
