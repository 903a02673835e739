/*
 * A singleton that persists across scenes and serves the UI's art and labels: it maps game enums
 * and ids to inspector-assigned sprites, translated strings and prefab transforms. GetInstance
 * creates it from a prefab on first use, and Awake keeps the object across scene loads and creates
 * two of its caches. SpriteDict caches sprites by path key, cutSceneSprite caches them by hero id
 * and baseSpriteCache by base id. Other lookups go to the DLC loader or hero data on every call,
 * and index fixed positions in the inspector lists, so the order of those lists matters.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIResource : MonoBehaviour
{
	/// <summary>
	/// The feature type number is appended with no separator, so type 3 loads
	/// "StageFeatureIcon/StageFeatureIcon3" through GetSprite.
	/// </summary>
	private const string STAGE_FEATURE_ICON = "StageFeatureIcon/StageFeatureIcon";
	private struct Reload_Asset_Data
	{
		public string path;
		public string name;
	}
		
	/// <summary>
	/// Keyed by the plain path, or by path + "_" + name for asset bundle sprites.
	/// </summary>
	private								Dictionary<string, Sprite>				SpriteDict;
	private								Dictionary<int, Sprite> 				cutSceneSprite;
	/// <summary>
	/// Created with the field, unlike the other two caches, which Awake creates.
	/// </summary>
	private								Dictionary<int, Sprite> 				baseSpriteCache = new Dictionary<int, Sprite>();

	public	List<Sprite>					elementIcon;
	public	List<Sprite>					rankBgList;
	public	List<Sprite>					equipRankBgList;
	public	List<Sprite>					equipRankBgList2;
	public	List<Sprite>					coinSizeSpriteList;
	public	Sprite							coinIconSprite;
	public	Sprite							candyIconSprite;
	public	Sprite							diamondIconSprite;
	public	List<Sprite>					shopOnSaleBg1;
	public	List<Sprite>					shopOnSaleBg2;
	public	List<Sprite>					shopOnSaleTextBg;
	public	List<Sprite>					shopOnSaleText;
	public	Sprite							luckyBagTicketIcon;
	public	Sprite							searchTicketIcon;
	public	List<Sprite>					passiveBgSprite;
	public	Sprite							questionMarkSprite;
	
	public	Sprite							favSprite;
	public	Sprite							newSprite;

	public	List<Sprite>					resultSeedSprite; 
	public	Sprite[]						extraRewardSprite; 
		
	public	Sprite							skillPlaceholder;

	public	Sprite[]						superSkillRangeSprites;

	private static UIResource mInstance;

	public Sprite[]						generalMenuSprites;
	public Sprite[]						arrowSprites;
	public Sprite[]						elementBreakSprites;
	public List<Sprite> heroesElementIcon;

	/// <summary>
	/// Each prefab property calls GetPrefab on every access, loading the named prefab under
	/// Prefabs/UI/MainUI/. mUIWebview loads from the Data folder instead.
	/// </summary>
	public Transform gachaPrefab
	{
		get{return GetPrefab("GachaPrefab");}
	}
	public Transform uIAlertPopup
	{
		get{return GetPrefab("Alert Canvas");}
	}
	public Transform uIAlertPopup_video
	{
		get{return GetPrefab("Alert Canvas_Video");}
	}
	public Transform uIShopBuyDiamond
	{
		get{return GetPrefab("Shop Buy Diamond Canvas");}
	}
	public Transform uIBuyDiamondScrollView
	{
		get{return GetPrefab("Buy Diamond Scroll Canvas");}
	}
	public Transform uITitle
	{
		get{return GetPrefab("Title Canvas");}
	}
	public Transform uITreeDialog
	{
		get{return GetPrefab("Tree Dialog Canvas");}
	}
	public Transform mUIWebview
	{
		get{return Common.GetResources("Data/webviewCanvas");}
	}
	public Transform uIShopBuyDiamondPopup
	{
		get{return GetPrefab("Shop Buy Diamond Popup Canvas");}
	}
	//---------------------------- Get Instance ----------------------
	public static UIResource GetInstance()
	{
		// The first call instantiates the MainSceneResource prefab and takes its UIResource
		// component; that instance's Awake also stores itself in mInstance.
		if (mInstance == null)
		{
			mInstance = Object.Instantiate(Common.GetResources("Prefabs/UI/MainUI/MainSceneResource")).GetComponent<UIResource>();
		}
		return mInstance;
	}

	void Awake()
	{
		// DontDestroyOnLoad keeps the sprites and caches alive across scene changes. Because Awake
		// assigns mInstance unconditionally, any later awakened copy replaces the stored
		// reference.
		DontDestroyOnLoad(gameObject);
		mInstance = this;
		SpriteDict = new Dictionary<string, Sprite>();
		cutSceneSprite = new Dictionary<int, Sprite>();
	}

	private Transform GetPrefab(string name)
	{
		return Common.GetResources("Prefabs/UI/MainUI/"+name);
	}
		
	//---------------------------------------------- Sprite ---------------------------------------
	public static Sprite GetAnnounceBannerSprite(string bannerSpriteName)
	{
		Sprite sprite = DLC.Loader.GetSprite(bannerSpriteName, 100);

		return sprite;
	}

	public static Sprite GetEquipIconSprite(int equipmentID)
	{
		return new global::DLC.EquipmentAsset(equipmentID).LoadSprite();
	}
	
	public static Sprite GetPassiveSkillIconSprite(int id)
	{
		// A skill id missing from the skill table gets the placeholder sprite.
		UISkillData UISkillData = Game.runtimeData.db.skillTable.FindByKey(id);
		if (UISkillData != null) {
			return UISkillData.GetSpriteAsset().LoadSprite();
		}
		
		return GetInstance().skillPlaceholder;
	}
	
	
	public static void loadCutScene(int id){
		// Loads and caches a cut scene sprite once per id. A missing texture is not cached, so a
		// later call tries again. GetCutSceneSprite returns null until this has succeeded for that
		// id.
		if(!GetInstance().cutSceneSprite.ContainsKey(id)){
			HeroProfile_TextureRawBundle texture = UIHeroData.GetProfileAsset(id);
			
			if(texture != null){
				GetInstance().cutSceneSprite.Add(id, texture.GetSprite(40f));
			}
		}
	}
	
	public static Sprite GetCutSceneSprite(int id){
		if(GetInstance().cutSceneSprite.ContainsKey(id)){
			return GetInstance().cutSceneSprite[id];
		}
		return null;
	}
	
	public static Sprite GetHeroProfilePicSprite(int id)
	{
		return UIHeroData.GetHeroSprite(id, UIHeroData.AssetType.PROFILE);
	}

	//where a hero's profile picture stands on a profile page (the offset its picture comes with)
	public Vector2 getHeroProfileCasualData(int cardID)
	{
		// Returns a zero offset when the card has no profile asset.
		HeroProfile_TextureRawBundle profile = UIHeroData.GetProfileAsset(cardID);
		return profile != null ? profile.GetFixedProfileOffset() : Vector2.zero;
	}
	
	public static Sprite GetHeroIconSprite(int cardNo)
	{
		return UIHeroData.GetHeroSprite(cardNo, UIHeroData.AssetType.ICON);
	}

	public static Sprite GetHeroIngamePicSprite(int cardNo, CoinsDisplayControl.FaceType faceType)
	{
		// Only the HURT face uses the hurt art; every other face type uses the normal in-game art.
		return UIHeroData.GetHeroSprite(cardNo, faceType == CoinsDisplayControl.FaceType.HURT ? UIHeroData.AssetType.INGAME_HURT : UIHeroData.AssetType.INGAME_NORMAL);
	}

	//an island and an event are drawn with the banner of the chapter of that number
	public static Sprite GetIslandSprite(int chapterNo)
	{
		return GetChapterBannerSprite(chapterNo);
	}

	public static Sprite GetEventBannerSprite(int chapterNo)
	{
		return GetChapterBannerSprite(chapterNo);
	}

	static Sprite GetChapterBannerSprite(int chapterNo)
	{
		// Searches the full chapter list on each call; an unknown chapter number gets the question
		// mark sprite.
		ChapterStaticInfo chapter = ServerConnection.GetInstance().GetAllChapters().Find(x => x.chapterNo == chapterNo);
		return chapter != null ? DLC.Loader.GetSprite(chapter.banner, 100) : GetInstance().questionMarkSprite;
	}

	public static Sprite GetGachaBannerSprite(string bannerSpriteName)
	{
		return DLC.Loader.GetSprite(bannerSpriteName, 100);
	}

	public static Sprite getRewardIcon(Stage.RewardType rewardType)
	{
		switch (rewardType)
		{
			// Coins, diamonds and candy use the inspector sprites, and the two ticket types use
			// the ticket icons. Any other reward type falls through to the question mark.
			case Stage.RewardType.COINS: return GetInstance().coinIconSprite;
			case Stage.RewardType.DIAMOND: return GetInstance().diamondIconSprite;
			case Stage.RewardType.CANDY: return GetInstance().candyIconSprite;
			case Stage.RewardType.EXPLORERKEY: return getSearchTicketIcon();
			case Stage.RewardType.MYSTERYBAG: return getLuckyBagTicketIcon();
		}
		return GetInstance().questionMarkSprite;
	}

	public static Sprite getLuckyBagTicketIcon()
	{
		return GetInstance().luckyBagTicketIcon;
	}

	public static Sprite getSearchTicketIcon()
	{
		return GetInstance().searchTicketIcon;
	}

	public static string getCurrencyText(UserDefine.CurrencyType currency)
	{
		return Translate.T(MainUIConfig.GetInstance().GetWalletData(currency).translationKey);
	}

	public static string GetElementName(Nature.Element element)
	{
		return GetElementName((int)element);
	}
	
	public static string GetElementName(int elementID)
	{
		// Builds the translation key from a prefix and the numeric id, so element 2 looks up
		// "ELEMENT_2". The enum overloads cast to int and use the same path.
		return Translate.T("ELEMENT_" + elementID);
	}
	
	public static string GetHeroRaceName (Coins.Race race)
	{
		return GetHeroRaceName((int)race);
	}
		
	public static string GetHeroRaceName (int raceID)
	{
		return Translate.T("RACE_" + raceID);
	}
	
	public static string GetHeroAttackTypeName(Coins.AttackType attackType)
	{
		return GetHeroAttackTypeName((int)attackType);
	}
	
	public static string GetHeroAttackTypeName(int AttackTypeID)
	{
		return Translate.T("ATTACK_TYPE_" + AttackTypeID);
	}

	public static string GetHeroSizeName(BattleDefine.CoinSize size)
	{
		return GetHeroSizeName((int)size);
	}
	
	public static string GetHeroSizeName(int coinSizeID)
	{
		return Translate.T("COIN_SIZE_" + coinSizeID);
	}
	
	public static string GetStatusName(CoinsStatus.status status, int element = 0)
	{
		// Some statuses share a label. Stunned and BossStunned both give STATUS_STUN, and
		// ElementNoDamage, AttackTypeDamageDown and RaceDamageDown all give STATUS_NO_DMG. Marking
		// reads the element argument, where 1 to 5 each has its own string.
		switch (status) {
			case CoinsStatus.status.Posion:
				return StringDefine.STATUS_POSION;
			case CoinsStatus.status.Stunned:
				return StringDefine.STATUS_STUN;
			case CoinsStatus.status.BossStunned:
				return StringDefine.STATUS_STUN;
			case CoinsStatus.status.Stopped:
				return StringDefine.STATUS_STOP;
			case CoinsStatus.status.AtkUp:
				return StringDefine.STATUS_ATK_UP;
			case CoinsStatus.status.AtkDown:
				return StringDefine.STATUS_ATK_DOWN;
			case CoinsStatus.status.DefUp:
				return StringDefine.STATUS_DEF_UP;
			case CoinsStatus.status.DefDown:
				return StringDefine.STATUS_DEF_DOWN;
			case CoinsStatus.status.FlowerPowder:
				return StringDefine.STATUS_FLOWER;
			case CoinsStatus.status.Bug:
				return StringDefine.STATUS_BUG;
			case CoinsStatus.status.ElementDamageDown:
				return StringDefine.STATUS_DMG_DOWN;
			case CoinsStatus.status.ElementNoDamage:
				return StringDefine.STATUS_NO_DMG;
			case CoinsStatus.status.Stopped_Dark:
				return StringDefine.STATUS_DARK_STOP;
			case CoinsStatus.status.Stopped_Light:
				return StringDefine.STATUS_LIGHT_STOP;
			case CoinsStatus.status.Frozen:
				return StringDefine.STATUS_FROZEN;
			case CoinsStatus.status.Fire:
				return StringDefine.STATUS_FIRE;
			case CoinsStatus.status.AttackTypeDamageDown:
				return StringDefine.STATUS_NO_DMG;
			case CoinsStatus.status.RaceDamageDown:
				return StringDefine.STATUS_NO_DMG;
			case CoinsStatus.status.CriUp:
				return StringDefine.STATUS_CRI_UP;
			case CoinsStatus.status.Marking:
				//element for marking status
				if (element == 1)
					return StringDefine.STATUS_MARKING_WATER; 
				else if (element == 2)
					return StringDefine.STATUS_MARKING_FIRE; 
				else if (element == 3)
					return StringDefine.STATUS_MARKING_WOOD; 
				else if (element == 4)
					return StringDefine.STATUS_MARKING_LIGHT; 
				else if (element == 5)
					return StringDefine.STATUS_MARKING_DARK; 
				else
					return StringDefine.STATUS_UNKNOWN;
			case CoinsStatus.status.MissAttack:
				return StringDefine.STATUS_MISS_ATTACK;
			case CoinsStatus.status.Confusion:
				return StringDefine.STATUS_CONFUSION;
			case CoinsStatus.status.SoulLink:
				return StringDefine.STATUS_SOUL_LINK;
			case CoinsStatus.status.HealSuckDown:
				return StringDefine.STATUS_HEAL_SUCK_DOWN;
			case CoinsStatus.status.heartControl:
				return StringDefine.STATUS_HEART_CONTROL;
			case CoinsStatus.status.Bleeding:
				return StringDefine.STATUS_BLEEDING;
			case CoinsStatus.status.SkipSkill:
				return StringDefine.STATUS_SKIPSKILL;
		}
			
		return StringDefine.STATUS_UNKNOWN;
	}
	
	public static Sprite GetSuperSkillRangeType(SuperSkillRangeType superSkillRangeType)
	{
		// NONE and any unlisted type use entry 0, and RECTANGLEANDCIRCLE shares entry 2 with
		// RECTANGLE, so the array needs at least five entries.
		switch (superSkillRangeType) {
			case SuperSkillRangeType.FAN:
				return GetInstance().superSkillRangeSprites[1];
			case SuperSkillRangeType.RECTANGLE:
				return GetInstance().superSkillRangeSprites[2];
			case SuperSkillRangeType.CIRCLE:
				return GetInstance().superSkillRangeSprites[3];
			case SuperSkillRangeType.FULLSCREEN:
				return GetInstance().superSkillRangeSprites[4];
			case SuperSkillRangeType.RECTANGLEANDCIRCLE:
				return GetInstance().superSkillRangeSprites[2];
			case SuperSkillRangeType.NONE:
			default:
				return GetInstance().superSkillRangeSprites[0];
		}
	}
	
	public static Sprite GetSprite (string path)
	{
		// Loads each path once and then serves it from SpriteDict. The result is added even when
		// it is null, so a missing path is not loaded again.
		if (GetInstance().SpriteDict.ContainsKey(path)) {
			return GetInstance().SpriteDict[path];
		}
		
		Sprite sp = Common.LoadSprite(path);
		GetInstance().SpriteDict.Add(path, sp);
		return sp;
	}
	
	public static Sprite GetSprite (string path, string name)
	{
		if (GetInstance().SpriteDict.ContainsKey(path+"_"+name)) {
			return GetInstance().SpriteDict[path+"_"+name];
		}
		
		// Only non-null bundle sprites are cached, so a miss is looked up again on the next call.
		Sprite sp = AssetBundleController.GetInstance ().GetAsset<Sprite> (path, name);
		if (sp != null) {
			GetInstance().SpriteDict.Add(path+"_"+name, sp);
		}
		return sp;
	}

	public static Sprite GetExtraRewardSprite(int rating)
	{
		// Rating 2 uses entry 1 and rating 3 uses entry 2; any other rating uses entry 0.
		switch (rating) {
			case 2:
				return GetInstance().extraRewardSprite[1];
			case 3:
				return GetInstance().extraRewardSprite[2];
			default:
				return GetInstance().extraRewardSprite[0];
		}
	}

	public static Sprite GetEQRankBgSprite(int rank)
	{
		// Ranks 1 to 4 map to entries 0 to 3, and every other rank returns null.
		switch (rank) {
			case 1:
				return GetInstance().equipRankBgList[0];
			case 2:
				return GetInstance().equipRankBgList[1];
			case 3:
				return GetInstance().equipRankBgList[2];
			case 4:
				return GetInstance().equipRankBgList[3];
			default:
				return null;
		}
	}

	public static Sprite GetEQRankBgSprite2(int rank)
	{
		// Rank -1 uses entry 0 and ranks 1 to 4 use entries 1 to 4, so this list needs five
		// entries.
		switch (rank) {
		case -1:
			return GetInstance().equipRankBgList2[0];
		case 1:
			return GetInstance().equipRankBgList2[1];
		case 2:
			return GetInstance().equipRankBgList2[2];
		case 3:
			return GetInstance().equipRankBgList2[3];
		case 4:
			return GetInstance().equipRankBgList2[4];
		default:
			return null;
		}
	}

	public static Sprite GetRankBgSprite(int rank)
	{
		// Ranks 1 and 2 share entry 0, and ranks 3 to 6 use entries 1 to 4.
		switch (rank) {
			case 1:
				return GetInstance().rankBgList[0];
			case 2:
				return GetInstance().rankBgList[0];
			case 3:
				return GetInstance().rankBgList[1];
			case 4:
				return GetInstance().rankBgList[2];
			case 5:
				return GetInstance().rankBgList[3];
			case 6:
				return GetInstance().rankBgList[4];
			default:
				return null;
		}
	}
	
	public static Sprite GetElementIconSprite(Nature.Element element){
		// The list is indexed by element minus one, so element 1 uses entry 0; values outside 1 to
		// 6 are logged as errors.
		if((int)element <= 0 || (int)element >= 7 ){
			Debug.LogError("card no element");
		}
		return GetInstance().elementIcon[(int)element - 1];
	}
		
	public static int PowerUpPrice(int targetLv, int count)
	{
		// For example, target level 5 and count 3 give 5 × 100 × 3 = 1500.
		return targetLv * 100 * count;
	}

	public static Sprite getStageFeatureIcon(UIDefine.StageFeatureType stageFeatureType)
	{
		int index = (int) stageFeatureType;
		Sprite sprite = GetSprite (STAGE_FEATURE_ICON + index);

		return sprite;
	}

	public static Sprite getPassiveBg(bool isSelf)
	{
		if (isSelf) {
			return GetInstance().passiveBgSprite[0];
		} else {
			return GetInstance().passiveBgSprite[1];
		}
	}

	public static string getOrderText(UIDefine.ListOrder listOrder)
	{
		// An order with no case returns the empty string.
		string result = string.Empty;
		switch (listOrder) {
			case UIDefine.ListOrder.FAV:
				result = StringDefine.SORTING_FAV;
				break;
			case UIDefine.ListOrder.RANK:
				result = StringDefine.SORTING_RANK;
				break;
			case UIDefine.ListOrder.ACTIVE:
				result = StringDefine.SORTING_ACTIVE;
				break;
			case UIDefine.ListOrder.ADDED:
				result = StringDefine.SORTING_ADDED;
				break;
			case UIDefine.ListOrder.USE:
				result = StringDefine.SORTING_USE;
				break;
			case UIDefine.ListOrder.RARE:
				result = StringDefine.SORTING_RARE;
				break;
			case UIDefine.ListOrder.COST:
				result = StringDefine.SORTING_COST;
				break;
			case UIDefine.ListOrder.HP: 
				result = StringDefine.SORTING_HP;
				break;
			case UIDefine.ListOrder.ATK: 
				result = StringDefine.SORTING_ATK;
				break;
			case UIDefine.ListOrder.DEF: 
				result = StringDefine.SORTING_DEF;
				break;
			case UIDefine.ListOrder.RCV: 
				result = StringDefine.SORTING_RCV;
				break;
			case UIDefine.ListOrder.SIZE: 
				result = StringDefine.SORTING_SIZE;
				break;
			case UIDefine.ListOrder.LEVEL: 
				result = StringDefine.SORTING_LEVEL;
				break;
			case UIDefine.ListOrder.LATEST: 
				result = StringDefine.SORTING_LATEST;
				break;
			case UIDefine.ListOrder.NUM: 
				result = StringDefine.SORTING_NUM;
				break;
			case UIDefine.ListOrder.EVO: 
				result = StringDefine.SORTING_EVO;
				break;
			case UIDefine.ListOrder.RACE: 
				result = StringDefine.SORTING_RACE;
				break;
			case UIDefine.ListOrder.AOE_TYPE: 
				result = StringDefine.SORTING_AOE_TYPE;
				break;
			case UIDefine.ListOrder.FEED_EXP: 
				result = StringDefine.SORTING_FEED_EXP;
				break;
			case UIDefine.ListOrder.SELL_COIN: 
				result = StringDefine.SORTING_SELL_COIN;
				break;
			case UIDefine.ListOrder.TEAM: 
				result = StringDefine.SORTING_TEAM;
				break;
			case UIDefine.ListOrder.FRIEND: 
				result = StringDefine.SORTING_FRIEND;
				break;
			case UIDefine.ListOrder.GET: 
				result = StringDefine.SORTING_GET;
				break;
			case UIDefine.ListOrder.ELEMENT: 
				result = StringDefine.SORTING_ELEMENT;
				break;
		}
		return result;
	}

	public static Sprite GetGeneralMenuSprite(int spriteIndex)
	{
		// An index outside the array gives null instead of an exception.
		if (Common.IsArrayIndexExist(GetInstance().generalMenuSprites, spriteIndex)) {
			return GetInstance().generalMenuSprites[spriteIndex];
		} else {
			return null;
		}
	}

	public static Sprite GetArrowSprite(int spriteIndex)
	{
		if (Common.IsArrayIndexExist(GetInstance().arrowSprites, spriteIndex)) {
			return GetInstance().arrowSprites[spriteIndex];
		} else {
			return null;
		}
	}

	public static Sprite GetElementBreakSprite(Nature.Element element)
	{
		// WATER through DARK map to entries 0 to 4; any other element returns null.
		switch (element) {
			case Nature.Element.WATER:
				return GetInstance().elementBreakSprites[0];
			case Nature.Element.FIRE:
				return GetInstance().elementBreakSprites[1];
			case Nature.Element.WOOD:
				return GetInstance().elementBreakSprites[2];
			case Nature.Element.LIGHT:
				return GetInstance().elementBreakSprites[3];
			case Nature.Element.DARK:
				return GetInstance().elementBreakSprites[4];
			default:
				return null;
		}
	}

	public static string getStarText(int rarity)
	{
		string result = string.Empty;
		// Appends one asterisk per rarity point, so 3 gives "***"; zero or a negative rarity gives
		// the empty string.
		for (int i=0; i < rarity; i++) {
			result+="*";
		}
		return result;
	}

	public static string getAchievementTypeString(UserDefine.AchievementGroup group)
	{
		switch (group) {
			case UserDefine.AchievementGroup.STORY:
				return StringDefine.ACHIEVEMENT_TYPE_STORY;
			case UserDefine.AchievementGroup.PROGRESS:
				return StringDefine.ACHIEVEMENT_TYPE_PROGRESS;
			case UserDefine.AchievementGroup.ACHIEVEMENT:
				return StringDefine.ACHIEVEMENT_TYPE_ACHIE;
			default:
				return string.Empty;
		}
	}

	public static Sprite getSeedResultSprite(int rarity)
	{
		// Rarities 1 and 2 share entry 0, rarities 3 to 5 use entries 1 to 3, and anything else
		// returns null.
		switch (rarity) {
		case 1:
		case 2:
				return GetInstance().resultSeedSprite[0];
		case 3:
			return GetInstance().resultSeedSprite[1];
		case 4:
			return GetInstance().resultSeedSprite[2];
		case 5:
			return GetInstance().resultSeedSprite[3];
		default:
			return null;
		}
	}

	public static Sprite GetBaseSprite(BaseData baseData)
	{
		// A null base is shown as base id 0.
		if (baseData == null) {
			return GetBaseSprite(0);
		}

		return GetBaseSprite(baseData.baseID);
	}

	public static Sprite GetBaseSprite(int baseId)
	{
		// The first request for an id loads and caches the sprite, and later calls reuse the
		// cached sprite.
		if (!GetInstance().baseSpriteCache.ContainsKey(baseId)) {
			GetInstance().baseSpriteCache[baseId] = (new global::DLC.HeroBaseAsset(baseId, false)).LoadSprite(1000f);
		}

		return GetInstance().baseSpriteCache[baseId];
	}

	public static Sprite GetCurrentSprite()
	{
		// Shows the base that the player profile has set for in-game use.
		return GetBaseSprite(GlobalData.GetInstance().playerProfile.ingameBase);
	}

	public static Sprite GetHeroesElementIconSprite(BagHeroes hero)
	{
		return GetHeroesElementIconSprite (hero.element, hero.aoeType);
	}

	public static Sprite GetHeroesElementIconSprite(Nature.Element element, Coins.AttackType aoeType)
	{
		// The icon list holds five element sprites for each attack type, so the index is (element
		// − 1) + type × 5. Element 3 with type 2 gives 2 + 10 = 12, so the list needs 15 entries.
		// An element or type out of range is logged and returns null.
		int spriteID = ((int)element - 1);
		int type = (int)aoeType;
		if (spriteID < 0 || spriteID > 4) {
			Debug.Log("Element out of range:"+spriteID);
			return null;
		}
		if (type < 0 || type > 2) {
			Debug.Log("Type out of range:"+type);
			return null;
		}
		int finalSpriteID = spriteID+(type*5);
		return GetInstance().heroesElementIcon [finalSpriteID];
	}
}
