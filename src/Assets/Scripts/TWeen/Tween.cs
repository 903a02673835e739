/*
 * A component added to a GameObject that moves a value from 0 to 1 over a duration and reports it
 * to onUpdate on each physics step. The Add overloads build a one-shot TWEEN that waits an
 * optional delay, eases once, calls onComplete and removes itself. AddLoop and AddPingPong build
 * endless linear tweens that restart or reverse each period and start without a delay. Any error
 * or exception logged while the component is enabled destroys it.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Use Tween to create an easing tweening animation
/// </summary>
public class Tween : MonoBehaviour
{
    public enum Mode
    {
        TWEEN,
        LOOP,
        PINGPONG
    }

    private Mode mode;
    /// <summary>
    /// Direction for PINGPONG: true moves 0 to 1, false moves 1 to 0; it flips at the end of each
    /// period.
    /// </summary>
    private bool isForward = true;
    private Action onStart;
    private Action<float> onUpdate;
    private Action onComplete;
    /// <summary>
    /// Gates FixedUpdate: nothing advances until it is set, after the delay in _KickStart or at
    /// once for loops.
    /// </summary>
    private bool start;
    /// <summary>
    /// Set when a TWEEN reaches its end, so onComplete runs on the following fixed step, after the
    /// final onUpdate(1).
    /// </summary>
    private bool finishInNextUpdate;
    private bool shouldKickStart;

    private float intervalDuration;
    private float currentInterval;
    private float delayTime;
    private Easing.EasingMethod easingMethod;

    public float currentValue;

    private bool loop;
    private string logTween = "intervalDuration\tcurrentInterval\tTime.deltaTime\tTime.fixedDeltaTime\tTime.fixedTime\tTime.frameCount\tTime.maximumDeltaTime\tTime.smoothDeltaTime\tTime.time\tTime.unscaledDeltaTime\tTime.unscaledTime\n";

    /// <summary>
    /// Shared by every Add overload; it only configures the component, and callbacks first run when
    /// Unity calls Start.
    /// </summary>
    private static Tween _Add(GameObject gameObject, float duration, Action onStart, Action<float> onUpdate, Action onComplete, EaseType easeType, float delayTime)
    {
        Tween tween = gameObject.AddComponent<Tween>();
        tween.intervalDuration = duration;
        tween.onStart = onStart;
        tween.onUpdate = onUpdate;
        tween.onComplete = onComplete;
        tween.easingMethod = Easing.GetMethod(easeType);
        tween.currentInterval = 0f;
        tween.currentValue = 0f;
        tween.delayTime = delayTime;
        tween.mode = Mode.TWEEN;
        tween.finishInNextUpdate = false;
        tween.shouldKickStart = true;
        return tween;
    }

    public static Tween Add(GameObject gameObject, float duration, Action onStart, Action<float> onUpdate, EaseType easeType = EaseType.linear)
    {
        return _Add(gameObject, duration, onStart, onUpdate, null, easeType, 0);
    }

    public static Tween Add(GameObject gameObject, float duration, Action onStart, Action<float> onUpdate, Action onComplete, EaseType easeType = EaseType.linear)
    {
        return _Add(gameObject, duration, onStart, onUpdate, onComplete, easeType, 0);
    }

    public static Tween Add(GameObject gameObject, float duration, Action<float> onUpdate, EaseType easeType = EaseType.linear)
    {
        return _Add(gameObject, duration, null, onUpdate, null, easeType, 0);
    }

    public static Tween Add(GameObject gameObject, float duration, Action<float> onUpdate, Action onComplete, EaseType easeType = EaseType.linear)
    {
        return _Add(gameObject, duration, null, onUpdate, onComplete, easeType, 0);
    }

    public static Tween Add(GameObject gameObject, float delayTime, float duration, Action onStart, Action<float> onUpdate, EaseType easeType = EaseType.linear)
    {
        return _Add(gameObject, duration, onStart, onUpdate, null, easeType, delayTime);
    }

    public static Tween Add(GameObject gameObject, float delayTime, float duration, Action onStart, Action<float> onUpdate, Action onComplete, EaseType easeType = EaseType.linear)
    {
        return _Add(gameObject, duration, onStart, onUpdate, onComplete, easeType, delayTime);
    }

    public static Tween Add(GameObject gameObject, float delayTime, float duration, Action<float> onUpdate, EaseType easeType = EaseType.linear)
    {
        return _Add(gameObject, duration, null, onUpdate, null, easeType, delayTime);
    }

    public static Tween Add(GameObject gameObject, float delayTime, float duration, Action<float> onUpdate, Action onComplete, EaseType easeType = EaseType.linear)
    {
        return _Add(gameObject, duration, null, onUpdate, onComplete, easeType, delayTime);
    }

	public static Tween AddLoop(MonoBehaviour mono, float duration, Action<float> onUpdate)
    {
        return _AddLoopOrPingPong(mono, duration, onUpdate, false);
    }

    public static Tween AddPingPong(MonoBehaviour mono, float duration, Action<float> onUpdate)
    {
        return _AddLoopOrPingPong(mono, duration, onUpdate, true);
    }

    private static Tween _AddLoopOrPingPong(MonoBehaviour mono, float duration, Action<float> onUpdate, bool isPingPong = false)
    {
        Tween tween = mono.gameObject.AddComponent<Tween>();
        tween.mode = isPingPong ? Mode.PINGPONG : Mode.LOOP;
        tween.onStart = null;
        tween.onComplete = null;
        tween.intervalDuration = duration;
        tween.onUpdate = onUpdate;
        tween.easingMethod = Easing.GetMethod(EaseType.linear);
        tween.currentValue = 0f;
        // Loops report 0 and set start right away, skipping any delay; Start still runs
        // _KickStart, which sends onUpdate(0) once more.
        if (tween.onUpdate != null)
            tween.onUpdate(0);
        tween.start = true;
        return tween;
    }

    private void Start()
    {
        StartCoroutine(_KickStart());
    }

    private IEnumerator _KickStart()
    {
        if (onStart != null)
            onStart();
        if (onUpdate != null)
            onUpdate(0);
        yield return new WaitForSeconds(delayTime);
        start = true;
    }

    private void FixedUpdate()
    {
        // Runs on the step after a TWEEN hit its end: onComplete fires once and is cleared.
        // Because Destroy is deferred to the end of the frame, start is cleared so the block below
        // does not advance this tween again.
        if (finishInNextUpdate && start)
        {
            if (onComplete != null)
                onComplete();
            onComplete = null;
            Stop();
            start = false;
        }

        if (start == true)
        {
            // Inside FixedUpdate, Time.deltaTime equals the fixed step: with duration 0.1 and a
            // 0.02 step, the second step gives ratio 0.4, passed to easingMethod.
            currentInterval += Time.deltaTime;
            // The clamp also covers a duration of 0: a positive interval divided by 0 is infinity,
            // clamped to 1, and the end branch is taken on the first step.
            float currentIntervalRatio = Mathf.Clamp(currentInterval / intervalDuration, 0f, 1f);
            switch (mode)
            {
                case Mode.TWEEN:
                    // The end branch sends exactly 1 rather than an eased value, so the last
                    // update lands on the target whatever the easing.
                    if (currentInterval >= intervalDuration)
                    {
                        if (onUpdate != null)
                            onUpdate(1);
                        currentValue = 1;
                        finishInNextUpdate = true;
                    }
                    else if (currentInterval > 0)
                    {
                        currentValue = easingMethod(0, 1, currentIntervalRatio);
                        if (onUpdate != null)
                            onUpdate(currentValue);
                    }
                    break;

                case Mode.LOOP:
                    if (currentInterval >= intervalDuration)
                    {
                        if (onUpdate != null)
                            onUpdate(1);
                        currentValue = 1f;
                        // The interval restarts at 0 without carrying the overshoot: with duration
                        // 1 and steps of 0.3, the end is hit at 1.2, so each period takes 1.2 s.
                        currentInterval = 0;
                    }
                    else
                    {
                        currentValue = easingMethod(0f, 1f, currentIntervalRatio);
                        if (onUpdate != null)
                            onUpdate(currentValue);
                    }
                    break;

                case Mode.PINGPONG:
                    if (currentInterval >= intervalDuration)
                    {
                        if (onUpdate != null)
                            onUpdate(isForward ? 1 : 0);
                        currentValue = isForward ? 1 : 0;
                        currentInterval = 0f;
                        isForward = !isForward;
                    }
                    else
                    {
                        // Easing runs from 0 to 1 going forward and from 1 to 0 going back, so the
                        // value rises and falls between the same endpoints.
                        currentValue = easingMethod(isForward ? 0f : 1f, isForward ? 1f : 0f, currentIntervalRatio);
                        if (onUpdate != null)
                            onUpdate(currentValue);
                    }
                    break;
            }
        }
    }

    public void Stop()
    {
        Destroy(this);
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable, which also runs when the component is
        // destroyed, keeps the static log event from holding destroyed tweens.
        Application.logMessageReceived += LogHandle;
    }

    private void OnDisable()
    {
        Application.logMessageReceived -= LogHandle;
    }

    private void LogHandle(string logString, string stackTrace, LogType type)
    {
        // Any error or exception logged anywhere, not only by this tween's callbacks, destroys it,
        // and onComplete is then never called.
        if (type == LogType.Error || type == LogType.Exception)
        {
            Destroy(this);
        }
    }
}
