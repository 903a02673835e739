/*
 * Row data for the cooperation leaderboard, with a row height of 130. Rank starts at 0 and is
 * filled in later by the canvas through SetRank. isMe compares the row's user ID with the current
 * player's ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRankingCoopLeaderboard_ListViewData : ListViewData
{
	public int userID { get; private set; }
	public string username { get; private set; }
	public int point { get; private set; }
	public int rank { get; private set; }
	public UIHeroData heroData { get; private set; }

	public UIRankingCoopLeaderboard_ListViewData (int userID, string username, int point, UIHeroData heroData)
	{
		this.userID = userID;
		this.username = username;
		this.point = point;
		this.heroData = heroData;
		this.rank = 0;
	}

	public override float GetHeight ()
	{
		return 130;
	}

	public string scorceText { get { return point.ToNumberString (); } }
	public bool isMe { get { return userID == (int)Game.playerData.userId; } }

	public void SetRank (int rank)
	{
		this.rank = rank;
	}
}
