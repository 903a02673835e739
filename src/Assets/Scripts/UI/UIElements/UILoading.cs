/*
 * A loading overlay. Show adds an event-system hold keyed to this component, reveals the content,
 * resets the status text and starts a repeating dot animation. Hide removes the hold and hides the
 * content.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class UILoading : UIPopup
{
	public GameObject content;
	/// <summary>
	/// This flag keeps AddHold and RemoveHold paired, so repeated Show or Hide calls change
	/// nothing.
	/// </summary>
	private bool isShowing;
	private Text text;

	private static UILoading _instance;

	public static UILoading GetInstance()
	{
		return _instance;
	}

	private UILoading mDownloadAllCallback;

	public Text statusText;
    public List<GameObject> loadingDots;
    public float dotsRefreshTimespan = 0.5f;

	public override void Show()
	{
		if (!isShowing)
		{
			EventSystemManager.AddHold(this, string.Empty);
			isShowing = true;
			content.SetActive(true);

            setProgressText("Please Wait...");
            // Skipping when already invoking prevents stacking a second timer.
            if (!IsInvoking("PlayLoadingDots"))
            {
                InvokeRepeating("PlayLoadingDots", 0, dotsRefreshTimespan);
            }
		}
	}

	public override void Hide()
	{
		if (isShowing)
		{
			EventSystemManager.RemoveHold(this, string.Empty);
			isShowing = false;
			content.SetActive(false);
		}
	}

	public void setProgressText(string _text)
	{
		statusText.text = _text;
	}

    public void PlayLoadingDots()
    {
        // With three dots, each tick lights the first unlit dot in list order; after all three are
        // lit, the next tick clears them all, so four steps make one cycle.
        GameObject dotOn = loadingDots.Find(x => x.activeSelf == false);
        if (dotOn == null)
        {
            foreach (var dot in loadingDots)
            {
                dot.SetActive(false);
            }
        }
        else
        {
            dotOn.SetActive(true);
        }
    }
}
