/*
 * Runs the gift box page. Show activates the shared gift scroll view, and setup lays it out and
 * switches between the collect-all button and the no-gift text depending on the server's gift
 * count. Collecting one gift or all gifts registers GetGiftServerCallback for GET_GIFT and sends
 * the request. The callback refreshes the list and shows the rewards.
 */
using UnityEngine;

public class UIGiftBox : MainUI
{
	public UnityEngine.UI.Button collectAllButton;
	public GameObject noGiftText;

	private UIGiftScrollView uIGiftScrollView;

	protected override void Awake()
	{
		base.Awake();

		titleString = StringDefine.TITLE_GIFT;

		uIGiftScrollView = uIController.uIGiftScrollView;
	}

	public override void Show()
	{
		// The scroll view is activated before base.Show and setup, so it is active when SetUp and
		// Show run on it.
		uIGiftScrollView.gameObject.SetActive(true);
		base.Show();
		setup();
		uIGiftScrollView.Show();


	}

	public override void Hide()
	{
		uIGiftScrollView.gameObject.SetActive(false);
	}
	
	public override void onClickBack()
	{
		uIController.PageShow(MainUIController.MainUIPage.MAIN);
	}


	public void setup() 
	{
		// These values override SetUp's default margins, scroll bar size and position, and slot
		// padding for this page.
		uIGiftScrollView.SetUp(OnClickListIcon, -68, 706, 690, -53.618f , -138);
		UpdateScroll();
		bool collectAll = ServerConnection.GetInstance().GetGiftList().Count > 0;
		collectAllButton.gameObject.SetActive(collectAll);
		noGiftText.gameObject.SetActive(!collectAll);
		uIGiftScrollView.OnScrollValueChanged();
	}

	public void onClickCollectAll() 
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_collect_all_gift");

		// The listener is registered on each click rather than once in Awake.
		EventManager.GetInstance().addEventListener(ServerEvent.GET_GIFT.ToString(), gameObject, "GetGiftServerCallback");
		ServerConnection.GetInstance().GetAllGift();
	}

	public void OnClickListIcon(GiftBoxSlot giftBoxSlot, GiftData giftData)
	{
		EventManager.GetInstance().addEventListener(ServerEvent.GET_GIFT.ToString(), gameObject, "GetGiftServerCallback");
		ServerConnection.GetInstance().GetGift(giftData.giftID);
	}

	public void UpdateScroll(bool updateList = false)
	{
		if(updateList){
			uIGiftScrollView.UpdateGiftData();
		}
		uIGiftScrollView.UpdateSlotStatus();
		uIGiftScrollView.UpdateAllIcon();
	}

	public void GetGiftServerCallback(ServerEvent e)
	{
		if(e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			UpdateScroll(true);

			MatchResultReturnServerData returnData = (MatchResultReturnServerData)e.arguments["result"];

			uIController.showGetAllRewardPopup(returnData);

			// Once the last gift is collected, setup runs again to hide the collect-all button and
			// show the no-gift text.
			if (ServerConnection.GetInstance().GetGiftList().Count == 0)
			{
				setup();
			}
		}
		else if(e.error != null && e.error.errorCode == 3004)
		{
			uIController.showHeroEquipFullPopup();
			ServerConnection.GetInstance().DestroyRequest(e.request);
		}
		else
		{
			uIController.showErrorPopup(e.error);
		}
	}
}
