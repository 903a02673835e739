/*
 * Fills one gift box row with a gift's name, description, reward icon and a countdown to its
 * expiry. setup looks up the reward by giftData.rewardID and shows either the hero icon slot or
 * the equipment icon slot. It then registers a timer whose ticks go to setTimerLabel and whose end
 * calls timerEnd. Clicking the row passes this slot and its gift to the gift box screen, and
 * expiry rebuilds that whole screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftBoxSlot : MonoBehaviour {
    public Text nameLabel;
    public Text desLabel;
    public Text timeLabel;
    public HeroSlot heroSlot;
    public EQSlot eqSlot;
    public tk2dButton button;
    private GiftData giftData;
    private TimerComponent timer;

    public enum GiftBoxSlotType
    {
        COIN = 1,
        /// <summary>
        /// Takes the next value, 2.
        /// </summary>
        DIAMOND,
    }

    public void onClickGet()
    {
        (UIController.getInstance() as MainUIController).uIGiftBox.OnClickListIcon(this, giftData);
    }

    public void setup(GiftData giftData)
    {
        this.giftData = giftData;
        nameLabel.text = giftData.name;
        desLabel.text = giftData.description;

        // A slot can be set up more than once: an existing TimerComponent is reused and switched
        // off before the new countdown is added.
        timer = GetComponent<TimerComponent>();
        if (timer == null)
        {
            timer = gameObject.AddComponent<TimerComponent>();
        }
        else
        {
            timer.enable = false;
        }
        RewardServerData rewardData = ServerConnection.GetInstance().GetReward(giftData.rewardID);
        // Both icons start hidden, so a reward type not listed below shows neither.
        heroSlot.gameObject.SetActive(false);
        eqSlot.gameObject.SetActive(false);

        switch (rewardData.reward)
        {
            case Stage.RewardType.COINS:
            case Stage.RewardType.DIAMOND:
            case Stage.RewardType.CANDY:
            case Stage.RewardType.EXPLORERKEY:
            case Stage.RewardType.MYSTERYBAG:
                heroSlot.gameObject.SetActive(false);
                eqSlot.gameObject.SetActive(true);
                // Currency-like rewards borrow the equipment slot, with a fixed rank background of
                // 2 and no rank label.
                eqSlot.bg.sprite = UIResource.GetEQRankBgSprite(2);
                eqSlot.eqIcon.sprite = UIResource.getRewardIcon(rewardData.reward);
                eqSlot.rankLabel.gameObject.SetActive(false);
                break;
            case Stage.RewardType.HERO:
                // The hero's icon, background and stars come from the card returned for
                // rewardData.value and param.level, both cast to int.
                BagHeroes heroData = ServerConnection.GetInstance().GetHeroCard((int)rewardData.value, (int)rewardData.param.level);
                heroSlot.gameObject.SetActive(true);
                eqSlot.gameObject.SetActive(false);
                heroSlot.charIcon.sprite = UIResource.GetHeroIconSprite(heroData.cardNo);
                heroSlot.bg.sprite = UIResource.GetRankBgSprite(heroData.rarity);
                heroSlot.starLabel.text = UIResource.getStarText(heroData.rarity);
                break;
            case Stage.RewardType.EQUIPMENT:
                EquipmentsServerData equipData = ServerConnection.GetInstance().GetEquipByID((int)rewardData.value, (int)rewardData.param.level);
                heroSlot.gameObject.SetActive(false);
                eqSlot.gameObject.SetActive(true);
                eqSlot.bg.sprite = UIResource.GetEQRankBgSprite((int)equipData.rarity);
                eqSlot.eqIcon.sprite = UIResource.GetEquipIconSprite((int)equipData.equipNo);
                eqSlot.setRankLabel(equipData);
                break;
        }

        timer.addTimer(setTimerLabel, giftData.expireDate, TimerController.TimeStringType.CHINESE2, timerEnd, false);
    }

    public void setTimerLabel(string time)
    {
        timeLabel.text = string.Format(StringDefine.GIFT_TIME_LEFT , time);
    }

    public void timerEnd()
    {
        // Stops this countdown and rebuilds the gift box list through the screen's setup.
        timer.enable = false;
        (UIController.getInstance() as MainUIController).uIGiftBox.setup();
    }
}
