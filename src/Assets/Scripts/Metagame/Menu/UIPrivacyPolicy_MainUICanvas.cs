/*
 * Terms page: Setup loads the terms text, with the translation suffix added to its name, into the
 * label, and Back opens the game menu page.
 */
using UnityEngine;
using UnityEngine.UI;

using DLC;

public class UIPrivacyPolicy_MainUICanvas : MainUICanvas
{
	public Text content_Label;

	public override MainUITitleBar.Setting SetupTitleBar ()
	{
		return new MainUITitleBar.Setting ("TITLE_TERMS");
	}

	public override void OnClickBack ()
	{
		Game.mainUIController.PageShow (MainUIController.MainUIPage.GAME_MENU, true);
	}

	public override void Setup ()
	{
		content_Label.text = Loader.GetText ("terms".AddTranslationSuffix ());

		base.Setup ();
	}
}
