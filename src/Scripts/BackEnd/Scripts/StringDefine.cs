/*
 * Supplies the game's UI texts in one language through static read-only properties; most pair a
 * lookup key with a built-in fallback literal. Reads go through GetString, which looks the key up
 * in the shared jsObj table. If no table is installed it first asks ServerConnection to set the
 * text up. It falls back to the literal when the table, the key or the value is missing or empty.
 * Parse installs the table and Clear drops it, while table text is URL-unescaped and its escaped
 * line breaks become real ones. Nothing is cached, and separate helpers wrap text in colour tags
 * or resolve JSON-shaped strings into one language or into a key with a string array.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using System;

/// <summary>
/// Derives from MonoBehaviour, yet every field, property and method shown here is static, so the
/// texts can be read from any code without a scene instance once the class is loaded.
/// </summary>
public class StringDefine : MonoBehaviour {
	/// <summary>
	/// A const, so its value is copied into any code that reads it at compile time, and changing it
	/// only reaches callers that are rebuilt.
	/// </summary>
	public const string _LANG = "TC";

	#region __HEADER_START
	/// <summary>
	/// Shared lookup table behind every table-backed property. Null means no text is loaded; Parse
	/// stores the dictionary it is given by reference, Clear sets it back to null, and GetString
	/// reads it on each property access. Being public and static, it can also be replaced directly
	/// from anywhere, and the next property read sees whatever it then holds.
	/// </summary>
	public static Dictionary<string,object> jsObj;
    #endregion
	#region __TITLES__
    /// <summary>
    /// Each text below follows one pattern: a private static field holds the built-in fallback, and
    /// a public read-only property passes a lookup key plus that field to GetString. The fallback
    /// is what the player sees when no table is loaded, when the table lacks the key, or when it
    /// stores an empty value for it.
    /// </summary>
    private static string _TITLE_ISLAND1 = "主線任務";
		/// <summary>
		/// The getter caches nothing, so every read repeats the lookup, and a table installed later
		/// through Parse shows up at the very next access without any refresh step.
		/// </summary>
		public static string TITLE_ISLAND1 {
			// The key string is what ties a table entry to this property; the dictionary lookup in
			// GetString is an exact key match, so the table entry must carry the same spelling as
			// the key written here.
			get { return GetString("TITLE_ISLAND1",_TITLE_ISLAND1); } 
		}
    /// <summary>
    /// Neighbouring titles each keep their own key, so a table can rename one screen title without
    /// touching the others, and a key the table leaves out keeps its fallback.
    /// </summary>
    private static string _TITLE_SPECIAL_EVENT = "特別任務";
		public static string TITLE_SPECIAL_EVENT {
			get { return GetString("TITLE_SPECIAL_EVENT", _TITLE_SPECIAL_EVENT); }
		}
    private static string _TITLE_TIMELIMITED_EVENT = "限時任務";
		public static string TITLE_TIMELIMITED_EVENT {
			get { return GetString("TITLE_TIMELIMITED_EVENT", _TITLE_TIMELIMITED_EVENT); }
		}
    /// <summary>
    /// Plain title with no placeholder, so a table value for it can be reworded freely without
    /// affecting any formatting.
    /// </summary>
    private static string _TITLE_STAGE = "選擇關卡";
		public static string TITLE_STAGE {
			get { return GetString("TITLE_STAGE", _TITLE_STAGE); }
		}
    private static string _TITLE_SELECT_FRIEND = "選擇戰友";
		public static string TITLE_SELECT_FRIEND {
			get { return GetString("TITLE_SELECT_FRIEND", _TITLE_SELECT_FRIEND); }
		}
    /// <summary>
    /// TITLE_HERO falls back to the same text as TEAM further down, but the two keys are
    /// independent, so a table can give them different wording while their built-in defaults stay
    /// equal.
    /// </summary>
    private static string _TITLE_HERO = "隊伍"; 
		public static string TITLE_HERO {
			get { return GetString("TITLE_HERO", _TITLE_HERO); }
		}
    private static string _TITLE_TEAM_FROMATION = "隊伍編成";
		public static string TITLE_TEAM_FROMATION {
			get { return GetString("TITLE_TEAM_FROMATION", _TITLE_TEAM_FROMATION); }
		}
    private static string _TITLE_FORMATION = "編輯隊伍";
		public static string TITLE_FORMATION {
			get { return GetString("TITLE_FORMATION", _TITLE_FORMATION); }
		}
    /// <summary>
    /// TITLE_EQUIP and TITLE_SELECT_EQUIP start from the same fallback text; only separate table
    /// entries can make the two read differently.
    /// </summary>
    private static string _TITLE_EQUIP = "選擇裝備";
		public static string TITLE_EQUIP {
			get { return GetString("TITLE_EQUIP", _TITLE_EQUIP); }
		}
    private static string _TITLE_LEVEL_UP = "英雄強化";
		public static string TITLE_LEVEL_UP {
			get { return GetString("TITLE_LEVEL_UP", _TITLE_LEVEL_UP); }
		}
    private static string _TITLE_EVO = "英雄進化";
		public static string TITLE_EVO {
			get { return GetString("TITLE_EVO", _TITLE_EVO); }
		}
    private static string _TITLE_HERO_BAG = "英雄一覽";
		public static string TITLE_HERO_BAG {
			get { return GetString("TITLE_HERO_BAG", _TITLE_HERO_BAG); }
		}
    /// <summary>
    /// Label with one composite placeholder. Passed to string.Format with 50, it yields the
    /// fallback with 50 where {0} stood. A table value for this key should keep the {0} marker,
    /// because string.Format ignores surplus arguments and the number would then drop out of the
    /// label without any error.
    /// </summary>
    private static string _LABEL_MAX_LEVEL = "( 最大 : {0} )";
		public static string LABEL_MAX_LEVEL {
			get { return GetString("LABEL_MAX_LEVEL", _LABEL_MAX_LEVEL); }
		}
    private static string _TITLE_EQUIP_BAG = "裝備背包";
		public static string TITLE_EQUIP_BAG {
			get { return GetString("TITLE_EQUIP_BAG", _TITLE_EQUIP_BAG); }
		}
    private static string _TITLE_SELECT_HERO = "選擇英雄";
		public static string TITLE_SELECT_HERO {
			get { return GetString("TITLE_SELECT_HERO", _TITLE_SELECT_HERO); }
		}
    private static string _TITLE_SELECT_EQUIP = "選擇裝備";
		public static string TITLE_SELECT_EQUIP {
			get { return GetString("TITLE_SELECT_EQUIP", _TITLE_SELECT_EQUIP); }
		}
    private static string _TITLE_SELL_HERO = "英雄販售";
		public static string TITLE_SELL_HERO {
			get { return GetString("TITLE_SELL_HERO", _TITLE_SELL_HERO); }
		}
    private static string _TITLE_SELL_EQUIP = "裝備販售";
		public static string TITLE_SELL_EQUIP {
			get { return GetString("TITLE_SELL_EQUIP", _TITLE_SELL_EQUIP); }
		}
    private static string _TITLE_EQUIP_FUSE = "裝備合成";
		public static string TITLE_EQUIP_FUSE {
			get { return GetString("TITLE_EQUIP_FUSE", _TITLE_EQUIP_FUSE); }
		}
    /// <summary>
    /// Single-word titles like this one carry no markers, so the table may replace them with text
    /// of any length.
    /// </summary>
    private static string _TITLE_GACHA = "扭蛋";
		public static string TITLE_GACHA {
			get { return GetString("TITLE_GACHA", _TITLE_GACHA); }
		}
    private static string _TITLE_SHOP = "商店";
		public static string TITLE_SHOP {
			get { return GetString("TITLE_SHOP", _TITLE_SHOP); }
		}
    private static string _TITLE_CANDY_SHOP = "糖果店";
		public static string TITLE_CANDY_SHOP {
			get { return GetString("TITLE_CANDY_SHOP", _TITLE_CANDY_SHOP); }
		}
		private static string _TITLE_SPECIAL_SHOP = "神秘商人";
		public static string TITLE_SPECIAL_SHOP {
			get { return GetString("_TITLE_SPECIAL_SHOP", _TITLE_SPECIAL_SHOP); }
		}
    /// <summary>
    /// Each shop screen title has its own key, so the table can rename one shop without affecting
    /// the others.
    /// </summary>
    private static string _TITLE_BUY_DIAMOND = "晶石店";
		public static string TITLE_BUY_DIAMOND {
			get { return GetString("TITLE_BUY_DIAMOND", _TITLE_BUY_DIAMOND); }
		}
    private static string _TITLE_LUCKY_BAG = "福袋速遞";
		public static string TITLE_LUCKY_BAG {
			get { return GetString("TITLE_LUCKY_BAG", _TITLE_LUCKY_BAG); }
		}
    private static string _TITLE_BUY_COIN = "金幣店";
		public static string TITLE_BUY_COIN {
			get { return GetString("TITLE_BUY_COIN", _TITLE_BUY_COIN); }
		}	
		private static string _TITLE_STORE = "雜貨商人";
		public static string TITLE_STORE {
			get { return GetString("TITLE_STORE", _TITLE_STORE); }
		}
    /// <summary>
    /// This title falls back to different text than BUY_SLOT further down; they are unrelated keys
    /// and are overridden separately.
    /// </summary>
    private static string _TITLE_BUY_SLOT = "背包擴充";
		public static string TITLE_BUY_SLOT {
			get { return GetString("TITLE_BUY_SLOT", _TITLE_BUY_SLOT); }
		}	
    /// <summary>
    /// Social and friend-list titles; like every table-backed text here, reading one goes through
    /// GetString and can therefore set off the table setup there when nothing has been installed
    /// yet.
    /// </summary>
    private static string _TITLE_SOCIAL = "社交";
		public static string TITLE_SOCIAL {
			get { return GetString("TITLE_SOCIAL", _TITLE_SOCIAL); }
		}
    private static string _TITLE_FRIEND_LIST = "好友名單";
		public static string TITLE_FRIEND_LIST {
			get { return GetString("TITLE_FRIEND_LIST", _TITLE_FRIEND_LIST); }
		}
    private static string _TITLE_FRIEND_REQUSET = "好友申請";
		public static string TITLE_FRIEND_REQUSET {
			get { return GetString("TITLE_FRIEND_REQUSET", _TITLE_FRIEND_REQUSET); }
		}
    private static string _TITLE_FRIEND_REFERRAL = "邀請朋友";
		public static string TITLE_FRIEND_REFERRAL {
			get { return GetString("TITLE_FRIEND_REFERRAL", _TITLE_FRIEND_REFERRAL); }
		}
    private static string _TITLE_FRIEND_SEARCH = "搜尋朋友";
		public static string TITLE_FRIEND_SEARCH {
			get { return GetString("TITLE_FRIEND_SEARCH", _TITLE_FRIEND_SEARCH); }
		}
    /// <summary>
    /// Logbook, achievement, story and gallery titles follow the same key-plus-fallback pattern
    /// with no placeholders.
    /// </summary>
    private static string _TITLE_LOGBOOK = "日誌";
		public static string TITLE_LOGBOOK {
			get { return GetString("TITLE_LOGBOOK", _TITLE_LOGBOOK); }
		}
    private static string _TITLE_ACHIEVEMENTS = "成就書";
		public static string TITLE_ACHIEVEMENTS {
			get { return GetString("TITLE_ACHIEVEMENTS", _TITLE_ACHIEVEMENTS); }
		}	
    private static string _TITLE_STORY = "故事本";
		public static string TITLE_STORY {
			get { return GetString("TITLE_STORY", _TITLE_STORY); }
		}
    private static string _TITLE_HERO_GALLERY = "英雄圖鑑";
		public static string TITLE_HERO_GALLERY {
			get { return GetString("TITLE_HERO_GALLERY", _TITLE_HERO_GALLERY); }
		}
    private static string _TITLE_HERO_COLLECTION = "收集書";
		public static string TITLE_HERO_COLLECTION {
			get { return GetString("TITLE_HERO_COLLECTION", _TITLE_HERO_COLLECTION); }
		}
    private static string _TITLE_EQUIP_GALLERY = "裝備圖鑑";
		public static string TITLE_EQUIP_GALLERY {
			get { return GetString("TITLE_EQUIP_GALLERY", _TITLE_EQUIP_GALLERY); }
		}
    /// <summary>
    /// Menu and settings titles; each is read afresh on every access, so a table swapped in
    /// mid-session changes them on the next redraw that reads the property.
    /// </summary>
    private static string _TITLE_MENU = "遊戲選單";
		public static string TITLE_MENU {
			get { return GetString("TITLE_MENU", _TITLE_MENU); }
		}
    private static string _TITLE_NEWS = "最新消息";
		public static string TITLE_NEWS {
			get { return GetString("TITLE_NEWS", _TITLE_NEWS); }
		}
    private static string _TITLE_PROFILE = "玩家資料";
		public static string TITLE_PROFILE {
			get { return GetString("TITLE_PROFILE", _TITLE_PROFILE); }
		}
    private static string _TITLE_LINKAGE = "帳戶綁定";
		public static string TITLE_LINKAGE {
			get { return GetString("TITLE_LINKAGE", _TITLE_LINKAGE); }
		}
    private static string _TITLE_SETTING = "遊戲設置";
		public static string TITLE_SETTING {
			get { return GetString("TITLE_SETTING", _TITLE_SETTING); }
		}
    private static string _TITLE_BONUS_CODE = "推廣碼";
		public static string TITLE_BONUS_CODE {
			get { return GetString("TITLE_BONUS_CODE", _TITLE_BONUS_CODE); }
		}
    private static string _TITLE_COPY_RIGHT = "版權資訊";
		public static string TITLE_COPY_RIGHT {
			get { return GetString("TITLE_COPY_RIGHT", _TITLE_COPY_RIGHT); }
		}
    private static string _TITLE_TERMS = "服務條款";
		public static string TITLE_TERMS {
			get { return GetString("TITLE_TERMS", _TITLE_TERMS); }
		}
    #endregion
	#region __BUTTONS__
	#endregion
	#region __DESCRIPTIONS__
	#endregion
	#region __NAMES__
    /// <summary>
    /// Two short labels under their own keys; SORTING_FRIEND further down shares FRIEND's fallback
    /// text but not its key.
    /// </summary>
    private static string _FRIEND = "朋友";
		public static string FRIEND {
			get { return GetString("FRIEND", _FRIEND); }
		}
    private static string _STRANGER = "陌生人";
		public static string STRANGER {
			get { return GetString("STRANGER", _STRANGER); }
		}
	#endregion
	#region __ALERTS__
    /// <summary>
    /// Alert texts start here. Where a fallback carries placeholders, any table value for the same
    /// key must keep the same markers, because the property returns either text and nothing tells
    /// the two apart.
    /// </summary>
    private static string _ALERT_EXCEED_HERO_COST = "很抱歉，隊伍裡有些英雄已經超越英雄COST的限制。 您不可以選這個隊伍來挑戰任務。";
		public static string ALERT_EXCEED_HERO_COST {
			get { return GetString("ALERT_EXCEED_HERO_COST", _ALERT_EXCEED_HERO_COST); }
		}
		
    /// <summary>
    /// Connection alerts with fixed text and no placeholders; table values for them can be reworded
    /// freely.
    /// </summary>
    private static string _ALERT_NO_CONNECTION_TITLE = "很抱歉，您的遊戲連接不到服務器。請打開您的上網功能。";
		public static string ALERT_NO_CONNECTION_TITLE {
			get { return GetString("ALERT_NO_CONNECTION_TITLE", _ALERT_NO_CONNECTION_TITLE); }
		}

    private static string _ALERT_CONNECTION_TIMEOUT_TITLE = "很抱歉，您的遊戲連接不到服務器。請到一個更強的通信地方再試一下。";
		public static string ALERT_CONNECTION_TIMEOUT_TITLE {
			get { return GetString("ALERT_CONNECTION_TIMEOUT_TITLE", _ALERT_CONNECTION_TIMEOUT_TITLE); }
		}
    /// <summary>
    /// This fallback uses a printf-style %d marker. string.Format fills only {n} markers, so given
    /// this text it returns the %d unchanged, and any substitution has to be done some other way,
    /// such as a string replace.
    /// </summary>
    private static string _ALERT_BONUS_GACHA_ROUND_POPUP = "恭喜您！在以下%d分鐘之內，在晶石扭蛋扭到4星以上的機會率會打打提升!";
		public static string ALERT_BONUS_GACHA_ROUND_POPUP {
			get { return GetString("ALERT_BONUS_GACHA_ROUND_POPUP", _ALERT_BONUS_GACHA_ROUND_POPUP); }
		}
    /// <summary>
    /// Two unnumbered %d markers: unlike {0} and {1}, they can only be told apart by their order of
    /// appearance, so values must be supplied left to right.
    /// </summary>
    private static string _ALERT_INCREASE_HERO_LIST_LIMIT_CONFIRM = "您的英雄表限制已被由%d 提升到%d！";
		public static string ALERT_INCREASE_HERO_LIST_LIMIT_CONFIRM {
			get { return GetString("ALERT_INCREASE_HERO_LIST_LIMIT_CONFIRM", _ALERT_INCREASE_HERO_LIST_LIMIT_CONFIRM); }
		}
    /// <summary>
    /// Same two-marker layout as the hero-limit text above, under a separate key.
    /// </summary>
    private static string _ALERT_INCREASE_EQUIPMENT_LIST_LIMIT_CONFIRM = "您的裝備表限制已被由%d 提升到%d！";
		public static string ALERT_INCREASE_EQUIPMENT_LIST_LIMIT_CONFIRM {
			get { return GetString("ALERT_INCREASE_EQUIPMENT_LIST_LIMIT_CONFIRM", _ALERT_INCREASE_EQUIPMENT_LIST_LIMIT_CONFIRM); }
		}
    private static string _ALERT_NO_TEAM_CAPTAIN_WARNING = "您的隊伍需要一個隊長！";
		public static string ALERT_NO_TEAM_CAPTAIN_WARNING {
			get { return GetString("ALERT_NO_TEAM_CAPTAIN_WARNING", _ALERT_NO_TEAM_CAPTAIN_WARNING); }
		}
    /// <summary>
    /// Two %d markers again, filled in reading order: the first value goes into the earlier marker
    /// and the second into the later one.
    /// </summary>
    private static string _ALERT_LOGIN_BONUS = "這是您連屬登錄的第%d天。 你得到 %d 黃金。";
		public static string ALERT_LOGIN_BONUS {
			get { return GetString("ALERT_LOGIN_BONUS", _ALERT_LOGIN_BONUS); }
		}
    /// <summary>
    /// Single %d marker at the end of the text.
    /// </summary>
    private static string _ALERT_SUCCESS_REDEEM_CODE = "您的獎勵是： %d";
		public static string ALERT_SUCCESS_REDEEM_CODE {
			get { return GetString("ALERT_SUCCESS_REDEEM_CODE", _ALERT_SUCCESS_REDEEM_CODE); }
		}
    private static string _ALERT_INVALID_REDEEM_CODE = "很抱歉，您所輸入的獎勵號碼有可能過期或則輸錯。";
		public static string ALERT_INVALID_REDEEM_CODE {
			get { return GetString("ALERT_INVALID_REDEEM_CODE", _ALERT_INVALID_REDEEM_CODE); }
		}
	private static string _ALERT_POWER_UP_SKILL_UP = "<stat>力強化: +%d <stat> <total stat #> (+%d) 剩餘數值: <10-##>";
		public static string ALERT_POWER_UP_SKILL_UP {
			get { return GetString("ALERT_POWER_UP_SKILL_UP", _ALERT_POWER_UP_SKILL_UP); }
		}
    /// <summary>
    /// Fixed text with no marker; any count it mentions is part of the literal, not a formatted
    /// value.
    /// </summary>
    private static string _ALERT_REFERRAL_RECEIVE_REWARD_SUCCESS = "享受您新得到的5顆星石吧！";
		public static string ALERT_REFERRAL_RECEIVE_REWARD_SUCCESS {
			get { return GetString("ALERT_REFERRAL_RECEIVE_REWARD_SUCCESS", _ALERT_REFERRAL_RECEIVE_REWARD_SUCCESS); }
		}
    private static string _ALERT_REFERRAL_RECEIVE_REWARD_FAIL = "您所輸入的推薦代碼有可能不對。";
		public static string ALERT_REFERRAL_RECEIVE_REWARD_FAIL {
			get { return GetString("ALERT_REFERRAL_RECEIVE_REWARD_FAIL", _ALERT_REFERRAL_RECEIVE_REWARD_FAIL); }
		}
    private static string _ALERT_BOOST_POWER_UP = "<stat>力強化: +%d <stat>： <total stat #> (+%d) 剩餘數值: <10-##>";
		public static string ALERT_BOOST_POWER_UP {
			get { return GetString("ALERT_BOOST_POWER_UP", _ALERT_BOOST_POWER_UP); }
		}
    private static string _ALERT_MULTIPLE_ACCOUNTS_LOGGING_IN = "另外一個電器有可能登入這個客戶。這個遊戲的進度有可能會被壞透。";
		public static string ALERT_MULTIPLE_ACCOUNTS_LOGGING_IN {
			get { return GetString("ALERT_MULTIPLE_ACCOUNTS_LOGGING_IN", _ALERT_MULTIPLE_ACCOUNTS_LOGGING_IN); }
		}
    /// <summary>
    /// %s is another printf-style marker; string.Format leaves it untouched, just as it does %d.
    /// </summary>
    private static string _ALERT_ACCOUNT_TIED_TO_CREATED_ACCOUNT = "您的遊戲現在是跟您的客戶連合。 電郵地址： %s";
		public static string ALERT_ACCOUNT_TIED_TO_CREATED_ACCOUNT {
			get { return GetString("ALERT_ACCOUNT_TIED_TO_CREATED_ACCOUNT", _ALERT_ACCOUNT_TIED_TO_CREATED_ACCOUNT); }
		}
    /// <summary>
    /// One %s marker at the end, after the full-width colon.
    /// </summary>
    private static string _ALERT_COMPLETED_HERO_COLLECTION = "您已把這個組合的英雄全部收藏啦！ 獎品: %s";
		public static string ALERT_COMPLETED_HERO_COLLECTION {
			get { return GetString("ALERT_COMPLETED_HERO_COLLECTION", _ALERT_COMPLETED_HERO_COLLECTION); }
		}
    /// <summary>
    /// One %d marker in the middle of the sentence.
    /// </summary>
    private static string _ALERT_EQUIP_LIST_FULL = "很抱歉，您已經達到你裝備數量的限度%d了。 您不可以挑戰任務或買裝備。";
		public static string ALERT_EQUIP_LIST_FULL {
			get { return GetString("ALERT_EQUIP_LIST_FULL", _ALERT_EQUIP_LIST_FULL); }
		}
    private static string _ALERT_HERO_LIST_FULL = "很抱歉，您已經達到你英雄數量的限度%d了。 您不可以挑戰任務或扭英雄。";
		public static string ALERT_HERO_LIST_FULL {
			get { return GetString("ALERT_HERO_LIST_FULL", _ALERT_HERO_LIST_FULL); }
		}
    /// <summary>
    /// Three insufficient-resource alerts share one sentence frame; the offline region below adds
    /// more in the same form under their own keys.
    /// </summary>
    private static string _ALERT_INSUFFICIENT_COINS = "很抱歉，您不夠黃金來完成這個進程";
		public static string ALERT_INSUFFICIENT_COINS {
			get { return GetString("ALERT_INSUFFICIENT_COINS", _ALERT_INSUFFICIENT_COINS); }
		}
    private static string _ALERT_INSUFFICIENT_DIAMONDS = "很抱歉，您不夠鑽石來完成這個進程";
		public static string ALERT_INSUFFICIENT_DIAMONDS {
			get { return GetString("ALERT_INSUFFICIENT_DIAMONDS", _ALERT_INSUFFICIENT_DIAMONDS); }
		}
    private static string _ALERT_INSUFFICIENT_FRIEND_POINT = "很抱歉，您不夠朋友點數來完成這個進程";
		public static string ALERT_INSUFFICIENT_FRIEND_POINT {
			get { return GetString("ALERT_INSUFFICIENT_FRIEND_POINT", _ALERT_INSUFFICIENT_FRIEND_POINT); }
		}
    private static string _ALERT_ISLAND_SEARCH = "您可以由街市的商人買探索證。";
		public static string ALERT_ISLAND_SEARCH {
			get { return GetString("ALERT_ISLAND_SEARCH", _ALERT_ISLAND_SEARCH); }
		}
    /// <summary>
    /// One %d marker in the second sentence.
    /// </summary>
    private static string _ALERT_ISLAND_SEARCH2 = "您想現在完成探索嗎？ 您只可以得到%d寶物。";
		public static string ALERT_ISLAND_SEARCH2 {
			get { return GetString("ALERT_ISLAND_SEARCH2", _ALERT_ISLAND_SEARCH2); }
		}
    /// <summary>
    /// Composite {0}: string.Format with 5 puts 5 where the marker stands; the rest of the sentence
    /// stays as written.
    /// </summary>
    private static string _ALERT_CONTINUE = "是否確定使用 {0} 粒星石進行復活？";
		public static string ALERT_CONTINUE {
			get { return GetString("ALERT_CONTINUE", _ALERT_CONTINUE); }
		}
	private static string _ALERT_CONTINUE_VIDEO = "是否觀看一次影片進行復活？";
		public static string ALERT_CONTINUE_VIDEO {
			get { return GetString("ALERT_CONTINUE_VIDEO", _ALERT_CONTINUE_VIDEO); }
		}
    /// <summary>
    /// One {0} marker in mid-sentence, filled by composite formatting.
    /// </summary>
    private static string _SHOP_REFRESH_CONFIRM = "是否使用{0}刷新商店內容？";
		public static string SHOP_REFRESH_CONFIRM {
			get { return GetString("SHOP_REFRESH_CONFIRM", _SHOP_REFRESH_CONFIRM); }
		}
    /// <summary>
    /// This and the following eight purchase confirmations share one fallback with a single leading
    /// {0}. Because each has its own key, the table can word each purchase differently while all of
    /// them still take the same one-argument format.
    /// </summary>
    private static string _SHOP_BUY_ENERGY_CONFIRM = "{0}. 買嗎？";
		public static string SHOP_BUY_ENERGY_CONFIRM {
			get { return GetString("SHOP_BUY_ENERGY_CONFIRM", _SHOP_BUY_ENERGY_CONFIRM); }
		}
    private static string _SHOP_BUY_CARD_SLOT_CONFIRM = "{0}. 買嗎？";
		public static string SHOP_BUY_CARD_SLOT_CONFIRM {
			get { return GetString("SHOP_BUY_CARD_SLOT_CONFIRM", _SHOP_BUY_CARD_SLOT_CONFIRM); }
		}
    private static string _SHOP_BUY_EQUIP_SLOT_CONFIRM = "{0}. 買嗎？";
		public static string SHOP_BUY_EQUIP_SLOT_CONFIRM {
			get { return GetString("SHOP_BUY_EQUIP_SLOT_CONFIRM", _SHOP_BUY_EQUIP_SLOT_CONFIRM); }
		}
    private static string _SHOP_BUY_EQUIPMENT_CONFIRM = "{0}. 買嗎？";
		public static string SHOP_BUY_EQUIPMENT_CONFIRM {
			get { return GetString("SHOP_BUY_EQUIPMENT_CONFIRM", _SHOP_BUY_EQUIPMENT_CONFIRM); }
		}
    private static string _SHOP_BUY_CARD_CONFIRM = "{0}. 買嗎？";
		public static string SHOP_BUY_CARD_CONFIRM {
			get { return GetString("SHOP_BUY_CARD_CONFIRM", _SHOP_BUY_CARD_CONFIRM); }
		}
	private static string _SHOP_BUY_EXPLORERKEY_CONFIRM = "{0}. 買嗎？";
		public static string SHOP_BUY_EXPLORERKEY_CONFIRM {
			get { return GetString("SHOP_BUY_EXPLORERKEY_CONFIRM", _SHOP_BUY_EXPLORERKEY_CONFIRM); }
		}
	private static string _SHOP_BUY_MYSTERYBAGTICKET_CONFIRM = "{0}. 買嗎？";
		public static string SHOP_BUY_MYSTERYBAGTICKET_CONFIRM {
			get { return GetString("SHOP_BUY_MYSTERYBAGTICKET_CONFIRM", _SHOP_BUY_MYSTERYBAGTICKET_CONFIRM); }
		}
    private static string _SHOP_BUY_MONEY_CONFIRM = "{0}. 買嗎？";
		public static string SHOP_BUY_MONEY_CONFIRM {
			get { return GetString("SHOP_BUY_MONEY_CONFIRM", _SHOP_BUY_MONEY_CONFIRM); }
		}
    private static string _SHOP_BUY_DIAMOND_CONFIRM = "{0}. 買嗎？";
		public static string SHOP_BUY_DIAMOND_CONFIRM {
			get { return GetString("SHOP_BUY_DIAMOND_CONFIRM", _SHOP_BUY_DIAMOND_CONFIRM); }
		}
    /// <summary>
    /// The candy shop's success and sold-out texts fall back to short English words, while its
    /// greeting lines below fall back to localized text; each has its own key.
    /// </summary>
    private static string _SHOP_CANDY_BUY_SUCCESS_DIALOGUE = "success";
		public static string SHOP_CANDY_BUY_SUCCESS_DIALOGUE {
			get { return GetString("SHOP_CANDY_BUY_SUCCESS_DIALOGUE", _SHOP_CANDY_BUY_SUCCESS_DIALOGUE); }
		}
    private static string _SHOP_CANDY_SOLD_OUT_DIALOGUE = "sold out";
		public static string SHOP_CANDY_SOLD_OUT_DIALOGUE {
			get { return GetString("SHOP_CANDY_SOLD_OUT_DIALOGUE", _SHOP_CANDY_SOLD_OUT_DIALOGUE); }
		}
    /// <summary>
    /// Three greeting variants share one fallback. Until the table supplies distinct values,
    /// DIALOGUE1, 2 and 3 return identical text, so choosing among them shows no visible
    /// difference.
    /// </summary>
    private static string _SHOP_CANDY_DIALOGUE1 = "來交換糖果吧。";
		public static string SHOP_CANDY_DIALOGUE1 {
			get { return GetString("SHOP_CANDY_DIALOGUE1", _SHOP_CANDY_DIALOGUE1); }
		}
    private static string _SHOP_CANDY_DIALOGUE2 = "來交換糖果吧。";
		public static string SHOP_CANDY_DIALOGUE2 {
			get { return GetString("SHOP_CANDY_DIALOGUE2", _SHOP_CANDY_DIALOGUE2); }
		}
    private static string _SHOP_CANDY_DIALOGUE3 = "來交換糖果吧。";
		public static string SHOP_CANDY_DIALOGUE3 {
			get { return GetString("SHOP_CANDY_DIALOGUE3", _SHOP_CANDY_DIALOGUE3); }
		}
	
    /// <summary>
    /// The store repeats the candy shop's layout: success, sold-out, three greetings and a refresh
    /// text, each under its own key.
    /// </summary>
    private static string _SHOP_STORE_BUY_SUCCESS_DIALOGUE = "success";
		public static string SHOP_STORE_BUY_SUCCESS_DIALOGUE {
			get { return GetString("SHOP_STORE_BUY_SUCCESS_DIALOGUE", _SHOP_STORE_BUY_SUCCESS_DIALOGUE); }
		}
    private static string _SHOP_STORE_SOLD_OUT_DIALOGUE = "sold out";
		public static string SHOP_STORE_SOLD_OUT_DIALOGUE {
			get { return GetString("SHOP_STORE_SOLD_OUT_DIALOGUE", _SHOP_STORE_SOLD_OUT_DIALOGUE); }
		}
    private static string _SHOP_STORE_DIALOGUE1 = "我這裡什麼都有！";
		public static string SHOP_STORE_DIALOGUE1 {
			get { return GetString("SHOP_STORE_DIALOGUE1", _SHOP_STORE_DIALOGUE1); }
		}
    private static string _SHOP_STORE_DIALOGUE2 = "我這裡什麼都有！";
		public static string SHOP_STORE_DIALOGUE2 {
			get { return GetString("SHOP_STORE_DIALOGUE2", _SHOP_STORE_DIALOGUE2); }
		}
    private static string _SHOP_STORE_DIALOGUE3 = "我這裡什麼都有！";
		public static string SHOP_STORE_DIALOGUE3 {
			get { return GetString("SHOP_STORE_DIALOGUE3", _SHOP_STORE_DIALOGUE3); }
		}
    /// <summary>
    /// Refresh confirmation for the store; the special shop below has a parallel key with the same
    /// fallback.
    /// </summary>
    private static string _SHOP_STORE_REFRESH_DIALOGUE = "refresh success";
		public static string SHOP_STORE_REFRESH_DIALOGUE {
			get { return GetString("SHOP_STORE_REFRESH_DIALOGUE", _SHOP_STORE_REFRESH_DIALOGUE); }
		}
	
    /// <summary>
    /// Coin shop texts: a success line plus three greeting variants that start out identical.
    /// </summary>
    private static string _SHOP_BUY_COIN_BUY_SUCCESS_DIALOGUE = "success";
		public static string SHOP_BUY_COIN_BUY_SUCCESS_DIALOGUE {
			get { return GetString("SHOP_BUY_COIN_BUY_SUCCESS_DIALOGUE", _SHOP_BUY_COIN_BUY_SUCCESS_DIALOGUE); }
		}
    private static string _SHOP_BUY_COIN_DIALOGUE1 = "客人要兌換金幣嗎？";
		public static string SHOP_BUY_COIN_DIALOGUE1 {
			get { return GetString("SHOP_BUY_COIN_DIALOGUE1", _SHOP_BUY_COIN_DIALOGUE1); }
		}
    private static string _SHOP_BUY_COIN_DIALOGUE2 = "客人要兌換金幣嗎？";
		public static string SHOP_BUY_COIN_DIALOGUE2 {
			get { return GetString("SHOP_BUY_COIN_DIALOGUE2", _SHOP_BUY_COIN_DIALOGUE2); }
		}
    private static string _SHOP_BUY_COIN_DIALOGUE3 = "客人要兌換金幣嗎？";
		public static string SHOP_BUY_COIN_DIALOGUE3 {
			get { return GetString("SHOP_BUY_COIN_DIALOGUE3", _SHOP_BUY_COIN_DIALOGUE3); }
		}
	
    /// <summary>
    /// Slot shop texts in the same success-plus-three-variants layout.
    /// </summary>
    private static string _SHOP_BUY_SLOT_BUY_SUCCESS_DIALOGUE = "success";
		public static string SHOP_BUY_SLOT_BUY_SUCCESS_DIALOGUE {
			get { return GetString("SHOP_BUY_SLOT_BUY_SUCCESS_DIALOGUE", _SHOP_BUY_SLOT_BUY_SUCCESS_DIALOGUE); }
		}
    private static string _SHOP_BUY_SLOT_DIALOGUE1 = "擴大欄位就可以存放更多的東西啦。";
		public static string SHOP_BUY_SLOT_DIALOGUE1 {
			get { return GetString("SHOP_BUY_SLOT_DIALOGUE1", _SHOP_BUY_SLOT_DIALOGUE1); }
		}
    private static string _SHOP_BUY_SLOT_DIALOGUE2 = "擴大欄位就可以存放更多的東西啦。";
		public static string SHOP_BUY_SLOT_DIALOGUE2 {
			get { return GetString("SHOP_BUY_SLOT_DIALOGUE2", _SHOP_BUY_SLOT_DIALOGUE2); }
		}
    private static string _SHOP_BUY_SLOT_DIALOGUE3 = "擴大欄位就可以存放更多的東西啦。";
		public static string SHOP_BUY_SLOT_DIALOGUE3 {
			get { return GetString("SHOP_BUY_SLOT_DIALOGUE3", _SHOP_BUY_SLOT_DIALOGUE3); }
		}
	
    /// <summary>
    /// Special shop texts; the greetings share their fallback with the store's, but the keys
    /// differ, so the table can separate them.
    /// </summary>
    private static string _SHOP_SPECIAL_BUY_SUCCESS_DIALOGUE = "success";
		public static string SHOP_SPECIAL_BUY_SUCCESS_DIALOGUE {
			get { return GetString("SHOP_SPECIAL_BUY_SUCCESS_DIALOGUE", _SHOP_SPECIAL_BUY_SUCCESS_DIALOGUE); }
		}
    private static string _SHOP_SPECIAL_SOLD_OUT_DIALOGUE = "sold out";
		public static string SHOP_SPECIAL_SOLD_OUT_DIALOGUE {
			get { return GetString("SHOP_SPECIAL_SOLD_OUT_DIALOGUE", _SHOP_SPECIAL_SOLD_OUT_DIALOGUE); }
		}
    private static string _SHOP_SPECIAL_DIALOGUE1 = "我這裡什麼都有！";
		public static string SHOP_SPECIAL_DIALOGUE1 {
			get { return GetString("SHOP_SPECIAL_DIALOGUE1", _SHOP_SPECIAL_DIALOGUE1); }
		}
    private static string _SHOP_SPECIAL_DIALOGUE2 = "我這裡什麼都有！";
		public static string SHOP_SPECIAL_DIALOGUE2 {
			get { return GetString("SHOP_SPECIAL_DIALOGUE2", _SHOP_SPECIAL_DIALOGUE2); }
		}
    private static string _SHOP_SPECIAL_DIALOGUE3 = "我這裡什麼都有！";
		public static string SHOP_SPECIAL_DIALOGUE3 {
			get { return GetString("SHOP_SPECIAL_DIALOGUE3", _SHOP_SPECIAL_DIALOGUE3); }
		}
    private static string _SHOP_SPECIAL_REFRESH_DIALOGUE = "refresh success";
		public static string SHOP_SPECIAL_REFRESH_DIALOGUE {
			get { return GetString("SHOP_SPECIAL_REFRESH_DIALOGUE", _SHOP_SPECIAL_REFRESH_DIALOGUE); }
		}

    /// <summary>
    /// Lucky-bag shop texts in the same layout, again with three identical greeting fallbacks.
    /// </summary>
    private static string _SHOP_LUCKY_BAG_BUY_SUCCESS_DIALOGUE = "success";
		public static string SHOP_LUCKY_BAG_BUY_SUCCESS_DIALOGUE {
			get { return GetString("SHOP_LUCKY_BAG_BUY_SUCCESS_DIALOGUE", _SHOP_LUCKY_BAG_BUY_SUCCESS_DIALOGUE); }
		}
    private static string _SHOP_LUCKY_BAG_DIALOGUE1 = "來抽福袋吧！什麼都可能會抽到喲！";
		public static string SHOP_LUCKY_BAG_DIALOGUE1 {
			get { return GetString("SHOP_LUCKY_BAG_DIALOGUE1", _SHOP_LUCKY_BAG_DIALOGUE1); }
		}
    private static string _SHOP_LUCKY_BAG_DIALOGUE2 = "來抽福袋吧！什麼都可能會抽到喲！";
		public static string SHOP_LUCKY_BAG_DIALOGUE2 {
			get { return GetString("SHOP_LUCKY_BAG_DIALOGUE2", _SHOP_LUCKY_BAG_DIALOGUE2); }
		}
    private static string _SHOP_LUCKY_BAG_DIALOGUE3 = "來抽福袋吧！什麼都可能會抽到喲！";
		public static string SHOP_LUCKY_BAG_DIALOGUE3 {
			get { return GetString("SHOP_LUCKY_BAG_DIALOGUE3", _SHOP_LUCKY_BAG_DIALOGUE3); }
		}
	
    /// <summary>
    /// Diamond shop texts; here the three greeting variants fall back to one English sentence.
    /// </summary>
    private static string _SHOP_BUY_DIAMOND_BUY_SUCCESS_DIALOGUE = "success";
		public static string SHOP_BUY_DIAMOND_BUY_SUCCESS_DIALOGUE {
			get { return GetString("SHOP_BUY_DIAMOND_BUY_SUCCESS_DIALOGUE", _SHOP_BUY_DIAMOND_BUY_SUCCESS_DIALOGUE); }
		}
    private static string _SHOP_BUY_DIAMOND_DIALOGUE1 = "There is a limit as to how many diamonds a player can exchange for coins per day.";
		public static string SHOP_BUY_DIAMOND_DIALOGUE1 {
			get { return GetString("SHOP_BUY_DIAMOND_DIALOGUE1", _SHOP_BUY_DIAMOND_DIALOGUE1); }
		}
    private static string _SHOP_BUY_DIAMOND_DIALOGUE2 = "There is a limit as to how many diamonds a player can exchange for coins per day.";
		public static string SHOP_BUY_DIAMOND_DIALOGUE2 {
			get { return GetString("SHOP_BUY_DIAMOND_DIALOGUE2", _SHOP_BUY_DIAMOND_DIALOGUE2); }
		}
    private static string _SHOP_BUY_DIAMOND_DIALOGUE3 = "There is a limit as to how many diamonds a player can exchange for coins per day.";
		public static string SHOP_BUY_DIAMOND_DIALOGUE3 {
			get { return GetString("SHOP_BUY_DIAMOND_DIALOGUE3", _SHOP_BUY_DIAMOND_DIALOGUE3); }
		}
    /// <summary>
    /// Two %s markers filled in reading order: the first value goes before the second in the
    /// sentence.
    /// </summary>
    private static string _ALERT_NAME_CHANGE_CONFIRM = "您想把你的名字由%s改為%s嗎？";
		public static string ALERT_NAME_CHANGE_CONFIRM {
			get { return GetString("ALERT_NAME_CHANGE_CONFIRM", _ALERT_NAME_CHANGE_CONFIRM); }
		}
    private static string _ALERT_ACCOUNT_CREATION_REMINDER = "如果您想您的遊戲進度保證，請創建一個玩家客戶，或連鎖您的遊戲在社交網站客戶裡。";
		public static string ALERT_ACCOUNT_CREATION_REMINDER {
			get { return GetString("ALERT_ACCOUNT_CREATION_REMINDER", _ALERT_ACCOUNT_CREATION_REMINDER); }
		}
    /// <summary>
    /// Two %d markers, first and second value in order of appearance.
    /// </summary>
    private static string _ALERT_EQUIPMENT_POWER_UP = "用 %d 黃金來合成 %d 裝備？";
		public static string ALERT_EQUIPMENT_POWER_UP {
			get { return GetString("ALERT_EQUIPMENT_POWER_UP", _ALERT_EQUIPMENT_POWER_UP); }
		}

	/// <summary>
	/// Two composite markers and a newline. The \n in this C# literal is already a real line break,
	/// while the same break stored in the table as backslash-n is turned into one by GetString, so
	/// both sources render on two lines. Formatting with 3 and 30 puts 3 in {0} and 30 in {1}.
	/// </summary>
	private static string _ALERT_PAL_POINTS_GAINED__200__ = "您的隊長英雄幫了{0}人完成他們的任務。\n 您得到{1}友情分。";
		public static string ALERT_PAL_POINTS_GAINED__200__ {
			get { return GetString("ALERT_PAL_POINTS_GAINED__200__", _ALERT_PAL_POINTS_GAINED__200__); }
		}
    /// <summary>
    /// Two variants share this fallback; each mixes a %s and a %d marker, in that order.
    /// </summary>
    private static string _ALERT_GACHA_RARITY_INCREASE_CHANCE_POPUP = "您現在可以更加容易在%s得到稀有的英雄啦！ 這個難得的機會只會在%d生效。";
		public static string ALERT_GACHA_RARITY_INCREASE_CHANCE_POPUP {
			get { return GetString("ALERT_GACHA_RARITY_INCREASE_CHANCE_POPUP", _ALERT_GACHA_RARITY_INCREASE_CHANCE_POPUP); }
		}
    private static string _ALERT_GACHA_RARITY_INCREASE_CHANCE_POPUP2 = "您現在可以更加容易在%s得到稀有的英雄啦！ 這個難得的機會只會在%d生效。";
		public static string ALERT_GACHA_RARITY_INCREASE_CHANCE_POPUP2 {
			get { return GetString("ALERT_GACHA_RARITY_INCREASE_CHANCE_POPUP2", _ALERT_GACHA_RARITY_INCREASE_CHANCE_POPUP2); }
		}
    /// <summary>
    /// %d marker inside full-width parentheses.
    /// </summary>
    private static string _ALERT_MAXED_OUT_PAL_POINTS_ALERT = "您已經爆滿您的友情分的限制 （%d）。 您之後所得到的友情分會被消失。";
		public static string ALERT_MAXED_OUT_PAL_POINTS_ALERT {
			get { return GetString("ALERT_MAXED_OUT_PAL_POINTS_ALERT", _ALERT_MAXED_OUT_PAL_POINTS_ALERT); }
		}
    /// <summary>
    /// Two related account texts under separate keys; neither carries a marker.
    /// </summary>
    private static string _ALERT_SWITCH_ACCOUNTS = "如果您想用不同的客戶來玩，請輸入您的客戶名稱跟密碼。 警告，這個客戶會在遊戲結束被註銷。";
		public static string ALERT_SWITCH_ACCOUNTS {
			get { return GetString("ALERT_SWITCH_ACCOUNTS", _ALERT_SWITCH_ACCOUNTS); }
		}
    private static string _ALERT_SWITCH_ACCOUNTS2 = "請輸入你新的密碼";
		public static string ALERT_SWITCH_ACCOUNTS2 {
			get { return GetString("ALERT_SWITCH_ACCOUNTS2", _ALERT_SWITCH_ACCOUNTS2); }
		}
    /// <summary>
    /// Several unnumbered %d markers in a row, filled strictly in reading order.
    /// </summary>
    private static string _ALERT_SELL_HEROES = "Lv. %d %d 總價: %d 現在使用 稀有";
		public static string ALERT_SELL_HEROES {
			get { return GetString("ALERT_SELL_HEROES", _ALERT_SELL_HEROES); }
		}
    private static string _ALERT_SELL_EQUIPMENT = " %d 總價: %d 現在使用 稀有";
		public static string ALERT_SELL_EQUIPMENT {
			get { return GetString("ALERT_SELL_EQUIPMENT", _ALERT_SELL_EQUIPMENT); }
		}
    /// <summary>
    /// Fixed warning text with no marker.
    /// </summary>
    private static string _ALERT_RARITY_HERO_WARNING = "這些是稀有英雄（3星以上）。繼續嗎？";
		public static string ALERT_RARITY_HERO_WARNING {
			get { return GetString("ALERT_RARITY_HERO_WARNING", _ALERT_RARITY_HERO_WARNING); }
		}
    private static string _ALERT_SELL_EQUIPMENT_WARNING = "這些是稀有裝備（2星以上）。";
		public static string ALERT_SELL_EQUIPMENT_WARNING {
			get { return GetString("ALERT_SELL_EQUIPMENT_WARNING", _ALERT_SELL_EQUIPMENT_WARNING); }
		}
    /// <summary>
    /// Total-price confirmations for heroes and equipment, each ending in one %d marker.
    /// </summary>
    private static string _ALERT_SELL_HERO_CONFIRM = "您所選的英雄的全部賣價是: %d";
		public static string ALERT_SELL_HERO_CONFIRM {
			get { return GetString("ALERT_SELL_HERO_CONFIRM", _ALERT_SELL_HERO_CONFIRM); }
		}
    private static string _ALERT_SELL_EQUIPMENT_CONFIRM = "您所選的裝備的全部賣價是: %d";
		public static string ALERT_SELL_EQUIPMENT_CONFIRM {
			get { return GetString("ALERT_SELL_EQUIPMENT_CONFIRM", _ALERT_SELL_EQUIPMENT_CONFIRM); }
		}
    /// <summary>
    /// One %s marker before the question.
    /// </summary>
    private static string _ALERT_CANCEL_FRIEND_REQUEST = "取消%s的請求信？";
		public static string ALERT_CANCEL_FRIEND_REQUEST {
			get { return GetString("ALERT_CANCEL_FRIEND_REQUEST", _ALERT_CANCEL_FRIEND_REQUEST); }
		}
    private static string _ALERT_ACCEPT_FRIEND_REQUEST = "接受playername>的請求信？";
		public static string ALERT_ACCEPT_FRIEND_REQUEST {
			get { return GetString("ALERT_ACCEPT_FRIEND_REQUEST", _ALERT_ACCEPT_FRIEND_REQUEST); }
		}
    private static string _ALERT_REJECT_FRIEND_REQUEST = "拒絕playername>的請求信？";
		public static string ALERT_REJECT_FRIEND_REQUEST {
			get { return GetString("ALERT_REJECT_FRIEND_REQUEST", _ALERT_REJECT_FRIEND_REQUEST); }
		}
    /// <summary>
    /// Search confirmations: the free variant has one %d, the coupon variant below has two in
    /// reading order.
    /// </summary>
    private static string _ALERT_ISLAND_SEARCH_CONFIRMATION__FREE_ = "您可以在每%d鐘頭可以獲得一個寶物。 您有機會獲得：";
		public static string ALERT_ISLAND_SEARCH_CONFIRMATION__FREE_ {
			get { return GetString("ALERT_ISLAND_SEARCH_CONFIRMATION__FREE_", _ALERT_ISLAND_SEARCH_CONFIRMATION__FREE_); }
		}
	private static string _ALERT_ISLAND_SEARCH_CONFIRMATION__COUPON_ = "您可以在每%d鐘頭可以獲得一個寶物。用一個探索證來探索多一個島嗎？ 您有機會獲得： 您有 %d 探索證。";
		public static string ALERT_ISLAND_SEARCH_CONFIRMATION__COUPON_ {
			get { return GetString("ALERT_ISLAND_SEARCH_CONFIRMATION__COUPON_", _ALERT_ISLAND_SEARCH_CONFIRMATION__COUPON_); }
		}
    /// <summary>
    /// The second %d and the %s are written back to back, so the two values end up adjacent with no
    /// space between them.
    /// </summary>
    private static string _ALERT_SEARCH_REPORT = "您可以免費得到%d個寶物！ 您可以再選多些寶物。 每一個寶物價值%d%s。";
		public static string ALERT_SEARCH_REPORT {
			get { return GetString("ALERT_SEARCH_REPORT", _ALERT_SEARCH_REPORT); }
		}
    /// <summary>
    /// Same sentence frame as ALERT_HERO_LIST_FULL with a different ending, under its own key.
    /// </summary>
    private static string _ALERT_HERO_LIST_FULL2 = "很抱歉，您已經達到你英雄數量的限度%d了。 您不可以挑戰任務或扭蛋。";
		public static string ALERT_HERO_LIST_FULL2 {
			get { return GetString("ALERT_HERO_LIST_FULL2", _ALERT_HERO_LIST_FULL2); }
		}
    /// <summary>
    /// Composite {0} in mid-sentence; string.Format with 10 puts 10 there.
    /// </summary>
    private static string _ALERT_NOT_ENOUGH_STAMINA = "您不夠能量來挑戰這個任務。你可以用{0}顆星石充滿您的能量。";
		public static string ALERT_NOT_ENOUGH_STAMINA {
			get { return GetString("ALERT_NOT_ENOUGH_STAMINA", _ALERT_NOT_ENOUGH_STAMINA); }
		}
    private static string _ALERT_REFILL_STAMINA = "您想不想用{0}顆星石回復您的能量？";
		public static string ALERT_REFILL_STAMINA {
			get { return GetString("ALERT_REFILL_STAMINA", _ALERT_REFILL_STAMINA); }
		}
    /// <summary>
    /// One %s marker near the start of the text.
    /// </summary>
    private static string _ALERT_FRIEND_REQUEST_SENT = "您的請求信已經送了給%s。 如果他接受,您會在您的消息收到通知。";
		public static string ALERT_FRIEND_REQUEST_SENT {
			get { return GetString("ALERT_FRIEND_REQUEST_SENT", _ALERT_FRIEND_REQUEST_SENT); }
		}
    /// <summary>
    /// These two keys share identical fallback text ending in a %d marker.
    /// </summary>
    private static string _ALERT_YOUR_FRIEND_LIST_IS_FULL = "您可以遲一點用他的ID來尋找這一位玩家。 ID: %d";
		public static string ALERT_YOUR_FRIEND_LIST_IS_FULL {
			get { return GetString("ALERT_YOUR_FRIEND_LIST_IS_FULL", _ALERT_YOUR_FRIEND_LIST_IS_FULL); }
		}
    private static string _ALERT__PLAYERNAME__S_FRIEND_LIST_IS_FULL = "您可以遲一點用他的ID來尋找這一位玩家。 ID: %d";
		public static string ALERT__PLAYERNAME__S_FRIEND_LIST_IS_FULL {
			get { return GetString("ALERT__PLAYERNAME__S_FRIEND_LIST_IS_FULL", _ALERT__PLAYERNAME__S_FRIEND_LIST_IS_FULL); }
		}
    /// <summary>
    /// Two composite markers and a real newline; the second line follows the \n with a leading
    /// space.
    /// </summary>
    private static string _ALERT_PARTNER_PLAYER__NOT_FRIEND_LIST_ = "為了感謝您帶{0}的隊長英雄，您會得到{1}友情分。 \n 成為好友會得到更多友情分。送友情邀請信？";
		public static string ALERT_PARTNER_PLAYER__NOT_FRIEND_LIST_ {
			get { return GetString("ALERT_PARTNER_PLAYER__NOT_FRIEND_LIST_", _ALERT_PARTNER_PLAYER__NOT_FRIEND_LIST_); }
		}
	
    /// <summary>
    /// A Unity rich-text colour tag wraps the composite marker, so string.Format with 12 puts 12
    /// inside the coloured span. A table value should keep the tag pair and {0}, or the colour or
    /// the number is lost.
    /// </summary>
    private static string _ALERT_BATTLE_RESULT_LEVEL_UP = "玩家等級提升至 <color=#D27200>LV {0}</color>！";
		public static string ALERT_BATTLE_RESULT_LEVEL_UP {
			get { return GetString("ALERT_BATTLE_RESULT_LEVEL_UP", _ALERT_BATTLE_RESULT_LEVEL_UP); }
		}
    /// <summary>
    /// Same pattern, but the coloured span covers only the label and {0} sits outside it, so the
    /// formatted value stays in the default colour.
    /// </summary>
    private static string _ALERT_BATTLE_RESULT_MAX_AP = "<color=#D27200>AP 上限</color>增加至 {0}。";
		public static string ALERT_BATTLE_RESULT_MAX_AP {
			get { return GetString("ALERT_BATTLE_RESULT_MAX_AP", _ALERT_BATTLE_RESULT_MAX_AP); }
		}
    private static string _ALERT_BATTLE_RESULT_TEAM_COST_UP = "<color=#D27200>隊伍空間上限</color>增加至 {0}。";
		public static string ALERT_BATTLE_RESULT_TEAM_COST_UP {
			get { return GetString("ALERT_BATTLE_RESULT_TEAM_COST_UP", _ALERT_BATTLE_RESULT_TEAM_COST_UP); }
		}
    private static string _ALERT_BATTLE_RESULT_FRIEND_SLOT_UP = "<color=#D27200>朋友上限</color>增加至 {0}。";
		public static string ALERT_BATTLE_RESULT_FRIEND_SLOT_UP {
			get { return GetString("ALERT_BATTLE_RESULT_FRIEND_SLOT_UP", _ALERT_BATTLE_RESULT_FRIEND_SLOT_UP); }
		}
    private static string _ALERT_BATTLE_RESULT_HERO_SLOT_UP = "<color=#D27200>英雄上限</color>增加至 {0}。";
		public static string ALERT_BATTLE_RESULT_HERO_SLOT_UP {
			get { return GetString("ALERT_BATTLE_RESULT_HERO_SLOT_UP", _ALERT_BATTLE_RESULT_HERO_SLOT_UP); }
		}
    private static string _ALERT_BATTLE_RESULT_EQUIP_SLOT_UP = "<color=#D27200>裝備上限</color>增加至 {0}。";
		public static string ALERT_BATTLE_RESULT_EQUIP_SLOT_UP {
			get { return GetString("ALERT_BATTLE_RESULT_EQUIP_SLOT_UP", _ALERT_BATTLE_RESULT_EQUIP_SLOT_UP); }
		}
    /// <summary>
    /// Plain {0} with no colour tag.
    /// </summary>
    private static string _ALERT_BATTLE_RESULT_AP = "AP回復 {0}。";
		public static string ALERT_BATTLE_RESULT_AP {
			get { return GetString("ALERT_BATTLE_RESULT_AP", _ALERT_BATTLE_RESULT_AP); }
		}
	
    private static string _ALERT_DELETE_FRIEND = "是否刪除朋友？";
		public static string ALERT_DELETE_FRIEND {
			get { return GetString("ALERT_DELETE_FRIEND", _ALERT_DELETE_FRIEND); }
		}
	
    /// <summary>
    /// {0} sits inside the colour tag, so the formatted value is tinted and the surrounding words
    /// are not.
    /// </summary>
    private static string _GACHA_GEM_DES = "每次使用星石 <color=#D27200>{0}</color> 粒";
		public static string GACHA_GEM_DES {
			get { return GetString("GACHA_GEM_DES", _GACHA_GEM_DES); }
		}
    private static string _GACHA_FRIEND_DES = "每次使用友情點數 <color=#D27200>{0}</color> 點";
		public static string GACHA_FRIEND_DES {
			get { return GetString("GACHA_FRIEND_DES", _GACHA_FRIEND_DES); }
		}
    /// <summary>
    /// Two composite markers: {0} comes first in the sentence and {1} second, so string.Format with
    /// 50 and 5 puts 50 in the first slot and 5 in the second.
    /// </summary>
    private static string _GACHA_GEM_CONFIRM	= "是否使用{0}粒星石購買{1}個扭蛋？";
		public static string GACHA_GEM_CONFIRM {
			get { return GetString("GACHA_GEM_CONFIRM", _GACHA_GEM_CONFIRM); }
		}
    private static string _GACHA_FRIEND_CONFIRM	 = "是否使用{0}點朋友點數購買{1}個扭蛋？";
		public static string GACHA_FRIEND_CONFIRM {
			get { return GetString("GACHA_FRIEND_CONFIRM", _GACHA_FRIEND_CONFIRM); }
		}
	
    /// <summary>
    /// Search progress labels; two of them have a space between their characters, which is kept as
    /// part of the literal.
    /// </summary>
    private static string _SEARCH_ISLAND_SEARCHING = "搜索中...";
		public static string SEARCH_ISLAND_SEARCHING {
			get { return GetString("SEARCH_ISLAND_SEARCHING", _SEARCH_ISLAND_SEARCHING); }
		}
    private static string _SEARCH_ISLAND_SEARCH_END = "探索完成";
		public static string SEARCH_ISLAND_SEARCH_END {
			get { return GetString("SEARCH_ISLAND_SEARCH_END", _SEARCH_ISLAND_SEARCH_END); }
		}
    private static string _SEARCH_ISLAND_SUCCESS = "完 成";
		public static string SEARCH_ISLAND_SUCCESS {
			get { return GetString("SEARCH_ISLAND_SUCCESS", _SEARCH_ISLAND_SUCCESS); }
		}
    private static string _SEARCH_ISLAND_SEARCH = "搜 尋";
		public static string SEARCH_ISLAND_SEARCH {
			get { return GetString("SEARCH_ISLAND_SEARCH", _SEARCH_ISLAND_SEARCH); }
		}
	
    /// <summary>
    /// One {0} marker at the end for the remaining time.
    /// </summary>
    private static string _SPECIAL_EVENT_TIME_LEFT = "活動時間剩下 {0}";
		public static string SPECIAL_EVENT_TIME_LEFT {
			get { return GetString("SPECIAL_EVENT_TIME_LEFT", _SPECIAL_EVENT_TIME_LEFT); }
		}
	
    /// <summary>
    /// Opening colour tag with no closing tag; it is never shown on its own but concatenated into
    /// the tutorial fallbacks below, which supply the matching &lt;/color&gt; themselves.
    /// </summary>
    private static string _TUTORIAL_OUTGAME_HIGHLIGHT	= "<color=#993300>";
    /// <summary>
    /// Second opener, also closed by the texts that use it. Both openers must stay above the
    /// tutorial fields, because static field initializers run in textual order; a field read before
    /// its initializer has run is still null, which string concatenation treats as empty, so the
    /// colour would vanish without error.
    /// </summary>
    private static string _TUTORIAL_OUTGAME_BOLD		= "<color=#ff6600>";
	
    /// <summary>
    /// Nesting here: the HIGHLIGHT span opens after the newline, each BOLD span inside it closes
    /// with its own &lt;/color&gt;, and the final &lt;/color&gt; closes HIGHLIGHT. The tags balance
    /// at three openers and three closers.
    /// </summary>
    private static string _TUTORIAL_OUTGAME_01	= "敵人愈來愈強了，得壯大隊伍才行...\n" + _TUTORIAL_OUTGAME_HIGHLIGHT	+ "跟隨著指引，將剛才取得的英雄" + _TUTORIAL_OUTGAME_BOLD + "編入隊伍</color>並進行" + _TUTORIAL_OUTGAME_BOLD + "強化</color>吧！</color>";
		public static string TUTORIAL_OUTGAME_01 {
			get { return GetString("TUTORIAL_OUTGAME_01", _TUTORIAL_OUTGAME_01); }
		}
    /// <summary>
    /// One BOLD span closed right after its phrase; the rest of the text, including the line after
    /// \n, stays in the default colour.
    /// </summary>
    private static string _TUTORIAL_OUTGAME_02	= "編隊時要注意" + _TUTORIAL_OUTGAME_BOLD + "隊伍COST上限</color>，超過了英雄便不能編入隊伍。\n接下來強化隊員！";
		public static string TUTORIAL_OUTGAME_02 {
			get { return GetString("TUTORIAL_OUTGAME_02", _TUTORIAL_OUTGAME_02); }
		}
    private static string _TUTORIAL_OUTGAME_03	= "現在隊伍的實力增強了不少，再次出發冒險吧！";
		public static string TUTORIAL_OUTGAME_03 {
			get { return GetString("TUTORIAL_OUTGAME_03", _TUTORIAL_OUTGAME_03); }
		}
    /// <summary>
    /// One BOLD and one HIGHLIGHT span, each closed right after its phrase, so the tags never nest
    /// here.
    /// </summary>
    private static string _TUTORIAL_OUTGAME_04	= "挑戰關卡時可找戰友幫忙，如戰友已加朋友會得到更多" + _TUTORIAL_OUTGAME_BOLD+ "友情點</color>，可以用於" + _TUTORIAL_OUTGAME_HIGHLIGHT + "友情扭蛋</color>。";
		public static string TUTORIAL_OUTGAME_04 {
			get { return GetString("TUTORIAL_OUTGAME_04", _TUTORIAL_OUTGAME_04); }
		}
    /// <summary>
    /// Two BOLD spans around separate phrases, with a real newline after the opening exclamation.
    /// </summary>
    private static string _TUTORIAL_OUTGAME_05	= "咦？拾到了好東西～♥\n" + _TUTORIAL_OUTGAME_BOLD+ "裝備品</color>可以增強英雄的能力，快點" + _TUTORIAL_OUTGAME_BOLD+ "合成強化</color>後給我裝備上吧！";
		public static string TUTORIAL_OUTGAME_05 {
			get { return GetString("TUTORIAL_OUTGAME_05", _TUTORIAL_OUTGAME_05); }
		}
    /// <summary>
    /// BOLD then HIGHLIGHT span, each closed before the next begins; the final sentence follows a
    /// newline uncoloured.
    /// </summary>
    private static string _TUTORIAL_OUTGAME_06	= "注意只有" + _TUTORIAL_OUTGAME_BOLD + "兩件完全相同的裝備</color>才可以合成，" + _TUTORIAL_OUTGAME_HIGHLIGHT + "相同裝備但級數不同</color>也是不可以合成的。\n接下來快點給我裝備上吧！";
		public static string TUTORIAL_OUTGAME_06 {
			get { return GetString("TUTORIAL_OUTGAME_06", _TUTORIAL_OUTGAME_06); }
		}
    private static string _TUTORIAL_OUTGAME_07	= "很好，萬事俱備，我們再次出發冒險吧！";
		public static string TUTORIAL_OUTGAME_07 {
			get { return GetString("TUTORIAL_OUTGAME_07", _TUTORIAL_OUTGAME_07); }
		}
    /// <summary>
    /// Three spans (BOLD, HIGHLIGHT, HIGHLIGHT), each with its own &lt;/color&gt;, so three openers
    /// match three closers; the literal ends with a trailing space.
    /// </summary>
    private static string _TUTORIAL_OUTGAME_08	= "竟然得到" + _TUTORIAL_OUTGAME_BOLD + "星石</color>，這可是很稀有的！它可以用於" + _TUTORIAL_OUTGAME_HIGHLIGHT + "星石扭蛋、擴張儲存、增加體力</color>等等各種用途。\n接下來我們用" + _TUTORIAL_OUTGAME_HIGHLIGHT + "扭蛋</color>讓新英雄加入來強化隊伍吧！ ";
		public static string TUTORIAL_OUTGAME_08 {
			get { return GetString("TUTORIAL_OUTGAME_08", _TUTORIAL_OUTGAME_08); }
		}
    /// <summary>
    /// The empty leading literal does not change the result. Five spans open and five
    /// &lt;/color&gt; close them, alternating highlight and bold colours across both lines.
    /// </summary>
    private static string _TUTORIAL_OUTGAME_09	= "" + _TUTORIAL_OUTGAME_HIGHLIGHT + "扭蛋</color>分為" + _TUTORIAL_OUTGAME_BOLD + "星石扭蛋</color>和" + _TUTORIAL_OUTGAME_BOLD + "友情扭蛋</color>兩種。\n" + _TUTORIAL_OUTGAME_HIGHLIGHT + "友情扭蛋</color>每次只需要使用200點友情點，但" + _TUTORIAL_OUTGAME_HIGHLIGHT + "抽到稀有種子的機會比較低</color>。";
		public static string TUTORIAL_OUTGAME_09 {
			get { return GetString("TUTORIAL_OUTGAME_09", _TUTORIAL_OUTGAME_09); }
		}
    /// <summary>
    /// A BOLD span followed by a HIGHLIGHT span, two openers and two closers.
    /// </summary>
    private static string _TUTORIAL_OUTGAME_10	= "" + _TUTORIAL_OUTGAME_BOLD + "星石扭蛋</color>每次需要使用 10 顆星石，但" + _TUTORIAL_OUTGAME_HIGHLIGHT + "抽到稀有種子的機會比較高</color>。部分星石扭蛋是期間限定，錯過就沒有了，所以有空就來看看吧！";
		public static string TUTORIAL_OUTGAME_10 {
			get { return GetString("TUTORIAL_OUTGAME_10", _TUTORIAL_OUTGAME_10); }
		}
    /// <summary>
    /// One HIGHLIGHT span that runs to the very end of the text and closes with the final
    /// &lt;/color&gt;.
    /// </summary>
    private static string _TUTORIAL_OUTGAME_11	= "新手教學也差不多了，我先休息一下。\n剛才的教學如果忘記了的話，就到" + _TUTORIAL_OUTGAME_HIGHLIGHT + "右上方選單內的「小植教室」給我重新溫習！</color>";
		public static string TUTORIAL_OUTGAME_11 {
			get { return GetString("TUTORIAL_OUTGAME_11", _TUTORIAL_OUTGAME_11); }
		}
    private static string _TUTORIAL_OUTGAME_12	= "戰鬥時，被擊倒的敵人會有一定機率掉出" + _TUTORIAL_OUTGAME_HIGHLIGHT + "</color> 英雄種子 、寶箱及金錢 ，但注意，過關失敗就什麼沒有了。";
		public static string TUTORIAL_OUTGAME_12 {
			get { return GetString("TUTORIAL_OUTGAME_12", _TUTORIAL_OUTGAME_12); }
		}
    /// <summary>
    /// Four spans in the order HIGHLIGHT, BOLD, BOLD, HIGHLIGHT, each closed before the next opens.
    /// </summary>
    private static string _TUTORIAL_OUTGAME_13	= "完成" + _TUTORIAL_OUTGAME_HIGHLIGHT + "過關條件</color>就會勝出，可得到" + _TUTORIAL_OUTGAME_BOLD + "任務獎勵</color>及" + _TUTORIAL_OUTGAME_BOLD + "戰利品</color>，如果完成" + _TUTORIAL_OUTGAME_HIGHLIGHT + "額外獎勵條件</color>也會得到額外的獎勵！";
		public static string TUTORIAL_OUTGAME_13 {
			get { return GetString("TUTORIAL_OUTGAME_13", _TUTORIAL_OUTGAME_13); }
		}
		
    /// <summary>
    /// General connection failure text with no marker.
    /// </summary>
    private static string _CONNECTION_ERROR = "與遊戲伺服器連接失敗";
		public static string CONNECTION_ERROR {
			get { return GetString("CONNECTION_ERROR", _CONNECTION_ERROR); }
		}
    /// <summary>
    /// One %d marker inside parentheses near the start.
    /// </summary>
    private static string _SPECIAL_ERROR = "錯誤(%d)請聯絡客戶服務中心，或者稍後再嘗試，謝謝。";
		public static string SPECIAL_ERROR {
			get { return GetString("SPECIAL_ERROR", _SPECIAL_ERROR); }
		}
    private static string _RETRY = "重試";
		public static string RETRY {
			get { return GetString("RETRY", _RETRY); }
		}
    /// <summary>
    /// Dialog button captions: YES, OK, CANCEL, NO and NO2 each have their own key, so different
    /// dialogs can get different wording from the table.
    /// </summary>
    private static string _YES = "是";
		public static string YES {
			get { return GetString("YES", _YES); }
		}
	private static string _OK = "確定";
		public static string OK {
			get { return GetString("OK", _OK); }
		}
	private static string _CANCEL = "取消";
		public static string CANCEL {
			get { return GetString("CANCEL", _CANCEL); }
		}
    private static string _NO = "否";
		public static string NO {
			get { return GetString("NO", _NO); }
		}
    private static string _NO2 = "無";
		public static string NO2 {
			get { return GetString("NO2", _NO2); }
		}
    /// <summary>
    /// Favourite toggle captions; the spaced-out ADD_TO_FAV and REMOVE_FAV below are separate keys.
    /// </summary>
    private static string _ADD_FAV = "加入最愛";
		public static string ADD_FAV {
			get { return GetString("ADD_FAV", _ADD_FAV); }
		}
    private static string _CANCEL_FAV = "取消最愛";
		public static string CANCEL_FAV {
			get { return GetString("CANCEL_FAV", _CANCEL_FAV); }
		}
	/// <summary>
	/// Fixed restart prompt with no marker.
	/// </summary>
	private static string _GAME_ERROR_NEED_RESTART = "遊戲發生錯誤，請重新開啟遊戲！";
		public static string GAME_ERROR_NEED_RESTART {
			get { return GetString("GAME_ERROR_NEED_RESTART", _GAME_ERROR_NEED_RESTART); }
		}
    /// <summary>
    /// Navigation button captions, one key each.
    /// </summary>
    private static string _GOTO_HERO_PAGE = "整理英雄";
		public static string GOTO_HERO_PAGE {
			get { return GetString("GOTO_HERO_PAGE", _GOTO_HERO_PAGE); }
		}
    private static string _GOTO_EQUIP_PAGE = "整理裝備";
		public static string GOTO_EQUIP_PAGE {
			get { return GetString("GOTO_EQUIP_PAGE", _GOTO_EQUIP_PAGE); }
		}
    private static string _GOTO_GACHA_PAGE = "扭蛋！";
		public static string GOTO_GACHA_PAGE {
			get { return GetString("GOTO_GACHA_PAGE", _GOTO_GACHA_PAGE); }
		}
    private static string _GOTO_SHOP_PAGE = "購買！";
		public static string GOTO_SHOP_PAGE {
			get { return GetString("GOTO_SHOP_PAGE", _GOTO_SHOP_PAGE); }
		}
    private static string _GOTO_BUY_AP = "回復能量";
		public static string GOTO_BUY_AP {
			get { return GetString("GOTO_BUY_AP", _GOTO_BUY_AP); }
		}
	
    /// <summary>
    /// Both tutorial message fields are declared before their getters; unlike the concatenations
    /// above, this order does not matter, because the getters read the fields only when called,
    /// after all static initializers have run.
    /// </summary>
    private static string _LIV_TUTOR_2_MSG_1 = "敵人不在攻擊範圍啊，接近敵人發動攻擊吧！";
    private static string _LIV_TUTOR_2_MSG_2 = "現在輪到你試試。";
        public static string LIV_TUTOR_2_MSG_1 {
            get { return GetString("LIV_TUTOR_2_MSG_1", _LIV_TUTOR_2_MSG_1); }
        }
        public static string LIV_TUTOR_2_MSG_2 {
            get { return GetString("LIV_TUTOR_2_MSG_2", _LIV_TUTOR_2_MSG_2); }
        }
        /// <summary>
        /// Contains an inline colour tag, opened and closed inside the literal itself rather than
        /// built from the shared openers.
        /// </summary>
        private static string _LIV_TUTOR_1_MSG_1 = "收拾行裝準備出發吧！ 首先別忘了帶上澆水瓶...什麼？你竟然連<color=#FF6600>移動</color>都不會？！我來教你吧！";
        public static string LIV_TUTOR_1_MSG_1 {
            get { return GetString("LIV_TUTOR_1_MSG_1", _LIV_TUTOR_1_MSG_1); }
        }
        /// <summary>
        /// Two adjacent coloured spans, each closed before the next opens.
        /// </summary>
        private static string _LIV_TUTOR_4_MSG_1 = "竟然失敗了？！ <color=#993300>戰敗</color><color=#FF6600>需要星石才能復活</color>，但既然是新手給你免費吧！";
        public static string LIV_TUTOR_4_MSG_1 {
            get { return GetString("LIV_TUTOR_4_MSG_1", _LIV_TUTOR_4_MSG_1); }
        }

        /// <summary>
        /// MONEY falls back to the same word as COINS further down, under a different key; both go
        /// through GetString in the same way.
        /// </summary>
        private static string _MONEY = "金幣";
        public static string MONEY { 
            get {
                return GetString("MONEY", _MONEY);
            }
         }
         private static string _CANDY = "糖果";
         public static string CANDY { 
            get {
                return GetString("CANDY", _CANDY);
            }
         }
        
        private static string _DIAMOND = "星石";
        public static string DIAMOND {
            get { return GetString("DIAMOND", _DIAMOND); }
        }
        
        /// <summary>
        /// The \n is followed by a space, so the second line starts with a space.
        /// </summary>
        private static string _LIV_TUTOR_1_MSG_2 = "做得好！還有肥料、防蟲劑等！\n 快去拿吧！";
        public static string LIV_TUTOR_1_MSG_2 {
            get { return GetString("LIV_TUTOR_1_MSG_2", _LIV_TUTOR_1_MSG_2); }
        }
        /// <summary>
        /// Same two-line layout with a space after the newline.
        /// </summary>
        private static string _LIV_TUTOR_1_MSG_3 = "太遠了夠不著！\n 來再一次！";
        public static string LIV_TUTOR_1_MSG_3 {
            get { return GetString("LIV_TUTOR_1_MSG_3", _LIV_TUTOR_1_MSG_3); }
        }
        /// <summary>
        /// Two lines split by a real newline.
        /// </summary>
        private static string _LIV_TUTOR_TOM_MSG = "敵人越來越多！\n 多里、莉迪亞姐姐，我們一起幫忙吧！";
        public static string LIV_TUTOR_TOM_MSG {
            get { return GetString("LIV_TUTOR_TOM_MSG", _LIV_TUTOR_TOM_MSG); }
        }
        /// <summary>
        /// {0} sits inside parentheses on its own line after the \n; formatting with 4711 gives a
        /// second line ending in Log ID:4711 within the parentheses.
        /// </summary>
        private static string _SPECIAL_ERROR_WITH_LOGID = "發生錯誤！請聯絡客戶服務中心。\n (Log ID:{0})";
        public static string SPECIAL_ERROR_WITH_LOGID {
            get { return GetString("SPECIAL_ERROR_WITH_LOGID", _SPECIAL_ERROR_WITH_LOGID); }
        }
	
         /// <summary>
         /// Same two markers as the not-friend variant above, but without its second line; the
         /// literal ends with a trailing space.
         /// </summary>
         private static string _ALERT_PARTNER_PLAYER__FRIEND_LIST_ = "為了感謝您帶{0}的隊長英雄，您會得到{1}友情分。 ";
        public static string ALERT_PARTNER_PLAYER__FRIEND_LIST_ {
            get { return GetString("ALERT_PARTNER_PLAYER__FRIEND_LIST_", _ALERT_PARTNER_PLAYER__FRIEND_LIST_); }
         }
         /// <summary>
         /// Button captions for the friend prompt.
         /// </summary>
         private static string _ADD_FRIEND = "加入好友";
        public static string ADD_FRIEND {
            get { return GetString("ADD_FRIEND", _ADD_FRIEND); }
         }
         private static string _NOT_NOW = "暫時不要";
        public static string NOT_NOW {
            get { return GetString("NOT_NOW", _NOT_NOW); }
         }
         /// <summary>
         /// Fixed update notice with no marker.
         /// </summary>
         private static string _ALERT_GO_TO_APPSTORE = "遊戲已更新，請下載最新版本。";
        public static string ALERT_GO_TO_APPSTORE {
            get {
                return GetString("ALERT_GO_TO_APPSTORE", _ALERT_GO_TO_APPSTORE);
            }
        }
         /// <summary>
         /// Two lines split by a newline, the second starting with a space.
         /// </summary>
         private static string _ALERT_FEATURE_NOT_COMPLETED = "很抱歉，此功能還未能使用。\n 我們會盡快完成並開放，請耐心等待。";
        public static string ALERT_FEATURE_NOT_COMPLETED {
            get { return GetString("ALERT_FEATURE_NOT_COMPLETED", _ALERT_FEATURE_NOT_COMPLETED); }
        }
        
         /// <summary>
         /// Captions for the two battle choices, one key each.
         /// </summary>
         private static string _ALERT_REVIVE = "復活";
        public static string ALERT_REVIVE {
            get { return GetString("ALERT_REVIVE", _ALERT_REVIVE); }
        }
         private static string _ALERT_LEAVE_BATTLE = "離開戰鬥";
        public static string ALERT_LEAVE_BATTLE {
            get { return GetString("ALERT_LEAVE_BATTLE", _ALERT_LEAVE_BATTLE); }
        }
    #endregion	
    #region __FORMAT__
		/// <summary>
		/// Format helpers start here. The template keeps {0} inside a colour span and is filled
		/// with string.Format; these templates never go through GetString, so the table cannot
		/// change their colours.
		/// </summary>
		private static string _NAME_HIGHLIGHT = "<color=#d47f33>{0}</color>";
		/// <summary>
		/// Example: GetNameHighlight("Tom") returns &lt;color=#d47f33&gt;Tom&lt;/color&gt;. The
		/// argument is substituted as data, so braces inside it are not read as format markers, and
		/// a null argument formats as an empty string, leaving an empty coloured span.
		/// </summary>
		public static string GetNameHighlight(string str) {
			return string.Format(_NAME_HIGHLIGHT,str);
		}

		private static string _GAIN_HIGHLIGHT = "<color=#cc6600>{0}</color>";
		/// <summary>
		/// Same wrapping with a different colour; GetGainHighlight("+50") returns
		/// &lt;color=#cc6600&gt;+50&lt;/color&gt;.
		/// </summary>
		public static string GetGainHighlight(string str) {
			return string.Format(_GAIN_HIGHLIGHT,str);
		}

		private static string _NOT_ENOUGH_HIGHLIGHT = "<color=#AA1111>{0}</color>";
    #endregion
    #region __DEFINE_OFFLINE_STRING__
        /// <summary>
        /// The entries from here on follow the same GetString pattern as above, and reading one can
        /// likewise set off the table setup in GetString while jsObj is still null.
        /// </summary>
        private static string _ONLINE = "線上";
        public static string ONLINE {
            get {
                return GetString("ONLINE", _ONLINE);
            }
        }
        /// <summary>
        /// Further insufficient-resource alerts in the same sentence frame as the coin and diamond
        /// ones above.
        /// </summary>
        private static string _ALERT_INSUFFICIENT_CANDY = "很抱歉，您不夠糖果來完成這個進程";
        public static string ALERT_INSUFFICIENT_CANDY {
            get { return GetString("ALERT_INSUFFICIENT_CANDY", _ALERT_INSUFFICIENT_CANDY); }
        }
		private static string _ALERT_INSUFFICIENT_MYSTERYBAGTICKET = "很抱歉，您不夠袋鼠券來完成這個進程";
		public static string ALERT_INSUFFICIENT_MYSTERYBAGTICKET {
			get { return GetString("ALERT_INSUFFICIENT_MYSTERYBAGTICKET", _ALERT_INSUFFICIENT_MYSTERYBAGTICKET); }
		}
        private static string _ALERT_INSUFFICIENT_EXPLORERKEY = "很抱歉，您不夠搜索券來完成這個進程";
        public static string ALERT_INSUFFICIENT_EXPLORERKEY {
            get { return GetString("ALERT_INSUFFICIENT_EXPLORERKEY", _ALERT_INSUFFICIENT_EXPLORERKEY); }
        }
        /// <summary>
        /// Download failure text, fixed.
        /// </summary>
        private static string _ERROR_CANNOT_DOWNLOAD = "很抱歉，下載時發生錯誤，請稍後重試。";
        public static string ERROR_CANNOT_DOWNLOAD {
            get {
                return GetString("ERROR_CANNOT_DOWNLOAD", _ERROR_CANNOT_DOWNLOAD);
            }
        }
        private static string _TITLE_GIFT = "禮物箱";
        public static string TITLE_GIFT {
            get {
                return GetString("TITLE_GIFT", _TITLE_GIFT);
            }
        }
        private static string _EQUIPMENT = "裝備";
        public static string EQUIPMENT {
            get {
                return GetString("EQUIPMENT", _EQUIPMENT);
            }
        }
        /// <summary>
        /// Three composite markers; {1} and {2} are adjacent, so formatting with "A", 100 and "X"
        /// puts 100X together with no space.
        /// </summary>
        private static string _ALERT_BATTLE_ACHIEVEMENT_REWARD = "恭喜你達成了成就{0}，你將會得到{1}{2}。";
        public static string ALERT_BATTLE_ACHIEVEMENT_REWARD {
            get {
                return GetString("ALERT_BATTLE_ACHIEVEMENT_REWARD", _ALERT_BATTLE_ACHIEVEMENT_REWARD);
            }
        }
        private static string _TEAM = "隊伍";
        public static string TEAM {
            get {
                return GetString("TEAM", _TEAM);
            }
        }
        /// <summary>
        /// Spaced-out variants of ADD_FAV and CANCEL_FAV under their own keys, so the two caption
        /// sets can be styled apart.
        /// </summary>
        private static string _ADD_TO_FAV = "加 入 最 愛";
        public static string ADD_TO_FAV {
            get {
                return GetString("ADD_TO_FAV", _ADD_TO_FAV);
            }
        }
        private static string _REMOVE_FAV = "取 消 最 愛";
        public static string REMOVE_FAV {
            get {
                return GetString("REMOVE_FAV", _REMOVE_FAV);
            }
        }
        /// <summary>
        /// {0} inside a colour span, so only the formatted value is tinted.
        /// </summary>
        private static string _GIFT_TIME_LEFT = "收取日期尚餘 <color=#973301>{0}</color>";
        public static string GIFT_TIME_LEFT {
            get {
                return GetString("GIFT_TIME_LEFT", _GIFT_TIME_LEFT);
            }
        }
        /// <summary>
        /// One {0} at the end for what was received.
        /// </summary>
        private static string _GIFT_MESSAGE = "恭喜你得到{0}";
        public static string GIFT_MESSAGE {
            get {
                return GetString("GIFT_MESSAGE", _GIFT_MESSAGE);
            }
        }
        /// <summary>
        /// Selection titles for the two hero screens, one key each.
        /// </summary>
        private static string _TITLE_SELECTLEVELUPHERO = "選擇強化英雄";
        public static string TITLE_SELECTLEVELUPHERO {
            get {
                return GetString("TITLE_SELECTLEVELUPHERO", _TITLE_SELECTLEVELUPHERO);
            }
        }
		private static string _TITLE_SELECTEVOHERO = "選擇進化英雄";
		public static string TITLE_SELECTEVOHERO {
			get {
				return GetString("TITLE_SELECTEVOHERO", _TITLE_SELECTEVOHERO);
			}
		}
        /// <summary>
        /// Two restart prompts with fixed text.
        /// </summary>
        private static string _GAME_TOKEN_EXPIRED = "系統已更新，請重新登入。";
        public static string GAME_TOKEN_EXPIRED {
            get {
                return GetString("GAME_TOKEN_EXPIRED", _GAME_TOKEN_EXPIRED);
            }
        }
        private static string _GAME_ERROR_RESTART_2 = "很抱歉，系統發生錯誤，請重新登入。";
        public static string GAME_ERROR_RESTART_2 {
            get {
                return GetString("GAME_ERROR_RESTART_2", _GAME_ERROR_RESTART_2);
            }
        }
        /// <summary>
        /// Stage difficulty labels, one key each.
        /// </summary>
        private static string _TITLE_STAGE_HARD = "困難模式";
        public static string TITLE_STAGE_HARD {
            get {
                return GetString("TITLE_STAGE_HARD", _TITLE_STAGE_HARD);
            }
        }
        private static string _TITLE_STAGE_NORMAL = "一般模式";
        public static string TITLE_STAGE_NORMAL {
            get {
                return GetString("TITLE_STAGE_NORMAL", _TITLE_STAGE_NORMAL);
            }
        }
        private static string _CLIENT_VERSION_NOT_UPDATE = "發現重大更新，請重新下載遊戲。";
        public static string CLIENT_VERSION_NOT_UPDATE {
            get {
                return GetString("CLIENT_VERSION_NOT_UPDATE", _CLIENT_VERSION_NOT_UPDATE);
            }
        }
        /// <summary>
        /// Descriptions and price labels for level-up and selling; the two selling price labels
        /// share one fallback under separate keys.
        /// </summary>
        private static string _LEVLEUPHERO_DES = "使用以下素材進行強化？";
        public static string LEVLEUPHERO_DES {
            get {
                return GetString("LEVLEUPHERO_DES", _LEVLEUPHERO_DES);
            }
        }
        private static string _SELLHERO_DES = "販售以下英雄？";
        public static string SELLHERO_DES {
            get {
                return GetString("SELLHERO_DES", _SELLHERO_DES);
            }
        }
        private static string _SELLEQUIP_DES = "販售以下裝備？";
        public static string SELLEQUIP_DES {
            get {
                return GetString("SELLEQUIP_DES", _SELLEQUIP_DES);
            }
        }
        private static string _LEVLEUPHERO_PRICE_DES = "合成費用：";
        public static string LEVLEUPHERO_PRICE_DES {
            get {
                return GetString("LEVLEUPHERO_PRICE_DES", _LEVLEUPHERO_PRICE_DES);
            }
        }
        private static string _SELLHERO_PRICE_DES = "販賣獲得：";
        public static string SELLHERO_PRICE_DES {
            get {
                return GetString("SELLHERO_PRICE_DES", _SELLHERO_PRICE_DES);
            }
        }
        private static string _SELLEQUIP_PRICE_DES = "販賣獲得：";
        public static string SELLEQUIP_PRICE_DES {
            get {
                return GetString("SELLEQUIP_PRICE_DES", _SELLEQUIP_PRICE_DES);
            }
        }
        /// <summary>
        /// Sorting labels begin here; each sort option has its own key, so the table can rename one
        /// option without the others.
        /// </summary>
        private static string _SORTING_FAV = "我的最愛";
        public static string SORTING_FAV {
            get {
                return GetString("SORTING_FAV", _SORTING_FAV);
            }
        }
        private static string _SORTING_RANK = "玩家等級";
        public static string SORTING_RANK {
            get {
                return GetString("SORTING_RANK", _SORTING_RANK);
            }
        }
        private static string _SORTING_ACTIVE = "活躍度";
        public static string SORTING_ACTIVE {
            get {
                return GetString("SORTING_ACTIVE", _SORTING_ACTIVE);
            }
        }
        private static string _SORTING_ADDED = "ADDED";
        public static string SORTING_ADDED {
            get {
                return GetString("SORTING_ADDED", _SORTING_ADDED);
            }
        }
        private static string _SORTING_USE = "USE";
        public static string SORTING_USE {
            get {
                return GetString("SORTING_USE", _SORTING_USE);
            }
        }
        private static string _SORTING_RARE = "稀有度";
        public static string SORTING_RARE {
            get {
                return GetString("SORTING_RARE", _SORTING_RARE);
            }
        }
        private static string _SORTING_COST = "隊員空間";
        public static string SORTING_COST {
            get {
                return GetString("SORTING_COST", _SORTING_COST);
            }
        }
        /// <summary>
        /// SORTING_HP, DEF, RCV and ATK share their fallbacks with the ATTRIBUTE_*_SHORT entries
        /// further down but are overridden independently.
        /// </summary>
        private static string _SORTING_HP = "生命力";
        public static string SORTING_HP {
            get {
                return GetString("SORTING_HP", _SORTING_HP);
            }
        }
        private static string _SORTING_DEF = "防禦力";
        public static string SORTING_DEF {
            get {
                return GetString("SORTING_DEF", _SORTING_DEF);
            }
        }
        private static string _SORTING_RCV = "回復力";
        public static string SORTING_RCV {
            get {
                return GetString("SORTING_RCV", _SORTING_RCV);
            }
        }
        private static string _SORTING_ATK = "攻擊力";
        public static string SORTING_ATK {
            get {
                return GetString("SORTING_ATK", _SORTING_ATK);
            }
        }
        private static string _SORTING_SIZE = "體型";
        public static string SORTING_SIZE {
            get {
                return GetString("SORTING_SIZE", _SORTING_SIZE);
            }
        }
        private static string _SORTING_LEVEL = "等級";
        public static string SORTING_LEVEL {
            get {
                return GetString("SORTING_LEVEL", _SORTING_LEVEL);
            }
        }
        private static string _SORTING_LATEST = "LATEST";
        public static string SORTING_LATEST {
            get {
                return GetString("SORTING_LATEST", _SORTING_LATEST);
            }
        }
        private static string _SORTING_NUM = "NUM";
        public static string SORTING_NUM {
            get {
                return GetString("SORTING_NUM", _SORTING_NUM);
            }
        }
        private static string _SORTING_RACE = "類型";
        public static string SORTING_RACE {
            get {
                return GetString("SORTING_RACE", _SORTING_RACE);
            }
        }
        private static string _SORTING_AOE_TYPE = "攻擊方式";
        public static string SORTING_AOE_TYPE {
            get {
                return GetString("SORTING_AOE_TYPE", _SORTING_AOE_TYPE);
            }
        }
        private static string _SORTING_FEED_EXP = "餵食經驗";
        public static string SORTING_FEED_EXP {
            get {
                return GetString("SORTING_FEED_EXP", _SORTING_FEED_EXP);
            }
        }
        private static string _SORTING_SELL_COIN = "賣出價格";
        public static string SORTING_SELL_COIN {
            get {
                return GetString("SORTING_SELL_COIN", _SORTING_SELL_COIN);
            }
        }
        private static string _SORTING_TEAM = "組隊中";
        public static string SORTING_TEAM {
            get {
                return GetString("SORTING_TEAM", _SORTING_TEAM);
            }
        }
        /// <summary>
        /// Same fallback as FRIEND near the top, under its own key.
        /// </summary>
        private static string _SORTING_FRIEND = "朋友";
        public static string SORTING_FRIEND {
            get {
                return GetString("SORTING_FRIEND", _SORTING_FRIEND);
            }
        }

		private static string _SORTING_EVO = "EVO";
		public static string SORTING_EVO {
			get {
				return GetString("SORTING_EVO", _SORTING_EVO);
			}
		}
		private static string _SORTING_GET = "獲得日期";
		public static string SORTING_GET {
			get {
				return GetString("SORTING_GET", _SORTING_GET);
			}
		}
        private static string _SORTING_ELEMENT = "屬性";
        public static string SORTING_ELEMENT {
            get {
                return GetString("SORTING_ELEMENT", _SORTING_ELEMENT);
            }
        }
		/// <summary>
		/// "+{0}" with a trailing unit word: formatting with 20 gives +20 followed by a space and
		/// the unit.
		/// </summary>
		private static string _ADD_FRIEND_POINT = "+{0} 點";
		public static string ADD_FRIEND_POINT {
			get {
				return GetString("ADD_FRIEND_POINT", _ADD_FRIEND_POINT);
			}
		}
		/// <summary>
		/// Notification texts come in TITLE/CONTENT pairs under matching key stems; overriding one
		/// half in the table leaves the other on its fallback.
		/// </summary>
		private static string _NOTICE_3_DAYS_LOGIN_TITLE = "小植之怒";
		public static string NOTICE_3_DAYS_LOGIN_TITLE {
			get {
				return GetString("NOTICE_3_DAYS_LOGIN_TITLE", _NOTICE_3_DAYS_LOGIN_TITLE);
			}
		}
		private static string _NOTICE_3_DAYS_LOGIN_CONTENT = "小植：豬頭！已經三天沒給本小姐澆水了，快給我水！";
		public static string NOTICE_3_DAYS_LOGIN_CONTENT {
			get {
				return GetString("NOTICE_3_DAYS_LOGIN_CONTENT", _NOTICE_3_DAYS_LOGIN_CONTENT);
			}
		}

		/// <summary>
		/// The next day-count pair; its content has two spoken parts on one line separated by a
		/// full-width space.
		/// </summary>
		private static string _NOTICE_7_DAYS_LOGIN_TITLE = "多里和湯姆的掛念";
		public static string NOTICE_7_DAYS_LOGIN_TITLE {
			get {
				return GetString("NOTICE_7_DAYS_LOGIN_TITLE", _NOTICE_7_DAYS_LOGIN_TITLE);
			}
		}
		private static string _NOTICE_7_DAYS_LOGIN_CONTENT = "多里：汪？　湯姆：你說好久沒看到他了？都已經一星期了，他跑到哪去呢？";
		public static string NOTICE_7_DAYS_LOGIN_CONTENT {
			get {
				return GetString("NOTICE_7_DAYS_LOGIN_CONTENT", _NOTICE_7_DAYS_LOGIN_CONTENT);
			}
		}

		/// <summary>
		/// Next pair in the same TITLE/CONTENT layout.
		/// </summary>
		private static string _NOTICE_14_DAYS_LOGIN_TITLE = "莉迪亞的逆襲";
		public static string NOTICE_14_DAYS_LOGIN_TITLE {
			get {
				return GetString("NOTICE_14_DAYS_LOGIN_TITLE", _NOTICE_14_DAYS_LOGIN_TITLE);
			}
		}
		private static string _NOTICE_14_DAYS_LOGIN_CONTENT = "莉迪亞：就這樣把小植放著不管嗎？那就要好好『研究』一下脫水小植呢～♥";
		public static string NOTICE_14_DAYS_LOGIN_CONTENT {
			get {
				return GetString("NOTICE_14_DAYS_LOGIN_CONTENT", _NOTICE_14_DAYS_LOGIN_CONTENT);
			}
		}

		/// <summary>
		/// Last of the day-count pairs.
		/// </summary>
		private static string _NOTICE_30_DAYS_LOGIN_TITLE = "史高拿的驚慌";
		public static string NOTICE_30_DAYS_LOGIN_TITLE {
			get {
				return GetString("NOTICE_30_DAYS_LOGIN_TITLE", _NOTICE_30_DAYS_LOGIN_TITLE);
			}
		}
		private static string _NOTICE_30_DAYS_LOGIN_CONTENT = "史高拿：糟糕了！菜頭沙拉快要乾掉了！我的午餐過期了！";
		public static string NOTICE_30_DAYS_LOGIN_CONTENT {
			get {
				return GetString("NOTICE_30_DAYS_LOGIN_CONTENT", _NOTICE_30_DAYS_LOGIN_CONTENT);
			}
		}

		/// <summary>
		/// Shop-update notification pair.
		/// </summary>
		private static string _NOTICE_SHOP_UPDATE_TITLE = "新貨到~";
		public static string NOTICE_SHOP_UPDATE_TITLE {
			get {
				return GetString("NOTICE_SHOP_UPDATE_TITLE", _NOTICE_SHOP_UPDATE_TITLE);
			}
		}
		private static string _NOTICE_SHOP_UPDATE_CONTENT = "薩莎：有新貨品上架了，快來搶購吧！";
		public static string NOTICE_SHOP_UPDATE_CONTENT {
			get {
				return GetString("NOTICE_SHOP_UPDATE_CONTENT", _NOTICE_SHOP_UPDATE_CONTENT);
			}
		}

		/// <summary>
		/// Notification pair whose title and content are read independently.
		/// </summary>
		private static string _NOTICE_AP_FULL_TITLE = "小植充滿幹勁的呼喚你";
		public static string NOTICE_AP_FULL_TITLE {
			get {
				return GetString("NOTICE_AP_FULL_TITLE", _NOTICE_AP_FULL_TITLE);
			}
		}
		private static string _NOTICE_AP_FULL_CONTENT = "小植：燃燒吧豬頭！你已經充滿AP了！";
		public static string NOTICE_AP_FULL_CONTENT {
			get {
				return GetString("NOTICE_AP_FULL_CONTENT", _NOTICE_AP_FULL_CONTENT);
			}
		}

		private static string _NOTICE_EXPLORE_COMPLETED_TITLE = "多里用誠懇的目光看著你";
		public static string NOTICE_EXPLORE_COMPLETED_TITLE {
			get {
				return GetString("NOTICE_EXPLORE_COMPLETED_TITLE", _NOTICE_EXPLORE_COMPLETED_TITLE);
			}
		}
		/// <summary>
		/// Two lines split by a newline, the second beginning with a space.
		/// </summary>
		private static string _NOTICE_EXPLORE_COMPLETED_CONTENT = "多里：汪汪！汪汪汪汪！\n (湯姆翻譯：我已經回來了喲！ 快回收你的寶物吧！)";
		public static string NOTICE_EXPLORE_COMPLETED_CONTENT {
			get {
				return GetString("NOTICE_EXPLORE_COMPLETED_CONTENT", _NOTICE_EXPLORE_COMPLETED_CONTENT);
			}
		}

		private static string _NOTICE_SPECIAL_EVENT_START_TITLE = "活動開始";
		public static string NOTICE_SPECIAL_EVENT_START_TITLE {
			get {
				return GetString("NOTICE_SPECIAL_EVENT_START_TITLE", _NOTICE_SPECIAL_EVENT_START_TITLE);
			}
		}
		/// <summary>
		/// {0} at the start of the content text.
		/// </summary>
		private static string _NOTICE_SPECIAL_EVENT_START_CONTENT = "{0}活動開始了！";
		public static string NOTICE_SPECIAL_EVENT_START_CONTENT {
			get {
				return GetString("NOTICE_SPECIAL_EVENT_START_CONTENT", _NOTICE_SPECIAL_EVENT_START_CONTENT);
			}
		}

		/// <summary>
		/// Pair with fixed text and no marker.
		/// </summary>
		private static string _NOTICE_SPECIAL_EVENT_LAST_TITLE = "活動最後一天";
		public static string NOTICE_SPECIAL_EVENT_LAST_TITLE {
			get {
				return GetString("NOTICE_SPECIAL_EVENT_LAST_TITLE", _NOTICE_SPECIAL_EVENT_LAST_TITLE);
			}
		}
		private static string _NOTICE_SPECIAL_EVENT_LAST_CONTENT = "活動快完了，有在好好努力嗎？";
		public static string NOTICE_SPECIAL_EVENT_LAST_CONTENT {
			get {
				return GetString("NOTICE_SPECIAL_EVENT_LAST_CONTENT", _NOTICE_SPECIAL_EVENT_LAST_CONTENT);
			}
		}
		/// <summary>
		/// Account-linking results, one key for each outcome.
		/// </summary>
		private static string _ALERT_LINKAGE_SUCCESS = "帳號綁定成功！";
		public static string ALERT_LINKAGE_SUCCESS {
			get {
				return GetString("ALERT_LINKAGE_SUCCESS", _ALERT_LINKAGE_SUCCESS);
			}
		}
		private static string _ALERT_LINKAGE_NOT_EMAIL = "電子郵件不正確。";
		public static string ALERT_LINKAGE_NOT_EMAIL {
			get {
				return GetString("ALERT_LINKAGE_NOT_EMAIL", _ALERT_LINKAGE_NOT_EMAIL);
			}
		}
		private static string _ALERT_LINKAGE_PW_WRONG = "確認密碼錯誤。";
		public static string ALERT_LINKAGE_PW_WRONG {
			get {
				return GetString("ALERT_LINKAGE_PW_WRONG", _ALERT_LINKAGE_PW_WRONG);
			}
		}

		/// <summary>
		/// Exit confirmation with fixed text.
		/// </summary>
		private static string _ALERT_EXIT_GAME = "是否確定離開遊戲？";
		public static string ALERT_EXIT_GAME {
			get {
				return GetString("ALERT_EXIT_GAME", _ALERT_EXIT_GAME);
			}
		}
		/// <summary>
		/// Achievement state labels, one key each.
		/// </summary>
		private static string _ACHIEVEMENT_DOING = "挑戰中";
		public static string ACHIEVEMENT_DOING {
			get {
				return GetString("ACHIEVEMENT_DOING", _ACHIEVEMENT_DOING);
			}
		}
		private static string _ACHIEVEMENT_FINISHED = "已達成";
		public static string ACHIEVEMENT_FINISHED {
			get {
				return GetString("ACHIEVEMENT_FINISHED", _ACHIEVEMENT_FINISHED);
			}
		}
		/// <summary>
		/// Ranking slot labels, numbered by key.
		/// </summary>
		private static string _RANKING_SLOT_TYPE1 = "積分獎勵";
		public static string RANKING_SLOT_TYPE1 {
			get {
				return GetString("RANKING_SLOT_TYPE1", _RANKING_SLOT_TYPE1);
			}
		}
		private static string _RANKING_SLOT_TYPE2 = "排名獎勵";
		public static string RANKING_SLOT_TYPE2 {
			get {
				return GetString("RANKING_SLOT_TYPE2", _RANKING_SLOT_TYPE2);
			}
		}
		private static string _RANKING_SLOT_TYPE3 = "積分";
		public static string RANKING_SLOT_TYPE3 {
			get {
				return GetString("RANKING_SLOT_TYPE3", _RANKING_SLOT_TYPE3);
			}
		}
		/// <summary>
		/// One {0} for the rank number, so formatting with 3 puts 3 between the surrounding words.
		/// </summary>
		private static string _RANKING_RANK = "第 {0} 名";
		public static string RANKING_RANK {
			get {
				return GetString("RANKING_RANK", _RANKING_RANK);
			}
		}
		/// <summary>
		/// Titles for tutorial and ranking screens.
		/// </summary>
		private static string _TITLE_TUTORIAL = "小植教室";
		public static string TITLE_TUTORIAL {
			get {
				return GetString("TITLE_TUTORIAL", _TITLE_TUTORIAL);
			}
		}
		private static string _TITLE_RANKING = "排名賽";
		public static string TITLE_RANKING {
			get {
				return GetString("TITLE_RANKING", _TITLE_RANKING);
			}
		}
		private static string _TITLE_RANKING_LEADBOARD = "玩家排名";
		public static string TITLE_RANKING_LEADBOARD {
			get {
				return GetString("TITLE_RANKING_LEADBOARD", _TITLE_RANKING_LEADBOARD);
			}
		}
		private static string _TITLE_RANKING_PRIZE = "活動獎品";
		public static string TITLE_RANKING_PRIZE {
			get {
				return GetString("TITLE_RANKING_PRIZE", _TITLE_RANKING_PRIZE);
			}
		}
		/// <summary>
		/// No marker here, whereas the rank-name variant just below carries a {0}.
		/// </summary>
		private static string _TITLE_RANKING_PRIZE_SCORE_NAME = "累積積分達";
		public static string TITLE_RANKING_PRIZE_SCORE_NAME {
			get {
				return GetString("TITLE_RANKING_PRIZE_SCORE_NAME", _TITLE_RANKING_PRIZE_SCORE_NAME);
			}
		}
		/// <summary>
		/// One {0} for the rank position.
		/// </summary>
		private static string _TITLE_RANKING_PRIZE_RANK_NAME = "排名第 {0} 位";
		public static string TITLE_RANKING_PRIZE_RANK_NAME {
			get {
				return GetString("TITLE_RANKING_PRIZE_RANK_NAME", _TITLE_RANKING_PRIZE_RANK_NAME);
			}
		}
		/// <summary>
		/// Fixed validation message.
		/// </summary>
		private static string _ALERT_CREATE_ACCOUNT_WRONG_NAME = "名字輸入錯誤！";
		public static string ALERT_CREATE_ACCOUNT_WRONG_NAME {
			get {
				return GetString("ALERT_CREATE_ACCOUNT_WRONG_NAME", _ALERT_CREATE_ACCOUNT_WRONG_NAME);
			}
		} 
        /// <summary>
        /// Common button captions and popups.
        /// </summary>
        private static string _BUY = "購買";
        public static string BUY {
            get {
                return GetString("BUY", _BUY);
            }
        }
        private static string _BACK = "返回";
        public static string BACK {
            get { return GetString("BACK", _BACK); }
        }
        private static string _BATTLE_START = "開始戰鬥";
        public static string BATTLE_START {
            get { return GetString("BATTLE_START", _BATTLE_START); }
        }
        private static string _COLLECT_ALL = "收取全部";
        public static string COLLECT_ALL {
            get { return GetString("COLLECT_ALL", _COLLECT_ALL); }
        }
        private static string _DIAMOND_BUY_SUCCESS_POPUP = "購買成功";
        public static string DIAMOND_BUY_SUCCESS_POPUP {
            get { return GetString("DIAMOND_BUY_SUCCESS_POPUP", _DIAMOND_BUY_SUCCESS_POPUP); }
        }
        private static string _NOTHING_TO_DOWNLOAD_POPUP = "你已經擁有所有最新資料，沒有需要更新了。";
        public static string NOTHING_TO_DOWNLOAD_POPUP {
            get { return GetString("NOTHING_TO_DOWNLOAD_POPUP", _NOTHING_TO_DOWNLOAD_POPUP); }
        }
        private static string _DOWNLOAD_COMPLETED_POPUP = "你已經成功下載所有最新資料。";
        public static string DOWNLOAD_COMPLETED_POPUP {
            get { return GetString("DOWNLOAD_COMPLETED_POPUP", _DOWNLOAD_COMPLETED_POPUP); }
        }
        /// <summary>
        /// {0} gives the number of heroes received.
        /// </summary>
        private static string _GACHA_RESULT_TEXT = "你得到以下 {0} 位英雄：";
        public static string GACHA_RESULT_TEXT {
            get { return GetString("GACHA_RESULT_TEXT", _GACHA_RESULT_TEXT); }
        }
		/// <summary>
		/// Achievement category labels.
		/// </summary>
		private static string _ACHIEVEMENT_TYPE_STORY = "故事";
		public static string ACHIEVEMENT_TYPE_STORY {
			get { return GetString("ACHIEVEMENT_TYPE_STORY", _ACHIEVEMENT_TYPE_STORY); }
		}
		private static string _ACHIEVEMENT_TYPE_PROGRESS = "進度";
		public static string ACHIEVEMENT_TYPE_PROGRESS {
			get { return GetString("ACHIEVEMENT_TYPE_PROGRESS", _ACHIEVEMENT_TYPE_PROGRESS); }
		}
		private static string _ACHIEVEMENT_TYPE_ACHIE = "成就";
		public static string ACHIEVEMENT_TYPE_ACHIE {
			get { return GetString("ACHIEVEMENT_TYPE_ACHIE", _ACHIEVEMENT_TYPE_ACHIE); }
		}
		/// <summary>
		/// Redeem-code results under separate keys.
		/// </summary>
		private static string _ALERT_REDEEM_FAIL = "你輸入的推廣碼不正確！";
		public static string ALERT_REDEEM_FAIL {
			get { return GetString("ALERT_REDEEM_FAIL", _ALERT_REDEEM_FAIL); }
		} 
		private static string _ALERT_REDEEM_USED = "此推廣碼已被使用！";
		public static string ALERT_REDEEM_USED {
			get { return GetString("ALERT_REDEEM_USED", _ALERT_REDEEM_USED); }
		}
        /// <summary>
        /// Currency and ticket names; EXPLORER_KEY and EXPLORERKEY, and MYSTERY_BAG and MYSTERYBAG
        /// further down, share fallbacks but not keys.
        /// </summary>
        private static string _PVP_POINT = "pvp點數";
        public static string PVP_POINT {
            get { return GetString("PVP_POINT", _PVP_POINT); }
        }
        private static string _GUILD_POINT = "公會點數";
        public static string GUILD_POINT {
            get { return GetString("GUILD_POINT", _GUILD_POINT); }
        }
        private static string _EXPLORER_KEY = "搜索券";
        public static string EXPLORER_KEY {
            get { return GetString("EXPLORER_KEY", _EXPLORER_KEY); }
        }
		private static string _MYSTERY_BAG = "袋鼠券";
		public static string MYSTERY_BAG {
			get { return GetString("MYSTERY_BAG", _MYSTERY_BAG); }
		}
        private static string _ALERT_BUY_STARTER_KIT_SUCCRSS = "購買成功！請到禮物箱領取。";
        public static string ALERT_BUY_STARTER_KIT_SUCCRSS {
            get { return GetString("ALERT_BUY_STARTER_KIT_SUCCRSS", _ALERT_BUY_STARTER_KIT_SUCCRSS); }
        }
        private static string _ALERT_FB_LINKAGE_FAILED = "Facebook登入失敗，請重新再試。";
        public static string ALERT_FB_LINKAGE_FAILED {
            get { return GetString("ALERT_FB_LINKAGE_FAILED", _ALERT_FB_LINKAGE_FAILED); }
        }
        /// <summary>
        /// Referral-code results, one key each.
        /// </summary>
        private static string _ALERT_REFER_FAIL = "你輸入的邀請碼不正確！";
        public static string ALERT_REFER_FAIL {
            get { return GetString("ALERT_REFER_FAIL", _ALERT_REFER_FAIL); }
        }
        private static string _ALERT_REFER_REFER_FULL = "你所輸入的好友邀請次數已滿。";
        public static string ALERT_REFER_REFER_FULL {
            get { return GetString("ALERT_REFER_REFER_FULL", _ALERT_REFER_REFER_FULL); }
        }

        /// <summary>
        /// Linking and slot-limit alerts with fixed text.
        /// </summary>
        private static string _ALERT_LINKAGE_ID_USED = "此帳號已被使用！";
        public static string ALERT_LINKAGE_ID_USED {
            get { return GetString("ALERT_LINKAGE_ID_USED", _ALERT_LINKAGE_ID_USED); }
        }
        private static string _BUY_SLOT = "庫存擴充";
        public static string BUY_SLOT {
            get { return GetString("BUY_SLOT", _BUY_SLOT); }
        }
        private static string _ALERT_REDEEM_SAME_TYPE_USED = "此系列推廣碼不能重復使用！";
        public static string ALERT_REDEEM_SAME_TYPE_USED {
            get { return GetString("ALERT_REDEEM_SAME_TYPE_USED", _ALERT_REDEEM_SAME_TYPE_USED); }
        }
        private static string _ALERT_BUY_HERO_SLOT_FULL = "英雄欄位已達上限！";
        public static string ALERT_BUY_HERO_SLOT_FULL {
            get { return GetString("ALERT_BUY_HERO_SLOT_FULL", _ALERT_BUY_HERO_SLOT_FULL); }
        }
        private static string _ALERT_BUY_EQUIP_SLOT_FULL = "裝備欄位已達上限！";
        public static string ALERT_BUY_EQUIP_SLOT_FULL {
            get { return GetString("ALERT_BUY_EQUIP_SLOT_FULL", _ALERT_BUY_EQUIP_SLOT_FULL); }
        }
        private static string _ALERT_BUY_FRIEND_SLOT_FULL = "好友欄位已達上限！";
        public static string ALERT_BUY_FRIEND_SLOT_FULL {
            get { return GetString("ALERT_BUY_FRIEND_SLOT_FULL", _ALERT_BUY_FRIEND_SLOT_FULL); }
        }
        /// <summary>
        /// Login and search input errors.
        /// </summary>
        private static string _ALERT_LOGIN_WRONG_INPUT = "輸入資料錯誤！";
        public static string ALERT_LOGIN_WRONG_INPUT {
            get { return GetString("ALERT_LOGIN_WRONG_INPUT", _ALERT_LOGIN_WRONG_INPUT); }
        }
        private static string _ALERT_LOGIN_WRONG_AC_PW = "帳號或密碼錯誤！";
        public static string ALERT_LOGIN_WRONG_AC_PW {
            get { return GetString("ALERT_LOGIN_WRONG_AC_PW", _ALERT_LOGIN_WRONG_AC_PW); }
        }
        private static string _ALERT_LOGIN_RECORD_NOT_FOUND = "找不到帳號記錄。";
        public static string ALERT_LOGIN_RECORD_NOT_FOUND {
            get { return GetString("ALERT_LOGIN_RECORD_NOT_FOUND", _ALERT_LOGIN_RECORD_NOT_FOUND); }
        }
        private static string _ALERT_SEARCH_WRONG_ID = "輸入的ID不正確！";
        public static string ALERT_SEARCH_WRONG_ID {
            get { return GetString("ALERT_SEARCH_WRONG_ID", _ALERT_SEARCH_WRONG_ID); }
        }
        /// <summary>
        /// Combined slot alert and its navigation caption.
        /// </summary>
        private static string _ALERT_HERO_EQ_SLOT_FULL = "英雄或裝備欄位已達上限！";
        public static string ALERT_HERO_EQ_SLOT_FULL {
            get { return GetString("ALERT_HERO_EQ_SLOT_FULL", _ALERT_HERO_EQ_SLOT_FULL); }
        }
        private static string _GOTO_HERO_EQ_PAGE = "整理背包";
        public static string GOTO_HERO_EQ_PAGE {
            get { return GetString("GOTO_HERO_EQ_PAGE", _GOTO_HERO_EQ_PAGE); }
        }
        /// <summary>
        /// The "(03)" suffix is plain text, not a marker; CONNECTION_ERROR_6 below falls back to
        /// the same sentence without it.
        /// </summary>
        private static string _ERROR_DEVICE_NO_NETWORK = "未能連接網絡，請檢查你的網絡裝置或到訊號較強位置再重試。 (03)";
        public static string ERROR_DEVICE_NO_NETWORK {
            get { return GetString("ERROR_DEVICE_NO_NETWORK", _ERROR_DEVICE_NO_NETWORK); }
        }
		/// <summary>
		/// Begins with a space, so appending it after another text leaves a gap between the two.
		/// </summary>
		private static string _INGAME_FRIEND_CAPTAIN_SKILL_NOT_FRIEND_DES =	" (未發動)";
		public static string INGAME_FRIEND_CAPTAIN_SKILL_NOT_FRIEND_DES {
			get {
				return GetString("INGAME_FRIEND_CAPTAIN_SKILL_NOT_FRIEND_DES", _INGAME_FRIEND_CAPTAIN_SKILL_NOT_FRIEND_DES);
			}
		}
        private static string _SPECIAL_SHOP_END = "雷納塞繆：我要走了，有緣再見！";
        public static string SPECIAL_SHOP_END {
            get { return GetString("SPECIAL_SHOP_END", _SPECIAL_SHOP_END); }
        }
        /// <summary>
        /// Contains a real newline, so the fallback spans two lines.
        /// </summary>
        private static string _SAMSUNG_GIFT_POPUP = "恭喜您！\n透過Samsung Galaxy Apps 下載遊戲可獨家額外獲得「袋鼠劵x1」、「5000遊戲幣」。";
        public static string SAMSUNG_GIFT_POPUP {
            get { return GetString("SAMSUNG_GIFT_POPUP", _SAMSUNG_GIFT_POPUP); }
        }
		/// <summary>
		/// Maintenance and recovery prompts with fixed text.
		/// </summary>
		private static string _SERVER_MAINTAINANCE = "系統維護中，請稍後！";
		public static string SERVER_MAINTAINANCE {
			get { return GetString("SERVER_MAINTAINANCE", _SERVER_MAINTAINANCE); }
		}
        private static string _SAMSUNG_FORCE_UPDATE = "發現重大更新! 請到Samsung Galaxy App Store下載!!";
        public static string SAMSUNG_FORCE_UPDATE {
            get { return GetString("SAMSUNG_FORCE_UPDATE", _SAMSUNG_FORCE_UPDATE); }
        }
        private static string _RECOVER_COMPLETED = "修復成功，請重新登入。";
        public static string RECOVER_COMPLETED {
            get { return GetString("RECOVER_COMPLETED", _RECOVER_COMPLETED); }
        }
        private static string _RECOVER_STAGE_DATA = "系統發現你有未完成進度，你想要繼續嗎？";
        public static string RECOVER_STAGE_DATA {
            get { return GetString("RECOVER_STAGE_DATA", _RECOVER_STAGE_DATA); }
        }
		/// <summary>
		/// {0} sits on the first line, before the newline; SHOP_BUY_FRIEND_SLOT_CONFIRM further
		/// down shares this fallback.
		/// </summary>
		private static string _SHOP_BUY_BASE_CONFIRM = "需要{0}進行購買\n你是否確定進行購買嗎？";
		public static string SHOP_BUY_BASE_CONFIRM {
			get { return GetString("SHOP_BUY_BASE_CONFIRM", _SHOP_BUY_BASE_CONFIRM); }
		}
		/// <summary>
		/// Item-category names, one key each.
		/// </summary>
		private static string _TITLE = "稱號";
		public static string TITLE {
			get { return GetString("TITLE", _TITLE); }
		}
		private static string _BASE = "底盤";
		public static string BASE {
			get { return GetString("BASE", _BASE); }
		}
		private static string _HERO = "英雄";
		public static string HERO {
			get { return GetString("HERO", _HERO); }
		}
		private static string _MYSTERYBAG = "袋鼠券";
		public static string MYSTERYBAG {
			get { return GetString("MYSTERYBAG", _MYSTERYBAG); }
		}
		private static string _COINS = "金幣";
		public static string COINS {
			get { return GetString("COINS", _COINS); }
		}
		private static string _ENERGY = "體力";
		public static string ENERGY {
			get { return GetString("ENERGY", _ENERGY); }
		}
		private static string _EXP = "經驗值";
		public static string EXP {
			get { return GetString("EXP", _EXP); }
		}
		private static string _CONSUMABLE = "消耗品";
		public static string CONSUMABLE {
			get { return GetString("CONSUMABLE", _CONSUMABLE); }
		}
		private static string _TYPEGEM = "稀有資源";
		public static string TYPEGEM {
			get { return GetString("TYPEGEM", _TYPEGEM); }
		}
		private static string _REBIRTH_TICKET = "復活聖水";
		public static string REBIRTH_TICKET {
			get { return GetString("REBIRTH_TICKET", _REBIRTH_TICKET); }
		}
		private static string _PAL = "朋友點數";
		public static string PAL {
			get { return GetString("PAL", _PAL); }
		}
		private static string _AP_TICKET = "活力果實";
		public static string AP_TICKET {
			get { return GetString("AP_TICKET", _AP_TICKET); }
		}
		private static string _EXPLORERKEY = "搜索券";
		public static string EXPLORERKEY {
			get { return GetString("EXPLORERKEY", _EXPLORERKEY); }
		}
		private static string _FRIEND_SLOT = "朋友空間";
		public static string FRIEND_SLOT {
			get { return GetString("FRIEND_SLOT", _FRIEND_SLOT); }
		}
		private static string _HERO_SLOT = "英雄空間";
		public static string HERO_SLOT {
			get { return GetString("HERO_SLOT", _HERO_SLOT); }
		}
		private static string _EQUIP_SLOT = "裝備空間";
		public static string EQUIP_SLOT {
			get { return GetString("EQUIP_SLOT", _EQUIP_SLOT); }
		}
		/// <summary>
		/// Five single-character entries keyed by number; each is overridden on its own.
		/// </summary>
		private static string _QUANTIFIER1 = "個";
		public static string QUANTIFIER1 {
			get { return GetString("QUANTIFIER1", _QUANTIFIER1); }
		}
		private static string _QUANTIFIER2 = "張";
		public static string QUANTIFIER2 {
			get { return GetString("QUANTIFIER2", _QUANTIFIER2); }
		}
		private static string _QUANTIFIER3 = "粒";
		public static string QUANTIFIER3 {
			get { return GetString("QUANTIFIER3", _QUANTIFIER3); }
		}
		private static string _QUANTIFIER4 = "點";
		public static string QUANTIFIER4 {
			get { return GetString("QUANTIFIER4", _QUANTIFIER4); }
		}
		private static string _QUANTIFIER5 = "次";
		public static string QUANTIFIER5 {
			get { return GetString("QUANTIFIER5", _QUANTIFIER5); }
		}
		/// <summary>
		/// Fixed long prompt with no marker.
		/// </summary>
		private static string _ALERT_REPAIR = "你要進行資料檢查及修復嗎？這個過程可能需時10至15分鐘，建議在Wifi及訊號良好的環境下進行。";
		public static string ALERT_REPAIR {
			get { return GetString("ALERT_REPAIR", _ALERT_REPAIR); }
		}
		/// <summary>
		/// Bug-report title, confirmation and empty-state texts.
		/// </summary>
		private static string _TITLE_REPORT_BUG = "錯誤報告";
		public static string TITLE_REPORT_BUG {
			get { return GetString("TITLE_REPORT_BUG", _TITLE_REPORT_BUG); }
		}
		/// <summary>
		/// Two lines split by a newline.
		/// </summary>
		private static string _ALERT_REPORT_BUG = "你確定要提交錯誤報告嗎？\n（這樣會刪除現有報告）";
		public static string ALERT_REPORT_BUG {
			get { return GetString("ALERT_REPORT_BUG", _ALERT_REPORT_BUG); }
		}
		private static string _NO_BUG_REPORT = "你沒有新的錯誤報告了。";
		public static string NO_BUG_REPORT {
			get { return GetString("NO_BUG_REPORT", _NO_BUG_REPORT); }
		}
		/// <summary>
		/// Eight numbered connection-error texts follow, with STAGE_NOT_OPEN between numbers 7 and
		/// 8; each number is its own key.
		/// </summary>
		private static string _CONNECTION_ERROR_1 = "遊戲伺服器連接錯誤";
		public static string CONNECTION_ERROR_1 {
			get { return GetString("CONNECTION_ERROR_1", _CONNECTION_ERROR_1); }
		}
		private static string _CONNECTION_ERROR_2 = "遊戲伺服器處理發生錯誤";
		public static string CONNECTION_ERROR_2 {
			get { return GetString("CONNECTION_ERROR_2", _CONNECTION_ERROR_2); }
		}
		private static string _CONNECTION_ERROR_3 = "遊戲伺服器沒有正常回應";
		public static string CONNECTION_ERROR_3 {
			get { return GetString("CONNECTION_ERROR_3", _CONNECTION_ERROR_3); }
		}
		private static string _CONNECTION_ERROR_4 = "網絡連接發生錯誤";
		public static string CONNECTION_ERROR_4 {
			get { return GetString("CONNECTION_ERROR_4", _CONNECTION_ERROR_4); }
		}
		private static string _CONNECTION_ERROR_5 = "網絡連接失敗";
		public static string CONNECTION_ERROR_5 {
			get { return GetString("CONNECTION_ERROR_5", _CONNECTION_ERROR_5); }
		}
		private static string _CONNECTION_ERROR_6 = "未能連接網絡，請檢查你的網絡裝置或到訊號較強位置再重試。";
		public static string CONNECTION_ERROR_6 {
			get { return GetString("CONNECTION_ERROR_6", _CONNECTION_ERROR_6); }
		}
		private static string _CONNECTION_ERROR_7 = "網絡連線不穩定，請檢查你的網絡裝置或到訊號較強位置再重試。";
		public static string CONNECTION_ERROR_7 {
			get { return GetString("CONNECTION_ERROR_7", _CONNECTION_ERROR_7); }
		}
		/// <summary>
		/// One {0} naming the stage that must be completed first.
		/// </summary>
		private static string _STAGE_NOT_OPEN = "請先完成前置關卡{0}！";
		public static string STAGE_NOT_OPEN {
			get { return GetString("STAGE_NOT_OPEN", _STAGE_NOT_OPEN); }
		}
		private static string _CONNECTION_ERROR_8 = "網網絡連線不穩定，請檢查你的網絡裝置或到訊號較強位置再重試。 (2)";
		public static string CONNECTION_ERROR_8 {
			get { return GetString("CONNECTION_ERROR_8", _CONNECTION_ERROR_8); }
		}   
		/// <summary>
		/// Tutorial button captions.
		/// </summary>
		private static string _LIV_TUTOR_1_OK = "我懂了";
		public static string LIV_TUTOR_1_OK {
			get { return GetString("LIV_TUTOR_1_OK", _LIV_TUTOR_1_OK); }
		}
		/// <summary>
		/// Two lines split by a newline.
		/// </summary>
		private static string _LIV_TUTOR_1_MSG_5 = "看來你還沒掌握技巧呢！\n需要重溫一次正確移動方法嗎?";
		public static string LIV_TUTOR_1_MSG_5 {
			get { return GetString("LIV_TUTOR_1_MSG_5", _LIV_TUTOR_1_MSG_5); }
		}
		/// <summary>
		/// Formatting with 30 gives "30 AP".
		/// </summary>
		private static string _UI_COMMON_AP = "{0} AP";
		public static string UI_COMMON_AP {
			get { return GetString("UI_COMMON_AP", _UI_COMMON_AP); }
		}
		/// <summary>
		/// Common claim-all and friend-point labels.
		/// </summary>
		private static string _UI_COMMON_CLAIM_ALL = "領取全部";
		public static string UI_COMMON_CLAIM_ALL {
			get { return GetString("UI_COMMON_CLAIM_ALL", _UI_COMMON_CLAIM_ALL); }
		}
		private static string _UI_COMMON_FRIEND_POINT = "友情點數";
		public static string UI_COMMON_FRIEND_POINT {
			get { return GetString("UI_COMMON_FRIEND_POINT", _UI_COMMON_FRIEND_POINT); }
		}
		/// <summary>
		/// One {0} for the position.
		/// </summary>
		private static string _UI_RANKING_LEADERBOARD_RANK = "第 {0} 位";
		public static string UI_RANKING_LEADERBOARD_RANK {
			get { return GetString("UI_RANKING_LEADERBOARD_RANK", _UI_RANKING_LEADERBOARD_RANK); }
		}
		/// <summary>
		/// {0} at the end: formatting with 5000 appends 5000 to the label.
		/// </summary>
		private static string _UI_RANKING_REWARD_OBJECTIVE_TITLE  = "活動總積分達 {0}";
		public static string UI_RANKING_REWARD_OBJECTIVE_TITLE  {
			get { return GetString("UI_RANKING_REWARD_OBJECTIVE_TITLE", _UI_RANKING_REWARD_OBJECTIVE_TITLE); }
		}
		/// <summary>
		/// Single-position title; the range variant below takes two numbers.
		/// </summary>
		private static string _UI_RANKING_LEADERBOARD_OBJECT_TITLE_1  = "排名第 {0} 位";
		public static string UI_RANKING_LEADERBOARD_OBJECT_TITLE_1 {
			get { return GetString("UI_RANKING_LEADERBOARD_OBJECT_TITLE_1", _UI_RANKING_LEADERBOARD_OBJECT_TITLE_1); }
		}
		/// <summary>
		/// {0} and {1} bound a range: string.Format with 4 and 10 yields the label with 4~10 in the
		/// middle.
		/// </summary>
		private static string _UI_RANKING_LEADERBOARD_OBJECT_TITLE_2  = "排名第 {0}~{1} 位";
		public static string UI_RANKING_LEADERBOARD_OBJECT_TITLE_2  {
			get { return GetString("UI_RANKING_LEADERBOARD_OBJECT_TITLE_2", _UI_RANKING_LEADERBOARD_OBJECT_TITLE_2); }
		}
		/// <summary>
		/// One {0} for the lucky suffix value.
		/// </summary>
		private static string _UI_RANKING_LEADERBOARD_OBJECT_TITLE_LUCKY  = "幸運排名：尾數 {0}";
		public static string UI_RANKING_LEADERBOARD_OBJECT_TITLE_LUCKY {
			get { return GetString("UI_RANKING_LEADERBOARD_OBJECT_TITLE_LUCKY", _UI_RANKING_LEADERBOARD_OBJECT_TITLE_LUCKY); }
		}
		/// <summary>
		/// Leaderboard mode labels, one key each.
		/// </summary>
		private static string _UI_RANKING_LEADERBOARD_MODE_TOP10 = "前十位";
		public static string UI_RANKING_LEADERBOARD_MODE_TOP10 {
			get { return GetString("UI_RANKING_LEADERBOARD_MODE_TOP10", _UI_RANKING_LEADERBOARD_MODE_TOP10); }
		}
		private static string _UI_RANKING_LEADERBOARD_MODE_TOP_RANK = "TOP 100";
		public static string UI_RANKING_LEADERBOARD_MODE_TOP_RANK {
			get { return GetString("UI_RANKING_LEADERBOARD_MODE_TOP_RANK", _UI_RANKING_LEADERBOARD_MODE_TOP_RANK); }
		}
		private static string _UI_RANKING_LEADERBOARD_MODE_CURRENT = "目前排名";
		public static string UI_RANKING_LEADERBOARD_MODE_CURRENT {
			get { return GetString("UI_RANKING_LEADERBOARD_MODE_CURRENT", _UI_RANKING_LEADERBOARD_MODE_CURRENT); }
		}
        /// <summary>
        /// Fixed timeout message.
        /// </summary>
        private static string _UI_RANKING_DIALOG_TIMEOUT = "很抱歉！活動時間已過，無法挑戰關卡";
        public static string UI_RANKING_DIALOG_TIMEOUT {
            get { return GetString("UI_RANKING_DIALOG_TIMEOUT", _UI_RANKING_DIALOG_TIMEOUT); }
        }
		private static string _BUTTON_SKIP = "跳過";
		public static string BUTTON_SKIP {
			get { return GetString("BUTTON_SKIP", _BUTTON_SKIP); }
		}

		/// <summary>
		/// Two lines split by a newline.
		/// </summary>
		private static string _ALERT_SKIP_TUTORIAL = "你已完成基本教學。\n你想要觀看進階教學嗎？";
		public static string ALERT_SKIP_TUTORIAL {
			get { return GetString("ALERT_SKIP_TUTORIAL", _ALERT_SKIP_TUTORIAL); }
		}

		/// <summary>
		/// {0} sits inside full-width parentheses on the second line after the newline.
		/// </summary>
		private static string _UI_REVIVE_ONE = "是否使用聖水復活此英雄？\n（剩餘：{0}）";
		public static string UI_REVIVE_ONE {
			get { return GetString("UI_REVIVE_ONE", _UI_REVIVE_ONE); }
		}

		private static string _UI_REVIVE_ONE_VIDEO = "是否觀看一次影片復活此英雄？";
		public static string UI_REVIVE_ONE_VIDEO {
			get { return GetString("UI_REVIVE_ONE_VIDEO", _UI_REVIVE_ONE_VIDEO); }
		}

		/// <summary>
		/// Scoring-item labels for ranking results, one key each.
		/// </summary>
		private static string _RANKING_MARKINGSCHEME_MAXCOMBO = "最大連擊數";
		public static string RANKING_MARKINGSCHEME_MAXCOMBO {
			get { return GetString("RANKING_MARKINGSCHEME_MAXCOMBO", _RANKING_MARKINGSCHEME_MAXCOMBO); }
		}
		private static string _RANKING_MARKINGSCHEME_MOVE = "移動次數";
		public static string RANKING_MARKINGSCHEME_MOVE {
			get { return GetString("RANKING_MARKINGSCHEME_MOVE", _RANKING_MARKINGSCHEME_MOVE); }
		}
		private static string _RANKING_MARKINGSCHEME_SPGAIN = "獲得的靈魂火花";
		public static string RANKING_MARKINGSCHEME_SPGAIN {
			get { return GetString("RANKING_MARKINGSCHEME_SPGAIN", _RANKING_MARKINGSCHEME_SPGAIN); }
		}
		private static string _RANKING_MARKINGSCHEME_PERFECT = "無損通關";
		public static string RANKING_MARKINGSCHEME_PERFECT {
			get { return GetString("RANKING_MARKINGSCHEME_PERFECT", _RANKING_MARKINGSCHEME_PERFECT); }
		}
		private static string _RANKING_MARKINGSCHEME_KILL = "撃敗的敵人數";
		public static string RANKING_MARKINGSCHEME_KILL {
			get { return GetString("RANKING_MARKINGSCHEME_KILL", _RANKING_MARKINGSCHEME_KILL); }
		}
		private static string _RANKING_MARKINGSCHEME_EXTRA = "其他項目";
		public static string RANKING_MARKINGSCHEME_EXTRA {
			get { return GetString("RANKING_MARKINGSCHEME_EXTRA", _RANKING_MARKINGSCHEME_EXTRA); }
		}

		/// <summary>
		/// Two lines split by a newline.
		/// </summary>
		private static string _LIV_TUTOR_1_MSG_4 = "明白了嗎？現在到你Flick一次！\n你亦可以「重播教學」重新觀看教學。";
		public static string LIV_TUTOR_1_MSG_4 {
			get { return GetString("LIV_TUTOR_1_MSG_4", _LIV_TUTOR_1_MSG_4); }
		}

		private static string _LIV_TUTOR_1_REPLAY = "重播教學";
		public static string LIV_TUTOR_1_REPLAY {
			get { return GetString("LIV_TUTOR_1_REPLAY", _LIV_TUTOR_1_REPLAY); }
		}


		/// <summary>
		/// Exchange screen title and completion description.
		/// </summary>
		private static string _TITLE_EXCHANGE = "賞金獵人";
		public static string TITLE_EXCHANGE {
			get { return GetString("TITLE_EXCHANGE", _TITLE_EXCHANGE); }
		}

		private static string _EXCHANGE_COMPLETE_DESCRIPTION = "完成賞金獵人的任務，獲得了以下獎勵";
		public static string EXCHANGE_COMPLETE_DESCRIPTION {
			get { return GetString("EXCHANGE_COMPLETE_DESCRIPTION", _EXCHANGE_COMPLETE_DESCRIPTION); }
		}

		/// <summary>
		/// Achievement progress labels.
		/// </summary>
		private static string _ACHIEVEMENT_PROGRESS = "目前進度";
		public static string ACHIEVEMENT_PROGRESS {
			get { return GetString("ACHIEVEMENT_PROGRESS", _ACHIEVEMENT_PROGRESS); }
		}

		private static string _ACHIEVEMENT_COLLECTED = "已領取獎勵";
		public static string ACHIEVEMENT_COLLECTED {
			get { return GetString("ACHIEVEMENT_COLLECTED", _ACHIEVEMENT_COLLECTED); }
		}
		private static string _ACHIEVEMENT_COMPLETED = "成就達成！";
		public static string ACHIEVEMENT_COMPLETED {
			get { return GetString("ACHIEVEMENT_COMPLETED", _ACHIEVEMENT_COMPLETED); }
		}


		/// <summary>
		/// {0} names what is consumed; the confirmation below uses the same single marker.
		/// </summary>
		private static string _RECOVER_POPUP_OPTION_DESCRIPTION = "消耗{0}充滿體力";
		public static string RECOVER_POPUP_OPTION_DESCRIPTION {
			get { return GetString("RECOVER_POPUP_OPTION_DESCRIPTION", _RECOVER_POPUP_OPTION_DESCRIPTION); }
		}

		private static string _RECOVER_POPUP_OPTION_CONFIRMATION = "您確定消耗{0}來恢復體力嗎？";
		public static string RECOVER_POPUP_OPTION_CONFIRMATION {
			get { return GetString("RECOVER_POPUP_OPTION_CONFIRMATION", _RECOVER_POPUP_OPTION_CONFIRMATION); }
		}
		/// <summary>
		/// Fixed completion text.
		/// </summary>
		private static string _RECOVER_POPUP_OPTION_DONE = "你已經恢復體力了！";
		public static string RECOVER_POPUP_OPTION_DONE {
			get { return GetString("RECOVER_POPUP_OPTION_DONE", _RECOVER_POPUP_OPTION_DONE); }
		}


		/// <summary>
		/// Reward popup titles and descriptions, one key each.
		/// </summary>
		private static string _REWARD_TITLE_GENERAL = "獎勵列表";
		public static string REWARD_TITLE_GENERAL {
			get { return GetString("REWARD_TITLE_GENERAL", _REWARD_TITLE_GENERAL); }
		}
		private static string _REWARD_TITLE_MISSION_COMPLETE = "任務完成";
		public static string REWARD_TITLE_MISSION_COMPLETE {
			get { return GetString("REWARD_TITLE_MISSION_COMPLETE", _REWARD_TITLE_MISSION_COMPLETE); }
		}
		private static string _REWARD_TITLE_STAGE_REWARD = "通關獎勵";
		public static string REWARD_TITLE_STAGE_REWARD {
			get { return GetString("REWARD_TITLE_STAGE_REWARD", _REWARD_TITLE_STAGE_REWARD); }
		}
		private static string _REWARD_DESCRIPTION_GENERAL = "恭喜你獲得了以下獎勵";
		public static string REWARD_DESCRIPTION_GENERAL {
			get { return GetString("REWARD_DESCRIPTION_GENERAL", _REWARD_DESCRIPTION_GENERAL); }
		}
		private static string _REWARD_DESCRIPTION_STAGE_REWARD = "恭喜你獲得了以下額外通關獎勵";
		public static string REWARD_DESCRIPTION_STAGE_REWARD {
			get { return GetString("REWARD_DESCRIPTION_STAGE_REWARD", _REWARD_DESCRIPTION_STAGE_REWARD); }
		}
		private static string _REWARD_DESCRIPTION_ACHIEVEMENT = "恭喜你獲得了以下成就獎勵";
		public static string REWARD_DESCRIPTION_ACHIEVEMENT {
			get { return GetString("REWARD_DESCRIPTION_ACHIEVEMENT", _REWARD_DESCRIPTION_ACHIEVEMENT); }
		}

		/// <summary>
		/// Label for an entry with no time limit.
		/// </summary>
		private static string _TIME_UNLIMITED = "無限時";
		public static string TIME_UNLIMITED {
			get { return GetString("TIME_UNLIMITED", _TIME_UNLIMITED); }
		}

		/// <summary>
		/// Unlike the shop greetings, these three dialogue variants have different fallbacks, so
		/// they differ even without a table.
		/// </summary>
		private static string _NPC_EXCHANGE_DIALOGUE1 = "對不起… 給你添麻煩了…";
		public static string NPC_EXCHANGE_DIALOGUE1 {
			get { return GetString("NPC_EXCHANGE_DIALOGUE1", _NPC_EXCHANGE_DIALOGUE1); }
		}
		private static string _NPC_EXCHANGE_DIALOGUE2 = "收集足夠物品就可以來領獎勵";
		public static string NPC_EXCHANGE_DIALOGUE2 {
			get { return GetString("NPC_EXCHANGE_DIALOGUE2", _NPC_EXCHANGE_DIALOGUE2); }
		}
		private static string _NPC_EXCHANGE_DIALOGUE3 = "失禮了… 請見諒…";
		public static string NPC_EXCHANGE_DIALOGUE3 {
			get { return GetString("NPC_EXCHANGE_DIALOGUE3", _NPC_EXCHANGE_DIALOGUE3); }
		}


		/// <summary>
		/// Same fallback as PRACTICE_MODE_TITLE further down, under a different key.
		/// </summary>
		private static string _TITLE_PRACTICE = "練習模式";
		public static string TITLE_PRACTICE {
			get { return GetString("TITLE_PRACTICE", _TITLE_PRACTICE); }
		}

		private static string _TITLE_SIDEQUEST = "支線任務";
		public static string TITLE_SIDEQUEST {
			get { return GetString("TITLE_SIDEQUEST", _TITLE_SIDEQUEST); }
		}

		/// <summary>
		/// Gift popup title and subtitle.
		/// </summary>
		private static string _GIFT_REWARD_POPUP_TITLE = "禮物列表";
		public static string GIFT_REWARD_POPUP_TITLE {
			get { return GetString("GIFT_REWARD_POPUP_TITLE", _GIFT_REWARD_POPUP_TITLE); }
		}
		private static string _GIFT_REWARD_POPUP_SUBTITLE = "已領取下列禮物";
		public static string GIFT_REWARD_POPUP_SUBTITLE {
			get { return GetString("GIFT_REWARD_POPUP_SUBTITLE", _GIFT_REWARD_POPUP_SUBTITLE); }
		}


		/// <summary>
		/// Ranking explanations with fixed text.
		/// </summary>
		private static string _RANKING_DESCRIPTION_1 = "「活動總積分」為累計您於活動期間所有排名戰分數的總和";
		public static string RANKING_DESCRIPTION_1 {
			get { return GetString("RANKING_DESCRIPTION_1", _RANKING_DESCRIPTION_1); }
		}
		private static string _RANKING_DESCRIPTION_2 = "「排名積分」為累計您每日最高的3場排名戰分數總和";
		public static string RANKING_DESCRIPTION_2 {
			get { return GetString("RANKING_DESCRIPTION_2", _RANKING_DESCRIPTION_2); }
		}
		private static string _RANKING_DESCRIPTION_TIMEOUT = "活動已完結，請在下次活動前領取獎勵";
		public static string RANKING_DESCRIPTION_TIMEOUT {
			get { return GetString("RANKING_DESCRIPTION_TIMEOUT", _RANKING_DESCRIPTION_TIMEOUT); }
		}

		/// <summary>
		/// Short attribute names; they share their fallbacks with the SORTING_HP, DEF, RCV and ATK
		/// labels.
		/// </summary>
		private static string _ATTRIBUTE_HP_SHORT = "生命力";
		public static string ATTRIBUTE_HP_SHORT {
			get { return GetString("ATTRIBUTE_HP_SHORT", _ATTRIBUTE_HP_SHORT); }
		}
		private static string _ATTRIBUTE_DEF_SHORT = "防禦力";
		public static string ATTRIBUTE_DEF_SHORT {
			get { return GetString("ATTRIBUTE_DEF_SHORT", _ATTRIBUTE_DEF_SHORT); }
		}
		private static string _ATTRIBUTE_RCV_SHORT = "回復力";
		public static string ATTRIBUTE_RCV_SHORT {
			get { return GetString("ATTRIBUTE_RCV_SHORT", _ATTRIBUTE_RCV_SHORT); }
		}
		private static string _ATTRIBUTE_ATK_SHORT = "攻擊力";
		public static string ATTRIBUTE_ATK_SHORT {
			get { return GetString("ATTRIBUTE_ATK_SHORT", _ATTRIBUTE_ATK_SHORT); }
		}

		/// <summary>
		/// Fusion caption and success text.
		/// </summary>
		private static string _EQUIPMENT_FUSE_AUTO = "自動合成";
		public static string EQUIPMENT_FUSE_AUTO {
			get { return GetString("EQUIPMENT_FUSE_AUTO", _EQUIPMENT_FUSE_AUTO); }
		}
		private static string _ALERT_EQUIPMENT_POWER_UP_SUCCESS = "已成功進行裝備合成！";
		public static string ALERT_EQUIPMENT_POWER_UP_SUCCESS {
			get { return GetString("ALERT_EQUIPMENT_POWER_UP_SUCCESS", _ALERT_EQUIPMENT_POWER_UP_SUCCESS); }
		}

		/// <summary>
		/// Same fallback as SHOP_BUY_BASE_CONFIRM; {0} is on the first line, before the newline.
		/// </summary>
		private static string _SHOP_BUY_FRIEND_SLOT_CONFIRM = "需要{0}進行購買\n你是否確定進行購買嗎？";
			public static string SHOP_BUY_FRIEND_SLOT_CONFIRM {
			get { return GetString("SHOP_BUY_FRIEND_SLOT_CONFIRM", _SHOP_BUY_FRIEND_SLOT_CONFIRM); }
		}

		/// <summary>
		/// Confirmation texts with fixed wording.
		/// </summary>
		private static string _FUSE_EQUIPMENT_QUIT_CONFIMATION = "你是否確定放棄已經進行了的裝備合成？";
		public static string FUSE_EQUIPMENT_QUIT_CONFIMATION {
			get { return GetString("FUSE_EQUIPMENT_QUIT_CONFIMATION", _FUSE_EQUIPMENT_QUIT_CONFIMATION); }
		}

		private static string _CONFIRM_CHANGE_LANGUAGE = "你是否確定要下載語言包並重啟遊戲嗎？";
		public static string CONFIRM_CHANGE_LANGUAGE {
			get { return GetString("CONFIRM_CHANGE_LANGUAGE", _CONFIRM_CHANGE_LANGUAGE); }
		}

		//=============================
		// 練習模式
		//=============================
		private static string _PRACTICE_MODE_TITLE = "練習模式";
		/// <summary>
		/// Same fallback as TITLE_PRACTICE, under its own key.
		/// </summary>
		public static string PRACTICE_MODE_TITLE {
			get { return GetString("PRACTICE_MODE_TITLE", _PRACTICE_MODE_TITLE); }
		}


		/// <summary>
		/// Status-effect names start here, one key per status.
		/// </summary>
		private static string _STATUS_POSION = "中毒";
		public static string STATUS_POSION {
			get { return GetString("STATUS_POSION", _STATUS_POSION); }
		}
		private static string _STATUS_STUN = "暈眩";
		public static string STATUS_STUN {
			get { return GetString("STATUS_STUN", _STATUS_STUN); }
		}
		private static string _STATUS_STOP = "地縛";
		public static string STATUS_STOP {
			get { return GetString("STATUS_STOP", _STATUS_STOP); }
		}
		private static string _STATUS_ATK_UP = "攻擊提升";
		public static string STATUS_ATK_UP {
			get { return GetString("STATUS_ATK_UP", _STATUS_ATK_UP); }
		}
		private static string _STATUS_ATK_DOWN = "攻擊減低";
		public static string STATUS_ATK_DOWN {
			get { return GetString("STATUS_ATK_DOWN", _STATUS_ATK_DOWN); }
		}
		private static string _STATUS_DEF_UP = "防禦提升";
		public static string STATUS_DEF_UP {
			get { return GetString("STATUS_DEF_UP", _STATUS_DEF_UP); }
		}
		private static string _STATUS_DEF_DOWN = "防禦減低";
		public static string STATUS_DEF_DOWN {
			get { return GetString("STATUS_DEF_DOWN", _STATUS_DEF_DOWN); }
		}
		private static string _STATUS_FLOWER = "花粉症";
		public static string STATUS_FLOWER {
			get { return GetString("STATUS_FLOWER", _STATUS_FLOWER); }
		}
		private static string _STATUS_BUG = "闇蟲感染";
		public static string STATUS_BUG {
			get { return GetString("STATUS_BUG", _STATUS_BUG); }
		}
		private static string _STATUS_DMG_DOWN = "傷害下降";
		public static string STATUS_DMG_DOWN {
			get { return GetString("STATUS_DMG_DOWN", _STATUS_DMG_DOWN); }
		}
		private static string _STATUS_NO_DMG = "不受傷害";
		public static string STATUS_NO_DMG {
			get { return GetString("STATUS_NO_DMG", _STATUS_NO_DMG); }
		}
		private static string _STATUS_DARK_STOP = "暗屬地縛";
		public static string STATUS_DARK_STOP {
			get { return GetString("STATUS_DARK_STOP", _STATUS_DARK_STOP); }
		}
		private static string _STATUS_LIGHT_STOP = "光屬地縛";
		public static string STATUS_LIGHT_STOP {
			get { return GetString("STATUS_LIGHT_STOP", _STATUS_LIGHT_STOP); }
		}
		private static string _STATUS_FROZEN = "冰結";
		public static string STATUS_FROZEN {
			get { return GetString("STATUS_FROZEN", _STATUS_FROZEN); }
		}
		private static string _STATUS_FIRE = "燃燒";
		public static string STATUS_FIRE {
			get { return GetString("STATUS_FIRE", _STATUS_FIRE); }
		}
		private static string _STATUS_CRI_UP = "暴擊上升";
		public static string STATUS_CRI_UP {
			get { return GetString("STATUS_CRI_UP", _STATUS_CRI_UP); }
		}
		private static string _STATUS_MARKING_WATER = "水印記";
		public static string STATUS_MARKING_WATER {
			get { return GetString("STATUS_MARKING", _STATUS_MARKING_WATER); }
		}
		private static string _STATUS_MARKING_FIRE = "火印記";
		public static string STATUS_MARKING_FIRE {
			get { return GetString("STATUS_MARKING", _STATUS_MARKING_FIRE); }
		}
		private static string _STATUS_MARKING_WOOD = "木印記";
		public static string STATUS_MARKING_WOOD {
			get { return GetString("STATUS_MARKING", _STATUS_MARKING_WOOD); }
		}
		private static string _STATUS_MARKING_LIGHT = "光印記";
		public static string STATUS_MARKING_LIGHT {
			get { return GetString("STATUS_MARKING", _STATUS_MARKING_LIGHT); }
		}
		private static string _STATUS_MARKING_DARK = "暗印記";
		public static string STATUS_MARKING_DARK {
			get { return GetString("STATUS_MARKING", _STATUS_MARKING_DARK); }
		}
		/// <summary>
		/// Further status-effect names.
		/// </summary>
		private static string _STATUS_MISS_ATTACK = "命中率下降";
		public static string STATUS_MISS_ATTACK {
			get { return GetString("STATUS_MISS_ATTACK", _STATUS_MISS_ATTACK); }
		}
		private static string _STATUS_SOUL_LINK = "魂繫眾生";
		public static string STATUS_SOUL_LINK {
			get { return GetString("_STATUS_SOUL_LINK", _STATUS_SOUL_LINK); }
		}
		private static string _STATUS_CONFUSION = "混亂";
		public static string STATUS_CONFUSION {
			get { return GetString("_STATUS_CONFUSION", _STATUS_CONFUSION); }
		}
		private static string _STATUS_HEAL_SUCK_DOWN = "重創";
		public static string STATUS_HEAL_SUCK_DOWN {
			get { return GetString("_STATUS_HEAL_SUCK_DOWN", _STATUS_HEAL_SUCK_DOWN); }
		}
		private static string _STATUS_HEART_CONTROL = "魅惑";
		public static string STATUS_HEART_CONTROL {
			get { return GetString("_STATUS_HEART_CONTROL", _STATUS_HEART_CONTROL); }
		}
		private static string _STATUS_BLEEDING = "失血";
		public static string STATUS_BLEEDING {
			get { return GetString("_STATUS_BLEEDING", _STATUS_BLEEDING); }
		}
		private static string _STATUS_SKIPSKILL = "沉默";
		public static string STATUS_SKIPSKILL {
			get { return GetString("_STATUS_SKIPSKILL", _STATUS_SKIPSKILL); }
		}

		/// <summary>
		/// Fallback label for a status that has no specific name.
		/// </summary>
		private static string _STATUS_UNKNOWN = "不明";
		public static string STATUS_UNKNOWN {
			get { return GetString("STATUS_UNKNOWN", _STATUS_UNKNOWN); }
		}

		//=====================
		// 操作説明
		//=====================
		private static string _MAIN_TUTOR1 = "點擊選擇希望強化的英雄";
		/// <summary>
		/// Operation hints for the main screens, one key each.
		/// </summary>
		public static string MAIN_TUTOR1 {
			get { return GetString("MAIN_TUTOR1", _MAIN_TUTOR1); }
		}
		private static string _MAIN_TUTOR2 = "點擊選擇強化素材";
		public static string MAIN_TUTOR2 {
			get { return GetString("MAIN_TUTOR2", _MAIN_TUTOR2); }
		}

		private static string _MAIN_TUTOR3 = "點擊希望編入隊伍的隊員";
		public static string MAIN_TUTOR3 {
			get { return GetString("MAIN_TUTOR3", _MAIN_TUTOR3); }
		}

		private static string _MAIN_TUTOR4 = "點擊選擇裝備品";
		public static string MAIN_TUTOR4 {
			get { return GetString("MAIN_TUTOR4", _MAIN_TUTOR4); }
		}

		private static string _MAIN_TUTOR5 = "點擊希望合成的裝備";
		public static string MAIN_TUTOR5 {
			get { return GetString("MAIN_TUTOR5", _MAIN_TUTOR5); }
		}

		/// <summary>
		/// Time-unit words and bounds for duration display, one key each.
		/// </summary>
		private static string _TIME_OVER_100_DAY = "超過100天";
		public static string TIME_OVER_100_DAY {
			get { return GetString("TIME_OVER_100_DAY", _TIME_OVER_100_DAY); }
		}
		private static string _TIME_DAY = "天";
		public static string TIME_DAY {
			get { return GetString("TIME_DAY", _TIME_DAY); }
		}
		private static string _TIME_HR = "小時";
		public static string TIME_HR {
			get { return GetString("TIME_HR", _TIME_HR); }
		}
		private static string _TIME_MIN = "分鐘";
		public static string TIME_MIN {
			get { return GetString("TIME_MIN", _TIME_MIN); }
		}
		private static string _TIME_LESS_MIN = "少於1分鐘";
		public static string TIME_LESS_MIN {
			get { return GetString("TIME_LESS_MIN", _TIME_LESS_MIN); }
		}
		/// <summary>
		/// Fixed storage warning.
		/// </summary>
		private static string _NOT_ENOUGH_DISK_SPACE = "儲存空間不足，請清理儲存空間再重啓遊戲。";
		public static string NOT_ENOUGH_DISK_SPACE {
			get { return GetString("NOT_ENOUGH_DISK_SPACE", _NOT_ENOUGH_DISK_SPACE); }
		}
		/// <summary>
		/// Battle-item caption.
		/// </summary>
		private static string _BATTLE_ITEM_DES = "使用關卡道具";
		public static string BATTLE_ITEM_DES {
			get { return GetString("BATTLE_ITEM_DES", _BATTLE_ITEM_DES); }
		}
		private static string _BATTLE_ITEM_BOMB_DES = "BATTLE_ITEM_BOMB_DES";
		public static string BATTLE_ITEM_BOMB_DES {
			get { return GetString("BATTLE_ITEM_BOMB_DES", _BATTLE_ITEM_BOMB_DES); }
		}
		private static string _BATTLE_ITEM_SP_DES = "BATTLE_ITEM_SP_DES";
		public static string BATTLE_ITEM_SP_DES {
			get { return GetString("BATTLE_ITEM_SP_DES", _BATTLE_ITEM_SP_DES); }
		}
		private static string _BATTLE_ITEM_HP_DES = "BATTLE_ITEM_HP_DES";
		public static string BATTLE_ITEM_HP_DES {
			get { return GetString("BATTLE_ITEM_HP_DES", _BATTLE_ITEM_HP_DES); }
		}
		private static string _BATTLE_ITEM_BLOCK_DES = "BATTLE_ITEM_BLOCK_DES";
		public static string BATTLE_ITEM_BLOCK_DES {
			get { return GetString("BATTLE_ITEM_BLOCK_DES", _BATTLE_ITEM_BLOCK_DES); }
		}
		/// <summary>
		/// Action captions.
		/// </summary>
		private static string _USE = "使用";
		public static string USE {
			get { return GetString("USE", _USE); }
		}
		private static string _WATCH_VIDEO = "觀看";
		public static string WATCH_VIDEO {
			get { return GetString("WATCH_VIDEO", _WATCH_VIDEO); }
		}
		/// <summary>
		/// One {0} naming the missing item.
		/// </summary>
		private static string _NOT_ENOUGH_ITEM_DES = "你沒有足夠的{0}!";
		public static string NOT_ENOUGH_ITEM_DES {
			get { return GetString("NOT_ENOUGH_ITEM_DES", _NOT_ENOUGH_ITEM_DES); }
		}
		/// <summary>
		/// Fixed item-usage texts; the amount label ends with a colon so a value can follow it.
		/// </summary>
		private static string _CANT_USE_ITEM_DES = "未曾三星通關不能使用";
		public static string CANT_USE_ITEM_DES {
			get { return GetString("CANT_USE_ITEM_DES", _CANT_USE_ITEM_DES); }
		}
		private static string _CAN_USE_BATTLE_ITEM_AMOUNT_DES = "可使用數目：";
		public static string CAN_USE_BATTLE_ITEM_AMOUNT_DES {
			get { return GetString("CAN_USE_BATTLE_ITEM_AMOUNT_DES", _CAN_USE_BATTLE_ITEM_AMOUNT_DES); }
		}
		private static string _ALERT_JALNOREX_LINKAGE_FAILED = "登入失敗，請重新再試。";
		public static string ALERT_JALNOREX_LINKAGE_FAILED {
			get { return GetString("ALERT_JALNOREX_LINKAGE_FAILED", _ALERT_JALNOREX_LINKAGE_FAILED); }
		}
		/// <summary>
		/// Team-member popup labels.
		/// </summary>
		private static string _HUNTER_TEAMMATE_POPUP_TITLE = "獵團成員";
		public static string HUNTER_TEAMMATE_POPUP_TITLE {
			get { return GetString("HUNTER_TEAMMATE_POPUP_TITLE", _HUNTER_TEAMMATE_POPUP_TITLE); }
		}
		private static string _HUNTER_TEAMMATE_MOVEING = "行動中";
		public static string HUNTER_TEAMMATE_MOVEING {
			get { return GetString("HUNTER_TEAMMATE_MOVEING", _HUNTER_TEAMMATE_MOVEING); }
		}
		private static string _HUNTER_TEAMMATE_SEND_MSG = "回應";
		public static string HUNTER_TEAMMATE_SEND_MSG {
			get { return GetString("HUNTER_TEAMMATE_SEND_MSG", _HUNTER_TEAMMATE_SEND_MSG); }
		}

		/// <summary>
		/// The DEVELOPER_* getters return literals directly and never call GetString, so the table
		/// cannot change them and reading them never sets off the table setup.
		/// </summary>
		public static string DEVELOPER_MENU_TITLE {
			get { return "開發人員選項"; }
		}
		public static string DEVELOPER_TITLE_HERO_PREVIEW {
			get { return "英雄資料"; }
		}
		public static string DEVELOPER_TITLE_WORLD_PREVIEW {
			get { return "關卡資料"; }
		}
    #endregion
		
    #region __TEXT_FUNC__
		/// <summary>
		/// Resolves a JSON language map to one string: text shaped like {"TC":"a","EN":"b"} yields
		/// the entry for the current game language or, failing that, the first entry; any other
		/// text comes back trimmed.
		/// </summary>
		public static string Translate(string theString){
			// Null and empty input come back unchanged, so null stays null; ConvertText below
			// returns string.Empty for both instead.
			if(string.IsNullOrEmpty(theString)){
				return theString;
			}
			// Trimming happens before the shape test, so surrounding whitespace does not stop JSON
			// detection, and plain text is returned trimmed rather than exactly as passed in.
			theString = theString.Trim();
			// Treated as a language map only when the trimmed text starts with { and ends with }:
			// {"TC":"a"} qualifies, while text beginning with { but ending in other characters
			// does not.
			if(theString.IndexOf('{') == 0 && theString.LastIndexOf('}') == (theString.Length - 1)){
				// Parsed with MiniJSON; the cast requires the top level to be a JSON object, and
				// the later casts to string require the chosen value to be a JSON string.
				Dictionary<string,object> r = (Dictionary<string,object>)Json.Deserialize(theString);
				// With the map {"TC":"a","EN":"b"} and current language EN, this branch returns b.
				if(r.ContainsKey(GlobalData.GetInstance().gameSetting.currentLanguage)){
					return (string)r[GlobalData.GetInstance().gameSetting.currentLanguage];
				}else{
                    // No entry for the current language: the loop returns the value of the first
                    // pair the dictionary enumeration yields, on its first pass.
                    foreach (KeyValuePair<string, object> pair in r)
                    {
                        return (string)pair.Value;
                    }
					// Reached only when the object has no pairs, as with {}; then the trimmed
					// input itself is returned.
					return theString;
				}
			}else{
				// Not JSON-shaped: the trimmed text is returned.
				return theString;
			}
		}

		/// <summary>
		/// Same shape test and parsing as Translate, but the current language is never consulted; a
		/// JSON-shaped input yields the value of the first pair enumerated.
		/// </summary>
		public static string TranslateOriginal(string theString){
			if(string.IsNullOrEmpty(theString)){
				return theString;
			}
			theString = theString.Trim();
			if(theString.IndexOf('{') == 0 && theString.LastIndexOf('}') == (theString.Length - 1)){
				Dictionary<string,object> r = (Dictionary<string,object>)Json.Deserialize(theString);
				foreach(KeyValuePair<string, object> pair in r){
					return (string)pair.Value;
				}
				// Reached only for an object with no pairs; the trimmed input comes back.
				return theString;
			}else{
				return theString;
			}
		}


		/// <summary>
		/// Turns a JSON object holding a key and a string array into the result of global
		/// Translate.T; any other non-empty text comes back trimmed.
		/// </summary>
		public static string ConvertText(string theString){
			if(string.IsNullOrEmpty(theString)){
				// Null and empty input both become string.Empty, so the caller always gets a
				// non-null string from this branch.
				return string.Empty;
			}
			theString = theString.Trim();
			// Same first-and-last-character test as Translate.
			if(theString.IndexOf('{') == 0 && theString.LastIndexOf('}') == (theString.Length - 1)){
				// Parsed with Unity's JsonUtility rather than MiniJSON: fields are matched by
				// name, so the object is expected as {"key":"K","value":["a","b"]}.
				ReplacementString r = JsonUtility.FromJson<ReplacementString>(theString);
				// global:: is needed because inside this class the bare name Translate resolves to
				// the static method above, not to the type whose T method is called here; key and
				// value are passed on as parsed.
				return global::Translate.T(r.key, r.value);
			}else{
				return theString;
			}
		}

        /// <summary>
        /// Central lookup used by nearly every property. The order of checks is no table, then
        /// missing key, then empty value, and each falls back to defaultStr, which is empty when
        /// the caller gives none. Only a non-empty table value is decoded and returned.
        /// </summary>
        public static string GetString(string theName,string defaultStr = ""){
            // A null jsObj means no table has been installed yet, or Clear has removed it.
            if (jsObj == null)
            {
                // Asks ServerConnection to set up the text, passing true; only the re-check below
                // decides whether that call left a table in jsObj.
                ServerConnection.GetInstance().SetupText(true);
                // Still null after the setup call: the fallback is returned. While no table
                // exists, each property read repeats the SetupText call.
                if (jsObj == null)
                {
                    return defaultStr;
                }
            }
			// Key absent from the table: the built-in fallback is used, so a table may safely
			// cover only part of the keys.
			if(!jsObj.ContainsKey(theName)){
                return defaultStr;
            }
			// The stored object is converted to a string through Parser.JsonParse before any
			// decoding.
			string result = Parser.JsonParse<string>(jsObj[theName]);
			// An empty table value counts as missing, so blanking an entry in the table restores
			// the fallback rather than showing nothing.
			if(result == string.Empty){
				return defaultStr;
			}
			// Table text may be URL-escaped; for example, a stored Ok%21 comes out as Ok! after
			// this step.
			result = WWW.UnEscapeURL(result);
			// The two-character escapes are replaced with CRLF first; if the bare \n replacement
			// ran first, a stored backslash-r backslash-n would lose its n and keep a literal
			// backslash-r in front of the new line break.
			result = result.Replace("\\r\\n", "\r\n");
			// Then any remaining backslash-n pairs become line feeds, so a stored A\nB renders as
			// A and B on two lines.
			result = result.Replace("\\n", "\n");
			return result;
        }

        /// <summary>
        /// Installs a new table by storing the given reference, and any later property read uses it
        /// at once; passing null has the same effect as Clear.
        /// </summary>
        public static void Parse(Dictionary<string, object> obj)
        {
            jsObj = obj;
        }

        /// <summary>
        /// After Clear, the next table-backed property read finds jsObj null and goes through the
        /// SetupText path in GetString again.
        /// </summary>
        public static void Clear()
        {
            jsObj = null;
        }
    #endregion
		/// <summary>
		/// Data shape that ConvertText reads with JsonUtility; the Serializable attribute and the
		/// public fields are what let Unity's serializer fill it by field name.
		/// </summary>
		[Serializable]
		public class ReplacementString{
			/// <summary>
			/// Initialized to string.Empty, so an instance built by its constructor never holds a
			/// null key.
			/// </summary>
			public string key = string.Empty;
			/// <summary>
			/// Initialized to an empty array rather than null, so code built on a freshly
			/// constructed instance can iterate it without a null check.
			/// </summary>
			public string[] value = new string[0];
		}
}
