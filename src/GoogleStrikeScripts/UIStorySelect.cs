/*
 * Lists the story entries of one chapter. setup(chapterId) must be called first, from the island
 * page, before Show. Show hides every slot, sets the chapter name and downloads the story files of
 * stages whose story is not empty. When the download succeeds, it lays out one slot per such
 * stage.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIStorySelect : MainUI {

	/// <summary>
	/// SLOT_Y is the y of the first slot, and SLOT_H is the vertical step between slots.
	/// </summary>
	private const float SLOT_Y = -396.3f;
	private const float SLOT_H = 130.0f;

	public List<StorySlot> storySlotList;
	public RectTransform scrollContent;
	public Text chapterNameLabel;

	private ChapterStaticInfo chapterStaticInfo;

	protected override void Awake () {
		base.Awake();
		titleString = StringDefine.TITLE_STORY;
	}

	protected override void Start () {
		base.Start();
	}

	public override void Show() {
		base.Show();

		reset();
		chapterNameLabel.text = StringDefine.Translate(chapterStaticInfo.name);

		downloadStory();

		AudioController.PlayBGM(BGMConst.MAIN_UI);
	}
	public override void Hide() {
		base.Hide();
	}
	
	public override void onClickBack() {
		uIController.PageShow(MainUIController.MainUIPage.STORYSELECTISLAND, true);
	}
	
	/// <summary>
	/// buttonTag becomes the script id. The global reading state is set before the async scene load
	/// starts.
	/// </summary>
	public void onClickButton(int chapterId, int stageId, int buttonTag) {
		AudioController.Play(SFXConst.UI_GENERAL_SELECT_BUTTON);
		
		string storyName = ServerConnection.GetInstance().GetStage(stageId).story;
		StorySceneParam param = new StorySceneParam();
		param.nextScene = ScreenId.MAIN_SCREEN ;
		param.autoNextScript = false;
		param.scriptId = buttonTag;
		param.scriptName = storyName;
		
		GlobalData.GetInstance().readingStoryChapter = chapterId;
		GlobalData.GetInstance().currentWorld = -1;
		
		AutoFade.LoadLevelAsync (ScreenId.STORY_SCENE, 0.0f, 0, Color.black, false, param);
	}
	
	public void setup(int chapterId) {
		chapterStaticInfo = ServerConnection.GetInstance().GetChapterStages(chapterId);
	}
	
	private void reset() {
		foreach (StorySlot slot in storySlotList) {
			slot.gameObject.SetActive(false);
		}
	}

	private void downloadStory() {
		List<string> stories = new List<string>();
		foreach (StageStaticInfo info in chapterStaticInfo.stage) {
			if (info.story.CompareTo(string.Empty) != 0) {
				stories.Add(info.story);
			}
		}

		ServerConnection.GetInstance().DownloadStoryChapter(stories, downloadStoryCallback);
	}
	/// <summary>
	/// A failed download is retried at once, with no limit or delay.
	/// </summary>
	public void downloadStoryCallback(bool isSuccess) {
		if (isSuccess) {
			setup();
		}
		else {
			downloadStory();
		}
	}

	/// <summary>
	/// index counts only stages that have a story, while i, the stage position, goes to the slot.
	/// For stages [story, "", story], slots 0 and 1 get i 0 and 2, at y -396.3 and -526.3.
	/// </summary>
	private void setup() {
		int index = 0;
		for (int i = 0; i < chapterStaticInfo.stage.Count; i++) {
			if (chapterStaticInfo.stage[i].story.CompareTo(string.Empty) == 0) continue;

			int complete = ServerConnection.GetInstance().GetStoryChapters(chapterStaticInfo.stage[i].story);
			// Slot 0 is cloned when more slots are needed, and the list keeps the clones for later
			// Shows.
			if (index >= storySlotList.Count) {
				StorySlot storySlot = Object.Instantiate(storySlotList[0]);
				storySlot.transform.SetParent(storySlotList[0].transform.parent);
				storySlot.transform.localScale = new Vector3(1, 1, 1);
				storySlotList.Add(storySlot);
			}
			
			storySlotList[index].gameObject.SetActive(true);
			storySlotList[index].transform.localPosition = new Vector3(0f, SLOT_Y - SLOT_H * index, 0f);
			storySlotList[index].setup(chapterStaticInfo.chapterNo, chapterStaticInfo.id, chapterStaticInfo.stage[i], complete, i);
			index++;
		}
		
		// Three slots give 390 + 604 = 994, which is raised to the 1214 minimum. Six slots give
		// 1384.
		float scrollHeight = (SLOT_H * index) + 604.0f;
		if(scrollHeight < 1214.0f) scrollHeight = 1214.0f;
		scrollContent.sizeDelta = new Vector2(scrollContent.sizeDelta.x, scrollHeight);
		
		// Only the last active slot gets its bg hidden.
		for (int i = storySlotList.Count - 1; i >= 0; i--) {
			if (storySlotList[i].gameObject.activeSelf) {
				storySlotList[i].bg.gameObject.SetActive(false);
				break;
			}
		}
	}

	public void onClickStory(int buttonTag) {
	}
}
