using System.Collections.Generic;

/// <summary>
/// ServerConnection's ranking part: the ranking event as the last "rank" sync answered it (endpoint "rank",
/// action "sync"; the answer comes back as ServerEvent.RANKING_SYNC).
/// </summary>
public partial class ServerConnection
{
	//the "ranking" part of the last sync's answer; each Get reads it anew, so a screen may change what it gets
	Dictionary<string, object> mRanking = new Dictionary<string, object>();

	/// <summary>The ranking event (before any sync: one with no stage, already ended).</summary>
	public virtual RankingData GetRanking()
	{
		return RankingData.Parse(mRanking);
	}

	/// <summary>The ranking's score rewards.</summary>
	public virtual List<RankRewardData> GetRankPointReward()
	{
		return GetRanking().pointReward;
	}

	/// <summary>The ranking's rank rewards.</summary>
	public virtual List<RankRewardData> GetRankRankReward()
	{
		return GetRanking().rankReward;
	}

	public virtual void SyncRanking()
	{
		UIController.getInstance().showLoading();
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["action"] = "sync";
		ServerRequest req = ServerRequest.Create(SyncRankingHandler);
		SendRequest("rank", data, req);
	}

	protected virtual void SyncRankingHandler(ServerRequest request)
	{
		// If DispatchedError reports a failure, it has already been handled, so mRanking keeps its
		// previous value.
		if (DispatchedError(request, ServerEvent.RANKING_SYNC))
		{
			return;
		}
		Dictionary<string, object> answer = MiniJSON.Json.Deserialize(request.text) as Dictionary<string, object>;
		// The cached ranking is replaced only when "ranking" is a JSON object. Any other answer
		// leaves the old one in place and reports error 1002.
		if (answer != null && answer.ContainsKey("ranking") && answer["ranking"] is Dictionary<string, object>)
		{
			mRanking = (Dictionary<string, object>)answer["ranking"];
			ServerEvent evt = new ServerEvent(ServerEvent.RANKING_SYNC, ServerEvent.ServerResultCode.SUCCESS);
			// The request is released before listeners run, so a handler that syncs again starts
			// from a clean request.
			DestroyRequest(request);
			EventManager.GetInstance().dispatchEvent(evt);
		}
		else
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.RANKING_SYNC, ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1002);
			EventManager.GetInstance().dispatchEvent(opEvent);
		}
	}
}
