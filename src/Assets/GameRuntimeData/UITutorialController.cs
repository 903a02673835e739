using UnityEngine;

/// <summary>
/// Where the player is in the tutorials; the tutorial screens set the state as they run.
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

    public TutorialState state = TutorialState.NONE;

    public bool isTutorial
    {
        get { return state != TutorialState.NONE; }
    }
}
