using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// A button of the main menu's bottom bar: its title, icon and red dot
/// </summary>
[RequireComponent(typeof(Button))]
public class MainUIMenuButton : iMono
{
	public Text title_Label;
	public Image icon_Image;
	public UIRedDot redDot;

	public void Setup(string titleKey, Sprite icon, Action onClicked, bool shouldUpdateNumber, bool isEnabled)
	{
		title_Label.text = Translate.T(titleKey);
		icon_Image.sprite = icon;

		Button button = GetComponent<Button>();
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(() => onClicked());
		button.interactable = isEnabled;

		if (shouldUpdateNumber)
		{
			redDot.UpdateNumber(0);
		}
	}
}
