using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// A tutorial overlay: it holds the tutorials of a stage and shows them one after the other in its dialogue;
/// when the last one is closed it calls back (the battle then goes on). The dialogue's button turns the page
/// (onClickNext); a skippable overlay's skip button closes it at once (onClickSkip).
/// </summary>
public class TheFirstContent : UIPopup
{
	public delegate void ExitCallback();

	public GameObject Dialogue;
	public Text titleLabel;
	public Image pageImage;

	protected List<Sprite> resources = new List<Sprite>();
	protected List<TutorialData> tutorials = new List<TutorialData>();
	protected ExitCallback callback;
	protected bool isSkipable;
	protected int currentPage;

	public void SetTutorials(List<Sprite> resources, ExitCallback callback = null, bool isSkipable = false)
	{
		this.resources = resources;
		this.callback = callback;
		this.isSkipable = isSkipable;
		ResetTutorial();
	}

	public void ResetTutorial()
	{
		tutorials.Clear();
	}

	/// <summary>Adds a page; with isReset the pages added before are dropped first.</summary>
	public void AddTutorial(TutorialData tutorial, bool isReset = false)
	{
		if (isReset)
		{
			ResetTutorial();
		}
		tutorials.Add(tutorial);
		if (tutorials.Count == 1 && callback != null)
		{
			StartTheFirstTutor();
		}
	}

	/// <summary>Shows the first tutorial.</summary>
	public void StartTheFirstTutor(bool isAuthLoading = false)
	{
		currentPage = 0;
		Dialogue.SetActive(tutorials.Count > 0);
		if (tutorials.Count == 0)
		{
			finish();
		}
		else
		{
			ShowPage();
		}
	}

	/// <summary>The next page; after the last one the overlay closes.</summary>
	public void onClickNext()
	{
		currentPage++;
		if (currentPage < tutorials.Count)
		{
			ShowPage();
		}
		else
		{
			finish();
		}
	}

	/// <summary>A skippable overlay closes at once.</summary>
	public void onClickSkip()
	{
		if (isSkipable)
		{
			finish();
		}
	}

	//the page's title, and its picture: the resource at the tutorial's number (numbers count from 1)
	void ShowPage()
	{
		TutorialData tutorial = tutorials[currentPage];
		titleLabel.text = StringDefine.Translate(tutorial.title);
		if (tutorial.id > 0 && tutorial.id <= resources.Count)
		{
			pageImage.sprite = resources[tutorial.id - 1];
		}
	}

	/// <summary>Shows the stage's tutorials again (the HUD's help button).</summary>
	public void reviewTutor()
	{
		callback = null;
		gameObject.SetActive(true);
		StartTheFirstTutor();
	}

	private void finish()
	{
		Dialogue.SetActive(false);
		ExitCallback cb = callback;
		callback = null;
		if (cb != null)
		{
			cb();
		}
	}
}
