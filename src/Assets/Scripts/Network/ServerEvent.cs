/// <summary>
/// The outcome of a server request, sent to the listeners of its type.
/// </summary>
public class ServerEvent : CustomEvent
{
	public enum ServerResultCode
	{
		SUCCESS,
		ERROR,
		FAILED
	}

	// Login and linking
	public const string LOGIN = "LOGIN";
	public const string LINKAGE = "LINKAGE";
	public const string FB_LINKAGE = "FB_LINKAGE";
	public const string GOOGLE_LINKAGE = "GOOGLE_LINKAGE";
	public const string SINA_LINKAGE = "SINA_LINKAGE";
	public const string RENAME = "RENAME";
	public const string CHANGE_BASE = "CHANGE_BASE";
	// Heroes and equipment
	public const string EVOLUTION = "EVOLUTION";
	public const string POWERUP = "POWERUP";
	public const string SKILLUP = "SKILLUP";
	public const string HERO_BREAK = "HERO_BREAK";
	public const string SELL_HERO = "SELL_HERO";
	public const string SET_FAV = "SET_FAV";
	public const string FUSE_EQUIPMENT = "FUSE_EQUIPMENT";
	public const string POWERUP_EQUIPMENT = "POWERUP_EQUIPMENT";
	public const string SELL_EQUIPMENT = "SELL_EQUIPMENT";
	// Friends
	public const string FRIEND_ACCEPT = "FRIEND_ACCEPT";
	public const string FRIEND_REJECT = "FRIEND_REJECT";
	public const string FRIEND_REQUEST = "FRIEND_REQUEST";
	public const string FRIEND_DELETE = "FRIEND_DELETE";
	public const string FRIEND_BUFF = "FRIEND_BUFF";
	public const string FRIEND_CANCEL = "FRIEND_CANCEL";
	public const string FRIEND_SEARCH = "FRIEND_SEARCH";
	public const string FRIEND_SYNC = "FRIEND_SYNC";
	public const string LIKE_USER = "LIKE_USER";
	// Teams
	public const string FORMATION = "FORMATION";
	public const string SET_TEAM_LEADER = "SET_TEAM_LEADER";
	// Rewards
	public const string COLLECT_ACHIEVEMENT = "COLLECT_ACHIEVEMENT";
	public const string COLLECT_RANKING_REWARD = "COLLECT_RANKING_REWARD";
	public const string DAILY_GIFT_OPEN = "DAILY_GIFT_OPEN";
	public const string RECHECK_LOGIN_REWARD = "RECHECK_LOGIN_REWARD";
	public const string GET_GIFT = "GET_GIFT";
	public const string REDEEM = "REDEEM";
	// Missions
	public const string MISSION_ASK_HELP = "MISSION_ASK_HELP";
	public const string MISSION_CANCEL_ASK_HELP = "MISSION_CANCEL_ASK_HELP";
	public const string MISSION_HELP = "MISSION_HELP";
	public const string MISSION_CANCEL_HELP = "MISSION_CANCEL_HELP";
	// Messages and invites
	public const string READ_MESSAGE = "READ_MESSAGE";
	public const string SEND_MESSAGE = "SEND_MESSAGE";
	public const string REMOVE_MESSAGE = "REMOVE_MESSAGE";
	public const string FACEBOOK_INVITE = "FACEBOOK_INVITE";
	// Shop, purchases and gacha
	public const string SHOP_BUY = "SHOP_BUY";
	public const string SHOP_REFRESH = "SHOP_REFRESH";
	public const string SYNC_SHOP = "SYNC_SHOP";
	public const string IAP = "IAP";
	public const string IAP_LIST = "IAP_LIST";
	public const string GACHA = "GACHA";
	public const string MYSTERY_BAG = "MYSTERY_BAG";
	public const string EXCHANGE = "EXCHANGE";
	// Battle and explorer
	public const string START_GAME = "START_GAME";
	public const string END_GAME = "END_GAME";
	public const string USE_BOMB_TICKET = "USE_BOMB_TICKET";
	public const string USE_REBIRTH_TICKET = "USE_REBIRTH_TICKET";
	public const string STAGE_COMPLETE_VIDEO = "STAGE_COMPLETE_VIDEO";
	public const string EXPLORER_START = "EXPLORER_START";
	public const string EXPLORER_END = "EXPLORER_END";
	public const string RANKING_SYNC = "RANKING_SYNC";
	// Sync and assets
	public const string DATAS_SYNC = "DATAS_SYNC";
	public const string DL_STAGE_ASSET = "DL_STAGE_ASSET";
	public const string DOWNLOAD_ALL = "DOWNLOAD_ALL";

	public ServerResultCode result;
	public SCServer.ServerError error;
	public ServerRequest request;

	public ServerEvent(string type, ServerResultCode result) : base(type)
	{
		this.result = result;
	}

	public ServerEvent(string type, ServerResultCode result, SCServer.ServerError error) : base(type)
	{
		this.result = result;
		this.error = error;
	}
}
