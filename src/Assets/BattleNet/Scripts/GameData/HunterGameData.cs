/*
 * Defines a per-user record built from a parsed string-keyed dictionary, a small Save record, and
 * HunterGameData, which extends GameData with turn, move, seed, map and user-list state.
 * HunterUserData pulls nested hero entries through BattleHeroServerData.Parse and casts every
 * other value directly. HunterGameData adds only public fields and a constructor that fills the
 * inherited stage fields.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class HunterUserData
{
	public int userID;
	public int baseID;
	public int level;
	public int teamID;
	
	public List<BattleHeroServerData> stageHero;
	public bool moved;
	
	public string name;
	public bool midJoin;
	public bool reconnect;
	public int point;
	
	public bool isKicked;
	
	public int cards;
	public int equipments;
	public int money;
	public int likeCount;
	
	public int index;
	/// <summary>
	/// Required keys are read with the indexer and a cast. A missing key throws
	/// KeyNotFoundException, and a value not boxed as the exact type throws InvalidCastException.
	/// Only stageHero, midJoin and reconnect are optional. Fields not read here (moved, point,
	/// isKicked) keep their defaults.
	/// </summary>
	public HunterUserData(Dictionary<string, object> data)
	{	
		stageHero = new List<BattleHeroServerData>();
		if(data.ContainsKey("stageHero"))
		{
			List<object> tempHeroList = (List<object>)data["stageHero"];
			
			// Each list element is cast to Dictionary<string, object> by the foreach, so any other
			// element type throws.
			foreach(Dictionary<string, object> g in tempHeroList)
			{			
				stageHero.Add(BattleHeroServerData.Parse(g));
			}
		}
		
		userID = (int)data["userID"];
		level = (int)data["level"];

		baseID = (int)data["baseID"];
		name = (string)data["name"];
		if(data.ContainsKey("midJoin"))
		{
			midJoin = (bool)data["midJoin"];
		}
		if(data.ContainsKey("reconnect"))
		{
			reconnect = (bool)data["reconnect"];
		}		
		money = (int)data["money"];

		cards = (int)data["cards"];
		equipments = (int)data["equipments"];
		teamID = (int)data["teamID"];
		likeCount = (int)data["likeCount"];
		
		index = (int)data["index"];
	}
}

/// <summary>
/// Plain holder that stores its four constructor arguments unchanged.
/// </summary>
public class Save
{
	public int mapID;
	public int messageID;
	public int actionID;
	public string data;
	public Save(int mID, int msgID, int aID, string d)
	{
		mapID = mID;
		messageID = msgID;
		actionID = aID;
		data = d;
	}
}

public class HunterGameData : GameData
{
	public List<HunterUserData> users;
	public int myPlayerIndex;
	
	public List<int> newSeed;
	public List<int> seed;
	public int userTurn;
	public int userMove;
	public string currentType;
	public Dictionary<string,object> hunterPortal;
	public Dictionary<string,object> boss;
	public Dictionary<string,object> bossPart;
	public int currentMap;
	public bool resetTurn;
	public int leader;
	
	public bool gameOver;
	
	public Dictionary<string,object> itemUse;	
	
	public bool midJoin;
	public string currentAction;
	public bool canPass;
	public int messageID;
	public bool leaderLogic;
	
	public int wait;
	
	public int lastUserMove;
	public int move;
	public int maxMove;
	public int totalPoint;
	
	public bool synced;
	
	public Save save;
	
	/// <summary>
	/// GameData() runs first, creating empty collections and a StageInfo that these assignments
	/// then replace with the caller's references. Neither constructor sets stageGameRewardData, so
	/// it stays null here.
	/// </summary>
	public HunterGameData (StageInfo _stageInfo
						 , List<WaveServerData> _wave
						 , List<PropsServerData> _props
						 , List<FunctionalAreaServerData> _fa
						 , List<BattleHeroServerData> _heroes
						 , Dictionary<int,StageCameraServerData> _cameras
  						 , List<StageObjectiveServerData> _objectiveList
						 , List<StageLimitServerData> _limitList
						 , ObscuredInt _friendUserID
						 , ObscuredInt _friendTeamID
						 , ObscuredBool _friendIsFriend
						 )
	{
		mStageInfo = _stageInfo;
		
		mWaves = _wave;
		mPropsSpawnpoint = _props;
		mFunctionalAreaSpawnpoint = _fa;
		mHeroesList = _heroes;
		mStageCamera = _cameras;
		mObjective = _objectiveList;
		mLimitList = _limitList;
		
		mFriendUserID = _friendUserID;
		mFriendTeamID = _friendTeamID;
		mFriendIsFriend = _friendIsFriend;
	}
}
