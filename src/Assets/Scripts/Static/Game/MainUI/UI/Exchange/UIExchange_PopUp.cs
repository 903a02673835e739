using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The trade popup of an exchange: what it gives, its requirements (a hero or equipment requirement is tapped to
/// check what is given for it) and the trade button, shown while every requirement is met.
/// </summary>
public class UIExchange_PopUp : MainUIPopUp {
	public Text title_Label;
	public RectTransform targetSlotIconContainer_RT;
	public RectTransform requirementSlotIconsContainer_RT;

	List<SlotIcon> slotIcons = new List<SlotIcon>();

	public void SetupAndShow(UIExchangeData exchangeData, Action<UIExchangeData> onTrade, Action<UIExchangeData, UIExchangeRequirementData> onCheckRequirement) {
		title_Label.text = exchangeData.userAsset.titleFull;

		SlotIcon targetSlot = SlotIcon.Load(targetSlotIconContainer_RT);
		targetSlot.Setup(new SlotIconData(exchangeData.userAsset).SetIsAutoLongTapAction(true).SetHeroLayoutType(SlotIcon.HeroLayoutType.WITH_STAR_1));
		slotIcons.Add(targetSlot);

		foreach (UIExchangeRequirementData requirement in exchangeData.requirements) {
			SlotIcon slotIcon = SlotIcon.Load(requirementSlotIconsContainer_RT);
			slotIcon.Setup(new SlotIconData(requirement.userAsset).SetHeroLayoutType(SlotIcon.HeroLayoutType.WITH_STAR_1));
			if (requirement.userAsset.type == UserAsset.Type.HERO || requirement.userAsset.type == UserAsset.Type.EQUIP) {
				UIExchangeRequirementData tappedRequirement = requirement;
				slotIcon.SetOnClick(() => {
					onCheckRequirement(exchangeData, tappedRequirement);
				});
			}
			slotIcons.Add(slotIcon);
		}

		var cancelData = new MainUIGeneralPopup_ButtonData("CANCEL", () => {
			Unregister();
		}, true).SetBackAction(true).SetButtonStyle(MainUIGeneralPopup_ButtonData.Style.DARK);

		var tradeData = new MainUIGeneralPopup_ButtonData("OK", () => {
			onAfterDismiss += () => {
				onTrade(exchangeData);
			};
			Unregister();
		}, true);

		SetupButton(cancelData, exchangeData.isReachRequirement ? tradeData : null);

		this.Register();
	}

	private void OnDestroy() {
		if (slotIcons != null) {
			slotIcons.UnloadAll();
		}
	}
}
