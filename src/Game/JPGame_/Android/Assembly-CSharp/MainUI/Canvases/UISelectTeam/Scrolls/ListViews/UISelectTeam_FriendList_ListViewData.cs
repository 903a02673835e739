/*
 * Holds one row of the partner list: either a friend, whose properties read through to the friend
 * and stage data, or a show-more or show-less toggle row that carries only its mode.
 */
using UnityEngine;

public class UISelectTeam_FriendList_ListViewData : ListViewData
{
	public enum Mode
	{
		FRIEND,
		SHOWMORE,
		SHOWLESS
	}
	public Mode mode;
	
	public UISelectTeam_FriendList_ListViewData(UIStageData stageData, UIFriendData friendData)
	{
		this.friendData = friendData;
		this.stageData = stageData;
		mode = Mode.FRIEND; 
	}
	
	/// <summary>
	/// Toggle rows get no friend or stage data, so the friend properties may be read only in FRIEND
	/// mode.
	/// </summary>
	public UISelectTeam_FriendList_ListViewData(Mode mode)
	{
		this.mode = mode;
	}

	public override float GetHeight ()
	{
		// Friend rows are 125 high, toggle rows 80.
		return mode == Mode.FRIEND ? 125f : 80f;
	}
	public string friendNameText        
	{
		get
		{
			return friendData.friendName;
		}
	}
	
	public string friendTitle
	{
		get
		{
			// A null nickname becomes empty, so havefriendTitle is false for it.
			return friendData.nickname != null ? friendData.nickname : string.Empty;
		}
	}
	
	public bool havefriendTitle
	{
		get
		{
			return !string.IsNullOrEmpty(friendTitle);
		}
	}
	
	public bool haveFriendPoint
	{
		get
		{
			return friendPoint > 0;
		}
	}
	
	public int friendPoint
	{
		get
		{
			return friendData.friendPoint;
		}
	}
	
	public bool isFriend
	{
		get
		{
			return friendData.isFriend;
		}
	}
	
	public bool isLeaderSkillActive
	{
		get
		{
			return friendData.isLeaderSkillActive;
		}
	}
	
	public UIFriendData friendData { get; private set; }
	public UIStageData stageData { get; private set; }
	
	public bool isMatchRestriction
	{
		get
		{
			return stageData.IsHeroMatchRestriction(friendData);
		}
	}
}
