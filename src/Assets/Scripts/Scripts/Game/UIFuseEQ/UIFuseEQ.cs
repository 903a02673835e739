/*
 * Builds the equipment fusion page and opens the fusion confirmation when an entry is tapped. It
 * lists every unfavourited equipment entry that has a same-ID, same-level partner in another bag
 * slot, and marks those entries in the shared scroll view. A tap keeps the tapped entry, consumes
 * its first matching partner, and looks up the next-level result and its coin cost. The
 * controller's confirm popup then receives all of these. The sorting popup and a successful fusion
 * both call UpdateScroll to rebuild the list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIFuseEQ : MainUI
{
    /// <summary>
    /// The scroll view is owned by the main UI controller; this page only configures it, and Hide
    /// deactivates it.
    /// </summary>
    private UIEQScrollView uIEQScrollView;
    /// <summary>
    /// Rebuilt on Show and on each UpdateScroll; OnClickListIcon searches only this list.
    /// </summary>
    private List<EquipmentsServerData> canFuseEquip;
    /// <summary>
    /// price and toEquip are set by updateEQSlot; the selections stay null until the first valid
    /// tap, which onClickFuse checks.
    /// </summary>
    private int price;
    private EquipmentsServerData selectedEquip1;
    private EquipmentsServerData selectedEquip2;
    private EquipmentsServerData toEquip;

    protected override void Awake()
    {
        base.Awake();
        titleString = StringDefine.TITLE_EQUIP_FUSE;
        uIEQScrollView = uIController.uIEQScrollView;
    }

    public override void Show()
    {
        // The count text is owned equipment over bag capacity, e.g. 45 owned with 60 slots gives
        // "45/60".
        uIController.showTitle(titleString, OnClickOrder, ServerConnection.GetInstance().NumberOfEquips() + "/" + GlobalData.GetInstance().playerProfile.equipSlot);

        canFuseEquip = getCanFuse();
        uIEQScrollView.SetUp(OnClickListIcon, 230f, 473f, 690f, -42.618f);
        UpdateScroll();
        updateSlotCountLabel();
        uIEQScrollView.UpdateSlotStatus_FUSEEQ(canFuseEquip);
        uIEQScrollView.UpdateAllIcon(false);
        uIEQScrollView.gameObject.SetActive(true);
        uIEQScrollView.Show();
        uIController.playTutorial();
    }

    public override void Hide()
    {
        uIEQScrollView.Hide();
        uIEQScrollView.gameObject.SetActive(false);
        base.Hide();
    }

    public override void onClickBack()
    {
        uIController.PageShow(MainUIController.MainUIPage.HERO, true);
    }

    public void updateSlotCountLabel()
    {
        uIController.uITitle.setCountText(ServerConnection.GetInstance().NumberOfEquips() + "/" + GlobalData.GetInstance().playerProfile.equipSlot);
    }

    /// <summary>
    /// A nested scan finds the pairs. An outer entry qualifies when it is unfavourited and below
    /// its max level, and the first unfavourited entry with the same equipmentID and level in
    /// another bag slot adds both, once each. Example: slots 11 and 12 both hold ID 5 at level 2,
    /// so both are added. A lone copy is never added, nor is one whose only twin is favourited. A
    /// null list gives an empty result.
    /// </summary>
    public List<EquipmentsServerData> getCanFuse()
    {
        List<EquipmentsServerData> canFuse = new List<EquipmentsServerData>();
        List<EquipmentsServerData> equips = ServerConnection.GetInstance().GetEquipmentList(UIDefine.ListOrder.NO, 0);
        if (equips != null)
        {
            foreach (EquipmentsServerData fromEq in equips)
            {
                if (!fromEq.isFavourite && fromEq.level < fromEq.maxLevel)
                {
                    foreach (EquipmentsServerData toEq in equips)
                    {
                        if (!toEq.isFavourite && fromEq.equipmentID == toEq.equipmentID && fromEq.equipBagID != toEq.equipBagID && fromEq.level == toEq.level)
                        {
                            if (!canFuse.Contains(fromEq))
                                canFuse.Add(fromEq);
                            if (!canFuse.Contains(toEq))
                                canFuse.Add(toEq);
                            break;
                        }
                    }
                }
            }
        }
        return canFuse;
    }

    public void updateEQSlot(EquipmentsServerData data)
    {
        // The result is the same equipment one level up, so its definition and price are looked up
        // at level + 1; two level 2 copies give the level 3 entry.
        toEquip = ServerConnection.GetInstance().GetEquipByID(data.equipmentID, data.level + 1);
        price = ServerConnection.GetInstance().GetEquipRequiredMoney(toEquip.equipmentID, toEquip.level);
    }

    public void onClickFuse()
    {
        if (selectedEquip1 != null && selectedEquip2 != null && toEquip != null)
        {
            uIController.ShowFuseEquipConfirm(price, selectedEquip1, selectedEquip2, toEquip);
        }
    }    

    /// <summary>
    /// Acts only if the tapped entry is in canFuseEquip (matched by bag ID). Every listed entry was
    /// added together with a partner, so the inner loop finds one. The tapped entry is kept and the
    /// partner is consumed.
    /// </summary>
    public void OnClickListIcon(EQSlot eqSlot, EquipmentsServerData eqData)
    {
        foreach (EquipmentsServerData d in canFuseEquip)
        {
            if (eqData.equipBagID == d.equipBagID)
            {
                foreach (EquipmentsServerData fromEq in canFuseEquip)
                {
                    if (fromEq.equipmentID == eqData.equipmentID && fromEq.equipBagID != eqData.equipBagID && fromEq.level == eqData.level)
                    {
                        selectedEquip1 = eqData;
                        selectedEquip2 = fromEq;
                        uIController.playTutorial();
                        updateEQSlot(selectedEquip1);

                        AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_select");
                        onClickFuse();
                        break;
                    }
                }
                break;
            }
        }
    }

    /*
     * For Scroll Orders update
    */

    public void UpdateScroll(bool updateList = false)
    {
        // The saved order setting is a string parsed to an int and cast to ListOrder; a
        // non-numeric value makes int.Parse throw.
        updateOrderLabel((UIDefine.ListOrder)int.Parse(GlobalData.GetInstance().gameSetting.equipOrder));
        uIEQScrollView.SetUp(OnClickListIcon, 230f, 473f, 690f, -42.618f);
        canFuseEquip = getCanFuse();
        uIEQScrollView.UpdateSlotStatus_FUSEEQ(canFuseEquip);
        uIEQScrollView.UpdateAllIcon(false);
    }

    public void OnClickOrder()
    {
        // UpdateScroll is the callback, so the list is rebuilt once a new order is chosen.
        uIController.showSortingPopup(UISortingPopup.SortingType.EQUIP, UpdateScroll);
    }

    public void updateOrderLabel(UIDefine.ListOrder listOrder)
    {
        uIController.uITitle.setSortingButtonText(listOrder);
    }
}
