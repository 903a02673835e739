/*
 * Builds the grid of chapter islands once, in Start, from the chapters of world 2. Chapters with
 * no stages are dropped, and the last chapter is also dropped if none of its stages has a story. A
 * click passes the chapter id to the story select page and then shows that page.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStorySelectIsland : MainUI {

	private const float SLOT_X = -213.2f;
	private const float SLOT_Y = -396.3f;
	private const float SLOT_W = 213.2f;
	private const float SLOT_H = 237.0f;

	public List<StoryIsland> islandList;
	public RectTransform scrollContent;

	protected override void Awake () {
		base.Awake();
		titleString = StringDefine.TITLE_STORY;
	}

	protected override void Start () {
		base.Start();
		
		setup();
	}

	public override void Show() {
		base.Show();
	}
	public override void Hide() {
		base.Hide();
	}
	
	public override void onClickBack() {
		uIController.PageShow(MainUIController.MainUIPage.LOGBOOK, true);
	}
	
	public void onClickButton(int chapterId) {
		uIController.uIStorySelect.setup(chapterId);

		AudioController.Play(SFXConst.UI_GENERAL_SELECT_BUTTON);
		
		uIController.PageShow(MainUIController.MainUIPage.STORY, true);
	}

	private void setup() {
		List<ChapterStaticInfo> chapterList = ServerConnection.GetInstance().GetWorld(2).chapters;
		List<ChapterStaticInfo> removedChapter = new List<ChapterStaticInfo>();

		foreach (ChapterStaticInfo info in chapterList) {
			if (ServerConnection.GetInstance().GetChapterStages(info.id).stage.Count == 0) {
				removedChapter.Add(info);
			}
		}
		// The empty chapters are removed in a second loop, because removing them while iterating
		// over chapterList would break the foreach.
		foreach (ChapterStaticInfo info in removedChapter) {
			chapterList.Remove(info);
		}

		ChapterStaticInfo lastChapter = chapterList[chapterList.Count - 1];

		bool found = false;
		foreach (StageStaticInfo info in ServerConnection.GetInstance().GetChapterStages(lastChapter.id).stage) {
			if (info.story.CompareTo(string.Empty) != 0) {
				found = true;
				break;
			}
		}

		if (!found) {
			chapterList.RemoveAt(chapterList.Count - 1);
		}

		for (int i = 0; i < chapterList.Count; i++) {
			// Island 0 is cloned under the same parent when the scene holds fewer islands than
			// chapters.
			if (i >= islandList.Count) {
				StoryIsland island = Object.Instantiate(islandList[0]);
				island.transform.SetParent(islandList[0].transform.parent);
				island.transform.localScale = new Vector3(1, 1, 1);
				islandList.Add(island);
			}
			// The grid has three columns. For i = 4, that is column 1 and row 1, at x = 0 and y =
			// -633.3.
			islandList[i].transform.localPosition = new Vector3(SLOT_X + SLOT_W * (i % 3), SLOT_Y - SLOT_H * (i / 3), 0);

			islandList[i].setup(chapterList[i]);
		}

		// The count is divided by 3 as an integer, so a partial row adds nothing. Seven chapters
		// give 2 rows, 474 + 724 = 1198, which is raised to 1214.
		float scrollHeight = (SLOT_H * (chapterList.Count / 3)) + 724.0f;
		if(scrollHeight < 1214.0f) scrollHeight = 1214.0f;
		scrollContent.sizeDelta = new Vector2(scrollContent.sizeDelta.x, scrollHeight);
	}
}
