using System.Collections.Generic;

/// <summary>
/// ServerConnection's gacha part: the kinds of draw (the synced table "gachaCategory") and a draw (endpoint
/// "gacha", action "draw"; the heroes it gave come back as ServerEvent.GACHA, the bag and the player's currency
/// in the answer's sync).
/// </summary>
public partial class ServerConnection
{
	public virtual List<GachaCategory> GetGachaCategory()
	{
		return DB.GetInstance().GetList<GachaCategory>("gachaCategory");
	}

	/// <summary>Draws amount heroes of this kind of draw.</summary>
	public virtual void Gacha(int drawCatID, int amount)
	{
		UIController.getInstance().showLoading();
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["action"] = "draw";
		data["drawCatID"] = drawCatID;
		data["amount"] = amount;
		ServerRequest req = ServerRequest.Create(GachaHandler);
		SendRequest("gacha", data, req);
	}

	protected virtual void GachaHandler(ServerRequest request)
	{
		if (DispatchedError(request, ServerEvent.GACHA))
		{
			return;
		}
		ServerReturnData r = request.jsonObj;
		if (r.result != null && r.result.gacha != null && r.result.gacha.Count > 0)
		{
			ServerEvent evt = new ServerEvent(ServerEvent.GACHA, ServerEvent.ServerResultCode.SUCCESS);
			DestroyRequest(request);
			evt.arguments["result"] = r.result.gacha;
			EventManager.GetInstance().dispatchEvent(evt);
		}
		else
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.GACHA, ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1002);
			EventManager.GetInstance().dispatchEvent(opEvent);
		}
	}
}
