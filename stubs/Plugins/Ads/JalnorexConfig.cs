// Stands in for the ad module's settings (AdColony rewarded video) that JalnorexMonetization reads: the zone
// ids and the kinds of rewarded video. No ad network is set up, so there is no zone (no ad is ever ready).
public static class JalnorexConfig
{
	public const string AD_COLONY_IOS_ZONE_ID = "";

	// CONTINUE and REBIRTH are the numbers the battle screen passes for them (7 and 10).
	public enum VideoType
	{
		CONTINUE = 7,
		REBIRTH = 10,
		STAGE_CLEAR,
		BATTLE_ITEM
	}
}
