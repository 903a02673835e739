using UnityEngine;

/// <summary>
/// The members the older menu pages (the MainUI pages) call that need none of those pages: the tutorial,
/// the purchase check and the slot, coin and reward popups. No menu, route or button here opens an old page.
/// </summary>
public partial class MainUIController
{
	//the page a switch is going to, known from the start of the switch (the old pages read it when they hide)
	public MainUIPage nextPage { get; private set; }

	partial void OnSwitchStart(MainUIPage toPage)
	{
		nextPage = toPage;
		//the hunting pages' lobby runs on the co-op socket
		if (toPage == MainUIPage.HUNTING_CHAPTER_SELECTION && !TempSocket.GetInstance().connected)
		{
			TempSocket.GetInstance().connect();
		}
	}

	#region Tutorial
	MainUITutor mUIMainTutor = null;
	public MainUITutor uIMainTutor
	{
		get
		{
			if (mUIMainTutor == null)
			{
				mUIMainTutor = gameObject.AddComponent<MainUITutor>();
			}
			return mUIMainTutor;
		}
	}

	//shows the tutorial's current step on the menu
	public void playTutorial()
	{
		UpdateMenuButton();
	}

	public void checkTutorial()
	{
		if (isTutorial)
		{
			playTutorial();
		}
	}
	#endregion

	#region Purchase
	//asks to confirm a purchase; false when the item is sold out or the player lacks the currency
	public bool Purchase(bool hasStock, ShopItemData.ShopItemType itemType, UserDefine.CurrencyType currency, int amount, UIAlertPopup.AlertPopupButtonCallback confirmCallback)
	{
		if (!hasStock)
		{
			return false;
		}

		PlayerProfile playerProfile = GlobalData.GetInstance().playerProfile;
		switch (currency)
		{
			case UserDefine.CurrencyType.DIAMOND:
				if (playerProfile.diamond < amount)
				{
					insufficientDiamondPopup();
					return false;
				}
				break;
			case UserDefine.CurrencyType.MONEY:
				if (playerProfile.coin < amount)
				{
					insufficientCoinPopup();
					return false;
				}
				break;
			case UserDefine.CurrencyType.PAL:
				if (playerProfile.friendPoint < amount)
				{
					showAlertPopup(StringDefine.ALERT_INSUFFICIENT_FRIEND_POINT, StringDefine.OK);
					return false;
				}
				break;
		}

		string confirmText = StringDefine.SHOP_BUY_BASE_CONFIRM;
		if (itemType == ShopItemData.ShopItemType.BAGSLOT)
		{
			confirmText = StringDefine.SHOP_BUY_CARD_SLOT_CONFIRM;
		}
		else if (itemType == ShopItemData.ShopItemType.EQUIPSLOT)
		{
			confirmText = StringDefine.SHOP_BUY_EQUIP_SLOT_CONFIRM;
		}

		showAlertPopup(string.Format(confirmText, amount), StringDefine.CANCEL, StringDefine.OK, null, confirmCallback);
		return true;
	}

	public void insufficientCoinPopup()
	{
		showAlertPopup(StringDefine.ALERT_INSUFFICIENT_COINS, StringDefine.OK);
	}

	public void ConfirmBuyAP()
	{
		OnClickMenuButton(7);
	}
	#endregion

	#region Slots
	public bool checkHeroSlotFullPopup()
	{
		return ServerConnection.GetInstance().NumberOfHeroes() >= GlobalData.GetInstance().playerProfile.heroSlot;
	}

	public bool checkEquipSlotFullPopup()
	{
		return ServerConnection.GetInstance().NumberOfEquips() >= GlobalData.GetInstance().playerProfile.equipSlot;
	}

	public void showHeroSlotFullPopup()
	{
		showAlertPopup(StringDefine.ALERT_HERO_LIST_FULL.Replace("%d", GlobalData.GetInstance().playerProfile.heroSlot.ToString()),
		               StringDefine.CANCEL, StringDefine.GOTO_HERO_EQ_PAGE, null, GotoHero);
	}

	public void showEquipSlotFullPopup()
	{
		showAlertPopup(StringDefine.ALERT_EQUIP_LIST_FULL.Replace("%d", GlobalData.GetInstance().playerProfile.equipSlot.ToString()),
		               StringDefine.CANCEL, StringDefine.GOTO_HERO_EQ_PAGE, null, GotoEquip);
	}

	public void showHeroEquipFullPopup()
	{
		showAlertPopup(StringDefine.ALERT_HERO_EQ_SLOT_FULL, StringDefine.OK);
	}

	public void GotoHero()
	{
		OnClickMenuButton(1);
	}

	public void GotoEquip()
	{
		OnClickMenuButton(2);
	}
	#endregion

	//what the player got, and the player's info with it (the answer has synced the player's data)
	public void showGetAllRewardPopup(MatchResultReturnServerData result)
	{
		MainUIConfig.GetInstance().GetRewardPopup().SetupAndShow(new UserAssetCollection(result));
		uIPlayerInfo.UpdateData();
	}
}
