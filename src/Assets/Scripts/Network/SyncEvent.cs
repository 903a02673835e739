/// <summary>
/// Events of data kept in sync with the server (version, red dots, user info).
/// </summary>
public class SyncEvent : CustomEvent
{
	public const string SYNC_VERSION = "SYNC_VERSION";
	public const string SYNC_USER_INFO = "SYNC_USER_INFO";
	public const string SYNC_RED_DOT_DISPLAY = "SYNC_RED_DOT_DISPLAY";
	public const string SYNC_RED_DOT_MAIL = "SYNC_RED_DOT_MAIL";
	public const string SYNC_RED_DOT_ACHIEVEMENT = "SYNC_RED_DOT_ACHIEVEMENT";
	public const string SYNC_RED_DOT_SOCIAL = "SYNC_RED_DOT_SOCIAL";
	public const string SYNC_RED_DOT_BAG = "SYNC_RED_DOT_BAG";
	public const string SYNC_RED_DOT_EQUIP_BAG = "SYNC_RED_DOT_EQUIP_BAG";

	public SyncEvent(string type) : base(type)
	{
	}
}
