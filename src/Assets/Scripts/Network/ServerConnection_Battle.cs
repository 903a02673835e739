using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ServerConnection's battle part: the skill and stage tables the battle reads, and the match result it submits
/// (endpoint "stage", action "result"; the answer comes back as ServerEvent.END_GAME).
/// </summary>
public partial class ServerConnection
{
	#region Battle tables

	/// <summary>A skill of the skill table (its name and description in the player's language); with a level, the row of that level when there is one.</summary>
	public virtual SkillServerData GetSkillById(int skillId, int level = 0)
	{
		List<SkillSyncData> all = DB.GetInstance().GetAllSkills();
		SkillSyncData row = all.Find(x => x.skillID == skillId && (level <= 0 || x.level == level)) ?? all.Find(x => x.skillID == skillId);
		if (row == null)
		{
			return new SkillServerData(skillId, (int)SkillServerType.NO, string.Empty, string.Empty, string.Empty, level, 0);
		}
		return new SkillServerData(row.skillID, (int)row.type, StringDefine.Translate(row.name), StringDefine.Translate(row.description), row.param, row.level, row.cd);
	}

	/// <summary>The cool-down of each of these super skills (-1: no skill, 0 cool-down).</summary>
	public virtual List<int> GetSkillCd(List<int> skillIdList, List<int> skillLevelList)
	{
		List<int> cdList = new List<int>();
		for (int i = 0; i < skillIdList.Count; i++)
		{
			cdList.Add(skillIdList[i] < 0 ? 0 : (int)GetSkillById(skillIdList[i], skillLevelList[i]).cd);
		}
		return cdList;
	}

	public virtual StageStaticInfo GetStage(int stageId)
	{
		return GetAllStages().Find(x => x.stageID == stageId);
	}

	/// <summary>Whether the player's record of the stage is as asked: cleared (rated) or not.</summary>
	public virtual bool UserFinishedStage(int stageId, bool isCleared)
	{
		StageStaticInfo stage = GetStage(stageId);
		return (stage != null && stage.rating > 0) == isCleared;
	}

	/// <summary>A shop of this type, with its items.</summary>
	public virtual ShopData GetShopByType(ShopData.ShopType type)
	{
		ShopData shop = GetAllShops().Find(x => x.type == type);
		if (shop != null)
		{
			shop.itemList = GetShopItems().FindAll(x => x.shopID == shop.shopID);
		}
		return shop;
	}

	/// <summary>Whether a rewarded video of this kind can be shown (no ad network is linked in).</summary>
	public virtual bool HasVideo(JalnorexConfig.VideoType type)
	{
		return false;
	}

	/// <summary>Whether a battle item of this kind has been used today (the first use of a day is free).</summary>
	public virtual bool IsItemUsedToday(Stage.RewardType type)
	{
		return PlayerPrefs.GetString("BATTLE_ITEM_USED_" + (int)type, string.Empty) == DateTime.Now.ToString("yyyy-MM-dd");
	}

	/// <summary>Rewarded videos: none can play (HasVideo is false), so these only log.</summary>
	public virtual void PlayBattleItemVideo(Stage.RewardType type)
	{
		Debug.LogWarning("No rewarded video for battle item " + type);
	}

	public virtual void PlayContinueVideo()
	{
		Debug.LogWarning("No rewarded video for continue");
	}

	/// <summary>Claims the extra coins of a watched stage-clear video; answered as ServerEvent.STAGE_COMPLETE_VIDEO with what it gave.</summary>
	public virtual void StageCompleteVideoReward()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["action"] = "video";
		SendRequest("stage", data, ServerRequest.Create(r => ExplorerHandler(r, ServerEvent.STAGE_COMPLETE_VIDEO)));
	}

	#endregion

	#region Battle requests

	/// <summary>Buys a shop item (in a battle: a continue, with the play's userStageID); answered as ServerEvent.SHOP_BUY, the profile following the synced user.</summary>
	public virtual void BuyShopItem(int shopID, int shopItemID, int userStageID = 0)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["action"] = "buy";
		data["shopID"] = shopID;
		data["shopItemID"] = shopItemID;
		data["userStageID"] = userStageID;
		SendRequest("shop", data, ServerRequest.Create(r => { LoadPlayerInfo(); EventRequestHandler(r, ServerEvent.SHOP_BUY, null); }));
	}

	/// <summary>Spends a rebirth ticket to revive a hero; answered as ServerEvent.USE_REBIRTH_TICKET, the profile following the synced user.</summary>
	public virtual void UserRebirthTicket()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["action"] = "rebirth";
		SendRequest("stage", data, ServerRequest.Create(r => { LoadPlayerInfo(); EventRequestHandler(r, ServerEvent.USE_REBIRTH_TICKET, null); }));
	}

	/// <summary>Uses a battle item (the day's first of a kind is free); answered as ServerEvent.USE_BOMB_TICKET, the profile following the synced user.</summary>
	public virtual void useBattleItem(Stage.RewardType type)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["action"] = "useItem";
		data["type"] = (int)type;
		SendRequest("stage", data, ServerRequest.Create(r =>
		{
			if (r.jsonObj != null && (r.jsonObj.error == null || r.jsonObj.error.code == 0))
			{
				PlayerPrefs.SetString("BATTLE_ITEM_USED_" + (int)type, DateTime.Now.ToString("yyyy-MM-dd"));
			}
			LoadPlayerInfo();
			EventRequestHandler(r, ServerEvent.USE_BOMB_TICKET, null);
		}));
	}

	#endregion

	#region Match result

	/// <summary>Sends the result of the stage just played; the answer is dispatched as ServerEvent.END_GAME.</summary>
	public virtual void SubmitMatchResult(MatchResultServerData matchResult)
	{
		if (UIController.getInstance() != null)
		{
			UIController.getInstance().showLoading();
		}
		Dictionary<string, object> data = getSubmitMatchResult(matchResult);
		data["action"] = "result";
		ServerRequest req = ServerRequest.Create(SubmitMatchResultHandler);
		SendRequest("stage", data, req);
	}

	/// <summary>The match result as the JSON body the server reads.</summary>
	public Dictionary<string, object> getSubmitMatchResult(MatchResultServerData m)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["stageID"] = m.stageID;
		data["teamID"] = m.teamID;
		data["userStageID"] = m.userStageID;
		data["money"] = m.money;
		data["turn"] = m.turn;
		data["move"] = m.move;

		List<object> objectives = new List<object>();
		foreach (StageObjectiveServerData o in m.objectives ?? new List<StageObjectiveServerData>())
		{
			objectives.Add(new Dictionary<string, object> { { "stageObjectiveID", o.stageObjectiveID }, { "type", (int)o.type }, { "isMain", o.isMain }, { "status", (int)o.status } });
		}
		data["objectives"] = objectives;

		List<object> monsters = new List<object>();
		foreach (MatchResultMonsterServerData mon in m.monsters ?? new List<MatchResultMonsterServerData>())
		{
			monsters.Add(new Dictionary<string, object> { { "id", mon.id }, { "monsterID", mon.monsterID }, { "hp", mon.hp }, { "status", (int)mon.status } });
		}
		data["monsters"] = monsters;

		List<object> heroes = new List<object>();
		foreach (MatchResultHeroServerData h in m.heroes ?? new List<MatchResultHeroServerData>())
		{
			heroes.Add(new Dictionary<string, object> { { "bagID", h.bagID }, { "heroID", h.heroID }, { "friendUserID", h.friendUserID }, { "hp", h.hp }, { "maxHP", h.maxHP } });
		}
		data["heroes"] = heroes;

		List<object> limits = new List<object>();
		foreach (StageLimitServerData l in m.limits ?? new List<StageLimitServerData>())
		{
			limits.Add(new Dictionary<string, object> { { "stageLimitID", l.stageLimitID }, { "type", (int)l.type }, { "value", l.value } });
		}
		data["limits"] = limits;
		if (m.gamePoint != null)
		{
			data["gamePoint"] = m.gamePoint;
		}
		return data;
	}

	protected virtual void SubmitMatchResultHandler(ServerRequest request)
	{
		if (DispatchedError(request, ServerEvent.END_GAME))
		{
			return;
		}
		LevelSerializer.RemoveBattleData();
		LevelSerializer.RemoveStageData();
		StageDataLoader.GetInstance().ParseMatchResult(request.jsonObj.result);
		DestroyRequest(request);
		ServerEvent evt = new ServerEvent(ServerEvent.END_GAME, ServerEvent.ServerResultCode.SUCCESS);
		evt.arguments["result"] = StageDataLoader.GetInstance().GetMatchResult();
		EventManager.GetInstance().dispatchEvent(evt);
	}

	#endregion
}
