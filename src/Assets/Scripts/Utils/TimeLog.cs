using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Logs how long the steps of a flow take: Add marks a step, Check times an action
/// </summary>
public static class TimeLog
{
    static Stopwatch stopwatch = Stopwatch.StartNew();
    static long lastMark = 0;
    static Dictionary<string, long> marks = new Dictionary<string, long>();

    public static void Add(string name)
    {
        long now = stopwatch.ElapsedMilliseconds;
        marks[name] = now;
        UnityEngine.Debug.Log("[TimeLog] " + name + " +" + (now - lastMark) + "ms");
        lastMark = now;
    }

    public static void Check(string name, Action action)
    {
        long start = stopwatch.ElapsedMilliseconds;
        action();
        UnityEngine.Debug.Log("[TimeLog] " + name + " took " + (stopwatch.ElapsedMilliseconds - start) + "ms");
        lastMark = stopwatch.ElapsedMilliseconds;
    }

    /// <summary>Logs how long it has been since the step was marked with Add.</summary>
    public static void Check(string name)
    {
        long now = stopwatch.ElapsedMilliseconds;
        long start;
        if (!marks.TryGetValue(name, out start))
        {
            start = lastMark;
        }
        UnityEngine.Debug.Log("[TimeLog] " + name + " took " + (now - start) + "ms");
        lastMark = now;
    }
}
