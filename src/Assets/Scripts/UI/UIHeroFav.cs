/*
 * A popup that shows one bag hero's name, rarity stars, portrait scaled to its size, stats and up
 * to two passive skills, and lets the player toggle that hero's favourite flag. Call setup with
 * the hero slot and the hero before Show: Show asks the server for that hero's character profile,
 * and the view is filled only in downloadAssetCallback. If the download fails, the popup is hidden
 * again through the main controller. Toggling the favourite updates the flag, the originating
 * slot's icon and the hero scroll view, keyed by bag ID.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIHeroFav : UIPopup 
{
	public Text nameLabel;
    public GameObject favIcon;
    public tk2dTextMesh starLabel;
    public Transform baseObject;
    public Image character;

    public Text costLabel;
    public Text levelLabel;
    public Text hpLabel;
    public Text atkLabel;
    public Text defLabel;
    public Text rcvLabel;

    public List<GameObject> passiveSkillBg;
    public List<Image> passiveSkillIcon;

    public tk2dTextMesh favLabel;

    /// <summary>
    /// Set only by setup, so they stay null until it runs, and Show would then fail at
    /// bagHero.cardNo.
    /// </summary>
    BagHeroes bagHero;
    HeroSlot _heroSlot;
    MainUIController mainUIController;

    protected override void Awake()
    {
        base.Awake();
        mainUIController = uIController as MainUIController;
    }

    public override void Show()
    {
        downloadAsset();
    }
    public override void Hide()
    {

    }

    public override void onClickBack()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_back_button");
        mainUIController.HideHeroFav();
    }

    public void downloadAsset()
    {
        List<int> characters = new List<int>();
        characters.Add(bagHero.cardNo);

        // The loading indicator is shown only when the request call returns true; both callback
        // branches hide it.
        bool ret = ServerConnection.GetInstance().DownloadCharacterProfile(characters, downloadAssetCallback);
        if (ret == true)
            UIController.getInstance().showLoading();
    }

    public void downloadAssetCallback(bool isSuccess)
    {
        if (isSuccess == false)
        {
            UIController.getInstance().hideLoading();
            mainUIController.HideHeroFav();
        }
        else
        {
            UIController.getInstance().hideLoading();

            nameLabel.text = bagHero.translatedName;
            favIcon.SetActive(bagHero.isFavourite);

            // One asterisk per rarity point, so rarity 3 gives "***", and zero or a negative value
            // leaves the label empty.
            string rarityStar = string.Empty;
            for (int i = 0; i < bagHero.rarity; i++)
            {
                rarityStar += "*";
            }
            starLabel.text = rarityStar;

            // Only x and y take the size factor; z stays at 1.
            float factor = BattleDefine.GetCoinSizeFactor(bagHero.size);
            baseObject.localScale = new Vector3(factor, factor, 1.0f);

            character.sprite = UIResource.GetHeroIngamePicSprite(bagHero.cardNo, CoinsDisplayControl.FaceType.NORMAL);
            costLabel.text = bagHero.cost + string.Empty;
            levelLabel.text = bagHero.level + string.Empty;
            hpLabel.text = bagHero.hp + string.Empty;
            atkLabel.text = bagHero.atk + string.Empty;
            defLabel.text = bagHero.def + string.Empty;
            rcvLabel.text = bagHero.rcv + string.Empty;

            // Passive skills are gathered in their list order, and only the first two are shown
            // because the view has two slots. passiveSkillBg and passiveSkillIcon must each hold
            // at least two entries.
            if (bagHero.skills != null)
            {
                List<SkillServerData> passiveSkillList = new List<SkillServerData>();
                foreach (SkillServerData skillData in bagHero.skills)
                {
                    if (skillData.type == SkillServerType.PASSIVE)
                    {
                        passiveSkillList.Add(skillData);
                    }
                }

                // With one passive skill, slot 0 shows its icon and slot 1 is hidden; with none,
                // both are hidden.
                for (int i = 0; i < 2; i++)
                {
                    if (i < passiveSkillList.Count)
                    {
                        passiveSkillBg[i].SetActive(true);
                        passiveSkillIcon[i].sprite = UIResource.GetPassiveSkillIconSprite((int)passiveSkillList[i].skillID);
                    }
                    else
                    {
                        passiveSkillBg[i].SetActive(false);
                    }
                }
            }
            else
            {
                // A null skill list hides both slots, the same as a list with no passive skills.
                passiveSkillBg[0].SetActive(false);
                passiveSkillBg[1].SetActive(false);
            }

            if (bagHero.isFavourite)
            {
                favLabel.text = StringDefine.REMOVE_FAV;

            }
            else
            {
                favLabel.text = StringDefine.ADD_TO_FAV;
            }

			AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_error_menu_pop_up");
        }
    }

    public void setup(HeroSlot heroSlot, BagHeroes bagHero)
    {
        this._heroSlot = heroSlot;
        this.bagHero = bagHero;
    }

    public void onClickFav()
    {
        // The flag is flipped first, so every step below works from the new value.
        bagHero.isFavourite = !bagHero.isFavourite;

        // The slot's sprite is set again on each toggle, and its visibility then follows the new
        // flag.
        _heroSlot.FavIcon.sprite = UIResource.GetInstance().favSprite;
        _heroSlot.FavIcon.SetNativeSize();
        _heroSlot.FavIcon.gameObject.SetActive(bagHero.isFavourite);

        // The scroll view is told about the change by bag ID, not by slot.
        mainUIController.uIHeroScrollView.favouriteChange(bagHero.bagID, bagHero.isFavourite);

        // Both branches play the same sound; only the button label differs.
        if (bagHero.isFavourite)
        {
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");

            favLabel.text = StringDefine.REMOVE_FAV;
        }
        else
        {
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");

            favLabel.text = StringDefine.ADD_TO_FAV;
        }
    }

    public void onClickDetail()
    {
        mainUIController.ShowHeroProfile(bagHero,false, true, false, false);
    }

    public void OnClickHero(tk2dButton sender)
    {
        // Touches are ignored while the main controller is fading.
        if (mainUIController.fading) return;

        tk2dButton.TouchEvent touchEvent = sender.touchEvent;
        int buttonTag = sender.buttonTag;
        switch (touchEvent)
        {
            case tk2dButton.TouchEvent.HOLD:
                // A hold longer than 0.5 seconds that stays over the button opens the full
                // profile, with the button disabled first through SetDisableOne.
                if (!sender.touchOutside && sender.holdTime > 0.5f)
                {
                    sender.SetDisableOne();
                    onClickDetail();
                }
                break;

            case tk2dButton.TouchEvent.UP:
                if (!sender.touchOutside && sender.holdTime < 0.5f)
                {

                }
                break;
        }
    }
}
