/*
 * Supplies gift rows to the UIBoxScrollView base. SetUp reloads gift data only on the GIFTBOX
 * page, sizes the scroll for the gift count and tags each icon with its index. UpdateIcon and
 * UpdateAllIcon bind icons to gifts by button tag and hide icons past the end of the list.
 * OnClickSlot passes the clicked slot and its gift to the callback given to SetUp.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGiftScrollView : UIBoxScrollView {

	private List<GiftData> giftData;

	private ScrollGiftBoxCallback callback;

	protected override void Awake()
	{
		base.Awake();

		icon.GetComponent<GiftBoxSlot>().button.viewCamera = mainUIController.mCamera;
	}
	
	public void SetUp(ScrollGiftBoxCallback callback,  
                       float marginTop = 120, 
                       float marginBottom = 255, 
                       float scrollBarH = 610, 
                       float scrollBarY = -80.636f, 
	                      float slotPadding = -138)
	{
		this.callback = callback;
		// Only the GIFTBOX page reloads the data. On other pages giftData must already be set, or
		// giftData.Count throws on null.
		switch (mainUIController.currentPage)
		{
			case MainUIController.MainUIPage.GIFTBOX:
				UpdateGiftData();
			break;
		}
		
		SetUpUI(giftData.Count, marginTop, marginBottom, scrollBarH, scrollBarY, slotPadding);


		for(int i=0; i<IconList.Count; i++)
	    {
			// Icons start with tags 0 to n-1, so each icon first shows the gift at its own index.
			IconList[i].GetComponent<GiftBoxSlot>().button.buttonTag = i;
		}
		
		SetUpSlotStatusList(giftData.Count);
	}

	public void UpdateGiftData()
	{
		giftData = GetGiftDataList();
	}

	public void UpdateSlotStatus()
	{

	}

	public override void UpdateIcon(int btnId, int slotId)
	{
		GiftBoxSlot giftBoxSlot = IconList[btnId].GetComponent<GiftBoxSlot>();
		// The tag is updated even when the icon is hidden, so UpdateAllIcon and OnClickSlot later
		// use the row it was assigned.
		giftBoxSlot.button.buttonTag = slotId;
		
		if (slotId >= giftData.Count)
		{
			giftBoxSlot.gameObject.SetActive(false);
			return;
		}
		giftBoxSlot.gameObject.SetActive(true);
		giftBoxSlot.setup(giftData[slotId]);
	}

	public void UpdateAllIcon()
	{
		for(int i=0; i<IconList.Count; i++)
		{
			int slotId = IconList[i].GetComponent<GiftBoxSlot>().button.buttonTag;
			if(slotId >= giftData.Count)
			{
				IconList[i].gameObject.SetActive(false);
			}
			else
			{
				UpdateIcon(i, slotId);
			}
		}
	}
	
	protected override void OnClickSlot(tk2dButton sender)
	{
		// The button tag indexes giftData, and the callback must have been set by SetUp.
		callback(sender.transform.parent.GetComponent<GiftBoxSlot>(), giftData[sender.buttonTag]);
	}

	private List<GiftData> GetGiftDataList()
	{
		List<GiftData> giftDataList = ServerConnection.GetInstance().GetGiftList();
		
		return giftDataList;
	}

	public GiftData getGiftData(int index)
	{
		return giftData[index];
	}

}
