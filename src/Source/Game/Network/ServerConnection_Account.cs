/*
 * Handles the player's login answers and the account-binding requests, and sends the hero
 * evolution and power-up requests. Each request method builds an {action, ...} body and posts it
 * with SendRequest to "auth", "acc" or "hero". Post then fills request.jsonObj and calls the
 * handler named in ServerRequest.Create. Each handler checks its answer in the same order: no
 * answer gives error 1005, then the server's own error code, then the fields the action needs
 * (1002 when one is missing). Only then does it dispatch a SUCCESS event. On success a handler
 * calls DestroyRequest, so RetryRequest no longer sees that request.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// Server connection. related with server api
/// </summary>
public partial class ServerConnection : MonoBehaviour
{ 
	/// <summary>
	/// Reads a login answer. The token and its expiry come first; then the DLC pack ids, then any
	/// unfinished stage, then the user, which is saved on the device. LOGIN is dispatched last.
	/// Each failed check dispatches a LOGIN error and returns, leaving the steps after it undone.
	/// </summary>
	protected virtual void LoginByFBHandler(ServerRequest request){
		ServerReturnData r = request.jsonObj;
		if (r==null){
			ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1005);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		} 
		// A non-zero code is the server's own error: ErrorHandling maps the code, and the server's
		// message replaces the mapped one so the popup shows the server's words.
		if (r.error!=null&&r.error.code!=0){
			ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling((int)r.error.code);
			opEvent.error.message = r.error.message;
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		// Post adds mToken to every later request body, so every call made after this event
		// carries the new session. ResetLoginNotification runs on each successful login and
		// reschedules the 3/7/14/30-day reminders from now.
		if (r.token!=string.Empty){
			ResetLoginNotification();
			
			mToken = r.token;
			mExpireDate = r.expire.GetConvertFromString();
		}else{
			ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1002);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}

        // Assign DLC packIDs
        if (r.dlc != null && r.dlc.Count > 0)
        {
            // GetPackIDs keeps each pack id once, in first-seen order: dlc entries with pack ids
            // 3, 3, 5 give [3, 5]. A missing or empty list leaves the ids already held in
            // GlobalData as they were.
            GlobalData.GetInstance().logicDLContentPackIDs = GetPackIDs(r.dlc);
        }

        // A non-zero userStageID marks a stage the player left unfinished. StageDataLoader.Parse
        // takes a dictionary, so lastResult is written back to JSON and read again with MiniJSON.
        // LoadStageHandler parses the stage answer the same way.
        if (r.lastResult!=null && r.lastResult.stage!=null && r.lastResult.stage.userStageID != 0){
			StageDataLoader.GetInstance().Parse((Dictionary<string,object>)MiniJSON.Json.Deserialize(JsonUtility.ToJson(r.lastResult)),false);
			GlobalData.GetInstance().currentChapter = StageDataLoader.GetInstance().GetGameData().stageInfo.chapterID;
			// The team id is taken from the first hero of the restored stage, so the stage must
			// hold at least one hero.
			GlobalData.GetInstance().currentTeamId = StageDataLoader.GetInstance().GetGameData().heroesList[0].teamID;
			GlobalData.GetInstance().currentStage = StageDataLoader.GetInstance().GetGameData().stageInfo.stageID;
			GlobalData.GetInstance().currentWorld = StageDataLoader.GetInstance().GetGameData().stageInfo.worldID;
			GlobalData.GetInstance().partnerUserId = StageDataLoader.GetInstance().GetGameData().friendUserID;
			GlobalData.GetInstance().partnerTeamId = StageDataLoader.GetInstance().GetGameData().friendTeamID;
            GlobalData.GetInstance().readingStoryChapter = StageDataLoader.GetInstance().GetGameData().stageInfo.chapterID;
            GlobalData.GetInstance().stageTitle = StageDataLoader.GetInstance().GetGameData().stageInfo.stageName;
			// The restored stage is saved and GlobalData points at it (chapter, stage, world,
			// team, partner), so the game can go back into that stage after login.
			StageDataLoader.SaveStageData();
		}

		// The id, name and secret are written to PlayerPrefs, so isRegister and MemberLogin can
		// sign in again on the next launch without asking the player.
		if (r.user!=null){
			mUserId = r.user.userID;
			mUsername = r.user.name;
            mSecret = r.user.secret;
			PlayerPrefs.SetInt("UserId",mUserId);
			PlayerPrefs.SetString("UserName",mUsername);
            PlayerPrefs.SetString("Secret", mSecret);
            Analytics.GetInstance().TrackFirstLogin();
            Analytics.GetInstance().TrackFinishedLogin();
            PlayerPrefs.Save ();
		}else{
			ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1002);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		// The request is forgotten only here. After any error above it stays in the retry list
		// (logins are sent with keepForRetry left true), and the error popup's Retry sends the
		// same login again.
		ServerEvent evt = new ServerEvent(ServerEvent.LOGIN,ServerEvent.ServerResultCode.SUCCESS);
        DestroyRequest(request); 
		EventManager.GetInstance().dispatchEvent(evt);
	}


    /// <summary>
    /// Signs in with a Google access token. RemoveToken runs first so that Post does not attach the
    /// old session's token to the login body; the device string is "model (name)", as in
    /// MemberLogin.
    /// </summary>
    public virtual void LoginByGoogle(string token){
        UIController.getInstance().showLoading();
        RemoveToken ();
        Dictionary<string,object> data = new Dictionary<string, object>();
        data["action"] = "googleLogin";
        data["accessToken"] = token;
        data["device"] = SystemInfo.deviceModel + " (" + SystemInfo.deviceName + ")";
        ServerRequest req = ServerRequest.Create(LoginByFBHandler);
        SendRequest("auth",data,req);         
    }

	protected virtual void LoginByGoogleHandler(ServerRequest request){
		ServerReturnData r = request.jsonObj;
		if (r==null){
			ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1005);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		} 
		if (r.error!=null&&r.error.code!=0){
			ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling((int)r.error.code);
			opEvent.error.message = r.error.message;
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		if (r.token!=string.Empty){
			ResetLoginNotification();
			
			mToken = r.token;
			mExpireDate = r.expire.GetConvertFromString();
		}else{
			ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1002);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		// Assign DLC packIDs,
        if (r.dlc != null && r.dlc.Count > 0)
		{
			GlobalData.GetInstance().logicDLContentPackIDs = GetPackIDs(r.dlc);
		}
		if (r.lastResult!=null && r.lastResult.stage!=null && r.lastResult.stage.userStageID != 0){
			StageDataLoader.GetInstance().Parse((Dictionary<string,object>)MiniJSON.Json.Deserialize(JsonUtility.ToJson(r.lastResult)),false);
			GlobalData.GetInstance().currentChapter = StageDataLoader.GetInstance().GetGameData().stageInfo.chapterID;
			GlobalData.GetInstance().currentTeamId = StageDataLoader.GetInstance().GetGameData().heroesList[0].teamID;
			GlobalData.GetInstance().currentStage = StageDataLoader.GetInstance().GetGameData().stageInfo.stageID;
			GlobalData.GetInstance().currentWorld = StageDataLoader.GetInstance().GetGameData().stageInfo.worldID;
			GlobalData.GetInstance().partnerUserId = StageDataLoader.GetInstance().GetGameData().friendUserID;
			GlobalData.GetInstance().partnerTeamId = StageDataLoader.GetInstance().GetGameData().friendTeamID;
            GlobalData.GetInstance().readingStoryChapter = StageDataLoader.GetInstance().GetGameData().stageInfo.chapterID;
            GlobalData.GetInstance().stageTitle = StageDataLoader.GetInstance().GetGameData().stageInfo.stageName;
			StageDataLoader.SaveStageData();
		}
		
		if (r.user!=null){
			mUserId = r.user.userID;
			mUsername = r.user.name;
            mSecret = r.user.secret;
			PlayerPrefs.SetInt("UserId",mUserId);
			PlayerPrefs.SetString("UserName",mUsername);
            PlayerPrefs.SetString("Secret", mSecret);
			PlayerPrefs.Save ();
            Analytics.GetInstance().TrackFirstLogin();
        }else{
			ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1002);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		ServerEvent evt = new ServerEvent(ServerEvent.LOGIN,ServerEvent.ServerResultCode.SUCCESS);
        DestroyRequest(request);
        EventManager.GetInstance().dispatchEvent(evt);
	}

    /// <summary>
    /// Signs in with a Sina access token, in the same way as LoginByGoogle: the old token is
    /// dropped, then a "sinaLogin" action is posted to "auth".
    /// </summary>
    public virtual void LoginBySina(string token)
    {
        UIController.getInstance().showLoading();
        RemoveToken();
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["action"] = "sinaLogin";
        data["accessToken"] = token;
        data["device"] = SystemInfo.deviceModel + " (" + SystemInfo.deviceName + ")";
        ServerRequest req = ServerRequest.Create(LoginBySinaHandler);
        SendRequest("auth", data, req);
    }

    /// <summary>
    /// Follows the same steps and order as LoginByFBHandler. Its analytics calls come after
    /// PlayerPrefs.Save, so the user is already on the device when they are tracked.
    /// </summary>
    protected virtual void LoginBySinaHandler(ServerRequest request)
    {
        ServerReturnData r = request.jsonObj;
        if (r == null)
        {
            ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN, ServerEvent.ServerResultCode.ERROR);
            opEvent.error = ErrorHandler.ErrorHandling(1005);
            EventManager.GetInstance().dispatchEvent(opEvent);
            return;
        }
        if (r.error != null && r.error.code != 0)
        {
            ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN, ServerEvent.ServerResultCode.ERROR);
            opEvent.error = ErrorHandler.ErrorHandling((int)r.error.code);
            opEvent.error.message = r.error.message;
            EventManager.GetInstance().dispatchEvent(opEvent);
            return;
        }
        if (r.token != string.Empty)
        {
            ResetLoginNotification();

            mToken = r.token;
            mExpireDate = r.expire.GetConvertFromString();
        }
        else
        {
            ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN, ServerEvent.ServerResultCode.ERROR);
            opEvent.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(opEvent);
            return;
        }

        // Assign DLC packIDs,
        if (r.dlc != null && r.dlc.Count > 0)
        {
            GlobalData.GetInstance().logicDLContentPackIDs = GetPackIDs(r.dlc);
        }
        if (r.lastResult != null && r.lastResult.stage != null && r.lastResult.stage.userStageID != 0)
        {
            StageDataLoader.GetInstance().Parse((Dictionary<string, object>)MiniJSON.Json.Deserialize(JsonUtility.ToJson(r.lastResult)), false);
            GlobalData.GetInstance().currentChapter = StageDataLoader.GetInstance().GetGameData().stageInfo.chapterID;
            GlobalData.GetInstance().currentTeamId = StageDataLoader.GetInstance().GetGameData().heroesList[0].teamID;
            GlobalData.GetInstance().currentStage = StageDataLoader.GetInstance().GetGameData().stageInfo.stageID;
            GlobalData.GetInstance().currentWorld = StageDataLoader.GetInstance().GetGameData().stageInfo.worldID;
            GlobalData.GetInstance().partnerUserId = StageDataLoader.GetInstance().GetGameData().friendUserID;
            GlobalData.GetInstance().readingStoryChapter = StageDataLoader.GetInstance().GetGameData().stageInfo.chapterID;
            GlobalData.GetInstance().partnerTeamId = StageDataLoader.GetInstance().GetGameData().friendTeamID;
            GlobalData.GetInstance().stageTitle = StageDataLoader.GetInstance().GetGameData().stageInfo.stageName;
            StageDataLoader.SaveStageData();
        }

        if (r.user != null)
        {
            mUserId = r.user.userID;
            mUsername = r.user.name;
            mSecret = r.user.secret;
            PlayerPrefs.SetInt("UserId", mUserId);
            PlayerPrefs.SetString("UserName", mUsername);
            PlayerPrefs.SetString("Secret", mSecret);
            PlayerPrefs.Save();

            Analytics.GetInstance().TrackFirstLogin();
            Analytics.GetInstance().TrackFinishedLogin();
        }
        else
        {
            ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN, ServerEvent.ServerResultCode.ERROR);
            opEvent.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(opEvent);
            return;
        }
        ServerEvent evt = new ServerEvent(ServerEvent.LOGIN, ServerEvent.ServerResultCode.SUCCESS);
        DestroyRequest(request);
        EventManager.GetInstance().dispatchEvent(evt);
    }

	/// <summary>
	/// Answers MemberLogin, and so also ends the register flow, since MemberRegisterHandler calls
	/// MemberLogin once the new user is saved. It differs from the other login handlers only in its
	/// error branch.
	/// </summary>
	protected virtual void LoginByEmailHandler(ServerRequest request){
		ServerReturnData r = request.jsonObj;
		if (r==null){
			ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1005);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		} 
		if (r.error!=null&&r.error.code!=0){
			ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling((int)r.error.code);
			opEvent.error.message = r.error.message;
			EventManager.GetInstance().dispatchEvent(opEvent);
			// When the mapped error is to be handled by the screen itself (HANDLE_BY_YOURSELF),
			// the request is dropped here so that RetryRequest cannot send this login again. Any
			// other error keeps it for the Retry button.
			if(opEvent.error.errorHandleCode==ErrorHandler.ErrorHandle.HANDLE_BY_YOURSELF)
                DestroyRequest(request);
			return;
		}
		if (r.token!=string.Empty){
			ResetLoginNotification();

			mToken = r.token;
			mExpireDate = r.expire.GetConvertFromString();
		}else{
			ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1002);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}

        // Assign DLC packIDs,
        if (r.dlc != null && r.dlc.Count > 0)
		{
			GlobalData.GetInstance().logicDLContentPackIDs = GetPackIDs(r.dlc);
		}
        if (r.lastResult != null && r.lastResult.stage != null && r.lastResult.stage.userStageID != 0){
            StageDataLoader.GetInstance().Parse((Dictionary<string, object>)MiniJSON.Json.Deserialize(JsonUtility.ToJson(r.lastResult)), false);
            GlobalData.GetInstance().currentChapter = StageDataLoader.GetInstance().GetGameData().stageInfo.chapterID;
            GlobalData.GetInstance().currentTeamId = StageDataLoader.GetInstance().GetGameData().heroesList[0].teamID;
            GlobalData.GetInstance().partnerTeamId = StageDataLoader.GetInstance().GetGameData().friendTeamID;
            GlobalData.GetInstance().currentStage = StageDataLoader.GetInstance().GetGameData().stageInfo.stageID;
            GlobalData.GetInstance().currentWorld = StageDataLoader.GetInstance().GetGameData().stageInfo.worldID;
            GlobalData.GetInstance().partnerUserId = StageDataLoader.GetInstance().GetGameData().friendUserID;
            GlobalData.GetInstance().readingStoryChapter = StageDataLoader.GetInstance().GetGameData().stageInfo.chapterID;
            GlobalData.GetInstance().stageTitle = StageDataLoader.GetInstance().GetGameData().stageInfo.stageName;
            StageDataLoader.SaveStageData();
        }
		
		if (r.user!=null){
			mUserId = r.user.userID;
			mUsername = r.user.name;
            mSecret = r.user.secret;
			PlayerPrefs.SetInt("UserId",mUserId);
			PlayerPrefs.SetString("UserName",mUsername);
            PlayerPrefs.SetString("Secret", mSecret);
			PlayerPrefs.Save ();
			Analytics.GetInstance().TrackFirstLogin();
            Analytics.GetInstance().TrackFinishedLogin();
        }else{
			ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1002);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		ServerEvent evt = new ServerEvent(ServerEvent.LOGIN,ServerEvent.ServerResultCode.SUCCESS);
        DestroyRequest(request);
        EventManager.GetInstance().dispatchEvent(evt);
	}

	/// <summary>
	/// Binds an email and password to the account. keepForRetry is false, so Post removes the
	/// request from the retry list before the handler runs. The loading sign is hidden when the
	/// answer arrives.
	/// </summary>
	public virtual void AccountLinkage(string email,string password){
		UIController.getInstance().showLoading();
		Dictionary<string,object> data = new Dictionary<string, object>();
		data["action"] = "link";
		data["userEmail"] = email;
		data["userPass"] = password;
        ServerRequest req = ServerRequest.Create(AccountLinkageHandler);
        SendRequest("acc",data,req,true,false); 		
	}

	protected virtual void AccountLinkageHandler(ServerRequest request){
		ServerReturnData r = request.jsonObj;
		if (r==null){
			ServerEvent opEvent = new ServerEvent(ServerEvent.LINKAGE,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1005);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		} 
		if (r.error!=null&&r.error.code!=0){
			ServerEvent opEvent = new ServerEvent(ServerEvent.LINKAGE,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling((int)r.error.code);
			opEvent.error.message = r.error.message;
			// The failed request travels with the event, so a screen that handles the error can
			// forget it with DestroyRequest(ServerEvent).
			opEvent.request = request;
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		// The binding counts as done only when the result's code is exactly 1. Any other code, or
		// a missing result, ends as LINKAGE error 1002.
		if (r.result!=null&&r.result.code==1){
			ServerEvent evt = new ServerEvent(ServerEvent.LINKAGE,ServerEvent.ServerResultCode.SUCCESS);
            DestroyRequest(request);
            EventManager.GetInstance().dispatchEvent(evt);
			return;
		}else{
			ServerEvent opEvent = new ServerEvent(ServerEvent.LINKAGE,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1002);
			EventManager.GetInstance().dispatchEvent(opEvent);
		}
	}

	/// <summary>
	/// Called by WebCallFBLinkage with the Facebook access token once the player has signed in.
	/// hideLoading is false, so Post leaves the loading sign shown when the answer arrives.
	/// </summary>
	public virtual void FBAccountLinkage(string token){
		UIController.getInstance().showLoading();
		Dictionary<string,object> data = new Dictionary<string, object>();
		data["action"] = "fbLink";
		data["accessToken"] = token;
	    ServerRequest req = ServerRequest.Create(FBAccountLinkageHandler);
        SendRequest("acc",data,req,false,false); 
	}

	/// <summary>
	/// Success, meaning no error and a result code of 1, dispatches FB_LINKAGE SUCCESS. Missing
	/// answers and server errors dispatch FB_LINKAGE errors without the request attached.
	/// </summary>
	protected virtual void FBAccountLinkageHandler(ServerRequest request){
		ServerReturnData r = request.jsonObj;
		if (r==null){
			ServerEvent opEvent = new ServerEvent(ServerEvent.FB_LINKAGE,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1005);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		} 
		if (r.error!=null&&r.error.code!=0){
			ServerEvent opEvent = new ServerEvent(ServerEvent.FB_LINKAGE,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling((int)r.error.code);
			opEvent.error.message = r.error.message;
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		if (r.result!=null&&r.result.code==1){
			ServerEvent evt = new ServerEvent(ServerEvent.FB_LINKAGE,ServerEvent.ServerResultCode.SUCCESS);
            DestroyRequest(request);
            EventManager.GetInstance().dispatchEvent(evt);
			return;
		}else{
			ServerEvent opEvent = new ServerEvent(ServerEvent.FB_LINKAGE,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1002);
			EventManager.GetInstance().dispatchEvent(opEvent);
		}
	}

    // Google account link
    public virtual void GoogleAccountLinkage(string token)
    {
        // Called by WebCallGoogleLinkage with Social.localUser.id as the token once the Google
        // sign-in succeeded; the loading sign stays when the answer arrives, as in
        // FBAccountLinkage.
        UIController.getInstance().showLoading();
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["action"] = "googleLink";
        data["accessToken"] = token;
        ServerRequest req = ServerRequest.Create(FBAccountLinkageHandler);
        SendRequest("acc", data, req, false, false);
    }

    protected virtual void GoogleAccountLinkageHandler(ServerRequest request)
    {
        ServerReturnData r = request.jsonObj;
        if (r == null)
        {
            ServerEvent opEvent = new ServerEvent(ServerEvent.GOOGLE_LINKAGE, ServerEvent.ServerResultCode.ERROR);
            opEvent.error = ErrorHandler.ErrorHandling(1005);
            EventManager.GetInstance().dispatchEvent(opEvent);
            return;
        }
        if (r.error != null && r.error.code != 0)
        {
            ServerEvent opEvent = new ServerEvent(ServerEvent.GOOGLE_LINKAGE, ServerEvent.ServerResultCode.ERROR);
            opEvent.error = ErrorHandler.ErrorHandling((int)r.error.code);
            opEvent.error.message = r.error.message;
            EventManager.GetInstance().dispatchEvent(opEvent);
            return;
        }
        if (r.result != null && r.result.code == 1)
        {
            ServerEvent evt = new ServerEvent(ServerEvent.GOOGLE_LINKAGE, ServerEvent.ServerResultCode.SUCCESS);
            DestroyRequest(request);
            EventManager.GetInstance().dispatchEvent(evt);
            return;
        }
        else
        {
            ServerEvent opEvent = new ServerEvent(ServerEvent.FB_LINKAGE, ServerEvent.ServerResultCode.ERROR);
            opEvent.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(opEvent);
        }
    }

    /// <summary>
    /// Binds a Sina account by its access token. It is posted to "acc" without a retry entry and
    /// leaves the loading sign shown, as the other social bindings do.
    /// </summary>
    public virtual void SinaAccountLinkage(string token)
    {
        UIController.getInstance().showLoading();
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["action"] = "sinaLink";
        data["accessToken"] = token;
        ServerRequest req = ServerRequest.Create(SinaAccountLinkageHandler);
        SendRequest("acc", data, req, false, false);
    }

    /// <summary>
    /// A result code of 1 dispatches SINA_LINKAGE SUCCESS. No answer or a server error dispatches a
    /// SINA_LINKAGE error with code 1005 or the server's code.
    /// </summary>
    protected virtual void SinaAccountLinkageHandler(ServerRequest request)
    {
        ServerReturnData r = request.jsonObj;
        if (r == null)
        {
            ServerEvent opEvent = new ServerEvent(ServerEvent.SINA_LINKAGE, ServerEvent.ServerResultCode.ERROR);
            opEvent.error = ErrorHandler.ErrorHandling(1005);
            EventManager.GetInstance().dispatchEvent(opEvent);
            return;
        }
        if (r.error != null && r.error.code != 0)
        {
            ServerEvent opEvent = new ServerEvent(ServerEvent.SINA_LINKAGE, ServerEvent.ServerResultCode.ERROR);
            opEvent.error = ErrorHandler.ErrorHandling((int)r.error.code);
            opEvent.error.message = r.error.message;
            EventManager.GetInstance().dispatchEvent(opEvent);
            return;
        }
        if (r.result != null && r.result.code == 1)
        {
            ServerEvent evt = new ServerEvent(ServerEvent.SINA_LINKAGE, ServerEvent.ServerResultCode.SUCCESS);
            DestroyRequest(request);
            EventManager.GetInstance().dispatchEvent(evt);
            return;
        }
        else
        {
            ServerEvent opEvent = new ServerEvent(ServerEvent.FB_LINKAGE, ServerEvent.ServerResultCode.ERROR);
            opEvent.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(opEvent);
        }
    }

    /// <summary>
    /// Returns the experience that the user level row for this level requires, read from the local
    /// DB, or 0 when the DB has no row for it. LoadPlayerInfo passes level + 1, so a level-4
    /// player's nextExp is level 5's requirement.
    /// </summary>
    public virtual int UserLevelupPreview(int level){
		UserLevelSyncData nextUl = DB.GetInstance().userLevelupPreview(level);
        // requireExp is read through its text form, so int.Parse throws if that text is not a
        // whole number.
        if (nextUl!=null&&nextUl.requireExp.ToString() != string.Empty){
			return int.Parse(nextUl.requireExp.ToString());
		}else{
			return 0;
		} 
	}

	/// <summary>
	/// Takes the material heroes as bag entries and sends only their bag ids, keeping their order.
	/// </summary>
	public virtual void Evolution(int bagID,List<BagHeroes> heroes)
	{
		List<int> bagIds = new List<int>();
		
		foreach(BagHeroes heroe in heroes)
		{
			bagIds.Add(heroe.bagID);
		}
		
		Evolution(bagID, bagIds);
	}
	
	/// <summary>
	/// Evolves the hero of bagID using the listed bag heroes as material. Each id is wrapped in its
	/// own entry: ids [12, 15] become list [{"bagID":12},{"bagID":15}], the same form
	/// EquipmentProgression uses.
	/// </summary>
	public virtual void Evolution(int bagID,List<int> bagIds)
	{
		UIController.getInstance().showLoading();
        
        List<object> bags = new List<object>();
        
        foreach(int id in bagIds)
        {
            Dictionary<string,object> entry = new Dictionary<string, object>();
            entry["bagID"] = id;
            bags.Add(entry);
        }

        Dictionary<string,object> data = new Dictionary<string, object>();
		data["action"] = "evolution";
		data["bagID"] =  bagID;
		data["list"] = bags;

        ServerRequest req = ServerRequest.Create(EvolutionHandler);
        // Sent with hideLoading false and keepForRetry false: the loading sign stays on after the
        // answer, and the request is out of the retry list before the handler runs.
        SendRequest("hero",data,req,false,false);
	}

	/// <summary>
	/// A missing answer is reported here as 1002, where the other handlers use 1005.
	/// </summary>
	protected virtual void EvolutionHandler(ServerRequest request)
	{
		ServerReturnData r = request.jsonObj;
		if ( r==null )
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.EVOLUTION,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1002);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		} 
		if ( r.error!=null && r.error.code!=0 )
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.EVOLUTION,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling((int)r.error.code);
			opEvent.error.message = r.error.message;
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		if ( r.result != null )
		{
			// The result is turned into EvolutionResultServerData and handed to listeners as the
			// event's "result" argument.
			EvolutionResultServerData result = EvolutionResultServerData.Parse(r.result);
			ServerEvent evt = new ServerEvent(ServerEvent.EVOLUTION,ServerEvent.ServerResultCode.SUCCESS);
            DestroyRequest(request);
            evt.arguments["result"] = result;
			EventManager.GetInstance().dispatchEvent(evt);
		}
		else
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.EVOLUTION,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1002);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
	}

	/// <summary>
	/// Takes the heroes to feed as bag entries and passes on only their bag ids, keeping their
	/// order.
	/// </summary>
	public virtual void Progression(int bagID, List<BagHeroes> heroes)
	{
		List<int> bagIds = new List<int>();
		
		foreach(BagHeroes heroe in heroes)
		{
			bagIds.Add(heroe.bagID);
		}
		
		Progression(bagID, bagIds);
	}
	
	/// <summary>
	/// Powers up the hero of bagID by feeding it the listed bag heroes. The body has the same shape
	/// as Evolution's, with the action "progression", and is sent with the same loading and retry
	/// settings.
	/// </summary>
	public virtual void Progression(int bagID, List<int> bagIds)
	{
		UIController.getInstance().showLoading();
		
		List<object> bags = new List<object>();
		
		foreach(int id in bagIds)
		{
			Dictionary<string,object> entry = new Dictionary<string, object>();
			entry["bagID"] = id;
			bags.Add(entry);
		}
		
		Dictionary<string,object> data = new Dictionary<string, object>();
		data["action"] = "progression";
		data["bagID"] =  bagID;
		data["list"] = bags;
		
		ServerRequest req = ServerRequest.Create(ProgressionHandler);
		SendRequest("hero",data,req,false,false);
		
	}

	/// <summary>
	/// Reports as POWERUP. A result becomes ProgressionResultServerData in the event's "result"
	/// argument; no answer gives 1005 and a missing result gives 1002.
	/// </summary>
	protected virtual void ProgressionHandler(ServerRequest request)
	{
		ServerReturnData r = request.jsonObj;
		if ( r == null )
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.POWERUP,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1005);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		} 
		if ( r.error != null && r.error.code != 0 )
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.POWERUP,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling((int)r.error.code);
			opEvent.error.message = r.error.message;
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		if ( r.result != null )
		{
			ProgressionResultServerData result = ProgressionResultServerData.Parse(r.result);
			ServerEvent evt = new ServerEvent(ServerEvent.POWERUP,ServerEvent.ServerResultCode.SUCCESS);
            DestroyRequest(request);
            evt.arguments["result"] = result;
			EventManager.GetInstance().dispatchEvent(evt);
		}
		else
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.POWERUP,ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1002);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
	}
}
