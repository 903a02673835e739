using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// The bar on top of a main menu page: the page's title, the back button and an optional action button
/// </summary>
public class MainUITitleBar : iMono
{
	/// <summary>
	/// What a page wants on its title bar (MainUICanvas.SetupTitleBar)
	/// </summary>
	public class Setting
	{
		public string titleKey;
		public string actionButtonText;
		public Action onClickedActionButton;

		public Setting(string titleKey)
		{
			this.titleKey = titleKey;
		}

		public void SetActionButton(string text, Action onClicked)
		{
			actionButtonText = text;
			onClickedActionButton = onClicked;
		}
	}

	public Text title_Label;
	public Button back_Button;
	public Button action_Button;
	public Text actionButton_Label;

	private Setting setting;

	public bool canClickBack
	{
		get { return back_Button.gameObject.activeInHierarchy && back_Button.interactable; }
	}

	public void Setup(Setting setting)
	{
		this.setting = setting;

		title_Label.text = Translate.T(setting.titleKey);

		back_Button.onClick.RemoveAllListeners();
		back_Button.onClick.AddListener(OnClicked_Back);

		action_Button.onClick.RemoveAllListeners();
		action_Button.gameObject.SetActive(setting.onClickedActionButton != null);
		if (setting.onClickedActionButton != null)
		{
			action_Button.onClick.AddListener(OnClicked_Action);
			SetActionButtonText(setting.actionButtonText);
		}
	}

	public void SetActionButtonText(string text)
	{
		actionButton_Label.text = text;
	}

	void OnClicked_Back()
	{
		Game.mainUIController.onClickBack();
	}

	void OnClicked_Action()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		setting.onClickedActionButton();
	}
}
