/*
 * Fills a recycled scroll list of shop slots with the server's item list for the current shop
 * page: candy, normal or special. SetUp picks the list from mainUIController.currentPage and
 * builds the pooled icons through SetUpUI. It then tags each slot's three buttons with a data
 * index. UpdateIcon rebinds a pooled icon to another index as the list scrolls, and hides the icon
 * when the index is past the end. The hero and equipment touch handlers tell a tap, a hold and a
 * drag apart using the shared fields lastTouchY, draggedDis and dragged. Taps go through
 * OnClickSlot to the callback with the slot and its item data.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStoreScrollView : UIShopScrollView
{
	private List<ShopItemData> shopItemData;

	private ScrollShopCallback callback;

	protected override void Awake() {
		base.Awake();

		// This reads mainUIController, so base.Awake has to run first.
		icon.GetComponent<ShopSlot>().button.viewCamera = mainUIController.mCamera;
		icon.GetComponent<ShopSlot>().heroSlot.button.viewCamera = mainUIController.mCamera;
		icon.GetComponent<ShopSlot>().eqSlot.button.viewCamera = mainUIController.mCamera;
	}

	public void SetUp(ScrollShopCallback callback, float marginTop = 120, float marginBottom = 255, float scrollBarH = 610, float scrollBarY = -80.636f, float slotPadding = -128) {
		this.callback = callback;

		// SetUp expects one of the three shop pages here; for any other page shopItemData keeps
		// whatever list it held before.
		switch (mainUIController.currentPage) {
		case MainUIController.MainUIPage.SHOPCANDY:
			UpdateShopCandyByOrder();
			break;
		case MainUIController.MainUIPage.SHOPSTORE:
			UpdateShopStoreByOrder();
			break;
		case MainUIController.MainUIPage.SHOPSPECIAL:
			UpdateShopSpecialByOrder();
			break;
		}

		SetUpUI(shopItemData.Count, marginTop, marginBottom, scrollBarH, scrollBarY, slotPadding);

		// At first the tags equal the icon positions. UpdateIcon later replaces them with data
		// indexes, for example icon 2 showing item 7 gets tag 7.
		for (int i = 0; i < IconList.Count; i++) {
			IconList[i].GetComponent<ShopSlot>().button.buttonTag = i;
			IconList[i].GetComponent<ShopSlot>().heroSlot.button.buttonTag = i;
			IconList[i].GetComponent<ShopSlot>().eqSlot.button.buttonTag = i;
		}

		SetUpSlotStatusList(shopItemData.Count);
	}

	public void UpdateShopCandyByOrder() {
		shopItemData = GetShopCandyList();
	}

	public void UpdateShopStoreByOrder() {
		shopItemData = GetShopStoreList();
	}

	public void UpdateShopSpecialByOrder() {
		shopItemData = GetShopSpecialList();
	}

	public void UpdateSlotStatus() {
	}

	/// <summary>
	/// btnId picks the pooled icon and slotId is the data index. All three buttons get slotId, so
	/// any click resolves to shopItemData[slotId]. With 10 items, slotId 10 hides the icon.
	/// </summary>
	public override void UpdateIcon(int btnId, int slotId) {
		ShopSlot shopSlot = IconList[btnId].GetComponent<ShopSlot>();
		shopSlot.button.buttonTag = slotId;
		shopSlot.heroSlot.button.buttonTag = slotId;
		shopSlot.eqSlot.button.buttonTag = slotId;

		if (slotId >= shopItemData.Count) {
			shopSlot.gameObject.SetActive(false);
			return;
		}

		shopSlot.gameObject.SetActive(true);

		shopSlot.setup(shopItemData[slotId]);
	}

	/// <summary>
	/// Each icon's current tag is applied again, so after a shorter list loads, icons past its end
	/// are hidden.
	/// </summary>
	public void UpdateAllIcon() {
		for (int i = 0; i < IconList.Count; i++) {
			int slotId = IconList[i].GetComponent<ShopSlot>().button.buttonTag;
			if (slotId >= shopItemData.Count) {
				IconList[i].gameObject.SetActive(false);
			} else {
				UpdateIcon(i, slotId);
			}

		}
	}


	/// <summary>
	/// A hold acts only on release, and then it counts as an ordinary click.
	/// </summary>
	protected override void OnHoldSlot(tk2dButton sender) {
		if (sender.touchEvent == tk2dButton.TouchEvent.UP) {
			OnClickSlot(sender);
		}
	}

	protected override void OnClickSlot(tk2dButton sender) {
		ShopSlot shopSlot = sender.transform.parent.GetComponent<ShopSlot>();

		callback(shopSlot, shopItemData[sender.buttonTag]);
	}

	private List<ShopItemData> GetShopCandyList() {
		List<ShopItemData> shopCandy = ServerConnection.GetInstance().GetShopItems(ShopData.ShopType.CANDY);

		return shopCandy;
	}

	private List<ShopItemData> GetShopStoreList() {
		List<ShopItemData> shopStore = ServerConnection.GetInstance().GetShopItems(ShopData.ShopType.NORMAL);
		
		return shopStore;
	}

	private List<ShopItemData> GetShopSpecialList() {
		List<ShopItemData> shopSpecial = ServerConnection.GetInstance().GetShopItems(ShopData.ShopType.SPECIAL);
		
		return shopSpecial;
	}

	public void OnTouchHeroIcon(tk2dButton sender) {
		if (mainUIController.fading)
			return;
		
		if (Common.GetTouchCount() > 1)
			return;
		
		// The value -.01f means there is no earlier reading yet, so the first event only records
		// Y. Later events add the absolute Y movement to draggedDis. For example, moves of 8, 9
		// and 6 give about 23, which is over 20 and marks a drag.
		if (lastTouchY == -.01f) {
			lastTouchY = Common.GetTouchPosition().y;
		} else {
			float newTouchY = Common.GetTouchPosition().y;
			float disPosY = newTouchY - lastTouchY;
			disPosY = disPosY < 0 ? disPosY * -1 : disPosY;
			lastTouchY = newTouchY;
			
			draggedDis += disPosY;
			
			if (draggedDis > 20)
				dragged = true;
		}
		
		// The threshold is 50f/100, or 0.5. A hold past it opens the profile, and a release under
		// it counts as a click; a time of exactly 0.5 does neither. Release resets the drag state
		// for the next gesture.
		switch (sender.touchEvent) {
		case tk2dButton.TouchEvent.HOLD:
			if (!sender.touchOutside &&
			    !dragged &&
			    sender.holdTime > 50f / 100) {
				OnHoldHeroIcon(sender);
			}
			
			break;
		case tk2dButton.TouchEvent.UP:
			if (!sender.touchOutside &&
			    !dragged &&
			    sender.holdTime < 50f / 100) {
				OnClickHeroIcon(sender);
			}
			
			draggedDis = -.01f;
			lastTouchY = -.01f;
			dragged = false;
			
			break;
		}
	}

	public void OnTouchEquipIcon(tk2dButton sender) {
		if (mainUIController.fading)
			return;

		if (Common.GetTouchCount() > 1)
			return;
		
		// Unlike the hero handler, a DOWN event also restarts the Y reading, so each new press
		// starts without leftover movement.
		if (lastTouchY == -.01f || sender.touchEvent == tk2dButton.TouchEvent.DOWN) {
			lastTouchY = Common.GetTouchPosition().y;
		} else {
			float newTouchY = Common.GetTouchPosition().y;
			float disPosY = newTouchY - lastTouchY;
			disPosY = disPosY < 0 ? disPosY * -1 : disPosY;
			lastTouchY = newTouchY;
			
			draggedDis += disPosY;
			
			if (draggedDis > 20)
				dragged = true;
		}
		
		switch (sender.touchEvent) {
		case tk2dButton.TouchEvent.HOLD:
			if (!sender.touchOutside &&
			    !dragged &&
			    sender.holdTime > 50f / 100) {
				OnHoldEquipIcon(sender);
			}
			
			break;
		case tk2dButton.TouchEvent.UP:
			if (!sender.touchOutside &&
			    !dragged &&
			    sender.holdTime < 50f / 100) {
				OnClickEquipIcon(sender);
			}
			
			draggedDis = -.01f;
			lastTouchY = -.01f;
			dragged = false;
			
			break;
		}
	}
	
	protected void OnHoldHeroIcon(tk2dButton sender) {
		ShopItemData shopItem = shopItemData[sender.buttonTag];
		BagHeroes heroCard = ServerConnection.GetInstance().GetHeroCard(shopItem.value, shopItem.level);
		sender.SetDisableOne();
		mainUIController.ShowHeroProfile(heroCard);
	}
	
	protected void OnClickHeroIcon(tk2dButton sender) {
		// The hero button sits two levels below its ShopSlot. The slot's main button is forwarded
		// because it carries the same data index.
		OnClickSlot(sender.transform.parent.parent.GetComponent<ShopSlot>().button);
	}
	
	protected void OnHoldEquipIcon(tk2dButton sender) {
		sender.SetDisableOne();
		ShopSlot shopSlot = sender.transform.parent.GetComponent<ShopSlot>();
		ShopItemData shopItem = shopItemData[sender.buttonTag];
		EquipmentsServerData shopEquipData = ServerConnection.GetInstance().GetEquipByID(shopItem.value, shopItem.level);
	
		mainUIController.uIEquipFav.setup(null, shopEquipData);
		mainUIController.ShowEquipFav();
	}
	
	protected void OnClickEquipIcon(tk2dButton sender) {
		// The slot's main button is forwarded, as in OnClickHeroIcon, so the tap resolves to the
		// same data index.
		OnClickSlot(sender.transform.parent.parent.GetComponent<ShopSlot>().button);
	}
}
