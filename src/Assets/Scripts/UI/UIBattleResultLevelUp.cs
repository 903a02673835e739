/*
 * Fills a level-up popup from a match result: the headline shows the new level, and the body lists
 * each stat that grew, then a blank line and the player's max stamina. The body label's height is
 * measured before and after its text changes, and both background rects grow or shrink by the
 * difference so they fit. Show builds the text and plays a pop-up sound. Back closes the popup
 * through the main UI controller and then opens the battle-result screen's next popup; Hide only
 * hands control back to that screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBattleResultLevelUp : UIPopup
{
	public Text levelUpLabel;
	public Text upLabel;
	public RectTransform upBg;
	public RectTransform bg;

	/// <summary>
	/// Set in Awake by casting the UI singleton with "as", so it is null if that singleton is not a
	/// MainUIController.
	/// </summary>
	private MainUIController mainUIController;

	protected override void Awake()
	{
		base.Awake();

		mainUIController = UIController.getInstance() as MainUIController;
	}

	public void Show(MatchResultReturnServerData result)
	{
		setup(result);

		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_error_menu_pop_up");
	}

	public override void Hide()
	{
		// Hide does not close the popup itself; it only calls back into the battle-result screen.
		mainUIController.uIBattleResult.levelUpPopupCallback();
	}

	public override void onClickBack()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_ok_button");
		mainUIController.hideBattleResultLevelUpPopup();
		mainUIController.uIBattleResult.ShowPalGainPopup();
	}

	private void setup(MatchResultReturnServerData result)
	{
		levelUpLabel.text = string.Format(StringDefine.ALERT_BATTLE_RESULT_LEVEL_UP, result.user.toLevel);

		// Height of the text the label holds before it is changed, used as the baseline for
		// resizing the backgrounds.
		float oldH = upLabel.preferredHeight;

		// notFirst makes each later stat line start with a newline, so only cost and bag slot
		// above 0 give "cost\nbag".
		bool notFirst = false;
		string upLabelStr = string.Empty;
		// Max AP
		if (result.user.newEnergy > 0)
		{
			upLabelStr += string.Format(StringDefine.ALERT_BATTLE_RESULT_MAX_AP, result.user.newEnergy);
			notFirst = true;
		}
		// Cost
		if (result.user.newCost > 0)
		{
			if (notFirst)
			{
				upLabelStr += "\n";
				notFirst = false;
			}
			upLabelStr += string.Format(StringDefine.ALERT_BATTLE_RESULT_TEAM_COST_UP, result.user.newCost);
			notFirst = true;
		}
		// Friend slot
		if (result.user.newFriendSlot > 0)
		{
			if (notFirst)
			{
				upLabelStr += "\n";
				notFirst = false;
			}
			upLabelStr += string.Format(StringDefine.ALERT_BATTLE_RESULT_FRIEND_SLOT_UP, result.user.newFriendSlot);
			notFirst = true;
		}
		// Bag slot
		if (result.user.newBagSlot > 0)
		{
			if (notFirst)
			{
				upLabelStr += "\n";
				notFirst = false;
			}
			upLabelStr += string.Format(StringDefine.ALERT_BATTLE_RESULT_HERO_SLOT_UP, result.user.newBagSlot);
			notFirst = true;
		}
		// Equip slot
		if (result.user.newEquipSlot > 0)
		{
			if (notFirst)
			{
				upLabelStr += "\n";
				notFirst = false;
			}
			upLabelStr += string.Format(StringDefine.ALERT_BATTLE_RESULT_EQUIP_SLOT_UP, result.user.newEquipSlot);
			notFirst = true;
		}
		// The stamina line is added even when no stat grew.
		upLabelStr += "\n";
		upLabelStr += "\n";
		upLabelStr += string.Format(StringDefine.ALERT_BATTLE_RESULT_AP, GlobalData.GetInstance().playerProfile.maxStamina);
		upLabel.text = upLabelStr;

		float newH = upLabel.preferredHeight;
		// Text that goes from 60 to 100 high grows both backgrounds by 40; shorter text gives a
		// negative h and shrinks them.
		float h = newH - oldH;

		upBg.sizeDelta = new Vector2(upBg.sizeDelta.x, upBg.sizeDelta.y + h);
		bg.sizeDelta = new Vector2(bg.sizeDelta.x, bg.sizeDelta.y + h);
	}
}
