/*
 * Lists the chapters of world 7 that have at least one stage open right now. setup filters each
 * chapter's stages by type and time, then downloadAsset asks for banners for those chapters'
 * numbers. downloadCallback retries once on failure, then shows one SpecialEventSlot per chapter,
 * cloning the first slot when more are needed, and sizes the scroll content. onClickSlot passes
 * the chosen chapter to the stage page.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class UISpecialEvent : MainUI 
{
	/// <summary>
	/// SLOT_H is negative, so slots stack downward: slot 0 sits at -457.3 and slot 1 at -713.3.
	/// </summary>
	private const float SLOT_Y = -457.3f;
	private const float SLOT_H = -256f;

	public GameObject content;
	public List<SpecialEventSlot> specialSlotList;
	public RectTransform scrollContent;
	
	private List<ChapterStaticInfo> chapterInfo;
	/// <summary>
	/// Limits each setup run to one banner retry.
	/// </summary>
	private bool bannerRetried;
	
	protected override void Awake ()
	{
		base.Awake();
		titleString = StringDefine.TITLE_SPECIAL_EVENT;
	}
	
	public override void Show ()
	{
		base.Show ();
		
		setup();
		
		AudioController.PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick Main UI Music", true);
	}
	
	public override void Hide ()
	{
		// The content stays hidden until downloadCallback has laid out the slots.
		content.SetActive(false);
		base.Hide ();
	}
	
	public override void onClickBack ()
	{
		uIController.PageShow(MainUIController.MainUIPage.MAIN, true);
	}
	
	public void setup()
	{
		bannerRetried = false;
		WorldStaticInfo worldInfo = ServerConnection.GetInstance().GetWorld(7);
		chapterInfo = new List<ChapterStaticInfo>();
		foreach(ChapterStaticInfo chapter in worldInfo.chapters)
		{
			ChapterStaticInfo chapterStaticInfo = ServerConnection.GetInstance().GetChapterStages(chapter.id);
			
			List<StageStaticInfo> activeList = new List<StageStaticInfo>();
			foreach(StageStaticInfo stage in chapterStaticInfo.stage)
			{
				DateTime now = TimerController.getInstance().getCurrentTime();
				int day = TimerController.getInstance().getCurrentWeekDay();
				
				if (stage.type == Stage.StageType.DAILYPERIOD)
				{
					// Each date is pinned to Jan 1 of the current year so that only the time of
					// day is compared. A DAILYPERIOD stage must be open, listed for today, inside
					// its overall date range and inside its daily time window.
					DateTime currentDate = new DateTime(now.Year, 1, 1, now.Hour, now.Minute, now.Second);
					DateTime startDate = new DateTime(now.Year, 1, 1, stage.startDateTime.Hour, stage.startDateTime.Minute, stage.startDateTime.Second);
					DateTime endDate = new DateTime(now.Year, 1, 1, stage.endDateTime.Hour, stage.endDateTime.Minute, stage.endDateTime.Second);
					
					if (stage.status == Stage.StageStatus.OPEN && stage.weekday.Contains(day.ToString()) && now >= stage.startDateTime && now < stage.endDateTime && currentDate >= startDate && currentDate < endDate)
					{
						activeList.Add(stage);	
					}
				}
				else if (stage.type == Stage.StageType.PERIOD)
				{
					if (stage.status == Stage.StageStatus.OPEN && now >= stage.startDateTime && now < stage.endDateTime)
					{
						activeList.Add(stage);	
					}
				}
				else if (stage.type == Stage.StageType.DAILY)
				{
					if (stage.status == Stage.StageStatus.OPEN && stage.weekday.Contains(day.ToString()))
					{
						activeList.Add(stage);
					}
				}
			}
			
			if(activeList.Count > 0){
				// The chapter keeps only its active stages, and the stage page later reads this
				// filtered list.
				chapterStaticInfo.stage = activeList;
				chapterInfo.Add (chapterStaticInfo);
			}
		}
		
		downloadAsset();
	}
	
	private void downloadAsset()
	{
		List<int> chapterNoList = new List<int>();
		foreach(ChapterStaticInfo info in chapterInfo)
		{
			// Each chapter number is requested once, even if several chapters share it.
			if(!chapterNoList.Contains (info.chapterNo))
			{
				chapterNoList.Add (info.chapterNo);
			}
		}
		
		// The loading indicator is shown only when DownloadBanner returns true.
		if(ServerConnection.GetInstance().DownloadBanner(chapterNoList, new AssetBundleController.AssetBundleCallback(downloadCallback)))
			uIController.showLoading();
	}
	
	private void downloadCallback(bool isSuccess)
	{
		// The first failure retries once. A second failure still goes on to lay out the slots.
		if(!isSuccess && !bannerRetried)
		{
			bannerRetried = true;
			downloadAsset();
			return;
		}
		
		uIController.hideLoading();
		foreach(SpecialEventSlot slot in specialSlotList)
		{
			slot.gameObject.SetActive(false);
		}
		
		for(int i=0; i<chapterInfo.Count; i++)
		{
			SpecialEventSlot slot = null;
			if(i < specialSlotList.Count)
			{
				slot = specialSlotList[i];
			}
			else
			{
				// Extra slots are copies of the first slot, under the same parent and with the
				// scale reset.
				slot = (SpecialEventSlot)MonoBehaviour.Instantiate(specialSlotList[0]);
				specialSlotList.Add(slot);
				slot.transform.SetParent(specialSlotList[0].transform.parent);
				slot.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			
			slot.setup(chapterInfo[i], true);
			slot.gameObject.SetActive(true);
			slot.transform.localPosition = new Vector3(0, SLOT_Y + SLOT_H * i, 0);
		}
		
		// Height is 490 plus 256 per chapter, with a minimum of 1214. Two chapters give 1002,
		// which rises to 1214, and four give 1514.
		float resizeContent = 490 - (SLOT_H * chapterInfo.Count);
		resizeContent = resizeContent < 1214 ? 1214 : resizeContent;
		scrollContent.sizeDelta = new Vector2(scrollContent.sizeDelta.x, resizeContent);
		
		content.SetActive(true);
	}
	
	public void onClickSlot(ChapterStaticInfo info)
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/stage_island_select");
		
		uIController.uISpecialEventStage.setup(info);
		uIController.PageShow(MainUIController.MainUIPage.SPECIALEVENTSTAGE, true);
	}
}
