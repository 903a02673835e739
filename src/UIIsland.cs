using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIIsland : MonoBehaviour
{
	const float NIGHT_ANIM_TIME = 1f;

	public Button island;
	public GameObject islandNameBg;
	public Text nameLabel;
	public Text ratingLabel;
	public Image nightImage;
	public GameObject searchingIcon;
	public GameObject searchEndIcon;

	private int islandIndex;
	private ChapterStaticInfo chapter;
	private ChapterStaticInfo hardChapter;
	private bool isNight;

	public void setup(int i, ChapterStaticInfo chapter, ChapterStaticInfo hardChapter)
	{
		// i is 1-based, while islandIndex is this island's 0-based position in
		// UIIslandSelect.islandList.
		islandIndex = i - 1;
		this.chapter = chapter;
		this.hardChapter = hardChapter;

		island.image.sprite = UIResource.GetIslandSprite(chapter.chapterNo);
		nameLabel.text = StringDefine.Translate(chapter.name);
		updateRatingLabel();
		setupSearch(chapter);
	}

	public void showNight(bool night, bool withAnim)
	{
		isNight = night;
		updateRatingLabel();

		// Stopping by name works only because the fade is started by its string name. Any running
		// fade is cancelled before a new fade or a direct set.
		StopCoroutine("nightAnim");
		// Coroutines can't run on an inactive object, so an inactive island gets the final alpha
		// at once.
		if (withAnim && gameObject.activeInHierarchy)
		{
			StartCoroutine("nightAnim", night ? 1f : 0f);
		}
		else
		{
			nightImage.color = new Color(1f, 1f, 1f, night ? 1f : 0f);
		}
	}

	IEnumerator nightAnim(float toAlpha)
	{
		float fromAlpha = nightImage.color.a;
		float time = 0f;
		while (time < NIGHT_ANIM_TIME)
		{
			// Linear fade from the current alpha. From 0 to 1, alpha is 0.5 after half a second.
			nightImage.color = new Color(1f, 1f, 1f, fromAlpha + (toAlpha - fromAlpha) * time / NIGHT_ANIM_TIME);
			yield return 0;
			time += Time.deltaTime;
		}
		// The loop ends short of the target, so the exact final alpha is set here.
		nightImage.color = new Color(1f, 1f, 1f, toAlpha);
	}

	public void setColor(Color color)
	{
		island.image.color = color;
		// The label keeps its own RGB and takes only the alpha.
		nameLabel.color = new Color(nameLabel.color.r, nameLabel.color.g, nameLabel.color.b, color.a);
	}

	public void setupSearch(ChapterStaticInfo info)
	{
		searchingIcon.SetActive(info.explorerInfo != null);
		searchEndIcon.SetActive(false);
		// An explorer past its endDate shows the finished icon instead of the searching one.
		if (info.explorerInfo != null && TimerController.getInstance().getCurrentTime() > info.explorerInfo.endDate)
		{
			setCanSearch();
		}
	}

	//the explorer has come back: its finds wait to be collected
	public void setCanSearch()
	{
		searchingIcon.SetActive(false);
		searchEndIcon.SetActive(true);
	}

	public void onClickButton()
	{
		//by night an island opens its hard chapter: one without takes no tap
		if (isNight && hardChapter == null)
		{
			return;
		}
		(UIController.getInstance() as MainUIController).uIIslandSelect.onClickButton(chapter.id, chapter.hardId, islandIndex);
	}

	public void onClickSearchButton()
	{
		(UIController.getInstance() as MainUIController).uIIslandSelect.onClickSearchButton(chapter, this, islandIndex, hardRating);
	}

	int hardRating
	{
		// With no hard chapter the rating is 0.
		get { return hardChapter != null ? hardChapter.rating : 0; }
	}

	void updateRatingLabel()
	{
		// By night the label shows the hard chapter's rating.
		ratingLabel.text = (isNight ? hardRating : chapter.rating) + string.Empty;
	}
}
