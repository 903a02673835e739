/*
 * Updates a countdown or count-up label. addTimer stores a target time and callbacks and reports
 * once at once. After that, LateUpdate reads the times shared through TimerController and reports
 * again whenever the current second or minute changes. Once the target time is reached, the
 * times-up callback runs on each such change in place of the text callback, for as long as enable
 * stays true.
 */
using System;
using UnityEngine;

public class Timer : MonoBehaviour
{
	public TimerController.TimerCallback timerCallback;

	public DateTime dateTime;

	public TimerController.TimeStringType timeStringType;

	public TimerController.TimerTimesUpCallback timerTimesUpCallback;

	public bool add;

	public bool enable;

	private TimerController timerController;

	private void Awake()
	{
		timerController = TimerController.getInstance();
	}

	private void LateUpdate()
	{
		if (!enable)
		{
			return;
		}
		DateTime lastTime = timerController.getLastTime();
		DateTime currentTime = timerController.getCurrentTime();
		// Only the second and minute fields are compared, so frames within the same second do
		// nothing.
		if (currentTime.Second == lastTime.Second)
		{
			if (currentTime.Minute == lastTime.Minute)
			{
				return;
			}
		}
		if (currentTime >= dateTime)
		{
			if (timerTimesUpCallback != null)
			{
				timerTimesUpCallback();
			}
		}
		else if (timerCallback != null)
		{
			timerCallback(timerController.timeToString(timerController.subTime(currentTime, dateTime, add), timeStringType));
		}
	}

	public void addTimer(TimerController.TimerCallback timerCallback, DateTime dateTime, TimerController.TimeStringType timeStringType, TimerController.TimerTimesUpCallback timerTimesUpCallback, bool add)
	{
		enable = true;
		this.timerCallback = timerCallback;
		this.dateTime = dateTime;
		this.timeStringType = timeStringType;
		this.timerTimesUpCallback = timerTimesUpCallback;
		this.add = add;
		if (TimerController.getInstance().getCurrentTime() >= dateTime)
		{
			if (timerTimesUpCallback != null)
			{
				timerTimesUpCallback();
			}
		}
		else if (timerCallback != null)
		{
			if (timerController == null)
			{
				timerController = TimerController.getInstance();
			}
			// timerController is fetched here in case Awake has not run yet. The first text uses
			// the current time plus this frame's delta time.
			timerCallback(timerController.timeToString(timerController.subTime(timerController.getCurrentTime().AddSeconds(Time.deltaTime), dateTime, add), timeStringType));
		}
	}
}
