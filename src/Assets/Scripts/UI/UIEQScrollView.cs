/*
 * A scrolling grid of the player's equipment built on UITeamScrollView. SetUp loads the list,
 * records favourites and new items, lays out the icons and sizes the per-slot status list. One of
 * the UpdateSlotStatus_ methods then gives each item a status (locked, normal or a numbered pick)
 * for the current task, and UpdateAllIcon redraws the icons from those statuses. Each icon's
 * buttonTag holds the index into equipList it currently shows, which the tap and hold handlers use
 * to find the item. In the equipment gallery, items never obtained are drawn as grey question
 * marks and their buttons are disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIEQScrollView : UITeamScrollView
{
    protected override void Awake()
    {
        base.Awake();
        icon.GetComponent<EQSlot>().button.viewCamera = mainUIController.mCamera;
    }

    /// <summary>
    /// Items in display order; slot indices and every buttonTag refer to this list, and slotStatus
    /// is sized from its count in SetUp.
    /// </summary>
    private List<EquipmentsServerData> equipList;
    /// <summary>
    /// Invoked on tap with the tapped slot and its item.
    /// </summary>
    private ScrollEquipCallback callback;

    //For checking show new icon or not
    List<int> newEquipList;

    public void SetUp(ScrollEquipCallback callback, float marginTop = 120, float marginBottom = 255, float scrollBarH = 610, float scrollBarY = -80.636f)
    {
        // The new-item bag IDs are read before the server connection's new-equipment count is
        // cleared, so new marks still show in this list.
        newEquipList = ServerConnection.GetInstance().GetNewEquipmentBagIdList();
        ServerConnection.GetInstance().ClearNumberOfNewEquips();

        // Clears the favourite IDs kept in the base class so they are rebuilt from the fresh list
        // below.
        favBagId.RemoveRange(0, favBagId.Count);

        this.favChange = false;
        this.callback = callback;

        // Must run before the favourite scan and SetUpUI, because both read equipList.
        UpdateEquipByOrder();

        // set up fav list
        foreach (EquipmentsServerData eqData in equipList)
        {
            if (eqData.isFavourite)
            {
                favBagId.Add((int)eqData.equipBagID);
            }
        }

        SetUpUI(equipList.Count, marginTop, marginBottom, scrollBarH, scrollBarY);

        for (int i = 0; i < this.IconList.Count; i++)
        {
            // Icon i starts out showing slot i; UpdateIcon later overwrites the tag with whichever
            // slot it draws.
            this.IconList[i].GetComponent<EQSlot>().button.buttonTag = i;
        }

        this.SetUpSlotStatusList(equipList.Count);

        // During the tutorial both the scroll bar and the scroll rect are disabled, so the list
        // can't be scrolled.
        scrollBar.enabled = !mainUIController.isTutorial;
        scrollRect.enabled = !mainUIController.isTutorial;
    }

    public void UpdateEquipByOrder()
    {
        equipList = this.GetEquipList();
    }

    public void UpdateSlotStatus_SELECTEQUIP()
    {

    }

    /// <summary>
    /// For choosing a hero's equipment: the first-slot item becomes ONE, the second-slot item TWO,
    /// and items used by team members LOCK. The member check is the else of the slot-two test, so
    /// it runs for every item not in slot two; an item in slot one that also appears in the member
    /// list ends as LOCK.
    /// </summary>
    public void UpdateSlotStatus_EQUIPSELECTEQUIP(int heroUsingBagId1, int heroUsingBagId2, List<int> menberUsingEquipBagId)
    {
        for (int i = 0; i < equipList.Count; i++)
        {
            slotStatus[i] = SlotStatus.NORMAL;

            //一號欄
            if (heroUsingBagId1 == (int)equipList[i].equipBagID)
                slotStatus[i] = SlotStatus.ONE;

            //二號欄
            if (heroUsingBagId2 == (int)equipList[i].equipBagID)
                slotStatus[i] = SlotStatus.TWO;

            //隊伍
            else if (menberUsingEquipBagId.Contains((int)equipList[i].equipBagID))
                slotStatus[i] = SlotStatus.LOCK;
        }
    }

    public void UpdateSlotStatus_FUSEEQ(List<EquipmentsServerData> canFuseEquip)
    {
        for (int i = 0; i < equipList.Count; i++)
        {
            // Everything starts locked, and only items whose bag ID appears in canFuseEquip become
            // NORMAL; an empty list locks every slot.
            slotStatus[i] = SlotStatus.LOCK;

            foreach (EquipmentsServerData eqData in canFuseEquip)
            {
                if ((int)eqData.equipBagID == (int)equipList[i].equipBagID)
                {
                    slotStatus[i] = SlotStatus.NORMAL;
                    break;
                }
            }
        }
    }

    public void UpdateSlotStatus_SELLEQUIP(List<EquipmentsServerData> selectedEquip)
    {
        int sameType = selectedEquip.Count;

        for (int i = 0; i < equipList.Count; i++)
        {
            slotStatus[i] = SlotStatus.NORMAL;
            // Equipped and favourite items are always LOCK, whatever the selection holds.
            if (equipList[i].isEquipped
                || equipList[i].isFavourite)
            {
                slotStatus[i] = SlotStatus.LOCK;
            }
            else
            {
                for (int j = 0; j < selectedEquip.Count; j++)
                {
                    EquipmentsServerData equip = selectedEquip[j];

                    // Null entries still occupy a position, so later picks keep their numbers;
                    // with selections [A, null, C], C gets status value 3.
                    if(equip == null)
                    {
                        continue;
                    }

                    if ((int)equip.equipBagID == (int)equipList[i].equipBagID)
                    {
                        // The pick's position j becomes status value j + 1, which UpdateIcon turns
                        // into a numbered badge through SetNum.
                        slotStatus[i] = (SlotStatus)(j + 1);
                        break;
                    }
                }
            }
        }
    }

    public override void UpdateIcon(int btnId, int slotId)
    {
        EQSlot eqSlot = this.IconList[btnId].GetComponent<EQSlot>();
        eqSlot.button.buttonTag = slotId;
        // Slots past the end of the list hide the icon; the tag has already been updated.
        if (slotId >= equipList.Count)
        {
            eqSlot.gameObject.SetActive(false);
            return;
        }
        else
        {
            eqSlot.gameObject.SetActive(true);
        }

        eqSlot.button.buttonTag = slotId;
        eqSlot.Reset();

        switch (slotStatus[slotId])
        {
            case SlotStatus.LOCK:
                eqSlot.SetSelect();
                break;
            case SlotStatus.NORMAL:
                // When the selection is full, unpicked NORMAL items get the same SetSelect look as
                // locked ones, and numbered picks pass false as SetNum's second argument.
                if (isFull)
                {
                    eqSlot.SetSelect();
                }
                else
                {
                    eqSlot.SetUnselect();
                }
                break;
            case SlotStatus.ONE:
                eqSlot.SetNum(true, !isFull, 1);
                break;
            case SlotStatus.TWO:
                eqSlot.SetNum(true, !isFull, 2);
                break;
            case SlotStatus.THREE:
                eqSlot.SetNum(true, !isFull, 3);
                break;
            case SlotStatus.FOUR:
                eqSlot.SetNum(true, !isFull, 4);
                break;
            case SlotStatus.FIVE:
                eqSlot.SetNum(true, !isFull, 5);
                break;
            case SlotStatus.SIX:
                eqSlot.SetNum(true, !isFull, 6);
                break;
            case SlotStatus.SEVEN:
                eqSlot.SetNum(true, !isFull, 7);
                break;
            case SlotStatus.EIGHT:
                eqSlot.SetNum(true, !isFull, 8);
                break;
            case SlotStatus.NINE:
                eqSlot.SetNum(true, !isFull, 9);
                break;
            case SlotStatus.TEN:
                eqSlot.SetNum(true, !isFull, 10);
                break;
        }

        // Slots at or beyond filterIndex also get SetSelect; GetEquipList sets filterIndex to the
        // list length.
        if (slotId >= filterIndex)
        {
            eqSlot.SetSelect();
        }

        // The favourite mark takes priority over the new mark; both use the same FavIcon image.
        if (equipList[slotId].isFavourite)
        {
            eqSlot.FavIcon.gameObject.SetActive(true);
            eqSlot.FavIcon.sprite = UIResource.GetInstance().favSprite;
            eqSlot.FavIcon.SetNativeSize();
        }
        else if (newEquipList.Contains((int)equipList[slotId].equipBagID))
        {
            eqSlot.FavIcon.gameObject.SetActive(true);
            eqSlot.FavIcon.sprite = UIResource.GetInstance().newSprite;
            eqSlot.FavIcon.SetNativeSize();    
        }
        else
        {
            eqSlot.FavIcon.gameObject.SetActive(false);
        }
        
        // Outside the gallery, the label shows the stat matching the current sort setting, tinted
        // per stat. Rarity and sell price stay white, and any other order leaves the label empty.
        if (mainUIController.currentPage != MainUIController.MainUIPage.EQUIPGALLERY)
        {
            string labelText = string.Empty;
            Color labelColor = new Color(1, 1, 1);
            // int.Parse throws if the stored order setting is not a numeric string.
            switch ((UIDefine.ListOrder)int.Parse(GlobalData.GetInstance().gameSetting.equipOrder))
            {
                case UIDefine.ListOrder.RARE:
                    labelText = equipList[slotId].rarity + string.Empty;
                    break;
                case UIDefine.ListOrder.HP:
                    labelText = equipList[slotId].hp + string.Empty;
                    labelColor = new Color(0.47f, 0.8f, 0.79f);
                    break;
                case UIDefine.ListOrder.ATK:
                    labelText = equipList[slotId].atk + string.Empty;
                    labelColor = new Color(0.94f, 0.47f, 0.44f);
                    break;
                case UIDefine.ListOrder.DEF:
                    labelText = equipList[slotId].def + string.Empty;
                    labelColor = new Color(0.74f, 0.5f, 0.99f);
                    break;
                case UIDefine.ListOrder.RCV:
                    labelText = equipList[slotId].rcv + string.Empty;
                    labelColor = new Color(0.7f, 0.96f, 0.41f);
                    break;
                case UIDefine.ListOrder.SELL_COIN:
                    labelText = equipList[slotId].sellPrice + string.Empty;
                    break;
            }
            eqSlot.label.color = labelColor;
            eqSlot.label.text = labelText;
            eqSlot.label.gameObject.SetActive(true);

            eqSlot.eqIcon.sprite = UIResource.GetEquipIconSprite((int)equipList[slotId].equipNo);
            eqSlot.eqIcon.SetNativeSize();
            // Equipment icons are drawn at 0.6 scale, while the gallery's question mark uses full
            // scale.
            eqSlot.eqIcon.transform.localScale = new Vector3(0.6f, 0.6f, 1);
            
            eqSlot.setRankLabel(equipList[slotId]);

            eqSlot.bg.sprite = UIResource.GetEQRankBgSprite((int)equipList[slotId].rarity);
            eqSlot.button.enabled = true;
        }
        else
        {
            if (equipList[slotId].hadEquip)
            {
                //白色背景
                Color color = new Color(1, 1, 1);
                eqSlot.bg.color = color;

                //裝備icon
                eqSlot.eqIcon.sprite = UIResource.GetEquipIconSprite((int)equipList[slotId].equipNo);
                eqSlot.eqIcon.SetNativeSize();
                eqSlot.eqIcon.transform.localScale = new Vector3(0.6f, 0.6f, 1);

                //Rank
                int rank = equipList[slotId].level;
                // Rank 0 and rank 10 show no "+N" label.
                if (rank > 0 && rank != 10)
                {
                    eqSlot.rankLabel.gameObject.SetActive(true);
                    eqSlot.rankLabel.text = "+" + rank;
                }
                else
                {
                    eqSlot.rankLabel.gameObject.SetActive(false);
                }
                
                eqSlot.bg.sprite = UIResource.GetEQRankBgSprite((int)equipList[slotId].rarity);
                eqSlot.button.enabled = true;
            }
            else
            {
                //灰色背景
                Color color = new Color(0.5f, 0.5f, 0.5f);
                eqSlot.bg.color = color;

                //?號裝備icon
                eqSlot.eqIcon.sprite = UIResource.GetInstance().questionMarkSprite;
                eqSlot.eqIcon.SetNativeSize();
                eqSlot.eqIcon.transform.localScale = new Vector3(1, 1, 1);

                //不顯示Rank
                eqSlot.rankLabel.gameObject.SetActive(false);
                
                //換一個顏色底的背景
                eqSlot.bg.sprite = UIResource.GetEQRankBgSprite(1);
                // With the button disabled, unobtained gallery entries don't respond to presses.
                eqSlot.button.enabled = false;
            }
        }
    }

    public void UpdateAllIcon(bool isFull = false)
    {
        // Stored so that UpdateIcon, which reads isFull, draws every slot with the same full
        // state.
        this.isFull = isFull;
        for (int i = 0; i < this.IconList.Count; i++)
        {
            // Each icon redraws the slot recorded in its buttonTag; tags past the list end hide
            // the icon instead of calling UpdateIcon.
            int slotIndex = this.IconList[i].GetComponent<EQSlot>().button.buttonTag;
            if (slotIndex >= equipList.Count)
            {
                this.IconList[i].gameObject.SetActive(false);
                continue;
            }
            UpdateIcon(i, slotIndex);
        }
    }


    protected override void OnHoldIcon(tk2dButton sender)
    {
        sender.SetDisableOne();
        // Holding an icon opens the favourite editor for that item, after SetDisableOne is called
        // on the held button.
        mainUIController.uIEquipFav.setup(sender.transform.parent.GetComponent<EQSlot>(), equipList[sender.buttonTag]);
        mainUIController.ShowEquipFav();
    }

    protected override void OnClickIcon(tk2dButton sender)
    {
        EQSlot eqSlot = sender.transform.parent.GetComponent<EQSlot>();
        // Because buttonTag is an index into equipList, the callback receives the item currently
        // drawn in that icon.
        callback(eqSlot, equipList[sender.buttonTag]);
    }

    private List<EquipmentsServerData> GetEquipList()
    {
        List<EquipmentsServerData> tempList = null;

        // The gallery lists all equipment unsorted by the setting; other pages ask the server
        // connection for the list in the saved order.
        if (mainUIController.currentPage == MainUIController.MainUIPage.EQUIPGALLERY)
        {
            tempList = ServerConnection.GetInstance().getAllEquipment();

            // After this call, filterIndex always equals the list length on both branches.
            filterIndex = tempList.Count;
        }
        else
        {
            UIDefine.ListOrder order = UIDefine.ListOrder.NO;

            string equipOrder = GlobalData.GetInstance().gameSetting.equipOrder;

            order = (UIDefine.ListOrder)int.Parse(equipOrder);

            tempList = ServerConnection.GetInstance().GetEquipmentList(order, 0);
            filterIndex = tempList.Count;
        }

        return tempList;
    }
}
