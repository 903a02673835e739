/*
 * Sends hero, equipment, friend and team actions to the server, turns each reply into a
 * ServerEvent, and offers lookups over local DB data. Each request method shows the loading UI and
 * builds an argument dictionary with an "action" key. It then creates a ServerRequest bound to its
 * matching handler and passes it to SendRequest under a group name: "hero", "equip", "friend" or
 * "team". Each handler checks the reply in a fixed order (missing reply, error code, then result),
 * dispatches its event through EventManager, and calls DestroyRequest only on its success paths.
 * The getters read from DB.GetInstance() directly and send nothing to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class ServerConnection : MonoBehaviour
{
	/// <summary>
	/// Sends the "skillUp" action to the "hero" group for the hero at bagID, with every id in
	/// bagIds wrapped as its own {"bagID": id} entry. For bagID 7 and bagIds [3, 5] the payload is
	/// action "skillUp", bagID 7, list [{bagID 3}, {bagID 5}]. An empty bagIds still sends the
	/// request, with an empty list. The reply arrives in SkillUpHandler.
	/// </summary>
	public virtual void SkillUp( int bagID, List<int> bagIds )
    {
    	// The loading UI is shown before the request is built and sent; nothing in this method
    	// hides it again.
    	UIController.getInstance().showLoading();
        
        List<object> skills = new List<object>();
        foreach( int i in bagIds )
        {
            Dictionary< string, object > sk = new Dictionary<string, object>();
            sk[ "bagID" ] = i;
            skills.Add( sk );
        }
    
		Dictionary< string, object > arg = new Dictionary<string, object>();
		arg[ "action" ] = "skillUp";
        arg[ "bagID" ] = bagID;
		arg[ "list" ] = skills;
		
		// Binds the reply to SkillUpHandler; every request in this class passes the same "request"
		// string as the second argument.
		ServerRequest	request = ServerRequest.Create( SkillUpHandler, "request" );
		
		// The first flag is false here, as in EquipmentProgression and SetTeamLeader, while the
		// friend, formation and sell calls pass true.
		SendRequest( "hero", arg, request, false, false );
    }
    
    /// <summary>
    /// Turns the reply into a SKILLUP event. The checks run in order, and each failing check
    /// dispatches an ERROR event and returns. A missing reply gives fixed code 1005. A non-zero
    /// error code goes through ErrorHandler with the server's message copied in. A reply with no
    /// result gives fixed code 1002. Only when a result exists is the request released and a
    /// SUCCESS event sent, carrying the raw result under "result".
    /// </summary>
    protected virtual void SkillUpHandler( ServerRequest request )
    {
    	// request.jsonObj holds the reply as ServerReturnData; a null value is reported with fixed
    	// code 1005.
    	ServerReturnData	respond = request.jsonObj;
    	
    	
    	if( respond == null )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.SKILLUP, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1005 ); 
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}
    	
    	// An error object whose code is 0 is not treated as a failure, so such a reply falls
    	// through to the result check.
    	if( respond.error != null && respond.error.code != 0 )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.SKILLUP, ServerEvent.ServerResultCode.ERROR );
    		// The code is converted with Parser.JsonParse<int> before the lookup, and the message
    		// from ErrorHandling is then replaced by the server's own message.
    		error.error	= ErrorHandler.ErrorHandling( Parser.JsonParse<int>( respond.error.code ) ); 
    		error.error.message = respond.error.message;
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}
    	
    	if( respond.result != null )
    	{
    		ServerEvent	e = new ServerEvent( ServerEvent.SKILLUP, ServerEvent.ServerResultCode.SUCCESS );
    		// DestroyRequest runs before the event is dispatched, so listeners receive the event
    		// after the request has been released.
    		DestroyRequest( request );
    		// The result goes to listeners unparsed, unlike EquipmentProgressionHandler, which
    		// parses its result first.
    		e.arguments[ "result" ] = respond.result;
    		EventManager.GetInstance().dispatchEvent( e );
    	}
    	else
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.SKILLUP, ServerEvent.ServerResultCode.ERROR );
    		// A reply with neither a non-zero error code nor a result is reported with fixed code
    		// 1002.
    		error.error	= ErrorHandler.ErrorHandling( 1002 ); 
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}
    	
    }
    
    /// <summary>
    /// Sends the "upgrade" action to the "equip" group. Each history entry becomes one upgradeList
    /// item, keyed by its targetEquip bag ID and holding a one-element list with its resolveEquip
    /// bag ID. For one entry with target bag 10 and resolve bag 22, the item is {equipBagID 10,
    /// list [{equipBagID 22}]}.
    /// </summary>
    public virtual void EquipmentProgression( List<UIEquipFuseHistory> equipBagIDs )
    {
    	UIController.getInstance().showLoading();
        
        List<object> lists = new List<object>();
        foreach( UIEquipFuseHistory i in equipBagIDs )
        {
            Dictionary< string, object > sk = new Dictionary<string, object>();
            sk[ "equipBagID" ] = i.targetEquip.bagID;
        
            List<object> lsts = new List<object>();
            sk["list"] = lsts;
            
            // Each item gets exactly one resolve entry, so a target that appears in two history
            // entries produces two separate upgradeList items.
            Dictionary< string, object > lst = new Dictionary<string, object>();
            lst["equipBagID"] = i.resolveEquip.bagID;
            lsts.Add( lst );
            
            lists.Add( sk );
        }
    
		Dictionary< string, object > arg = new Dictionary<string, object>();
		arg[ "action" ] = "upgrade";
		arg[ "upgradeList" ] = lists;
		
		ServerRequest	request = ServerRequest.Create( EquipmentProgressionHandler, "request" );
		
		SendRequest( "equip", arg, request, false, false );
    }
    
    /// <summary>
    /// Follows the same check order as SkillUpHandler under POWERUP_EQUIPMENT. On success it parses
    /// the result into ProgressionResultServerData before releasing the request.
    /// </summary>
    protected virtual void EquipmentProgressionHandler( ServerRequest request )
    {
    	ServerReturnData	respond = request.jsonObj;
    	
    	
    	if( respond == null )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.POWERUP_EQUIPMENT, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1005 ); 
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}
    	
    	if( respond.error != null && respond.error.code != 0 )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.POWERUP_EQUIPMENT, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( Parser.JsonParse<int>( respond.error.code ) ); 
    		error.error.message = respond.error.message;
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}
    	
    	if( respond.result != null )
    	{
    		// Parsing runs before DestroyRequest and the dispatch, so if Parse throws, neither of
    		// those steps runs.
    		ProgressionResultServerData result = ProgressionResultServerData.Parse( respond.result );
    	
    		ServerEvent	e = new ServerEvent( ServerEvent.POWERUP_EQUIPMENT, ServerEvent.ServerResultCode.SUCCESS );
    		DestroyRequest( request );
    		e.arguments[ "result" ] = result;
    		EventManager.GetInstance().dispatchEvent( e );
    	}
    	else
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.POWERUP_EQUIPMENT, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1002 ); 
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}
    	
    }	
    
    /// <summary>
    /// Sends the "accept" action to the "friend" group, keyed by friendRequestID, and routes the
    /// reply to AcceptFriendRequestHandler. Reject and cancel use the same key with a different
    /// action, while request, delete and buff send a user ID instead.
    /// </summary>
    public virtual void AcceptFriendRequest( int friendRequestID )
    {
    	UIController.getInstance().showLoading();
    	
		Dictionary< string, object > arg = new Dictionary<string, object>();
		arg[ "action" ] = "accept";
		arg[ "friendRequestID" ] = friendRequestID;
		
		ServerRequest	request = ServerRequest.Create( AcceptFriendRequestHandler, "request" );
		
		SendRequest( "friend", arg, request, true, false );
    }

	/// <summary>
	/// Dispatches FRIEND_ACCEPT. The result is only checked for presence, so the success event
	/// carries no arguments.
	/// </summary>
	protected virtual void AcceptFriendRequestHandler( ServerRequest request )
	{
    	ServerReturnData	respond = request.jsonObj;

    	if( respond == null )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_ACCEPT, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1005 ); 
    		EventManager.GetInstance().dispatchEvent( error );
			return;
    	}
    	
    	if( respond.error != null && respond.error.code != 0 )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_ACCEPT, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( Parser.JsonParse<int>( respond.error.code ) ); 
    		error.error.message = respond.error.message;
            // This handler and RequestFriendRequestHandler attach the request to the server-error
            // event, so their listeners can see what was sent. The other friend handlers leave it
            // unset.
            error.request = request;
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}

        if( respond.result != null )
    	{
    		ServerEvent	e = new ServerEvent( ServerEvent.FRIEND_ACCEPT, ServerEvent.ServerResultCode.SUCCESS );
    		DestroyRequest( request );
    		EventManager.GetInstance().dispatchEvent( e );
    	}
    	else
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_ACCEPT, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1002 ); 
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}
	}    
    
    /// <summary>
    /// Mirrors AcceptFriendRequest with action "reject"; the reply goes to
    /// RejectFriendRequestHandler.
    /// </summary>
    public virtual void RejectFriendRequest( int friendRequestID )
    {
    	UIController.getInstance().showLoading();
    	
		Dictionary< string, object > arg = new Dictionary<string, object>();
		arg[ "action" ] = "reject";
		arg[ "friendRequestID" ] = friendRequestID;
		
		ServerRequest	request = ServerRequest.Create( RejectFriendRequestHandler, "request" );
		
		SendRequest( "friend", arg, request, true, false );
    }
    
    /// <summary>
    /// Uses the same three checks as the accept handler under FRIEND_REJECT, and sends an empty
    /// success event.
    /// </summary>
    protected virtual void RejectFriendRequestHandler( ServerRequest request )
	{
    	ServerReturnData	respond = request.jsonObj;

    	if( respond == null )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_REJECT, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1005 ); 
    		EventManager.GetInstance().dispatchEvent( error );
			return;
    	}
    	
    	if( respond.error != null && respond.error.code != 0 )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_REJECT, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( Parser.JsonParse<int>( respond.error.code ) ); 
    		error.error.message = respond.error.message;
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}

        if( respond.result != null )
    	{
    		ServerEvent	e = new ServerEvent( ServerEvent.FRIEND_REJECT, ServerEvent.ServerResultCode.SUCCESS );
    		DestroyRequest( request );
    		EventManager.GetInstance().dispatchEvent( e );
    	}
    	else
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_REJECT, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1002 ); 
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}
	}
    
    /// <summary>
    /// Sends a new friend invitation. The target goes under "toUserID", whereas delete and buff put
    /// theirs under "friendUserID".
    /// </summary>
    public virtual void RequestFriendRequest( int userID )
    {
    	UIController.getInstance().showLoading();
    	
		Dictionary< string, object > arg = new Dictionary<string, object>();
		arg[ "action" ] = "request";
		arg[ "toUserID" ] = userID;
		
		ServerRequest	request = ServerRequest.Create( RequestFriendRequestHandler, "request" );
		
		SendRequest( "friend", arg, request, true, false );
    }
    
    /// <summary>
    /// Handles FRIEND_REQUEST with the usual check order; a server-error event here also carries
    /// the request.
    /// </summary>
    protected virtual void RequestFriendRequestHandler( ServerRequest request )
	{
    	ServerReturnData	respond = request.jsonObj;

    	if( respond == null )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_REQUEST, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1005 ); 
    		EventManager.GetInstance().dispatchEvent( error );
			return;
    	}
    	
    	if( respond.error != null && respond.error.code != 0 )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_REQUEST, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( Parser.JsonParse<int>( respond.error.code ) ); 
    		error.error.message = respond.error.message;
    		error.request = request;
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}

    	
        if( respond.result != null )
    	{
    		ServerEvent	e = new ServerEvent( ServerEvent.FRIEND_REQUEST, ServerEvent.ServerResultCode.SUCCESS );
    		DestroyRequest( request );
    		EventManager.GetInstance().dispatchEvent( e );
    	}
    	else
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_REQUEST, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1002 ); 
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}
	}
    
    /// <summary>
    /// Sends "delete" with the user under "friendUserID"; the reply goes to DeleteFriendHandler.
    /// </summary>
    public virtual void DeleteFriend( int userID )
    {
    	UIController.getInstance().showLoading();
    	
		Dictionary< string, object > arg = new Dictionary<string, object>();
		arg[ "action" ] = "delete";
		arg[ "friendUserID" ] = userID;
		
		ServerRequest	request = ServerRequest.Create( DeleteFriendHandler, "request" );
		
		SendRequest( "friend", arg, request, true, false );
    }
    
    /// <summary>
    /// Handles FRIEND_DELETE with the usual check order, and sends a success event with no
    /// arguments.
    /// </summary>
    protected virtual void DeleteFriendHandler( ServerRequest request )
	{
    	ServerReturnData	respond = request.jsonObj;

    	if( respond == null )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_DELETE, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1005 ); 
    		EventManager.GetInstance().dispatchEvent( error );
			return;
    	}
    	
    	if( respond.error != null && respond.error.code != 0 )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_DELETE, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( Parser.JsonParse<int>( respond.error.code ) ); 
    		error.error.message = respond.error.message;
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}

        if( respond.result != null )
    	{
    		ServerEvent	e = new ServerEvent( ServerEvent.FRIEND_DELETE, ServerEvent.ServerResultCode.SUCCESS );
    		DestroyRequest( request );
    		EventManager.GetInstance().dispatchEvent( e );
    	}
    	else
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_DELETE, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1002 ); 
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}
	}
    
    /// <summary>
    /// Sends "buff" with the user under "friendUserID"; the handler reports FRIEND_BUFF.
    /// </summary>
    public virtual void BuffFriend( int userID )
    {
    	UIController.getInstance().showLoading();
    	
		Dictionary< string, object > arg = new Dictionary<string, object>();
		arg[ "action" ] = "buff";
		arg[ "friendUserID" ] = userID;
		
		ServerRequest	request = ServerRequest.Create( BuffFriendHandler, "request" );
		
		SendRequest( "friend", arg, request, true, false );
    }
    
    /// <summary>
    /// Handles FRIEND_BUFF with the same three checks; the result content is not read.
    /// </summary>
    protected virtual void BuffFriendHandler( ServerRequest request )
	{
    	ServerReturnData	respond = request.jsonObj;

    	if( respond == null )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_BUFF, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1005 ); 
    		EventManager.GetInstance().dispatchEvent( error );
			return;
    	}
    	
    	if( respond.error != null && respond.error.code != 0 )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_BUFF, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( Parser.JsonParse<int>( respond.error.code ) ); 
    		error.error.message = respond.error.message;
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}

        if( respond.result != null )
    	{
    		ServerEvent	e = new ServerEvent( ServerEvent.FRIEND_BUFF, ServerEvent.ServerResultCode.SUCCESS );
    		DestroyRequest( request );
    		EventManager.GetInstance().dispatchEvent( e );
    	}
    	else
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_BUFF, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1002 ); 
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}
	}
    
    /// <summary>
    /// Sends "cancel" keyed by friendRequestID, the same key that accept and reject use.
    /// </summary>
    public virtual void CancelFriendRequest( int friendRequestID )
    {
    	UIController.getInstance().showLoading();
    	
		Dictionary< string, object > arg = new Dictionary<string, object>();
		arg[ "action" ] = "cancel";
		arg[ "friendRequestID" ] = friendRequestID;
		
		ServerRequest	request = ServerRequest.Create( CancelFriendRequestHandler, "request" );
		
		SendRequest( "friend", arg, request, true, false );
    }
    
    /// <summary>
    /// Handles FRIEND_CANCEL with the usual check order, and sends a success event with no
    /// arguments.
    /// </summary>
    protected virtual void CancelFriendRequestHandler( ServerRequest request )
	{
    	ServerReturnData	respond = request.jsonObj;

    	if( respond == null )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_CANCEL, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1005 ); 
    		EventManager.GetInstance().dispatchEvent( error );
			return;
    	}
    	
    	if( respond.error != null && respond.error.code != 0 )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_CANCEL, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( Parser.JsonParse<int>( respond.error.code ) ); 
    		error.error.message = respond.error.message;
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}

        if( respond.result != null )
    	{
    		ServerEvent	e = new ServerEvent( ServerEvent.FRIEND_CANCEL, ServerEvent.ServerResultCode.SUCCESS );
    		DestroyRequest( request );
    		EventManager.GetInstance().dispatchEvent( e );
    	}
    	else
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_CANCEL, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1002 ); 
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}
	}    
    
    /// <summary>
    /// Looks up a single user with action "search"; the ID goes under "userID".
    /// </summary>
    public virtual void SearchFriendRequest( int userID )
    {
    	UIController.getInstance().showLoading();
    	
		Dictionary< string, object > arg = new Dictionary<string, object>();
		arg[ "action" ] = "search";
		arg[ "userID" ] = userID;
		
		ServerRequest	request = ServerRequest.Create( SearchFriendRequestHandler, "request" );
		
		SendRequest( "friend", arg, request, true, false );
    }
    
    /// <summary>
    /// Unlike the other friend handlers, success is decided by respond.user rather than
    /// respond.result. A user with a non-zero userID yields a SearchFriendResultDataServerData
    /// classified against local data. Otherwise, a result code of 3001 is reported as a successful
    /// search with type NoThisUser. Every other case gives an ERROR event with code 1002.
    /// </summary>
    protected virtual void SearchFriendRequestHandler( ServerRequest request )
	{
    	ServerReturnData	respond = request.jsonObj;

    	if( respond == null )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_SEARCH, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1005 ); 
    		EventManager.GetInstance().dispatchEvent( error );
			return;
    	}
    	
    	if( respond.error != null && respond.error.code != 0 )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FRIEND_SEARCH, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( Parser.JsonParse<int>( respond.error.code ) ); 
    		error.error.message = respond.message;
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}

		// A userID of 0 counts as no user, so such a reply goes to the result-code branch below.
		if( respond.user != null && respond.user.userID != 0 )
    	{
    		ServerEvent	e = new ServerEvent( ServerEvent.FRIEND_SEARCH, ServerEvent.ServerResultCode.SUCCESS );
    		DestroyRequest( request );
    		
    		SearchFriendResultDataServerData result = new SearchFriendResultDataServerData( respond.user, respond.card );
    		// Classification is first-match: the current user's own ID (mUserId) comes first, then
    		// an existing friend, then an incoming invitation, then an outgoing one. For example,
    		// an ID that is both a friend and listed as inviting me is reported as AlreadyFriend.
    		// If none of them match, type keeps whatever value the constructor gave it.
    		if( mUserId == respond.user.userID )
    		{
    			result.type = SearchFriendResultDataServerData.FriendType.Myself;
    		}
    		else if( DB.GetInstance().isThisMyFriend( result.user.userID ) )
    		{
    			result.type = SearchFriendResultDataServerData.FriendType.AlreadyFriend;
    		}
    		else if( DB.GetInstance().isThisInvitedMe( result.user.userID ) )
    		{
    			result.type = SearchFriendResultDataServerData.FriendType.HeRequestedMe;
    		}
    		else if( DB.GetInstance().isMeInviteThis( result.user.userID ) )
    		{
    			result.type = SearchFriendResultDataServerData.FriendType.MeRequestedHim;
    		}
    		e.arguments[ "result" ] = result;
    		
    		EventManager.GetInstance().dispatchEvent( e );
    	}
		else
		{
			if( respond.result != null )
			{
				// Only code 3001 takes this path; any other code, including 0, falls through to
				// the 1002 error below.
				if( respond.result.code > 0 && respond.result.code == 3001 )
				{
					ServerEvent	e = new ServerEvent( ServerEvent.FRIEND_SEARCH, ServerEvent.ServerResultCode.SUCCESS );
					DestroyRequest( request );
				
					// The result holds a new, empty UserReturnData and a null card, so listeners
					// should check type before reading the card.
					SearchFriendResultDataServerData result = new SearchFriendResultDataServerData( new UserReturnData(), null );
					result.type = SearchFriendResultDataServerData.FriendType.NoThisUser; 
				
					e.arguments[ "result" ] = result;
					EventManager.GetInstance().dispatchEvent( e );
					return;
				}
				ServerEvent error = new ServerEvent( ServerEvent.FRIEND_SEARCH, ServerEvent.ServerResultCode.ERROR );
				error.error	= ErrorHandler.ErrorHandling( 1002 ); 
				EventManager.GetInstance().dispatchEvent( error );
			}
			else
			{
				ServerEvent error = new ServerEvent( ServerEvent.FRIEND_SEARCH, ServerEvent.ServerResultCode.ERROR );
				error.error	= ErrorHandler.ErrorHandling( 1002 ); 
    			EventManager.GetInstance().dispatchEvent( error );
			}
			return;
		}
	}        
        
    /// <summary>
    /// Reads the friend list from DB, passing two empty strings. It returns new FriendData objects
    /// built from each entry, in the same order and in a new list, so adding or removing items
    /// there leaves DB's list unchanged.
    /// </summary>
    public virtual List<FriendData> GetFriendList()
    {
        List<FriendData> list = DB.GetInstance().friendList(string.Empty, string.Empty);
        List<FriendData> result = new List<FriendData>();

        foreach (FriendData i in list)
        {
            FriendData newData = new FriendData(i);

            result.Add(newData);
        }

        return result;
    }
    
    /// <summary>
    /// Builds a new FriendData from the DB partner record for the given user and team.
    /// </summary>
    public virtual FriendData GetPartner( int userID, int teamID )
    {
        FriendData sourceData = DB.GetInstance().GetPartner( userID, teamID );
        FriendData newData = new FriendData( sourceData );

        return newData;
    }    
    
    /// <summary>
    /// Returns the list from DB.foreignerList as it comes, without building new entries as
    /// GetFriendList does.
    /// </summary>
    public virtual List<FriendData> GetForeignerList()
    {
        List<FriendData> result = DB.GetInstance().foreignerList();
        return result;
    }    
    
    /// <summary>
    /// Returns true when any pending request names _uid on either side, as userID or as
    /// requestUserID. For _uid 42, an entry with requestUserID 42 matches even if its userID is
    /// someone else. An empty request list returns false.
    /// </summary>
    public virtual bool IsFriendRequest( int _uid )
    {
        List<FriendRequestData> requests = DB.GetInstance().friendRequestList();
        foreach( FriendRequestData fr in requests )
        {
            if( fr.userID == _uid )
                return true;
                
            if( fr.requestUserID == _uid )
                return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// Returns new FriendRequestData objects built from each DB entry, in DB order, inside a new
    /// list.
    /// </summary>
    public virtual List<FriendRequestData> GetFriendRequest( UIDefine.ListOrder theOrder = UIDefine.ListOrder.NO, int theFilter = 0 )
    {
        List<FriendRequestData> list = DB.GetInstance().friendRequestList();
        List<FriendRequestData> result = new List<FriendRequestData>();
        
        foreach( FriendRequestData i in list )
        {
            FriendRequestData newData = new FriendRequestData( i );
            result.Add( newData );
        }
        
        return result;
    }   
    
    /// <summary>
    /// Returns the equipment bag of the current user, identified by mUserId.
    /// </summary>
    public virtual List<EquipBagSyncData> GetEquipmentList()
    {
        List<EquipBagSyncData> result = DB.GetInstance().getEquipBag( mUserId );
        
        return result;
    }
    
    /// <summary>
    /// Looks up the upgrade record for this equipment ID and level and returns its money field.
    /// </summary>
    public virtual int GetEquipRequiredMoney( int equipID, int level )
    {
    	EquipmentUpgradeSyncData equipSync = DB.GetInstance().getEquipmentUpgrade( equipID, level );
    	int	result = equipSync.money;
    	
    	return result;    
    }
    
    /// <summary>
    /// Returns the DB equipment record for equipmentID at the given level, which defaults to 1.
    /// </summary>
    public virtual EquipBagSyncData GetEquipByID( int equipmentID, int level = 1 )
    {
    	EquipBagSyncData result = DB.GetInstance().getEquipLevel( equipmentID, level );
    	return result;
    }
    
    public virtual List<Team> GetTeamList()
    {
        List<Team> teams = DB.GetInstance().getTeam();
        
        return teams;
    }
    
    public virtual BagHeroes GetHeroById( int theBagId )
    {
        return DB.GetInstance().getBagByID( theBagId );
    }
	
	/// <summary>
	/// Sends the "formation" action to the "team" group. The caller's teams list is passed through
	/// as given; this method neither shapes nor checks its contents.
	/// </summary>
	public virtual void SetTeam( List<object> teams )
	{
		UIController.getInstance().showLoading();
		
		Dictionary< string, object > arg = new Dictionary<string, object>();
		arg[ "action" ] = "formation";
		arg[ "teams" ] = teams;
		
		ServerRequest	request = ServerRequest.Create( SetTeamHandler, "request" );
		
		SendRequest( "team", arg, request, true, false );
	}
	
	/// <summary>
	/// Handles FORMATION. After the usual missing-reply and error checks, the result code is cast
	/// to SET_TEAM_MESSAGE, and only TEAM_CHANGED releases the request and sends the SUCCESS event.
	/// </summary>
	protected void	SetTeamHandler( ServerRequest request )
	{
		ServerReturnData	respond = request.jsonObj;
    	
    	if( respond == null )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FORMATION, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1005 ); 
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}
    	
    	if( respond.error != null && respond.error.code != 0 )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FORMATION, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( Parser.JsonParse<int>( respond.error.code ) ); 
    		error.error.message = respond.error.message;
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}
    	
    	if( respond.result != null )
    	{
    		// The cast accepts any integer, including values that match no named SET_TEAM_MESSAGE
    		// member.
    		SET_TEAM_MESSAGE	code = (SET_TEAM_MESSAGE)respond.result.code;
    		
    		switch( code )
    		{
    			case SET_TEAM_MESSAGE.TEAM_CHANGED:
    				{
    					ServerEvent	e = new ServerEvent( ServerEvent.FORMATION, ServerEvent.ServerResultCode.SUCCESS );
    					DestroyRequest( request );
    					EventManager.GetInstance().dispatchEvent( e );
    				}break;
    		}    		
    	}
    	else
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.FORMATION, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1002 ); 
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}	
	}
	
	/// <summary>
	/// Sends the "leader" action with teamID to the "team" group; the first flag is false here,
	/// unlike SetTeam.
	/// </summary>
	public virtual void SetTeamLeader( int teamId )
	{
		UIController.getInstance().showLoading();
		
		Dictionary< string, object > arg = new Dictionary<string, object>();
		arg[ "action" ] = "leader";
		arg[ "teamID" ] = teamId;
		
		ServerRequest	request = ServerRequest.Create( SetTeamLeaderHandler, "request" );
		
		SendRequest( "team", arg, request, false, false );
	}
	
	/// <summary>
	/// Has the same shape as SetTeamHandler but reports SET_TEAM_LEADER; again only TEAM_CHANGED
	/// produces the success event.
	/// </summary>
	protected void	SetTeamLeaderHandler( ServerRequest request )
	{
		ServerReturnData	respond = request.jsonObj;
    	
    	if( respond == null )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.SET_TEAM_LEADER, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1005 ); 
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}
    	
    	if( respond.error != null && respond.error.code != 0 )
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.SET_TEAM_LEADER, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( Parser.JsonParse<int>( respond.error.code ) ); 
    		error.error.message = respond.error.message;
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}
    	
    	if( respond.result != null )
    	{
    		SET_TEAM_MESSAGE	code = (SET_TEAM_MESSAGE)respond.result.code;
    		
    		switch( code )
    		{
    			case SET_TEAM_MESSAGE.TEAM_CHANGED:
    				{
    					ServerEvent	e = new ServerEvent( ServerEvent.SET_TEAM_LEADER, ServerEvent.ServerResultCode.SUCCESS );
    					DestroyRequest( request );
    					EventManager.GetInstance().dispatchEvent( e );
    				}break;
    		}    		
    	}
    	else
    	{
    		ServerEvent	error = new ServerEvent( ServerEvent.SET_TEAM_LEADER, ServerEvent.ServerResultCode.ERROR );
    		error.error	= ErrorHandler.ErrorHandling( 1002 ); 
    		EventManager.GetInstance().dispatchEvent( error );
    		return;
    	}	
	}
    
    
    #region Heroes
    /// <summary>
    /// Converts the heroes to their bag IDs in order and forwards them to the List&lt;int&gt;
    /// overload, so both overloads send the same request.
    /// </summary>
    public virtual void SellHeroes( List<BagHeroes> heroes )
    {
        List<int> bagIDs = new List<int>();
        foreach (BagHeroes hero in heroes)
        {
            bagIDs.Add(hero.bagID);
        }

        this.SellHeroes(bagIDs);
    }

    /// <summary>
    /// Sends "sell" to the "hero" group with every bag ID wrapped as {bagID: id}. For [4, 9], the
    /// list is [{bagID 4}, {bagID 9}].
    /// </summary>
    public virtual void SellHeroes( List<int> heroes )
    {
        UIController.getInstance().showLoading();

        List<object> _param = new List<object>();
        foreach (int i in heroes)
        {
            Dictionary<string, object> _obj = new Dictionary<string, object>();
            _obj["bagID"] = i;
            _param.Add(_obj);
        }

		Dictionary< string, object > arg = new Dictionary<string, object>();
		arg[ "action" ] = "sell";
		arg[ "list" ] = _param;
		
		ServerRequest	request = ServerRequest.Create( SellHeroesHandler, "request" );
		
		SendRequest( "hero", arg, request, true, false );
    }
    
    /// <summary>
    /// Handles SELL_HERO with the usual check order; on success, only moneyGain is read from the
    /// result.
    /// </summary>
    protected void SellHeroesHandler( ServerRequest request )
    {
        ServerReturnData respond = request.jsonObj;

        if (respond == null)
        {
            ServerEvent error = new ServerEvent(ServerEvent.SELL_HERO, ServerEvent.ServerResultCode.ERROR);
            error.error = ErrorHandler.ErrorHandling( 1005 ); 
            EventManager.GetInstance().dispatchEvent( error );
            return;
        }

        if (respond.error != null && respond.error.code != 0)
        {
            ServerEvent error = new ServerEvent(ServerEvent.SELL_HERO, ServerEvent.ServerResultCode.ERROR);
            error.error = ErrorHandler.ErrorHandling( Parser.JsonParse<int>( respond.error.code ) ); 
            error.error.message = respond.error.message;
            EventManager.GetInstance().dispatchEvent( error );
            return;
        }

        if (respond.result != null)
        {
            int moneyGain = respond.result.moneyGain;

            // moneyGain is placed in a Hashtable under "moneyGain", so listeners read that key
            // from e.arguments["result"] rather than receiving the raw result.
            Hashtable _result = new Hashtable();
            _result["moneyGain"] = moneyGain;

            ServerEvent e = new ServerEvent(ServerEvent.SELL_HERO, ServerEvent.ServerResultCode.SUCCESS);
            DestroyRequest(request);
            e.arguments["result"] = _result;
            EventManager.GetInstance().dispatchEvent(e);
        }
        else
        {
            ServerEvent error = new ServerEvent(ServerEvent.SELL_HERO, ServerEvent.ServerResultCode.ERROR);
            error.error = ErrorHandler.ErrorHandling( 1002 ); 
            EventManager.GetInstance().dispatchEvent( error );
            return;
        }
	}
    #endregion
}
