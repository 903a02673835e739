/*
 * A name-entry popup. Back plays a sound and asks the cover page controller to hide it. OK shows
 * an alert if the trimmed name's GetUTF8Length exceeds 20; otherwise it hides the popup and passes
 * the name to the controller's register.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UICreateAccount : UIPopup
{
	//---Inspector
	public InputField nameField;

	//---Member
	private CoverPageController coverPageController;

	//--------
	//-Parent-
	//--------
	protected override void Awake()
	{
		base.Awake();

		coverPageController = CoverPageController.getInstance();
	}

	public override void Show()
	{
		AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_error_menu_pop_up");
	}
	public override void Hide()
	{
	}
	public override void onClickBack()
	{
		AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_back_button");
		coverPageController.hideCreateAccount ();
	}

	public void onClickOk()
	{
		string name = nameField.text;
		// Only the length check uses the trimmed text; register receives the name exactly as
		// typed, including surrounding spaces.
		if (name.Trim ().GetUTF8Length() > 20)
		{
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
			coverPageController.showAlertPopup(StringDefine.ALERT_CREATE_ACCOUNT_WRONG_NAME, StringDefine.OK, null, String.Empty);
		}
		else
		{
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_yes_button");
			// Reusing onClickBack also plays the back sound and hides the popup before
			// registering.
			onClickBack();
			coverPageController.register(name);
		}
	}

    public void endEdit(string text)
	{
	}
}
