using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// The popup that offers to recover the AP (stamina) by buying the AP shop item
/// </summary>
public class MainUIApRecoverPopup : MainUIPopUp
{
	//the shop and its item that recover the AP
	const int AP_SHOP_ID = 7;
	const int AP_SHOP_ITEM_ID = 7;

	public Text title_Label;
	public Text description_Label;

	private Action onRecovered;

	public void SetTitle(string title)
	{
		title_Label.text = Translate.T(title);
	}

	public void SetDescription(string description)
	{
		description_Label.text = Translate.T(description);
	}

	public void SetupAndShow(Action onRecovered)
	{
		this.onRecovered = onRecovered;

		var cancelData = new MainUIGeneralPopup_ButtonData(StringDefine.CANCEL, null, true)
			.SetBackAction(true).SetButtonStyle(MainUIGeneralPopup_ButtonData.Style.DARK);
		var recoverData = new MainUIGeneralPopup_ButtonData(StringDefine.OK, Recover, false);
		SetupButton(cancelData, recoverData);

		Register();
	}

	void Recover()
	{
		EventManager.GetInstance().addEventListener(ServerEvent.SHOP_BUY, gameObject, "OnRecovered");
		ServerConnection.GetInstance().BuyShopItem(AP_SHOP_ID, AP_SHOP_ITEM_ID, 0);
	}

	void OnRecovered(ServerEvent e)
	{
		EventManager.GetInstance().removeEventListener(ServerEvent.SHOP_BUY, gameObject);

		if (e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			Unregister();
			if (onRecovered != null)
			{
				onRecovered();
			}
		}
		else
		{
			UIController.getInstance().showErrorPopup(e.error);
		}
	}
}
