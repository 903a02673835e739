/*
 * Turns a server stage payload (a MiniJSON dictionary) into a GameData, or a HunterGameData for
 * hunter rooms, and keeps it on a singleton that survives scene loads. Parse builds the object and
 * stores it in mGameData. Parse_Hunter calls Parse first and then lays room-level fields over the
 * result. LoadPrefab then reads mGameData, collects the asset bundle names and hero assets the
 * stage needs, optionally downloads them, and ends in setStagePrefab, which dispatches a
 * DL_STAGE_ASSET success or failure event. SaveStageData and LoadStageData write and read a
 * snapshot through LevelSerializer together with GlobalData's current selection, while
 * ReleaseCache hands the loaded bundles back to AssetBundleController.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;
using UnityEngine;
using MiniJSON;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

using DLC;

public class StageDataLoader : MonoBehaviour 
{

	/// <summary>
	/// Checks for a live loader without creating one, unlike GetInstance, which builds one on
	/// demand.
	/// </summary>
	public static bool HasStageDataLoader()
	{
		return mInstance != null;
	}

	public StageDataLoader()
	{
	}
	
	/// <summary>
	/// Set by Awake and by GetInstance, and cleared only by DestroyMe. The static save and load
	/// methods test it before touching instance state.
	/// </summary>
	private static StageDataLoader mInstance;
	/// <summary>
	/// Replaced on every Parse and every SetGameData. LoadPrefab, setStagePrefab and ReleaseCache
	/// dereference it directly, so one of those setters must have run first.
	/// </summary>
	public GameData		mGameData;
	/// <summary>
	/// Stays null until setStagePrefab or setPracticeModePrefab finds an asset. ReleaseCache only
	/// releases bundles while it is non-null.
	/// </summary>
	private GameObject stagePrefab;
	/// <summary>
	/// Effects that Resources.Load found, keyed by their full resource path. LoadPrefab resets it,
	/// and DownloadUserHeroAssets creates it lazily if it is still null.
	/// </summary>
	private Dictionary<string, UnityEngine.Object> skillEffectList;
	private MatchResultReturnServerData mMatchReturnResult;

//============================================================================================================
	private void Awake(){
		// A later Awake overwrites any earlier instance. DontDestroyOnLoad keeps this object alive
		// across scene changes.
		mInstance = this;
		GameObject.DontDestroyOnLoad (this.gameObject);
	}
	
	/// <summary>
	/// Fetches the URL and wraps the returned stage text as {"stage":...}, because Parse looks the
	/// stage object up under that key. For example, a stage value of {"stageID":3} becomes
	/// {"stage":{"stageID":3}}. The value is concatenated as-is, so it must already be JSON object
	/// text.
	/// </summary>
	IEnumerator getResult(string url){
		WWW w = new WWW(url);
		yield return w;
		if (w.isDone) {
			string txt = w.text;
			// Keeps the raw response text. The parsed dictionary goes into myJson.
			retTxt=txt;
		    ServerReturnData returnData = JsonUtility.FromJson<ServerReturnData>(txt);
		    string jsonStr = "{\"stage\":" + returnData.stage + "}";
		    myJson = MiniJSON.Json.Deserialize(jsonStr) as Dictionary<string , object>;
			Parse(myJson);
		}
	}
	public static void DestroyMe(){
		if( mInstance != null ){
			// Releases the stage bundles before the GameObject goes. Clearing mInstance afterwards
			// makes the next GetInstance build a fresh loader.
			mInstance.ReleaseCache();
			GameObject.Destroy( mInstance.gameObject );
			mInstance = null;
		}
			
	}
	public static StageDataLoader GetInstance(){
		if( mInstance == null ){
			// AddComponent runs Awake at once, so the new object also registers itself and becomes
			// persistent across scenes.
			mInstance = new GameObject("StageDataLoader").AddComponent<StageDataLoader>();
		}
		return mInstance;
	}
	public void LoadFromServer(){
		// Only the tile friction table is filled by this call. The functional area table needs
		// LoadFunctionalAreaInfoFromServer to be called separately.
		LoadTileInfoFromServer ();
	}
	
// battle tile constant define
	private Dictionary<Stage.TileType, float> tileFriction = new Dictionary<Stage.TileType, float>();
	public void LoadTileInfoFromServer(){
		// The table is filled locally with fixed values. Clearing first lets the method run again
		// without Dictionary.Add throwing on a key that already exists.
		tileFriction.Clear();
		
		tileFriction.Add(Stage.TileType.EMPTY, 0);
		tileFriction.Add(Stage.TileType.GRASS, 3.5f);
		tileFriction.Add(Stage.TileType.SAND, 13.5f);
		tileFriction.Add(Stage.TileType.WOOD_PLANK, 3.5f);
		tileFriction.Add(Stage.TileType.LINOLEUM, 10.5f);
		tileFriction.Add(Stage.TileType.SLATE, 3.5f);
		tileFriction.Add(Stage.TileType.SEA, 7.5f);
		tileFriction.Add(Stage.TileType.CAVE, 3.5f);
		tileFriction.Add(Stage.TileType.LAVA, 7.5f);
		tileFriction.Add(Stage.TileType.UWANT, 2f);
		tileFriction.Add(Stage.TileType.ICE, 1f);
		tileFriction.Add(Stage.TileType.GRASS_BLOCK_TELEPORT, 3.5f);
	}
	
// battle props
	private Dictionary<Stage.PropsType, PropsTypeServerData> propsList = new Dictionary<Stage.PropsType, PropsTypeServerData>();
	public void LoadPropsFromServer()
	{
	}
	
	/// <summary>
	/// Filled by GetTeam. LoadStage refuses to send a request while the list is empty.
	/// </summary>
	public List<Team> teams = new List<Team>();
	public ObscuredBool isLoadData = false;
	/// <summary>
	/// Forwards the request to ServerConnection only when GetTeam has produced at least one team;
	/// otherwise nothing is sent and no error is raised.
	/// </summary>
	public void LoadStage( int worldId, int stageId, ObscuredInt teamId, ObscuredInt partnerUserId, ObscuredInt partnerTeamId )
	{
		if( teams != null && teams.Count > 0 ){
			ServerConnection.GetInstance().LoadStage (worldId, stageId, teamId, partnerUserId, partnerTeamId);
		}
	}
	
	/// <summary>
	/// Stops without writing when there is no loader or no game data, or when LevelSerializer says
	/// the stage's world type is not saveable. The world is looked up by the worldID inside the
	/// snapshot that WriteData just produced.
	/// </summary>
	public static void SaveStageData()
	{
		if( mInstance == null ){
			return;
		}
		if( mInstance.GetGameData() == null )
		{
			return;
		}
		
		GameDataData data=mInstance.GetGameData().WriteData();
		
		if( !LevelSerializer.IsCanSave(ServerConnection.GetInstance().GetWorld(data.mStageInfo.worldID).type ) )
		{
			return;
		}
		
		// Attaches GlobalData's current chapter, world, stage, team and partner selection, so that
		// LoadStageData can restore the same context along with the battle.
		data.mGlobalData=new GlobalDataSerializeData();
		data.mGlobalData.mCurrentChapter=GlobalData.GetInstance().currentChapter;
		data.mGlobalData.mCurrentHardChapter=GlobalData.GetInstance().currentHardChapter;
		data.mGlobalData.mCurrentIsHard=GlobalData.GetInstance().currentIsHard;
		data.mGlobalData.mCurrentTeamId=GlobalData.GetInstance().currentTeamId;
		data.mGlobalData.mCurrentStage=GlobalData.GetInstance().currentStage;
		data.mGlobalData.mCurrentWorld=GlobalData.GetInstance().currentWorld;
		data.mGlobalData.mPartnerUserId=GlobalData.GetInstance().partnerUserId;
		data.mGlobalData.mPartnerTeamId=GlobalData.GetInstance().partnerTeamId;
		data.mGlobalData.mReadingStoryChapter=GlobalData.GetInstance().readingStoryChapter;
		data.mGlobalData.mStageTitle=GlobalData.GetInstance().stageTitle;
		
		LevelSerializer.SaveStageData( data );
	}
	
	public static void LoadStageData()
	{
		// Mirrors SaveStageData. It bails out on a missing snapshot, on a missing stage info, or
		// on a world type that is not saveable, before anything is restored.
		GameDataData data=LevelSerializer.LoadStageData();
		if( data==null )
		{
			return;
		}
		
		if( data.mStageInfo==null )
		{
			return;
		}
		
		if( !LevelSerializer.IsCanSave(ServerConnection.GetInstance().GetWorld(data.mStageInfo.worldID).type ) )
		{
			return;
		}

		// A snapshot without the global block still restores the battle itself below; GlobalData
		// is simply left unchanged.
		if( data.mGlobalData!=null )
		{
			GlobalData.GetInstance().currentChapter=data.mGlobalData.mCurrentChapter;
			GlobalData.GetInstance().currentHardChapter=data.mGlobalData.mCurrentHardChapter;
			GlobalData.GetInstance().currentIsHard=data.mGlobalData.mCurrentIsHard;
			
			GlobalData.GetInstance().currentTeamId=data.mGlobalData.mCurrentTeamId;
			GlobalData.GetInstance().partnerUserId=data.mGlobalData.mPartnerUserId;
			GlobalData.GetInstance().partnerTeamId=data.mGlobalData.mPartnerTeamId;
			
	
			GlobalData.GetInstance().currentStage =data.mGlobalData.mCurrentStage;
			GlobalData.GetInstance().currentWorld=data.mGlobalData.mCurrentWorld;
			
			GlobalData.GetInstance().readingStoryChapter=data.mGlobalData.mReadingStoryChapter;
			GlobalData.GetInstance().stageTitle=data.mGlobalData.mStageTitle;
		}
	
		// Never creates a loader. With no instance, only GlobalData is updated and the snapshot's
		// battle data is dropped.
		if( mInstance!=null )
		{
			mInstance.SetGameData( data );
		}
	}
	
	public void GetTeam(){
		teams = ServerConnection.GetInstance().GetTeamList();
	}

	/// <summary>
	/// Goes through the singleton's Parse with isHunter set, so the result is the HunterGameData
	/// now held in mGameData. The room must carry a "stage" object; otherwise Parse returns null
	/// and the first field write throws. Keys that are absent leave most fields at the new object's
	/// values, but resetTurn, gameOver, canPass and leaderLogic fall back to false, move and
	/// totalPoint to 0, and maxMove to 9999.
	/// </summary>
	public HunterGameData Parse_Hunter(Dictionary<string, object> room)
	{
		HunterGameData g = GetInstance().Parse(room, true) as HunterGameData;

		if (room.ContainsKey("leader"))
		{
			g.leader = (int)room["leader"];
		}

		if (room.ContainsKey("midJoin"))
		{
			g.midJoin = (bool)room["midJoin"];
		}

		// Null user slots are kept as null entries, so list indices match seat positions. With
		// users [A, null, local], myPlayerIndex becomes 2 and the list has three entries. If no
		// userID matches the local profile, myPlayerIndex is not assigned here.
		if (room.ContainsKey("users"))
		{
			List<HunterUserData> list = new List<HunterUserData>();
			
			List<object> users = (List<object>)room["users"];
			for (int i = 0; i < users.Count; i++)
			{
				if (users[i] != null)
				{
					Dictionary<string, object> uu = (Dictionary<string, object>)users[i];

					if ((int)uu["userID"] == (int)GlobalData.GetInstance().playerProfile.userId)
					{
						g.myPlayerIndex = i;
					}
					
					list.Add(new HunterUserData(uu));
				}
				else
				{
					list.Add(null);
				}
			}
			
			g.users = list;
		}
		
		// The stage's "param" is itself a JSON string and is deserialized a second time.
		// HunterPortal, Boss and BossPart stay raw dictionaries, which LoadPrefab later walks for
		// prefab and part bundle names.
		if (room.ContainsKey("stage")) {
            Dictionary<string, object> change = room["stage"] as Dictionary<string, object>;
            if (change.ContainsKey("param"))
            {
                Dictionary<string, object> param = (Dictionary<string, object>)MiniJSON.Json.Deserialize((string)change["param"]);

                if (param.ContainsKey("HunterPortal"))
                {
                    g.hunterPortal = (Dictionary<string, object>)param["HunterPortal"];
                }

                if (param.ContainsKey("Boss"))
                {
                    g.boss = (Dictionary<string, object>)param["Boss"];
                }

                if (param.ContainsKey("BossPart"))
                {
                	g.bossPart = (Dictionary<string, object>)param["BossPart"];
                }
            }
        }

        // Incoming seeds replace any earlier ones completely, in server order. Every entry must
        // unbox to int.
        if (room.ContainsKey("newSeed"))
        {
        	if (g.newSeed == null)
            {
            	g.newSeed = new List<int>();
            }
            else
            {
            	g.newSeed.Clear();
            }

        	List<object> ns = (List<object>)room["newSeed"];
            for (int i = 0; i < ns.Count; i++)
            {
                g.newSeed.Add((int)ns[i]);
            }
        }

        if (room.ContainsKey("userTurn"))
        {
        	g.userTurn = (int)room["userTurn"];
        }

        if (room.ContainsKey("userMove"))
        {
        	g.userMove = (int)room["userMove"];
        }
        
		if (room.ContainsKey("currentType"))
        {
        	g.currentType = (string)room["currentType"];
        }
        
        if (room.ContainsKey("currentAction"))
        {
        	g.currentAction = (string)room["currentAction"];
        }
        
        if (room.ContainsKey("resetTurn"))
        {
        	g.resetTurn = (bool)room["resetTurn"];
        }
        else
        {
        	g.resetTurn = false;
        }
        
        if (room.ContainsKey("gameOver"))
        {
        	g.gameOver = (bool)room["gameOver"];
        }
        else
        {
        	g.gameOver = false;
        }
        
        // When itemUse is sent, the field ends up pointing at the room's own dictionary. When it
        // is absent, the existing dictionary is emptied in place instead.
        if (room.ContainsKey("itemUse"))
        {
        	if (g.itemUse == null)
            {
            	g.itemUse = new Dictionary<string, object>();
            }
            else
            {
            	g.itemUse.Clear();
            }
        	g.itemUse = (Dictionary<string, object>)room["itemUse"];
        }
        else
        {
        	g.itemUse.Clear();
        }


        if (room.ContainsKey("canPass"))
        {
        	g.canPass = (bool)room["canPass"];
        }
        else
        {
        	g.canPass = false;
        }

        if (room.ContainsKey("messageID"))
        {
        	g.messageID = (int)room["messageID"];
        }

        if (room.ContainsKey("leaderLogic"))
        {
        	g.leaderLogic = (bool)room["leaderLogic"];
        }
        else
        {
        	g.leaderLogic = false;
        }


        if (room.ContainsKey("wait"))
        {
        	g.wait = (int)room["wait"];
        }

        if (room.ContainsKey("maxMove"))
        {
        	g.maxMove = (int)room["maxMove"];
        }
        else
        {
        	g.maxMove = 9999;
        }

         if (room.ContainsKey("move"))
        {
        	g.move = (int)room["move"];
        }
        else
        {
        	g.move = 0;
        }

        if (room.ContainsKey("totalPoint"))
        {
        	g.totalPoint = (int)room["totalPoint"];
        }
        else
        {
        	g.totalPoint = 0;
        }
        
        // A "save" key also requires saveMapID, messageID and saveActionID. Each of them is cast
        // directly, so a missing one throws KeyNotFoundException.
        if (room.ContainsKey("save"))
        {
            Save s = new Save((int)room["saveMapID"], (int)room["messageID"], (int)room["saveActionID"], (string)room["save"]);
            g.save = s;
        }

        if (room.ContainsKey("currentMap"))
        {
        	g.currentMap = (int)room["currentMap"];
        }

		return g;
	}

	/// <summary>
	/// Holds the last dictionary passed to Parse, or the one getResult built.
	/// </summary>
	Dictionary<string, object> myJson; 
	private string retTxt=string.Empty;
	/// <summary>
	/// Empty until LoadFunctionalAreaInfoFromServer runs. GetFunctionalAreaByType reads from it.
	/// </summary>
	private Dictionary<Stage.FunctionalAreaType, FunctionalAreaTypeServerData> faInfo = new Dictionary<Stage.FunctionalAreaType, FunctionalAreaTypeServerData>();
	
	/// <summary>
	/// Requires a "stage" key and returns null when its value is not a dictionary. It gathers eight
	/// optional section lists, builds StageInfo, areas, props, waves with their monsters, heroes,
	/// objectives, rewards and limits, and then stores the new GameData or HunterGameData in
	/// mGameData. Finally it saves a snapshot when the world type allows it.
	/// </summary>
	public GameData Parse(Dictionary<string, object> obj, bool isHunter = false){

		myJson = obj;

		Dictionary<string, object> battle = obj["stage"] as Dictionary<string, object>;
		
		if (battle == null)
			return null;
		

		// Each optional section is copied into its own list, which stays empty when the key is
		// missing. The loops further down then simply do nothing for that section.
		List<object> stageArea = new List<object>();
		if (obj.ContainsKey("stageArea"))
		{
			List<object> optional = Parser.JsonParse<List<object>>( obj.ContainsKey("stageArea") ? obj["stageArea"] : null );
			if (optional.Count > 0)
				stageArea.AddRange(optional);
		}

		List<object> stageCamera = new List<object>();
		if (obj.ContainsKey("stageCamera"))
		{
			List<object> optional = Parser.JsonParse<List<object>>( obj.ContainsKey("stageCamera") ? obj["stageCamera"] : null );
			if (optional.Count > 0)
				stageCamera.AddRange(optional);
		}

		List<object> stageLimit = new List<object>();
		if (obj.ContainsKey("stageLimit"))
		{
			List<object> optional = Parser.JsonParse<List<object>>( obj.ContainsKey("stageLimit") ? obj["stageLimit"] : null );
			if (optional.Count > 0)
				stageLimit.AddRange(optional);
		}
		
		List<object> stageHero = new List<object>();
		if (obj.ContainsKey("stageHero"))
		{
			List<object> optional = Parser.JsonParse<List<object>>( obj.ContainsKey("stageHero") ? obj["stageHero"] : null );
			if (optional.Count > 0)
				stageHero.AddRange(optional);
		}
		
		List<object> stageProps = new List<object>();
		if (obj.ContainsKey("stageProps"))
		{
			List<object> optional = Parser.JsonParse<List<object>>( obj.ContainsKey("stageProps") ? obj["stageProps"] : null );
			if (optional.Count > 0)
				stageProps.AddRange(optional);
		}
		
		List<object> stageObjective = new List<object>();
		if (obj.ContainsKey("stageObjective"))
		{
			List<object> optional = Parser.JsonParse<List<object>>( obj.ContainsKey("stageObjective") ? obj["stageObjective"] : null );
			if (optional.Count > 0)
				stageObjective.AddRange(optional);
		}
		
		List<object> stageGameReward = new List<object>();
		if (obj.ContainsKey("stageGameReward"))
		{
			List<object> optional = Parser.JsonParse<List<object>>( obj.ContainsKey("stageGameReward") ? obj["stageGameReward"] : null );
			if (optional.Count > 0)
				stageGameReward.AddRange(optional);
		}

		List<object> stageMonster = new List<object>();
		if (obj.ContainsKey("stageMonster"))
		{
			List<object> optional = Parser.JsonParse<List<object>>( obj.ContainsKey("stageMonster") ? obj["stageMonster"] : null );
			if (optional.Count > 0)
				stageMonster.AddRange(optional);
		}

		// Only keys that are present overwrite StageInfo's defaults. Chapter, world, stage names
		// and the description are passed through StringDefine.Translate before they are stored.
		StageInfo newstageInfo=new StageInfo();

		if (battle.ContainsKey("chapterID"))
			newstageInfo.chapterID=(int)battle["chapterID"];
		
		
		if (battle.ContainsKey("chapterName"))
			newstageInfo.chapterName =  StringDefine.Translate(Parser.JsonParse<string>(battle["chapterName"]));
		
		if (battle.ContainsKey("worldID"))
			newstageInfo.worldID = (int)battle["worldID"];
		

		if (battle.ContainsKey("worldType"))
			newstageInfo.worldType = (World.WorldType)Parser.JsonParse<int>(battle.ContainsKey("worldType") ? battle["worldType"] : null);
		

		if (battle.ContainsKey("worldName"))
			newstageInfo.worldName =  StringDefine.Translate(Parser.JsonParse<string>(battle["worldName"]));
		

		if (battle.ContainsKey("stageID"))
			newstageInfo.stageID = (int)battle["stageID"];
		

		if (battle.ContainsKey("stageNo"))
			newstageInfo.stageNo = Parser.JsonParse<int>(battle.ContainsKey("stageNo") ? battle["stageNo"] : null);
		

		if (battle.ContainsKey("stageName"))
			newstageInfo.stageName =  StringDefine.Translate(Parser.JsonParse<string>(battle["stageName"]));
		

		if (battle.ContainsKey("stageDesc"))
			newstageInfo.stageDesc =  StringDefine.Translate(Parser.JsonParse<string>(battle["stageDesc"]));
		

		if (battle.ContainsKey("prefab"))
			newstageInfo.prefabName = (string)battle["prefab"];
		
		if (battle.ContainsKey("userStageID"))
			newstageInfo.userStageID = (int)battle["userStageID"];

		// The size is set only when both axes are present; one axis on its own is ignored.
		if (battle.ContainsKey("sizeX") && battle.ContainsKey("sizeY"))
			newstageInfo.size = new Vector2((int)battle["sizeX"], (int)battle["sizeY"]);
		

		// The null test is needed because unboxing a null object to int throws. A missing or null
		// wave count leaves zero waves to build below.
		if (battle.ContainsKey("wave")&&battle["wave"]!=null)
			newstageInfo.wave = (int)battle["wave"];

		if (battle.ContainsKey("story"))
			newstageInfo.story = Parser.JsonParse<string>(battle["story"]);
		

		if (battle.ContainsKey("money"))
			newstageInfo.money = (int)battle["money"];

		if (battle.ContainsKey("exp"))
			newstageInfo.exp = (int)battle["exp"];

		// Tutorial ids come from a "tutorial" array inside the param JSON. Without that key,
		// tutorials becomes an empty list. A parse failure is logged with the stage id rather than
		// thrown, and in that case tutorials is not assigned.
		if (battle.ContainsKey("param") && !string.IsNullOrEmpty((string)battle["param"]))
		{
			string error = string.Empty;
			try
			{
				Dictionary<string, object> param = MiniJSON.Json.Deserialize((string)battle["param"]) as Dictionary<string, object>;
				List<int> list = new List<int>();
				if (param != null && param.ContainsKey("tutorial"))
				{
					List<object> tutorial = Parser.JsonParse<List<object>>(param["tutorial"]);
					if (tutorial != null)
					{
						foreach (int t in tutorial)
						{
							list.Add(t);
						}
					}
				}
				
				newstageInfo.tutorials = list;
			}
			catch(Exception)
			{
				error = "Stage[stage#" + newstageInfo.stageID + "] Param error : " + battle["param"] as string;
			}
			if (error != string.Empty)
			{
				Debug.LogError(error);
			}
		}
		
		// The same param string is parsed again, this time into StageParamServerData. Without the
		// key, a default instance is used, so theParams is never null here.
		StageParamServerData theParamServerData=battle.ContainsKey("param")?StageParamServerData.Parse(battle["param"]):new StageParamServerData();
		
		newstageInfo.theParams=theParamServerData;

		List<PropsServerData> stagePropsList = new List<PropsServerData>();
		List<WaveServerData> waveList = new List<WaveServerData>();
		List<FunctionalAreaServerData> functionalAreaList = new List<FunctionalAreaServerData>();
		List<StageLimitServerData> battleStageLimitList = new List<StageLimitServerData>();
        
        // Cameras are keyed by stageCameraID. A duplicate id makes Dictionary.Add throw.
        Dictionary<int, StageCameraServerData> stageCameras = new Dictionary<int, StageCameraServerData>();
        foreach( Dictionary<string,object> v in stageCamera )
        {
            StageCameraServerData scData = StageCameraServerData.Parse( v );
            stageCameras.Add( scData.stageCameraID, scData );
        }

		if( stageArea != null )
		{
			foreach( Dictionary<string,object> v in stageArea )
			{
				// Every area attribute starts at 0, or null for the param, so any key the server
				// omits stays at that default. The integer percentage is widened to float for the
				// constructor.
				int functionalAreaId = 0;
				float functionalAreaX = 0;
			    float functionalAreaY = 0;
				float functionalAreaZ = 0;

				int faType = 0;
				float faRadius = 0;
				int faTurn = 0;
				float faValue = 0;
				float faRange = 0;
				int faGroupID = 0;
				int faPercentage = 0;
				
				string faParam = null;

				if (v.ContainsKey("stageAreaID"))
					functionalAreaId =  (int)v["stageAreaID"];

				if (v.ContainsKey("x"))
					functionalAreaX = Parser.JsonParse<float>(v.ContainsKey("x") ? v["x"] : null);

				if (v.ContainsKey("y"))
					functionalAreaY = Parser.JsonParse<float>(v.ContainsKey("y") ? v["y"] : null);

				if (v.ContainsKey("z"))
					functionalAreaZ = Parser.JsonParse<float>(v.ContainsKey("z") ? v["z"] : null);

				if (v.ContainsKey("type"))
					faType = (int)v["type"];

				if (v.ContainsKey("radius"))
					faRadius = Parser.JsonParse<float>(v.ContainsKey("radius") ? v["radius"] : null);

				if (v.ContainsKey("turn"))
				{
					faTurn = (int)v["turn"];
				}

				if (v.ContainsKey("value"))
				{
					faValue = Parser.JsonParse<float>(v.ContainsKey("value") ? v["value"] : null);
				}

				if (v.ContainsKey("range"))
				{
					faRange = Parser.JsonParse<float>(v.ContainsKey("range") ? v["range"] : null);
				}

				if (v.ContainsKey("groupID"))
				{
					faGroupID = (int)v["groupID"];
				}

				if (v.ContainsKey("percentage"))
				{
					faPercentage = (int)v["percentage"];
				}

				if (v.ContainsKey("param"))
				{
					faParam = (string)v["param"];
				}

				FunctionalAreaServerData newArea = new FunctionalAreaServerData(functionalAreaId, new Vector3(functionalAreaX, functionalAreaY, functionalAreaZ), (Stage.FunctionalAreaType)faType, faRadius, (ObscuredInt)faTurn, faValue, faRange, faGroupID, (float)faPercentage, faParam);
				functionalAreaList.Add(newArea);
			}
		}

		if( stageProps != null ){
			// The "type" key is required, because it is cast directly. Param is always left as a
			// dictionary, empty when the key is missing or blank, so LoadPrefab can later read
			// charNo from it without a null check.
			foreach( Dictionary<string,object> p in stageProps ){
				List<RewardServerData> rewardList = null;
				if (p.ContainsKey("reward"))
				{
					rewardList = RewardServerData.Parse((List<object>)p["reward"] );
				}

				string pn = string.Empty;
				Dictionary<string, object> param = null;
				if (p.ContainsKey("prefab"))
				{
					pn = (string)p["prefab"];
				}

				if (p.ContainsKey("param"))
				{
					string _param = (string)p["param"];
					if (_param != null && _param != string.Empty)
					{
						param = MiniJSON.Json.Deserialize(_param) as Dictionary<string, object>;
					}
				}

				if (param == null)
				{
					param = new Dictionary<string, object>();
				}
				
				PropsServerData newProps = new PropsServerData(Parser.JsonParse<int>(p.ContainsKey("stagePropsID") ? p["stagePropsID"] : null), Parser.JsonParse<float>(p.ContainsKey("x") ? p["x"] : null), Parser.JsonParse<float>(p.ContainsKey("y") ? p["y"] : null), (Stage.PropsType)(int)p["type"], rewardList, pn, param);
				
				stagePropsList.Add(newProps);
			}
		}

		// Creates exactly stageInfo.wave empty BY_TURN waves up front. Monsters are then dropped
		// into them by their waveNo.
		for (int i = 0; i < newstageInfo.wave; i++)
		{
			List<EnermyServerData> enermyList = new List<EnermyServerData>();
			WaveServerData newWave = new WaveServerData(Stage.WaveType.BY_TURN, enermyList, 0);
			
			waveList.Add(newWave);
		}
        
		if( stageMonster != null ){
			foreach( Dictionary<string,object> m in stageMonster ){
				// waveNo, stageMonsterID, monsterID, aoeType, prefab and element are cast
				// directly, so each of them is required on every monster row. The remaining stats
				// go through Parser.JsonParse with null for a missing key.
				int waveNo = (int)(m["waveNo"]);
				int stageMonsterID = (int)(m["stageMonsterID"]);
				int monsterID = (int)(m["monsterID"]);
				int monsterNo = Parser.JsonParse<int>(m.ContainsKey("monsterNo") ? m["monsterNo"] : null);
				float maxCD = Parser.JsonParse<float>(m.ContainsKey("maxCD") ? m["maxCD"] : null);
				
				float hp = Parser.JsonParse<float>(m.ContainsKey("hp") ? m["hp"] : null);
				float def = Parser.JsonParse<float>(m.ContainsKey("def") ? m["def"] : null);
				float matk = Parser.JsonParse<float>(m.ContainsKey("atk") ? m["atk"] : null);
				float rcv = Parser.JsonParse<float>(m.ContainsKey("rcv") ? m["rcv"] : null);
				Coins.AttackType aoeType = (Coins.AttackType)(int)(m["aoeType"]);
				string prefab = (string)(m["prefab"]);

				Dictionary<string, object> monsterParam = null;
				float aoeRange = 0;
				float aoeRange2 = 0;
				float detectRange = 0;
				int ai = 0;
				float attackCD = 0;
				// Accepts both the long and the short key names, e.g. aoeRange or aoeRg, and
				// detectRange or dtRg. With {"aoeRg":2,"dtRg":5} and maxCD 4, the result is
				// aoeRange 2, aoeRange2 0, detectRange 5, ai 0 and attackCD 4, since skillCD falls
				// back to maxCD. A parse failure is logged with the monster id, and values
				// assigned before the failure are kept.
				if (m.ContainsKey("monsterParam"))
				{
					string error = string.Empty;
					try
					{
						monsterParam = (Dictionary<string, object>)MiniJSON.Json.Deserialize(string.IsNullOrEmpty(m["monsterParam"] as string) ? string.Empty : m["monsterParam"] as string);
						aoeRange = monsterParam == null ? 0 : Parser.JsonParse<float>(monsterParam.ContainsKey("aoeRange") ? monsterParam["aoeRange"] : monsterParam.ContainsKey("aoeRg") ? monsterParam["aoeRg"] : 0);
						aoeRange2 = monsterParam == null ? 0 : Parser.JsonParse<float>(monsterParam.ContainsKey("aoeRange2") ? monsterParam["aoeRange2"] : monsterParam.ContainsKey("aoeRg2") ? monsterParam["aoeRg2"] : 0);
						detectRange = monsterParam == null ? 0 : Parser.JsonParse<float>(monsterParam.ContainsKey("detectRange") ? monsterParam["detectRange"] : monsterParam.ContainsKey("dtRg") ? monsterParam["dtRg"] : 0);
						ai = monsterParam == null ? 0 : Parser.JsonParse<int>(monsterParam.ContainsKey("AI") ? monsterParam["AI"] : 0);
						attackCD = monsterParam == null ? 0 : Parser.JsonParse<float>(monsterParam.ContainsKey("skillCD") ? monsterParam["skillCD"] : maxCD);
					}
					catch (Exception)
					{
						error = "Monster[" + monsterID + "] Param error : " + m["monsterParam"] as string;
					}
					if (error != string.Empty)
					{
						Debug.LogError(error);
					}
				}

				float movement = (float)Parser.JsonParse<float>(m.ContainsKey("movement") ? m["movement"] : null);
				float size = (float)Parser.JsonParse<float>(m.ContainsKey("size") ? m["size"] : null);
				bool isBoss = Parser.JsonParse<bool>(m.ContainsKey("isBoss") ? m["isBoss"] : null);

				// The third vector component is read from the monster's "type" field, not from a
				// "z" key.
				Vector3 spVt3 = new Vector3(Parser.JsonParse<float>(m.ContainsKey("x") ? m["x"] : null), Parser.JsonParse<float>(m.ContainsKey("y") ? m["y"] : null), Parser.JsonParse<float>(m.ContainsKey("type") ? m["type"] : null));
				Nature.Element element = (Nature.Element)(int)(m["element"]);
				int stageCameraID = Parser.JsonParse<int>(m.ContainsKey("stageCameraID") ? m["stageCameraID"] : null);

				EnermyAttackRangeServerData eApcData = new EnermyAttackRangeServerData(aoeType, aoeRange, aoeRange2);

				List<RewardServerData> rList = null;
				if (m.ContainsKey("reward"))
				{
					rList = RewardServerData.Parse((List<object>)m["reward"]);
				}

				// Only PASSIVE skills are kept for the enemy; skills of every other type are
				// skipped.
				List<SkillServerData> passiveSkillList = new List<SkillServerData>();
				if (m.ContainsKey("skill"))
				{
					List<object> skilles = m["skill"] as List<object>;
			        for (int s = 0; s < skilles.Count; s++)
			        {
			            Dictionary<string, object> ssd = skilles[s] as Dictionary<string, object>;
			            SkillServerData sd = SkillServerData.Parse(ssd);
			            switch (sd.type)
			            {
			                case SkillServerType.PASSIVE:
			                {
			                    passiveSkillList.Add(sd);
			                    break;
			                }
			            }
			        }
				}

				int rarity = 0;
            	if (m.ContainsKey("rarity"))
            	{
            		rarity = (int)m["rarity"];
            	}

				string name = string.Empty;
            	if (m.ContainsKey("name"))
            	{
            		name = (string)m["name"];
            	}

            	string description = string.Empty;
            	if (m.ContainsKey("description"))
            	{
            		description = (string)m["description"];
            	}
            	
				// def, atk and rcv were parsed as floats and are truncated to int here, so a def
				// of 12.7 becomes 12.
				EnermyServerData newEnermy = new EnermyServerData(stageMonsterID, monsterNo, hp, (int)def, (int)matk, (int)rcv, maxCD, movement, size, prefab, monsterID, aoeType, new SpawnpointServerData(spVt3, Stage.SpawnType.DEFAULT), eApcData, detectRange, attackCD, ai, passiveSkillList, monsterParam, rarity, name, description, element, stageCameraID, isBoss, rList);
				// waveNo is 1-based: waveNo 1 goes into waveList[0]. A waveNo of 0 or above the
				// stage's wave count throws ArgumentOutOfRangeException.
				waveList[(int)waveNo - 1].enermyList.Add(newEnermy);
			}
		}

		List<BattleHeroServerData> battleHeroes = new List<BattleHeroServerData>();
		foreach (Dictionary<string, object> c in stageHero) {

			battleHeroes.Add( BattleHeroServerData.Parse( c ) );
			
		}
		
		// Pads the list with blank heroes until there are at least four slots. The friend is
		// appended after the padding, so with two real heroes the friend lands at index 4.
		while( battleHeroes.Count < 4 ){
			battleHeroes.Add( 
			    new BattleHeroServerData( 0, 0, 0, false, 0, 0, Nature.Element.NO, string.Empty, string.Empty, 0, 0, 0, 0, 0, null, 0, 0, 0, 0, 0f, 0f, 0f, string.Empty, new List<HeroPositionServerData>(), null, null, new List<SkillServerData>(), new List<EquipmentsServerData>(), null, 0 ) 
			);
		}
		int battleStageFriendID = 0;
		int battleStageFriendCardNo = 0;
		bool battleStageIsFriend = false;
		// userID and isFriend must be present. The card number comes from the first card's teamID
		// when there is one, and isFriend is true only for the value 1.
		if( obj.ContainsKey("stageFriend") )
		{
			Dictionary<string, object> userFriend = (Dictionary<string, object>)obj["stageFriend"];
			BattleHeroServerData thFriend = BattleHeroServerData.Parse( userFriend );
			battleHeroes.Add (thFriend); 
			battleStageFriendID = (int)userFriend["userID"];
			if( userFriend.ContainsKey("card") && ((List<object>)userFriend["card"]).Count > 0 && ((Dictionary<string, object>)((List<object>)userFriend["card"])[0]).ContainsKey("teamID") )
			{ 
				battleStageFriendCardNo = (int)((Dictionary<string, object>)((List<object>)userFriend["card"])[0])["teamID"]; 
			} 
			
			battleStageIsFriend=((int)userFriend["isFriend"])==1;
		}

		List<StageObjectiveServerData>	stageObjectiveList=new List<StageObjectiveServerData>();
		if( stageObjective != null )
		{
			foreach( Dictionary<string,object> v in stageObjective ){
				StageObjectiveServerData so = StageObjectiveServerData.Parse( v );
				stageObjectiveList.Add(so);
			}
		}
		
		// Each reward starts from ServerConnection's sync data for its rewardID. Only point,
		// totalPoint and isBonus are then taken from the stage row.
		List<StageGameRewardData>	battleStageGameRewardList=new List<StageGameRewardData>();
		{
			if( stageGameReward != null ){
				foreach( Dictionary<string,object> v in stageGameReward ){
					RewardSyncData originReward=ServerConnection.GetInstance().GetRewardSyncData( (int)v["rewardID"] );
					StageGameRewardData so = new StageGameRewardData( originReward );
					StageGameRewardData tso = StageGameRewardData.Parse( v );
					so.point = tso.point;
					so.totalPoint = tso.totalPoint;
					so.isBonus = tso.isBonus;
					battleStageGameRewardList.Add(so);
				}
			}
		}


		if(stageLimit != null ){
			foreach( Dictionary<string,object> v in stageLimit ){
				StageLimitServerData sl = StageLimitServerData.Parse( v );
				battleStageLimitList.Add(sl);
			}
		}

		// Only the plain GameData constructor receives the game reward list; the HunterGameData
		// constructor call does not pass it.
		if (isHunter == false)
		{
			mGameData=new GameData( newstageInfo, waveList, stagePropsList, functionalAreaList, battleHeroes, stageCameras, stageObjectiveList, battleStageLimitList, battleStageFriendID, battleStageFriendCardNo, battleStageIsFriend, battleStageGameRewardList);
		}
		else
		{
			mGameData=new HunterGameData( newstageInfo, waveList, stagePropsList, functionalAreaList, battleHeroes, stageCameras, stageObjectiveList, battleStageLimitList, battleStageFriendID, battleStageFriendCardNo, battleStageIsFriend);	
		}

       
       // The snapshot is written straight after parsing when the world type is saveable.
       // SaveStageData repeats the same world check itself.
       if(LevelSerializer.IsCanSave(ServerConnection.GetInstance().GetWorld(newstageInfo.worldID).type ))
       {
       		SaveStageData();
       }
        return mGameData;
	}

	/// <summary>
	/// EMPTY returns 0 without a lookup. Any other type needs LoadTileInfoFromServer to have run
	/// first, or the indexer throws KeyNotFoundException. SAND, for example, gives 13.5.
	/// </summary>
	public ObscuredFloat GetFrictionByTileType(Stage.TileType tileType)
	{
		return tileType == Stage.TileType.EMPTY ? 0f : this.tileFriction[ tileType ];
	}
	
// functional area
	public void LoadFunctionalAreaInfoFromServer()
	{
		// Unlike the tile table, this one is not cleared first, so a second call throws
		// ArgumentException on the first duplicate key.
		faInfo.Add(Stage.FunctionalAreaType.NONE, new FunctionalAreaTypeServerData(0, 0f, 0f));
		faInfo.Add(Stage.FunctionalAreaType.ATTACK_UP, new FunctionalAreaTypeServerData(0, 0.1f, 5));
		faInfo.Add(Stage.FunctionalAreaType.DEFENSE_BUFF, new FunctionalAreaTypeServerData(0, 0.1f, 0));
		faInfo.Add(Stage.FunctionalAreaType.HEALING, new FunctionalAreaTypeServerData(0, 100, 0));
		faInfo.Add(Stage.FunctionalAreaType.POISON, new FunctionalAreaTypeServerData(3, 10, 0));
	}
	
	/// <summary>
	/// Throws KeyNotFoundException for any area type that has not been added to faInfo.
	/// </summary>
	public FunctionalAreaTypeServerData GetFunctionalAreaByType(Stage.FunctionalAreaType faType)
	{
		return faInfo[faType];
	}
	
	/// <summary>
	/// Throws KeyNotFoundException for any type not present in propsList.
	/// </summary>
	public PropsTypeServerData GetBattlePropsByType(Stage.PropsType propsType)
	{
		return propsList[propsType];
	}
	
	/// <summary>
	/// Always rebuilds a plain GameData from the snapshot through LoadData. This is the path
	/// LoadStageData uses when restoring a saved battle.
	/// </summary>
	public void SetGameData( GameDataData data )
	{
		mGameData=new GameData();
		
		mGameData.LoadData( data );
	}
	
	public GameData GetGameData()
	{
		return mGameData;
	}
	
    public void ParseMatchResult(ServerReturnResultData jsObj)
    {
        mMatchReturnResult = new MatchResultReturnServerData(jsObj);
    }

    public MatchResultReturnServerData GetMatchResult()
    {
        return mMatchReturnResult;
    }
	
    /// <summary>
    /// Serializes the whole mGameData with BinaryFormatter into persistentDataPath, under the name
    /// getMd5Sum returns for "stage.bin". FileMode.Create overwrites any earlier file. This is
    /// separate from the LevelSerializer snapshot.
    /// </summary>
    public void SaveGame()
    {
        IFormatter formatter = new BinaryFormatter();
        string path = Path.Combine(Application.persistentDataPath, DB.GetInstance().getMd5Sum("stage.bin"));
        Stream stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);
        formatter.Serialize(stream, mGameData);
        stream.Close();
    }

    public void setPracticeModePrefab()
    {
    	// Loads the asset named "PraticeStage" from the bundle of the same name. No DL_STAGE_ASSET
    	// event is sent on this path.
    	stagePrefab = AssetBundleController.GetInstance().GetAsset<GameObject>("PraticeStage","PraticeStage");
    }

    /// <summary>
    /// The prefab name comes from TempSceneController's current map when that controller exists,
    /// and from stageInfo otherwise. It is used as both bundle name and asset name. A false flag
    /// and a null asset both send the same failed event, with the same ErrorHandler code.
    /// </summary>
    public void setStagePrefab(bool success)
    {
    	if (success)
    	{
	    	string prefabName = string.Empty;
	    	if (TempSceneController.GetInstance() != null)
            {
	    		prefabName = TempSceneController.GetInstance().getCurrentMapPrefabName();
            }
            else
            {
            	prefabName = mGameData.stageInfo.prefabName;
            }
			stagePrefab = AssetBundleController.GetInstance().GetAsset<GameObject>(prefabName,prefabName);
			
			
			if(stagePrefab == null)
			{
				ServerEvent ev = new ServerEvent(ServerEvent.DL_STAGE_ASSET, ServerEvent.ServerResultCode.FAILED, null);
				ev.error = ErrorHandler.ErrorHandling(7994);
	            EventManager.GetInstance().dispatchEvent(ev);
			}
			else {
			    EventManager.GetInstance().dispatchEvent(new ServerEvent(ServerEvent.DL_STAGE_ASSET, ServerEvent.ServerResultCode.SUCCESS, null));
			}
    	}else{
    		ServerEvent ev = new ServerEvent(ServerEvent.DL_STAGE_ASSET, ServerEvent.ServerResultCode.FAILED, null);
			ev.error = ErrorHandler.ErrorHandling(7994);
            EventManager.GetInstance().dispatchEvent(ev);
    	}
    }
	
	public UnityEngine.Object getStagePrefab()
	{
		return stagePrefab;
	}

	/// <summary>
	/// Returns only effects that Resources.Load found. Effects that were queued as bundles in
	/// DownloadUserHeroAssets never enter this cache, so this returns null for them.
	/// </summary>
	public UnityEngine.Object getSuperSKillEffect(string path)
	{
		if (skillEffectList != null && skillEffectList.ContainsKey(path))
		{
			return skillEffectList[path];
		}

		return null;
	}

 	private List<string> preloadAssetBundleList = new List<string>();

 	/// <summary>
 	/// Skips blank names and names already recorded. Each new name is both queued with DLC for
 	/// download and kept in the list, so StartDownload can load it and ReleaseCache can free it.
 	/// </summary>
 	private void PreloadAssetbundle(string assetname)
	{
		if (string.IsNullOrEmpty(assetname))
		{
			return;
		}
		if (!preloadAssetBundleList.Contains(assetname))
		{
			preloadAssetBundleList.Add(assetname);
			DLC.Controller.AddAsset(new DLC.AssetBundleAsset(assetname));
		}
	}

	/// <summary>
	/// Resets the bundle list and the effect cache, then collects the stage, hunter, boss, hero,
	/// monster and prop-character assets from mGameData. When an override name is given, the
	/// stage's own prefab bundle is not queued here.
	/// </summary>
	public void LoadPrefab(string overrideMapPrefabName = "", bool shouldDownload = false, Action onDownloadComplete = null)
	{
        preloadAssetBundleList = new List<string>();
    	skillEffectList = new Dictionary<string, UnityEngine.Object>();
    	
        if (string.IsNullOrEmpty(overrideMapPrefabName))
        {
        	PreloadAssetbundle(mGameData.stageInfo.prefabName);
        }

        // Portal and boss entries are dictionaries with a "prefab" name. Each bossPart entry
        // carries a "part" list of bundle names, and all of those names are queued.
        if (mGameData is HunterGameData)
		{
			HunterGameData hg = mGameData as HunterGameData;
            if (hg.hunterPortal != null)
            {
                foreach (KeyValuePair< string, object> h in hg.hunterPortal)
                {
                	string Prefab = (string)(((Dictionary<string, object>)h.Value)["prefab"]);
                	this.PreloadAssetbundle(Prefab);
                }
            }

            if (hg.boss != null)
            {
                foreach (KeyValuePair< string, object> h in hg.boss)
                {
                    string Prefab = (string)(((Dictionary<string, object>)h.Value)["prefab"]);
                    this.PreloadAssetbundle(Prefab);
                }
            }

            if (hg.bossPart != null)
            {
            	foreach (KeyValuePair< string, object> h in hg.bossPart)
                {
                	List<object> parts = Parser.JsonParse<List<object>>(((Dictionary<string, object>)h.Value)["part"]);

                	for (int i = 0; i < parts.Count; i++)
                	{
                		string part = Parser.JsonParse<string>(parts[i]);
                		this.PreloadAssetbundle(part);
                	}
                }
            }
		}

		if (mGameData.stageInfo.theParams.boss != string.Empty)
		{
			this.PreloadAssetbundle(mGameData.stageInfo.theParams.boss);
		}

		// In a hunter room, heroes are gathered from every non-null user's stageHero. Otherwise
		// the stage's own heroesList, including the blank padding slots, is used.
		if( mGameData is HunterGameData ){
			List<BattleHeroServerData> huh = new List<BattleHeroServerData>();
			HunterGameData hm = (HunterGameData)mGameData;
			for (int i = 0; i < hm.users.Count; i++)
			{
				if (hm.users[i] != null && hm.users[i].stageHero != null)
				{
					for (int c = 0; c < hm.users[i].stageHero.Count; c++)
					{
						huh.Add(hm.users[i].stageHero[c]);
					}
				}
			}
			this.DownloadUserHeroAssets(huh);
		}else{
			this.DownloadUserHeroAssets(mGameData.heroesList);
		}

		//怪物
		foreach( WaveServerData w in mGameData.waves )
		{
			foreach( EnermyServerData e in w.enermyList ){
				// Monsters only need their in-game normal and hurt assets. Zero or negative
				// monster numbers are dropped inside DownloadHeroAssets.
				this.DownloadHeroAssets(e.monsterNo, false);
			}
		}

		//地貼
		for (int i = 0; i < mGameData.propsSpawnpoint.Count; i++)
		{
			if (mGameData.propsSpawnpoint[i].param != null)
			{
				// A prop with no charNo yields -1, which DownloadHeroAssets then skips.
				int heroID = Common.getIntByKey(mGameData.propsSpawnpoint[i].param, "charNo", -1);
				this.DownloadHeroAssets(heroID, false);
			}
		}
		
		// Without a download, setStagePrefab runs immediately and onDownloadComplete is never
		// called. With a download, both run only after the bundles in preloadAssetBundleList have
		// loaded.
		if (shouldDownload)
		{
			this.StartDownload(() =>
				{
					setStagePrefab(true);
					if (onDownloadComplete != null)
					{
						onDownloadComplete();
					}
				}, DownloadType.LONG_DOWNLOAD);
		}
		else
		{
			setStagePrefab(true);
		}

    }

	/// <summary>
	/// Two stages run in order. DLC downloads everything queued so far, then AssetBundleController
	/// loads the names in preloadAssetBundleList, and only after that is the callback invoked.
	/// </summary>
	public void StartDownload(Action onDownloadComplete, DownloadType downloadType)
	{
		 DLC.Controller.StartDownload((List<DLC.Asset> assets) =>
		 {
			AssetBundleController.GetInstance().LoadAssetBundle(this.preloadAssetBundleList, () =>
					{
					 	onDownloadComplete();
					} );
		}, downloadType );
	}

	/// <summary>
	/// Card ids of 0 or below are ignored, which covers blank hero slots and the -1 charNo default.
	/// allContent adds the icon and profile assets on top of the two in-game ones.
	/// </summary>
	private void DownloadHeroAssets(int cardID, bool allContent = false)
	{
		if (cardID <= 0)
		{
			return;
		}
		DLC.Controller.AddAsset(new DLC.HeroAsset(cardID, UIHeroData.AssetType.INGAME_NORMAL));
		DLC.Controller.AddAsset(new DLC.HeroAsset(cardID, UIHeroData.AssetType.INGAME_HURT));
		if (allContent)
		{
			DLC.Controller.AddAsset(new DLC.HeroAsset(cardID, UIHeroData.AssetType.ICON));
			DLC.Controller.AddAsset(new DLC.HeroAsset(cardID, UIHeroData.AssetType.PROFILE));
		}
	}

	/// <summary>
	/// For each hero with a cardNo above 0, it queues all of the hero's assets, the sprites of its
	/// passive skills, and its super skill effect. The effect path is the BattleAttack prefix plus
	/// effectPrefab, or "skillLightCircle_M" when effectPrefab is empty. If Resources has no such
	/// path, only the last segment is queued as a bundle, e.g. ".../SuperSkillAttack/fxA" becomes
	/// bundle "fxA".
	/// </summary>
	public void DownloadUserHeroAssets(List<BattleHeroServerData> dataList)
    {
    	if (skillEffectList == null)
    	{
	    	skillEffectList = new Dictionary<string, UnityEngine.Object>();
    	}

        for (int k = 0; k < dataList.Count; k++)
        {
            BattleHeroServerData d = dataList[k];

            if (d.cardNo > 0)
            {
				this.DownloadHeroAssets(d.cardNo, true);
				foreach (SkillServerData key in d.passiveskill)
                {
                    UISkillData uISkillData = Game.runtimeData.db.skillTable.FindByKey((int)key.skillID);
                    if (uISkillData != null)
                    {
						DLC.Controller.AddAsset(uISkillData.GetSpriteAsset());
                    }
				}



                SuperSkillData detail = SuperSkillDefine.GetSuperSkillData(d.superskill);
				string path = detail.effectPrefab == null ? string.Empty : "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/" + ((detail.effectPrefab.CompareTo(string.Empty) == 0) ? "skillLightCircle_M" : detail.effectPrefab);

				// The key checked here is the full path. A path that falls back to a bundle is
				// shortened before it is queued, and is never added to the cache.
				if (skillEffectList.ContainsKey(path) == false)
				{
	                UnityEngine.Object @object = Resources.Load(path);
					
					if (@object == null)
					{
						int index = path.LastIndexOf("/");
						if( index!=-1 )
						{
							path = path.Substring( index+1 );
						}
						
						this.PreloadAssetbundle(path);
					}
					else
					{
	                    skillEffectList.Add( path, @object );
					}
				}
			}
			
			// This block runs for every hero, including those with cardNo 0. The param is a JSON
			// array; when it has at least nine elements, element 8 is a list of [type, id, ...]
			// entries. For the three listed types, id is a card whose in-game assets are queued,
			// e.g. a SUMMON entry with id 1203 queues card 1203. Errors are logged with the hero
			// number.
			if( d.superskill!=null && d.superskill.param!=string.Empty )
			{
				string error = string.Empty;
				try
				{
					List<object> spVt3Format = MiniJSON.Json.Deserialize(d.superskill.param) as List<object>;
                	bool isPPP = spVt3Format != null && spVt3Format.Count >= 9;
					if( isPPP )
					{
						//召喚判定
						foreach( List<object> d2 in (List<object>)spVt3Format[8] )
						{
							SuperSkillStatusType type = (SuperSkillStatusType)Parser.JsonParse<int>(d2[0]);
							
							if( type==SuperSkillStatusType.SUMMON || type==SuperSkillStatusType.SIX_STAR_MOVEAGAIN || type==SuperSkillStatusType.SIX_STAR_LIGHTING_SABER )
							{
									this.DownloadHeroAssets((int)d2[1]);
							}
						}
					}
				}
				catch (Exception)
				{
					error = "Skill[hero#" + d.heroNo + "] Param error : " + d.superskill.param;
				}
				if (error != string.Empty)
				{
					Debug.LogError(error);
				}
			}
        }
	}
	
	/// <summary>
	/// Does nothing until a stage prefab has been obtained. It releases the bundle named by
	/// stageInfo.prefabName plus every preloaded name, then starts a new, empty list.
	/// </summary>
	public void ReleaseCache()
	{
		if( stagePrefab != null )
		{
			AssetBundleController.GetInstance().ReleaseAsset( mGameData.stageInfo.prefabName );
	 		for(int i = 0; i < preloadAssetBundleList.Count; i++)
	 		{
	 			AssetBundleController.GetInstance().ReleaseAsset(preloadAssetBundleList[i]);
	 		}
	 		preloadAssetBundleList = new List<string>();
		}
	}

	/// <summary>
	/// GetAchievement returns this list itself rather than a copy, so removals made by callers
	/// change it here.
	/// </summary>
	private List<AutoRewardPopupData> mAchievement = new List<AutoRewardPopupData>();

	/// <summary>The achievements the last battle earned, still to be shown (the result page takes them off one by one).</summary>
	public List<AutoRewardPopupData> GetAchievement()
	{
		return mAchievement;
	}

	/// <summary>
	/// Replaced as a whole by each SetBattleRatingResult call.
	/// </summary>
	private List<AutoRewardPopupData> mAllDayReward = new List<AutoRewardPopupData>();

	public List<AutoRewardPopupData> GetRatingReward()
	{
		return mAllDayReward;
	}
	/// <summary>
	/// Each entry must be a dictionary. Its rewardIDs must be strings, because the foreach casts
	/// them; for example ["12","15"] is resolved through DB.getReward into two reward dictionaries.
	/// Those are written under "rewards" in the caller's own dictionary before
	/// AutoRewardPopupData.Parse reads it. A non-numeric id makes int.Parse throw FormatException.
	/// </summary>
	public void SetBattleRatingResult(List<object> obj)
	{
		mAllDayReward = new List<AutoRewardPopupData>();
		
        for (int i = 0; i < obj.Count; i++)
		{
			Dictionary<string, object> d = (Dictionary<string, object>)obj[i];
			if(d.ContainsKey("rewardIDs")){
				List<object> rewardIDs = d["rewardIDs"] as List<object>;
				List<object> theRewards=new List<object>();
				
				foreach(string rewardID in rewardIDs)
				{
					Dictionary<string, object> theReward = DB.GetInstance().getReward( int.Parse(rewardID) );
					theRewards.Add(theReward);
				}
				d["rewards"]=theRewards;
			}
			
			AutoRewardPopupData achievement = AutoRewardPopupData.Parse(d);
			mAllDayReward.Add(achievement);
		}
		
	}

	private List<string> prefabNeedToRelease = new List<string>();
	
	public bool canSelfDestroy = true;
}
