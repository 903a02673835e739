/*
 * Drives a team formation screen that shows one of five parties, each with up to four heroes and
 * two equipment slots per hero. setup picks the team list and party, and UpdateDetail fills every
 * label, icon and equipment slot from that party. UpdateDetail also rebuilds passiveIdList, the
 * grid of passive skill ids that the passive-skill touch handler reads to place and fill its
 * popup. Leaving the screen strips null entries and compares the local teams with the server copy.
 * It sends them back only when something changed, and the server reply handler then switches
 * pages.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class UITeamFormation : MainUI
{
    /// <summary>
    /// Local positions for the passive skill popup. The X values are picked by hero column (0 to 3)
    /// and the Y values by passive row (0 to 3) in ShowPassiveDes.
    /// </summary>
    private const float PASSIVE_X1 = -65.3f;
    private const float PASSIVE_X2 = -20.9f;
    private const float PASSIVE_X3 = 23.5f;
    private const float PASSIVE_X4 = 68f;
    private const float PASSIVE_Y1 = -80f;
    private const float PASSIVE_Y2 = -136f;
    private const float PASSIVE_Y3 = -232f;
    private const float PASSIVE_Y4 = -301f;

    public List<HeroSlot> heroSlotList;
    public Text partyLabel;
    public Text costLabel;
    public Text SkillNameLabel;
    public Text SkillDesLabel;
    public List<Text> hpLabelList;
    public List<Text> atkLabelList;
    public List<Text> revLabelList;
    public List<Text> defLabelList;
    public List<Text> costLabelList;
    public List<EQSlot> eqSlotList;

    public GameObject page1;
    public GameObject page2;
    public List<Image> dotList;
    public List<GameObject> heroEmptyList;
    public List<Image> passiveIcon1;
    public List<Image> passiveIcon2;
    public List<Image> passiveIcon3;
    public List<Image> passiveIcon4;
    /// <summary>
    /// Built in Awake from the four public lists, so passiveIconList[hero][row] reaches the icon
    /// for that hero slot and passive row.
    /// </summary>
    private List<List<Image>> passiveIconList;
    public List<Button> buttonList;

    /// <summary>
    /// Tracks which of page1 and page2 is visible: 0 means page1 and 1 means page2, flipped by
    /// OnClickPage.
    /// </summary>
    private int showing = 0;

    private int currentPartyId;
    /// <summary>
    /// Read from the player profile in setup and shown as the right-hand side of the cost label.
    /// </summary>
    private int maxCost = 0;
    private List<Team> teamList;
    public Transform passivePopup;
    public Text passivePopupName;
    public Text passivePopupDes;
    public Image passivePopupIconBg;
    public Image passivePopupIcon;
    public List<tk2dButton> passButton;
    /// <summary>
    /// Rebuilt on every UpdateDetail with one inner list per hero slot; -1 marks an empty passive
    /// position. OnTouchPassiveSkill reads it with the x and y decoded from a button tag.
    /// </summary>
    private List<List<int>> passiveIdList;
    private bool touchedPassive = false;
    /// <summary>
    /// Holds the button tag of the passive whose popup is open; HidePassiveDes sets it to -1.
    /// </summary>
    private int currentPassiveIndex;

    protected override void Awake()
    {
        base.Awake();
        this.titleString = StringDefine.TITLE_TEAM_FROMATION;
        foreach (HeroSlot heroSlot in heroSlotList)
        {
            // Sets each hero slot button's view camera to the UI controller's camera, and the
            // passive buttons get the same camera below.
            heroSlot.button.viewCamera = this.uIController.mCamera;
        }

        foreach (tk2dButton b in this.passButton)
        {
            b.viewCamera = this.uIController.mCamera;
        }
        passiveIconList = new List<List<Image>>();
        passiveIconList.Add(passiveIcon1);
        passiveIconList.Add(passiveIcon2);
        passiveIconList.Add(passiveIcon3);
        passiveIconList.Add(passiveIcon4);
        // The handler is registered by its method name as a string, so renaming
        // SubmitFormationEventHandler would silently stop server replies from reaching it.
        // OnDestroy removes the registration.
        EventManager.GetInstance().addEventListener(ServerEvent.FORMATION.ToString(), this.gameObject, "SubmitFormationEventHandler");
    }

    public override void Show()
    {
        base.Show();
        uIController.playTutorial();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void onClickBack()
    {
        // Removes null heroes and null equipment entries first, so the count and index checks
        // below compare only real entries.
        foreach (Team info in this.teamList)
        {
            info.heroes.RemoveAll(item => item == null);
            foreach (BagHeroes base2 in info.heroes)
            {
                if (base2.equips != null)
                {
                    base2.equips.RemoveAll(item => item == null);
                }
            }
        }
        // Set when any local team differs from the server copy in hero count, hero bagID,
        // equipment count or the first two equipment bagIDs.
        bool flag = false;
        List<Team> haveCharacterInfoList = ServerConnection.GetInstance().GetTeamList();
        // Walks the server list by index and reads this.teamList at the same index, so the local
        // list must have at least as many teams.
        for (int i = 0; i < haveCharacterInfoList.Count; i++)
        {
            if (haveCharacterInfoList[i].heroes.Count != this.teamList[i].heroes.Count)
            {
                flag = true;
                break;
            }
            for (int j = 0; j < haveCharacterInfoList[i].heroes.Count; j++)
            {
                if (haveCharacterInfoList[i].heroes[j].bagID != this.teamList[i].heroes[j].bagID)
                {
                    // Setting i to the count before break ends the outer loop as well, so the
                    // first difference found stops the whole comparison.
                    i = haveCharacterInfoList.Count;
                    flag = true;
                    break;
                }
                if ((haveCharacterInfoList[i].heroes[j].equips == null) && (this.teamList[i].heroes[j].equips == null))
                {
                    continue;
                }
                if (haveCharacterInfoList[i].heroes[j].equips == null)
                {
                    if (this.teamList[i].heroes[j].equips != null || this.teamList[i].heroes[j].equips.Count > 0)
                    {
                        i = haveCharacterInfoList.Count;
                        flag = true;
                        break;
                    }
                }
                if (haveCharacterInfoList[i].heroes[j].equips != null || haveCharacterInfoList[i].heroes[j].equips.Count > 0)
                {
                    if (this.teamList[i].heroes[j].equips == null)
                    {
                        i = haveCharacterInfoList.Count;
                        flag = true;
                        break;
                    }
                }
                if (haveCharacterInfoList[i].heroes[j].equips.Count != this.teamList[i].heroes[j].equips.Count)
                {
                    i = haveCharacterInfoList.Count;
                    flag = true;
                    break;
                }
                
                // Only the first two equipment entries are compared by equipBagID, matching the
                // two equipment slots shown per hero.
                if (haveCharacterInfoList[i].heroes[j].equips.Count > 0 && (int)haveCharacterInfoList[i].heroes[j].equips[0].equipBagID != (int)this.teamList[i].heroes[j].equips[0].equipBagID)
                {
                    i = haveCharacterInfoList.Count;
                    flag = true;
                    break;
                }
                if (haveCharacterInfoList[i].heroes[j].equips.Count > 1 && (int)haveCharacterInfoList[i].heroes[j].equips[1].equipBagID != (int)this.teamList[i].heroes[j].equips[1].equipBagID)
                {
                    i = haveCharacterInfoList.Count;
                    flag = true;
                    break;
                }
            }
        }
        // When something changed, the teams are sent and navigation waits for
        // SubmitFormationEventHandler. Otherwise the page switches at once, to the hero page or to
        // the menu page clicked earlier, which is then cleared.
        if (flag)
        {
            ServerConnection.GetInstance().SetTeam(this.teamList);
        }
        else if (this.uIController.clickedMenuButton == MainUIController.MainUIPage.NONE)
        {
            this.uIController.PageShow(MainUIController.MainUIPage.HERO, true);
        }
        else
        {
            this.uIController.PageShow(this.uIController.clickedMenuButton, true);
            this.uIController.clickedMenuButton = MainUIController.MainUIPage.NONE;
        }
    }

    /// <summary>
    /// A null teamList loads the teams from the server connection. A party id of -1 falls back to
    /// the last team stored in the game settings.
    /// </summary>
    public void setup(List<Team> teamList = null, int selectedPartyId = -1)
    {
        maxCost = (int)GlobalData.GetInstance().playerProfile.cost;
        if (teamList == null)
        {
            this.teamList = ServerConnection.GetInstance().GetTeamList();
        }
        else
        {
            this.teamList = teamList;
        }
        if (selectedPartyId == -1)
        {
            selectedPartyId = (int)GlobalData.GetInstance().gameSetting.lastTeam;
        }
        
        this.UpdateDetail(selectedPartyId);
    }

    public void UpdateDetail()
    {
        UpdateDetail(currentPartyId);
    }

    /// <summary>
    /// The parameter shadows the field of the same name. The first two lines still read the field,
    /// which holds the old party, so the old button's colors are reset before the field is
    /// overwritten and the new button is highlighted.
    /// </summary>
    private void UpdateDetail(int currentPartyId)
    {
        buttonList[this.currentPartyId].image.color = new Color(1, 1, 1);
        buttonList[this.currentPartyId].transform.GetChild(0).GetComponent<Text>().color = new Color(0.74f, 0.56f, 0.25f);

        this.currentPartyId = currentPartyId;
        buttonList[this.currentPartyId].image.color = new Color(0.74f, 0.56f, 0.28f);
        buttonList[this.currentPartyId].transform.GetChild(0).GetComponent<Text>().color = new Color(1, 0.94f, 0.75f);

        // Five page dots, one per party. The dot for the shown party gets alpha 0.3 and every
        // other dot is fully opaque.
        for (int i = 0; i < 5; i++)
        {
            if (currentPartyId != i)
            {
                dotList[i].color = new Color(1, 1, 1, 1);
            }
            else
            {
                dotList[i].color = new Color(1, 1, 1, 0.3f);
            }
        }


        // Party numbers are shown 1-based, so party id 0 reads as team 1.
        this.partyLabel.text = StringDefine.TEAM + " " + (currentPartyId + 1);

        passiveIdList = new List<List<int>>();

        // Fills the four hero slots in order. Hero i owns equipment slots i*2 and i*2+1, so hero 2
        // uses equipment slots 4 and 5.
        for (int i = 0; i < 4; ++i)
        {
            List<int> passList = new List<int>();

            BagHeroes chara = null;

            // A party id beyond the team list or a slot beyond the party's hero count is treated
            // the same as a null hero: the slot is shown empty.
            if (currentPartyId < teamList.Count && i < teamList[currentPartyId].heroes.Count)
            {
                chara = teamList[currentPartyId].heroes[i];
            }

            // lv stays -1 only for an empty slot, and that sentinel decides whether the stat
            // labels are filled or cleared after the branches.
            int lv = -1;
            int hp = 0;
            int atk = 0;
            int def = 0;
            int rev = 0;
            int cost = 0;

            //空き状態
            if (chara == null)
            {
                this.heroSlotList[i].bg.gameObject.SetActive(false);
                this.eqSlotList[i * 2].gameObject.SetActive(false);
                this.eqSlotList[i * 2 + 1].gameObject.SetActive(false);
                heroEmptyList[i].SetActive(true);
                if (i == 0)
                {
                    // The skill name and description labels follow hero slot 0 only, so an empty
                    // first slot shows dashes.
                    this.SkillNameLabel.text = "-";
                    this.SkillDesLabel.text = "-";
                }

                for (int j = 0; j < 4; ++j)
                {
                    // An empty slot hides all four passive icons and adds four -1 entries, keeping
                    // passiveIdList four wide for that hero.
                    passiveIconList[i][j].transform.parent.gameObject.SetActive(false);
                    passList.Add(-1);
                }
            }
            //通常状態
            else
            {

                this.heroSlotList[i].bg.gameObject.SetActive(true);
                
                //ステータス
                lv = chara.level;
                // Shown stats are the base value plus the boost plus any equipped items. For
                // example, hp 100, boostHp 20 and a first item with hp 30 show 150.
                hp += chara.hp;
                hp += chara.boostHp;
                atk += chara.atk;
                atk += chara.boostAtk;
                def += chara.def;
                def += chara.boostDef;
                rev += chara.rcv;
                rev += chara.boostRcv;
                cost += chara.cost;

                this.eqSlotList[i * 2].gameObject.SetActive(true);
                this.eqSlotList[i * 2 + 1].gameObject.SetActive(true);

                // Both equipment slots start in the empty look. The code below replaces that with
                // an item's icon when the slot holds one.
                this.eqSlotList[i * 2].eqIcon.gameObject.SetActive(false);
                this.eqSlotList[i * 2 + 1].eqIcon.gameObject.SetActive(false);

                this.eqSlotList[i * 2].emptySprite.gameObject.SetActive(true);
                this.eqSlotList[i * 2 + 1].emptySprite.gameObject.SetActive(true);
                //キャラアイコン
                this.heroSlotList[i].charIcon.sprite = UIResource.GetHeroIconSprite((int)chara.cardNo);
                 

                //キャラランク背景(★の数)
                this.heroSlotList[i].bg.sprite = UIResource.GetRankBgSprite((int)chara.rarity);

                this.heroSlotList[i].elementIcon.sprite = UIResource.GetElementIconSprite(chara.element);
                //キャラレベル表示
                this.heroSlotList[i].label.text = "Lv " + chara.level;

                // One asterisk per rarity point, so rarity 3 shows "***".
                string stars = string.Empty;
                for (int j = 0; j < chara.rarity; j++)
                {
                    stars += "*";
                }
                this.heroSlotList[i].starLabel.text = stars;
                heroEmptyList[i].SetActive(false);

                // For slot 0, the first skill with type 1 fills the skill labels through
                // StringDefine.Translate. If no skill has that type, the labels show dashes.
                if (i == 0)
                {
                    bool found = false;
                    foreach (var item in chara.skills)
                    {
                        if ((int)item.type == 1)
                        {
                            found = true;
                            this.SkillNameLabel.text = StringDefine.Translate(item.name);
                            this.SkillDesLabel.text = StringDefine.Translate(item.description);
                            break;
                        }
                    }
                    if (!found)
                    {
                        this.SkillNameLabel.text = "-";
                        this.SkillDesLabel.text = "-";
                    }
                }

                //キャラパッシブスキル
                var temp = 0;
                if (chara.skills != null)
                {
                    foreach (var item in chara.skills)
                    {
                        if ((int)item.type == 3)
                        {
                            passiveIconList[i][temp].transform.parent.gameObject.SetActive(true);
                            passiveIconList[i][temp].sprite = UIResource.GetPassiveSkillIconSprite((int)item.skillID);
                            temp++;
                            passList.Add((int)item.skillID);
                        }
                    }
                }
                // Pads the hero's own passive rows up to two with hidden icons and -1 ids, so the
                // equipment rows always begin at index 2.
                if (temp < 2)
                {
                    for (int j = temp; j < 2; ++j)
                    {
                        passiveIconList[i][j].transform.parent.gameObject.SetActive(false);
                        passList.Add(-1);
                    }
                }

                //装備
                temp = 2;
                List<EquipmentsServerData> equipCards = chara.equips;
                if (equipCards != null){
                    int size = equipCards.Count;
                    // A null item at index 0 is handled the same as a missing one: the slot shows
                    // the empty look and a -1 background.
                    if (size > 0 && equipCards[0] != null)
                    {
                        hp += equipCards[0].hp;
                        atk += equipCards[0].atk;
                        def += equipCards[0].def;
                        rev += equipCards[0].rcv;

                        

                        this.eqSlotList[i * 2].gameObject.SetActive(true);
                        // Rank, icon and background come from the item; SetNativeSize sizes the
                        // icon image to its sprite.
                        this.eqSlotList[i * 2].setRankLabel(equipCards[0]);

                        this.eqSlotList[i * 2].eqIcon.gameObject.SetActive(true);
                        this.eqSlotList[i * 2].eqIcon.sprite = UIResource.GetEquipIconSprite((int)equipCards[0].equipNo);
                        this.eqSlotList[i * 2].eqIcon.SetNativeSize();

                        this.eqSlotList[i * 2].emptySprite.gameObject.SetActive(false);
                        this.eqSlotList[i * 2].bg.sprite = UIResource.GetEQRankBgSprite2((int)equipCards[0].rarity);
                        if (equipCards[0].skill != null)
                        {
                            passiveIconList[i][temp].transform.parent.gameObject.SetActive(true);
                            passiveIconList[i][temp].sprite = UIResource.GetPassiveSkillIconSprite((int)equipCards[0].skill.skillID);
                            temp++;
                            passList.Add((int)equipCards[0].skill.skillID);
                        }
                        else
                        {
                            passList.Add(-1);
                            passiveIconList[i][temp].transform.parent.gameObject.SetActive(false);
                            temp++;
                        }
                    }
                    else
                    {
                        this.eqSlotList[i * 2].eqIcon.gameObject.SetActive(false);
                        this.eqSlotList[i * 2].emptySprite.gameObject.SetActive(true);
                        this.eqSlotList[i * 2].rankLabel.gameObject.SetActive(false);
                        this.eqSlotList[i * 2].bg.sprite = UIResource.GetEQRankBgSprite2(-1);
                        passList.Add(-1);
                        passiveIconList[i][temp].transform.parent.gameObject.SetActive(false);
                        temp++;
                    }

                    // The second item is handled the same way, in equipment slot i*2+1 and passive
                    // row 3.
                    if (size > 1 && equipCards[1] != null)
                    {
                        hp += equipCards[1].hp;
                        atk += equipCards[1].atk;
                        def += equipCards[1].def;
                        rev += equipCards[1].rcv;
                        
                        this.eqSlotList[i * 2 + 1].gameObject.SetActive(true);
                        this.eqSlotList[i * 2 + 1].setRankLabel(equipCards[1]);

                        this.eqSlotList[i * 2 + 1].eqIcon.gameObject.SetActive(true);
                        this.eqSlotList[i * 2 + 1].eqIcon.sprite = UIResource.GetEquipIconSprite((int)equipCards[1].equipNo);
                        this.eqSlotList[i * 2 + 1].eqIcon.SetNativeSize();
                        this.eqSlotList[i * 2 + 1].emptySprite.gameObject.SetActive(false);
                        this.eqSlotList[i * 2 + 1].bg.sprite = UIResource.GetEQRankBgSprite2((int)equipCards[1].rarity);
                        if (equipCards[1].skill != null)
                        {
                            passiveIconList[i][temp].transform.parent.gameObject.SetActive(true);
                            passiveIconList[i][temp].sprite = UIResource.GetPassiveSkillIconSprite((int)equipCards[1].skill.skillID);
                            temp++;
                            passList.Add((int)equipCards[1].skill.skillID);
                        }
                        else
                        {
                            passList.Add(-1);
                            passiveIconList[i][temp].transform.parent.gameObject.SetActive(false);
                            temp++;
                        }
                    }
                    else
                    {
                        this.eqSlotList[i * 2 + 1].eqIcon.gameObject.SetActive(false);
                        this.eqSlotList[i * 2 + 1].emptySprite.gameObject.SetActive(true);
                        this.eqSlotList[i * 2 + 1].rankLabel.gameObject.SetActive(false);
                        this.eqSlotList[i * 2 + 1].bg.sprite = UIResource.GetEQRankBgSprite2(-1);
                        passList.Add(-1);
                        passiveIconList[i][temp].transform.parent.gameObject.SetActive(false);
                        temp++;
                    }
                }
                else
                {
                    // With no equipment list at all, both equipment slots are hidden and both
                    // equipment passive rows still get -1 entries.
                    this.eqSlotList[i * 2].gameObject.SetActive(false);
                    this.eqSlotList[i * 2 + 1].gameObject.SetActive(false);
                    passList.Add(-1);
                    passiveIconList[i][temp].transform.parent.gameObject.SetActive(false);
                    temp++;
                    passList.Add(-1);
                    passiveIconList[i][temp].transform.parent.gameObject.SetActive(false);
                    temp++;
                }
            }
            //ステータス更新
            if (lv != -1)
            {
                hpLabelList[i].text = hp.ToString();
                atkLabelList[i].text = atk.ToString();
                revLabelList[i].text = rev.ToString();
                defLabelList[i].text = def.ToString();
                costLabelList[i].text = cost.ToString();
            }
            else
            {
                hpLabelList[i].text = string.Empty;
                atkLabelList[i].text = string.Empty;
                revLabelList[i].text = string.Empty;
                defLabelList[i].text = string.Empty;
                costLabelList[i].text = string.Empty;
            }

            passiveIdList.Add(passList);
        }

        // The total cost comes from the team data, not from the per-hero cost values added up
        // above. It needs currentPartyId to index teamList at this point.
        this.costLabel.text = this.teamList[this.currentPartyId].totalCost + " / " + maxCost;
    }

    /// <summary>
    /// The tag is an equipment slot index, and tag / 2 gives the hero: tag 5 belongs to hero 2.
    /// </summary>
    public void OnClickEquip(int tag)
    {
        BagHeroes curChara = teamList[currentPartyId].heroes[tag / 2];
        List<int> equippedeqList = new List<int>();
        // Collects the equipBagIDs worn by every other non-null hero in this party and passes
        // them, with the chosen hero, to the equipment select page.
        foreach (var item in teamList[currentPartyId].heroes)
        {
            if (item != curChara && item != null && item.equips != null)
            {
                foreach (var item2 in item.equips)
                {
                    if (item2 != null)
                    {
                        equippedeqList.Add((int)item2.equipBagID);
                    }
                }
            }
        }

        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");

        this.uIController.uIEquipSelectEQ.setup(curChara, equippedeqList);
        this.uIController.PageShow(MainUIController.MainUIPage.EQUIPSELECTEQ, true);
        uIController.playTutorial();
    }

    public void OnClickPre()
    {
        // Wraps backward across the five parties, so party 0 goes to party 4. The choice is kept
        // in the game settings and saved under "lastTeamNo".
        int tempTeam = (currentPartyId - 1);
        if (tempTeam < 0)
        {
            tempTeam = 4;
        }
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_left");
        UpdateDetail(tempTeam);
        
        GlobalData.GetInstance().gameSetting.lastTeam = tempTeam;
        GlobalData.GetInstance().Save("lastTeamNo", tempTeam.ToString());
    }

    public void OnClickNext()
    {
        // Wraps forward, so party 4 goes to party 0, and saves the choice the same way as
        // OnClickPre.
        int tempTeam = (currentPartyId + 1);
        if (tempTeam > 4)
        {
            tempTeam = 0;
        }
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_right");
        UpdateDetail(tempTeam);
        
        GlobalData.GetInstance().gameSetting.lastTeam = tempTeam;
        GlobalData.GetInstance().Save("lastTeamNo", tempTeam.ToString());
    }

    public void OnClickPage()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        if (showing == 0)
        {
            showing = 1;
            page2.SetActive(true);
            page1.SetActive(false);
        }
        else if (showing == 1)
        {
            showing = 0;
            page1.SetActive(true);
            page2.SetActive(false);
        }
    }

    public void OnClickQuickButton(int tag)
    {
        // Choosing the party already shown does nothing: no sound, no redraw and no save.
        if (currentPartyId != tag)
        {
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
            UpdateDetail(tag);
            GlobalData.GetInstance().gameSetting.lastTeam = currentPartyId;
            GlobalData.GetInstance().Save("lastTeamNo", currentPartyId.ToString());
        }
    }

    public void OnClickHero(tk2dButton sender)
    {
        // Touches are ignored while the UI controller is fading.
        if (uIController.fading)
        {
            return;
        }

        tk2dButton.TouchEvent evt = sender.touchEvent;
        int tag = sender.buttonTag;

        switch (evt)
        {
            // A hold longer than 0.5 seconds that stays on the button opens the hero profile, but
            // only when the tag points at a non-null hero in the current party.
            case tk2dButton.TouchEvent.HOLD:
                {
                    if (!sender.touchOutside && sender.holdTime > 0.5f)
                    {
                        if (teamList[currentPartyId].heroes.Count > tag && teamList[currentPartyId].heroes[tag] != null)
                        {
                            sender.SetDisableOne();
                            uIController.ShowHeroProfile(teamList[currentPartyId].heroes[sender.buttonTag], false, true);
                        }
                    }
                }
                break;
            case tk2dButton.TouchEvent.UP:
                {
                    // A release before 0.5 seconds inside the button opens the formation page with
                    // the full team list and the current party.
                    if (!sender.touchOutside && sender.holdTime < 0.5f)
                    {
                        this.uIController.uIFormation.Setup(teamList, currentPartyId);
                        this.uIController.PageShow(MainUIController.MainUIPage.FORMATION, true);
                        uIController.playTutorial();
                        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Call back - server connection
    /// </summary>
    /// <param name="e"></param>
    private void SubmitFormationEventHandler(ServerEvent e)
    {
        // On success it plays the tutorial step and switches pages the same way as onClickBack
        // does when nothing changed. Otherwise the server error is shown and the page stays open.
        if (e.result == ServerEvent.ServerResultCode.SUCCESS)
        {
            uIController.playTutorial();
            if (this.uIController.clickedMenuButton == MainUIController.MainUIPage.NONE)
            {
                this.uIController.PageShow(MainUIController.MainUIPage.HERO, true);
            }
            else
            {
                this.uIController.PageShow(this.uIController.clickedMenuButton, true);
                this.uIController.clickedMenuButton = MainUIController.MainUIPage.NONE;
            }
        }
        else
        {
            this.uIController.showErrorPopup(e.error);
        }

    }

    private void OnDestroy()
    {
        EventManager.RemoveAllEventListeners(this.gameObject);
    }

    public void OnTouchPassiveSkill(tk2dButton sender)
    {
        // Passive button tags encode hero and row as hero*10 + row. Tag 23 decodes to hero 2, row
        // 3, which is the second equipment's skill.
        switch (sender.touchEvent)
        {
            case tk2dButton.TouchEvent.DOWN:
                touchedPassive = true;
                int index = sender.buttonTag;
                int x = index / 10;
                int y = index % 10;
                int skillId = passiveIdList[x][y];
                ShowPassiveDes(x, y, skillId, index);
                break;
            case tk2dButton.TouchEvent.HOLD:
                // While held, a ray is cast from the touch position through the UI camera, up to
                // 100 units, so sliding onto another passive button switches the popup without
                // lifting the finger.
                Vector3 pos = Common.GetTouchPosition();
                Ray ray = uIController.mCamera.ScreenPointToRay(pos);
                RaycastHit hit;
                Physics.Raycast(ray, out hit, 100);
                if (hit.transform)
                {
                    if (hit.transform.gameObject.GetComponent<tk2dButton>())
                    {
                        int index1 = hit.transform.gameObject.GetComponent<tk2dButton>().buttonTag;
                        int x1 = index1 / 10;
                        int y1 = index1 % 10;
                        // Tag -1 is checked before indexing passiveIdList. A hit on a button with
                        // tag -1 hides the popup.
                        int skillId1 = (index1 != -1) ? passiveIdList[x1][y1] : -1;
                        // Redraws only when the hit passive has a skill and differs from the one
                        // already shown, which avoids replaying the sound on every hold frame.
                        if (skillId1 != -1 && index1 != -1 && currentPassiveIndex != index1)
                        {
                            ShowPassiveDes(x1, y1, skillId1, index1);
                        }
                        else if (index1 == -1)
                        {                            
                            HidePassiveDes();                            
                        }
                    }
                }
                else if (currentPassiveIndex != -1)
                {
                    HidePassiveDes();
                }
                
                break;
            case tk2dButton.TouchEvent.UP:                
                HidePassiveDes();
                touchedPassive = false;
                break;
        }
    }

    private void ShowPassiveDes(int x,int y,int skillId, int index)
    {
        float xx = 0;
        float yy = 0;
        // x picks the popup's horizontal position from the hero column and y picks its vertical
        // position from the passive row. A value outside 0 to 3 leaves that coordinate at 0.
        switch (x)
        {
            case 0:
                xx = PASSIVE_X1;
                break;
            case 1:
                xx = PASSIVE_X2;
                break;
            case 2:
                xx = PASSIVE_X3;
                break;
            case 3:
                xx = PASSIVE_X4;
                break;
        }
        switch (y)
        {
            case 0:
                yy = PASSIVE_Y1;
                break;
            case 1:
                yy = PASSIVE_Y2;
                break;
            case 2:
                yy = PASSIVE_Y3;
                break;
            case 3:
                yy = PASSIVE_Y4;
                break;
        }
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_detail_hold_and_pop_button_press");
        passivePopup.transform.localPosition = new Vector3(xx, yy, 0f);
        // Rows 0 and 1 hold the hero's own passives and rows 2 and 3 hold equipment skills, so the
        // background is chosen by y < 2.
        passivePopupIconBg.sprite = UIResource.getPassiveBg(y< 2);
        passivePopupIcon.sprite = UIResource.GetPassiveSkillIconSprite(skillId);
        // Records the description's preferred height before the new text is set. When it is 32,
        // the popup height is first reset to 132.3.
        float origHeight = passivePopupDes.preferredHeight;
        if (origHeight == 32f)
        {
            passivePopup.GetComponent<RectTransform>().sizeDelta = new Vector2(passivePopup.GetComponent<RectTransform>().sizeDelta.x,132.3f);
        }
        SkillServerData skillData = ServerConnection.GetInstance().GetSkillById(skillId,1);
        passivePopupDes.text = skillData.description;
        // The new height is the popup height plus the change in text height, with a minimum of
        // 164.3. For example, an old text height of 32 resets the popup to 132.3, and a new text
        // height of 96 gives 96 - 32 + 132.3 = 196.3.
        origHeight = passivePopupDes.preferredHeight - origHeight + passivePopup.GetComponent<RectTransform>().sizeDelta.y;
        origHeight = (origHeight < 164.3f) ? 164.3f:origHeight;
        passivePopup.GetComponent<RectTransform>().sizeDelta = new Vector2(passivePopup.GetComponent<RectTransform>().sizeDelta.x, origHeight);
        passivePopupName.text = skillData.name;
        passivePopup.gameObject.SetActive(true);

        // Stored so that the hold handler can tell whether the passive under the finger is already
        // being shown.
        currentPassiveIndex = index;
    }

    private void HidePassiveDes()
    {
        passivePopup.gameObject.SetActive(false);
        currentPassiveIndex = -1;
    }
}
