/*
 * Fills the recycled slot icons of a shop scroll view with in-app purchase entries. SetUp takes
 * the entry list from the popup shop or the main shop, builds the scroll UI for that many entries
 * and gives each icon its starting slot index. UpdateIcon binds an icon to a slot and hides it
 * past the end of the list. A click hands the slot and its entry content to the stored callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIBuyDiamondScrollView : UIShopScrollView
{
	List<UIIAPData> iapDatas;
	ScrollBuyDiamondCallback callback;
    bool isPopup;

    protected override void Awake()
	{
        base.Awake();
        if (icon.GetComponent<BuyDiamondSlot>().button != null)
            icon.GetComponent<BuyDiamondSlot>().button.viewCamera = mainUIController.mCamera;
	}

	public void SetUp(bool isPopup, ScrollBuyDiamondCallback callback,
                                    float marginTop = 120, float marginBottom = 255, float scrollBarH = 610, float scrollBarY = -80.636f, float slotPadding = -128)
	{
	    this.isPopup = isPopup;
		this.callback = callback;
		// When isPopup is false, the UIController instance must be a MainUIController, or this
		// cast throws.
		iapDatas = isPopup ? UIController.getInstance().uIShopBuyDiamondPopup.iapData : ((MainUIController)UIController.getInstance()).uIShopBuyDiamond.iapData;
		SetUpUI(iapDatas.Count, marginTop, marginBottom, scrollBarH, scrollBarY, slotPadding);
		for (int i=0; i<IconList.Count; ++i) {
			BuyDiamondSlot tempIcon = IconList[i].GetComponent<BuyDiamondSlot>();
			tempIcon.slotId = i;
		}
		
		SetUpSlotStatusList(iapDatas.Count);
	}

	public override void UpdateIcon(int btnId, int slotId)
	{
		BuyDiamondSlot tempIcon = IconList[btnId].GetComponent<BuyDiamondSlot>();
		
		tempIcon.slotId = slotId;
		
		// Icons bound past the list are hidden: with 6 entries, slot 6 and any slot after it are
		// switched off.
		if (slotId >= iapDatas.Count) {
			tempIcon.gameObject.SetActive(false);
			return;
		} else {
            tempIcon.gameObject.SetActive(true);
            tempIcon.setup(isPopup, iapDatas[slotId]);
		}
	}

    public void UpdateAllIcon()
    {
        for (int i = 0; i < IconList.Count; ++i)
        {
            int slotId = IconList[i].GetComponent<BuyDiamondSlot>().slotId;
            // This check stays here as well as in UpdateIcon because UpdateIcon overwrites the
            // slotId it is given.
            if (slotId >= iapDatas.Count)
            {
                IconList[i].gameObject.SetActive(false);
                continue;
            }

            UpdateIcon(i, slotId);
        }
    }

	protected override void OnHoldSlot (tk2dButton sender)
	{
				
	}
	
	protected override void OnClickSlot (tk2dButton sender)
	{
		// The clicked button is a child of the slot, so the slot is read from the button's parent,
		// and its slotId indexes iapDatas.
		BuyDiamondSlot slot = sender.transform.parent.GetComponent<BuyDiamondSlot>();
		callback(slot, iapDatas[slot.slotId].iAPDataContent);
	}
}
