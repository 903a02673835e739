/*
 * Sends game actions to the server and turns each reply into a ServerEvent that the rest of the
 * game receives through EventManager. Most request methods show the loading UI, build a dictionary
 * with an action name and its arguments, and pass it to SendRequest under a category such as ach,
 * rank, mission or message, together with the handler that will read the reply. Each handler reads
 * request.jsonObj and can report three outcomes: an error with a fixed local code when no reply
 * object exists, an error with the server's own code and message, or success, dispatched after
 * DestroyRequest and sometimes with parsed data attached. GetStoryChapters, GetSuffix and the
 * notification scheduler work locally, and the scheduler keeps its notification ids in PlayerPrefs
 * between runs.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using MiniJSON;
using System.Linq;
using DLC;

public partial class ServerConnection : MonoBehaviour
{
    /////////////////////////////////////////////////////////////////////////////
    //
    //  Server Request
    //
    /////////////////////////////////////////////////////////////////////////////
    //
    public void ResetSpecialEventNotification()
    {
		// Nothing is cancelled or scheduled unless notifications are enabled in the game settings;
		// a value of zero or less skips the whole method, including the PlayerPrefs save.
		if (GlobalData.GetInstance().gameSetting.notificationEnable > 0)
		{
			// Only stages of the PERIOD type are considered; a null list skips both the loop and
			// the save.
			List<StageStaticInfo> stages = DB.GetInstance().getStageByType(Stage.StageType.PERIOD);
			// Chapter ids already handled, so only the first stage seen for a chapter, in list
			// order, gets a notification; two PERIOD stages in chapter 4 schedule one
			// notification, keyed by the first stage's id.
			List<int> chapterIds = new List<int>();
			if (stages != null)
			{
				foreach (StageStaticInfo stage in stages) 
				{
					// A stage whose chapter is already in the list is passed over without touching
					// PlayerPrefs, so any id stored under its own key stays as it was.
					if (!chapterIds.Contains(stage.chapterID))
					{
						chapterIds.Add(stage.chapterID);
						// The key embeds the stage id, so stage 12 keeps its notification id under
						// STAGE_12_START and a later call can find that id and cancel it.
						string strStageStart = "STAGE_" + stage.stageID + "_START";

						// GetInt returns the default 0 when the key was never written, and 0 is
						// treated as no earlier notification.
						int id = PlayerPrefs.GetInt(strStageStart, 0);
						if (id != 0)
						{
							// The earlier notification is cancelled before scheduling again, so
							// calling this method repeatedly does not stack duplicate
							// notifications for the same stage.
							SA_Singleton<UM_NotificationController>.instance.CancelLocalNotification(id);
						}
						
						// Seconds from the current game time to the stage start; the cast drops
						// the fraction, so a start 90.8 seconds ahead gives 90, and a start that
						// has already passed gives zero or less.
						int startInterval = (int)(stage.startDateTime - TimerController.getInstance().getCurrentTime()).TotalSeconds;
						
						// Only starts at least one whole second ahead are scheduled; for a past
						// start the earlier notification has still been cancelled above.
						if (startInterval > 0)
						{
							// The stage's translated name is formatted into the content text, and
							// the delay in seconds is the interval computed above.
							id = SA_Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(StringDefine.NOTICE_SPECIAL_EVENT_START_TITLE, string.Format(StringDefine.NOTICE_SPECIAL_EVENT_START_CONTENT, stage.translatedName), startInterval);
							// The new id replaces the old one under the stage key so the next call
							// cancels this notification rather than the earlier one.
							PlayerPrefs.SetInt(strStageStart, id);
						}
					}
				}
				
				// The keys are written out once after the loop rather than once per stage.
				PlayerPrefs.Save();
			}
		}
    }

    /////////////////////////////////////////////////////////////////////////////
    //
    //  Server Request - Achievement
    //
    /////////////////////////////////////////////////////////////////////////////
    //
    public virtual void CollectAchievement(int achievementId)
    {
        // 요청
        UIController.getInstance().showLoading();

        // The body holds the action name and its arguments; the ach category travels separately as
        // the first argument to SendRequest.
        Dictionary<string, object> reqJson = new Dictionary<string, object>();
        // Action collect targets one achievement named by achievementID, while
        // CollectAchievementAll uses collectAll with no id.
        reqJson["action"] = "collect";
        reqJson["achievementID"] = achievementId;

        // The handler given here is the one that later receives the reply; CollectAchievementAll
        // passes the same handler, so both requests end in a COLLECT_ACHIEVEMENT event.
        ServerRequest request = ServerRequest.Create(CollectAchievementHandler, "request");
        SendRequest("ach", reqJson, request);
    }

    /// <summary>
    /// Claims all collectible achievements in one request; only the action name is sent, and the
    /// reply goes through CollectAchievementHandler exactly as a single collect does.
    /// </summary>
    public virtual void CollectAchievementAll()
    {
        // 요청
        UIController.getInstance().showLoading();

        Dictionary<string, object> reqJson = new Dictionary<string, object>();
        reqJson["action"] = "collectAll";

        ServerRequest request = ServerRequest.Create(CollectAchievementHandler, "request");
        // Same ach category and handler as CollectAchievement, so listeners cannot tell a single
        // collect from a collect-all by the event name alone.
        SendRequest("ach", reqJson, request);
    }

    /// <summary>
    /// Checks the reply in a fixed order (missing reply, server error code, then result) and the
    /// first case that matches dispatches its event and returns.
    /// </summary>
    protected virtual void CollectAchievementHandler(ServerRequest request)
    {
        ServerReturnData retData = request.jsonObj;
        // A null jsonObj means no reply object was produced, and it is reported with local error
        // code 1002 rather than a code from the server.
        if (retData == null)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.COLLECT_ACHIEVEMENT, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        } 

        // error
        if (retData.error != null && retData.error.code != 0)
        {
            // Only a non-zero code counts as an error; an error object carrying code 0 falls
            // through to the result check.
            ServerEvent serverEvt = new ServerEvent(ServerEvent.COLLECT_ACHIEVEMENT, ServerEvent.ServerResultCode.ERROR);
            // The server code is parsed to int and mapped through ErrorHandling, and then the
            // server's own message replaces the mapped one, so listeners see the text the server
            // sent.
            serverEvt.error = ErrorHandler.ErrorHandling(Parser.JsonParse<int>(retData.error.code));
            serverEvt.error.message = retData.error.message;
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        }

        // result
        if (retData.result != null) 
        {
            // The raw result is wrapped in MatchResultReturnServerData before DestroyRequest, so
            // everything needed from the reply is already taken before the request is handed over.
            MatchResultReturnServerData result = new MatchResultReturnServerData(retData.result);
            ServerEvent serverEvt = new ServerEvent(ServerEvent.COLLECT_ACHIEVEMENT, ServerEvent.ServerResultCode.SUCCESS);

            // On success the request goes to DestroyRequest before the event is dispatched, so
            // listeners read the parsed data from the event and not from the request.
            DestroyRequest(request);

            // Listeners find the wrapped result under the key result.
            serverEvt.arguments["result"] = result;
            EventManager.GetInstance().dispatchEvent(serverEvt);
        }
        else
        {
            // A reply with neither a non-zero error code nor a result gets the same local code
            // 1002 as a missing reply.
            ServerEvent serverEvt = new ServerEvent(ServerEvent.COLLECT_ACHIEVEMENT, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(serverEvt);

            return;
        }
    }

    /////////////////////////////////////////////////////////////////////////////
    //
    //  Server Request - Ranking
    //
    /////////////////////////////////////////////////////////////////////////////
    //
    public virtual void CollectRankingReward(int stageRankRewardID)
    {
        // 요청
        UIController.getInstance().showLoading();

        Dictionary<string, object> reqJson = new Dictionary<string, object>();
        reqJson["action"] = "collect";
        // A single collect names one reward by stageRankRewardID under the rank category.
        reqJson["stageRankRewardID"] = stageRankRewardID;

        // CollectAllRankingReward passes this same handler, so both requests end in
        // COLLECT_RANKING_REWARD.
        ServerRequest request = ServerRequest.Create(CollectRankingRewardHandler, "request");
        SendRequest("rank", reqJson, request);
    }

    /// <summary>
    /// Follows the same three checks as the achievement handler and wraps a successful result in
    /// the same MatchResultReturnServerData type.
    /// </summary>
    protected virtual void CollectRankingRewardHandler(ServerRequest request)
    {
        ServerReturnData retData = request.jsonObj;
        if (retData == null)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.COLLECT_RANKING_REWARD, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        } 

        // error
        if (retData.error != null && retData.error.code != 0)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.COLLECT_RANKING_REWARD, ServerEvent.ServerResultCode.ERROR);
            // Server error codes go through the same mapping as in the other handlers, with the
            // server message kept.
            serverEvt.error = ErrorHandler.ErrorHandling(Parser.JsonParse<int>(retData.error.code));
            serverEvt.error.message = retData.error.message;
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        }

        // result
        if (retData.result != null) 
        {
            // The wrapped result is built before DestroyRequest and then attached to the event
            // under result.
            MatchResultReturnServerData result = new MatchResultReturnServerData(retData.result);
            ServerEvent serverEvt = new ServerEvent(ServerEvent.COLLECT_RANKING_REWARD, ServerEvent.ServerResultCode.SUCCESS);

            DestroyRequest(request);

            serverEvt.arguments["result"] = result;
            EventManager.GetInstance().dispatchEvent(serverEvt);
        }
        else
        {
            // A reply without a result is reported with local code 1002.
            ServerEvent serverEvt = new ServerEvent(ServerEvent.COLLECT_RANKING_REWARD, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(serverEvt);

            return;
        }
    }

    /// <summary>
    /// Collects every reward of one RankRewardType in a single request.
    /// </summary>
    public virtual void CollectAllRankingReward(Stage.RankRewardType rankRewardType)
    {
        // 요청
        UIController.getInstance().showLoading();

        Dictionary<string, object> reqJson = new Dictionary<string, object>();
        reqJson["action"] = "collectAll";
        // The enum is sent as its underlying int, so a type whose value is 2 goes out as type 2;
        // changing enum values changes what the server receives.
        reqJson["type"] = (int)rankRewardType;

        ServerRequest request = ServerRequest.Create(CollectRankingRewardHandler, "request");
        SendRequest("rank", reqJson, request);
    }

    /////////////////////////////////////////////////////////////////////////////
    //
    //  Server Request - Daily Gift
    //
    /////////////////////////////////////////////////////////////////////////////
    //
    public virtual void CollectDailyGift()
    {
        // 요청
        UIController.getInstance().showLoading();

        Dictionary<string, object> reqJson = new Dictionary<string, object>();
        // The open action carries no arguments besides its name.
        reqJson["action"] = "open";

        // The reply goes to CollectDailyGiftHandler, which reports DAILY_GIFT_OPEN.
        ServerRequest request = ServerRequest.Create(CollectDailyGiftHandler, "request");
        SendRequest("dailyGift", reqJson, request);
    }

    /// <summary>
    /// Same three checks as the achievement handler, with a MatchResultReturnServerData result
    /// attached on success under result.
    /// </summary>
    protected virtual void CollectDailyGiftHandler(ServerRequest request)
    {
        ServerReturnData retData = request.jsonObj;
        if (retData == null)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.DAILY_GIFT_OPEN, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        } 

        // error
        if (retData.error != null && retData.error.code != 0)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.DAILY_GIFT_OPEN, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(Parser.JsonParse<int>(retData.error.code));
            serverEvt.error.message = retData.error.message;
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        }
        
        // result
        if (retData.result != null) 
        {
            // The result is wrapped before the request is handed to DestroyRequest.
            MatchResultReturnServerData result = new MatchResultReturnServerData(retData.result);
            ServerEvent serverEvt = new ServerEvent(ServerEvent.DAILY_GIFT_OPEN, ServerEvent.ServerResultCode.SUCCESS);

            DestroyRequest(request);

            serverEvt.arguments["result"] = result;
            EventManager.GetInstance().dispatchEvent(serverEvt);
        }
        else
        {
            // A reply without a result is reported with local code 1002.
            ServerEvent serverEvt = new ServerEvent(ServerEvent.DAILY_GIFT_OPEN, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            
            return;
        }
    }

    /////////////////////////////////////////////////////////////////////////////
    //
    //  Server Request - Strory
    //
    /////////////////////////////////////////////////////////////////////////////
    //
    // Get Story Chapters Count
    //
    public int GetStoryChapters(string storyName)
    {
        // The story text comes from the DLC loader by name; an empty text returns 0 chapters
        // without any parsing.
        string retTxt = DLC.Loader.GetJsonText(storyName);
        if (retTxt == string.Empty)
        {
            return 0;
        }

        // The text must hold a JSON object at its top level; MiniJSON returns a list for an array,
        // and this cast would then throw InvalidCastException.
        Dictionary<string, object> jstoryDialogueData = (Dictionary<string, object>)Json.Deserialize(retTxt.ToString());
        
        // The parsed dictionary is turned into story dialogue data whose scripts list gives the
        // count.
        StoryDialogueDataServerData storyDialogueData  = StoryDialogueDataServerData.Parse(jstoryDialogueData);

        // The chapter count is the number of parsed scripts, so a story with three scripts reports
        // 3.
        return storyDialogueData.scripts.Count;
    }



    public string GetSuffix()
    {
        // With one language or none in the list, names carry no suffix.
        if (mLanguageList.Count <= 1)
        {
            return string.Empty;
        }

        // Otherwise a dash and the current language are appended, so a current language of en
        // yields -en.
        return "-" + GlobalData.GetInstance().gameSetting.currentLanguage;
    }

    // Login reward 
    /////////////////////////////////////////////////////////////////////////////
    //
    //  Server Request - Login Reward
    //
    /////////////////////////////////////////////////////////////////////////////
    //
    public virtual void RecheckLoginReward(int day)
    {
        // 요청
        UIController.getInstance().showLoading();

        // The day being rechecked goes in the body next to the recheck action, under the
        // loginReward category.
        Dictionary<string, object> reqJson = new Dictionary<string, object>();
        reqJson["action"] = "recheck";
        reqJson["day"] = day;

        ServerRequest request = ServerRequest.Create(RecheckLoginRewardHandler, "request");
        SendRequest("loginReward", reqJson, request);
    }

    /// <summary>
    /// A non-null result is required for success, but the success event carries no arguments, so
    /// listeners of RECHECK_LOGIN_REWARD only learn that the recheck succeeded.
    /// </summary>
    protected virtual void RecheckLoginRewardHandler(ServerRequest request)
    {
        ServerReturnData retData = request.jsonObj;
        if (retData == null)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.RECHECK_LOGIN_REWARD, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        } 
        
        // error
        if (retData.error != null && retData.error.code != 0)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.RECHECK_LOGIN_REWARD, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(Parser.JsonParse<int>(retData.error.code));
            serverEvt.error.message = retData.error.message;
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        }
        
        // result
        if (retData.result != null) 
        {
            // No result data is parsed here; the request goes to DestroyRequest before the bare
            // event is dispatched.
            ServerEvent serverEvt = new ServerEvent(ServerEvent.RECHECK_LOGIN_REWARD, ServerEvent.ServerResultCode.SUCCESS);
            
            DestroyRequest(request);

            EventManager.GetInstance().dispatchEvent(serverEvt);
        }
        else
        {
            // A reply without a result is reported with local code 1002.
            ServerEvent serverEvt = new ServerEvent(ServerEvent.RECHECK_LOGIN_REWARD, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            
            return;
        }
    }
    // End

    /////////////////////////////////////////////////////////////////////////////
    //
    //  Server Request - Mission
    //
    /////////////////////////////////////////////////////////////////////////////
    //
    // Ask help
    //
    public virtual void MissionAskHelp(int userMissionID)
    {
        // 요청
        UIController.getInstance().showLoading();

        // The four mission requests share the mission category and differ only in action name
        // (askHelp, cancelAskHelp, help and cancelHelp), each carrying the userMissionID.
        Dictionary<string, object> reqJson = new Dictionary<string, object>();
        reqJson["action"] = "askHelp";
        reqJson["userMissionID"] = userMissionID;

        ServerRequest request = ServerRequest.Create(MissionAskHelpHandler, "request");
        SendRequest("mission", reqJson, request);
    }

    /// <summary>
    /// Reports MISSION_ASK_HELP; the missing-reply and server-error cases match the achievement
    /// handler, and success carries no arguments.
    /// </summary>
    protected virtual void MissionAskHelpHandler(ServerRequest request)
    {
        ServerReturnData retData = request.jsonObj;
        if (retData == null)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.MISSION_ASK_HELP, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        } 

        // error
        if (retData.error != null && retData.error.code != 0)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.MISSION_ASK_HELP, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(Parser.JsonParse<int>(retData.error.code));
            serverEvt.error.message = retData.error.message;
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        }

        // result
        if (retData.result != null) 
        {
            // Success is signalled by the event alone once a result object is present.
            ServerEvent serverEvt = new ServerEvent(ServerEvent.MISSION_ASK_HELP, ServerEvent.ServerResultCode.SUCCESS);

            DestroyRequest(request);

            EventManager.GetInstance().dispatchEvent(serverEvt);
        }
    }

    // Cancel ask help
    //
    public virtual void MissionCancelAskHelp(int userMissionID)
    {
        // 요청
        UIController.getInstance().showLoading();

        // Same body shape as MissionAskHelp, with the cancelAskHelp action.
        Dictionary<string, object> reqJson = new Dictionary<string, object>();
        reqJson["action"] = "cancelAskHelp";
        reqJson["userMissionID"] = userMissionID;

        ServerRequest request = ServerRequest.Create(MissionCancelAskHelpHandler, "request");
        SendRequest("mission", reqJson, request);
    }
    
    /// <summary>
    /// Reports MISSION_CANCEL_ASK_HELP with the same checks as MissionAskHelpHandler.
    /// </summary>
    protected virtual void MissionCancelAskHelpHandler(ServerRequest request)
    {
        ServerReturnData retData = request.jsonObj;
        if (retData == null)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.MISSION_CANCEL_ASK_HELP, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        } 

        // error
        if (retData.error != null && retData.error.code != 0)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.MISSION_CANCEL_ASK_HELP, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(Parser.JsonParse<int>(retData.error.code));
            serverEvt.error.message = retData.error.message;
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        }

        // result
        if (retData.result != null) 
        {
            // The success event carries no arguments.
            ServerEvent serverEvt = new ServerEvent(ServerEvent.MISSION_CANCEL_ASK_HELP, ServerEvent.ServerResultCode.SUCCESS);

            DestroyRequest(request);

            EventManager.GetInstance().dispatchEvent(serverEvt);
        }
    }

    // Help
    //
    public virtual void MissionHelp(int userMissionID)
    {
        // 요청
        UIController.getInstance().showLoading();

        // Same body shape as the other mission requests, with the help action.
        Dictionary<string, object> reqJson = new Dictionary<string, object>();
        reqJson["action"] = "help";
        reqJson["userMissionID"] = userMissionID;
        
        ServerRequest request = ServerRequest.Create(MissionHelpHandler, "request");
        SendRequest("mission", reqJson, request);
    }
    
    /// <summary>
    /// Reports MISSION_HELP with the same checks as the other mission handlers.
    /// </summary>
    protected virtual void MissionHelpHandler(ServerRequest request)
    {
        ServerReturnData retData = request.jsonObj;
        if (retData == null)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.MISSION_HELP, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        } 

        // error
        if (retData.error != null && retData.error.code != 0)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.MISSION_HELP, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(Parser.JsonParse<int>(retData.error.code));
            serverEvt.error.message = retData.error.message;
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        }
        
        // result
        if (retData.result != null) 
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.MISSION_HELP, ServerEvent.ServerResultCode.SUCCESS);

            DestroyRequest(request);

            EventManager.GetInstance().dispatchEvent(serverEvt);
        }
    }
    
    // Cancel help
    //
    public virtual void MissionCancelHelp(int userMissionID)
    {
        // 요청
        UIController.getInstance().showLoading();

        // Same body shape as the other mission requests, with the cancelHelp action.
        Dictionary<string, object> reqJson = new Dictionary<string, object>();
        reqJson["action"] = "cancelHelp";
        reqJson["userMissionID"] = userMissionID;
        
        ServerRequest request = ServerRequest.Create(MissionCancelHelpHandler, "request");
        SendRequest("mission", reqJson, request);
    }
    
    /// <summary>
    /// Reports MISSION_CANCEL_HELP with the same checks as the other mission handlers.
    /// </summary>
    protected virtual void MissionCancelHelpHandler(ServerRequest request)
    {
        ServerReturnData retData = request.jsonObj;
        if (retData == null)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.MISSION_CANCEL_HELP, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        } 

        // error
        if (retData.error != null && retData.error.code != 0)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.MISSION_CANCEL_HELP, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(Parser.JsonParse<int>(retData.error.code));
            serverEvt.error.message = retData.error.message;
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        }

        // result
        if (retData.result != null) 
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.MISSION_CANCEL_HELP, ServerEvent.ServerResultCode.SUCCESS);

            DestroyRequest(request);

            EventManager.GetInstance().dispatchEvent(serverEvt);
        }
    }
    
    // End
    
    /////////////////////////////////////////////////////////////////////////////
    //
    //  Server Request - Facebook
    //
    /////////////////////////////////////////////////////////////////////////////
    //
    // Facebook Invite
    //
    public virtual void FacebookInvite(List<string> fbIDs)
    {
        // 요청
        UIController.getInstance().showLoading();

        // The fbIDs list goes into the body unchanged under list, next to the invite action, in
        // the fbInvite category.
        Dictionary<string, object> reqJson = new Dictionary<string, object>();
        reqJson["action"] = "invite";
        reqJson["list"] = fbIDs;
        
        ServerRequest request = ServerRequest.Create(FacebookInviteHandler, "request");
        SendRequest("fbInvite", reqJson, request);
    }

    /// <summary>
    /// Besides the usual checks, a successful reply attaches retData.invited to the event.
    /// </summary>
    protected virtual void FacebookInviteHandler(ServerRequest request)
    {
        ServerReturnData retData = request.jsonObj;
        if (retData == null)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.FACEBOOK_INVITE, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        } 

        // error
        if (retData.error != null && retData.error.code != 0)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.FACEBOOK_INVITE, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(Parser.JsonParse<int>(retData.error.code));
            serverEvt.error.message = retData.error.message;
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        }
        
        // result
        if (retData.result != null) 
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.FACEBOOK_INVITE, ServerEvent.ServerResultCode.SUCCESS);

            DestroyRequest(request);
            // invited is read from the top level of the reply, not from inside result, although
            // result must still be present for success.
            serverEvt.arguments["invited"] = retData.invited;

            EventManager.GetInstance().dispatchEvent(serverEvt);
        }
        else
        {
            // A reply without a result is reported with local code 1002.
            ServerEvent serverEvt = new ServerEvent(ServerEvent.FACEBOOK_INVITE, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        }
    }
    // End

    // Sync
    //
    public virtual void SyncDatas(List<string> syncTypes)
    {
        // Unlike most requests here, no loading indicator is shown and the body has no action key;
        // the requested sync types go under items.
        Dictionary<string, object> reqJson = new Dictionary<string, object>();
        reqJson["items"] = syncTypes;

        ServerRequest request = ServerRequest.Create(SyncDatasHandler, "request");
        SendRequest("sync", reqJson, request);
    }
    
    /// <summary>
    /// Success depends on retData.sync, not result; a null reply uses local code 1005 and a reply
    /// without sync uses 1002.
    /// </summary>
    protected virtual void SyncDatasHandler(ServerRequest request)
    {
        ServerReturnData retData = request.jsonObj;
        if (retData == null)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.DATAS_SYNC, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1005);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        } 
        
        // error
        if (retData.error != null && retData.error.code != 0)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.DATAS_SYNC, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(Parser.JsonParse<int>(retData.error.code));
            serverEvt.error.message = retData.error.message;
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        }
        
        // result
        if (retData.sync != null) 
        {
            // The success event carries no arguments, so listeners see only that the sync
            // finished.
            ServerEvent serverEvt = new ServerEvent(ServerEvent.DATAS_SYNC, ServerEvent.ServerResultCode.SUCCESS);
            
            DestroyRequest(request);
            
            EventManager.GetInstance().dispatchEvent(serverEvt);
        }
        else
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.DATAS_SYNC, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            
            return;
        }
    }
    // End

    /////////////////////////////////////////////////////////////////////////////
    //
    //  Server Request - Message
    //
    /////////////////////////////////////////////////////////////////////////////
    //
    // Read Messages
    //
    public virtual void ReadMessage(List<int> messageIDs)
    {
        // 요청
        UIController.getInstance().showLoading();
        
        // Several messages are marked read in one request; the id list goes under messageIDs.
        Dictionary<string, object> reqJson = new Dictionary<string, object>();
        reqJson["action"] = "read";
        reqJson["messageIDs"] = messageIDs;
            
        ServerRequest request = ServerRequest.Create(ReadMessageHandler, "request");
        SendRequest("message", reqJson, request);
    }
        
    /// <summary>
    /// Public, unlike the other handlers here, and reports READ_MESSAGE; a null reply uses local
    /// code 1005.
    /// </summary>
    public virtual void ReadMessageHandler(ServerRequest request)
    {
        ServerReturnData retData = request.jsonObj;
        if (retData == null)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.READ_MESSAGE, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1005);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        } 
            
        // error
        if (retData.error != null && retData.error.code != 0)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.READ_MESSAGE, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(Parser.JsonParse<int>(retData.error.code));
            serverEvt.error.message = retData.error.message;
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        }
            
        // result
        if (retData.result != null) 
        {
            // The success event carries no arguments.
            ServerEvent serverEvt = new ServerEvent(ServerEvent.READ_MESSAGE, ServerEvent.ServerResultCode.SUCCESS);
                
            DestroyRequest(request);

            EventManager.GetInstance().dispatchEvent(serverEvt);
        }
    }
    // End
    //
    // Send Message to Friend
    //
    public virtual void SendMessageToFriend(int userID, string message)
    {
        // 요청
        UIController.getInstance().showLoading();
        
        // The recipient goes under toUserID and the text under message, both in the message
        // category with action send.
        Dictionary<string, object> reqJson = new Dictionary<string, object>();
        reqJson["action"] = "send";
        reqJson["toUserID"] = userID;
        reqJson["message"] = message;

        ServerRequest request = ServerRequest.Create(SendMessageToFriendHandler, "request");
        SendRequest("message", reqJson, request);
    }
    
    /// <summary>
    /// Reports SEND_MESSAGE; a null reply uses local code 1005.
    /// </summary>
    protected virtual void SendMessageToFriendHandler(ServerRequest request)
    {
        ServerReturnData retData = request.jsonObj;
        if (retData == null)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.SEND_MESSAGE, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1005);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        } 
        
        // error
        if (retData.error != null && retData.error.code != 0)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.SEND_MESSAGE, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(Parser.JsonParse<int>(retData.error.code));
            serverEvt.error.message = retData.error.message;
            // The error event keeps a reference to the request, so listeners of a failed send can
            // reach the original request; the achievement-style handlers do not set this.
            serverEvt.request  = request;
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        }
        
        // result
        if (retData.result != null) 
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.SEND_MESSAGE, ServerEvent.ServerResultCode.SUCCESS);
            
            DestroyRequest(request);
            
            EventManager.GetInstance().dispatchEvent(serverEvt);
        }
    }
    
    // End
    //
    // Remove Message
    //
    public virtual void RemoveMessage(int messageID) 
    {
        // 요청
        UIController.getInstance().showLoading();
        
        Dictionary<string, object> reqJson = new Dictionary<string, object>();
        reqJson["action"] = "remove";
        // One message is removed per request, named by messageID.
        reqJson["messageID"] = messageID;
            
        ServerRequest request = ServerRequest.Create(RemoveMessageHandler, "request");
        SendRequest("message", reqJson, request);
    }
        
    /// <summary>
    /// Reports REMOVE_MESSAGE; a null reply uses local code 1005.
    /// </summary>
    protected virtual void RemoveMessageHandler(ServerRequest request)
    {
        ServerReturnData retData = request.jsonObj;
        if (retData == null)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.REMOVE_MESSAGE, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1005);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        } 
            
        // error
        if (retData.error != null && retData.error.code != 0)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.REMOVE_MESSAGE, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(Parser.JsonParse<int>(retData.error.code));
            serverEvt.error.message = retData.error.message;
            // As with a failed send, the error event carries the request.
            serverEvt.request = request;
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        }
            
        // result
        if (retData.result != null) 
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.REMOVE_MESSAGE, ServerEvent.ServerResultCode.SUCCESS);
            
            DestroyRequest(request);
            
            EventManager.GetInstance().dispatchEvent(serverEvt);
        }
    }
    // End
    
    /////////////////////////////////////////////////////////////////////////////
    //
    //  Server Request - Equipment
    //
    /////////////////////////////////////////////////////////////////////////////
    //
    // Equipment fusion
    //	
    public virtual void EquipmentFuse(int equipmentFuseID, int equipBagID, List<int> equipBagIDs)
    {
        // 요청
        UIController.getInstance().showLoading();

        // Each bag id is wrapped in its own object, so ids 3 and 7 become two entries, one with
        // equipBagID 3 and one with equipBagID 7, rather than a bare array of numbers.
        List<object> jlist_equipBagIDs = new List<object>();

        // A null equipBagIDs list throws here before any request is sent; an empty one sends an
        // empty list.
        foreach (int equipBagID_ in equipBagIDs)
        {
            Dictionary<string, object> jequipBagID = new Dictionary<string, object>();
            jequipBagID["equipBagID"] = equipBagID_;
            
            jlist_equipBagIDs.Add(jequipBagID);
        }

        Dictionary<string, object> reqJson = new Dictionary<string, object>();
        reqJson["action"] = "fuse";
        reqJson["equipmentFuseID"] = equipmentFuseID;
        // The equipBagID argument sits at the top level of the body, apart from the wrapped list,
        // and is sent under the same key name as the list entries.
        reqJson["equipBagID"] = equipBagID;
        reqJson["list"] = jlist_equipBagIDs;
        
        ServerRequest request = ServerRequest.Create(EquipmentFuseHandler, "request");
        SendRequest("equip", reqJson, request);
    }

    /// <summary>
    /// Success results are parsed with ProgressionResultServerData.Parse, which the hero break
    /// handler also uses, instead of MatchResultReturnServerData; a null reply uses local code
    /// 1005.
    /// </summary>
    protected virtual void EquipmentFuseHandler(ServerRequest request)
    {
        ServerReturnData retData = request.jsonObj;
        if (retData == null)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.FUSE_EQUIPMENT, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1005);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        } 

        // error
        if (retData.error != null && retData.error.code != 0)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.FUSE_EQUIPMENT, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(Parser.JsonParse<int>(retData.error.code));
            serverEvt.error.message = retData.error.message;
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        }

        // result
        if (retData.result != null) 
        {
            // The parsed result is attached to FUSE_EQUIPMENT under result after DestroyRequest.
            ProgressionResultServerData result = ProgressionResultServerData.Parse(retData.result);
            ServerEvent serverEvt = new ServerEvent(ServerEvent.FUSE_EQUIPMENT, ServerEvent.ServerResultCode.SUCCESS);

            DestroyRequest(request);

            serverEvt.arguments["result"] = result;
            EventManager.GetInstance().dispatchEvent(serverEvt);
        }
        else
        {
            // A reply without a result is reported with local code 1002.
            ServerEvent serverEvt = new ServerEvent(ServerEvent.FUSE_EQUIPMENT, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(serverEvt);

            return;
        }
    }
    // End

    /////////////////////////////////////////////////////////////////////////////
    //
    //  Server Request - Hero
    //
    /////////////////////////////////////////////////////////////////////////////
    //
    // Hero break
    //	
    public virtual void HeroBreak(int bagID, List<int> bagIDs)
    {
        // 요청
        UIController.getInstance().showLoading();

        // Same wrapping as EquipmentFuse with the key bagID; the entries are typed
        // Dictionary<string, int> but stored in a List<object>.
        List<object> jlist_bagIDs = new List<object>();

        foreach (int bagID_ in bagIDs)
        {
            Dictionary<string, int> jbagID = new Dictionary<string, int>();
            jbagID["bagID"] = bagID_;
            jlist_bagIDs.Add(jbagID);
        }

        Dictionary<string, object> reqJson = new Dictionary<string, object>();
        reqJson["action"] = "break";
        // The bagID argument goes at the top level of the body, apart from the wrapped list, under
        // the hero category with action break.
        reqJson["bagID"] = bagID;
        reqJson["list"] = jlist_bagIDs;
                
        ServerRequest request = ServerRequest.Create(HeroBreakHandler, "request");
        SendRequest("hero", reqJson, request);
    }
    
    /// <summary>
    /// Reports HERO_BREAK with a ProgressionResultServerData result on success; a null reply uses
    /// local code 1005.
    /// </summary>
    protected virtual void HeroBreakHandler(ServerRequest request)
    {
        ServerReturnData retData = request.jsonObj;
        if (retData == null)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.HERO_BREAK, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1005);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        } 
        
        // error
        if (retData.error != null && retData.error.code != 0)
        {
            ServerEvent serverEvt = new ServerEvent(ServerEvent.HERO_BREAK, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(Parser.JsonParse<int>(retData.error.code));
            serverEvt.error.message = retData.error.message;
            EventManager.GetInstance().dispatchEvent(serverEvt);
            return;
        }
        
        // result
        if (retData.result != null) 
        {
            ProgressionResultServerData result = ProgressionResultServerData.Parse(retData.result);
            ServerEvent serverEvt = new ServerEvent(ServerEvent.HERO_BREAK, ServerEvent.ServerResultCode.SUCCESS);
            
            DestroyRequest(request);
            
            serverEvt.arguments["result"] = result;
            EventManager.GetInstance().dispatchEvent(serverEvt);
        }
        else
        {
            // A reply without a result is reported with local code 1002.
            ServerEvent serverEvt = new ServerEvent(ServerEvent.HERO_BREAK, ServerEvent.ServerResultCode.ERROR);
            serverEvt.error = ErrorHandler.ErrorHandling(1002);
            EventManager.GetInstance().dispatchEvent(serverEvt);
            
            return;
        }
    }
    // End
    //
    // Like User
    //
	public virtual void LikeUser(List<int> userIDs)
	{
		// 요청
		UIController.getInstance().showLoading();

		Dictionary<string, object> reqJson = new Dictionary<string, object>();
		reqJson["action"] = "like";
		// Several users can be liked in one request, listed under userIDs in the friend category.
		reqJson["userIDs"] = userIDs;
            
		ServerRequest request = ServerRequest.Create(LikeUserHandler, "request");
		SendRequest("friend", reqJson, request);
	}
        
	/// <summary>
	/// Reports LIKE_USER; a null reply uses local code 1005.
	/// </summary>
	protected virtual void LikeUserHandler(ServerRequest request)
	{
		ServerReturnData retData = request.jsonObj;
		if (retData == null)
		{
			ServerEvent serverEvt = new ServerEvent(ServerEvent.LIKE_USER, ServerEvent.ServerResultCode.ERROR);
			serverEvt.error = ErrorHandler.ErrorHandling(1005);
			EventManager.GetInstance().dispatchEvent(serverEvt);
			return;
		}

		// This is the only failure the server can signal here, since the code after it never reads
		// result.
		if (retData.error != null && retData.error.code != 0)
		{
			ServerEvent serverEvt = new ServerEvent(ServerEvent.LIKE_USER, ServerEvent.ServerResultCode.ERROR);
			serverEvt.error = ErrorHandler.ErrorHandling(Parser.JsonParse<int>(retData.error.code));
			serverEvt.error.message = retData.error.message;
			EventManager.GetInstance().dispatchEvent(serverEvt);
			return;
		}
            
        // Any reply that gets past the two checks above counts as success, whether or not it
        // carries a result.
        ServerEvent svrEvt = new ServerEvent(ServerEvent.LIKE_USER, ServerEvent.ServerResultCode.SUCCESS);
        
        DestroyRequest(request);
        
        // The success event carries no arguments, so listeners do not learn which of the liked
        // users the server accepted.
        EventManager.GetInstance().dispatchEvent(svrEvt);
	}
    // End
    /////////////////////////////////////////////////////////////////////////////
    //
    //  Server :: OnDestroy
    //
    /////////////////////////////////////////////////////////////////////////////
    //
    private void OnDestroy()
    {
    }
}
