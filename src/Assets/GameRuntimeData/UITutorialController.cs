using UnityEngine;

/// <summary>
/// Where the player is in the tutorials.
/// </summary>
public class UITutorialController : MonoBehaviour
{
    private static UITutorialController mInstance = null;

    public static UITutorialController GetInstance()
    {
        if (mInstance == null)
        {
            UITutorialController tc = FindObjectOfType<UITutorialController>();
            if (tc != null)
                mInstance = tc;
            else
                mInstance = new GameObject("UITutorialController").AddComponent<UITutorialController>();
        }
        return mInstance;
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>The player's step, as their synced record has it (passTutorial 0: the basic tutorial, 1: drawing a card, 2: passed).</summary>
    public TutorialState state
    {
        get
        {
            UserSyncData user = DB.GetInstance().getUser();
            if (user == null || user.passTutorial >= 2)
                return TutorialState.NONE;
            return user.passTutorial == 0 ? TutorialState.BASIC_TUTORIAL : TutorialState.DRAW_CARD;
        }
    }

    public bool isTutorial
    {
        get { return state != TutorialState.NONE; }
    }
}
