/*
 * A bonus-code page. Awake sets the title and subscribes redeemCallback to the REDEEM server event
 * once for the page's lifetime. Show clears the input, and the button sends the code to the server
 * unless it is empty. The callback shows the rewards on success or maps server error codes to
 * specific alerts.
 */
using UnityEngine;

public class UICoupon : MainUI {

    public UnityEngine.UI.InputField inputField;

    protected override void Awake()
    {
        base.Awake();
        titleString = StringDefine.TITLE_BONUS_CODE;

        EventManager.GetInstance().addEventListener(ServerEvent.REDEEM.ToString(), gameObject, "redeemCallback");
    }

    public override void Show()
    {
        base.Show();
        inputField.text = string.Empty;
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void onClickBack()
    {
        uIController.PageShow(MainUIController.MainUIPage.MENU, true);
    }

    public void onClickButton()
	{
        string input = inputField.text;
		// An empty code never reaches the server and shows the same alert as server error 3001.
		if (input.CompareTo (string.Empty)==0) {
			showInputWrongPopup ();
		} else {
			ServerConnection.GetInstance ().Redeem (input);
		}
	}

	public void redeemCallback(ServerEvent e)
	{
        if (e.result == ServerEvent.ServerResultCode.SUCCESS)
        {
            // On success the rewards arrive under the "result" key and go to the reward popup
            // after the field is cleared.
            MatchResultReturnServerData result = (MatchResultReturnServerData)e.arguments["result"];
            
            inputField.text = string.Empty;
            uIController.showGetAllRewardPopup(result);
        }
        else
        {
            if (e.error != null)
            {
                // Codes 3000, 3001 and 3004 each discard the request through DestroyRequest before
                // showing their own alert. Any other code, or a missing error object, goes to the
                // generic error popup without that call.
                if (e.error.errorCode == 3000)
                {
                    ServerConnection.GetInstance().DestroyRequest(e.request);
                    uIController.showAlertPopup(StringDefine.ALERT_REDEEM_USED, StringDefine.OK);
                }
                else if (e.error.errorCode == 3001)
                {
                    ServerConnection.GetInstance().DestroyRequest(e.request);
                    uIController.showAlertPopup(StringDefine.ALERT_REDEEM_FAIL, StringDefine.OK);
                }
                else if (e.error.errorCode == 3004)
                {
                    ServerConnection.GetInstance().DestroyRequest(e.request);
                    uIController.showAlertPopup(StringDefine.ALERT_REDEEM_SAME_TYPE_USED, StringDefine.OK);
                }
                else
                {
                    uIController.showErrorPopup(e.error);
                }
            }
            else
            {
                uIController.showErrorPopup(e.error);
            }
        }
	}

	private void showInputWrongPopup()
	{
		uIController.showAlertPopup (StringDefine.ALERT_REDEEM_FAIL, StringDefine.OK);
	}
}
