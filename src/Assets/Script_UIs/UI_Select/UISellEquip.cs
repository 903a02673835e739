/*
 * Lets the player pick up to ten unequipped, non-favourite equipment items to sell, and shows the
 * running coin total. The shared equipment scroll view reports clicks to OnClickListIcon, which
 * toggles an item in selectedEquip and adjusts currentSelectCount and canSellMoney. It then
 * enables or greys the sell button and redraws the list. reset clears the selection and labels,
 * and when called from Show it also sets up the scroll view. Selling hands the selection, with
 * null entries removed, and the total to the controller's confirmation popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISellEquip : MainUI
{
	private const int MAX_SELECT = 10;

	public Text eqCountLabel;

	public Text selectedLabel;

	public Text coinLabel;

	public Button SellButton;

	private int currentEQCount;

	private int maxEQCount;

	/// <summary>
	/// Holds at most MAX_SELECT items. Entries can be null placeholders, which are stripped before
	/// the list is sent for confirmation.
	/// </summary>
	private List<EquipmentsServerData> selectedEquip;

	private UIEQScrollView uIEQScrollView;

	private int currentSelectCount;

	/// <summary>
	/// The sum of the selected items' sellPrice, each cast to int, kept in step with every select
	/// and deselect.
	/// </summary>
	private int canSellMoney;

	public UISellEquip()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		this.titleString = StringDefine.TITLE_SELL_EQUIP;
		this.selectedEquip = new List<EquipmentsServerData>();
		this.uIEQScrollView = this.uIController.uIEQScrollView;
	}

	public override void Show()
	{
		this.uIController.showTitle(this.titleString, new UITitle.ClickedSortingCallback(this.OnClickOrder), ServerConnection.GetInstance().NumberOfEquips() + "/" + GlobalData.GetInstance().playerProfile.equipSlot);
		this.reset(true);
	}

	public override void Hide()
	{
		this.uIEQScrollView.Hide();
		base.Hide();
	}

	public override void onClickBack()
	{
		this.uIController.PageShow(MainUIController.MainUIPage.HERO, true);
	}

	public void reset(bool updateList = false)
	{
		this.currentEQCount = ServerConnection.GetInstance().NumberOfEquips();
		this.maxEQCount = (int)GlobalData.GetInstance().playerProfile.equipSlot;
		this.currentSelectCount = 0;
		this.canSellMoney = 0;
		this.eqCountLabel.text = this.currentEQCount + "/" + this.maxEQCount;
		this.selectedLabel.text = this.currentSelectCount + "/" + 10;
		this.coinLabel.text = this.canSellMoney + string.Empty;
		// Clears the selection without replacing the list object.
		this.selectedEquip.RemoveRange(0, this.selectedEquip.Count);
		// Only Show passes true, which points the scroll view at this page's click handler and
		// shows it. Clear only resets the counts and labels.
		if (updateList)
		{
			this.uIEQScrollView.SetUp(new ScrollEquipCallback(this.OnClickListIcon), 303f, 415f, 610f, -80.636f);
			this.checkCanFuse();
			this.UpdateScroll(false);
			this.uIEQScrollView.gameObject.SetActive(true);
			this.uIEQScrollView.Show();
		}
		this.updateSlotCountLabel();
	}

	public void OnClickListIcon(EQSlot eqSlot, EquipmentsServerData eqData)
	{
		// Equipped and favourite items can be neither selected nor deselected.
		if (eqData.isEquipped || eqData.isFavourite)
		{
			return;
		}
		int num = -1;
		// Matches items by equipBagID, so clicking an already selected item deselects it. For
		// example, deselecting a 300-coin item takes canSellMoney from 500 to 200.
		for (int i = 0; i < this.selectedEquip.Count; i++)
		{
			EquipmentsServerData equipmentsServerData = this.selectedEquip[i];
			if (equipmentsServerData != null && equipmentsServerData.equipBagID == eqData.equipBagID)
			{
				num = i;
			}
		}
		if (num != -1)
		{
			this.canSellMoney -= (int)this.selectedEquip[num].sellPrice;
			this.selectedEquip.RemoveAt(num);
			this.currentSelectCount--;
			this.checkCanFuse();
			this.UpdateScroll(false);
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_deselect", 0f);
		}
		else if (this.currentSelectCount < 10)
		{
			int num2 = -1;
			for (int j = 0; j < 10; j++)
			{
				if (j >= this.selectedEquip.Count)
				{
					this.selectedEquip.Add(null);
					num2 = j;
					break;
				}
				if (this.selectedEquip[j] == null)
				{
					num2 = j;
					break;
				}
			}
			if (num2 != -1)
			{
				this.selectedEquip[num2] = eqData;
				this.canSellMoney += (int)this.selectedEquip[num2].sellPrice;
				this.currentSelectCount++;
				this.checkCanFuse();
				this.UpdateScroll(false);
				AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_tick", 0f);
			}
		}
	}

	public void OnClickClear()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button", 0f);
		this.reset(false);
		this.checkCanFuse();
		this.UpdateScroll(false);
	}

	public void OnClickSell()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button", 0f);
		// Null entries are removed before the list goes to the sell confirmation together with
		// canSellMoney.
		this.selectedEquip.RemoveAll((EquipmentsServerData item) => item == null);
		this.uIController.ShowSellEqConfirm(this.selectedEquip, this.canSellMoney);
	}

	private void UpdateScroll(bool updateList = false)
	{
		this.updateOrderLabel((UIDefine.ListOrder)int.Parse(GlobalData.GetInstance().gameSetting.equipOrder));
		this.selectedLabel.text = this.currentSelectCount + "/" + 10;
		this.coinLabel.text = this.canSellMoney + string.Empty;
		if (updateList)
		{
			this.uIEQScrollView.UpdateEquipByOrder();
		}
		this.uIEQScrollView.UpdateSlotStatus_SELLEQUIP(this.selectedEquip);
		// Passes true once the ten-item cap is reached, and false otherwise.
		this.uIEQScrollView.UpdateAllIcon(10 == this.currentSelectCount);
	}

	public void OnClickOrder()
	{
		this.uIController.showSortingPopup(UISortingPopup.SortingType.EQUIP, new UISortingPopup.SortingUpdateCallback(this.UpdateScroll));
	}

	public void updateOrderLabel(UIDefine.ListOrder listOrder)
	{
		this.uIController.uITitle.setSortingButtonText(listOrder);
	}

	/// <summary>
	/// The sell button is enabled only when at least one item is selected. Its first child's text
	/// turns white when enabled and grey (0.7) when disabled.
	/// </summary>
	private void checkCanFuse()
	{
		if (this.currentSelectCount != 0)
		{
			Common.SetButtonEnable(this.SellButton, true);
			this.SellButton.transform.GetChild(0).GetComponent<tk2dTextMesh>().color = new Color(1f, 1f, 1f);
		}
		else
		{
			Common.SetButtonEnable(this.SellButton, false);
			this.SellButton.transform.GetChild(0).GetComponent<tk2dTextMesh>().color = new Color(0.7f, 0.7f, 0.7f);
		}
	}

	/// <summary>
	/// Does the same as OnClickSell without the click sound.
	/// </summary>
	public void OnClickEquip(tk2dButton sender)
	{
		this.selectedEquip.RemoveAll((EquipmentsServerData item) => item == null);
		this.uIController.ShowSellEqConfirm(this.selectedEquip, this.canSellMoney);
	}

	public void updateSlotCountLabel()
	{
		this.uIController.uITitle.setCountText(ServerConnection.GetInstance().NumberOfEquips() + "/" + GlobalData.GetInstance().playerProfile.equipSlot);
	}
}
