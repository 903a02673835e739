/*
 * Groups the data for one stage: stage info, waves, prop and functional-area spawn points, heroes,
 * cameras, objectives, limits, friend details and rewards. An instance comes either from the full
 * constructor, which keeps the references it is given, or from the default constructor followed by
 * LoadData. WriteData walks each collection and converts every non-null element with that element
 * type's own WriteData into a GameDataData record. LoadData goes the other way: it creates a fresh
 * object for each record entry and fills it through that object's LoadData. The friend IDs and
 * flag are held as obscured anti-cheat types.
 */
using UnityEngine;

using System.Collections.Generic;

using MiniJSON;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameData
{
    protected List<WaveServerData> mWaves;
    protected List<PropsServerData> mPropsSpawnpoint;
    protected List<FunctionalAreaServerData> mFunctionalAreaSpawnpoint;
    /// <summary>
    /// Public as a field as well as through heroesList, so callers can replace or edit the list
    /// directly.
    /// </summary>
    public List<BattleHeroServerData> mHeroesList;
    protected StageInfo mStageInfo;
    protected Dictionary<int,StageCameraServerData> mStageCamera;
    protected List<StageObjectiveServerData> mObjective;

    protected List<StageLimitServerData> mLimitList;

    /// <summary>
    /// friendUserID and friendTeamID return these as int through ObscuredInt's implicit conversion.
    /// </summary>
    protected ObscuredInt mFriendUserID;
    protected ObscuredInt mFriendTeamID;
    protected ObscuredBool mFriendIsFriend;
    
    /// <summary>
    /// Public field that the default constructor does not create, so it stays null unless the full
    /// constructor or a caller sets it.
    /// </summary>
    public List<StageGameRewardData> mStageGameRewardData;
	
    /// <summary>
    /// Creates every list, the camera dictionary and a blank StageInfo, so each null check in
    /// LoadData passes and the loaded entries have somewhere to go.
    /// </summary>
    public GameData()
    {
        mStageCamera = new Dictionary<int,StageCameraServerData>();
        mWaves = new List<WaveServerData>();
        mPropsSpawnpoint = new List<PropsServerData>();
        mFunctionalAreaSpawnpoint = new List<FunctionalAreaServerData>();
        mHeroesList = new List<BattleHeroServerData>();
        mStageInfo = new StageInfo();
        mObjective = new List<StageObjectiveServerData>();
        mLimitList = new List<StageLimitServerData>();
    }
    
    /// <summary>
    /// Keeps each argument reference as given, without copying or null checks; a null list passed
    /// here is later skipped by both WriteData and LoadData.
    /// </summary>
    public GameData (StageInfo _stageInfo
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
                   , List<StageGameRewardData> _stageGameRewardData)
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
        
        mStageGameRewardData = _stageGameRewardData;
    }
    
    public List<WaveServerData> waves
    {
        get{ return mWaves;}
    }
    
    public List<PropsServerData> propsSpawnpoint
    {
        get{ return mPropsSpawnpoint;}
    }
    
    public List<FunctionalAreaServerData> functionalAreaSpawnpoint
    {
        get{return mFunctionalAreaSpawnpoint;}
    }
    
    public List<BattleHeroServerData> heroesList
    {
        get{return mHeroesList;}
    }
    
    public StageInfo stageInfo
    {
        get{return mStageInfo;}
    }
    
    public Dictionary<int,StageCameraServerData> stageCamera
    {
        get{return null;}
    }
    
    public List<StageObjectiveServerData> objectives
    {
        get{return mObjective;}
    }
    
    public List<StageLimitServerData> limitList
    {
        get{return mLimitList;}
    }
    
    public int friendUserID
    {
        get{return mFriendUserID;}
    }
    
    public int friendTeamID
    {
        get{return mFriendTeamID;}
    }
    
    public ObscuredBool friendIsFriend
    {
        get{return mFriendIsFriend;}
    }
    
    public List<StageGameRewardData> stageGameRewardData
    {
        get{return mStageGameRewardData;}
    }
    
    /// <summary>
    /// A null list is skipped, and a null element inside a list is dropped, so the record's list
    /// can be shorter than the source. For example, three waves with one null entry write two
    /// WaveServerDataData items. Items are added straight to the record's lists, so it relies on
    /// GameDataData creating them when it is constructed.
    /// </summary>
    public virtual GameDataData WriteData()
    {
        GameDataData new_data = new GameDataData();
        
        if(mWaves != null)
        {
            foreach (WaveServerData data_0 in mWaves)
            {
                if(data_0 != null)
                {
                    WaveServerDataData data_1 = data_0.WriteData();
                    new_data.mWaves.Add(data_1);
                }
            }
        }
        
        if(mPropsSpawnpoint != null)
        {
            foreach (PropsServerData data_0 in mPropsSpawnpoint)
            {
                if(data_0 != null)
                {
                    PropsServerDataData data_1 = data_0.WriteData();
                    new_data.mPropsSpawnpoint.Add(data_1);
                }
            }
        }
        
        if(mFunctionalAreaSpawnpoint != null)
        {
            foreach (FunctionalAreaServerData data_0 in mFunctionalAreaSpawnpoint)
            {
                if(data_0 != null)
                {
                    FunctionalAreaServerDataData data_1 = data_0.WriteData();
                    new_data.mFunctionalAreaSpawnpoint.Add(data_1);
                }
            }
        }
        
        if(mHeroesList != null)
        {
            foreach (BattleHeroServerData data_0 in mHeroesList)
            {
                if(data_0 != null)
                {
                    BattleHeroServerDataData data_1 = data_0.WriteData();
                    new_data.mHeroesList.Add(data_1);
                }
            }
        }
        
        // StageInfo is a single object, so it is written once, only when present, with no loop.
        if(mStageInfo != null)
        {
            new_data.mStageInfo = mStageInfo.WriteData();
        }
        
        if(mObjective != null)
        {
            foreach (StageObjectiveServerData data_0 in mObjective)
            {
                if(data_0 != null)
                {
                    StageObjectiveServerDataData data_1 = data_0.WriteData();
                    new_data.mObjective.Add(data_1);
                }
            }
        }
        
        if(mLimitList != null)
        {
            foreach (StageLimitServerData data_0 in mLimitList)
            {
                if(data_0 != null)
                {
                    StageLimitServerDataData data_1 = data_0.WriteData();
                    new_data.mLimitList.Add(data_1);
                }
            }
        }
        
        // Friend values are copied as they stand, without conversion.
        new_data.mFriendUserID = mFriendUserID;
        new_data.mFriendTeamID = mFriendTeamID;
        new_data.mFriendIsFriend = mFriendIsFriend;
        
        return new_data;
    }
    
    /// <summary>
    /// Rebuilds the contents from a record, and a null record changes nothing. For each list that
    /// is not null, one new object is created per record entry and filled by that object's
    /// LoadData.
    /// </summary>
    public virtual void LoadData(GameDataData data)
    {
        if(data == null)
        {
            return;
        }
        
        if(mWaves != null)
        {
            // If the list already holds entries, the loaded items replace them position by
            // position; if it is empty, they are appended. For example, an empty mWaves with a
            // record of three waves ends with three waves. An mWaves of three with a record of two
            // replaces indexes 0 and 1 and keeps the third old wave.
            bool ex_is_valid = (mWaves.Count > 0);
            int index_0 = 0;
            foreach (WaveServerDataData data_0 in data.mWaves)
            {
                WaveServerData data_1 = new WaveServerData();
                
                if(data_1 != null)
                {
                    data_1.LoadData(data_0);
                }
                
                if(ex_is_valid)
                {
                    mWaves[index_0] = data_1;
                }
                else
                {
                    mWaves.Add(data_1);
                }
                
                index_0 = index_0 + 1;
            }
        }
        
        // Props, functional areas, heroes, objectives and limits follow the same replace-or-append
        // rule as waves.
        if(mPropsSpawnpoint != null)
        {
            bool ex_is_valid = (mPropsSpawnpoint.Count > 0);
            int index_0 = 0;
            foreach (PropsServerDataData data_0 in data.mPropsSpawnpoint)
            {
                PropsServerData data_1 = new PropsServerData();
                
                if(data_1 != null)
                {
                    data_1.LoadData(data_0);
                }
                
                if(ex_is_valid)
                {
                    mPropsSpawnpoint[index_0] = data_1;
                }
                else
                {
                    mPropsSpawnpoint.Add(data_1);
                }
                
                index_0 = index_0 + 1;
            }
        }
        
        if(mFunctionalAreaSpawnpoint != null)
        {
            bool ex_is_valid = (mFunctionalAreaSpawnpoint.Count > 0);
            int index_0 = 0;
            foreach (FunctionalAreaServerDataData data_0 in data.mFunctionalAreaSpawnpoint)
            {
                FunctionalAreaServerData data_1 = new FunctionalAreaServerData();
                
                if(data_1 != null)
                {
                    data_1.LoadData(data_0);
                }
                
                if(ex_is_valid)
                {
                    mFunctionalAreaSpawnpoint[index_0] = data_1;
                }
                else
                {
                    mFunctionalAreaSpawnpoint.Add(data_1);
                }
                
                index_0 = index_0 + 1;
            }
        }
        
        if(mHeroesList != null)
        {
            bool ex_is_valid = (mHeroesList.Count > 0);
            int index_0 = 0;
            foreach (BattleHeroServerDataData data_0 in data.mHeroesList)
            {
                BattleHeroServerData data_1 = new BattleHeroServerData();
                
                if(data_1 != null)
                {
                    data_1.LoadData(data_0);
                }
                
                if(ex_is_valid)
                {
                    mHeroesList[index_0] = data_1;
                }
                else
                {
                    mHeroesList.Add(data_1);
                }
                
                index_0 = index_0 + 1;
            }
        }
        
        // The existing StageInfo is filled in place rather than replaced, so every reference to it
        // sees the loaded values.
        if(mStageInfo != null)
        {
            mStageInfo.LoadData(data.mStageInfo);
        }
        
        if(mObjective != null)
        {
            bool ex_is_valid = (mObjective.Count > 0);
            int index_0 = 0;
            foreach (StageObjectiveServerDataData data_0 in data.mObjective)
            {
                StageObjectiveServerData data_1 = new StageObjectiveServerData();
                
                if(data_1 != null)
                {
                    data_1.LoadData(data_0);
                }
                
                if(ex_is_valid)
                {
                    mObjective[index_0] = data_1;
                }
                else
                {
                    mObjective.Add(data_1);
                }
                
                index_0 = index_0 + 1;
            }
        }
        
        if(mLimitList != null)
        {
            bool ex_is_valid = (mLimitList.Count > 0);
            int index_0 = 0;
            foreach (StageLimitServerDataData data_0 in data.mLimitList)
            {
                StageLimitServerData data_1 = new StageLimitServerData();
                
                if(data_1 != null)
                {
                    data_1.LoadData(data_0);
                }
                
                if(ex_is_valid)
                {
                    mLimitList[index_0] = data_1;
                }
                else
                {
                    mLimitList.Add(data_1);
                }
                
                index_0 = index_0 + 1;
            }
        }
        
        // Friend values are taken from the record directly, as the last step.
        mFriendUserID = data.mFriendUserID;
        mFriendTeamID = data.mFriendTeamID;
        mFriendIsFriend = data.mFriendIsFriend;
    }
};
