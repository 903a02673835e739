/*
 * Shows one special-event chapter as a banner slot with a live countdown. setup picks the banner
 * sprite and starts a timer toward the end time of the first stage. The timer sends formatted text
 * to setTimerLabel and calls timerEnd when it expires. Depending on isMenu, timerEnd then rebuilds
 * the event list or reopens the special-event page. Awake must run first, because timerEnd and
 * onClickSlot both use the cached controller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SpecialEventSlot : MonoBehaviour {
    public Image slotBg;
    public Text timeLeftLabel;

    private ChapterStaticInfo chapterStaticInfo;
    private TimerComponent timer;
    private bool isMenu = true;
    private MainUIController mainUIController;

    private void Awake() {
        // The as-cast leaves this null if the singleton is not a MainUIController.
        mainUIController = UIController.getInstance() as MainUIController;
    }

    public void setup(ChapterStaticInfo chapterStaticInfo, bool isMenu = true) {
        this.isMenu = isMenu;
        this.chapterStaticInfo = chapterStaticInfo;
        slotBg.sprite = UIResource.GetEventBannerSprite(chapterStaticInfo.chapterNo);

        timer = this.GetComponent<TimerComponent>();
        // An existing TimerComponent is reused but switched off before the new timer is added. If
        // the object has none, one is added.
        if (timer == null) {
            timer = gameObject.AddComponent<TimerComponent>();
        } else {
            timer.enable = false;
        }

        DateTime startTime = TimerController.getInstance().getCurrentTime();
        DateTime endTime = startTime;
        // Only stage[0] sets the deadline. PERIOD uses its full end date and time. DAILY and
        // DAILYPERIOD use today's date with the end's time of day, so an end of 23:00 means 23:00
        // today. Any other type leaves the end at the current time.
        if (chapterStaticInfo.stage[0].type == Stage.StageType.PERIOD) {
            endTime = chapterStaticInfo.stage[0].endDateTime;
        } else if (chapterStaticInfo.stage[0].type == Stage.StageType.DAILY || chapterStaticInfo.stage[0].type == Stage.StageType.DAILYPERIOD) {
            endTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, chapterStaticInfo.stage[0].endDateTime.Hour, chapterStaticInfo.stage[0].endDateTime.Minute, chapterStaticInfo.stage[0].endDateTime.Second);
        }
        timer.addTimer(setTimerLabel, endTime, TimerController.TimeStringType.CHINESE, timerEnd);
    }

    public void setTimerLabel(string txt) {
        timeLeftLabel.text = string.Format(StringDefine.SPECIAL_EVENT_TIME_LEFT, txt);
    }

    public void timerEnd() {
        timer.enable = false;
        if (isMenu) {
            mainUIController.uISpecialEvent.setup();
        } else {
            mainUIController.PageShow(MainUIController.MainUIPage.SPECIALEVENT, true);
        }
    }

    public void onClickSlot() {
        mainUIController.uISpecialEvent.onClickSlot(chapterStaticInfo);
    }
}
