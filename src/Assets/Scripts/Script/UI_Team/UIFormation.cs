/*
 * A formation editor for one party of up to four heroes. Setup must run before Show. It stores the
 * caller's team list and takes a backup of the party's bag IDs, equipment lists and total cost.
 * Picking a hero from the scroll list fills the first empty slot if the cost fits. Tapping a
 * filled slot, or the selected hero's list icon, removes that hero and subtracts its cost. Set
 * drops the empty entries and returns to the team formation page. Back restores the backup unless
 * a menu page is waiting. teamList is the caller's list, so every change lands in it directly.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIFormation : MainUI
{
    /// <summary>
    /// Indexed by slot, so it needs at least MAX_HERO entries.
    /// </summary>
    public List<HeroSlot> heroSlotList;
    public Text costLabel;
    public Button setButton;

    private const int MAX_HERO = 4;
    private int currentPartyId;
    private List<Team> teamList;
    private UIHeroScrollView uIHeroScrollView;
    private int maxCost;

    /// <summary>
    /// Parallel to the party's heroes list as it was at Setup time. -1 marks an empty slot.
    /// </summary>
    private List<int> teamBagIdBackUp;
    /// <summary>
    /// Parallel to teamBagIdBackUp. An empty slot holds null.
    /// </summary>
    private List<List<EquipmentsServerData>> eqBackUp;

    private int costBackUp;
    /// <summary>
    /// The number of filled slots. checkCanSet uses it to enable the set button.
    /// </summary>
    private int totalHeroCount;

    protected override void Awake()
    {
        base.Awake();
        titleString = StringDefine.TITLE_FORMATION;
        foreach (HeroSlot heroSlot in heroSlotList)
        {
            heroSlot.button.viewCamera = uIController.mCamera;
        }
        
        // Starts empty so Setup can clear the backups. Until Setup replaces teamList, indexing it
        // in Show would throw.
        teamList = new List<Team>();
        teamBagIdBackUp = new List<int>();
        eqBackUp = new List<List<EquipmentsServerData>>();
        uIHeroScrollView = uIController.uIHeroScrollView;
    }

    public override void Show()
    {
        uIController.showTitle(titleString, OnClickOrder, ServerConnection.GetInstance().NumberOfHeroes() + "/" + GlobalData.GetInstance().playerProfile.heroSlot);
        // Hides every slot and zeroes the count before Show counts the heroes again.
        reset();

        int teamCount = teamList[currentPartyId].heroes.Count;

        for (int i = 0; i < MAX_HERO; i++)
        {
            // The heroes list can be shorter than four or have null gaps. For [A, null, C], slots
            // 0 and 2 are shown, slots 1 and 3 are hidden, and totalHeroCount becomes 2.
            if (i < teamCount &&
                teamList[currentPartyId].heroes[i] != null)
            {
                totalHeroCount++;
                heroSlotList[i].gameObject.SetActive(true);
                heroSlotList[i].charIcon.sprite = UIResource.GetHeroIconSprite(teamList[currentPartyId].heroes[i].cardNo);
                heroSlotList[i].elementIcon.sprite = UIResource.GetElementIconSprite(teamList[currentPartyId].heroes[i].element);
                heroSlotList[i].bg.sprite = UIResource.GetRankBgSprite(teamList[currentPartyId].heroes[i].rarity);
            }
            else
            {
                heroSlotList[i].gameObject.SetActive(false);
            }
        }

        uIHeroScrollView.SetUp(OnClickListIcon, 312, 465, 610, -80.636f);
        UpdateScroll();
        uIHeroScrollView.gameObject.SetActive(true);
        uIHeroScrollView.Show();

        uIController.playTutorial();
    }

    public override void Hide()
    {
        uIHeroScrollView.Hide();
        uIHeroScrollView.gameObject.SetActive(false);
        base.Hide();
    }

    public override void onClickBack()
    {
        // If a menu page is waiting, the submit handler is registered and the team formation back
        // action runs. SubmitFormationEventHandler then opens that page, and the backup is not
        // restored.
        if (uIController.clickedMenuButton != MainUIController.MainUIPage.NONE)
        {
            EventManager.GetInstance().addEventListener(ServerEvent.FORMATION.ToString(), this.gameObject, "SubmitFormationEventHandler");
            uIController.uITeamFormation.onClickBack();
            return;
        }

        // Restores each slot from the backup. Heroes are fetched again by bag ID and get their
        // saved equipment back, because removing a hero clears its equips. Slots beyond the
        // backup, such as ones appended while picking, become null.
        for (int i = 0; i < teamList[currentPartyId].heroes.Count; i++)
        {
            if (i < teamBagIdBackUp.Count && teamBagIdBackUp[i] != -1)
            {
                teamList[currentPartyId].heroes[i] = ServerConnection.GetInstance().GetHeroById(teamBagIdBackUp[i]);
                teamList[currentPartyId].heroes[i].equips = eqBackUp[i];
            }
            else
            {
                teamList[currentPartyId].heroes[i] = null;
            }
        }

        teamList[currentPartyId].totalCost = costBackUp;
        uIController.uITeamFormation.setup(teamList, currentPartyId);
        uIController.PageShow(MainUIController.MainUIPage.TEAMFORMATION);
    }

    public void Setup(List<Team> teamList, int currentPartyId)
    {
        // Clears the backups from any earlier party before rebuilding them.
        teamBagIdBackUp.RemoveRange(0, teamBagIdBackUp.Count);
        eqBackUp.RemoveRange(0, eqBackUp.Count);

        this.currentPartyId = currentPartyId;
        this.teamList = teamList;

        // Each entry, null or not, adds one item to both backup lists, so they stay aligned with
        // the heroes list.
        foreach (BagHeroes hero in teamList[currentPartyId].heroes)
        {
            if (hero == null)
            {
                teamBagIdBackUp.Add(-1);
                eqBackUp.Add(null);
            }
            else
            {
                teamBagIdBackUp.Add(hero.bagID);
                eqBackUp.Add(hero.equips);                
            }
        }

        costBackUp = teamList[currentPartyId].totalCost;
        // The profile cost is cast to int, so any fraction is dropped.
        maxCost = (int)GlobalData.GetInstance().playerProfile.cost;
        costLabel.text = teamList[currentPartyId].totalCost + "/" + maxCost;
    }

    private void reset()
    {
        foreach (HeroSlot slotIcon in heroSlotList)
        {
            slotIcon.gameObject.SetActive(false);
        }
        totalHeroCount = 0;
    }

    public void OnClickSet()
    {
        // Does nothing when no hero is selected.
        if (totalHeroCount > 0)
        {
            // Walks backward so that RemoveAt does not shift entries not yet checked. [A, null, C,
            // null] becomes [A, C].
            for (int i = teamList[currentPartyId].heroes.Count - 1; i >= 0; i--)
            {
                if (teamList[currentPartyId].heroes[i] == null)
                {
                    teamList[currentPartyId].heroes.RemoveAt(i);
                }
            }
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
            uIController.uITeamFormation.setup(teamList, currentPartyId);
            uIController.PageShow(MainUIController.MainUIPage.TEAMFORMATION);
            uIController.playTutorial();
        }
    }
 
    public void OnClickHero(tk2dButton sender)
    {
        if (uIController.fading)
        {
            return;
        }

        // The button tag is used as the slot index into heroes and heroSlotList.
        int id = sender.buttonTag;

        switch (sender.touchEvent)
        {
            case tk2dButton.TouchEvent.HOLD:
                // A hold of over 0.5 seconds inside a filled slot opens that hero's profile.
                if (!sender.touchOutside && 
                    sender.holdTime > 0.5f && 
                    id < teamList[currentPartyId].heroes.Count && 
                    teamList[currentPartyId].heroes[id] != null)
                {
                    sender.SetDisableOne();
                    uIController.ShowHeroProfile(teamList[currentPartyId].heroes[sender.buttonTag], false, true);
                }
                break;
            case tk2dButton.TouchEvent.UP:
                // A tap under 0.5 seconds on a filled slot removes the hero. The cost is
                // subtracted, the equips are cleared, the slot is hidden and the count drops. The
                // list entry stays as null.
                if (!sender.touchOutside &&
                    sender.holdTime < 0.5f && 
                    id < teamList[currentPartyId].heroes.Count && 
                    teamList[currentPartyId].heroes[id] != null)
                {
                    // 扣掉費用
                    teamList[currentPartyId].totalCost -= teamList[currentPartyId].heroes[id].cost;
                    teamList[currentPartyId].heroes[id].equips = null;
                    costLabel.text = teamList[currentPartyId].totalCost + "/" + maxCost;

                    teamList[currentPartyId].heroes[id] = null;
                    heroSlotList[id].gameObject.SetActive(false);
                    totalHeroCount--;
                    UpdateScroll();

                    AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_deselect");
                }
                break;
        }
    }

    public void OnClickListIcon(HeroSlot heroSlot, BagHeroes bagHero)
    {
        int teamIdx = -1;
        // The loop does not stop at a match, so if the same bag ID appears twice, the last slot
        // wins.
        for (int i = 0; i < teamList[currentPartyId].heroes.Count; i++)
        {
            BagHeroes hero = teamList[currentPartyId].heroes[i];
            if (hero != null && hero.bagID == bagHero.bagID)
            {
                teamIdx = i;
            }
        }

        if (teamIdx != -1)
        {   // 取消該圖示
            // A hero already in the party is taken out, as in the slot tap.
            bagHero.equips = null;

            // 扣掉費用
            teamList[currentPartyId].totalCost -= bagHero.cost;
            costLabel.text = teamList[currentPartyId].totalCost + "/" + maxCost;

            teamList[currentPartyId].heroes[teamIdx] = null;
            heroSlotList[teamIdx].gameObject.SetActive(false);
            totalHeroCount--;
            UpdateScroll();

            AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_deselect");
        }
        else
        {
            int emptyIdx = -1;
            // Finds the first null slot. If the list is shorter than four, a null is appended
            // instead: for [A, B], index 2 is added and used. With four heroes, emptyIdx stays -1
            // and nothing happens.
            for (int i = 0; i < MAX_HERO; i++)
            {
                if (i >= teamList[currentPartyId].heroes.Count)
                {
                    teamList[currentPartyId].heroes.Add(null);
                    emptyIdx = i;
                    break;
                }
                else if (teamList[currentPartyId].heroes[i] == null)
                {
                    emptyIdx = i;
                    break;
                }
            }

            if (emptyIdx != -1)
            {
                // The cost is summed again from the heroes rather than read from totalCost. With
                // maxCost 30, a current cost of 22 and a new hero of 9, the total is 31, so the
                // hero is rejected. A null appended above stays in the list either way.
                int currentCost = 0;
                foreach (BagHeroes hero in teamList[currentPartyId].heroes)
                {
                    if (hero != null)
                    {
                        currentCost += hero.cost;
                    }
                }

                if (currentCost + bagHero.cost <= maxCost)
                {
                    teamList[currentPartyId].heroes[emptyIdx] = bagHero;
                    teamList[currentPartyId].totalCost += bagHero.cost;
                    costLabel.text = teamList[currentPartyId].totalCost + "/" + maxCost;

                    UpdateSelectedIcon(emptyIdx, bagHero);
                    totalHeroCount++;
                    UpdateScroll();

                    uIController.playTutorial();

                    AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_select");

                    // Gives the hero the equipment that was backed up for this slot index, when
                    // one exists.
                    if (emptyIdx < eqBackUp.Count)
                    {
                        bagHero.equips = eqBackUp[emptyIdx];
                    }
                }
            }
        }
    }

    private void UpdateSelectedIcon(int slot, BagHeroes bagHero)
    {
        heroSlotList[slot].gameObject.SetActive(true);
        heroSlotList[slot].elementIcon.sprite = UIResource.GetElementIconSprite(bagHero.element);
        heroSlotList[slot].charIcon.sprite = UIResource.GetHeroIconSprite(bagHero.cardNo);
        heroSlotList[slot].bg.sprite = UIResource.GetRankBgSprite(bagHero.rarity);
    }

    /// <summary>
    /// Refreshes the sort label, the set button, slot availability and icons. The icons get true
    /// once all four slots are filled. A true argument re-sorts the bag heroes first.
    /// </summary>
    private void UpdateScroll(bool updateList = false)
    {
        updateOrderLabel((UIDefine.ListOrder)(int.Parse(GlobalData.GetInstance().gameSetting.heroOrder)));
        checkCanSet();

        // Counts filled slots and their cost from the heroes list.
        int curSlot = 0;
        int curCost = 0;
        foreach (BagHeroes hero in teamList[currentPartyId].heroes)
        {
            if (hero != null)
            {
                curSlot++;
                curCost += hero.cost;
            }
        }

        if (updateList)
        {
            uIHeroScrollView.UpdateBagHeroesByOrder();
        }

        uIHeroScrollView.UpdateSlotStatus_FORMATION(curCost, maxCost, teamList[currentPartyId].heroes);
        uIHeroScrollView.UpdateAllIcon(MAX_HERO == curSlot);
    }

    #region Sorting
    public void OnClickOrder()
    {
        uIController.showSortingPopup(UISortingPopup.SortingType.HERO, UpdateScroll);
    }

    public void updateOrderLabel(UIDefine.ListOrder listOrder)
    {
        uIController.uITitle.setSortingButtonText(listOrder);
    }
    #endregion


    /// <summary>
    /// Every entry is set to null but the list keeps its length. All slots are hidden and the cost
    /// goes back to zero.
    /// </summary>
    public void OnClickReset()
    {
        totalHeroCount = 0;
        teamList[currentPartyId].totalCost = 0;
        costLabel.text = teamList[currentPartyId].totalCost + "/" + maxCost;

        for (int i = 0; i < teamList[currentPartyId].heroes.Count; i++)
        {
            teamList[currentPartyId].heroes[i] = null;
        }

        for (int i = 0; i < heroSlotList.Count; i++)
        {
            heroSlotList[i].gameObject.SetActive(false);
        }

        UpdateScroll();

        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
    }

    public bool checkCanSet(bool showErrorPopup = false)
    {
        // The set button is enabled only when at least one hero is selected. Its label is white
        // when enabled and grey at 0.7 when disabled.
        bool canSet = totalHeroCount != 0;
        Common.SetButtonEnable(setButton, canSet);
        if (canSet)
        {
            setButton.transform.GetChild(0).GetComponent<tk2dTextMesh>().color = new Color(1f, 1f, 1f);
        }
        else
        {
            setButton.transform.GetChild(0).GetComponent<tk2dTextMesh>().color = new Color(0.7f, 0.7f, 0.7f);
        }

        // The alert appears only when the caller asks for it and nothing can be set. In every
        // other case, including each call from UpdateScroll, SubmitFormationEventHandler is
        // registered for the FORMATION event.
        if (showErrorPopup && !canSet)
        {
            uIController.showAlertPopup("隊伍最少需要一名隊員。", "確定");
        }
        else
        {
            EventManager.GetInstance().addEventListener(ServerEvent.FORMATION.ToString(), this.gameObject, "SubmitFormationEventHandler");
        }
        return canSet;
    }

    private void SubmitFormationEventHandler(ServerEvent e)
    {
        if (e.result == ServerEvent.ServerResultCode.SUCCESS)
        {
            // With no menu page waiting, success opens the hero page. Otherwise it opens the
            // waiting page and clears it, so a later submit does not jump there again.
            if (uIController.clickedMenuButton == MainUIController.MainUIPage.NONE)
            {
                uIController.PageShow(MainUIController.MainUIPage.HERO);
            }
            else
            {
                uIController.PageShow(uIController.clickedMenuButton);
                uIController.clickedMenuButton = MainUIController.MainUIPage.NONE;
            }
        }
        else
        {
            uIController.showErrorPopup(e.error);
        }
    }

    private void OnDestroy()
    {
        // Removes every listener registered for this object, including the ones registered by
        // method name.
        EventManager.RemoveAllEventListeners(this.gameObject);
    }
}
