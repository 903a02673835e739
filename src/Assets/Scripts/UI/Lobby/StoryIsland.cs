/*
 * Shows one chapter's island icon and translated name, and keeps the chapter id so a click passes
 * it to the story island selection screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryIsland : MonoBehaviour
{
	public Image icon;

	public Text nameLabel;

	private int chapterId = -1;

	public void setup(ChapterStaticInfo info)
	{
		chapterId = info.id;
		icon.sprite = UIResource.GetIslandSprite(info.chapterNo);
		nameLabel.text = StringDefine.Translate(info.name);
	}

	public void onClickButton()
	{
		(UIController.getInstance() as MainUIController).uIStorySelectIsland.onClickButton(chapterId);
	}
}
