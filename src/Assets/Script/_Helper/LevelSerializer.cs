using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


[System.Serializable]
public class TempSceneControllerData
{
    [SerializeField]
    public System.Collections.Generic.List<BattleObjectData> mHeroesList = new System.Collections.Generic.List<BattleObjectData>();
    public System.Collections.Generic.List<BattleObjectData> mSummonList = new System.Collections.Generic.List<BattleObjectData>();
	public System.Collections.Generic.List<BattleObjectData> mKilledMonsterList = new System.Collections.Generic.List<BattleObjectData>();
	public System.Collections.Generic.List<BattleObjectData> mGoAwayMonsterList = new System.Collections.Generic.List<BattleObjectData>();
	[SerializeField]
	public System.Collections.Generic.List<BattleObjectData> mMonsterList = new System.Collections.Generic.List<BattleObjectData>();
	public System.Collections.Generic.List<BattleObjectData> mConditionMonsterList = new System.Collections.Generic.List<BattleObjectData>();
	public System.Collections.Generic.List<BattleObjectData> mBombList = new System.Collections.Generic.List<BattleObjectData>();
	public System.Collections.Generic.List<PropsSaveData> mPropsList = new System.Collections.Generic.List<PropsSaveData>();
	public System.Collections.Generic.List<BattleObjectData> ghostList = new System.Collections.Generic.List<BattleObjectData>();
	public System.Collections.Generic.List<BattleObjectData> heroNpcList = new List<BattleObjectData>();
	
	public int turnCombo;
	public int accumulateCombo;
	public int mCurrentWave;
	public int mMoveCount;
	public int mCurrentTurn;
	public int mMoney;
	public int mChest;
	public int mSeed;
    public int mCurrentHeroID;
    public int nextWaveEnemyEnteringCount; 

    public List<MagicCircleData> mMagicCircleList;
    public List<MonsterMagicCircleData> mMonsterMagicCircleList;
    public int mBombRoundNext;
    public int mWindRoundNext;
	public bool spawnBomb;
	public int mMaxChain;
   
	public ResponseObstacleBaseData spikedData;
	public StatisticControllerData statisticController;

	public int allHeroBlockRemain = 0;
	public bool usingBomb;
	public bool usingSp;
	public bool usingHp; 
	public bool usingBlock;
	public bool isOverPowerDamage;
	public float moveAgainFactor;
	public int itemUsedTime_Hp = 0;
	public int itemUsedTime_Sp = 0;
	public int itemUsedTime_Bomb = 0;
	public int itemUsedTime_Block = 0;
	public List<UserAsset.Type> usedItemPerRound;
    public bool isRandomMagicCircleShowing;
    public List<int> playerCurrentHeroIndex;

    public int reRanMagicCircle;

    public TempSceneControllerData()
    {
    }

};

public class LevelSerializer
{
	public static string SAVE_BATTLE_FILE_NAME = "battle_save";
	public static string SAVE_STAGE_FILE_NAME = "battle_stage_data";

	public static void SaveBattleData(TempSceneControllerData data)
	{
		#if (UNITY_WP8 || UNITY_METRO) && !UNITY_EDITOR
		UnityEngine.Debug.Log("Not support save battle!");
		#else
		System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		string filePath = Path.Combine(UnityEngine.Application.persistentDataPath, DB.GetInstance().getMd5Sum(SAVE_BATTLE_FILE_NAME));
		FileStream file = new FileStream(filePath, FileMode.Create);
		BinaryFormatter bf = new BinaryFormatter();
		try
		{
			bf.Serialize(file, data);
		}
		catch (System.Runtime.Serialization.SerializationException e)
		{
			UnityEngine.Debug.Log("save error: " + e.Message);
		}
		finally
		{
			file.Close();
		}
		#endif
	}

    public static TempSceneControllerData LoadBattleData()
    {
        string filePath = Path.Combine(UnityEngine.Application.persistentDataPath, DB.GetInstance().getMd5Sum(SAVE_BATTLE_FILE_NAME));
                
        TempSceneControllerData data = new TempSceneControllerData();
		FileStream file = new FileStream(filePath, FileMode.Open);
		if(file == null || file.Length <= 0)
		{
			if(file != null)
				file.Close();
			return data;
		}

		try
		{
			BinaryFormatter bf = new BinaryFormatter();
			data = (TempSceneControllerData)bf.Deserialize(file);
		}
		catch (System.Runtime.Serialization.SerializationException e)
		{
			UnityEngine.Debug.LogError("save error: " + e.Message);
		}
		finally
		{
			file.Close();
		}

        return data;
    }

	public static void RemoveBattleData()
	{
		string filePath = Path.Combine(UnityEngine.Application.persistentDataPath, DB.GetInstance().getMd5Sum(SAVE_BATTLE_FILE_NAME));
		
		if(HasBattleData())
			File.Delete(filePath);
	}

	public static bool HasBattleData()
	{
		string filePath = Path.Combine(UnityEngine.Application.persistentDataPath, DB.GetInstance().getMd5Sum(SAVE_BATTLE_FILE_NAME));
		return File.Exists(filePath);
	}

	public static void SaveStageData(GameDataData data)
	{
		#if (UNITY_WP8 || UNITY_METRO) && !UNITY_EDITOR
		UnityEngine.Debug.Log("Not support save battle!");
		#else
		System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		string filePath = Path.Combine(UnityEngine.Application.persistentDataPath, DB.GetInstance().getMd5Sum(SAVE_STAGE_FILE_NAME));
		FileStream file = new FileStream(filePath, FileMode.Create);
		BinaryFormatter bf = new BinaryFormatter();
		try
		{
			bf.Serialize(file, data);
		}
		catch (System.Runtime.Serialization.SerializationException e)
		{
			UnityEngine.Debug.LogError("save error: " + e.Message);
		}
		finally
		{
			file.Close();
		}
		#endif
	}

	public static void RemoveStageData()
	{
		string filePath = Path.Combine(UnityEngine.Application.persistentDataPath, DB.GetInstance().getMd5Sum(SAVE_STAGE_FILE_NAME));
		
		if(HasStageData())
			File.Delete(filePath);
	}
	
	public static GameDataData LoadStageData()
	{
		string filePath = Path.Combine(UnityEngine.Application.persistentDataPath, DB.GetInstance().getMd5Sum(SAVE_STAGE_FILE_NAME));
		
		GameDataData data = new GameDataData();
		FileStream file = new FileStream(filePath, FileMode.Open);
		if(file == null || file.Length <= 0)
		{
			if(file != null)
				file.Close();
			return data;
		}
		
		try
		{
			BinaryFormatter bf = new BinaryFormatter();
			data = (GameDataData)bf.Deserialize(file);
		}
		catch (System.Runtime.Serialization.SerializationException e)
		{
			UnityEngine.Debug.LogError("save error: " + e.Message);
		}
		finally
		{
			file.Close();
		}
		
		return data;
	}
	
	public static bool HasStageData()
	{
		string filePath = Path.Combine(UnityEngine.Application.persistentDataPath, DB.GetInstance().getMd5Sum(SAVE_STAGE_FILE_NAME));
		return File.Exists(filePath);
	}

    public static bool IsCanSave(World.WorldType type)
    {
        return type == World.WorldType.HARDSTORY || type == World.WorldType.PERIOD
                || type == World.WorldType.RANK || type == World.WorldType.SIDESTORY
                || type == World.WorldType.STORY || type == World.WorldType.NORMAL;
    }
};
