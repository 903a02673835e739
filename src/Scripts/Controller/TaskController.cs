using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs actions later, on the next frame, outside the current call
/// </summary>
public class TaskController : MonoBehaviour
{
    private static TaskController __instance = null;
    private static TaskController instance
    {
        get
        {
            if (__instance == null)
            {
                __instance = new GameObject("[TaskController]").AddComponent<TaskController>();
            }
            return __instance;
        }
    }

    public static void RunAsync(params Action[] actions)
    {
        instance.StartCoroutine(instance._RunAsync(actions));
    }

    private IEnumerator _RunAsync(Action[] actions)
    {
        yield return null;

        foreach (Action action in actions)
        {
            if (action != null)
            {
                action();
            }
        }
    }
}
