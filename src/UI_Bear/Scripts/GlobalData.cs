/*
 * Holds game state for the whole session in one Unity component that persists across scenes. This
 * covers the current stage selection, partner and team ids, dates, counters, the player profile
 * and the settings. GetInstance lazily finds or creates the single GlobalData object. Awake then
 * reads the saved settings from PlayerPrefs and keeps the object alive across scene loads.
 * LoadGameSetting and SaveGameSetting move GameSetting fields to and from PlayerPrefs under fixed
 * string keys. The static Set and Get methods store Key values in PlayerPrefs and also keep them
 * in an in-memory cache on that same instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
public class GlobalData : MonoBehaviour
{
	/// <summary>
	/// Each member's name, through ToString, is both the PlayerPrefs key and the cachedPP key used
	/// by Set and the Get methods, so renaming a member leaves earlier saved values unreachable.
	/// </summary>
	public enum Key
    {
        PP_EXCHANGE_CLEAN_SELECT,
    }

	/// <summary>
	/// Assigned only inside GetInstance; Awake does not set it, so a GlobalData placed in a scene
	/// becomes the instance on the first GetInstance call, through FindObjectOfType.
	/// </summary>
	private static GlobalData mInstance = null;
	
	/// <summary>
	/// ObscuredBool and ObscuredInt come from the imported anti-cheat library and convert
	/// implicitly to and from bool and int, so callers use them like plain values.
	/// </summary>
	private ObscuredBool mCurrentIsHard = false;

	public ObscuredBool currentIsHard
	{
		get{
			return mCurrentIsHard;
		}set{
			mCurrentIsHard = value;
		}
	}
	
	/// <summary>
	/// -1 marks that no world is chosen yet; the chapter, hard chapter, stage and reading chapter
	/// fields start the same way, while team and partner ids start at 0.
	/// </summary>
	private ObscuredInt mCurrentWorld = -1;

	public ObscuredInt currentWorld
	{
		get{
			return mCurrentWorld;
		}set{
			mCurrentWorld = value;
		}
	}
	
	private ObscuredInt mCurrentChapter = -1;

	public ObscuredInt currentChapter
	{
		get{
			return mCurrentChapter;
		}set{
			mCurrentChapter = value;
		}
	}

	private ObscuredInt mCurrentHardChapter = -1;

	public ObscuredInt currentHardChapter
	{
		get{
			return mCurrentHardChapter;
		}set{
			mCurrentHardChapter = value;
		}
	}

	private ObscuredInt mCurrentStage = -1;

	public ObscuredInt currentStage
	{
		get{
			return mCurrentStage;
		}set{
			mCurrentStage = value;
		}
	}
	private ObscuredInt mCurrentTeamId = 0;

	public ObscuredInt currentTeamId
	{
		get{
			return mCurrentTeamId;
		}
		set{
			mCurrentTeamId = value;
		}
	}

	private ObscuredInt mPartnerUserId = 0;
	public ObscuredInt partnerUserId
	{
		get{
			return mPartnerUserId;
		}
		set{
			mPartnerUserId = value;
		}
	}
	private ObscuredInt mPartnerTeamId = 0;
	public ObscuredInt partnerTeamId
	{
		get{
			return mPartnerTeamId;
		}
		set{
			mPartnerTeamId = value;
		}
	}

	/// <summary>
	/// DateTime.MinValue is the starting value of all three date fields here, before anything
	/// assigns a real date.
	/// </summary>
	private DateTime mSpecialShop = DateTime.MinValue;

	public DateTime specialShop
	{
		get{
			return mSpecialShop;
		}set{
			mSpecialShop = value;
		}
	}

	private DateTime mDailyGiftDate = DateTime.MinValue;

	public DateTime dailyGiftDate
	{
		get{
			return mDailyGiftDate;
		}set{
			mDailyGiftDate = value;
		}
	}

	private DateTime mGiftDate = DateTime.MinValue;

	public DateTime giftDate
	{
		get{
			return mGiftDate;
		}set{
			mGiftDate = value;
		}
	}

    public int freeStageClean { get; set; }
    /// <summary>
    /// True for any positive count, so 0 and negative counts both read as false.
    /// </summary>
    public bool isFreeStageClean
    {
        get
        {
            return freeStageClean > 0;
        }
    }

	/// <summary>
	/// Only stored here: the code that assigns it before a scene change and the code that reads it
	/// afterwards share this one reference, which stays set until overwritten.
	/// </summary>
	private CustomSceneParam mParamToNextScene;

	public CustomSceneParam paramToNextScene
	{
		get{
			return mParamToNextScene;
		}set{
			mParamToNextScene = value;
		}
	}

	public ObscuredBool finishedMatch = false;

	private ObscuredInt mReadingStoryChapter = -1;

	public ObscuredInt readingStoryChapter
	{
		get{
			return mReadingStoryChapter;
		}set{
			mReadingStoryChapter = value;
		}
	}

	/// <summary>
	/// Has no initializer, so it is null until something assigns a list; loginDLCZip below starts
	/// null the same way.
	/// </summary>
	public List<UIChapterData> lastReadingStory;

	private ObscuredString mStageTitle = string.Empty;

	public ObscuredString stageTitle
	{
		get{
			return mStageTitle;
		}set{
			mStageTitle = value;
		}
	}

	/// <summary>
	/// The profile, settings, download info and red-dot objects are created along with the
	/// component, so these properties are non-null unless a caller assigns null.
	/// </summary>
	private PlayerProfile mPlayerProfile = new PlayerProfile();

	public PlayerProfile playerProfile
	{
		get{
			return mPlayerProfile;
		}set{
			mPlayerProfile = value;
		}
	}

	private GameSetting mGameSetting = new GameSetting();

	public GameSetting gameSetting
	{
		get{
			return mGameSetting;
		}set{
			mGameSetting = value;
		}
	}

	private DownloadingInfo mDownloadingInfo = new DownloadingInfo();

	public DownloadingInfo downloadingInfo
	{
		get{
			return mDownloadingInfo;
		}set{
			mDownloadingInfo = value;	
		}
	}

	private RedDotDisplay mRedDotDisplay = new RedDotDisplay();

	public RedDotDisplay redDotDisplay
	{
		get{
			return mRedDotDisplay;
		}set{
			mRedDotDisplay = value;
		}
	}

    private int mLoginPalPoint;
    public int loginPalPoint
    {
        get
        {
            return mLoginPalPoint;
        }
        set
        {
            mLoginPalPoint = value;
        }
    }

    // 新外拉布布助力用户统计次数（红点使用）
    private int mLoginHelpedUsers;
    public int loginHelpedUsers
    {
        get
        {
            return mLoginHelpedUsers;
        }
        set
        {
            mLoginHelpedUsers = value;
        }
    }

    private bool mHasPal;
    public bool hasPal
    {
        get
        {
            return mHasPal;
        }
        set
        {
            mHasPal = value;
        }
    }

    private List<string> mLoginDLCZip;
    public List<string> loginDLCZip
    {
        get
        {
            return mLoginDLCZip;
        }
        set
        {
            mLoginDLCZip = value;
        }
    }

    // 总共被穿的次数（前端不可使用，红点使用）
    private int mTotalBuffed;
    public int totalBuffed
    {
        get
        {
            return mTotalBuffed;
        }
        set
        {
            mTotalBuffed = value;
        }
    }

    // 总共被祝福的次数（前端不可使用，红点使用）
    private int mTotalBeBuffed;
    public int totalBeBuffed
    {
        get
        {
            return mTotalBeBuffed;
        }
        set
        {
            mTotalBeBuffed = value;
        }
    }

    public List<int> logicDLContentPackIDs = new List<int>();

    #region 每个特定账号登录后显示特定燕主站

    private ObscuredBool mFirstLogin = false;

    public ObscuredBool firstLogin
    {
        get
        {
            return mFirstLogin;
        }
        set
        {
            mFirstLogin = value;
        }
    }

    #endregion;

    #region 其他场景加载进度
    private AsyncOperation mAsyncOperation;

    public AsyncOperation asyncOperation
    {
        get { return mAsyncOperation; }
        set { mAsyncOperation = value; }
    }

    #endregion

    /// <summary>
    /// 搜索单击判定的界限滑动值
    /// </summary>
    int mDragThreshold = -1;
    /// <summary>
    /// Computed on first read and then cached. The formula is Screen.dpi / 300 * 10, truncated to
    /// int and clamped to 5..15. For example, 450 dpi gives 15, 220 dpi gives 7 (7.33 truncated),
    /// and 96 dpi gives 3, which is raised to 5; a dpi of 0 also ends at 5. The clamp keeps the
    /// result at 5 or more, so the -1 sentinel is never stored again.
    /// </summary>
    public int dragThreshold
    {
        get
        {
            if (mDragThreshold == -1)
            {
                mDragThreshold = (int)(Screen.dpi / 300.0f * 10.0f);

                if (mDragThreshold < 5) mDragThreshold = 5;
                if (mDragThreshold > 15) mDragThreshold = 15;

            }
            return mDragThreshold;
        }
    }

    private List<WorldStaticInfo> mNewWorlds = new List<WorldStaticInfo>();
    /// <summary>
    /// Reading this drains the pending list: the getter returns a copy and replaces the field with
    /// a new empty list, so a second read returns no worlds until the setter stores another list.
    /// The setter keeps the caller's own list, so later changes to that list still show on the next
    /// read. Setting null makes the next read throw, because the List copy constructor rejects
    /// null.
    /// </summary>
    public List<WorldStaticInfo> newWorld
    {
        get
        {
            var temp = new List<WorldStaticInfo>(mNewWorlds);

            mNewWorlds = new List<WorldStaticInfo>();

            return temp;
        }
        set
        {
            mNewWorlds = value;
        }
    }

    #region 移动终端测试

    public MatchResultServerData matchResultServerData;

    #endregion

    /// <summary>
    /// NonSerialized keeps this field out of Unity serialization, so it is neither saved with the
    /// object nor shown in the Inspector.
    /// </summary>
    [NonSerialized]
    public ServerReturnResultData hunterMatchResultData;

    /// <summary>
    /// Returns the cached instance if there is one; otherwise it adopts the first GlobalData found
    /// in the loaded scenes, or else creates a GameObject named GlobalData with the component. In
    /// that last case Awake runs inside AddComponent, so the settings are already loaded when the
    /// instance is returned. The static Set and Get methods call this, so using them can create the
    /// object.
    /// </summary>
    public static GlobalData GetInstance()
    {
        if (mInstance == null)
        {
            GlobalData gd = FindObjectOfType<GlobalData>();
            if(gd != null)
                mInstance = gd;
            else
                mInstance = new GameObject("GlobalData").AddComponent<GlobalData>();
        }
		return mInstance;
    }

    /// <summary>
    /// Settings are read first, and LoadGameSetting also pushes volumes to AudioController, so that
    /// controller must be reachable when this runs; DontDestroyOnLoad then keeps everything held
    /// here alive across scene changes.
    /// </summary>
    private void Awake()
    {
        LoadGameSetting();
        DontDestroyOnLoad(gameObject);
    }

    public void LoadGameSetting()
    {
        #region 加载游戏参数

        // Sets the default flick value from the physical screen width in inches. For example, 1080
        // px at 440 dpi is about 2.45 inches and gives 0.5, while a width over 4.5 inches gives
        // 0.25. A dpi of 0 makes the quotient infinite and picks 0.25. The saved flickSetting read
        // further down overrides this default, so this line must stay before it.
        mGameSetting.flickValue = Screen.width / Screen.dpi > 4.5f ? 0.25f : 0.5f;

        // Each setting is read only when its key exists, so a missing key leaves the GameSetting
        // default in place.
        if (PlayerPrefs.HasKey("BGM"))
        {
            mGameSetting.bgmValue = PlayerPrefs.GetFloat("BGM");
        }

        if (PlayerPrefs.HasKey("SFX"))
        {
            mGameSetting.sfxValue = PlayerPrefs.GetFloat("SFX");
        }

        if (PlayerPrefs.HasKey("receiveFriendInvite"))
        {

            // SaveGameSetting stores booleans as ToString text, True or False, which bool.Parse
            // accepts. Any other stored text makes bool.Parse throw FormatException, which aborts
            // the rest of this load, including the volume update at the end.
            mGameSetting.receiveFriendInvite = bool.Parse(PlayerPrefs.GetString("receiveFriendInvite"));
        }

        if (PlayerPrefs.HasKey("receiveMail"))
        {

            mGameSetting.receiveMail = bool.Parse(PlayerPrefs.GetString("receiveMail"));
        }

        if (PlayerPrefs.HasKey("elementIndicator"))
        {
            mGameSetting.elementIndicator = bool.Parse(PlayerPrefs.GetString("elementIndicator"));
        }


        if (PlayerPrefs.HasKey("specialEffects"))
        {
            mGameSetting.specialEffects = bool.Parse(PlayerPrefs.GetString("specialEffects"));
        }

        if (PlayerPrefs.HasKey("lastTeamNo"))
        {
            // lastTeamNo is written as a string, so it is read with GetString plus int.Parse
            // rather than GetInt; non-numeric text throws here.
            mGameSetting.lastTeam = int.Parse(PlayerPrefs.GetString("lastTeamNo"));

        }

        // The filter and order keys from here to partnerOrder are read but are not among the keys
        // SaveGameSetting writes.
        if (PlayerPrefs.HasKey("heroFilter"))
        {
            mGameSetting.heroFilter = PlayerPrefs.GetString("heroFilter");
        }

        if (PlayerPrefs.HasKey("heroOrder"))
        {
            mGameSetting.heroOrder = PlayerPrefs.GetString("heroOrder");
        }

		if (PlayerPrefs.HasKey("equipFilter"))
		{
			mGameSetting.equipFilter = PlayerPrefs.GetString("equipFilter");
		}
		
		if (PlayerPrefs.HasKey("equipOrder"))
		{
			mGameSetting.equipOrder = PlayerPrefs.GetString("equipOrder");
		}

        if (PlayerPrefs.HasKey("friendFilter"))
        {
            mGameSetting.friendFilter = PlayerPrefs.GetString("friendFilter");
        }

        if (PlayerPrefs.HasKey("friendOrder"))
        {
            mGameSetting.friendOrder = PlayerPrefs.GetString("friendOrder");
        }

        if (PlayerPrefs.HasKey("partnerFilter"))
        {
            mGameSetting.partnerFilter = PlayerPrefs.GetString("partnerFilter");
        }

        if (PlayerPrefs.HasKey("partnerOrder"))
        {
            mGameSetting.partnerOrder = PlayerPrefs.GetString("partnerOrder");
        }

        if (PlayerPrefs.HasKey("flickDisplay"))
        {
            mGameSetting.flickDisplay = PlayerPrefs.GetFloat("flickDisplay");
        }

        if (PlayerPrefs.HasKey("notificationEnable"))
        {

            mGameSetting.notificationEnable = PlayerPrefs.GetFloat("notificationEnable");
        }

        if (PlayerPrefs.HasKey("flickSetting"))
        {
            mGameSetting.flickValue = PlayerPrefs.GetFloat("flickSetting");
        }

        if (PlayerPrefs.HasKey("currentLanguage"))
        {

            mGameSetting.currentLanguage = PlayerPrefs.GetString("currentLanguage");
        }

        if (PlayerPrefs.HasKey("isForceFlick"))
        {
            mGameSetting.isForceFlick = bool.Parse(PlayerPrefs.GetString("isForceFlick"));
        }
        //读取上次点击爆炒按键
        if (PlayerPrefs.HasKey("isSpeedUp"))
        {
            mGameSetting.isSpeedUp = bool.Parse(PlayerPrefs.GetString("isSpeedUp"));
        }
        // Runs after every key is read, so the saved BGM and SFX values rather than the defaults
        // reach AudioController.
        AudioController.GetInstance().UpdateAudioVolume((float)mGameSetting.bgmValue, (float)mGameSetting.sfxValue);
        #endregion
    }

    /// <summary>
    /// Writes back most of the keys LoadGameSetting reads, with the same float or string encodings;
    /// PlayerPrefs.Save is not called here, whereas the static Set calls it on every write.
    /// </summary>
    public void SaveGameSetting()
    {
        #region 保存游戏参数

        PlayerPrefs.SetFloat("BGM", (float)mGameSetting.bgmValue);
        PlayerPrefs.SetFloat("SFX", (float)mGameSetting.sfxValue);
        PlayerPrefs.SetFloat("flickSetting", (float)mGameSetting.flickValue);
        PlayerPrefs.SetString("receiveFriendInvite", mGameSetting.receiveFriendInvite.ToString());
        PlayerPrefs.SetString("receiveMail", mGameSetting.receiveMail.ToString());
        PlayerPrefs.SetString("elementIndicator", mGameSetting.elementIndicator.ToString());
        PlayerPrefs.SetString("specialEffects", mGameSetting.specialEffects.ToString());
        PlayerPrefs.SetString("lastTeamNo", mGameSetting.lastTeam.ToString());
        PlayerPrefs.SetFloat("flickDisplay", (float)mGameSetting.flickDisplay);
        PlayerPrefs.SetFloat("notificationEnable", (float)mGameSetting.notificationEnable);
        PlayerPrefs.SetString("currentLanguage", mGameSetting.currentLanguage);
        PlayerPrefs.SetString("isForceFlick", mGameSetting.isForceFlick.ToString());
        PlayerPrefs.SetString("isSpeedUp", mGameSetting.isSpeedUp.ToString());

        #endregion
    }
    /// <summary>
    /// Writes any string key straight to PlayerPrefs without touching cachedPP, so a Key value
    /// already cached keeps returning its old value from the Get methods.
    /// </summary>
    public void Save(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// Dispatches on the runtime type of value. An int or float goes to its matching PlayerPrefs
    /// setter, a bool is stored as int 1 or 0, a string as itself, and any other type as its
    /// ToString text. The cache keeps the original object rather than the stored form, and
    /// PlayerPrefs.Save runs after each call. A null value throws at GetType before anything is
    /// written.
    /// </summary>
    public static void Set(Key key,object value)
    {
        if(value.GetType() == typeof(int))
            PlayerPrefs.SetInt(key.ToString(),(int)value);
        else if (value.GetType() == typeof(string))
            PlayerPrefs.SetString(key.ToString(), (string)value);
        else if (value.GetType() == typeof(float))
            PlayerPrefs.SetFloat(key.ToString(), (float)value);
        else if (value.GetType() == typeof(bool))
            PlayerPrefs.SetInt(key.ToString(),(bool)value ? 1 : 0);
        else
            PlayerPrefs.SetString(key.ToString(), value.ToString());

        // The Get methods return this cached object ahead of PlayerPrefs, so it must be refreshed
        // on every write.
        if(GetInstance().cachedPP.ContainsKey(key))
        {
            GetInstance().cachedPP[key] = value;
        }
        else
        {
            GetInstance().cachedPP.Add(key,value);
        }

        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// An instance field, reached from the static methods through GetInstance. The getters unbox
    /// entries directly, so a key must be read with the getter that matches the type given to Set.
    /// For example, Set(key, 3) followed by GetFloat(key) throws InvalidCastException, because a
    /// boxed int does not unbox to float.
    /// </summary>
    public Dictionary<Key,object> cachedPP = new Dictionary<Key,object>();

    /// <summary>
    /// Checks the cache first, then PlayerPrefs. A missing key is first written with the default
    /// through Set, which also caches it. A key found only in PlayerPrefs is read from there on
    /// every call and never added to the cache. GetFloat, GetString and GetBool follow the same
    /// steps.
    /// </summary>
    public static int GetInt(Key key,int defaultValue = 0)
    {
        if(GetInstance().cachedPP.ContainsKey(key))
        {
            return (int)GetInstance().cachedPP[key];
        }

        if(!PlayerPrefs.HasKey(key.ToString()))
        {
            Set(key,defaultValue);
        }

        return PlayerPrefs.GetInt(key.ToString(),defaultValue);
    }
    
    public static float GetFloat(Key key,float defaultValue = 0)
    {
        if(GetInstance().cachedPP.ContainsKey(key))
        {
            return (float)GetInstance().cachedPP[key];
        }

        if(!PlayerPrefs.HasKey(key.ToString()))
        {
            Set(key,defaultValue);
        }

        return PlayerPrefs.GetFloat(key.ToString(),defaultValue);
    }

    public static string GetString(Key key,string defaultValue = "")
    {
        if(GetInstance().cachedPP.ContainsKey(key))
        {
            return (string)GetInstance().cachedPP[key];
        }

        if(!PlayerPrefs.HasKey(key.ToString()))
        {
            Set(key,defaultValue);
        }

        return PlayerPrefs.GetString(key.ToString(),defaultValue);
    }

    public static bool GetBool(Key key,bool defaultValue = false)
    {
        if(GetInstance().cachedPP.ContainsKey(key))
        {
            return (bool)GetInstance().cachedPP[key];
        }

        if(!PlayerPrefs.HasKey(key.ToString()))
        {
            Set(key,defaultValue);
        }

        // Set stores bools as 1 or 0, so any positive stored int reads as true, and 0 or a
        // negative int reads as false.
        return PlayerPrefs.GetInt(key.ToString(), (defaultValue ? 1 : 0)) > 0 ? true : false;
    }
}
