/*
 * Fills one achievement row from an AchievementPopupData record. The first non-title reward is
 * shown as either a hero slot or an equipment-style slot with a count, and the name, description
 * and type labels are set. Then either a progress bar or the completed group with an optional get
 * button is shown. setup keeps the record so that onClickGet can pass it back to the main
 * achievement UI, so setup must run before the button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementSlot : MonoBehaviour
{
	public			HeroSlot			heroSlot;
	public			EQSlot				eqSlot;
	public			Text				amountLabel;
	public			Text				nameLabel;
	public			Text				desLabel;
	public			Text				typeLabel;
	public			Text				processLabel;
	public			Transform			bar;
	public			GameObject			group1;
	public			GameObject			group2;

	public			GameObject			getButton;

	/// <summary>
	/// Set by setup so that onClickGet hands the same record back.
	/// </summary>
	private			AchievementPopupData	data;
	public			int					slotTag;

	public void setup(AchievementPopupData data)
	{
		this.data						= data;

		RewardServerData rewardData		= null;
		// The first reward whose type is not TITLE wins. If the list is empty or holds only
		// titles, rewardData stays null and both reward slots are left as they were.
		foreach(RewardServerData reward in data.reward)
		{
			if(reward.reward!=Stage.RewardType.TITLE)
			{
				rewardData				= reward;
				break;
			}
		}

		// sub-title
		if(rewardData != null)
		switch(rewardData.reward)
		{
		// Currency-like rewards share one icon slot on the rank-2 equipment background, and their
		// value is the shown count, so a value of 50 shows "x50".
		case Stage.RewardType.COINS:
		case Stage.RewardType.DIAMOND:
		case Stage.RewardType.CANDY:
		case Stage.RewardType.EXPLORERKEY:
		case Stage.RewardType.MYSTERYBAG:
			heroSlot.gameObject.SetActive(false);
			eqSlot.gameObject.SetActive(true);
			eqSlot.bg.sprite				= UIResource.GetEQRankBgSprite(2);
			eqSlot.eqIcon.sprite			= UIResource.getRewardIcon(rewardData.reward);
			eqSlot.rankLabel.gameObject.SetActive(false);
			amountLabel.text				= "x" + rewardData.value;
			break;
		case Stage.RewardType.HERO:
			// For a hero reward, value is used as the card id and param.level as the level in the
			// lookup. The count shown is 1.
			BagHeroes bagHeroes				= ServerConnection.GetInstance().GetHeroCard((int)rewardData.value, (int)rewardData.param.level);

			heroSlot.gameObject.SetActive(true);
			eqSlot.gameObject.SetActive(false);
			heroSlot.charIcon.sprite		= UIResource.GetHeroIconSprite(bagHeroes.cardNo);
			heroSlot.bg.sprite				= UIResource.GetRankBgSprite(bagHeroes.rarity);
			heroSlot.starLabel.text			= UIResource.getStarText(bagHeroes.rarity);
			amountLabel.text				= "x" + 1;
			break;
		case Stage.RewardType.EQUIPMENT:
			EquipmentsServerData equip		= ServerConnection.GetInstance().GetEquipByID((int)rewardData.value, (int)rewardData.param.level);

			heroSlot.gameObject.SetActive(false);
			eqSlot.gameObject.SetActive(true);
			eqSlot.bg.sprite				= UIResource.GetEQRankBgSprite((int)equip.rarity);
			eqSlot.eqIcon.sprite			= UIResource.GetEquipIconSprite((int)equip.equipNo);
			eqSlot.setRankLabel(equip);
			amountLabel.text				= "x" + 1;
			break;
		}

		// main title
		nameLabel.text						= data.name;
		desLabel.text						= data.description;

		typeLabel.text						= UIResource.getAchievementTypeString(data.group);

		if(data.completed)
		{
			group1.SetActive(false);
			group2.SetActive(true);

			// The get button appears only while the reward is still uncollected.
			getButton.SetActive(!data.collected);
		}
		else
		{
			group1.SetActive(true);
			group2.SetActive(false);

			processLabel.text					= data.currentValue + "/" + data.value;

			// Progress is capped at 1 so the bar never grows past full. For example, 7 of 5 gives
			// 1.4, which is clamped to 1.
			float scale							= (float)data.currentValue/(float)data.value;
			scale								= scale>1f ? 1f : scale;
			bar.localScale						= new Vector3(scale, 1f, 1f);
		}
	}

	public void onClickGet()
	{
		// The collect sound plays before the click is passed on with the stored data.
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_collect_all_gift");
		(UIController.getInstance() as MainUIController).uIAchievement.onClickGet(data);
	}
}
