/*
 * Fills one story row with its chapter-stage number and name, places one or two buttons, and sends
 * button clicks to the story select screen with the stored chapter and stage ids.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorySlot : MonoBehaviour
{
	private const float LEFT_X = -136.25f;

	private const float CENTRE_X = -44.135f;

	public Text noLabel;

	public Text nameLabel;

	public GameObject bg;

	public GameObject btn1;

	public GameObject btn2;

	private int chapterId;

	private int stageId;

	public void onClickStory(int buttonTag)
	{
		(UIController.getInstance() as MainUIController).uIStorySelect.onClickButton(chapterId, stageId, buttonTag);
	}

	public void setup(int chapterNo, int chapterId, StageStaticInfo info, int storyCount, int index)
	{
		this.chapterId = chapterId;
		stageId = info.id;
		// Chapter and index are zero-based, so chapterNo 0 and index 2 show "1-3".
		noLabel.text = chapterNo + 1 + "-" + (index + 1);
		nameLabel.text = info.name;
		// Any count other than 1 or 2 leaves the buttons as they were.
		if (storyCount == 1)
		{
			btn2.SetActive(false);
			btn1.transform.localPosition = new Vector3(-44.135f, btn1.transform.localPosition.y, 0f);
		}
		else if (storyCount == 2)
		{
			btn2.SetActive(true);
			btn1.transform.localPosition = new Vector3(-136.25f, btn1.transform.localPosition.y, 0f);
		}
		bg.SetActive(true);
	}
}
