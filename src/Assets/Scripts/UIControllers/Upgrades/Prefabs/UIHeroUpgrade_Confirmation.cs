/*
 * Builds a confirmation pop-up for spending the listed heroes on the target hero. It shows the
 * price for that many heroes, lays out one slot icon per asset in heroCollection, then offers
 * Cancel and OK buttons before registering the pop-up. OK defers the caller's callback until the
 * pop-up is dismissed, and the icons created here are unloaded when the object is destroyed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UIHeroUpgrade_Confirmation : MainUIPopUp {
	private const int rowItemsCount = 5;
	public UnityEngine.RectTransform slotIconsContainer_RT;
	private List<SlotIcon> slotIcons = new List<SlotIcon>();
	public UnityEngine.UI.Text cost_Label;
	public UserAssetCollection heroCollection = new UserAssetCollection(false);

	public void SetupAndShow(UIHeroData targetHeroData, List<UIHeroData> heroDatas, System.Action onConfirmed) {
		cost_Label.text = targetHeroData.GetPowerUpPrice(heroDatas.Count).ToNumberString();

		foreach(var heroData in heroDatas) {
			heroCollection.AddAsset(new UserAsset(heroData), true);
		}

		foreach(var userAsset in heroCollection.userAssets) {
			SlotIcon slotIcon = SlotIcon.Load(slotIconsContainer_RT);
			slotIcon.Setup(new SlotIconData(userAsset)
				.SetHeroLayoutType(SlotIcon.HeroLayoutType.FULL_INFO_1)
				.SetHeroValueType(SlotIcon.HeroValueType.QUANTITY)
				.SetIsAutoLongTapAction(false, false));
			slotIcons.Add(slotIcon);
		}

		MainUIGeneralPopup_ButtonData cancel = new MainUIGeneralPopup_ButtonData("CANCEL", () => {
			Unregister();
		}, true).SetBackAction(true).SetButtonStyle(MainUIGeneralPopup_ButtonData.Style.DARK);

		MainUIGeneralPopup_ButtonData ok = new MainUIGeneralPopup_ButtonData("OK", () => {
			// The callback is added to onAfterDismiss before Unregister, so onConfirmed runs as
			// part of the dismissal instead of inside the button handler.
			onAfterDismiss += () => { onConfirmed.Invoke(); };
			Unregister();
		}, true);

		SetupButton(cancel, ok);
		Register();
	}

	private void OnDestroy() {
		if(slotIcons != null) {
			slotIcons.UnloadAll();
		}
	}
}
