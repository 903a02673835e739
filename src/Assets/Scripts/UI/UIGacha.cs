/*
 * Lists gacha draw categories and runs a purchase from check to result page. setup sizes the
 * scroll content and hides every slot, then downloadBannerAsset queues the banners; its callback
 * fills and positions one slot per category. buyConfirm checks funds and slot limits and opens a
 * confirmation whose YES path calls buyConfirmCallback, which sends the draw request.
 * GachaEventHandler receives the GACHA event, stores the results and downloads hero profiles, and
 * downloadAssetCallback then opens the gacha result page. buyGachaCategory and buyAmount carry the
 * chosen purchase across these steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGacha : MainUI
{
	/// <summary>
	/// Slots are stacked downward from SLOT_Y in steps of SLOT_H. Slot 2, for example, sits at -526
	/// + -375 * 2 = -1276.
	/// </summary>
	private const float SLOT_Y = -526;
	private const float SLOT_H = -375f;

	public List<GachaSlot> gachaSlotList;
	public RectTransform scrollContent;
	public UnityEngine.UI.ScrollRect scrollRect;

	private List<GachaCategory> gachaCategoryList;
	private List<GachaData> gachaData;
	private GachaCategory buyGachaCategory;
	private int buyAmount;

	protected override void Awake()
	{
		base.Awake();

		titleString = StringDefine.TITLE_GACHA;
		
		// The handler is registered once here, by method name, so every later GACHA event reaches
		// GachaEventHandler.
		EventManager.GetInstance().addEventListener(ServerEvent.GACHA.ToString(), gameObject, "GachaEventHandler");
	}
	
	public override void Show()
	{
		base.Show();
		setup();
		uIController.playTutorial();
		if (uIController.isTutorial)
		{
			setScrollEnable(false);
		}
		AudioController.PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick Main UI Music");
	}

	public override void onClickBack()
	{
		uIController.PageShow(MainUIController.MainUIPage.MAIN);
	}

	public void setScrollEnable(bool enable)
	{
		scrollRect.enabled = enable;
	}

	private void setup()
	{
		gachaCategoryList = ServerConnection.GetInstance().GetGachaCategory();
		int size = gachaCategoryList.Count;
		// The height is 375 per category plus 500, with a floor of 1214. One category gives 875,
		// which is raised to 1214; four categories give 2000.
		float height = 375 * size + 500;
		height = height < 1214 ? 1214 : height;
		scrollContent.sizeDelta = new Vector2(scrollContent.sizeDelta.x, height);
		
		// Slots stay hidden until the banners arrive. The callback re-activates only as many slots
		// as there are categories, so extra slots remain hidden.
		foreach (GachaSlot slot in gachaSlotList)
		{
			slot.gameObject.SetActive(false);
		}
		
		downloadBannerAsset();
	}
	
	public void buyConfirm(GachaCategory gachaCategory, int amount)
	{
		// The price is the category's amount times the draw count. An amount of 5 with 10 draws
		// costs 50.
		int totalPrice = gachaCategory.amount * amount;
		switch(gachaCategory.currency)
		{
			case UserDefine.CurrencyType.DIAMOND:
				if(GlobalData.GetInstance().playerProfile.diamond < totalPrice)
				{
					uIController.insufficientDiamondPopup();
					return;
				}
				break;
			case UserDefine.CurrencyType.PAL:
				PlayerProfile playerProfile = GlobalData.GetInstance().playerProfile;
				// Only the PAL branch checks hero and equipment capacity. The DIAMOND branch
				// checks only the diamond balance, and any other currency passes with no check.
				if(playerProfile.heroSlot < ServerConnection.GetInstance().NumberOfHeroes())
				{
					uIController.showHeroSlotFullPopup();
					return;
				}
				if(playerProfile.equipSlot < ServerConnection.GetInstance().NumberOfEquips())
				{
					uIController.showEquipSlotFullPopup();
					return;
				}
				if(GlobalData.GetInstance().playerProfile.friendPoint < totalPrice)
				{
					uIController.showAlertPopup(StringDefine.ALERT_INSUFFICIENT_FRIEND_POINT, StringDefine.OK);
					return;
				}
				break;
		}
		
		// Every currency other than DIAMOND gets the friend-point message. totalPrice and amount
		// are passed as format arguments 0 and 1.
		string confirmMessage =  gachaCategory.currency == UserDefine.CurrencyType.DIAMOND ?  StringDefine.GACHA_GEM_CONFIRM : StringDefine.GACHA_FRIEND_CONFIRM;
		
		uIController.showAlertPopup(string.Format(confirmMessage, totalPrice, amount), 
		                            StringDefine.NO,
		                            StringDefine.YES,
		                            null,
		                            new UIAlertPopup.AlertPopupButtonCallback(buyConfirmCallback));

		// During the tutorial, the alert is raised to TopUI order 900 and its left button is
		// disabled. buyConfirmCallback restores the Popup layer, order 100 and the button.
		if (uIController.isTutorial)
		{
			uIController.uIAlertPopup.GetComponent<Canvas>().sortingLayerName = "TopUI";
			uIController.uIAlertPopup.GetComponent<Canvas>().sortingOrder = 900;
			uIController.uIAlertPopup.leftButton.enabled = false;
		}
		// These values are stored for buyConfirmCallback and the result page. A second buyConfirm
		// made before confirming overwrites them.
		buyGachaCategory = gachaCategory;
		buyAmount = amount;
		uIController.playTutorial();

	}
	
	public void buyConfirmCallback()
	{
		if (uIController.isTutorial)
		{
			uIController.uIAlertPopup.GetComponent<Canvas>().sortingLayerName = "Popup";
			uIController.uIAlertPopup.GetComponent<Canvas>().sortingOrder = 100;
			uIController.uIAlertPopup.leftButton.enabled = true;

			if (buyGachaCategory.currency == UserDefine.CurrencyType.PAL)
			{
				Analytics.GetInstance().Log(Analytics.TUTORIAL_PAL_GACHA);
			}
			else
			{
				Analytics.GetInstance().Log(Analytics.TUTORIAL_DIAMOND_GACHA);
			}
			
		}
		// Colliders are enabled before the request is sent; the failure branch of
		// GachaEventHandler sets them back to false.
		uIController.setColliderEnable(true);
		ServerConnection.GetInstance().Gacha(buyGachaCategory.drawCatID, buyAmount);
	}
	
	private void GachaEventHandler(ServerEvent e)
	{
		if(e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			// The "result" argument must be a List<GachaData>, or the cast throws.
			gachaData = (List<GachaData>) e.arguments["result"];
			downloadAsset();
		}
		else
		{
			uIController.setColliderEnable(false);
			uIController.showErrorPopup(e.error);
		}
	}


	private void downloadAsset()
	{
		List<int> cardNoList = new List<int>();
		foreach(GachaData data in gachaData)
		{
			cardNoList.Add(data.heroInfo.cardNo);
		}
		// The loading overlay is shown only when DownloadCharacterProfile returns true.
		bool isStartDownload = ServerConnection.GetInstance().DownloadCharacterProfile(cardNoList, downloadAssetCallback);
		if (isStartDownload) {
			UIController.getInstance().showLoading();
		}
	}
	
	public void downloadAssetCallback(bool isSuccess)
	{
		// A failed download restarts the whole profile download for the same card list before any
		// result is shown.
		if (!isSuccess)
		{
			downloadAsset();
			return;
		}
		
		UIController.getInstance().hideLoading();
		
		// The result page receives the purchase currency and the draw results before it is
		// switched to.
		uIController.gachaPrefab.SetUp(buyGachaCategory.currency, gachaData);
		uIController.PageShow(MainUIController.MainUIPage.GACHAPAGE);

		uIController.playTutorial();
	}

	private void downloadBannerAsset()
	{
		foreach (GachaCategory gachaCategory in gachaCategoryList)
		{
			AssetBundleController.GetInstance().LoadBanner(gachaCategory.banner);	
		}

		AssetBundleController.GetInstance().StartDownload(false, downloadBannerAssetCallback);
		// The loading overlay is shown only when assets are still queued after StartDownload is
		// called.
		if (AssetBundleController.GetInstance().assetStack.Count > 0)
		{
			UIController.getInstance().showLoading();
		}
	}
	
	public void downloadBannerAssetCallback(bool isSuccess)
	{
		if (!isSuccess)
		{
			downloadBannerAsset();
			return;
		}
		
		UIController.getInstance().hideLoading();


		// Existing slots are reused by index. When there are more categories than slots, the first
		// slot is cloned, parented under the content, given its scale and added to the list, so it
		// is reused on later visits. The list must hold at least one slot.
		for (int i = 0; i < gachaCategoryList.Count; i++)
		{
			GachaSlot gs = null;
			if(i < gachaSlotList.Count)
			{
				gs = gachaSlotList[i];
			}
			else
			{
				gs = Instantiate(gachaSlotList[0]);
				gachaSlotList.Add(gs);
				gs.transform.SetParent(scrollContent);
				gs.transform.localScale = gachaSlotList[0].transform.localScale;
			}
			
			gs.setup(gachaCategoryList[i]);
			gs.transform.localPosition = new Vector3(0, SLOT_Y + SLOT_H * i ,0);
			gs.gameObject.SetActive(true);
		}
	}
}
