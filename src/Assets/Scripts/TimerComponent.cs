/*
 * Drives a countdown, or a count-up when add is set, toward a target DateTime using the shared
 * TimerController clock. addTimer arms the timer and reports once at once; after that, LateUpdate
 * reports whenever the controller's clock second changes. Before the target it passes the
 * formatted time to timerCallback, and from the target on it calls timerTimesUpCallback. The
 * static Add helpers wrap plain Actions and destroy the component after the first times-up.
 * AddOrReplace first removes every TimerComponent on the object.
 */
using UnityEngine;
using System;

public class TimerComponent : MonoBehaviour
{
	TimerController timerController;

	public TimerController.TimerCallback timerCallback;
	
	public DateTime dateTime;
	
	public TimerController.TimeStringType timeStringType;
	
	public TimerController.TimerTimesUpCallback timerTimesUpCallback;
	
	public bool add;

    public bool enable;

	// Use this for initialization
	void Awake ()
	{
		timerController = TimerController.getInstance ();
	}

	// Update is called once per frame
	void LateUpdate ()
	{
	    if (!enable)
	        return;
		DateTime lastTime = timerController.getLastTime ();
		DateTime currentTime = timerController.getCurrentTime ();
		
		// Limits reports to one per change of clock second: last 10:00:05.9 and current 10:00:06.0
		// differ in Second and fire, while two frames inside 10:00:06 do not.
		if (currentTime.Second != lastTime.Second || currentTime.Minute != lastTime.Minute) {
			// Once the target is reached, this fires at each later second change for as long as
			// the component stays enabled and alive.
			if (currentTime >= dateTime) {
				if (timerTimesUpCallback != null)
					timerTimesUpCallback ();
			} else if (timerCallback != null)
				timerCallback (timerController.timeToString (timerController.subTime (currentTime, dateTime, add), timeStringType));
		}
	}

	public void addTimer (TimerController.TimerCallback timerCallback, DateTime dateTime, TimerController.TimeStringType timeStringType, TimerController.TimerTimesUpCallback timerTimesUpCallback, bool add = false)
	{
        enable = true;
		this.timerCallback = timerCallback;
		this.dateTime = dateTime;
		this.timeStringType = timeStringType;
		this.timerTimesUpCallback = timerTimesUpCallback;
		this.add = add;
		
		if (TimerController.getInstance ().getCurrentTime () >= dateTime) {
			if (timerTimesUpCallback != null)
				timerTimesUpCallback ();
		} else if (timerCallback != null) {
			// Awake may not have run yet, for example on an inactive object, so the controller is
			// fetched here if it is missing.
			if (timerController == null)
				timerController = TimerController.getInstance ();
			// The first label is computed from the current time advanced by Time.deltaTime
			// seconds.
			timerCallback (timerController.timeToString (timerController.subTime (timerController.getCurrentTime ().AddSeconds (Time.deltaTime), dateTime, add), timeStringType));
		}
	}

    public static TimerComponent Add(GameObject gameObject, DateTime endTime, Action onTimesUp, bool isAdd = false)
    {
        return Add(gameObject, endTime, TimerController.TimeStringType.HHMMSS, null, onTimesUp, isAdd);
    }

    /// <summary>
    /// onTimesUp is called without a null check, so it must be non-null; onTimesUpdate may be null.
    /// </summary>
    public static TimerComponent Add(GameObject gameObject, DateTime endTime, TimerController.TimeStringType timeStringType, Action<string> onTimesUpdate, Action onTimesUp, bool isAdd = false)
    {
        var timer = gameObject.AddComponent<TimerComponent>();
       
        // If endTime has already passed, addTimer fires times-up at once, and the returned
        // component is already queued for destruction.
        timer.addTimer((timeLabel) =>
        {
            if (onTimesUpdate != null)
            {
                onTimesUpdate(timeLabel);
            }
        }, endTime, timeStringType, () =>
        {
            onTimesUp();
            DestroyObject(timer);
        }, isAdd);

        return timer;
    }

    public static TimerComponent AddOrReplace(GameObject gameObject, DateTime endTime, Action onTimesUp, bool isAdd = false)
    {
        return AddOrReplace(gameObject, endTime, TimerController.TimeStringType.HHMMSS, null, onTimesUp, isAdd);
    }

    public static TimerComponent AddOrReplace(GameObject gameObject, DateTime endTime, TimerController.TimeStringType timeStringType, Action<string> onTimesUpdate, Action onTimesUp, bool isAdd = false)
    {
        // Destroyed components are removed only at the end of the frame, but they are gone before
        // the new timer's first LateUpdate report.
        RemoveAll(gameObject);
        return Add(gameObject, endTime, timeStringType, onTimesUpdate, onTimesUp, isAdd);
    }

    public static void RemoveAll(GameObject gameObject)
    {
        TimerComponent[] timers = gameObject.GetComponents<TimerComponent>();
        if (timers != null)
        {
            foreach (TimerComponent t in timers)
            {
                if (t != null) DestroyObject(t);
            }
        }
    }
}
