/*
 * A rename popup. Pressing OK subscribes changeNameCallback to the RENAME server event and sends
 * the typed name. On success the callback refreshes the player detail name and closes the popup;
 * on failure it shows an alert. Separately, endEdit trims the field to a budget of 20 units, where
 * characters in the single-byte class cost one, all others cost two, and double quotes are
 * dropped.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class UIChangeName : UIPopup
{
    public InputField nameField;

	protected override void Awake()
	{
        base.Awake();
	}

    public override void Show()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_error_menu_pop_up");
    }

    public override void Hide()
    {
    }

    public override void onClickBack()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_back_button");
        (uIController as MainUIController).HideChangeNamePopup();
    }

    public void onClickOk()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_yes_button");
        // The listener is registered before the request is sent, so the RENAME response can reach
        // changeNameCallback on this gameObject.
        EventManager.GetInstance().addEventListener(ServerEvent.RENAME.ToString(), gameObject, "changeNameCallback");
        ServerConnection.GetInstance().Rename(nameField.text, 0);
    }

    public void changeNameCallback(ServerEvent e)
    {
        if (e.result == ServerEvent.ServerResultCode.SUCCESS)
        {
            (uIController as MainUIController).uIPlayerDetail.updateName();
            // Reusing the back handler means success also plays the back sound and asks
            // MainUIController to hide this popup.
            onClickBack();
        }
        else
        {
            // Error code 3006 gets the wrong-name alert; any other failure goes to the generic
            // error popup.
            if (e.error.errorCode == 3006)
            {
                uIController.showAlertPopup(StringDefine.ALERT_CREATE_ACCOUNT_WRONG_NAME, StringDefine.OK);
            }
            else
            {
                uIController.showErrorPopup(e.error);
            }
        }
    }

    public void endEdit(string text)
    {
        nameField.text = checkText(text);
    }

    public string checkText(string text)
    {
        // The argument is replaced here, so the result always comes from the field's current text.
        text = nameField.text;
        int maxLength = 20;
        // Characters matching this class cost one unit; anything else, such as a CJK character,
        // costs two.
        System.Text.RegularExpressions.Regex twoByte = new System.Text.RegularExpressions.Regex(@"[a-zA-Z0-9`~!@#$%^&*()_+-=\{}|:;""'<>?,./]", System.Text.RegularExpressions.RegexOptions.Compiled);  //單位元
        System.Text.RegularExpressions.Regex changeLine = new System.Text.RegularExpressions.Regex(@"\""", System.Text.RegularExpressions.RegexOptions.Compiled);
        char[] nameChar = text.ToCharArray();
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        int resultLength = 0;
        for (int i = 0; i < nameChar.Length; i++)
        {
            // Double quotes are skipped entirely and add nothing to the length.
            if (!changeLine.IsMatch(nameChar[i].ToString()))
            {
                if (twoByte.IsMatch(nameChar[i].ToString()))
                {
                    //單位元
                    resultLength += 1;
                }
                else
                {
                    //多位元
                    resultLength += 2;
                }
                // Stops at the first character that would push the total past 20: nine two-unit
                // characters (18) plus "ab" reach exactly 20 and are kept, but any further
                // character is dropped along with everything after it.
                if (resultLength <= maxLength)
                {
                    sb.Append(nameChar[i]);
                }
                else
                {
                    break;
                }
            }
        }
        return sb.ToString();
    }
}
