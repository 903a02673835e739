/*
 * Shows either a URL or an HTML string in a UniWebView popup, laid out between two anchor marks or
 * across the full screen. Create instantiates the prefab and Setup stores the URL or content, the
 * callbacks and the mode. Show then plays the open animation and starts loading once the clip has
 * played, or at once in full-screen mode. OnLoadComplete reveals the web view and the close
 * controls, then calls the success callback. Every close path runs the close callback if one was
 * given and otherwise destroys the popup; OnDestroy detaches and removes the web view.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class oAuthConnection : UIPopup
{
    public delegate void oAuthCallBack(oAuthConnection auth);
    public delegate void CloseCallback();

    private string _errorMessage;
    public GameObject theChild;
    public UniWebView _webView;
    public GameObject closeBtn;

    private oAuthCallBack theCallback;
    private CloseCallback theCloseCallback;
    public GameObject content;
    private string theURL;

    private string theContent;
    public Transform theBG;

    /// <summary>
    /// In inset mode, anchorMark1 supplies the top and left edges of the web view and anchorMark3
    /// supplies the bottom and right edges.
    /// </summary>
    public GameObject anchorMark1;
    public GameObject anchorMark2;
    public GameObject anchorMark3;
    public GameObject anchorMark4;

    public bool isFullScreen;

    /// <summary>
    /// Adds the component when the prefab lacks one. Setup should run before Show, because
    /// ShowComplete reads the URL, content and callbacks that Setup stores.
    /// </summary>
    public static oAuthConnection Create()
    {
        GameObject obj = (GameObject)Instantiate(Resources.Load("Data/webviewCanvas", typeof(GameObject)));

        oAuthConnection webViewCtr = obj.GetComponent<oAuthConnection>();

        if (webViewCtr == null)
        {
            webViewCtr = obj.AddComponent<oAuthConnection>();
        }
        return webViewCtr;
    }


    public void Setup(string _content, string URL, oAuthCallBack callback, CloseCallback closeCallback, bool isFullScreen)
    {
        // Full-screen mode disables the Button here. Show enables it again, but the button object
        // stays inactive until loading finishes.
        if (isFullScreen)
        {
            closeBtn.GetComponent<Button>().enabled = false;
        }
        else
        {
            closeBtn.GetComponent<Button>().enabled = true;
        }

        this.isFullScreen = isFullScreen;
        theURL = URL;
        theContent = _content;
        theCallback = callback;
        theCloseCallback = closeCallback;
    }


    public override void Show()
    {
        transform.localPosition = new Vector3(0.0f, 0.0f, -9f);
        content.SetActive(true);
        GetComponent<Animation>().Play("AlertPopupShow");

        {
            // In full-screen mode the background image is hidden and loading starts without
            // waiting; otherwise loading waits for the show clip, so a 0.3 s clip delays it by 0.3
            // s.
            theBG.GetComponent<Image>().enabled = !isFullScreen;
            // The close button stays hidden until OnLoadComplete activates it, whether the load
            // succeeded or failed.
            closeBtn.SetActive(false);
            if (isFullScreen)
            {
                StartCoroutine(ShowComplete(0));
            }
            else
            {
                StartCoroutine(ShowComplete(GetComponent<Animation>().GetClip("AlertPopupShow").length));
            }
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_error_menu_pop_up");
        }
        closeBtn.GetComponent<Button>().enabled = true;
    }


    public override void Hide()
    {
        // Only the inset popup plays the hide animation; the web view is hidden on its own call.
        if (!isFullScreen)
        {
            GetComponent<Animation>().Play("AlertPopupHide");
        }
        content.SetActive(false);
        if (_webView != null)
        {
            _webView.Hide(transitionEdge: UniWebViewTransitionEdge.None, duration: 0.4f);
        }
    }

    IEnumerator ShowComplete(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Only an exact empty string selects the URL path; null content still goes to
        // LoadWithContent.
        if (theContent == string.Empty)
        {
            Load(theURL, theCallback);
        }
        else
        {
            LoadWithContent(theContent, theCallback);
        }
    }

    public void Load(string URL, oAuthCallBack callback)
    {
        // webview without animation
        _webView = theChild.GetComponent<UniWebView>();
        // Events are subscribed only when the component is created here, which keeps a reused
        // component from getting duplicate handlers.
        if (_webView == null)
        {
            _webView = theChild.AddComponent<UniWebView>();
            _webView.OnLoadComplete += OnLoadComplete;
            _webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
        }

        // The inset view gets a transparent background and waits for OnLoadComplete to show it;
        // full-screen mode shows it at once.
        _webView.SetTransparentBackground(!isFullScreen);
        _webView.SetShowSpinnerWhenLoading(true);
        _webView.bouncesEnable = true;
        _webView.Load(URL);
        if (isFullScreen)
        {
            _webView.Show(transitionEdge: UniWebViewTransitionEdge.None, duration: 0.4f);
        }
    }

    /// <summary>
    /// Handles the native close request. It unsubscribes itself first, and returning true lets the
    /// web view close.
    /// </summary>
    public bool theCloseCallbackNative(UniWebView uniwebview)
    {
        _webView.OnWebViewShouldClose -= theCloseCallbackNative;
        if (theCloseCallback == null)
        {
            GameObject.Destroy(gameObject);
        }
        else
        {
            theCloseCallback();
        }
        return true;
    }

    /// <summary>
    /// Unlike Load, this makes the background transparent in both modes and leaves the close button
    /// non-interactive until OnLoadComplete. The HTML is loaded with an empty base URL.
    /// </summary>
    public void LoadWithContent(string _content, oAuthCallBack callback)
    {
        _webView = theChild.GetComponent<UniWebView>();
        if (_webView == null)
        {
            _webView = theChild.AddComponent<UniWebView>();
            _webView.OnLoadComplete += OnLoadComplete;
            _webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
        }
        _webView.SetTransparentBackground(true);
        _webView.SetShowSpinnerWhenLoading(true);
        closeBtn.GetComponent<Button>().interactable = false;
        _webView.bouncesEnable = true;
        if (isFullScreen)
        {
            _webView.ShowToolBar(show: true);
            _webView.backButtonEnable = true;
        }
        _webView.LoadHTMLString(_content, "");
    }

    /// <summary>
    /// On success, full-screen mode gets the toolbar, back button and native close hook, while
    /// inset mode gets the close button; the view is then shown and the success callback runs. On
    /// failure, only the error text is stored and the close button is shown.
    /// </summary>
    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        if (success)
        {
            if (isFullScreen)
            {
                _webView.ShowToolBar(show: true);
                _webView.backButtonEnable = true;
                _webView.OnWebViewShouldClose += theCloseCallbackNative;
            }
            else
            {
                closeBtn.SetActive(true);
                closeBtn.GetComponent<Button>().interactable = true;
            }

            webView.Show(transitionEdge: UniWebViewTransitionEdge.None, duration: 0.4f);

            if (theCallback != null)
            {
                theCallback(this);
            }
        }
        else
        {
            _errorMessage = errorMessage;
            closeBtn.SetActive(true);
            closeBtn.GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// Maps a world position to canvas-centred coordinates. With a 1000×500 canvas, scale factor 2
    /// and a point at 75% of screen width, the width becomes 2000 and x becomes 2000·0.75 − 1000 =
    /// 500.
    /// </summary>
    public Vector3 GetScreenPosition(Transform transform,Canvas canvas,Camera cam)
    {
        float scaleF = DeviceDisplay.scaleFactor;
        Vector3 v3;
        float width = canvas.GetComponent<RectTransform>().sizeDelta.x * scaleF;
        float height = canvas.GetComponent<RectTransform>().sizeDelta.y * scaleF;
        float scalerate_x = cam.WorldToScreenPoint(transform.position).x / Screen.width;
        float scalerate_y = cam.WorldToScreenPoint(transform.position).y / Screen.height;
        v3 = new Vector3(width * scalerate_x - width / 2, height * scalerate_y - height / 2);

        return v3;
    }

    /// <summary>
    /// Pixel positions are divided by the scale factor to match UniWebViewHelper's screen size. For
    /// example, with scale 2, screen height 800 and anchorMark1 at pixel (200, 1400), top is 800 −
    /// 700 = 100 and left is 100.
    /// </summary>
    UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation)
    {
        if (isFullScreen)
        {
            return new UniWebViewEdgeInsets(0, 0, 0, 0);
        }
        else
        {
            Vector3 v3 = (Vector3)RectTransformUtility.WorldToScreenPoint(this.gameObject.GetComponent<Canvas>().worldCamera, this.anchorMark1.transform.position);
            Vector3 v5 = (Vector3)RectTransformUtility.WorldToScreenPoint(this.gameObject.GetComponent<Canvas>().worldCamera, this.anchorMark3.transform.position);

            // Get new position
            float scaleF = DeviceDisplay.scaleFactor;

            return new UniWebViewEdgeInsets((int)(UniWebViewHelper.screenHeight - v3.y / scaleF), (int)((v3.x) / scaleF),
                (int)(v5.y / scaleF),
                (int)((UniWebViewHelper.screenWidth - v5.x / scaleF)));
        }
    }

    override public void onClickBack()
    {
        // The Button is disabled first so that further clicks cannot run the close path again.
        closeBtn.GetComponent<Button>().enabled = false;
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_ok_button");
        // Without a close callback the popup destroys itself; with one, the callback is
        // responsible for teardown.
        if (theCloseCallback == null)
        {
            GameObject.Destroy(gameObject);
        }
        else
        {
            theCloseCallback();
        }
    }

    /// <summary>
    /// Follows the same close path as onClickBack, but is triggered from the close button.
    /// </summary>
    public void onClickClose()
    {
        closeBtn.GetComponent<Button>().enabled = false;
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_ok_button");
        if (theCloseCallback == null)
        {
            GameObject.Destroy(gameObject);
        }
        else
        {
            theCloseCallback();
        }
    }

    /// <summary>
    /// Hides the web view, removes the handlers added when loading, and destroys the component so
    /// that no event reaches the destroyed popup.
    /// </summary>
    void OnDestroy()
    {
        if (_webView != null)
        {
            _webView.Hide(transitionEdge: UniWebViewTransitionEdge.None, duration: 0.4f);
            _webView.OnLoadComplete -= OnLoadComplete;
            _webView.InsetsForScreenOreitation -= InsetsForScreenOreitation;
            Destroy(_webView);
            _webView = null;
        }
    }
}
