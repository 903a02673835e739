/*
 * Loading popup that shows a random tutorial entry from the database while content loads.
 * setupTutorial shows the non-tutorial panel, registers the tutorial resources as skippable and
 * picks an entry without starting it. onClickButton picks another entry and starts it in
 * auth-loading mode. updateDot cycles a text mesh through one, two and three dots and back to
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIDownloadPopup : TheFirstContent
{
	public delegate void AlertPopupButtonCallback();
	public AlertPopupButtonCallback callback;

	protected override void Awake() 
	{
        isShowing = false;
    }

	public void Setup(AlertPopupButtonCallback callback) 
	{
		this.callback = callback;
	}

	public override void Show()
	{

	}

	public Text fileText;
	public string lastFile = string.Empty;

	public float dotsRefreshTimespan = 3f;
	public tk2dTextMesh loadingText;

	public tk2dTextMesh dotdotdot;

	public bool isShowing;

	public Transform loadingBar;
    public TheFirst_Resources tutorialResources;

	public Text speedText;
	public float lastProgress;
	public float lastBytes;

	public bool slowSpeed;

	void FixedUpdate () 
	{		
	}

	public void updateDot()
	{
		if(dotdotdot != null)
		{
			// For example, "..." has length 3, becomes 4 and wraps to 0, giving an empty string;
			// an empty text becomes one dot.
			int i = dotdotdot.text.Length + 1;
			if(i > 3)
			{
				i = 0;
			}
			dotdotdot.text = string.Empty.PadLeft(i, '.');
		}
	}

	public override void Hide()
	{
		isShowing = false;
	}

	int totalFiles;

    public GameObject nonTutorPanel;
    public GameObject tutorPanel;

    /// <summary>
    /// Acts only while the non-tutorial panel is active.
    /// </summary>
    public void onClickButton()
    {
        if (nonTutorPanel.activeSelf)
        {
            updateTutorial();
        }
    }

	public void ResetFilesCount()
	{
	}

    private List<TutorialData> __tutorialDatas;
    /// <summary>
    /// Loads the tutorial list from the database on first use and caches it for the popup's
    /// lifetime.
    /// </summary>
    private List<TutorialData> tutorialDatas
    {
        get
        {
            if (__tutorialDatas == null)
            {
                __tutorialDatas = DB.GetInstance().GetTutorialData();
            }
            return __tutorialDatas;
        }
    }

    public void setupTutorial()
    {
        nonTutorPanel.SetActive(true);
        tutorPanel.SetActive(false);

        SetTutorials(tutorialResources.resouces, isSkipable: true);
        updateTutorial(false);
    }

    private bool checkIsStageOneToThreeTutorial(int index)
    {
        return (index >= 14 && index <= 23) || index == 26 || (index >= 32 && index <= 39) || (index >= 42 && index <= 54) || (index >= 59 && index <= 69) || index == 71 || (index >= 73 && index <= 81);
    }

	private void updateTutorial(bool start = true)
	{
        ResetTutorial();
        // The integer Random.Range excludes its upper bound, so the index is always valid for a
        // non-empty list. An empty list makes the indexing below throw.
        var index = Random.Range(0, tutorialDatas.Count);
        AddTutorial(tutorialDatas[index]);
        
        if (start)
        {
            StartTheFirstTutor(isAuthLoading: true);
        }
	}

}
