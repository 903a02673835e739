using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// The popup about an item (a user asset): its icon, name and how many
/// </summary>
public class UIItemPopup : MainUIPopUp
{
	public RectTransform slotIconContainer_RT;
	public Text name_Label;
	public Text quantity_Label;

	SlotIcon slotIcon;

	public static UIItemPopup Get()
	{
		return InstantiateAtStaging<UIItemPopup>(MainUIConfig.GetInstance().mainUIItemPopup_GO);
	}

	public void SetupAndShow(UserAsset userAsset, Action onAfterDismiss = null)
	{
		if (onAfterDismiss != null)
		{
			// The handler is added with +=, so each call with a callback appends another handler
			// and keeps the earlier ones.
			this.onAfterDismiss += onAfterDismiss;
		}

		// The icon is loaded only on the first call and reused afterwards; OnDestroy unloads it.
		if (slotIcon == null)
		{
			slotIcon = SlotIcon.Load(slotIconContainer_RT);
		}
		slotIcon.Setup(new SlotIconData(userAsset));

		name_Label.text = userAsset.title;
		quantity_Label.text = userAsset.quantity.ToNumberString();

		SetupButton(new MainUIGeneralPopup_ButtonData(StringDefine.BACK, () => {
			MainUIPopUpController.ShowLastPopup();
		}, false).SetBackAction().SetButtonStyle(MainUIGeneralPopup_ButtonData.Style.DARK), null);

		Register();
	}

	void OnDestroy()
	{
		if (slotIcon != null)
		{
			slotIcon.Unload();
		}
	}
}
