using UnityEngine;

/// <summary>
/// Game analytics: the tracked events go to the log (no analytics service is linked in).
/// </summary>
public class Analytics
{
	public const string TUTORIAL_PAL_GACHA = "tutorial_pal_gacha";
	public const string TUTORIAL_DIAMOND_GACHA = "tutorial_diamond_gacha";

	private static Analytics mInstance = null;

	public static Analytics GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new Analytics();
		}
		return mInstance;
	}

	void Track(string eventName)
	{
		Debug.Log("Analytics: " + eventName);
	}

	/// <summary>A step the player reached (one of the constants above).</summary>
	public void Log(string eventName)
	{
		Track(eventName);
	}

	/// <summary>The first login of this device, tracked once.</summary>
	public void TrackFirstLogin()
	{
		if (PlayerPrefs.GetInt("ANALYTICS_FIRST_LOGIN", 0) == 0)
		{
			PlayerPrefs.SetInt("ANALYTICS_FIRST_LOGIN", 1);
			Track("first_login");
		}
	}

	public void TrackFinishedLogin()
	{
		Track("finished_login");
	}

	public void TrackStartBattle(int stageID, int userStageID)
	{
		Track("start_battle " + stageID + " " + userStageID);
	}

	public void TrackFinishedBattle(bool isWin, bool isGiveup, int stageID, int stageNo, World.WorldType worldType)
	{
		Track("finished_battle " + stageID + " " + stageNo + " " + worldType + (isWin ? " win" : isGiveup ? " give up" : " lose"));
	}

	public void TrackPlayerLevelUp(int level)
	{
		Track("player_level_up " + level);
	}

	public void TrackError(string message)
	{
		Track("error " + message);
	}
}
