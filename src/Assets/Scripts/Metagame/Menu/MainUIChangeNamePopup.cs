using UnityEngine.UI;
using System;

/// <summary>
/// The popup that renames the player: the name typed in is sent to the server, which may refuse it
/// </summary>
public class MainUIChangeNamePopup : MainUIPopUp
{
	public InputField name_InputField;

	private Action onChanged;

	public void SetupAndShow (string currentName, Action onChanged)
	{
		this.onChanged = onChanged;

		name_InputField.text = currentName;

		var cancelData = new MainUIGeneralPopup_ButtonData (StringDefine.CANCEL, null, true)
			.SetBackAction (true).SetButtonStyle (MainUIGeneralPopup_ButtonData.Style.DARK);
		var okData = new MainUIGeneralPopup_ButtonData (StringDefine.OK, ChangeName, false);
		SetupButton (cancelData, okData);

		Register ();
	}

	void ChangeName ()
	{
		EventManager.GetInstance ().addEventListener (ServerEvent.RENAME, gameObject, "OnNameChanged");
		//title 0: the title stays
		ServerConnection.GetInstance ().Rename (name_InputField.text, 0);
	}

	void OnNameChanged (ServerEvent e)
	{
		EventManager.GetInstance ().removeEventListener (ServerEvent.RENAME, gameObject);

		if (e.result == ServerEvent.ServerResultCode.SUCCESS) {
			Unregister ();
			onChanged ();
		}
		else if (e.error.errorCode == 3006) {
			UIController.getInstance ().showAlertPopup (StringDefine.ALERT_CREATE_ACCOUNT_WRONG_NAME, StringDefine.OK);
		}
		else {
			UIController.getInstance ().showErrorPopup (e.error);
		}
	}
}
