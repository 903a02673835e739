/*
 * Runs the friend-search screen: text typed by the player is parsed as a numeric user id, a search
 * request goes to the server, and the reply picks which layout the single reusable friend slot
 * shows. Each slot action (send, decline, cancel, accept) first registers a listener for its
 * server event by method name, then sends its request. The slot actions read the user id from
 * searchFriendData, so they depend on an earlier search having succeeded. Every listener is tied
 * to this GameObject and all of them are removed together on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIFriendSearch : MainUI
{
	public FriendSlot friendSlot;
    public Text yourIdLabel;
	public Text notFindLabel;
	public Text inputText;
	/// <summary>
	/// Set only by a successful search; stays null until then, and the slot callbacks dereference
	/// it for the user id.
	/// </summary>
	private SearchFriendResultDataServerData searchFriendData;
	/// <summary>
	/// Starts at -1; int.TryParse overwrites it on every search click and writes 0 when parsing
	/// fails.
	/// </summary>
	private int currentFriendId = -1;
    protected override void Awake()
    {   
        base.Awake();
        titleString = StringDefine.TITLE_FRIEND_SEARCH;
		friendSlot.heroSlot.button.viewCamera = uIController.mCamera;

        // Concatenating with an empty string turns the numeric user id into text for the label.
        yourIdLabel.text = GlobalData.GetInstance().playerProfile.userId + "";

		// The four slot callbacks are wired once here, so the same slot and handlers serve every
		// later search.
		friendSlot.setFriendSlotSendCallback(FriendSlotSendCallback);
		friendSlot.setFriendSlotDeclineCallback(FriendSlotDeclineCallback);
		friendSlot.setFriendSlotCancelCallback(FriendSlotCancelCallback);
		friendSlot.setFriendSlotAcceptCallback(FriendSlotAcceptCallback);
    }

    public override void Show()
    {
        base.Show();
		// Hides the previous result's label and slot so they stay hidden until a new reply
		// arrives.
		notFindLabel.gameObject.SetActive(false);
        updateData();		
		friendSlot.gameObject.SetActive(false);
    }
    
    public override void Hide()
    {
        base.Hide();
    }

	public override void onClickBack()
	{
		uIController.PageShow(MainUIController.MainUIPage.SOCIAL, true);
	}
    
    /// <summary>
    /// Empty, so the calls from Show and from the server callbacks have no effect.
    /// </summary>
    public void updateData()
    {
    }
	
	public void onClickSearch()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		// For example "123" parses to 123 and a request is sent, while "abc" or an empty field
		// fails, shows the alert and sends nothing.
		if(int.TryParse(inputText.text, out currentFriendId))
		{
			// The listener is registered before the request is sent, so the reply is routed to
			// searchCallback on this GameObject.
			EventManager.GetInstance().addEventListener(ServerEvent.FRIEND_SEARCH.ToString(), this.gameObject, "searchCallback");
			ServerConnection.GetInstance().SearchFriendRequest(currentFriendId);
		}
		else
		{
			uIController.showAlertPopup(StringDefine.ALERT_SEARCH_WRONG_ID, StringDefine.OK);
		}
	}
	
	public void searchCallback(ServerEvent e)
	{
		if(e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			searchFriendData = (SearchFriendResultDataServerData)e.arguments["result"];
			bool showedSlot = false;
			// Myself and AlreadyFriend both get the ISYOU layout.
			if(searchFriendData.type == SearchFriendResultDataServerData.FriendType.Myself)
			{
				friendSlot.gameObject.SetActive(true);
				friendSlot.setLayout(FriendSlot.FriendSlotType.ISYOU);
				showedSlot = true;
			}
			else if(searchFriendData.type == SearchFriendResultDataServerData.FriendType.NotFound)
			{
				friendSlot.gameObject.SetActive(false);
				notFindLabel.gameObject.SetActive(true);
			}
			else
			{
				// Remaining types map as HeRequestedMe to ACCEPT, MeRequestedHim to WAITINGREPLY
				// and AlreadyFriend to ISYOU, and any other type falls through to SEND.
				bool isFriend = (searchFriendData.type == SearchFriendResultDataServerData.FriendType.AlreadyFriend);
				bool isMeRequestedHim = (searchFriendData.type == SearchFriendResultDataServerData.FriendType.MeRequestedHim);
				bool isHeRequestedMe = (searchFriendData.type == SearchFriendResultDataServerData.FriendType.HeRequestedMe);
				
				
				if(isHeRequestedMe)
				{
					friendSlot.gameObject.SetActive(true);
					friendSlot.setLayout(FriendSlot.FriendSlotType.ACCEPT);
					showedSlot = true;
				}
				else if(isMeRequestedHim)
				{
					friendSlot.gameObject.SetActive(true);
					friendSlot.setLayout(FriendSlot.FriendSlotType.WAITINGREPLY);
					showedSlot = true;
				}
				else if(isFriend)
				{
					friendSlot.gameObject.SetActive(true);
					friendSlot.setLayout(FriendSlot.FriendSlotType.ISYOU);	
					showedSlot = true;		
				}
				else
				{
					friendSlot.gameObject.SetActive(true);					
					friendSlot.setLayout(FriendSlot.FriendSlotType.SEND);
					showedSlot = true;
				}
			}

			// Only NotFound leaves this false, which skips filling in the profile fields.
			if(showedSlot)
			{
				// The hero card is fetched by the result's card id with a second argument of 1;
				// its rarity, element and card number select the three slot sprites.
				BagHeroes hero = ServerConnection.GetInstance().GetHeroCard(searchFriendData.hero.cardID, 1);
				notFindLabel.gameObject.SetActive(false);
				friendSlot.heroSlot.bg.sprite = UIResource.GetRankBgSprite(hero.rarity);
    			friendSlot.heroSlot.elementIcon.sprite = UIResource.GetElementIconSprite(hero.element);
    			friendSlot.heroSlot.charIcon.sprite = UIResource.GetHeroIconSprite(hero.cardNo);
				friendSlot.levelLabel.text = "" + searchFriendData.user.level;
				friendSlot.nameLabel.text = "" + searchFriendData.user.name;
				// The last-active label is hidden for every search result.
				friendSlot.lastActiveLabel.gameObject.SetActive(false);    
				friendSlot.leaderSkillNameLabel.text =  StringDefine.Translate(searchFriendData.hero.skill.name);
			}
		}	
		else
		{
			uIController.showErrorPopup(e.error, null);
		}
	}

    public void FriendSlotSendCallback(FriendSlot friendSlot)
    {
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        // Same pattern as the search: the listener is registered first, then the request is sent
        // for the searched user's id.
        EventManager.GetInstance().addEventListener(ServerEvent.FRIEND_REQUEST.ToString(), this.gameObject, "FriendSlotSendServerCallback");
		ServerConnection.GetInstance().RequestFriendRequest(searchFriendData.user.userID);
    }
    
	public void FriendSlotSendServerCallback(ServerEvent e)
	{
		if(e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			// After a successful send, decline, cancel or accept, the slot switches to ISYOU, the
			// layout also used for yourself and for existing friends.
			friendSlot.setLayout(FriendSlot.FriendSlotType.ISYOU);
			updateData();
		}
		else
		{
			uIController.showErrorPopup(e.error, null);
		}
	}
	
    public void FriendSlotDeclineCallback(FriendSlot friendSlot)
    {		
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        EventManager.GetInstance().addEventListener(ServerEvent.FRIEND_REJECT.ToString(), this.gameObject, "FriendSlotDeclineServerCallback");
		// Decline and accept both pass the value DB.getThisInvitedMe returns for the searched user
		// id, while cancel uses getMeInviteThis.
		ServerConnection.GetInstance().RejectFriendRequest( DB.GetInstance().getThisInvitedMe(searchFriendData.user.userID));
    }

	public void FriendSlotDeclineServerCallback(ServerEvent e)
	{
		if(e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			friendSlot.setLayout(FriendSlot.FriendSlotType.ISYOU);
			updateData();
		}
		else
		{
			uIController.showErrorPopup(e.error, null);
			return;
		}
	}
	
    public void FriendSlotCancelCallback(FriendSlot friendSlot)
    {
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        EventManager.GetInstance().addEventListener(ServerEvent.FRIEND_CANCEL.ToString(), this.gameObject, "FriendSlotCancelServerCallback");
		ServerConnection.GetInstance().CancelFriendRequest( DB.GetInstance().getMeInviteThis(searchFriendData.user.userID));
    }

	public void FriendSlotCancelServerCallback(ServerEvent e)
	{
		if(e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			friendSlot.setLayout(FriendSlot.FriendSlotType.ISYOU);
			updateData();
		}
		else
		{
			uIController.showErrorPopup(e.error, null);
		}
	}
	
    public void FriendSlotAcceptCallback(FriendSlot friendSlot)
    {
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        EventManager.GetInstance().addEventListener(ServerEvent.FRIEND_ACCEPT.ToString(), this.gameObject, "FriendSlotAcceptServerCallback");
		ServerConnection.GetInstance().AcceptFriendRequest( DB.GetInstance().getThisInvitedMe(searchFriendData.user.userID));
    }

	public void FriendSlotAcceptServerCallback(ServerEvent e)
	{
		if(e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			friendSlot.setLayout(FriendSlot.FriendSlotType.ISYOU);
			updateData();
		}
		else
		{
			uIController.showErrorPopup(e.error, null);
		}
	}

    void OnDestroy()
    {
        // Removes every listener registered under this GameObject, including any whose server
        // reply never arrived.
        EventManager.RemoveAllEventListeners(this.gameObject);
    }
}
