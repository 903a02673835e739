/*
 * Acts as the per-scene UI hub. Awake publishes the instance returned by getInstance, preloads a
 * pool of tap particle effects and one drag particle, and sets the frame rate and sleep policy.
 * Popups are built on first access by property getters from UIResource prefabs and then cached.
 * Show methods point a popup's Canvas at a camera, reparent it, activate it, call Show and push it
 * onto popupList; hide methods call Hide, deactivate it and pop the last entry. Update drives the
 * touch effects and sends Escape to the topmost active popup or to the overridable onClickBack,
 * while showErrorPopup turns server errors into alerts that retry, restart or open the update
 * link.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIController : iMono
{		
    /// <summary>
    /// The value in currentScene picks the coordinate space for the touch effects: BATTLE places
    /// them in this object's local RectTransform space, and every other value uses mCamera world
    /// space. restartGame also compares it against COVER.
    /// </summary>
    public enum SceneID : int { NO = 0, COVER, MAIN, BATTLE, LOADING, STORY, MINI_GAME , NEWTUTORIAL };
	
	/// <summary>
	/// Starts as NO. Update, PlayTapEffect and restartGame read it to choose their branch.
	/// </summary>
	public SceneID currentScene = SceneID.NO;
    
    public Transform TapEffectPrefab;	
    /// <summary>
    /// Pool of tap effect instances. An inactive entry counts as free. Awake fills it and
    /// PlayTapEffect adds to it when every entry is busy; the shown code never removes from it.
    /// </summary>
    private List<Transform> TapEffectList;
    /// <summary>
    /// Seconds an effect stays active before End deactivates it and returns it to the pool.
    /// </summary>
    private float TapEffectTime = 1.0f;
    /// <summary>
    /// Instances created up front in Awake. With 8, a ninth tap landing within one TapEffectTime of
    /// the first eight makes PlayTapEffect instantiate and keep a ninth instance.
    /// </summary>
    private int TapEffectPreloadCount = 8;

    /// <summary>
    /// Awake overwrites this prefab reference with a live instance, so after Awake the field holds
    /// the scene object that Update moves, plays and stops.
    /// </summary>
    public Transform DragEffectPrefab;
    private int DragEffectPreloadCount = 1;

    /// <summary>
    /// Assigned as worldCamera on the Canvases of popups shown through this controller, and used by
    /// ScreenToWorldPoint outside battle.
    /// </summary>
    public Camera mCamera;   
	
    /// <summary>
    /// Toggled by setColliderEnable; a null value is tolerated there.
    /// </summary>
    public GameObject collider;

    protected string palGainAlert = string.Empty;

    #region Add
    /// <summary>
    /// Stack of shown popups in the order they were shown, with the top at the end. It is created
    /// in Awake, and AddPopupList and RemovePopupList only ever work on its last slot.
    /// </summary>
    private List<UI> popupList;
    public List<UI> GetPopupList()
    {
        // Returns the live list, so caller changes alter the back-button stack. Before Awake has
        // run, a new empty list comes back instead.
        if (popupList != null)
            return popupList;
        else
            return new List<UI>();
    }
    #endregion

    #region Loading
    protected UILoading mUILoading;
    public void AssignLoading(UILoading _t)
    {
        mUILoading = _t;
    }

    #endregion

    #region AlertPopup
    private UIAlertPopup mUIAlertPopup;
    /// <summary>
    /// The first read instantiates the prefab and caches its UIAlertPopup. Unlike the tree dialog
    /// getter, it sets neither camera nor parent; both showAlertPopup overloads set them on every
    /// show.
    /// </summary>
    public UIAlertPopup uIAlertPopup
    {
        get
        {
            if (mUIAlertPopup == null)
            {
                mUIAlertPopup = ((Transform)Instantiate(UIResource.GetInstance().uIAlertPopup)).GetComponent<UIAlertPopup>();
            }
            return mUIAlertPopup;
        }
    }

    private UIAlertPopup_Video mIAlertPopup_video;
    /// <summary>
    /// Same lazy pattern as uIAlertPopup but for the video variant. Camera and parent are applied
    /// by showAlertPopup_video each time it runs.
    /// </summary>
    public UIAlertPopup_Video uIAlertPopup_video
    {
        get
        {
            if (mIAlertPopup_video == null)
            {
                mIAlertPopup_video = ((Transform)Instantiate(UIResource.GetInstance().uIAlertPopup_video)).GetComponent<UIAlertPopup_Video>();
            }
            return mIAlertPopup_video;
        }
    }    
    #endregion

    #region tree dialog
    private UITreeDialog mUITreeDialog;
    /// <summary>
    /// Camera, parent and depth are set once, when the dialog is created. This is why
    /// showTreeDialog only activates the dialog and never reparents it.
    /// </summary>
    public UITreeDialog uITreeDialog
    {
        get
        {
            if (mUITreeDialog == null)
            {
                mUITreeDialog = ((Transform)Instantiate(UIResource.GetInstance().uITreeDialog)).GetComponent<UITreeDialog>();
                mUITreeDialog.transform.GetComponent<Canvas>().worldCamera = mCamera;
                mUITreeDialog.transform.SetParent(transform);
                // A z of -9 puts the dialog one unit further along negative z than the loading
                // screen, which showLoading places at -8.
                mUITreeDialog.transform.localPosition = new Vector3(0, 0, -9);
            }
            return mUITreeDialog;
        }
    }
    #endregion

    #region WebView
    private oAuthConnection mUIWebview;
    /// <summary>
    /// Built from the same prefab as uIWebviewFullScreen but cached as a separate instance.
    /// showWebviewPopup moves it to the caller's camera and parent.
    /// </summary>
    public oAuthConnection uIWebview
    {
        get
        {
            if (mUIWebview == null)
            {
                mUIWebview = ((Transform)Instantiate(UIResource.GetInstance().mUIWebview)).GetComponent<oAuthConnection>();
                mUIWebview.transform.GetComponent<Canvas>().worldCamera = mCamera;
                mUIWebview.transform.SetParent(transform);
                mUIWebview.transform.localPosition = new Vector3(0, 0, -9);
            }
            return mUIWebview;
        }
    }
    #endregion

    #region Shop Buy Diamond
    private UIShopBuyDiamond mUIShopBuyDiamondPopup;
    /// <summary>
    /// Lazily created and placed like the tree dialog. showBuyDiamondPopup then reapplies the
    /// camera and parent on every show.
    /// </summary>
    public UIShopBuyDiamond uIShopBuyDiamondPopup
    {
        get
        {
            if (mUIShopBuyDiamondPopup == null)
            {
                mUIShopBuyDiamondPopup = ((Transform)Instantiate(UIResource.GetInstance().uIShopBuyDiamondPopup)).GetComponent<UIShopBuyDiamond>();
                mUIShopBuyDiamondPopup.transform.GetComponent<Canvas>().worldCamera = mCamera;
                mUIShopBuyDiamondPopup.transform.SetParent(transform);
                mUIShopBuyDiamondPopup.transform.localPosition = new Vector3(0, 0, -9);
            }
            return mUIShopBuyDiamondPopup;
        }
    }
    #endregion

    #region Initialization
    /// <summary>
    /// Subclasses that override this must call base.Awake. Without it, mInstance, popupList, the
    /// tap pool and the live drag instance all stay unset.
    /// </summary>
    protected virtual void Awake()
    {
        mInstance = this;
        popupList = new List<UI>();
        TapEffectList = new List<Transform>();

        // Each preloaded effect gets popup sorting and is left inactive, which marks it as free
        // for PlayTapEffect.
        for (var i = 0; i < TapEffectPreloadCount; i++)
        {
            Transform particle = Instantiate(TapEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
            for (int j = 0; j < particle.childCount; j++)
            {
                // Every direct child must have a Renderer. Order 999 on the Popup layer draws the
                // effect above other sprites on that layer that have a lower order.
                particle.GetChild(j).GetComponent<Renderer>().sortingOrder = 999;
                particle.GetChild(j).GetComponent<Renderer>().sortingLayerName = "Popup";
            }
            particle.gameObject.SetActive(false);
            TapEffectList.Add(particle);
        }


        // After this line the prefab reference is gone; all later drag handling works on this
        // single instance.
        DragEffectPrefab = Instantiate(DragEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity) as Transform;        
        DragEffectPrefab.GetComponent<Renderer>().sortingOrder = 999;
        DragEffectPrefab.GetComponent<Renderer>().sortingLayerName = "Popup";
        // The instance is kept active but stopped, so Update only needs to call Play and Stop
        // instead of toggling the GameObject.
        DragEffectPrefab.gameObject.SetActive(true);        
        DragEffectPrefab.GetComponent<ParticleSystem>().Stop();

        // Targets 30 frames per second and keeps the screen from dimming while this controller
        // exists.
        Application.targetFrameRate = 30;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// Set by each Awake, so the most recently awakened controller wins. getInstance returns null
    /// until some Awake has run.
    /// </summary>
    protected static UIController mInstance = null;
    public static UIController getInstance()
    {
        return mInstance;
    }

    public void showLoading()
    {
        // Does nothing while MainUILoadingController reports it is showing. Otherwise it reparents
        // on every call, but it only activates, shows and pushes when the screen is inactive, so
        // repeated calls push a single entry.
        if (MainUILoadingController.isShowing==false)
        {
            uILoading.GetComponent<Canvas>().worldCamera = mCamera;
            uILoading.transform.SetParent(transform);
            uILoading.transform.localPosition = new Vector3(0, 0, -8);
            if (!uILoading.gameObject.activeSelf)
            {
                uILoading.gameObject.SetActive(true);
                uILoading.Show();
                AddPopupList(uILoading);
            }
        }
    }

    public void hideLoading()
    {
        // Only acts while the loading screen is active. RemovePopupList pops whatever is last, so
        // hides must come in the reverse order of shows for the stack to stay matched.
        if (uILoading != null && uILoading.gameObject.activeSelf == true)
        {
            uILoading.Hide();
            RemovePopupList();
            uILoading.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Set from outside this class. showLoading needs it non-null; hideLoading and
    /// setLoadingProgressText check for null first.
    /// </summary>
    public UILoading uILoading;
    public UIDownloadPopup uIDownloading;

    public void hideDownloading()
    {
        // Pops the last stack entry even if the download popup is not on top.
        uIDownloading.Hide();
        uIDownloading.gameObject.SetActive(false);
        RemovePopupList();
    }
    /// <summary>Queues the downloadable content that is not on the device yet; true when there is any.</summary>
    public bool HandleDLC()
    {
        // The loop does not stop at the first new item: every entry that the download records fail
        // to match is handed to LoadBanner, and the flag only records whether any were found.
        bool newAssetFound = false;
        foreach (DlContentSyncData dlc in DB.GetInstance().GetAllDLContent())
        {
            if (!Game.runtimeData.db.downloadRecordCollection.IsMatchRecord(dlc))
            {
                AssetBundleController.GetInstance().LoadBanner(dlc.file);
                newAssetFound = true;
            }
        }
        return newAssetFound;
    }

    public bool isDownloadPopupShown()
    {
        // Reads the GameObject's own active flag and ignores its parents; isDownloadPopupHidden
        // returns the exact opposite.
        return uIDownloading.gameObject.activeSelf;
    }
    public bool isDownloadPopupHidden()
    {
        return !uIDownloading.gameObject.activeSelf;
    }
    protected virtual void Start()
    {
    }	

    public void showDownloadPopup(Camera camera, Transform parent, UIDownloadPopup.AlertPopupButtonCallback callback)
    {
        // Uses the caller's camera and parent rather than mCamera and this transform. Setup runs
        // before setupTutorial and Show so both see the new callback.
        uIDownloading.GetComponent<Canvas>().worldCamera = camera;
        uIDownloading.transform.SetParent(parent);
        uIDownloading.gameObject.SetActive(true);
        uIDownloading.Setup(callback);
        uIDownloading.setupTutorial();
        uIDownloading.Show();
        AddPopupList(uIDownloading);
    }

    #endregion

    #region UIWebview

    public void showWebviewPopup(Camera camera, Transform parent, string URL, string content = "", oAuthConnection.oAuthCallBack oauthCallback = null, oAuthConnection.CloseCallback closeCallback = null, bool isFullScreen = false)
    {
        // The full-screen flag is stored on the component and also passed to Setup, before Show
        // runs.
        uIWebview.GetComponent<Canvas>().worldCamera = camera;
        uIWebview.transform.SetParent(parent);
        uIWebview.gameObject.SetActive(true);
        uIWebview.isFullScreen = isFullScreen;
    	uIWebview.Setup(content, URL, oauthCallback, closeCallback, isFullScreen);
        uIWebview.Show();
        AddPopupList(uIWebview);
    }

    #endregion


    #region Buy Diamond Popup

    public void showBuyDiamondPopup()
    {
        uIShopBuyDiamondPopup.GetComponent<Canvas>().worldCamera = mCamera;
        uIShopBuyDiamondPopup.transform.SetParent(transform);
        uIShopBuyDiamondPopup.gameObject.SetActive(true);
        // The diamond list is fetched again on every show, so the popup reflects the current IAP
        // table.
        uIShopBuyDiamondPopup.setIAPData(Game.runtimeData.db.iapTable.GetDiamondList(false));
        uIShopBuyDiamondPopup.Show(true);
        AddPopupList(uIShopBuyDiamondPopup);
    }

    public void hideBuyDiamondPopup(bool showSuccessPopup)
    {
        // The success alert is shown only after the diamond entry is popped, so the alert takes
        // its place at the top of the stack.
        uIShopBuyDiamondPopup.Hide();
        uIShopBuyDiamondPopup.gameObject.SetActive(false);
        RemovePopupList();

        if (showSuccessPopup)
        {
            // The null is cast so the call binds to the single-button overload. An untyped null
            // third argument would also fit the two-button overload's string parameter.
            showAlertPopup(StringDefine.DIAMOND_BUY_SUCCESS_POPUP, StringDefine.OK, (UIAlertPopup.AlertPopupButtonCallback)null);
        }
    }

    #endregion



    #region Alert Popup

	public void showAlertPopup(string mainText, string centreButtonText, UIAlertPopup.AlertPopupButtonCallback centreButtonCallback = null, string buttonSound = "")
	{
        // Both overloads reuse one cached popup. Showing it while it is already visible runs Setup
        // again on the same object and pushes a second stack entry.
        uIAlertPopup.GetComponent<Canvas>().worldCamera = mCamera;
        uIAlertPopup.transform.SetParent(transform);
        uIAlertPopup.gameObject.SetActive(true);
        uIAlertPopup.Setup(mainText, 
                           centreButtonText, 
                           centreButtonCallback,
                           buttonSound);
        uIAlertPopup.Show();
        AddPopupList(uIAlertPopup);
    }
	
	public void showAlertPopup(string mainText, string leftButtonText, string rightButtonText, UIAlertPopup.AlertPopupButtonCallback leftButtonCallback = null, UIAlertPopup.AlertPopupButtonCallback rightButtonCallback = null, string buttonSound1 = "", string buttonSound2 = "", int videoType = -1)
	{
        uIAlertPopup.GetComponent<Canvas>().worldCamera = mCamera;
        uIAlertPopup.transform.SetParent(transform);
        uIAlertPopup.gameObject.SetActive(true);
        // Passes the texts, callbacks and sounds for both buttons; videoType is taken but not
        // forwarded.
        uIAlertPopup.Setup(mainText, 
                           leftButtonText, 
                           leftButtonCallback, 
                           rightButtonText, 
                           rightButtonCallback,
                           buttonSound1,
                           buttonSound2);
        uIAlertPopup.Show();
        AddPopupList(uIAlertPopup);
    }

    public void showAlertPopup_video(string mainText, string leftButtonText, string rightButtonText, UIAlertPopup_Video.AlertPopupButtonCallback leftButtonCallback = null, UIAlertPopup_Video.AlertPopupButtonCallback rightButtonCallback = null, string buttonSound1 = "", string buttonSound2 = "", int videoType = -1)
    {
        uIAlertPopup_video.GetComponent<Canvas>().worldCamera = mCamera;
        uIAlertPopup_video.transform.SetParent(transform);
        uIAlertPopup_video.gameObject.SetActive(true);
        // Unlike the plain alert, this version forwards videoType to Setup.
        uIAlertPopup_video.Setup(mainText, 
                           leftButtonText, 
                           leftButtonCallback, 
                           rightButtonText, 
                           rightButtonCallback,
                           buttonSound1,
                           buttonSound2,
                           videoType);
        uIAlertPopup_video.Show();
        AddPopupList(uIAlertPopup_video);
    }
    #endregion

    #region WebviewPopup
    private oAuthConnection mUIWebviewFullScreen;
    /// <summary>
    /// A second instance built from the same prefab as uIWebview, flagged full screen once at
    /// creation. hideUIWebviewPopup does not touch it.
    /// </summary>
    public oAuthConnection uIWebviewFullScreen
    {
        get
        {
            if (mUIWebviewFullScreen == null)
            {
                mUIWebviewFullScreen = ((Transform)Instantiate(UIResource.GetInstance().mUIWebview)).GetComponent<oAuthConnection>();
                mUIWebviewFullScreen.transform.GetComponent<Canvas>().worldCamera = mCamera;
                mUIWebviewFullScreen.transform.SetParent(transform);
                mUIWebviewFullScreen.transform.localPosition = new Vector3(0, 0, -9);
                mUIWebviewFullScreen.isFullScreen = true;
            }
            return mUIWebviewFullScreen;
        }
    }
    public void hideAlertPopup()
    {
        // Works like the other hide methods: Hide, deactivate, then pop the last stack entry.
        uIAlertPopup.Hide();
        uIAlertPopup.gameObject.SetActive(false);
        RemovePopupList();
    }

    public void hideAlertPopup_video()
    {
        uIAlertPopup_video.Hide();
        uIAlertPopup_video.gameObject.SetActive(false);
        RemovePopupList();
    }

    public void hideUIWebviewPopup()
    {
        uIWebview.Hide();
        uIWebview.gameObject.SetActive(false);
        RemovePopupList();
    }
    #endregion

    #region Server Error Api

    public void showErrorPopup(SCServer.ServerError serverError, UIAlertPopup.AlertPopupButtonCallback callback1 = null, UIAlertPopup.AlertPopupButtonCallback callback2 = null)
    {
        // Calls onError on the socket controller first, and only when one exists.
        if (SocketController.haveInstance())
        {
            SocketController.instance.onError();
        }

        Camera camera = mCamera;
        Transform parent = transform;

        Debug.Log("showErrorPopup " + (serverError != null ? serverError.errorHandleCode + serverError.message : string.Empty));

        ErrorHandler.ErrorHandle errorHandleCode;
        int errorCode;
        string popupMsg = string.Empty;
        // A null error is handled as RETRY with code 1006. No RETRY branch matches 1006, so it
        // ends in the generic CONNECTION_ERROR message with a retry button. This also means that
        // every branch that reads serverError fields runs with a non-null error.
        if (serverError == null)
        {
            errorHandleCode = ErrorHandler.ErrorHandle.RETRY;
            errorCode = 1006;
        }
        else
        {
            errorHandleCode = serverError.errorHandleCode;
            errorCode = serverError.errorCode;
        }

		// Handle values not listed below show no popup at all.
		switch(errorHandleCode)
		{
		case ErrorHandler.ErrorHandle.HANDLE_BY_YOURSELF:
			// For this code, the server message becomes the format string, with errorCode as
			// argument {0}; SERVER_MAINTAINANCE is used when the message is null. Pressing OK
			// restarts the game, whereas other codes show the log-id message and call callback1.
			if (errorCode == 3994) {
				showAlertPopup(string.Format( (serverError.message != null ? serverError.message : StringDefine.SERVER_MAINTAINANCE), serverError.errorCode), StringDefine.OK, restartGame, string.Empty);
			} else {
				showAlertPopup (string.Format (StringDefine.SPECIAL_ERROR_WITH_LOGID, serverError.errorCode), StringDefine.OK, callback1, string.Empty);
			}
			break;

		case ErrorHandler.ErrorHandle.RETRY:
			// In this case every button calls ServerConnection.RetryRequest, and the caller's
			// callbacks are ignored. Each code only picks the message text.
			if(errorCode == 2999)
			{
				showAlertPopup(StringDefine.ERROR_DEVICE_NO_NETWORK + popupMsg, StringDefine.RETRY, ServerConnection.GetInstance().RetryRequest, string.Empty);
			}
			else if(errorCode == 2996)
			{
				showAlertPopup(StringDefine.CONNECTION_ERROR_4, StringDefine.RETRY, ServerConnection.GetInstance().RetryRequest, string.Empty);
			}
			else if(errorCode == 2995)
			{
				showAlertPopup(StringDefine.CONNECTION_ERROR_5, StringDefine.RETRY, ServerConnection.GetInstance().RetryRequest, string.Empty);
			}
			else if(errorCode == 2994)
			{
				showAlertPopup(StringDefine.CONNECTION_ERROR_6, StringDefine.RETRY, ServerConnection.GetInstance().RetryRequest, string.Empty);
			}
			else if(errorCode == 2993)
			{
				showAlertPopup(StringDefine.CONNECTION_ERROR_7, StringDefine.RETRY, ServerConnection.GetInstance().RetryRequest, string.Empty);
			}
			else if(errorCode == 2980)
			{
				showAlertPopup(StringDefine.CONNECTION_ERROR_8, StringDefine.RETRY, ServerConnection.GetInstance().RetryRequest, string.Empty);
			}
			else if(errorCode == 2998)
			{
				showAlertPopup(StringDefine.CONNECTION_ERROR_2, StringDefine.RETRY, ServerConnection.GetInstance().RetryRequest, string.Empty);
			}
			else if(errorCode == 2997)
			{
				showAlertPopup(StringDefine.CONNECTION_ERROR_3, StringDefine.RETRY, ServerConnection.GetInstance().RetryRequest, string.Empty);
			}
			else if(errorCode == 2000)
			{
				// Looks up a localized string by key and falls back to the inline text.
				showAlertPopup(StringDefine.GetString("SERVER_DATA_ERROR", "資料錯誤，請盡快聯絡客戶服務中心。"), StringDefine.RETRY, ServerConnection.GetInstance().RetryRequest, string.Empty);
			}
			else
			{
				// For codes not matched above, the handle's enum name is appended to the generic
				// text.
				showAlertPopup(StringDefine.CONNECTION_ERROR + errorHandleCode + " " + popupMsg, StringDefine.RETRY, ServerConnection.GetInstance().RetryRequest, string.Empty);
			}
			break;

		case ErrorHandler.ErrorHandle.OTHERS:
			// Codes 3001 and 996 restart the game. Any other code shows the log-id message and
			// calls callback1.
			if(errorCode == 3001)
			{
				showAlertPopup(StringDefine.GAME_ERROR_NEED_RESTART + popupMsg, StringDefine.OK, restartGame, string.Empty);
			}
			else if(errorCode == 996)
			{
				showAlertPopup(StringDefine.ALERT_JALNOREX_LINKAGE_FAILED, StringDefine.OK, restartGame, string.Empty);
			}
			else 
			{
				showAlertPopup (string.Format (StringDefine.SPECIAL_ERROR_WITH_LOGID, serverError.errorCode), StringDefine.OK, callback1, string.Empty);
			}
			break;

        case ErrorHandler.ErrorHandle.RESET:
        case ErrorHandler.ErrorHandle.RETRY_LATER:
            // RESET and RETRY_LATER share every branch, and every branch restarts the game. The
            // short tags added to GAME_ERROR_RESTART_2 tell apart which code produced that shared
            // message.
            if (errorCode == 1001)
            {
                showAlertPopup(StringDefine.GAME_TOKEN_EXPIRED + popupMsg, StringDefine.OK, restartGame, string.Empty);
            }
            else if (errorCode == 1002)
            {
                showAlertPopup(StringDefine.GAME_ERROR_NEED_RESTART + popupMsg, StringDefine.OK, restartGame, string.Empty);
            }
            else if (errorCode == 1003)
            {
                showAlertPopup(StringDefine.GAME_ERROR_RESTART_2 + " IR " + popupMsg, StringDefine.OK, restartGame, string.Empty);
            }
            else if (errorCode == 2000)
            {
                showAlertPopup(StringDefine.GAME_ERROR_RESTART_2 + " UE " + popupMsg, StringDefine.OK, restartGame, string.Empty);
            }
            else if (errorCode == 1006)
            {
                showAlertPopup(StringDefine.GAME_ERROR_RESTART_2 + " CE " + popupMsg, StringDefine.OK, restartGame, string.Empty);
            }
            else if (errorCode == 1005)
            {
                showAlertPopup(StringDefine.GAME_ERROR_RESTART_2 + " P " + popupMsg, StringDefine.OK, restartGame, string.Empty);
            }
            else if (errorCode == 1004)
            {
                showAlertPopup(StringDefine.ALERT_MULTIPLE_ACCOUNTS_LOGGING_IN + popupMsg, StringDefine.OK, restartGame, string.Empty);
            }
            else if (errorCode == 2998)
            {
                showAlertPopup(StringDefine.CONNECTION_ERROR_2, StringDefine.OK, restartGame, string.Empty);
            }
            else if (errorCode == 2997)
            {
                showAlertPopup(StringDefine.CONNECTION_ERROR_3, StringDefine.OK, restartGame, string.Empty);
            }
            else
            {
                // The RESET name is appended for both handle values that reach this branch.
                showAlertPopup(StringDefine.GAME_ERROR_RESTART_2 + popupMsg + ErrorHandler.ErrorHandle.RESET, StringDefine.OK, restartGame, string.Empty);
            }
            break;

        case ErrorHandler.ErrorHandle.APPSTORE:
            // If the build flag on ServerConnection is set, the player is sent back through a
            // restart; otherwise OK goes to GotoUpdateLink.
            if (ServerConnection.isSamsungBuild)
            {
                showAlertPopup(StringDefine.SAMSUNG_FORCE_UPDATE + popupMsg, StringDefine.OK, restartGame, string.Empty);
            }
            else
            {
                showAlertPopup(StringDefine.CLIENT_VERSION_NOT_UPDATE + popupMsg, StringDefine.OK, GotoUpdateLink, string.Empty);
            }
            break;

        case ErrorHandler.ErrorHandle.RETRY_DOWNLOAD:
            // Retries through callback1. PromptDownloadError, for example, passes ReloadPrefab.
            showAlertPopup(StringDefine.ERROR_CANNOT_DOWNLOAD + popupMsg, StringDefine.RETRY, callback1, string.Empty);
            break;
        }
    }
    #endregion

    public void restartGame()
    {
        Debug.Log("restartGame");
        // Clears runtime data, the server token and pending request, and the stage and statistics
        // singletons, all before the scene change so the cover page starts fresh.
        RuntimeData.Reset();
        ServerConnection.GetInstance().RemoveToken();
		ServerConnection.GetInstance ().ResetRequest ();
        StageDataLoader.DestroyMe();
        StatisticController.DestroyMe();
        
        // From any other scene it fades to the cover page. On the cover itself it reloads directly
        // through SceneManager.
        if (currentScene != SceneID.COVER)
            AutoFade.LoadLevel(ScreenId.COVER_PAGE, 0.0f, 0f, new Color(0f, 0f, 0f), false, null);
        else
            UnityEngine.SceneManagement.SceneManager.LoadScene(ScreenId.COVER_PAGE);

        // LoadScene finishes at the end of the frame, so this disconnect still runs in the current
        // frame.
        SocketController.instance.disconnect();
    }


    protected virtual void Update()
	{
        #region TouchEffect
        // Only touch index 0 drives the effects; a touch-down spawns a tap effect and starts the
        // drag trail.
        if (Common.GetTouchCount() > 0)
        {
            if (Common.IsTouchDown(0))
            {
                Vector3 touchPos;
                // In battle, screen pixels become offsets from the screen centre, scaled to this
                // RectTransform.
                if (currentScene == SceneID.BATTLE)
                {
                    touchPos = Common.GetTouchPosition(0);
                    // Example: on a 1080x1920 screen, a touch at (810, 480) gives xLocal 0.25 and
                    // yLocal -0.25. With a sizeDelta of 720x1280 the effect lands at local (180,
                    // -320).
                    float xLocal = (touchPos.x - Screen.width / 2f) / Screen.width;
                    float yLocal = (touchPos.y - Screen.height / 2f) / Screen.height;
                    touchPos = new Vector2(xLocal * this.GetComponent<RectTransform>().sizeDelta.x, yLocal * this.GetComponent<RectTransform>().sizeDelta.y);
                }
                else
                    touchPos = mCamera.ScreenToWorldPoint(Common.GetTouchPosition(0));
                PlayTapEffect(touchPos);

                if (currentScene == SceneID.BATTLE)
                {
                    // The drag instance is reparented on each battle touch-down so that the
                    // localPosition writes in the hold branch use this transform.
                    DragEffectPrefab.SetParent(transform);
                    DragEffectPrefab.transform.localPosition = new Vector3(touchPos.x, touchPos.y, 0);
                }                    
                else
                    DragEffectPrefab.transform.position = new Vector3(touchPos.x, touchPos.y, 0);
                // The particle cap is 1000 while a touch is active; touch-up drops it to 0 and
                // stops the system.
                DragEffectPrefab.GetComponent<ParticleSystem>().maxParticles = 1000;
                DragEffectPrefab.GetComponent<ParticleSystem>().Play();
            }
            else if (Common.IsTouchHold(0))
            {
                // A hold only moves the trail. In battle it relies on the parent set at
                // touch-down.
                Vector3 touchPos;
                if (currentScene == SceneID.BATTLE)
                {
                    touchPos = Common.GetTouchPosition(0);
                    float xLocal = (touchPos.x - Screen.width / 2f) / Screen.width;
                    float yLocal = (touchPos.y - Screen.height / 2f) / Screen.height;
                    touchPos = new Vector2(xLocal * this.GetComponent<RectTransform>().sizeDelta.x, yLocal * this.GetComponent<RectTransform>().sizeDelta.y);
                    DragEffectPrefab.transform.localPosition = new Vector3(touchPos.x, touchPos.y, 0);
                }                    
                else
                {
                    // The world z from ScreenToWorldPoint is dropped, and the trail is pinned to z
                    // 0.
                    touchPos = mCamera.ScreenToWorldPoint(Common.GetTouchPosition(0));
                    DragEffectPrefab.transform.position = new Vector3(touchPos.x, touchPos.y, 0);
                }
            }
            else if (Common.IsTouchUp(0))
            {
                DragEffectPrefab.GetComponent<ParticleSystem>().maxParticles = 0;
                DragEffectPrefab.GetComponent<ParticleSystem>().Stop();
            }
        }
        #endregion
        // Escape, the Android back key, goes to the last active popup in the stack; inactive
        // entries still in the list are skipped. If no entry is active or the list is empty, the
        // controller's own onClickBack(true) runs.
        if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
            if (popupList.Count > 0)
            {
                if (popupList.Exists(x => x.gameObject.activeSelf))
                {
                    UI activePopup = popupList.FindLast(x => x.gameObject.activeSelf);
                    if (activePopup != null)
                        activePopup.onClickBack();
                    else
                        onClickBack(true);
                }
                else
                {
                    onClickBack(true);
                }

            }
            else
            {
                onClickBack(true);
            }
        }
    }
    
    public virtual void PlayTapEffect(Vector2 pos)
    {
        Transform theP = null;
        // Takes the first inactive pool entry and activates it before placing it.
        foreach(Transform p in TapEffectList)
        {
            if (p.gameObject.activeSelf == false)
            {
                p.gameObject.SetActive(true);
                theP = p;
                break;
            }
        }
        // This uses Unity's Object truthiness. Null here means every pooled effect is busy.
        if (!theP)
        {
            // A new instance starts active at the requested position, gets the same sorting as the
            // preloaded ones and joins the pool for reuse.
            theP = Instantiate(TapEffectPrefab, new Vector3(pos.x, pos.y, 0), Quaternion.identity) as Transform;
            for (int j = 0; j < theP.childCount; j++)
            {
                theP.GetChild(j).GetComponent<Renderer>().sortingOrder = 999;
                theP.GetChild(j).GetComponent<Renderer>().sortingLayerName = "Popup";
            }
            TapEffectList.Add(theP);
        }
        // In battle the effect is parented here and pos is a local offset; elsewhere pos is a
        // world position.
        if (currentScene == SceneID.BATTLE)
        {
            theP.SetParent(transform);
            theP.localPosition = new Vector3(pos.x, pos.y, 0);            
        }
            
        else
            theP.position = new Vector3(pos.x, pos.y, 0);
        Play(theP);
        
        // The coroutine runs on this controller. After TapEffectTime seconds the effect is
        // deactivated, which frees it in the pool.
        StartCoroutine(End(theP, TapEffectTime));
    }

    public IEnumerator End(Transform thePP, float time)
    {
        yield return new WaitForSeconds(time);
        thePP.gameObject.SetActive(false);
    }

    /// <summary>
    /// Recurses depth first and plays every ParticleSystem in the hierarchy, including ones on
    /// nested children.
    /// </summary>
    public void Play(Transform thePP)
    {
        ParticleSystem pss = thePP.GetComponent<ParticleSystem>();

        if (pss)
            pss.Play();

        for (int i = 0; i < thePP.childCount; i++)
        {
            Play(thePP.GetChild(i));
        }
    }

    public void showTreeDialog(List<string> textList, TreeDialogCallback treeDialogCallback = null)
    {
        // No camera or parent is set here; the uITreeDialog getter did that when it created the
        // dialog.
        uITreeDialog.gameObject.SetActive(true);
        uITreeDialog.Show(textList, treeDialogCallback);
        AddPopupList(uITreeDialog);
    }

    public void showTreeDialog(List<string> textList, UITreeDialog.UITreeDialogChar theChar, TreeDialogCallback treeDialogCallback = null)
    {
        uITreeDialog.gameObject.SetActive(true);
        // Same as the other overload, but also passes the character to Show.
        uITreeDialog.Show(textList, treeDialogCallback, theChar);
        AddPopupList(uITreeDialog);
    }

    public void hideTreeDialog()
    {
        uITreeDialog.Hide();
        uITreeDialog.gameObject.SetActive(false);
        RemovePopupList();
    }

    public void setColliderEnable(bool enable)
	{
		if(collider != null)
		{
			collider.SetActive(enable);
		}
	}

	/// <summary>
	/// Empty hook for subclasses; nothing in this class calls it.
	/// </summary>
	public virtual void closeAlertPopupCallback()
	{

	}

	public virtual void openAlertPopupCallback()
	{

	}

	public void GotoUpdateLink()
    {
        // The token is removed and a fade back to the cover page starts before the store link
        // opens. An empty link skips only the URL.
        ServerConnection.GetInstance().RemoveToken();
        AutoFade.LoadLevel(ScreenId.COVER_PAGE, 0.0f, 0f, new Color(0f, 0f, 0f), false, null);
        if (ServerConnection.GetInstance().updateLink != string.Empty)
        {
            Application.OpenURL(ServerConnection.GetInstance().updateLink);
        }
    }

    public void GotoScene(string sceneId)
    {
        // Only the cover page id triggers a load; any other id does nothing.
        if(sceneId == ScreenId.COVER_PAGE)
		AutoFade.LoadLevelAsync(sceneId, 0.5f, 0.5f, new Color(0, 0, 0), false, null, true); 
    }	

    //AddPopupList and RemovePopList functions are for Android back button
    public void AddPopupList(UI uIPopup)
    {
        // There is no duplicate check, so showing a popup that is already visible adds it a second
        // time.
        popupList.Add(uIPopup);
    }
    public void RemovePopupList()
    {
        // Pops the last entry whichever popup the caller is hiding. On an empty list it does
        // nothing.
        if (popupList.Count > 0)
            popupList.RemoveAt(popupList.Count - 1);
    }
    public void closeAllPopup()
    {
        // Hides every entry, including any duplicates, then empties the stack.
        foreach(UI i in popupList)
        {
            i.Hide();
            i.gameObject.SetActive(false);
        }
        popupList.Clear();
    }
    /// <summary>
    /// Empty hook. Update calls it with true when Escape finds no active popup.
    /// </summary>
    public virtual void onClickBack(bool isAndroidBackButton = false)
    {
    }
    public void askExitGame()
    {
        // The string third argument selects the two-button overload. The left Cancel button has no
        // callback and the right OK button quits.
        showAlertPopup(StringDefine.ALERT_EXIT_GAME, StringDefine.CANCEL, StringDefine.OK, null, exitGame, "");
    }
    public void exitGame()
    {
        Application.Quit();
    }

    //whether the player is in the tutorial
    public bool isTutorial
    {
        // Reads the tutorial flag from the game state on every access; nothing is cached.
        get { return Game.tutorial.isTutorial; }
    }

    public void insufficientDiamondPopup()
    {
        showBuyDiamondPopup();
    }
    public void ShowAchievement()
    {
        // Only reaches FinishedAchievement when no stage data loader exists; otherwise the call
        // does nothing.
        achievementPopupCallback();
    }

    public virtual void ShowAchievementPopup()
    {

    }

    public void achievementPopupCallback()
    {
        if (!StageDataLoader.HasStageDataLoader())
        {
            FinishedAchievement();
            return;
        }
    }

    public virtual void FinishedAchievement()
    {

    }


    public void PromptDownloadError()
    {
        // ReloadPrefab goes in as callback1. It reaches a button only if the returned error's
        // handle picks a branch that uses callback1, such as RETRY_DOWNLOAD.
        showErrorPopup(ErrorHandler.ErrorHandling(7994), ReloadPrefab);
    }

    public void ReloadPrefab()
    {
        // Resets the download popup's file count when one is assigned.
        if (uIDownloading != null)
        {
            uIDownloading.ResetFilesCount();
        }
    }
    public void setLoadingProgressText(string text)
    {
        // Text is dropped when the loading screen is missing or inactive.
        if (uILoading != null && uILoading.gameObject.activeSelf)
        {
            uILoading.setProgressText(text);
        }
    }

}
