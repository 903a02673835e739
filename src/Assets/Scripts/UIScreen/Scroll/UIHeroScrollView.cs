/*
 * Builds and drives a scrolling list of hero icons on top of UITeamScrollView. SetUp must run
 * first: it captures the new-hero ids, rebuilds bagHeros through GetBagHeroList (filter, order,
 * matching heroes first and greyed ones after), records favourites and lays out the icons. One of
 * the page-specific UpdateSlotStatus_ methods then fills slotStatus with one entry per hero.
 * UpdateAllIcon and UpdateIcon draw each icon from that status, filterIndex, the favourite and new
 * flags, and the current page. Taps go to the supplied callback and holds open the hero profile,
 * both resolving the hero through the button's buttonTag.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives the tapped HeroSlot and the hero at that slot's list position; OnClickIcon invokes it.
/// </summary>
public delegate void ScrollHeroCallback(HeroSlot slot, BagHeroes bagHero);

public class UIHeroScrollView : UITeamScrollView
{
    /// <summary>
    /// Heroes in display order: indices below filterIndex passed the active filter, the rest are
    /// greyed out. Each call to UpdateBagHeroesByOrder replaces it.
    /// </summary>
    private List<BagHeroes> bagHeros;

    private ScrollHeroCallback callback;

    /// <summary>
    /// Bag ids read in SetUp just before the server's new-hero count is cleared; UpdateIcon shows
    /// the new badge for these ids unless the hero is a favourite.
    /// </summary>
    private List<int> newHeroList;

    protected override void Awake()
    {
        base.Awake();
        // Sets the main UI camera as the view camera of the icon's button.
        icon.GetComponent<HeroSlot>().button.viewCamera = mainUIController.mCamera;
    }

    public void SetUp(ScrollHeroCallback callback, float marginTop = 120f, float marginBottom = 255f, float scrollBarH = 610f, float scrollBarY = -80.636f)
    {
		// Read before ClearNumberOfNewHeroes so this view can still badge the new heroes after the
		// count is reset.
		this.newHeroList = ServerConnection.GetInstance().GetNewHerosBagIdList();
		ServerConnection.GetInstance().ClearNumberOfNewHeroes();

		// Empties favBagId and resets favChange so the favourite list is rebuilt only from the
		// heroes loaded below.
		this.favBagId.RemoveRange(0, this.favBagId.Count);
		this.favChange = false;

        this.callback = callback;
		// Must run before the favourite loop and SetUpUI, which both read bagHeros and its Count.
		UpdateBagHeroesByOrder();

		foreach(BagHeroes hero in bagHeros) {
			if (hero.isFavourite)
				favBagId.Add(hero.bagID);
		}

		SetUpUI(bagHeros.Count, marginTop, marginBottom, scrollBarH, scrollBarY);
        // Each icon starts tagged with its own index. UpdateIcon later re-tags it with the slot it
        // shows, and UpdateAllIcon reads the tag back.
        for (int i = 0; i < IconList.Count; i++)
            IconList[i].GetComponent<HeroSlot>().button.buttonTag = i;

        // One status per hero, so the UpdateSlotStatus_ methods can index slotStatus by hero
        // position.
        SetUpSlotStatusList(bagHeros.Count);

        // Scrolling is switched off while the tutorial runs.
        scrollBar.enabled = !mainUIController.isTutorial;
        scrollRect.enabled = !mainUIController.isTutorial;
    }

    public void UpdateBagHeroesByOrder()
    {
        bagHeros = GetBagHeroList();
        
        // On the evolution select page only heroes with haveEvo are kept. filterIndex is remapped
        // to the number of kept heroes that sat before the old boundary. Example: [A evo, B, C
        // evo, D evo] with filterIndex 3 gives [A, C, D] and filterIndex 2, so D stays greyed.
        if(mainUIController.currentPage == MainUIController.MainUIPage.EVOLUTIONSELECT)
        {
            List<BagHeroes> heroEvos = new List<BagHeroes>();
            int evoFilterIndex = 0;
            for (int i = 0; i < bagHeros.Count; i++)
            {
                BagHeroes h = bagHeros[i];
                if (h.haveEvo)
                {
                    heroEvos.Add(h);
                    if (i < filterIndex)
                        evoFilterIndex++;
                }
            }
            bagHeros = heroEvos;
            this.filterIndex = evoFilterIndex;
        }
    }

    /// <summary>
    /// Resets every hero to NORMAL, then locks the main hero and any favourite, teamed or locked
    /// hero. Any other hero found at position j of selectedHero gets ONE + j; for example j = 2
    /// gives THREE. Null entries in selectedHero are skipped.
    /// </summary>
    public void UpdateSlotStatus_POWERUP(List<BagHeroes> selectedHero, BagHeroes mainHero)
    {
        int selectHeroNumber = selectedHero.Count;

        for (int i = 0; i < bagHeros.Count; i++)
        {
            slotStatus[i] = SlotStatus.NORMAL;

            // set lock if hero in fav or other team
            if (mainHero.bagID == bagHeros[i].bagID || bagHeros[i].isFavourite || bagHeros[i].hasTeam || bagHeros[i].isLock)
            {
                slotStatus[i] = SlotStatus.LOCK;
            }
            else
            {
                for (int j = 0; j < selectedHero.Count; j++)
                {
                    BagHeroes sh = selectedHero[j];
                    if (sh != null && sh.bagID == bagHeros[i].bagID)
                    {
                        slotStatus[i] = SlotStatus.ONE + j;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same scheme as the power-up case, without a main hero. Teamed, locked and favourite heroes
    /// are locked, and selected heroes are numbered by their position in selectedBagHeroes.
    /// </summary>
    public void UpdateSlotStatus_SELLHERO(List<BagHeroes> selectedBagHeroes)
    {
        int selectHeroNumber = selectedBagHeroes.Count;

        for (int i = 0; i < bagHeros.Count; i++)
        {
            slotStatus[i] = SlotStatus.NORMAL;

            // set lock if hero is in team, locked or fav
            if (bagHeros[i].hasTeam || bagHeros[i].isLock || bagHeros[i].isFavourite)
            {
                slotStatus[i] = SlotStatus.LOCK;
            }
            else
            {
                for (int j = 0; j < selectedBagHeroes.Count; j++)
                {
                    BagHeroes sh = selectedBagHeroes[j];
                    if (sh != null && sh.bagID == bagHeros[i].bagID)
                    {
                        slotStatus[i] = SlotStatus.ONE + j;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The first four team entries, checked in order, mark their heroes ONE to FOUR. Any other hero
    /// is locked when adding its cost would exceed maxCost. Example: totalCost 40 and maxCost 50
    /// lock a cost-12 hero (52) but leave a cost-10 hero (50) NORMAL, since the test is strictly
    /// greater.
    /// </summary>
    public void UpdateSlotStatus_FORMATION(int totalCost, int maxCost, List<BagHeroes> teamHero)
    {
        int selectHeroNumber = teamHero.Count;
        for (int i = 0; i < bagHeros.Count; i++)
        {
            if ((selectHeroNumber > 0) && (teamHero[0] != null) && (bagHeros[i].bagID == teamHero[0].bagID))
            {
                slotStatus[i] = SlotStatus.ONE;
            }
            else if ((selectHeroNumber > 1) && (teamHero[1] != null) && (bagHeros[i].bagID == teamHero[1].bagID))
            {
                slotStatus[i] = SlotStatus.TWO;
            }
            else if ((selectHeroNumber > 2) && (teamHero[2] != null) && (bagHeros[i].bagID == teamHero[2].bagID))
            {
                slotStatus[i] = SlotStatus.THREE;
            }
            else if ((selectHeroNumber > 3) && (teamHero[3] != null) && (bagHeros[i].bagID == teamHero[3].bagID))
            {
                slotStatus[i] = SlotStatus.FOUR;
            }
            else
            {
                if ((totalCost + bagHeros[i].cost) > maxCost)
                {
                    slotStatus[i] = SlotStatus.LOCK;
                }
                else
                {
                    slotStatus[i] = SlotStatus.NORMAL;
                }
            }
        }
    }

	/// <summary>
	/// Does nothing, so slotStatus keeps whatever an earlier call set.
	/// </summary>
	public void UpdateSlotStatus_SELECTHERO() {
	}

    /// <summary>
    /// A hero is NORMAL only at max level and when both evolution lists exist and have equal
    /// counts. Every other hero is locked.
    /// </summary>
    public void UpdateSlotStatus_EVOLUTIONSELECT()
    {
        for (int i = 0; i < bagHeros.Count; i++)
        {
            if (bagHeros[i].level == bagHeros[i].maxLevel)
            {
                // Queried only for max-level heroes, so lower-level heroes need no server
                // evolution data.
                EvolutionRequirementData curEvo = ServerConnection.GetInstance().GetEvo(bagHeros[i].bagID);
                if (curEvo.inBagHeroes != null && curEvo.requireHeroes != null && curEvo.inBagHeroes.Count == curEvo.requireHeroes.Count)
                {
                    slotStatus[i] = SlotStatus.NORMAL;
                }
                else
                {
                    slotStatus[i] = SlotStatus.LOCK;
                }
            }
            else
            {
                slotStatus[i] = SlotStatus.LOCK;
            }
        }
    }

    /// <summary>
    /// Heroes whose maxLevel is 1 cannot level up and are locked. All others are NORMAL.
    /// </summary>
    public void UpdateSlotStatus_HEROLEVELUPSELECT()
    {
        for (int i = 0; i < bagHeros.Count; i++)
        {
            if (bagHeros[i].maxLevel == 1)
            {
                slotStatus[i] = SlotStatus.LOCK;
            }
            else
            {
                slotStatus[i] = SlotStatus.NORMAL;
            }
        }
    }

    /// <summary>
    /// btnId picks the icon and slotId picks the hero. The icon is re-tagged first, so clicks and
    /// later UpdateAllIcon calls resolve to the hero now shown. Slots past the end of the list are
    /// hidden.
    /// </summary>
    public override void UpdateIcon(int btnId, int slotId)
    {
        HeroSlot slot = IconList[btnId].GetComponent<HeroSlot>();
        slot.button.buttonTag = slotId;

        if (slotId >= bagHeros.Count)
        {
            slot.gameObject.SetActive(false);
            return;
        }

        slot.gameObject.SetActive(true);
        // Clears earlier state, because icons are reused for different heroes.
        slot.Reset();

        // Numbered statuses draw their number, with the second argument cleared when the list is
        // full. LOCK always uses the selected look, and NORMAL uses it only when isFull is set.
        switch (slotStatus[slotId])
        {
            case SlotStatus.ONE:
                slot.SetNum(true, !isFull, 1);
                break;
            case SlotStatus.TWO:
                slot.SetNum(true, !isFull, 2);
                break;
            case SlotStatus.THREE:
                slot.SetNum(true, !isFull, 3);
                break;
            case SlotStatus.FOUR:
                slot.SetNum(true, !isFull, 4);
                break;
            case SlotStatus.FIVE:
                slot.SetNum(true, !isFull, 5);
                break;
            case SlotStatus.SIX:
                slot.SetNum(true, !isFull, 6);
                break;
            case SlotStatus.SEVEN:
                slot.SetNum(true, !isFull, 7);
                break;
            case SlotStatus.EIGHT:
                slot.SetNum(true, !isFull, 8);
                break;
            case SlotStatus.NINE:
                slot.SetNum(true, !isFull, 9);
                break;
            case SlotStatus.TEN:
                slot.SetNum(true, !isFull, 10);
                break;
            case SlotStatus.LOCK:
                slot.SetSelect();
                break;
            case SlotStatus.NORMAL:
                if (isFull)
                    slot.SetSelect();
                else
                    slot.SetUnselect();
                break;
        }

        // Greyed-out heroes at or past filterIndex get the selected look whatever their status.
        if (slotId >= filterIndex)
            slot.SetSelect();

        // The favourite and new badges share one image. Favourite wins over new, and a hero with
        // neither hides it.
        if (bagHeros[slotId].isFavourite) {
            slot.FavIcon.gameObject.SetActive(true);
            slot.FavIcon.sprite = UIResource.GetInstance().favSprite;
            slot.FavIcon.SetNativeSize();
        }
		else if (newHeroList.Contains(bagHeros[slotId].bagID)) {
			slot.FavIcon.gameObject.SetActive(true);
			slot.FavIcon.sprite = UIResource.GetInstance().newSprite;
			slot.FavIcon.SetNativeSize();
		}
		else {
			slot.FavIcon.gameObject.SetActive(false);
		}

        // Outside the gallery every hero shows full art plus a label. In the gallery only owned
        // cards do.
        if (mainUIController.currentPage != MainUIController.MainUIPage.HEROGALLERY)
        {
            Color col = new Color(1.0f, 1.0f, 1.0f);
		
            slot.bg.sprite = UIResource.GetRankBgSprite(bagHeros[slotId].rarity);
            slot.elementIcon.sprite = UIResource.GetElementIconSprite(bagHeros[slotId].element);
            slot.elementIcon.gameObject.SetActive(true);
            slot.charIcon.sprite = UIResource.GetHeroIconSprite(bagHeros[slotId].cardNo);
            slot.charIcon.SetNativeSize();
            // Hero art is resized to native size and then scaled to 0.425 to fit the slot.
            slot.charIcon.transform.localScale = new Vector3(0.425f, 0.425f, 1f);
            slot.label.gameObject.SetActive(true);

            string text = string.Empty;
            col = new Color(1.0f, 1.0f, 1.0f);
            // The label follows the heroOrder setting, and the HP, ATK, DEF and RCV values are
            // tinted. Any other order shows the level, or "max" at max level. int.Parse throws if
            // the setting is not numeric.
            switch ((UIDefine.ListOrder)int.Parse(GlobalData.GetInstance().gameSetting.heroOrder))
            {
                case UIDefine.ListOrder.RARE:
                    text = bagHeros[slotId].rarity + string.Empty;
                    break;
                case UIDefine.ListOrder.COST:
                    text = bagHeros[slotId].cost + string.Empty;
                    break;
                case UIDefine.ListOrder.HP:
                    text = bagHeros[slotId].hp + string.Empty;
                    col = new Color(0.47f, 0.8f, 0.79f);
                    break;
                case UIDefine.ListOrder.ATK:
                    text = bagHeros[slotId].atk + string.Empty;
                    col = new Color(0.94f, 0.47f, 0.44f);
                    break;
                case UIDefine.ListOrder.DEF:
                    text = bagHeros[slotId].def + string.Empty;
                    col = new Color(0.74f, 0.50f, 0.99f);
                    break;
                case UIDefine.ListOrder.RCV:
                    text = bagHeros[slotId].rcv + string.Empty;
                    col = new Color(0.7f, 0.96f, 0.41f);
                    break;
                case UIDefine.ListOrder.SIZE:
                    text = bagHeros[slotId].size + string.Empty;
                    break;
                case UIDefine.ListOrder.FEED_EXP:
                    text = bagHeros[slotId].feedExp + string.Empty;
                    break;
                case UIDefine.ListOrder.SELL_COIN:
                    text = bagHeros[slotId].sellPrice + string.Empty;
                    break;
                default:
                    if (bagHeros[slotId].level == bagHeros[slotId].maxLevel)
                    {
                        text = "max";
                    }
                    else
                    {
                        text = "Lv " + bagHeros[slotId].level;
                    }
                    break;
            }
            slot.label.color = col;
            slot.label.text = text;
            slot.button.enabled = true;
        }
        else
        {
            // In the gallery an owned card shows its rarity background, element and art. An
            // unowned card shows a grey rank-1 background and a question mark, and its button is
            // disabled. Neither shows a label.
            if (bagHeros[slotId].hadCard)
            {
                Color col = new Color(1.0f, 1.0f, 1.0f);
                slot.bg.sprite = UIResource.GetRankBgSprite(bagHeros[slotId].rarity);
                slot.bg.color = col;

                slot.elementIcon.gameObject.SetActive(true);
                slot.elementIcon.sprite = UIResource.GetElementIconSprite(bagHeros[slotId].element);
                slot.charIcon.sprite = UIResource.GetHeroIconSprite(bagHeros[slotId].cardNo);
                slot.charIcon.SetNativeSize();
                slot.charIcon.transform.localScale = new Vector3(0.425f, 0.425f, 1f);
                slot.button.enabled = true;
            }
            else
            {
                Color col = new Color(0.50f, 0.50f, 0.50f);
                
                slot.bg.sprite = UIResource.GetRankBgSprite(1);
                slot.bg.color = col;

                slot.elementIcon.gameObject.SetActive(false);
                slot.charIcon.sprite = UIResource.GetInstance().questionMarkSprite;
                slot.charIcon.SetNativeSize();
                slot.charIcon.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                slot.button.enabled = false;
            }
            slot.label.gameObject.SetActive(false);
            
        }
    }

    /// <summary>
    /// Stores isFull for UpdateIcon, then redraws each icon at the slot in its tag, hiding icons
    /// whose tag is past the end of the list.
    /// </summary>
    public void UpdateAllIcon(bool isFull = false)
    {
        // update all icon status
        this.isFull = isFull;

        for (int i = 0; i < IconList.Count; i++)
        {
            int slotId = IconList[i].GetComponent<HeroSlot>().button.buttonTag;
            if (slotId >= bagHeros.Count)
            {
                IconList[i].gameObject.SetActive(false);
            }
            else
            {
                UpdateIcon(i, slotId);
            }
        }
    }

    protected override void OnHoldIcon(tk2dButton sender)
    {
        sender.SetDisableOne();
        // pop up profile
		mainUIController.ShowHeroProfile(bagHeros[sender.buttonTag], false, true, false, false);
    }

    protected override void OnClickIcon(tk2dButton sender)
    {
        // The HeroSlot sits on the button's parent object.
        HeroSlot heroSlot = sender.transform.parent.GetComponent<HeroSlot>();
        callback(heroSlot, bagHeros[sender.buttonTag]);
    }

    //get all heroes 
    //filter -> order -> return matching heroes first, then the greyed out ones
    private List<BagHeroes> GetBagHeroList()
    {
        List<BagHeroes> heroes = null;
        // The gallery lists every card unfiltered, so filterIndex covers the whole list and
        // nothing is greyed.
        if (mainUIController.currentPage == MainUIController.MainUIPage.HEROGALLERY)
        {
            heroes = ServerConnection.GetInstance().getAllCard();
            this.filterIndex = heroes.Count;
        }
        else
        {
            List<UIDefine.ListFilter> filters = new List<UIDefine.ListFilter>();
            UIDefine.ListOrder order = UIDefine.ListOrder.NO;

            string heroFilter = GlobalData.GetInstance().gameSetting.heroFilter;

            // heroFilter is a string of flags read from the right. Character i maps to filter
            // index Length - 1 - i. Example: "0101" turns on filters 2 and 0.
            for (int i = 0; i < heroFilter.Length; i++)
            {
                if (heroFilter.Substring(i, 1).CompareTo("1") == 0)
                {
                    int index = heroFilter.Length - 1 - i;
                    filters.Add((UIDefine.ListFilter)index);
                }
            }

            string heroOrder = GlobalData.GetInstance().gameSetting.heroOrder;

            order = (UIDefine.ListOrder)int.Parse(heroOrder);

            // The list arrives already sorted by the chosen order. Filtering below keeps that
            // order within both the matching part and the greyed part.
            List<BagHeroes> curBagHeroList = ServerConnection.GetInstance().GetHeroesList(order, 0);

            // With no filter set, every hero counts as matching.
            if (filters.Count == 0)
            {
                this.filterIndex = curBagHeroList.Count;
                return curBagHeroList;
            }
            else
            {
                heroes = new List<BagHeroes>();
                List<BagHeroes> greyHeroes = new List<BagHeroes>();

                bool filterWater = filters.Contains(UIDefine.ListFilter.ELEMENTS_WATER);
                bool filterFire = filters.Contains(UIDefine.ListFilter.ELEMENTS_FIRE);
                bool filterWood = filters.Contains(UIDefine.ListFilter.ELEMENTS_WOOD);
                bool filterLight = filters.Contains(UIDefine.ListFilter.ELEMENTS_LIGHT);
                bool filterDark = filters.Contains(UIDefine.ListFilter.ELEMENTS_DARK);

                bool filterMelee = filters.Contains(UIDefine.ListFilter.AOE_MELEE);
                bool filterRange = filters.Contains(UIDefine.ListFilter.AOE_RANGE);
                bool filterMage = filters.Contains(UIDefine.ListFilter.AOE_MAGE);

                bool filterMythical = filters.Contains(UIDefine.ListFilter.RACE_MYTHICAL);
                bool filterLegend = filters.Contains(UIDefine.ListFilter.RACE_LEGEND);
                bool filterHero = filters.Contains(UIDefine.ListFilter.RACE_HERO);
                bool filterChaos = filters.Contains(UIDefine.ListFilter.RACE_CHAOS);
                bool filterGroup = filters.Contains(UIDefine.ListFilter.RACE_GROUP);
                bool filterWild = filters.Contains(UIDefine.ListFilter.RACE_WILD);

                foreach (BagHeroes bh in curBagHeroList)
                {
                    // Heroes are checked in three groups: element, attack type and race. A group
                    // passes when all or none of its options are set, or when the hero matches one
                    // set option. A hero must pass all three groups. Example: with water and fire
                    // set, a wood hero is greyed.
                    if ((filterWater && filterFire && filterWood && filterLight && filterDark)
                    || (!filterWater && !filterFire && !filterWood && !filterLight && !filterDark)
                    || (filterWater && bh.element == Nature.Element.WATER)
                    || (filterFire && bh.element == Nature.Element.FIRE)
                    || (filterWood && bh.element == Nature.Element.WOOD)
                    || (filterLight && bh.element == Nature.Element.LIGHT)
                    || (filterDark && bh.element == Nature.Element.DARK))
                    {
                        if ((filterMelee && filterRange && filterMage) || (!filterMelee && !filterRange && !filterMage) || (filterMelee && bh.aoeType == Coins.AttackType.MELEE) || (filterRange && bh.aoeType == Coins.AttackType.RANGE) || (filterMage && bh.aoeType == Coins.AttackType.MAGE))
                        {
                            if ((filterMythical && filterLegend && filterHero && filterChaos && filterGroup && filterWild) || (!filterMythical && !filterLegend && !filterHero && !filterChaos && !filterGroup && !filterWild) || (filterMythical && bh.race == Coins.Race.MYTHICAL) || (filterLegend && bh.race == Coins.Race.LEGEND) || (filterHero && bh.race == Coins.Race.HERO) || (filterChaos && bh.race == Coins.Race.CHAOS) || (filterGroup && bh.race == Coins.Race.GROUP) || (filterWild && bh.race == Coins.Race.WILD))
                            {
                                heroes.Add(bh);
                                continue;
                            }
                        }
                    }
                    greyHeroes.Add(bh);
                }
                // Records the boundary before the greyed heroes are appended, so indices from here
                // on are greyed.
                this.filterIndex = heroes.Count;
                heroes.AddRange(greyHeroes);
            }
        }

        return heroes;
    }
}
