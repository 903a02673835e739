using System.Linq;
using UnityEngine;

/// <summary>
/// The game's data for this session: the runtime DB built from the player's synced data, and the managers over it.
/// </summary>
public class RuntimeData : MonoBehaviour
{
    public static RuntimeData _instance = null;

    public RuntimeDB db;
    public HeroManager _heroManager;
    public UserSaveData userSave = new UserSaveData();

    /// <summary>From when the daily gift can be collected again (the synced dailyGift row).</summary>
    public System.DateTime dailyGiftTime
    {
        get { return DB.GetInstance().GetList<DailyGiftData>("dailyGift").Select(g => g.nextDate).FirstOrDefault(); }
    }
    public HeroBagMode heroBagMode;
    public EquipmentBagMode equipmentBagMode;
    /// <summary>The partner selection lists every partner, not only the friends.</summary>
    public bool isShowMorePartner;

    /// <summary>How much a hero's attributes grow at each limit break (a share of them).</summary>
    public float breakAttritebuteIncrement
    {
        get { return Game.GetConfigValue<float>("breakAttributeIncrement"); }
    }

    /// <summary>How many boosts a limit break adds to each attribute.</summary>
    public int breakBoostIncrement
    {
        get { return Game.GetConfigValue<int>("breakBoostIncrement"); }
    }

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
        db = iMono.CreateGameObject<RuntimeDB>("RuntimeDB", transform);
    }

    /// <summary>The gift box changed: the red dots (the gift box's among them) are counted again.</summary>
    public void OnGiftDataUpdated()
    {
        EventManager.GetInstance().dispatchEvent(new SyncEvent(SyncEvent.SYNC_RED_DOT_DISPLAY));
    }

    /// <summary>Forgets the session's data (the game restarts from the cover page).</summary>
    public static void Reset()
    {
        if (_instance != null)
        {
            Destroy(_instance.gameObject);
        }
        _instance = null;
    }
}
