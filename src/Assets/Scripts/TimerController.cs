/*
 * Keeps a game clock that follows a server-supplied time. A persistent singleton advances
 * currentTime each LateUpdate by the local wall-clock gap, and updateCurrentTime resyncs it. It
 * also formats time spans, maps dates to a Monday-first weekday index and runs callbacks after a
 * delay.
 */
using UnityEngine;
using System.Collections;
using System;

public class TimerController : MonoBehaviour
{
	public enum TimeStringType
	{
		//CHINESE: 100 days or more shows the over 100 days text; otherwise only the largest of day, hour, minute; less than 1 min shows less than 1 min
		CHINESE,
		//CHINESE2: only the largest of day, hour, minute; less than 1 min shows less than 1 min
		CHINESE2,
		HHMMSS,
		HMMSS,
		MMSS,
		ACTIVE
	};
	
	public delegate void TimerCallback (string time);
	
	public delegate void TimerTimesUpCallback ();

	private DateTime currentTime;
	
	private DateTime lastTime;

	private DateTime _oldTime;

	private DateTime _time;
	
	private static TimerController instance;

	public static TimerController getInstance ()
	{
		if (instance == null)
			instance = new GameObject ().AddComponent<TimerController> ();
		return instance;
	}

	// Use this for initialization
	void Awake ()
	{
		instance = this;
		DontDestroyOnLoad (gameObject);
		// currentTime starts from a fixed date and reflects the server only after
		// updateCurrentTime is called.
		currentTime = new DateTime(2015, 11, 11, 5, 6, 7);
		_oldTime = _time = DateTime.Now;
	}

	// Update is called once per frame
	void LateUpdate ()
	{
		lastTime = currentTime;
        // The added delta is the gap between the two previous samples, so the clock trails by one
        // frame. Resetting both samples in updateCurrentTime makes the next advance zero.
        currentTime = currentTime.Add(_time - _oldTime);
	    _oldTime = _time;
        _time = DateTime.Now;
	}

	public void updateCurrentTime (DateTime serverTime)
	{
		currentTime = serverTime;
	    _oldTime = _time = DateTime.Now;
	}

	/// <summary>
	/// Expects a string that DateTime.Parse can read, and any other object makes the cast throw.
	/// </summary>
	public void updateCurrentTime (object serverTime)
	{
		updateCurrentTime (DateTime.Parse ((string)serverTime));
	}
	
	/// <summary>
	/// If add is true this returns from - to, otherwise to - from, and either result can be
	/// negative.
	/// </summary>
	public TimeSpan subTime (DateTime from, DateTime to, bool add)
	{
		if (add)
			return from - to;
		else
			return to - from;
	}

	/// <summary>
	/// Only the component fields are used, so HHMMSS, HMMSS and MMSS drop whole days. For 1 day
	/// 2:03:04, HHMMSS gives "02:03:04" and MMSS folds hours into minutes, giving "123:04".
	/// </summary>
	public string timeToString (TimeSpan timeSpan, TimeStringType timeStringType)
	{
		int days = (int)timeSpan.Days;
		int hours = (int)timeSpan.Hours;
		int minutes = (int)timeSpan.Minutes;
        int seconds = (int)timeSpan.Seconds;

		switch (timeStringType) {
		case TimeStringType.CHINESE:
			if (days >= 100)
                return StringDefine.TIME_OVER_100_DAY;
			else if (days >= 1)
				return days + StringDefine.TIME_DAY;
			else if (hours >= 1)
				return hours + StringDefine.TIME_HR;
			else if (minutes >= 1)
				return minutes + StringDefine.TIME_MIN;
			else
				return StringDefine.TIME_LESS_MIN;
		case TimeStringType.CHINESE2:
			if (days >= 1)
				return days + StringDefine.TIME_DAY;
			else if (hours >= 1)
				return hours + StringDefine.TIME_HR;
			else if (minutes >= 1)
				return minutes + StringDefine.TIME_MIN;
			else
				return StringDefine.TIME_LESS_MIN;
		case TimeStringType.HHMMSS:
			return hours.ToString ("D2") + ":" + minutes.ToString ("D2") + ":" + seconds.ToString ("D2");
		case TimeStringType.MMSS:
			return (minutes + (hours * 60)).ToString ("D2") + ":" + seconds.ToString ("D2");
		case TimeStringType.HMMSS:
			return (hours) + ":" + minutes.ToString ("D2") + ":" + seconds.ToString ("D2");
		case TimeStringType.ACTIVE:
			if (days >= 100)
					return Translate.T ("TIMESTRING_ACTIVE_OVER100");
			else if (days >= 1)
					return Translate.T ("TIMESTRING_ACTIVE_DAY", days);
			else if (hours >= 1)
					return Translate.T ("TIMESTRING_ACTIVE_HOUR", hours);
			else if (minutes >= 1)
					return Translate.T ("TIMESTRING_ACTIVE_MINUTE", minutes);
			else
					return Translate.T ("TIMESTRING_ACTIVE_JUST");		
		default:
			return string.Empty;
		}
	}

	public DateTime getCurrentTime ()
	{
		return currentTime;
	}
	
	public DateTime getLastTime ()
	{
		return lastTime;
	}

	public int getCurrentWeekDay ()
	{
		return getWeekDay (getCurrentTime ());
	}
	
	public int getWeekDay (DateTime dateTime)
	{
		// DayOfWeek counts Sunday as 0, so subtracting one and wrapping -1 to 6 gives Monday 0
		// through Sunday 6.
		int weekDay = (int)dateTime.DayOfWeek - 1;
		weekDay = weekDay >= 0 ? weekDay : 6;		
		return weekDay;
	}
	
	/// <summary>
	/// Runs only when passed to StartCoroutine, and WaitForSeconds waits in scaled time.
	/// </summary>
	public IEnumerator setCallbackInSecond (float second, TimerTimesUpCallback callback)
	{
		yield return new WaitForSeconds (second);
		callback ();
	}
}
