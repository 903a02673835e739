/*
 * The page for choosing up to two pieces of equipment for one hero. It compares the hero's base
 * stats with the totals after equipment and draws both slots in the shared scroll view. Tapping a
 * list icon toggles that item in or out of the first free slot. Items in menberUsingEquipBagId are
 * ignored. Tapping a slot button empties that slot. Each change writes straight into
 * bagHero.equips, then calls updateDetail and UpdateScroll to redraw the stats and icon states.
 * setup must supply the hero and the in-use list before Show.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class UIEquipSelectEQ : MainUI
{ 
	UIEQScrollView uIEQScrollView; 

	public HeroSlot heroSlot;
	public Text fromHpLabel, toHpLabel, fromRcvLabel, toRcvLabel, fromAtkLabel, toAtkLabel, fromDefLabel, toDefLabel;
	public Image hpArrow, rcvArrow, atkArrow, defArrow;

	public List<EQSlot> eqSlotList;
	public List<Sprite> arrowSpriteList;

	public List<GameObject> passiveSkillBgList;
	public List<Image> passiveSkillIconList;

	private BagHeroes bagHero;
	/// <summary>
	/// Bag IDs of equipment already used by other members; these can't be selected here and are
	/// passed to the scroll view to mark them.
	/// </summary>
	private List<int> menberUsingEquipBagId;

	protected override void Awake()
	{
		base.Awake();
		this.titleString = StringDefine.TITLE_EQUIP;
		// The listener is bound by method name, so renaming SubmitFormationEventHandler would stop
		// the handler from being called.
		EventManager.GetInstance().addEventListener(ServerEvent.FORMATION.ToString(), base.gameObject, "SubmitFormationEventHandler");
		heroSlot.button.viewCamera = this.uIController.mCamera;
		uIEQScrollView = this.uIController.uIEQScrollView;
	}

	public override void Show()
	{
		// The title's extra text shows the number of equipment owned against the player's
		// equipSlot capacity.
		this.uIController.showTitle(this.titleString, OnClickOrder,(ServerConnection.GetInstance().NumberOfEquips())+"/"+GlobalData.GetInstance().playerProfile.equipSlot);
		uIEQScrollView.SetUp(OnClickListIcon,366,463,558.34f,-120.01f);
		setupDetail();
		updateDetail();
		UpdateScroll();
		uIEQScrollView.gameObject.SetActive(true);
		uIEQScrollView.Show();
		this.uIController.playTutorial();
 
	}

	public override void Hide()
	{
		uIEQScrollView.Hide();
		uIEQScrollView.gameObject.SetActive(false);
		base.Hide();
	}

	public override void onClickBack()
	{
		bool backToEdit = true;
		if(backToEdit)
		{
		    // The team formation view is refreshed before leaving, so it shows the equipment
		    // changes made on this page.
		    this.uIController.uITeamFormation.UpdateDetail();
		}
		(UIController.getInstance() as MainUIController).LastPageShow(); 
		this.uIController.playTutorial();
	}

	public void setup(BagHeroes bagHero, List<int> menberUsingEquipBagId)
	{
		this.bagHero = bagHero;
		this.menberUsingEquipBagId = menberUsingEquipBagId;
	}

	private void setupDetail()
	{
		heroSlot.elementIcon.sprite = UIResource.GetElementIconSprite(bagHero.element);
		heroSlot.bg.sprite = UIResource.GetRankBgSprite(bagHero.rarity);
		heroSlot.charIcon.sprite = UIResource.GetHeroIconSprite(bagHero.cardNo);
		heroSlot.label.text = "Lv " + bagHero.level;
		heroSlot.starLabel.text = UIResource.getStarText(bagHero.rarity);

		fromHpLabel.text = bagHero.hp + "";
		fromAtkLabel.text = bagHero.atk + "";
		fromDefLabel.text = bagHero.def + "";
 		fromRcvLabel.text = bagHero.rcv + "";
 
		// Only skills with type 3 are shown, and at most the first two, in passive entries 0 and
		// 1; entries 2 and 3 are kept for the skills of the two equipment slots.
		List<SkillServerData> skillDataList = new List<SkillServerData>();
		if(bagHero.skills != null)
		{
			foreach ( SkillServerData skillData in bagHero.skills )
			{
				if((int)skillData.type == 3)
				{
					skillDataList.Add(skillData);
				}
			}
		}

		for ( int i = 0; i<2;i++)
		{
			if (i < skillDataList.Count)
			{
				passiveSkillBgList[i].SetActive(true);
				passiveSkillIconList[i].sprite = UIResource.GetPassiveSkillIconSprite((int)skillDataList[i].skillID);
			}
			else
			{
				passiveSkillBgList[i].SetActive(false);
			}
		}

		
	}

	private void updateDetail()
	{
 
		// The totals start from the hero's base stats and add each filled slot's stats. For
		// example, hp 100 with slot items of 20 and 15 gives toHp 135.
		float toHp = bagHero.hp;
		float toAtk = bagHero.atk;
		float toDef = bagHero.def;
		float toRcv = bagHero.rcv;

		if(bagHero.equips != null)
		{
			for ( int i = 0; i<2; i++)
			{
				// A slot can be missing (the list is shorter) or null (cleared by removeEquip or
				// OnClickEquipButton); both are drawn as empty.
				if (i < bagHero.equips.Count && bagHero.equips[i] != null)
				{
					//display
					eqSlotList[i].emptySprite.gameObject.SetActive(false);
					eqSlotList[i].eqIcon.gameObject.SetActive(true);
 
					eqSlotList[i].bg.sprite = UIResource.GetEQRankBgSprite2( (int)bagHero.equips[i].rarity);
					eqSlotList[i].eqIcon.sprite = UIResource.GetEquipIconSprite((int)bagHero.equips[i].equipNo);
					eqSlotList[i].eqIcon.SetNativeSize();
					eqSlotList[i].setRankLabel(bagHero.equips[i]);

					if(bagHero.equips[i].skill != null)
					{
						passiveSkillBgList[2 +i ].SetActive(true);
						passiveSkillIconList[2 + i].sprite = UIResource.GetPassiveSkillIconSprite((int)bagHero.equips[i].skill.skillID);
					}
					else
					{
						passiveSkillBgList[2 + i ].SetActive(false);
					}

					toHp += bagHero.equips[i].hp;
					toAtk += bagHero.equips[i].atk;
					toDef += bagHero.equips[i].def;
					toRcv += bagHero.equips[i].rcv;
				}
				else
				{
					passiveSkillBgList[2 +i ].SetActive(false);
					eqSlotList[i].bg.sprite = UIResource.GetEQRankBgSprite2(-1);
					eqSlotList[i].emptySprite.gameObject.SetActive(true);
					eqSlotList[i].eqIcon.gameObject.SetActive(false);
					eqSlotList[i].rankLabel.gameObject.SetActive(false);
				} 
			}
		}

		setValue(toHpLabel, hpArrow, bagHero.hp, toHp);
		setValue(toAtkLabel, atkArrow, bagHero.atk, toAtk);
		setValue(toDefLabel, defArrow, bagHero.def, toDef);
		setValue(toRcvLabel, rcvArrow, bagHero.rcv, toRcv);
	}

	private void setValue(Text label, Image arrow, float fromValue, float toValue)
	{
		// Exact float comparison picks the style: equal uses arrow 0 and a neutral colour; a
		// higher or lower total uses arrow 1, with green for a gain and red for a loss.
		if (fromValue == toValue)
		{
			arrow.sprite = arrowSpriteList[0];
			label.color = new Color(0.9f,0.77f,0.52f);
		}
		else if (fromValue < toValue)
		{
			arrow.sprite = arrowSpriteList[1];
			label.color = new Color(0.44f,0.61f,0.01f);
		}
		else
		{
			arrow.sprite = arrowSpriteList[1];
			label.color = new Color(0.98f,0.25f,0.43f);
		}
		label.text = string.Empty + toValue;
	}



	private void SubmitFormationEventHandler(ServerEvent e)
	{
		if (e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			// After a successful formation submit, the page goes to the menu button clicked
			// earlier, or to HERO if none; the stored button is then reset to NONE so it is used
			// only once.
			if(this.uIController.clickedMenuButton == MainUIController.MainUIPage.NONE)
			{
				this.uIController.PageShow(MainUIController.MainUIPage.HERO);
			}
			else
			{
				this.uIController.PageShow(this.uIController.clickedMenuButton);
				this.uIController.clickedMenuButton = MainUIController.MainUIPage.NONE;
			}
		}
		else
		{
			this.uIController.showErrorPopup(e.error);
		}
	}

	public void OnClickHero(tk2dButton sender)
	{
		// Input is ignored while the controller is fading.
		if(this.uIController.fading == true)
			return;

		switch (sender.touchEvent)
		{ 
		case tk2dButton.TouchEvent.HOLD:
			
			if(sender.touchOutside == false)
			{
				// Only a hold longer than half a second that stays inside the button opens the
				// hero profile; SetDisableOne is called first, on the pressed button.
				if(sender.holdTime > 0.5f)
				{ 
					sender.SetDisableOne();
					uIController.ShowHeroProfile(
						this.bagHero,false, true, false,false
					); 
				}
			}
			break;

		case tk2dButton.TouchEvent.UP:
			break;
		} 
	}

	public void OnClickOrder()
	{
		this.uIController.showSortingPopup(UISortingPopup.SortingType.EQUIP, UpdateScroll);
	}

	public void updateOrderLabel(UIDefine.ListOrder listOrder)
	{
		this.uIController.uITitle.setSortingButtonText(listOrder);
	}

	private void addEquip(int index,EquipmentsServerData data)
	{
		if(bagHero.equips == null)
		{
			bagHero.equips = new List<EquipmentsServerData>();
		}
		
		// An index past the end appends instead, so index 1 on a one-item list becomes the second
		// slot.
		if(index < bagHero.equips.Count)
		{
			bagHero.equips[index] = data;
		}
		else
		{
			bagHero.equips.Add(data);
		}

		AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_tick");  
	}

	private void removeEquip(int index)
	{
		// Clearing sets the entry to null rather than removing it, so slot 1 keeps its position;
		// this is why other code checks entries for null.
		bagHero.equips[index] = null;

		AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_deselect");  
	}

	public void OnClickListIcon(EQSlot eqSlot, EquipmentsServerData eqData )
	{
		// Equipment used by another member is ignored, with no sound or redraw.
		if(menberUsingEquipBagId.Contains((int)eqData.equipBagID))
		{
			return;
		}

		if(bagHero.equips == null)
		{
			addEquip(0, eqData);
		}
		else
		{
			int existedIndex = -1;
			bool slot0Exist = false;
			bool slot1Exist = false;
			if(bagHero.equips.Count > 0 && bagHero.equips[0] != null)
			{
				slot0Exist = true;
				if((int)bagHero.equips[0].equipBagID == (int)eqData.equipBagID)
				{
					existedIndex = 0;
				}
			}
			if(bagHero.equips.Count > 1 && bagHero.equips[1] != null)
			{
				slot1Exist = true;
				if((int)bagHero.equips[1].equipBagID == (int)eqData.equipBagID)
				{
					existedIndex = 1;
				}
			}
			
			// Already equipped here means unequip. Otherwise the item fills slot 0 if it is empty,
			// else slot 1. If both slots are full, nothing changes, but the page is still redrawn.
			if(existedIndex == -1)
			{
				if(!slot0Exist)
				{
					addEquip(0, eqData);
				}
				else if(!slot1Exist)
				{
					addEquip(1, eqData);
				}
			}
			else if(existedIndex == 0)
			{
				removeEquip(0);
			}
			else if(existedIndex == 1)
			{
				removeEquip(1);
			}
		}
		
		updateDetail(); 
		UpdateScroll();
		this.uIController.playTutorial();
	}
	
	public void UpdateScroll(bool updateList = false)
	{ 
		// The saved equipment order is a numeric string cast to ListOrder; a non-numeric value
		// makes int.Parse throw.
		updateOrderLabel( (UIDefine.ListOrder)int.Parse(GlobalData.GetInstance().gameSetting.equipOrder) );
		// remenber to setup ordered item list  
		if(updateList)
		{ 
			uIEQScrollView.UpdateEquipByOrder();
		}

		int slot0SelectedBagId;
		// -1 stands for an empty slot in the selected-ID arguments passed to the scroll view.
		if(bagHero.equips == null || bagHero.equips.Count < 1 || bagHero.equips[0] == null)
		{
			slot0SelectedBagId = -1;
		}
		else
		{
			slot0SelectedBagId = (int)bagHero.equips[0].equipBagID;
		}
		
		int slot1SelectedBagId;
		if(bagHero.equips == null || bagHero.equips.Count < 2 || bagHero.equips[1] == null)
		{
			slot1SelectedBagId = -1;
		}
		else
		{
			slot1SelectedBagId = (int)bagHero.equips[1].equipBagID;
		}
		
		uIEQScrollView.UpdateSlotStatus_EQUIPSELECTEQUIP(slot0SelectedBagId, slot1SelectedBagId, menberUsingEquipBagId);
		uIEQScrollView.UpdateAllIcon(); 

		
	}

	public void OnClickEquipButton(int slotId)
	{
		// A slot that is already empty or missing is left as is, with no sound or redraw.
		if(bagHero.equips != null && bagHero.equips.Count > slotId && bagHero.equips[slotId] != null)
		{
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_deselect");  
			bagHero.equips[slotId] = null;
			updateDetail();
			UpdateScroll();
		}
 
	}
}
