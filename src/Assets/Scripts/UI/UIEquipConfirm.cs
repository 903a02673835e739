/*
 * Shows a confirmation popup listing the equipment chosen for sale, one slot per item in rows of
 * five, with the total coins. Show must run first to store the page, the list and the money.
 * OnClickSell then sends that list to the server. The reply arrives as the SELL_EQUIPMENT event
 * registered in Awake, whose handler adds the coins, resets the sell screen and closes the popup.
 * OnClickEquip tracks finger travel across touch events so that a long press opens the favourite
 * view only when the finger has not dragged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;

public class UIEquipConfirm : UIPopup
{
	private MainUIController mainUIController;
	public List<EQSlot> eqSlotList;
	public Text moneyLabel;
	private List<EquipmentsServerData> selectedEquipList;
	private int canSellMoney;
	private const int MAX_SELECT = 10;
	/// <summary>
	/// Grid origin and step per slot; ICON_H is negative so later rows go downward. For i = 7:
	/// column 7 % 5 = 2 and row 1, so x = -222.2 + 2 × 111.1 = 0 and y = -63.2 - 113.3 = -176.5.
	/// </summary>
	private const float ICON_X = -222.2f;
	private const float ICON_Y = -63.2f;
	private const float ICON_W = 111.1f;
	private const float ICON_H = -113.3f;
	private const float SLOT_BG_H = 384.5f;
	public RectTransform background; 
	public tk2dTextMesh titleLabel;
	public Text desLabel;
	public Text priceTitle;
	private MainUIController.MainUIPage mainUIPage;

	protected override void Awake()
	{
		base.Awake();
		this.mainUIController = this.uIController as MainUIController;
		this.selectedEquipList = new List<EquipmentsServerData>();

		foreach (EQSlot eqSlot in this.eqSlotList) {
			eqSlot.button.viewCamera = this.mainUIController.mCamera;
		}
		// The handler is registered by method name, so renaming SellEquipEventHandler breaks the
		// link; OnDestroy removes the listener.
		EventManager.GetInstance().addEventListener(ServerEvent.SELL_EQUIPMENT.ToString(), base.gameObject, "SellEquipEventHandler");
	}

	public void Show(MainUIController.MainUIPage mainUIPage, List<EquipmentsServerData> selectedEquipList, int canSellMoney)
	{ 
		switch(mainUIPage)
		{
		case MainUIController.MainUIPage.SELLEQUIP:
			titleLabel.text = StringDefine.TITLE_SELL_EQUIP; 
			desLabel.text = StringDefine.SELLEQUIP_DES;
			priceTitle.text = StringDefine.SELLEQUIP_PRICE_DES;
			break; 
		}
		this.mainUIPage = mainUIPage;
		this.selectedEquipList = selectedEquipList;
		this.canSellMoney = canSellMoney;

		int selectedEquipCount = selectedEquipList.Count;

		// Up to five items fill one row and keep the short background; more items get the taller
		// one.
		if(selectedEquipCount <= 5)
		{
			background.sizeDelta = new Vector2(background.sizeDelta.x,SLOT_BG_H);
		}
		else
		{
			background.sizeDelta = new Vector2(background.sizeDelta.x,497.8f); 
		}
		//add more slots if needed
		for (int i = eqSlotList.Count;i<selectedEquipCount;i++)
		{
			// New slots are cloned from the first slot, so eqSlotList must hold at least one. The
			// tag i lets OnClickEquip find its item in selectedEquipList.
			EQSlot newEQSlot = UnityEngine.Object.Instantiate(eqSlotList[0]);
			newEQSlot.transform.SetParent(eqSlotList[0].transform.parent);
			newEQSlot.transform.localScale = eqSlotList[0].transform.localScale;
			newEQSlot.button.buttonTag = i;
			eqSlotList.Add(newEQSlot);
		}

		for (int i = 0;i<eqSlotList.Count;i++)
		{
			if (i<selectedEquipCount)
			{
				eqSlotList[i].gameObject.SetActive(true);
				eqSlotList[i].eqIcon.sprite = UIResource.GetEquipIconSprite((int)selectedEquipList[i].equipNo);
				eqSlotList[i].eqIcon.SetNativeSize();
				eqSlotList[i].bg.sprite = UIResource.GetEQRankBgSprite((int)selectedEquipList[i].rarity);
				// The favourite icon shows for rarity 2 and above.
				eqSlotList[i].FavIcon.gameObject.SetActive((int)selectedEquipList[i].rarity >= 2);
				eqSlotList[i].transform.localPosition = new Vector3(ICON_X + ICON_W*(i%5),ICON_Y + ICON_H*(int)(i/5),0); 
				eqSlotList[i].setRankLabel(selectedEquipList[i]);
			}
			else
			{
				eqSlotList[i].gameObject.SetActive(false);
			} 
		} 

		// Amounts from 1000 up get comma groups, e.g. 12345 becomes "12,345".
		if (canSellMoney < 1000)
		{
			moneyLabel.text = canSellMoney + "";
		}
		else
		{
			moneyLabel.text = canSellMoney.ToString("#,#", CultureInfo.InvariantCulture);
		} 
	}


	public override void Hide()
	{
	}

	public override void onClickBack()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button"); 
		this.mainUIController.HideEquipConfirm();
	}

	public void OnClickSell()
	{
		switch(mainUIPage)
		{
		case MainUIController.MainUIPage.SELLEQUIP:
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_buy_sell_button"); 
			ServerConnection.GetInstance().SellEquipment(this.selectedEquipList);
			break; 
		} 
	}

	//drag vars
	private float draggedDis = -0.01f;
	/// <summary>
	/// -0.01 marks "no touch recorded yet" for both drag fields.
	/// </summary>
	private float lastTouchY = -0.01f;
	private float CHECK_DRAG_DIS = 20f;
	private bool dragged = false;

	public void OnClickEquip(tk2dButton sender)
	{
		// Input is ignored during a fade or while more than one finger touches.
		if(this.mainUIController.fading || Common.GetTouchCount() > 1)
			return;	
		//drag check
		if(this.lastTouchY == -0.01f || sender.touchEvent == tk2dButton.TouchEvent.DOWN)
		{
			this.lastTouchY = Common.GetTouchPosition(0).y;
		}
		else
		{
			// The absolute vertical movement between events adds up. Once the total passes 20
			// units, dragged stays true until the UP event.
			float touchY = Common.GetTouchPosition(0).y;
			float intervalY = touchY - this.lastTouchY;
			intervalY = intervalY < 0f ? intervalY * -1f : intervalY;
			this.lastTouchY = touchY;
			this.draggedDis += intervalY;
			if(this.draggedDis > this.CHECK_DRAG_DIS)
			{
				this.dragged = true;
			}
		}

		switch (sender.touchEvent)
		{ 
		case tk2dButton.TouchEvent.HOLD:
			
			if(sender.touchOutside == false && !this.dragged)
			{
				// The long press acts only while the finger is still on the button and has not
				// dragged.
				if(sender.holdTime > 0.5f)
				{
					mainUIController.uIEquipFav.setup(null, selectedEquipList[sender.buttonTag]);
					mainUIController.ShowEquipFav();
				}
			}
			break;

		case tk2dButton.TouchEvent.UP:

			// Releasing the finger clears all drag state so the next touch starts fresh.
			this.draggedDis = -0.01f;
			this.lastTouchY = -0.01f;
			this.dragged = false;
			break;
		} 
	}

	private void SellEquipEventHandler(ServerEvent e)
	{
		if (e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			// The coins gained come from the server reply's result table and are added to the
			// player info display.
			int moneyGain = (int)((System.Collections.Hashtable)e.arguments["result"])["moneyGain"];
			ServerConnection.GetInstance().LoadPlayerInfo();
			((UIController.getInstance() as MainUIController).uIPlayerInfo).AddCoin(moneyGain);
			//hide equip confirm 
			mainUIController.uISellEquip.reset(true); 
			mainUIController.HideEquipConfirm();
		}
		else
		{
			// On failure the popup stays open and the server error is shown.
			mainUIController.showErrorPopup(e.error);

		}
	}

	private void OnDestroy()
	{
		EventManager.RemoveAllEventListeners(base.gameObject);
	}
}
