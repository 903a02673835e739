/*
 * Shows the evolution screen, which compares a hero before and after evolving, lists the material
 * heroes it needs, and sends the evolution request. setup must store the source hero before Show
 * runs, because Show uses its bag ID to fetch the requirement data and the target hero. Show then
 * downloads the profile assets for both card numbers, and only the download callback fills in the
 * two hero panels and the requirement area and makes the content visible. OnClickOK sends the
 * request with the owned material heroes. The server's answer comes back through
 * EvolutionEventHandler, which Awake registers and OnDestroy removes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Globalization;

public class UIEvolution : MainUI
{
    public GameObject content;
    public Text fromNameLabel;
    public tk2dTextMesh fromStarLabel;
    public Transform fromBase;
    public Image fromCharacter;
    public Text fromMaxLevelLabel;
    public Text fromHpLabel;
    public Text fromAtkLabel;
    public Text fromDefLabel;
    public Text fromRcvLabel;
    public Text fromCostLabel;
    public Text fromTypeLabel;
    public List<GameObject> fromPassiveBg;
    public List<Image> fromPassiveIcon;
    public Text toNameLabel;
    public tk2dTextMesh toStarLabel;
    public Transform toBase;
    public Image toCharacter;
    public Text toMaxLevelLabel;
    public Text toHpLabel;
    public Text toAtkLabel;
    public Text toDefLabel;
    public Text toRcvLabel;
    public Text toCostLabel;
    public Text toTypeLabel;
    public List<GameObject> toPassiveBg;
    public List<Image> toPassiveIcon;
    public Text needLevelLabel;
    public List<HeroSlot> needHeroSlotList;
    public Text needCoinLabel;
    public Button okButton;

    private BagHeroes fromHero;
    private BagHeroes  toHero;
    private EvolutionRequirementData evolutionRequirementData;
    private List<BagHeroes > requireHeroes;
    private List<BagHeroes > inBagHeroes;
    private List<SkillServerData> fromPassiveSkillList;
    private List<SkillServerData> toPassiveSkillList;

    protected override void Awake()
    {
        base.Awake();
        titleString = StringDefine.TITLE_EVO;
        // Registers EvolutionEventHandler by method name for EVOLUTION server events on this
        // GameObject, then sets each material slot's button to use the controller's camera.
        EventManager.GetInstance().addEventListener(ServerEvent.EVOLUTION.ToString(), this.gameObject, "EvolutionEventHandler");
        foreach (HeroSlot heroSlot in needHeroSlotList)
        {
            heroSlot.button.viewCamera = uIController.mCamera;
        }
    }

    public override void Show()
    {
        base.Show();
        // fromHero must already have been set through setup, because its bagID selects the
        // requirement data and, with it, the target hero.
        evolutionRequirementData = ServerConnection.GetInstance().GetEvo(fromHero.bagID);
        toHero = evolutionRequirementData.targetHero;
        downloadAsset();
    }

    public override void Hide()
    {
        // Hides the content so the next Show does not display old data before the download
        // callback turns it back on.
        content.SetActive(false);
        base.Hide();
    }

    public override void onClickBack()
    {
        uIController.PageShow(MainUIController.MainUIPage.EVOLUTIONSELECT);
    }

    private void downloadAsset()
    {
        List<int> cardNoList = new List<int>();
        cardNoList.Add(fromHero.cardNo);
        cardNoList.Add(toHero.cardNo);

        // The loading indicator is shown only when this call returns true.
        bool isDownload = ServerConnection.GetInstance().DownloadCharacterProfile(cardNoList, downloadAssetCallback);
        if (isDownload)
        {
            UIController.getInstance().showLoading();
        }
    }

    private void downloadAssetCallback(bool isSuccess)
    {
        // On failure this calls downloadAsset again without hiding the loading indicator, so the
        // indicator stays up while it retries, with no retry limit.
        if (!isSuccess)
        {
            downloadAsset();
            return;
        }

        UIController.getInstance().hideLoading();

        setupFormHero();
        setupToHero();
        setupOther();
        content.SetActive(true);
    }

    private void setupFormHero()
    {
        fromNameLabel.text = fromHero.translatedName;

        string tempString = string.Empty;
        // Builds a star string with one '*' per rarity point, so rarity 3 gives "***" and a rarity
        // of zero or less gives an empty string.
        for (int i = 0; i < fromHero.rarity; i++)
        {
            tempString += "*";
        }
        fromStarLabel.text = tempString;

        float factor = BattleDefine.GetCoinSizeFactor(fromHero.size);
        // Scales the base by the same factor in x and y and leaves z at 1.
        fromBase.localScale = new Vector3(factor, factor, 1);

        fromCharacter.sprite = UIResource.GetHeroIngamePicSprite(fromHero.cardNo, CoinsDisplayControl.FaceType.NORMAL);
        fromMaxLevelLabel.text = fromHero.level + "/" + fromHero.maxLevel;
        fromHpLabel.text = fromHero.hp.ToString();
        fromAtkLabel.text = fromHero.atk.ToString();
        fromDefLabel.text = fromHero.def.ToString();
        fromRcvLabel.text = fromHero.rcv.ToString();
        fromCostLabel.text = fromHero.cost.ToString();

        fromTypeLabel.text = UIResource.GetHeroRaceName(fromHero.race);

        fromPassiveSkillList = new List<SkillServerData>();
        foreach (SkillServerData skill in fromHero.skills)
        {
            if (skill.type == SkillServerType.PASSIVE)
            {
                fromPassiveSkillList.Add(skill);
            }
        }

        // Only two passive slots exist, so only the first two passive skills are shown and the
        // slots beyond the count are hidden. Both passive lists need at least two entries.
        for (int j = 0; j < 2; j++)
        {
            if (j < fromPassiveSkillList.Count)
            {
                fromPassiveBg[j].SetActive(true);
                fromPassiveIcon[j].sprite = UIResource.GetPassiveSkillIconSprite((int)fromPassiveSkillList[j].skillID);
            }
            else
            {
                fromPassiveBg[j].SetActive(false);
            }
        }
    }

    private void setupToHero()
    {
        toNameLabel.text = toHero.translatedName;
        string tempString = string.Empty;
        for (int i = 0; i < toHero.rarity; i++)
        {
            tempString += "*";
        }
        toStarLabel.text = tempString;

        float factor = BattleDefine.GetCoinSizeFactor(toHero.size);
        toBase.localScale = new Vector3(factor, factor, 1);

        toCharacter.sprite = UIResource.GetHeroIngamePicSprite(toHero.cardNo, CoinsDisplayControl.FaceType.NORMAL);
        // The current-level part is always the fixed text "1", unlike the source side, which shows
        // the hero's actual level.
        toMaxLevelLabel.text = "1" + "/" + toHero.maxLevel;
        toHpLabel.text = toHero.hp.ToString();
        toAtkLabel.text = toHero.atk.ToString();
        toDefLabel.text = toHero.def.ToString();
        toRcvLabel.text = toHero.rcv.ToString();
        toCostLabel.text = toHero.cost.ToString();

        toTypeLabel.text = UIResource.GetHeroRaceName(toHero.race);

        toPassiveSkillList = new List<SkillServerData>();
        foreach (SkillServerData skill in toHero.skills)
        {
            if (skill.type == SkillServerType.PASSIVE)
            {
                toPassiveSkillList.Add(skill);
            }
        }

        for (int j = 0; j < 2; j++)
        {
            if (j < toPassiveSkillList.Count)
            {
                toPassiveBg[j].SetActive(true);
                toPassiveIcon[j].sprite = UIResource.GetPassiveSkillIconSprite((int)toPassiveSkillList[j].skillID);
            }
            else
            {
                toPassiveBg[j].SetActive(false);
            }
        }
    }

    private void setupOther()
    {
        // The level shown as required is the source hero's maxLevel, the same level the OK button
        // condition checks.
        needLevelLabel.text = fromHero.maxLevel + string.Empty;
        // Amounts of 1000 or more get comma grouping in the invariant culture, for example 12500
        // becomes "12,500". Smaller amounts use plain ToString, because the "#,#" format would
        // turn 0 into an empty string.
        if (evolutionRequirementData.requiredMoney >= 1000)
        {
            needCoinLabel.text = evolutionRequirementData.requiredMoney.ToString("#,#", CultureInfo.InvariantCulture);
        }
        else
        {
            needCoinLabel.text = evolutionRequirementData.requiredMoney.ToString();
        }

        requireHeroes = evolutionRequirementData.requireHeroes;
        inBagHeroes = evolutionRequirementData.inBagHeroes;

        // Fills up to five material slots from requireHeroes and hides the slots with no
        // requirement, so needHeroSlotList needs at least five entries.
        for (int i = 0; i < 5; i++)
        {
            if (i < requireHeroes.Count)
            {
                needHeroSlotList[i].gameObject.SetActive(true);
                needHeroSlotList[i].bg.sprite = UIResource.GetRankBgSprite(requireHeroes[i].rarity);
                needHeroSlotList[i].charIcon.sprite = UIResource.GetHeroIconSprite(requireHeroes[i].cardNo);
                needHeroSlotList[i].elementIcon.sprite = UIResource.GetElementIconSprite(requireHeroes[i].element);
                string tempString = string.Empty;
                for (int j = 0; j < requireHeroes[i].rarity; j++)
                {
                    tempString += "*";
                }
                needHeroSlotList[i].starLabel.text = tempString;
            }
            else
            {
                needHeroSlotList[i].gameObject.SetActive(false);
            }
        }

        // Collects the card IDs of the owned candidates. Each match is then overwritten with -1,
        // so one owned hero can satisfy only one requirement. For example, two requirements for
        // card 7 against one owned card 7 leave the first slot at full color and dim the second.
        List<int> tempIdList = new List<int>();
        foreach (BagHeroes  hero in inBagHeroes)
        {
            tempIdList.Add(hero.cardID);
        }

        Color TRUE_COLOR = new Color(1f,1f,1f);
        Color FALSE_COLOR = new Color(0.4f, 0.3f, 0.3f);

        // Slot i shows requireHeroes[i], so each requirement colors its own slot: white when it is
        // matched, a dark tint when it is not.
        for (int i = 0; i < requireHeroes.Count; i++)
        {
            bool isHasHero = false;
            for (int j = 0; j < tempIdList.Count; j++)
            {
                if (requireHeroes[i].cardID == tempIdList[j])
                {
                    tempIdList[j] = -1;
                    needHeroSlotList[i].charIcon.color = TRUE_COLOR;
                    needHeroSlotList[i].bg.color = TRUE_COLOR;
                    needHeroSlotList[i].elementIcon.color = TRUE_COLOR;
                    needHeroSlotList[i].starLabel.color = TRUE_COLOR;
                    isHasHero = true;
                    break;
                }
            }

            if (!isHasHero)
            {
                needHeroSlotList[i].charIcon.color = FALSE_COLOR;
                needHeroSlotList[i].bg.color = FALSE_COLOR;
                needHeroSlotList[i].elementIcon.color = FALSE_COLOR;
                needHeroSlotList[i].starLabel.color = FALSE_COLOR;
            }
        }

        // OK is enabled only when the source hero is at its max level and the two lists have the
        // same length. This compares counts and does not use the per-slot match results above.
        Common.SetButtonEnable(okButton, fromHero.level == fromHero.maxLevel && requireHeroes.Count == inBagHeroes.Count);
    }

    /// <summary>
    /// Must be called before Show, which reads the stored hero.
    /// </summary>
    public void setup(BagHeroes fromHero)
    {
        this.fromHero = fromHero;
    }
    
    public void OnClickOK()
    {
        // Compares the profile's coin balance on the client with the required money before sending
        // the request.
        if(GlobalData.GetInstance().playerProfile.coin < evolutionRequirementData.requiredMoney)
        {
            uIController.showAlertPopup(StringDefine.ALERT_INSUFFICIENT_COINS, StringDefine.OK);
            return;
        }

        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        List<int> inBagHeroIdList = new List<int>();
        // The server call takes bag IDs rather than the card IDs used for matching above.
        foreach (BagHeroes hero in inBagHeroes)
        {
            inBagHeroIdList.Add(hero.bagID);
        }

        ServerConnection.GetInstance().Evolution(fromHero.bagID, inBagHeroIdList);
    }

    private void EvolutionEventHandler(ServerEvent e)
    {
        if (e.result == ServerEvent.ServerResultCode.SUCCESS)
        {
            // On success, reloads player info, refreshes the coin display, and opens the result
            // view with the old hero, the hero looked up again by the same bagID, and the
            // materials.
            ServerConnection.GetInstance().LoadPlayerInfo();
            uIController.uIPlayerInfo.UpdateCoin();
            uIController.ShowEvo(fromHero, ServerConnection.GetInstance().GetHeroById(fromHero.bagID), requireHeroes);
        }
        else
        {
            uIController.showErrorPopup(e.error);
        }
    }

    public void OnClickHero(tk2dButton sender)
    {
        // Touches are ignored while the controller is fading.
        if(uIController.fading)
        {
            return;
        }

        switch (sender.touchEvent)
        {
            case tk2dButton.TouchEvent.HOLD:
                // A hold of more than 0.5 seconds that stays inside the button disables the button
                // once and opens the profile of the material at index buttonTag. A short release
                // in the UP case currently does nothing.
                if (!sender.touchOutside && sender.holdTime > 0.5f)
                {
                    sender.SetDisableOne();
                    uIController.ShowHeroProfile(ServerConnection.GetInstance().GetHeroCard(requireHeroes[sender.buttonTag].cardID), false, true);
                }
                break;
            case tk2dButton.TouchEvent.UP:
                if (!sender.touchOutside)
                {
                    if (sender.holdTime < 0.5f)
                    {
                    }
                }
                break;
        }
    }

    private void OnDestroy()
    {
        // Removes every listener registered on this GameObject, including the one added in Awake.
        EventManager.RemoveAllEventListeners(this.gameObject);
    }
}
