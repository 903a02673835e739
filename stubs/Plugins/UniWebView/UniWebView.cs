// Stands in for UniWebView 2, the native web view the game opens for notice and sign-in pages. There is no
// native view: a page (by address or as HTML) is taken as loaded on the next frame, and Show/Hide record
// whether the view is shown. Closing is left to the game's own close button.
using System;
using System.Collections;
using UnityEngine;

public enum UniWebViewTransitionEdge { None = 0, Top, Left, Bottom, Right }

public enum UniWebViewOrientation { Portrait, LandScape }

public class UniWebViewEdgeInsets
{
	public int top, left, bottom, right;

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
	{
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}
}

public static class UniWebViewHelper
{
	public static int screenWidth { get { return Screen.width; } }
	public static int screenHeight { get { return Screen.height; } }
}

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
	public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate(UniWebView webView, UniWebViewOrientation orientation);

	public event LoadCompleteDelegate OnLoadComplete;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;
	public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;

	public bool bouncesEnable;
	public bool backButtonEnable = true;

	bool m_Transparent;
	bool m_Spinner = true;
	bool m_ToolBar;
	bool m_Shown;
	string m_Page;

	public void SetTransparentBackground(bool transparent = true) { m_Transparent = transparent; }
	public void SetShowSpinnerWhenLoading(bool show) { m_Spinner = show; }
	public void ShowToolBar(bool show) { m_ToolBar = show; }

	public void Load(string url) { StartLoading(url); }
	public void LoadHTMLString(string htmlString, string baseUrl) { StartLoading(htmlString); }

	public void Show(bool fade = false, UniWebViewTransitionEdge transitionEdge = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
	{
		m_Shown = true;
		if (finishAction != null) finishAction();
	}

	public void Hide(bool fade = false, UniWebViewTransitionEdge transitionEdge = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
	{
		m_Shown = false;
		if (finishAction != null) finishAction();
	}

	void StartLoading(string page)
	{
		m_Page = page ?? "";
		StartCoroutine(LoadComplete());
	}

	IEnumerator LoadComplete()
	{
		yield return null;
		if (OnLoadComplete != null) OnLoadComplete(this, true, null);
	}
}
