/*
 * Shows one entry in a friend list and passes its button presses back to whoever fills the list.
 * setLayout picks which action buttons and prompt text are visible for the entry's relation to the
 * player. Each click handler calls the matching delegate set through its setter and passes this
 * slot. setupTimer and removeTimer attach and destroy a TimerComponent on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendSlot : MonoBehaviour {

	public HeroSlot heroSlot;
	public Text nameLabel;
	public Text lastActiveLabel;
	public Text levelLabel;
	public Text leaderSkillNameLabel;
	public Text timeLabel;
	public tk2dButton button;
	public GameObject isFriendIcon;
	public GameObject friendPointTitle;
	public Text friendPointLabel;
	public Button sendButton;
	public Button declineButton;
	public Button acceptButton;
	public Button cancelButton;
	public FriendSlotSendCallback friendSlotSendCallback;
	public FriendSlotDeclineCallback friendSlotDeclineCallback;
	public FriendSlotCancelCallback friendSlotCancelCallback;
	public FriendSlotAcceptCallback friendSlotAcceptCallback;
	
	public void setLayout( FriendSlotType friendSlotType )
	{
		// Each listed type turns on at most one pair of actions. ISYOU hides every button and the
		// time label.
		switch( friendSlotType )
		{
			case FriendSlotType.ACCEPT:
			declineButton.gameObject.SetActive(true);
			acceptButton.gameObject.SetActive(true);
			cancelButton.gameObject.SetActive(false);
			sendButton.gameObject.SetActive(false);
			timeLabel.gameObject.SetActive(true);
			timeLabel.text = "是否接受好友申請？";
			
			break;
			
			case FriendSlotType.ISYOU:
			declineButton.gameObject.SetActive(false);
			acceptButton.gameObject.SetActive(false);
			cancelButton.gameObject.SetActive(false);
			sendButton.gameObject.SetActive(false);
			timeLabel.gameObject.SetActive(false);
			
			break;
			
			case FriendSlotType.WAITINGREPLY:
			declineButton.gameObject.SetActive(false);
			acceptButton.gameObject.SetActive(false);
			cancelButton.gameObject.SetActive(true);
			sendButton.gameObject.SetActive(false);
			timeLabel.gameObject.SetActive(true);
			timeLabel.text = "已寄出好友申請。";
			
			break;
			
			case FriendSlotType.SEND:
			declineButton.gameObject.SetActive(false);
			acceptButton.gameObject.SetActive(false);
			cancelButton.gameObject.SetActive(false);
			sendButton.gameObject.SetActive(true);
			timeLabel.gameObject.SetActive(true);
			timeLabel.text = "是否發送好友申請？";
			
			break;
		}
		
		// The last-active label is hidden after every layout, including values with no case above.
		lastActiveLabel.gameObject.SetActive( false );

	}

	public void setFriendSlotSendCallback( FriendSlotSendCallback friendSlotSendCallback )
	{
		this.friendSlotSendCallback = friendSlotSendCallback;
	}
	
	public void setFriendSlotDeclineCallback( FriendSlotDeclineCallback friendSlotDeclineCallback )
	{
		this.friendSlotDeclineCallback = friendSlotDeclineCallback;
	}
	
	public void setFriendSlotCancelCallback( FriendSlotCancelCallback friendSlotCancelCallback )
	{
		this.friendSlotCancelCallback = friendSlotCancelCallback;
	}
	
	public void setFriendSlotAcceptCallback( FriendSlotAcceptCallback friendSlotAcceptCallback )
	{
		this.friendSlotAcceptCallback = friendSlotAcceptCallback;
	}

	/// <summary>
	/// The click does nothing when no callback has been set. GetComponent returns the first
	/// FriendSlot on this object, so the listener can tell which slot was pressed.
	/// </summary>
	public void onClickSend()
	{
		if( friendSlotSendCallback != null )
			friendSlotSendCallback(GetComponent<FriendSlot>());
	}
	
	public void onClickDefline()
	{
		if( friendSlotDeclineCallback != null )
			friendSlotDeclineCallback(GetComponent<FriendSlot>());
	}
	
	public void onClickCancel()
	{
		if( friendSlotCancelCallback != null )
			friendSlotCancelCallback(GetComponent<FriendSlot>());
	}
	
	public void onClickAccept()
	{
		if( friendSlotAcceptCallback != null )
			friendSlotAcceptCallback(GetComponent<FriendSlot>());
	}
	
	public void updateActiveTime( string time )
	{
		lastActiveLabel.text = time;
	}
	
	private TimerComponent timer;
	/// <summary>
	/// Reuses a TimerComponent already on the object but disables it, or else adds a new one.
	/// </summary>
	public void setupTimer()
	{
		timer = GetComponent<TimerComponent>();
		if( timer == null )
			timer = gameObject.AddComponent<TimerComponent>();
		else
			timer.enable = false;
	}
	
	/// <summary>
	/// timer is set only in setupTimer, so call that first.
	/// </summary>
	public void removeTimer()
	{
		timer.enable = false;
		Destroy( timer );
	}
	
	public enum FriendSlotType
	{
		ACCEPT,
		ISYOU,
		WAITINGREPLY,
		SEND
	}
		
	public delegate void FriendSlotSendCallback(FriendSlot friendSlot );
	public delegate void FriendSlotDeclineCallback(FriendSlot friendSlot );
	public delegate void FriendSlotCancelCallback(FriendSlot friendSlot );
	public delegate void FriendSlotAcceptCallback(FriendSlot friendSlot );
}
