using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// The player's level up after a battle: the new level and what it raised (AP, team cost, slots), then the AP refilled
/// </summary>
public class UserLevelUpPopup : MainUIPopUp
{
    public Text levelUp_Label;
    public Text up_Label;

    public static UserLevelUpPopup Get()
    {
        return iMono.InstantiateAtStaging<UserLevelUpPopup>(MainUIConfig.GetInstance().userLevelUpPopup_GO);
    }

    public void SetupAndShow(MatchResultReturnServerData resultData, Action onAfterDismiss)
    {
        if (resultData.user == null || resultData.user.toLevel <= resultData.user.fromLevel)
        {
            Destroy(() =>
            {
                if (onAfterDismiss != null) onAfterDismiss();
            });
            return;
        }

        if (onAfterDismiss != null) this.onAfterDismiss += onAfterDismiss;

        levelUp_Label.text = string.Format(StringDefine.ALERT_BATTLE_RESULT_LEVEL_UP, resultData.user.toLevel);

        var lines = new System.Collections.Generic.List<string>();
        if (resultData.user.newEnergy > 0) lines.Add(string.Format(StringDefine.ALERT_BATTLE_RESULT_MAX_AP, resultData.user.newEnergy));
        if (resultData.user.newCost > 0) lines.Add(string.Format(StringDefine.ALERT_BATTLE_RESULT_TEAM_COST_UP, resultData.user.newCost));
        if (resultData.user.newFriendSlot > 0) lines.Add(string.Format(StringDefine.ALERT_BATTLE_RESULT_FRIEND_SLOT_UP, resultData.user.newFriendSlot));
        if (resultData.user.newBagSlot > 0) lines.Add(string.Format(StringDefine.ALERT_BATTLE_RESULT_HERO_SLOT_UP, resultData.user.newBagSlot));
        if (resultData.user.newEquipSlot > 0) lines.Add(string.Format(StringDefine.ALERT_BATTLE_RESULT_EQUIP_SLOT_UP, resultData.user.newEquipSlot));
        lines.Add(string.Format(StringDefine.ALERT_BATTLE_RESULT_AP, GlobalData.GetInstance().playerProfile.maxStamina));
        up_Label.text = string.Join("\n", lines.ToArray());

        SetupButton(new MainUIGeneralPopup_ButtonData("OK", null, true).SetBackAction(), null);

        AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/fuse_level_up");

        Register();
    }
}
