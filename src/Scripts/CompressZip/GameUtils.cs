using UnityEngine;

/// <summary>Small helpers of the game's tools.</summary>
public class GameUtils
{
    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}
