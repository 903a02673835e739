/*
 * Singleton that changes scenes, either by a timed synchronous load or by an async load that goes
 * through the loading-screen scene. The real target and its parameters travel in GlobalData
 * paramToNextScene as a SwitchSceneParam, and CompletedLoading runs the second leg. While m_Fading
 * is set, new requests are dropped unless b is true. Requests accepted mid-load either rewrite the
 * loading screen's parameter or are queued in nextLevel. FadeAsync replays a queued request once
 * the current scene activates.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class AutoFade : MonoBehaviour {
	private static AutoFade m_Instance = null;
	private Material m_Material = null;
    private int  m_LevelIndex = 0;
    /// <summary>
    /// A non-empty m_LevelName wins. No method here assigns m_LevelIndex, so the index path loads
    /// build index 0.
    /// </summary>
    private string m_LevelName = string.Empty;
	private bool m_Fading = false;
    private bool m_AllowStart = false;
	private static AutoFade Instance
	{ 
		get 
		{
			if(m_Instance == null)
			{
				// AddComponent runs Awake at once, which also assigns m_Instance and marks the
				// object DontDestroyOnLoad.
				m_Instance = new GameObject("AutoFade").AddComponent<AutoFade>();
			}

			return m_Instance;
		}

	}
	
	public static bool Fading
	{
		get { return Instance.m_Fading; }
		set { Instance.m_Fading = value; }
	}

	/// <summary>
	/// Loading UI created by LoadLevelAsync that survives the loads. It is handed to UIController
	/// and destroyed when no request is pending.
	/// </summary>
	public UILoadingStatic myLoadingGO;

    private AsyncOperation m_AsyncOperation;

    /// <summary>
    /// Holds a single pending request, so a later request overwrites an earlier one.
    /// </summary>
    private LevelInfo nextLevel;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		m_Instance=this;
	}
    
    /// <summary>
    /// t climbs to 1 over aFadeOutTime seconds, then the scene loads, then t falls to 0 over
    /// aFadeInTime. For example, at 0.5 s and 60 fps each frame moves t by about 0.033, which takes
    /// about 30 frames.
    /// </summary>
    IEnumerator Fade(float aFadeOutTime, float aFadeInTime, Color aColor)
    {
        // Fade up
        float t = 0.0f;
        while (t < 1.0f)
        {
            yield return new WaitForEndOfFrame();
            t = Mathf.Clamp01(t + Time.deltaTime / aFadeOutTime);
        }

        if(m_LevelName!=string.Empty)  
            Application.LoadLevel(m_LevelName); 
        else
            Application.LoadLevel(m_LevelIndex);

        // Fade down
        while (t > 0.0f)
        {
            yield return new WaitForEndOfFrame();
            t = Mathf.Clamp01(t - Time.deltaTime / aFadeInTime);
        }
        

        m_Fading = false;
	}

	void StartFade(float aFadeOutTime, float aFadeInTime, Color aColor)
	{
		m_Fading = true;
		StartCoroutine(Fade(aFadeOutTime, aFadeInTime, aColor));
	}

    /// <summary>
    /// Polls every 0.1 s. With activation held back, Unity's progress stops at 0.9, so reaching it
    /// means the scene is ready to switch.
    /// </summary>
    IEnumerator FadeAsync(bool isStartLoading)
    {
        UIController theUI = UIController.getInstance();
        if(m_AsyncOperation == null)
        {
            SCServer.ServerError err = ErrorHandler.ErrorHandling(999);
            UIController.getInstance().showErrorPopup(err);
            yield break;
        }

        // On the leg to the loading screen, "Preparing Game" is shown once in place of
        // percentages.
        if (isStartLoading && theUI != null && theUI.uILoading != null) {
            theUI.uILoading.setProgressText("Preparing Game"); 
        }

        yield return new WaitForSeconds(.1f);

        while (m_AsyncOperation != null && m_AsyncOperation.progress < 0.9f)
        {
            if (!isStartLoading && theUI != null && theUI.uILoading != null)
            {
                // For example, progress 0.45 shows "Loading... 45%".
                theUI.uILoading.setProgressText("Loading... " + Mathf.Floor(m_AsyncOperation.progress * 100) + "%");
            }
            yield return new WaitForSeconds(.1f);
        }

        float t = 0.0f;

        m_AsyncOperation.allowSceneActivation = true;

        yield return new WaitForSeconds(.1f);
        if (!isStartLoading && theUI != null && theUI.uILoading != null) {
            theUI.uILoading.setProgressText("Initializing Game");
        }

        // Cleared before the replay below so Fading is false and the request starts rather than
        // being queued again.
        m_AsyncOperation = null;
        m_Fading = false;

        if (Instance.nextLevel.levelName != null && Instance.nextLevel.levelName != string.Empty)
        {
            LoadLevelAsync(
                Instance.nextLevel.levelName,
                Instance.nextLevel.fadeOutTime,
                Instance.nextLevel.fadeInTime,
                Instance.nextLevel.color,
                true,
                Instance.nextLevel.sceneParam,
				Instance.nextLevel.DLC
                );
            // Reset so the same request is not replayed on the next pass.
            Instance.nextLevel.levelName = string.Empty;
            Instance.nextLevel.sceneParam = null;
        }
        else if (myLoadingGO != null)
        {
            // Moves the static loading UI under UIController and gives it to UIController before
            // the wrapper is destroyed.
            UIController.getInstance().AssignLoading(myLoadingGO.myLoading);
            myLoadingGO.myLoading.transform.SetParent(UIController.getInstance().transform);
            myLoadingGO.myLoading.transform.localPosition = new Vector3(0, 0, -8);
            myLoadingGO.myLoading.GetComponent<Canvas>().worldCamera = myLoadingGO.myCamera;

            UIController.getInstance().hideLoading();
            Destroy(myLoadingGO.gameObject);
            myLoadingGO = null;

            UIController.getInstance().hideLoading();

        }
    }

    void StartFadeAsync(bool isStartLoading)
    {
        m_Fading = true;

        // Loads with activation off so FadeAsync decides when the scene switches.
        if (m_LevelName != string.Empty)
        {
            m_AsyncOperation = Application.LoadLevelAsync(m_LevelName);
            m_AsyncOperation.allowSceneActivation = false;
        }
        else
        {
            m_AsyncOperation = Application.LoadLevelAsync((int)m_LevelIndex);
            m_AsyncOperation.allowSceneActivation = false;
        }
        
        StartCoroutine(FadeAsync(isStartLoading));
    }

    /// <summary>
    /// Loads the real target with isStartLoading false, so percentages are shown. The scene's own
    /// parameter replaces the SwitchSceneParam.
    /// </summary>
    public static void CompletedLoading(string aLevelName, float aFadeOutTime, float aFadeInTime, Color aColor, bool b = false, CustomSceneParam aSceneParam = null)
    {
        if (Fading && !b) return;
        AudioController.StopBGM();
        AudioController.StopBGM2();
        AudioController.StopBGMEffect();
        GlobalData.GetInstance().paramToNextScene = aSceneParam;
        Instance.m_LevelName = aLevelName;
        aFadeOutTime = 0f;
        aFadeInTime = 0f;

        Instance.StartFadeAsync(false);
    }

    [System.Serializable]
    private struct LevelInfo
    {
        public string levelName;
        public float fadeOutTime;
        public float fadeInTime;
        public Color color;
        public bool b;
        public CustomSceneParam sceneParam;
		public bool DLC;
    }

    /// <summary>
    /// Always loads LOADING_SCREEN first and carries the real target in SAparam.
    /// </summary>
    public static void LoadLevelAsync(string aLevelName, float aFadeOutTime, float aFadeInTime, Color aColor, bool b = false, CustomSceneParam aSceneParam = null, bool DLC = true)
    {
        if (Fading && !b)
            return;

		// A passTutorial value below 2 forces DLC off.
		if (GlobalData.GetInstance ().playerProfile.passTutorial < 2) {
			DLC = false;
		}

        if (Fading)
        {
            // The loading screen has not yet read its parameter, so overwriting it redirects the
            // load to the new target.
            if (Instance.m_LevelName == ScreenId.LOADING_SCREEN)
            {
                SwitchSceneParam tParam = new SwitchSceneParam();
                tParam.nextScene = aLevelName;
                tParam.b = b;
                tParam.paramsToNextScene = aSceneParam;
				tParam.handleDLC = DLC;
                GlobalData.GetInstance().paramToNextScene = tParam;
            }
            else
            {
                Instance.nextLevel.levelName = aLevelName;
                Instance.nextLevel.fadeOutTime = aFadeOutTime;
                Instance.nextLevel.fadeInTime = aFadeInTime;
                Instance.nextLevel.color = aColor;
                Instance.nextLevel.b = b;
				Instance.nextLevel.DLC = DLC;
                Instance.nextLevel.sceneParam = aSceneParam;
            }
            return;
        }

        AudioController.StopBGM();
        AudioController.StopBGM2();
        AudioController.StopBGMEffect();

        // The prefab is instantiated only once per chain, and its camera size is matched to
        // UIController's camera.
        if (Instance.myLoadingGO == null)
        {
            Instance.myLoadingGO = (GameObject.Instantiate(Resources.Load("Prefabs/UI/LoadingUIStatic")) as GameObject).GetComponent<UILoadingStatic>();

            UIController.getInstance().showLoading();
            Instance.myLoadingGO.SetLoading(UIController.getInstance().uILoading);

            Instance.myLoadingGO.myCamera.orthographicSize = UIController.getInstance().mCamera.orthographicSize;
            Instance.myLoadingGO.myLoading.GetComponent<Canvas>().worldCamera = Instance.myLoadingGO.myCamera;
            
        }

        SwitchSceneParam SAparam = new SwitchSceneParam();
        SAparam.nextScene = aLevelName;
        SAparam.b = b;
        SAparam.paramsToNextScene = aSceneParam;
		SAparam.handleDLC = DLC;
        GlobalData.GetInstance().paramToNextScene = SAparam;

        aFadeOutTime = 0f;
        aFadeInTime = 0f;
        Instance.m_LevelName = ScreenId.LOADING_SCREEN;

        Instance.StartFadeAsync(true);
    }

	/// <summary>
	/// Synchronous path: the fade times passed in are replaced with 0.5 s each.
	/// </summary>
	public static void LoadLevel(string aLevelName, float aFadeOutTime, float aFadeInTime, Color aColor, bool b = false, CustomSceneParam aSceneParam = null){
        if (Fading && !b)
            return;
        AudioController.StopBGM();
        AudioController.StopBGM2();
        AudioController.StopBGMEffect();
        GlobalData.GetInstance().paramToNextScene = aSceneParam;
        aFadeOutTime = aFadeInTime = 0.5f      ;
        
		Instance.m_LevelName = aLevelName;
    	Instance.StartFade(aFadeOutTime, aFadeInTime,aColor);
	}
}
