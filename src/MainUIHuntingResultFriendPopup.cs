using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// After a hunt: the heroes (and their equipment) the other hunters of the team brought, one slot each
/// </summary>
public class MainUIHuntingResultFriendPopup : MainUIPopUp
{
    public GameObject slot_Prefab;
    public RectTransform slotContainer_RT;

    private List<SlotIcon> slotIcons = new List<SlotIcon>();

    public void SetupAndShow(List<ServerReturnResultData.Member> members, Action onComplete)
    {
        if (onComplete != null) this.onAfterDismiss += onComplete;

        foreach (var member in members)
        {
            if (!member.haveHero) continue;

            AddSlotIcon(new SlotIconData(member.selectedHeroData));
            foreach (var equipmentData in member.selectedEquipmentDatas)
            {
                AddSlotIcon(new SlotIconData(equipmentData));
            }
        }

        SetupButton(new MainUIGeneralPopup_ButtonData("OK", null, true).SetBackAction(), null);

        Register();
    }

    private void AddSlotIcon(SlotIconData slotIconData)
    {
        var slot = iMono.InstantiateAt<RectTransform>(slot_Prefab, slotContainer_RT);
        var slotIcon = SlotIcon.Load(slot);
        slotIcon.Setup(slotIconData);
        slotIcons.Add(slotIcon);
    }

    private void OnDestroy()
    {
        foreach (var slotIcon in slotIcons)
        {
            slotIcon.Unload();
        }
    }
}
