/*
 * Sorts hero, equipment, friend and shop-item lists for the game's list screens, and stores each
 * screen's chosen ordering and filter in PlayerPrefs. A list order is looked up in the sorting
 * settings of MainUIConfig, which return a sequence of comparison criteria. Each criterion maps
 * through a static dictionary to a two-argument delegate. The delegate results are summed with
 * power-of-two weights so that earlier criteria outweigh later ones. Outer layers (filter match,
 * shop status, friend fields, material readiness) add larger multiples of 1024 on top,
 * Game.setting.isReverseSorting flips only the leading criterion, and every sorting method builds
 * a new list to return.
 */
using UnityEngine;
using System.Collections.Generic;

public class SortAndFilter
{
	/// <summary>
	/// Names each list screen. The member name becomes part of the PlayerPrefs keys used by the
	/// save and load methods, so renaming a member leaves its stored ordering and filter behind
	/// under the old key.
	/// </summary>
	public enum Type {


        NO,
        HERO,
        EQUIP,
        FRIEND,
        PARTNER,
        HERO_SHOP,
        GALLERY,
		HERO_SKILLUP,
		HERO_UPGRADE,
        HERO_BREAK,
        HERO_SELL,
        EQUIP_SELL,
    }


    /// <summary>
    /// FriendComparisionの parameter
    /// </summary>
    public class FriendComparision
    {
        /// <summary>
        /// FriendComparisionの parameter delegate
        /// </summary>
        public delegate int ComparisonDelegate(UIFriendData friendX, UIFriendData friendY);
        /// <summary>
        /// Friendの該当フィルタの enum
        /// </summary>
        public enum Type {
            /// <summary>
            /// The friend dictionary lambdas take their parameters as (y, x) and compare the second
            /// against the first. As a result, ByRank puts higher ranks first, ByIsFriend puts
            /// friends before non-friends, and ByActive puts the later lastLoginDate first.
            /// </summary>
            ByRank,
            ByIsFriend,
            ByActive,
        }

        /// <summary>
        /// FriendComparisionの parameter 配列
        /// </summary>
        public static Dictionary<Type, ComparisonDelegate> delegateDict = new Dictionary<Type, ComparisonDelegate>() {
            { Type.ByIsFriend, (y, x) => x.isFriend.CompareTo(y.isFriend) },
            { Type.ByRank, (y, x) => x.rank.CompareTo(y.rank) },
            { Type.ByActive, (y, x) => x.lastLoginDate.CompareTo(y.lastLoginDate)},
            
        };
    }

    /// <summary>
    /// Heroの該当フィルタの parameter
    /// </summary>
    public class HeroesComparison
    {
        /// <summary>
        /// Heroの該当フィルタの parameter delegate
        /// </summary>
        public delegate int ComparisonDelegate (UIHeroData heroX, UIHeroData heroY);
        /// <summary>
        /// Heroの該当フィルタの enum
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// Every member needs an entry in delegateDict, because CompareHeroes indexes the
            /// dictionary directly; a member without a delegate throws KeyNotFoundException once a
            /// list order uses it. ByCardNo compares (x, y) in natural order, so lower card numbers
            /// come first.
            /// </summary>
            ByCardNo,
            ByElement,
            /// <summary>
            /// From ByRarity to ByRCV the lambdas name their parameters (y, x), which reverses the
            /// comparison, so higher rarity, level, cost and modified stats sort first.
            /// </summary>
            ByRarity,
            ByLevel,
            ByCost,
            ByHP,
            ByATK,
            ByDEF,
            ByRCV,

            /// <summary>
            /// BySize uses natural order, smallest first; ByGetDate is reversed, so the latest
            /// getDate comes first.
            /// </summary>
            BySize,
            ByGetDate,

            /// <summary>
            /// ByRace and ByAttackType (aoeType) sort in ascending order of their values.
            /// </summary>
            ByRace,
            ByAttackType,
            /// <summary>
            /// Reversed, so larger feeding experience and a higher sell price come first.
            /// </summary>
            ByFeedingExp,
            BySellingCoins,
            /// <summary>
            /// Written as y against x, so favourites (true) sort before non-favourites. ByIsInTeam
            /// and ByHasEvo get the same true-first result through the (y, x) parameter order.
            /// </summary>
            ByIsFavourite,
            ByIsInTeam,
            ByHasEvo,
            /// <summary>
            /// Hero bag IDs sort highest first, the opposite of EquipmentComparison.ByBagID.
            /// </summary>
            ByBagID,
            /// <summary>
            /// A higher superSkillLevel comes first.
            /// </summary>
            BySkillLevel,
            /// <summary>
            /// ByCanSell reads isAbleToDisolve; both this and ByTempCanSelect put true before
            /// false.
            /// </summary>
            ByCanSell,
            ByTempCanSelect,
            /// <summary>
            /// Puts heroes whose race equals Coins.Race.GOLD before all others, leaving the rest
            /// tied on this criterion.
            /// </summary>
            ByIsGoldType,
        }

        /// <summary>
        /// Heroの該当フィルタの parameter 配列
        /// </summary>
        public static Dictionary<Type, ComparisonDelegate> delegateDict = new Dictionary<Type, ComparisonDelegate>() {
            { Type.ByCardNo, (x, y) => x.cardNo.CompareTo(y.cardNo) },
            { Type.ByElement, (x, y) => x.element.CompareTo(y.element) },
            { Type.ByRarity, (y, x) => x.rarity.CompareTo(y.rarity)},
            { Type.ByLevel, (y, x) => x.level.CompareTo(y.level)},
            { Type.ByCost, (y, x) => x.cost.CompareTo(y.cost) },
            { Type.ByHP, (y, x) => x.modHp.CompareTo(y.modHp) },
            { Type.ByATK, (y, x) => x.modAtk.CompareTo(y.modAtk) },
            { Type.ByDEF, (y, x) => x.modDef.CompareTo(y.modDef) },
            { Type.ByRCV, (y, x) => x.modRcv.CompareTo(y.modRcv) },

            { Type.BySize, (x, y) => x.size.CompareTo(y.size) },
            { Type.ByGetDate, (y, x) => x.getDate.CompareTo(y.getDate) },

            { Type.ByRace, (x, y) => x.race.CompareTo(y.race)},
            { Type.ByAttackType, (x, y) => x.aoeType.CompareTo(y.aoeType) },
            { Type.ByFeedingExp, (y, x) => x.feedExp.CompareTo(y.feedExp) },
            { Type.BySellingCoins, (y, x) => x.sellPrice.CompareTo(y.sellPrice) },
            { Type.ByIsFavourite, (x, y) => y.isFavourite.CompareTo(x.isFavourite) },
            { Type.ByIsInTeam, (y, x) => x.isHasTeam.CompareTo(y.isHasTeam) },
            { Type.ByHasEvo, (y, x) => x.haveEvolution.CompareTo(y.haveEvolution) },
            { Type.ByBagID, (y, x) => x.bagID.CompareTo(y.bagID) },
            { Type.BySkillLevel, (y, x) => x.superSkillLevel.CompareTo(y.superSkillLevel) },
            { Type.ByCanSell, (x, y) => y.isAbleToDisolve.CompareTo(x.isAbleToDisolve)},
            { Type.ByTempCanSelect, (x, y) => y.tempCanSelect.CompareTo(x.tempCanSelect)},
            { Type.ByIsGoldType, (x, y) => (y.race == Coins.Race.GOLD).CompareTo((x.race == Coins.Race.GOLD))},
        };
    }

    /// <summary>
    /// Equipの該当フィルタの parameter
    /// </summary>
    public class EquipmentComparison
    {
        /// <summary>
        /// Equipの該当フィルタの parameter delegate
        /// </summary>
        public delegate int ComparisonDelegate(UIEquipmentData equipmentX, UIEquipmentData equipmentY);
        /// <summary>
        /// Equipの該当フィルタの enum
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// As with heroes, every member needs a delegateDict entry. Lower equipment IDs come
            /// first.
            /// </summary>
            ByEquipmentID,
            /// <summary>
            /// The latest getDate comes first.
            /// </summary>
            ByGetDate,
            /// <summary>
            /// Favourited equipment comes first.
            /// </summary>
            ByIsFavourite,
            /// <summary>
            /// ByLevel through ByRCV compare y against x, so higher values come first.
            /// </summary>
            ByLevel,
            ByHP,
            ByATK,
            ByDEF,
            ByRCV,
            /// <summary>
            /// ByCanSell and ByTempCanSelect put true before false.
            /// </summary>
            ByCanSell,
            ByTempCanSelect,
            /// <summary>
            /// Equipment bag IDs sort lowest first.
            /// </summary>
            ByBagID,
            /// <summary>
            /// A higher sell price comes first.
            /// </summary>
            BySellingCoins,
        }

        /// <summary>
        /// Equipの該当フィルタの parameter 配列
        /// </summary>
        public static Dictionary<Type, ComparisonDelegate> delegateDict = new Dictionary<Type, ComparisonDelegate>() {
            { Type.ByEquipmentID, (x, y) => x.equipmentID.CompareTo(y.equipmentID) },
            { Type.ByGetDate, (y, x) => x.getDate.CompareTo(y.getDate) },
            { Type.ByIsFavourite, (x, y) => y.isFavourited.CompareTo(x.isFavourited) },
            { Type.ByLevel, (x, y) => y.level.CompareTo(x.level) },
            { Type.ByHP, (x, y) => y.modHp.CompareTo(x.modHp) },
            { Type.ByATK, (x, y) => y.modAtk.CompareTo(x.modAtk) },
            { Type.ByDEF, (x, y) => y.modDef.CompareTo(x.modDef) },
            { Type.ByRCV, (x, y) => y.modRcv.CompareTo(x.modRcv) },
            { Type.ByCanSell, (x, y) => y.canSell.CompareTo(x.canSell) },
            { Type.ByTempCanSelect, (x, y) => y.tempCanSelect.CompareTo(x.tempCanSelect)},
            { Type.ByBagID, (x, y) => x.bagID.CompareTo(y.bagID) },
            { Type.BySellingCoins, (y, x) => x.sellPrice.CompareTo(y.sellPrice) },
        };
    }

	// Text Methods
	public static string GetOrderingText(UIDefine.ListOrder listOrder)
	{
		// Gets the display-name key for the order from the sorting settings and passes it through
		// Translate.T.
		return Translate.T(MainUIConfig.GetInstance().sortingSetting.GetOrderingName(listOrder));
	}

	// Save & Load Methods
	public static UIDefine.ListOrder GetSavedOrdering(SortAndFilter.Type sortingType)
	{
		// Reads the order saved under "SORTING_ORDER_" plus the screen name. When nothing is
		// stored, it falls back to the default order the sorting settings give for that screen.
		return (UIDefine.ListOrder) PlayerPrefs.GetInt("SORTING_ORDER_" + sortingType.ToString(), (int)MainUIConfig.GetInstance().sortingSetting.GetDefaultOrdering(sortingType));
	}

	public static void SetSavedOrdering(SortAndFilter.Type sortingType, UIDefine.ListOrder order)
	{
		PlayerPrefs.SetInt("SORTING_ORDER_" + sortingType.ToString(), (int)order);
		// Writes the preference to storage now instead of waiting for the application to quit.
		PlayerPrefs.Save();
	}

	public static HeroFilter GetSavedFiltering(SortAndFilter.Type sortingType)
	{
		// Reads the stored filter with 0 as the default and casts it to HeroFilter.
		return (HeroFilter) PlayerPrefs.GetInt("SORTING_HEROFILTER_" + sortingType.ToString(), (int)0);
	}

	public static void SetSavedFiltering(SortAndFilter.Type sortingType, HeroFilter filter)
	{
		// Uses the same key pattern as the ordering, with the "SORTING_HEROFILTER_" prefix.
		PlayerPrefs.SetInt("SORTING_HEROFILTER_" + sortingType.ToString(), (int)filter);
		PlayerPrefs.Save();
	}

	// Comparison Methods
	/// <summary>
	/// friend list/PartnerSelect の ソート条件
    /// </summary>
    public static int CompareFriendByListOrder(UIFriendData friendDataX, UIFriendData friendDataY, UIDefine.ListOrder listOrder, HeroFilter heroFilters)
	{
        // The filter term is weighted 2048, so an entry whose IsMatchFilter is true sorts ahead of
        // one that fails. It outweighs the 1024-weighted friend field below, which in turn
        // outweighs the hero comparison added last as long as that stays under 1024 in magnitude.
        int result = 1024 * 2 * friendDataY.IsMatchFilter(heroFilters).CompareTo(friendDataX.IsMatchFilter(heroFilters));

        switch (listOrder)
		{

            case UIDefine.ListOrder.RANK:
                // Higher rank comes first. Ties fall to the criteria of the ELEMENT order with
                // HeroFilter.NO, because the filter was already counted above, and reverse sorting
                // flips only the rank term.
                result += 1024 * FriendComparision.delegateDict[FriendComparision.Type.ByRank].Invoke(friendDataX, friendDataY) * (Game.setting.isReverseSorting ? -1 : 1);
				// A friend entry is passed where a UIHeroData is expected.
				result += CompareHeroesByListOrder(friendDataX, friendDataY, UIDefine.ListOrder.ELEMENT, HeroFilter.NO);
				break;

			case UIDefine.ListOrder.FRIEND:
				result += 1024 * FriendComparision.delegateDict[FriendComparision.Type.ByIsFriend].Invoke(friendDataX, friendDataY) * (Game.setting.isReverseSorting ? -1 : 1);
				// FRIEND and ACTIVE reuse their own list order to fetch the hero tie-break
				// criteria from the settings.
				result += CompareHeroesByListOrder(friendDataX, friendDataY, listOrder, HeroFilter.NO);
				break;

            case UIDefine.ListOrder.ACTIVE:
                result += 1024 * FriendComparision.delegateDict[FriendComparision.Type.ByActive].Invoke(friendDataX, friendDataY) * (Game.setting.isReverseSorting ? -1 : 1);
                result += CompareHeroesByListOrder(friendDataX, friendDataY, listOrder, HeroFilter.NO);
                break;

            // Any other order discards the friend term and the 2048 filter term computed above. It
            // passes the filter on, so CompareHeroes weighs the filter instead.
            default:
				// comparing in order of importance
				return CompareHeroesByListOrder(friendDataX, friendDataY, listOrder, heroFilters);
		}

		return result;
	}


	public static int CompareShopItemByListOrder(UIShopItemData shopItemX, UIShopItemData shopItemY, UIDefine.ListOrder listOrder, HeroFilter heroFilters)
	{
		if (listOrder == UIDefine.ListOrder.PRICING)
		{
			int result = 0;
			// Under PRICING, a higher status sorts first (weight 4096), then filter matches
			// (2048), then lower cost unless reversed (1024), with the ELEMENT order of the
			// contained heroes as the final tie-break.
			result += 1024 * 4 * shopItemY.status.CompareTo(shopItemX.status);
			result += 1024 * 2 * shopItemY.userAsset.hero.IsMatchFilter(heroFilters).CompareTo(shopItemX.userAsset.hero.IsMatchFilter(heroFilters));
			result += 1024 * shopItemX.currencyData.cost.CompareTo(shopItemY.currencyData.cost) * (Game.setting.isReverseSorting ? -1 : 1);
            result += CompareHeroesByListOrder(shopItemX.userAsset.hero, shopItemY.userAsset.hero, UIDefine.ListOrder.ELEMENT, HeroFilter.NO);
            return result;
		}
		else
		{
			// Any other order compares only the heroes inside the shop items.
			return CompareHeroesByListOrder(shopItemX.userAsset.hero, shopItemY.userAsset.hero, listOrder, heroFilters);
		}
	}

    /// <summary>
    /// Portal Comparison / PartnerSelect の ソート条件
    /// </summary>
	public static int CompareHeroesByListOrder(UIHeroData heroX, UIHeroData heroY, UIDefine.ListOrder listOrder, HeroFilter heroFilters)
	{
		// Collects the configured criteria for this order without duplicates, keeping each one
		// where it first appears. The count sets the weights in CompareHeroes, so each criterion
		// appears once.
		List<HeroesComparison.Type> sortingTypes = new List<HeroesComparison.Type>();
		foreach (HeroesComparison.Type type in MainUIConfig.GetInstance().sortingSetting.GetHeroCriterias(listOrder))
		{
			if (!sortingTypes.Contains(type))
			{
				sortingTypes.Add(type);
			}
		}
		return CompareHeroes(heroX, heroY, heroFilters, sortingTypes.ToArray());
	}

	public static int CompareHeroes(UIHeroData heroX, UIHeroData heroY, HeroFilter heroFilters, params HeroesComparison.Type[] types)
	{
        if(types == null)
        {
            // A null array is treated as no criteria.
            types = new HeroesComparison.Type[0];
        }

        // With n criteria, the filter term gets weight 2^n and criterion i gets 2^(n-i-1); with
        // three criteria that is 8 for the filter, then 4, 2 and 1. When each comparison returns
        // -1, 0 or 1, a term outweighs the sum of all lower ones: the first criterion at +4 with
        // the other two at -1 gives +2, which is still positive. HeroFilter.NO skips the filter
        // term, and with no criteria the result is then 0.
        int result = (heroFilters == HeroFilter.NO) ? 0 : (1 << (types.Length)) * heroY.IsMatchFilter(heroFilters).CompareTo(heroX.IsMatchFilter(heroFilters));
        for(int i = 0; i < types.Length; i ++) {
            // Only the first criterion (i == 0) is negated when isReverseSorting is set; later
            // criteria keep their direction as tie-breakers.
            result += (1 << (types.Length - i - 1)) * HeroesComparison.delegateDict[types[i]].Invoke(heroX, heroY) * ((i == 0 && Game.setting.isReverseSorting) ? -1 : 1);
        }
		return result;
	}

	public static int CompareEquipments(UIEquipmentData equipmentX, UIEquipmentData equipmentY, params EquipmentComparison.Type[] types)
	{
        if(types == null)
        {
            types = new EquipmentComparison.Type[0];
        }
        // Uses the same weighting as CompareHeroes but has no filter term, so equipment is never
        // grouped by filter match.
        int result = 0;
        for(int i = 0; i < types.Length; i ++) {
            result += (1 << (types.Length - i - 1)) * EquipmentComparison.delegateDict[types[i]].Invoke(equipmentX, equipmentY) * ((i == 0 && Game.setting.isReverseSorting) ? -1 : 1);
        }
        return result;
	}

	// Sorting Methods
	/// <summary>
	/// PartnerSelect 用
	/// </summary>
	public static List<UIFriendData> GetSortedPartners(List<UIFriendData> partners)
	{
        // Uses the order and filter saved for PARTNER.
        return _GetSortedFriends(partners, GetSavedOrdering(SortAndFilter.Type.PARTNER), GetSavedFiltering(SortAndFilter.Type.PARTNER));
	}


	/// <summary>
	/// friend list 用
    /// </summary>
    public static List<UIFriendData> GetSortedFriends(List<UIFriendData> friends)
	{
        // Uses the order and filter saved for FRIEND.
        return _GetSortedFriends(friends, GetSavedOrdering(SortAndFilter.Type.FRIEND), GetSavedFiltering(SortAndFilter.Type.FRIEND));
	}


	/// <summary>
	/// HeroShop 用
	/// </summary>
	public static List<UIShopItemData> GetSortedHeroShopItems(List<UIShopItemData> shopItemDatas)
	{

		UIDefine.ListOrder listOrder = GetSavedOrdering(SortAndFilter.Type.HERO_SHOP);
		HeroFilter heroFilter = GetSavedFiltering(SortAndFilter.Type.HERO_SHOP);

		List<UIShopItemData> heroItemDatas = new List<UIShopItemData>();
		foreach (UIShopItemData itemData in shopItemDatas)
		{
			// Only HERO-type assets are kept; other shop items are left out of the returned list.
			if (itemData.userAsset.type == UserAsset.Type.HERO)
			{
				heroItemDatas.Add(itemData);
			}
		}

		// List.Sort is unstable, so items whose comparison returns 0 may end up in any order.
		heroItemDatas.Sort((UIShopItemData itemX, UIShopItemData itemY) => {
			return CompareShopItemByListOrder(itemX, itemY, listOrder, heroFilter);
		});
		
		return heroItemDatas;
	}


	/// <summary>
	/// Equip用
	/// </summary>
	public static List<UIEquipmentData> GetSortedEquipments(List<UIEquipmentData> equipments, UIDefine.ListOrder listOrder)
	{
		// Sorts a copy, so the caller's list keeps its order.
		List<UIEquipmentData> targetEquipments = new List<UIEquipmentData>();
		foreach (UIEquipmentData targetEquipment in equipments)
		{
			targetEquipments.Add(targetEquipment);
		}
        

        //sorting the equipment array
        List<SortAndFilter.EquipmentComparison.Type> sortingTypes = new List<SortAndFilter.EquipmentComparison.Type>();
        // Removes duplicate criteria in the same way as CompareHeroesByListOrder; the caller
        // supplies the list order instead of a saved one.
        foreach (SortAndFilter.EquipmentComparison.Type type in MainUIConfig.GetInstance().sortingSetting.GetEquipmentCriterias(listOrder))
		{
			if (!sortingTypes.Contains(type))
			{
				sortingTypes.Add(type);
			}
		}
        targetEquipments.Sort((UIEquipmentData equipmentX, UIEquipmentData equipmentY) => {
            return CompareEquipments(equipmentX, equipmentY, sortingTypes.ToArray());
        });
        return targetEquipments;
    }

	public static List<UISkillUpHeroData> GetSortedHeroes(List<UISkillUpHeroData> heroes, UIDefine.ListOrder listOrder, HeroFilter heroFilters)
	{
		List<UISkillUpHeroData> targetHeroes = new List<UISkillUpHeroData>();
		foreach (UISkillUpHeroData targetHero in heroes)
		{
			targetHeroes.Add(targetHero);
		}
		targetHeroes.Sort((UISkillUpHeroData heroX, UISkillUpHeroData heroY) => {
			// A hero whose material percentage is 1 or more sorts ahead of the others by a 4096
			// weight before the usual hero ordering applies.
			int heroXMaxMat = (heroX.GetAsMaterialPercentage() >= 1f) ? 1 : 0;
			int heroYMaxMat = (heroY.GetAsMaterialPercentage() >= 1f) ? 1 : 0;

			return 1024 * 4 * heroYMaxMat.CompareTo(heroXMaxMat) + CompareHeroesByListOrder(heroX, heroY, listOrder, heroFilters);
		});
		return targetHeroes;
	}

	public static List<UIEvolutionHeroData> GetSortedHeroes(List<UIEvolutionHeroData> heroes, UIDefine.ListOrder listOrder, HeroFilter heroFilters)
	{
		// Copies into a new list before sorting, so the caller's list is not reordered.
		List<UIEvolutionHeroData> targetHeroes = new List<UIEvolutionHeroData>();
		foreach (UIEvolutionHeroData targetHero in heroes)
		{
			targetHeroes.Add(targetHero);
		}
		targetHeroes.Sort((UIEvolutionHeroData heroX, UIEvolutionHeroData heroY) => {
			return CompareHeroesByListOrder(heroX, heroY, listOrder, heroFilters);
		});
		return targetHeroes;
	}

	public static List<UIHeroData> GetSortedHeroes(List<UIHeroData> heroes, UIDefine.ListOrder listOrder, HeroFilter heroFilters)
	{
		// Copies into a new list before sorting, so the caller's list is not reordered.
		List<UIHeroData> targetHeroes = new List<UIHeroData>();
		foreach (UIHeroData targetHero in heroes)
		{
			targetHeroes.Add(targetHero);
		}
		targetHeroes.Sort((UIHeroData heroX, UIHeroData heroY) => {
			return CompareHeroesByListOrder(heroX, heroY, listOrder, heroFilters);
		});
		return targetHeroes;
	}

	// Private Methods
	private static List<UIFriendData> _GetSortedFriends(List<UIFriendData> friends, UIDefine.ListOrder listOrder, HeroFilter heroFilters)
	{
		// Entries that fail the filter are removed before sorting, so all the kept entries matched
		// it.
		List<UIFriendData> filteredFriends = new List<UIFriendData>();
		foreach (UIFriendData friendData in friends)
		{
			if (friendData.IsMatchFilter(heroFilters))
			{
                filteredFriends.Add(friendData);
			}
		}
        filteredFriends.Sort((UIFriendData friendDataX, UIFriendData friendDataY) => {
            return CompareFriendByListOrder(friendDataX, friendDataY, listOrder, heroFilters);
        });
        return filteredFriends;
	}

	// Icon Indications
	public static SlotIcon.HeroValueType GetHeroIconValueType(SortAndFilter.Type sortingType)
	{
		// LEVEL is shown for any saved order not listed below.
		SlotIcon.HeroValueType type = SlotIcon.HeroValueType.LEVEL;
		switch (GetSavedOrdering(sortingType))
		{
			case UIDefine.ListOrder.ATK:
				type = SlotIcon.HeroValueType.ATK;
				break;
			case UIDefine.ListOrder.DEF:
				type = SlotIcon.HeroValueType.DEF;
				break;
			case UIDefine.ListOrder.RCV:
				type = SlotIcon.HeroValueType.RCV;
				break;
			case UIDefine.ListOrder.HP:
				type = SlotIcon.HeroValueType.HP;
				break;
			case UIDefine.ListOrder.COST:
				type = SlotIcon.HeroValueType.COST;
				break;
			case UIDefine.ListOrder.SELL_COIN:
				type = SlotIcon.HeroValueType.SELL_COIN;
				break;
            case UIDefine.ListOrder.SKILL_LEVEL:
                type = SlotIcon.HeroValueType.SKILL_LEVEL;
                break;
        }
		return type;
	}

	public static SlotIcon.EquipmentValueType GetEquipmentIconValueType(SortAndFilter.Type sortingType)
	{
		// The gallery always shows the equipment ID, whatever ordering is saved.
		if (sortingType == SortAndFilter.Type.GALLERY)
		{
			return SlotIcon.EquipmentValueType.ID;
		}

		// LEVEL is the fallback; COST and SKILL_LEVEL have no case here, so equipment sorted by
		// them also shows LEVEL.
		SlotIcon.EquipmentValueType type = SlotIcon.EquipmentValueType.LEVEL;
		switch (GetSavedOrdering(sortingType))
		{
			case UIDefine.ListOrder.ATK:
				type = SlotIcon.EquipmentValueType.ATK;
				break;
			case UIDefine.ListOrder.DEF:
				type = SlotIcon.EquipmentValueType.DEF;
				break;
			case UIDefine.ListOrder.RCV:
				type = SlotIcon.EquipmentValueType.RCV;
				break;
			case UIDefine.ListOrder.HP:
				type = SlotIcon.EquipmentValueType.HP;
				break;
			case UIDefine.ListOrder.SELL_COIN:
				type = SlotIcon.EquipmentValueType.SELL_COIN;
				break;
		}
		return type;
	}
}
