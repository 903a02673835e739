using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// The popup that picks the sorting order of a list: one button per order the list offers; picking one saves it
/// and closes the popup, telling the list whether the order changed
/// </summary>
public class MainUISortingPopup : MainUIPopUp
{
	public class Setting
	{
		public SortAndFilter.Type sortingType;
		public Action<bool, UIDefine.ListOrder, HeroFilter> onClosed;

		public Setting(SortAndFilter.Type sortingType, Action<bool, UIDefine.ListOrder, HeroFilter> onClosed)
		{
			this.sortingType = sortingType;
			this.onClosed = onClosed;
		}
	}

	static readonly Color selectedColor = Common.Hex2Color("#EDCC33FF");

	public RectTransform orderContainer_RT;
	public GameObject orderButton_Prefab;

	private Setting setting;
	private List<Button> orderButtons = new List<Button>();

	public void SetupAndShow(Setting setting)
	{
		this.setting = setting;

		UIDefine.ListOrder savedOrder = SortAndFilter.GetSavedOrdering(setting.sortingType);
		foreach (UIDefine.ListOrder listOrder in MainUIConfig.GetInstance().sortingSetting.GetOrderings(setting.sortingType))
		{
			UIDefine.ListOrder order = listOrder;
			Text label = iMono.InstantiateAt<Text>(orderButton_Prefab, orderContainer_RT);
			label.text = SortAndFilter.GetOrderingText(order);
			label.name = order.ToString();

			Button button = label.GetComponent<Button>();
			button.GetComponent<Image>().color = order == savedOrder ? selectedColor : Color.white;
			button.onClick.AddListener(() => OnClicked_Order(order));
			orderButtons.Add(button);
		}

		SetupButton(new MainUIGeneralPopup_ButtonData(StringDefine.CANCEL, () => {
			Close(false, savedOrder);
		}, true).SetBackAction().SetButtonStyle(MainUIGeneralPopup_ButtonData.Style.DARK), null);

		Register();
	}

	void OnClicked_Order(UIDefine.ListOrder order)
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");

		bool haveUpdate = order != SortAndFilter.GetSavedOrdering(setting.sortingType);
		SortAndFilter.SetSavedOrdering(setting.sortingType, order);
		Unregister();
		Close(haveUpdate, order);
	}

	void Close(bool haveUpdate, UIDefine.ListOrder order)
	{
		if (setting.onClosed != null)
		{
			setting.onClosed(haveUpdate, order, SortAndFilter.GetSavedFiltering(setting.sortingType));
		}
	}
}
